/*
 * Loads a whole warp table from a Bright ByteBuf and keeps each row twice: in a List in buffer
 * order and in a Dictionary keyed by the row's Id. The constructor consumes the rows from the
 * buffer. GetOrDefault then returns null quietly for a missing key, while Get and the indexer also
 * report it through Log.Error. Resolve and TranslateText walk the rows in list order and forward
 * their argument to each row.
 */
namespace cfg.Map
{ 
public class TbCommonWarpConfig
{
    private readonly System.Collections.Generic.Dictionary<int, CommonWarpConfig> _dataMap;
    private readonly System.Collections.Generic.List<CommonWarpConfig> _dataList;
    
    public TbCommonWarpConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, CommonWarpConfig>();
        _dataList = new System.Collections.Generic.List<CommonWarpConfig>();
        
        // ReadSize gives the row count, and a count of 0 or less leaves both collections empty.
        // Each row goes into the list before Dictionary.Add runs, so a duplicate Id throws an
        // ArgumentException after that row is already in _dataList.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            CommonWarpConfig _v;
            _v = CommonWarpConfig.DeserializeCommonWarpConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Both accessors return the live collections, and a change made through one is not mirrored in
    /// the other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, CommonWarpConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<CommonWarpConfig> DataList => _dataList;

    public CommonWarpConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public CommonWarpConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // Get and the indexer share this path: a miss logs the key and still returns null, so
        // callers must check the result.
        Log.Error($"Map.CommonWarpConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public CommonWarpConfig this[int key] => Get(key);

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
