/*
 * Deserializes a list-mode table into an ordered list and an Id-keyed dictionary that share record
 * objects. It then offers lookup by Id and forwards Resolve and TranslateText to each record.
 */
namespace cfg.Active
{
public class TbInvestConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Active.InvestConfig> _dataMap;
    private readonly System.Collections.Generic.List<Active.InvestConfig> _dataList;
    
    public TbInvestConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Active.InvestConfig>();
        _dataList = new System.Collections.Generic.List<Active.InvestConfig>();
        
        for (int n = _buf.ReadSize(); n > 0; --n)
        {
            Active.InvestConfig _v;
            _v = Active.InvestConfig.DeserializeInvestConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on an Id already present, so loading fails rather than letting
            // a later record silently replace an earlier one.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Active.InvestConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Active.InvestConfig> DataList => _dataList;

    /// <summary>
    /// GetOrDefault, Get and the indexer all return null for a missing Id; only Get and the indexer
    /// log it.
    /// </summary>
    public Active.InvestConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Active.InvestConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Active.InvestConfig 没有找到这个主键:{key}", false);
        return null;
    }

    public Active.InvestConfig this[int key] => Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach (var v in _dataList)
        {
            v.Resolve(_tables);
        }
    
    }
    
    /// <summary>
    /// The translator is passed unchanged to every record.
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
