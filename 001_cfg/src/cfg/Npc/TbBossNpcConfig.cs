/*
 * Loads every BossNpcConfig row from one Bright buffer and serves lookups by TOBOSSARGID. The
 * constructor reads a row count, decodes that many rows, appends each to a list in buffer order
 * and indexes it in a dictionary. Resolve and TranslateText forward to each row in list order.
 */
namespace cfg.Npc
{
public class TbBossNpcConfig
{
    private readonly System.Collections.Generic.Dictionary<int, BossNpcConfig> _dataMap;
    private readonly System.Collections.Generic.List<BossNpcConfig> _dataList;
    
    public TbBossNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, BossNpcConfig>();
        _dataList = new System.Collections.Generic.List<BossNpcConfig>();
        
        // A count of zero or less leaves both collections empty; each pass consumes exactly one
        // row's bytes.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            BossNpcConfig _v;
            _v = BossNpcConfig.DeserializeBossNpcConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws ArgumentException on a repeated TOBOSSARGID, which aborts
            // construction after that row is already in the list.
            _dataMap.Add(_v.TOBOSSARGID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, BossNpcConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<BossNpcConfig> DataList => _dataList;

    /// <summary>
    /// Returns null quietly on a miss; Get and the indexer also log an error naming the table and
    /// key before returning null.
    /// </summary>
    public BossNpcConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public BossNpcConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Npc.BossNpcConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public BossNpcConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Npc.BossNpcConfig 没有找到这个主键:{key}", false);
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
