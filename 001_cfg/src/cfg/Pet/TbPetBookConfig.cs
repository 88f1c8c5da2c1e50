/*
 * Builds the PetBookConfig table from a ByteBuf. Rows are deserialized one after another, and each
 * is appended to a list and registered under its Id in a dictionary. Lookups by Id use the
 * dictionary. DataList gives the rows in the order they were read. Resolve passes the
 * name-to-table map to each row, and TranslateText passes the translator the same way, both in
 * list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbPetBookConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetBookConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetBookConfig> _dataList;
    
    public TbPetBookConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetBookConfig>();
        _dataList = new System.Collections.Generic.List<PetBookConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetBookConfig _v;
            { _v = PetBookConfig.DeserializePetBookConfig(_buf);  }
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetBookConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetBookConfig> DataList => _dataList;

    public PetBookConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Looks up the same way as the indexer. A hit returns the row; a miss logs an error naming the
    /// key and returns null, so callers must check for null.
    /// </summary>
    public PetBookConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PetBookConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    public PetBookConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.PetBookConfig 没有找到这个主键:{0}", key), false);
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
