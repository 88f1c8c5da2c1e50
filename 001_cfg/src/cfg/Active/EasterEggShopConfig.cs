// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Immutable row holding an integer Id, a Limit and two lists of Award_s entries; every property
/// has a private setter, so only the constructor fills it.
/// </summary>
public sealed class EasterEggShopConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, Items, Limit, Price in that order; each list's count comes from ReadSize and is
    /// capped at _buf.Size, so a count of 500 against a Size of 120 reads only 120 awards.
    /// </summary>
    public EasterEggShopConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Items = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Items.Add(_e);}}
        // Limit sits after every Items award, so a wrong Items count would shift this read and all
        // reads after it.
        Limit = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Price = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Price.Add(_e);}}
    }

    /// <summary>
    /// Factory that forwards to the constructor.
    /// </summary>
    public static EasterEggShopConfig DeserializeEasterEggShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EasterEggShopConfig(_buf);
    }

    public int Id { get; private set; }
    public System.Collections.Generic.List<Award_s> Items { get; private set; }
    public int Limit { get; private set; }
    public System.Collections.Generic.List<Award_s> Price { get; private set; }

    public const int __ID__ = 2124091221;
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
        + "Items:" + Bright.Common.StringUtil.CollectionToString(Items) + ","
        + "Limit:" + Limit + ","
        + "Price:" + Bright.Common.StringUtil.CollectionToString(Price) + ","
        + "}";
    }
}

}
