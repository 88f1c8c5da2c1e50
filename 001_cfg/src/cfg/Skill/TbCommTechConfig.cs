// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Skill
{

public class TbCommTechConfig
{
    private readonly System.Collections.Generic.Dictionary<int, TechCommConfig> _dataMap;
    private readonly System.Collections.Generic.List<TechCommConfig> _dataList;

    /// <summary>
    /// Reads a row count, then that many TechCommConfig rows, each added to the list in buffer
    /// order and to the map under its TECHID. A duplicate TECHID makes Dictionary.Add throw and
    /// stops the load.
    /// </summary>
    public TbCommTechConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, TechCommConfig>();
        _dataList = new System.Collections.Generic.List<TechCommConfig>();

        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = TechCommConfig.DeserializeTechCommConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.TECHID, _v);
        }
    }

    /// <summary>
    /// Both properties hand out the table's own collections, so changes made through them alter the
    /// loaded data.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, TechCommConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<TechCommConfig> DataList => _dataList;

    public TechCommConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
