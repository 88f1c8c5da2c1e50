/*
 * Shows one of two ladder PVP activities, chosen by PVP_OPEN_TYPE, with its sign-up window, season
 * dates, rank board and the player's own rank. Open stores the activity message and type. OnShow
 * wires the buttons, loads both config tables and lets the account selector call OnChangeUid,
 * which requests activity info from ActivityManager. The reply arrives through OnEvent, which
 * updates m_Info and PvpType from the activity's Type and calls RefreshUi to rebuild the texts and
 * the scrolling rank list. m_Uid is set only in OnChangeUid and is the account used for requests,
 * the own-rank lookup and the captain check at sign-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using cfg;
using cfg.Active;
using Google.Protobuf.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class PvpLadderPanel : UIPanel
{
	public PvpLadderPanel() : base(EUILayer.PopUp, EUIRepelType.PvpLadderPanel, EUIRepelType.ActivityPanel, 0)
	{
		customRepelGroupId = 511;
	}
	
	//服务器配置信息
    private string m_Uid;
    /// <summary>
    /// Both config tables are read in OnShow and released in OnDestroy. PvpType picks which one
    /// RefreshUi, sign-up and the tips popup read.
    /// </summary>
    private TbApexBaseConfig m_baseDataConfig;
    private TbCivilianBaseConfig m_civiBaseData;

    //开启的报名类型
    private PVP_OPEN_TYPE PvpType;

    //开启报名时间相关
    private int sigWday1;
    private int sigWday2;
    private int sigWday3;
    /// <summary>
    /// Sign-up start and end clock parts are copied from the selected config in RefreshUi. Only the
    /// hours and minutes reach the displayed text.
    /// </summary>
    private int sigHourS;
    private int sigMinS;
    private int sigSecS;
    private int sigHourE;
    private int sigMinE;
    private int sigSecE;
    /// <summary>
    /// Holds the weekday names joined with 、. It is rebuilt on each RefreshUi for the current
    /// PvpType.
    /// </summary>
    private StringBuilder openTime;
    /// <summary>
    /// Season length in weeks as computed in RefreshUi. It is used to derive the season end date
    /// from the start date.
    /// </summary>
    private int seaWeek;

    //列表相关
    private Dictionary<int, Com_PVPRankListPrefab> m_rankList;

    //接口返回排行榜信息
    private List<Proto_RankInfo> m_RankListInfo;

    //信息
    private Proto_SC_Activity m_Info;

    //自己排名
    private int m_OnerIndex = 0;

    /// <summary>
    /// Stores the activity message and type before opening the panel, because RefreshUi reads both
    /// fields.
    /// </summary>
    public void Open(Proto_SC_Activity info, PVP_OPEN_TYPE rType)
    {
        m_Info = info;
        PvpType = rType;
        Open();
    }

    #region UI显示

    /// <summary>
    /// 初始显示处理
    /// </summary>
    protected override void OnShow()
    {
	    // Registers OnEvent for activity replies. These replies are what trigger RefreshUi.
	    TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(
		    OnEvent));
	    m_baseDataConfig = Manager<ConfigManager>.Instance.GetTbApexBaseConfig();
	    m_civiBaseData = Manager<ConfigManager>.Instance.GetTbCivilianBaseConfig();
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Tip.onClick.AddListener(OnClickTips);
        m_Btn_SignUp.onClick.AddListener(OnClickSingUpCallback);
        m_Btn_Exchange.onClick.AddListener(OnClickExchangeCallback);
        m_Btn_Awards.onClick.AddListener(OnClcikAwardsCallback);
        // The rank scroll calls SetRankListCellCallback for each visible cell, and m_rankList
        // caches one wrapper per cell object.
        m_GRoll_RankList.OnCellValid = SetRankListCellCallback;
        m_rankList = new Dictionary<int, Com_PVPRankListPrefab>();
        // The account selector reports the chosen uid through OnChangeUid, which sends the data
        // request.
        m_Com_Mulit.Init(OnChangeUid);
    }

    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);

        if (PvpType == PVP_OPEN_TYPE.wholePeople)
        {
            // wholePeople requests activity id 20 and pvpSky requests 15, the same ids the sign-up
            // request uses. Any other type sends nothing.
            Manager<ActivityManager>.Instance.SendActivity("活动信息", m_Uid, 20);
        }
        else if (PvpType == PVP_OPEN_TYPE.pvpSky)
        {
            Manager<ActivityManager>.Instance.SendActivity("活动信息", m_Uid, 15);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {
        // Each cached cell wrapper is cleared before the dictionary is dropped.
        foreach (var rl in m_rankList)
        {
            rl.Value.ClearGeneralObjects();
        }

        m_rankList.Clear();
        m_rankList = null;
        m_baseDataConfig = null;
        m_civiBaseData = null;
        if (m_RankListInfo != null)
        {
            m_RankListInfo.Clear();
            m_RankListInfo = null;
        }

        openTime = null;
    }

    private void OnEvent(ACTIVITY_TYPE_EVENT type, object _obj)
    {
	    // The payload is cast before the event type is checked, so every event on this channel
	    // must carry a Proto_SC_Activity.
	    Proto_SC_Activity obj = (Proto_SC_Activity) _obj;
	    if (type == ACTIVITY_TYPE_EVENT.ACTIVITY)
	    {
		    // Only the two ladder type names update m_Info and PvpType. Any other activity message
		    // still leads to RefreshUi, using the previous state.
		    switch (obj.Type)
		    {
			    case "巅峰争霸赛":
				    m_Info = obj;
				    PvpType = PVP_OPEN_TYPE.pvpSky;
				    break;

			    case "全民争霸赛":
				    m_Info = obj;
				    PvpType = PVP_OPEN_TYPE.wholePeople;
				    break;
		    }

		    RefreshUi();
	    }
    }

    #endregion

    #region 刷新UI显示

    /// <summary>
    /// 刷新界面显示
    /// </summary>
    public void RefreshUi()
    {
        // Any PvpType other than pvpSky shows the whole-people titles.
        m_Txt_Title.text = PvpType == PVP_OPEN_TYPE.pvpSky ? "巅峰争霸赛" : "全民争霸赛";
        m_Txt_MatchName.text = PvpType == PVP_OPEN_TYPE.pvpSky ? "巅峰争霸" : "全民争霸";
        switch (PvpType)
        {
            case PVP_OPEN_TYPE.pvpSky:
                 
                sigHourS = m_baseDataConfig.SigBHour;
                sigMinS = m_baseDataConfig.SigBMin;
                sigSecS = m_baseDataConfig.SigBSec;
                sigHourE = m_baseDataConfig.SigEHour;
                sigMinE = m_baseDataConfig.SigEMin;
                sigSecE = m_baseDataConfig.SigESec;
                // Uses integer division of season weeks by the number of sign-up weekdays. For
                // example, SeaWeek 8 with two weekdays gives 4, so the end date becomes start plus
                // 28 days. An empty SigWday list makes this division throw.
                seaWeek = m_baseDataConfig.SeaWeek / m_baseDataConfig.SigWday.Count;
                openTime = new StringBuilder();
                // Weekday names are joined with 、 and no trailing separator. For example, SigWday
                // {3, 7} gives 三、日.
                for (int i = 0; i < m_baseDataConfig.SigWday.Count; i++)
                {
                    if (i == 0)
                    {
                        openTime.Append(GetWeedDay(m_baseDataConfig.SigWday[i]));
                    }
                    else
                    {
                        openTime.Append("、").Append(GetWeedDay(m_baseDataConfig.SigWday[i]));
                    }
                }

                break;
            case PVP_OPEN_TYPE.wholePeople:
                 
                sigHourS = m_civiBaseData.SigBHour;
                sigMinS = m_civiBaseData.SigBMin;
                sigSecS = m_civiBaseData.SigBSec;
                sigHourE = m_civiBaseData.SigEHour;
                sigMinE = m_civiBaseData.SigEMin;
                sigSecE = m_civiBaseData.SigESec;
                seaWeek = m_civiBaseData.SeaWeek / m_civiBaseData.SigWday.Count;
                openTime = new StringBuilder();
                for (int i = 0; i < m_civiBaseData.SigWday.Count; i++)
                {
                    if (i == 0)
                    {
                        openTime.Append(GetWeedDay(m_civiBaseData.SigWday[i]));
                    }
                    else
                    {
                        openTime.Append("、").Append(GetWeedDay(m_civiBaseData.SigWday[i]));
                    }
                }

                break;
        }

        // Only the hours and minutes of the start and end are printed; the seconds fields are read
        // but not shown.
        m_Txt_SignUpTime.text = $"开放时间:<color=#dddf06>每周{openTime}{sigHourS.ToString("00")}:{sigMinS.ToString("00")}-{sigHourE.ToString("00")}:{sigMinE.ToString("00")}开始</color>";

        // SeaTime is Unix seconds, converted to local time as the season start. The end is the
        // start plus seaWeek weeks.
        var time = DateTimeOffset.FromUnixTimeSeconds(m_Info.SeaTime).LocalDateTime;

        var exyTime = time.AddDays(seaWeek * 7);
        m_Txt_Season.text = $"S{m_Info.SeaId}赛季 时间:<color=#dddf06>{time.ToString("yyyy:MM:dd")}-{exyTime.ToString("yyyy:MM:dd")}";

        // Loads one cell per rank entry; SetRankListCellCallback fills each cell's content.
        m_GRoll_RankList.Load(m_Info.RankList.List.Count);

        // C# evaluates arguments left to right, so GetOnerRankInfo runs first and m_OnerIndex
        // already holds the rank it just computed.
        m_Com_OnerPVPRank.SetData(GetOnerRankInfo(), m_OnerIndex);
    }

    /// <summary>
    /// 玩家排行榜信息
    /// </summary>
    /// <returns></returns>
    private Proto_RankInfo GetOnerRankInfo()
    {
        // GetOnerRankInfo gives a 1-based rank as a side effect. It is 0 whenever the player is
        // not on the board, and callers pass m_OnerIndex on as that rank. The player is matched by
        // Cdkey against the account selected through m_Uid.
        m_OnerIndex = 0;
        Proto_RankInfo rankInfo = null;
        foreach (var rl in m_Info.RankList.List)
		{
			m_OnerIndex += 1;
            if (rl.Cdkey == m_Uid)
            {
                rankInfo = rl;
                break;
            }
        }

        if (rankInfo == null)
        {
            // After a full loop with no match the counter equals the list length, so it is reset
            // here.
            m_OnerIndex = 0;
        }

        return rankInfo;
    }

    /// <summary>
    /// 转换天数
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    private string GetWeedDay(int day)
    {
        // This default is also returned for any day outside 1 to 7, so 0 or 8 read as 一.
        string change = "一";
        switch (day)
        {
            case 1:
                change = "一";
                break;
            case 2:
                change = "二";
                break;
            case 3:
                change = "三";
                break;
            case 4:
                change = "四";
                break;
            case 5:
                change = "五";
                break;
            case 6:
                change = "六";
                break;
            case 7:
                change = "日";
                break;
        }

        return change;
    }

    /// <summary>
    /// 排行榜榜单加载
    /// </summary>
    /// <param name="rIndex"></param>
    /// <param name="rObj"></param>
    private void SetRankListCellCallback(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        // Cells are keyed by their GameObject hash, so a recycled cell object keeps its wrapper
        // and InitGeneralObjects runs only once per object.
        int key = rObj.GetHashCode();
        Com_PVPRankListPrefab rankList;
        if (m_rankList.ContainsKey(key))
        {
            rankList = m_rankList[key];
        }
        else
        {
            rankList = new Com_PVPRankListPrefab();
            rankList.InitGeneralObjects(rObj);
            m_rankList.Add(key, rankList);
        }

        var rankInfo = m_Info.RankList.List;
        // The displayed rank is the 1-based position: index 0 shows as rank 1.
        rankList.SetData(rankInfo[index], index + 1);
    }
    
    #endregion
    
    #region Btn-Callback
    //报名按钮
    private void OnClickSingUpCallback()
    {
        // The first team slot must exist and be in use; it is treated as the captain slot.
        if (PlayerDataHolder.teamData == null || PlayerDataHolder.teamData[0] == null ||
            PlayerDataHolder.teamData[0].UseFlag == 0)
        {
            Manager<NotifyManager>.Instance.Tip("需要组队才能报名", false);
            return;
        }

        // Only when the selected account is the player in slot 0 may the team sign up.
        if (PlayerDataHolder.teamData[0].Player.Uid != m_Uid)
        {
            Manager<NotifyManager>.Instance.Tip("队长才能报名", false);
            return;
        }

        int playCount = 0;
        // Counts slots with UseFlag 1. For example, three used slots against a PartCount of 4
        // shows the minimum-size tip and stops.
        for (int i = 0; i < PlayerDataHolder.teamData.Length; i++)
        {
            if (PlayerDataHolder.teamData[i] != null && PlayerDataHolder.teamData[i].UseFlag == 1)
            {
                playCount += 1;
            }
        }

        int TeamCount = PvpType == PVP_OPEN_TYPE.pvpSky ? m_baseDataConfig.PartCount : m_civiBaseData.PartCount;
        if (playCount < TeamCount)
        {
            Manager<NotifyManager>.Instance.Tip($"最少需要{TeamCount}人才能报名", false);
            return;
        }

        // The team name is sent only from the dialog callback, with activity id 20 for wholePeople
        // and 15 otherwise.
        Manager<NotifyManager>.Instance.ShowChangeName("请输入战队的名字:", "战队名字", "请输入", (Str) =>
        {
            int actId = PvpType == PVP_OPEN_TYPE.wholePeople ? 20 : 15;
            Manager<ActivityManager>.Instance.SendPVPSkyLadder("战队报名", actId, m_Uid, Str);
        }, ChangeNameData.ChangeNameType.PVPSkyLadderName);
    }
    /// <summary>
    /// 提示弹框
    /// </summary>
    private void OnClickTips()
    {
        // Shows the selected config's description in the embedded tips component.
        string name = PvpType == PVP_OPEN_TYPE.pvpSky ? m_baseDataConfig.Description : m_civiBaseData.Description;
        m_Com_ActivityTips.collector.gameObject.SetActive(true);
        m_Com_ActivityTips.m_Txt_Message.text = name;
    }
    
    /// <summary>
    /// 跳转兑换界面
    /// </summary>
    private void OnClickExchangeCallback()
    {
        if (PvpType == PVP_OPEN_TYPE.wholePeople)
        {
            Manager<ActivityManager>.Instance.SendActivity("活动信息", m_Uid, 15);
        }
        else if (PvpType == PVP_OPEN_TYPE.pvpSky)
        {
            Manager<ActivityManager>.Instance.SendActivity("活动信息", m_Uid, 20);
        }
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    private void OnClcikAwardsCallback()
    {
        // Passes a copy of the rank list. GetOnerRankInfo is evaluated before m_OnerIndex is read,
        // so the passed rank matches the returned entry.
        UIManager.GetUIPanel<PvpLadderRankListPanel>().Open(m_Info.RankList.List.ToList(),GetOnerRankInfo(), m_OnerIndex);
    }
    #endregion
}
