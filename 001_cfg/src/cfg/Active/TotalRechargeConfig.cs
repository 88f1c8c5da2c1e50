// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
public sealed class TotalRechargeConfig :  Bright.Config.BeanBase 
{
    public TotalRechargeConfig(Bright.Serialization.ByteBuf _buf) 
    {
        // Fields are read in serialized order: Id, NeedScore, then the award list. Reordering
        // these reads would misread every later field.
        Id = _buf.ReadInt();
        // After NeedScore comes a size followed by that many Award_s entries. The count used is
        // the smaller of that size and _buf.Size; for example, a size of 2 reads two awards of
        // three ints each.
        NeedScore = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);GoAward = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); GoAward.Add(_e);}}
    }

    public static TotalRechargeConfig DeserializeTotalRechargeConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new TotalRechargeConfig(_buf);
    }

    public int Id { get; private set; }
    public int NeedScore { get; private set; }
    /// <summary>
    /// Built in the constructor with a capacity equal to the count used, so a zero count gives an
    /// empty list.
    /// </summary>
    public System.Collections.Generic.List<Award_s> GoAward { get; private set; }

    public const int __ID__ = -1064433;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// The body is empty, so the table's TranslateText leaves these rows unchanged.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// Output looks like "{ Id:1,NeedScore:100,GoAward:...,}", with the list formatted by
    /// StringUtil.CollectionToString.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "NeedScore:" + NeedScore + ","
        + "GoAward:" + Bright.Common.StringUtil.CollectionToString(GoAward) + ","
        + "}";
    }
}

}
