/*
 * Builds the dungeon encounter table from a Bright ByteBuf, keeping rows in buffer order in
 * _dataList and keyed by AutoId in _dataMap; unlike in TbEncountConfig, Index is not the key here.
 * GetOrDefault returns null silently on a miss, while Get and the indexer log it through Log.Error
 * before returning null. Resolve and TranslateText visit each row in list order, and both methods
 * are empty for this row type.
 */
namespace cfg.Map
{ 
public class TbDungeonEncountConfig
{
    private readonly System.Collections.Generic.Dictionary<int, DungeonEncountConfig> _dataMap;
    private readonly System.Collections.Generic.List<DungeonEncountConfig> _dataList;
    
    public TbDungeonEncountConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, DungeonEncountConfig>();
        _dataList = new System.Collections.Generic.List<DungeonEncountConfig>();
        
        // The count from ReadSize drives the loop, and zero rows gives empty collections. Two rows
        // with the same AutoId make Dictionary.Add throw, with the second row already added to the
        // list.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            DungeonEncountConfig _v;
            _v = DungeonEncountConfig.DeserializeDungeonEncountConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.AutoId, _v);
        }
    }

    /// <summary>
    /// Returned directly rather than copied, so callers share the table's own collections.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, DungeonEncountConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<DungeonEncountConfig> DataList => _dataList;

    public DungeonEncountConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public DungeonEncountConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // The key is logged and then null is returned, so callers of Get or the indexer still need
        // a null check.
        Log.Error($"Map.DungeonEncountConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public DungeonEncountConfig this[int key] => Get(key);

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
