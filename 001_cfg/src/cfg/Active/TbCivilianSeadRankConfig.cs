/*
 * Reads a count-prefixed sequence of records into a list, which keeps buffer order, and into a
 * dictionary keyed by Id. Lookups by key return null on a miss. Get and the indexer log the
 * missing key first, while GetOrDefault does not. Resolve and TranslateText apply to each row in
 * list order.
 */
namespace cfg.Active
{ 
public class TbCivilianSeadRankConfig
{
    private readonly System.Collections.Generic.Dictionary<int, CivilianSeadRankConfig> _dataMap;
    private readonly System.Collections.Generic.List<CivilianSeadRankConfig> _dataList;
    
    public TbCivilianSeadRankConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, CivilianSeadRankConfig>();
        _dataList = new System.Collections.Generic.List<CivilianSeadRankConfig>();
        
        // Reads exactly the counted number of rows; any extra bytes after them are not consumed
        // here.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            CivilianSeadRankConfig _v;
            _v = CivilianSeadRankConfig.DeserializeCivilianSeadRankConfig(_buf);
            _dataList.Add(_v);
            // A duplicate Id throws from Dictionary.Add and fails the whole constructor.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, CivilianSeadRankConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<CivilianSeadRankConfig> DataList => _dataList;

    /// <summary>
    /// Quiet lookup: returns null without logging.
    /// </summary>
    public CivilianSeadRankConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public CivilianSeadRankConfig Get(int key)
    {
        // On a hit, the record is returned straight away; only a miss reaches the log call.
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Active.CivilianSeadRankConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public CivilianSeadRankConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Passes the same translator to every row in list order.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
