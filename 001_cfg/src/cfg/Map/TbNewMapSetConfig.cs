/*
 * Loads the NewMapSetConfig rows from a Bright ByteBuf, keeping them both in buffer order and in a
 * Dictionary keyed by Id. GetOrDefault is the quiet lookup, while Get and the indexer log a
 * missing key via Log.Error before returning null. Resolve and TranslateText walk the list and
 * call each row's method of the same name, which is empty for this type.
 */
namespace cfg.Map
{ 
public class TbNewMapSetConfig
{
    private readonly System.Collections.Generic.Dictionary<int, NewMapSetConfig> _dataMap;
    private readonly System.Collections.Generic.List<NewMapSetConfig> _dataList;
    
    public TbNewMapSetConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, NewMapSetConfig>();
        _dataList = new System.Collections.Generic.List<NewMapSetConfig>();
        
        // ReadSize gives the number of rows to read. A repeated Id makes Dictionary.Add throw,
        // with that row already in the list.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            NewMapSetConfig _v;
            _v = NewMapSetConfig.DeserializeNewMapSetConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Returned without copying, so changes made through one collection are not mirrored in the
    /// other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, NewMapSetConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<NewMapSetConfig> DataList => _dataList;

    public NewMapSetConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public NewMapSetConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // A miss logs the key and returns null; the indexer takes the same path.
        Log.Error($"Map.NewMapSetConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public NewMapSetConfig this[int key] => Get(key);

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
