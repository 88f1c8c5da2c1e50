/*
 * Reads a table of records from a byte buffer and keeps them both in read order and keyed by
 * integer Id. The constructor does the loading. Get, GetOrDefault and the indexer look records up,
 * while Resolve and TranslateText forward to each record in list order.
 */
namespace cfg.Active
{
public class TbLegacyOfTheLostPoolConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.LegacyOfTheLostPoolConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.LegacyOfTheLostPoolConfig> _dataList;
    
    public TbLegacyOfTheLostPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.LegacyOfTheLostPoolConfig>();
        _dataList = new System.Collections.Generic.List<Active.LegacyOfTheLostPoolConfig>();
        
        // The loop runs once per record the buffer announces. Each record is appended to the list
        // before it is added to the map, and a repeated Id throws an ArgumentException.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.LegacyOfTheLostPoolConfig _v;
            _v = Active.LegacyOfTheLostPoolConfig.DeserializeLegacyOfTheLostPoolConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.LegacyOfTheLostPoolConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.LegacyOfTheLostPoolConfig> DataList => _dataList;

    public Active.LegacyOfTheLostPoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Active.LegacyOfTheLostPoolConfig Get(int key)
    {
        // On a miss, the error log carries the type name and the key, and null is returned.
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.LegacyOfTheLostPoolConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.LegacyOfTheLostPoolConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach (var v in _dataList)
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
