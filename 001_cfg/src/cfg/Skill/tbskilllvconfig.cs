/*
 * Reads skill level rows from a binary buffer into a list in file order and a dictionary keyed by
 * SKILLLVID. Lookups use the dictionary and return null on a miss; Get and the indexer also log
 * the miss. Resolve and TranslateText forward to each row through the list.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbSkillLvConfig
{
    private readonly Dictionary<int, SkillLvConfig> _dataMap;
    private readonly List<SkillLvConfig> _dataList;
    
    public TbSkillLvConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, SkillLvConfig>();
        _dataList = new List<SkillLvConfig>();
        
        // The size prefix is read once; with n = 3, the loop reads three rows back to back from
        // the same buffer.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            SkillLvConfig _v;
            _v = SkillLvConfig.DeserializeSkillLvConfig(_buf);
            _dataList.Add(_v);
            // The key is SKILLLVID rather than an Id field. A duplicate value throws here and
            // aborts loading.
            _dataMap.Add(_v.SKILLLVID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, SkillLvConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<SkillLvConfig> DataList => _dataList;

    public SkillLvConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public SkillLvConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Skill.SkillLvConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public SkillLvConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Skill.SkillLvConfig 没有找到这个主键:{key}", false);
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
