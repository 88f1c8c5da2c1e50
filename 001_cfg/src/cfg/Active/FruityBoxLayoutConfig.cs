// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row pairing an integer Id with a string Key and an integer Odds.
/// </summary>
public sealed class FruityBoxLayoutConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, Key, Odds in that order; because a string sits between the two ints, Key cannot be
    /// moved past either int without misreading the buffer.
    /// </summary>
    public FruityBoxLayoutConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Key = _buf.ReadString();
        Odds = _buf.ReadInt();
    }

    public static FruityBoxLayoutConfig DeserializeFruityBoxLayoutConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FruityBoxLayoutConfig(_buf);
    }

    public int Id { get; private set; }
    public string Key { get; private set; }
    public int Odds { get; private set; }

    /// <summary>
    /// Fixed type identifier returned by GetTypeId.
    /// </summary>
    public const int __ID__ = 1351981876;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; Key is left as read.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Key:" + Key + ","
        + "Odds:" + Odds + ","
        + "}";
    }
}

}
