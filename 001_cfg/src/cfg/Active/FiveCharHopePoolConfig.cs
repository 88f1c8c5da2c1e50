// Config row written for the config runtime replacement from what its callers read; the columns after Id are
// what the game server stand-in draws from.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class FiveCharHopePoolConfig :  Bright.Config.BeanBase 
{
    public FiveCharHopePoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Prize = Award_s.DeserializeAward_s(_buf);
    }

    public static FiveCharHopePoolConfig DeserializeFiveCharHopePoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FiveCharHopePoolConfig(_buf);
    }

    public int Id { get; private set; }
    public Award_s Prize { get; private set; }

    public const int __ID__ = -1869405184;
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
        + "Prize:" + Prize + ","
        + "}";
    }
}

}
