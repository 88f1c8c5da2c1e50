/*
 * Deserializes a keyed table of records and serves lookups by Id. All loading happens in the
 * constructor. Afterwards Resolve hands the shared tables dictionary to each record and
 * TranslateText hands each record the translator, both in list order.
 */
namespace cfg.Active
{
public class TbFiveCharKeyPoolConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.FiveCharKeyPoolConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FiveCharKeyPoolConfig> _dataList;
    
    public TbFiveCharKeyPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.FiveCharKeyPoolConfig>();
        _dataList = new System.Collections.Generic.List<Active.FiveCharKeyPoolConfig>();
        
        // The list keeps buffer order while the dictionary gives constant-time lookup, and both
        // hold the same instances.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FiveCharKeyPoolConfig _v;
            _v = Active.FiveCharKeyPoolConfig.DeserializeFiveCharKeyPoolConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.FiveCharKeyPoolConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FiveCharKeyPoolConfig> DataList => _dataList;

    /// <summary>
    /// Returns null quietly for an absent key, whereas Get and the indexer also write an error log.
    /// </summary>
    public Active.FiveCharKeyPoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Active.FiveCharKeyPoolConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.FiveCharKeyPoolConfig 没有找到这个主键:{key}", false);
        return null;
    }

    /// <summary>
    /// Indexer syntax is just Get, so a missing key logs and yields null rather than throwing
    /// KeyNotFoundException.
    /// </summary>
    public Active.FiveCharKeyPoolConfig this[int key] => Get(key);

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
