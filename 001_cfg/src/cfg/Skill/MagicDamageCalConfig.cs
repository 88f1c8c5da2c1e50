// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Skill
{
public sealed class MagicDamageCalConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Takes exactly one int from the buffer and stores it as Type; nothing else is read for this
    /// row.
    /// </summary>
    public MagicDamageCalConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Type = _buf.ReadInt();
    }

    public static MagicDamageCalConfig DeserializeMagicDamageCalConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new MagicDamageCalConfig(_buf);
    }

    public int Type { get; private set; }

    public const int __ID__ = -1714417637;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing, as does TranslateText, so the row keeps what the constructor read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Type 2 prints as { Type:2,}, with the trailing comma kept.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Type:" + Type + ","
        + "}";
    }
}

}
