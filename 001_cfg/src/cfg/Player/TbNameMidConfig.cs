// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Player
{

public class TbNameMidConfig
{
    /// <summary>
    /// Looks rows up by ID, using the same instances that _dataList holds.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, NameMidConfig> _dataMap;
    private readonly System.Collections.Generic.List<NameMidConfig> _dataList;

    public TbNameMidConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, NameMidConfig>();
        _dataList = new System.Collections.Generic.List<NameMidConfig>();

        // Loops ReadSize times, so a zero or negative count leaves the table empty. The list gets
        // each row first, and the map insert follows; a repeated ID makes Dictionary.Add throw,
        // failing construction.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = NameMidConfig.DeserializeNameMidConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ID, _v);
        }
    }

    /// <summary>
    /// The live internal map is exposed, so edits made through it affect GetOrDefault.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, NameMidConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<NameMidConfig> DataList => _dataList;

    /// <summary>
    /// Uses TryGetValue, so a missing ID gives null rather than an exception.
    /// </summary>
    public NameMidConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
