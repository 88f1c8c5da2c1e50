// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Trust
{
public sealed class PetCommit_s :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads PetId, then Count, both ints, in the buffer's order.
    /// </summary>
    public PetCommit_s(Bright.Serialization.ByteBuf _buf) 
    {
        PetId = _buf.ReadInt();
        Count = _buf.ReadInt();
    }

    public static PetCommit_s DeserializePetCommit_s(Bright.Serialization.ByteBuf _buf)
    {
        return new PetCommit_s(_buf);
    }

    public int PetId { get; private set; }
    public int Count { get; private set; }

    /// <summary>
    /// Type id that GetTypeId returns for this row class.
    /// </summary>
    public const int __ID__ = 447984586;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// PetId 12 with Count 3 prints as { PetId:12,Count:3,}.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "PetId:" + PetId + ","
        + "Count:" + Count + ","
        + "}";
    }
}

}
