// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean with two ints, FlashSaleVersion and FlashLimitVersion, and no Id field.
/// </summary>
public sealed class FlashBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// FlashSaleVersion is read before FlashLimitVersion. Swapping these lines would swap the two
    /// values.
    /// </summary>
    public FlashBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        FlashSaleVersion = _buf.ReadInt();
        FlashLimitVersion = _buf.ReadInt();
    }

    public static FlashBaseConfig DeserializeFlashBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FlashBaseConfig(_buf);
    }

    public int FlashSaleVersion { get; private set; }
    public int FlashLimitVersion { get; private set; }

    public const int __ID__ = 1272717403;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Sale 2 and Limit 5 give "{ FlashSaleVersion:2,FlashLimitVersion:5,}".
        return "{ "
        + "FlashSaleVersion:" + FlashSaleVersion + ","
        + "FlashLimitVersion:" + FlashLimitVersion + ","
        + "}";
    }
}

}
