/*
 * Deserializes one fixed-layout record from a Bright ByteBuf. The constructor reads two strings
 * and nineteen ints in a fixed sequence into properties that only the constructor sets, so an
 * instance cannot change once built. GetTypeId reports the constant type id, the static factory
 * wraps the constructor, and ToString prints every field. Resolve and TranslateText do nothing,
 * because no field refers to another table or goes through a translator.
 */
namespace cfg.Active
{
public sealed class ShovelForTreasureBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Fixed type id for this record layout, returned by the GetTypeId override below.
    /// </summary>
    public const int __ID__ = -350082464;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The reads must follow the exact order the buffer was written in. Inserting, removing or
    /// swapping one read shifts every later field; for example, swapping StartHour and StartMin
    /// would store the minute value as the hour without any error.
    /// </summary>
    public ShovelForTreasureBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Name = _buf.ReadString();
        Servernumber = _buf.ReadInt();
        ShoveId = _buf.ReadInt();
        ShoveDifSec = _buf.ReadInt();
        EnterNpc = _buf.ReadInt();
        StartWeek = _buf.ReadInt();
        StartHour = _buf.ReadInt();
        StartMin = _buf.ReadInt();
        CloseHour = _buf.ReadInt();
        CloseMin = _buf.ReadInt();
        BroadHour = _buf.ReadInt();
        BroadMin = _buf.ReadInt();
        BroadDif = _buf.ReadInt();
        BroadCnt = _buf.ReadInt();
        // BroadMsg is a string between the int fields BroadCnt and BroadMap, so this position must
        // stay a ReadString call.
        BroadMsg = _buf.ReadString();
        BroadMap = _buf.ReadInt();
        Mapid = _buf.ReadInt();
        Floor = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
        Level = _buf.ReadInt();
    }

    /// <summary>
    /// Static factory that only calls the constructor, following the same Deserialize naming the
    /// table classes use to build rows.
    /// </summary>
    public static ShovelForTreasureBaseConfig DeserializeShovelForTreasureBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new cfg.Active.ShovelForTreasureBaseConfig(_buf);
    }


    /// <summary>
    /// 活动名称
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 服标识号
    /// </summary>
    public int Servernumber { get; private set; }
    public int ShoveId { get; private set; }
    public int ShoveDifSec { get; private set; }
    /// <summary>
    /// npcid
    /// </summary>
    public int EnterNpc { get; private set; }
    /// <summary>
    /// 每周几开启
    /// </summary>
    public int StartWeek { get; private set; }
    /// <summary>
    /// 开始时
    /// </summary>
    public int StartHour { get; private set; }
    /// <summary>
    /// 开始分
    /// </summary>
    public int StartMin { get; private set; }
    /// <summary>
    /// 结束时
    /// </summary>
    public int CloseHour { get; private set; }
    /// <summary>
    /// 结束分
    /// </summary>
    public int CloseMin { get; private set; }
    /// <summary>
    /// 广播时
    /// </summary>
    public int BroadHour { get; private set; }
    /// <summary>
    /// 广播分
    /// </summary>
    public int BroadMin { get; private set; }
    /// <summary>
    /// 广播间隔秒数
    /// </summary>
    public int BroadDif { get; private set; }
    /// <summary>
    /// 广播次数
    /// </summary>
    public int BroadCnt { get; private set; }
    /// <summary>
    /// 广播内容
    /// </summary>
    public string BroadMsg { get; private set; }
    /// <summary>
    /// 广播范围
    /// </summary>
    public int BroadMap { get; private set; }
    public int Mapid { get; private set; }
    public int Floor { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }
    /// <summary>
    /// 最低等级
    /// </summary>
    public int Level { get; private set; }
   
    /// <summary>
    /// Empty because no field holds a reference into another table; it is kept so callers can
    /// resolve every record the same way.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Empty, so neither Name nor BroadMsg is passed to the translator and both keep the text read
    /// from the buffer.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Joins name:value pairs in constructor order, each followed by a comma, the last one
    /// included, so the output ends like "Level:30,}". A null string field leaves nothing after its
    /// colon.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Name:" + Name + ","
        + "Servernumber:" + Servernumber + ","
        + "ShoveId:" + ShoveId + ","
        + "ShoveDifSec:" + ShoveDifSec + ","
        + "EnterNpc:" + EnterNpc + ","
        + "StartWeek:" + StartWeek + ","
        + "StartHour:" + StartHour + ","
        + "StartMin:" + StartMin + ","
        + "CloseHour:" + CloseHour + ","
        + "CloseMin:" + CloseMin + ","
        + "BroadHour:" + BroadHour + ","
        + "BroadMin:" + BroadMin + ","
        + "BroadDif:" + BroadDif + ","
        + "BroadCnt:" + BroadCnt + ","
        + "BroadMsg:" + BroadMsg + ","
        + "BroadMap:" + BroadMap + ","
        + "Mapid:" + Mapid + ","
        + "Floor:" + Floor + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "Level:" + Level + ","
        + "}";
    }
}

}
