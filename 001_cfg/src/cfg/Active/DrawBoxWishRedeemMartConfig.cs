// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row of ints and two strings that ends with a list of Award_s prices; every field is set only in
/// the constructor.
/// </summary>
public sealed class DrawBoxWishRedeemMartConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads the fields in declaration order: Reset and Desc are strings, and Price comes last as a
    /// counted list of Award_s. Each Award_s is parsed by Award_s.DeserializeAward_s from the same
    /// buffer.
    /// </summary>
    public DrawBoxWishRedeemMartConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Type = _buf.ReadInt();
        RechargeID = _buf.ReadInt();
        Reset = _buf.ReadString();
        Limit = _buf.ReadInt();
        Desc = _buf.ReadString();
        Goods = _buf.ReadInt();
        Tag = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Price = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Price.Add(_e);}}
    }

    public static DrawBoxWishRedeemMartConfig DeserializeDrawBoxWishRedeemMartConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DrawBoxWishRedeemMartConfig(_buf);
    }

    public int Id { get; private set; }
    public int Type { get; private set; }
    public int RechargeID { get; private set; }
    public string Reset { get; private set; }
    public int Limit { get; private set; }
    public string Desc { get; private set; }
    /// <summary>
    /// Goods is a single int in this row, not a list.
    /// </summary>
    public int Goods { get; private set; }
    public int Tag { get; private set; }
    /// <summary>
    /// Element count is the stored count capped at _buf.Size. A stored count of 0 gives an empty
    /// list rather than null.
    /// </summary>
    public System.Collections.Generic.List<Award_s> Price { get; private set; }

    public const int __ID__ = -1371115868;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Price is formatted through StringUtil.CollectionToString; Reset and Desc appear as their
        // raw text.
        return "{ "
        + "Id:" + Id + ","
        + "Type:" + Type + ","
        + "RechargeID:" + RechargeID + ","
        + "Reset:" + Reset + ","
        + "Limit:" + Limit + ","
        + "Desc:" + Desc + ","
        + "Goods:" + Goods + ","
        + "Tag:" + Tag + ","
        + "Price:" + Bright.Common.StringUtil.CollectionToString(Price) + ","
        + "}";
    }
}

}
