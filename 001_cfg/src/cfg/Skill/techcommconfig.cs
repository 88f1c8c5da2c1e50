/*
 * Reads one tech action row from a binary buffer: three strings, then fourteen ints, in a fixed
 * order that must match how rows were written. Fields include the action ID, skill and level
 * requirements, cost and cooldown values, and two recipe IDs. The Resolve and TranslateText hooks
 * are empty, so values remain as read.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;


namespace cfg.Skill
{
/// <summary>
/// Every property has a private setter, and only the constructor assigns them.
/// </summary>
public sealed class TechCommConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// Fixed constant returned by GetTypeId for every instance.
    /// </summary>
    public const int __ID__ = 631849505;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// All three string reads come before the ints, and each read moves the buffer forward, so the
    /// statement order here is the row's binary layout.
    /// </summary>
    public TechCommConfig(ByteBuf _buf) 
    {
        TECHNAME = _buf.ReadString();
        TECHFUNCNAME = _buf.ReadString();
        TECHOPTION = _buf.ReadString();
        // TRUNCD comes before TECHID in the layout; moving either one breaks every read after it.
        TRUNCD = _buf.ReadInt();
        TECHID = _buf.ReadInt();
        TECHCOMMENT = _buf.ReadInt();
        TECHSKILLID = _buf.ReadInt();
        TECHNECESSARYLV = _buf.ReadInt();
        TECHFIELD = _buf.ReadInt();
        TECHTARGET = _buf.ReadInt();
        TECHCOST = _buf.ReadInt();
        TECHDRESSAGE = _buf.ReadInt();
        TECHFORCEPOINT = _buf.ReadInt();
        TECHREMAIN = _buf.ReadInt();
        // The two recipe IDs are separate reads in fixed order. They are stored as plain ints and
        // are not linked to any table.
        TECHREMEMBERRECIPE1 = _buf.ReadInt();
        TECHREMEMBERRECIPE2 = _buf.ReadInt();
        TECHREMEMBERLEVEL = _buf.ReadInt();
    }

    /// <summary>
    /// Named factory that forwards to the constructor.
    /// </summary>
    public static TechCommConfig DeserializeTechCommConfig(ByteBuf _buf)
    {
        return new TechCommConfig(_buf);
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string TECHNAME { get; private set; }
    /// <summary>
    /// 对应技艺行为的类名, 不要包含“スキル”几个字
    /// </summary>
    public string TECHFUNCNAME { get; private set; }
    /// <summary>
    /// 可选项
    /// </summary>
    public string TECHOPTION { get; private set; }
    /// <summary>
    /// 技能冷却(游戏时间)
    /// </summary>
    public int TRUNCD { get; private set; }
    /// <summary>
    /// 技艺行为ID
    /// </summary>
    public int TECHID { get; private set; }
    /// <summary>
    /// （#链接打开）制作系统
    /// </summary>
    public int TECHCOMMENT { get; private set; }
    /// <summary>
    /// 技艺
    /// </summary>
    public int TECHSKILLID { get; private set; }
    /// <summary>
    /// 技艺等级
    /// </summary>
    public int TECHNECESSARYLV { get; private set; }
    /// <summary>
    /// 技艺行为的归属技艺子类型，0代表大区行为
    /// </summary>
    public int TECHFIELD { get; private set; }
    /// <summary>
    /// 对象(0:なし 1:単体 2:全体)
    /// </summary>
    public int TECHTARGET { get; private set; }
    /// <summary>
    /// 必要SP
    /// </summary>
    public int TECHCOST { get; private set; }
    /// <summary>
    /// 着替
    /// </summary>
    public int TECHDRESSAGE { get; private set; }
    /// <summary>
    /// 奥の手ポイント消費
    /// </summary>
    public int TECHFORCEPOINT { get; private set; }
    /// <summary>
    /// 奥の手ポイント残存量
    /// </summary>
    public int TECHREMAIN { get; private set; }
    /// <summary>
    /// 奥の手備忘録ID
    /// </summary>
    public int TECHREMEMBERRECIPE1 { get; private set; }
    /// <summary>
    /// 奥の手備忘録ID
    /// </summary>
    public int TECHREMEMBERRECIPE2 { get; private set; }
    /// <summary>
    /// 必要奥の手備忘録
    /// </summary>
    public int TECHREMEMBERLEVEL { get; private set; }

    /// <summary>
    /// Empty, so no int reference here is turned into an object through _tables.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Empty: TECHNAME, TECHFUNCNAME and TECHOPTION are never passed to the translator.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Emits all seventeen fields as name:value pairs in read order, each followed by a comma,
        // the last one too.
        return "{ "
        + "TECHNAME" + ":" + TECHNAME + ","
        + "TECHFUNCNAME" + ":" + TECHFUNCNAME + ","
        + "TECHOPTION" + ":" + TECHOPTION + ","
        + "TRUNCD" + ":" + TRUNCD + ","
        + "TECHID" + ":" + TECHID + ","
        + "TECHCOMMENT" + ":" + TECHCOMMENT + ","
        + "TECHSKILLID" + ":" + TECHSKILLID + ","
        + "TECHNECESSARYLV" + ":" + TECHNECESSARYLV + ","
        + "TECHFIELD" + ":" + TECHFIELD + ","
        + "TECHTARGET" + ":" + TECHTARGET + ","
        + "TECHCOST" + ":" + TECHCOST + ","
        + "TECHDRESSAGE" + ":" + TECHDRESSAGE + ","
        + "TECHFORCEPOINT" + ":" + TECHFORCEPOINT + ","
        + "TECHREMAIN" + ":" + TECHREMAIN + ","
        + "TECHREMEMBERRECIPE1" + ":" + TECHREMEMBERRECIPE1 + ","
        + "TECHREMEMBERRECIPE2" + ":" + TECHREMEMBERRECIPE2 + ","
        + "TECHREMEMBERLEVEL" + ":" + TECHREMEMBERLEVEL + ","
        + "}";
    }
}

}
