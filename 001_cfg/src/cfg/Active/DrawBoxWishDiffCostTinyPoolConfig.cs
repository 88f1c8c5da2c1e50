// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row carrying only Id, read in the constructor and fixed afterwards through the private setter.
/// </summary>
public sealed class DrawBoxWishDiffCostTinyPoolConfig :  Bright.Config.BeanBase 
{
    public DrawBoxWishDiffCostTinyPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
    }

    public static DrawBoxWishDiffCostTinyPoolConfig DeserializeDrawBoxWishDiffCostTinyPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DrawBoxWishDiffCostTinyPoolConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// Fixed type id that GetTypeId returns, letting BeanBase holders identify this row type.
    /// </summary>
    public const int __ID__ = 1040006624;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; there are no strings for translator to change.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // For Id 30 the output is "{ Id:30,}".
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
