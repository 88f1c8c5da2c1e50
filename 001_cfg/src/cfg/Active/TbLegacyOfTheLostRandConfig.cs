// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

/// <summary>
/// Table of LegacyOfTheLostRandConfig rows, kept both in read order and keyed by Id.
/// </summary>
public class TbLegacyOfTheLostRandConfig
{
    /// <summary>
    /// Id-to-row lookup, built alongside _dataList from the same instances.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, LegacyOfTheLostRandConfig> _dataMap;
    private readonly System.Collections.Generic.List<LegacyOfTheLostRandConfig> _dataList;

    public TbLegacyOfTheLostRandConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, LegacyOfTheLostRandConfig>();
        _dataList = new System.Collections.Generic.List<LegacyOfTheLostRandConfig>();

        // The row count comes from ReadSize without a cap; each row is added to both collections,
        // and Dictionary.Add throws on a duplicate Id, which stops the load.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = LegacyOfTheLostRandConfig.DeserializeLegacyOfTheLostRandConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, LegacyOfTheLostRandConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<LegacyOfTheLostRandConfig> DataList => _dataList;

    /// <summary>
    /// Returns null instead of throwing when the key is absent.
    /// </summary>
    public LegacyOfTheLostRandConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Calls TranslateText on each row in list order.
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
