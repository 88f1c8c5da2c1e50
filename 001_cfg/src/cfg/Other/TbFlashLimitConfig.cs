/*
 * Loads FlashLimitConfig rows from a Bright ByteBuf into a list in read order and a dictionary
 * keyed by Id. It offers quiet and logging lookups plus table-wide Resolve and TranslateText
 * passes.
 */
namespace cfg.Other
{
/// <summary>
/// 限时抢购
/// </summary>
public class TbFlashLimitConfig
{
    private readonly System.Collections.Generic.Dictionary<int, FlashLimitConfig> _dataMap;
    private readonly System.Collections.Generic.List<FlashLimitConfig> _dataList;
    
    public TbFlashLimitConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, FlashLimitConfig>();
        _dataList = new System.Collections.Generic.List<FlashLimitConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            FlashLimitConfig _v;
            _v = FlashLimitConfig.DeserializeFlashLimitConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a second row with the same Id, so Ids must be unique within
            // the table.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, FlashLimitConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<FlashLimitConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for a missing key without logging.
    /// </summary>
    public FlashLimitConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// A miss logs an error and returns null. The indexer shares this path.
    /// </summary>
    public FlashLimitConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.FlashLimitConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public FlashLimitConfig this[int key] { get => Get(key); }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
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
