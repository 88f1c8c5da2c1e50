/*
 * Loads DungeonEnterConfig rows from a Bright ByteBuf and keeps them both in read order in a list
 * and by Id in a dictionary for lookups.
 */
namespace cfg.Other
{
/// <summary>
/// 副本入口配置表
/// </summary>
public class TbDungeonEnterConfig
{
    private readonly System.Collections.Generic.Dictionary<int, DungeonEnterConfig> _dataMap;
    private readonly System.Collections.Generic.List<DungeonEnterConfig> _dataList;
    
    public TbDungeonEnterConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, DungeonEnterConfig>();
        _dataList = new System.Collections.Generic.List<DungeonEnterConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            DungeonEnterConfig _v;
            _v = DungeonEnterConfig.DeserializeDungeonEnterConfig(_buf);
            _dataList.Add(_v);
            // The list add comes first, so DataList order matches buffer order. A duplicate Id
            // then throws from Dictionary.Add.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, DungeonEnterConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<DungeonEnterConfig> DataList => _dataList;

    /// <summary>
    /// This is the quiet lookup: an absent key gives null without logging.
    /// </summary>
    public DungeonEnterConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// This is the logging lookup: an absent key is reported with its value through Log.Error and
    /// then null is returned, so callers still need a null check.
    /// </summary>
    public DungeonEnterConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.DungeonEnterConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public DungeonEnterConfig this[int key] { get => Get(key); }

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
