/*
 * Holds one map row of two ints, Id then Hit, read from a Bright ByteBuf; TbMapInfoConfig stores
 * each row keyed by Id.
 */
namespace cfg.Map
{ 

public sealed class MapInfoConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = -1752869190;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Id must be read before Hit; swapping the two reads swaps the two values.
    /// </summary>
    public MapInfoConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Hit = _buf.ReadInt();
    }

    public static MapInfoConfig DeserializeMapInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Map.MapInfoConfig(_buf);
    }

    /// <summary>
    /// 地图ID
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 点击最大值
    /// </summary>
    public int Hit { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// With Id 5 and Hit 3, this returns "{ Id:5,Hit:3,}", trailing comma included.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id" + ":" + Id + ","
        + "Hit" + ":" + Hit + ","
        + "}";
    }
}

}
