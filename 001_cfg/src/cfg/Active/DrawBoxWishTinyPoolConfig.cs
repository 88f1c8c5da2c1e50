// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class DrawBoxWishTinyPoolConfig :  Bright.Config.BeanBase 
{
    public DrawBoxWishTinyPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Award = Award_s.DeserializeAward_s(_buf);
    }

    public static DrawBoxWishTinyPoolConfig DeserializeDrawBoxWishTinyPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DrawBoxWishTinyPoolConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>The prize of the row (the game server's draw reads it).</summary>
    public Award_s Award { get; private set; }

    public const int __ID__ = -572822578;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Award:" + Award + ","
        + "}";
    }
}

}
