/*
 * Builds the skill table from a binary buffer. Rows are read in sequence, appended to a list that
 * keeps file order, and indexed by Id in a dictionary. Lookups by Id use the dictionary, while
 * Resolve and TranslateText iterate the list so that each row receives the shared tables or
 * translator.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbSkillConfig
{
    private readonly Dictionary<int, SkillConfig> _dataMap;
    private readonly List<SkillConfig> _dataList;
    
    public TbSkillConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, SkillConfig>();
        _dataList = new List<SkillConfig>();
        
        // Each pass deserializes exactly one row, so the count read first must equal the number of
        // rows that follow.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            SkillConfig _v;
            _v = SkillConfig.DeserializeSkillConfig(_buf);
            _dataList.Add(_v);
            // Two rows with the same Id make Add throw, so the table cannot load with duplicate
            // keys.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, SkillConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<SkillConfig> DataList => _dataList;

    public SkillConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public SkillConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Skill.SkillConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public SkillConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Skill.SkillConfig 没有找到这个主键:{key}", false);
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
