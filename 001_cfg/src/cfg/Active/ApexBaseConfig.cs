// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Active
{
/// <summary>
/// Config row whose constructor reads thirty-five fields from a ByteBuf in declaration order.
/// Resolve and TranslateText do nothing for it.
/// </summary>
public sealed class ApexBaseConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// The reads follow the binary layout without field tags, so inserting, removing or reordering
    /// a read shifts every later field. Dropping the BeginTime read, for example, would make CoinId
    /// read the first bytes of that long.
    /// </summary>
    public ApexBaseConfig(Bright.Serialization.ByteBuf _buf) 
    {
        OpenLevel = _buf.ReadInt();
        OpenLevelTip = _buf.ReadString();
        Description = _buf.ReadString();
        SigBeginTalk = _buf.ReadString();
        SigEndTalk = _buf.ReadString();
        SigReadEndTalk = _buf.ReadString();
        // BeginTime is the only field read as a long; every other number here is read as an int.
        BeginTime = _buf.ReadLong();
        CoinId = _buf.ReadInt();
        // SigWday comes next in the buffer, as a count followed by that many ints.
        SeaWeek = _buf.ReadInt();
        {int n = System.Math.Min(_buf.ReadSize(), _buf.Size);SigWday = new System.Collections.Generic.List<int>(n);for(var i = 0 ; i < n ; i++) { int _e;  _e = _buf.ReadInt(); SigWday.Add(_e);}}
        SigBHour = _buf.ReadInt();
        SigBMin = _buf.ReadInt();
        SigBSec = _buf.ReadInt();
        SigEHour = _buf.ReadInt();
        SigEMin = _buf.ReadInt();
        SigESec = _buf.ReadInt();
        SigCost = _buf.ReadInt();
        SigLine = _buf.ReadInt();
        WarpMapid = _buf.ReadInt();
        WarpFloor = _buf.ReadInt();
        WarpX = _buf.ReadInt();
        WarpY = _buf.ReadInt();
        NameMinLen = _buf.ReadInt();
        NameMaxLen = _buf.ReadInt();
        TeamCount = _buf.ReadInt();
        PartCount = _buf.ReadInt();
        ReadSec = _buf.ReadInt();
        BattleTimeout = _buf.ReadInt();
        BtWinScore = _buf.ReadInt();
        BtLoseScore = _buf.ReadInt();
        PkFirstScore = _buf.ReadInt();
        PkSecondScore = _buf.ReadInt();
        MatchEmptyTip = _buf.ReadString();
        PkWinTalk = _buf.ReadString();
        PkFirstTalk = _buf.ReadString();
    }

    public static ApexBaseConfig DeserializeApexBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new ApexBaseConfig(_buf);
    }

    /// <summary>
    /// Setters are private, so values stay as the constructor read them.
    /// </summary>
    public int OpenLevel { get; private set; }
    public string OpenLevelTip { get; private set; }
    public string Description { get; private set; }
    public string SigBeginTalk { get; private set; }
    public string SigEndTalk { get; private set; }
    public string SigReadEndTalk { get; private set; }
    public long BeginTime { get; private set; }
    public int CoinId { get; private set; }
    public int SeaWeek { get; private set; }
    /// <summary>
    /// Built with a count clamped to _buf.Size, so a bad count cannot make the initial capacity
    /// exceed the buffer's size. A count of 2 followed by the ints 1 and 3 gives [1, 3].
    /// </summary>
    public System.Collections.Generic.List<int> SigWday { get; private set; }
    public int SigBHour { get; private set; }
    public int SigBMin { get; private set; }
    public int SigBSec { get; private set; }
    public int SigEHour { get; private set; }
    public int SigEMin { get; private set; }
    public int SigESec { get; private set; }
    public int SigCost { get; private set; }
    public int SigLine { get; private set; }
    public int WarpMapid { get; private set; }
    public int WarpFloor { get; private set; }
    public int WarpX { get; private set; }
    public int WarpY { get; private set; }
    public int NameMinLen { get; private set; }
    public int NameMaxLen { get; private set; }
    public int TeamCount { get; private set; }
    public int PartCount { get; private set; }
    public int ReadSec { get; private set; }
    public int BattleTimeout { get; private set; }
    public int BtWinScore { get; private set; }
    public int BtLoseScore { get; private set; }
    public int PkFirstScore { get; private set; }
    public int PkSecondScore { get; private set; }
    public string MatchEmptyTip { get; private set; }
    public string PkWinTalk { get; private set; }
    public string PkFirstTalk { get; private set; }

    /// <summary>
    /// Identifier returned by GetTypeId for this row type.
    /// </summary>
    public const int __ID__ = 678454803;
    public override int GetTypeId() => __ID__;

    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    public override string ToString()
    {
        // Lists every field as name:value with a trailing comma and prints SigWday through
        // StringUtil.CollectionToString. A null string field appears as empty text, because string
        // concatenation treats null as empty.
        return "{ "
        + "OpenLevel:" + OpenLevel + ","
        + "OpenLevelTip:" + OpenLevelTip + ","
        + "Description:" + Description + ","
        + "SigBeginTalk:" + SigBeginTalk + ","
        + "SigEndTalk:" + SigEndTalk + ","
        + "SigReadEndTalk:" + SigReadEndTalk + ","
        + "BeginTime:" + BeginTime + ","
        + "CoinId:" + CoinId + ","
        + "SeaWeek:" + SeaWeek + ","
        + "SigWday:" + Bright.Common.StringUtil.CollectionToString(SigWday) + ","
        + "SigBHour:" + SigBHour + ","
        + "SigBMin:" + SigBMin + ","
        + "SigBSec:" + SigBSec + ","
        + "SigEHour:" + SigEHour + ","
        + "SigEMin:" + SigEMin + ","
        + "SigESec:" + SigESec + ","
        + "SigCost:" + SigCost + ","
        + "SigLine:" + SigLine + ","
        + "WarpMapid:" + WarpMapid + ","
        + "WarpFloor:" + WarpFloor + ","
        + "WarpX:" + WarpX + ","
        + "WarpY:" + WarpY + ","
        + "NameMinLen:" + NameMinLen + ","
        + "NameMaxLen:" + NameMaxLen + ","
        + "TeamCount:" + TeamCount + ","
        + "PartCount:" + PartCount + ","
        + "ReadSec:" + ReadSec + ","
        + "BattleTimeout:" + BattleTimeout + ","
        + "BtWinScore:" + BtWinScore + ","
        + "BtLoseScore:" + BtLoseScore + ","
        + "PkFirstScore:" + PkFirstScore + ","
        + "PkSecondScore:" + PkSecondScore + ","
        + "MatchEmptyTip:" + MatchEmptyTip + ","
        + "PkWinTalk:" + PkWinTalk + ","
        + "PkFirstTalk:" + PkFirstTalk + ","
        + "}";
    }
}

}
