// Config row written for the config runtime replacement from what its callers read; the columns after Id are
// what the game server stand-in draws from.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Row giving an integer Id, a MinRank and MaxRank pair and a list of Award_s entries.
/// </summary>
public sealed class LegacyOfTheLostRankConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads Id, MinRank, MaxRank, then the Awards list, whose count is capped at _buf.Size before
    /// that many awards are read.
    /// </summary>
    public LegacyOfTheLostRankConfig(Bright.Serialization.ByteBuf _buf) 
    {
        Id = _buf.ReadInt();
        MinRank = _buf.ReadInt();
        // MaxRank is read right after MinRank; nothing in this row checks that MinRank is not
        // above MaxRank.
        MaxRank = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);Awards = new System.Collections.Generic.List<Award_s>(n);for(var i = 0 ; i < n ; i++) { Award_s _e;  _e = Award_s.DeserializeAward_s(_buf); Awards.Add(_e);}}
    }

    public static LegacyOfTheLostRankConfig DeserializeLegacyOfTheLostRankConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new LegacyOfTheLostRankConfig(_buf);
    }

    public int Id { get; private set; }
    public int MinRank { get; private set; }
    public int MaxRank { get; private set; }
    public System.Collections.Generic.List<Award_s> Awards { get; private set; }

    /// <summary>
    /// Fixed type identifier returned by GetTypeId.
    /// </summary>
    public const int __ID__ = 984465253;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Does nothing; tables are not read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        return "{ "
        + "Id:" + Id + ","
        + "MinRank:" + MinRank + ","
        + "MaxRank:" + MaxRank + ","
        + "Awards:" + Awards + ","
        + "}";
    }
}

}
