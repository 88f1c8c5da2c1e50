/*
 * Loads NpcMirrorConfig rows from a Bright buffer and indexes them by GraNo. The constructor reads
 * a row count, decodes that many single-int rows, appends each to a list in buffer order and adds
 * it to a dictionary. Resolve and TranslateText call the matching method on every row.
 */
namespace cfg.Npc
{
public class TbNpcMirrorConfig
{
    private readonly System.Collections.Generic.Dictionary<int, NpcMirrorConfig> _dataMap;
    private readonly System.Collections.Generic.List<NpcMirrorConfig> _dataList;
    
    public TbNpcMirrorConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, NpcMirrorConfig>();
        _dataList = new System.Collections.Generic.List<NpcMirrorConfig>();
        
        // Zero or a negative size leaves the table empty; every iteration consumes one row.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            NpcMirrorConfig _v;
            _v = NpcMirrorConfig.DeserializeNpcMirrorConfig(_buf);
            _dataList.Add(_v);
            // GraNo is the whole row as well as the key, so Dictionary.Add throws
            // ArgumentException if a value appears twice.
            _dataMap.Add(_v.GraNo, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, NpcMirrorConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<NpcMirrorConfig> DataList => _dataList;

    /// <summary>
    /// Returns null quietly on a miss; Get and the indexer log an error naming the table and key
    /// before returning null.
    /// </summary>
    public NpcMirrorConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public NpcMirrorConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Npc.NpcMirrorConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public NpcMirrorConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Npc.NpcMirrorConfig 没有找到这个主键:{key}", false);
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
