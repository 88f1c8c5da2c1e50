// Config row written for the config runtime replacement from what its callers read; OneCost (rockets a draw) is
// what the game server stand-in takes.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class LuckRocketsBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads the columns in fixed order: two ints, a string, then an int. That read order is the
    /// row's byte layout, so moving, dropping or adding a read shifts every field after it.
    /// </summary>
    public LuckRocketsBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        OnePrice = _buf.ReadInt();
        ItemId = _buf.ReadInt();
        DetialMsg = _buf.ReadString();
        OneCost = _buf.ReadInt();
    }

    /// <summary>
    /// Static wrapper over the constructor, in the same Deserialize form as the other config rows.
    /// </summary>
    public static LuckRocketsBaseConfig DeserializeLuckRocketsBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LuckRocketsBaseConfig(_buf);
    }

    public int OnePrice { get; private set; }
    public int ItemId { get; private set; }
    public string DetialMsg { get; private set; }
    public int OneCost { get; private set; }

    public const int __ID__ = 1696654243;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Debug text that lists every column with a trailing comma, for example {
    /// OnePrice:10,ItemId:5,DetialMsg:x,OneCost:1,}.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "OnePrice:" + OnePrice + ","
        + "ItemId:" + ItemId + ","
        + "DetialMsg:" + DetialMsg + ","
        + "OneCost:" + OneCost + ","
        + "}";
    }
}

}
