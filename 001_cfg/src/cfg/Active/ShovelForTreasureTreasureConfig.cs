/*
 * Deserializes one reward row: an int Id, a list of Award_s entries, two ints, a bool and a
 * broadcast string, read in that order. Resolve and TranslateText pass through to every Award_s in
 * Goods and skip null entries.
 */
namespace cfg.Active
{
public sealed class ShovelForTreasureTreasureConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = 1242704190;
    public override int GetTypeId() => __ID__;

    public ShovelForTreasureTreasureConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Id comes first. The next line caps the declared Goods count at _buf.Size, so a corrupt
        // count cannot pre-size the list larger than the buffer itself.
        Id = _buf.ReadInt();
        {int n0 = System.Math.Min(_buf.ReadSize(), _buf.Size);Goods = new System.Collections.Generic.List<Award_s>(n0);for(var i0 = 0 ; i0 < n0 ; i0++) { Award_s _e0;  _e0 = Award_s.DeserializeAward_s(_buf); Goods.Add(_e0);}}
        // Nums is read only after every Goods entry has been consumed, so a wrong list count
        // misaligns all remaining fields.
        Nums = _buf.ReadInt();
        Odds = _buf.ReadInt();
        Broad = _buf.ReadBool();
        BroadMsg = _buf.ReadString();
    }

    public static ShovelForTreasureTreasureConfig DeserializeShovelForTreasureTreasureConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new cfg.Active.ShovelForTreasureTreasureConfig(_buf);
    }


    /// <summary>
    /// 奖励编号
    /// </summary>
    public int Id { get; private set; }
    public System.Collections.Generic.List<Award_s> Goods { get; private set; }
    public int Nums { get; private set; }
    /// <summary>
    /// 几率
    /// </summary>
    public int Odds { get; private set; }
    /// <summary>
    /// 是否广播
    /// </summary>
    public bool Broad { get; private set; }
    /// <summary>
    /// 广播消息
    /// </summary>
    public string BroadMsg { get; private set; }
   
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        // Goods is never null after construction, and the ?. skips only null elements inside it.
        foreach(var _e in Goods) { _e?.Resolve(_tables); }
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        // Each award gets the same translator; this row's own BroadMsg is not translated here.
        foreach(var _e in Goods) { _e?.TranslateText(translator); }
    }

    public override string ToString()
    {
        // Goods is formatted through StringUtil.CollectionToString instead of the list's default
        // ToString, which would print only the type name.
        return "{ "
        + "Id:" + Id + ","
        + "Goods:" + Bright.Common.StringUtil.CollectionToString(Goods) + ","
        + "Nums:" + Nums + ","
        + "Odds:" + Odds + ","
        + "Broad:" + Broad + ","
        + "BroadMsg:" + BroadMsg + ","
        + "}";
    }
}

}
