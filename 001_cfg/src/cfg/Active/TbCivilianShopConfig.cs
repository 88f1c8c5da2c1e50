/*
 * Builds a table of records keyed by Id from a row count followed by that many serialized records.
 * The list keeps the rows in read order for iteration, and the dictionary serves lookups. Get and
 * the indexer log a missing key and return null; GetOrDefault returns null without a log.
 */
namespace cfg.Active
{ 
public class TbCivilianShopConfig
{
    private readonly System.Collections.Generic.Dictionary<int, CivilianShopConfig> _dataMap;
    private readonly System.Collections.Generic.List<CivilianShopConfig> _dataList;
    
    public TbCivilianShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, CivilianShopConfig>();
        _dataList = new System.Collections.Generic.List<CivilianShopConfig>();
        
        // ReadSize gives the row count; the loop counts down from it, so zero rows means no
        // iterations.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            CivilianShopConfig _v;
            _v = CivilianShopConfig.DeserializeCivilianShopConfig(_buf);
            _dataList.Add(_v);
            // Add rejects a repeated Id with an exception, so each key maps to exactly one row.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, CivilianShopConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<CivilianShopConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for a missing key without writing any log.
    /// </summary>
    public CivilianShopConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public CivilianShopConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Active.CivilianShopConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    /// <summary>
    /// Same as Get, logging included.
    /// </summary>
    public CivilianShopConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        // Iterating the list keeps resolve order equal to the order the rows were read.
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
