// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Config row read in order as Id, a list of Award_s, Limit and Price. Resolve and TranslateText do
/// nothing for it.
/// </summary>
public sealed class ApexShopConfig :  Bright.Config.BeanBase 
{
    public ApexShopConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Goods = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Goods.Add(_e);}}
        Limit = _buf.ReadInt();
        Price = _buf.ReadInt();
    }

    public static ApexShopConfig DeserializeApexShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new ApexShopConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>
    /// Each Award_s is read by DeserializeAward_s from the same buffer, so Limit and Price are read
    /// only after the whole list. The list count is clamped to _buf.Size before the elements are
    /// read.
    /// </summary>
    public System.Collections.Generic.List<Award_s> Goods { get; private set; }
    public int Limit { get; private set; }
    public int Price { get; private set; }

    /// <summary>
    /// Identifier returned by GetTypeId for this row type.
    /// </summary>
    public const int __ID__ = 361745016;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Goods:" + Bright.Common.StringUtil.CollectionToString(Goods) + ","
        + "Limit:" + Limit + ","
        + "Price:" + Price + ","
        + "}";
    }
}

}
