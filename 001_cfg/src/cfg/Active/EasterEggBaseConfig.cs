// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row with no Id field: three Award_s lists, one int, three int-to-int dictionaries and one int
/// list, all read in the constructor.
/// </summary>
public sealed class EasterEggBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads the fields in declaration order. Every list and dictionary starts with a stored count
    /// capped at _buf.Size, and the next field begins right after its last element, so the reads
    /// must stay in this order.
    /// </summary>
    public EasterEggBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);EggCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); EggCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);EggReward = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); EggReward.Add(_e);}}
        LastDay = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);OpenCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); OpenCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);FirstDraw = new System.Collections.Generic.Dictionary<int, int>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { int _k;  _k = _buf.ReadInt(); int _v;  _v = _buf.ReadInt(); FirstDraw.Add(_k, _v);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);FreeDraw = new System.Collections.Generic.Dictionary<int, int>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { int _k;  _k = _buf.ReadInt(); int _v;  _v = _buf.ReadInt(); FreeDraw.Add(_k, _v);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ProtectDraw = new System.Collections.Generic.Dictionary<int, int>(n * 3 / 2);for(var i = 0 ; i < n ; i++) { int _k;  _k = _buf.ReadInt(); int _v;  _v = _buf.ReadInt(); ProtectDraw.Add(_k, _v);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ProtectArgs = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); ProtectArgs.Add(_e);}}
    }

    public static EasterEggBaseConfig DeserializeEasterEggBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EasterEggBaseConfig(_buf);
    }

    public System.Collections.Generic.List<Award_s> EggCost { get; private set; }
    public System.Collections.Generic.List<Award_s> EggReward { get; private set; }
    /// <summary>
    /// LastDay is the only single-value field, read between EggReward and OpenCost.
    /// </summary>
    public int LastDay { get; private set; }
    public System.Collections.Generic.List<Award_s> OpenCost { get; private set; }
    /// <summary>
    /// Built from count pairs, each a ReadInt key followed by a ReadInt value, with an initial
    /// capacity of n * 3 / 2; a count of 4 gives 6. A repeated key makes Dictionary.Add throw
    /// ArgumentException, which stops construction of the row.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> FirstDraw { get; private set; }
    /// <summary>
    /// Read exactly like FirstDraw, and a repeated key throws in the same way.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> FreeDraw { get; private set; }
    /// <summary>
    /// Same layout again: a count, then a key int and a value int for each entry.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> ProtectDraw { get; private set; }
    /// <summary>
    /// Plain int list read last; an empty stored list yields an empty, non-null list.
    /// </summary>
    public System.Collections.Generic.List<int> ProtectArgs { get; private set; }

    public const int __ID__ = -1854166288;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Leaves the row unchanged; there are no string fields for translator to act on.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Every collection, dictionaries included, is formatted through
        // StringUtil.CollectionToString; LastDay prints as a number.
        return "{ "
        + "EggCost:" + Bright.Common.StringUtil.CollectionToString(EggCost) + ","
        + "EggReward:" + Bright.Common.StringUtil.CollectionToString(EggReward) + ","
        + "LastDay:" + LastDay + ","
        + "OpenCost:" + Bright.Common.StringUtil.CollectionToString(OpenCost) + ","
        + "FirstDraw:" + Bright.Common.StringUtil.CollectionToString(FirstDraw) + ","
        + "FreeDraw:" + Bright.Common.StringUtil.CollectionToString(FreeDraw) + ","
        + "ProtectDraw:" + Bright.Common.StringUtil.CollectionToString(ProtectDraw) + ","
        + "ProtectArgs:" + Bright.Common.StringUtil.CollectionToString(ProtectArgs) + ","
        + "}";
    }
}

}
