/*
 * Loads every EnemyCommBaseConfig record from a ByteBuf and indexes them two ways: a list in
 * stream order and a dictionary keyed by each record's ETTEMPNO. Lookups go through the
 * dictionary. Resolve and TranslateText walk the list and forward the call to each record.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Pet
{
public class TbCommEnemyBaseConfig
{
    private readonly System.Collections.Generic.Dictionary<int, EnemyCommBaseConfig> _dataMap;
    private readonly System.Collections.Generic.List<EnemyCommBaseConfig> _dataList;
    
    public TbCommEnemyBaseConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, EnemyCommBaseConfig>();
        _dataList = new System.Collections.Generic.List<EnemyCommBaseConfig>();
        
        // Reads the count once, then that many records back to back. A count of zero or less
        // leaves both collections empty. A repeated ETTEMPNO makes Dictionary.Add throw after that
        // record has already been added to the list.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            EnemyCommBaseConfig _v;
            _v = EnemyCommBaseConfig.DeserializeEnemyCommBaseConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ETTEMPNO, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, EnemyCommBaseConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<EnemyCommBaseConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for a missing key without logging. Get and the indexer log an error first and
    /// then also return null.
    /// </summary>
    public EnemyCommBaseConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public EnemyCommBaseConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.EnemyCommBaseConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public EnemyCommBaseConfig this[int key] => Get(key);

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
