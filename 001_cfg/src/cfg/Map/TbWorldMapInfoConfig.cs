// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Map
{

/// <summary>
/// Table of WorldMapInfoConfig rows held in a list in read order and in a dictionary keyed by each
/// row's Id. Both collections refer to the same row objects.
/// </summary>
public class TbWorldMapInfoConfig
{
    private readonly System.Collections.Generic.Dictionary<int, WorldMapInfoConfig> _dataMap;
    private readonly System.Collections.Generic.List<WorldMapInfoConfig> _dataList;

    public TbWorldMapInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, WorldMapInfoConfig>();
        _dataList = new System.Collections.Generic.List<WorldMapInfoConfig>();

        // One row per step of the count read up front. An empty table leaves both collections
        // empty, and a repeated Id throws from Dictionary.Add.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = WorldMapInfoConfig.DeserializeWorldMapInfoConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Returns the live dictionary, so changes a caller makes to it also change what GetOrDefault
    /// finds.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, WorldMapInfoConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<WorldMapInfoConfig> DataList => _dataList;

    /// <summary>
    /// A missing key yields null, so callers must check the result before use.
    /// </summary>
    public WorldMapInfoConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
