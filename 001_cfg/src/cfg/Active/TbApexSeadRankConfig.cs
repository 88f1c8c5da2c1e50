/*
 * Loads a keyed table: it reads a row count, then deserializes that many records, keeping them
 * both in file order in a list and in a dictionary keyed by Id. Get logs an error and returns null
 * on a missing key, GetOrDefault returns null without logging, and the indexer goes through Get.
 */
namespace cfg.Active
{ 
public class TbApexSeadRankConfig
{
    private readonly System.Collections.Generic.Dictionary<int, ApexSeadRankConfig> _dataMap;
    private readonly System.Collections.Generic.List<ApexSeadRankConfig> _dataList;
    
    public TbApexSeadRankConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, ApexSeadRankConfig>();
        _dataList = new System.Collections.Generic.List<ApexSeadRankConfig>();
        
        // The count is read once; a count of zero leaves both collections empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            ApexSeadRankConfig _v;
            _v = ApexSeadRankConfig.DeserializeApexSeadRankConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a duplicate Id, which aborts the whole table load.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, ApexSeadRankConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<ApexSeadRankConfig> DataList => _dataList;

    /// <summary>
    /// Use this for probing keys that may be absent, since it does not log.
    /// </summary>
    public ApexSeadRankConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public ApexSeadRankConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Active.ApexSeadRankConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    /// <summary>
    /// Indexer access logs on a miss, because it calls Get.
    /// </summary>
    public ApexSeadRankConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        // Iterates the list, so records resolve in file order.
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
