/*
 * Loads a keyed table of records from a byte buffer and offers lookup by integer Id. The
 * constructor fills a list in buffer order and a dictionary keyed by Id with the same objects.
 * Resolve and TranslateText then walk the list, so each record gets each pass once.
 */
namespace cfg.Active
{
public class TbEasterEggShopConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.EasterEggShopConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.EasterEggShopConfig> _dataList;
    
    public TbEasterEggShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.EasterEggShopConfig>();
        _dataList = new System.Collections.Generic.List<Active.EasterEggShopConfig>();
        
        // ReadSize gives the record count, and a count of zero leaves both collections empty. A
        // repeated Id makes Dictionary.Add throw an ArgumentException during loading.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.EasterEggShopConfig _v;
            _v = Active.EasterEggShopConfig.DeserializeEasterEggShopConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.EasterEggShopConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.EasterEggShopConfig> DataList => _dataList;

    public Active.EasterEggShopConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Unlike GetOrDefault, a missing key is logged as an error before null is returned.
    /// </summary>
    public Active.EasterEggShopConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.EasterEggShopConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.EasterEggShopConfig this[int key] => Get(key);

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
