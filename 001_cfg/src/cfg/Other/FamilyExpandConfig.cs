// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean pairing an Id with a Maxnum int, both read by the constructor.
/// </summary>
public sealed class FamilyExpandConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Consumes two ints, Id then Maxnum. Maxnum has no range check here, so zero or negative
    /// values are kept as read.
    /// </summary>
    public FamilyExpandConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Maxnum = _buf.ReadInt();
    }

    public static FamilyExpandConfig DeserializeFamilyExpandConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyExpandConfig(_buf);
    }

    public int Id { get; private set; }
    public int Maxnum { get; private set; }

    public const int __ID__ = 2145710632;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Id 1 and Maxnum 20 give "{ Id:1,Maxnum:20,}".
        return "{ "
        + "Id:" + Id + ","
        + "Maxnum:" + Maxnum + ","
        + "}";
    }
}

}
