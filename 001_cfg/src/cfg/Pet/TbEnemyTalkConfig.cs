/*
 * Reads all EnemyTalkConfig records from a ByteBuf into a list kept in stream order and a
 * dictionary keyed by ENEMYMSGID. Lookups use the dictionary, while Resolve and TranslateText pass
 * through to each record in list order.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using System.Collections.Generic;


namespace cfg.Pet
{
public class TbEnemyTalkConfig
{
    private readonly System.Collections.Generic.Dictionary<int, EnemyTalkConfig> _dataMap;
    private readonly System.Collections.Generic.List<EnemyTalkConfig> _dataList;
    
    public TbEnemyTalkConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, EnemyTalkConfig>();
        _dataList = new System.Collections.Generic.List<EnemyTalkConfig>();
        
        // The loop runs once per record in the count read here; zero or a negative count leaves
        // the table empty. A repeated ENEMYMSGID makes Dictionary.Add throw partway through the
        // load.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            EnemyTalkConfig _v;
            _v = EnemyTalkConfig.DeserializeEnemyTalkConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.ENEMYMSGID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, EnemyTalkConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<EnemyTalkConfig> DataList => _dataList;

    /// <summary>
    /// Silent lookup that returns null when the key is absent. Get and the indexer log the miss
    /// first.
    /// </summary>
    public EnemyTalkConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public EnemyTalkConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.EnemyTalkConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    public EnemyTalkConfig this[int key] => Get(key);

    public void Resolve(Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Passes the same translator to every record so each can rewrite its own text.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        foreach(var v in _dataList)
        {
            v.TranslateText(translator);
        }
    }
}
}
