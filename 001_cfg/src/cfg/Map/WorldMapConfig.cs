// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Map
{
/// <summary>
/// Row bean for one world map entry: Id, Name, Width and Height, three zoom values and an X/Y
/// offset. All of these are set only in the constructor.
/// </summary>
public sealed class WorldMapConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Nine reads in fixed order: an int, a string, two ints, a float and then four ints. Moving
    /// any line shifts every later read to the wrong bytes.
    /// </summary>
    public WorldMapConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Name = _buf.ReadString();
        Width = _buf.ReadInt();
        Height = _buf.ReadInt();
        // InitZoom is read with ReadFloat, while MinZoom and NormalZoom are read with ReadInt.
        // Changing one of these calls without the data changing would misread every later field.
        InitZoom = _buf.ReadFloat();
        MinZoom = _buf.ReadInt();
        NormalZoom = _buf.ReadInt();
        OffsetX = _buf.ReadInt();
        OffsetY = _buf.ReadInt();
    }

    public static WorldMapConfig DeserializeWorldMapConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new WorldMapConfig(_buf);
    }

    public int Id { get; private set; }
    public string Name { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }
    public float InitZoom { get; private set; }
    public int MinZoom { get; private set; }
    public int NormalZoom { get; private set; }
    public int OffsetX { get; private set; }
    public int OffsetY { get; private set; }

    public const int __ID__ = 547122472;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so Name stays exactly as read.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Lists all nine fields in read order, each followed by a comma.
        return "{ "
        + "Id:" + Id + ","
        + "Name:" + Name + ","
        + "Width:" + Width + ","
        + "Height:" + Height + ","
        + "InitZoom:" + InitZoom + ","
        + "MinZoom:" + MinZoom + ","
        + "NormalZoom:" + NormalZoom + ","
        + "OffsetX:" + OffsetX + ","
        + "OffsetY:" + OffsetY + ","
        + "}";
    }
}

}
