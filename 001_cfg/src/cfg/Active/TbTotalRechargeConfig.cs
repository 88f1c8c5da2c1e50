// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbTotalRechargeConfig
{
    /// <summary>
    /// Id lookup built together with _dataList from the same objects.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, TotalRechargeConfig> _dataMap;
    private readonly System.Collections.Generic.List<TotalRechargeConfig> _dataList;

    public TbTotalRechargeConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, TotalRechargeConfig>();
        _dataList = new System.Collections.Generic.List<TotalRechargeConfig>();

        // Reads one TotalRechargeConfig per count. Each row reads Id, NeedScore and its whole
        // GoAward list before the next row starts.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = TotalRechargeConfig.DeserializeTotalRechargeConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id throws and stops construction.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, TotalRechargeConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<TotalRechargeConfig> DataList => _dataList;

    /// <summary>
    /// Gives null for an unknown Id instead of throwing.
    /// </summary>
    public TotalRechargeConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
