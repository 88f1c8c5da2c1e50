/*
 * Loads every magic damage calculation row from one binary buffer and keeps each row twice: in
 * load order in a list, and keyed by its Type in a dictionary. Keyed lookups go through the
 * dictionary, while Resolve and TranslateText walk the list and pass every row the same tables map
 * or translator.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using cfg.Skill;

namespace cfg.Skill
{
public class TbMagicDamageCalConfig
{
    private readonly Dictionary<int, MagicDamageCalConfig> _dataMap;
    private readonly List<MagicDamageCalConfig> _dataList;
    
    public TbMagicDamageCalConfig(ByteBuf _buf)
    {
        _dataMap = new Dictionary<int, MagicDamageCalConfig>();
        _dataList = new List<MagicDamageCalConfig>();
        
        // ReadSize supplies the row count up front. A count of zero leaves both collections empty,
        // and a repeated Type makes Dictionary.Add throw, which aborts construction.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            MagicDamageCalConfig _v;
            _v = MagicDamageCalConfig.DeserializeMagicDamageCalConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Type, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, MagicDamageCalConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<MagicDamageCalConfig> DataList => _dataList;

    public MagicDamageCalConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public MagicDamageCalConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        // Unlike GetOrDefault, a miss here logs an error naming the key and then still returns
        // null, so callers must check for null.
        Log.Error($"Skill.MagicDamageCalConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public MagicDamageCalConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Skill.MagicDamageCalConfig 没有找到这个主键:{key}", false);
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
