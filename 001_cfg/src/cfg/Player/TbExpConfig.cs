// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Player
{

public class TbExpConfig
{
    /// <summary>
    /// Keyed by Level, and holds the same row objects as _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, ExpConfig> _dataMap;
    private readonly System.Collections.Generic.List<ExpConfig> _dataList;

    public TbExpConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, ExpConfig>();
        _dataList = new System.Collections.Generic.List<ExpConfig>();

        // ReadSize gives the row count; zero or a negative count leaves both collections empty.
        // Each row is appended to the list before it is keyed, so a repeated Level makes
        // Dictionary.Add throw and the constructor fails.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = ExpConfig.DeserializeExpConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Level, _v);
        }
    }

    /// <summary>
    /// Returns the internal dictionary itself, so changes made through it show up in GetOrDefault.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, ExpConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<ExpConfig> DataList => _dataList;

    /// <summary>
    /// Returns null instead of throwing when no row has that Level.
    /// </summary>
    public ExpConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
