/*
 * Holds the configuration tables of the cfg.Other namespace, each built once from a
 * Bright.Serialization.ByteBuf read at its current position. Most tables read a row count,
 * deserialize that many rows in buffer order, and keep them both in a list in file order and in a
 * dictionary keyed by each row's integer key; every lookup goes through the dictionary. The
 * single-row tables TbModelChangeFrameConfig, TbPetSacrificeBaseConfig, TbRechargeBaseConfig and
 * TbRoleBankBaseConfig instead demand a count of exactly one and expose that row's fields as
 * properties. After construction, each table passes a shared dictionary of tables to its rows
 * through Resolve, and a translator delegate through TranslateText; what those calls change is
 * decided by the row types.
 */
using System;
using System.Collections.Generic;


namespace cfg.Other
{
/// <summary>
/// Keyed table of FrameColorConfig rows; unlike the other keyed tables here, its rows are indexed
/// by the member ID rather than Id.
/// </summary>
public class TbFrameColorConfig
{
    /// <summary>
    /// Lookup index from each row's ID to the row; it holds the same row objects as _dataList.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, FrameColorConfig> _dataMap;
    /// <summary>
    /// Rows in the order they were read from the buffer; Resolve and TranslateText walk this list,
    /// not the map.
    /// </summary>
    private readonly System.Collections.Generic.List<FrameColorConfig> _dataList;
    
    /// <summary>
    /// Consumes rows from the current position of _buf, so the buffer must already be positioned at
    /// this table's row count.
    /// </summary>
    public TbFrameColorConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, FrameColorConfig>();
        _dataList = new System.Collections.Generic.List<FrameColorConfig>();
        
        // ReadSize gives the row count; a count of 0 or less leaves both collections empty, and a
        // count of 3 runs the loop three times, filling list positions 0, 1 and 2 in buffer order.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            FrameColorConfig _v;
            _v = FrameColorConfig.DeserializeFrameColorConfig(_buf);
            _dataList.Add(_v);
            // Dictionary.Add throws ArgumentException when two rows share an ID, so a duplicate
            // key aborts construction of the whole table rather than keeping one of the rows.
            _dataMap.Add(_v.ID, _v);
        }
    }

    /// <summary>
    /// Both properties hand out the live collections, so a change made through one is not mirrored
    /// in the other.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, FrameColorConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<FrameColorConfig> DataList => _dataList;

    /// <summary>
    /// Quiet lookup: an unknown key gives null and nothing is logged, which suits callers that
    /// expect absent keys.
    /// </summary>
    public FrameColorConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Logging lookup: an unknown key is reported through Log.Error with a message naming the table
    /// and the key, and null is still returned, so callers must check the result.
    /// </summary>
    public FrameColorConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.FrameColorConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Indexer form of Get, with the same logging and null result for an unknown key.
    /// </summary>
    public FrameColorConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.FrameColorConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    /// <summary>
    /// Passes the same dictionary of loaded tables to every row in list order; the row type decides
    /// what it does with it.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach(var v in _dataList)
        {
            v.Resolve(_tables);
        }
    }

    /// <summary>
    /// Forwards the translator, which takes two strings and returns one, to every row in list
    /// order; each row chooses which of its strings go through it.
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of HaloConfig rows, indexed by each row's Id.
/// </summary>
public class TbHaloConfig
{
    private readonly System.Collections.Generic.Dictionary<int, HaloConfig> _dataMap;
    private readonly System.Collections.Generic.List<HaloConfig> _dataList;
    
    /// <summary>
    /// Reads a row count and then that many HaloConfig rows from _buf, following the same pattern
    /// as the other keyed tables in this namespace.
    /// </summary>
    public TbHaloConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, HaloConfig>();
        _dataList = new System.Collections.Generic.List<HaloConfig>();
        
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            HaloConfig _v;
            _v = HaloConfig.DeserializeHaloConfig(_buf);
            _dataList.Add(_v);
            // A second row whose Id is already in the map makes Add throw, so Id values must be
            // unique in the data.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, HaloConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<HaloConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for an unknown key without logging; Get and the indexer log the miss instead.
    /// </summary>
    public HaloConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public HaloConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.HaloConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public HaloConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.HaloConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    /// <summary>
    /// Each row receives the table dictionary in the order it was read.
    /// </summary>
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of HeaddressFrameConfig rows, indexed by Id.
/// </summary>
public class TbHeaddressFrameConfig
{
    private readonly System.Collections.Generic.Dictionary<int, HeaddressFrameConfig> _dataMap;
    private readonly System.Collections.Generic.List<HeaddressFrameConfig> _dataList;
    
