// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbLuckRocketsPoolConfig
{
    /// <summary>
    /// Lookup by Id. It holds the same instances as _dataList, which keeps the rows in the order
    /// they were read.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, LuckRocketsPoolConfig> _dataMap;
    private readonly System.Collections.Generic.List<LuckRocketsPoolConfig> _dataList;

    public TbLuckRocketsPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, LuckRocketsPoolConfig>();
        _dataList = new System.Collections.Generic.List<LuckRocketsPoolConfig>();

        // One row is deserialized per count, and each read advances the buffer, so the rows must
        // appear back to back after the count.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = LuckRocketsPoolConfig.DeserializeLuckRocketsPoolConfig(_buf);
            _dataList.Add(_v);
            // A duplicate Id makes Dictionary.Add throw and ends construction.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, LuckRocketsPoolConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<LuckRocketsPoolConfig> DataList => _dataList;

    /// <summary>
    /// A missing key yields null, so callers must check the result.
    /// </summary>
    public LuckRocketsPoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
