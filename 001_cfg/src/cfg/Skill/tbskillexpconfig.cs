/*
 * Holds the skill experience rows read from a binary buffer, once in load order and once indexed
 * by Id. GetOrDefault returns null silently on a miss, while Get and the indexer log an error
 * first. The Resolve and TranslateText passes forward to every row in list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbSkillExpConfig
{
    private readonly Dictionary<int, SkillExpConfig> _dataMap;
    private readonly List<SkillExpConfig> _dataList;
    
    public TbSkillExpConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, SkillExpConfig>();
        _dataList = new List<SkillExpConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            SkillExpConfig _v;
            _v = SkillExpConfig.DeserializeSkillExpConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a second row with an existing Id, which stops the whole
            // table from loading.
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// DataMap and DataList return the live collections, so any change a caller makes is seen by
    /// later lookups.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, SkillExpConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<SkillExpConfig> DataList => _dataList;

    public SkillExpConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public SkillExpConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Skill.SkillExpConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public SkillExpConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Skill.SkillExpConfig 没有找到这个主键:{key}", false);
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
