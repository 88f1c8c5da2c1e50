// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class EnemyTalkConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads a single int into ENEMYMSGID; no other bytes belong to this row.
    /// </summary>
    public EnemyTalkConfig(Bright.Serialization.ByteBuf _buf) 
    {
        ENEMYMSGID = _buf.ReadInt();
    }

    public static EnemyTalkConfig DeserializeEnemyTalkConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EnemyTalkConfig(_buf);
    }

    public int ENEMYMSGID { get; private set; }

    public const int __ID__ = -1496043235;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Takes no action, so the map passed in, null included, is ignored.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// ENEMYMSGID 100 prints "{ ENEMYMSGID:100,}"; the comma follows the only field as well.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "ENEMYMSGID:" + ENEMYMSGID + ","
        + "}";
    }
}

}
