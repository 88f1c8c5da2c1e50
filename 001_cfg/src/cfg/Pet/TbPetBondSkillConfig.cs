/*
 * Reads a count and then that many PetBondSkillConfig rows from a ByteBuf. Each row goes into a
 * list that keeps file order and into a dictionary keyed by its Id. Both fields are readonly
 * references set once here, but DataMap and DataList return them directly, so callers can still
 * change their contents. Every accessor returns null for a missing key; only Get and the indexer
 * also log the key.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetBondSkillConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetBondSkillConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetBondSkillConfig> _dataList;
    
    public TbPetBondSkillConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetBondSkillConfig>();
        _dataList = new System.Collections.Generic.List<PetBondSkillConfig>();
        
        // A count of zero or less skips the loop and leaves both collections empty. A count of 3
        // reads three rows one after another from the shared buffer.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetBondSkillConfig _v;
            { _v = PetBondSkillConfig.DeserializePetBondSkillConfig(_buf);  }
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetBondSkillConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetBondSkillConfig> DataList => _dataList;

    public PetBondSkillConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetBondSkillConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetBondSkillConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetBondSkillConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetBondSkillConfig 没有找到这个主键:{0}", key), false);
            return null;
        }
    }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var _v in _dataList)
        {
            _v.Resolve(_tables);
        }
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var _v in _dataList)
        {
            _v.TranslateText(translator);
        }
    }
}
}
