// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbNew7DayScoreAwardConfig
{
    /// <summary>
    /// Id index built alongside _dataList from the same row objects.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, New7DayScoreAwardConfig> _dataMap;
    private readonly System.Collections.Generic.List<New7DayScoreAwardConfig> _dataList;

    public TbNew7DayScoreAwardConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, New7DayScoreAwardConfig>();
        _dataList = new System.Collections.Generic.List<New7DayScoreAwardConfig>();

        // A count of zero yields an empty table. Each pass consumes one serialized row.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = New7DayScoreAwardConfig.DeserializeNew7DayScoreAwardConfig(_buf);
            _dataList.Add(_v);
            // Ids must be unique, because Dictionary.Add throws ArgumentException on a repeat.
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Both properties hand out the live collections rather than copies, so edits made by callers
    /// change the table itself.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, New7DayScoreAwardConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<New7DayScoreAwardConfig> DataList => _dataList;

    /// <summary>
    /// Returns null when no row has that Id.
    /// </summary>
    public New7DayScoreAwardConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
