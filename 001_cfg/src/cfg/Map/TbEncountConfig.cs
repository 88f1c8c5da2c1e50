/*
 * Holds the encounter table read from a Bright ByteBuf, with rows stored in load order and also
 * keyed by Index. GetOrDefault gives a silent null for a missing key, while Get and the indexer
 * log the key before returning null. Resolve and TranslateText simply forward to each
 * EncountConfig, whose own versions are empty.
 */
namespace cfg.Map
{ 
public class TbEncountConfig
{
    private readonly System.Collections.Generic.Dictionary<int, EncountConfig> _dataMap;
    private readonly System.Collections.Generic.List<EncountConfig> _dataList;
    
    public TbEncountConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, EncountConfig>();
        _dataList = new System.Collections.Generic.List<EncountConfig>();
        
        // One row is read per count from ReadSize; for a count of 3, three EncountConfig rows are
        // read back to back. A repeated Index throws from Dictionary.Add and stops loading.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            EncountConfig _v;
            _v = EncountConfig.DeserializeEncountConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Index, _v);
        }
    }

    /// <summary>
    /// These are the live collections, and a change made through one is not mirrored in the other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, EncountConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<EncountConfig> DataList => _dataList;

    public EncountConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public EncountConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // A miss logs the key and returns null, so the indexer does not throw for an unknown key.
        Log.Error($"Map.EncountConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public EncountConfig this[int key] => Get(key);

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
