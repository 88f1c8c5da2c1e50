// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row of three integers, three cost lists of Award_s, a RankMin integer and three strings, read
/// once from a ByteBuf.
/// </summary>
public sealed class LegacyOfTheLostBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Version, RunDay, FreDay, then OneCost, TenCost and NineCost, then RankMin and the
    /// three strings; each list's count is capped at _buf.Size, and the next field begins right
    /// after that list's last award.
    /// </summary>
    public LegacyOfTheLostBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Version = _buf.ReadInt();
        RunDay = _buf.ReadInt();
        FreDay = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);OneCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); OneCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);TenCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); TenCost.Add(_e);}}
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);NineCost = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); NineCost.Add(_e);}}
        // RankMin is read only after all three cost lists, so a wrong count in any of them shifts
        // this read and the strings after it.
        RankMin = _buf.ReadInt();
        DrawTitle = _buf.ReadString();
        DrawMsg = _buf.ReadString();
        // DetialMsg is the last field and the last read this row makes from the buffer.
        DetialMsg = _buf.ReadString();
    }

    public static LegacyOfTheLostBaseConfig DeserializeLegacyOfTheLostBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LegacyOfTheLostBaseConfig(_buf);
    }

    public int Version { get; private set; }
    public int RunDay { get; private set; }
    public int FreDay { get; private set; }
    public System.Collections.Generic.List<Award_s> OneCost { get; private set; }
    public System.Collections.Generic.List<Award_s> TenCost { get; private set; }
    public System.Collections.Generic.List<Award_s> NineCost { get; private set; }
    public int RankMin { get; private set; }
    public string DrawTitle { get; private set; }
    public string DrawMsg { get; private set; }
    public string DetialMsg { get; private set; }

    /// <summary>
    /// Fixed type identifier returned by GetTypeId.
    /// </summary>
    public const int __ID__ = -1072223670;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    /// <summary>
    /// Does nothing; DrawTitle, DrawMsg and DetialMsg are not passed to the translator.
    /// </summary>
    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// The three cost lists go through CollectionToString; every field is followed by a comma.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "Version:" + Version + ","
        + "RunDay:" + RunDay + ","
        + "FreDay:" + FreDay + ","
        + "OneCost:" + Bright.Common.StringUtil.CollectionToString(OneCost) + ","
        + "TenCost:" + Bright.Common.StringUtil.CollectionToString(TenCost) + ","
        + "NineCost:" + Bright.Common.StringUtil.CollectionToString(NineCost) + ","
        + "RankMin:" + RankMin + ","
        + "DrawTitle:" + DrawTitle + ","
        + "DrawMsg:" + DrawMsg + ","
        + "DetialMsg:" + DetialMsg + ","
        + "}";
    }
}

}
