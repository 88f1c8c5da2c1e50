// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row of seven ints followed by three strings, all set once in the constructor.
/// </summary>
public sealed class DrawBoxWishBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads the seven ints first and then the three strings, in declaration order. Each read
    /// starts where the previous one ended, so this order must match the stored data.
    /// </summary>
    public DrawBoxWishBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Version = _buf.ReadInt();
        OneCost = _buf.ReadInt();
        GoldDayCount = _buf.ReadInt();
        OneGold = _buf.ReadInt();
        DefLikeId = _buf.ReadInt();
        ExpItem = _buf.ReadInt();
        PetMaxGetKey = _buf.ReadInt();
        Title = _buf.ReadString();
        Msg = _buf.ReadString();
        ExchangePetDetial = _buf.ReadString();
    }

    public static DrawBoxWishBaseConfig DeserializeDrawBoxWishBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DrawBoxWishBaseConfig(_buf);
    }

    public int Version { get; private set; }
    public int OneCost { get; private set; }
    public int GoldDayCount { get; private set; }
    public int OneGold { get; private set; }
    public int DefLikeId { get; private set; }
    public int ExpItem { get; private set; }
    public int PetMaxGetKey { get; private set; }
    public string Title { get; private set; }
    public string Msg { get; private set; }
    public string ExchangePetDetial { get; private set; }

    public const int __ID__ = -527800413;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Empty: Title, Msg and ExchangePetDetial keep their stored text, because translator is never
    /// called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // For Version 2 and OneCost 50 the output begins "{ Version:2,OneCost:50,", and every
        // field, including the last, is followed by a comma.
        return "{ "
        + "Version:" + Version + ","
        + "OneCost:" + OneCost + ","
        + "GoldDayCount:" + GoldDayCount + ","
        + "OneGold:" + OneGold + ","
        + "DefLikeId:" + DefLikeId + ","
        + "ExpItem:" + ExpItem + ","
        + "PetMaxGetKey:" + PetMaxGetKey + ","
        + "Title:" + Title + ","
        + "Msg:" + Msg + ","
        + "ExchangePetDetial:" + ExchangePetDetial + ","
        + "}";
    }
}

}
