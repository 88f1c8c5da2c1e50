// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Family
{
public sealed class FamilyTrialMemberConfig :  Bright.Config.BeanBase 
{
    public FamilyTrialMemberConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // The only field read, so each row consumes one int.
        Id = _buf.ReadInt();
    }

    public static FamilyTrialMemberConfig DeserializeFamilyTrialMemberConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyTrialMemberConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// The type id that GetTypeId returns.
    /// </summary>
    public const int __ID__ = -541583378;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// The body is empty, so calling it has no effect.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Formats as "{ Id:4,}", with a trailing comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
