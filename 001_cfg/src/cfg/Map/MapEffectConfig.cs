/*
 * Holds one map effect row read from a Bright ByteBuf: five ints followed by five strings, in that
 * exact order. TbMapEffectConfig creates each row through DeserializeMapEffectConfig and keys it
 * by Id. The time-related values are kept as the strings that were read, and this type never
 * parses them.
 */
namespace cfg.Map
{ 

public sealed class MapEffectConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = -155741475;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The read order is the layout: swapping an int read with a string read would consume the
    /// wrong bytes and corrupt the rest of this row and every row after it.
    /// </summary>
    public MapEffectConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Mapid = _buf.ReadInt();
        Floor = _buf.ReadInt();
        Effect = _buf.ReadInt();
        Level = _buf.ReadInt();
        Month = _buf.ReadString();
        Day = _buf.ReadString();
        Hour = _buf.ReadString();
        Min = _buf.ReadString();
        Expire = _buf.ReadString();
    }

    public static MapEffectConfig DeserializeMapEffectConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Map.MapEffectConfig(_buf);
    }

    /// <summary>
    /// 记录Id
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 地图Id
    /// </summary>
    public int Mapid { get; private set; }
    /// <summary>
    /// 层数
    /// </summary>
    public int Floor { get; private set; }
    /// <summary>
    /// 效果类型
    /// </summary>
    public int Effect { get; private set; }
    /// <summary>
    /// 参数增长倍数或值
    /// </summary>
    public int Level { get; private set; }
    /// <summary>
    /// 月
    /// </summary>
    public string Month { get; private set; }
    /// <summary>
    /// 天
    /// </summary>
    public string Day { get; private set; }
    /// <summary>
    /// 小时
    /// </summary>
    public string Hour { get; private set; }
    /// <summary>
    /// 分钟
    /// </summary>
    public string Min { get; private set; }
    /// <summary>
    /// 到期时间
    /// </summary>
    public string Expire { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// This stays empty even though the row has string fields, so Month through Expire are never
    /// passed through the translator.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Produces "{ Id:1,Mapid:2,...,Expire:...,}". A null string would print as nothing after its
    /// colon, because C# concatenation treats null as empty.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id" + ":" + Id + ","
        + "Mapid" + ":" + Mapid + ","
        + "Floor" + ":" + Floor + ","
        + "Effect" + ":" + Effect + ","
        + "Level" + ":" + Level + ","
        + "Month" + ":" + Month + ","
        + "Day" + ":" + Day + ","
        + "Hour" + ":" + Hour + ","
        + "Min" + ":" + Min + ","
        + "Expire" + ":" + Expire + ","
        + "}";
    }
}

}
