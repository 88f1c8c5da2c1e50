// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbShovelForTreasureTreasureConfig
{
    /// <summary>
    /// Map from Id to row, sharing its instances with _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, ShovelForTreasureTreasureConfig> _dataMap;
    /// <summary>
    /// Keeps the rows in the order they were read.
    /// </summary>
    private readonly System.Collections.Generic.List<ShovelForTreasureTreasureConfig> _dataList;

    public TbShovelForTreasureTreasureConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, ShovelForTreasureTreasureConfig>();
        _dataList = new System.Collections.Generic.List<ShovelForTreasureTreasureConfig>();

        // Reads the row count once, then one row per pass. For a count of 2, the loop runs with n
        // = 2 and n = 1.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = ShovelForTreasureTreasureConfig.DeserializeShovelForTreasureTreasureConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id throws here and aborts the load.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, ShovelForTreasureTreasureConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<ShovelForTreasureTreasureConfig> DataList => _dataList;

    /// <summary>
    /// Null when no row has the key.
    /// </summary>
    public ShovelForTreasureTreasureConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Applies the translator to every row, in list order.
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
