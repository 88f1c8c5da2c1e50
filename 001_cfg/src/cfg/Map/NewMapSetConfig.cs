/*
 * Holds one map setting row: twenty-one ints read in sequence from a Bright ByteBuf, with Id first
 * and the MAP-prefixed values after it. TbNewMapSetConfig builds rows through
 * DeserializeNewMapSetConfig and keys them by Id. No value is checked or converted, so each
 * property is the raw int from the data, and private setters keep it unchanged after construction.
 * The table calls the empty Resolve and TranslateText on every row, and ToString dumps all fields.
 */
namespace cfg.Map
{ 

public sealed class NewMapSetConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = -1601833674;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The buffer has no field tags, so a missing or extra read here shifts every later field and
    /// every following row in the table.
    /// </summary>
    public NewMapSetConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Id is the key in TbNewMapSetConfig, so a repeated Id makes that table throw while
        // loading.
        Id = _buf.ReadInt();
        Imagenumber = _buf.ReadInt();
        MAPWIDTH = _buf.ReadInt();
        MAPHEIGHT = _buf.ReadInt();
        MAPWALKABLE = _buf.ReadInt();
        MAPHAVEHEIGHT = _buf.ReadInt();
        MAPDEFENCE = _buf.ReadInt();
        MAPINTODAMAGE = _buf.ReadInt();
        MAPOUTOFDAMAGE = _buf.ReadInt();
        MAPSETEDBATTLEMAP = _buf.ReadInt();
        MAPBATTLEMAP = _buf.ReadInt();
        MAPBATTLEMAP2 = _buf.ReadInt();
        MAPBATTLEMAP3 = _buf.ReadInt();
        // The INTO and OUTOF reads are not paired: after INTODAMAGE and OUTOFDAMAGE earlier, two
        // INTO values come here, followed by six OUTOF values. A new field has to go where the
        // data puts it, not beside its counterpart.
        MAPINTODARKNESS = _buf.ReadInt();
        MAPINTOCONFUSION = _buf.ReadInt();
        MAPOUTOFPOISON = _buf.ReadInt();
        MAPOUTOFPARALYSIS = _buf.ReadInt();
        MAPOUTOFSILENCE = _buf.ReadInt();
        MAPOUTOFSTONE = _buf.ReadInt();
        MAPOUTOFDARKNESS = _buf.ReadInt();
        MAPOUTOFCONFUSION = _buf.ReadInt();
    }

    public static NewMapSetConfig DeserializeNewMapSetConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Map.NewMapSetConfig(_buf);
    }

    /// <summary>
    /// 地图ID
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 画面编号
    /// </summary>
    public int Imagenumber { get; private set; }
    /// <summary>
    /// 画面横向大小
    /// </summary>
    public int MAPWIDTH { get; private set; }
    /// <summary>
    /// 画面纵向大小
    /// </summary>
    public int MAPHEIGHT { get; private set; }
    /// <summary>
    /// 停留
    /// </summary>
    public int MAPWALKABLE { get; private set; }
    /// <summary>
    /// 有高低
    /// </summary>
    public int MAPHAVEHEIGHT { get; private set; }
    /// <summary>
    /// 防御
    /// </summary>
    public int MAPDEFENCE { get; private set; }
    /// <summary>
    /// 进入受伤害
    /// </summary>
    public int MAPINTODAMAGE { get; private set; }
    /// <summary>
    /// 出来受伤害
    /// </summary>
    public int MAPOUTOFDAMAGE { get; private set; }
    /// <summary>
    /// 固定战斗
    /// </summary>
    public int MAPSETEDBATTLEMAP { get; private set; }
    /// <summary>
    /// 可变战斗1
    /// </summary>
    public int MAPBATTLEMAP { get; private set; }
    /// <summary>
    /// 可变战斗2
    /// </summary>
    public int MAPBATTLEMAP2 { get; private set; }
    /// <summary>
    /// 可变战斗3
    /// </summary>
    public int MAPBATTLEMAP3 { get; private set; }
    /// <summary>
    /// 进入黑暗
    /// </summary>
    public int MAPINTODARKNESS { get; private set; }
    /// <summary>
    /// 进入混乱
    /// </summary>
    public int MAPINTOCONFUSION { get; private set; }
    /// <summary>
    /// 出来中毒
    /// </summary>
    public int MAPOUTOFPOISON { get; private set; }
    /// <summary>
    /// 出来麻痹
    /// </summary>
    public int MAPOUTOFPARALYSIS { get; private set; }
    /// <summary>
    /// 出来沉默
    /// </summary>
    public int MAPOUTOFSILENCE { get; private set; }
    /// <summary>
    /// 出来石化
    /// </summary>
    public int MAPOUTOFSTONE { get; private set; }
    /// <summary>
    /// 出来黑暗
    /// </summary>
    public int MAPOUTOFDARKNESS { get; private set; }
    /// <summary>
    /// 出来混乱
    /// </summary>
    public int MAPOUTOFCONFUSION { get; private set; }

    /// <summary>
    /// No field here is looked up in other tables, so nothing is resolved.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// All fields are ints, so there is no text to translate.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Lists all twenty-one fields as "Name:value," pairs in read order, wrapped in "{ " and "}"
    /// with a trailing comma before the brace.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id" + ":" + Id + ","
        + "Imagenumber" + ":" + Imagenumber + ","
        + "MAPWIDTH" + ":" + MAPWIDTH + ","
        + "MAPHEIGHT" + ":" + MAPHEIGHT + ","
        + "MAPWALKABLE" + ":" + MAPWALKABLE + ","
        + "MAPHAVEHEIGHT" + ":" + MAPHAVEHEIGHT + ","
        + "MAPDEFENCE" + ":" + MAPDEFENCE + ","
        + "MAPINTODAMAGE" + ":" + MAPINTODAMAGE + ","
        + "MAPOUTOFDAMAGE" + ":" + MAPOUTOFDAMAGE + ","
        + "MAPSETEDBATTLEMAP" + ":" + MAPSETEDBATTLEMAP + ","
        + "MAPBATTLEMAP" + ":" + MAPBATTLEMAP + ","
        + "MAPBATTLEMAP2" + ":" + MAPBATTLEMAP2 + ","
        + "MAPBATTLEMAP3" + ":" + MAPBATTLEMAP3 + ","
        + "MAPINTODARKNESS" + ":" + MAPINTODARKNESS + ","
        + "MAPINTOCONFUSION" + ":" + MAPINTOCONFUSION + ","
        + "MAPOUTOFPOISON" + ":" + MAPOUTOFPOISON + ","
        + "MAPOUTOFPARALYSIS" + ":" + MAPOUTOFPARALYSIS + ","
        + "MAPOUTOFSILENCE" + ":" + MAPOUTOFSILENCE + ","
        + "MAPOUTOFSTONE" + ":" + MAPOUTOFSTONE + ","
        + "MAPOUTOFDARKNESS" + ":" + MAPOUTOFDARKNESS + ","
        + "MAPOUTOFCONFUSION" + ":" + MAPOUTOFCONFUSION + ","
        + "}";
    }
}

}
