/*
 * Reads the PetResetPriceConfig table from a ByteBuf: a count followed by that many rows decoded
 * back to back. Each row is stored in a list in read order and in a dictionary under its Id, so
 * the two share the same objects. Any lookup of a missing Id returns null; Get and the indexer
 * additionally log the key. Resolve and TranslateText forward their argument to each row in list
 * order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetResetPriceConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetResetPriceConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetResetPriceConfig> _dataList;
    
    public TbPetResetPriceConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetResetPriceConfig>();
        _dataList = new System.Collections.Generic.List<PetResetPriceConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetResetPriceConfig _v;
            { _v = PetResetPriceConfig.DeserializePetResetPriceConfig(_buf);  }
            _dataList.Add(_v);
            // A row whose Id is already present makes Dictionary.Add throw, although that row was
            // already added to the list.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetResetPriceConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetResetPriceConfig> DataList => _dataList;

    /// <summary>
    /// Returns null on a miss and writes nothing to the log. Use this instead of Get when a missing
    /// key is a normal outcome.
    /// </summary>
    public PetResetPriceConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetResetPriceConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetResetPriceConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetResetPriceConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetResetPriceConfig 没有找到这个主键:{0}", key), false);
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
