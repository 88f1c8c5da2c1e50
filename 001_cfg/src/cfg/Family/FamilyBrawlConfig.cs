// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Family
{
public sealed class FamilyBrawlConfig :  Bright.Config.BeanBase 
{
    public FamilyBrawlConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Only Id is read, so each row consumes a single int from the buffer.
        Id = _buf.ReadInt();
    }

    public static FamilyBrawlConfig DeserializeFamilyBrawlConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyBrawlConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// The value GetTypeId returns.
    /// </summary>
    public const int __ID__ = 1234095044;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The body is empty, so the tables dictionary is ignored.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Output looks like "{ Id:3,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
