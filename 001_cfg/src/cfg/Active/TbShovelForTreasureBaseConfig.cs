// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbShovelForTreasureBaseConfig
{
    private readonly ShovelForTreasureBaseConfig _data;

    public TbShovelForTreasureBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // The table holds a single row. A size other than 1 throws SerializationException.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = ShovelForTreasureBaseConfig.DeserializeShovelForTreasureBaseConfig(_buf);
    }

    /// <summary>
    /// Each accessor reads straight from that single row, so there is no key lookup.
    /// </summary>
    public int Floor => _data.Floor;
    public int ShoveId => _data.ShoveId;
    public int ShoveDifSec => _data.ShoveDifSec;

    /// <summary>
    /// Passes the translator on to the single row.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
