/*
 * Reads the map info table from a Bright ByteBuf; each MapInfoConfig goes into an ordered List and
 * into a Dictionary keyed by Id. A missing key gives null from every lookup, but only Get and the
 * indexer log it through Log.Error. Resolve and TranslateText loop over the rows in list order and
 * forward their argument.
 */
namespace cfg.Map
{ 
public class TbMapInfoConfig
{
    private readonly System.Collections.Generic.Dictionary<int, MapInfoConfig> _dataMap;
    private readonly System.Collections.Generic.List<MapInfoConfig> _dataList;
    
    public TbMapInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, MapInfoConfig>();
        _dataList = new System.Collections.Generic.List<MapInfoConfig>();
        
        // With a ReadSize count of 2, two rows of two ints each are read. A second row with an
        // existing Id throws from Dictionary.Add.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            MapInfoConfig _v;
            _v = MapInfoConfig.DeserializeMapInfoConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// These are live collections, not copies, so changes through them change the table.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, MapInfoConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<MapInfoConfig> DataList => _dataList;

    public MapInfoConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public MapInfoConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // The indexer goes through here too, so a miss logs and yields null instead of throwing.
        Log.Error($"Map.MapInfoConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public MapInfoConfig this[int key] => Get(key);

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
