// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Map
{

/// <summary>
/// Table of WorldMapConfig rows kept both in read order and keyed by Id. Each row is added to both
/// collections as the same object.
/// </summary>
public class TbWorldMapConfig
{
    private readonly System.Collections.Generic.Dictionary<int, WorldMapConfig> _dataMap;
    private readonly System.Collections.Generic.List<WorldMapConfig> _dataList;

    public TbWorldMapConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, WorldMapConfig>();
        _dataList = new System.Collections.Generic.List<WorldMapConfig>();

        // Reads the row count once, then deserializes one row per step. A count of 0 leaves both
        // collections empty. A second row with an Id already present makes Dictionary.Add throw
        // and ends the load.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = WorldMapConfig.DeserializeWorldMapConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, WorldMapConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<WorldMapConfig> DataList => _dataList;

    /// <summary>
    /// Returns null instead of throwing when no row has the key.
    /// </summary>
    public WorldMapConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        // Visits rows in read order. WorldMapConfig.TranslateText has an empty body, so this loop
        // currently changes nothing.
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
