// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Task
{

public class TbMissionStepInfoConfig
{
    private readonly System.Collections.Generic.Dictionary<int, MissionStepInfoConfig> _dataMap;
    private readonly System.Collections.Generic.List<MissionStepInfoConfig> _dataList;

    /// <summary>
    /// Reads the row count first, then that many MissionStepInfoConfig rows. Each row is listed in
    /// buffer order and mapped by its ID; a duplicate ID makes Dictionary.Add throw and the
    /// constructor fail.
    /// </summary>
    public TbMissionStepInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, MissionStepInfoConfig>();
        _dataList = new System.Collections.Generic.List<MissionStepInfoConfig>();

        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = MissionStepInfoConfig.DeserializeMissionStepInfoConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ID, _v);
        }
    }

    /// <summary>
    /// Both return the live collections built by the constructor, not copies.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, MissionStepInfoConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<MissionStepInfoConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for an ID with no row, so callers must test the result.
    /// </summary>
    public MissionStepInfoConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Calls TranslateText on every row in list order, passing the same translator to each.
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
