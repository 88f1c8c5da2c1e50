// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row pairing an integer Id and a string Type with a single Award_s prize.
/// </summary>
public sealed class LegacyOfTheLostPoolConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, Type, then one Award_s through its own deserializer; Prize is not a list, so no
    /// count is read.
    /// </summary>
    public LegacyOfTheLostPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        Type = _buf.ReadString();
        Prize = Award_s.DeserializeAward_s(_buf);
    }

    public static LegacyOfTheLostPoolConfig DeserializeLegacyOfTheLostPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LegacyOfTheLostPoolConfig(_buf);
    }

    public int Id { get; private set; }
    public string Type { get; private set; }
    public Award_s Prize { get; private set; }

    public const int __ID__ = 178280277;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; Type is not passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Prize is concatenated directly, so its own ToString decides how it prints.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Type:" + Type + ","
        + "Prize:" + Prize + ","
        + "}";
    }
}

}
