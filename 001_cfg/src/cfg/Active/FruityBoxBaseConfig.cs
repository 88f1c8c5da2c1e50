// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row of four integers and three strings, read once from a ByteBuf.
/// </summary>
public sealed class FruityBoxBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads OpenLevel, OpenLevelTip, Description, CoinCost, CoinCostId, CoinItem, Lucky in that
    /// order; integer and string reads alternate, so moving one line makes a later ReadInt consume
    /// string bytes or the reverse.
    /// </summary>
    public FruityBoxBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        OpenLevel = _buf.ReadInt();
        OpenLevelTip = _buf.ReadString();
        Description = _buf.ReadString();
        CoinCost = _buf.ReadInt();
        CoinCostId = _buf.ReadInt();
        CoinItem = _buf.ReadInt();
        // Lucky is kept as a raw string; nothing here parses it.
        Lucky = _buf.ReadString();
    }

    public static FruityBoxBaseConfig DeserializeFruityBoxBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FruityBoxBaseConfig(_buf);
    }

    public int OpenLevel { get; private set; }
    public string OpenLevelTip { get; private set; }
    public string Description { get; private set; }
    public int CoinCost { get; private set; }
    public int CoinCostId { get; private set; }
    public int CoinItem { get; private set; }
    public string Lucky { get; private set; }

    public const int __ID__ = 587528091;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; the three strings are not passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Prints each property as Name:value followed by a comma, the last one included.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "OpenLevel:" + OpenLevel + ","
        + "OpenLevelTip:" + OpenLevelTip + ","
        + "Description:" + Description + ","
        + "CoinCost:" + CoinCost + ","
        + "CoinCostId:" + CoinCostId + ","
        + "CoinItem:" + CoinItem + ","
        + "Lucky:" + Lucky + ","
        + "}";
    }
}

}
