/*
 * Loads CommonRewardConfig rows from a Bright ByteBuf into a list and a dictionary keyed by Id,
 * and serves lookups and table-wide passes from them.
 */
namespace cfg.Other
{
/// <summary>
/// 通用奖励表
/// </summary>
public class TbCommonRewardConfig
{
    private readonly System.Collections.Generic.Dictionary<int, CommonRewardConfig> _dataMap;
    private readonly System.Collections.Generic.List<CommonRewardConfig> _dataList;
    
    public TbCommonRewardConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, CommonRewardConfig>();
        _dataList = new System.Collections.Generic.List<CommonRewardConfig>();
        
        // Each pass reads one row. For a count of 3 the loop runs with n = 3, 2 and 1, and stops
        // at 0.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            CommonRewardConfig _v;
            _v = CommonRewardConfig.DeserializeCommonRewardConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, CommonRewardConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<CommonRewardConfig> DataList => _dataList;

    public CommonRewardConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public CommonRewardConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.CommonRewardConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// The indexer goes through Get, so table[99] for an absent key 99 logs an error and yields
    /// null.
    /// </summary>
    public CommonRewardConfig this[int key] { get => Get(key); }

    /// <summary>
    /// Runs Resolve on every row in load order, passing the same table dictionary to each.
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
