// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbNew7DayDayTaskInfoConfig
{
    /// <summary>
    /// Keyed by each row's Id and built in step with _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, New7DayDayTaskInfoConfig> _dataMap;
    private readonly System.Collections.Generic.List<New7DayDayTaskInfoConfig> _dataList;

    public TbNew7DayDayTaskInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, New7DayDayTaskInfoConfig>();
        _dataList = new System.Collections.Generic.List<New7DayDayTaskInfoConfig>();

        // The loop counts down from the size read from the buffer. For example, a size of 3 reads
        // three rows in order.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = New7DayDayTaskInfoConfig.DeserializeNew7DayDayTaskInfoConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id throws here, and the exception ends construction of the table.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, New7DayDayTaskInfoConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<New7DayDayTaskInfoConfig> DataList => _dataList;

    /// <summary>
    /// Gives null for an unknown Id.
    /// </summary>
    public New7DayDayTaskInfoConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Visits the rows in the order they were read and lets each row apply the translator.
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
