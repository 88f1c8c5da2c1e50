/*
 * Holds one row of three integers, read from a ByteBuf in the order ID, OffectX, OffectY. The
 * constructor is the only place these values are set, because every setter is private. Resolve and
 * TranslateText have empty bodies, so calling them has no effect, and ToString prints the three
 * values.
 */
using System;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Other
{
public sealed class AnimationOffectConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = -714913041;
    public override int GetTypeId() => __ID__;

    public AnimationOffectConfig(ByteBuf _buf) 
    {
        ID = _buf.ReadInt();
        OffectX = _buf.ReadInt();
        OffectY = _buf.ReadInt();
    }

    public static AnimationOffectConfig DeserializeAnimationOffectConfig(ByteBuf _buf)
    {
        return new AnimationOffectConfig(_buf);
    }

    public int ID { get; private set; }
    public int OffectX { get; private set; }
    public int OffectY { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "ID:" + ID + ","
        + "OffectX:" + OffectX + ","
        + "OffectY:" + OffectY + ","
        + "}";
    }
}
}
