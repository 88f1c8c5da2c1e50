/*
 * Reads one name-middle row, an int ID then a string Name, from a binary buffer and formats it as
 * text. Resolve and TranslateText have empty bodies, so a row never changes after construction.
 */
using System;
using System.Collections.Generic;
using Bright.Serialization;
using Bright.Common;


namespace cfg.Player
{
public sealed class NameMidConfig : Bright.Config.BeanBase 
{
    public const int __ID__ = 221949202;
    public override int GetTypeId() => __ID__;

    public NameMidConfig(ByteBuf _buf) 
    {
        // Fields come off the buffer in declaration order, and this sequence has to match how the
        // rows were written.
        ID = _buf.ReadInt();
        Name = _buf.ReadString();
    }

    public static NameMidConfig DeserializeNameMidConfig(ByteBuf _buf)
    {
        return new NameMidConfig(_buf);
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
