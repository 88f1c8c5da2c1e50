// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
/// <summary>
/// Row bean pairing one Id with a list of ints. Both are set only in the constructor.
/// </summary>
public sealed class GemLvIdsConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, then a count capped by _buf.Size, then that many ints. A count of 2 followed by
    /// two ints gives Lvids two entries. A count of 0 gives an empty list, never null.
    /// </summary>
    public GemLvIdsConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Lvids = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); Lvids.Add(_e);}}
    }

    public static GemLvIdsConfig DeserializeGemLvIdsConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GemLvIdsConfig(_buf);
    }

    public int Id { get; private set; }
    public System.Collections.Generic.List<int> Lvids { get; private set; }

    public const int __ID__ = -1602961774;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // For Id 4 the text starts "{ Id:4,Lvids:" and ends with ",}".
        return "{ "
        + "Id:" + Id + ","
        + "Lvids:" + Bright.Common.StringUtil.CollectionToString(Lvids) + ","
        + "}";
    }
}

}
