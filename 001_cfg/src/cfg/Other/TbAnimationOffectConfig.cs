/*
 * Loads a keyed table of AnimationOffectConfig rows from a Bright ByteBuf, keeping them in load
 * order in a list and in a dictionary keyed by each row's ID. Lookups go through the dictionary,
 * while Resolve and TranslateText walk the list so every row is visited once.
 */
namespace cfg.Other
{
/// <summary>
/// 动作变形配置表
/// </summary>
public class TbAnimationOffectConfig
{
    private readonly System.Collections.Generic.Dictionary<int, AnimationOffectConfig> _dataMap;
    private readonly System.Collections.Generic.List<AnimationOffectConfig> _dataList;
    
    public TbAnimationOffectConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, AnimationOffectConfig>();
        _dataList = new System.Collections.Generic.List<AnimationOffectConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            AnimationOffectConfig _v;
            _v = AnimationOffectConfig.DeserializeAnimationOffectConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a repeated ID, so a duplicate key stops the table from
            // loading instead of silently replacing a row.
            _dataMap.Add(_v.ID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, AnimationOffectConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<AnimationOffectConfig> DataList => _dataList;

    public AnimationOffectConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Unlike GetOrDefault, a miss here is reported through Log.Error before null is returned. The
    /// indexer uses this path.
    /// </summary>
    public AnimationOffectConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.AnimationOffectConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public AnimationOffectConfig this[int key] { get => Get(key); }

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
