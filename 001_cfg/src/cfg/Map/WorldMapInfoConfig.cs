// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Map
{
/// <summary>
/// Row bean carrying an Id, a MapId, a Name, an int Type and an X/Y position. The constructor sets
/// all of them.
/// </summary>
public sealed class WorldMapInfoConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads in order: two ints, a string, then three ints. Name is the only non-int field and sits
    /// third in the layout.
    /// </summary>
    public WorldMapInfoConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        MapId = _buf.ReadInt();
        Name = _buf.ReadString();
        Type = _buf.ReadInt();
        X = _buf.ReadInt();
        Y = _buf.ReadInt();
    }

    public static WorldMapInfoConfig DeserializeWorldMapInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new WorldMapInfoConfig(_buf);
    }

    public int Id { get; private set; }
    public int MapId { get; private set; }
    public string Name { get; private set; }
    public int Type { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }

    public const int __ID__ = -148856714;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing, so MapId stays a plain int and is never looked up in _tables here.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // With Id 1, MapId 2, Name "a", Type 0, X 3 and Y 4, this returns "{
        // Id:1,MapId:2,Name:a,Type:0,X:3,Y:4,}".
        return "{ "
        + "Id:" + Id + ","
        + "MapId:" + MapId + ","
        + "Name:" + Name + ","
        + "Type:" + Type + ","
        + "X:" + X + ","
        + "Y:" + Y + ","
        + "}";
    }
}

}
