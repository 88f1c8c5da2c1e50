// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Skill
{

public class TbMagicDamageBaseConfig
{
    private readonly System.Collections.Generic.Dictionary<int, MagicDamageBaseConfig> _dataMap;
    private readonly System.Collections.Generic.List<MagicDamageBaseConfig> _dataList;

    /// <summary>
    /// Reads a count, then that many rows, keeping them in both the list (file order) and the map
    /// (by Id). Two rows with the same Id make Dictionary.Add throw, so the table is never built
    /// with duplicates.
    /// </summary>
    public TbMagicDamageBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, MagicDamageBaseConfig>();
        _dataList = new System.Collections.Generic.List<MagicDamageBaseConfig>();

        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = MagicDamageBaseConfig.DeserializeMagicDamageBaseConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, MagicDamageBaseConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<MagicDamageBaseConfig> DataList => _dataList;

    /// <summary>
    /// Null when no row has this Id; otherwise the row read from the buffer.
    /// </summary>
    public MagicDamageBaseConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Forwards the translator to each row in list order. MagicDamageBaseConfig.TranslateText is
    /// empty, so nothing changes.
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
