/*
 * Loads records from a byte buffer into a list kept in read order and a dictionary keyed by
 * integer Id. After construction it answers lookups by Id and forwards the Resolve and
 * TranslateText passes to each record.
 */
namespace cfg.Active
{
public class TbLayerBoxLayerConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.LayerBoxLayerConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.LayerBoxLayerConfig> _dataList;
    
    public TbLayerBoxLayerConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.LayerBoxLayerConfig>();
        _dataList = new System.Collections.Generic.List<Active.LayerBoxLayerConfig>();
        
        // A count of four, for instance, deserializes four records in turn, each added to the list
        // and then to the map. A duplicate Id throws an ArgumentException.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.LayerBoxLayerConfig _v;
            _v = Active.LayerBoxLayerConfig.DeserializeLayerBoxLayerConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.LayerBoxLayerConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.LayerBoxLayerConfig> DataList => _dataList;

    public Active.LayerBoxLayerConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Active.LayerBoxLayerConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.LayerBoxLayerConfig 没有找到这个主键:{key}", false);
        return null;
    }

    /// <summary>
    /// Behaves the same as Get: a missing key is logged and null is returned.
    /// </summary>
    public Active.LayerBoxLayerConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach (var v in _dataList)
        {
            v.Resolve(_tables);
        }
    
    }
    
    /// <summary>
    /// Walks the list, so each record is translated exactly once.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}
}
