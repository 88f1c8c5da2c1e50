/*
 * Exposes the single record of a one-entry table read from a byte buffer. Each property reads
 * straight through to that record, and Resolve and TranslateText are delegated to it.
 */
namespace cfg.Active
{
public class TbFruityBoxBaseConfig
{
    private readonly Active.FruityBoxBaseConfig _data;

    public TbFruityBoxBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // Loading requires the stored count to be exactly one; any other value throws a
        // SerializationException.
        if (n != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = Active.FruityBoxBaseConfig.DeserializeFruityBoxBaseConfig(_buf);
    }
    public int OpenLevel => _data.OpenLevel;
    public string OpenLevelTip => _data.OpenLevelTip;
    public string Description => _data.Description;
    public int CoinCost => _data.CoinCost;
    public int CoinCostId => _data.CoinCostId;
    public int CoinItem => _data.CoinItem;
    public string Lucky => _data.Lucky;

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
