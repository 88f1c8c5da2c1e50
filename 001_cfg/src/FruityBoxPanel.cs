/*
 * Runs a Unity panel for a lucky-machine activity: players place bets on fruit cells, request a
 * spin, and watch a highlight run around a ring of board cells until it lands on each result icon
 * the server sent. Selecting a uid through the multi-selector loads that uid's FruityBoxStruct,
 * which feeds the countdown, the lucky-score digits and the coin purchase widget. Activity events
 * from ActivityManager re-read that struct and branch on the reply's Type string. A "游戏结果" reply
 * starts the spin animation. The animation is a chain of delayed callbacks that share the fields
 * in the result-animation region, and m_isCanStart blocks new bets until the last icon has landed.
 */
using cfg;
using cfg.Active;
using Google.Protobuf.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FruityBoxPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/fruityboxpanel.prefab";
    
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
    public Com_Currency m_Com_Currency;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public TMPro.TextMeshProUGUI m_Txt_Time;
    public RectTransform m_Tran_LayoutGroup;
    public Com_FruityItem m_Com_FruityItem;
    public TMPro.TextMeshProUGUI m_Txt_LuckyScore;
    public Button m_Btn_ExchangeStore;
    public RectTransform m_Tran_PourGroup;
    public Com_FruityPourItem m_Com_FruityPourItem;
    public Com_BuyActivityCoin m_Com_BuyActivityCoin;
    public CustomButton m_Btn_Detail;
    public CustomButton m_Btn_CancelPour;
    public CustomButton m_Btn_StartPour;
    public Com_ActivityTips m_Com_ActivityTips;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap is read by fixed position, so the prefab's reference order must match these
        // slots exactly. Slots 9, 10, 14, 18, 19 and 23 are wrapped in new component objects that
        // bind their own child references from the ExportUI.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Com_Currency = new Com_Currency();
        m_Com_Currency.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
        m_Obj_Default = objs[11] as GameObject;
        m_Txt_Time = objs[12] as TMPro.TextMeshProUGUI;
        m_Tran_LayoutGroup = objs[13] as RectTransform;
        m_Com_FruityItem = new Com_FruityItem();
        m_Com_FruityItem.InitGeneralObjects(objs[14] as ExportUI);
        m_Txt_LuckyScore = objs[15] as TMPro.TextMeshProUGUI;
        m_Btn_ExchangeStore = objs[16] as Button;
        m_Tran_PourGroup = objs[17] as RectTransform;
        m_Com_FruityPourItem = new Com_FruityPourItem();
        m_Com_FruityPourItem.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_BuyActivityCoin = new Com_BuyActivityCoin();
        m_Com_BuyActivityCoin.InitGeneralObjects(objs[19] as ExportUI);
        m_Btn_Detail = objs[20] as CustomButton;
        m_Btn_CancelPour = objs[21] as CustomButton;
        m_Btn_StartPour = objs[22] as CustomButton;
        m_Com_ActivityTips = new Com_ActivityTips();
        m_Com_ActivityTips.InitGeneralObjects(objs[23] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        // Nested components are cleared before they are released, so InitGeneralObjects must have
        // run first or these calls dereference null.
        m_Com_Currency.ClearGeneralObjects();
        m_Com_Currency = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Txt_Time = null;
        m_Tran_LayoutGroup = null;
        m_Com_FruityItem.ClearGeneralObjects();
        m_Com_FruityItem = null;
        m_Txt_LuckyScore = null;
        m_Btn_ExchangeStore = null;
        m_Tran_PourGroup = null;
        m_Com_FruityPourItem.ClearGeneralObjects();
        m_Com_FruityPourItem = null;
        m_Com_BuyActivityCoin.ClearGeneralObjects();
        m_Com_BuyActivityCoin = null;
        m_Btn_Detail = null;
        m_Btn_CancelPour = null;
        m_Btn_StartPour = null;
        m_Com_ActivityTips.ClearGeneralObjects();
        m_Com_ActivityTips = null;
    }
    
    /// <summary>
    /// m_FruityItems holds pooled board cells whose list index is their ring position. m_PourItems
    /// holds pooled bet cells. m_Time drives the per-second countdown.
    /// </summary>
    private string m_Uid;
    private List<Com_FruityItem> m_FruityItems;
    private FruityBoxStruct m_fruityBoxData;
    private List<Com_FruityPourItem> m_PourItems;
    private Timer m_Time;

    public FruityBoxPanel() : base(EUILayer.UI, EUIRepelType.NO_CLOSE_OTHER, EUIRepelType.NONE,PUI_BLUR_INTENSITY.NONE)
    {
        //设置组id防止排斥
        this.customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "幸运机";
        
        //添加事件监听
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEventCallback));
        
        //初始化
        m_FruityItems = new List<Com_FruityItem>();
        m_PourItems = new List<Com_FruityPourItem>();
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Detail.onClick.AddListener(OnClickDetailCallback);
        m_Btn_StartPour.onClick.AddListener(OnClickStartPourCallback);
        m_Btn_CancelPour.onClick.AddListener(OnClickCancelPourCallback);
        m_Btn_ExchangeStore.onClick.AddListener(OnClickExchangeStoreCallback);
        m_Com_ActivityTips.m_Txt_Message.text = Manager<ConfigManager>.Instance.GetTbFruityBoxBaseConfig().Description;
        
        //刷新UI
        m_Com_Mulit.Init(OnChangeUid, "", true);
        RefreshLayoutGroup();
        RefreshPourGroup();
        m_isCanStart = true;
    }

    protected override void OnDestroy()
    {
        // Pooled clones release their bound references here, and the lists are nulled so that
        // pending delayed animation callbacks see null and stop their chain.
        foreach (var item in m_FruityItems)
        {
            item.ClearGeneralObjects();
        }
        m_FruityItems.Clear();
        m_FruityItems = null;
        
        foreach (var item in m_PourItems)
        {
            item.ClearGeneralObjects();
        }
        m_PourItems.Clear();
        m_PourItems = null;
        
        m_Time?.Destroy();
        m_Time = null;

        // randomNumber is non-zero only after ResultPlaySERandon has picked a settlement sound, so
        // this stops that sound if one was played.
        if (randomNumber > 0)
        {
            Singleton<AudioUtil>.Instance.StopSE(randomNumber);
        }
        Singleton<AudioUtil>.Instance.StopSE(492);
    }

    #region 事件

    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Com_Currency.SetUid(m_Uid);
        m_fruityBoxData = Manager<ActivityManager>.Instance.GetFruityBoxByUid(m_Uid);
        this.RefreshUI();
    }

    #endregion
    
    #region UI

    private void RefreshUI()
    {
        // The remaining seconds until the activity ends. For example, 90061 seconds shows as
        // 01天01时01分, and seconds are not displayed.
        var time = m_fruityBoxData.endTime - TimeManager.GetServerTime();
        var ts = TimeSpan.FromSeconds(time);
        m_Txt_Time.text = $"活动剩余时间：<color=#DDDF06>{ts.Days:D2}天{ts.Hours:D2}时{ts.Minutes:D2}分</color>";
        if (m_Time == null)
        {
            // The timer is built once and then re-armed with the new remaining seconds on later
            // refreshes, so changing uid does not stack timers.
            m_Time = Timer.Create(OnTimeCall, 1.0f, time, false, 1.0f);
        }
        else
        {
            m_Time.SetLoop(time);
        }
        m_Time.ReStart();
        this.SetLuckyScore();
        this.RefreshBuyActivityCoin();
    }
    
    private void OnTimeCall()
    {
        // CurLoopTimes is read back as the remaining seconds and formatted the same way as in
        // RefreshUI.
        var time = TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        m_Txt_Time.text = $"活动剩余时间：<color=#DDDF06>{time.Days:D2}天{time.Hours:D2}时{time.Minutes:D2}分</color>";
    }

    /// <summary>
    /// Places the board cells on a rectangular ring in index order. Cells on the right, bottom and
    /// left sides copy coordinates from cells 8, 12 and 20, so those must be positioned before any
    /// later cell.
    /// </summary>
    private void RefreshLayoutGroup()
    {
        // Every pooled cell is hidden first, so surplus cells from a longer earlier layout stay
        // hidden.
        foreach (var item in m_FruityItems)
        {
            item.collector.gameObject.SetActive(false);
        }
        var curLayoutConfig = Manager<ActivityManager>.Instance.FruityBoxLayoutInfo;
        for (int i = 0; i < curLayoutConfig.Count; i++)
        {
            Com_FruityItem item;
            if (m_FruityItems.Count > i)
            {
                item = m_FruityItems[i];
            }
            else
            {
                item = new Com_FruityItem();
                // New cells are cloned from the template cell and parented under the layout group,
                // then added to the pool for reuse.
                GameObject obj = GameObject.Instantiate(m_Com_FruityItem.collector.gameObject, m_Tran_LayoutGroup);
                item.InitGeneralObjects(obj);
                m_FruityItems.Add(item);
            }
            
            //开始坐标
            var startPosX = -300;
            var startPosY = 135;
            //列间距，一横排
            var spacingColumn = 75;
            //行间距，竖排
            var spacingLine = 65;
            item.collector.gameObject.SetActive(true);
            // Cells 0 to 8 form the top row with x running from -300 to 300 at y 135.
            if (i < 9)
            {
                //上
                item.collector.transform.localPosition = new Vector3(startPosX + i * spacingColumn, startPosY);
            }
            else if (i < 13)
            {
                //右
                var posX = m_FruityItems[8].collector.transform.localPosition.x;
                // Cells 9 to 12 share cell 8's x of 300 and step down by 65, so cell 12 sits at y
                // -125.
                item.collector.transform.localPosition = new Vector3(posX, startPosY - (i - 8) * spacingLine);
            }
            else if (i < 21)
            {
                //下
                var posX = m_FruityItems[12].collector.transform.localPosition.x;
                var posY = m_FruityItems[12].collector.transform.localPosition.y;
                // Cells 13 to 20 step left by 75 from cell 12, so cell 20 lands back at x -300.
                item.collector.transform.localPosition = new Vector3(posX - (i - 12) * spacingColumn, posY);
            }
            else
            {
                //左
                var posY = m_FruityItems[20].collector.transform.localPosition.y;
                // Cells 21 and up climb from cell 20's y by 65, so with 24 cells the ring closes
                // at y 70 next to cell 0.
                item.collector.transform.localPosition = new Vector3(startPosX, posY + (i - 20) * spacingLine);
            }

            item.SetData(curLayoutConfig[i]);
        }
    }

    /// <summary>
    /// 设置幸运积分
    /// </summary>
    private void SetLuckyScore()
    {
        // Each digit of the score becomes a TextMeshPro sprite tag. For example, 305 becomes
        // <sprite=3><sprite=0><sprite=5>.
        var charArray = m_fruityBoxData.score.ToString().ToCharArray();
        string msg = string.Empty;
        for (int i = 0; i < charArray.Length; i++)
        {
            msg += $"<sprite={charArray[i]}>";
        }
        m_Txt_LuckyScore.text = msg;
    }

    /// <summary>
    /// 刷新押注区
    /// </summary>
    private void RefreshPourGroup()
    {
        // Pooled bet cells are hidden first and reactivated only for the entries that are shown.
        foreach (var item in m_PourItems)
        {
            item.collector.gameObject.SetActive(false);
        }
        var curFruityConfig = Manager<ActivityManager>.Instance.FruityBoxFruityInfo;
        for (int i = 0; i < curFruityConfig.Count; i++)
        {
            // The "lucky" entry is a board result only and gets no bet cell.
            if (curFruityConfig[i].Id != "lucky")
            {
                Com_FruityPourItem item;
                if (m_PourItems.Count > i)
                {
                    item = m_PourItems[i];
                }
                else
                {
                    item = new Com_FruityPourItem();
                    GameObject obj = GameObject.Instantiate(m_Com_FruityPourItem.collector.gameObject, m_Tran_PourGroup);
                    item.InitGeneralObjects(obj);
                    m_PourItems.Add(item);
                }
                item.collector.gameObject.SetActive(true);
                item.SetData(curFruityConfig[i]);
            }
        }
    }

    #endregion

    #region 结果动画

    /// <summary>
    /// startIndex is the ring position of the highlight head, and it persists between spins so the
    /// next spin starts where the last one stopped. numCount counts steps starting from startIndex,
    /// so numCount modulo the cell count equals startIndex. doTweenCount counts laps. resultIndex
    /// is the 1-based ring position of the current target. resultCount is how many icons have
    /// landed.
    /// </summary>
    private int startIndex;
    private int numCount;
    private int doTweenCount;
    private int resultIndex;
    private int resultCount;
    private bool isFirst;
    private float delayTime = 0.21f;

    /// <summary>
    /// 刷新结果
    /// </summary>
    private void RefreshResult()
    {
        // The spin state is reset before the first icon's run. m_isCanStart stays false until the
        // final icon lands, which blocks the start button from sending another bet.
        doTweenCount = 0;
        resultCount = 0;
        numCount = startIndex;
        delayTime = 0.21f;
        resultIndex = m_fruityBoxData.icons[0];
        m_isCanStart = false;
        isFirst = true;
        // Blink marks from the previous spin are cleared before the head starts moving.
        StopFruityItemsBlink();
        if (randomNumber > 0)
        {
            Singleton<AudioUtil>.Instance.StopSE(randomNumber);
        }
        Singleton<AudioUtil>.Instance.PlaySE(492);
        DoTween();
    }

    /// <summary>
    /// Advances the highlight one cell per delayed callback and calls itself again. The first phase
    /// accelerates with a fading trail until four lap boundaries are crossed. The second phase
    /// keeps running until numCount reaches the target step for resultIndex, then lands, slowing
    /// down over the last nine steps.
    /// </summary>
    private void DoTween()
    {
        if (doTweenCount < 4)
        {
            CommonUtils.DelaySecondDoAction(delayTime, () =>
            {
                // A callback scheduled before the panel was destroyed finds the pool nulled and
                // ends the chain.
                if (m_FruityItems == null)
                {
                    return;
                }
                // The cell four behind the head is switched off, so exactly the head plus a
                // three-cell trail stay lit.
                HideFruityBox(StartIndexNormalized(startIndex - 4));
                if (startIndex < m_FruityItems.Count - 1)
                {
                    startIndex++;
                }
                else
                {
                    startIndex = 0;
                }
                numCount++;
                // A lap is counted each time numCount reaches a multiple of the cell count.
                // Starting from startIndex 2 with 24 cells, the first lap is counted after 22
                // steps, and phase one ends at step 96 with startIndex 0.
                if (numCount % m_FruityItems.Count == 0)
                {
                    doTweenCount++;
                }
                ShowFruityBox(startIndex);
                // Trail alphas fall to 205, 155 and 105 behind the full-bright head.
                SetFruityAlpha(StartIndexNormalized(startIndex - 1), 1);
                SetFruityAlpha(StartIndexNormalized(startIndex - 2), 2);
                SetFruityAlpha(StartIndexNormalized(startIndex - 3), 3);
                // The delay shrinks 0.21, 0.165, 0.12, 0.075, 0.03 and then holds, so the spin
                // speeds up over its first steps.
                if (delayTime > 0.045)
                {
                    delayTime -= 0.045f;
                }
                DoTween();
            }, true);
        }
        else
        {
            if (isFirst)
            {
                // The target step is index = count × laps + resultIndex − 1. With 24 cells, 4 laps
                // and resultIndex 3, this gives 98, which is only 2 steps past 96. Because that is
                // fewer than 5 steps, one more lap is added, giving target 122, so there is runway
                // for the slowdown.
                var index = m_FruityItems.Count * doTweenCount + resultIndex - 1;
                doTweenCount = index - numCount < 5 ? doTweenCount + 1 : doTweenCount;
            }
            isFirst = false;
            CommonUtils.DelaySecondDoAction(delayTime, () =>
            {
                if (m_FruityItems == null)
                {
                    return;
                }
                var index = m_FruityItems.Count * doTweenCount + resultIndex - 1;
                // At landing, startIndex equals resultIndex − 1, which is the 0-based cell of the
                // result.
                if (index == numCount)
                {
                    resultCount++;
                    // When more icons remain, the run restarts from the landed cell with phase
                    // one's four laps and the fast delay again.
                    if (resultCount < m_fruityBoxData.icons.Count)
                    {
                        resultIndex = m_fruityBoxData.icons[resultCount];
                        doTweenCount = 0;
                        numCount = startIndex;
                        delayTime = 0.21f;
                        isFirst = true;
                        Singleton<AudioUtil>.Instance.PlaySE(492);
                        DoTween();
                    }
                    else
                    {
                        // After the last icon, the score text and the win tip are refreshed and
                        // betting is re-enabled.
                        SetLuckyScore();
                        if (m_fruityBoxData.winScore > 0)
                        {
                            Manager<NotifyManager>.Instance.Tip($"恭喜获得{m_fruityBoxData.winScore}幸运积分");
                        }
                        m_isCanStart = true;
                        bool flag = false;
                        // The settlement sound plays at most once, and only if some bet cell with
                        // a positive count has an Id equal to the layout Key of any landed icon.
                        foreach (var item in m_PourItems)
                        {
                            if (item.m_Count > 0)
                            {
                                for (int i = 0; i < m_fruityBoxData.icons.Count; i++)
                                {
                                    var curLayoutConfig = Manager<ConfigManager>.Instance.GetTbFruityBoxLayoutConfig().DataMap[m_fruityBoxData.icons[i]];
                                    if (item.m_data.Id == curLayoutConfig.Key)
                                    {
                                        //需要播放不同的结算音效
                                        ResultPlaySERandon();
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            
                            if (flag)
                            {
                                break;
                            }
                        }
                    }
                    // Blinking runs after every landing, so earlier icons keep blinking while the
                    // next run starts.
                    StartFruityItemsBlink();
                }
                else
                {
                    // Within ten steps of the target, the trail is dropped so only the head is
                    // lit, and the delay grows by 0.03 per step while it is under 0.2.
                    if (index - numCount < 10)
                    {
                        HideFruityBox(StartIndexNormalized(startIndex - 4));
                        HideFruityBox(StartIndexNormalized(startIndex - 3));
                        HideFruityBox(StartIndexNormalized(startIndex - 2));
                        HideFruityBox(StartIndexNormalized(startIndex - 1));
                        HideFruityBox(startIndex);
                        if (startIndex < m_FruityItems.Count - 1)
                        {
                            startIndex++;
                        }
                        else
                        {
                            startIndex = 0;
                        }
                        numCount++;
                        ShowFruityBox(startIndex);
                        if (delayTime < 0.2f)
                        {
                            delayTime += 0.03f;
                        }
                        DoTween();
                    }
                    else
                    {
                        // Ten or more steps from the target, the head keeps moving at the current
                        // delay with the fading trail.
                        HideFruityBox(StartIndexNormalized(startIndex - 4));
                        if (startIndex < m_FruityItems.Count - 1)
                        {
                            startIndex++;
                        }
                        else
                        {
                            startIndex = 0;
                        }
                        numCount++;
                        ShowFruityBox(startIndex);
                        SetFruityAlpha(StartIndexNormalized(startIndex - 1), 1);
                        SetFruityAlpha(StartIndexNormalized(startIndex - 2), 2);
                        SetFruityAlpha(StartIndexNormalized(startIndex - 3), 3);
                        DoTween();
                    }
                }
            }, true);
        }
    }

    /// <summary>
    /// Out-of-range indexes are ignored here, in HideFruityBox and in SetFruityAlpha.
    /// </summary>
    private void ShowFruityBox(int index)
    {
        if (index >= 0 && index < m_FruityItems.Count)
        {
            m_FruityItems[index].SetHighLightAlpha(255);
            m_FruityItems[index].SetHighLight(true);
        }
    }
    
    private void HideFruityBox(int index)
    {
        if (index >= 0 && index < m_FruityItems.Count)
        {
            m_FruityItems[index].SetHighLight(false);
        }
    }

    /// <summary>
    /// Marks every cell that was hit by one of the first resultCount icons as true and every other
    /// cell as false. A cell set to true is never reset by a later icon. When resultCount is 0, no
    /// cell is touched.
    /// </summary>
    private void StartFruityItemsBlink()
    {
        var dic = new Dictionary<int, bool>();
        for (int i = 0; i < resultCount; i++)
        {
            for (int j = 0; j < m_FruityItems.Count; j++)
            {
                if (j == m_fruityBoxData.icons[i] - 1)
                {
                    if (dic.ContainsKey(j))
                    {
                        dic[j] = true;
                    }
                    else
                    {
                        dic.Add(j, true);
                    }
                }
                else
                {
                    if (!dic.ContainsKey(j))
                    {
                        dic.Add(j, false);
                    }
                }
            }
        }
        foreach (var item in dic)
        {
            m_FruityItems[item.Key].SetResultValue(item.Value);
        }
    }

    private void StopFruityItemsBlink()
    {
        for (int i = 0; i < m_FruityItems.Count; i++)
        {
            m_FruityItems[i].SetResultValue(false);
        }
    }
    
    private void SetFruityAlpha(int index,int alpha)
    {
        if (index >= 0 && index < m_FruityItems.Count)
        {
            // An alpha step of 1, 2 or 3 gives 205, 155 or 105 out of 255.
            byte a = (byte)(255 - 50 * alpha);
            m_FruityItems[index].SetHighLightAlpha(a);
        }
    }

    /// <summary>
    /// Wraps negative trail offsets onto a ring of 24 cells, so −1 maps to 23. Values of 0 or more
    /// are returned unchanged.
    /// </summary>
    private int StartIndexNormalized(int index)
    {
        int currentIndex = index;
        if (index < 0)
        {
            currentIndex = 24 + index;
        }
        return currentIndex;
    }

    private int randomNumber;

    private void ResultPlaySERandon()
    {
        var start = 478;
        var end = 483;
        // Random.Range with integers excludes its upper bound, so end + 1 makes 483 reachable and
        // the id is drawn from 478 to 483. The id is kept so OnDestroy and the next spin can stop
        // it.
        randomNumber = Random.Range(start, end + 1);
        Singleton<AudioUtil>.Instance.PlaySE(randomNumber);
        foreach (var item in m_PourItems)
        {
            item.SetPlaySEID(randomNumber);
        }
    }

    #endregion
    
    #region 押注

    
    /// <summary>
    /// 刷新押注币
    /// </summary>
    private void RefreshBuyActivityCoin()
    {
        var curFruityConfig = Manager<ConfigManager>.Instance.GetTbFruityBoxBaseConfig();
        // Passes the configured coin item, the player's current coin count, and the cost currency
        // and amount. The purchase widget reports the chosen amount back through
        // OnBuyCoinCallback.
        m_Com_BuyActivityCoin.SetData(m_Uid, "幸运币", curFruityConfig.CoinItem, m_fruityBoxData.coin, 
            (PROTO_CURRENCY)curFruityConfig.CoinCostId, curFruityConfig.CoinCost,OnBuyCoinCallback);
    }
    
    //兑换幸运币回调
    private void OnBuyCoinCallback(int count)
    {
        // Sends a "魔币兑分" request for the chosen count. The coin display updates when the matching
        // reply event arrives.
        Manager<ActivityManager>.Instance.SendFruityBox("魔币兑分", m_Uid, count);
    }

    #endregion
    

    private bool m_isCanStart = true;
    
    #region 点击

    //查看详情点击
    private void OnClickDetailCallback()
    {
        m_Com_ActivityTips.collector.gameObject.SetActive(true);
    }
    
    private void OnClickStartPourCallback()
    {
        //开始拉霸点击
        var fruitDic = new MapField<string, int>();
        // Only bet cells with a positive count go into the map, keyed by their config Id.
        foreach (var item in m_PourItems)
        {
            if (item.m_Count > 0)
            {
                fruitDic.Add(item.m_data.Id, item.m_Count);
            }
        }

        if (fruitDic.Count > 0)
        {
            // While a spin is animating, the click is silently ignored. With no bets at all, the
            // tip is shown instead, even during a spin.
            if (m_isCanStart)
            {
                Manager<ActivityManager>.Instance.SendFruityBox("确定押注",m_Uid,0,0,0,fruitDic);
            }
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("请先押注");
        }
    }

    private void OnClickCancelPourCallback()
    {
        //取消押注
        foreach (var item in m_PourItems)
        {
            // Resets every bet cell, including hidden pooled ones.
            item.ClearCount();
        }
    }
    
    private void OnClickExchangeStoreCallback()
    {
        //商店兑换
        UIManager.GetUIPanel<FruityStoreExchangePanel>().Open();
    }
    
    #endregion

    #region 客户端事件监听

    private void OnEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        if (rType == ACTIVITY_TYPE_EVENT.FRUITY_BOX)
        {
            // The struct is re-read for every activity event of this type before branching, so
            // each branch works with the latest data for the current uid.
            m_fruityBoxData = Manager<ActivityManager>.Instance.GetFruityBoxByUid(m_Uid);
            var data = (Proto_SC_FruityBox)obj;
            if (data.Type == "获取数据")
            {
                this.RefreshUI();
            }
            else if(data.Type == "魔币兑分")
            {
                this.RefreshBuyActivityCoin();
            }
            else if (data.Type == "游戏结果")
            {
                this.RefreshBuyActivityCoin();
                //播放动画
                this.RefreshResult();
            }
            else if (data.Type == "兑换商品")
            {
                this.SetLuckyScore();
            }
        }
    }

    #endregion
}
