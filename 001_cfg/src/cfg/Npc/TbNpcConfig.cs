/*
 * Loads NpcConfig rows from a Bright buffer and indexes them by Index. The constructor reads a row
 * count, decodes that many rows through the static factory, and stores each in both a list in
 * buffer order and a dictionary. Resolve and TranslateText are applied to every row in list order.
 */
namespace cfg.Npc
{
public class TbNpcConfig
{
    private readonly System.Collections.Generic.Dictionary<int, NpcConfig> _dataMap;
    private readonly System.Collections.Generic.List<NpcConfig> _dataList;
    
    public TbNpcConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, NpcConfig>();
        _dataList = new System.Collections.Generic.List<NpcConfig>();
        
        // Counting down from the size read means zero or less produces no rows.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            NpcConfig _v;
            _v = NpcConfig.DeserializeNpcConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws ArgumentException when an Index repeats, which stops the
            // constructor.
            _dataMap.Add(_v.Index, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, NpcConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<NpcConfig> DataList => _dataList;

    /// <summary>
    /// Gives null on a miss with no log; Get and the indexer log an error naming the key, then
    /// return null.
    /// </summary>
    public NpcConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public NpcConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Npc.NpcConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public NpcConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Npc.NpcConfig 没有找到这个主键:{key}", false);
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
