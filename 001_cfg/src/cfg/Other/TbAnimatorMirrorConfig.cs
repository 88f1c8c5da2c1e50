/*
 * Loads AnimatorMirrorConfig rows from a Bright ByteBuf, adding each to a list in read order and
 * to a dictionary under its Id.
 */
namespace cfg.Other
{
/// <summary>
/// 动作镜像配置表
/// </summary>
public class TbAnimatorMirrorConfig
{
    private readonly System.Collections.Generic.Dictionary<int, AnimatorMirrorConfig> _dataMap;
    private readonly System.Collections.Generic.List<AnimatorMirrorConfig> _dataList;
    
    public TbAnimatorMirrorConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, AnimatorMirrorConfig>();
        _dataList = new System.Collections.Generic.List<AnimatorMirrorConfig>();
        
        // The loop counts from the value returned by ReadSize down to 1, so a count of 0 loads an
        // empty table. A repeated Id makes Dictionary.Add throw.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            AnimatorMirrorConfig _v;
            _v = AnimatorMirrorConfig.DeserializeAnimatorMirrorConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, AnimatorMirrorConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<AnimatorMirrorConfig> DataList => _dataList;

    /// <summary>
    /// Returns null quietly for an unknown key. Use this where a miss is expected, because Get and
    /// the indexer log an error.
    /// </summary>
    public AnimatorMirrorConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public AnimatorMirrorConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.AnimatorMirrorConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public AnimatorMirrorConfig this[int key] { get => Get(key); }

    /// <summary>
    /// Rows are visited in list order, which is the order they were read.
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
