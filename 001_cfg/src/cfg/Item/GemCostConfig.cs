// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
/// <summary>
/// Sealed row bean holding one Lv entry with two int pairs, Xlrate/Xlmb and Sjrate/Sjmb, and two
/// Award_s cost lists. Only the constructor sets these properties, and their setters are private.
/// </summary>
public sealed class GemCostConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads the fields strictly in declaration order from the buffer's current position, so this
    /// order must match the byte layout of the data. Each list first reads a count and caps it with
    /// Min against _buf.Size. For example, a count of 3 with Size 50 reads three Award_s, while a
    /// count of 900 with Size 50 reads only 50.
    /// </summary>
    public GemCostConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Lv = _buf.ReadInt();
        Xlrate = _buf.ReadInt();
        Xlmb = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);XlCostItem = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); XlCostItem.Add(_e);}}
        Sjrate = _buf.ReadInt();
        Sjmb = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);SjCostItem = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); SjCostItem.Add(_e);}}
    }

    /// <summary>
    /// Wraps the constructor and advances the same buffer, so rows stored back to back must be read
    /// by consecutive calls.
    /// </summary>
    public static GemCostConfig DeserializeGemCostConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new GemCostConfig(_buf);
    }

    public int Lv { get; private set; }
    public int Xlrate { get; private set; }
    public int Xlmb { get; private set; }
    public System.Collections.Generic.List<Award_s> XlCostItem { get; private set; }
    public int Sjrate { get; private set; }
    public int Sjmb { get; private set; }
    public System.Collections.Generic.List<Award_s> SjCostItem { get; private set; }

    /// <summary>
    /// Constant returned by GetTypeId; every GemCostConfig instance reports this same value.
    /// </summary>
    public const int __ID__ = -1952892851;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Builds text such as "{ Lv:1,Xlrate:...,}" with a trailing comma before the closing brace.
    /// Both lists go through CollectionToString.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Lv:" + Lv + ","
        + "Xlrate:" + Xlrate + ","
        + "Xlmb:" + Xlmb + ","
        + "XlCostItem:" + Bright.Common.StringUtil.CollectionToString(XlCostItem) + ","
        + "Sjrate:" + Sjrate + ","
        + "Sjmb:" + Sjmb + ","
        + "SjCostItem:" + Bright.Common.StringUtil.CollectionToString(SjCostItem) + ","
        + "}";
    }
}

}
