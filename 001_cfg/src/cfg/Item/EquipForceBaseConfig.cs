// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
public sealed class EquipForceBaseConfig :  Bright.Config.BeanBase 
{
    public EquipForceBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // The layout is read in order: OpenLevel, OpenLevelTip, Itemid, a size-prefixed RefineCost
        // list, then IntensifyValue. IntensifyValue is read only after every RefineCost entry.
        OpenLevel = _buf.ReadInt();
        OpenLevelTip = _buf.ReadString();
        // The RefineCost count is the smaller of its size prefix and _buf.Size. A prefix of 2
        // reads two Award_s of three ints each before IntensifyValue.
        Itemid = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);RefineCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); RefineCost.Add(_e);}}
        IntensifyValue = _buf.ReadInt();
    }

    public static EquipForceBaseConfig DeserializeEquipForceBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EquipForceBaseConfig(_buf);
    }

    public int OpenLevel { get; private set; }
    public string OpenLevelTip { get; private set; }
    public int Itemid { get; private set; }
    /// <summary>
    /// Assigned a new list in the constructor, even for a count of zero.
    /// </summary>
    public System.Collections.Generic.List<Award_s> RefineCost { get; private set; }
    public int IntensifyValue { get; private set; }

    public const int __ID__ = 1899833183;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so OpenLevelTip is not translated.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// RefineCost is formatted through StringUtil.CollectionToString, and every field ends with a
    /// comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "OpenLevel:" + OpenLevel + ","
        + "OpenLevelTip:" + OpenLevelTip + ","
        + "Itemid:" + Itemid + ","
        + "RefineCost:" + Bright.Common.StringUtil.CollectionToString(RefineCost) + ","
        + "IntensifyValue:" + IntensifyValue + ","
        + "}";
    }
}

}
