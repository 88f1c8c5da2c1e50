/*
 * Drives an activity screen with draws, a ranking and a participation bar. Open stores the server
 * snapshot, and OnShow wires the buttons and the activity event. The first uid reported by
 * m_Com_Mulit renders that snapshot through OnRefreshUI. Each later uid change, ranking click or
 * draw click sends a request through ActivityManager.SendMagicalRuins. The replies return as
 * MagicalRuins events, which OnEventCallback routes by their Type string: activity info refreshes
 * this panel, ranking data opens the rank list panel, and draw results open the award panel.
 * OnDestroy releases the character models, the tween and the countdown timer.
 */
using cfg.Active;
using DG.Tweening;
using Hotfix;
using System;
using System.Collections.Generic;
using TEngine;
using UnityEngine;
using UnityEngine.UI;

public class MagicalRuinsPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/magicalruinspanel/magicalruinspanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public TMPro.TextMeshProUGUI m_Txt_Time;
    public Com_Character m_Com_CharacterOne;
    public Com_Character m_Com_CharacterTwo;
    public Com_Character m_Com_CharacterThree;
    public CustomButton m_Btn_Detail;
    public Image m_Img_CenterMask;
    public Button m_Btn_OneBtn;
    public TMPro.TextMeshProUGUI m_Txt_One;
    public Image m_Img_One;
    public Button m_Btn_TenBtn;
    public TMPro.TextMeshProUGUI m_Txt_Ten;
    public Image m_Img_Ten;
    public Button m_Btn_Rankinglist;
    public Button m_Btn_AwardDetail;
    public Com_Currency m_Currency;
    public Com_ActivityTips m_Com_ActivityTips;

    // 数据
    private Proto_SC_LegacyOfTheLost m_data;
    // 角色模型
    private UICharacterEntity OneAnimSys;   // 第一名
    private UICharacterEntity TwoAnimsys;
    private UICharacterEntity ThreeAnimSys;

    /// <summary>
    /// This participation count fills the center bar completely; DoCenterTween clamps larger counts
    /// to it.
    /// </summary>
    private const int MaxCount = 50;
    // 运动动画
    private Tween tween;
    /// <summary>
    /// Loaded in OnShow. It supplies the tips text and the one-draw and ten-draw costs used by
    /// OnRefreshUI.
    /// </summary>
    private TbLegacyOfTheLostBaseConfig m_baseConfig;

    // 活动结束倒计时
    private Timer m_Time;
    // 选择的UID
    private string m_Uid;
    // 是否是第一次初始化
    private bool m_isFirst;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var rc = collector.ReferenceMap;
        m_Btn_Background = rc[0] as Button;
        m_Txt_Title = rc[1] as TMPro.TextMeshProUGUI;
        m_Btn_Close = rc[2] as CustomButton;
        m_Obj_TabList = rc[3] as GameObject;
        m_Tog_Tab_1 = rc[4] as CustomToggle;
        m_Tog_Tab_2 = rc[5] as CustomToggle;
        m_Tog_Tab_3 = rc[6] as CustomToggle;
        m_Tog_Tab_4 = rc[7] as CustomToggle;
        m_Tog_Tab_5 = rc[8] as CustomToggle;
        // Nested components are built here and bound to their own ExportUI slots.
        // ClearGeneralObjects clears each one before dropping its reference.
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(rc[9] as ExportUI);
        m_Obj_Default = rc[10] as GameObject;
        m_Txt_Time = rc[11] as TMPro.TextMeshProUGUI;
        m_Com_CharacterOne = new Com_Character();
        m_Com_CharacterOne.InitGeneralObjects(rc[12] as ExportUI);
        m_Com_CharacterTwo = new Com_Character();
        m_Com_CharacterTwo.InitGeneralObjects(rc[13] as ExportUI);
        m_Com_CharacterThree = new Com_Character();
        m_Com_CharacterThree.InitGeneralObjects(rc[14] as ExportUI);
        m_Btn_Detail = rc[15] as CustomButton;
        m_Img_CenterMask = rc[16] as Image;
        m_Btn_OneBtn = rc[17] as Button;
        m_Txt_One = rc[18] as TMPro.TextMeshProUGUI;
        m_Img_One = rc[19] as Image;
        m_Btn_TenBtn = rc[20] as Button;
        m_Txt_Ten = rc[21] as TMPro.TextMeshProUGUI;
        m_Img_Ten = rc[22] as Image;
        m_Btn_Rankinglist = rc[23] as Button;
        m_Btn_AwardDetail = rc[24] as Button;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(rc[25] as ExportUI);
        m_Com_ActivityTips = new Com_ActivityTips();
        m_Com_ActivityTips.InitGeneralObjects(rc[26] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Txt_Time = null;
        m_Com_CharacterOne.ClearGeneralObjects();
        m_Com_CharacterOne = null;
        m_Com_CharacterTwo.ClearGeneralObjects();
        m_Com_CharacterTwo = null;
        m_Com_CharacterThree.ClearGeneralObjects();
        m_Com_CharacterThree = null;
        m_Btn_Detail = null;
        m_Img_CenterMask = null;
        m_Btn_OneBtn = null;
        m_Txt_One = null;
        m_Img_One = null;
        m_Btn_TenBtn = null;
        m_Txt_Ten = null;
        m_Img_Ten = null;
        m_Btn_Rankinglist = null;
        m_Btn_AwardDetail = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Com_ActivityTips.ClearGeneralObjects();
        m_Com_ActivityTips = null;
    }

    public MagicalRuinsPanel() : base(EUILayer.Bg, EUIRepelType.RepelTypeExclusive, EUIRepelType.RepelTypeRepel)
    {
        customRepelGroupId = 511;
    }

    public void Open(Proto_SC_LegacyOfTheLost info)
    {
        m_data = info;
        // Makes the first uid callback render this info instead of asking the server for it again.
        m_isFirst = true;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "遗迹秘境";
        m_baseConfig = Manager<cfg.ConfigManager>.Instance.GetTbLegacyOfTheLostBaseConfig();
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Detail.onClick.AddListener(OnClickDetailCallback);
        // The subscription handle is passed to TrustEventHandle. Every server reply for this
        // screen arrives through OnEventCallback.
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEventCallback));
        m_Com_ActivityTips.m_Txt_Message.text = m_baseConfig.DetialMsg;
        // The three character entities are created before m_Com_Mulit.Init is called, so they
        // exist whenever the uid callback leads into OnRefreshUI, which writes player data into
        // them.
        OneAnimSys = new UICharacterEntity(m_Com_CharacterOne.ToCharacterDisplyer());
        TwoAnimsys = new UICharacterEntity(m_Com_CharacterTwo.ToCharacterDisplyer());
        ThreeAnimSys = new UICharacterEntity(m_Com_CharacterThree.ToCharacterDisplyer());
        m_Btn_AwardDetail.onClick.AddListener(OnClickAwardDetialCallback);
        m_Btn_Rankinglist.onClick.AddListener(OnClickRankingListCallback);
        m_Btn_OneBtn.onClick.AddListener(OnClickOneCallback);
        m_Btn_TenBtn.onClick.AddListener(OnClickTenCallback);
        m_Com_Mulit.Init(OnChangeUid);
    }

    protected override void OnDestroy()
    {

        // The null-conditional calls let OnDestroy run even if these were never created.
        OneAnimSys?.Destroy();
        OneAnimSys = null;
        TwoAnimsys?.Destroy();
        TwoAnimsys = null;
        ThreeAnimSys?.Destroy();
        ThreeAnimSys = null;
        if (tween != null)
        {
            // Kill(false) stops the bar animation without jumping it to its end value.
            tween.Kill(false);
            tween = null;

        }
        m_Time?.Destroy();
        m_Time = null;
    }

    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        // The currency display follows the selected uid on every change.
        m_Currency.SetUid(m_Uid);
        if (!m_isFirst)
            Manager<ActivityManager>.Instance.SendMagicalRuins(m_Uid, "活动信息", 0, 0);
        else
        {
            // 第一次使用Open的数据
            m_isFirst = false;
            OnRefreshUI();
        }
    }

    private void OnEventCallback(ACTIVITY_TYPE_EVENT rType, object rObj)
    {
        if (rType == ACTIVITY_TYPE_EVENT.MagicalRuins)
        {
            Proto_SC_LegacyOfTheLost data = (Proto_SC_LegacyOfTheLost)rObj;
            if (data.Type == "活动信息")
            {
                m_data = data;
                OnRefreshUI();
            }
            if (data.Type == "排行信息")
            {
                MagicalRuinsRankListPanel panel = UIManager.GetUIPanel<MagicalRuinsRankListPanel>();
                // An already open rank list is left as it is, so a repeated reply does not reopen
                // it.
                if (panel.eUIState != EUIState.Open)
                {
                    // The repeated fields are copied into new lists, and the rank panel keeps
                    // those lists.
                    panel.Open(new List<Proto_PlayerInfo>(data.Tops), new List<Proto_AwardList>(data.Alist), data.MyRank, data.DrawCount);
                }
            }
            if (data.Type == "抽奖结果")
            {
                MagicalRuinsAwardPanel panel = UIManager.GetUIPanel<MagicalRuinsAwardPanel>();
                if (panel.eUIState != EUIState.Open)
                {
                    panel.Open(new List<Proto_AwardData>(data.Prize));
                }
            }
        }
    }

    private void OnRefreshUI()
    {
        // 角色
        if (m_data.Tops.Count > 0)
        {
            // Each of the three podium slots is shown only when Tops has an entry at that
            // position. For example, two entries show slots one and two and hide slot three.
            OneAnimSys.SetPlayerInfoData(m_data.Tops[0]);
            m_Com_CharacterOne.collector.gameObject.SetActive(true);
        }
        else
            m_Com_CharacterOne.collector.gameObject.SetActive(false);

        if (m_data.Tops.Count > 1)
        {
            TwoAnimsys.SetPlayerInfoData(m_data.Tops[1]);
            m_Com_CharacterTwo.collector.gameObject.SetActive(true);
        }
        else
            m_Com_CharacterTwo.collector.gameObject.SetActive(false);

        if (m_data.Tops.Count > 2)
        {
            ThreeAnimSys.SetPlayerInfoData(m_data.Tops[2]);
            m_Com_CharacterThree.collector.gameObject.SetActive(true);
        }
        else
            m_Com_CharacterThree.collector.gameObject.SetActive(false);

        // 参与人数
        DoCenterTween();

        // 抽奖花费消耗
        if (m_data.Free)
            m_Txt_One.text = "免费抽取";
        else
        {
            int oneCost = m_baseConfig.OneCost[0].Count;
            // The cost is shown in units of 10000 (万) with integer division. A cost of 50000 shows
            // 5万, and 15000 shows 1万 because the remainder is dropped.
            m_Txt_One.text = $"{oneCost / 10000}万 抽取一次";
        }

            // The ten-draw label has no free case and always shows the configured cost.
            m_Txt_Ten.text = $"{m_baseConfig.TenCost[0].Count / 10000}万 抽取十次";

        // 活动剩余时间
        int time = m_data.Time - TimeManager.GetServerTime();
        // time is the remaining activity time in seconds. For example, 90000 shows 01天01时00分, and
        // leftover seconds are not shown.
        TimeSpan ts = TimeSpan.FromSeconds(time);
        m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>",ts.Days, ts.Hours, ts.Minutes);
        // The timer is created once and then reused. Later refreshes reset its loop count to the
        // new remaining seconds before restarting it.
        if (m_Time == null)
        {
            m_Time = Timer.Create(OnTimeCall, 1f, time, false, 1f);
        }
        else
        {
            m_Time.SetLoop(time);
        }
        m_Time.ReStart();
    }

    private void OnTimeCall()
    {
       
        // Reads the timer's CurLoopTimes as the remaining seconds and formats it the same way
        // OnRefreshUI does.
        TimeSpan ts = TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>", ts.Days, ts.Hours, ts.Minutes);
    }

    /// <summary>
    /// 滚动动画
    /// </summary>
    private void DoCenterTween()
    {
        // Pausing the earlier tween keeps two animations from writing the mask height at once
        // before the field is replaced.
        if (tween != null)
        {
            tween.Pause();
        }
        // Join is clamped to MaxCount and scaled to a 283-unit bar, and the float cast avoids
        // integer division. For example, 25 joins gives 141.5 and 80 joins gives 283.
        float height = ((m_data.Join > MaxCount ? MaxCount : m_data.Join) / (float)MaxCount) * 283f;
        // The animation starts from the mask rect's y value and moves currHeight to the target
        // over 2 seconds, copying it into sizeDelta.y on each update.
        float currHeight = m_Img_CenterMask.rectTransform.rect.y;
        tween = DOTween.To(() => currHeight, x => currHeight = x, height, 2f).OnUpdate(() =>
        {
            Vector2 size = m_Img_CenterMask.rectTransform.sizeDelta;
            size.y = currHeight;
            m_Img_CenterMask.rectTransform.sizeDelta = size;
        });

    }

    private void OnClickAwardDetialCallback()
    {
        // Opens the jackpot panel straight from config, with no server request.
        UIManager.GetUIPanel<MagicalRuinsJackpotPanel>().Open(Manager<cfg.ConfigManager>.Instance.GetTbLegacyOfTheLostPoolConfig().DataList);
    }

    private void OnClickRankingListCallback()
    {
        // The ranking and draw buttons only send requests tagged with the selected uid. Their
        // results are shown when the matching reply reaches OnEventCallback.
        Manager<ActivityManager>.Instance.SendMagicalRuins(m_Uid, "排行信息", 1, 100);
    }

    private void OnClickOneCallback()
    {
        Manager<ActivityManager>.Instance.SendMagicalRuins(m_Uid, "一次抽奖", 0, 0);
    }

    private void OnClickTenCallback()
    {
        Manager<ActivityManager>.Instance.SendMagicalRuins(m_Uid, "十次抽奖", 0, 0);
    }

    private void OnClickDetailCallback()
    {
        // Shows the tips component whose message OnShow filled from config.
        m_Com_ActivityTips.collector.gameObject.SetActive(true);
    }
}
