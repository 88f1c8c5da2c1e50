/*
 * Reads a count and then that many records, storing each in load order in a list and by Id in a
 * dictionary. Get and the indexer log the key and return null on a miss, GetOrDefault returns null
 * quietly, and Resolve and TranslateText visit every row through the list.
 */
namespace cfg.Active
{ 
public class TbApexWeekRankConfig
{
    private readonly System.Collections.Generic.Dictionary<int, ApexWeekRankConfig> _dataMap;
    private readonly System.Collections.Generic.List<ApexWeekRankConfig> _dataList;
    
    public TbApexWeekRankConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, ApexWeekRankConfig>();
        _dataList = new System.Collections.Generic.List<ApexWeekRankConfig>();
        
        // Each iteration consumes one full record, so the buffer must hold exactly the counted
        // rows back to back.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            ApexWeekRankConfig _v;
            _v = ApexWeekRankConfig.DeserializeApexWeekRankConfig(_buf);
            _dataList.Add(_v);
            // The list entry is added first, but a duplicate Id still throws here and fails the
            // constructor.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, ApexWeekRankConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<ApexWeekRankConfig> DataList => _dataList;

    /// <summary>
    /// No log on a miss, unlike Get.
    /// </summary>
    public ApexWeekRankConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public ApexWeekRankConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Active.ApexWeekRankConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    /// <summary>
    /// Shares Get's behaviour, so a missing key logs and yields null.
    /// </summary>
    public ApexWeekRankConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Translation runs over the list, in the same order the rows were read.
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
