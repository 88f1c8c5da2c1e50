/*
 * Holds a single-record table read from a byte buffer: the constructor demands exactly one entry,
 * and the properties forward to that record.
 */
namespace cfg.Active
{
public class TbFirstRechargeConfig
{
    private readonly Active.FirstRechargeConfig _data;

    public TbFirstRechargeConfig(Bright.Serialization.ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // Any count other than one, including zero, aborts loading with a SerializationException
        // before the record is read.
        if (n != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = Active.FirstRechargeConfig.DeserializeFirstRechargeConfig(_buf);
    }
    public int Pet => _data.Pet;
    public System.Collections.Generic.List<int> SpecialItem => _data.SpecialItem;
    public System.Collections.Generic.List<Award_s> Awards => _data.Awards;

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
