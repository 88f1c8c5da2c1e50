// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean like HaloConfig but with an extra Grano int between Id and IsFront.
/// </summary>
public sealed class HeaddressFrameConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads an int, an int, a bool, then three ints. The extra Grano read means this layout cannot
    /// be read by HaloConfig's constructor.
    /// </summary>
    public HeaddressFrameConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Grano = _buf.ReadInt();
        IsFront = _buf.ReadBool();
        AttachType = _buf.ReadInt();
        AttachOffsetX = _buf.ReadInt();
        AttachOffsetY = _buf.ReadInt();
    }

    public static HeaddressFrameConfig DeserializeHeaddressFrameConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new HeaddressFrameConfig(_buf);
    }

    public int Id { get; private set; }
    public int Grano { get; private set; }
    /// <summary>
    /// Read with ReadBool; it is the only non-int field in the row.
    /// </summary>
    public bool IsFront { get; private set; }
    public int AttachType { get; private set; }
    public int AttachOffsetX { get; private set; }
    public int AttachOffsetY { get; private set; }

    public const int __ID__ = -1875647904;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Id 1, Grano 2 and IsFront false give a string starting "{ Id:1,Grano:2,IsFront:False,".
        return "{ "
        + "Id:" + Id + ","
        + "Grano:" + Grano + ","
        + "IsFront:" + IsFront + ","
        + "AttachType:" + AttachType + ","
        + "AttachOffsetX:" + AttachOffsetX + ","
        + "AttachOffsetY:" + AttachOffsetY + ","
        + "}";
    }
}

}
