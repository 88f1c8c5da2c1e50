// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Acessory
{
/// <summary>
/// Config row holding a single int, SprNo, read from a ByteBuf. Resolve and TranslateText do
/// nothing for it.
/// </summary>
public sealed class AccessoryConfig :  Bright.Config.BeanBase 
{
    public AccessoryConfig(Bright.Serialization.ByteBuf _buf) 
    {
        SprNo = _buf.ReadInt();
    }

    public static AccessoryConfig DeserializeAccessoryConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new AccessoryConfig(_buf);
    }

    public int SprNo { get; private set; }

    /// <summary>
    /// Identifier returned by GetTypeId for this row type.
    /// </summary>
    public const int __ID__ = 1605816643;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// With SprNo 7 this returns "{ SprNo:7,}", keeping the comma before the closing brace.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "SprNo:" + SprNo + ","
        + "}";
    }
}

}
