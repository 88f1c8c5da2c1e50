/*
 * Loads a table of PetBondPetConfig rows from a ByteBuf and indexes them two ways. A list keeps
 * the rows in file order, and a dictionary keys them by each row's Id; the constructor fills both
 * together. Lookups go through the dictionary: Get and the indexer log an error and return null
 * for a missing key, while GetOrDefault returns null without logging. Resolve and TranslateText
 * pass through to every row in list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetBondPetConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetBondPetConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetBondPetConfig> _dataList;
    
    public TbPetBondPetConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetBondPetConfig>();
        _dataList = new System.Collections.Generic.List<PetBondPetConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetBondPetConfig _v;
            { _v = PetBondPetConfig.DeserializePetBondPetConfig(_buf);  }
            _dataList.Add(_v);
            // The row is added to the list before this call, so a duplicate Id throws from
            // Dictionary.Add after that row is already in the list.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetBondPetConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetBondPetConfig> DataList => _dataList;

    public PetBondPetConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetBondPetConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetBondPetConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetBondPetConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetBondPetConfig 没有找到这个主键:{0}", key), false);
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
