/*
 * Holds one row of a recharge table, read field by field from a Bright ByteBuf and then kept
 * read-only through private setters. The constructor decodes the scalar fields first and then a
 * length-prefixed list of Award_s entries into Prize. Resolve and TranslateText later forward to
 * each Prize entry, so they are meant to run after construction. ToString prints every field.
 */
namespace cfg.Other
{
/// <summary>
/// 充值配置
/// </summary>
public sealed class RechargeConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// Fields must be read in exactly this order, because the buffer carries no field names and
    /// reordering would shift every later value. The Prize count is capped at the buffer's Size, so
    /// a declared count of 1000 with a Size of 40 reads at most 40 entries.
    /// </summary>
    public RechargeConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Type = _buf.ReadInt();
        MagicShard = _buf.ReadInt();
        TotalMagic = _buf.ReadInt();
        ShowMagicShard = _buf.ReadInt();
        Uppro = _buf.ReadInt();
        Rmb = _buf.ReadInt();
        Tag = _buf.ReadString();
        {int n2 = System.Math.Min(_buf.ReadSize(), _buf.Size);Prize = new System.Collections.Generic.List<Award_s>(n2);for(var i2 = 0 ; i2 < n2 ; i2++) { Award_s _e2;  _e2 = Award_s.DeserializeAward_s(_buf); Prize.Add(_e2);}}
    }

    public static RechargeConfig DeserializeRechargeConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RechargeConfig(_buf);
    }

    /// <summary>
    /// 编号
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 类型
    /// </summary>
    public int Type { get; private set; }
    /// <summary>
    /// 达成魔晶
    /// </summary>
    public int MagicShard { get; private set; }
    /// <summary>
    /// 赠送魔晶
    /// </summary>
    public int TotalMagic { get; private set; }
    /// <summary>
    /// 显示魔晶
    /// </summary>
    public int ShowMagicShard { get; private set; }
    /// <summary>
    /// 折扣
    /// </summary>
    public int Uppro { get; private set; }
    /// <summary>
    /// 单价
    /// </summary>
    public int Rmb { get; private set; }
    /// <summary>
    /// 标签
    /// </summary>
    public string Tag { get; private set; }
    /// <summary>
    /// 首充奖励
    /// </summary>
    public System.Collections.Generic.List<Award_s> Prize { get; private set; }
   
   public const int __ID__ = -1786270809;
    public override int GetTypeId() => __ID__;

    public  void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        // The null-conditional call skips any null entry. Prize itself is always set by the
        // constructor, though it may be empty.
        foreach (var _e in Prize) { _e?.Resolve(_tables); }
    }

    public  void TranslateText(System.Func<string, string, string> translator)
    {
        foreach (var _e in Prize) { _e?.TranslateText(translator); }
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Type:" + Type + ","
        + "MagicShard:" + MagicShard + ","
        + "TotalMagic:" + TotalMagic + ","
        + "ShowMagicShard:" + ShowMagicShard + ","
        + "Uppro:" + Uppro + ","
        + "Rmb:" + Rmb + ","
        + "Tag:" + Tag + ","
        + "Prize:" + Bright.Common.StringUtil.CollectionToString(Prize) + ","
        + "}";
    }
}
}
