/*
 * Builds an Id-indexed table of records from a byte buffer in one pass. It then offers lookup,
 * plus the Resolve and TranslateText passes over all records.
 */
namespace cfg.Active
{
public class TbFruityBoxLayoutConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.FruityBoxLayoutConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.FruityBoxLayoutConfig> _dataList;
    
    public TbFruityBoxLayoutConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.FruityBoxLayoutConfig>();
        _dataList = new System.Collections.Generic.List<Active.FruityBoxLayoutConfig>();
        
        // Records are read one after another, so the buffer must hold exactly the announced number
        // of records in sequence. Each record is appended to the list and added to the map under
        // its Id.
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.FruityBoxLayoutConfig _v;
            _v = Active.FruityBoxLayoutConfig.DeserializeFruityBoxLayoutConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.FruityBoxLayoutConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.FruityBoxLayoutConfig> DataList => _dataList;

    public Active.FruityBoxLayoutConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Get logs and returns null on a miss; use GetOrDefault when absence is expected and should
    /// not produce an error log.
    /// </summary>
    public Active.FruityBoxLayoutConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.FruityBoxLayoutConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.FruityBoxLayoutConfig this[int key] => Get(key);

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
