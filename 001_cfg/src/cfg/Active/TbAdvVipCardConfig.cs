/*
 * Single-row table: the constructor requires the leading count to be exactly 1, deserializes that
 * one record, and exposes its fields through read-through properties. Resolve and TranslateText
 * forward to that record.
 */
namespace cfg.Active
{ 
public class TbAdvVipCardConfig
{
    private readonly AdvVipCardConfig _data;

    public TbAdvVipCardConfig(Bright.Serialization.ByteBuf _buf)
    {
        // A count of 0 or 2 or more throws before any row is read, so a table with three rows
        // fails to load at all.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = AdvVipCardConfig.DeserializeAdvVipCardConfig(_buf);
    }

    /// <summary>
    /// Each property reads from the wrapped record on every access.
    /// </summary>
    public int PricilegeCost => _data.PricilegeCost;
    public int SupermeCost => _data.SupermeCost;
    public System.Collections.Generic.List<Award_s> DayGet => _data.DayGet;
    public int Speed => _data.Speed;
    public int RatePetExp => _data.RatePetExp;
    public int RateRoleExp => _data.RateRoleExp;
    /// <summary>
    /// 升级VIP通知内容
    /// </summary>
    public string Message => _data.Message;
    public string RightDiscrib => _data.RightDiscrib;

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
