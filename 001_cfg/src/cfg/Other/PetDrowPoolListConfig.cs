// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean holding only an Id, read once by the constructor.
/// </summary>
public sealed class PetDrowPoolListConfig :  Bright.Config.BeanBase 
{
    public PetDrowPoolListConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
    }

    public static PetDrowPoolListConfig DeserializePetDrowPoolListConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetDrowPoolListConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// Constant returned by GetTypeId for every PetDrowPoolListConfig.
    /// </summary>
    public const int __ID__ = -310774871;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Id 6 gives "{ Id:6,}", with the trailing comma kept.
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
