/*
 * Wraps the one FlashBaseConfig row of a single-row table and exposes its two version numbers as
 * pass-through properties.
 */
namespace cfg.Other
{
/// <summary>
/// 限时特卖/限时抢购基础表
/// </summary>
public class TbFlashBaseConfig
{
    private readonly FlashBaseConfig _data;

    public TbFlashBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // A stored count other than 1 throws SerializationException, so an empty table fails at
        // load.
        if (_buf.ReadSize() != 1)
            throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = FlashBaseConfig.DeserializeFlashBaseConfig(_buf);
    }

    public int FlashSaleVersion => _data.FlashSaleVersion;
    public int FlashLimitVersion => _data.FlashLimitVersion;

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
