// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Family
{

public class TbFamilyLevelConfig
{
    /// <summary>
    /// Index by Id over the rows kept in _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, FamilyLevelConfig> _dataMap;
    private readonly System.Collections.Generic.List<FamilyLevelConfig> _dataList;

    public TbFamilyLevelConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, FamilyLevelConfig>();
        _dataList = new System.Collections.Generic.List<FamilyLevelConfig>();

        // Counts down from the size read first. For example, a size of 4 reads four single-int
        // rows.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = FamilyLevelConfig.DeserializeFamilyLevelConfig(_buf);
            _dataList.Add(_v);
            // Ids must be unique, or Dictionary.Add throws and construction fails.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, FamilyLevelConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<FamilyLevelConfig> DataList => _dataList;

    /// <summary>
    /// Null for an unknown key, so callers must check the result.
    /// </summary>
    public FamilyLevelConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
