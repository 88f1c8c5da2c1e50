/*
 * Loads a multi-row table: it reads a row count, deserializes each record, appends it to a list
 * that keeps buffer order, and indexes it by Id in a dictionary. Get and the indexer report a
 * missing key through Log.Error and return null; GetOrDefault returns null silently. Resolve and
 * TranslateText forward to every row.
 */
namespace cfg.Active
{ 
public class TbCivilianPetLimitConfig
{
    private readonly System.Collections.Generic.Dictionary<int, CivilianPetLimitConfig> _dataMap;
    private readonly System.Collections.Generic.List<CivilianPetLimitConfig> _dataList;
    
    public TbCivilianPetLimitConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, CivilianPetLimitConfig>();
        _dataList = new System.Collections.Generic.List<CivilianPetLimitConfig>();
        
        // The loop runs ReadSize times, so a count of zero produces an empty table.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            CivilianPetLimitConfig _v;
            _v = CivilianPetLimitConfig.DeserializeCivilianPetLimitConfig(_buf);
            _dataList.Add(_v);
            // Ids must be unique; a repeated Id makes Dictionary.Add throw and stops the load.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, CivilianPetLimitConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<CivilianPetLimitConfig> DataList => _dataList;

    /// <summary>
    /// Prefer this when a missing key is expected, since it writes no log.
    /// </summary>
    public CivilianPetLimitConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public CivilianPetLimitConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error(string.Format("Active.CivilianPetLimitConfig 没有找到这个主键:{0}", key), false);
        return null;
    }
    /// <summary>
    /// Routed through Get, so a miss is logged.
    /// </summary>
    public CivilianPetLimitConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        // Every row is resolved in the order it was read.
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
