/*
 * Turns a serialized table into an Id-keyed dictionary plus an ordered list of records. After
 * construction the table serves lookups, and the Resolve and TranslateText passes are forwarded to
 * each record in list order.
 */
namespace cfg.Active
{
public class TbFiveCharTinyPoolConfig
{
    /// <summary>
    /// Map and list are filled together in the constructor and share record instances. DataMap and
    /// DataList return these same collections, not copies.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, Active.FiveCharTinyPoolConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FiveCharTinyPoolConfig> _dataList;
    
    public TbFiveCharTinyPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.FiveCharTinyPoolConfig>();
        _dataList = new System.Collections.Generic.List<Active.FiveCharTinyPoolConfig>();
        
        // With a read count of three, three records are deserialized back to back from the buffer.
        // An Id seen twice stops loading with an ArgumentException.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FiveCharTinyPoolConfig _v;
            _v = Active.FiveCharTinyPoolConfig.DeserializeFiveCharTinyPoolConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.FiveCharTinyPoolConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FiveCharTinyPoolConfig> DataList => _dataList;

    public Active.FiveCharTinyPoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Active.FiveCharTinyPoolConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.FiveCharTinyPoolConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.FiveCharTinyPoolConfig this[int key] => Get(key);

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
