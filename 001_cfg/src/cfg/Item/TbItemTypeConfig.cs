/*
 * Loads ItemTypeConfig records from a buffer into a list and into a dictionary keyed by each
 * record's Type rather than an Id. The constructor reads a count and then that many records in
 * order. Lookups return null for an unknown Type, and Get and the indexer log an error first.
 * Resolve and TranslateText visit every record in list order.
 */
namespace cfg.Item
{

/// <summary>
/// ItemTypeConfig
/// </summary>
public class TbItemTypeConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Item.ItemTypeConfig> _dataMap;
    private readonly System.Collections.Generic.List<Item.ItemTypeConfig> _dataList;
    
    public TbItemTypeConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Item.ItemTypeConfig>();
        _dataList = new System.Collections.Generic.List<Item.ItemTypeConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Item.ItemTypeConfig.DeserializeItemTypeConfig(_buf);
            _dataList.Add(_v);
            // Keyed by Type, so each Type may appear only once; a repeat throws from Add.
            _dataMap.Add(_v.Type, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Item.ItemTypeConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Item.ItemTypeConfig> DataList => _dataList;

    public Item.ItemTypeConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Item.ItemTypeConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Item.ItemTypeConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// An indexer miss goes through Get, which looks up again and logs.
    /// </summary>
    public Item.ItemTypeConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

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
