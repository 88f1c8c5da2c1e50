/*
 * Holds one row of two integers, read from a ByteBuf in the order Id then Mirror. Both values are
 * plain ints, so swapping the two reads would swap their values without any error. Resolve and
 * TranslateText do nothing, and ToString prints both fields.
 */
using System;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Other
{
public sealed class AnimatorMirrorConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = 152216774;
    public override int GetTypeId() => __ID__;

    public AnimatorMirrorConfig(ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Mirror = _buf.ReadInt();
    }

    public static AnimatorMirrorConfig DeserializeAnimatorMirrorConfig(ByteBuf _buf)
    {
        return new AnimatorMirrorConfig(_buf);
    }

    public int Id { get; private set; }
    public int Mirror { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Mirror:" + Mirror + ","
        + "}";
    }
}
}
