/*
 * Reads the WarpConfig table from a Bright ByteBuf into a List in buffer order and a Dictionary
 * keyed by Id. Every lookup by Id returns null for a missing key; Get and the indexer also log it
 * through Log.Error, but GetOrDefault does not. Resolve and TranslateText forward their argument
 * to every row in list order.
 */
namespace cfg.Map
{ 
public class TbWarpConfig
{
    private readonly System.Collections.Generic.Dictionary<int, WarpConfig> _dataMap;
    private readonly System.Collections.Generic.List<WarpConfig> _dataList;
    
    public TbWarpConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, WarpConfig>();
        _dataList = new System.Collections.Generic.List<WarpConfig>();
        
        // The loop reads as many rows as ReadSize reports, none for a count of 0. A duplicate Id
        // throws from Dictionary.Add once that row is already in the list.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            WarpConfig _v;
            _v = WarpConfig.DeserializeWarpConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// The live collections are exposed, and edits through one are not reflected in the other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, WarpConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<WarpConfig> DataList => _dataList;

    public WarpConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public WarpConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // Logs the missing key and returns null, so callers of Get or the indexer must handle
        // null.
        Log.Error($"Map.WarpConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public WarpConfig this[int key] => Get(key);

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
