// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Player
{

public class TbNameEndConfig
{
    /// <summary>
    /// Indexed by each row's ID; it shares its row objects with _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, NameEndConfig> _dataMap;
    private readonly System.Collections.Generic.List<NameEndConfig> _dataList;

    public TbNameEndConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, NameEndConfig>();
        _dataList = new System.Collections.Generic.List<NameEndConfig>();

        // The row count comes from ReadSize, and a count of zero or less loads nothing. Each row
        // goes into the list and then into the map, so a duplicate ID makes Dictionary.Add throw
        // and construction is abandoned.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = NameEndConfig.DeserializeNameEndConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, NameEndConfig> DataMap => _dataMap;
    /// <summary>
    /// Gives callers the internal list in load order, not a copy.
    /// </summary>
    public System.Collections.Generic.List<NameEndConfig> DataList => _dataList;

    /// <summary>
    /// An absent ID yields null; callers must check for it before using the row.
    /// </summary>
    public NameEndConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            // Rows are visited in load order, and each one handles its own text.
            v.TranslateText(translator);
        }
    }
}

}
