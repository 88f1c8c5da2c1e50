// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetBondAttrConfig :  Bright.Config.BeanBase 
{
    public PetBondAttrConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // After Id, reads a count and then that many string-key/int-value pairs into Attr. The
        // count is capped at _buf.Size, and the capacity is n*3/2, so 4 pairs reserve 6 slots.
        // Dictionary.Add throws on a repeated key, which aborts the whole row.
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Attr = new System.Collections.Generic.Dictionary<string, int>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { string _k;  _k = _buf.ReadString(); int _v;  _v = _buf.ReadInt(); Attr.Add(_k, _v);}}
    }

    public static PetBondAttrConfig DeserializePetBondAttrConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetBondAttrConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>
    /// Set only in the constructor; a zero count gives an empty map rather than null.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, int> Attr { get; private set; }

    public const int __ID__ = -1158936228;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Attr is printed through StringUtil.CollectionToString, followed by a comma like every other
    /// field.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Attr:" + Bright.Common.StringUtil.CollectionToString(Attr) + ","
        + "}";
    }
}

}
