// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row with an integer Pet, a list of integer SpecialItem values and a list of Award_s entries,
/// filled once from a ByteBuf.
/// </summary>
public sealed class FirstRechargeConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Pet, then SpecialItem, then Awards; each list count is capped at _buf.Size before the
    /// loop, and a count of zero yields an empty list, not null.
    /// </summary>
    public FirstRechargeConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Pet comes first, so it is read before any list length prefix.
        Pet = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);SpecialItem = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); SpecialItem.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Awards = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Awards.Add(_e);}}
    }

    public static FirstRechargeConfig DeserializeFirstRechargeConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FirstRechargeConfig(_buf);
    }

    public int Pet { get; private set; }
    public System.Collections.Generic.List<int> SpecialItem { get; private set; }
    public System.Collections.Generic.List<Award_s> Awards { get; private set; }

    public const int __ID__ = 788286587;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Lists are rendered through CollectionToString; each field, the last included, is followed by
    /// a comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Pet:" + Pet + ","
        + "SpecialItem:" + Bright.Common.StringUtil.CollectionToString(SpecialItem) + ","
        + "Awards:" + Bright.Common.StringUtil.CollectionToString(Awards) + ","
        + "}";
    }
}

}
