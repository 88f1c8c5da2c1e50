namespace cfg.Active
{ 
/// <summary>
/// Single-row settings for the Apex team sign-up and ranked-battle event.
/// </summary>
public class TbApexBaseConfig
{
    private readonly ApexBaseConfig _data;

    public TbApexBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // Exactly one row is required; any other count throws and loading stops.
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = ApexBaseConfig.DeserializeApexBaseConfig(_buf);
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
    /// Read as a long, unlike the other int time fields; what it is measured from is not shown
    /// here.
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
    /// Together with SigBHour and SigBMin, this sets the second of the sign-up start time.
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
    /// Together with SigEHour and SigEMin, this sets the second of the sign-up end time.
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
    /// Must run after every table is loaded, because the row looks up other tables by name in
    /// _tables.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    /// <summary>
    /// Whether the talk and tip strings get translated depends on the row's own TranslateText.
    /// </summary>
    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
