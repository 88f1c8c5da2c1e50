// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbLuckRocketsBaseConfig
{
    private readonly LuckRocketsBaseConfig _data;

    public TbLuckRocketsBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // The table must hold exactly one row. Any other count throws before the row is read.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = LuckRocketsBaseConfig.DeserializeLuckRocketsBaseConfig(_buf);
    }

    /// <summary>
    /// These properties forward to the single row read in the constructor, so this table has no
    /// lookup by key.
    /// </summary>
    public int OnePrice => _data.OnePrice;
    public int ItemId => _data.ItemId;
    public string DetialMsg => _data.DetialMsg;

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
