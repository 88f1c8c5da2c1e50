// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
public sealed class EquipForceLimitConfig :  Bright.Config.BeanBase 
{
    public EquipForceLimitConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Only Id is read, so each row consumes one int.
        Id = _buf.ReadInt();
    }

    public static EquipForceLimitConfig DeserializeEquipForceLimitConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EquipForceLimitConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// Returned by GetTypeId.
    /// </summary>
    public const int __ID__ = 614084209;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so calling it has no effect.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Output looks like "{ Id:9,}", with a trailing comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
