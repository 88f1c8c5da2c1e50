// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetPotentialAttrConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, Name and Icon in that order. Name and Icon are read the same way, so swapping
    /// their lines would swap their text without any error.
    /// </summary>
    public PetPotentialAttrConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Name = _buf.ReadString();
        Icon = _buf.ReadString();
    }

    public static PetPotentialAttrConfig DeserializePetPotentialAttrConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetPotentialAttrConfig(_buf);
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public string Icon { get; private set; }

    public const int __ID__ = -8061589;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Name and Icon stay as loaded, because the translator is never called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Id 3, Name "a" and Icon "b" print "{ Id:3,Name:a,Icon:b,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Name:" + Name + ","
        + "Icon:" + Icon + ","
        + "}";
    }
}

}
