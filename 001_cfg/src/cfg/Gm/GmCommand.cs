/*
 * Defines four GM config record types and a lookup table for each. Every record type reads its
 * fields from a Bright ByteBuf in declaration order. Each table reads a count and then that many
 * records, keeping them in a list in buffer order and in a dictionary under one int key: Id for
 * commands, Grano for headdress entries, and Type for main and pet effect entries. Resolve and
 * TranslateText on a table walk the list and forward to each record, where both methods are empty.
 * A table must be built from a buffer positioned at its count.
 */
namespace cfg.Gm
{

/// <summary>
/// GmCommandConfig
/// </summary>
public sealed class GmCommandConfig :  Bright.Config.BeanBase 
{
    public GmCommandConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Thirteen reads in a fixed order: Id, two strings, Type, six strings, Level, then two
        // bools. The writer must use the same order; inserting a field here without changing the
        // data shifts every value after it.
        Id = _buf.ReadInt();
        Name = _buf.ReadString();
        Command = _buf.ReadString();
        Type = _buf.ReadInt();
        Memo = _buf.ReadString();
        Arg1 = _buf.ReadString();
        Arg2 = _buf.ReadString();
        Arg3 = _buf.ReadString();
        Arg4 = _buf.ReadString();
        Arg5 = _buf.ReadString();
        Level = _buf.ReadInt();
        Isshow = _buf.ReadBool();
        IsSensitiveOrder = _buf.ReadBool();
    }

    public static GmCommandConfig DeserializeGmCommandConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GmCommandConfig(_buf);
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public string Command { get; private set; }
    public int Type { get; private set; }
    public string Memo { get; private set; }
    public string Arg1 { get; private set; }
    public string Arg2 { get; private set; }
    public string Arg3 { get; private set; }
    public string Arg4 { get; private set; }
    public string Arg5 { get; private set; }
    public int Level { get; private set; }
    public bool Isshow { get; private set; }
    public bool IsSensitiveOrder { get; private set; }

    /// <summary>
    /// Constant returned by GetTypeId to tell this record type apart from the other BeanBase types.
    /// </summary>
    public const int __ID__ = -1702754785;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Builds Name:value pairs, each ending with a comma, so the output ends like
    /// "Isshow:False,IsSensitiveOrder:True,}"; bools print as True or False.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Name:" + Name + ","
        + "Command:" + Command + ","
        + "Type:" + Type + ","
        + "Memo:" + Memo + ","
        + "Arg1:" + Arg1 + ","
        + "Arg2:" + Arg2 + ","
        + "Arg3:" + Arg3 + ","
        + "Arg4:" + Arg4 + ","
        + "Arg5:" + Arg5 + ","
        + "Level:" + Level + ","
        + "Isshow:" + Isshow + ","
        + "IsSensitiveOrder:" + IsSensitiveOrder + ","
        + "}";
    }
}

}

namespace cfg.Gm
{

/// <summary>
/// GmHeaddressConfig
/// </summary>
public sealed class GmHeaddressConfig :  Bright.Config.BeanBase 
{
    public GmHeaddressConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Grano is read first and later serves as this record's key in TbGmHeaddressConfig, so two
        // records with the same Grano cannot both load.
        Grano = _buf.ReadInt();
        Type = _buf.ReadInt();
        Name = _buf.ReadString();
    }

    public static GmHeaddressConfig DeserializeGmHeaddressConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GmHeaddressConfig(_buf);
    }

    public int Grano { get; private set; }
    /// <summary>
    /// 筛选类型分类
    /// </summary>
    public int Type { get; private set; }
    /// <summary>
    /// 头像名称
    /// </summary>
    public string Name { get; private set; }

    public const int __ID__ = -1503694421;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Yields e.g. "{ Grano:1,Type:2,Name:x,}", with a comma after the last field too.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Grano:" + Grano + ","
        + "Type:" + Type + ","
        + "Name:" + Name + ","
        + "}";
    }
}

}

namespace cfg.Gm
{

/// <summary>
/// GmMainConfig
/// </summary>
public sealed class GmMainConfig :  Bright.Config.BeanBase 
{
    public GmMainConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Only two fields are read, Type and then Name. Type is the table key in TbGmMainConfig,
        // so it has to be unique within one buffer.
        Type = _buf.ReadInt();
        Name = _buf.ReadString();
    }

    public static GmMainConfig DeserializeGmMainConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GmMainConfig(_buf);
    }

    public int Type { get; private set; }
    public string Name { get; private set; }

    public const int __ID__ = -244590615;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Type:" + Type + ","
        + "Name:" + Name + ","
        + "}";
    }
}

}

namespace cfg.Gm
{

/// <summary>
/// GmPetEffectConfig
/// </summary>
public sealed class GmPetEffectConfig :  Bright.Config.BeanBase 
{
    public GmPetEffectConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Same two-field layout as GmMainConfig, read as Type and then Name; Type keys
        // TbGmPetEffectConfig and must be unique.
        Type = _buf.ReadInt();
        Name = _buf.ReadString();
    }

    public static GmPetEffectConfig DeserializeGmPetEffectConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GmPetEffectConfig(_buf);
    }

    public int Type { get; private set; }
    public string Name { get; private set; }

    public const int __ID__ = -1482899932;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Type:" + Type + ","
        + "Name:" + Name + ","
        + "}";
    }
}

}

