// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Player
{

/// <summary>
/// Map from ID to row, built together with _dataList from the same objects.
/// </summary>
public class TbNamePreConfig
{
    private readonly System.Collections.Generic.Dictionary<int, NamePreConfig> _dataMap;
    private readonly System.Collections.Generic.List<NamePreConfig> _dataList;

    public TbNamePreConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, NamePreConfig>();
        _dataList = new System.Collections.Generic.List<NamePreConfig>();

        // Reads the row count once and then deserializes that many rows; a count of 0 or below
        // means no rows. Each row is added to the list before the map, so a repeated ID makes
        // Dictionary.Add throw and the table is never built.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = NamePreConfig.DeserializeNamePreConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, NamePreConfig> DataMap => _dataMap;
    /// <summary>
    /// Exposes the internal list directly, in the order the rows were read.
    /// </summary>
    public System.Collections.Generic.List<NamePreConfig> DataList => _dataList;

    /// <summary>
    /// A missing key returns null instead of throwing.
    /// </summary>
    public NamePreConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        // Visits every row in the order it was loaded and passes the translator to each one.
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
