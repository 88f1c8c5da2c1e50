/*
 * Holds the role bank's base settings: two ints, item slots then pet slots, read from a Bright
 * ByteBuf.
 */
namespace cfg.Other
{
/// <summary>
/// 角色银行基础表
/// </summary>
public sealed class RoleBankBaseConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// The item slot count is read before the pet slot count. Both are ints, so swapping the two
    /// reads would swap the values without any error.
    /// </summary>
    public RoleBankBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        ITEMPOOLMAX = _buf.ReadInt();
        PETPOOLMAX = _buf.ReadInt();
    }

    public static RoleBankBaseConfig DeserializeRoleBankBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Other.RoleBankBaseConfig(_buf);
    }

    /// <summary>
    /// 道具存储格子
    /// </summary>
    public int ITEMPOOLMAX { get; private set; }
    /// <summary>
    /// 宠物存储格子
    /// </summary>
    public int PETPOOLMAX { get; private set; }
   
   public const int __ID__ = -116794685;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// There is nothing to resolve or translate, so both methods are empty.
    /// </summary>
    public  void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public  void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "ITEMPOOLMAX:" + ITEMPOOLMAX + ","
        + "PETPOOLMAX:" + PETPOOLMAX + ","
        + "}";
    }
}
}
