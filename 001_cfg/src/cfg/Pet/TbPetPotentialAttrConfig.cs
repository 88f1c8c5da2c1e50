/*
 * Builds the PetPotentialAttrConfig table from a ByteBuf by reading a row count and then each row
 * in turn. Every row is appended to a list and mapped by its Id. DataMap and DataList return the
 * live collections, not snapshots. The lookup methods return null for an unknown key, and only Get
 * and the indexer log it. Resolve and TranslateText are applied to each row in the order the rows
 * were read.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetPotentialAttrConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetPotentialAttrConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetPotentialAttrConfig> _dataList;
    
    public TbPetPotentialAttrConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetPotentialAttrConfig>();
        _dataList = new System.Collections.Generic.List<PetPotentialAttrConfig>();
        
        // The count is read once, before any row is read. If it is zero or negative, no rows are
        // read and both collections stay empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetPotentialAttrConfig _v;
            { _v = PetPotentialAttrConfig.DeserializePetPotentialAttrConfig(_buf);  }
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetPotentialAttrConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetPotentialAttrConfig> DataList => _dataList;

    public PetPotentialAttrConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetPotentialAttrConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetPotentialAttrConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    /// <summary>
    /// Mirrors Get: a key that is absent produces a logged error and a null result, so the caller
    /// receives no exception.
    /// </summary>
    public PetPotentialAttrConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetPotentialAttrConfig 没有找到这个主键:{0}", key), false);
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
