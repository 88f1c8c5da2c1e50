/*
 * Loads HpMpPool notice records and indexes them by ID. HpMpPoolNoticeConfig reads seven values
 * from the buffer in declaration order. TbHpMpPoolNoticeConfig reads a count followed by that many
 * records, storing each one in a list and in a dictionary keyed by ID. Lookups return null for
 * unknown IDs, and Get and the indexer also log an error.
 */
namespace cfg.HpMpPool
{

/// <summary>
/// HpMpPoolNoticeConfig
/// </summary>
public sealed class HpMpPoolNoticeConfig :  Bright.Config.BeanBase 
{
    public HpMpPoolNoticeConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // The order is fixed: ID, Name, Level and Base, then Charge as a string, then FinalCharge
        // and Max as ints. The writer must follow the same order, or every later value is read
        // from the wrong bytes.
        ID = _buf.ReadInt();
        Name = _buf.ReadString();
        Level = _buf.ReadInt();
        Base = _buf.ReadInt();
        Charge = _buf.ReadString();
        FinalCharge = _buf.ReadInt();
        Max = _buf.ReadInt();
    }

    public static HpMpPoolNoticeConfig DeserializeHpMpPoolNoticeConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new HpMpPoolNoticeConfig(_buf);
    }

    public int ID { get; private set; }
    public string Name { get; private set; }
    public int Level { get; private set; }
    public int Base { get; private set; }
    public string Charge { get; private set; }
    public int FinalCharge { get; private set; }
    public int Max { get; private set; }

    public const int __ID__ = 1110102376;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Prints all seven fields as Name:value with a trailing comma even after Max, e.g. "{
    /// ID:1,...,Max:9,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "ID:" + ID + ","
        + "Name:" + Name + ","
        + "Level:" + Level + ","
        + "Base:" + Base + ","
        + "Charge:" + Charge + ","
        + "FinalCharge:" + FinalCharge + ","
        + "Max:" + Max + ","
        + "}";
    }
}

}

namespace cfg.HpMpPool
{

/// <summary>
/// HpMpPoolNoticeConfig
/// </summary>
public class TbHpMpPoolNoticeConfig
{
    private readonly System.Collections.Generic.Dictionary<int, HpMpPool.HpMpPoolNoticeConfig> _dataMap;
    private readonly System.Collections.Generic.List<HpMpPool.HpMpPoolNoticeConfig> _dataList;
    
    public TbHpMpPoolNoticeConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, HpMpPool.HpMpPoolNoticeConfig>();
        _dataList = new System.Collections.Generic.List<HpMpPool.HpMpPoolNoticeConfig>();
        
        // A count of zero yields an empty table; each iteration consumes one full record.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = HpMpPool.HpMpPoolNoticeConfig.DeserializeHpMpPoolNoticeConfig(_buf);
            _dataList.Add(_v);
            // A repeated ID makes Dictionary.Add throw, leaving the table unbuilt.
            _dataMap.Add(_v.ID, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, HpMpPool.HpMpPoolNoticeConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<HpMpPool.HpMpPoolNoticeConfig> DataList => _dataList;

    public HpMpPool.HpMpPoolNoticeConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public HpMpPool.HpMpPoolNoticeConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"HpMpPool.HpMpPoolNoticeConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Falls back to Get only on a miss, so an unknown ID logs once and yields null.
    /// </summary>
    public HpMpPool.HpMpPoolNoticeConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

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
