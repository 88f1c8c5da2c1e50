/*
 * Loads FlashSaleConfig rows from a Bright ByteBuf into a list kept in read order and a dictionary
 * keyed by Id, used for lookups and whole-table passes.
 */
namespace cfg.Other
{
/// <summary>
/// 限时特卖
/// </summary>
public class TbFlashSaleConfig
{
    private readonly System.Collections.Generic.Dictionary<int, FlashSaleConfig> _dataMap;
    private readonly System.Collections.Generic.List<FlashSaleConfig> _dataList;
    
    public TbFlashSaleConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, FlashSaleConfig>();
        _dataList = new System.Collections.Generic.List<FlashSaleConfig>();
        
        // The loop counts down from the stored size, so a size of 2 reads two rows. A repeated Id
        // throws from Dictionary.Add.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            FlashSaleConfig _v;
            _v = FlashSaleConfig.DeserializeFlashSaleConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, FlashSaleConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<FlashSaleConfig> DataList => _dataList;

    public FlashSaleConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public FlashSaleConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.FlashSaleConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Indexing routes through Get, so an absent key logs an error and yields null rather than
    /// throwing.
    /// </summary>
    public FlashSaleConfig this[int key] { get => Get(key); }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Applies the translator to each row in list order.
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
