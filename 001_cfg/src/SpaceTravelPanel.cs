/*
 * Runs an activity panel where the selected player needs rockets to draw one of up to ten prizes
 * shown as UFOs, and can buy more rockets with currency. Open stores the server's activity data
 * and end time, then OnShow wires every button, starts the countdown timer and fills the UFOs from
 * m_Info. Requests go out through ActivityManager.SendSpaceMsg and replies come back through
 * OnEvent, which replaces m_Info. A prize reply starts a timed random bubble hop driven by Update,
 * after which ShowAwardsBubble marks the won UFO and ShowAward opens the notice. Switching player
 * through m_Com_Mulit changes m_Uid, which filters both replies and item updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg;

//宇宙穿梭机
//AUTO Genreate
public class SpaceTravelPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/spacetravelpanel/spacetravelpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public GameObject m_Obj_Default;
    public TextMeshProUGUI m_Txt_Rocket;
    public CustomButton m_Btn_RocketAdd;
    public TextMeshProUGUI m_Txt_ActiveTime;
    public CustomButton m_Btn_Tips;
    public CustomButton m_Btn_Open;
    public TextMeshProUGUI m_Txt_Cost;
    public Com_UFO m_Com_UFO1;
    public Com_UFO m_Com_UFOCopper;
    public Com_UFO m_Com_UFO2;
    public Com_UFO m_Com_UFOSilver;
    public Com_UFO m_Com_UFO3;
    public Com_UFO m_Com_UFO4;
    public Com_UFO m_Com_UFO5;
    public Com_UFO m_Com_UFO6;
    public Com_UFO m_Com_UFO7;
    public Com_UFO m_Com_UFOGold;
    public CustomButton m_Btn_Close;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public GameObject m_Obj_ActivityTips;
    public Button m_Btn_TipsBg;
    public TextMeshProUGUI m_Txt_Message;
    public GameObject m_Obj_BuyRocket;
    public CustomButton m_Btn_BuyRocketBg;
    public CustomButton m_Btn_BuyRocketClose;
    public InputField m_ITxt_Num;
    public CustomButton m_Btn_Add;
    public CustomButton m_Btn_Cut;
    public Com_Money m_Com_Need;
    public CustomButton m_Btn_Cancel;
    public CustomButton m_Btn_Confirm;
    public GameObject m_Obj_Notice;
    public CustomButton m_Btn_NoticeBg;
    public CustomButton m_Btn_NoticeClose;
    public Com_Item m_Com_Item;
    public TextMeshProUGUI m_Txt_NoticeMsg;
    public CustomButton m_Btn_Sure;
    public GameObject m_Obj_Mask;

    /// <summary>
    /// Latest activity data from Open or OnEvent; the prize list, cost, winning Index and won item
    /// are all read from here.
    /// </summary>
    private Proto_SC_LuckyRockets m_Info;
    /// <summary>
    /// Activity end, compared with TimeManager.GetServerTime() to get the remaining seconds.
    /// </summary>
    private int m_EndTime;
    /// <summary>
    /// Player whose data is shown; replies and item changes for any other uid are ignored.
    /// </summary>
    private string m_Uid;
    private MEventHandle m_Event;
    /// <summary>
    /// True from Open until the end of OnShow, so a player change reported during setup does not
    /// request the activity info that Open already supplied.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// While false, Update hides the mask.
    /// </summary>
    private bool playOpenAnim;
    /// <summary>
    /// Seconds left in the bubble-hop animation; a positive value means the animation is running.
    /// </summary>
    private float m_ShowRandomTime;
    /// <summary>
    /// Time since the last hop, and in m_Interval the gap needed before the next; see Update.
    /// </summary>
    private float m_TimeCount;
    private float m_Interval;
    /// <summary>
    /// Prize i goes to UFO i in the order built by OnShow, and the winning Index counts from 1 in
    /// the same order.
    /// </summary>
    private Com_UFO[] m_UFOBtns;
    /// <summary>
    /// UFOs whose prize has BFlag false; the random hop only lands on these.
    /// </summary>
    private List<Com_UFO> m_NotUsedBtn;
    private Timer m_Timer;
    /// <summary>
    /// UFO whose bubble is up, kept so it can be hidden before another is shown.
    /// </summary>
    private Com_UFO m_BubbleShowing;
    private int moneyCost; //一次消耗鼠钻
    private int rocketId; //火箭道具id
    /// <summary>
    /// Sum of matching rocket stacks from RefreshRocketNum, checked before a draw.
    /// </summary>
    private int haveRocket; //拥有的火箭

    //InitGeneralObjects  OnCreate
    #region 通用方法
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            InitGeneralObjects(tmpCollector);
        }
    }

    /// <summary>
    /// Widgets are taken by position, so indexes 0 to 46 must match the prefab; the nested exports
    /// at 9 to 18, 20, 21, 37 and 43 each get a component object with its own collector. No setup
    /// hook runs here; handlers are wired in OnShow.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = (objs[0]) as Button;
        m_Txt_Title = (objs[1]) as TextMeshProUGUI;
        m_Obj_Default = (objs[2]) as GameObject;
        m_Txt_Rocket = (objs[3]) as TextMeshProUGUI;
        m_Btn_RocketAdd = (objs[4]) as CustomButton;
        m_Txt_ActiveTime = (objs[5]) as TextMeshProUGUI;
        m_Btn_Tips = (objs[6]) as CustomButton;
        m_Btn_Open = (objs[7]) as CustomButton;
        m_Txt_Cost = (objs[8]) as TextMeshProUGUI;
        m_Com_UFO1 = new Com_UFO();
        m_Com_UFO1.InitGeneralObjects((ReferenceCollector)(objs[9] as ExportUI));
        m_Com_UFOCopper = new Com_UFO();
        m_Com_UFOCopper.InitGeneralObjects((ReferenceCollector)(objs[10] as ExportUI));
        m_Com_UFO2 = new Com_UFO();
        m_Com_UFO2.InitGeneralObjects((ReferenceCollector)(objs[11] as ExportUI));
        m_Com_UFOSilver = new Com_UFO();
        m_Com_UFOSilver.InitGeneralObjects((ReferenceCollector)(objs[12] as ExportUI));
        m_Com_UFO3 = new Com_UFO();
        m_Com_UFO3.InitGeneralObjects((ReferenceCollector)(objs[13] as ExportUI));
        m_Com_UFO4 = new Com_UFO();
        m_Com_UFO4.InitGeneralObjects((ReferenceCollector)(objs[14] as ExportUI));
        m_Com_UFO5 = new Com_UFO();
        m_Com_UFO5.InitGeneralObjects((ReferenceCollector)(objs[15] as ExportUI));
        m_Com_UFO6 = new Com_UFO();
        m_Com_UFO6.InitGeneralObjects((ReferenceCollector)(objs[16] as ExportUI));
        m_Com_UFO7 = new Com_UFO();
        m_Com_UFO7.InitGeneralObjects((ReferenceCollector)(objs[17] as ExportUI));
        m_Com_UFOGold = new Com_UFO();
        m_Com_UFOGold.InitGeneralObjects((ReferenceCollector)(objs[18] as ExportUI));
        m_Btn_Close = (objs[19]) as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((ReferenceCollector)(objs[20] as ExportUI));
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects((ReferenceCollector)(objs[21] as ExportUI));
        m_Obj_TabList = (objs[22]) as GameObject;
        m_Tog_Tab_1 = (objs[23]) as CustomToggle;
        m_Tog_Tab_2 = (objs[24]) as CustomToggle;
        m_Tog_Tab_3 = (objs[25]) as CustomToggle;
        m_Tog_Tab_4 = (objs[26]) as CustomToggle;
        m_Tog_Tab_5 = (objs[27]) as CustomToggle;
        m_Obj_ActivityTips = (objs[28]) as GameObject;
        m_Btn_TipsBg = (objs[29]) as Button;
        m_Txt_Message = (objs[30]) as TextMeshProUGUI;
        m_Obj_BuyRocket = (objs[31]) as GameObject;
        m_Btn_BuyRocketBg = (objs[32]) as CustomButton;
        m_Btn_BuyRocketClose = (objs[33]) as CustomButton;
        m_ITxt_Num = (objs[34]) as InputField;
        m_Btn_Add = (objs[35]) as CustomButton;
        m_Btn_Cut = (objs[36]) as CustomButton;
        m_Com_Need = new Com_Money();
        m_Com_Need.InitGeneralObjects((ReferenceCollector)(objs[37] as ExportUI));
        m_Btn_Cancel = (objs[38]) as CustomButton;
        m_Btn_Confirm = (objs[39]) as CustomButton;
        m_Obj_Notice = (objs[40]) as GameObject;
        m_Btn_NoticeBg = (objs[41]) as CustomButton;
        m_Btn_NoticeClose = (objs[42]) as CustomButton;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects((ReferenceCollector)(objs[43] as ExportUI));
        m_Txt_NoticeMsg = (objs[44]) as TextMeshProUGUI;
        m_Btn_Sure = (objs[45]) as CustomButton;
        m_Obj_Mask = (objs[46]) as GameObject;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Obj_Default = null;
        m_Txt_Rocket = null;
        m_Btn_RocketAdd = null;
        m_Txt_ActiveTime = null;
        m_Btn_Tips = null;
        m_Btn_Open = null;
        m_Txt_Cost = null;
        m_Com_UFO1.ClearGeneralObjects();
        m_Com_UFO1 = null;
        m_Com_UFOCopper.ClearGeneralObjects();
        m_Com_UFOCopper = null;
        m_Com_UFO2.ClearGeneralObjects();
        m_Com_UFO2 = null;
        m_Com_UFOSilver.ClearGeneralObjects();
        m_Com_UFOSilver = null;
        m_Com_UFO3.ClearGeneralObjects();
        m_Com_UFO3 = null;
        m_Com_UFO4.ClearGeneralObjects();
        m_Com_UFO4 = null;
        m_Com_UFO5.ClearGeneralObjects();
        m_Com_UFO5 = null;
        m_Com_UFO6.ClearGeneralObjects();
        m_Com_UFO6 = null;
        m_Com_UFO7.ClearGeneralObjects();
        m_Com_UFO7 = null;
        m_Com_UFOGold.ClearGeneralObjects();
        m_Com_UFOGold = null;
        m_Btn_Close = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Obj_ActivityTips = null;
        m_Btn_TipsBg = null;
        m_Txt_Message = null;
        m_Obj_BuyRocket = null;
        m_Btn_BuyRocketBg = null;
        m_Btn_BuyRocketClose = null;
        m_ITxt_Num = null;
        m_Btn_Add = null;
        m_Btn_Cut = null;
        m_Com_Need.ClearGeneralObjects();
        m_Com_Need = null;
        m_Btn_Cancel = null;
        m_Btn_Confirm = null;
        m_Obj_Notice = null;
        m_Btn_NoticeBg = null;
        m_Btn_NoticeClose = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_NoticeMsg = null;
        m_Btn_Sure = null;
        m_Obj_Mask = null;
    }
    #endregion
    public SpaceTravelPanel() : base((EUILayer)2, (EUIRepelType)60, (EUIRepelType)62, 0)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Sets m_Info, m_Uid and m_EndTime, which OnShow reads, before calling the base Open.
    /// </summary>
    public void Open(Proto_SC_LuckyRockets info)
    {
        m_Info = info;
        m_Uid = info.KUid;
        isOpen = true;
        m_EndTime = info.EndTime;
        Open();
    }

    protected override void OnShow()
    {
        m_Event = Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent);
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
        // This order fixes which prize each UFO shows: Prize[0] goes to the gold UFO, Prize[1] to
        // silver, Prize[2] to copper and Prize[3] to m_Com_UFO1.
        m_UFOBtns = new Com_UFO[] { m_Com_UFOGold, m_Com_UFOSilver, m_Com_UFOCopper, m_Com_UFO1, m_Com_UFO2, m_Com_UFO3, m_Com_UFO4, m_Com_UFO5, m_Com_UFO6, m_Com_UFO7 };
        m_NotUsedBtn = new List<Com_UFO>();
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Open.onClick.AddListener(OnClikcOpen);
        m_Btn_TipsBg.onClick.AddListener(delegate
        {
            m_Obj_ActivityTips.SetActive(false);
        });
        m_Btn_Tips.onClick.AddListener(OnClickTip);
        m_Btn_NoticeBg.onClick.AddListener(CloseNotice);
        m_Btn_NoticeClose.onClick.AddListener(CloseNotice);
        // Assigned rather than added, replacing any earlier handler on the item button.
        m_Com_Item.Button.onClick = (GameObject a) => { ClickAward(); };
        m_Btn_Sure.onClick.AddListener(CloseNotice);
        // Price of one rocket in currency and the item id counted as a rocket, both from config.
        var cfg = Manager<ConfigManager>.Instance.GetTbLuckRocketsBaseConfig();
        moneyCost = cfg.OnePrice;
        rocketId = cfg.ItemId;
        m_Btn_RocketAdd.onClick.AddListener(OnClickAddRocket);
        m_Btn_BuyRocketBg.onClick.AddListener(delegate
        {
            m_Obj_BuyRocket.SetActive(false);
        });
        m_Btn_BuyRocketClose.onClick.AddListener(delegate
        {
            m_Obj_BuyRocket.SetActive(false);
        });
        m_Btn_Add.onClick.AddListener(OnClickAdd);
        m_Btn_Cut.onClick.AddListener(OnClickCut);
        m_Btn_Add.SetLongPressListener(OnLongPressAdd, 999);
        m_Btn_Cut.SetLongPressListener(OnLongPressCut, 999);
        m_Btn_Confirm.onClick.AddListener(BuyRocket);
        m_ITxt_Num.onValueChanged.AddListener(OnInputNum);
        m_Btn_Cancel.onClick.AddListener(delegate
        {
            m_Obj_BuyRocket.SetActive(false);
        });
        // Remaining seconds are handed to the timer; OnTimeCountDown also runs once right away so
        // the label is filled before the first tick.
        var endTime = m_EndTime - TimeManager.GetServerTime();
        m_Timer = Timer.Create(OnTimeCountDown, 1, endTime, false, 1);
        m_Timer.ReStart();
        OnTimeCountDown();
        RefreshAwards();
        // Init receives OnChangePlayer; isOpen is cleared only after this call, so a player change
        // raised during Init skips the info request.
        m_Com_Mulit.Init(OnChangePlayer);
        isOpen = false;
        // Enables Update, which drives the mask and the bubble-hop animation.
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        NeedUpdate = false;
        Manager<ActivityManager>.Instance.OnEvent.Remove(m_Event);
        m_Timer?.Destroy();
        m_Timer = null;
        // The candidate list is dropped here and rebuilt by OnShow.
        m_NotUsedBtn.Clear();
        m_NotUsedBtn = null;
        m_ShowRandomTime = 0;
        m_Interval = 0;
        m_TimeCount = 0;
        playOpenAnim = false;
        m_BubbleShowing = null;
        haveRocket = 0;
        PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
    }

    /// <summary>
    /// Switching player moves currency, rocket count and reply filtering to the new uid and, once
    /// setup is over, asks for that player's activity info; the reply arrives in OnEvent and
    /// refreshes the UFOs.
    /// </summary>
    private void OnChangePlayer(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        RefreshRocketNum();
        if (!isOpen)
        {
            Manager<ActivityManager>.Instance.SendSpaceMsg("活动信息", uid);
        }
    }

    private void OnTimeCountDown()
    {
        // Remaining seconds are shown to the minute: 90061 gives 1 day, 1 hour and 1 minute in the
        // day form, 3700 gives 1 hour and 1 minute without days, and 0 or less shows the ended
        // text.
        var timeSpan = m_EndTime - TimeManager.GetServerTime();
        if (timeSpan > 0)
        {
            var t = TimeSpan.FromSeconds(timeSpan);
            if (t.Days > 0)
            {
                m_Txt_ActiveTime.text = $"活动剩余时间：<color=#dddf06>{t.Days:D2}天{t.Hours:D2}小时{t.Minutes:D2}分</color>";
            }
            else
            {
                m_Txt_ActiveTime.text = $"活动剩余时间：<color=#dddf06>{t.Hours:D2}小时{t.Minutes:D2}分</color>";
            }
        }
        else
        {
            m_Txt_ActiveTime.text = "活动已结束";
        }
    }

    private void RefreshAwards()
    {
        // Rebuilds the candidate list from m_Info: with ten prizes of which three have BFlag set,
        // all ten UFOs get data and seven become candidates. Prize must hold no more than ten
        // entries, since m_UFOBtns has ten.
        m_NotUsedBtn.Clear();
        m_Txt_Cost.text = string.Format("x{0}", m_Info.OneCost);
        for (int i = 0; i < m_Info.Prize.Count; i++)
        {
            Proto_AwardData data = m_Info.Prize[i];
            m_UFOBtns[i].SetData(data);
            if (!data.BFlag)
            {
                m_NotUsedBtn.Add(m_UFOBtns[i]);
            }
        }
    }

    private void OnClickTip()
    {
        var tips = Manager<ConfigManager>.Instance.GetTbLuckRocketsBaseConfig().DetialMsg;
        m_Txt_Message.text = tips;
        m_Obj_ActivityTips.SetActive(true);
    }

    private void OnClikcOpen()
    {
        // Compares the cached rocket count with the per-draw cost; with OneCost 2 and one rocket
        // the draw is refused. The result comes back through OnEvent.
        if (haveRocket < m_Info.OneCost)
        {
            Manager<NotifyManager>.Instance.Tip("您的火箭不足！");
            return;
        }
        Manager<ActivityManager>.Instance.SendSpaceMsg("单次抽奖", m_Uid);
    }

    private void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        if (type == ACTIVITY_TYPE_EVENT.SpaceTravel)
        {
            var rec = obj as Proto_SC_LuckyRockets;
            // Replies for other players are dropped, so a reply for a player switched away from
            // cannot overwrite m_Info.
            if (rec.KUid != m_Uid)
            {
                return;
            }
            m_Info = rec;
            // Info replies refresh the UFOs at once; prize replies do not, so the candidate list
            // stays as it was before the draw until CloseNotice refreshes it.
            if (rec.Type == "活动信息")
            {
                RefreshAwards();
            }
            else if (rec.Type == "抽中奖励")
            {
                // With two or more candidates, a 2 to 3 second random hop runs before the prize is
                // shown; otherwise the won UFO is shown directly. DoShowBubble needs at least one
                // candidate, and this path always has two or more.
                if (m_NotUsedBtn.Count > 1)
                {
                    playOpenAnim = true;
                    m_Obj_Mask.SetActive(true);
                    m_ShowRandomTime = UnityEngine.Random.Range(2.0f, 3.0f);
                    m_Interval = 0;
                }
                else
                {
                    ShowAwardsBubble();
                }
            }
        }
    }

    protected override void Update()
    {
        // Runs only while the panel is fully shown.
        if (eUIState == EUIState.Appeared)
        {
            if (!playOpenAnim && m_Obj_Mask.activeSelf)
            {
                m_Obj_Mask.SetActive(false);
            }
            // When the countdown crosses zero, the mask goes and the won UFO is shown. Until then,
            // a hop happens once m_TimeCount exceeds m_Interval, and each hop adds the current
            // frame time to m_Interval, so the gaps grow; at a steady 60 frames per second they
            // come to about 1, 2, 3 frames and so on.
            if (m_ShowRandomTime > 0)
            {
                m_ShowRandomTime -= Time.deltaTime;
                if (m_ShowRandomTime <= 0)
                {
                    playOpenAnim = false;
                    m_Obj_Mask.SetActive(false);
                    ShowAwardsBubble();
                }
                else
                {
                    m_TimeCount += Time.deltaTime;
                    if (m_TimeCount > m_Interval)
                    {
                        m_Interval += Time.deltaTime;
                        m_TimeCount = 0;
                        DoShowBubble();
                    }
                }
            }
        }
    }

    private void DoShowBubble()
    {
        if (m_BubbleShowing != null)
        {
            m_BubbleShowing.ShowBubble(false);
        }
        // The int overload of Random.Range excludes the upper bound, so num is always a valid
        // index; the same UFO can be picked twice in a row.
        int num = UnityEngine.Random.Range(0, m_NotUsedBtn.Count);
        var ufo = m_NotUsedBtn[num];
        m_BubbleShowing = ufo;
        m_BubbleShowing.ShowBubble(true);
    }

    private void ShowAwardsBubble()
    {
        if (m_BubbleShowing != null)
        {
            m_BubbleShowing.ShowBubble(false);
        }
        // Index counts from 1 in m_UFOBtns order: Index 1 picks the gold UFO and Index 4 picks
        // m_Com_UFO1.
        var ufo = m_UFOBtns[m_Info.Index - 1];
        m_BubbleShowing = ufo;
        ufo.ShowBubble(true);
        // The notice opens 0.2 seconds later, after the bubble is up.
        CommonUtils.DelaySecondDoAction(0.2f, ShowAward);
    }

    private void ShowAward()
    {
        m_Obj_Notice.SetActive(true);
        var item = m_Info.Lucks.Item;
        m_Com_Item.SetData(item, true, false, true, false);
        m_Txt_NoticeMsg.text = "恭喜您获得：<color=#ff0000>" + item.Name + "</color>";
    }

    private void ClickAward()
    {
        // Only shows details when the reply carried a won item.
        if (m_Info.Lucks != null)
        {
            Manager<ItemManager>.Instance.ShowItem(m_Info.Lucks.Item, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        }
    }

    private void CloseNotice()
    {
        // The UFO flags from the prize reply take effect here, because RefreshAwards rebuilds the
        // candidate list from the updated m_Info.
        m_Obj_Notice.SetActive(false);
        if (m_BubbleShowing != null)
        {
            m_BubbleShowing.ShowBubble(false);
            m_BubbleShowing = null;
        }
        RefreshAwards();
    }

    private void OnClickAddRocket()
    {
        m_Obj_BuyRocket.SetActive(true);
        // The dialog always opens at a quantity of 1, costing one rocket's price.
        m_ITxt_Num.text = "1";
        m_Com_Need.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, moneyCost, true, "#008000");
    }

    private void OnClickAdd()
    {
        int num = m_ITxt_Num.text.ToInt(0);
        num++;
        m_ITxt_Num.text = string.Format("{0}", num);
        // Cost scales with quantity: with a price of 50, going from 2 to 3 shows 150.
        m_Com_Need.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, moneyCost * num, true, "#008000");
    }

    private void OnLongPressAdd(CustomButton btn)
    {
        OnClickAdd();
    }

    private void OnLongPressCut(CustomButton btn)
    {
        OnClickCut();
    }

    private void OnClickCut()
    {
        int num = m_ITxt_Num.text.ToInt(0);
        num--;
        // Never goes below 1: from 1 it stays at 1.
        if (num < 1)
        {
            num = 1;
        }
        m_ITxt_Num.text = string.Format("{0}", num);
        m_Com_Need.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, moneyCost * num, true, "#008000");
    }

    private void OnInputNum(string value)
    {
        int num = value.ToInt(0);
        // Any value below 1, such as 0 or a negative number, is written back as 1, so the quantity
        // sent by BuyRocket is normally at least 1.
        if (num < 1)
        {
            num = 1;
        }
        m_ITxt_Num.text = string.Format("{0}", num);
        m_Com_Need.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, moneyCost * num, true, "#008000");
    }

    private void BuyRocket()
    {
        // Relies on the flag kept by m_Com_Need rather than recomputing the cost here.
        if (!m_Com_Need.IsFlag)
        {
            Manager<NotifyManager>.Instance.Tip("您的鼠钻不足！");
            return;
        }
        int num = m_ITxt_Num.text.ToInt(0);
        // The rocket count shown is refreshed only through OnItemDataChanged or a player change,
        // not by this request.
        Manager<ActivityManager>.Instance.SendSpaceMsg("兑换道具", m_Uid, num);
        m_Obj_BuyRocket.SetActive(false);
    }

    private void RefreshRocketNum()
    {
        // Adds up the piles of every in-use item whose id is the rocket id, from slot 8 up to the
        // player's itemGridNum; slots below 8 are not counted. Two such stacks of 3 and 5 give 8.
        List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        haveRocket = 0;
        for (int i = 8; i < player.itemGridNum; i++)
        {
            var item = itemList[i];
            if (item != null && item.useFlag == 1 && item.data.Id == rocketId)
            {
                haveRocket += item.data.Pile;
            }
        }
        m_Txt_Rocket.text = haveRocket.ToString();
    }

    private void OnItemDataChanged(string uid)
    {
        // Item changes for other players leave the count alone.
        if (uid == m_Uid)
        {
            RefreshRocketNum();
        }
    }
}
