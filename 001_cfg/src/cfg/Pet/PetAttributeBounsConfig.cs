// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class PetAttributeBounsConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id and Detail, then Bonus as a count followed by that many ints. The count is capped
    /// at _buf.Size before the list is sized.
    /// </summary>
    public PetAttributeBounsConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        // This read must come before the Bonus list, because the list's count is read from the
        // byte just after the string ends.
        Detail = _buf.ReadString();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Bonus = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); Bonus.Add(_e);}}
    }

    public static PetAttributeBounsConfig DeserializePetAttributeBounsConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetAttributeBounsConfig(_buf);
    }

    public int Id { get; private set; }
    public string Detail { get; private set; }
    /// <summary>
    /// Holds the ints in read order; a zero count leaves it empty rather than null.
    /// </summary>
    public System.Collections.Generic.List<int> Bonus { get; private set; }

    public const int __ID__ = 988591129;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Detail stays as read; the translator is not called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Bonus is rendered by StringUtil.CollectionToString, with a comma after every field.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Detail:" + Detail + ","
        + "Bonus:" + Bright.Common.StringUtil.CollectionToString(Bonus) + ","
        + "}";
    }
}

}
