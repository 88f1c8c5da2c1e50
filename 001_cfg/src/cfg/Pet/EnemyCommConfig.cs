// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Pet
{
public sealed class EnemyCommConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads one int as ENEMYID; the row occupies exactly those bytes, so the next row begins right
    /// after them.
    /// </summary>
    public EnemyCommConfig(Bright.Serialization.ByteBuf _buf) 
    {
        ENEMYID = _buf.ReadInt();
    }

    public static EnemyCommConfig DeserializeEnemyCommConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EnemyCommConfig(_buf);
    }

    public int ENEMYID { get; private set; }

    public const int __ID__ = 1532978045;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing; any table map, even null, is accepted.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Trailing comma included, so ENEMYID 42 prints as "{ ENEMYID:42,}".
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "ENEMYID:" + ENEMYID + ","
        + "}";
    }
}

}
