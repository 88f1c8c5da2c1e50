/*
 * Holds records read from a byte buffer, reachable in read order through DataList and by integer
 * Id through DataMap and the lookup methods. The constructor does all the loading, while Resolve
 * and TranslateText only forward to each record.
 */
namespace cfg.Active
{
public class TbFruityBoxShopConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.FruityBoxShopConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FruityBoxShopConfig> _dataList;
    
    public TbFruityBoxShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.FruityBoxShopConfig>();
        _dataList = new System.Collections.Generic.List<Active.FruityBoxShopConfig>();
        
        // A count of zero or less leaves the table empty. Otherwise each deserialized record goes
        // into both collections.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FruityBoxShopConfig _v;
            _v = Active.FruityBoxShopConfig.DeserializeFruityBoxShopConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.FruityBoxShopConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FruityBoxShopConfig> DataList => _dataList;

    public Active.FruityBoxShopConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Looks up by Id and, on a miss, writes an error log naming the type and key before returning
    /// null.
    /// </summary>
    public Active.FruityBoxShopConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.FruityBoxShopConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.FruityBoxShopConfig this[int key] => Get(key);

    /// <summary>
    /// Each record receives the same tables dictionary, one after another in list order.
    /// </summary>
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
