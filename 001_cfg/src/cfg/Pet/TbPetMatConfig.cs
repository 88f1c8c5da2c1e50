/*
 * Reads the PetMatConfig table from a ByteBuf, one row after another, until the leading count runs
 * out. Each row is stored twice, appended to a list and keyed by Id in a dictionary, so DataList
 * and DataMap hold the same row objects. A missing key gives null from every accessor, and Get and
 * the indexer also log an error with the key. Resolve and TranslateText visit the rows in list
 * order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetMatConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetMatConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetMatConfig> _dataList;
    
    public TbPetMatConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetMatConfig>();
        _dataList = new System.Collections.Generic.List<PetMatConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetMatConfig _v;
            { _v = PetMatConfig.DeserializePetMatConfig(_buf);  }
            // Each row reader advances the shared buffer, so rows must be read strictly in
            // sequence. The row's Id is used as the key only after the whole row has been read.
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetMatConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetMatConfig> DataList => _dataList;

    public PetMatConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public PetMatConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetMatConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetMatConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetMatConfig 没有找到这个主键:{0}", key), false);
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
