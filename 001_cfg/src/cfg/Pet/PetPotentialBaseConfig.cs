// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetPotentialBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads UnlockItem and then UnlockLevel, two ints with no key field. The order must match the
    /// buffer, since a swap would not be noticed.
    /// </summary>
    public PetPotentialBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        UnlockItem = _buf.ReadInt();
        UnlockLevel = _buf.ReadInt();
    }

    public static PetPotentialBaseConfig DeserializePetPotentialBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetPotentialBaseConfig(_buf);
    }

    public int UnlockItem { get; private set; }
    public int UnlockLevel { get; private set; }

    public const int __ID__ = -618134965;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, so the argument, including null, is ignored.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// UnlockItem 500 and UnlockLevel 20 give "{ UnlockItem:500,UnlockLevel:20,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "UnlockItem:" + UnlockItem + ","
        + "UnlockLevel:" + UnlockLevel + ","
        + "}";
    }
}

}
