// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Map
{
/// <summary>
/// Row bean with a single int, MAPDUNGEONCONFID, read by the constructor and exposed with a private
/// setter.
/// </summary>
public sealed class DungeonConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Consumes exactly one int, so the next value in the buffer starts right after it.
    /// </summary>
    public DungeonConfig(Bright.Serialization.ByteBuf _buf) 
    {
        MAPDUNGEONCONFID = _buf.ReadInt();
    }

    public static DungeonConfig DeserializeDungeonConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DungeonConfig(_buf);
    }

    public int MAPDUNGEONCONFID { get; private set; }

    public const int __ID__ = -1130387904;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // A value of 7 returns "{ MAPDUNGEONCONFID:7,}".
        return "{ "
        + "MAPDUNGEONCONFID:" + MAPDUNGEONCONFID + ","
        + "}";
    }
}

}
