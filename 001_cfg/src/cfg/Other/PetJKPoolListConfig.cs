// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean pairing an Id with a Petid int.
/// </summary>
public sealed class PetJKPoolListConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id first and Petid second. The two are not checked against each other or against any
    /// other table.
    /// </summary>
    public PetJKPoolListConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Petid = _buf.ReadInt();
    }

    public static PetJKPoolListConfig DeserializePetJKPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetJKPoolListConfig(_buf);
    }

    public int Id { get; private set; }
    public int Petid { get; private set; }

    public const int __ID__ = 1046893652;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Id 1 and Petid 100 give "{ Id:1,Petid:100,}".
        return "{ "
        + "Id:" + Id + ","
        + "Petid:" + Petid + ","
        + "}";
    }
}

}
