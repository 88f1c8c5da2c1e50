// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Family
{
public sealed class FamilyTrialPublicConfig :  Bright.Config.BeanBase 
{
    public FamilyTrialPublicConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Id is the single field read from the buffer for each row.
        Id = _buf.ReadInt();
    }

    public static FamilyTrialPublicConfig DeserializeFamilyTrialPublicConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new FamilyTrialPublicConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// The value GetTypeId returns.
    /// </summary>
    public const int __ID__ = 379840637;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so the translator is never called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Output looks like "{ Id:6,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
