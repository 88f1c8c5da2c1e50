/*
 * Reads every DungeonConfig row from a Bright ByteBuf into both an ordered List and a Dictionary
 * keyed by MAPDUNGEONCONFID. Callers look rows up by that key: GetOrDefault gives null for a miss
 * without logging, while Get and the indexer log the miss first. Resolve and TranslateText pass
 * their argument to every row in load order.
 */
namespace cfg.Map
{ 
public class TbDungeonConfig
{
    private readonly System.Collections.Generic.Dictionary<int, DungeonConfig> _dataMap;
    private readonly System.Collections.Generic.List<DungeonConfig> _dataList;
    
    public TbDungeonConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, DungeonConfig>();
        _dataList = new System.Collections.Generic.List<DungeonConfig>();
        
        // The loop runs once for each row counted by ReadSize. A duplicate MAPDUNGEONCONFID makes
        // Dictionary.Add throw and aborts the load, after that row was already put in the list.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            DungeonConfig _v;
            _v = DungeonConfig.DeserializeDungeonConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.MAPDUNGEONCONFID, _v);
        }
    }

    /// <summary>
    /// These return the table's own instances, so editing them edits the table.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, DungeonConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<DungeonConfig> DataList => _dataList;

    public DungeonConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public DungeonConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // A miss logs the key with Log.Error and returns null; the indexer behaves the same
        // because it calls Get.
        Log.Error($"Map.DungeonConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public DungeonConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
