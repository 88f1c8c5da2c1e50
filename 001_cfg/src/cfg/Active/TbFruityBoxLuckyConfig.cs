/*
 * Loads records from a byte buffer and indexes them by their Count field instead of an Id. The
 * list keeps read order and the dictionary maps each Count to its record. Resolve and
 * TranslateText are applied to every record through the list.
 */
namespace cfg.Active
{
public class TbFruityBoxLuckyConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.FruityBoxLuckyConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FruityBoxLuckyConfig> _dataList;
    
    public TbFruityBoxLuckyConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.FruityBoxLuckyConfig>();
        _dataList = new System.Collections.Generic.List<Active.FruityBoxLuckyConfig>();
        
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FruityBoxLuckyConfig _v;
            _v = Active.FruityBoxLuckyConfig.DeserializeFruityBoxLuckyConfig(_buf);
            _dataList.Add(_v);
            // Count is the primary key here, so two records with the same Count make
            // Dictionary.Add throw and abort loading.
            _dataMap.Add(_v.Count, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.FruityBoxLuckyConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FruityBoxLuckyConfig> DataList => _dataList;

    /// <summary>
    /// Lookups take a Count value: for example, GetOrDefault(5) returns the record whose Count is
    /// 5, or null if there is none.
    /// </summary>
    public Active.FruityBoxLuckyConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Active.FruityBoxLuckyConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.FruityBoxLuckyConfig 没有找到这个主键:{key}", false);
        return null;
    }

    /// <summary>
    /// The indexer forwards to Get, so a missing Count is logged before null is returned.
    /// </summary>
    public Active.FruityBoxLuckyConfig this[int key] => Get(key);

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
