/*
 * Drives a team PVP ladder activity panel that shows the season, the champion, a virtual rank list
 * and a sign-up countdown. RefreshPVPSkyLadder is the entry point. It copies the sign-up weekdays
 * and times from one of two config tables, picked by ACTIVITY_OPEN_TYPE, then calls RefreshTime
 * and RefreshRank. RefreshTime finds the next window boundary, and OnTimeRefresh starts a
 * per-second Timer. That Timer's OnTimeCall redraws the label and calls RefreshTime again when the
 * count reaches zero, which chains the phases. Rank cells are filled on demand through the
 * LoopGridScroll callback, with one wrapper cached per pooled cell. Sign-up validates the team
 * before asking for a team name and sending the request.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg.Item;
using cfg.Active;
using T_Money = cfg.Award_s;
using cfg.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

public class Com_PVPSkyLadder : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_pvpskyladder.prefab";
    public ReferenceCollector collector;
    //---property define begin
    public GameObject m_Obj_Rank; //挑战榜
    public LoopGridScroll m_GRoll_RankList; //虚拟排行榜
    public Com_RankListPrefab m_Com_PVPRankListPrefab; //虚拟排行榜的一行列表prefab
    public GameObject m_Obj_RankEmpty; //null
    public TextMeshProUGUI m_Txt_Season; //赛季-S？
    public TextMeshProUGUI m_Txt_Champion; //冠军名称
    public TextMeshProUGUI m_Txt_SignUpTime; //报名时间
    public CustomButton m_Btn_SignUp; //报名
    public CustomButton m_Btn_ExchangeStory; //商店
    public CustomButton m_Btn_Tip; //提示按钮
    //---property define end

    private Action<string> tipsAction;
    private string m_Uid;
    List<Proto_RankInfo> m_RankListInfo;
    /// <summary>
    /// Rank row wrappers keyed by the cell GameObject's GetHashCode, so each pooled cell is
    /// initialized once and reused.
    /// </summary>
    Dictionary<int, Com_RankListPrefab> m_rankList;
    private int activityID = -1;
    private TbApexBaseConfig m_baseDataConfig;
    private TbCivilianBaseConfig m_civiBaseData;
    /// <summary>
    /// A single countdown Timer, created on first refresh, reset on later refreshes and destroyed
    /// in OnClear.
    /// </summary>
    private Timer m_Time;
    /// <summary>
    /// True while the current time is inside the sign-up window; it picks the countdown label.
    /// </summary>
    private bool m_isCanSignUp = false;

    private ACTIVITY_OPEN_TYPE PvpType;
    /// <summary>
    /// The weekdays are compared against (int)DayOfWeek, so 0 is Sunday, and they are checked in
    /// order 1, 2, 3, which finds the nearest day only if they ascend. The S and E fields are the
    /// window's start and end time of day.
    /// </summary>
    private int sigWday1, sigWday2, sigWday3, sigHourS, sigMinS, sigSecS, sigHourE, sigMinE, sigSecE;

    //---OnInit
    private void OnInit()
    {
        // Both tables are loaded once, so RefreshPVPSkyLadder and the click handlers can switch by
        // PvpType.
        m_baseDataConfig = Manager<cfg.ConfigManager>.Instance.GetTbApexBaseConfig();
        m_civiBaseData = Manager<cfg.ConfigManager>.Instance.GetTbCivilianBaseConfig();

        m_rankList = new Dictionary<int, Com_RankListPrefab>();

        m_Btn_Tip.onClick.AddListener(OnClickTips);
        m_Btn_SignUp.onClick.AddListener(OnClickSingUpCallback);
        m_Btn_ExchangeStory.onClick.AddListener(OnClickShopCallback);
        // The scroll asks for cell contents through this callback instead of building every row.
        m_GRoll_RankList.OnCellValid = SetRankListCellCallback;
        

    }
    //---clear
    private void OnClear()
    {

        if (m_RankListInfo != null)
        {
            m_RankListInfo.Clear();
            m_RankListInfo = null;
        }

        // Walks m_rankList without a null check, so OnClear needs a prior OnInit; afterwards the
        // map is null.
        foreach (var rank in m_rankList)
        {
            rank.Value.ClearGeneralObjects();

        }

        m_rankList.Clear();
        m_rankList = null;
        m_baseDataConfig = null;
        m_civiBaseData = null;
        // Releases the countdown timer along with the rest of the panel's state.
        m_Time?.Destroy();
        m_Time = null;
    }

    //---debug mode
    public string GetResPath() //获得prefab路径
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)   //根据物体初始化此类
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        //---property init...
        m_Obj_Rank = objs[0] as GameObject;
        m_GRoll_RankList = objs[1] as LoopGridScroll;
        m_Com_PVPRankListPrefab = new Com_RankListPrefab();
        m_Com_PVPRankListPrefab.InitGeneralObjects(objs[2] as ExportUI);
        m_Obj_RankEmpty = objs[3] as GameObject;
        m_Txt_Season = objs[4] as TextMeshProUGUI;
        m_Txt_Champion = objs[5] as TextMeshProUGUI;
        m_Txt_SignUpTime = objs[6] as TextMeshProUGUI;
        m_Btn_SignUp = objs[7] as CustomButton;
        m_Btn_ExchangeStory = objs[8] as CustomButton;
        m_Btn_Tip = objs[9] as CustomButton;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        //---property clear...
        m_Obj_Rank = null;
        m_GRoll_RankList = null;
        m_Com_PVPRankListPrefab.ClearGeneralObjects();
        m_Com_PVPRankListPrefab = null;
        m_Obj_RankEmpty = null;
        m_Txt_Season = null;
        m_Txt_Champion = null;
        m_Txt_SignUpTime = null;
        m_Btn_SignUp = null;
        m_Btn_ExchangeStory = null;
        m_Btn_Tip = null;
    }

    public void RefreshPVPSkyLadder(Proto_SC_Activity rInfo, string rUid, Action<string> action, ACTIVITY_OPEN_TYPE rType)
    {
        m_Uid = rUid;
        tipsAction = action;
        activityID = rInfo.ActivityId;
        PvpType = rType;

        // The normal case leaves the schedule fields at their previous values, which are 0 if no
        // other type was loaded first.
        switch (PvpType)
        {
            case ACTIVITY_OPEN_TYPE.pvpSky:
                sigWday1 = m_baseDataConfig.SigWday[0];
                sigWday2 = m_baseDataConfig.SigWday[1];
                sigWday3 = m_baseDataConfig.SigWday[2];
                sigHourS = m_baseDataConfig.SigBHour;
                sigMinS = m_baseDataConfig.SigBMin;
                sigSecS = m_baseDataConfig.SigBSec;
                sigHourE = m_baseDataConfig.SigEHour;
                sigMinE = m_baseDataConfig.SigEMin;
                sigSecE = m_baseDataConfig.SigESec;
                break;
            case ACTIVITY_OPEN_TYPE.wholePeople:
                sigWday1 = m_civiBaseData.SigWday[0];
                sigWday2 = m_civiBaseData.SigWday[1];
                sigWday3 = m_civiBaseData.SigWday[2];
                sigHourS = m_civiBaseData.SigBHour;
                sigMinS = m_civiBaseData.SigBMin;
                sigSecS = m_civiBaseData.SigBSec;
                sigHourE = m_civiBaseData.SigEHour;
                sigMinE = m_civiBaseData.SigEMin;
                sigSecE = m_civiBaseData.SigESec;
                break;
            case ACTIVITY_OPEN_TYPE.normal:
                break;

        }

        // Copies the entries into a new list, which the rank cells and click handlers index later.
        m_RankListInfo = new List<Proto_RankInfo>(rInfo.RankList.List);

        if (rInfo.SeaId > 0)
        {
            m_Txt_Season.text = string.Format("当前赛季：S{0}", rInfo.SeaId);
        }
        else
        {
            m_Txt_Season.text = string.Format("当前赛季：未开启");
        }


        RefreshTime();

        // An empty name shows the placeholder text instead of a champion.
        if (rInfo.SeaFirstName != string.Empty)
        {
            m_Txt_Champion.text = "赛季冠军名字：" + rInfo.SeaFirstName;
        }
        else
        {
            m_Txt_Champion.text = "赛季冠军名字：暂无";
        }


        RefreshRank();
    }

    private void RefreshTime()
    {
        // Local time shifted by TimeManager.GetCvsSTime() seconds; all schedule math uses this
        // shifted clock.
        var now = DateTime.Now.AddSeconds(TimeManager.GetCvsSTime());
        var currentDayOfWeek = now.DayOfWeek;
        int dataOfWeek = 0;
        // Uses >= so today counts. Example: today Tuesday (2), weekdays 1,3,5 gives 3 - 2 = 1 day
        // ahead. If all three are earlier than today the first weekday of next week is used.
        if (sigWday1 >= (int)currentDayOfWeek)
        {
            dataOfWeek = sigWday1 - (int)currentDayOfWeek;
        }
        else if (sigWday2 >= (int)currentDayOfWeek)
        {
            dataOfWeek = sigWday2 - (int)currentDayOfWeek;
        }
        else if (sigWday3 >= (int)currentDayOfWeek)
        {
            dataOfWeek = sigWday3 - (int)currentDayOfWeek;
        }
        else
        {
            dataOfWeek = sigWday1 + 7 - (int)currentDayOfWeek;
        }

        now = DateTime.Now.AddSeconds(TimeManager.GetCvsSTime());
        DateTime currentDateTime = now;
        // For example, dataOfWeek 1 with start 20:00:00 gives tomorrow at 20:00:00; the end time
        // is built the same way on the same day.
        DateTime targetDateTimeS = now.Date
            .AddDays(dataOfWeek)
            .AddHours(sigHourS)
            .AddMinutes(sigMinS)
            .AddSeconds(sigSecS);
        DateTime targetDateTimeE = now.Date
        .AddDays(dataOfWeek)
        .AddHours(sigHourE)
        .AddMinutes(sigMinE)
        .AddSeconds(sigSecE);
        // All three values are converted with the same local offset, so their differences are
        // correct seconds.
        long startDateTimeUnix = new DateTimeOffset(targetDateTimeS).ToUnixTimeSeconds();
        long endDateTimeTimeUnix = new DateTimeOffset(targetDateTimeE).ToUnixTimeSeconds();
        long currentDateTimeUnix = new DateTimeOffset(currentDateTime).ToUnixTimeSeconds();

        // Before the start, the countdown runs to the start and sign-up is off; inside the window,
        // it runs to the end and sign-up is on; past the end, the code below counts to the next
        // start.
        if (startDateTimeUnix > currentDateTimeUnix)
        {
            m_isCanSignUp = false;
            OnTimeRefresh(startDateTimeUnix, currentDateTimeUnix);
            return;
        }

        if (endDateTimeTimeUnix > currentDateTimeUnix)
        {
            m_isCanSignUp = true;
            OnTimeRefresh(endDateTimeTimeUnix, currentDateTimeUnix);
            return;
        }

        m_isCanSignUp = false;

        // Window already over: same search with a strict >, skipping today. If every weekday is
        // today or earlier, the first weekday of next week is used.
        int weeksNum = 0;
        if (sigWday1 > (int)currentDayOfWeek)
        {
            weeksNum = sigWday1 - (int)currentDayOfWeek;
        }
        else if (sigWday2 > (int)currentDayOfWeek)
        {
            weeksNum = sigWday2 - (int)currentDayOfWeek;
        }
        else if (sigWday3 > (int)currentDayOfWeek)
        {
            weeksNum = sigWday3 - (int)currentDayOfWeek;
        }
        else
        {
            weeksNum = sigWday1 + 7 - (int)currentDayOfWeek;
        }

        // For example, it is Friday (5) with weekdays 1, 3, 5 and the window closed: 1 + 7 - 5 = 3
        // days ahead, so the next Monday at the start time.
        var date = currentDateTime.Date
            .AddDays(weeksNum)
            .AddHours(sigHourS)
            .AddMinutes(sigMinS)
            .AddSeconds(sigSecS);
        long nextDateTimeUnix = new DateTimeOffset(date).ToUnixTimeSeconds();
        OnTimeRefresh(nextDateTimeUnix, currentDateTimeUnix);

    }

    void OnTimeCall()
    {
        // CurLoopTimes is read as the remaining seconds and split into days, hours and minutes.
        var timeSpan = TimeSpan.FromSeconds(m_Time.CurLoopTimes);

        string tips = m_isCanSignUp ? "距离截止报名" : "距离开始报名";
        // Seconds are not shown; for example, 90061 seconds displays as 01天01时01分.
        m_Txt_SignUpTime.text = string.Format("{0}：{1:D2}天{2:D2}时{3:D2}分"
        , tips,
        timeSpan.Days,
        timeSpan.Hours,
        timeSpan.Minutes);



        // At zero, RefreshTime recomputes the next boundary and resets the same timer, moving from
        // the start countdown to the end countdown and on to the next week.
        if (m_Time.CurLoopTimes == 0)
        {
            RefreshTime();
        }

    }

    void OnTimeRefresh(long nextTimestamp, long currentTimestamp)
    {
        // The gap to the next boundary is at most about a week, which fits an int.
        var latestTimes = (int)(nextTimestamp - currentTimestamp);
        var timeSpan = TimeSpan.FromSeconds(latestTimes);
        string tips = m_isCanSignUp ? "距离截止报名" : "距离开始报名";
        m_Txt_SignUpTime.text = string.Format("{0}：{1:D2}天{2:D2}时{3:D2}分"
        , tips,
        timeSpan.Days,
        timeSpan.Hours,
        timeSpan.Minutes);

        if (m_Time == null)
        {
            // Created only once; later refreshes just reset the loop count before the restart
            // below.
            m_Time = Timer.Create(OnTimeCall, 1.0f, latestTimes, false, 1.0f);
        }
        else
        {
            m_Time.SetLoop(latestTimes);
        }

        m_Time.ReStart();

        // The button is enabled and titled on every refresh whatever m_isCanSignUp is;
        // OnClickSingUpCallback does its own team checks.
        m_Btn_SignUp.enabled = true;
        m_Btn_SignUp.Title.text = "报名参赛";

    }

    void OnClickTips()
    {
        // Any type other than pvpSky, including normal, shows the civilian table's description.
        string tip = PvpType == ACTIVITY_OPEN_TYPE.pvpSky ? m_baseDataConfig.Description : m_civiBaseData.Description;

        tipsAction?.Invoke(tip);
    }

    void RefreshRank()
    {
        if (m_RankListInfo != null && m_RankListInfo.Count > 0)
        {
            // Load takes the row count; the scroll then calls SetRankListCellCallback for the
            // cells it shows.
            m_GRoll_RankList.Load(m_RankListInfo.Count);
            m_GRoll_RankList.gameObject.SetActive(true);
            m_Obj_RankEmpty.gameObject.SetActive(false);
        }
        else
        {
            m_GRoll_RankList.gameObject.SetActive(false);
            m_Obj_RankEmpty.gameObject.SetActive(true);
        }
    }

    void SetRankListCellCallback(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        // The same pooled GameObject gives the same key, so scrolling reuses its wrapper instead
        // of rebinding references.
        int hashCode = rObj.GetHashCode();
        Com_RankListPrefab rankData;

        if (m_rankList.ContainsKey(hashCode))
        {
            rankData = m_rankList[hashCode];
        }
        else
        {
            rankData = new Com_RankListPrefab();
            rankData.InitGeneralObjects(rObj);
            m_rankList.Add(hashCode, rankData);
        }
        // The old listener is removed first, so a recycled cell opens only the player at its
        // current index.
        rankData.Button.onClick.RemoveAllListeners();
        rankData.Button.onClick.AddListener(delegate ()
        {
            // index is captured per call, and m_RankListInfo is read at click time to look up that
            // row's Cdkey.
            PlayerDataHolder.initQueryCharacterInfo(m_RankListInfo[index].Cdkey, null, OnClickItemCallBack);

        });


        rankData.collector.gameObject.SetActive(true);
        var img = rObj.GetComponent<Image>();
        // Alternates backgrounds by rank: rank 1 (index 0) gets bg_figure_02, and rank 2 gets
        // bg_figure_01.
        if ((index + 1) % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");

        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");

        }
        // Ranks are 1-based, so index 0 is passed as rank 1.
        rankData.SetEffectByRanking(index + 1);
        rankData.Name = m_RankListInfo[rIndex].Name;
        rankData.CustonText1 = m_RankListInfo[rIndex].Job;
        rankData.CustonText2 = m_RankListInfo[rIndex].Score.ToString();
    }

    /*
    *   玩家信息響應
    */
    void OnClickItemCallBack(Proto_PlayerInfo info)
    {
        PlayerInfoData data = new PlayerInfoData();
        data.info = info;
        data.ismid = true;
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(data, "");
    }

    void OnClickSingUpCallback()
    {
        // Team slot 0 is taken as the leader; a null array or slot, or UseFlag 0 there, counts as
        // having no team.
        if (PlayerDataHolder.teamData == null || PlayerDataHolder.teamData[0] == null || PlayerDataHolder.teamData[0].UseFlag == 0)
        {
            Manager<NotifyManager>.Instance.Tip("需要组队才能报名", false);
            return;
        }

        // Only the player whose uid matches slot 0's player may sign up.
        if (PlayerDataHolder.teamData[0].Player.Uid != m_Uid)
        {
            Manager<NotifyManager>.Instance.Tip("队长才能报名", false);
            return;
        }

        // Counts the slots with UseFlag 1 as team members.
        int sum = 0;
        for (int i = 0; i < PlayerDataHolder.teamData.Length; i++)
        {
            var data = PlayerDataHolder.teamData[i];
            if (data != null && data.UseFlag == 1)
            {
                sum++;
            }
        }

        // Same table choice as the tips: for example, PartCount 3 with two members shows the tip
        // with 3 and stops.
        int partCount = PvpType == ACTIVITY_OPEN_TYPE.pvpSky ? m_baseDataConfig.PartCount : m_civiBaseData.PartCount;

        if (sum < partCount)
        {
            Manager<NotifyManager>.Instance.Tip(string.Format("最少需要{0}人才能报名",partCount), false);
            return;
        }


        // The sign-up request goes out only from the confirm callback, carrying the entered team
        // name with the stored activity id and uid.
        Manager<NotifyManager>.Instance.ShowChangeName("请输入战队的名字:",
                    "战队名字",
                    "请输入",
                    (string Str) =>
                    {
                        Manager<ActivityManager>.Instance.SendPVPSkyLadder("战队报名", activityID, m_Uid, Str, 0, 0);
                    },
                    ChangeNameData.ChangeNameType.PVPSkyLadderName, "确认", "取消");
    }

    void OnClickShopCallback()
    {
        UIManager.GetUIPanel<PVPSkyStoreExchangePanel>().Open(PvpType);
    }
}
