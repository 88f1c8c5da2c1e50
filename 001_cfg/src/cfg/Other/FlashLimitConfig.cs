// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean holding only an Id, read once by the constructor.
/// </summary>
public sealed class FlashLimitConfig :  Bright.Config.BeanBase 
{
    public FlashLimitConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
    }

    public static FlashLimitConfig DeserializeFlashLimitConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FlashLimitConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// Constant returned by GetTypeId for every FlashLimitConfig.
    /// </summary>
    public const int __ID__ = -1646635787;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Id 8 gives "{ Id:8,}", with the trailing comma kept.
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
