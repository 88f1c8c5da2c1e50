/*
 * Loads a table of records keyed by a string Id rather than an int, keeping them in read order in
 * a list and in a dictionary for lookup. Resolve and TranslateText visit every record through the
 * list.
 */
namespace cfg.Active
{
public class TbFruityBoxFruityConfig
{
    private readonly System.Collections.Generic.Dictionary<string, Active.FruityBoxFruityConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FruityBoxFruityConfig> _dataList;
    
    public TbFruityBoxFruityConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<string, Active.FruityBoxFruityConfig>();
        _dataList = new System.Collections.Generic.List<Active.FruityBoxFruityConfig>();
        
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FruityBoxFruityConfig _v;
            _v = Active.FruityBoxFruityConfig.DeserializeFruityBoxFruityConfig(_buf);
            _dataList.Add(_v);
            // The default string comparer is ordinal and case-sensitive, so keys that differ only
            // in case are distinct entries. A repeated key throws an ArgumentException.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<string, Active.FruityBoxFruityConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FruityBoxFruityConfig> DataList => _dataList;

    public Active.FruityBoxFruityConfig GetOrDefault(string key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// A null key makes TryGetValue throw ArgumentNullException. Any other missing key is
    /// concatenated into the logged message, and null is returned.
    /// </summary>
    public Active.FruityBoxFruityConfig Get(string key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error("Active.FruityBoxFruityConfig 没有找到这个主键:" + key, false);
        return null;
    }

    public Active.FruityBoxFruityConfig this[string key] => Get(key);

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
