/*
 * Reads one tech area row from a binary buffer: a name string followed by thirty-three ints, in a
 * fixed order that must match the writer. The row carries TECHAREAID, which TbTechAreaConfig uses
 * as its key. It also holds references such as TECHAREASKILLID and TECHAREACFGID, a map, a floor
 * and two corner points, a z-order value, a failure value, ten item IDs with ten matching
 * probabilities, and a needed item. Resolve and TranslateText do nothing, so values stay as read.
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
public sealed class TechAreaConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// GetTypeId returns this fixed constant, so all instances report the same type id.
    /// </summary>
    public const int __ID__ = 1074757346;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Each Read call advances the shared buffer, so the order of the statements below is the
    /// binary layout. Inserting, dropping or reordering a read shifts every later field and the
    /// rows after this one.
    /// </summary>
    public TechAreaConfig(ByteBuf _buf) 
    {
        // The only string field is read first, ahead of all the ints.
        TECHAREANAME = _buf.ReadString();
        // TbTechAreaConfig keys its dictionary on this value, so it must be unique across the
        // table.
        TECHAREAID = _buf.ReadInt();
        TECHAREASKILLID = _buf.ReadInt();
        TECHAREACFGID = _buf.ReadInt();
        TECHAREASEQNO = _buf.ReadInt();
        TECHAREAMAPID = _buf.ReadInt();
        TECHAREAFLOOR = _buf.ReadInt();
        // The two corner points arrive as FROMX, FROMY, TOX, TOY. Nothing here orders or validates
        // them, so a FROM coordinate may exceed the matching TO coordinate.
        TECHAREAFROMX = _buf.ReadInt();
        TECHAREAFROMY = _buf.ReadInt();
        TECHAREATOX = _buf.ReadInt();
        TECHAREATOY = _buf.ReadInt();
        TECHAREAZORDER = _buf.ReadInt();
        // Stored exactly as read; the code applies no scale or bound to this or to any probability
        // field.
        TECHAREAFAILEDPROB = _buf.ReadInt();
        // Ten item IDs follow in one block, with suffixes 1 to 10, before any probability is read.
        TECHAREAITEMID1 = _buf.ReadInt();
        TECHAREAITEMID2 = _buf.ReadInt();
        TECHAREAITEMID3 = _buf.ReadInt();
        TECHAREAITEMID4 = _buf.ReadInt();
        TECHAREAITEMID5 = _buf.ReadInt();
        TECHAREAITEMID6 = _buf.ReadInt();
        TECHAREAITEMID7 = _buf.ReadInt();
        TECHAREAITEMID8 = _buf.ReadInt();
        TECHAREAITEMID9 = _buf.ReadInt();
        TECHAREAITEMID10 = _buf.ReadInt();
        // The ten probabilities come next in the same suffix order. ITEMID3 therefore pairs with
        // ITEMPROB3, and both are labelled as item 2 in their docs.
        TECHAREAITEMPROB1 = _buf.ReadInt();
        TECHAREAITEMPROB2 = _buf.ReadInt();
        TECHAREAITEMPROB3 = _buf.ReadInt();
        TECHAREAITEMPROB4 = _buf.ReadInt();
        TECHAREAITEMPROB5 = _buf.ReadInt();
        TECHAREAITEMPROB6 = _buf.ReadInt();
        TECHAREAITEMPROB7 = _buf.ReadInt();
        TECHAREAITEMPROB8 = _buf.ReadInt();
        TECHAREAITEMPROB9 = _buf.ReadInt();
        TECHAREAITEMPROB10 = _buf.ReadInt();
        // This is the last field of the row; the next read on the buffer begins the following row
        // or whatever the caller reads next.
        TECHAREANEEDITEM = _buf.ReadInt();
    }

    /// <summary>
    /// Static factory that only forwards to the constructor, giving the table loader a named entry
    /// point.
    /// </summary>
    public static TechAreaConfig DeserializeTechAreaConfig(ByteBuf _buf)
    {
        return new TechAreaConfig(_buf);
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string TECHAREANAME { get; private set; }
    /// <summary>
    /// 技艺区域ID
    /// </summary>
    public int TECHAREAID { get; private set; }
    /// <summary>
    /// 技艺
    /// </summary>
    public int TECHAREASKILLID { get; private set; }
    /// <summary>
    /// 制作规格表
    /// </summary>
    public int TECHAREACFGID { get; private set; }
    /// <summary>
    /// 针对同一种技艺行为的序号
    /// </summary>
    public int TECHAREASEQNO { get; private set; }
    /// <summary>
    /// 地图ID
    /// </summary>
    public int TECHAREAMAPID { get; private set; }
    /// <summary>
    /// 楼层
    /// </summary>
    public int TECHAREAFLOOR { get; private set; }
    /// <summary>
    /// 点1(X)
    /// </summary>
    public int TECHAREAFROMX { get; private set; }
    /// <summary>
    /// 点1（Y）
    /// </summary>
    public int TECHAREAFROMY { get; private set; }
    /// <summary>
    /// 点2(X)
    /// </summary>
    public int TECHAREATOX { get; private set; }
    /// <summary>
    /// 点2(Y)
    /// </summary>
    public int TECHAREATOY { get; private set; }
    /// <summary>
    /// Zオーダー値
    /// </summary>
    public int TECHAREAZORDER { get; private set; }
    /// <summary>
    /// 失敗確率
    /// </summary>
    public int TECHAREAFAILEDPROB { get; private set; }
    /// <summary>
    /// 道具0
    /// </summary>
    public int TECHAREAITEMID1 { get; private set; }
    /// <summary>
    /// 道具1
    /// </summary>
    public int TECHAREAITEMID2 { get; private set; }
    /// <summary>
    /// 道具2
    /// </summary>
    public int TECHAREAITEMID3 { get; private set; }
    /// <summary>
    /// 道具3
    /// </summary>
    public int TECHAREAITEMID4 { get; private set; }
    /// <summary>
    /// 道具4
    /// </summary>
    public int TECHAREAITEMID5 { get; private set; }
    /// <summary>
    /// 道具5
    /// </summary>
    public int TECHAREAITEMID6 { get; private set; }
    /// <summary>
    /// 道具6
    /// </summary>
    public int TECHAREAITEMID7 { get; private set; }
    /// <summary>
    /// 道具7
    /// </summary>
    public int TECHAREAITEMID8 { get; private set; }
    /// <summary>
    /// 道具8
    /// </summary>
    public int TECHAREAITEMID9 { get; private set; }
    /// <summary>
    /// 道具9
    /// </summary>
    public int TECHAREAITEMID10 { get; private set; }
    /// <summary>
    /// 道具0 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB1 { get; private set; }
    /// <summary>
    /// 道具1 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB2 { get; private set; }
    /// <summary>
    /// 道具2 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB3 { get; private set; }
    /// <summary>
    /// 道具3 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB4 { get; private set; }
    /// <summary>
    /// 道具4 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB5 { get; private set; }
    /// <summary>
    /// 道具5 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB6 { get; private set; }
    /// <summary>
    /// 道具6 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB7 { get; private set; }
    /// <summary>
    /// 道具7 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB8 { get; private set; }
    /// <summary>
    /// 道具8 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB9 { get; private set; }
    /// <summary>
    /// 道具9 摆放概率
    /// </summary>
    public int TECHAREAITEMPROB10 { get; private set; }
    /// <summary>
    /// 需要道具
    /// </summary>
    public int TECHAREANEEDITEM { get; private set; }

    /// <summary>
    /// Left empty: the row keeps its references as plain int IDs, and nothing is looked up in
    /// _tables.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Also empty, so TECHAREANAME is never passed through the translator and stays as read.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Lists every field as name:value in read order. Each field, the last one included, is
        // followed by a comma before the closing brace.
        return "{ "
        + "TECHAREANAME" + ":" + TECHAREANAME + ","
        + "TECHAREAID" + ":" + TECHAREAID + ","
        + "TECHAREASKILLID" + ":" + TECHAREASKILLID + ","
        + "TECHAREACFGID" + ":" + TECHAREACFGID + ","
        + "TECHAREASEQNO" + ":" + TECHAREASEQNO + ","
        + "TECHAREAMAPID" + ":" + TECHAREAMAPID + ","
        + "TECHAREAFLOOR" + ":" + TECHAREAFLOOR + ","
        + "TECHAREAFROMX" + ":" + TECHAREAFROMX + ","
        + "TECHAREAFROMY" + ":" + TECHAREAFROMY + ","
        + "TECHAREATOX" + ":" + TECHAREATOX + ","
        + "TECHAREATOY" + ":" + TECHAREATOY + ","
        + "TECHAREAZORDER" + ":" + TECHAREAZORDER + ","
        + "TECHAREAFAILEDPROB" + ":" + TECHAREAFAILEDPROB + ","
        + "TECHAREAITEMID1" + ":" + TECHAREAITEMID1 + ","
        + "TECHAREAITEMID2" + ":" + TECHAREAITEMID2 + ","
        + "TECHAREAITEMID3" + ":" + TECHAREAITEMID3 + ","
        + "TECHAREAITEMID4" + ":" + TECHAREAITEMID4 + ","
        + "TECHAREAITEMID5" + ":" + TECHAREAITEMID5 + ","
        + "TECHAREAITEMID6" + ":" + TECHAREAITEMID6 + ","
        + "TECHAREAITEMID7" + ":" + TECHAREAITEMID7 + ","
        + "TECHAREAITEMID8" + ":" + TECHAREAITEMID8 + ","
        + "TECHAREAITEMID9" + ":" + TECHAREAITEMID9 + ","
        + "TECHAREAITEMID10" + ":" + TECHAREAITEMID10 + ","
        + "TECHAREAITEMPROB1" + ":" + TECHAREAITEMPROB1 + ","
        + "TECHAREAITEMPROB2" + ":" + TECHAREAITEMPROB2 + ","
        + "TECHAREAITEMPROB3" + ":" + TECHAREAITEMPROB3 + ","
        + "TECHAREAITEMPROB4" + ":" + TECHAREAITEMPROB4 + ","
        + "TECHAREAITEMPROB5" + ":" + TECHAREAITEMPROB5 + ","
        + "TECHAREAITEMPROB6" + ":" + TECHAREAITEMPROB6 + ","
        + "TECHAREAITEMPROB7" + ":" + TECHAREAITEMPROB7 + ","
        + "TECHAREAITEMPROB8" + ":" + TECHAREAITEMPROB8 + ","
        + "TECHAREAITEMPROB9" + ":" + TECHAREAITEMPROB9 + ","
        + "TECHAREAITEMPROB10" + ":" + TECHAREAITEMPROB10 + ","
        + "TECHAREANEEDITEM" + ":" + TECHAREANEEDITEM + ","
        + "}";
    }
}

}
