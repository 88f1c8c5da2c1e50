// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Other
{
/// <summary>
/// Row bean with an OpenLevel and its tip text, a PetSlotMax, an Award_s cost list, an int weight
/// list and a Notice string, and no Id field.
/// </summary>
public sealed class PetSacrificeBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads an int, a string and an int, then the FlushSlotCost list, the FlushPoolWgt list and
    /// finally Notice. Each list count is capped by _buf.Size. A wrong element count in either list
    /// shifts where Notice is read from.
    /// </summary>
    public PetSacrificeBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        OpenLevel = _buf.ReadInt();
        OpenLevelTip = _buf.ReadString();
        PetSlotMax = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);FlushSlotCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); FlushSlotCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);FlushPoolWgt = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); FlushPoolWgt.Add(_e);}}
        // Notice is read last, after both lists.
        Notice = _buf.ReadString();
    }

    public static PetSacrificeBaseConfig DeserializePetSacrificeBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new PetSacrificeBaseConfig(_buf);
    }

    public int OpenLevel { get; private set; }
    public string OpenLevelTip { get; private set; }
    public int PetSlotMax { get; private set; }
    public System.Collections.Generic.List<Award_s> FlushSlotCost { get; private set; }
    public System.Collections.Generic.List<int> FlushPoolWgt { get; private set; }
    public string Notice { get; private set; }

    public const int __ID__ = -996844019;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so OpenLevelTip and Notice stay exactly as read.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Prints all six fields in read order, with both lists rendered by CollectionToString.
        return "{ "
        + "OpenLevel:" + OpenLevel + ","
        + "OpenLevelTip:" + OpenLevelTip + ","
        + "PetSlotMax:" + PetSlotMax + ","
        + "FlushSlotCost:" + Bright.Common.StringUtil.CollectionToString(FlushSlotCost) + ","
        + "FlushPoolWgt:" + Bright.Common.StringUtil.CollectionToString(FlushPoolWgt) + ","
        + "Notice:" + Notice + ","
        + "}";
    }
}

}
