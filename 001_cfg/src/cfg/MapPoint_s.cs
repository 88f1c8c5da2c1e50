// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg
{
/// <summary>
/// Bean of three ints, Floor, X and Y, read in that order by the constructor.
/// </summary>
public sealed class MapPoint_s :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Each call consumes three ints from the buffer, so a list of these beans advances the buffer
    /// by three ints per element.
    /// </summary>
    public MapPoint_s(Bright.Serialization.ByteBuf _buf) 
    {
        Floor = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
    }

    public static MapPoint_s DeserializeMapPoint_s(Bright.Serialization.ByteBuf _buf)
    {
        return new MapPoint_s(_buf);
    }

    public int Floor { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }

    public const int __ID__ = -1603550094;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Floor 1, X 10 and Y 20 give "{ Floor:1,X:10,Y:20,}".
        return "{ "
        + "Floor:" + Floor + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "}";
    }
}

}
