// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row pairing an integer Id and Score with a Desc string.
/// </summary>
public sealed class New7DayDayTaskInfoConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, Score, Desc in that order; the two ints come before the string.
    /// </summary>
    public New7DayDayTaskInfoConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Score = _buf.ReadInt();
        Desc = _buf.ReadString();
    }

    public static New7DayDayTaskInfoConfig DeserializeNew7DayDayTaskInfoConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new New7DayDayTaskInfoConfig(_buf);
    }

    public int Id { get; private set; }
    public int Score { get; private set; }
    public string Desc { get; private set; }

    /// <summary>
    /// Fixed type identifier returned by GetTypeId.
    /// </summary>
    public const int __ID__ = -1886405366;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; Desc is not passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Prints each field as Name:value followed by a comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Score:" + Score + ","
        + "Desc:" + Desc + ","
        + "}";
    }
}

}
