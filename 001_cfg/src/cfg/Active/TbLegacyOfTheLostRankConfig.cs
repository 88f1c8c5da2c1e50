// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbLegacyOfTheLostRankConfig
{
    /// <summary>
    /// Index by Id over the same row objects held in _dataList. The constructor fills both
    /// collections together.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, LegacyOfTheLostRankConfig> _dataMap;
    private readonly System.Collections.Generic.List<LegacyOfTheLostRankConfig> _dataList;

    public TbLegacyOfTheLostRankConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, LegacyOfTheLostRankConfig>();
        _dataList = new System.Collections.Generic.List<LegacyOfTheLostRankConfig>();

        // ReadSize gives the row count. A count of zero or less leaves both collections empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = LegacyOfTheLostRankConfig.DeserializeLegacyOfTheLostRankConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a repeated Id, so two rows sharing an Id stop the whole
            // table from loading.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, LegacyOfTheLostRankConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<LegacyOfTheLostRankConfig> DataList => _dataList;

    /// <summary>
    /// Returns null instead of throwing when no row has that Id, so callers must check the result.
    /// </summary>
    public LegacyOfTheLostRankConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
