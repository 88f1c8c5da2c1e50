/*
 * Wraps the one record of a single-entry table read from a byte buffer. The constructor enforces
 * exactly one entry, the properties read through to the record, and Resolve and TranslateText are
 * delegated to it.
 */
namespace cfg.Active
{
public class TbLegacyOfTheLostBaseConfig
{
    private readonly Active.LegacyOfTheLostBaseConfig _data;

    public TbLegacyOfTheLostBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // A size of zero or more than one throws SerializationException, so the table never exists
        // without its record.
        if (n != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = Active.LegacyOfTheLostBaseConfig.DeserializeLegacyOfTheLostBaseConfig(_buf);
    }
    public int Version => _data.Version;
    public int RunDay => _data.RunDay;
    public int FreDay => _data.FreDay;
    /// <summary>
    /// These cost lists are the record's own List objects, so changes made through them affect the
    /// record.
    /// </summary>
    public System.Collections.Generic.List<Award_s> OneCost => _data.OneCost;
    public System.Collections.Generic.List<Award_s> TenCost => _data.TenCost;
    public System.Collections.Generic.List<Award_s> NineCost => _data.NineCost;
    public int RankMin => _data.RankMin;
    public string DrawTitle => _data.DrawTitle;
    public string DrawMsg => _data.DrawMsg;
    public string DetialMsg => _data.DetialMsg;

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
