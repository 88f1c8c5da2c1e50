/*
 * Holds one row of the encounter table, read from a Bright ByteBuf in a fixed order. Its layout
 * matches DungeonEncountConfig except that there is no AutoId, so Index is the first int read.
 * TbEncountConfig builds one instance per row through DeserializeEncountConfig and keys it by
 * Index. Private setters fix each property once the constructor ends, apart from the contents of
 * the two exposed lists, and the table still calls the empty Resolve and TranslateText on every
 * row.
 */
namespace cfg.Map
{ 

public sealed class EncountConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = -1876699242;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Read order is the binary layout: fourteen ints, two length-prefixed int lists, then
    /// Enemylevel and Randrange. A read that is moved or removed misaligns every field after it.
    /// This sequence cannot be reused for DungeonEncountConfig, because that type reads one extra
    /// leading int.
    /// </summary>
    public EncountConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Index is the key in TbEncountConfig, so a repeated Index makes that table's
        // Dictionary.Add throw during loading.
        Index = _buf.ReadInt();
        Seqno = _buf.ReadInt();
        Mapid = _buf.ReadInt();
        Floor = _buf.ReadInt();
        X1 = _buf.ReadInt();
        Y1 = _buf.ReadInt();
        X2 = _buf.ReadInt();
        Y2 = _buf.ReadInt();
        EncountprobMin = _buf.ReadInt();
        EncountprobMax = _buf.ReadInt();
        Enemymaxnum = _buf.ReadInt();
        Zorder = _buf.ReadInt();
        Nextencountid = _buf.ReadInt();
        Nextencountprob = _buf.ReadInt();
        {int __n0 = System.Math.Min(_buf.ReadSize(), _buf.Size); Groupid = new System.Collections.Generic.List<int>(__n0); for(var __i0 = 0 ; __i0 < __n0 ; __i0++) { global::System.Int32 __v0;  __v0 = _buf.ReadInt();  Groupid.Add(__v0); }}
        {int __n0 = System.Math.Min(_buf.ReadSize(), _buf.Size); Createprob = new System.Collections.Generic.List<int>(__n0); for(var __i0 = 0 ; __i0 < __n0 ; __i0++) { global::System.Int32 __v0;  __v0 = _buf.ReadInt();  Createprob.Add(__v0); }}
        // Both list reads just above cap their ReadSize count with Math.Min against the buffer's
        // Size before presizing the List. A count of 2 reads two ints, and a count of 0 gives an
        // empty list rather than null. These last two ints follow the lists, so their offset
        // varies with the list lengths.
        Enemylevel = _buf.ReadInt();
        Randrange = _buf.ReadInt();
    }

    /// <summary>
    /// Factory used by TbEncountConfig; it simply calls the constructor.
    /// </summary>
    public static EncountConfig DeserializeEncountConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Map.EncountConfig(_buf);
    }

    /// <summary>
    /// 地图ID
    /// </summary>
    public int Index { get; private set; }
    /// <summary>
    /// 出现部署组ID
    /// </summary>
    public int Seqno { get; private set; }
    public int Mapid { get; private set; }
    public int Floor { get; private set; }
    public int X1 { get; private set; }
    public int Y1 { get; private set; }
    public int X2 { get; private set; }
    public int Y2 { get; private set; }
    /// <summary>
    /// 乱数MIN
    /// </summary>
    public int EncountprobMin { get; private set; }
    /// <summary>
    /// 乱数MAX
    /// </summary>
    public int EncountprobMax { get; private set; }
    /// <summary>
    /// 乱数超过此值不部署
    /// </summary>
    public int Enemymaxnum { get; private set; }
    /// <summary>
    /// 画面Z值制御
    /// </summary>
    public int Zorder { get; private set; }
    /// <summary>
    /// 次回部署遭遇率ID
    /// </summary>
    public int Nextencountid { get; private set; }
    /// <summary>
    /// 次要部署出现率
    /// </summary>
    public int Nextencountprob { get; private set; }
    /// <summary>
    /// 可选部署组ID
    /// </summary>
    public System.Collections.Generic.List<int> Groupid { get; private set; }
    /// <summary>
    /// 部署个数的全抽选时出现率
    /// </summary>
    public System.Collections.Generic.List<int> Createprob { get; private set; }
    /// <summary>
    /// 非0表示敌人的等级固定
    /// </summary>
    public int Enemylevel { get; private set; }
    /// <summary>
    /// 敌人等级随机幅度
    /// </summary>
    public int Randrange { get; private set; }

    /// <summary>
    /// Nothing is looked up in _tables, so Nextencountid and the Groupid entries remain raw ints.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// There are no string fields, so there is nothing to translate.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Emits "{ Index:...,Seqno:...," and so on, ending with a trailing comma before the closing
    /// brace; Groupid and Createprob are rendered by StringUtil.CollectionToString.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Index" + ":" + Index + ","
        + "Seqno" + ":" + Seqno + ","
        + "Mapid" + ":" + Mapid + ","
        + "Floor" + ":" + Floor + ","
        + "X1" + ":" + X1 + ","
        + "Y1" + ":" + Y1 + ","
        + "X2" + ":" + X2 + ","
        + "Y2" + ":" + Y2 + ","
        + "EncountprobMin" + ":" + EncountprobMin + ","
        + "EncountprobMax" + ":" + EncountprobMax + ","
        + "Enemymaxnum" + ":" + Enemymaxnum + ","
        + "Zorder" + ":" + Zorder + ","
        + "Nextencountid" + ":" + Nextencountid + ","
        + "Nextencountprob" + ":" + Nextencountprob + ","
        + "Groupid" + ":" + Bright.Common.StringUtil.CollectionToString(Groupid) + ","
        + "Createprob" + ":" + Bright.Common.StringUtil.CollectionToString(Createprob) + ","
        + "Enemylevel" + ":" + Enemylevel + ","
        + "Randrange" + ":" + Randrange + ","
        + "}";
    }
}

}
