// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
public sealed class EquipForceAttrPoolConfig :  Bright.Config.BeanBase 
{
    public EquipForceAttrPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads int Id, string Desctibe and int StarLevel in that order, which must match the
        // serialized row.
        Id = _buf.ReadInt();
        Desctibe = _buf.ReadString();
        StarLevel = _buf.ReadInt();
    }

    public static EquipForceAttrPoolConfig DeserializeEquipForceAttrPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EquipForceAttrPoolConfig(_buf);
    }

    public int Id { get; private set; }
    public string Desctibe { get; private set; }
    public int StarLevel { get; private set; }

    /// <summary>
    /// Returned by GetTypeId.
    /// </summary>
    public const int __ID__ = -343655621;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so Desctibe is never passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, "{ Id:1,Desctibe:text,StarLevel:3,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Desctibe:" + Desctibe + ","
        + "StarLevel:" + StarLevel + ","
        + "}";
    }
}

}
