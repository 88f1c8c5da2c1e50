/*
 * Deserializes a counted list of records, keeping each one in a list in read order and in a
 * dictionary keyed by its Id. Get and the indexer log an error and return null when a key is
 * absent; GetOrDefault returns null and logs nothing. Resolve and TranslateText run over every row
 * in the list.
 */
namespace cfg.Active
{ 
public class TbCivilianWeekRankConfig
{
    private readonly System.Collections.Generic.Dictionary<int, CivilianWeekRankConfig> _dataMap;
    private readonly System.Collections.Generic.List<CivilianWeekRankConfig> _dataList;
    
    public TbCivilianWeekRankConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, CivilianWeekRankConfig>();
        _dataList = new System.Collections.Generic.List<CivilianWeekRankConfig>();
        
        // Each pass reads one whole record; a count of zero leaves the table empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            CivilianWeekRankConfig _v;
            _v = CivilianWeekRankConfig.DeserializeCivilianWeekRankConfig(_buf);
            _dataList.Add(_v);
            // A second row with an existing Id makes Add throw, so loading fails instead of one
            // row silently replacing the other.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, CivilianWeekRankConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<CivilianWeekRankConfig> DataList => _dataList;

    /// <summary>
    /// No logging here, so it suits optional lookups.
    /// </summary>
    public CivilianWeekRankConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public CivilianWeekRankConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Active.CivilianWeekRankConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    /// <summary>
    /// Indexer access behaves like Get, including the log on a miss.
    /// </summary>
    public CivilianWeekRankConfig this[int key] => Get(key);

    /// <summary>
    /// Resolves every row in list order.
    /// </summary>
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
