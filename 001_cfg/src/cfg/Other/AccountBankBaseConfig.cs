/*
 * Reads one fixed record of bank limits from a ByteBuf in a single constructor pass: five integers
 * come first, then a map of integer money caps. The order of the reads is the binary layout, so
 * moving or inserting a read shifts every later value. The static factory only forwards to the
 * constructor. Resolve and TranslateText have empty bodies, and ToString prints all six values.
 */
using System;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Other
{
public sealed class AccountBankBaseConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = 945992638;
    public override int GetTypeId() => __ID__;

    public AccountBankBaseConfig(ByteBuf _buf) 
    {
        ITEMPOOLMAX = _buf.ReadInt();
        PETPOOLMAX = _buf.ReadInt();
        InitPoolItem = _buf.ReadInt();
        InitPoolPet = _buf.ReadInt();
        ItemPipMax = _buf.ReadInt();
        {int n07 = System.Math.Min(_buf.ReadSize(), _buf.Size); MoneyMax = new System.Collections.Generic.Dictionary<int, int>(n07*3/2);for(var i07 = 0 ; i07 < n07 ; i07++) { int _k07;  _k07 = _buf.ReadInt(); int _v07;  _v07 = _buf.ReadInt(); MoneyMax.Add(_k07, _v07); }}
    }

    public static AccountBankBaseConfig DeserializeAccountBankBaseConfig(ByteBuf _buf)
    {
        return new AccountBankBaseConfig(_buf);
    }

    public int ITEMPOOLMAX { get; private set; }
    public int PETPOOLMAX { get; private set; }
    public int InitPoolItem { get; private set; }
    public int InitPoolPet { get; private set; }
    public int ItemPipMax { get; private set; }
    /// <summary>
    /// The constructor fills this last. It caps the entry count at the buffer's Size and sets the
    /// capacity to count*3/2, so 4 entries reserve 6 slots. A repeated key makes Dictionary.Add
    /// throw.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> MoneyMax { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "ITEMPOOLMAX:" + ITEMPOOLMAX + ","
        + "PETPOOLMAX:" + PETPOOLMAX + ","
        + "InitPoolItem:" + InitPoolItem + ","
        + "InitPoolPet:" + InitPoolPet + ","
        + "ItemPipMax:" + ItemPipMax + ","
        + "MoneyMax:" + Bright.Common.StringUtil.CollectionToString(MoneyMax) + ","
        + "}";
    }
}
}
