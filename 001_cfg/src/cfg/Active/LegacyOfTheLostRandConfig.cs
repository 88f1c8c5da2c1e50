// Config row written for the config runtime replacement from what its callers read; the columns after Id are
// what the game server stand-in draws from.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class LegacyOfTheLostRandConfig :  Bright.Config.BeanBase 
{
    public LegacyOfTheLostRandConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Type = _buf.ReadString();
        Rate = _buf.ReadInt();
    }

    public static LegacyOfTheLostRandConfig DeserializeLegacyOfTheLostRandConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LegacyOfTheLostRandConfig(_buf);
    }

    public int Id { get; private set; }
    public string Type { get; private set; }
    public int Rate { get; private set; }

    public const int __ID__ = -933093218;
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
        + "Type:" + Type + ","
        + "Rate:" + Rate + ","
        + "}";
    }
}

}
