/*
 * Reads one record of family-wide settings from a binary config buffer and keeps it as read-only
 * properties. The constructor consumes six ints and then eight strings in a fixed order. The
 * static DeserializeFamilyBaseConfig only wraps the constructor, so callers can build the record
 * from a buffer positioned at its start. Resolve and TranslateText do nothing here, so the values
 * stay exactly as read.
 */
namespace cfg.Family
{

/// <summary>
/// 基础系统配置
/// </summary>
public sealed class FamilyBaseConfig :  Bright.Config.BeanBase 
{
    public FamilyBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads happen in property order: six ints, then eight strings. The sequence must match
        // how the buffer was written; swapping two lines shifts every later value and can make a
        // string be read as an int.
        Maxlevel = _buf.ReadInt();
        Minlevel = _buf.ReadInt();
        TrialLevel = _buf.ReadInt();
        TrialTimes = _buf.ReadInt();
        CreateCost = _buf.ReadInt();
        RedPackRate = _buf.ReadInt();
        RedPackTitle = _buf.ReadString();
        RedPackMsg = _buf.ReadString();
        Actity1Name = _buf.ReadString();
        Actity1Message = _buf.ReadString();
        Actity1Detial = _buf.ReadString();
        Actity2Name = _buf.ReadString();
        Actity2Message = _buf.ReadString();
        Actity2Detial = _buf.ReadString();
    }

    public static FamilyBaseConfig DeserializeFamilyBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyBaseConfig(_buf);
    }

    /// <summary>
    /// 家族等级最高等级,
    /// </summary>
    public int Maxlevel { get; private set; }
    /// <summary>
    /// 家族等级最低等级,
    /// </summary>
    public int Minlevel { get; private set; }
    /// <summary>
    /// 试炼地图开放等级
    /// </summary>
    public int TrialLevel { get; private set; }
    /// <summary>
    /// 试炼猎人次数
    /// </summary>
    public int TrialTimes { get; private set; }
    /// <summary>
    /// 创建家族需要的魔界通宝
    /// </summary>
    public int CreateCost { get; private set; }
    /// <summary>
    /// 获得红包的倍率
    /// </summary>
    public int RedPackRate { get; private set; }
    /// <summary>
    /// 获得红包的标题
    /// </summary>
    public string RedPackTitle { get; private set; }
    /// <summary>
    /// 获得红包的模板
    /// </summary>
    public string RedPackMsg { get; private set; }
    public string Actity1Name { get; private set; }
    public string Actity1Message { get; private set; }
    public string Actity1Detial { get; private set; }
    public string Actity2Name { get; private set; }
    public string Actity2Message { get; private set; }
    public string Actity2Detial { get; private set; }

    /// <summary>
    /// Fixed constant returned by GetTypeId, which tells this record type apart from the other
    /// types deriving from BeanBase.
    /// </summary>
    public const int __ID__ = 1322449217;
    public override int GetTypeId() => __ID__;

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Lists every property as Name:value, each followed by a comma, e.g. "{
    /// Maxlevel:10,Minlevel:1,...,Actity2Detial:x,}"; a null string prints as nothing.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Maxlevel:" + Maxlevel + ","
        + "Minlevel:" + Minlevel + ","
        + "TrialLevel:" + TrialLevel + ","
        + "TrialTimes:" + TrialTimes + ","
        + "CreateCost:" + CreateCost + ","
        + "RedPackRate:" + RedPackRate + ","
        + "RedPackTitle:" + RedPackTitle + ","
        + "RedPackMsg:" + RedPackMsg + ","
        + "Actity1Name:" + Actity1Name + ","
        + "Actity1Message:" + Actity1Message + ","
        + "Actity1Detial:" + Actity1Detial + ","
        + "Actity2Name:" + Actity2Name + ","
        + "Actity2Message:" + Actity2Message + ","
        + "Actity2Detial:" + Actity2Detial + ","
        + "}";
    }
}

}
