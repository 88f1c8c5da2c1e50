/*
 * Reads one name-end row from a binary buffer, an int ID followed by a string Name, and renders it
 * as text. The linking and translation hooks are empty, so a loaded row never changes.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;


namespace cfg.Player
{
public sealed class NameEndConfig : Bright.Config.BeanBase 
{
    public const int __ID__ = 1920800101;
    public override int GetTypeId() => __ID__;

    public NameEndConfig(ByteBuf _buf) 
    {
        // Order matters: the int comes before the string in the buffer, and reversing the reads
        // would shift the read position.
        ID = _buf.ReadInt();
        Name = _buf.ReadString();
    }

    public static NameEndConfig DeserializeNameEndConfig(ByteBuf _buf)
    {
        return new NameEndConfig(_buf);
    }

    public int ID { get; private set; }
    public string Name { get; private set; }

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "ID" + ":" + ID + ","
        + "Name" + ":" + Name + ","
        + "}";
    }
}

}
