// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbTotalRechargeBaseConfig
{
    /// <summary>
    /// Index by TotalRechargeBaseConfig.Id over the rows in _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, TotalRechargeBaseConfig> _dataMap;
    private readonly System.Collections.Generic.List<TotalRechargeBaseConfig> _dataList;

    public TbTotalRechargeBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, TotalRechargeBaseConfig>();
        _dataList = new System.Collections.Generic.List<TotalRechargeBaseConfig>();

        // The number of rows comes first in the buffer. A count of zero or less reads nothing.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            // Each row reads only its Id, so after the count the rows are back-to-back ints.
            var _v = TotalRechargeBaseConfig.DeserializeTotalRechargeBaseConfig(_buf);
            _dataList.Add(_v);
            // Throws on a duplicate Id, which ends construction.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, TotalRechargeBaseConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<TotalRechargeBaseConfig> DataList => _dataList;

    /// <summary>
    /// Null if the key is not present.
    /// </summary>
    public TotalRechargeBaseConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
