/*
 * Builds the item table from a buffer. It reads a record count, deserializes that many ItemConfig
 * records in order, and keeps each one in a list and in a dictionary keyed by Id. Lookups return
 * null for a missing Id, and Get and the indexer also log an error. Resolve and TranslateText
 * forward to every record in list order.
 */
namespace cfg.Item
{

/// <summary>
/// ItemConfig
/// </summary>
public class TbItemConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Item.ItemConfig> _dataMap;
    private readonly System.Collections.Generic.List<Item.ItemConfig> _dataList;
    
    public TbItemConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Item.ItemConfig>();
        _dataList = new System.Collections.Generic.List<Item.ItemConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Item.ItemConfig.DeserializeItemConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id makes Add throw and stops the table load.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Item.ItemConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Item.ItemConfig> DataList => _dataList;

    public Item.ItemConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Item.ItemConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Item.ItemConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// An unknown Id gives null plus one error log.
    /// </summary>
    public Item.ItemConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
