/*
 * Decodes one area settings record from a ByteBuf in a fixed sequence: the open level, its tip
 * text, a job-cap map, a work-time limit, a money map with double values, a skill list, and then
 * Hour1sec. Each read consumes bytes that the next read depends on, so the constructor's order
 * must match the data's layout exactly. Resolve and TranslateText have empty bodies. ToString
 * prints every field and formats the collections through StringUtil.
 */
using System;
using Bright.Serialization;
using System.Collections.Generic;



namespace cfg.Other
{
public sealed class AreaBaseConfig :  Bright.Config.BeanBase 
{
    public const int __ID__ = 548736190;
    public override int GetTypeId() => __ID__;

    public AreaBaseConfig(ByteBuf _buf) 
    {
        OpenLevel = _buf.ReadInt();
        OpenLevelTip = _buf.ReadString();
        {int n13 = System.Math.Min(_buf.ReadSize(), _buf.Size); JobMax = new System.Collections.Generic.Dictionary<int, int>(n13*3/2);for(var i13 = 0 ; i13 < n13 ; i13++) { int _k13;  _k13 = _buf.ReadInt(); int _v13;  _v13 = _buf.ReadInt(); JobMax.Add(_k13, _v13); }}
        WorkTimeMax = _buf.ReadInt();
        {int n17 = System.Math.Min(_buf.ReadSize(), _buf.Size); TakeMoney = new System.Collections.Generic.Dictionary<int, double>(n17*3/2);for(var i17 = 0 ; i17 < n17 ; i17++) { int _k17;  _k17 = _buf.ReadInt(); double _v17;  _v17 = _buf.ReadDouble(); TakeMoney.Add(_k17, _v17); }}
        {int n20 = System.Math.Min(_buf.ReadSize(), _buf.Size); Skills = new System.Collections.Generic.List<int>(n20);for(var i20 = 0 ; i20 < n20 ; i20++) { int __e20;  __e20 = _buf.ReadInt(); Skills.Add(__e20); }}
        Hour1sec = _buf.ReadInt();
    }

    public static AreaBaseConfig DeserializeAreaBaseConfig(ByteBuf _buf)
    {
        return new AreaBaseConfig(_buf);
    }

    public int OpenLevel { get; private set; }
    public string OpenLevelTip { get; private set; }
    /// <summary>
    /// Built in the constructor. The entry count is capped at the buffer Size and the capacity is
    /// count*3/2, so 2 entries reserve 3 slots. A duplicate key makes Dictionary.Add throw.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> JobMax { get; private set; }
    public int WorkTimeMax { get; private set; }
    /// <summary>
    /// Decoded the same way as JobMax, except that each value is read as a double instead of an
    /// int.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, double> TakeMoney { get; private set; }
    /// <summary>
    /// Its count is capped at the buffer Size like the maps, but the list reserves exactly that
    /// many slots, with no 3/2 factor.
    /// </summary>
    public System.Collections.Generic.List<int> Skills { get; private set; }
    public int Hour1sec { get; private set; }

    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "OpenLevel:" + OpenLevel + ","
        + "OpenLevelTip:" + OpenLevelTip + ","
        + "JobMax:" + Bright.Common.StringUtil.CollectionToString(JobMax) + ","
        + "WorkTimeMax:" + WorkTimeMax + ","
        + "TakeMoney:" + Bright.Common.StringUtil.CollectionToString(TakeMoney) + ","
        + "Skills:" + Bright.Common.StringUtil.CollectionToString(Skills) + ","
        + "Hour1sec:" + Hour1sec + ","
        + "}";
    }
}
}
