/*
 * Holds one row of a recharge shop table decoded from a Bright ByteBuf: four scalars, then a list
 * of Award_s prizes, then a string-to-bool map in Classify. Resolve and TranslateText reach only
 * the Prize entries, because Classify holds plain values.
 */
namespace cfg.Other
{
/// <summary>
/// 充值商店配置
/// </summary>
public sealed class RechargeShopConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// The read order must match the written order exactly. Both collection counts are capped at
    /// the buffer's Size. The map is presized to count*3/2, so 4 entries give a capacity of 6.
    /// Dictionary.Add throws if a key repeats, which aborts loading this row.
    /// </summary>
    public RechargeShopConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Price = _buf.ReadInt();
        MagicShare = _buf.ReadInt();
        Tag = _buf.ReadString();
        {int n2 = System.Math.Min(_buf.ReadSize(), _buf.Size);Prize = new System.Collections.Generic.List<Award_s>(n2);for(var i2 = 0 ; i2 < n2 ; i2++) { Award_s _e2;  _e2 = Award_s.DeserializeAward_s(_buf); Prize.Add(_e2);}}
        {int n5 = System.Math.Min(_buf.ReadSize(), _buf.Size);Classify = new System.Collections.Generic.Dictionary<string, bool>(n5*3/2);for(var i5 = 0 ; i5 < n5 ; i5++) { string _k5;  _k5 = _buf.ReadString(); bool _v5;  _v5 = _buf.ReadBool(); Classify.Add(_k5, _v5);}}
    }

    public static RechargeShopConfig DeserializeRechargeShopConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RechargeShopConfig(_buf);
    }

    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 价格
    /// </summary>
    public int Price { get; private set; }
    /// <summary>
    /// 获得魔晶
    /// </summary>
    public int MagicShare { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Tag { get; private set; }
    /// <summary>
    /// 奖品
    /// </summary>
    public System.Collections.Generic.List<Award_s> Prize { get; private set; }
    /// <summary>
    /// 商品分类
    /// </summary>
    public System.Collections.Generic.Dictionary<string, bool> Classify { get; private set; }
   
   public const int __ID__ = 1548691389;
    public override int GetTypeId() => __ID__;

    public  void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        foreach (var _e in Prize) { _e?.Resolve(_tables); }
    }

    public  void TranslateText(System.Func<string, string, string> translator)
    {
        foreach (var _e in Prize) { _e?.TranslateText(translator); }
    }

    public override string ToString()
    {
        // Classify prints through the same CollectionToString helper as Prize. The output keeps a
        // trailing comma before the closing brace.
        return "{ "
        + "Id:" + Id + ","
        + "Price:" + Price + ","
        + "MagicShare:" + MagicShare + ","
        + "Tag:" + Tag + ","
        + "Prize:" + Bright.Common.StringUtil.CollectionToString(Prize) + ","
        + "Classify:" + Bright.Common.StringUtil.CollectionToString(Classify) + ","
        + "}";
    }
}
}
