// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean holding a single int named ID, read by the constructor.
/// </summary>
public sealed class FrameColorConfig :  Bright.Config.BeanBase 
{
    public FrameColorConfig(Bright.Serialization.ByteBuf _buf) 
    {
        ID = _buf.ReadInt();
    }

    public static FrameColorConfig DeserializeFrameColorConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FrameColorConfig(_buf);
    }

    /// <summary>
    /// ID is the value read from the buffer. It is separate from the __ID__ constant that GetTypeId
    /// returns.
    /// </summary>
    public int ID { get; private set; }

    public const int __ID__ = -105103104;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // ID 2 gives "{ ID:2,}".
        return "{ "
        + "ID:" + ID + ","
        + "}";
    }
}

}
