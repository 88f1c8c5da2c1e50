/*
 * Loads tech area rows from a binary buffer into a list in read order and a dictionary keyed by
 * TECHAREAID. GetOrDefault returns null without logging on a miss, while Get and the indexer log
 * the missing key first. Resolve and TranslateText forward to every row through the list.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbTechAreaConfig
{
    private readonly Dictionary<int, TechAreaConfig> _dataMap;
    private readonly List<TechAreaConfig> _dataList;
    
    public TbTechAreaConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, TechAreaConfig>();
        _dataList = new List<TechAreaConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            TechAreaConfig _v;
            _v = TechAreaConfig.DeserializeTechAreaConfig(_buf);
            _dataList.Add(_v);
            // Rows are keyed by TECHAREAID, the second field each row reads. Duplicate values make
            // Add throw during loading.
            _dataMap.Add(_v.TECHAREAID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, TechAreaConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<TechAreaConfig> DataList => _dataList;

    /// <summary>
    /// Use GetOrDefault when an absent key is expected, since it skips the error log that the other
    /// two lookups write.
    /// </summary>
    public TechAreaConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public TechAreaConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Skill.TechAreaConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public TechAreaConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Skill.TechAreaConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    public void Resolve(Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}

}
