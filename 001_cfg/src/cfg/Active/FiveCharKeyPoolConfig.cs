// Config row written for the config runtime replacement from what its callers read; the columns after Id are
// what the game server stand-in draws from.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class FiveCharKeyPoolConfig :  Bright.Config.BeanBase 
{
    public FiveCharKeyPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Rate = _buf.ReadInt();
    }

    public static FiveCharKeyPoolConfig DeserializeFiveCharKeyPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FiveCharKeyPoolConfig(_buf);
    }

    public int Id { get; private set; }
    public int Rate { get; private set; }

    public const int __ID__ = -1782207913;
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
        + "Rate:" + Rate + ","
        + "}";
    }
}

}
