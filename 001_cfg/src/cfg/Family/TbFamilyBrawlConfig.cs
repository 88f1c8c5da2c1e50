// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Family
{

public class TbFamilyBrawlConfig
{
    /// <summary>
    /// Id-keyed lookup that shares its row objects with _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, FamilyBrawlConfig> _dataMap;
    private readonly System.Collections.Generic.List<FamilyBrawlConfig> _dataList;

    public TbFamilyBrawlConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, FamilyBrawlConfig>();
        _dataList = new System.Collections.Generic.List<FamilyBrawlConfig>();

        // The row count comes first. Each pass reads one FamilyBrawlConfig, which is a single int,
        // and a count of zero leaves the table empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = FamilyBrawlConfig.DeserializeFamilyBrawlConfig(_buf);
            _dataList.Add(_v);
            // A duplicate Id makes Dictionary.Add throw, so the table is not built.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, FamilyBrawlConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<FamilyBrawlConfig> DataList => _dataList;

    /// <summary>
    /// Returns null when the Id is absent.
    /// </summary>
    public FamilyBrawlConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
