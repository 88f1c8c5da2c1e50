// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg
{
public sealed class Award_s :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads three ints in order: Type, Id, Count. Award lists in other rows call
    /// DeserializeAward_s once per entry, so each entry consumes this fixed layout.
    /// </summary>
    public Award_s(Bright.Serialization.ByteBuf _buf) 
    {
        Type = _buf.ReadInt();
        Id = _buf.ReadInt();
        Count = _buf.ReadInt();
    }

    /// <summary>
    /// Static wrapper over the constructor, called by the list loops in other rows.
    /// </summary>
    public static Award_s DeserializeAward_s(Bright.Serialization.ByteBuf _buf)
    {
        return new Award_s(_buf);
    }

    public int Type { get; private set; }
    public int Id { get; private set; }
    public int Count { get; private set; }

    public const int __ID__ = 2059724647;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, "{ Type:1,Id:1001,Count:5,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Type:" + Type + ","
        + "Id:" + Id + ","
        + "Count:" + Count + ","
        + "}";
    }
}

}
