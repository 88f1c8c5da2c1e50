// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean pairing an Id with a Petid int, the same shape as PetJKPoolListConfig but with its own
/// type constant.
/// </summary>
public sealed class PetPKPoolListConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Two ints in order, Id then Petid. Resolve does not link Petid to anything.
    /// </summary>
    public PetPKPoolListConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Petid = _buf.ReadInt();
    }

    public static PetPKPoolListConfig DeserializePetPKPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetPKPoolListConfig(_buf);
    }

    public int Id { get; private set; }
    public int Petid { get; private set; }

    public const int __ID__ = -2016311410;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Id 2 and Petid 7 give "{ Id:2,Petid:7,}".
        return "{ "
        + "Id:" + Id + ","
        + "Petid:" + Petid + ","
        + "}";
    }
}

}
