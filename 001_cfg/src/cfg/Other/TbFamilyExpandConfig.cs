/*
 * Loads FamilyExpandConfig rows from a Bright ByteBuf into a list in read order and a dictionary
 * keyed by Id.
 */
namespace cfg.Other
{
/// <summary>
/// 门派扩充
/// </summary>
public class TbFamilyExpandConfig
{
    private readonly System.Collections.Generic.Dictionary<int, FamilyExpandConfig> _dataMap;
    private readonly System.Collections.Generic.List<FamilyExpandConfig> _dataList;
    
    public TbFamilyExpandConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, FamilyExpandConfig>();
        _dataList = new System.Collections.Generic.List<FamilyExpandConfig>();
        
        // A count of 0 leaves both collections empty, and then every Get logs an error.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            FamilyExpandConfig _v;
            _v = FamilyExpandConfig.DeserializeFamilyExpandConfig(_buf);
            _dataList.Add(_v);
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Both properties return the backing collections themselves, so changes made through them
    /// affect later lookups.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, FamilyExpandConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<FamilyExpandConfig> DataList => _dataList;

    public FamilyExpandConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;

    /// <summary>
    /// Returns the matching row, or logs the missing key and returns null.
    /// </summary>
    public FamilyExpandConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.FamilyExpandConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public FamilyExpandConfig this[int key] { get => Get(key); }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Passes the translator to every row in load order. The table itself has no string fields.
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
