/*
 * Deserializes PetResetRateConfig rows from a ByteBuf, reading a count and then each row in
 * sequence from the shared buffer. The rows go into a list that keeps file order and into a
 * dictionary keyed by Id. Every lookup probes the dictionary once and returns null on a miss; Get
 * and the indexer also log the key. Resolve and TranslateText pass through to every row.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetResetRateConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetResetRateConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetResetRateConfig> _dataList;
    
    public TbPetResetRateConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetResetRateConfig>();
        _dataList = new System.Collections.Generic.List<PetResetRateConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetResetRateConfig _v;
            { _v = PetResetRateConfig.DeserializePetResetRateConfig(_buf);  }
            _dataList.Add(_v);
            // Throws if two rows share an Id. The earlier row stays in both collections, and the
            // duplicate stays in the list only.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetResetRateConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetResetRateConfig> DataList => _dataList;

    public PetResetRateConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// On a miss, logs an error that includes the key and returns null, so callers need to handle a
    /// null result.
    /// </summary>
    public PetResetRateConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetResetRateConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetResetRateConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetResetRateConfig 没有找到这个主键:{0}", key), false);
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
