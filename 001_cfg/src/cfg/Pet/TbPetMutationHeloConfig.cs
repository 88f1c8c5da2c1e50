/*
 * Loads PetMutationHeloConfig rows from a ByteBuf: first a count, then that many rows read back to
 * back. Each row is appended to a list in read order and indexed by Id in a dictionary.
 * GetOrDefault, Get and the indexer all return null for an unknown key; the last two also log the
 * key as an error. Resolve and TranslateText forward the shared table map and the translator to
 * each row, following the list.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetMutationHeloConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetMutationHeloConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetMutationHeloConfig> _dataList;
    
    public TbPetMutationHeloConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetMutationHeloConfig>();
        _dataList = new System.Collections.Generic.List<PetMutationHeloConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetMutationHeloConfig _v;
            { _v = PetMutationHeloConfig.DeserializePetMutationHeloConfig(_buf);  }
            _dataList.Add(_v);
            // Throws on a duplicate Id. The list has already received that row at this point, so
            // the two collections differ in length if the exception is caught.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetMutationHeloConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetMutationHeloConfig> DataList => _dataList;

    public PetMutationHeloConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetMutationHeloConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetMutationHeloConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    /// <summary>
    /// Behaves exactly like Get: a miss logs an error and yields null instead of throwing, unlike
    /// indexing a Dictionary directly.
    /// </summary>
    public PetMutationHeloConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetMutationHeloConfig 没有找到这个主键:{0}", key), false);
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
