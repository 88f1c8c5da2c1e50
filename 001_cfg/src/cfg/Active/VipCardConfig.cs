// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class VipCardConfig :  Bright.Config.BeanBase 
{
    public VipCardConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Fields are read in serialized order: two strings, then three award lists, each prefixed
        // by a size. Changing this order would misread the rest of the row.
        Notice = _buf.ReadString();
        // Each list below uses the smaller of its size prefix and _buf.Size as its count. A prefix
        // of 0 gives an empty list, and the next list starts right after the last Award_s read.
        RightDiscrib = _buf.ReadString();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);DayGet = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); DayGet.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);MonthGet = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); MonthGet.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);ForeverGet = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); ForeverGet.Add(_e);}}
    }

    public static VipCardConfig DeserializeVipCardConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new VipCardConfig(_buf);
    }

    public string Notice { get; private set; }
    public string RightDiscrib { get; private set; }
    /// <summary>
    /// Assigned a new list in the constructor, even when the count is zero, as are MonthGet and
    /// ForeverGet.
    /// </summary>
    public System.Collections.Generic.List<Award_s> DayGet { get; private set; }
    public System.Collections.Generic.List<Award_s> MonthGet { get; private set; }
    public System.Collections.Generic.List<Award_s> ForeverGet { get; private set; }

    public const int __ID__ = -654303023;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so Notice and RightDiscrib are never passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// The lists are rendered with StringUtil.CollectionToString. Every field ends with a comma,
    /// including the last.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Notice:" + Notice + ","
        + "RightDiscrib:" + RightDiscrib + ","
        + "DayGet:" + Bright.Common.StringUtil.CollectionToString(DayGet) + ","
        + "MonthGet:" + Bright.Common.StringUtil.CollectionToString(MonthGet) + ","
        + "ForeverGet:" + Bright.Common.StringUtil.CollectionToString(ForeverGet) + ","
        + "}";
    }
}

}
