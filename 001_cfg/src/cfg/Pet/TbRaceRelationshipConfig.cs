/*
 * Loads RaceRelationshipConfig rows from a ByteBuf, reading a leading count and then that many
 * rows one after another. Each row is appended to a list and indexed by its Id in a dictionary;
 * DataList and DataMap expose these two collections directly. Missing keys give null from
 * GetOrDefault silently and from Get and the indexer with a logged error. Resolve and
 * TranslateText walk the list and hand their argument to each row.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;



namespace cfg.Pet
{
public class TbRaceRelationshipConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RaceRelationshipConfig> _dataMap;
    private readonly System.Collections.Generic.List<RaceRelationshipConfig> _dataList;
    
    public TbRaceRelationshipConfig(ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RaceRelationshipConfig>();
        _dataList = new System.Collections.Generic.List<RaceRelationshipConfig>();
        
        // The loop counts down from the size read here. A size of 0 leaves the table empty, so
        // every lookup then returns null.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RaceRelationshipConfig _v;
            { _v = RaceRelationshipConfig.DeserializeRaceRelationshipConfig(_buf);  }
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RaceRelationshipConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RaceRelationshipConfig> DataList => _dataList;

    public RaceRelationshipConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    public RaceRelationshipConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Pet.RaceRelationshipConfig 没有找到这个主键:{0}", key), false);
        return null;
    }

    /// <summary>
    /// Same result as Get for both a hit and a miss. A miss is logged and returns null rather than
    /// throwing KeyNotFoundException.
    /// </summary>
    public RaceRelationshipConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error(string.Format("Pet.RaceRelationshipConfig 没有找到这个主键:{0}", key), false);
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
