// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Single-field row whose Id is a string rather than an integer.
/// </summary>
public sealed class FruityBoxFruityConfig :  Bright.Config.BeanBase 
{
    public FruityBoxFruityConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads the sole field; this row consumes one string and nothing more from the buffer.
        Id = _buf.ReadString();
    }

    public static FruityBoxFruityConfig DeserializeFruityBoxFruityConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FruityBoxFruityConfig(_buf);
    }

    public string Id { get; private set; }

    public const int __ID__ = 1534670511;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; Id is not passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Produces { Id:value,} for a row.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
