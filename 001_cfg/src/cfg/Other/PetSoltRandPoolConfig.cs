// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
public sealed class PetSoltRandPoolConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads a single int as Id from the buffer's current position; the row uses exactly those
    /// bytes, so the next row's data starts right after it.
    /// </summary>
    public PetSoltRandPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
    }

    /// <summary>
    /// Static factory for table loaders; it only forwards to the constructor.
    /// </summary>
    public static PetSoltRandPoolConfig DeserializePetSoltRandPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetSoltRandPoolConfig(_buf);
    }

    public int Id { get; private set; }

    public const int __ID__ = -612069666;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Each field is followed by a comma, including the last, so Id 7 prints as "{ Id:7,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
