/*
 * Reads a one-record table from a byte buffer and exposes that record's fields through forwarding
 * properties, with Resolve and TranslateText passed on to it.
 */
namespace cfg.Active
{
public class TbLayerBoxBaseConfig
{
    private readonly Active.LayerBoxBaseConfig _data;

    public TbLayerBoxBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        int n = _buf.ReadSize();
        // The count read first must be one; any other value throws SerializationException.
        if (n != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = Active.LayerBoxBaseConfig.DeserializeLayerBoxBaseConfig(_buf);
    }
    /// <summary>
    /// The cost lists are returned as the record's own List instances, not copies.
    /// </summary>
    public System.Collections.Generic.List<Award_s> SingleCost => _data.SingleCost;
    public System.Collections.Generic.List<Award_s> TenCost => _data.TenCost;
    public int LastDay => _data.LastDay;
    public string Message => _data.Message;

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
