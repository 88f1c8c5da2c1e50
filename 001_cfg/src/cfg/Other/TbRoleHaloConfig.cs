/*
 * Loads RoleHaloConfig rows from one Bright buffer and looks them up by Id. The constructor reads
 * a row count, decodes each row through RoleHaloConfig's static factory, and stores it in a list
 * in buffer order and in a dictionary. Resolve and TranslateText hand their argument to every row
 * in list order.
 */
namespace cfg.Other
{
public class TbRoleHaloConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RoleHaloConfig> _dataMap;
    private readonly System.Collections.Generic.List<RoleHaloConfig> _dataList;
    
    public TbRoleHaloConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RoleHaloConfig>();
        _dataList = new System.Collections.Generic.List<RoleHaloConfig>();
        
        // A size of zero or less means the loop body never runs and the table is empty.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RoleHaloConfig _v;
            _v = RoleHaloConfig.DeserializeRoleHaloConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws ArgumentException if an Id repeats, aborting construction.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RoleHaloConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RoleHaloConfig> DataList => _dataList;

    /// <summary>
    /// On a miss this returns null with no log; Get and the indexer log an error naming the key,
    /// then return null.
    /// </summary>
    public RoleHaloConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public RoleHaloConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.RoleHaloConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public RoleHaloConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.RoleHaloConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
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
