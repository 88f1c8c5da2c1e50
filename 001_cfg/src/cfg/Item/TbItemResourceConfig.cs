/*
 * Reads a count and then that many ItemResourceConfig records from the buffer. It keeps them in
 * buffer order in a list and by Id in a dictionary, and both hold the same objects. GetOrDefault
 * returns null silently for a missing Id, while Get and the indexer log an error before returning
 * null. Resolve and TranslateText simply pass their argument to each record.
 */
namespace cfg.Item
{

/// <summary>
/// ItemResourceConfig
/// </summary>
public class TbItemResourceConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Item.ItemResourceConfig> _dataMap;
    private readonly System.Collections.Generic.List<Item.ItemResourceConfig> _dataList;
    
    public TbItemResourceConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Item.ItemResourceConfig>();
        _dataList = new System.Collections.Generic.List<Item.ItemResourceConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Item.ItemResourceConfig.DeserializeItemResourceConfig(_buf);
            _dataList.Add(_v);
            // Ids must be unique in the buffer; a duplicate makes Add throw.
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Returns the live dictionary, so edits through it affect later lookups.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, Item.ItemResourceConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Item.ItemResourceConfig> DataList => _dataList;

    public Item.ItemResourceConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Item.ItemResourceConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Item.ItemResourceConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public Item.ItemResourceConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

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
