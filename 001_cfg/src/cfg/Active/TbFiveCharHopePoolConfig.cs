/*
 * Reads a list of records from a byte buffer and indexes them by integer Id. Each record is stored
 * twice, once in the list in read order and once in the dictionary, as the same object, so a
 * change made to a record through one view shows in the other. Resolve and TranslateText pass over
 * the list.
 */
namespace cfg.Active
{
public class TbFiveCharHopePoolConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.FiveCharHopePoolConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FiveCharHopePoolConfig> _dataList;
    
    public TbFiveCharHopePoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.FiveCharHopePoolConfig>();
        _dataList = new System.Collections.Generic.List<Active.FiveCharHopePoolConfig>();
        
        // Decrementing n from the read count runs the body exactly that many times. A duplicate Id
        // throws ArgumentException from Dictionary.Add.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FiveCharHopePoolConfig _v;
            _v = Active.FiveCharHopePoolConfig.DeserializeFiveCharHopePoolConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.FiveCharHopePoolConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FiveCharHopePoolConfig> DataList => _dataList;

    public Active.FiveCharHopePoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// A missing key is logged with the type name and the key, and then null is returned, so
    /// callers still need a null check.
    /// </summary>
    public Active.FiveCharHopePoolConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.FiveCharHopePoolConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.FiveCharHopePoolConfig this[int key] => Get(key);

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
