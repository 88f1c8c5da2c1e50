/*
 * Drives a role-appearance panel: a left column of category toggles (titles, head frames, chat
 * bubbles, title frames, headwear, skins, barrage bubbles, ride skins, halos) and a set of
 * right-hand detail views. Turning a category on sends a request through SkinManager; the reply
 * comes into OnEffectsEvent, which reorders the list with SortInfo, records the category in
 * m_leftTypeToggle, shows the matching view and calls that view's refresh method. Each refresh
 * method reuses pooled row objects by position, wires a click handler that stores the chosen index
 * and sets the submit button's label and gray state, then auto-clicks a row. The submit handlers
 * read that stored index and label to send equip or unequip requests. InitGeneralObjects must run
 * first because it binds components and then calls OnInit; ClearGeneralObjects releases everything
 * through OnClear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Moli;
using Moli_Combat;
using com.proto;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Moli_NetWork;
using cfg.Title;
using DG.Tweening;

/// <summary>
/// Implements IUIGeneral. The public entry points ShowEffectsPanel, OnClickEffectRefresh,
/// OnEffectsEvent, PlayerEffectsUpdate and SpwanBullet are not called from inside the class, so the
/// owner sets their order. ShowEffectsPanel must come before OnClickEffectRefresh, because the
/// refresh reads m_playerData and m_Uid.
/// </summary>
public class Com_EffectsPanel : IUIGeneral
{
    #region Prefab资源路径
    /// <summary>
    /// Prefab that GetResPath reports for this panel; its ReferenceCollector supplies the
    /// positional map read in InitGeneralObjects.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_effectspanel.prefab";
    #endregion

    #region ExportUI
    // 自动生成的组件变量定义(用于在Inspector窗口进行组件的指向绑定)
    //
    // <导出变量定义>
    public ReferenceCollector collector;
    /// <summary>
    /// These exported fields are filled by InitGeneralObjects from ReferenceMap positions 0 to 61,
    /// in the same order as they are declared here. Fields of a Com_ type are wrapper instances
    /// bound to a sub-collector. The list-row wrappers among them act as templates, and their
    /// collector is cloned once for each row.
    /// </summary>
    public Com_PageToggle m_Com_LeftPageToggle;
    public ScrollRect m_URollv_LeftTypeScrollView;
    public GameObject m_Obj_Effect;
    public GameObject m_Obj_MiddleEffect;
    public Com_PlayerHead m_Com_PlayerHeadBox;
    public Image m_Img_MessageMask;
    public TextMeshProUGUI m_Txt_MessageText;
    public Com_PlayerHead m_Com_PlayerHead;
    public Image m_Img_EffectBackground;
    public TextMeshProUGUI m_Txt_EffectPlayerTitle;
    public Com_UICharacterDisplay m_Com_EffectCharacter;
    public GameObject m_Obj_Barrage;
    public GameObject m_Obj_BarrageRoot;
    public GameObject m_Obj_SampleBarrageAnim;
    /// <summary>
    /// Row template for the shared effect list; refreshEffectConnect and RefreshBarrageConnect
    /// clone its collector into the effect scroll content and keep the clones in m_effectsMagTemps.
    /// </summary>
    public Com_EffectsMagPrefabs m_Com_EffectsMagPrefabs;
    public ScrollRect m_URollv_EffectRightScrollView;
    public CustomButton m_Btn_EffectSubmit;
    public GameObject m_Obj_Title;
    public Com_UICharacterDisplay m_Com_TitleCharacter;
    public Image m_Img_TitleBackground;
    public TextMeshProUGUI m_Txt_TitlePlayerTitle;
    public CustomButton m_Btn_CustomTitle;
    public TextMeshProUGUI m_Txt_TitleAttrbutes;
    public TextMeshProUGUI m_Txt_TitlePlayerName;
    public TextMeshProUGUI m_Txt_TitleObtain;
    public TextMeshProUGUI m_Txt_TitleDescribe;
    public Com_EffectsTitlePrefabs m_Com_EffectsTitlePrefabs;
    public ScrollRect m_URollv_TitleScrollView;
    public CustomButton m_Btn_TitleSubmit;
    public CustomButton m_Btn_TitleCancel;
    public GameObject m_Obj_Skin;
    public Com_UICharacterDisplay m_Com_SkinCharacter;
    public TextMeshProUGUI m_Txt_SkinStatus;
    /// <summary>
    /// The six action buttons are paired by position with m_SkinActionType in OnInit, so button k
    /// plays action type k on the skin preview.
    /// </summary>
    public Com_Action m_Com_Action;
    public Com_Action m_Com_Action1;
    public Com_Action m_Com_Action2;
    public Com_Action m_Com_Action3;
    public Com_Action m_Com_Action4;
    public Com_Action m_Com_Action5;
    public ScrollRect m_Rollv_SkinAttr;
    public TextMeshProUGUI m_Txt_SkinAttr;
    public ScrollRect m_URollv_SkinRightScrollView;
    public Com_SkinPrefabs m_Com_SkinPrefabs;
    public CustomButton m_Btn_SkinSubmit;
    public GameObject m_Obj_HeadGear;
    public Com_UICharacterDisplay m_Com_HeadGearCharacter;
    public TextMeshProUGUI m_Txt_HeadGearInfo;
    public Com_HeadGearPrefabs m_Com_HeadGearPrefabs;
    public ScrollRect m_URollv_HeadGearRightScrollView;
    public CustomButton m_Btn_HeadGearSubmit;
    public GameObject m_Obj_Ride;
    public Com_UICharacterDisplay m_Com_RideCharacter;
    public TextMeshProUGUI m_Txt_RideValue;
    public ScrollRect m_URollv_RideRightScrollView;
    /// <summary>
    /// Ride rows reuse the skin row type (SetAnim, m_Img_Status, customButton), and halo rows
    /// further down reuse the headwear row type (m_Img_Icon, m_Img_Select).
    /// </summary>
    public Com_SkinPrefabs m_Com_RidePrefabs;
    public CustomButton m_Btn_RideSubmit;
    public GameObject m_Obj_Hole;
    public Com_Character m_Com_HoleCharacter;
    public TextMeshProUGUI m_Txt_HoleInfo;
    public Com_HeadGearPrefabs m_Com_HolePrefabs;
    public ScrollRect m_URollv_HoleRightScrollView;
    public CustomButton m_Btn_HoleSubmit;
    // <导出变量定义>
    // </导出变量定义>
    #endregion


    private int selectIndex = -1;
    /// <summary>
    /// Index into m_titleinfo.Data after the in-use title has been swapped to the front; -1 means
    /// none chosen, and refreshTitleConnect then auto-clicks row 0.
    /// </summary>
    private int selectTitleIndex = -1;

    /// <summary>
    /// Set by ShowEffectsPanel. m_Uid goes with every SendFrame and SendTitleEx request made by
    /// this panel.
    /// </summary>
    private PlayerData m_playerData;
    private string m_Uid;

    /// <summary>
    /// Copy of the sorted Data list for the three frame categories; m_useinfo carries the frame ids
    /// currently in use, which both the submit check and the preview read.
    /// </summary>
    private List<Proto_FrameData> m_infolist;
    private Proto_UseData m_useinfo;
    /// <summary>
    /// Last title reply; OnEffectsEvent swaps the in-use title to index 0 before any row is built
    /// from it.
    /// </summary>
    private Proto_SC_TitleEx m_titleinfo;
    /// <summary>
    /// Highlight object of the headwear row last clicked; the next click hides it before showing
    /// its own.
    /// </summary>
    private GameObject headSelectObj;

    private List<Proto_HeadGearData> m_heads;

    /// <summary>
    /// Preview displays created from the bound character components in OnInit and destroyed in
    /// OnClear; each detail view draws into its own one.
    /// </summary>
    private UICharacterDisplay headGearAnimSys;
    private UICharacterDisplay objEffectAnimsys;
    private UICharacterDisplay objTitleAnimSys;
    private UICharacterDisplay objSkinAnimSys;
    private UICharacterDisplay objRideAnimSys;
    /// <summary>
    /// The halo preview goes through an entity wrapper; refreshHoleConnect and the halo click
    /// handler reach the display through its UIDisplaySys.
    /// </summary>
    private UICharacterEntity holeCharacterEntity;

    /// <summary>
    /// Labels for the left toggles. Position i is cast to LeftTypeToggle i in OnShowLeftType, so
    /// this list and the enum must keep the same order and the same count of nine.
    /// </summary>
    private List<string> m_LeftTypeNames;

    /// <summary>
    /// One toggle page per category, created on first use in OnShowLeftType and kept for later
    /// refreshes so their listeners are registered once.
    /// </summary>
    private Dictionary<LeftTypeToggle, Com_PageToggle> m_LeftPageToggles;

    private bool showBullet = false;
    /// <summary>
    /// Values 0 to 8 line up with m_LeftTypeNames by position. None is the start value of
    /// m_leftTypeToggle until the first frame reply names a category.
    /// </summary>
    private enum LeftTypeToggle
    {
        TitleMana,      //称号管理
        HeadIconBox,    //头像框
        MessageBox,     //聊天框
        ColorfulTitleBox, //炫彩称号框
        Headwear,    // 头饰列表
        Skin,        //皮肤
        Barrage,    //观战弹幕框
        Ride, //骑宠皮肤
        PlayerHalo, //角色光环
        None,
    }

    /// <summary>
    /// Row pool shared by the three frame categories and the barrage list. Rows past the current
    /// list length are hidden, not destroyed, until OnClear releases them.
    /// </summary>
    private List<Com_EffectsMagPrefabs> m_effectsMagTemps; //右侧列表数据产品
    private List<Com_EffectsTitlePrefabs> m_titlePageToggles;

    private GameObject m_titleSelectObj;

    private List<Com_HeadGearPrefabs> m_headGearPrefabs;

    /// <summary>
    /// Set from the reply's Type string in OnEffectsEvent, not from the toggle click, so it names
    /// the category whose data arrived last; the effect rows and the effect submit branch on it.
    /// </summary>
    private LeftTypeToggle m_leftTypeToggle = LeftTypeToggle.None;

    /// <summary>
    /// Remembered headwear row. It survives a list rebuild, so the same position is clicked again
    /// after a server reply. -1 selects row 0. If the new list is shorter than the stored index, no
    /// row is auto-clicked. The ride, skin and halo indices below follow the same rule.
    /// </summary>
    private int m_headIndex = -1;

    private int m_rideIndex = -1;

    private int m_SkinIndex = -1;  //默认选中皮肤
    private List<Com_SkinPrefabs> m_skinPrefabs;  //皮肤预制体数据

    private GameObject m_skinSelectObj;

    /// <summary>
    /// Last skin reply, cached so PlayerEffectsUpdate can rebuild the skin list without a new
    /// request.
    /// </summary>
    private Proto_SC_Frame m_skinInfo;  //皮肤的信息

    /// <summary>
    /// Parallel arrays filled in OnInit; entry k of each describes the same action button.
    /// </summary>
    ActionType[] m_SkinActionType;
    Com_Action[] m_SkinAction;

    /// <summary>
    /// Skin entry last clicked; OnClickSkinSubmitCallback reads its Type, Time and Id.
    /// </summary>
    private Proto_SkinData m_selectEffectSkinInnfo;

    private List<Proto_BattleChatBoxFrame> m_barragelist;

    /// <summary>
    /// Holds the Id of the barrage bubble in use, not a list position; it is compared with row Ids
    /// throughout.
    /// </summary>
    private int barrasUseIndex = -1;
    /// <summary>
    /// Loaded in InitBarrage; its bgSprites array is indexed by a barrage Id minus one, so bubble
    /// Ids start at 1.
    /// </summary>
    public BarrageConfig barrageConfig;
    /// <summary>
    /// Pool of preview animations, one per entry of m_BarrageContent (seventeen), built in
    /// InitBarrage and drawn from by SpwanBullet.
    /// </summary>
    private List<SampleBarrageAnim> m_BarrageAnimList = new List<SampleBarrageAnim>();
    /// <summary>
    /// Preview texts; InitBarrage writes entry i into pooled animation i, and each animation keeps
    /// its text for the life of the panel.
    /// </summary>
    private List<string> m_BarrageContent = new List<string>()
    {
        "大佬加油",
        "6666666",
        "233333",
        "下面宠物突击了" ,
        "中中中中。。。",
        "飞飞飞飞！！",
        "6666666",
        "打得不错",
        "有点东西",
        "套路很深",
        "有人一起聊天嘛",
        "要输了要输了！！",
        "大佬带我飞",
        "看不下去了",
        "宝宝拉起来",
        "应该先干死队长",
        "队长，别开枪"
    };
    /// <summary>
    /// Vertical offset of each preview road; position i is road i, so there are seven roads, and
    /// SpwanBullet passes the offset to StartMove.
    /// </summary>
    private List<int> m_BarrageY = new List<int>
    {
        0,50,-50,100,-100,-150,-200,
    };
    /// <summary>
    /// Pool of attribute text objects cloned from m_Txt_SkinAttr by SetSkinAttr.
    /// </summary>
    private List<GameObject> m_attrStrs;

    /// <summary>
    /// One-shot flag. ShowEffectsPanel sets it, and OnShowLeftType consumes it to open the barrage
    /// page instead of titles.
    /// </summary>
    private bool isOpenFromBullet = false;

    /// <summary>
    /// 记录一个观战弹幕的某一条道路是否被占据
    /// </summary>
    private Dictionary<int,bool> m_BulletRoadLock;

    /// <summary>
    /// Zero-based bgSprites index (Id minus one) of the barrage row last clicked; SpwanBullet hands
    /// it to each new preview so bullets show that style.
    /// </summary>
    private int m_BarrageID;

    /// <summary>
    /// Copy of the sorted ride list; the ride submit reads the entry at m_rideIndex.
    /// </summary>
    private List<Proto_RideSkinData> m_RideSkinData;

    private GameObject rideSelectObj;

    private List<Com_SkinPrefabs> m_ridePrefabs;

    /// <summary>
    /// The halo list, its row pool, the highlight object and the remembered index mirror the
    /// headwear fields, and refreshHoleConnect and OnClickHoleSubmitCallback use them the same way.
    /// </summary>
    private List<Proto_RoleHaloData> m_holeData;  //光环数据
    private List<Com_HeadGearPrefabs> m_holePrefabs;  //光环预制体数据
    private UnityEngine.GameObject m_holeSelectObj;  //选中的预制体数据

    private int m_holeIndex = -1;  //光环的地址下标

    #region ExportUI函数
    /// <summary>
    /// Runs at the end of InitGeneralObjects, after every component field is bound. It creates the
    /// preview displays and empty pools, adds one listener to each submit button, builds the
    /// barrage preview pool and wires the action buttons. The listeners are added only here, so
    /// calling it twice would stack them.
    /// </summary>
    private void OnInit()
    {
        objSkinAnimSys = UICharacterDisplay.Create(m_Com_SkinCharacter);
        headGearAnimSys = UICharacterDisplay.Create(m_Com_HeadGearCharacter);
        objEffectAnimsys = UICharacterDisplay.Create(m_Com_EffectCharacter);
        objTitleAnimSys = UICharacterDisplay.Create(m_Com_TitleCharacter);
        objRideAnimSys = UICharacterDisplay.Create(m_Com_RideCharacter);
        holeCharacterEntity = new UICharacterEntity(m_Com_HoleCharacter.ToCharacterDisplyer());

        // Nine labels in the same order as LeftTypeToggle; the ride label is also matched by text
        // in OnShowLeftType.
        m_LeftTypeNames = new List<string>() { "称号管理", "头像框", "聊天气泡", "炫彩称号框", "头饰装扮",  "皮肤外观", "弹幕气泡", "骑宠装扮", "人物光环"};

        m_SkinActionType = new ActionType[] { ActionType.standing,ActionType.call,ActionType.victory,ActionType.shake,ActionType.defense,ActionType.spellcast };
        m_SkinAction = new Com_Action[] { m_Com_Action,m_Com_Action1,m_Com_Action2,m_Com_Action3,m_Com_Action4,m_Com_Action5 };

        m_LeftPageToggles = new Dictionary<LeftTypeToggle, Com_PageToggle>();
        m_effectsMagTemps = new List<Com_EffectsMagPrefabs>();
        m_titlePageToggles = new List<Com_EffectsTitlePrefabs>();
        m_headGearPrefabs = new List<Com_HeadGearPrefabs>();
        m_skinPrefabs = new List<Com_SkinPrefabs>();
        m_ridePrefabs = new List<Com_SkinPrefabs>();
        m_attrStrs = new List<GameObject>();
        m_BulletRoadLock = new Dictionary<int, bool>();
        m_holeData = new List<Proto_RoleHaloData>();
        m_holePrefabs = new List<Com_HeadGearPrefabs>();

        // Effect submit. With no owned row chosen, it does nothing. For the three frame
        // categories, it compares the chosen row's Id with the frame id in use. Example: FaceFrame
        // 9 and chosen Id 9 shows the in-use tip; chosen Id 7 sends the use-head-frame request
        // with 7.
        m_Btn_EffectSubmit.onClick.AddListener(() =>
        {
            if (selectIndex != -1)
            {
                string title = "";
                int selectid = -1;
                switch (m_leftTypeToggle)
                {
                    case LeftTypeToggle.HeadIconBox:
                        title = "使用头像框";
                        selectid = m_useinfo.FaceFrame;
                        break;
                    case LeftTypeToggle.MessageBox:
                        title = "使用聊天框";
                        selectid = m_useinfo.TalkFrame;
                        break;
                    case LeftTypeToggle.ColorfulTitleBox:
                        title = "使用称号框";
                        selectid = m_useinfo.TitleFrame;
                        break;
                    // The barrage category is handled apart from the others. If the chosen Id
                    // equals barrasUseIndex it sends the unequip request, otherwise the use
                    // request. It then returns, so the m_infolist comparison below is skipped.
                    case LeftTypeToggle.Barrage:
                        if (barrasUseIndex != m_barragelist[selectIndex].Id )
                        {
                            SkinManager.Instance.SendFrame("使用观战弹幕框", m_Uid, m_barragelist[selectIndex].Id);
                        }
                        else
                        {
                            SkinManager.Instance.SendFrame("卸下观战弹幕框", m_Uid, m_barragelist[selectIndex].Id);
                        }
                        return;
                    default:
                        break;
                }

                if (selectid != m_infolist[selectIndex].Id)
                {
                    SkinManager.Instance.SendFrame(title, m_Uid, m_infolist[selectIndex].Id);
                }
                else
                {
                    NotifyManager.Instance.Tip("正在使用", false);
                }
                
            }
        });

        // Sends the Id at selectTitleIndex. That index refers to the reordered Data list, the same
        // order the rows were built from.
        m_Btn_TitleSubmit.onClick.AddListener(() =>
        {
            if (selectTitleIndex == -1)
                return;
            SkinManager.Instance.SendTitleEx("使用称号", m_Uid, m_titleinfo.Data[selectTitleIndex].Id, "");
        });

        // Only sends when some title is shown (Use is 0 or more), passing id 0 to turn title
        // display off.
        m_Btn_TitleCancel.onClick.AddListener(() =>
        {
            if (m_titleinfo.Use >= 0)
            {
                SkinManager.Instance.SendTitleEx("关闭称号显示", m_Uid,0, "");
            }
        });

        // Opens a name dialog for a custom title. Empty input is rejected. Input containing
        // "<color" is rejected, so the name cannot carry a TextMeshPro colour tag. Anything else
        // is sent with id 0 as the new custom title.
        m_Btn_CustomTitle.onClick.AddListener(() =>
        {
            NotifyManager.Instance.ShowChangeName("请输入自定义的名字:", "自定义名字", "请输入名字", Str =>
            {
                if (Str.Length > 0)
                {
                    if(Str.Contains("<color"))
                        NotifyManager.Instance.Tip("自定义称号非法", false);
                    else
                        SkinManager.Instance.SendTitleEx("修改自定义称号", m_Uid,0, Str);
                }
                else
                    NotifyManager.Instance.Tip("称号不能为空", false);
            }, ChangeNameData.ChangeNameType.CustomName, "", "");
        });

        // Each submit callback below reads the row index and button label left by the last click
        // in its own list.
        m_Btn_HeadGearSubmit.onClick.AddListener(OnClickHeadGearSubmitCallback);

        m_Btn_RideSubmit.onClick.AddListener(OnClickRideSubitCallback);
        m_Btn_SkinSubmit.onClick.AddListener(OnClickSkinSubmitCallback);

        m_Btn_HoleSubmit.onClick.AddListener(OnClickHoleSubmitCallback);
        // InitBarrage needs m_Obj_BarrageRoot and the sample animation bound, which
        // InitGeneralObjects has done by now; InitSkinAction needs m_SkinAction filled just above.
        InitBarrage();

        InitSkinAction();
    }

    /// <summary>
    /// Tears down what OnInit and the refresh methods built. Pooled row wrappers are released
    /// through their own ClearGeneralObjects, preview displays are destroyed, and every collection
    /// is dropped to null. After this the refresh methods have no pools, so the panel must be bound
    /// again before reuse.
    /// </summary>
    private void OnClear()
    {
        if (m_LeftPageToggles != null)
        {
            foreach (var item in m_LeftPageToggles)
            {
                item.Value.ClearGeneralObjects();
            }
            m_LeftPageToggles.Clear();
            m_LeftPageToggles = null;
        }
        if (m_effectsMagTemps != null)
        {
            foreach (var item in m_effectsMagTemps)
            {
                item.ClearGeneralObjects();
            }
            m_effectsMagTemps.Clear();
            m_effectsMagTemps = null;
        }

        if (m_titlePageToggles != null)
        {
            foreach (var item in m_titlePageToggles)
            {
                item.ClearGeneralObjects();
            }
            m_titlePageToggles.Clear();
            m_titlePageToggles = null;
        }

        if (m_headGearPrefabs != null)
        {
            foreach (var item in m_headGearPrefabs)
            {
                item.ClearGeneralObjects();
            }

            m_headGearPrefabs.Clear();
            m_headGearPrefabs = null;
        }

        if (m_skinPrefabs != null)
        {
            foreach (var item in m_skinPrefabs)
            {
                item.ClearGeneralObjects();
            }

            m_skinPrefabs.Clear();
            m_skinPrefabs = null;
        }

        if (m_skinInfo != null)
        {
            m_skinInfo = null;
        }

        // Null-conditional calls let teardown pass over a display that was never created.
        headGearAnimSys?.Destroy();
        headGearAnimSys = null;
        objEffectAnimsys?.Destroy();
        objEffectAnimsys = null;
        objTitleAnimSys?.Destroy();
        objTitleAnimSys = null;
        objSkinAnimSys?.Destroy();
        objSkinAnimSys = null;
        objRideAnimSys?.Destroy();
        objRideAnimSys = null;

        if (m_attrStrs != null)
        {
            m_attrStrs.Clear();
            m_attrStrs = null;
        }

        if (barrageConfig!=null)
        {
            barrageConfig = null;
        }
        isOpenFromBullet = false;

        m_BulletRoadLock.Clear();
        m_BulletRoadLock = null;

        if (m_RideSkinData != null)
        {
            m_RideSkinData.Clear();
            m_RideSkinData = null;
        }

        if (m_ridePrefabs != null)
        {
            foreach (var item in m_ridePrefabs)
            {
                item.ClearGeneralObjects();
            }
            m_ridePrefabs.Clear();
            m_ridePrefabs = null;
        }

        if (m_holeData != null)
        {
            m_holeData.Clear();
            m_holeData = null;
        }

        if (m_holePrefabs != null)
        {
            m_holePrefabs.Clear();
            m_holePrefabs = null;
        }

        holeCharacterEntity.Destroy();
        holeCharacterEntity = null;
    }
  
    #endregion

    #region 接口
    /// <summary>
    /// 获取Prefab资源路径
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 用于初始化赋值ExportUI组件变量(入口函数)
    /// </summary>
    /// <param name="collectorObj">ExportUI实例</param>
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        // When the object carries no ReferenceCollector, nothing is bound and OnInit never runs,
        // so every later call would meet unbound fields.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 用于初始化赋值ExportUI组件变量
    /// </summary>
    /// <param name="collector">ExportUI实例</param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        // Binding is by position in ReferenceMap. Inserting or removing an entry in the prefab's
        // map shifts every index after it, and the casts then yield null or the wrong object. Com_
        // wrappers get a fresh instance that binds its own sub-collector.
        this.collector = collector;
        var data = collector.ReferenceMap;

        #region ExportUI类成员赋值 绑定

        m_Com_LeftPageToggle = new Com_PageToggle();
        m_Com_LeftPageToggle.InitGeneralObjects(data[0] as ExportUI);
        m_URollv_LeftTypeScrollView = data[1] as ScrollRect;
        m_Obj_Effect = data[2] as GameObject;
        m_Obj_MiddleEffect = data[3] as GameObject;
        m_Com_PlayerHeadBox = new Com_PlayerHead();
        m_Com_PlayerHeadBox.InitGeneralObjects(data[4] as ExportUI);
        m_Img_MessageMask = data[5] as Image;
        m_Txt_MessageText = data[6] as TextMeshProUGUI;
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(data[7] as ExportUI);
        m_Img_EffectBackground = data[8] as Image;
        m_Txt_EffectPlayerTitle = data[9] as TextMeshProUGUI;
        m_Com_EffectCharacter = new Com_UICharacterDisplay();
        m_Com_EffectCharacter.InitGeneralObjects(data[10] as ExportUI);
        m_Obj_Barrage = data[11] as GameObject;
        m_Obj_BarrageRoot = data[12] as GameObject;
        m_Obj_SampleBarrageAnim = data[13] as GameObject;
        m_Com_EffectsMagPrefabs = new Com_EffectsMagPrefabs();
        m_Com_EffectsMagPrefabs.InitGeneralObjects(data[14] as ExportUI);
        m_URollv_EffectRightScrollView = data[15] as ScrollRect;
        m_Btn_EffectSubmit = data[16] as CustomButton;
        m_Obj_Title = data[17] as GameObject;
        m_Com_TitleCharacter = new Com_UICharacterDisplay();
        m_Com_TitleCharacter.InitGeneralObjects(data[18] as ExportUI);
        m_Img_TitleBackground = data[19] as Image;
        m_Txt_TitlePlayerTitle = data[20] as TextMeshProUGUI;
        m_Btn_CustomTitle = data[21] as CustomButton;
        m_Txt_TitleAttrbutes = data[22] as TextMeshProUGUI;
        m_Txt_TitlePlayerName = data[23] as TextMeshProUGUI;
        m_Txt_TitleObtain = data[24] as TextMeshProUGUI;
        m_Txt_TitleDescribe = data[25] as TextMeshProUGUI;
        m_Com_EffectsTitlePrefabs = new Com_EffectsTitlePrefabs();
        m_Com_EffectsTitlePrefabs.InitGeneralObjects(data[26] as ExportUI);
        m_URollv_TitleScrollView = data[27] as ScrollRect;
        m_Btn_TitleSubmit = data[28] as CustomButton;
        m_Btn_TitleCancel = data[29] as CustomButton;
        m_Obj_Skin = data[30] as GameObject;
        m_Com_SkinCharacter = new Com_UICharacterDisplay();
        m_Com_SkinCharacter.InitGeneralObjects(data[31] as ExportUI);
        m_Txt_SkinStatus = data[32] as TextMeshProUGUI;
        m_Com_Action = new Com_Action();
        m_Com_Action.InitGeneralObjects(data[33] as ExportUI);
        m_Com_Action1 = new Com_Action();
        m_Com_Action1.InitGeneralObjects(data[34] as ExportUI);
        m_Com_Action2 = new Com_Action();
        m_Com_Action2.InitGeneralObjects(data[35] as ExportUI);
        m_Com_Action3 = new Com_Action();
        m_Com_Action3.InitGeneralObjects(data[36] as ExportUI);
        m_Com_Action4 = new Com_Action();
        m_Com_Action4.InitGeneralObjects(data[37] as ExportUI);
        m_Com_Action5 = new Com_Action();
        m_Com_Action5.InitGeneralObjects(data[38] as ExportUI);
        m_Rollv_SkinAttr = data[39] as ScrollRect;
        m_Txt_SkinAttr = data[40] as TextMeshProUGUI;
        m_URollv_SkinRightScrollView = data[41] as ScrollRect;
        m_Com_SkinPrefabs = new Com_SkinPrefabs();
        m_Com_SkinPrefabs.InitGeneralObjects(data[42] as ExportUI);
        m_Btn_SkinSubmit = data[43] as CustomButton;
        m_Obj_HeadGear = data[44] as GameObject;
        m_Com_HeadGearCharacter = new Com_UICharacterDisplay();
        m_Com_HeadGearCharacter.InitGeneralObjects(data[45] as ExportUI);
        m_Txt_HeadGearInfo = data[46] as TextMeshProUGUI;
        m_Com_HeadGearPrefabs = new Com_HeadGearPrefabs();
        m_Com_HeadGearPrefabs.InitGeneralObjects(data[47] as ExportUI);
        m_URollv_HeadGearRightScrollView = data[48] as ScrollRect;
        m_Btn_HeadGearSubmit = data[49] as CustomButton;
        m_Obj_Ride = data[50] as GameObject;
        m_Com_RideCharacter = new Com_UICharacterDisplay();
        m_Com_RideCharacter.InitGeneralObjects(data[51] as ExportUI);
        m_Txt_RideValue = data[52] as TextMeshProUGUI;
        m_URollv_RideRightScrollView = data[53] as ScrollRect;
        m_Com_RidePrefabs = new Com_SkinPrefabs();
        m_Com_RidePrefabs.InitGeneralObjects(data[54] as ExportUI);
        m_Btn_RideSubmit = data[55] as CustomButton;
        m_Obj_Hole = data[56] as GameObject;
        m_Com_HoleCharacter = new Com_Character();
        m_Com_HoleCharacter.InitGeneralObjects(data[57] as ExportUI);
        m_Txt_HoleInfo = data[58] as TextMeshProUGUI;
        m_Com_HolePrefabs = new Com_HeadGearPrefabs();
        m_Com_HolePrefabs.InitGeneralObjects(data[59] as ExportUI);
        m_URollv_HoleRightScrollView = data[60] as ScrollRect;
        m_Btn_HoleSubmit = data[61] as CustomButton;

        // OnInit must follow the bindings because it reads the bound character components, buttons
        // and barrage root.
        OnInit();
        #endregion
    }

    /// <summary>
    /// 用于清理ExportUI组件变量
    /// </summary>
    public void ClearGeneralObjects()
    {
        // OnClear runs first, so pooled clones and preview displays are released before the
        // template wrappers they came from are cleared and unbound.
        OnClear();
        #region ExportUI类成员清理 解绑

        this.collector = null;
        m_Com_LeftPageToggle.ClearGeneralObjects();
        m_Com_LeftPageToggle = null;
        m_URollv_LeftTypeScrollView = null;
        m_Obj_Effect = null;
        m_Obj_MiddleEffect = null;
        m_Com_PlayerHeadBox.ClearGeneralObjects();
        m_Com_PlayerHeadBox = null;
        m_Img_MessageMask = null;
        m_Txt_MessageText = null;
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_Img_EffectBackground = null;
        m_Txt_EffectPlayerTitle = null;
        m_Com_EffectCharacter.ClearGeneralObjects();
        m_Com_EffectCharacter = null;
        m_Obj_Barrage = null;
        m_Obj_BarrageRoot = null;
        m_Obj_SampleBarrageAnim = null;
        m_Com_EffectsMagPrefabs.ClearGeneralObjects();
        m_Com_EffectsMagPrefabs = null;
        m_URollv_EffectRightScrollView = null;
        m_Btn_EffectSubmit = null;
        m_Obj_Title = null;
        m_Com_TitleCharacter.ClearGeneralObjects();
        m_Com_TitleCharacter = null;
        m_Img_TitleBackground = null;
        m_Txt_TitlePlayerTitle = null;
        m_Btn_CustomTitle = null;
        m_Txt_TitleAttrbutes = null;
        m_Txt_TitlePlayerName = null;
        m_Txt_TitleObtain = null;
        m_Txt_TitleDescribe = null;
        m_Com_EffectsTitlePrefabs.ClearGeneralObjects();
        m_Com_EffectsTitlePrefabs = null;
        m_URollv_TitleScrollView = null;
        m_Btn_TitleSubmit = null;
        m_Btn_TitleCancel = null;
        m_Obj_Skin = null;
        m_Com_SkinCharacter.ClearGeneralObjects();
        m_Com_SkinCharacter = null;
        m_Txt_SkinStatus = null;
        m_Com_Action.ClearGeneralObjects();
        m_Com_Action = null;
        m_Com_Action1.ClearGeneralObjects();
        m_Com_Action1 = null;
        m_Com_Action2.ClearGeneralObjects();
        m_Com_Action2 = null;
        m_Com_Action3.ClearGeneralObjects();
        m_Com_Action3 = null;
        m_Com_Action4.ClearGeneralObjects();
        m_Com_Action4 = null;
        m_Com_Action5.ClearGeneralObjects();
        m_Com_Action5 = null;
        m_Rollv_SkinAttr = null;
        m_Txt_SkinAttr = null;
        m_URollv_SkinRightScrollView = null;
        m_Com_SkinPrefabs.ClearGeneralObjects();
        m_Com_SkinPrefabs = null;
        m_Btn_SkinSubmit = null;
        m_Obj_HeadGear = null;
        m_Com_HeadGearCharacter.ClearGeneralObjects();
        m_Com_HeadGearCharacter = null;
        m_Txt_HeadGearInfo = null;
        m_Com_HeadGearPrefabs.ClearGeneralObjects();
        m_Com_HeadGearPrefabs = null;
        m_URollv_HeadGearRightScrollView = null;
        m_Btn_HeadGearSubmit = null;
        m_Obj_Ride = null;
        m_Com_RideCharacter.ClearGeneralObjects();
        m_Com_RideCharacter = null;
        m_Txt_RideValue = null;
        m_URollv_RideRightScrollView = null;
        m_Com_RidePrefabs.ClearGeneralObjects();
        m_Com_RidePrefabs = null;
        m_Btn_RideSubmit = null;
        m_Obj_Hole = null;
        m_Com_HoleCharacter.ClearGeneralObjects();
        m_Com_HoleCharacter = null;
        m_Txt_HoleInfo = null;
        m_Com_HolePrefabs.ClearGeneralObjects();
        m_Com_HolePrefabs = null;
        m_URollv_HoleRightScrollView = null;
        m_Btn_HoleSubmit = null;
        #endregion
    }

    #endregion

    #region 组件函数

    /// <summary>
    /// Only stores the player, uid and entry flag; nothing is drawn until OnClickEffectRefresh.
    /// </summary>
    public void ShowEffectsPanel(PlayerData data,string uid,bool openFormBullet = false)
    {
        m_playerData = data;
        m_Uid = uid;
        isOpenFromBullet = openFormBullet;
    }
    /// <summary>
    /// Builds the initial state. It clears the title detail texts and sets both head previews to
    /// the player's avatar and current frame. It loads the player's character into the effect and
    /// title displays with one shared material lookup, hides the detail views, then builds the
    /// category toggles. Turning a toggle on sends the first data request.
    /// </summary>
    public void OnClickEffectRefresh()
    {
        m_Txt_TitleDescribe.text = "";
        m_Txt_TitlePlayerName.text = "";
        m_Txt_TitleObtain.text = "";
        m_Txt_TitleAttrbutes.text = "";

        m_Com_PlayerHead.SetHead(m_playerData.avatarID - 2);
        m_Com_PlayerHead.SetBox(m_playerData.headID, 0);

        m_Com_PlayerHeadBox.SetHead(m_playerData.avatarID - 2);
        m_Com_PlayerHeadBox.SetBox(m_playerData.headID, 0);

        // The lookup's bool result goes to SetOutline and the material path to SetCharacter, so
        // both previews get the same outline and material.
        bool ack = EntityFactory.GetPlayerAniMatConfig((int)m_playerData.animationDataID, out string matAssetPath);
        objEffectAnimsys.SetCharacter(m_playerData.animationDataID, 0, 0, matAssetPath);
        objEffectAnimsys.SetOutline(ack);
        objEffectAnimsys.SetAccessory(m_playerData.headDress);

        objTitleAnimSys.SetCharacter(m_playerData.animationDataID, 0, 0, matAssetPath);
        objTitleAnimSys.SetOutline(ack);
        objTitleAnimSys.SetAccessory(m_playerData.headDress);

        // The view shown next is chosen later by OnEffectsEvent when a reply arrives.
        m_Obj_Effect.SetActive(false);
        m_Obj_Skin.SetActive(false);
        m_Obj_HeadGear.SetActive(false);
        m_Obj_Hole.SetActive(false);
        OnShowLeftType();
        
    }

    /// <summary>
    /// Hides every toggle page, then creates or reuses one page per label, writes the label to both
    /// text states and shows it. A listener is added only when a page is first created, so repeated
    /// refreshes do not stack handlers. Last, it turns one page on to load data.
    /// </summary>
    private void OnShowLeftType()
    {
        foreach (var item in m_LeftPageToggles)
        {
            item.Value.collector.gameObject.SetActive(false);
        }

        for (int i = 0; i < m_LeftTypeNames.Count; i++)
        {
            Com_PageToggle page;
            // Position-to-enum cast: label 0 is TitleMana, label 6 is Barrage, and so on, which is
            // why m_LeftTypeNames must keep the enum's order.
            var leftPageToggleType = (LeftTypeToggle)i;
            if (m_LeftPageToggles.ContainsKey(leftPageToggleType))
            {
                page = m_LeftPageToggles[leftPageToggleType];
            }
            else
            {
                page = new Com_PageToggle();
                var temp = UnityEngine.Object.Instantiate(m_Com_LeftPageToggle.collector, m_URollv_LeftTypeScrollView.content.transform);
                page.InitGeneralObjects(temp);
                m_LeftPageToggles.Add(leftPageToggleType, page);

                // Only turning on does work. Titles reset selectTitleIndex and send a title
                // request, then return. Every other category resets selectIndex and sends a frame
                // request with its type string and id 0. The reply, not this click, sets
                // m_leftTypeToggle.
                page.Toggle.onValueChanged.AddListener((ison) =>
                {
                    page.IsClick = ison;
                    if (ison)
                    {
                        string type = "";
                        switch (leftPageToggleType)
                        {
                            case LeftTypeToggle.TitleMana:
                                SkinManager.Instance.SendTitleEx("获取称号数据",m_Uid, 0,"");
                                selectTitleIndex = -1;
                                return;
                            case LeftTypeToggle.HeadIconBox:
                                type = "获取头像框数据";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.MessageBox:
                                type = "获取聊天框数据";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.ColorfulTitleBox:
                                type = "获取称号框数据";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.Skin:
                                type = "获取皮肤数据";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.Headwear:
                                type = "头饰列表";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.Barrage:
                                type = "获取观战弹幕框";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.Ride:
                                type = "骑宠皮肤列表";
                                selectIndex = -1;
                                break;
                            case LeftTypeToggle.PlayerHalo:
                                type = "角色光环列表";
                                selectIndex = -1;
                                break;
                            default:
                                break;
                        }
                        SkinManager.Instance.SendFrame(type, m_Uid, 0);
                    }
                });
            }
            page.m_Txt_Name.text = m_LeftTypeNames[i];
            page.m_Txt_UnName.text = m_LeftTypeNames[i];
            // The ride page is matched by its label text and hidden when LoginManager reports the
            // advanced version, so renaming the label changes this check.
            if(m_LeftTypeNames[i] == "骑宠装扮"&&LoginManager.Instance.IsAdvancedVerSion)
            {
                page.collector.gameObject.SetActive(false);
            }
            else
            {
                page.collector.gameObject.SetActive(true);
            }
            
        }

        // Opening from the barrage entry turns the barrage page on once and clears the flag; every
        // other open lands on title management.
        if (isOpenFromBullet && m_LeftPageToggles.ContainsKey(LeftTypeToggle.Barrage))
        {
            m_LeftPageToggles[LeftTypeToggle.Barrage].Toggle.IsOn = true;
            isOpenFromBullet = false;
        }
        else if (m_LeftPageToggles.ContainsKey(LeftTypeToggle.TitleMana))
        {
            m_LeftPageToggles[LeftTypeToggle.TitleMana].Toggle.IsOn = true;
        }


        
    }

    /// <summary>
    /// Handles replies. A FRAME reply is reordered by SortInfo, and its Type picks the category.
    /// Skin, headwear, ride and halo show their own view, refresh it and return. Head, chat and
    /// title frames and barrage fall through to the shared effect view. A TITLE reply moves the
    /// in-use title to the front, rebuilds rows for the title data type and shows the title view.
    /// </summary>
    public void OnEffectsEvent(SKIN_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case SKIN_TYPE_EVENT.FRAME:

                Proto_SC_Frame info = (Proto_SC_Frame)_obj;
                SortInfo(ref info);
                // Reply Type strings are matched exactly. The skin reply carries the same string
                // as its request. A Type not listed here leaves m_leftTypeToggle unchanged and
                // falls through to the shared effect view.
                switch (info.Type)
                {
                    case "发送头像框数据":
                        m_leftTypeToggle = LeftTypeToggle.HeadIconBox;
                        break;
                    case "发送聊天框数据":
                        m_leftTypeToggle = LeftTypeToggle.MessageBox;
                        break;
                    case "发送称号框数据":
                        m_leftTypeToggle = LeftTypeToggle.ColorfulTitleBox;
                        break;
                    case "获取皮肤数据":
                        m_leftTypeToggle = LeftTypeToggle.Skin;
                        m_Obj_Skin.SetActive(true);
                        m_Obj_Title.SetActive(false);
                        m_Obj_Effect.SetActive(false);
                        m_Obj_HeadGear.SetActive(false);
                        m_Obj_Ride.SetActive(false);
                        m_Obj_Hole.SetActive(false);
                        refreshSkinConnect(info);
                        // Cached after the refresh so PlayerEffectsUpdate can redraw the same
                        // reply later.
                        m_skinInfo = info;
                        return;
                    case "发送头饰列表":
                        m_leftTypeToggle = LeftTypeToggle.Headwear;
                        m_Obj_Skin.SetActive(false);
                        m_Obj_Title.SetActive(false);
                        m_Obj_Effect.SetActive(false);
                        m_Obj_HeadGear.SetActive(true);
                        m_Obj_Ride.SetActive(false);
                        m_Obj_Hole.SetActive(false);
                        refreshHeadGearConnect(info);
                        return;
                    case "发送观战弹幕列表":
                        m_leftTypeToggle = LeftTypeToggle.Barrage;
                        break;
                    case "发送骑宠皮肤列表":
                        m_leftTypeToggle = LeftTypeToggle.Ride;
                        m_Obj_Skin.SetActive(false);
                        m_Obj_Title.SetActive(false);
                        m_Obj_Effect.SetActive(false);
                        m_Obj_HeadGear.SetActive(false);
                        m_Obj_Ride.SetActive(true);
                        m_Obj_Hole.SetActive(false);
                        refreshRideConnect(info);
                        return;
                    case "发送角色光环列表":
                        m_leftTypeToggle = LeftTypeToggle.PlayerHalo;
                        m_Obj_Skin.SetActive(false);
                        m_Obj_Title.SetActive(false);
                        m_Obj_Effect.SetActive(false);
                        m_Obj_HeadGear.SetActive(false);
                        m_Obj_Ride.SetActive(false);
                        m_Obj_Hole.SetActive(true);
                        refreshHoleConnect(info);
                        return;
                }
                // Barrage data comes from Btchaboxs and hides the middle preview. The frame
                // categories copy Data and m_useinfo, show the head, chat and title preview, and
                // fall back to a placeholder caption when the player has no title name.
                if (m_leftTypeToggle == LeftTypeToggle.Barrage)
                {
                    m_barragelist = new List<Proto_BattleChatBoxFrame>(info.Btchaboxs);
                    barrasUseIndex = info.BattleChatBoxUseIndex;
                    RefreshBarrageConnect();
                    m_Obj_MiddleEffect.SetActive(false);
                    m_Obj_Barrage.gameObject.SetActive(true);
                }
                else
                {
                    m_infolist = new List<Proto_FrameData>(info.Data);
                    m_useinfo = info.Usedata;
                    refreshEffectConnect();
                    m_Obj_MiddleEffect.SetActive(true);
                    m_Obj_Barrage.gameObject.SetActive(false);
                    if (string.IsNullOrEmpty(m_playerData.titleName))
                    {
                        m_Txt_EffectPlayerTitle.text = "称号展示";
                    }
                    else
                    {
                        m_Txt_EffectPlayerTitle.text = m_playerData.titleName;
                    }
                    m_Txt_TitlePlayerName.text = m_playerData.name;
                }

                m_Obj_Skin.SetActive(false);
                m_Obj_Title.SetActive(false);
                m_Obj_HeadGear.SetActive(false);
                m_Obj_Ride.SetActive(false);
                m_Obj_Effect.SetActive(true);
                m_Obj_Hole.SetActive(false);
                break;
            case SKIN_TYPE_EVENT.TITLE:
                m_titleinfo = (Proto_SC_TitleEx)_obj;
                // Finds the position of the title whose Id equals Use and swaps it to index 0.
                // Example: Ids [4, 8, 2] with Use 2 gives defindex 2 and then [2, 8, 4]. When Use
                // matches nothing (for example -1), defindex stays 0 and nothing moves. Data[0] is
                // read unconditionally, so the reply must hold at least one title.
                var defindex = 0;
                for (int i = 0; i < m_titleinfo.Data.Count; i++)
                {
                    if (m_titleinfo.Data[i].Id == m_titleinfo.Use)
                    {
                        defindex = i;
                    }
                }
                if (m_titleinfo.Data[0] != m_titleinfo.Data[defindex])
                {
                    var data = m_titleinfo.Data[0];
                    m_titleinfo.Data[0] = m_titleinfo.Data[defindex];
                    m_titleinfo.Data[defindex] = data;
                }

                // Rows are rebuilt only for the title-data reply type; other TITLE replies still
                // get the reorder and switch to the title view.
                if (m_titleinfo.Type == "发送称号数据")
                {
                    refreshTitleConnect();
                }

              
                m_Obj_Skin.SetActive(false);
                m_Obj_Title.SetActive(true);
                m_Obj_Effect.SetActive(false);
                m_Obj_HeadGear.SetActive(false);
                m_Obj_Ride.SetActive(false);
                m_Obj_Hole.SetActive(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 刷新头像框聊天框称号框界面
    /// </summary>
    private void refreshEffectConnect()
    {
        // Hides all pooled rows first, so rows left over from a longer earlier list stay hidden
        // once the loop shows only as many as m_infolist holds.
        for (int i = 0; i < m_effectsMagTemps.Count; i++)
        {
            m_effectsMagTemps[i].collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_infolist.Count; i++)
        {
            Com_EffectsMagPrefabs temp;
            // Copies the loop variable so each row's handler keeps its own position rather than
            // the final loop value.
            var index = i;
            if (m_effectsMagTemps.Count > i)
            {
                temp = m_effectsMagTemps[i];
            }
            else
            {
                temp = new Com_EffectsMagPrefabs();
                var g = UnityEngine.Object.Instantiate(m_Com_EffectsMagPrefabs.collector, m_URollv_EffectRightScrollView.content.transform);
                temp.InitGeneralObjects(g);
                m_effectsMagTemps.Add(temp);
            }

            temp.collector.gameObject.SetActive(true);

            // Each row has one image per category; only the one for m_leftTypeToggle is shown, so
            // a reused row switches look when the category changes.
            temp.m_Img_Headbox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.HeadIconBox);
            temp.m_Img_Messagebox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.MessageBox);
            temp.m_Img_Titlebox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.ColorfulTitleBox);
            temp.m_Img_Barragebox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.Barrage);
            switch (m_leftTypeToggle)
            {
                case LeftTypeToggle.HeadIconBox:
                    temp.m_Img_Headbox.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/moli_headbox/{0}.png", m_infolist[index].Image));
                    break;
                case LeftTypeToggle.MessageBox:
                    // Chat rows look up the chat box config by the row's Image value and build the
                    // sprite path from its Left field; a missing config leaves the previous sprite
                    // on a reused row.
                    var chatbconfig = Manager<cfg.ConfigManager>.Instance.GetTbChatBoxConfig().GetOrDefault(m_infolist[index].Image);
                    if (chatbconfig != null)
                    {
                        temp.m_Img_Messagebox.LoadSpriteFromProject("assets/res/art/ui/atlastex/chatbox/R" + chatbconfig.Left + ".png");
                    }
                    break;
                case LeftTypeToggle.ColorfulTitleBox:
                    temp.m_Img_Titlebox.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/title/{0}.png", m_infolist[index].Image));
                    break;
                case LeftTypeToggle.Barrage:
                    temp.m_Img_Barragebox.GetComponent<Image>().sprite = barrageConfig.barrageAssets.bgSprites[m_infolist[index].Id-1];
                    break;
                default:
                    break;
            }

            temp.m_Txt_NameText.text = m_infolist[index].Name;
            // Flg 0 means not owned; any other value is shown as obtained.
            temp.m_Txt_StatusText.text = m_infolist[index].Flg == 0 ? "未拥有" : "已获得";
            temp.m_Txt_ObtainText.text = m_infolist[index].Buff;
            var toggle = temp.collector.GetComponent<Toggle>();
            // Rows are reused across refreshes and categories, so old handlers are removed before
            // the new one is added; otherwise one click would run handlers from earlier lists.
            toggle.onValueChanged.RemoveAllListeners();
            toggle.group = m_URollv_EffectRightScrollView.content.GetComponent<ToggleGroup>();
            // Selection handler. An unowned row grays the submit button and leaves selectIndex as
            // it was. An owned row enables the button and stores its index. The preview then
            // combines the clicked item for the current category with the items in use for the
            // other two. Example: in the chat category it shows the clicked chat box with the head
            // frame and title frame in use.
            toggle.onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    if (m_infolist[index].Flg == 0)
                    {
                        m_Btn_EffectSubmit.SetGray();
                    }
                    else
                    {
                        m_Btn_EffectSubmit.SetNormal();
                        selectIndex = index;
                    }

                    switch (m_leftTypeToggle)
                    {
                        case LeftTypeToggle.HeadIconBox:
                            m_Com_PlayerHeadBox.SetBox(m_infolist[index].Image, m_playerData.level);

                            // The top head preview always shows the frame in use, while
                            // m_Com_PlayerHeadBox above shows the clicked frame.
                            m_Com_PlayerHead.SetBox(m_useinfo.FaceFrame, m_playerData.level);

                            var message = Manager<cfg.ConfigManager>.Instance.GetTbChatBoxConfig().GetOrDefault(m_useinfo.TalkFrame);
                            if (message != null)
                            {
                                m_Img_MessageMask.LoadSpriteFromProject("assets/res/art/ui/atlastex/chatbox/R" + message.Left + ".png");
                                // Outline and font colours come from ChatManager maps keyed by the
                                // config's Left value as an int; a missing key leaves the text's
                                // previous colours in place.
                                if (ChatManager.Instance.MessageFrameOutColors.TryGetValue(message.Left.ToInt(), out Color32 outColor32))
                                {
                                    TMP_Outline outline = m_Txt_MessageText.GetComponent<TMP_Outline>();
                                    outline.effectColor = outColor32;
                                    outline.Refresh();
                                }
                                if (ChatManager.Instance.MessageFrameFontColors.TryGetValue(message.Left.ToInt(), out Color32 fotColor32))
                                {
                                    m_Txt_MessageText.color = fotColor32;
                                }
                            }

                            if (message != null && message.Mirror)
                                temp.m_Img_Messagebox.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 180, 0);
                            else
                                temp.m_Img_Messagebox.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);

                            SetTitleBackground(m_useinfo.TitleFrame);

                            break;
                        case LeftTypeToggle.MessageBox:

                            m_Com_PlayerHead.SetBox(m_useinfo.FaceFrame, m_playerData.level);

                            m_Com_PlayerHeadBox.SetBox(m_useinfo.FaceFrame, m_playerData.level);

                            SetTitleBackground(m_useinfo.TitleFrame);
                            // Here the chat preview uses the clicked row's Image instead of the
                            // chat box in use, while head frames and the title background stay on
                            // their in-use values.
                            var message2 = Manager<cfg.ConfigManager>.Instance.GetTbChatBoxConfig().GetOrDefault(m_infolist[index].Image);
                            if (message2 != null)
                            {
                                m_Img_MessageMask.LoadSpriteFromProject("assets/res/art/ui/atlastex/chatbox/R" + message2.Left + ".png");
                                if (ChatManager.Instance.MessageFrameOutColors.TryGetValue(message2.Left.ToInt(), out Color32 outColor32))
                                {
                                    TMP_Outline outline = m_Txt_MessageText.GetComponent<TMP_Outline>();
                                    outline.effectColor = outColor32;
                                    outline.Refresh();
                                }
                                if (ChatManager.Instance.MessageFrameFontColors.TryGetValue(message2.Left.ToInt(), out Color32 fotColor32))
                                {
                                    m_Txt_MessageText.color = fotColor32;
                                }
                            }

                            // Mirror flips the bubble 180 degrees around Y. The else branch resets
                            // the rotation because the same mask object is reused for every
                            // selection.
                            if (message2 != null && message2.Mirror)
                                m_Img_MessageMask.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 180, 0);
                            else
                                m_Img_MessageMask.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                            break;
                        case LeftTypeToggle.ColorfulTitleBox:

                            // Title-frame category: the background shows the clicked frame, while
                            // the head frame and chat bubble come from the frames in use.
                            SetTitleBackground(m_infolist[index].Image);

                            m_Com_PlayerHead.SetBox(m_useinfo.FaceFrame, m_playerData.level);

                            m_Com_PlayerHeadBox.SetBox(m_useinfo.FaceFrame, m_playerData.level);
                            var message1 = Manager<cfg.ConfigManager>.Instance.GetTbChatBoxConfig().GetOrDefault(m_useinfo.TalkFrame);
                            if (message1 != null)
                            {
                                m_Img_MessageMask.LoadSpriteFromProject("assets/res/art/ui/atlastex/chatbox/R" + message1.Left + ".png");

                                if (ChatManager.Instance.MessageFrameOutColors.TryGetValue(message1.Left.ToInt(), out Color32 outColor32))
                                {
                                    TMP_Outline outline = m_Txt_MessageText.GetComponent<TMP_Outline>();
                                    outline.effectColor = outColor32;
                                    outline.Refresh();
                                }
                                if (ChatManager.Instance.MessageFrameFontColors.TryGetValue(message1.Left.ToInt(), out Color32 fotColor32))
                                {
                                    m_Txt_MessageText.color = fotColor32;
                                }
                            }

                            if (message1 != null && message1.Mirror)
                                m_Img_MessageMask.gameObject.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 180, 0);
                            else
                                m_Img_MessageMask.gameObject.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                            break;
                        default:
                            break;
                    }
                }
            });

        }
        // Selects the first row. Assigning isOn raises onValueChanged only when the value changes,
        // so the explicit Invoke makes the preview and selectIndex update even when row 0 was
        // already on. When row 0 was off, the handler runs twice with the same result.
        if (m_effectsMagTemps.Count > 0)
        {
            m_effectsMagTemps[0].collector.GetComponent<Toggle>().isOn = true;
            m_effectsMagTemps[0].collector.GetComponent<Toggle>().onValueChanged?.Invoke(true);
        }
    }
    /// <summary>
    /// 设置称号背景
    /// </summary>
    private void SetTitleBackground(int Frame)
    {
        if (Frame > 0)
        {
            m_Img_EffectBackground.enabled = true;
            m_Img_EffectBackground.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/title/{0}.png", Frame));
            var horizontalLayout = m_Img_EffectBackground.GetComponent<HorizontalLayoutGroup>();
            var titleBackgroundWidthMap = Manager<cfg.ConfigManager>.Instance.GetTbTitleBackgroundWidthConfig().DataMap;
            if (titleBackgroundWidthMap.ContainsKey(Frame))
            {
                var widthcfg = titleBackgroundWidthMap[Frame];
                horizontalLayout.padding.left = widthcfg.LeftWidth;
                horizontalLayout.padding.right = widthcfg.RightWidth;
            }
        }
        else
        {
            m_Img_EffectBackground.enabled = false;
        }
    }



    /// <summary>
    /// Builds a space-separated attribute line by appending label, sign, value and a trailing space
    /// for each non-zero stat, in the fixed order below. Example: Hp 10 and Atk 5 give "HP+10 攻击+5
    /// ". All zero gives an empty string.
    /// </summary>
    private string makeTitleAttributes(Proto_TitleBuff buf)
    {
        string result = "";
        if (buf.Hp != 0)
        {
            result += "HP" + (buf.Hp > 0 ? "+" : "-") + buf.Hp.ToString() + " ";
        }
        if (buf.Fp != 0)
        {
            result += "MP" + (buf.Fp > 0 ? "+" : "-") + buf.Fp.ToString() + " ";
        }
        if (buf.Atk != 0)
        {
            result += "攻击" + (buf.Atk > 0 ? "+" : "-") + buf.Atk.ToString() + " ";
        }
        if (buf.Def != 0)
        {
            result += "防御" + (buf.Def > 0 ? "+" : "-") + buf.Def.ToString() + " ";
        }
        if (buf.Quick != 0)
        {
            result += "敏捷" + (buf.Quick > 0 ? "+" : "-") + buf.Quick.ToString() + " ";
        }
        if (buf.Poison != 0)
        {
            result += "中毒" + (buf.Poison > 0 ? "+" : "-") + buf.Poison.ToString() + " ";
        }
        if (buf.Sleep != 0)
        {
            result += "昏睡" + (buf.Sleep > 0 ? "+" : "-") + buf.Sleep.ToString() + " ";
        }
        if (buf.Stone != 0)
        {
            result += "石化" + (buf.Stone > 0 ? "+" : "-") + buf.Stone.ToString() + " ";
        }
        if (buf.Drunk != 0)
        {
            result += "醉酒" + (buf.Drunk > 0 ? "+" : "-") + buf.Drunk.ToString() + " ";
        }
        if (buf.Confusion != 0)
        {
            result += "混乱" + (buf.Confusion > 0 ? "+" : "-") + buf.Confusion.ToString() + " ";
        }
        if (buf.Amnesia != 0)
        {
            result += "遗忘" + (buf.Amnesia > 0 ? "+" : "-") + buf.Amnesia.ToString() + " ";
        }
        if (buf.Critical != 0)
        {
            result += "必杀" + (buf.Critical > 0 ? "+" : "-") + buf.Critical.ToString() + " ";
        }
        if (buf.Counter != 0)
        {
            result += "反击" + (buf.Counter > 0 ? "+" : "-") + buf.Counter.ToString() + " ";
        }
        if (buf.Hit != 0)
        {
            result += "命中" + (buf.Hit > 0 ? "+" : "-") + buf.Hit.ToString() + " ";
        }
        if (buf.Avoid != 0)
        {
            result += "闪避" + (buf.Avoid > 0 ? "+" : "-") + buf.Avoid.ToString() + " ";
        }
        return result;
    }
    /// <summary>
    /// 刷新称号的数据
    /// </summary>
    private void refreshTitleConnect()
    {
        m_titleSelectObj = null;
        m_Txt_TitlePlayerTitle.text = string.Empty;
        m_Img_TitleBackground.enabled = false;
        for (int i = 0; i < m_titlePageToggles.Count; i++)
        {
            m_titlePageToggles[i].collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_titleinfo.Data.Count; i++)
        {
            Com_EffectsTitlePrefabs temp;
            var index = i;
            if (m_titlePageToggles.Count > i)
            {
                temp = m_titlePageToggles[i];
            }
            else
            {
                temp = new Com_EffectsTitlePrefabs();
                var g = UnityEngine.Object.Instantiate(m_Com_EffectsTitlePrefabs.collector, m_URollv_TitleScrollView.content.transform);
                temp.InitGeneralObjects(g);
                m_titlePageToggles.Add(temp);
            }

            temp.collector.gameObject.SetActive(true);
            var titleName = m_titleinfo.Data[index].Name;
            // Only row 0 gets the placeholder caption when its name is empty; the same text is
            // used for the label, the top preview and the detail name.
            if (index == 0)
            {
                if(string.IsNullOrEmpty(titleName))
                    titleName = "称号展示";
            }
            temp.m_Txt_Title.text = titleName;
            temp.m_Img_State.gameObject.SetActive(false);
            // Use -1 means no title is shown, so no row is marked and the top preview stays empty.
            if (m_titleinfo.Use != -1)
            {
                if (m_titleinfo.Data[index].Id == m_titleinfo.Use)
                {
                    m_Txt_TitlePlayerTitle.text = titleName;
                    // The background comes from the player's titleID, not from the row. Unlike
                    // SetTitleBackground, this reads the width map by indexer, so any titleID
                    // above 0 needs a width entry.
                    if(m_playerData.titleID > 0)
                    {
                        m_Img_TitleBackground.enabled = true;
                        m_Img_TitleBackground.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/title/{0}.png", m_playerData.titleID));
                        var horizontalLayout = m_Img_TitleBackground.GetComponent<HorizontalLayoutGroup>();
                        var widthcfg = Manager<cfg.ConfigManager>.Instance.GetTbTitleBackgroundWidthConfig().DataMap[m_playerData.titleID];
                        horizontalLayout.padding.left = widthcfg.LeftWidth;
                        horizontalLayout.padding.right = widthcfg.RightWidth;
                    }
                    else
                    {
                        m_Img_TitleBackground.enabled = false;
                    }
                    temp.m_Img_State.gameObject.SetActive(true);
                    temp.m_Img_State.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_RoleInfo/img_limited08.png");
                }
            }
            var button = temp.collector.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            // Click handler. With no title in use, only submit shows. On the row in use, only
            // cancel shows. On any other row, only submit shows. It then fills the describe,
            // obtain and name lines with coloured values, stores selectTitleIndex and moves the
            // highlight to this row.
            button.onClick.AddListener(() =>
            {
                if (index == 0)
                {
                    if (string.IsNullOrEmpty(titleName))
                        titleName = "称号展示";
                }
                if (m_titleinfo.Use == -1)
                {
                    m_Btn_TitleSubmit.gameObject.SetActive(true);
                    m_Btn_TitleCancel.gameObject.SetActive(false);
                }
                else
                {
                    if (m_titleinfo.Data[index].Id == m_titleinfo.Use)
                    {
                        m_Btn_TitleSubmit.gameObject.SetActive(false);
                        m_Btn_TitleCancel.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_Btn_TitleSubmit.gameObject.SetActive(true);
                        m_Btn_TitleCancel.gameObject.SetActive(false);
                    }
                }
                m_Txt_TitleDescribe.text = "描述：<color=#665A4E>" + m_titleinfo.Data[index].Describe + "</color>";
                m_Txt_TitleObtain.text = "获取方式：<color=#665A4E>" + m_titleinfo.Data[index].Obtain + "</color>";
                m_Txt_TitlePlayerName.text = "名字：<color=#665A4E>" + titleName + "</color>";
                selectTitleIndex = index;
                if (m_titleSelectObj != null)
                {
                    m_titleSelectObj.SetActive(false);
                }
                m_titleSelectObj = temp.m_Img_Select.gameObject;
                m_titleSelectObj.SetActive(true);
            });
            // The first load (selectTitleIndex -1) auto-clicks row 0. After a later reply, the row
            // at the remembered position is clicked again, so the detail panel and the
            // submit/cancel state are filled without user input.
            if ((selectTitleIndex == -1 && index == 0) || selectTitleIndex == index)
            {
                button.onClick?.Invoke();
            }
        }
    }

    /// <summary>
    /// Rebuilds the headwear view from a reply. The sorted list is copied into m_heads for the
    /// submit callback. The list scrolls to the top, the player's character is loaded, and the
    /// highlight is reset. One row per entry gets its icon, name, status and a click handler, then
    /// the remembered row is auto-clicked.
    /// </summary>
    private void refreshHeadGearConnect(Proto_SC_Frame info)
    {
        m_heads = new List<Proto_HeadGearData>(info.Heads);

        // A vertical normalized position of 1 is the top of a Unity ScrollRect.
        m_URollv_HeadGearRightScrollView.verticalNormalizedPosition = 1;

        string matAssetPath = "";
        bool ack = EntityFactory.GetPlayerAniMatConfig((int)m_playerData.animationDataID, out matAssetPath);
        headGearAnimSys.SetCharacter(m_playerData.animationDataID, 0, 0, matAssetPath);
        headGearAnimSys.SetOutline(ack);
        headSelectObj = null;

        foreach (var item in m_headGearPrefabs)
        {
            item.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < info.Heads.Count; i++)
        {
            Com_HeadGearPrefabs headGear;
            var index = i;
            if (m_headGearPrefabs.Count > i)
            {
                headGear = m_headGearPrefabs[i];
            }
            else
            {
                headGear = new Com_HeadGearPrefabs();
                var g = UnityEngine.Object.Instantiate(m_Com_HeadGearPrefabs.collector, m_URollv_HeadGearRightScrollView.content.transform);
                headGear.InitGeneralObjects(g);
                m_headGearPrefabs.Add(headGear);
            }

            var head = info.Heads[i];
            headGear.collector.gameObject.SetActive(true);
            // Icon sprites are loaded through ExternalAbManager by the entry's Icon id; the image
            // is then enabled and sized natively.
            ExternalAbManager.LoadSpriteAsync(headGear.m_Img_Icon, (uint)head.Icon);
            headGear.m_Img_Icon.SetNativeSize();
            headGear.m_Img_Icon.enabled = true;
            headGear.m_Txt_Name.text = "名字:<color=#665A51> " + head.Name + "</color>";
            // HeadUseIndex holds the Id of the equipped headwear, and values of -1 or less mean
            // none. Otherwise Status 0 is shown as not owned and any other value as owned.
            if(info.HeadUseIndex > -1 && info.HeadUseIndex == head.Id)
            {
                headGear.m_Txt_State.text = "状态:<color=#665A51> 已装备</color>";
            }
            else
            {
                headGear.m_Txt_State.text = head.Status == 0 ? "状态:<color=#665A51> 未拥有</color>" : "状态:<color=#665A51> 已拥有</color>";
            }
            var button = headGear.collector.GetComponent<CustomButton>();
            button.onClick.RemoveAllListeners();
            // Moves the highlight. It grays the submit button for an unowned entry. For an owned
            // one it sets the label to unequip if equipped, otherwise to equip. It stores
            // m_headIndex, previews the entry's Grano as the accessory and shows its Memo.
            // OnClickHeadGearSubmitCallback later branches on the label text set here.
            button.onClick.AddListener(() =>
            {
                if (headSelectObj != null)
                {
                    headSelectObj.SetActive(false);
                }
                headSelectObj = headGear.m_Img_Select.gameObject;
                headSelectObj.SetActive(true);
                if (head.Status == 0)
                {
                    m_Btn_HeadGearSubmit.SetGray();
                }
                else
                {
                    m_Btn_HeadGearSubmit.SetNormal();
                    if (info.HeadUseIndex > -1 && info.HeadUseIndex == head.Id)
                    {
                        m_Btn_HeadGearSubmit.Title.text = "卸 下";
                    }
                    else
                    {
                        m_Btn_HeadGearSubmit.Title.text = "装 备";
                    }
                }
                m_headIndex = index;
                headGearAnimSys.SetAccessory((uint)head.Grano);
                m_Txt_HeadGearInfo.text = head.Memo;
            });
            // Auto-clicks row 0 on first load, or the remembered row on later replies, so
            // m_headIndex always points into the current m_heads when the list is non-empty.
            if ((m_headIndex == -1 && index == 0)||m_headIndex == index)
            {
                button.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// 刷新皮肤外观
    /// </summary>
    /// <param name="info"></param>
    private void refreshSkinConnect(Proto_SC_Frame info)
    {
        m_URollv_SkinRightScrollView.verticalNormalizedPosition = 1;
        m_skinSelectObj = null;
        string matAssetPath = "";
        bool ack = EntityFactory.GetPlayerAniMatConfig((int)m_playerData.animationDataID, out matAssetPath);
        objSkinAnimSys.SetCharacter(m_playerData.animationDataID, 0, 0, matAssetPath);
        objSkinAnimSys.SetOutline(ack);

        objSkinAnimSys.SetAccessory(m_playerData.headDress);

        foreach (var item in m_skinPrefabs)
        {
            item.collector.gameObject.SetActive(false);
        }
        if (info.Skin.Count > 0)
        {
            for (int i = 0; i < info.Skin.Count; i++)
            {
                Com_SkinPrefabs skinPrefab;
                var skinIndex = i;
                if (m_skinPrefabs.Count > i)
                {
                    skinPrefab = m_skinPrefabs[i];
                }
                else
                {
                    skinPrefab = new Com_SkinPrefabs();
                    var g = UnityEngine.Object.Instantiate(m_Com_SkinPrefabs.collector, m_URollv_SkinRightScrollView.content.transform);
                    skinPrefab.InitGeneralObjects(g);
                    m_skinPrefabs.Add(skinPrefab);
                }

                skinPrefab.collector.gameObject.SetActive(true);
                // Each row plays its own skin animation chosen by the entry's Grano.
                skinPrefab.SetAnim((uint)info.Skin[i].Grano);

                //判断如果当前id和已经下发的ID一致并且是使用的皮肤
                if (m_playerData.skinId == info.Skin[i].Id)
                {
                    skinPrefab.m_Txt_State.text = "状态:<color=#665A51> 已装备</color>";
                }
                else
                {
                    skinPrefab.m_Txt_State.text = info.Skin[i].Flg ? "状态:<color=#665A51> 已拥有</color>" : "状态:<color=#665A51> 未拥有</color>";
                }
                var button = skinPrefab.customButton;
                button.onClick.RemoveAllListeners();

                // Click handler. It stores the clicked entry for the submit callback. Equipped
                // (matching playerData.skinId) sets the unequip label; owned (Flg true) sets the
                // equip label; otherwise the button is grayed. It moves the highlight, stores
                // m_SkinIndex and shows the Source text. It reloads the preview with the skin's
                // own character and material, then lists its attributes.
                button.onClick.AddListener(() =>
                {
                    m_selectEffectSkinInnfo = info.Skin[skinIndex];
                    if (m_selectEffectSkinInnfo.Type == 2)
                    {
                        TimeFormat.GetDateTime(info.Skin[skinIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
                    }
                    if (m_playerData.skinId == info.Skin[skinIndex].Id)
                    {
                        m_Btn_SkinSubmit.SetNormal();
                        m_Btn_SkinSubmit.Title.text = "卸 下";
                    }
                    else
                    {
                        if (info.Skin[skinIndex].Flg)
                        {
                            m_Btn_SkinSubmit.SetNormal();
                            m_Btn_SkinSubmit.Title.text = "装 备";
                        }
                        else
                        {
                            m_Btn_SkinSubmit.SetGray();
                        }
                    }

                    if (m_skinSelectObj != null)
                    {
                        m_skinSelectObj.SetActive(false);
                    }
                    m_skinSelectObj = skinPrefab.m_Img_Status.gameObject;
                    m_skinSelectObj.SetActive(true);
                    m_SkinIndex = skinIndex;
                    m_Txt_SkinStatus.text = info.Skin[skinIndex].Source;
                    string ttt = "";
                    bool ack1 = EntityFactory.GetPlayerAniMatConfig(info.Skin[skinIndex].Grano, out ttt);
                    objSkinAnimSys.SetCharacter((uint)info.Skin[skinIndex].Grano, 0, 0, ttt);
                    objSkinAnimSys.SetOutline(ack1);
                    var attr = new List<Proto_AttrList>(m_selectEffectSkinInnfo.ArrtList);
                    SetSkinAttr(attr);
                });

                // Same auto-select rule as headwear: row 0 on first load, otherwise the remembered
                // position, which also lets PlayerEffectsUpdate keep the current selection.
                if ((m_SkinIndex == -1 && skinIndex == 0)|| m_SkinIndex == skinIndex)
                {
                    button.onClick.Invoke();
                }
            }
        }
        else
        {
            m_Btn_SkinSubmit.gameObject.SetActive(false);
        }




    }
    /// <summary>
    /// Hides every pooled attribute line, then reuses or clones one per attribute and writes
    /// "label: +value". Example: type "atk" with value 12 gives "攻击: +12". An unknown type gets an
    /// empty label, so only ": +value" shows. An empty list leaves all lines hidden.
    /// </summary>
    private void SetSkinAttr(List<Proto_AttrList> arrtList)
    {
        foreach (var item in m_attrStrs)
        {
            item.SetActive(false);
        }
        if (arrtList.Count > 0)
        {
            for (int i = 0; i < arrtList.Count; i++)
            {
                GameObject attrStr;
                if (m_attrStrs.Count > i)
                {
                    attrStr = m_attrStrs[i];
                }
                else
                {
                    attrStr = UnityEngine.Object.Instantiate(m_Txt_SkinAttr.gameObject, m_Rollv_SkinAttr.content.transform);
                    m_attrStrs.Add(attrStr);
                }
                attrStr.SetActive(true);
                attrStr.GetComponent<TextMeshProUGUI>().text = string.Format("{0}: +{1}", GetAttrStrByType(arrtList[i].AttrType), arrtList[i].AttrValue);
            }
        }
    }
    /// <summary>
    /// The bound keeps the index within the six action types, so a button beyond the array plays
    /// nothing.
    /// </summary>
    private void OnClickAction(int index)
    {
        if (index < m_SkinActionType.Length)
        {
            objSkinAnimSys.Play(m_SkinActionType[index]);
        }
    }
    /// <summary>
    /// Each action button plays the action at its own position; the index copy keeps each closure
    /// on its own value.
    /// </summary>
    private void InitSkinAction()
    {
        for (int i = 0; i < m_SkinAction.Length; i++)
        {
            int index = i;
            Com_Action skinAction = m_SkinAction[i];
            skinAction.m_Button.onClick.RemoveAllListeners();
            skinAction.m_Button.onClick.AddListener(() =>
            {
                OnClickAction(index);
            });
        }
    }
    /// <summary>
    /// Maps lower-case attribute keys from the skin data to display labels; any key not listed
    /// returns an empty string.
    /// </summary>
    private string GetAttrStrByType(string type)
    {
        string result = "";
        switch (type)
        {
            case "atk":
                result = "攻击";
                break;
            case "def":
                result = "防御";
                break;
            case "quick":
                result = "敏捷";
                break;
            case "magic":
                result = "精神";
                break;
            case "recovery":
                result = "回复";
                break;
            case "poison":
                result = "中毒";
                break;
            case "sleep":
                result = "昏睡";
                break;
            case "stone":
                result = "石化";
                break;
            case "drunk":
                result = "醉酒";
                break;
            case "confusion":
                result = "混乱";
                break;
            case "amnesia":
                result = "遗忘";
                break;
            case "critical":
                result = "必杀";
                break;
            case "counter":
                result = "反击";
                break;
            case "hit":
                result = "命中";
                break;
            case "avoid":
                result = "闪躲";
                break;
            case "hp":
                result = "生命";
                break;
            case "fp":
                result = "魔法";
                break;
            default:
                break;
        }
        return result;
    }

    /// <summary>
    /// Rebuilds the ride view in the same way as headwear. The ride list is copied for the submit
    /// callback, the list scrolls to the top, and the player's character is loaded. Each row plays
    /// the ride animation and shows equipped, owned or not owned, then the remembered row is
    /// auto-clicked.
    /// </summary>
    private void refreshRideConnect(Proto_SC_Frame info)
    {
        m_RideSkinData = new List<Proto_RideSkinData>(info.RideSkin);

        m_URollv_RideRightScrollView.verticalNormalizedPosition = 1;

        string matAssetPath = "";
        bool ack = EntityFactory.GetPlayerAniMatConfig((int)m_playerData.animationDataID, out matAssetPath);
        objRideAnimSys.SetCharacter(m_playerData.animationDataID, 0, 0, matAssetPath);
        objRideAnimSys.SetOutline(ack);

        rideSelectObj = null;

        foreach (var item in m_ridePrefabs)
        {
            item.collector.gameObject.SetActive(false);
        }

        for (int i = 0; i < m_RideSkinData.Count; i++)
        {
            
            Com_SkinPrefabs ride;
            var index = i;
            if (m_ridePrefabs.Count > i)
            {
                ride = m_ridePrefabs[i];
            }
            else
            {
                ride = new Com_SkinPrefabs();
                var g = UnityEngine.Object.Instantiate(m_Com_RidePrefabs.collector, m_URollv_RideRightScrollView.content.transform);
                ride.InitGeneralObjects(g);
                m_ridePrefabs.Add(ride);
            }

            var rideData = m_RideSkinData[i];

            ride.collector.gameObject.SetActive(true);

            ride.SetAnim((uint)rideData.Grano);

            //判断如果当前id和已经下发的ID一致并且是使用的皮肤
            if (rideData.Id == m_playerData.RideSkinId)
            {
                ride.m_Txt_State.text = "状态:<color=#665A51> 已装备</color>";
            }
            else
            {
                // Status 1 is shown as owned; any other value is shown as not owned.
                if(rideData.Status == 1)
                {
                    ride.m_Txt_State.text = "状态:<color=#665A51> 已拥有</color>";
                }
                else
                {
                    ride.m_Txt_State.text = "状态:<color=#665A51> 未拥有</color>";
                }
            }
            var button = ride.customButton;
            button.onClick.RemoveAllListeners();
            // Click handler. It moves the highlight and grays the button for Status 0. Otherwise
            // it sets unequip or equip from RideUseIndex. It stores m_rideIndex, mounts the ride
            // on the preview and writes the Memo plus the run bonus. The bonus is read from the
            // ride config by indexer, so every ride Id needs an entry. Example: GoRun 20 shows
            // "Memo", then a new line with the run bonus text ending "20%".
            button.onClick.AddListener(() =>
            {
                if (rideSelectObj != null)
                {
                    rideSelectObj.SetActive(false);
                }
                rideSelectObj = ride.m_Img_Status.gameObject;
                rideSelectObj.SetActive(true);
                if (rideData.Status == 0)
                {
                    m_Btn_RideSubmit.SetGray();
                }
                else
                {
                    m_Btn_RideSubmit.SetNormal();
                    if (info.RideUseIndex > -1 && info.RideUseIndex == rideData.Id)
                    {
                        m_Btn_RideSubmit.Title.text = "卸 下";
                    }
                    else
                    {
                        m_Btn_RideSubmit.Title.text = "装 备";
                    }
                }
                m_rideIndex = index;
                objRideAnimSys.SetRide((uint)rideData.Grano);
                m_Txt_RideValue.text = string.Format("{0}\n增加疾跑倍数：{1}%", rideData.Memo,Manager<cfg.ConfigManager>.Instance.GetTbRidePetSkinConfig().DataMap[rideData.Id].GoRun);
            });
            if ((m_rideIndex == -1 && index == 0) || m_rideIndex == index)
            {
                button.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Rebuilds the barrage list in the shared effect row pool. It hides all rows and clears the
    /// road locks, so the next SpwanBullet recreates all seven roads unlocked. Each row shows the
    /// barrage image with sprite bgSprites[Id - 1] (Id 3 uses bgSprites[2]), its name, its in-use,
    /// owned or not-owned status and its Memo.
    /// </summary>
    private void RefreshBarrageConnect()
    {
        for (int i = 0; i < m_effectsMagTemps.Count; i++)
        {
            m_effectsMagTemps[i].collector.gameObject.SetActive(false);
        }

        m_BulletRoadLock.Clear();

        for (int i = 0; i < m_barragelist.Count; i++)
        {
            Com_EffectsMagPrefabs temp;
            var index = i;
            if (m_effectsMagTemps.Count > i)
            {
                temp = m_effectsMagTemps[i];
            }
            else
            {
                temp = new Com_EffectsMagPrefabs();
                var g = UnityEngine.Object.Instantiate(m_Com_EffectsMagPrefabs.collector, m_URollv_EffectRightScrollView.content.transform);
                temp.InitGeneralObjects(g);
                m_effectsMagTemps.Add(temp);
            }
            temp.collector.gameObject.SetActive(true);

            temp.m_Img_Headbox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.HeadIconBox);
            temp.m_Img_Messagebox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.MessageBox);
            temp.m_Img_Titlebox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.ColorfulTitleBox);
            temp.m_Img_Barragebox.gameObject.SetActive(m_leftTypeToggle == LeftTypeToggle.Barrage);
            temp.m_Img_Barragebox.sprite = barrageConfig.barrageAssets.bgSprites[m_barragelist[index].Id-1];



            temp.m_Txt_NameText.text = m_barragelist[index].Name;
            if(barrasUseIndex == m_barragelist[i].Id)
            {
                temp.m_Txt_StatusText.text = "使用中";
            }
            else
            {
                temp.m_Txt_StatusText.text = m_barragelist[index].Status == 0 ? "未拥有" : "已获得";
            }
            temp.m_Txt_ObtainText.text = m_barragelist[index].Memo;
            var toggle = temp.collector.GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            toggle.group = m_URollv_EffectRightScrollView.content.GetComponent<ToggleGroup>();
            // An owned row enables submit with unequip or use and stores selectIndex. An unowned
            // row grays submit but still updates m_BarrageID, so the preview bullets switch to the
            // clicked style either way.
            toggle.onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    if (m_barragelist[index].Status == 0)
                    {
                        m_Btn_EffectSubmit.SetGray();
                    }
                    else
                    {
                        m_Btn_EffectSubmit.SetNormal();
                        if (barrasUseIndex == m_barragelist[index].Id)
                        {
                            m_Btn_EffectSubmit.Title.text = "卸 下";
                        }
                        else
                        {
                            m_Btn_EffectSubmit.Title.text = "使 用";
                        }
                        selectIndex = index;
                    }

                    m_BarrageID = m_barragelist[index].Id-1;
                }
            });
            // Reselects row 0 or the remembered row. If its toggle is already on, setting isOn
            // would raise no event, so the handler is invoked directly. Otherwise setting isOn
            // raises it through the toggle group.
            if ((index == 0 && selectIndex == -1) || selectIndex == index)
            {
                if (toggle.isOn)
                {
                    toggle.onValueChanged.Invoke(true);
                }
                else
                {
                    toggle.isOn = true;
                }
            }
        }

    }
    /// <summary>
    /// 通过刷新player数据
    /// </summary>
    public void PlayerEffectsUpdate()
    {
        if (m_leftTypeToggle == LeftTypeToggle.Skin && m_skinInfo != null)
        {
            refreshSkinConnect(m_skinInfo);
        }
    }
    /// <summary>
    /// Branches on the label set by the last row click. Time 0 shows a permanent expiry; any other
    /// value is formatted by TimeFormat.GetDateTime. The request goes out only when the message box
    /// is confirmed: unequip sends id 0, equip sends the chosen entry's Id. m_heads[m_headIndex] is
    /// read, so a row must have been selected.
    /// </summary>
    private void OnClickHeadGearSubmitCallback()
    {
        if (m_Btn_HeadGearSubmit.Title.text == "卸 下")
        {
            string content = "";
            if (m_heads[m_headIndex].Time == 0)
            {
                content = "是否取消头饰显示\n该头饰到期时间：永久";
            }
            else
            {
                // The format gives year/month/day and hour:minute, where "hh" is the 12-hour hour
                // in .NET custom date formats.
                content = "是否取消头饰显示\n该头饰到期时间：" + TimeFormat.GetDateTime(m_heads[m_headIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
            }
            NotifyManager.Instance.ShowMessageBox(content, "", () =>
            {
                SkinManager.Instance.SendFrame("卸下头饰", m_Uid, 0);
            });
            return;
        }
        else
        {
            string content = "";
            if (m_heads[m_headIndex].Time == 0)
            {
                content = "是否装备头饰显示\n该头饰到期时间：永久";
            }
            else
            {
                content = "是否装备头饰显示\n该头饰到期时间：" + TimeFormat.GetDateTime(m_heads[m_headIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
            }
            NotifyManager.Instance.ShowMessageBox(content, "", () =>
            {
                SkinManager.Instance.SendFrame("装备头饰", m_Uid, m_heads[m_headIndex].Id);
            });
        }
    }
    /// <summary>
    /// 处理接收到的数据
    /// </summary>
    /// <param name="info"></param>
    private void SortInfo(ref Proto_SC_Frame info)
    {
        switch (info.Type)
        {
            case "发送头像框数据":
                //玩家当前使用的放在队列头
                Queue<Proto_FrameData> overList = new Queue<Proto_FrameData>();
                Queue<Proto_FrameData> otherList = new Queue<Proto_FrameData>();
                Proto_FrameData useT = null;
                for (int i = 0; i < info.Data.Count; i++)
                {
                    if (info.Usedata.FaceFrame == info.Data[i].Id)
                    {
                        useT = info.Data[i];
                        continue;
                    }
                    else if (info.Data[i].Flg == 0)
                    {
                        otherList.Enqueue(info.Data[i]);
                    }
                    else
                    {
                        overList.Enqueue(info.Data[i]);
                    }
                }
                // Rewrites each slot in turn. Slot 0 takes the item in use when there is one, and
                // the rest come first from the owned queue, then from the unowned queue. With no
                // item in use, slot 0 is also filled from the queues.
                for (int i = 0; i < info.Data.Count; i++)
                {
                    if (i == 0 && useT != null)
                    {
                        info.Data[i] = useT;
                        continue;
                    }
                    else if (overList.Count > 0)
                    {
                        info.Data[i] = overList.Dequeue();
                    }
                    else
                    {
                        info.Data[i] = otherList.Dequeue();
                    }

                }
                break;
            case "发送聊天框数据":
                //玩家当前使用的放在队列头
                Queue<Proto_FrameData> overList2 = new Queue<Proto_FrameData>();
                Queue<Proto_FrameData> otherList2 = new Queue<Proto_FrameData>();
                Proto_FrameData useT2 = null;
                for (int i = 0; i < info.Data.Count; i++)
                {
                    if (info.Usedata.TalkFrame == info.Data[i].Id)
                    {
                        useT2 = info.Data[i];
                        continue;
                    }
                    else if (info.Data[i].Flg == 0)
                    {
                        otherList2.Enqueue(info.Data[i]);
                    }
                    else
                    {
                        overList2.Enqueue(info.Data[i]);
                    }
                }
                for (int i = 0; i < info.Data.Count; i++)
                {
                    if (i == 0 && useT2 != null)
                    {
                        info.Data[i] = useT2;
                        continue;
                    }
                    else if (overList2.Count > 0)
                    {
                        info.Data[i] = overList2.Dequeue();
                    }
                    else
                    {
                        info.Data[i] = otherList2.Dequeue();
                    }

                }
                break;
            case "发送称号框数据":
                //玩家当前使用的放在队列头
                Queue<Proto_FrameData> overList3 = new Queue<Proto_FrameData>();
                Queue<Proto_FrameData> otherList3 = new Queue<Proto_FrameData>();
                Proto_FrameData useT3 = null;
                for (int i = 0; i < info.Data.Count; i++)
                {
                    if (info.Usedata.TitleFrame == info.Data[i].Id)
                    {
                        useT3 = info.Data[i];
                        continue;
                    }
                    else if (info.Data[i].Flg == 0)
                    {
                        otherList3.Enqueue(info.Data[i]);
                    }
                    else
                    {
                        overList3.Enqueue(info.Data[i]);
                    }
                }
                for (int i = 0; i < info.Data.Count; i++)
                {
                    if (i == 0 && useT3 != null)
                    {
                        info.Data[i] = useT3;
                        continue;
                    }
                    else if (overList3.Count > 0)
                    {
                        info.Data[i] = overList3.Dequeue();
                    }
                    else
                    {
                        info.Data[i] = otherList3.Dequeue();
                    }

                }
                break;
            // Skins differ from the frame cases: the item in use is matched on playerData.skinId,
            // and Flg is a bool, with true meaning owned and queued first.
            case "获取皮肤数据":
                //玩家当前使用的放在队列头
                Queue<Proto_SkinData> overList4 = new Queue<Proto_SkinData>();
                Queue<Proto_SkinData> otherList4 = new Queue<Proto_SkinData>();
                Proto_SkinData useT4 = null;
                for (int i = 0; i < info.Skin.Count; i++)
                {
                    if (m_playerData.skinId == info.Skin[i].Id)
                    {
                        useT4 = info.Skin[i];
                        continue;
                    }
                    else if (info.Skin[i].Flg)
                    {
                        overList4.Enqueue(info.Skin[i]);
                    }
                    else
                    {
                        otherList4.Enqueue(info.Skin[i]);
                    }
                }
                for (int i = 0; i < info.Skin.Count; i++)
                {
                    if (i == 0 && useT4 != null)
                    {
                        info.Skin[i] = useT4;
                        continue;
                    }
                    else if (overList4.Count > 0)
                    {
                        info.Skin[i] = overList4.Dequeue();
                    }
                    else
                    {
                        info.Skin[i] = otherList4.Dequeue();
                    }

                }
                break;
            case "发送头饰列表":
                //玩家当前使用的放在队列头
                Queue<Proto_HeadGearData> overList5 = new Queue<Proto_HeadGearData>();
                Queue<Proto_HeadGearData> otherList5 = new Queue<Proto_HeadGearData>();
                Proto_HeadGearData useT5 = null;
                for (int i = 0; i < info.Heads.Count; i++)
                {
                    // Headwear treats HeadUseIndex values of -1 or less as none in use, so no
                    // entry is lifted to the front in that case.
                    if (info.HeadUseIndex > -1 && info.HeadUseIndex == info.Heads[i].Id)
                    {
                        useT5 = info.Heads[i];
                        continue;
                    }
                    else if (info.Heads[i].Status == 0)
                    {
                        otherList5.Enqueue(info.Heads[i]);
                    }
                    else
                    {
                        overList5.Enqueue(info.Heads[i]);
                    }
                }
                for (int i = 0; i < info.Heads.Count; i++)
                {
                    if (i == 0 && useT5 != null)
                    {
                        info.Heads[i] = useT5;
                        continue;
                    }
                    else if (overList5.Count > 0)
                    {
                        info.Heads[i] = overList5.Dequeue();
                    }
                    else
                    {
                        info.Heads[i] = otherList5.Dequeue();
                    }

                }
                break;
            case "发送观战弹幕列表":
                //玩家当前使用的放在队列头
                Queue<Proto_BattleChatBoxFrame> overList6 = new Queue<Proto_BattleChatBoxFrame>();
                Queue<Proto_BattleChatBoxFrame> otherList6 = new Queue<Proto_BattleChatBoxFrame>();
                Proto_BattleChatBoxFrame useT6 = null;
                
                for (int i = 0; i < info.Btchaboxs.Count; i++)
                {
                    // Barrage and halo compare their in-use index directly with each Id, and ride
                    // compares with playerData.RideSkinId; Status 0 means unowned in all three.
                    if (info.BattleChatBoxUseIndex == info.Btchaboxs[i].Id)
                    {
                        useT6 = info.Btchaboxs[i];
                        continue;
                    }
                    else if (info.Btchaboxs[i].Status == 0)
                    {
                        otherList6.Enqueue(info.Btchaboxs[i]);
                    }
                    else
                    {
                        overList6.Enqueue(info.Btchaboxs[i]);
                    }
                }
                for (int i = 0; i < info.Btchaboxs.Count; i++)
                {
                    if (i == 0 && useT6 != null)
                    {
                        info.Btchaboxs[i] = useT6;
                        continue;
                    }
                    else if (overList6.Count > 0)
                    {
                        info.Btchaboxs[i] = overList6.Dequeue();
                    }
                    else
                    {
                        info.Btchaboxs[i] = otherList6.Dequeue();
                    }

                }
                break;
            case "发送骑宠皮肤列表":
                //玩家当前使用的放在队列头
                Queue<Proto_RideSkinData> overList7 = new Queue<Proto_RideSkinData>();
                Queue<Proto_RideSkinData> otherList7 = new Queue<Proto_RideSkinData>();
                Proto_RideSkinData useT7 = null;
                for (int i = 0; i < info.RideSkin.Count; i++)
                {
                    if (info.RideSkin[i].Id == m_playerData.RideSkinId)
                    {
                        useT7 = info.RideSkin[i];
                        continue;
                    }
                    else if (info.RideSkin[i].Status == 0)
                    {
                        otherList7.Enqueue(info.RideSkin[i]);
                    }
                    else
                    {
                        overList7.Enqueue(info.RideSkin[i]);
                    }
                }
                for (int i = 0; i < info.RideSkin.Count; i++)
                {
                    if (i == 0 && useT7 != null)
                    {
                        info.RideSkin[i] = useT7;
                        continue;
                    }
                    else if (overList7.Count > 0)
                    {
                        info.RideSkin[i] = overList7.Dequeue();
                    }
                    else
                    {
                        info.RideSkin[i] = otherList7.Dequeue();
                    }

                }
                break;
            case "发送角色光环列表":
                //玩家当前使用的放在队列头
                Queue<Proto_RoleHaloData> overList8 = new Queue<Proto_RoleHaloData>();
                Queue<Proto_RoleHaloData> otherList8 = new Queue<Proto_RoleHaloData>();
                Proto_RoleHaloData useT8 = null;
                for (int i = 0; i < info.RoleHalo.Count; i++)
                {
                    if (info.RoleHalo[i].Id == info.HaloUseIndex)
                    {
                        useT8 = info.RoleHalo[i];
                        continue;
                    }
                    else if (info.RoleHalo[i].Status == 0)
                    {
                        otherList8.Enqueue(info.RoleHalo[i]);
                    }
                    else
                    {
                        overList8.Enqueue(info.RoleHalo[i]);
                    }
                }
                for (int i = 0; i < info.RoleHalo.Count; i++)
                {
                    if (i == 0 && useT8 != null)
                    {
                        info.RoleHalo[i] = useT8;
                        continue;
                    }
                    else if (overList8.Count > 0)
                    {
                        info.RoleHalo[i] = overList8.Dequeue();
                    }
                    else
                    {
                        info.RoleHalo[i] = otherList8.Dequeue();
                    }

                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Same flow as the headwear submit, on m_RideSkinData at m_rideIndex: the label chooses
    /// unequip (id 0) or equip (entry Id), Time 0 shows a permanent expiry, and the request is sent
    /// only on confirmation.
    /// </summary>
    private void OnClickRideSubitCallback()
    {
        if (m_Btn_RideSubmit.Title.text == "卸 下")
        {
            string content = "";
            if (m_RideSkinData[m_rideIndex].Time == 0)
            {
                content = "是否卸下骑宠\n该骑宠到期时间：永久";
            }
            else
            {
                content = "是否卸下骑宠\n该骑宠到期时间：" + TimeFormat.GetDateTime(m_RideSkinData[m_rideIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
            }
            NotifyManager.Instance.ShowMessageBox(content, "", () =>
            {
                SkinManager.Instance.SendFrame("卸下骑宠皮肤", m_Uid, 0);
            });
            return;
        }
        else
        {
            string content = "";
            if (m_RideSkinData[m_rideIndex].Time == 0)
            {
                content = "是否装备骑宠\n该骑宠到期时间：永久";
            }
            else
            {
                content = "是否装备骑宠\n该骑宠到期时间：" + TimeFormat.GetDateTime(m_RideSkinData[m_rideIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
            }
            NotifyManager.Instance.ShowMessageBox(content, "", () =>
            {
                SkinManager.Instance.SendFrame("装备骑宠皮肤", m_Uid, m_RideSkinData[m_rideIndex].Id);
            });
        }
    }
    /// <summary>
    /// Expiry text depends on the stored entry's Type: 1 shows permanent, and 2 is formatted from
    /// Time. The label set by the skin click chooses between unequip (id 0) and equip (the entry's
    /// Id), sent only after confirmation.
    /// </summary>
    private void OnClickSkinSubmitCallback()
    {
        var skinTime = "";
        if (m_selectEffectSkinInnfo.Type == 2)
        {
            skinTime = TimeFormat.GetDateTime(m_selectEffectSkinInnfo.Time.ToString()).ToString("yyyy/MM/dd hh:mm");
        }
        if (m_Btn_SkinSubmit.Title.text == "卸 下")
        {
            NotifyManager.Instance.ShowMessageBox("是否取消皮肤显示\n该皮肤到期时间：" + (m_selectEffectSkinInnfo.Type == 1 ? "永久" : skinTime), "", () =>
            {
                SkinManager.Instance.SendFrame("卸下皮肤", m_Uid, 0);
            });
            return;
        }
        else
        {
            NotifyManager.Instance.ShowMessageBox("是否装备该皮肤？\n该皮肤到期时间：" + (m_selectEffectSkinInnfo.Type == 1 ? "永久" : skinTime), "", () =>
            {
                SkinManager.Instance.SendFrame("装备皮肤", m_Uid, m_selectEffectSkinInnfo.Id);
            });
        }
    }
    /// <summary>
    /// Loads the barrage config asset, then builds one preview animation per preview text. Existing
    /// children under the root are reused by position, and the sample is cloned for the rest. Each
    /// one is initialized, hidden and given its text. It is called once from OnInit; another call
    /// would append a second set to m_BarrageAnimList.
    /// </summary>
    private void InitBarrage()
    {
        barrageConfig = ResourceManager.Instance.LoadAsset("Assets/Res/Prefabs/UI/ScriptableData/BarrageMessagePanel/BarrageConfig.asset") as BarrageConfig;
        for (int i = 0; i < m_BarrageContent.Count; i++)
        {
            SampleBarrageAnim anum;
            if (i < m_Obj_BarrageRoot.transform.childCount)
            {
                anum = m_Obj_BarrageRoot.transform.GetChild(i).GetComponent<SampleBarrageAnim>();
            }
            else
            {
                anum = UnityEngine.Object.Instantiate(m_Obj_SampleBarrageAnim, m_Obj_BarrageRoot.transform).GetComponent<SampleBarrageAnim>();
            }
            anum.Initialized();
            anum.gameObject.SetActive(false);
            anum.contentText.text = m_BarrageContent[i];
            m_BarrageAnimList.Add(anum);
        }
    }
    /// <summary>
    /// Launches one preview bullet per call, and only while the barrage page is on. It reads
    /// m_LeftPageToggles by indexer, so OnShowLeftType must have built the pages. If no road is
    /// free or no pooled animation is inactive, the call does nothing and a later call tries again.
    /// At most seven bullets run at once, one per road.
    /// </summary>
    public void SpwanBullet()
    {
        if(m_LeftPageToggles[LeftTypeToggle.Barrage].Toggle.IsOn == false)
        {
            return;
        }
        BarrageAsset asset = barrageConfig.barrageAssets;

        // The lock map is empty after RefreshBarrageConnect clears it, so it is refilled here with
        // one unlocked entry per road offset.
        if (m_BulletRoadLock.Count <= 0)
        {
            for (int i = 0; i < m_BarrageY.Count; i++)
            {
                if (!m_BulletRoadLock.ContainsKey(i))
                {
                    m_BulletRoadLock.Add(i,false);
                }
            }
        }
        //发射前查找封锁字典里有没有空的未封锁道路，有则发射弹幕，没有则什么也不做，等待下一帧
        int canShootRoad = -1;
        foreach (var item in m_BulletRoadLock)
        {
            if (!item.Value)
            {
                canShootRoad = item.Key;
                break;
            }
        }

        if (canShootRoad == -1)
        {
            return;
        }

        SampleBarrageAnim sampleBarrage = null;
        for (int i = 0; i < m_BarrageAnimList.Count; i++)
        {
            if (!m_BarrageAnimList[i].gameObject.activeSelf)
            {
                sampleBarrage = m_BarrageAnimList[i];
                break;
            }    
        }
        // Example: free road 2 starts the bullet at offset -50 with the current style m_BarrageID.
        // The road stays locked until the animation calls UnLockRoad with that index.
        if (sampleBarrage != null)
        {
            sampleBarrage.gameObject.SetActive(true);
            sampleBarrage.InitBarrage(asset, m_BarrageID, UnLockRoad);
            sampleBarrage.StartMove(m_BarrageY[canShootRoad], canShootRoad);

            //设置发射的那一条道路上锁
            m_BulletRoadLock[canShootRoad] = true;
        }
    }
    /// <summary>
    /// 某一条路解锁回调
    /// </summary>
    /// <param name="roadindex"></param>
    private void UnLockRoad(int roadindex)
    {
        m_BulletRoadLock[roadindex] = false;
    }

    /// <summary>
    /// Rebuilds the halo view in the same way as headwear, but with the halo preview entity. The
    /// sorted halo list is copied for the submit callback. Each row shows its icon, name and
    /// equipped, owned or not-owned state from HaloUseIndex and Status, and the remembered row is
    /// auto-clicked.
    /// </summary>
    private void refreshHoleConnect(Proto_SC_Frame info)
    {
        m_holeData = new List<Proto_RoleHaloData>(info.RoleHalo);

        m_URollv_HoleRightScrollView.verticalNormalizedPosition = 1;

        string matAssetPath = "";
        bool ack = EntityFactory.GetPlayerAniMatConfig((int)m_playerData.animationDataID, out matAssetPath);
        holeCharacterEntity.UIDisplaySys.SetCharacter(m_playerData.animationDataID, 0, 0, matAssetPath);
        holeCharacterEntity.UIDisplaySys.SetOutline(ack);
        m_holeSelectObj = null;

        foreach (var item in m_holePrefabs)
        {
            item.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_holeData.Count; i++)
        {
            Com_HeadGearPrefabs hole;
            var index = i;
            if (m_holePrefabs.Count > i)
            {
                hole = m_holePrefabs[i];
            }
            else
            {
                hole = new Com_HeadGearPrefabs();
                var g = UnityEngine.Object.Instantiate(m_Com_HolePrefabs.collector, m_URollv_HoleRightScrollView.content.transform);
                hole.InitGeneralObjects(g);
                m_holePrefabs.Add(hole);
            }


            var data = m_holeData[index];
            hole.collector.gameObject.SetActive(true);
            ExternalAbManager.LoadSpriteAsync(hole.m_Img_Icon, (uint)data.Icon);
            hole.m_Img_Icon.SetNativeSize();
            hole.m_Img_Icon.enabled = true;
            hole.m_Txt_Name.text = "名字:<color=#665A51> " + data.Name+ "</color>";
            if(info.HaloUseIndex > -1 && info.HaloUseIndex == data.Id)
            {
                hole.m_Txt_State.text = "状态:<color=#665A51> 已装备</color>";
            }
            else
            {
                hole.m_Txt_State.text = data.Status == 0 ? "状态:<color=#665A51> 未拥有</color>" : "状态:<color=#665A51> 已拥有</color>";
            }
            var button = hole.collector.GetComponent<CustomButton>();
            button.onClick.RemoveAllListeners();
            // Moves the highlight and grays submit for Status 0. Otherwise it sets unequip or
            // equip from HaloUseIndex. It stores m_holeIndex, applies the entry's Grano as the
            // preview halo and shows its Memo.
            button.onClick.AddListener(() =>
            {
                if (m_holeSelectObj != null)
                {
                    m_holeSelectObj.SetActive(false);
                }
                m_holeSelectObj = hole.m_Img_Select.gameObject;
                m_holeSelectObj.SetActive(true);
                if (data.Status == 0)
                {
                    m_Btn_HoleSubmit.SetGray();
                }
                else
                {
                    m_Btn_HoleSubmit.SetNormal();
                    if (info.HaloUseIndex > -1 &&  info.HaloUseIndex == data.Id)
                    {
                        m_Btn_HoleSubmit.Title.text = "卸 下";
                    }
                    else
                    {
                        m_Btn_HoleSubmit.Title.text = "装 备";
                    }
                }
                m_holeIndex = index;
                holeCharacterEntity.UIDisplaySys.SetHalo(data.Grano);
                m_Txt_HoleInfo.text = data.Memo;
            });
            if ((m_holeIndex == -1 && index == 0) || m_holeIndex == index)
            {
                button.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Same flow as the headwear submit, on m_holeData at m_holeIndex: the label chooses unequip
    /// (id 0) or equip (entry Id), Time 0 shows a permanent expiry, and the request is sent only
    /// when the message box is confirmed.
    /// </summary>
    private void OnClickHoleSubmitCallback()
    {
        if (m_Btn_HoleSubmit.Title.text == "卸 下")
        {
            string content = "";
            if (m_holeData[m_holeIndex].Time == 0)
            {
                content = "是否取消光环显示\n该光环到期时间：永久";
            }
            else
            {
                content = "是否取消光环显示\n该光环到期时间：" + TimeFormat.GetDateTime(m_holeData[m_holeIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
            }
            NotifyManager.Instance.ShowMessageBox(content, "", () =>
            {
                SkinManager.Instance.SendFrame("卸下角色光环", m_Uid, 0);
            });
            return;
        }
        else
        {
            string content = "";
            if (m_holeData[m_holeIndex].Time == 0)
            {
                content = "是否装备光环显示\n该光环到期时间：永久";
            }
            else
            {
                content = "是否装备光环显示\n该光环到期时间：" + TimeFormat.GetDateTime(m_holeData[m_holeIndex].Time.ToString()).ToString("yyyy/MM/dd hh:mm");
            }
            NotifyManager.Instance.ShowMessageBox(content, "", () =>
            {
                SkinManager.Instance.SendFrame("装备角色光环", m_Uid, m_holeData[m_holeIndex].Id);
            });
        }
    }
    #endregion
}
