/*
 * Turns a binary buffer into the table of skill-learning rows, storing each row in a list in read
 * order and in a dictionary keyed by Id. All three lookups consult the dictionary and yield null
 * when the key is absent. The two bulk passes call each row's Resolve or TranslateText in list
 * order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbStudySkillConfig
{
    private readonly Dictionary<int, StudySkillConfig> _dataMap;
    private readonly List<StudySkillConfig> _dataList;
    
    public TbStudySkillConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, StudySkillConfig>();
        _dataList = new List<StudySkillConfig>();
        
        // A zero count leaves both collections empty, and every lookup then returns null.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            StudySkillConfig _v;
            _v = StudySkillConfig.DeserializeStudySkillConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id throws from Dictionary.Add, so rows must have distinct Ids.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, StudySkillConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<StudySkillConfig> DataList => _dataList;

    public StudySkillConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public StudySkillConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Skill.StudySkillConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public StudySkillConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Skill.StudySkillConfig 没有找到这个主键:{key}", false);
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
