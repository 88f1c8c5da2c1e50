// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Skill
{

public class TbJobsConfig
{
    private readonly System.Collections.Generic.Dictionary<int, JobsConfig> _dataMap;
    private readonly System.Collections.Generic.List<JobsConfig> _dataList;

    /// <summary>
    /// Reads the count with ReadSize, then one JobsConfig per step. Rows go into the list in order
    /// and into the map by JOBSID; a repeated JOBSID throws from Dictionary.Add.
    /// </summary>
    public TbJobsConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, JobsConfig>();
        _dataList = new System.Collections.Generic.List<JobsConfig>();

        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = JobsConfig.DeserializeJobsConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.JOBSID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, JobsConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<JobsConfig> DataList => _dataList;

    /// <summary>
    /// Looks a row up by JOBSID; an unknown id gives null.
    /// </summary>
    public JobsConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Visits the rows in list order; JobsConfig.TranslateText is empty, so this leaves them
    /// unchanged.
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
