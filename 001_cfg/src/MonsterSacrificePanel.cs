/*
 * Runs a board of 18 pet points joined by lines, plus a final request that ends by showing the pet
 * in m_Info.Pet. Server snapshots (Proto_SC_PetSacrifice) arrive through Open or the
 * ActivityManager event and are kept in m_Info. RefreshPointState redraws every point, line fill
 * and head from that snapshot. Button handlers send typed requests through SendMonsterSacrifice,
 * and the Type of each reply starts one timed effect that Update counts down: a random-head spin
 * on one point, one line fill, or a staged fill of eight line groups that ends in a notice.
 * InitGeneralObjects must run before OnShow, and OnShow before any click or event callback.
 */
using cfg;
using cfg.Pet;
using Hotfix.Core;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using cfg.Other;
using TMPro;


/// <summary>
/// The generated part binds prefab references through IUIGeneral. The handwritten part keeps the
/// last server snapshot and several countdown-plus-flag pairs that Update advances once per frame
/// while the panel is opened.
/// </summary>
public class MonsterSacrificePanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// 预制体路径
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/monstersacrificepanel/monstersacrificepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public GameObject m_Obj_Default;
    public TextMeshProUGUI m_Txt_ActiveTime;
    public CustomButton m_Btn_Tips;
    /// <summary>
    /// Eighteen line wrappers, reached by index through m_LineArry. InitOpenLine also groups them
    /// by field name, so swapping prefab references changes which lines light together when the
    /// board opens.
    /// </summary>
    public Com_MonsterLine m_Com_MonsterLine0;
    public Com_MonsterLine m_Com_MonsterLine1;
    public Com_MonsterLine m_Com_MonsterLine2;
    public Com_MonsterLine m_Com_MonsterLine3;
    public Com_MonsterLine m_Com_MonsterLine4;
    public Com_MonsterLine m_Com_MonsterLine5;
    public Com_MonsterLine m_Com_MonsterLine6;
    public Com_MonsterLine m_Com_MonsterLine7;
    public Com_MonsterLine m_Com_MonsterLine8;
    public Com_MonsterLine m_Com_MonsterLine9;
    public Com_MonsterLine m_Com_MonsterLine10;
    public Com_MonsterLine m_Com_MonsterLine11;
    public Com_MonsterLine m_Com_MonsterLine12;
    public Com_MonsterLine m_Com_MonsterLine13;
    public Com_MonsterLine m_Com_MonsterLine14;
    public Com_MonsterLine m_Com_MonsterLine15;
    public Com_MonsterLine m_Com_MonsterLine16;
    public Com_MonsterLine m_Com_MonsterLine17;
    /// <summary>
    /// Eighteen point wrappers. Each one's position matches the same index in m_Info.Status and
    /// m_Info.Petids, and that index plus one is the Index1 exchanged with the server.
    /// </summary>
    public Com_MonsterPoint m_Com_MonsterHead0;
    public Com_MonsterPoint m_Com_MonsterHead1;
    public Com_MonsterPoint m_Com_MonsterHead2;
    public Com_MonsterPoint m_Com_MonsterHead3;
    public Com_MonsterPoint m_Com_MonsterHead4;
    public Com_MonsterPoint m_Com_MonsterHead5;
    public Com_MonsterPoint m_Com_MonsterHead6;
    public Com_MonsterPoint m_Com_MonsterHead7;
    public Com_MonsterPoint m_Com_MonsterHead8;
    public Com_MonsterPoint m_Com_MonsterHead9;
    public Com_MonsterPoint m_Com_MonsterHead10;
    public Com_MonsterPoint m_Com_MonsterHead11;
    public Com_MonsterPoint m_Com_MonsterHead12;
    public Com_MonsterPoint m_Com_MonsterHead13;
    public Com_MonsterPoint m_Com_MonsterHead14;
    public Com_MonsterPoint m_Com_MonsterHead15;
    public Com_MonsterPoint m_Com_MonsterHead16;
    public Com_MonsterPoint m_Com_MonsterHead17;
    public CustomButton m_Btn_Open;
    public GameObject m_Obj_NotOpen;
    public GameObject m_Obj_Opening;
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
    public GameObject m_Obj_Confire;
    public CustomButton m_Btn_ConfirmBg;
    public TextMeshProUGUI m_Txt_PetName;
    public CustomButton m_Btn_ConfirmClose;
    public Com_PetAnimator m_Com_PetAnimator;
    public CustomButton m_Btn_Refresh;
    public CustomButton m_Btn_Submit;
    public GameObject m_Obj_Notice;
    public CustomButton m_Btn_NoticeBg;
    public CustomButton m_Btn_NoticeClose;
    public Com_PetHead m_Com_PetHead;
    public TextMeshProUGUI m_Txt_NoticeMsg;
    public CustomButton m_Btn_Sure;
    public GameObject m_Obj_RefreshBg;

	/// <summary>
	/// Latest server snapshot. Each event reply replaces it, and RefreshPointState and Update read
	/// Status, Petids, Index1, Type and Pet from it.
	/// </summary>
	Proto_SC_PetSacrifice m_Info;
	/// <summary>
	/// Player uid sent with every request. Open and each event reply overwrite it with the
	/// snapshot's KUid.
	/// </summary>
	string m_Uid;

	/// <summary>
	/// Built in OnShow in head and line order, so array index i is field number i. Clicks, InitLine
	/// and RefreshPointState all rely on this order.
	/// </summary>
	Com_MonsterPoint[] m_PointArry;
	Com_MonsterLine[] m_LineArry;

	TbCommEnemyBaseConfig m_PetConfig;


	/// <summary>
	/// Zero-based index of the point last clicked in OnClickPetHead. The refresh and submit
	/// requests send it plus one, and the spin in Update writes heads to it.
	/// </summary>
	int m_NowSelect;

	/// <summary>
	/// Seconds left in the random-head spin. m_Interval adds up frame time so a new head is drawn
	/// about every 0.03 seconds.
	/// </summary>
	float m_ShowRandomPetTime;
	float m_Interval;

	/// <summary>
	/// Pet ids gathered from three pool tables. The spin only shows these ids and never stores
	/// them.
	/// </summary>
	List<int> m_MonsterPool;
	/// <summary>
	/// Set when a spin starts so that Update runs RefreshPointState exactly once after
	/// m_ShowRandomPetTime drops to zero or below.
	/// </summary>
	bool refreshing;

	/// <summary>
	/// Handle returned when OnEvent is subscribed. OnDestroy passes it back to remove the
	/// subscription.
	/// </summary>
	MEventHandle m_Event;
    

	/// <summary>
	/// True from Open until the end of OnShow. While it is set, OnChangePlayer does not send the
	/// data fetch, because Open already supplied a snapshot.
	/// </summary>
	bool isOpen;

	/// <summary>
	/// One-second countdown for filling the lines of the point just submitted. playLineAnim makes
	/// the final redraw happen once.
	/// </summary>
	float m_LineAnimTime;
	bool playLineAnim;

	/// <summary>
	/// Eight groups of lines filled one after another during the opening effect. Built by
	/// InitOpenLine and released in OnDestroy.
	/// </summary>
	List<MonsterSacrificeLineData> openLine;

	/// <summary>
	/// Countdown from 3.2 seconds for the opening effect. That is eight groups of 0.4 seconds each.
	/// playOpenLineAnim triggers the notice once the countdown ends.
	/// </summary>
	float m_OpenLineTime;
	bool playOpenLineAnim;

	/// <summary>
	/// Wraps the animator display used for the confirm dialog's pet model. It is created in OnShow
	/// and destroyed in OnDestroy.
	/// </summary>
	UICharacterEntity mCharacterEntity;

	public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, which leaves every field unbound.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
        {
            InitGeneralObjects(reference);
        }
    }

    /// <summary>
    /// Reads the collector's ReferenceMap by position 0 to 69, so the order must match the prefab's
    /// collector exactly. An `as` cast to a type that does not match yields null instead of
    /// throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var references = collector.ReferenceMap;

        m_Btn_Background = references[0] as Button;
        m_Txt_Title = references[1] as TextMeshProUGUI;
        m_Obj_Default = references[2] as GameObject;
        m_Txt_ActiveTime = references[3] as TextMeshProUGUI;
        m_Btn_Tips = references[4] as CustomButton;
        // Composite parts get a new wrapper that binds itself from its own ExportUI. Plain
        // buttons, texts and objects are assigned directly.
        m_Com_MonsterLine0 = new Com_MonsterLine();
        m_Com_MonsterLine0.InitGeneralObjects(references[5] as ExportUI);
        m_Com_MonsterLine1 = new Com_MonsterLine();
        m_Com_MonsterLine1.InitGeneralObjects(references[6] as ExportUI);
        m_Com_MonsterLine2 = new Com_MonsterLine();
        m_Com_MonsterLine2.InitGeneralObjects(references[7] as ExportUI);
        m_Com_MonsterLine3 = new Com_MonsterLine();
        m_Com_MonsterLine3.InitGeneralObjects(references[8] as ExportUI);
        m_Com_MonsterLine4 = new Com_MonsterLine();
        m_Com_MonsterLine4.InitGeneralObjects(references[9] as ExportUI);
        m_Com_MonsterLine5 = new Com_MonsterLine();
        m_Com_MonsterLine5.InitGeneralObjects(references[10] as ExportUI);
        m_Com_MonsterLine6 = new Com_MonsterLine();
        m_Com_MonsterLine6.InitGeneralObjects(references[11] as ExportUI);
        m_Com_MonsterLine7 = new Com_MonsterLine();
        m_Com_MonsterLine7.InitGeneralObjects(references[12] as ExportUI);
        m_Com_MonsterLine8 = new Com_MonsterLine();
        m_Com_MonsterLine8.InitGeneralObjects(references[13] as ExportUI);
        m_Com_MonsterLine9 = new Com_MonsterLine();
        m_Com_MonsterLine9.InitGeneralObjects(references[14] as ExportUI);
        m_Com_MonsterLine10 = new Com_MonsterLine();
        m_Com_MonsterLine10.InitGeneralObjects(references[15] as ExportUI);
        m_Com_MonsterLine11 = new Com_MonsterLine();
        m_Com_MonsterLine11.InitGeneralObjects(references[16] as ExportUI);
        m_Com_MonsterLine12 = new Com_MonsterLine();
        m_Com_MonsterLine12.InitGeneralObjects(references[17] as ExportUI);
        m_Com_MonsterLine13 = new Com_MonsterLine();
        m_Com_MonsterLine13.InitGeneralObjects(references[18] as ExportUI);
        m_Com_MonsterLine14 = new Com_MonsterLine();
        m_Com_MonsterLine14.InitGeneralObjects(references[19] as ExportUI);
        m_Com_MonsterLine15 = new Com_MonsterLine();
        m_Com_MonsterLine15.InitGeneralObjects(references[20] as ExportUI);
        m_Com_MonsterLine16 = new Com_MonsterLine();
        m_Com_MonsterLine16.InitGeneralObjects(references[21] as ExportUI);
        m_Com_MonsterLine17 = new Com_MonsterLine();
        m_Com_MonsterLine17.InitGeneralObjects(references[22] as ExportUI);
        m_Com_MonsterHead0 = new Com_MonsterPoint();
        m_Com_MonsterHead0.InitGeneralObjects(references[23] as ExportUI);
        m_Com_MonsterHead1 = new Com_MonsterPoint();
        m_Com_MonsterHead1.InitGeneralObjects(references[24] as ExportUI);
        m_Com_MonsterHead2 = new Com_MonsterPoint();
        m_Com_MonsterHead2.InitGeneralObjects(references[25] as ExportUI);
        m_Com_MonsterHead3 = new Com_MonsterPoint();
        m_Com_MonsterHead3.InitGeneralObjects(references[26] as ExportUI);
        m_Com_MonsterHead4 = new Com_MonsterPoint();
        m_Com_MonsterHead4.InitGeneralObjects(references[27] as ExportUI);
        m_Com_MonsterHead5 = new Com_MonsterPoint();
        m_Com_MonsterHead5.InitGeneralObjects(references[28] as ExportUI);
        m_Com_MonsterHead6 = new Com_MonsterPoint();
        m_Com_MonsterHead6.InitGeneralObjects(references[29] as ExportUI);
        m_Com_MonsterHead7 = new Com_MonsterPoint();
        m_Com_MonsterHead7.InitGeneralObjects(references[30] as ExportUI);
        m_Com_MonsterHead8 = new Com_MonsterPoint();
        m_Com_MonsterHead8.InitGeneralObjects(references[31] as ExportUI);
        m_Com_MonsterHead9 = new Com_MonsterPoint();
        m_Com_MonsterHead9.InitGeneralObjects(references[32] as ExportUI);
        m_Com_MonsterHead10 = new Com_MonsterPoint();
        m_Com_MonsterHead10.InitGeneralObjects(references[33] as ExportUI);
        m_Com_MonsterHead11 = new Com_MonsterPoint();
        m_Com_MonsterHead11.InitGeneralObjects(references[34] as ExportUI);
        m_Com_MonsterHead12 = new Com_MonsterPoint();
        m_Com_MonsterHead12.InitGeneralObjects(references[35] as ExportUI);
        m_Com_MonsterHead13 = new Com_MonsterPoint();
        m_Com_MonsterHead13.InitGeneralObjects(references[36] as ExportUI);
        m_Com_MonsterHead14 = new Com_MonsterPoint();
        m_Com_MonsterHead14.InitGeneralObjects(references[37] as ExportUI);
        m_Com_MonsterHead15 = new Com_MonsterPoint();
        m_Com_MonsterHead15.InitGeneralObjects(references[38] as ExportUI);
        m_Com_MonsterHead16 = new Com_MonsterPoint();
        m_Com_MonsterHead16.InitGeneralObjects(references[39] as ExportUI);
        m_Com_MonsterHead17 = new Com_MonsterPoint();
        m_Com_MonsterHead17.InitGeneralObjects(references[40] as ExportUI);
        m_Btn_Open = references[41] as CustomButton;
        m_Obj_NotOpen = references[42] as GameObject;
        m_Obj_Opening = references[43] as GameObject;
        m_Btn_Close = references[44] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(references[45] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(references[46] as ExportUI);
        m_Obj_TabList = references[47] as GameObject;
        m_Tog_Tab_1 = references[48] as CustomToggle;
        m_Tog_Tab_2 = references[49] as CustomToggle;
        m_Tog_Tab_3 = references[50] as CustomToggle;
        m_Tog_Tab_4 = references[51] as CustomToggle;
        m_Tog_Tab_5 = references[52] as CustomToggle;
        m_Obj_ActivityTips = references[53] as GameObject;
        m_Btn_TipsBg = references[54] as Button;
        m_Txt_Message = references[55] as TextMeshProUGUI;
        m_Obj_Confire = references[56] as GameObject;
        m_Btn_ConfirmBg = references[57] as CustomButton;
        m_Txt_PetName = references[58] as TextMeshProUGUI;
        m_Btn_ConfirmClose = references[59] as CustomButton;
        m_Com_PetAnimator = new Com_PetAnimator();
        m_Com_PetAnimator.InitGeneralObjects(references[60] as ExportUI);
        m_Btn_Refresh = references[61] as CustomButton;
        m_Btn_Submit = references[62] as CustomButton;
        m_Obj_Notice = references[63] as GameObject;
        m_Btn_NoticeBg = references[64] as CustomButton;
        m_Btn_NoticeClose = references[65] as CustomButton;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(references[66] as ExportUI);
        m_Txt_NoticeMsg = references[67] as TextMeshProUGUI;
        m_Btn_Sure = references[68] as CustomButton;
        m_Obj_RefreshBg = references[69] as GameObject;
    }

    /// <summary>
    /// Calls ClearGeneralObjects on each wrapper before dropping it. It therefore needs a previous
    /// InitGeneralObjects, or the wrapper calls throw on null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;

        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Obj_Default = null;
        m_Txt_ActiveTime = null;
        m_Btn_Tips = null;
        m_Com_MonsterLine0.ClearGeneralObjects();
        m_Com_MonsterLine0 = null;
        m_Com_MonsterLine1.ClearGeneralObjects();
        m_Com_MonsterLine1 = null;
        m_Com_MonsterLine2.ClearGeneralObjects();
        m_Com_MonsterLine2 = null;
        m_Com_MonsterLine3.ClearGeneralObjects();
        m_Com_MonsterLine3 = null;
        m_Com_MonsterLine4.ClearGeneralObjects();
        m_Com_MonsterLine4 = null;
        m_Com_MonsterLine5.ClearGeneralObjects();
        m_Com_MonsterLine5 = null;
        m_Com_MonsterLine6.ClearGeneralObjects();
        m_Com_MonsterLine6 = null;
        m_Com_MonsterLine7.ClearGeneralObjects();
        m_Com_MonsterLine7 = null;
        m_Com_MonsterLine8.ClearGeneralObjects();
        m_Com_MonsterLine8 = null;
        m_Com_MonsterLine9.ClearGeneralObjects();
        m_Com_MonsterLine9 = null;
        m_Com_MonsterLine10.ClearGeneralObjects();
        m_Com_MonsterLine10 = null;
        m_Com_MonsterLine11.ClearGeneralObjects();
        m_Com_MonsterLine11 = null;
        m_Com_MonsterLine12.ClearGeneralObjects();
        m_Com_MonsterLine12 = null;
        m_Com_MonsterLine13.ClearGeneralObjects();
        m_Com_MonsterLine13 = null;
        m_Com_MonsterLine14.ClearGeneralObjects();
        m_Com_MonsterLine14 = null;
        m_Com_MonsterLine15.ClearGeneralObjects();
        m_Com_MonsterLine15 = null;
        m_Com_MonsterLine16.ClearGeneralObjects();
        m_Com_MonsterLine16 = null;
        m_Com_MonsterLine17.ClearGeneralObjects();
        m_Com_MonsterLine17 = null;
        m_Com_MonsterHead0.ClearGeneralObjects();
        m_Com_MonsterHead0 = null;
        m_Com_MonsterHead1.ClearGeneralObjects();
        m_Com_MonsterHead1 = null;
        m_Com_MonsterHead2.ClearGeneralObjects();
        m_Com_MonsterHead2 = null;
        m_Com_MonsterHead3.ClearGeneralObjects();
        m_Com_MonsterHead3 = null;
        m_Com_MonsterHead4.ClearGeneralObjects();
        m_Com_MonsterHead4 = null;
        m_Com_MonsterHead5.ClearGeneralObjects();
        m_Com_MonsterHead5 = null;
        m_Com_MonsterHead6.ClearGeneralObjects();
        m_Com_MonsterHead6 = null;
        m_Com_MonsterHead7.ClearGeneralObjects();
        m_Com_MonsterHead7 = null;
        m_Com_MonsterHead8.ClearGeneralObjects();
        m_Com_MonsterHead8 = null;
        m_Com_MonsterHead9.ClearGeneralObjects();
        m_Com_MonsterHead9 = null;
        m_Com_MonsterHead10.ClearGeneralObjects();
        m_Com_MonsterHead10 = null;
        m_Com_MonsterHead11.ClearGeneralObjects();
        m_Com_MonsterHead11 = null;
        m_Com_MonsterHead12.ClearGeneralObjects();
        m_Com_MonsterHead12 = null;
        m_Com_MonsterHead13.ClearGeneralObjects();
        m_Com_MonsterHead13 = null;
        m_Com_MonsterHead14.ClearGeneralObjects();
        m_Com_MonsterHead14 = null;
        m_Com_MonsterHead15.ClearGeneralObjects();
        m_Com_MonsterHead15 = null;
        m_Com_MonsterHead16.ClearGeneralObjects();
        m_Com_MonsterHead16 = null;
        m_Com_MonsterHead17.ClearGeneralObjects();
        m_Com_MonsterHead17 = null;
        m_Btn_Open = null;
        m_Obj_NotOpen = null;
        m_Obj_Opening = null;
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
        m_Obj_Confire = null;
        m_Btn_ConfirmBg = null;
        m_Txt_PetName = null;
        m_Btn_ConfirmClose = null;
        m_Com_PetAnimator.ClearGeneralObjects();
        m_Com_PetAnimator = null;
        m_Btn_Refresh = null;
        m_Btn_Submit = null;
        m_Obj_Notice = null;
        m_Btn_NoticeBg = null;
        m_Btn_NoticeClose = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Txt_NoticeMsg = null;
        m_Btn_Sure = null;
        m_Obj_RefreshBg = null;
    }

	/// <summary>
	/// The base arguments and the repel group id are passed through unchanged and are handled
	/// entirely by UIPanel.
	/// </summary>
	public MonsterSacrificePanel():base ((EUILayer)2, EUIRepelType.Repel2, EUIRepelType.Repel4, 0)
	{
		base.customRepelGroupId = 511;
	}

	/// <summary>
	/// Stores the snapshot and uid before base.Open so that the RefreshPointState call inside
	/// OnShow has data to draw. It also raises isOpen so that player-change handling skips a second
	/// fetch.
	/// </summary>
	public void Open(Proto_SC_PetSacrifice info)
	{
		this.m_Info = info;
		this.m_Uid = info.KUid;
		this.isOpen = true;
		base.Open();
	}

	/// <summary>
	/// Wires the whole panel each time it is shown. It builds the point and line arrays, loads
	/// config and the monster pool, subscribes to activity events, attaches click handlers and
	/// draws the first state.
	/// </summary>
	protected override void OnShow()
	{
		// Wraps the pet animator's character display. OnClickPetHead feeds it the selected pet's
		// model number.
		mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
		base.NeedUpdate = true;
		this.m_PointArry = new Com_MonsterPoint[]
		{
			this.m_Com_MonsterHead0,
			this.m_Com_MonsterHead1,
			this.m_Com_MonsterHead2,
			this.m_Com_MonsterHead3,
			this.m_Com_MonsterHead4,
			this.m_Com_MonsterHead5,
			this.m_Com_MonsterHead6,
			this.m_Com_MonsterHead7,
			this.m_Com_MonsterHead8,
			this.m_Com_MonsterHead9,
			this.m_Com_MonsterHead10,
			this.m_Com_MonsterHead11,
			this.m_Com_MonsterHead12,
			this.m_Com_MonsterHead13,
			this.m_Com_MonsterHead14,
			this.m_Com_MonsterHead15,
			this.m_Com_MonsterHead16,
			this.m_Com_MonsterHead17
		};
		this.m_LineArry = new Com_MonsterLine[]
		{
			this.m_Com_MonsterLine0,
			this.m_Com_MonsterLine1,
			this.m_Com_MonsterLine2,
			this.m_Com_MonsterLine3,
			this.m_Com_MonsterLine4,
			this.m_Com_MonsterLine5,
			this.m_Com_MonsterLine6,
			this.m_Com_MonsterLine7,
			this.m_Com_MonsterLine8,
			this.m_Com_MonsterLine9,
			this.m_Com_MonsterLine10,
			this.m_Com_MonsterLine11,
			this.m_Com_MonsterLine12,
			this.m_Com_MonsterLine13,
			this.m_Com_MonsterLine14,
			this.m_Com_MonsterLine15,
			this.m_Com_MonsterLine16,
			this.m_Com_MonsterLine17
		};
		this.m_PetConfig = Manager<ConfigManager>.Instance.GetTbCommEnemyBaseConfig();
		this.m_MonsterPool = new List<int>();
		this.InitMonsterPool();
		// Subscription stays active until OnDestroy. From then on, every server reply reaches
		// OnEvent.
		this.m_Event = Manager<ActivityManager>.Instance.OnEvent.Add(new Action<ACTIVITY_TYPE_EVENT, object>(this.OnEvent));
		this.m_Btn_Background.onClick.AddListener(new UnityAction(this.Close));
		this.m_Btn_Close.onClick.AddListener(new UnityAction(this.Close));
		this.m_Btn_TipsBg.onClick.AddListener(delegate ()
		{
			this.m_Obj_ActivityTips.SetActive(false);
		});
		this.m_Btn_ConfirmBg.onClick.AddListener(delegate ()
		{
			this.m_Obj_Confire.SetActive(false);
		});
		this.m_Btn_ConfirmClose.onClick.AddListener(delegate ()
		{
			this.m_Obj_Confire.SetActive(false);
		});
		this.m_Btn_Refresh.onClick.AddListener(new UnityAction(this.RefreshPointPet));
		this.m_Btn_Submit.onClick.AddListener(new UnityAction(this.OnClickSubmitPet));
		this.m_Btn_Tips.onClick.AddListener(new UnityAction(this.OnClickTip));
		this.m_Btn_Open.onClick.AddListener(new UnityAction(this.OnClikcOpen));
		this.m_Btn_NoticeClose.onClick.AddListener(new UnityAction(this.CloseNotice));
		this.m_Btn_NoticeBg.onClick.AddListener(new UnityAction(this.CloseNotice));
		this.m_Btn_Sure.onClick.AddListener(new UnityAction(this.CloseNotice));
		// Each head gets its own click handler and line setup, using the matching position in
		// m_LineArry.
		for (int i = 0; i < this.m_PointArry.Length; i++)
		{
			// Copies the loop variable so each lambda captures its own value. Capturing i directly
			// would give every handler the value i holds when clicked, which is 18.
			int index = i;
			this.m_PointArry[i].m_Btn_PetHead.onClick.AddListener(delegate ()
			{
				this.OnClickPetHead(index);
			});
			// Hands the point the full line array plus its own index. The point chooses its own
			// lines from these.
			this.m_PointArry[i].InitLine(this.m_LineArry, index);
		}
		// Draws from the snapshot given to Open. It returns at once if Open was never called with
		// data.
		this.RefreshPointState();
		// Registers OnChangePlayer for player switches in the multi-player widget.
		this.m_Com_Mulit.Init(new Action<string>(this.OnChangePlayer), "", true);
		// Cleared only here, after all setup, so any later player change sends a fresh fetch.
		this.isOpen = false;
	}

	/// <summary>
	/// Stops every countdown and flag so a later show starts idle. Releases the pool and line
	/// groups, and unsubscribes from activity events.
	/// </summary>
	protected override void OnDestroy()
	{
		mCharacterEntity.Destroy();
		mCharacterEntity = null;

		this.m_ShowRandomPetTime = 0f;
		this.m_Interval = 0f;
		this.m_LineAnimTime = 0f;
		this.m_MonsterPool.Clear();
		this.m_MonsterPool = null;
		this.refreshing = false;
		this.playLineAnim = false;
		this.m_OpenLineTime = 0f;
		this.playOpenLineAnim = false;
		if (this.openLine != null)
		{
			this.openLine.Clear();
			this.openLine = null;
		}
		Manager<ActivityManager>.Instance.OnEvent.Remove(this.m_Event);
	}

	/// <summary>
	/// Concatenates the Petid columns of the three pool tables in order, keeping duplicates. An id
	/// that appears in several tables is more likely to be drawn. Update's random pick needs the
	/// result to be non-empty.
	/// </summary>
	private void InitMonsterPool()
	{
		List<PetJKPoolListConfig> dataList = Manager<ConfigManager>.Instance.GetTbPetJKPoolListConfig().DataList;
		for (int i = 0; i < dataList.Count; i++)
		{
			this.m_MonsterPool.Add(dataList[i].Petid);
		}
		List<PetYKPoolListConfig> dataList2 = Manager<ConfigManager>.Instance.GetTbPetYKPoolListConfig().DataList;
		for (int j = 0; j < dataList2.Count; j++)
		{
			this.m_MonsterPool.Add(dataList2[j].Petid);
		}
		List<PetPKPoolListConfig> dataList3 = Manager<ConfigManager>.Instance.GetTbPetPKPoolListConfig().DataList;
		for (int k = 0; k < dataList3.Count; k++)
		{
			this.m_MonsterPool.Add(dataList3[k].Petid);
		}
	}

	/// <summary>
	/// Points the currency widget at the newly chosen player. Outside the Open-to-OnShow window it
	/// also requests that player's board with both indices set to -1.
	/// </summary>
	private void OnChangePlayer(string uid)
	{
		this.m_Currency.SetUid(uid);
		if(!this.isOpen)
        {
			Manager<ActivityManager>.Instance.SendMonsterSacrifice("获取数据", uid, -1, -1);
		}
		
	}

   

	/// <summary>
	/// Redraws every point from m_Info. Each point gets its status, a line fill of 1 when its
	/// status is true or 0 when false, and the head image of its pet id. Status and Petids need at
	/// least 18 entries.
	/// </summary>
	private void RefreshPointState()
	{
		if (this.m_Info == null)
		{
			return;
		}
		// Zeroes all bright fills first, so lines not set by the loop below do not keep fills from
		// an earlier animation.
		this.ResetLineData();
		for (int i = 0; i < this.m_PointArry.Length; i++)
		{
			this.m_PointArry[i].SetPointData(this.m_Info.Status[i]);
			int num = this.m_Info.Status[i] ? 1 : 0;
			this.m_PointArry[i].SetLineData((float)num, true);
			// Pet ids with no enemy config entry keep whatever head image the point already
			// showed.
			EnemyCommBaseConfig orDefault = this.m_PetConfig.GetOrDefault(this.m_Info.Petids[i]);
			if (orDefault != null)
			{
				this.m_PointArry[i].SetPetHead((uint)orDefault.ETIMGNUMBER);
			}
		}
	}

	/// <summary>
	/// Opens the confirm dialog for a point whose status is false and whose pet id has config.
	/// Clicks on points with true status, or with unknown ids, are ignored.
	/// </summary>
	private void OnClickPetHead(int index)
	{
		if (this.m_Info.Status[index])
		{
			return;
		}
		EnemyCommBaseConfig orDefault = this.m_PetConfig.GetOrDefault(this.m_Info.Petids[index]);
		if (orDefault == null)
		{
			return;
		}

		this.mCharacterEntity.SetData(orDefault.ETIMGNUMBER, false, -1);

		this.m_Txt_PetName.text = orDefault.ETNAME;
		this.m_Obj_Confire.SetActive(true);
		// Remembered for the refresh and submit buttons in the dialog that just opened.
		this.m_NowSelect = index;
	}

	/// <summary>
	/// Asks the server to reroll the selected point, sent as a one-based index. The reply starts
	/// the spin in OnEvent.
	/// </summary>
	private void RefreshPointPet()
	{
		this.m_Obj_Confire.SetActive(false);
		Manager<ActivityManager>.Instance.SendMonsterSacrifice("刷新阵位", this.m_Uid, this.m_NowSelect + 1, -1);
	}

	/// <summary>
	/// Closes the dialog and opens the pet picker for the current player. The picker reports back
	/// through OnSelectPetCallback.
	/// </summary>
	private void OnClickSubmitPet()
	{
		this.m_Obj_Confire.SetActive(false);
		UIManager.GetUIPanel<PetSelectPanel>().Open(this.m_Uid, new Action<int>(this.OnSelectPetCallback), null, false);
	}

	/// <summary>
	/// The picker returns a position in the player's pet list. The request sends that pet's own
	/// data.Index, not the list position, together with the one-based point index.
	/// </summary>
	private void OnSelectPetCallback(int index)
	{
		List<PetData> petDatasFromUid = PlayerDataHolder.GetPetDatasFromUid(this.m_Uid);
		Manager<ActivityManager>.Instance.SendMonsterSacrifice("提交宠物", this.m_Uid, this.m_NowSelect + 1, petDatasFromUid[index].data.Index);
	}

	/// <summary>
	/// Shows the help text from the sacrifice base config in the tips overlay. m_Btn_TipsBg hides
	/// it again.
	/// </summary>
	private void OnClickTip()
	{
		string notice = Manager<ConfigManager>.Instance.GetTbPetSacrificeBaseConfig().Notice;
		this.m_Txt_Message.text = notice;
		this.m_Obj_ActivityTips.SetActive(true);
	}

	/// <summary>
	/// Plays a sound effect and sends the final request. The visual effect waits for the server
	/// reply in OnEvent.
	/// </summary>
	private void OnClikcOpen()
    {
		AudioUtil.Instance.PlaySE(469);
		Manager<ActivityManager>.Instance.SendMonsterSacrifice("献祭完成", this.m_Uid, -1, -1);
	}



	/// <summary>
	/// Handles only MONSTER_SACRIFICE events. It stores the payload as the new snapshot and then
	/// branches on its Type string, which echoes the request that produced it.
	/// </summary>
	private void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
	{
		if (type == ACTIVITY_TYPE_EVENT.MONSTER_SACRIFICE)
		{
			Proto_SC_PetSacrifice proto_SC_PetSacrifice = obj as Proto_SC_PetSacrifice;
			this.m_Info = proto_SC_PetSacrifice;
			this.m_Uid = proto_SC_PetSacrifice.KUid;
			// A plain data fetch just redraws the board.
			if (this.m_Info.Type == "获取数据")
			{
				this.RefreshPointState();
				return;
			}
			if (this.m_Info.Type == "提交宠物")
			{
				// Index1 is one-based. The point's CheceLine result decides whether the board
				// redraws now or first plays a one-second line fill on that point.
				if (this.m_PointArry[this.m_Info.Index1 - 1].CheceLine())
				{
					this.RefreshPointState();
				}
				else
				{
					// Update raises the point's fill from 0 to 1 as this counts down, then
					// redraws. m_Obj_RefreshBg stays shown until that finishes.
					this.m_LineAnimTime = 1f;
					this.playLineAnim = true;
					m_Obj_RefreshBg.SetActive(true);
				}
		
				return;
			}
			if (this.m_Info.Type == "刷新阵位")
			{
				// Starts a three-second spin of random heads on m_NowSelect with a sound. The new
				// head from the snapshot appears only when Update calls RefreshPointState at the
				// end.
				this.m_ShowRandomPetTime = 3f;
                AudioUtil.Instance.PlaySE(470);
                this.refreshing = true;
                m_Obj_RefreshBg.SetActive(true);
				return;
			}
			if (this.m_Info.Type == "献祭完成")
			{
				// Clears fills, sets fill origins and rebuilds the eight groups before the
				// 3.2-second staged fill. It also switches the not-open view for the opening view.
				this.ResetLineData();
				this.ResetLineSide();
				this.InitOpenLine();
				this.m_OpenLineTime = 3.2f;
				this.playOpenLineAnim = true;
				m_Obj_Opening.SetActive(true);
				m_Obj_NotOpen.SetActive(false);
				m_Obj_RefreshBg.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Sets fillAmount to 0 on all 18 bright line images.
	/// </summary>
	private void ResetLineData()
	{
		for (int i = 0; i < this.m_LineArry.Length; i++)
		{
			this.m_LineArry[i].m_Img_LineBright.fillAmount = 0f;
		}
	}

	

	/// <summary>
	/// Line index 2 gets fill origin 1 and every other line gets 0. This sets the side each line
	/// grows from during the opening effect.
	/// </summary>
	private void ResetLineSide()
	{
		for (int i = 0; i < this.m_LineArry.Length; i++)
		{
			if (i == 2)
			{
				this.m_LineArry[i].m_Img_LineBright.fillOrigin = 1;
			}
			else
			{
				this.m_LineArry[i].m_Img_LineBright.fillOrigin = 0;
			}
		}
	}

	/// <summary>
	/// Builds the eight groups filled in order during the opening. The groups hold 1, 1, 2, 3, 3,
	/// 3, 3 and 2 lines, covering all 18, and later groups mix lines that are not adjacent in
	/// index.
	/// </summary>
	private void InitOpenLine()
	{
		this.openLine = new List<MonsterSacrificeLineData>();
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine0
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine1
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine2,
				this.m_Com_MonsterLine3
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine4,
				this.m_Com_MonsterLine5,
				this.m_Com_MonsterLine6
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine7,
				this.m_Com_MonsterLine8,
				this.m_Com_MonsterLine9
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine10,
				this.m_Com_MonsterLine11,
				this.m_Com_MonsterLine15
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine12,
				this.m_Com_MonsterLine13,
				this.m_Com_MonsterLine16
			}
		});
		this.openLine.Add(new MonsterSacrificeLineData
		{
			lineData = 
			{
				this.m_Com_MonsterLine14,
				this.m_Com_MonsterLine17
			}
		});
	}

	/// <summary>
	/// Maps elapsed seconds to one group and its fill. Each group owns a 0.4-second slot, and only
	/// the current group is written on a given frame.
	/// </summary>
	private void PlayLineOpenAnim(float value)
	{
		int group = (int)(value / 0.4f);
		if (group < this.openLine.Count)
		{
			// Position inside the slot, scaled to 0 to 1. Value 1.0 gives 0.2 / 0.4, about 0.5, so
			// that group is half filled.
			float fill = value % 0.4f / 0.4f;
			List<Com_MonsterLine> lineData = this.openLine[group].lineData;
			for (int i = 0; i < lineData.Count; i++)
			{
				lineData[i].m_Img_LineBright.fillAmount = fill;
			}
		}
	}

	/// <summary>
	/// Shared by three notice buttons. It redraws from the snapshot, switches the opening view back
	/// to the not-open view and hides the notice.
	/// </summary>
	private void CloseNotice()
	{
		this.RefreshPointState();
		m_Obj_Opening.SetActive(false);
		m_Obj_NotOpen.SetActive(true);

		this.m_Obj_Notice.SetActive(false);
	}

	/// <summary>
	/// Advances the three independent effects. Each uses a countdown while it runs and a flag so
	/// that its finishing step happens once. Nothing advances unless the panel state is Opened.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (base.eUIState != EUIState.Opened)
		{
			return;
		}

		// Spin phase: counts the spin down and adds frame time until the next head change is due.
		if (this.m_ShowRandomPetTime > 0f)
		{ 
			this.m_ShowRandomPetTime -= Timer.deltaTime;
			this.m_Interval += Timer.deltaTime;

			// Swaps the selected point's head to a random pool pet about every 0.03 seconds, then
			// restarts the interval.
			if (this.m_Interval >= 0.03f)
			{
				int index = UnityEngine.Random.Range(0, this.m_MonsterPool.Count);
				EnemyCommBaseConfig orDefault = this.m_PetConfig.GetOrDefault(this.m_MonsterPool[index]);
				if(orDefault == null)
                {
                    // Leaves Update for this frame, so the line and opening effects skip one tick.
                    // m_Interval stays over the threshold, so the next frame draws again.
                    return;
                }
				this.m_PointArry[this.m_NowSelect].SetPetHead((uint)orDefault.ETIMGNUMBER);
				this.m_Interval = 0f;
			}
			
		}
		// Runs once after the spin ends. It draws the real snapshot heads and hides the refresh
		// background.
		if (this.m_ShowRandomPetTime <= 0f && this.refreshing)
		{
			this.RefreshPointState();
			this.refreshing = false;
            m_Obj_RefreshBg.SetActive(false);
        }
		// Line-fill phase for the submitted point, whose index again comes from Index1 minus one.
		if (this.m_LineAnimTime > 0f)
		{
			this.m_LineAnimTime -= Timer.deltaTime;
			// Elapsed time out of one second. If the countdown overshoots to -0.02, num is 1.02
			// and is clamped to 1.
			float num = 1f - this.m_LineAnimTime;
			if (num > 1f)
			{
				num = 1f;
			}
			this.m_PointArry[this.m_Info.Index1 - 1].SetLineData(num, false);
		}
		// After the fill completes, it hides the background once and redraws the board from
		// m_Info.
		if (this.m_LineAnimTime <= 0f && this.playLineAnim)
		{
            m_Obj_RefreshBg.SetActive(false);
            this.playLineAnim = false;
			this.RefreshPointState();
		}
		// Opening phase: passes elapsed seconds (3.2 minus what remains) to PlayLineOpenAnim.
		if (this.m_OpenLineTime > 0f)
		{
			this.m_OpenLineTime -= Timer.deltaTime;
			float value = 3.2f - this.m_OpenLineTime;
			this.PlayLineOpenAnim(value);
		}
		// Runs once when the opening ends. It shows the reward pet's head, sets the notice text
		// with the name in a red color tag, opens the notice and tells the server the effect has
		// finished playing.
		if (this.m_OpenLineTime <= 0f && this.playOpenLineAnim)
		{
			m_Obj_RefreshBg.SetActive(false);
			this.playOpenLineAnim = false;
			this.m_Com_PetHead.SetData(this.m_Info.Pet, false, null);
			this.m_Txt_NoticeMsg.text = "恭喜您获得：<color=#ff0000>" + this.m_Info.Pet.Name + "</color>";
			this.m_Obj_Notice.SetActive(true);
			Manager<ActivityManager>.Instance.SendMonsterSacrifice("献祭播放完成", this.m_Uid, -1, -1);
		}
	}
}
