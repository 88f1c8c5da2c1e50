/*
 * Drives a two-part activity window: a left column of toggles built from the server's activity
 * list, and a right area that shows one activity page or child panel for the selected entry.
 * InitGeneralObjects binds the prefab references and wraps each sub-page. OnShow wires the
 * buttons, subscribes to the activity and red-dot events, and renders both the cached list and the
 * info given to Open. Server replies then arrive through OnEvent into RefreshUi, which dispatches
 * on the message's Type string, swaps the visible page and sets the title. The isOpen flag
 * suppresses outgoing requests and freezes m_Info while the panel is first filled.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;
using Hotfix.Core;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPanel : UIPanel, IUIGeneral
{

    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/activitypanel.prefab";

	#region 控件和物体
	//ReferenceCollector
	public ReferenceCollector collector;
	//引用控件
	public UnityEngine.UI.Button m_Btn_Background;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public CustomButton m_Btn_Close;
	public UnityEngine.GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;
	public CustomToggle m_Tog_Tab_4;
	public CustomToggle m_Tog_Tab_5;
	public Com_Mulit m_Com_Mulit;
	public UnityEngine.GameObject m_Obj_Default;
	public UnityEngine.UI.ScrollRect m_URollv_Page;
	public Com_PageToggle m_Com_Page;
	public UnityEngine.RectTransform m_Tran_Right;
	public Com_OnlineRewards m_Com_OnlineRewards;
	public Com_LevelingUp m_Com_LevelingUp;
	public Com_Cdkey m_Com_Cdkey;
	public Com_SignIn m_Com_SignIn;
	public Com_Share m_Com_Share;
	public Com_BrightChest m_Com_BrightChest;
	public Com_CrystalChest m_Com_CrystalChest;
	public Com_SupremeCard m_Com_SupremeCard;
	public Com_AccumulatedRecharge m_Com_AccumulatedRecharge;
	public Com_FirstRecharge m_Com_FirstRecharge;
	public Com_FinancialProducts m_Com_FinancialProducts;
	public Com_PVPSkyLadder m_Com_PVPSkyLadder;
	public Com_PVPSkyLadder m_Com_WholePeople;
	public Com_TreasureHunt m_Com_TreasureHunt;
	public Com_NewyearSignIn m_Com_NewyearSignIn;
	public Com_Currency m_Currency;
	public Com_ActivityTips m_Com_ActivityTips;

	#endregion

	/// <summary>
	/// Handles returned by the two event subscriptions in OnShow; OnDestroy needs them to
	/// unsubscribe.
	/// </summary>
	private MEventHandle m_EventHandle;
	/// <summary>
	/// Activity message the page refresh methods read; set by Open(info) and afterwards by every
	/// RefreshUi call made once isOpen is false.
	/// </summary>
	private Proto_SC_Activity m_Info;
	private MEventHandle mRedPointEvent;
	/// <summary>
	/// Pool of left-column toggles, grown on demand by RefreshLeftList and reused by index; its
	/// entries are never destroyed, only hidden.
	/// </summary>
	private List<Com_PageToggle> m_leftPage;

	#region Function
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// Does nothing when the object carries no ReferenceCollector.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}

	/// <summary>
	/// Binds by fixed position in ReferenceMap, so slots 0 to 30 must stay in this exact order in
	/// the prefab's collector; a reordered slot makes the "as" cast yield null rather than throw.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as UnityEngine.UI.Button;
		m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
		m_Btn_Close = objs[2] as CustomButton;
		m_Obj_TabList = objs[3] as UnityEngine.GameObject;
		m_Tog_Tab_1 = objs[4] as CustomToggle;
		m_Tog_Tab_2 = objs[5] as CustomToggle;
		m_Tog_Tab_3 = objs[6] as CustomToggle;
		m_Tog_Tab_4 = objs[7] as CustomToggle;
		m_Tog_Tab_5 = objs[8] as CustomToggle;

		// Composite sub-views are plain objects wrapping an ExportUI slot, so each is constructed
		// here and initialised from its own collector.
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);

		m_Obj_Default = objs[10] as UnityEngine.GameObject;
		m_URollv_Page = objs[11] as UnityEngine.UI.ScrollRect;

		m_Com_Page = new Com_PageToggle();
		m_Com_Page.InitGeneralObjects(objs[12] as ExportUI);

		m_Tran_Right = objs[13] as UnityEngine.RectTransform;

		m_Com_OnlineRewards = new Com_OnlineRewards();
		m_Com_OnlineRewards.InitGeneralObjects(objs[14] as ExportUI);

		m_Com_LevelingUp = new Com_LevelingUp();
		m_Com_LevelingUp.InitGeneralObjects(objs[15] as ExportUI);

		m_Com_Cdkey = new Com_Cdkey();
		m_Com_Cdkey.InitGeneralObjects(objs[16] as ExportUI);

		m_Com_SignIn = new Com_SignIn();
		m_Com_SignIn.InitGeneralObjects(objs[17] as ExportUI);

		m_Com_Share = new Com_Share();
		m_Com_Share.InitGeneralObjects(objs[18] as ExportUI);

		m_Com_BrightChest = new Com_BrightChest();
		m_Com_BrightChest.InitGeneralObjects(objs[19] as ExportUI);

		m_Com_CrystalChest = new Com_CrystalChest();
		m_Com_CrystalChest.InitGeneralObjects(objs[20] as ExportUI);

		m_Com_SupremeCard = new Com_SupremeCard();
		m_Com_SupremeCard.InitGeneralObjects(objs[21] as ExportUI);

		m_Com_AccumulatedRecharge = new Com_AccumulatedRecharge();
		m_Com_AccumulatedRecharge.InitGeneralObjects(objs[22] as ExportUI);

		m_Com_FirstRecharge = new Com_FirstRecharge();
		m_Com_FirstRecharge.InitGeneralObjects(objs[23] as ExportUI);

		m_Com_FinancialProducts = new Com_FinancialProducts();
		m_Com_FinancialProducts.InitGeneralObjects(objs[24] as ExportUI);

		m_Com_PVPSkyLadder = new Com_PVPSkyLadder();
		m_Com_PVPSkyLadder.InitGeneralObjects(objs[25] as ExportUI);

		// The same Com_PVPSkyLadder type serves a second page bound to slot 26; the two are told
		// apart by the ACTIVITY_OPEN_TYPE passed in their refresh calls.
		m_Com_WholePeople = new Com_PVPSkyLadder();
		m_Com_WholePeople.InitGeneralObjects(objs[26] as ExportUI);

		m_Com_TreasureHunt = new Com_TreasureHunt();
		m_Com_TreasureHunt.InitGeneralObjects(objs[27] as ExportUI);

		m_Com_NewyearSignIn = new Com_NewyearSignIn();
		m_Com_NewyearSignIn.InitGeneralObjects(objs[28] as ExportUI);

		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(objs[29] as ExportUI);

		m_Com_ActivityTips = new Com_ActivityTips();
		m_Com_ActivityTips.InitGeneralObjects(objs[30] as ExportUI);
	}

	/// <summary>
	/// Must follow InitGeneralObjects, because every sub-view is dereferenced before being nulled.
	/// </summary>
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
		
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		
		m_Obj_Default = null;
		m_URollv_Page = null;
		
		m_Com_Page.ClearGeneralObjects();
		m_Com_Page = null;
		
		m_Tran_Right = null;
		
		m_Com_OnlineRewards.ClearGeneralObjects();
		m_Com_OnlineRewards = null;
		
		m_Com_LevelingUp.ClearGeneralObjects();
		m_Com_LevelingUp = null;
		
		m_Com_Cdkey.ClearGeneralObjects();
		m_Com_Cdkey = null;
		
		m_Com_SignIn.ClearGeneralObjects();
		m_Com_SignIn = null;
		
		m_Com_Share.ClearGeneralObjects();
		m_Com_Share = null;
		
		m_Com_BrightChest.ClearGeneralObjects();
		m_Com_BrightChest = null;
		
		m_Com_CrystalChest.ClearGeneralObjects();
		m_Com_CrystalChest = null;
		
		m_Com_SupremeCard.ClearGeneralObjects();
		m_Com_SupremeCard = null;
		
		m_Com_AccumulatedRecharge.ClearGeneralObjects();
		m_Com_AccumulatedRecharge = null;
		
		m_Com_FirstRecharge.ClearGeneralObjects();
		m_Com_FirstRecharge = null;
		
		m_Com_FinancialProducts.ClearGeneralObjects();
		m_Com_FinancialProducts = null;
		
		m_Com_PVPSkyLadder.ClearGeneralObjects();
		m_Com_PVPSkyLadder = null;
		
		m_Com_WholePeople.ClearGeneralObjects();
		m_Com_WholePeople = null;
		
		m_Com_TreasureHunt.ClearGeneralObjects();
		m_Com_TreasureHunt = null;
		
		m_Com_NewyearSignIn.ClearGeneralObjects();
		m_Com_NewyearSignIn = null;
		
		m_Currency.ClearGeneralObjects();
		m_Currency = null;
		
		m_Com_ActivityTips.ClearGeneralObjects();
		m_Com_ActivityTips = null;
		
	}
	#endregion
	

    #region 系统函数
 
    public ActivityPanel():base(EUILayer.Page,EUIRepelType.NONE,EUIRepelType.KEEP,default)
    {
        this.customRepelGroupId = 511;
    }

    /// <summary>
    /// Stores the info first and raises isOpen before Open(), so the opening pass renders this info
    /// and sends no requests.
    /// </summary>
    public void Open(Proto_SC_Activity info)
    {
        m_Info = info;
        isOpen = true;
        Open();
    }
    /// <summary>
    /// Listeners are added on each show; OnDestroy does not remove the button listeners.
    /// </summary>
    protected override void OnShow()
    {
        m_Txt_Title.text = "活 动";

        // A fresh pool per show, since OnDestroy clears and nulls it.
        m_leftPage = new List<Com_PageToggle>();

		m_Btn_Background.onClick.AddListener(Close);
		m_Btn_Close.onClick.AddListener(Close);

		// The tip popup opened by ShowTip closes when its own background is clicked.
		m_Com_ActivityTips.m_Btn_Bg.onClick.AddListener(() =>
		{
			m_Com_ActivityTips.collector.gameObject.SetActive(false);
		});

		m_EventHandle = Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent);
        mRedPointEvent = Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointCallback);

		m_Com_Mulit.Init(OnChangeUid);

		// The cached list goes first so the toggles exist; then the specific activity given to
		// Open is drawn on the right. While isOpen is true, selecting the default toggle sends
		// nothing, so that second call is not overridden by a reply.
		RefreshUi(Manager<ActivityManager>.Instance.activeListInfo);
		RefreshUi(m_Info);

		// From here on, toggle changes and account switches send requests and each reply replaces
		// m_Info.
		isOpen = false;
    }

	/// <summary>
	/// Selecting another account in the multi-account control re-requests the activity list for it,
	/// except during the opening pass.
	/// </summary>
	private void OnChangeUid(string uid)
	{
		m_Uid = uid;
		m_Currency.SetUid(m_Uid);

		if (!isOpen) { Manager<ActivityManager>.Instance.SendActivity("活动列表", m_Uid); }
	}

	/// <summary>
	/// Drops the manager's cached activity list along with the panel's own state.
	/// </summary>
	protected override void OnDestroy()
    {
        Manager<ActivityManager>.Instance.OnEvent.Remove(m_EventHandle);
        Manager<RedDotManager>.Instance.OnRedPointEvent.Remove(mRedPointEvent);
 
        m_EventHandle = null;
        mRedPointEvent = null;

        m_Info = null;
        m_BackObj = null;
        // Clears every pooled toggle, including those hidden by a shorter list.
        foreach (var item in m_leftPage)
        {
            item.ClearGeneralObjects();
        }

        m_leftPage.Clear();
        m_leftPage = null;

        isOpen = false;

        Manager<ActivityManager>.Instance.activeListInfo = null;
    }
    #endregion

    #region 线上活动

    /// <summary>
    /// Page object currently shown on the right; hidden before the next non-list message is drawn
    /// and shown again at the end of RefreshUi.
    /// </summary>
    private GameObject m_BackObj;
    /// <summary>
    /// Only ACTIVITY events are handled; other event types are ignored.
    /// </summary>
    private void OnEvent(ACTIVITY_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case ACTIVITY_TYPE_EVENT.ACTIVITY:
                Proto_SC_Activity info = _obj as Proto_SC_Activity;
                RefreshUi(info);
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// 当前活动信息
	/// </summary>
	/// <param name="info"></param>
	private void RefreshUi(Proto_SC_Activity info)
    {
	    // Keeps the info from Open(info) while the opening pass also draws the cached list.
	    if (!isOpen)
	    {
		    m_Info = info;
	    }

		// Any detail message first hides the current page and closes both child panels, so at most
		// one right-side view is visible afterwards.
		if(info.Type != "活动列表")
        {
            if(m_BackObj != null)
            {
                m_BackObj.SetActive(false);
            }
            if(UIManager.FindChildPanelByType<VipCardChildPanel>() != null)
            {
                UIManager.GetChildPanel<VipCardChildPanel>().Close();
            }
            if(UIManager.FindChildPanelByType<SingInChildPanel>() != null)
            {
                UIManager.GetChildPanel<SingInChildPanel>().Close();
            }
            
        }			
        // Cases that leave m_BackObj unchanged ("奖池信息", "夺宝行动兑换信息", "夺宝行动抽中奖励" and unknown types)
        // re-show the page hidden above. For example, an exchange update while the treasure-hunt
        // page is up hides it, refreshes it and shows it again.
        switch (info.Type)
        {
            case "活动列表":
                RefreshLeftList(info);//刷新左边列表信息
                var dotData = Manager<RedDotManager>.Instance.GetRedPointInfoByType(PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_ACTIVITY,m_Uid);
                if(dotData!=null)
                {
                	RefreshRedPoint(dotData);
                }
                break;
            case "累计在线奖励":
                m_BackObj = m_Com_OnlineRewards.collector.gameObject;
                RefreshOnLine();
                break;
            case "练级达人奖励":
                m_BackObj = m_Com_LevelingUp.collector.gameObject;
                RefreshLevelUp();
                break;
            case "CDKey兑换":
                m_BackObj = m_Com_Cdkey.collector.gameObject;
                RefreshDCKey();
                break;
            case "每日签到":
                m_BackObj = m_Com_SignIn.collector.gameObject;
                RefreshSignInInfo();
                break;	
			case "分享活动":
				m_BackObj = m_Com_Share.collector.gameObject;
				RefreshShare();
				break;	
			case "璀璨宝箱信息":
			case "璀璨宝箱抽奖":
				m_BackObj = m_Com_BrightChest.collector.gameObject;
				RefreshBrightChest();
				break;
			case "水晶宝箱信息":
			case "水晶宝箱抽奖":
				m_BackObj = m_Com_CrystalChest.collector.gameObject;
				RefreshCrystalChest();
				break;
			case "至尊特权":
				m_BackObj = m_Com_SupremeCard.collector.gameObject;
				RefreshSuperMeCard();
				break;	
			case "奖池信息":
				// Copies the pool entries into a new list and opens a separate panel without
				// changing the right-side page.
				UIManager.GetUIPanel<ActivityJackpotPanel>().Open(new List<Proto_LotteryPool>(m_Info.PoolInfo));
				break;
			case "首充奖励":
				m_BackObj = m_Com_FirstRecharge.collector.gameObject;
				RefreshFirstRecharge();
				break;
			case "累充活动":
				m_BackObj = m_Com_AccumulatedRecharge.collector.gameObject;
				RefreshAccumulatedRecharge();
				break;
			case "萌子理财":
				m_BackObj = m_Com_FinancialProducts.collector.gameObject;
				RefreshFinancialProducts();
				break;
			case "巅峰争霸赛":
				m_BackObj = m_Com_PVPSkyLadder.collector.gameObject;
				RefreshPVPSkyLadder();
				break;
			case "全民争霸赛":
				m_BackObj = m_Com_WholePeople.collector.gameObject;
				RefreshWholePeople();
				break;
			case "夺宝行动":
				m_BackObj = m_Com_TreasureHunt.collector.gameObject;
				RefreshTreasureHunt();
				break;
			case "夺宝行动兑换信息":
				// The protobuf map is copied into a plain Dictionary before being handed over.
				m_Com_TreasureHunt.RefreshExchange(new Dictionary<int, int>(m_Info.Shop), m_Info.MaxPetKey, m_Info.GetPetKey);
				break;
			case "夺宝行动抽中奖励":
				m_Com_TreasureHunt.RefreshDraw(new List<Proto_AwardData>(m_Info.DrawInfos));
				RefreshTreasureHunt();
				break;
			case "新春签到":
				m_BackObj = m_Com_NewyearSignIn.collector.gameObject;
				RefreshNewyearSignInInfo();
				break;
			// The month card and weekly sign-in are child panels placed under m_Tran_Right, so
			// m_BackObj is cleared for them and no page is shown beside them.
			case "特权月卡":
				m_BackObj = null;
				RefreshVipCard();
				break;
			case "每周签到":
				m_BackObj = null;
				RefreshSingInWeek();
				break;
			default:
                break;
        }

		// A list message never toggles a page, so the selected page survives a list refresh.
		if(info.Type != "活动列表" && m_BackObj != null)
        {
            m_BackObj.SetActive(true);
        }
    }

	/// <summary>
	/// True from Open(info) until the end of OnShow; while true, m_Info is not overwritten and no
	/// activity requests are sent.
	/// </summary>
	private bool isOpen;
	/// <summary>
	/// Current account id, sent with every request and passed to each page.
	/// </summary>
	private string m_Uid;

	/// <summary>
	/// 刷新左边标题
	/// </summary>
	/// <param name="info"></param>
	private void RefreshLeftList(Proto_SC_Activity info)
    {
		// Hides the whole pool first, so entries beyond the new title count stay hidden. Example:
		// 5 pooled and 3 titles leaves items 3 and 4 hidden.
		foreach (var item in m_leftPage)
		{
			item.collector.gameObject.SetActive(false);
		}

		var content = m_URollv_Page.content.GetComponent<ToggleGroup>();
		Titles = info.Titles;
		for (int i = 0; i < info.Titles.Count; i++)
        {
			int index = i;
			var item = default(Com_PageToggle);
			// Reuses an existing toggle at this index; only a missing index creates one.
			if (m_leftPage.Count > i)
			{
				item = m_leftPage[i];
			}
			else
			{
				item = new Com_PageToggle();
				// Clones the template toggle under the scroll content; the template itself is only
				// a source for clones.
				var newObj = Object.Instantiate(m_Com_Page.collector, m_URollv_Page.content);

				item.InitGeneralObjects(newObj);
				// Sharing one ToggleGroup keeps a single entry selected at a time.
				item.Toggle.group = content;

				m_leftPage.Add(item);
				// The listener captures the loop's copy in index and reads the Titles field when
				// clicked, so a reused toggle requests the id at its slot in the latest list.
				item.Toggle.onValueChanged.AddListener((bool ison) =>
				{
					if (ison && !isOpen) { Manager<ActivityManager>.Instance.SendActivity("活动信息", m_Uid, Titles[index].Id); }
				});
			}
			item.ItemIndex = (info.Titles[i].Id);
			item.m_Txt_Name.text = (info.Titles[i].Name);
			item.m_Txt_UnName.text = (info.Titles[i].Name);
			item.collector.gameObject.SetActive(true);
		}

		// Value -1 means no requested entry, so the first entry is selected; otherwise the
		// matching id is selected once and the request is consumed.
		int activeId = Manager<ActivityManager>.Instance.OpenActivityId;
		if (activeId == -1)
		{
			m_leftPage[0].Toggle.IsOn = true;
		}
		else
		{
			for (int i = 0; i < m_leftPage.Count; i++)
			{
				if (m_leftPage[i].ItemIndex == activeId)
				{
					m_leftPage[i].Toggle.IsOn = true;

					// Moves the scroll view to its bottom end when jumping to a requested entry.
					m_URollv_Page.verticalNormalizedPosition = 0;
					// Reset only on a match; if no entry has the id, nothing is selected and the
					// request stays pending.
					Manager<ActivityManager>.Instance.OpenActivityId = -1;
					break;
				}
			}
		}
    }
	/// <summary>
	/// Latest titles list, kept so the toggle listeners can map a slot index to an activity id.
	/// </summary>
	RepeatedField<Proto_ActivityTitleData> Titles;

	/// <summary>
	/// 刷新累计在线信息
	/// </summary>
	private void RefreshOnLine()
    {
        m_Com_OnlineRewards.SetOnlineRewards(m_Info, m_Uid);
        m_Txt_Title.text = "在线领奖";
    }
    /// <summary>
    /// 刷新练级达人信息
    /// </summary>
    private void RefreshLevelUp()
    {
        m_Com_LevelingUp.SetLevelingList(m_Info, m_Uid);
        m_Txt_Title.text = "等级福利";
    }
    /// <summary>
    /// 刷新签到消息
    /// </summary>
    private void RefreshSignInInfo()
    {
        m_Com_SignIn.SetSignInView(m_Info, m_Uid);
        m_Txt_Title.text = "每日签到";
    }
    /// <summary>
    /// 刷新cdkey兑换
    /// </summary>
    private void RefreshDCKey()
    {
        m_Com_Cdkey.SetCDKeyView(m_Info, m_Uid);
        m_Txt_Title.text = "CDKey兑换";
    }
	/// <summary>
	/// 刷新分享
	/// </summary>
	private void RefreshShare()
	{
		m_Com_Share.SetShareView(m_Info, m_Uid);
		m_Txt_Title.text = "分 享";
	}
	/// <summary>
	/// 璀璨宝箱
	/// </summary>
	private void RefreshBrightChest()
	{
		m_Com_BrightChest.RefreshData(m_Info,ShowTip);
		m_Txt_Title.text = "璀璨宝箱";
	}
	/// <summary>
	/// 水晶宝箱
	/// </summary>
	private void RefreshCrystalChest()
	{
		m_Com_CrystalChest.RefreshData(m_Info, ShowTip);
		m_Txt_Title.text = "水晶宝箱";
	}
	/// <summary>
	/// 至尊尊享
	/// </summary>
	private void RefreshSuperMeCard()
	{
		m_Com_SupremeCard.RefreshUI(m_Info, ShowTip);
		m_Txt_Title.text = "畅玩卡";
	}
	/// <summary>
	/// 首充奖励
	/// </summary>
	private void RefreshFirstRecharge()
	{
		// Show runs before UpdateState, both keyed by the info's KUid rather than m_Uid.
		m_Com_FirstRecharge.Show(m_Info.KUid,m_Info.ActivityId);
		m_Txt_Title.text = "首充奖励";
		m_Com_FirstRecharge.UpdateState(m_Info.KUid,m_Info.Status);
	}
	private void RefreshAccumulatedRecharge()
	{
		m_Com_AccumulatedRecharge.Show(m_Info.KUid);
		m_Txt_Title.text = "累计充值";
		m_Com_AccumulatedRecharge.UpdateState(m_Info);
	}
	private void RefreshFinancialProducts()
	{
		m_Com_FinancialProducts.RefreshFinancialProducts(m_Info, m_Uid);
		m_Txt_Title.text = "萌子理财计划";
	}

	private void RefreshPVPSkyLadder()
	{
		// ShowTip is handed down so the page can raise the shared tip popup.
		m_Com_PVPSkyLadder.RefreshPVPSkyLadder(m_Info, m_Uid, ShowTip,ACTIVITY_OPEN_TYPE.pvpSky);
		m_Txt_Title.text = "巅峰争霸赛";
	}

	private void RefreshWholePeople()
	{
		m_Com_WholePeople.RefreshPVPSkyLadder(m_Info, m_Uid, ShowTip, ACTIVITY_OPEN_TYPE.wholePeople);
		m_Txt_Title.text = "全民争霸赛";
	}
	private void RefreshTreasureHunt()
	{
		m_Com_TreasureHunt.RefreshTreasureHunt(m_Info, m_Uid, ShowTip);
		m_Txt_Title.text = "夺宝行动";
	}
	/// <summary>
	/// 五一签到
	/// </summary>
	private void RefreshNewyearSignInInfo()
	{
		m_Com_NewyearSignIn.SetSignInView(m_Info, m_Uid);
		m_Txt_Title.text = "五一签到";
	}
	/// <summary>
	/// 刷新月卡信息
	/// </summary>
	private void RefreshVipCard()
	{
		// Child panel opened under m_Tran_Right with this panel as owner; RefreshUi closes it on
		// the next detail message.
		UIManager.GetChildPanel<VipCardChildPanel>().Open(this, m_Tran_Right.transform, m_Info, m_Uid);
		m_Txt_Title.text = "月卡";
	}

	/// <summary>
	/// 刷新签到消息
	/// </summary>
	private void RefreshSingInWeek()
	{
		UIManager.GetChildPanel<SingInChildPanel>().Open(this, m_Tran_Right.transform, m_Info, m_Uid);
		m_Txt_Title.text = "签到";
	}
    #endregion

    #region 红点

    /// <summary>
    /// 红点回调
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="obj"></param>
    private void OnRedPointCallback(string uid,object obj)
    {
        Proto_SC_RedPoint info = obj as Proto_SC_RedPoint;
        RefreshRedPoint(info);
    }

    /// <summary>
    /// 刷新红点
    /// </summary>
    private void RefreshRedPoint(Proto_SC_RedPoint info)
    {
        // Only Type 0 updates the left column. Each dot is matched to every pooled toggle with the
        // same id, so for each dot its Status sets that toggle's marker.
        if(info.Type == 0)
        {
            for (int j = 0; j < info.Dots.Count; j++)
            {   
                for(int i =0;i< m_leftPage.Count; i++)
                {
                    if(m_leftPage[i].ItemIndex == info.Dots[j].Id)
                    {
                        m_leftPage[i].m_Obj_dot.SetActive(info.Dots[j].Status);
                    }
                }        
            }
        }
        
    }
    #endregion
    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="msg"></param>
    private void ShowTip(string msg)
    {
        // Shared popup used by the sub-pages through the ShowTip callback; it stays up until its
        // background is clicked.
        m_Com_ActivityTips.m_Txt_Message.text = msg;
        m_Com_ActivityTips.collector.gameObject.SetActive(true);
    }

}
