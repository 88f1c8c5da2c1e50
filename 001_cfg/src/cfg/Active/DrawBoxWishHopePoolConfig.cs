// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class DrawBoxWishHopePoolConfig :  Bright.Config.BeanBase 
{
    public DrawBoxWishHopePoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Award = Award_s.DeserializeAward_s(_buf);
    }

    public static DrawBoxWishHopePoolConfig DeserializeDrawBoxWishHopePoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DrawBoxWishHopePoolConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>The prize of the row (the game server's draw reads it).</summary>
    public Award_s Award { get; private set; }

    public const int __ID__ = 1275949834;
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
