/*
 * Holds one warp point record read from a binary buffer as seven consecutive ints: its ID, a
 * current floor with X and Y, and a target floor with X and Y. The properties are set only by the
 * constructor. Resolve and TranslateText are empty here, so after loading the record is just fixed
 * values.
 */
namespace cfg.Map {
public sealed class CommonWarpConfig : Bright.Config.BeanBase 
{
    /// <summary>
    /// Constant type identifier returned by GetTypeId for this record class.
    /// </summary>
    public const int __ID__ = 854684359;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Reads in the fixed order Id, Floor, X, Y, ToFloor, ToX, ToY; reordering these lines would
    /// shift every value into the wrong property.
    /// </summary>
    public CommonWarpConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Floor = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
        ToFloor = _buf.ReadInt();
        ToX = _buf.ReadInt();
        ToY = _buf.ReadInt();
    }

    /// <summary>
    /// Static factory that only wraps the constructor, consuming seven ints from the buffer.
    /// </summary>
    public static CommonWarpConfig DeserializeCommonWarpConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new Map.CommonWarpConfig(_buf);
    }

    /// <summary>
    /// 传送点ID
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 当前层数
    /// </summary>
    public int Floor { get; private set; }
    /// <summary>
    /// X坐标
    /// </summary>
    public int X { get; private set; }
    /// <summary>
    /// Y坐标
    /// </summary>
    public int Y { get; private set; }
    /// <summary>
    /// 目标层数
    /// </summary>
    public int ToFloor { get; private set; }
    /// <summary>
    /// 目标X
    /// </summary>
    public int ToX { get; private set; }
    /// <summary>
    /// 目标Y
    /// </summary>
    public int ToY { get; private set; }

    /// <summary>
    /// No-op, since every field is a plain int with nothing to link or translate.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, Id 1 on floor 2 at (3,4) to floor 5 at (6,7) gives "{
    /// Id:1,Floor:2,X:3,Y:4,ToFloor:5,ToX:6,ToY:7,}", with a trailing comma before the brace.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Floor:" + Floor + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "ToFloor:" + ToFloor + ","
        + "ToX:" + ToX + ","
        + "ToY:" + ToY + ","
        + "}";
    }
}
}
