/*
 * Holds one row of pet reset prices: an Id followed by five int prices and price bounds. The
 * constructor reads them in that exact order from a ByteBuf, and DeserializePetResetPriceConfig
 * wraps that constructor.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;

namespace cfg.Pet
{
/// <summary>
/// 宝可梦洗练价格
/// </summary>
public sealed class PetResetPriceConfig :  Bright.Config.BeanBase 
{
    public PetResetPriceConfig(ByteBuf _buf) 
    {
        // Fields are read one after another from the buffer cursor, so this order is the record
        // layout. Reordering these lines would give every later property the wrong value.
        Id = _buf.ReadInt();
        Mobi = _buf.ReadInt();
        Mojing = _buf.ReadInt();
        Stone = _buf.ReadInt();
        ProtectBlackMin = _buf.ReadInt();
        ProtectBlackMax = _buf.ReadInt();
    }

    public static PetResetPriceConfig DeserializePetResetPriceConfig(ByteBuf _buf)
    {
        return new Pet.PetResetPriceConfig(_buf);
    }

    /// <summary>
    /// Id is read before all the prices. This class puts no limit on its range.
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    ///  保护消耗米币
    /// </summary>
    public int Mobi { get; private set; }
    /// <summary>
    ///  魔力基础价格
    /// </summary>
    public int Mojing { get; private set; }
    /// <summary>
    ///  混沌基础价格
    /// </summary>
    public int Stone { get; private set; }
    /// <summary>
    ///  黑暗保护价格下限
    /// </summary>
    public int ProtectBlackMin { get; private set; }
    /// <summary>
    ///  黑暗保护价格上限
    /// </summary>
    public int ProtectBlackMax { get; private set; }
   
    public const int __ID__ = 1532207308;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Resolve and TranslateText are empty because every field is a plain int with nothing to look
    /// up or translate.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Mobi:" + Mobi + ","
        + "Mojing:" + Mojing + ","
        + "Stone:" + Stone + ","
        + "ProtectBlackMin:" + ProtectBlackMin + ","
        + "ProtectBlackMax:" + ProtectBlackMax + ","
        + "}";
    }
}
}
