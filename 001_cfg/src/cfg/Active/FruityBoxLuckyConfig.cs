// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Single-integer row holding a Count, read once from a ByteBuf.
/// </summary>
public sealed class FruityBoxLuckyConfig :  Bright.Config.BeanBase 
{
    public FruityBoxLuckyConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Consumes exactly one integer; no other data is read for this row.
        Count = _buf.ReadInt();
    }

    public static FruityBoxLuckyConfig DeserializeFruityBoxLuckyConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FruityBoxLuckyConfig(_buf);
    }

    public int Count { get; private set; }

    public const int __ID__ = 752017186;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing; tables are not read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; the row holds no strings.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Produces { Count:value,}.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Count:" + Count + ","
        + "}";
    }
}

}
