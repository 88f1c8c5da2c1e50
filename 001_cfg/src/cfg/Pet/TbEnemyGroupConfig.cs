/*
 * Reads all EnemyGroupConfig records from a ByteBuf, keeping them in stream order in a list and
 * indexed by GROUPID in a dictionary. Get, GetOrDefault and the indexer read the dictionary.
 * Resolve and TranslateText forward to each record in list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Pet
{
public class TbEnemyGroupConfig
{
    private readonly System.Collections.Generic.Dictionary<int, EnemyGroupConfig> _dataMap;
    private readonly System.Collections.Generic.List<EnemyGroupConfig> _dataList;
    
    public TbEnemyGroupConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, EnemyGroupConfig>();
        _dataList = new System.Collections.Generic.List<EnemyGroupConfig>();
        
        // Reads the record count once, then deserializes that many records in sequence. A repeated
        // GROUPID throws from Dictionary.Add, so each group id must be unique in the data.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            EnemyGroupConfig _v;
            _v = EnemyGroupConfig.DeserializeEnemyGroupConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.GROUPID, _v);
        }
    }

    /// <summary>
    /// DataMap and DataList hand out the table's own collections, so changes made through them also
    /// change later lookups.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, EnemyGroupConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<EnemyGroupConfig> DataList => _dataList;

    public EnemyGroupConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public EnemyGroupConfig Get(int key)
    {
        // On a miss this logs the missing key and returns null. The indexer behaves the same way
        // because it calls this method.
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.EnemyGroupConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public EnemyGroupConfig this[int key] => Get(key);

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
