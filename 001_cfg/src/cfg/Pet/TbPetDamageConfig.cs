/*
 * Deserializes a count-prefixed run of PetDamageConfig rows from a ByteBuf and keeps each row both
 * in a list in read order and in a dictionary keyed by Id. The three lookups share one dictionary
 * probe and differ only in whether a miss is logged. Resolve and TranslateText loop over the list
 * and forward their argument to each row.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetDamageConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetDamageConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetDamageConfig> _dataList;
    
    public TbPetDamageConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetDamageConfig>();
        _dataList = new System.Collections.Generic.List<PetDamageConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetDamageConfig _v;
            { _v = PetDamageConfig.DeserializePetDamageConfig(_buf);  }
            _dataList.Add(_v);
            // A second row with the same Id makes Dictionary.Add throw, which ends the constructor
            // partway through the rows.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetDamageConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetDamageConfig> DataList => _dataList;

    /// <summary>
    /// Suited to cases where a missing key is expected. It returns null on a miss without logging,
    /// unlike Get and the indexer.
    /// </summary>
    public PetDamageConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetDamageConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetDamageConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetDamageConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetDamageConfig 没有找到这个主键:{0}", key), false);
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
