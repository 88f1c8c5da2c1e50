/*
 * Single-row table: it checks that the leading count is exactly 1, deserializes that one record,
 * and forwards each property read and the Resolve and TranslateText calls to it.
 */
namespace cfg.Active
{ 
public class TbDrawBoxWishBaseConfig
{
    private readonly DrawBoxWishBaseConfig _data;

    public TbDrawBoxWishBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // Any count other than 1 throws a SerializationException before a record is read, so an
        // empty table also fails to load.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = DrawBoxWishBaseConfig.DeserializeDrawBoxWishBaseConfig(_buf);
    }

    /// <summary>
    /// 版本号
    /// </summary>
    public int Version => _data.Version;
    /// <summary>
    /// Values are read from the wrapped record each time they are accessed, with nothing cached in
    /// this class.
    /// </summary>
    public int OneCost => _data.OneCost;
    /// <summary>
    /// 金池统计时间范围
    /// </summary>
    public int GoldDayCount => _data.GoldDayCount;
    /// <summary>
    /// 金池金额
    /// </summary>
    public int OneGold => _data.OneGold;
    public int DefLikeId => _data.DefLikeId;
    /// <summary>
    /// 经验道具
    /// </summary>
    public int ExpItem => _data.ExpItem;
    /// <summary>
    /// 宠物兑换最大额度
    /// </summary>
    public int PetMaxGetKey => _data.PetMaxGetKey;
    /// <summary>
    /// 标题
    /// </summary>
    public string Title => _data.Title;
    /// <summary>
    /// 文案
    /// </summary>
    public string Msg => _data.Msg;
    /// <summary>
    /// 宠物兑换详情
    /// </summary>
    public string ExchangePetDetial => _data.ExchangePetDetial;

    /// <summary>
    /// Resolve is forwarded unchanged to the single record.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    /// <summary>
    /// Translation also goes only to that record.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
