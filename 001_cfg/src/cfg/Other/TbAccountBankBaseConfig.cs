/*
 * Wraps a table that holds exactly one AccountBankBaseConfig row and exposes that row's fields as
 * pass-through properties.
 */
namespace cfg.Other
{
/// <summary>
/// 账号银行基础表
/// </summary>
public class TbAccountBankBaseConfig
{
    private readonly AccountBankBaseConfig _data;

    public TbAccountBankBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // The leading count must be exactly 1. Any other value, including 0, throws
        // SerializationException before any row is read.
        if (_buf.ReadSize() != 1)
            throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = AccountBankBaseConfig.DeserializeAccountBankBaseConfig(_buf);
    }

    /// <summary>
    /// Each property forwards to the single row on every access.
    /// </summary>
    public int ITEMPOOLMAX => _data.ITEMPOOLMAX;
    public int PETPOOLMAX => _data.PETPOOLMAX;
    public int InitPoolItem => _data.InitPoolItem;
    public int InitPoolPet => _data.InitPoolPet;
    public int ItemPipMax => _data.ItemPipMax;
    public System.Collections.Generic.Dictionary<int, int> MoneyMax => _data.MoneyMax;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}
}
