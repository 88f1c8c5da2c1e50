// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Skill
{
public sealed class SkillLvConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads one int into SKILLLVID; the next row, if any, starts right after it.
    /// </summary>
    public SkillLvConfig(Bright.Serialization.ByteBuf _buf) 
    {
        SKILLLVID = _buf.ReadInt();
    }

    public static SkillLvConfig DeserializeSkillLvConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new SkillLvConfig(_buf);
    }

    public int SKILLLVID { get; private set; }

    public const int __ID__ = 2062418230;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, as is TranslateText, so both calls leave the row unchanged.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// SKILLLVID 5 prints as { SKILLLVID:5,}.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "SKILLLVID:" + SKILLLVID + ","
        + "}";
    }
}

}
