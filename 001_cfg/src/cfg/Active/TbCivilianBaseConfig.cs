namespace cfg.Active
{ 
/// <summary>
/// Single-row settings for the Civilian event; its fields match the Apex table one to one.
/// </summary>
public class TbCivilianBaseConfig
{
    private readonly CivilianBaseConfig _data;

    public TbCivilianBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // The row count must be exactly 1; an empty or multi-row table throws.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = CivilianBaseConfig.DeserializeCivilianBaseConfig(_buf);
    }

    public int OpenLevel => _data.OpenLevel;
    /// <summary>
    /// 开启等级，小于的提示
    /// </summary>
    public string OpenLevelTip => _data.OpenLevelTip;
    /// <summary>
    /// 活动说明
    /// </summary>
    public string Description => _data.Description;
    /// <summary>
    /// 报名开始npc说话
    /// </summary>
    public string SigBeginTalk => _data.SigBeginTalk;
    /// <summary>
    /// 报名结束npc说话
    /// </summary>
    public string SigEndTalk => _data.SigEndTalk;
    /// <summary>
    /// 报名未读取时说话
    /// </summary>
    public string SigReadEndTalk => _data.SigReadEndTalk;
    /// <summary>
    /// A long, while the other time parts are ints; which point in time it counts from is not
    /// shown.
    /// </summary>
    public long BeginTime => _data.BeginTime;
    /// <summary>
    /// 消耗货币
    /// </summary>
    public int CoinId => _data.CoinId;
    /// <summary>
    /// 第几周开始活动
    /// </summary>
    public int SeaWeek => _data.SeaWeek;
    /// <summary>
    /// 报名天数
    /// </summary>
    public System.Collections.Generic.List<int> SigWday => _data.SigWday;
    /// <summary>
    /// 报名开始时
    /// </summary>
    public int SigBHour => _data.SigBHour;
    /// <summary>
    /// 报名开始分
    /// </summary>
    public int SigBMin => _data.SigBMin;
    /// <summary>
    /// The seconds part of the sign-up start, along with SigBHour and SigBMin.
    /// </summary>
    public int SigBSec => _data.SigBSec;
    /// <summary>
    /// 报名结束时
    /// </summary>
    public int SigEHour => _data.SigEHour;
    /// <summary>
    /// 报名结束分
    /// </summary>
    public int SigEMin => _data.SigEMin;
    /// <summary>
    /// The seconds part of the sign-up end, along with SigEHour and SigEMin.
    /// </summary>
    public int SigESec => _data.SigESec;
    /// <summary>
    /// 报名所需金额
    /// </summary>
    public int SigCost => _data.SigCost;
    /// <summary>
    /// 报名排队上线
    /// </summary>
    public int SigLine => _data.SigLine;
    public int WarpMapid => _data.WarpMapid;
    public int WarpFloor => _data.WarpFloor;
    public int WarpX => _data.WarpX;
    public int WarpY => _data.WarpY;
    /// <summary>
    /// Lower limit for team name length; NameMaxLen is the upper limit.
    /// </summary>
    public int NameMinLen => _data.NameMinLen;
    /// <summary>
    /// 队伍名字最大长度
    /// </summary>
    public int NameMaxLen => _data.NameMaxLen;
    public int TeamCount => _data.TeamCount;
    public int PartCount => _data.PartCount;
    public int ReadSec => _data.ReadSec;
    public int BattleTimeout => _data.BattleTimeout;
    /// <summary>
    /// 战斗胜利获取积分
    /// </summary>
    public int BtWinScore => _data.BtWinScore;
    public int BtLoseScore => _data.BtLoseScore;
    /// <summary>
    /// 开启pk
    /// </summary>
    public int PkFirstScore => _data.PkFirstScore;
    /// <summary>
    /// 参与pk
    /// </summary>
    public int PkSecondScore => _data.PkSecondScore;
    /// <summary>
    /// 匹配为空提示文案
    /// </summary>
    public string MatchEmptyTip => _data.MatchEmptyTip;
    /// <summary>
    /// pk胜利输出文案
    /// </summary>
    public string PkWinTalk => _data.PkWinTalk;
    /// <summary>
    /// 开启pk输出文案
    /// </summary>
    public string PkFirstTalk => _data.PkFirstTalk;

    /// <summary>
    /// Call only after all tables are in _tables, because the row looks them up while resolving.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
