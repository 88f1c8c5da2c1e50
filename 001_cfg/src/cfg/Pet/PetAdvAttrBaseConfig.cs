// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetAdvAttrBaseConfig :  Bright.Config.BeanBase 
{
    public PetAdvAttrBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // MaxHave comes first, then the RareUpgrade list, stored as a count followed by that many
        // ints. The count is capped at _buf.Size before it sizes the list, and the loop reads
        // exactly n ints; for example, a count of 3 reads three ints.
        MaxHave = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);RareUpgrade = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); RareUpgrade.Add(_e);}}
    }

    public static PetAdvAttrBaseConfig DeserializePetAdvAttrBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetAdvAttrBaseConfig(_buf);
    }

    public int MaxHave { get; private set; }
    /// <summary>
    /// Keeps the ints in the order they were read; a zero count gives an empty list, not null.
    /// </summary>
    public System.Collections.Generic.List<int> RareUpgrade { get; private set; }

    public const int __ID__ = -1307804047;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// RareUpgrade is formatted by StringUtil.CollectionToString, and each field ends with a comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "MaxHave:" + MaxHave + ","
        + "RareUpgrade:" + Bright.Common.StringUtil.CollectionToString(RareUpgrade) + ","
        + "}";
    }
}

}
