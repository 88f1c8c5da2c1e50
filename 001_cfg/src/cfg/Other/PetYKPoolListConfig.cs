// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
public sealed class PetYKPoolListConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads two ints in fixed order, Id then Petid. The buffer carries no field names, so swapping
    /// these lines would silently swap the two values.
    /// </summary>
    public PetYKPoolListConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Petid = _buf.ReadInt();
    }

    public static PetYKPoolListConfig DeserializePetYKPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetYKPoolListConfig(_buf);
    }

    public int Id { get; private set; }
    public int Petid { get; private set; }

    public const int __ID__ = 1978815589;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing, so any table map, even null, is accepted.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Each field ends with a comma: Id 3 and Petid 12 give "{ Id:3,Petid:12,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Petid:" + Petid + ","
        + "}";
    }
}

}
