// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class DrawBoxWishgoldPoolConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads only Id from the buffer; no other data belongs to this row.
    /// </summary>
    public DrawBoxWishgoldPoolConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
    }

    public static DrawBoxWishgoldPoolConfig DeserializeDrawBoxWishgoldPoolConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new DrawBoxWishgoldPoolConfig(_buf);
    }

    public int Id { get; private set; }

    /// <summary>
    /// Type id constant returned by GetTypeId.
    /// </summary>
    public const int __ID__ = -230845170;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Empty: the row holds no text, so translator is not invoked.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // With Id 11 the result is "{ Id:11,}".
        return "{ "
        + "Id:" + Id + ","
        + "}";
    }
}

}
