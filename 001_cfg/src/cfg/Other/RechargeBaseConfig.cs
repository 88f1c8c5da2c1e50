// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
public sealed class RechargeBaseConfig :  Bright.Config.BeanBase 
{
    public RechargeBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Reads an int and then two maps, each stored as a count followed by that many key/value
        // pairs; the first map has string values and the second has int values. Each count is
        // capped at _buf.Size before it sizes the dictionary, whose capacity is n*3/2, so 10 pairs
        // reserve 15 slots. Dictionary.Add throws on a repeated key, which fails the whole row.
        MagicCoreClustom = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);MagicClustomPlats = new System.Collections.Generic.Dictionary<string, string>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { string _k;  _k = _buf.ReadString(); string _v;  _v = _buf.ReadString(); MagicClustomPlats.Add(_k, _v);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);MagicCoreMaxClustom = new System.Collections.Generic.Dictionary<string, int>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { string _k;  _k = _buf.ReadString(); int _v;  _v = _buf.ReadInt(); MagicCoreMaxClustom.Add(_k, _v);}}
    }

    public static RechargeBaseConfig DeserializeRechargeBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new RechargeBaseConfig(_buf);
    }

    public int MagicCoreClustom { get; private set; }
    /// <summary>
    /// Filled only in the constructor, where its setter is used; zero pairs leave it empty rather
    /// than null.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> MagicClustomPlats { get; private set; }
    public System.Collections.Generic.Dictionary<string, int> MagicCoreMaxClustom { get; private set; }

    public const int __ID__ = -445607518;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Both maps are formatted by Bright.Common.StringUtil.CollectionToString, and every field, the
    /// last one included, ends with a comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "MagicCoreClustom:" + MagicCoreClustom + ","
        + "MagicClustomPlats:" + Bright.Common.StringUtil.CollectionToString(MagicClustomPlats) + ","
        + "MagicCoreMaxClustom:" + Bright.Common.StringUtil.CollectionToString(MagicCoreMaxClustom) + ","
        + "}";
    }
}

}
