// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row with two cost lists of Award_s, an integer LastDay and a Message string; unlike most rows
/// here it has no Id field.
/// </summary>
public sealed class LayerBoxBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads SingleCost and TenCost first, each with a count capped at _buf.Size, then LastDay and
    /// Message; the TenCost count sits right after the last SingleCost award, and a zero count
    /// yields an empty list rather than null.
    /// </summary>
    public LayerBoxBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);SingleCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); SingleCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);TenCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); TenCost.Add(_e);}}
        // LastDay is read only after every TenCost award, so a wrong TenCost count shifts this
        // read and Message.
        LastDay = _buf.ReadInt();
        Message = _buf.ReadString();
    }

    public static LayerBoxBaseConfig DeserializeLayerBoxBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LayerBoxBaseConfig(_buf);
    }

    public System.Collections.Generic.List<Award_s> SingleCost { get; private set; }
    public System.Collections.Generic.List<Award_s> TenCost { get; private set; }
    public int LastDay { get; private set; }
    public string Message { get; private set; }

    public const int __ID__ = -1552596309;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; Message is not passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Both lists go through CollectionToString.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "SingleCost:" + Bright.Common.StringUtil.CollectionToString(SingleCost) + ","
        + "TenCost:" + Bright.Common.StringUtil.CollectionToString(TenCost) + ","
        + "LastDay:" + LastDay + ","
        + "Message:" + Message + ","
        + "}";
    }
}

}
