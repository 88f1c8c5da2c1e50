/*
 * Reads all LuaNpcConfig rows from one Bright buffer into a list kept in buffer order and a
 * dictionary keyed by Index. A leading size gives the row count, and each row is decoded by
 * LuaNpcConfig's static factory. Lookups go through the dictionary; Resolve and TranslateText walk
 * the list.
 */
namespace cfg.Npc
{
public class TbLuaNpcConfig
{
    private readonly System.Collections.Generic.Dictionary<int, LuaNpcConfig> _dataMap;
    private readonly System.Collections.Generic.List<LuaNpcConfig> _dataList;
    
    public TbLuaNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, LuaNpcConfig>();
        _dataList = new System.Collections.Generic.List<LuaNpcConfig>();
        
        // The size read first controls the loop; zero or a negative value yields an empty table.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            LuaNpcConfig _v;
            _v = LuaNpcConfig.DeserializeLuaNpcConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws ArgumentException if Index repeats, so construction fails with
            // that row already in the list.
            _dataMap.Add(_v.Index, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, LuaNpcConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<LuaNpcConfig> DataList => _dataList;

    /// <summary>
    /// Returns null without logging; Get and the indexer log a missing-key error naming the table
    /// and key, then return null.
    /// </summary>
    public LuaNpcConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public LuaNpcConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Npc.LuaNpcConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public LuaNpcConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Npc.LuaNpcConfig 没有找到这个主键:{key}", false);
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
