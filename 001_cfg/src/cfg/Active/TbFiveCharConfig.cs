/*
 * Wraps one configuration record deserialized from a byte buffer, exposing its fields as read-only
 * pass-through properties and forwarding Resolve and TranslateText to it.
 */
namespace cfg.Active
{
public class TbFiveCharConfig
{
    private readonly Active.FiveCharConfig _data;

    public TbFiveCharConfig(Bright.Serialization.ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // The table is in single-record mode, so a buffer announcing zero or several entries
        // throws SerializationException and no record is kept.
        if (n != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = Active.FiveCharConfig.DeserializeFiveCharConfig(_buf);
    }
    public int Version => _data.Version;
    public int DropLimit => _data.DropLimit;
    public int DropItem => _data.DropItem;
    public int DrawItem => _data.DrawItem;
    public int DefLikeId => _data.DefLikeId;
    public int DropRate => _data.DropRate;
    public string Title => _data.Title;
    public string Msg => _data.Msg;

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
