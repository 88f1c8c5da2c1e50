/*
 * Reads all EnemyCommConfig records from a ByteBuf into a list kept in stream order and a
 * dictionary keyed by ENEMYID. Keyed lookups use the dictionary, while Resolve and TranslateText
 * forward to each record in list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Pet
{
public class TbCommEnemyConfig
{
    private readonly System.Collections.Generic.Dictionary<int, EnemyCommConfig> _dataMap;
    private readonly System.Collections.Generic.List<EnemyCommConfig> _dataList;
    
    public TbCommEnemyConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, EnemyCommConfig>();
        _dataList = new System.Collections.Generic.List<EnemyCommConfig>();
        
        // A count of zero or less skips the loop and leaves the table empty. Two records with the
        // same ENEMYID make Dictionary.Add throw and stop the load.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            EnemyCommConfig _v;
            _v = EnemyCommConfig.DeserializeEnemyCommConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ENEMYID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, EnemyCommConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<EnemyCommConfig> DataList => _dataList;

    public EnemyCommConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public EnemyCommConfig Get(int key)
    {
        // Logging is the only difference from GetOrDefault. Callers still get null on a miss and
        // must check for it.
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.EnemyCommConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public EnemyCommConfig this[int key] => Get(key);

    /// <summary>
    /// The same _tables dictionary is passed to each record in turn.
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
