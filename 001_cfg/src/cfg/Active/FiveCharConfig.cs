// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Flat row of six integers and two strings, with no lists, read once from a ByteBuf.
/// </summary>
public sealed class FiveCharConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads six ints and then two strings in declaration order; the sequence Version, DropLimit,
    /// DropItem, DrawItem, DefLikeId, DropRate, Title, Msg must match the encoded data exactly,
    /// because the buffer carries no field names.
    /// </summary>
    public FiveCharConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Version = _buf.ReadInt();
        DropLimit = _buf.ReadInt();
        DropItem = _buf.ReadInt();
        DrawItem = _buf.ReadInt();
        DefLikeId = _buf.ReadInt();
        DropRate = _buf.ReadInt();
        Title = _buf.ReadString();
        Msg = _buf.ReadString();
    }

    public static FiveCharConfig DeserializeFiveCharConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FiveCharConfig(_buf);
    }

    public int Version { get; private set; }
    public int DropLimit { get; private set; }
    public int DropItem { get; private set; }
    public int DrawItem { get; private set; }
    public int DefLikeId { get; private set; }
    public int DropRate { get; private set; }
    public string Title { get; private set; }
    public string Msg { get; private set; }

    /// <summary>
    /// Fixed type identifier returned by GetTypeId.
    /// </summary>
    public const int __ID__ = -435735448;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing; the tables dictionary is not read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; Title and Msg are left as read, and the translator is never called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Version:" + Version + ","
        + "DropLimit:" + DropLimit + ","
        + "DropItem:" + DropItem + ","
        + "DrawItem:" + DrawItem + ","
        + "DefLikeId:" + DefLikeId + ","
        + "DropRate:" + DropRate + ","
        + "Title:" + Title + ","
        + "Msg:" + Msg + ","
        + "}";
    }
}

}
