/*
 * Loads all MapEffectConfig rows from a Bright ByteBuf, storing each in a List by load order and
 * in a Dictionary by Id. GetOrDefault returns null without a message, while Get and the indexer
 * report the missing key through Log.Error and then return null. Resolve and TranslateText iterate
 * the list and hand their argument to each row, which does nothing with it.
 */
namespace cfg.Map
{ 
public class TbMapEffectConfig
{
    private readonly System.Collections.Generic.Dictionary<int, MapEffectConfig> _dataMap;
    private readonly System.Collections.Generic.List<MapEffectConfig> _dataList;
    
    public TbMapEffectConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, MapEffectConfig>();
        _dataList = new System.Collections.Generic.List<MapEffectConfig>();
        
        // ReadSize sets how many rows follow, and each row is read whole before the next.
        // Dictionary.Add throws on a duplicate Id, after that row is already in the list.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            MapEffectConfig _v;
            _v = MapEffectConfig.DeserializeMapEffectConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Both return the fields themselves, and changes made through either one are not mirrored in
    /// the other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, MapEffectConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<MapEffectConfig> DataList => _dataList;

    public MapEffectConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public MapEffectConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // Logs the key that was not found, then returns null, for Get and the indexer alike.
        Log.Error($"Map.MapEffectConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public MapEffectConfig this[int key] => Get(key);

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
