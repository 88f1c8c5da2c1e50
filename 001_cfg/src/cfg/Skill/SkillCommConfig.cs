// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Skill
{
public sealed class SkillCommConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads three ints in order: SKILLID, SKILLWHICHASSORT, SKILLNEEDEQUIP. TbCommSkillConfig keys
    /// its rows by the first of them.
    /// </summary>
    public SkillCommConfig(Bright.Serialization.ByteBuf _buf) 
    {
        SKILLID = _buf.ReadInt();
        SKILLWHICHASSORT = _buf.ReadInt();
        SKILLNEEDEQUIP = _buf.ReadInt();
    }

    /// <summary>
    /// Entry point the table uses to read one row; it runs the constructor on the same buffer.
    /// </summary>
    public static SkillCommConfig DeserializeSkillCommConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new SkillCommConfig(_buf);
    }

    public int SKILLID { get; private set; }
    public int SKILLWHICHASSORT { get; private set; }
    public int SKILLNEEDEQUIP { get; private set; }

    public const int __ID__ = 725888696;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, { SKILLID:101,SKILLWHICHASSORT:2,SKILLNEEDEQUIP:0,}, in read order with a
    /// trailing comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "SKILLID:" + SKILLID + ","
        + "SKILLWHICHASSORT:" + SKILLWHICHASSORT + ","
        + "SKILLNEEDEQUIP:" + SKILLNEEDEQUIP + ","
        + "}";
    }
}

}
