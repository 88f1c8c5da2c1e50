/*
 * Reads all PefectPetMatConfig records from a ByteBuf, keeping stream order in a list and indexing
 * them by Id in a dictionary. Keyed access goes through the dictionary, and Resolve and
 * TranslateText forward to each record in list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using System.Collections.Generic;

namespace cfg.Pet
{
public class TbPefectPetMatConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PefectPetMatConfig> _dataMap;
    private readonly System.Collections.Generic.List<PefectPetMatConfig> _dataList;
    
    public TbPefectPetMatConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PefectPetMatConfig>();
        _dataList = new System.Collections.Generic.List<PefectPetMatConfig>();
        
        // Reads the count once and then consumes that many records in sequence. A count of zero or
        // less leaves the table empty. A duplicate Id throws from Dictionary.Add after that record
        // is already in the list.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PefectPetMatConfig _v;
            _v = PefectPetMatConfig.DeserializePefectPetMatConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PefectPetMatConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PefectPetMatConfig> DataList => _dataList;

    public PefectPetMatConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Logs the missing key and returns null, so a bad key does not throw here but can fail later
    /// where the result is used.
    /// </summary>
    public PefectPetMatConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.PefectPetMatConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public PefectPetMatConfig this[int key] => Get(key);

    /// <summary>
    /// Each record resolves against the same _tables dictionary, in the order the records were
    /// read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}
}