namespace cfg.Gm
{

/// <summary>
/// GmCommandConfig
/// </summary>
public class TbGmCommandConfig
{
    /// <summary>
    /// Both collections hold the same record objects: the list keeps buffer order for iteration,
    /// and the dictionary gives lookup by Id.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, Gm.GmCommandConfig> _dataMap;
    private readonly System.Collections.Generic.List<Gm.GmCommandConfig> _dataList;
    
    public TbGmCommandConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Gm.GmCommandConfig>();
        _dataList = new System.Collections.Generic.List<Gm.GmCommandConfig>();
        
        // ReadSize gives how many records follow; a count of zero leaves both collections empty,
        // and each pass consumes one whole record from the buffer.
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Gm.GmCommandConfig.DeserializeGmCommandConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws on a repeated Id, so a duplicate key aborts loading the whole
            // table, after that record has already gone into the list.
            _dataMap.Add(_v.Id, _v);
        }
    }

    /// <summary>
    /// Both properties hand out the live collections, not copies, so changing them changes what
    /// every later lookup sees.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, Gm.GmCommandConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Gm.GmCommandConfig> DataList => _dataList;

    /// <summary>
    /// Silent lookup: a missing Id returns null without logging.
    /// </summary>
    public Gm.GmCommandConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Gm.GmCommandConfig Get(int key)
    {
        // On a miss, logs an error naming the type and the missing key, then returns null rather
        // than throwing, so callers must check for null.
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Gm.GmCommandConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Tries the dictionary first and falls into Get only on a miss; Get looks up again, logs and
    /// returns null. So t[5] with no Id 5 gives null plus one error log.
    /// </summary>
    public Gm.GmCommandConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

    /// <summary>
    /// Forwards to every record in list order; because GmCommandConfig.Resolve is empty, this has
    /// no effect.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Passes the translator to each record; GmCommandConfig.TranslateText is empty, so no text is
    /// rewritten.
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

namespace cfg.Gm
{

/// <summary>
/// GmHeaddressConfig
/// </summary>
public class TbGmHeaddressConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Gm.GmHeaddressConfig> _dataMap;
    private readonly System.Collections.Generic.List<Gm.GmHeaddressConfig> _dataList;
    
    public TbGmHeaddressConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Gm.GmHeaddressConfig>();
        _dataList = new System.Collections.Generic.List<Gm.GmHeaddressConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Gm.GmHeaddressConfig.DeserializeGmHeaddressConfig(_buf);
            _dataList.Add(_v);
            // Keyed by Grano, not Type. Several records may share a Type, but a repeated Grano
            // makes Add throw.
            _dataMap.Add(_v.Grano, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Gm.GmHeaddressConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Gm.GmHeaddressConfig> DataList => _dataList;

    /// <summary>
    /// Same lookup trio as TbGmCommandConfig: GetOrDefault is silent, Get logs on a miss, and the
    /// indexer falls back to Get. All three return null for an unknown Grano.
    /// </summary>
    public Gm.GmHeaddressConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Gm.GmHeaddressConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Gm.GmHeaddressConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public Gm.GmHeaddressConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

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

namespace cfg.Gm
{

/// <summary>
/// GmMainConfig
/// </summary>
public class TbGmMainConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Gm.GmMainConfig> _dataMap;
    private readonly System.Collections.Generic.List<Gm.GmMainConfig> _dataList;
    
    public TbGmMainConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Gm.GmMainConfig>();
        _dataList = new System.Collections.Generic.List<Gm.GmMainConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Gm.GmMainConfig.DeserializeGmMainConfig(_buf);
            _dataList.Add(_v);
            // Keyed by Type, so each Type value may appear only once in the buffer; a second one
            // throws.
            _dataMap.Add(_v.Type, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Gm.GmMainConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Gm.GmMainConfig> DataList => _dataList;

    public Gm.GmMainConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Gm.GmMainConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Gm.GmMainConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// The indexer on a missing Type returns null after Get logs an error.
    /// </summary>
    public Gm.GmMainConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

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

namespace cfg.Gm
{

/// <summary>
/// GmPetEffectConfig
/// </summary>
public class TbGmPetEffectConfig
{
    private readonly System.Collections.Generic.Dictionary<int, Gm.GmPetEffectConfig> _dataMap;
    private readonly System.Collections.Generic.List<Gm.GmPetEffectConfig> _dataList;
    
    public TbGmPetEffectConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, Gm.GmPetEffectConfig>();
        _dataList = new System.Collections.Generic.List<Gm.GmPetEffectConfig>();
        
        for(int n = _buf.ReadSize() ; n > 0 ; --n)
        {
            var _v = Gm.GmPetEffectConfig.DeserializeGmPetEffectConfig(_buf);
            _dataList.Add(_v);
            // Also keyed by Type; a repeated Type throws and stops the table from loading.
            _dataMap.Add(_v.Type, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, Gm.GmPetEffectConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<Gm.GmPetEffectConfig> DataList => _dataList;

    public Gm.GmPetEffectConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public Gm.GmPetEffectConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Gm.GmPetEffectConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public Gm.GmPetEffectConfig this[int key] => _dataMap.TryGetValue(key, out var v) ? v : Get(key);

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            // Each GmPetEffectConfig.Resolve is empty, so this loop only walks the list.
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