    public TbHeaddressFrameConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, HeaddressFrameConfig>();
        _dataList = new System.Collections.Generic.List<HeaddressFrameConfig>();
        
        // A row count of zero yields an empty but usable table whose lookups all return null.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            HeaddressFrameConfig _v;
            _v = HeaddressFrameConfig.DeserializeHeaddressFrameConfig(_buf);
            _dataList.Add(_v);
            // The list and the map share each deserialized row, so there is one object per row,
            // not two.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, HeaddressFrameConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<HeaddressFrameConfig> DataList => _dataList;

    public HeaddressFrameConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// On a miss this logs through Log.Error and returns null rather than throwing.
    /// </summary>
    public HeaddressFrameConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.HeaddressFrameConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public HeaddressFrameConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.HeaddressFrameConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Hands the translator to every row; the table itself holds no text.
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

namespace cfg.Other
{
/// <summary>
/// Single-row table: the buffer holds exactly one ModelChangeFrameConfig, and the table exposes its
/// two cost lists directly instead of key lookups.
/// </summary>
public class TbModelChangeFrameConfig
{
    /// <summary>
    /// The one row; every property of this table reads through to it.
    /// </summary>
    private readonly ModelChangeFrameConfig _data;
    
    /// <summary>
    /// The size check runs before any row is read: a count of 0 or 2 throws SerializationException,
    /// so a missing or extra row fails loading instead of giving a partial table.
    /// </summary>
    public TbModelChangeFrameConfig(Bright.Serialization.ByteBuf _buf)
    {
        {if(_buf.ReadSize()!=1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");}
        _data = ModelChangeFrameConfig.DeserializeModelChangeFrameConfig(_buf);
    }

    /// <summary>
    /// These read through to the row on each access; nothing is cached in the table.
    /// </summary>
    public System.Collections.Generic.List<Award_s> CostMJ => _data.CostMJ;
    public System.Collections.Generic.List<Award_s> CostMB => _data.CostMB;

    /// <summary>
    /// With a single row there is no loop; the table dictionary goes straight to it.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}

namespace cfg.Other
{
/// <summary>
/// Keyed table of PetDrowPoolListConfig rows, indexed by Id.
/// </summary>
public class TbPetDrowPoolListConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetDrowPoolListConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetDrowPoolListConfig> _dataList;
    
    public TbPetDrowPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetDrowPoolListConfig>();
        _dataList = new System.Collections.Generic.List<PetDrowPoolListConfig>();
        
        // Rows are read one after another, so each deserializer call must consume exactly one
        // row's bytes for the next row to start at the right place.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetDrowPoolListConfig _v;
            _v = PetDrowPoolListConfig.DeserializePetDrowPoolListConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id throws here and stops loading this table.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetDrowPoolListConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetDrowPoolListConfig> DataList => _dataList;

    /// <summary>
    /// Null signals an unknown key; no log entry is written.
    /// </summary>
    public PetDrowPoolListConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public PetDrowPoolListConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.PetDrowPoolListConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public PetDrowPoolListConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.PetDrowPoolListConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Passes the translator to each row in list order.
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of PetJKPoolListConfig rows, indexed by Id.
/// </summary>
public class TbPetJKPoolListConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetJKPoolListConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetJKPoolListConfig> _dataList;
    
    /// <summary>
    /// Expects _buf at this table's row count; rows follow back to back.
    /// </summary>
    public TbPetJKPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetJKPoolListConfig>();
        _dataList = new System.Collections.Generic.List<PetJKPoolListConfig>();
        
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetJKPoolListConfig _v;
            _v = PetJKPoolListConfig.DeserializePetJKPoolListConfig(_buf);
            _dataList.Add(_v);
            // The map is filled in the same step as the list, so after construction both hold the
            // same rows.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetJKPoolListConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetJKPoolListConfig> DataList => _dataList;

    public PetJKPoolListConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Logs the missing key and returns null.
    /// </summary>
    public PetJKPoolListConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.PetJKPoolListConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public PetJKPoolListConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.PetJKPoolListConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    /// <summary>
    /// Gives every row the shared table dictionary.
    /// </summary>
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of PetPKPoolListConfig rows, indexed by Id.
/// </summary>
public class TbPetPKPoolListConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetPKPoolListConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetPKPoolListConfig> _dataList;
    
    public TbPetPKPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetPKPoolListConfig>();
        _dataList = new System.Collections.Generic.List<PetPKPoolListConfig>();
        
        // For a count of 2, two rows are read and stored at list positions 0 and 1.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetPKPoolListConfig _v;
            _v = PetPKPoolListConfig.DeserializePetPKPoolListConfig(_buf);
            _dataList.Add(_v);
            // Id must be unique across rows, or Add throws ArgumentException.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetPKPoolListConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetPKPoolListConfig> DataList => _dataList;

    /// <summary>
    /// Null on a miss, with no logging.
    /// </summary>
    public PetPKPoolListConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public PetPKPoolListConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.PetPKPoolListConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public PetPKPoolListConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.PetPKPoolListConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Each row translates its own text with the given delegate.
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

namespace cfg.Other
{
/// <summary>
/// Single-row table holding one PetSacrificeBaseConfig, exposed as properties.
/// </summary>
public class TbPetSacrificeBaseConfig
{
    private readonly PetSacrificeBaseConfig _data;
    
    /// <summary>
    /// Loading fails with SerializationException unless the buffer's count is exactly 1; only then
    /// is the one row read.
    /// </summary>
    public TbPetSacrificeBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        {if(_buf.ReadSize()!=1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");}
        _data = PetSacrificeBaseConfig.DeserializePetSacrificeBaseConfig(_buf);
    }

    /// <summary>
    /// Each property forwards to the one row, so values match what was read.
    /// </summary>
    public int OpenLevel => _data.OpenLevel;
    public string OpenLevelTip => _data.OpenLevelTip;
    public int PetSlotMax => _data.PetSlotMax;
    /// <summary>
    /// List-valued properties return the row's own lists, so changes made by a caller are seen by
    /// every other reader.
    /// </summary>
    public System.Collections.Generic.List<Award_s> FlushSlotCost => _data.FlushSlotCost;
    public System.Collections.Generic.List<int> FlushPoolWgt => _data.FlushPoolWgt;
    public string Notice => _data.Notice;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    /// <summary>
    /// Forwards the translator to the single row, which decides which strings change.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}

namespace cfg.Other
{
/// <summary>
/// Keyed table of PetSoltRandPoolConfig rows, indexed by Id.
/// </summary>
public class TbPetSoltRandPoolConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetSoltRandPoolConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetSoltRandPoolConfig> _dataList;
    
    public TbPetSoltRandPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetSoltRandPoolConfig>();
        _dataList = new System.Collections.Generic.List<PetSoltRandPoolConfig>();
        
        // ReadSize sets how many PetSoltRandPoolConfig rows are read; none are read for a count of
        // zero.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetSoltRandPoolConfig _v;
            _v = PetSoltRandPoolConfig.DeserializePetSoltRandPoolConfig(_buf);
            _dataList.Add(_v);
            // A duplicate Id makes Add throw and ends construction.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetSoltRandPoolConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetSoltRandPoolConfig> DataList => _dataList;

    public PetSoltRandPoolConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public PetSoltRandPoolConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.PetSoltRandPoolConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Same as Get: a miss is logged and yields null.
    /// </summary>
    public PetSoltRandPoolConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.PetSoltRandPoolConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    /// <summary>
    /// Forwards the table dictionary to every row in list order.
    /// </summary>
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of PetYKPoolListConfig rows, indexed by Id.
/// </summary>
public class TbPetYKPoolListConfig
{
    private readonly System.Collections.Generic.Dictionary<int, PetYKPoolListConfig> _dataMap;
    private readonly System.Collections.Generic.List<PetYKPoolListConfig> _dataList;
    
    public TbPetYKPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, PetYKPoolListConfig>();
        _dataList = new System.Collections.Generic.List<PetYKPoolListConfig>();
        
        // Rows are deserialized in buffer order and appended to the list in that order.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            PetYKPoolListConfig _v;
            _v = PetYKPoolListConfig.DeserializePetYKPoolListConfig(_buf);
            _dataList.Add(_v);
            // Keying by Id lets lookups skip scanning the list; Id values must not repeat.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, PetYKPoolListConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<PetYKPoolListConfig> DataList => _dataList;

    public PetYKPoolListConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// A missing key is logged with the table name and key; the caller gets null.
    /// </summary>
    public PetYKPoolListConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.PetYKPoolListConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public PetYKPoolListConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.PetYKPoolListConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Each row receives the translator in list order.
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

namespace cfg.Other
{
/// <summary>
/// Single-row table holding one RechargeBaseConfig.
/// </summary>
public class TbRechargeBaseConfig
{
    private readonly RechargeBaseConfig _data;
    
    /// <summary>
    /// A count other than 1 throws SerializationException before the row is read.
    /// </summary>
    public TbRechargeBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        {if(_buf.ReadSize()!=1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");}
        _data = RechargeBaseConfig.DeserializeRechargeBaseConfig(_buf);
    }

    /// <summary>
    /// Read straight from the one row on each access.
    /// </summary>
    public int MagicCoreClustom => _data.MagicCoreClustom;
    /// <summary>
    /// These dictionary properties return the row's dictionaries, so callers share one instance.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> MagicClustomPlats => _data.MagicClustomPlats;
    public System.Collections.Generic.Dictionary<string, int> MagicCoreMaxClustom => _data.MagicCoreMaxClustom;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    /// <summary>
    /// Passes the translator to the single row.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}

namespace cfg.Other
{
/// <summary>
/// Keyed table of RechargeConfig rows, indexed by Id.
/// </summary>
public class TbRechargeConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RechargeConfig> _dataMap;
    private readonly System.Collections.Generic.List<RechargeConfig> _dataList;
    
    public TbRechargeConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RechargeConfig>();
        _dataList = new System.Collections.Generic.List<RechargeConfig>();
        
        // Reads the count once and then exactly that many rows; zero gives an empty table.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RechargeConfig _v;
            _v = RechargeConfig.DeserializeRechargeConfig(_buf);
            _dataList.Add(_v);
            // Two rows with the same Id make Add throw ArgumentException.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RechargeConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RechargeConfig> DataList => _dataList;

    public RechargeConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public RechargeConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.RechargeConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Indexer that logs an unknown key and returns null.
    /// </summary>
    public RechargeConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.RechargeConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    /// <summary>
    /// Each row gets the table dictionary in list order.
    /// </summary>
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of RechargeShopConfig rows, indexed by Id.
/// </summary>
public class TbRechargeShopConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RechargeShopConfig> _dataMap;
    private readonly System.Collections.Generic.List<RechargeShopConfig> _dataList;
    
    public TbRechargeShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RechargeShopConfig>();
        _dataList = new System.Collections.Generic.List<RechargeShopConfig>();
        
        // Loads the rows in buffer order; the list keeps that order for iteration.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RechargeShopConfig _v;
            _v = RechargeShopConfig.DeserializeRechargeShopConfig(_buf);
            _dataList.Add(_v);
            // Add rejects a repeated Id by throwing, so the map never holds two rows for one key.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RechargeShopConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RechargeShopConfig> DataList => _dataList;

    /// <summary>
    /// Returns null quietly for a key that is not in the map.
    /// </summary>
    public RechargeShopConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public RechargeShopConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.RechargeShopConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public RechargeShopConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.RechargeShopConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Forwards the translator to every row.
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of RecipeBestItemConfig rows, indexed by Id.
/// </summary>
public class TbRecipeBestItemConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RecipeBestItemConfig> _dataMap;
    private readonly System.Collections.Generic.List<RecipeBestItemConfig> _dataList;
    
    public TbRecipeBestItemConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RecipeBestItemConfig>();
        _dataList = new System.Collections.Generic.List<RecipeBestItemConfig>();
        
        // Count of rows first, then the rows; negative or zero counts skip the loop.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RecipeBestItemConfig _v;
            _v = RecipeBestItemConfig.DeserializeRecipeBestItemConfig(_buf);
            _dataList.Add(_v);
            // Id must be unique, or construction throws at this Add.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RecipeBestItemConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RecipeBestItemConfig> DataList => _dataList;

    public RecipeBestItemConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    /// <summary>
    /// Logs the miss through Log.Error and returns null.
    /// </summary>
    public RecipeBestItemConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.RecipeBestItemConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public RecipeBestItemConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.RecipeBestItemConfig 没有找到这个主键:{key}", false);
            return null;
        }
    }

    /// <summary>
    /// Hands the shared table dictionary to each row in list order.
    /// </summary>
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

namespace cfg.Other
{
/// <summary>
/// Keyed table of RidePetSkinConfig rows, indexed by Id.
/// </summary>
public class TbRidePetSkinConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RidePetSkinConfig> _dataMap;
    private readonly System.Collections.Generic.List<RidePetSkinConfig> _dataList;
    
    public TbRidePetSkinConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RidePetSkinConfig>();
        _dataList = new System.Collections.Generic.List<RidePetSkinConfig>();
        
        // The loop reads exactly as many rows as ReadSize reports, in order.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RidePetSkinConfig _v;
            _v = RidePetSkinConfig.DeserializeRidePetSkinConfig(_buf);
            _dataList.Add(_v);
            // A repeated Id throws ArgumentException here.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RidePetSkinConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RidePetSkinConfig> DataList => _dataList;

    public RidePetSkinConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public RidePetSkinConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.RidePetSkinConfig 没有找到这个主键:{key}", false);
        return null;
    }
    /// <summary>
    /// Indexer form of the logging lookup; a miss gives null.
    /// </summary>
    public RidePetSkinConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.RidePetSkinConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Every row receives the translator in list order.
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

namespace cfg.Other
{
/// <summary>
/// Single-row table holding one RoleBankBaseConfig with two integer settings.
/// </summary>
public class TbRoleBankBaseConfig
{
    private readonly RoleBankBaseConfig _data;
    
    /// <summary>
    /// Throws SerializationException unless exactly one row is present, then reads it.
    /// </summary>
    public TbRoleBankBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        {if(_buf.ReadSize()!=1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");}
        _data = RoleBankBaseConfig.DeserializeRoleBankBaseConfig(_buf);
    }

    /// <summary>
    /// Both values are read from the one row each time they are accessed.
    /// </summary>
    public int ITEMPOOLMAX => _data.ITEMPOOLMAX;
    public int PETPOOLMAX => _data.PETPOOLMAX;

    /// <summary>
    /// Forwards the table dictionary to the single row.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}

namespace cfg.Other
{
/// <summary>
/// Keyed table of RoleBankNpcListConfig rows, indexed by Id.
/// </summary>
public class TbRoleBankNpcListConfig
{
    private readonly System.Collections.Generic.Dictionary<int, RoleBankNpcListConfig> _dataMap;
    private readonly System.Collections.Generic.List<RoleBankNpcListConfig> _dataList;
    
    public TbRoleBankNpcListConfig(Bright.Serialization.ByteBuf _buf)
    {
        _dataMap = new System.Collections.Generic.Dictionary<int, RoleBankNpcListConfig>();
        _dataList = new System.Collections.Generic.List<RoleBankNpcListConfig>();
        
        // Reads the row count and then that many RoleBankNpcListConfig rows from _buf.
        for(var n = _buf.ReadSize() ; n > 0 ; --n)
        {
            RoleBankNpcListConfig _v;
            _v = RoleBankNpcListConfig.DeserializeRoleBankNpcListConfig(_buf);
            _dataList.Add(_v);
            // Unique Id values are required, since Add throws on a duplicate.
            _dataMap.Add(_v.Id, _v);
        }
    }

    public System.Collections.Generic.Dictionary<int, RoleBankNpcListConfig> DataMap => _dataMap;
    public System.Collections.Generic.List<RoleBankNpcListConfig> DataList => _dataList;

    /// <summary>
    /// Returns null for an unknown key without logging anything.
    /// </summary>
    public RoleBankNpcListConfig GetOrDefault(int key) => _dataMap.TryGetValue(key, out var v) ? v : null;
    public RoleBankNpcListConfig Get(int key)
    {
        if (_dataMap.TryGetValue(key, out var v)) return v;
        Log.Error($"Other.RoleBankNpcListConfig 没有找到这个主键:{key}", false);
        return null;
    }
    public RoleBankNpcListConfig this[int key]
    {
        get
        {
            if (_dataMap.TryGetValue(key, out var v)) return v;
            Log.Error($"Other.RoleBankNpcListConfig 没有找到这个主键:{key}", false);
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

    /// <summary>
    /// Passes the translator to every row in list order.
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
