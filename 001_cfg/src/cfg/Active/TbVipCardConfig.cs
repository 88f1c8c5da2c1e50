// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Active
{

public class TbVipCardConfig
{
    private readonly VipCardConfig _data;

    public TbVipCardConfig(Bright.Serialization.ByteBuf _buf)
    {
        // The buffer must declare exactly one row. Otherwise SerializationException is thrown
        // before the row is read.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = VipCardConfig.DeserializeVipCardConfig(_buf);
    }

    public string Notice => _data.Notice;
    public string RightDiscrib => _data.RightDiscrib;
    /// <summary>
    /// These return the row's own lists, not copies, so changes a caller makes show up in the row.
    /// </summary>
    public System.Collections.Generic.List<Award_s> DayGet => _data.DayGet;
    public System.Collections.Generic.List<Award_s> MonthGet => _data.MonthGet;
    public System.Collections.Generic.List<Award_s> ForeverGet => _data.ForeverGet;

    /// <summary>
    /// Forwards the translator to the single row.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
