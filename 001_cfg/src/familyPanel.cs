/*
 * Runs the guild popup. Tab clicks and buttons send requests through FamilyManager, each named by
 * a string such as "家族列表". FamilyManager returns replies through OnEvent, and NormalInfoRefresh
 * routes each reply by its Type string to the guild list, own-guild or member view, while showWin
 * switches which container is visible. One flag, isPostFlag, is shared by guild-list and member
 * paging, so only one page request is outstanding until a list, info or member reply clears it.
 * Scroll rows are recycled cells: their wrappers are cached per cell object and rebound on every
 * callback. Init must run before LeftPageTogInit because it creates the dictionaries, and
 * OnDestroy removes the subscriptions that Init adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Google.Protobuf.Collections;
using cfg;
using UnityEngine.Events;
using cfg.Language;
using cfg.Other;
using cfg.Family;
using Hotfix.Core;
using cfg.Movie;
using cfg.PowerPackage;
using Moli;

/// <summary>
/// Popup panel whose widget fields are filled from a ReferenceCollector and whose runtime state
/// (pages, selected member, join target) is rewritten by the server replies handled below.
/// </summary>
public class familyPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab handed out by GetResPath; its ReferenceCollector must list objects in the exact order
    /// InitGeneralObjects reads them.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/familypanel/familypanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public GameObject m_Obj_FamilyList;
    public LoopGridScroll m_GRoll_FamilyListScrollView;
    public Com_FamilyListTemplate m_Com_FamilyListTemplate;
    public TMP_InputField m_ITxt_Search;
    public CustomButton m_Btn_Search;
    public TextMeshProUGUI m_Txt_ViewNum;
    public CustomButton m_Btn_Previous;
    public CustomButton m_Btn_Next;
    public CustomButton m_Btn_CreateFamily;
    public CustomButton m_Btn_JoinFamily;
    public GameObject m_Obj_CurrFamily;
    public Com_PageToggle m_Com_LeftPageToggle;
    public RectTransform m_Tran_LeftTogGroup;
    public GameObject m_Obj_RightList;
    public Com_FamilyListTemplate m_Com_RightFamilyListTemplate;
    public LoopGridScroll m_GRoll_RightFamilyList;
    public TMP_InputField m_ITxt_IDInput;
    public CustomButton m_Btn_FamilyListFind;
    public TextMeshProUGUI m_Txt_ListPage;
    public CustomButton m_Btn_ListPrevious;
    public CustomButton m_Btn_ListNext;
    public GameObject m_Obj_FamilySelf;
    public TextMeshProUGUI m_Txt_SelfFamilyID;
    public TextMeshProUGUI m_Txt_SelfFamilyName;
    public Image m_Img_SelfFamilyIcon;
    public TextMeshProUGUI m_Txt_SelfFamilyLevel;
    public TextMeshProUGUI m_Txt_SelfFamilyPeopleNum;
    public TextMeshProUGUI m_Txt_SelfFamilyPresident;
    public TextMeshProUGUI m_Txt_SelfFamilyActive;
    public TextMeshProUGUI m_Txt_SelfFamilyTerritory;
    public Image m_Img_SelfFamilyBadge;
    public TextMeshProUGUI m_Txt_SelfFamilyJob;
    public TextMeshProUGUI m_Txt_SelfFamilyOneActive;
    public TMP_InputField m_ITxt_SelfFamilyMemo;
    public Button m_Btn_SelfFamilyChangeMemo;
    public TextMeshProUGUI m_Txt_SelfFamilyInfo;
    public CustomButton m_Btn_SelfFamilyRecruit;
    public CustomButton m_Btn_SelfFamilyStopRecruit;
    public CustomButton m_Btn_SelfFamilyQuit;
    public CustomButton m_Btn_SelfFamilyDissolve;
    public CustomButton m_Btn_Extend;
    public GameObject m_Obj_Member;
    public Com_FamilyMemberListTemplate m_Com_FamilyMemberListTemplate;
    public LoopGridScroll m_GRoll_FamilyMemberScrollView;
    public TextMeshProUGUI m_Txt_FamilyMemberPlayerNum;
    public CustomButton m_Btn_FamilyMemberPrevious;
    public CustomButton m_Btn_FamilyMemberNext;
    public TextMeshProUGUI m_Txt_FamilyMemberPage;
    public GameObject m_Obj_Activity;
    public ScrollRect m_URollv_ActivityScrollView;
    public Com_FamilyActivityTemplate m_Com_FamilyActivityTemplate1;
    public Com_FamilyActivityTemplate m_Com_FamilyActivityTemplate2;
    public Com_FamilyActivityTemplate m_Com_FamilyActivityTemplate3;
    public Com_Currency m_Currency;
    public GameObject m_Obj_Operation;
    public GameObject m_Obj_President;
    public GameObject m_Obj_VicePresident;
    public GameObject m_Obj_Backbone;
    public GameObject m_Obj_FamilyInfoWin;
    public CustomButton m_Btn_Bg;
    public CustomButton m_Btn_FamilyInfoSubmit;
    public TextMeshProUGUI m_Txt_FamilyInfoMemo;
    public TextMeshProUGUI m_Txt_FamilyInfoName;
    public TextMeshProUGUI m_Txt_FamilyInfoLevel;
    public TextMeshProUGUI m_Txt_FamilyInfoPeople;
    public TextMeshProUGUI m_Txt_FamilyInfoPresident;
    public TextMeshProUGUI m_Txt_FamilyInfoActive;
    public Image m_Img_FamilyInfoBadge;
    public GameObject m_Obj_CreateWin;
    public TextMeshProUGUI m_Txt_CreateNameText;
    public TMP_InputField m_ITxt_CreateNameInPut;
    public Image m_Img_CreateFamilyBadge;
    public ScrollRect m_URollv_CreateBadgeScrollView;
    public TMP_InputField m_ITxt_CreateFamilyMemo;
    public CustomButton m_Btn_CreateFamilyConfirm;
    public CustomButton m_Btn_CreateWinClose;
    public GameObject m_Obj_Confire;
    public CustomButton m_Btn_ConfirmBg;
    public TextMeshProUGUI m_Txt_BossName;
    public CustomButton m_Btn_ConfirmClose;
    public Com_PetAnimator m_Com_PetAnimator;
    public CustomButton m_Btn_BossSubmit;

    /// <summary>
    /// Left tab toggles keyed by page type. Only List, Self and Member are added, because
    /// m_leftPageName has three entries, so Activity never gets a tab here.
    /// </summary>
    Dictionary<LeftPageType, Com_PageToggle> m_leftPageTog;
    
    /// <summary>
    /// Wrappers for recycled cells of the full-width guild list, keyed by the cell object's
    /// GetHashCode, so each pooled cell is wrapped once and rebound afterwards.
    /// </summary>
    Dictionary<int, Com_FamilyListTemplate> m_familyListPreDic;
    /// <summary>
    /// Wrappers for cells of the right-hand guild list, keyed by the cell's instance id.
    /// </summary>
    Dictionary<int, Com_FamilyListTemplate> m_rightFamilyListDic;
    /// <summary>
    /// Wrappers for member list cells, keyed by instance id the same way.
    /// </summary>
    Dictionary<int, Com_FamilyMemberListTemplate> m_MemberListDic;
    
    
    /// <summary>
    /// Tab captions. Entry i becomes tab LeftPageType i, so this order must follow the enum: list,
    /// own guild, members.
    /// </summary>
    string[] m_leftPageName = 
    {
        "公会列表",
        "我的公会",
        "查看成员",
    };
    
    // 创建界面选择的头像索引
    int createBadgeIndex = 0;

    /// <summary>
    /// Capacity from the last own-guild reply. OnClickExtendCallback compares it to the config cap,
    /// and it stays 0 until SelfFamilyInit has run.
    /// </summary>
    private int m_FamilyMaxNum;

    /// <summary>
    /// While true, the next SetPlayerData call is swallowed. Open(info) and OnDestroy set it, so
    /// the first player-data change after opening triggers no refresh.
    /// </summary>
    bool isInit = true;
    
    #region 成员查看
    // 成员总页数
    int memberTotalPage;
    // 成员当前页
    int memberNowPage;
    /// <summary>
    /// Member whose row was last toggled on. setMember reads its Name and Id in the confirm
    /// dialogs.
    /// </summary>
    Proto_FamilyMemberInfo selectMemberInfo;
    #endregion
    
    #region 家族界面
    
    /// <summary>
    /// Id of the guild last shown by FamilyInfoInit. The submit button sends it with the join
    /// request.
    /// </summary>
    string joinInId;
    #endregion
    
    #region 公会列表
    // 请求过之后将flag赋值false，接受到返回信息后赋值回来
    bool isPostFlag = false;
    
    /// <summary>
    /// Page numbers from the last non-empty list reply. Both list views and all four paging buttons
    /// read and write this one pair.
    /// </summary>
    int listTotalPage;
    int listNowPage;
    
    /// <summary>
    /// Current page of guild entries. The full-width and right-hand cell callbacks both index into
    /// it.
    /// </summary>
    RepeatedField<Proto_FamilyListInfo> familyListInfo;
    #endregion

    // 试炼boss的动画
    private UICharacterEntity mBossEntity;
        
    // 事件监听构造
    MEventHandle m_EventHandle;
    /// <summary>
    /// Handles returned by the Add calls in Init. OnDestroy passes them to Remove to unsubscribe.
    /// </summary>
    MEventHandle mRedPointEvent;
    
    /// <summary>
    /// Current page of members. MemberListCellCallBack indexes into it by row.
    /// </summary>
    RepeatedField<Proto_FamilyMemberInfo> memberListInfo;

    public String GetResPath() { return RESPATH; }

    /// <summary>
    /// Looks up the ReferenceCollector on the object and does nothing when there is none, leaving
    /// every field as it was.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
         ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
         if (collector != null)
             this.InitGeneralObjects(collector);
    }

    // 由类持有引用(禁止子类实现)
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        // Binding is purely positional: slot n of ReferenceMap must hold an object of the type
        // cast here. An 'as' cast gives null on a mismatch, which only shows up later as a null
        // reference.
        this.collector = collector;
        UnityEngine.Object[] objArr = collector.ReferenceMap;
        m_Btn_Background = objArr[0] as Button;
        m_Txt_Title = objArr[1] as TextMeshProUGUI;
        m_Btn_Close = objArr[2] as CustomButton;
        m_Obj_TabList = objArr[3] as GameObject;
        m_Tog_Tab_1 = objArr[4] as CustomToggle;
        m_Tog_Tab_2 = objArr[5] as CustomToggle;
        m_Tog_Tab_3 = objArr[6] as CustomToggle;
        m_Tog_Tab_4 = objArr[7] as CustomToggle;
        m_Tog_Tab_5 = objArr[8] as CustomToggle;
        // Nested component wrappers are created here and bound to their own ExportUI entry.
        // ClearGeneralObjects clears each one before dropping it.
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objArr[9] as ExportUI);
        m_Obj_Default = objArr[10] as GameObject;
        m_Obj_FamilyList = objArr[11] as GameObject;
        m_GRoll_FamilyListScrollView = objArr[12] as LoopGridScroll;
        m_Com_FamilyListTemplate = new Com_FamilyListTemplate();
        m_Com_FamilyListTemplate.InitGeneralObjects(objArr[13] as ExportUI);
        m_ITxt_Search = objArr[14] as TMP_InputField;
        m_Btn_Search = objArr[15] as CustomButton;
        m_Txt_ViewNum = objArr[16] as TextMeshProUGUI;
        m_Btn_Previous = objArr[17] as CustomButton;
        m_Btn_Next = objArr[18] as CustomButton;
        m_Btn_CreateFamily = objArr[19] as CustomButton;
        m_Btn_JoinFamily = objArr[20] as CustomButton;
        m_Obj_CurrFamily = objArr[21] as GameObject;
        m_Com_LeftPageToggle = new Com_PageToggle();
        m_Com_LeftPageToggle.InitGeneralObjects(objArr[22] as ExportUI);
        m_Tran_LeftTogGroup = objArr[23] as RectTransform;
        m_Obj_RightList = objArr[24] as GameObject;
        m_Com_RightFamilyListTemplate = new Com_FamilyListTemplate();
        m_Com_RightFamilyListTemplate.InitGeneralObjects(objArr[25] as ExportUI);
        m_GRoll_RightFamilyList = objArr[26] as LoopGridScroll;
        m_ITxt_IDInput = objArr[27] as TMP_InputField;
        m_Btn_FamilyListFind = objArr[28] as CustomButton;
        m_Txt_ListPage = objArr[29] as TextMeshProUGUI;
        m_Btn_ListPrevious = objArr[30] as CustomButton;
        m_Btn_ListNext = objArr[31] as CustomButton;
        m_Obj_FamilySelf = objArr[32] as GameObject;
        m_Txt_SelfFamilyID = objArr[33] as TextMeshProUGUI;
        m_Txt_SelfFamilyName = objArr[34] as TextMeshProUGUI;
        m_Img_SelfFamilyIcon = objArr[35] as Image;
        m_Txt_SelfFamilyLevel = objArr[36] as TextMeshProUGUI;
        m_Txt_SelfFamilyPeopleNum = objArr[37] as TextMeshProUGUI;
        m_Txt_SelfFamilyPresident = objArr[38] as TextMeshProUGUI;
        m_Txt_SelfFamilyActive = objArr[39] as TextMeshProUGUI;
        m_Txt_SelfFamilyTerritory = objArr[40] as TextMeshProUGUI;
        m_Img_SelfFamilyBadge = objArr[41] as Image;
        m_Txt_SelfFamilyJob = objArr[42] as TextMeshProUGUI;
        m_Txt_SelfFamilyOneActive = objArr[43] as TextMeshProUGUI;
        m_ITxt_SelfFamilyMemo = objArr[44] as TMP_InputField;
        m_Btn_SelfFamilyChangeMemo = objArr[45] as Button;
        m_Txt_SelfFamilyInfo = objArr[46] as TextMeshProUGUI;
        m_Btn_SelfFamilyRecruit = objArr[47] as CustomButton;
        m_Btn_SelfFamilyStopRecruit = objArr[48] as CustomButton;
        m_Btn_SelfFamilyQuit = objArr[49] as CustomButton;
        m_Btn_SelfFamilyDissolve = objArr[50] as CustomButton;
        m_Btn_Extend = objArr[51] as CustomButton;
        m_Obj_Member = objArr[52] as GameObject;
        m_Com_FamilyMemberListTemplate = new Com_FamilyMemberListTemplate();
        m_Com_FamilyMemberListTemplate.InitGeneralObjects(objArr[53] as ExportUI);
        m_GRoll_FamilyMemberScrollView = objArr[54] as LoopGridScroll;
        m_Txt_FamilyMemberPlayerNum = objArr[55] as TextMeshProUGUI;
        m_Btn_FamilyMemberPrevious = objArr[56] as CustomButton;
        m_Btn_FamilyMemberNext = objArr[57] as CustomButton;
        m_Txt_FamilyMemberPage = objArr[58] as TextMeshProUGUI;
        m_Obj_Activity = objArr[59] as GameObject;
        m_URollv_ActivityScrollView = objArr[60] as ScrollRect;
        m_Com_FamilyActivityTemplate1 = new Com_FamilyActivityTemplate();
        m_Com_FamilyActivityTemplate1.InitGeneralObjects(objArr[61] as ExportUI);
        m_Com_FamilyActivityTemplate2 = new Com_FamilyActivityTemplate();
        m_Com_FamilyActivityTemplate2.InitGeneralObjects(objArr[62] as ExportUI);
        m_Com_FamilyActivityTemplate3 = new Com_FamilyActivityTemplate();
        m_Com_FamilyActivityTemplate3.InitGeneralObjects(objArr[63] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objArr[64] as ExportUI);
        m_Obj_Operation = objArr[65] as GameObject;
        m_Obj_President = objArr[66] as GameObject;
        m_Obj_VicePresident = objArr[67] as GameObject;
        m_Obj_Backbone = objArr[68] as GameObject;
        m_Obj_FamilyInfoWin = objArr[69] as GameObject;
        m_Btn_Bg = objArr[70] as CustomButton;
        m_Btn_FamilyInfoSubmit = objArr[71] as CustomButton;
        m_Txt_FamilyInfoMemo = objArr[72] as TextMeshProUGUI;
        m_Txt_FamilyInfoName = objArr[73] as TextMeshProUGUI;
        m_Txt_FamilyInfoLevel = objArr[74] as TextMeshProUGUI;
        m_Txt_FamilyInfoPeople = objArr[75] as TextMeshProUGUI;
        m_Txt_FamilyInfoPresident = objArr[76] as TextMeshProUGUI;
        m_Txt_FamilyInfoActive = objArr[77] as TextMeshProUGUI;
        m_Img_FamilyInfoBadge = objArr[78] as Image;
        m_Obj_CreateWin = objArr[79] as GameObject;
        m_Txt_CreateNameText = objArr[80] as TextMeshProUGUI;
        m_ITxt_CreateNameInPut = objArr[81] as TMP_InputField;
        m_Img_CreateFamilyBadge = objArr[82] as Image;
        m_URollv_CreateBadgeScrollView = objArr[83] as ScrollRect;
        m_ITxt_CreateFamilyMemo = objArr[84] as TMP_InputField;
        m_Btn_CreateFamilyConfirm = objArr[85] as CustomButton;
        m_Btn_CreateWinClose = objArr[86] as CustomButton;
        m_Obj_Confire = objArr[87] as GameObject;
        m_Btn_ConfirmBg = objArr[88] as CustomButton;
        m_Txt_BossName = objArr[89] as TextMeshProUGUI;
        m_Btn_ConfirmClose = objArr[90] as CustomButton;
        m_Com_PetAnimator = new Com_PetAnimator();
        m_Com_PetAnimator.InitGeneralObjects(objArr[91] as ExportUI);
        m_Btn_BossSubmit = objArr[92] as CustomButton;
    }

    /// <summary>
    /// Undoes InitGeneralObjects. The nested wrappers are dereferenced without a null check, so
    /// this expects InitGeneralObjects to have run first.
    /// </summary>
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
        m_Obj_FamilyList = null;
        m_GRoll_FamilyListScrollView = null;
        m_Com_FamilyListTemplate.ClearGeneralObjects();
        m_Com_FamilyListTemplate = null;
        m_ITxt_Search = null;
        m_Btn_Search = null;
        m_Txt_ViewNum = null;
        m_Btn_Previous = null;
        m_Btn_Next = null;
        m_Btn_CreateFamily = null;
        m_Btn_JoinFamily = null;
        m_Obj_CurrFamily = null;
        m_Com_LeftPageToggle.ClearGeneralObjects();
        m_Com_LeftPageToggle = null;
        m_Tran_LeftTogGroup = null;
        m_Obj_RightList = null;
        m_Com_RightFamilyListTemplate.ClearGeneralObjects();
        m_Com_RightFamilyListTemplate = null;
        m_GRoll_RightFamilyList = null;
        m_ITxt_IDInput = null;
        m_Btn_FamilyListFind = null;
        m_Txt_ListPage = null;
        m_Btn_ListPrevious = null;
        m_Btn_ListNext = null;
        m_Obj_FamilySelf = null;
        m_Txt_SelfFamilyID = null;
        m_Txt_SelfFamilyName = null;
        m_Img_SelfFamilyIcon = null;
        m_Txt_SelfFamilyLevel = null;
        m_Txt_SelfFamilyPeopleNum = null;
        m_Txt_SelfFamilyPresident = null;
        m_Txt_SelfFamilyActive = null;
        m_Txt_SelfFamilyTerritory = null;
        m_Img_SelfFamilyBadge = null;
        m_Txt_SelfFamilyJob = null;
        m_Txt_SelfFamilyOneActive = null;
        m_ITxt_SelfFamilyMemo = null;
        m_Btn_SelfFamilyChangeMemo = null;
        m_Txt_SelfFamilyInfo = null;
        m_Btn_SelfFamilyRecruit = null;
        m_Btn_SelfFamilyStopRecruit = null;
        m_Btn_SelfFamilyQuit = null;
        m_Btn_SelfFamilyDissolve = null;
        m_Btn_Extend = null;
        m_Obj_Member = null;
        m_Com_FamilyMemberListTemplate.ClearGeneralObjects();
        m_Com_FamilyMemberListTemplate = null;
        m_GRoll_FamilyMemberScrollView = null;
        m_Txt_FamilyMemberPlayerNum = null;
        m_Btn_FamilyMemberPrevious = null;
        m_Btn_FamilyMemberNext = null;
        m_Txt_FamilyMemberPage = null;
        m_Obj_Activity = null;
        m_URollv_ActivityScrollView = null;
        m_Com_FamilyActivityTemplate1.ClearGeneralObjects();
        m_Com_FamilyActivityTemplate1 = null;
        m_Com_FamilyActivityTemplate2.ClearGeneralObjects();
        m_Com_FamilyActivityTemplate2 = null;
        m_Com_FamilyActivityTemplate3.ClearGeneralObjects();
        m_Com_FamilyActivityTemplate3 = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_Operation = null;
        m_Obj_President = null;
        m_Obj_VicePresident = null;
        m_Obj_Backbone = null;
        m_Obj_FamilyInfoWin = null;
        m_Btn_Bg = null;
        m_Btn_FamilyInfoSubmit = null;
        m_Txt_FamilyInfoMemo = null;
        m_Txt_FamilyInfoName = null;
        m_Txt_FamilyInfoLevel = null;
        m_Txt_FamilyInfoPeople = null;
        m_Txt_FamilyInfoPresident = null;
        m_Txt_FamilyInfoActive = null;
        m_Img_FamilyInfoBadge = null;
        m_Obj_CreateWin = null;
        m_Txt_CreateNameText = null;
        m_ITxt_CreateNameInPut = null;
        m_Img_CreateFamilyBadge = null;
        m_URollv_CreateBadgeScrollView = null;
        m_ITxt_CreateFamilyMemo = null;
        m_Btn_CreateFamilyConfirm = null;
        m_Btn_CreateWinClose = null;
        m_Obj_Confire = null;
        m_Btn_ConfirmBg = null;
        m_Txt_BossName = null;
        m_Btn_ConfirmClose = null;
        m_Com_PetAnimator.ClearGeneralObjects();
        m_Com_PetAnimator = null;
        m_Btn_BossSubmit = null;
    }

    /// <summary>
    /// Registers as a popup-layer panel with group repel rules and sets the custom repel group id
    /// those rules use.
    /// </summary>
    public familyPanel() : base(EUILayer.Popup, EUIRepelType.RepelGroup, EUIRepelType.RepelGroupAndSelf, 0)
    {
        customRepelGroupId = 511;
    }
    /// <summary>
    /// Reply passed to Open(info). OnShow replays it through OnEvent, so the first view is drawn
    /// from it instead of from a new request.
    /// </summary>
    Proto_SC_Family m_Info;
    /// <summary>
    /// True only from Open(info) until the end of OnShow. While it is set, LeftOnClick skips the
    /// page-1 list request, because the stored reply is replayed instead.
    /// </summary>
    bool isOpen = false;
    
    /// <summary>
    /// Wires every fixed listener and subscription and creates fresh template dictionaries. OnShow
    /// calls it each time the panel is shown.
    /// </summary>
    void Init()
    {
        m_Txt_Title.text = "公 会";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        
        // Server replies arrive through OnEvent. The handle is kept so OnDestroy can remove it.
        m_EventHandle = Manager<FamilyManager>.Instance.OnEvent.Add(OnEvent);
        mRedPointEvent = Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointCallback);
        
        // Player-data changes call SetPlayerData, which re-sends the active tab's request.
        PlayerDataHolder.OnPlayerDataChanged += SetPlayerData;

        m_familyListPreDic = new Dictionary<int, Com_FamilyListTemplate>();
        m_leftPageTog = new Dictionary<LeftPageType, Com_PageToggle>();
        m_rightFamilyListDic = new Dictionary<int, Com_FamilyListTemplate>();
        m_MemberListDic = new Dictionary<int, Com_FamilyMemberListTemplate>();
        
        // Previous page of the full-width list, limited to page 1 and to one outstanding request.
        // Example: on page 3 it sends page 2 and sets isPostFlag, and later clicks are ignored
        // until the reply clears the flag. On page 1 the check 0 >= 1 fails and nothing is sent.
        m_Btn_Previous.onClick.AddListener(() =>
        {
            if (listNowPage - 1 >= 1 && isPostFlag == false)
            {
                isPostFlag = true;
                Manager<FamilyManager>.Instance.SendFamily("家族列表", listNowPage - 1);
            }
        });
        
        // Next page. Example: on page 5 of 5 the check 6 <= 5 fails and nothing is sent.
        m_Btn_Next.onClick.AddListener(() =>
        {
            if (listNowPage + 1 <= listTotalPage && isPostFlag == false)
            {
                isPostFlag = true;
                Manager<FamilyManager>.Instance.SendFamily("家族列表", listNowPage + 1);
            }
        });
        
        // Lookup by guild number. Empty input shows a tip and sends nothing. The reply arrives
        // with Type "查询家族信息" and opens the info window.
        m_Btn_Search.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(m_ITxt_Search.text))
            {
                Manager<NotifyManager>.Instance.Tip("公会编号不能为空");
                return;
            }
            Manager<FamilyManager>.Instance.SendFamily("查询家族信息", 0, m_ITxt_Search.text);
        });
        
        // Same lookup, taking the number from the right-hand list's input field.
        m_Btn_FamilyListFind.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(m_ITxt_IDInput.text))
            {
                Manager<NotifyManager>.Instance.Tip("公会编号不能为空");
                return;
            }
            Manager<FamilyManager>.Instance.SendFamily("查询家族信息", 0, m_ITxt_IDInput.text);
        });
        
        // Paging for the right-hand list shown to players already in a guild. It shares
        // listNowPage, listTotalPage and isPostFlag with the two buttons above.
        m_Btn_ListPrevious.onClick.AddListener(() =>
        {
            if (listNowPage - 1 >= 1 && isPostFlag == false)
            {
                isPostFlag = true;
                Manager<FamilyManager>.Instance.SendFamily("家族列表", listNowPage - 1);
            }
        });
        
        m_Btn_ListNext.onClick.AddListener(() =>
        {
            if (listNowPage + 1 <= listTotalPage && isPostFlag == false)
            {
                isPostFlag = true;
                Manager<FamilyManager>.Instance.SendFamily("家族列表", listNowPage + 1);
            }
        });

        // Sends a join request for joinInId, the guild last shown in the info window, and hides
        // the window without waiting for the reply.
        m_Btn_FamilyInfoSubmit.onClick.AddListener(() =>
        {
            // 申请公会
            Manager<FamilyManager>.Instance.SendFamily("申请加入", 0, joinInId);
            m_Obj_FamilyInfoWin.SetActive(false);
        });

        // The create window opens only when the player has no guild name. CreateFamilyInit resets
        // its inputs and rebinds the confirm button on every open.
        m_Btn_CreateFamily.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(PlayerDataHolder.playerData.familyName))
            {
                m_Obj_CreateWin.SetActive(true);
                CreateFamilyInit();
            }
        });
        
        m_Btn_CreateWinClose.onClick.AddListener(() =>
        {
            m_Obj_CreateWin.SetActive(false);
        });

        m_Btn_SelfFamilyRecruit.onClick.AddListener(() =>
        {
            Manager<FamilyManager>.Instance.SendFamily("招募成员");
        });
        
        m_Btn_SelfFamilyStopRecruit.onClick.AddListener(() =>
        {
            Manager<FamilyManager>.Instance.SendFamily("停止招募");
        });
        
        // Quitting asks for confirmation first; the request is sent only from the confirm
        // callback.
        m_Btn_SelfFamilyQuit.onClick.AddListener(() =>
        {
            Manager<NotifyManager>.Instance.ShowMessageBox("您是否退出公会？", "", () =>
            {
                Manager<FamilyManager>.Instance.SendFamily("退出工会");
            });
        });
        
        // Dissolving goes through a verification dialog, and the code it returns is sent along
        // with the request.
        m_Btn_SelfFamilyDissolve.onClick.AddListener(() =>
        {
            Manager<NotifyManager>.Instance.ShowVerificationMessage(MessageCode.JSGH, PlayerDataHolder.MainPlayerUid, "您是否解散公会？", "温馨提示", "确 定", "取 消" ,code =>
            {
                Manager<FamilyManager>.Instance.SendFamily("解散工会", 0, "", code);
            });
        });
        
        // Empty intro text is rejected locally. Otherwise the text goes out as the fifth argument
        // of SendFamily.
        m_Btn_SelfFamilyChangeMemo.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(m_ITxt_SelfFamilyMemo.text))
            {
                Manager<NotifyManager>.Instance.Tip("公会介绍不能为空");
                return;
            }
            Manager<FamilyManager>.Instance.SendFamily("修改工会介绍", 0, "", "",  m_ITxt_SelfFamilyMemo.text);
        });

        m_Btn_Extend.onClick.AddListener(OnClickExtendCallback);
        
        // 成员查看界面设置
        m_Btn_FamilyMemberPrevious.onClick.AddListener(() =>
        {
            if (memberNowPage - 1 >= 1 && isPostFlag == false)
            {
                isPostFlag = true;
                Manager<FamilyManager>.Instance.SendFamily("成员列表", memberNowPage - 1);
            }
        });
        
        m_Btn_FamilyMemberNext.onClick.AddListener(() =>
        {
            if (memberNowPage + 1 <= memberTotalPage && isPostFlag == false)
            {
                isPostFlag = true;
                Manager<FamilyManager>.Instance.SendFamily("成员列表", memberNowPage + 1);
            }
        });

        // Each child of an operation group maps to a setMember case by its position. President
        // children start at case 0, so the first transfers the presidency, the second sets vice
        // president, and so on up to the kick at case 4.
        for (int i = 0; i < m_Obj_President.transform.childCount; i++)
        {
            // A per-iteration copy, because a lambda capturing i directly would see the loop's
            // final value.
            int index = i;
            m_Obj_President.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                setMember(index);
            });
        }

        // Vice president children start at case 2: the first sets backbone, the second sets
        // member, the third kicks. A fourth child would reach no case and would only close the
        // popup.
        for (int i = 0; i < m_Obj_VicePresident.transform.childCount; i++)
        {
            int index = i;
            m_Obj_VicePresident.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                setMember(2 + index);
            });
        }

        // Backbone children start at case 3: the first sets member and the second (3 + 1 = 4)
        // kicks.
        for (int i = 0; i < m_Obj_Backbone.transform.childCount; i++)
        {
            int index = i;
            m_Obj_Backbone.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                setMember(3 + index);
            });
        }
        
        // Only the first two activity templates get handlers. The first asks for trial data, whose
        // reply comes back as a Trial event and opens the boss window.
        m_Com_FamilyActivityTemplate1.m_Btn_Submit.onClick.AddListener(OnClickActivityOneCallback);
        m_Com_FamilyActivityTemplate1.m_Txt_Message.text = "待定";
        m_Com_FamilyActivityTemplate2.m_Btn_Submit.onClick.AddListener(OnClickActivityTwoCallback);
        m_Com_FamilyActivityTemplate2.m_Txt_Message.text = "待定";
        
        m_Btn_ConfirmClose.onClick.AddListener(OnClickConfimClose);
        
        // Boss model display built on the pet animator component. ShowTrialBossTips feeds it data
        // and OnDestroy destroys it.
        mBossEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
        
        // One-key join sends no guild id; the request carries only its name.
        m_Btn_JoinFamily.onClick.AddListener(() =>
        {
            Manager<FamilyManager>.Instance.SendFamily("一键加入");
        });
    }

    /// <summary>
    /// Entry point when a reply is already in hand. Storing it and setting isOpen makes OnShow draw
    /// it instead of requesting page 1, and isInit swallows the first player-data callback.
    /// </summary>
    public void Open(Proto_SC_Family info)
    {
        m_Info = info;
        isOpen = true;
        isInit = true;
        Open();
    }
    
    /// <summary>
    /// Order matters here: Init, then the tabs, then red points, then the replay of the stored
    /// reply.
    /// </summary>
    protected override void OnShow()
    {
        // Runs first because it creates m_leftPageTog, which LeftPageTogInit fills.
        Init();
        
        // A fresh show starts with no page request outstanding.
        isPostFlag = false;
        
        // Builds the tabs and fires the list tab's click.
        LeftPageTogInit();

        // Existing red-point state is applied only after the tabs exist, because RefreshRedPoint
        // indexes the Member tab.
        var tempInfo = Manager<RedDotManager>.Instance.GetRedPointInfoByType(PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_FAMILY, PlayerDataHolder.MainPlayerUid);
        if (tempInfo != null)
            RefreshRedPoint(tempInfo);
        
        // Replays the reply passed to Open(info) as if it had just arrived.
        if (m_Info != null)
            OnEvent(FamilyEventType.Normal, m_Info);
        
        // From here on, list tab clicks send requests again.
        isOpen = false;
    }
    
    /// <summary>
    /// Drops the FamilyManager, red-point and player-data subscriptions, clears every cached row
    /// and tab wrapper, and resets the flags.
    /// </summary>
    protected override void OnDestroy()
    {
        Manager<FamilyManager>.Instance.OnEvent.Remove(m_EventHandle);
        Manager<RedDotManager>.Instance.OnRedPointEvent.Remove(mRedPointEvent);
        m_EventHandle = null;
        mRedPointEvent = null;
        PlayerDataHolder.OnPlayerDataChanged -= SetPlayerData;

        // Each cached wrapper is cleared before its dictionary is emptied and dropped. The same
        // pattern is repeated for all four dictionaries.
        if (m_leftPageTog != null)
        {
            foreach (var kv in m_leftPageTog)
            {
                kv.Value.ClearGeneralObjects();
            }
            
            m_leftPageTog.Clear();
            m_leftPageTog = null;
        }

        if (m_familyListPreDic != null)
        {
            foreach (var kv in m_familyListPreDic)
            {
                kv.Value.ClearGeneralObjects();
            }
            
            m_familyListPreDic.Clear();
            m_familyListPreDic = null;
        }
        
        if (m_rightFamilyListDic != null)
        {
            foreach (var kv in m_rightFamilyListDic)
            {
                kv.Value.ClearGeneralObjects();
            }
            
            m_rightFamilyListDic.Clear();
            m_rightFamilyListDic = null;
        }
        
        if (m_MemberListDic != null)
        {
            foreach (var kv in m_MemberListDic)
            {
                kv.Value.ClearGeneralObjects();
            }
            
            m_MemberListDic.Clear();
            m_MemberListDic = null;
        }

        // Reset so the next Open starts with no stored reply and the first player-data callback is
        // swallowed again.
        m_Info = null;
        isOpen = false;
        isInit = true;
        
        // Destroys the boss display created in Init.
        mBossEntity.Destroy();
        mBossEntity = null;
    }
    
    /// <summary>
    /// Dispatch by event type. The payload is cast directly: Normal must carry Proto_SC_Family and
    /// Trial must carry Proto_SC_FamilyTrial. Other event types are ignored.
    /// </summary>
    void OnEvent(FamilyEventType type, object _obj)
    {
        switch (type)
        {
            case FamilyEventType.Normal:
                var info = (Proto_SC_Family)_obj;
                NormalInfoRefresh(info);
                break;
            case FamilyEventType.Trial:
                ShowTrialBossTips((Proto_SC_FamilyTrial)_obj);
                break;
        }
    }

    #region 普通信息
    /// <summary>
    /// Routes a reply by its Type string. Most types match the request name, but member pages come
    /// back as "成员信息" after a "成员列表" request.
    /// </summary>
    void NormalInfoRefresh(Proto_SC_Family info)
    {
        switch (info.Type)
        {
            case "家族列表":
                // Players without a guild name get the full-width list (showWin with false shows
                // m_Obj_FamilyList). Players in a guild get the right-hand list inside the guild
                // view.
                if (string.IsNullOrEmpty(PlayerDataHolder.playerData.familyName))
                {
                    RefreshFamilyList(info.FamilyList);
                    showWin(LeftPageType.List, false);
                }
                else
                {
                    RefreshRightFamilyList(info.FamilyList);
                    showWin(LeftPageType.List, true);
                }

                // The list reply ends the outstanding page request.
                isPostFlag = false;

                // 扫码进入公会
                if (Manager<FamilyManager>.Instance.LookFamilyId != "")
                {
                    // A pending LookFamilyId is queried once after the list loads and then
                    // cleared, so later list replies do not open it again.
                    Manager<FamilyManager>.Instance.SendFamily("查询家族信息", 0, Manager<FamilyManager>.Instance.LookFamilyId);
                    Manager<FamilyManager>.Instance.LookFamilyId = "";
                }
                break;
            case "查询家族信息":
                // Fills the info window for one guild and shows it.
                FamilyInfoInit(info.OnlyFamilyInfo);
                break;
            
            // 自己公会
            case "家族信息":
                // The own-guild reply also clears the paging flag before its view is drawn.
                isPostFlag = false;
                SelfFamilyInit(info.SelfInfo);
                showWin(LeftPageType.Self);
                break;
            case "成员信息":
                // The member page reply clears the flag, switches to the member section, then
                // binds the rows.
                isPostFlag = false;
                showWin(LeftPageType.Member);
                RefreshMemberList(info.MemberInfo);
                break;
            // Status updates are accepted without any change to the view.
            case "更新家族状态":
                break;
        }
    }
    
    /// <summary>
    /// Shows one tab per m_leftPageName entry, creating missing ones from the template, then
    /// selects the list tab.
    /// </summary>
    void LeftPageTogInit()
    {
        // Hides every cached tab first, so only the entries in m_leftPageName are shown again.
        foreach (var kv in m_leftPageTog)
        {
            kv.Value.collector.gameObject.SetActive(false);
        }
        for (var i = 0; i < m_leftPageName.Length; i++)
        {
            var tempIndex = i;
            Com_PageToggle tempTag;
            // Reuses the tab for this page type if the dictionary holds one. Otherwise it clones
            // the template toggle under the tab group, wraps it, stores it and registers
            // LeftOnClick as its click callback.
            if (m_leftPageTog.ContainsKey((LeftPageType)i))
            {
                tempTag = m_leftPageTog[(LeftPageType)i];
            }
            else
            {
                tempTag = new Com_PageToggle();
                ReferenceCollector tempReferenceCollector = UnityEngine.Object.Instantiate(m_Com_LeftPageToggle.collector, m_Tran_LeftTogGroup);
                tempTag.InitGeneralObjects(tempReferenceCollector);
                m_leftPageTog.Add((LeftPageType)i, tempTag);
                tempTag.SetClickCallBack(LeftOnClick);
            }
            tempTag.collector.gameObject.SetActive(true);
            // ItemIndex is set to the page index i, the same value used for the dictionary key.
            tempTag.ItemIndex = tempIndex;
            tempTag.m_Txt_Name.text = m_leftPageName[i];
            // The named label is shown and the alternate label hidden for every tab.
            tempTag.m_Txt_Name.gameObject.SetActive(true);
            tempTag.m_Txt_UnName.gameObject.SetActive(false);
        }
        
        // Fires the list tab's click listeners, so the panel always opens on the guild list.
        m_leftPageTog[LeftPageType.List].button.onClick?.Invoke();
    }
    #endregion
    
    #region 公会列表
    /// <summary>
    /// Stores a non-empty page and reloads the full-width scroll view. An empty reply only shows
    /// 0/0 and keeps the previous rows and page numbers.
    /// </summary>
    void RefreshFamilyList(Proto_FamilyList list)
    {
        if (list.Info != null && list.Info.Count > 0)
        {
            listNowPage = list.NowPage;
            familyListInfo = list.Info;
            listTotalPage = list.TotalPage;
            // Example: page 2 of 7 shows "2/7".
            m_Txt_ViewNum.text = listNowPage.ToString() + "/" + listTotalPage.ToString();
            
            // The cell callback is set before Load so that every cell Load builds is bound through
            // OnItemByIndex.
            m_GRoll_FamilyListScrollView.OnCellValid = OnItemByIndex;
            m_GRoll_FamilyListScrollView.Load(familyListInfo.Count);
        }
        else
        {
            m_Txt_ViewNum.text = "0/0";
        }
    }

    /// <summary>
    /// Binds one recycled cell to entry index of familyListInfo. Indexes outside the current page,
    /// or a missing page, leave the cell untouched.
    /// </summary>
    void OnItemByIndex(int index, GameObject _obj)
    {
        if (familyListInfo == null || index < 0 || index >= familyListInfo.Count)
            return;

        var tempInfo = familyListInfo[index];
        // The key is taken from the cell object, so a pooled cell keeps one wrapper whichever row
        // it shows.
        var tempKey = _obj.gameObject.GetHashCode();
        
        Com_FamilyListTemplate tempTemplate;
        if (m_familyListPreDic.ContainsKey(tempKey))
        {
            tempTemplate = m_familyListPreDic[tempKey];
        }
        else
        {
            tempTemplate = new Com_FamilyListTemplate();
            tempTemplate.InitGeneralObjects(_obj.gameObject);
            m_familyListPreDic.Add(tempKey, tempTemplate);
        }

        tempTemplate.collector.gameObject.SetActive(true);
        tempTemplate.SetTempInfo(tempInfo,index);
        // Rows join the scroll view's ToggleGroup, so only one is on at a time. Listeners are
        // cleared first because the cell is reused for other rows.
        Toggle item = tempTemplate.collector.GetComponent<Toggle>();
        item.group = m_GRoll_FamilyListScrollView.GetComponent<ToggleGroup>();
        item.onValueChanged.RemoveAllListeners();
        // tempInfo is captured, so turning the row on opens the info window for the entry bound at
        // this moment.
        item.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
                FamilyInfoInit(tempInfo);
        });
    }

    /// <summary>
    /// Handles a tab click: sends the request for that page, then marks only that tab as clicked.
    /// </summary>
    void LeftOnClick(int rType)
    {
        var tempType = (LeftPageType)rType;
        switch (tempType)
        {
            case LeftPageType.List:
                // Reset to 0 here; the reply sets the actual page.
                listNowPage = 0;
                if (!isOpen)
                {
                    // 有公会的会被返回，2次调用 阻塞
                    Manager<FamilyManager>.Instance.SendFamily("家族列表", 1);
                }
                break;
            
            case LeftPageType.Self:
                // Own-guild info is requested; showWin runs when the reply arrives.
                Manager<FamilyManager>.Instance.SendFamily("家族信息");
                break;
            
            case LeftPageType.Member:
                // Member paging restarts at page 1; the reply sets memberNowPage.
                memberNowPage = 0;
                Manager<FamilyManager>.Instance.SendFamily("成员列表", 1);
                break;
            
            case LeftPageType.Activity:
                // The activity section is shown at once, without waiting for the reply.
                Manager<FamilyManager>.Instance.SendFamilyBrawl("活动信息");
                showWin(LeftPageType.Activity);
                break;
            
            default:
                break;
        }
        
        // Exactly one tab ends with IsClick true. SetPlayerData later re-fires that tab.
        foreach (var kv in m_leftPageTog)
        {
            if (kv.Key == tempType)
            {
                kv.Value.IsClick = true;
            }
            else
            {
                kv.Value.IsClick = false;
            }
        }
    }
    #endregion
    
    #region 成员
    /// <summary>
    /// Runs the operation for case type on selectMemberInfo. Every case asks for confirmation, and
    /// the request is sent only from the confirm callback.
    /// </summary>
    void setMember(int type)
    {
        switch (type)
        {
            case 0:
                // Transferring the presidency needs a verification code, sent with the selected
                // member's Id.
                Manager<NotifyManager>.Instance.ShowVerificationMessage(MessageCode.ZYGH, PlayerDataHolder.MainPlayerUid, "您是否把会长转移给【" + selectMemberInfo.Name + "】玩家？", "温馨提示", "确 定", "取 消" ,code =>
                {
                    Manager<FamilyManager>.Instance.SendFamily("转移会长", 0, selectMemberInfo.Id, code);
                });
                break;
            case 1:
                Manager<NotifyManager>.Instance.ShowMessageBox("您是否把【" + selectMemberInfo.Name + "】玩家设为副会长？", "", () =>
                {
                    Manager<FamilyManager>.Instance.SendFamily("设为副会长", 0, selectMemberInfo.Id);
                });
                break;
            case 2:
                Manager<NotifyManager>.Instance.ShowMessageBox("您是否把【" + selectMemberInfo.Name + "】玩家设为骨干？", "", () =>
                {
                    Manager<FamilyManager>.Instance.SendFamily("设为骨干", 0, selectMemberInfo.Id);
                });
                break;
            case 3:
                Manager<NotifyManager>.Instance.ShowMessageBox("您是否把【" + selectMemberInfo.Name + "】玩家设为成员？", "", () =>
                {
                    // Setting a member to plain member sends the "审核成员" request, the same one used
                    // to approve a pending member.
                    Manager<FamilyManager>.Instance.SendFamily("审核成员", 0, selectMemberInfo.Id);
                });
                break;
            case 4:
                // Kicking uses a custom label on the confirm button.
                Manager<NotifyManager>.Instance.ShowMessageBox("您是否把【" + selectMemberInfo.Name + "】玩家踢出公会？", "", () =>
                {
                    Manager<FamilyManager>.Instance.SendFamily("踢出工会", 0, selectMemberInfo.Id);
                }, "踢 出");
                break;
            default:
                break;
        }

        // The operation popup closes as soon as a choice is made, before any dialog is answered.
        m_Obj_Operation.SetActive(false);
    }
    
    /// <summary>
    /// Shows one of the four right-hand sections. isJoinFmily picks the outer container: the guild
    /// view with tabs, or the full-width list for players without a guild.
    /// </summary>
    void showWin(LeftPageType type, bool isJoinFmily = true)
    {

        if (isJoinFmily)
        {
            m_Obj_FamilyList.SetActive(false);
            m_Obj_CurrFamily.SetActive(true);
        }
        else
        {
            m_Obj_FamilyList.SetActive(true);
            m_Obj_CurrFamily.SetActive(false);
        }
        switch (type)
        {
            case LeftPageType.List:
                m_Obj_RightList.SetActive(true);
                m_Obj_FamilySelf.SetActive(false);
                m_Obj_Member.SetActive(false);
                m_Obj_Activity.SetActive(false);
                break;
            case LeftPageType.Self:
                m_Obj_RightList.SetActive(false);
                m_Obj_FamilySelf.SetActive(true);
                m_Obj_Member.SetActive(false);
                m_Obj_Activity.SetActive(false);
                break;
            case LeftPageType.Member:
                m_Obj_RightList.SetActive(false);
                m_Obj_FamilySelf.SetActive(false);
                m_Obj_Member.SetActive(true);
                m_Obj_Activity.SetActive(false);
                break;
            case LeftPageType.Activity:
                m_Obj_RightList.SetActive(false);
                m_Obj_FamilySelf.SetActive(false);
                m_Obj_Member.SetActive(false);
                m_Obj_Activity.SetActive(true);
                break;
        }
        
        // Switching sections always hides the member operation popup.
        m_Obj_Operation.SetActive(false);
    }

    /// <summary>
    /// Opens the operation popup with the button set for the viewer's rank: 0 president, 1 vice
    /// president, 2 backbone. Any other value opens the popup and keeps whichever set was visible
    /// before.
    /// </summary>
    void showOperation(int type)
    {
        m_Obj_Operation.SetActive(true);

        switch (type)
        {
            case 0:
                m_Obj_President.SetActive(true);
                m_Obj_VicePresident.SetActive(false);
                m_Obj_Backbone.SetActive(false);
                break;
            case 1:
                m_Obj_President.SetActive(false);
                m_Obj_VicePresident.SetActive(true);
                m_Obj_Backbone.SetActive(false);
                break;
            case 2:
                m_Obj_President.SetActive(false);
                m_Obj_VicePresident.SetActive(false);
                m_Obj_Backbone.SetActive(true);
                break;
        }
    }
    
    #endregion
    
    #region 右侧公会列表
    /// <summary>
    /// Right-hand counterpart of RefreshFamilyList, writing its page text to m_Txt_ListPage.
    /// </summary>
    void RefreshRightFamilyList(Proto_FamilyList list)
    {
        // An empty page is ignored entirely, so the old page text, numbers and rows stay.
        if (list.Info == null || list.Info.Count == 0)
        {
            return;
        }
        listNowPage = list.NowPage;
        familyListInfo = list.Info;
        listTotalPage = list.TotalPage;
        m_Txt_ListPage.text = listNowPage.ToString() + "/" + listTotalPage.ToString();
        m_GRoll_RightFamilyList.OnCellValid = OnRightFamilyListCellCallBack;
        m_GRoll_RightFamilyList.Load(familyListInfo.Count);
    }

    /// <summary>
    /// Binds one recycled right-hand cell, reusing its cached wrapper by instance id.
    /// </summary>
    void OnRightFamilyListCellCallBack(int index, GameObject _obj)
    {
        Com_FamilyListTemplate  tempTemplate;
        var tempKey = _obj.GetInstanceID();
        if (m_rightFamilyListDic.ContainsKey(tempKey))
        {
            tempTemplate = m_rightFamilyListDic[tempKey];
        }
        else
        {
            tempTemplate = new Com_FamilyListTemplate();
            tempTemplate.InitGeneralObjects(_obj);
            m_rightFamilyListDic.Add(tempKey, tempTemplate);
        }
        tempTemplate.collector.gameObject.SetActive(true);
        // The own guild is detected by name equality with the player's guild name and passed to
        // the template as a flag.
        var isFamily = familyListInfo[index].Name == PlayerDataHolder.playerData.familyName;
        tempTemplate.SetTempInfo( familyListInfo[index],index,isFamily);
        Toggle item = tempTemplate.collector.GetComponent<Toggle>();
        // Turned off before rebinding so a recycled cell does not carry the previous row's
        // selection. The old listener sees isOn false and does nothing.
        item.isOn = false;
        item.group = m_GRoll_FamilyListScrollView.GetComponent<ToggleGroup>();
        item.onValueChanged.RemoveAllListeners();
        // index is captured and looked up in familyListInfo only when clicked, so the entry comes
        // from whichever page is current at click time.
        item.onValueChanged.AddListener((bool ison) =>
        {
            if (item.isOn)
            {
                FamilyInfoInit(familyListInfo[index]);
            }
        });
    }
    #endregion
    
    #region 成员列表展示
    /// <summary>
    /// Stores a non-empty member page, updates the page and headcount texts and reloads the scroll
    /// view. An empty reply changes nothing.
    /// </summary>
    void RefreshMemberList(Proto_FamilyMember list)
    {
        if (list.Info == null || list.Info.Count == 0)
        {
            return;   
        }
        memberNowPage = list.NowPage;
        memberListInfo = list.Info;
        memberTotalPage = list.TotalPage;

        m_Txt_FamilyMemberPage.text = memberNowPage.ToString() + "/" + memberTotalPage.ToString();
        // Example: NowNum 18 and TotalNum 30 show 18/30 inside the colour tag.
        m_Txt_FamilyMemberPlayerNum.text = string.Format("当前公会人数:<color=#5D4E40>{0}/{1}</color>", list.NowNum, list.TotalNum);
        
        m_GRoll_FamilyMemberScrollView.OnCellValid = MemberListCellCallBack;
        m_GRoll_FamilyMemberScrollView.Load(memberListInfo.Count);
    }

    /// <summary>
    /// Binds one member cell and decides, from the viewer's rank, whether toggling the row opens
    /// the operation popup.
    /// </summary>
    void MemberListCellCallBack(int rIndex, GameObject rObj)
    {
        Com_FamilyMemberListTemplate  tempTemplate;
        var tempKey = rObj.GetInstanceID();
        if (m_MemberListDic.ContainsKey(tempKey))
        {
            tempTemplate = m_MemberListDic[tempKey];
        }
        else
        {
            tempTemplate = new Com_FamilyMemberListTemplate();
            tempTemplate.InitGeneralObjects(rObj);
            m_MemberListDic.Add(tempKey, tempTemplate);
        }
        tempTemplate.collector.gameObject.SetActive(true);
        var tempInfo = memberListInfo[rIndex];
        tempTemplate.SetTempInfo( tempInfo,rIndex);
        Toggle item = tempTemplate.collector.GetComponent<Toggle>();
        item.group = m_GRoll_FamilyMemberScrollView.GetComponent<ToggleGroup>();
        item.onValueChanged.RemoveAllListeners();
        // The viewer's rank is read at click time, so a rank change takes effect without
        // rebinding.
        item.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                int job = PlayerDataHolder.playerData.familyJob;
                            
                // Stored before the rank check, so it changes even when no popup opens.
                selectMemberInfo = tempInfo;
                switch (job)
                {
                    // 会长
                    case 4:
                        // A president can act on any row except a rank-4 entry, which includes
                        // their own row.
                        if (tempInfo.Identity != job)
                        {
                            showOperation(0);
                        }
                        break;
                    
                    // 副会
                    case 3:
                        // Vice presidents act only on lower ranks. Example: a backbone (2) opens
                        // set 1, while another vice president (3) opens nothing.
                        if (tempInfo.Identity < job)
                        {
                            showOperation(1);
                        }
                        break;
                    
                    // 骨干
                    case 2:
                        // Backbones act only on ranks 0 and 1. Ranks below 2 open nothing.
                        if (tempInfo.Identity < job)
                        {
                            showOperation(2);
                        }
                        break;
                    
                    default:
                        break;
                }
            } 
        });
    }
    #endregion
    
    #region 设置PlayerData并自动刷新
    /// <summary>
    /// Refreshes the open panel after a player-data change, skipping the single call that isInit
    /// marks.
    /// </summary>
    void SetPlayerData(string uid)
    {
            if (isInit)
            {
                isInit = false;
                return;
            }

            // Only an open panel refreshes; changes while it is in any other state are dropped.
            if (eUIState == EUIState.Opened)
            {
                // A player with no guild name is sent back to the list tab.
                if (PlayerDataHolder.playerData.familyName == string.Empty)
                {
                    LeftOnClick((int)LeftPageType.List);
                    return;
                }
                
                // Otherwise the active tab is fired again, which re-sends its request and redraws
                // its section.
                foreach (var kv in m_leftPageTog)
                {
                    if (kv.Value.IsClick)
                    {                    
                        kv.Value.button.onClick?.Invoke();
                    }
                }
            }
    }
    #endregion

    /// <summary>
    /// Fills the own-guild section and shows or hides the management buttons by the player's rank
    /// in info.Identity.
    /// </summary>
    void SelfFamilyInit(Proto_FamilySelfInfo info)
    {
        m_FamilyMaxNum = info.Maxnum;
        // Rank names for ranks 0 to 4. familyJob is used as the index directly, so it must stay
        // within that range.
        string[] job = new string[] {"待审核", "成员", "骨干", "副会长", "会长"};
        m_Txt_SelfFamilyName.text = info.FamilyName;
        m_Txt_SelfFamilyID.text = "ID:" + info.Id;
        m_Txt_SelfFamilyLevel.text = info.Level.ToString();
        m_Txt_SelfFamilyPeopleNum.text = string.Format("{0}/{1}", info.Num, info.Maxnum);
        m_Txt_SelfFamilyPresident.text = info.PresidentName;
        m_Txt_SelfFamilyActive.text = info.Active.ToString();
        m_Txt_SelfFamilyOneActive.text = info.OneActive.ToString();
        m_Txt_SelfFamilyTerritory.text = info.Territory;
        m_Txt_SelfFamilyInfo.text = info.LogInfo;
        // The rank title comes from cached player data, while the buttons below use info.Identity
        // from this reply.
        m_Txt_SelfFamilyJob.text = job[PlayerDataHolder.playerData.familyJob];
        
        // Recruit and stop-recruit appear only for ranks 3 and 4. Status 1 shows stop and any
        // other status shows recruit. Example: Identity 3 with Status 0 shows recruit; Identity 2
        // shows neither.
        m_Btn_SelfFamilyRecruit.gameObject.SetActive(!(info.Identity < 3 || info.Status == 1));
        m_Btn_SelfFamilyStopRecruit.gameObject.SetActive(!(info.Identity < 3 || info.Status != 1));
        // Rank 4 gets dissolve, memo editing and expansion; every other rank gets quit.
        m_Btn_SelfFamilyQuit.gameObject.SetActive(info.Identity != 4);
        m_Btn_SelfFamilyDissolve.gameObject.SetActive(info.Identity == 4);
        m_Btn_SelfFamilyChangeMemo.gameObject.SetActive(info.Identity == 4);
        m_Btn_Extend.gameObject.SetActive(info.Identity == 4);
        
        // The badge number picks the image file, and both images load the same one.
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_SelfFamilyBadge, string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", info.Badge));
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_SelfFamilyIcon, string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", info.Badge));
        m_ITxt_SelfFamilyMemo.text = info.Memo;
        // Only rank 4 can edit the memo; for others the field is read-only.
        m_ITxt_SelfFamilyMemo.interactable = (info.Identity == 4);
    }

    #region 家族基础信息
    /// <summary>
    /// Fills and shows the info window for one guild and records its id as the join target.
    /// </summary>
    void FamilyInfoInit(Proto_FamilyListInfo info)
    {
        joinInId = info.Id;
        m_Txt_FamilyInfoName.text = info.Name;
        m_Txt_FamilyInfoLevel.text = info.Level.ToString();
        m_Txt_FamilyInfoPeople.text = string.Format("{0}/{1}", info.Num, info.Maxnum);
        m_Txt_FamilyInfoPresident.text = info.PresidentName;
        m_Txt_FamilyInfoActive.text = info.Active.ToString();
        m_Txt_FamilyInfoMemo.text = info.Memo;
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_FamilyInfoBadge, string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", info.Badge));
        m_Obj_FamilyInfoWin.SetActive(true);
    }
    #endregion
    
    #region 创建公会
    /// <summary>
    /// Resets the create window: clears the inputs, selects the first badge and rebinds the confirm
    /// button.
    /// </summary>
    void CreateFamilyInit()
    {
        m_ITxt_CreateNameInPut.text = "";
        m_ITxt_CreateFamilyMemo.text = "";
        var UrollCount = m_URollv_CreateBadgeScrollView.content.childCount;
        // 注册创建家族界面的头像选择回调
        for (int i = 0; i < UrollCount; i++)
        {
            // Each badge toggle in the scroll content gets a listener that updates the preview and
            // the stored index.
            var item = m_URollv_CreateBadgeScrollView.content.GetChild(i).GetComponent<Toggle>();
            var indexPara = i;
            item.onValueChanged.AddListener((bool ison) =>
            {
                // 为选中状态
                if (ison)
                {
                    // Badge files are numbered from 1, while createBadgeIndex counts from 0.
                    // Example: the third toggle (i = 2) loads img_3 and stores 2.
                    SpriteLoaderExtension.LoadSpriteFromProject(m_Img_CreateFamilyBadge, string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", indexPara+1));
                    createBadgeIndex = indexPara;
                }
            });
            
            if (i == 0)
            {
                // Turning on the first toggle runs its listener only if it was off.
                item.isOn = true;
            }
        }
        // Set explicitly because assigning isOn a value it already has raises no onValueChanged,
        // so the first badge's listener may not have run.
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_CreateFamilyBadge, string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", 1));
        createBadgeIndex = 0;

        // Scrolls the badge list back to its start.
        m_URollv_CreateBadgeScrollView.horizontalNormalizedPosition = 0f;
        
        // Cleared first so repeated opens leave a single confirm handler.
        m_Btn_CreateFamilyConfirm.onClick.RemoveAllListeners();
        m_Btn_CreateFamilyConfirm.onClick.AddListener(() =>
        {
            // 判断输入是否合法
            if (string.IsNullOrEmpty(m_ITxt_CreateNameInPut.text))
            {
                Manager<NotifyManager>.Instance.Tip("您未输入公会名");
                return;
            }

            if (string.IsNullOrEmpty(m_ITxt_CreateFamilyMemo.text))
            {
                Manager<NotifyManager>.Instance.Tip("您未输入公会介绍");
                return;
            }
            // The badge index is sent 1-based, matching the image number shown.
            Manager<FamilyManager>.Instance.SendFamily("创建家族", createBadgeIndex+1, m_ITxt_CreateNameInPut.text, m_ITxt_CreateFamilyMemo.text);
            m_Obj_CreateWin.SetActive(false);
        });
    }
    #endregion
    
    #region 红点相关
    /// <summary>
    /// 红点事件回调
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="obj"></param>
    private void OnRedPointCallback(string uid, object obj)
    {
        // Forwards red-point payloads to RefreshRedPoint, which filters them by type.
        var info = obj as Proto_SC_RedPoint;
        RefreshRedPoint(info);
    }
    #endregion
    
    #region 扩建公告人数
    /// <summary>
    /// Sends an expansion request unless the stored capacity has already reached the config cap.
    /// </summary>
    private void OnClickExtendCallback()
    {
        TbFamilyExpandConfig tb = Manager<ConfigManager>.Instance.GetTbFamilyExpandConfig();
        // The last row of the expansion config is taken as the cap. Example: capacity 50 against a
        // last row of 80 sends the request; at 80 the tip is shown.
        if (m_FamilyMaxNum < tb.DataList[tb.DataList.Count-1].Maxnum)
        {
            Manager<FamilyManager>.Instance.SendFamily("扩建人数");
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("当前已达公会人数上限，无法再扩建");
        }
    }
    #endregion

    /// <summary>
    /// Applies the guild red points. Other red-point types are ignored.
    /// </summary>
    void RefreshRedPoint(Proto_SC_RedPoint info)
    {
        if (info.Type == PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_FAMILY)
        {
            for (int i = 0; i < info.Dots.Count; i++)
            {
                // 家族
                if (info.Dots[i].Subtype == 1) // 成员(公会审核)
                {
                    // Subtype 1 switches the dot on the Member tab; other subtypes change nothing
                    // here.
                    m_leftPageTog[LeftPageType.Member].m_Obj_dot.SetActive(info.Dots[i].Status);
                }
            }

        }
    }

    void OnClickActivityOneCallback()
    {
        // The trial reply comes back as a Trial event and is shown by ShowTrialBossTips.
        Manager<FamilyManager>.Instance.SendFamilyTrial("获取数据");
    }

    void OnClickActivityTwoCallback()
    {
         // Asks before entering; the brawl request is sent only from the confirm callback.
         Manager<NotifyManager>.Instance.ShowMessageBox("确定进入大乱斗？", "进入大乱斗", delegate ()
        {
           BrawlCallback();
        });
    }

    /// <summary>
    /// 大乱斗进入公会
    /// </summary>
    void BrawlCallback()
    {
        Manager<FamilyManager>.Instance.SendFamilyBrawl("进入乱斗");
    }
    
    void OnClickConfimClose()
    {
        // Hides the boss window without sending anything.
        m_Obj_Confire.gameObject.SetActive(false);
    } 
    
    /// <summary>
    /// 展示公会Boss的相关信息
    /// </summary>
    /// <param name="info"></param>
    void ShowTrialBossTips(Proto_SC_FamilyTrial info)
    {
        // 先播放试炼动画，
        TbFamilyTrialBossConfig tb = Manager<ConfigManager>.Instance.GetTbFamilyTrialBossConfig();
        // Looks up the boss config by the id in the reply and shows its model and name.
        var config = tb.DataMap[info.Boss];
        mBossEntity.SetData(config.BoosImage);
        m_Txt_BossName.text = config.BossName;
        // 刷新试炼的面板
        m_Btn_BossSubmit.onClick.RemoveAllListeners();
        // Rebinds the challenge button to this reply. The captured info's Left count decides
        // whether a challenge is sent or a tip is shown.
        m_Btn_BossSubmit.onClick.AddListener(()=>{
            if (info.Left > 0)
            {
                Manager<FamilyManager>.Instance.SendFamilyTrial("开始挑战");
                // The panel closes right after the start request is sent.
                Close();
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("挑战次数不足");
            }
        });
       // Shows used attempts over the limit. Example: Limit 3 with Left 1 shows (2/3).
       m_Btn_BossSubmit.Title.text =$"挑战（{info.Limit-info.Left}/{info.Limit}）";
        // The boss window appears only after the button and texts are set.
        m_Obj_Confire.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Page types for the left tabs. Values 0 to 2 follow m_leftPageName order, and Activity (3) is
    /// handled by LeftOnClick and showWin but has no tab.
    /// </summary>
    private enum LeftPageType
    {
        List,
        Self,
        Member,
        Activity
    }
}
