/*
 * Reads one name-prefix row from a binary buffer, an int ID then a string Name, and formats it for
 * display. Its Resolve and TranslateText bodies are empty, so a loaded row stays unchanged.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;


namespace cfg.Player
{
public sealed class NamePreConfig : Bright.Config.BeanBase 
{
    public const int __ID__ = -1512519379;
    public override int GetTypeId() => __ID__;

    public NamePreConfig(ByteBuf _buf) 
    {
        // Both reads advance one shared buffer position, so reordering them would misread both
        // fields and any data that follows.
        ID = _buf.ReadInt();
        Name = _buf.ReadString();
    }

    public static NamePreConfig DeserializeNamePreConfig(ByteBuf _buf)
    {
        return new NamePreConfig(_buf);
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
