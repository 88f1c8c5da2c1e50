/*
 * Reads one level row from a binary buffer, an int level then a long experience amount, and
 * renders both as text. The Resolve and TranslateText hooks are empty, so a loaded row never
 * changes.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;


namespace cfg.Player
{
public sealed class ExpConfig : Bright.Config.BeanBase 
{
    public const int __ID__ = 949689586;
    public override int GetTypeId() => __ID__;

    public ExpConfig(ByteBuf _buf) 
    {
        // The buffer is read in strict sequence, so swapping these two reads would misalign
        // everything read after them.
        Level = _buf.ReadInt();
        Exp = _buf.ReadLong();
    }

    public static ExpConfig DeserializeExpConfig(ByteBuf _buf)
    {
        return new ExpConfig(_buf);
    }

    public int Level { get; private set; }
    /// <summary>
    /// 经验值
    /// </summary>
    public long Exp { get; private set; }

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Level" + ":" + Level + ","
        + "Exp" + ":" + Exp + ","
        + "}";
    }
}

}
