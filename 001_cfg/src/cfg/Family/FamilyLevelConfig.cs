// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Family
{
public sealed class FamilyLevelConfig :  Bright.Config.BeanBase 
{
    public FamilyLevelConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads one int as Id. TbFamilyLevelConfig keys its map on this value.
        Id = _buf.ReadInt();
    }

    public static FamilyLevelConfig DeserializeFamilyLevelConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyLevelConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// Returned by GetTypeId below.
    /// </summary>
    public const int __ID__ = -1903494110;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The row has no text fields and the body is empty, so translation changes nothing.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, "{ Id:2,}", with a trailing comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
