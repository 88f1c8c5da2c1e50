/*
 * Builds a keyed table from a count-prefixed run of records. Each row goes into a list that keeps
 * buffer order and into a dictionary keyed by Id. Lookups return null when the key is missing: Get
 * also logs the key, while GetOrDefault stays silent.
 */
namespace cfg.Active
{ 
public class TbApexShopConfig
{
    private readonly System.Collections.Generic.Dictionary<int, ApexShopConfig> _dataMap;
    private readonly System.Collections.Generic.List<ApexShopConfig> _dataList;
    
    public TbApexShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, ApexShopConfig>();
        _dataList = new System.Collections.Generic.List<ApexShopConfig>();
        
        // Reads exactly ReadSize rows; with zero, the table is empty and every lookup returns
        // null.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            ApexShopConfig _v;
            _v = ApexShopConfig.DeserializeApexShopConfig(_buf);
            _dataList.Add(_v);
            // Two rows with the same Id make Add throw, so the table is never partly built.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, ApexShopConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<ApexShopConfig> DataList => _dataList;

    /// <summary>
    /// Silent lookup for keys that may legitimately be absent.
    /// </summary>
    public ApexShopConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public ApexShopConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // The log message includes the missing key, for example 42, before null is returned.
        Log.Error(string.Format("Active.ApexShopConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public ApexShopConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        // Walks the list rather than the map, so resolve order matches load order.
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
