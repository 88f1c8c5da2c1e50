/*
 * Builds the DungeonNpcConfig table from one Bright buffer and looks rows up by Index. The
 * constructor reads a count, then decodes that many rows, keeping each both in a list in buffer
 * order and in a dictionary. Resolve and TranslateText pass their argument to every row in list
 * order.
 */
namespace cfg.Npc
{
public class TbDungeonNpcConfig
{
    private readonly System.Collections.Generic.Dictionary<int, DungeonNpcConfig> _dataMap;
    private readonly System.Collections.Generic.List<DungeonNpcConfig> _dataList;
    
    public TbDungeonNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, DungeonNpcConfig>();
        _dataList = new System.Collections.Generic.List<DungeonNpcConfig>();
        
        // With a count of zero or below the loop never runs and both collections stay empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            DungeonNpcConfig _v;
            _v = DungeonNpcConfig.DeserializeDungeonNpcConfig(_buf);
            _dataList.Add(_v);
            // A second row with the same Index makes Dictionary.Add throw ArgumentException,
            // ending construction.
            _dataMap.Add(_v.Index, _v);
        }
    }

    /// <summary>
    /// Both properties hand out the live collections, so an edit made through one is not reflected
    /// in the other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, DungeonNpcConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<DungeonNpcConfig> DataList => _dataList;

    /// <summary>
    /// Silent null on a miss; Get and the indexer log an error with the table name and key, then
    /// return null too.
    /// </summary>
    public DungeonNpcConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public DungeonNpcConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Npc.DungeonNpcConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public DungeonNpcConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Npc.DungeonNpcConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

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
