// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Item
{
public sealed class EquipForceCostConfig :  Bright.Config.BeanBase 
{
    public EquipForceCostConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Id comes first, then Cost: a size prefix followed by that many Award_s, with the count
        // capped at _buf.Size.
        Id = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Cost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Cost.Add(_e);}}
    }

    public static EquipForceCostConfig DeserializeEquipForceCostConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new EquipForceCostConfig(_buf);
    }

    public int Id { get; private set; }
    /// <summary>
    /// Its capacity is the count used, so a zero count gives an empty list rather than null.
    /// </summary>
    public System.Collections.Generic.List<Award_s> Cost { get; private set; }

    /// <summary>
    /// GetTypeId returns this value.
    /// </summary>
    public const int __ID__ = -1698552997;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so the translator is never called.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// For example, "{ Id:5,Cost:...,}", with the list formatted by StringUtil.CollectionToString.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "Cost:" + Bright.Common.StringUtil.CollectionToString(Cost) + ","
        + "}";
    }
}

}
