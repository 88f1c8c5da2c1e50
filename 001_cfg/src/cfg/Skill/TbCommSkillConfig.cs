// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Skill
{

public class TbCommSkillConfig
{
    private readonly System.Collections.Generic.Dictionary<int, SkillCommConfig> _dataMap;
    private readonly System.Collections.Generic.List<SkillCommConfig> _dataList;

    /// <summary>
    /// Reads a row count, then that many SkillCommConfig rows. Each row goes into the list in
    /// buffer order and into the map under its SKILLID. A repeated SKILLID makes Dictionary.Add
    /// throw, which aborts the load, and a count of 0 leaves both collections empty.
    /// </summary>
    public TbCommSkillConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, SkillCommConfig>();
        _dataList = new System.Collections.Generic.List<SkillCommConfig>();

        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = SkillCommConfig.DeserializeSkillCommConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.SKILLID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, SkillCommConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<SkillCommConfig> DataList => _dataList;

    /// <summary>
    /// Returns null, not an exception, for an id that has no row.
    /// </summary>
    public SkillCommConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
