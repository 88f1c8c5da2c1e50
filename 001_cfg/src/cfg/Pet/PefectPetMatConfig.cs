// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PefectPetMatConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads int Id, int Flag, then string Material in that order. The buffer has no field tags, so
    /// reordering these reads would misassign the values or read the string from the wrong bytes.
    /// </summary>
    public PefectPetMatConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Flag = _buf.ReadInt();
        Material = _buf.ReadString();
    }

    public static PefectPetMatConfig DeserializePefectPetMatConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PefectPetMatConfig(_buf);
    }

    public int Id { get; private set; }
    public int Flag { get; private set; }
    public string Material { get; private set; }

    public const int __ID__ = 1161583137;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Material is left untouched; the translator is never called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Id 1, Flag 0 and Material "x" print "{ Id:1,Flag:0,Material:x,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Flag:" + Flag + ","
        + "Material:" + Material + ","
        + "}";
    }
}

}
