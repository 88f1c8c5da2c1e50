/*
 * Holds one row of the dungeon encounter table, filled from a Bright ByteBuf by reading its fields
 * one after another in a fixed order. TbDungeonEncountConfig calls DeserializeDungeonEncountConfig
 * once per row and keys the result by AutoId, the first int read. Every property has a private
 * setter, so outside code cannot reassign a field after construction, though the two List objects
 * are handed out as they are and their contents can still change. The table calls Resolve and
 * TranslateText on each row, but both do nothing here, and ToString gives a one-line text dump of
 * every field.
 */
namespace cfg.Map
{ 

/// <summary>
/// 要配置同一个ID的不同出现率,用此表格!
/// </summary>
public sealed class DungeonEncountConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Type identifier returned by GetTypeId; being a constant, it can be read without an instance.
    /// </summary>
    public const int __ID__ = 1762553312;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The buffer carries no field names or tags, so the order of the reads below is the data
    /// layout: fifteen ints, two length-prefixed int lists, then two more ints. Moving, adding or
    /// dropping a read puts every later field, and every later row of the table, on the wrong
    /// bytes.
    /// </summary>
    public DungeonEncountConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // AutoId is the dictionary key in TbDungeonEncountConfig, so two rows with the same AutoId
        // make that table's constructor throw.
        AutoId = _buf.ReadInt();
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
        // Each of the two list reads just above takes a count from ReadSize, caps it with Math.Min
        // at the buffer's Size, presizes the List and reads that many ints. With a count of 3 and
        // a Size of 40, three ints are read; a count of 0 leaves an empty list, never null.
        // Nothing checks that Groupid and Createprob have the same length. Enemylevel and
        // Randrange come after this variable-length part, so where they sit depends on both
        // counts.
        Enemylevel = _buf.ReadInt();
        Randrange = _buf.ReadInt();
    }

    /// <summary>
    /// Static factory used by TbDungeonEncountConfig; it only forwards to the constructor, where
    /// all reads happen.
    /// </summary>
    public static DungeonEncountConfig DeserializeDungeonEncountConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Map.DungeonEncountConfig(_buf);
    }

    /// <summary>
    /// 文件ID
    /// </summary>
    public int AutoId { get; private set; }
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
    /// 次回遭遇率联动遭遇率配置ID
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
    /// No field is resolved against _tables, so Nextencountid and the Groupid entries stay plain
    /// ints even though the table still calls this on every row.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The row has no string fields, so there is nothing for the translator to rewrite.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Builds "{ Name:value,...,}" with a comma after every field, the last one included, and
    /// renders the lists through StringUtil.CollectionToString. With AutoId 7 and Index 2, the text
    /// starts "{ AutoId:7,Index:2,".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "AutoId" + ":" + AutoId + ","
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
