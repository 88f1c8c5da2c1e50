// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class EnemyGroupConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Consumes exactly one int, GROUPID, from the buffer and nothing else, so the reader moves
    /// straight on to the next row.
    /// </summary>
    public EnemyGroupConfig(Bright.Serialization.ByteBuf _buf) 
    {
        GROUPID = _buf.ReadInt();
    }

    public static EnemyGroupConfig DeserializeEnemyGroupConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EnemyGroupConfig(_buf);
    }

    public int GROUPID { get; private set; }

    public const int __ID__ = -1442623886;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty body; the argument is never read, so null is accepted.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// GROUPID 9 renders as "{ GROUPID:9,}", with a comma even after the only field.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "GROUPID:" + GROUPID + ","
        + "}";
    }
}

}
