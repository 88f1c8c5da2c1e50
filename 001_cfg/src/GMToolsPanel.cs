/*
 * Runs a debug panel that sends typed or configured commands over the GM chat channel to a chosen
 * UID. It also offers shortcut buttons for warping, reloading configs and task scripts, spawning
 * fake nearby characters and replaying saved battles. After InitGeneralObjects fills the widget
 * fields from the reference collector, OnShow calls Init to wire listeners and set up three
 * recycled lists: categories from GmMainConfig, the commands of the selected category from
 * GmManager.Dic_GmCommond, and a newest-first history held in GmManager.GmCommonds. Choosing a
 * category sets m_GmType, which the command list reads when it builds items; choosing a command
 * stores it in m_config before SendGM runs. A second page browses recorded battles as a date,
 * player and file cascade, where selecting a toggle loads the next list and the nowSelect fields
 * carry the choice to the replay and check buttons.
 */
using cfg;
using cfg.Gm;
using cfg.Player;
using Newtonsoft.Json;
using SuperScrollView;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GMToolsPanel : UIPanel, IUIGeneral {
    /// <summary>
    /// Prefab path handed out by GetResPath so the UI system can load this panel.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/gm/gmtoolspanel.prefab";

    /// <summary>
    /// Collector whose ReferenceMap supplies every widget field below by fixed position, assigned
    /// in InitGeneralObjects.
    /// </summary>
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title; // 标题文本
    public GameObject m_Obj_Default; // 默认页面
    public CustomButton m_Btn_Send; // 确定按钮
    public TMP_InputField m_ITxt_Gm; // 输入框
    public ScrollRect m_URollv_Menus; // 分类滚动
    public ScrollRect m_URollv_Gms; // GM指令滚动
    public TextMeshProUGUI m_Txt_Time; // 当前时间文本
    public TMP_InputField m_ITxt_Map; // 地图ID
    public CustomButton m_Btn_Jump; // 跳转
    public CustomButton m_Btn_PetStore; // 宠物仓
    public CustomButton m_Btn_Strengthen; // 满属性
    public CustomButton m_Btn_GmStore; // 道具仓
    public CustomButton m_Btn_Storage; // 保存战斗日志
    public CustomButton m_Btn_Read; // 读取战斗日志
    public CustomButton m_Btn_Play; // 战斗回放
    public CustomButton m_Btn_SmallButton1; // 重读LUA
    public CustomButton m_Btn_SmallButton2; // 读取客户端配表
    public CustomButton m_Btn_SmallButton3; // 战斗加速
    public CustomButton m_Btn_PetEffect; // 宠特效
    public CustomButton m_Btn_Rocket; // 火箭按钮
    public CustomButton m_Btn_BattleBug; // BattleBug按钮
    public CustomButton m_Btn_AnimationSet; // 动画设置
    public CustomButton m_Btn_CurrBGM; // 当前bgm
    public ScrollRect m_URollv_Commond; // 指令滚动
    public CustomButton m_Btn_Close; // 关闭按钮
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency; // 货币相关
    public GameObject m_Obj_TabList; // toggle集合
    public CustomToggle m_Tog_Tab_1; // GM选项卡
    public CustomToggle m_Tog_Tab_2; // 组队选项卡
    public CustomToggle m_Tog_Tab_3; // BUFF选项卡
    public CustomToggle m_Tog_Tab_4; // 货币选项卡
    public CustomToggle m_Tog_Tab_5; // 其他选项卡
    public GameObject m_Obj_BattleBugPage;
    public Com_HpMpChose m_Com_BugDate;
    public LoopGridScroll m_GRoll_BattleBugDateList;
    public Com_HpMpChose m_Com_BugPlayerName;
    public LoopGridScroll m_GRoll_BattleBugNameList;
    public Com_HpMpChose m_Com_File;
    public LoopGridScroll m_GRoll_BattleBugList;
    public CustomButton m_Btn_BugPlay;
    public CustomButton m_Btn_Checking;
    public CustomButton m_Btn_Complete;
    public CustomButton m_Btn_ReturnGM;

    /// <summary>
    /// The three loop views are taken from their ScrollRects in Init, not from the collector.
    /// </summary>
    private LoopStaggeredGridView m_MenuLoopView;
    private LoopStaggeredGridView m_CommondLoopView;
    private LoopStaggeredGridView m_GmLoopView;
    /// <summary>
    /// Keyed by the GameObject instance ID of each recycled command item, so each item object gets
    /// its Com_GmInstructions wrapper built once and reused on later renders.
    /// </summary>
    private Dictionary<int, Com_GmInstructions> m_ComGmInstructionPool; // Com_GmInstructions池子

    /// <summary>
    /// Set in OnClickMenu from the clicked category; OnInitGmView reads it on every item build to
    /// pick which command list to show.
    /// </summary>
    private int m_GmType; // GM配置用的类型
    private TMP_Text m_InputPlaceholder;
    /// <summary>
    /// Set only through OnChangeUid and passed with every GM chat message sent from this panel; it
    /// stays null until the UID selector first reports a value.
    /// </summary>
    private string m_Uid; // 要发往的UID
    /// <summary>
    /// These three dictionaries are created lazily by the cell callbacks and keyed by the cell
    /// GameObject's GetHashCode, so OnDestroy must null-check them.
    /// </summary>
    private Dictionary<int, Com_HpMpChose> m_BattleBugDateTog; // BugPanel日期
    private Dictionary<int, Com_HpMpChose> m_BattleBugNameTog; // BugPanel玩家
    private Dictionary<int, Com_HpMpChose> m_BattleBugTog; // BugPanel文件
    /// <summary>
    /// Starts at 0, so the first date cell renders as selected the first time the date grid loads.
    /// </summary>
    private int nowSelectDate;
    /// <summary>
    /// OnCheckComplete, OnClickBugPlay and OnClickChecking all return early while this holds -1.
    /// </summary>
    private int nowSelectFile = -1;
    /// <summary>
    /// Starts at 0, so the first player cell renders as selected whenever the player grid loads.
    /// </summary>
    private int nowSelectPlayer;

    /// <summary>
    /// Kept in a field because SendGM is handed to the confirm box as a parameterless callback and
    /// must read the pending command from here.
    /// </summary>
    private GmCommandConfig m_config; // 当前点击的gm配置

    public GMToolsPanel() : base(EUILayer.TopSpecialDialog, EUIRepelType.PopPanel, EUIRepelType.UnPopPanel, 0) {
        customRepelGroupId = 511;
    }

    #region IUIGeneral

    public string GetResPath() {
        return RESPATH;
    }

    /// <summary>
    /// If the object carries no ReferenceCollector, nothing is assigned and every widget field
    /// keeps its previous value.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj) {
        ReferenceCollector c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
            InitGeneralObjects(c);
    }

    /// <summary>
    /// Each index must match the order of entries in the prefab's ReferenceMap; an "as" cast yields
    /// null instead of throwing when an entry has another type. Entries 26, 27, 35, 37 and 39 are
    /// composite widgets, so each is wrapped in a new component object initialised from its
    /// ExportUI.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector) {
        this.collector = collector;
        Object[] p = collector.ReferenceMap;
        m_Btn_Background = p[0] as Button;
        m_Txt_Title = p[1] as TextMeshProUGUI;
        m_Obj_Default = p[2] as GameObject;
        m_Btn_Send = p[3] as CustomButton;
        m_ITxt_Gm = p[4] as TMP_InputField;
        m_URollv_Menus = p[5] as ScrollRect;
        m_URollv_Gms = p[6] as ScrollRect;
        m_Txt_Time = p[7] as TextMeshProUGUI;
        m_ITxt_Map = p[8] as TMP_InputField;
        m_Btn_Jump = p[9] as CustomButton;
        m_Btn_PetStore = p[10] as CustomButton;
        m_Btn_Strengthen = p[11] as CustomButton;
        m_Btn_GmStore = p[12] as CustomButton;
        m_Btn_Storage = p[13] as CustomButton;
        m_Btn_Read = p[14] as CustomButton;
        m_Btn_Play = p[15] as CustomButton;
        m_Btn_SmallButton1 = p[16] as CustomButton;
        m_Btn_SmallButton2 = p[17] as CustomButton;
        m_Btn_SmallButton3 = p[18] as CustomButton;
        m_Btn_PetEffect = p[19] as CustomButton;
        m_Btn_Rocket = p[20] as CustomButton;
        m_Btn_BattleBug = p[21] as CustomButton;
        m_Btn_AnimationSet = p[22] as CustomButton;
        m_Btn_CurrBGM = p[23] as CustomButton;
        m_URollv_Commond = p[24] as ScrollRect;
        m_Btn_Close = p[25] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(p[26] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(p[27] as ExportUI);
        m_Obj_TabList = p[28] as GameObject;
        m_Tog_Tab_1 = p[29] as CustomToggle;
        m_Tog_Tab_2 = p[30] as CustomToggle;
        m_Tog_Tab_3 = p[31] as CustomToggle;
        m_Tog_Tab_4 = p[32] as CustomToggle;
        m_Tog_Tab_5 = p[33] as CustomToggle;
        m_Obj_BattleBugPage = p[34] as GameObject;
        m_Com_BugDate = new Com_HpMpChose();
        m_Com_BugDate.InitGeneralObjects(p[35] as ExportUI);
        m_GRoll_BattleBugDateList = p[36] as LoopGridScroll;
        m_Com_BugPlayerName = new Com_HpMpChose();
        m_Com_BugPlayerName.InitGeneralObjects(p[37] as ExportUI);
        m_GRoll_BattleBugNameList = p[38] as LoopGridScroll;
        m_Com_File = new Com_HpMpChose();
        m_Com_File.InitGeneralObjects(p[39] as ExportUI);
        m_GRoll_BattleBugList = p[40] as LoopGridScroll;
        m_Btn_BugPlay = p[41] as CustomButton;
        m_Btn_Checking = p[42] as CustomButton;
        m_Btn_Complete = p[43] as CustomButton;
        m_Btn_ReturnGM = p[44] as CustomButton;
    }

    /// <summary>
    /// The composite components are asked to clear their own references before being dropped; those
    /// calls dereference the fields, so InitGeneralObjects must have run first.
    /// </summary>
    public void ClearGeneralObjects() {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Obj_Default = null;
        m_Btn_Send = null;
        m_ITxt_Gm = null;
        m_URollv_Menus = null;
        m_URollv_Gms = null;
        m_Txt_Time = null;
        m_ITxt_Map = null;
        m_Btn_Jump = null;
        m_Btn_PetStore = null;
        m_Btn_Strengthen = null;
        m_Btn_GmStore = null;
        m_Btn_Storage = null;
        m_Btn_Read = null;
        m_Btn_Play = null;
        m_Btn_SmallButton1 = null;
        m_Btn_SmallButton2 = null;
        m_Btn_SmallButton3 = null;
        m_Btn_PetEffect = null;
        m_Btn_Rocket = null;
        m_Btn_BattleBug = null;
        m_Btn_AnimationSet = null;
        m_Btn_CurrBGM = null;
        m_URollv_Commond = null;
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
        m_Obj_BattleBugPage = null;
        m_Com_BugDate.ClearGeneralObjects();
        m_Com_BugDate = null;
        m_GRoll_BattleBugDateList = null;
        m_Com_BugPlayerName.ClearGeneralObjects();
        m_Com_BugPlayerName = null;
        m_GRoll_BattleBugNameList = null;
        m_Com_File.ClearGeneralObjects();
        m_Com_File = null;
        m_GRoll_BattleBugList = null;
        m_Btn_BugPlay = null;
        m_Btn_Checking = null;
        m_Btn_Complete = null;
        m_Btn_ReturnGM = null;
    }

    #endregion

    #region BasePanel

    /// <summary>
    /// Init runs on every show, and InitGMCommandConfig runs before any list count is read so the
    /// command data is current when the lists size themselves.
    /// </summary>
    protected override void OnShow() {
        Init();
        List<GmMainConfig> config = Manager<ConfigManager>.Instance.GetTbGmMainConfig().DataList;
        // 有些Config每次打开时会变化
        Manager<GmManager>.Instance.InitGMCommandConfig();
        // Setting the count and then refreshing rebuilds the visible category buttons through
        // OnInitMenuView.
        m_MenuLoopView.SetListItemCount(config.Count);
        m_MenuLoopView.RefreshAllShownItem();
        m_CommondLoopView.SetListItemCount(Manager<GmManager>.Instance.GmCommonds.Count);
        m_CommondLoopView.RefreshAllShownItem();
        m_InputPlaceholder.text = "请点击指令或手动输入  回车发送";
        // The multi-select widget reports the chosen target UID back through OnChangeUid.
        m_Com_Mulit.Init(OnChangeUid);
        // Syncs the speed button's label with the current battle time scale when the panel opens.
        RefreshBattleName();
    }

    protected override void OnDestroy() {
        // Pooled command wrappers release their widget references before the pool itself is
        // dropped.
        foreach (KeyValuePair<int, Com_GmInstructions> item in m_ComGmInstructionPool)
            item.Value.ClearGeneralObjects();
        m_ComGmInstructionPool.Clear();
        m_ComGmInstructionPool = null;

        m_InputPlaceholder = null;

        if (m_BattleBugDateTog != null) {
            foreach (KeyValuePair<int, Com_HpMpChose> item in m_BattleBugDateTog)
                item.Value.ClearGeneralObjects();
            m_BattleBugDateTog.Clear();
            m_BattleBugDateTog = null;
        }

        if (m_BattleBugNameTog != null) {
            foreach (KeyValuePair<int, Com_HpMpChose> item in m_BattleBugNameTog)
                item.Value.ClearGeneralObjects();
            m_BattleBugNameTog.Clear();
            m_BattleBugNameTog = null;
        }

        if (m_BattleBugTog != null) {
            foreach (KeyValuePair<int, Com_HpMpChose> item in m_BattleBugTog)
                item.Value.ClearGeneralObjects();
            m_BattleBugTog.Clear();
            m_BattleBugTog = null;
        }

        // Detaching the cell callbacks stops the grids from calling back into this panel after it
        // is destroyed.
        m_GRoll_BattleBugDateList.OnCellValid = null;
        m_GRoll_BattleBugNameList.OnCellValid = null;
        m_GRoll_BattleBugList.OnCellValid = null;
    }

    #endregion

    // 设置发往的UID
    private void OnChangeUid(string uid) {
        m_Uid = uid;
        // The currency component gets the same target UID so its actions address the same player
        // as the GM commands.
        m_Currency.SetUid(m_Uid);
    }

    // 服务器配置按钮根据战斗中倍速自动更名
    private void RefreshBattleName() {
        // A time scale of exactly 1 shows the speed-up label; any other scale shows the restore
        // label.
        if (Manager<BattleManager>.Instance.BattleTimeScale == 1) {
            m_Btn_SmallButton3.Title.text = "战斗加速";
        } else {
            m_Btn_SmallButton3.Title.text = "恢复战斗";
        }
    }

    #region 界面初始化

    // 界面初始化
    private void Init() {
        m_Txt_Title.text = "GM工具";
        // The placeholder text component is cached so command selection and sending can rewrite
        // the hint shown in the empty input.
        m_InputPlaceholder = m_ITxt_Gm.placeholder.GetComponent<TMP_Text>();
        // One layout is shared by all three lists: a single column, items 300 units in size and
        // padding of 2 on both sides.
        GridViewLayoutParam gridViewParam = new GridViewLayoutParam();
        gridViewParam.mPadding1 = 2;
        gridViewParam.mPadding2 = 2;
        gridViewParam.mColumnOrRowCount = 1;
        gridViewParam.mItemWidthOrHeight = 300;
        m_MenuLoopView = m_URollv_Menus.GetComponent<LoopStaggeredGridView>();
        m_GmLoopView = m_URollv_Gms.GetComponent<LoopStaggeredGridView>();
        m_CommondLoopView = m_URollv_Commond.GetComponent<LoopStaggeredGridView>();
        // The wrapper pool is recreated on each Init, which runs on every OnShow.
        m_ComGmInstructionPool = new Dictionary<int, Com_GmInstructions>();
        m_MenuLoopView.InitListView(100, gridViewParam, OnInitMenuView);
        m_GmLoopView.InitListView(100, gridViewParam, OnInitGmView);
        m_CommondLoopView.InitListView(100, gridViewParam, OnInitCommondView);

        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Send.onClick.AddListener(OnClickSend);
        // onEndEdit also fires when the field loses focus, so the key check sends only when
        // editing ended with Return or keypad Enter pressed in that same frame.
        m_ITxt_Gm.onEndEdit.AddListener(value => {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
                OnClickSend();
            }
        });

        m_Btn_SmallButton1.onClick.AddListener(OnClickResetLua); // 重读LUA
        m_Btn_SmallButton2.onClick.AddListener(OnClickClientConfig); // 读取客户端配表
        m_Btn_SmallButton3.onClick.AddListener(OnClickServerConfig); // 服务器配置
        m_Btn_Strengthen.onClick.AddListener(OnClickSuperman); // 满属性
        m_Btn_Jump.onClick.AddListener(OnClickWarp); // 跳转
        m_Btn_GmStore.onClick.AddListener(OnClickGmStore); // GM仓库
        m_Btn_PetStore.onClick.AddListener(OnClickGmPetStore); // 宠物仓库
        m_Btn_PetEffect.onClick.AddListener(OnClickGmPetEffect); // 宠物特效
        m_Btn_Play.onClick.AddListener(OnClickPlayBattle); // 战斗回放
        m_Btn_Rocket.onClick.AddListener(OnClickRokcet); // 火箭按钮
        // On a successful save, the input shows the full path of the temp file, built from the
        // project root. For example, a dataPath of C:/Proj/Assets becomes C:/Proj plus "/" plus
        // the temp file name.
        m_Btn_Storage.onClick.AddListener(() => {
            if (Manager<BattleRelpayManager>.Instance.SaveBattleData()) {
                int index = Application.dataPath.IndexOf("/Assets");
                string first = Application.dataPath.Remove(index);
                m_ITxt_Gm.text = first + "/" + Manager<BattleRelpayManager>.Instance.m_BattleDataTempFile;
            }
        });
        m_Btn_Read.onClick.AddListener(() => {
            Manager<BattleRelpayManager>.Instance.LoadBattleData();
        });
        m_Btn_BattleBug.onClick.AddListener(OnClickBattleBug);
        m_GRoll_BattleBugDateList.OnCellValid = OnDateCellCallback;
        m_GRoll_BattleBugNameList.OnCellValid = OnPlayerCellCallback;
        m_GRoll_BattleBugList.OnCellValid = OnFileCellCallback;
        m_Btn_Complete.onClick.AddListener(OnCheckComplete); // 完成检查了按钮
        m_Btn_ReturnGM.onClick.AddListener(ReturnGMPage); // 返回
        m_Btn_BugPlay.onClick.AddListener(OnClickBugPlay);
        m_Btn_Checking.onClick.AddListener(OnClickChecking);
        m_Btn_CurrBGM.onClick.AddListener(OnClickCurrBGM); // 当前bgm
        m_Btn_AnimationSet.onClick.AddListener(OnClickAnimationSetCallback);
    }

    /// <summary>
    /// An empty map field only shows a tip; otherwise the map text is appended to a fixed "warp 0 "
    /// prefix and sent as one GM chat command.
    /// </summary>
    private void OnClickWarp() {
        if (string.IsNullOrEmpty(m_ITxt_Map.text)) {
            Manager<NotifyManager>.Instance.Tip("发送内容不能为空");
            return;
        }
        Manager<ChatManager>.Instance.SendChatMessage("warp 0 " + m_ITxt_Map.text, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid);
    }

    /// <summary>
    /// Builds 100 fake characters around the player and injects them through
    /// EntityManager.OnUpdateObjCallback as if they came from a server update; nothing is sent over
    /// the network here.
    /// </summary>
    private void OnClickRokcet() {
        List<NamePreConfig> prenames = Manager<ConfigManager>.Instance.GetTbNamePreConfig().DataList;
        List<NameMidConfig> midnames = Manager<ConfigManager>.Instance.GetTbNameMidConfig().DataList;
        List<NameEndConfig> endnames = Manager<ConfigManager>.Instance.GetTbNameEndConfig().DataList;

        int num = 100;

        int range = 10;

        Proto_SC_UpdateObj windowResult = new Proto_SC_UpdateObj();

        for (int i = 0; i < num; i++) {
            Proto_ObjData objData = new Proto_ObjData();
            // Unity's integer Random.Range excludes its upper bound, so each pick stays inside its
            // name table; each name joins one entry from the prefix, middle and suffix tables.
            int pre = Random.Range(0, prenames.Count);
            int mid = Random.Range(0, midnames.Count);
            int end = Random.Range(0, endnames.Count);

            string name = prenames[pre].Name + midnames[mid].Name + endnames[end].Name;

            objData.Type = PROTO_CHAR_OBJTYPE.PROTO_CHAR_OBJTYPE_CHAR;
            objData.Char = new Proto_Obj_Char();
            // The shared counter grows by one per character, so indices keep rising across clicks
            // and do not repeat within a session.
            objData.Char.Index = Manager<GmManager>.Instance.GenRocketIndex;
            Manager<GmManager>.Instance.GenRocketIndex++;
            objData.Char.Type = 1;
            // Picks an index from 0 to 26 in MinCharacterImage and adds 2 to get the head frame;
            // Grano reuses the same value.
            int randomIdx = Random.Range(0, 27);
            objData.Char.HeadFrame = (int)CharacterAndRidePetsPortraitData.MinCharacterImage[randomIdx] + 2;

            objData.Char.Name = name;
            objData.Char.Grano = objData.Char.HeadFrame;
            // With the exclusive upper bound, level ranges over 1 to 99, direction over 0 to 6,
            // title background over 0 to 8 (stored as a string) and badge over 1 to 7.
            objData.Char.Level = Random.Range(1, 100);
            objData.Char.Dir = Random.Range(0, 7);

            objData.Char.Titlename = name;
            objData.Char.Titleback = Random.Range(0, 9) + "";
            objData.Char.Badge = Random.Range(1, 8);

            int tx, ty;
            // Offsets run from -10 to 9 on each axis, and a position is redrawn until the map
            // reports the tile as walkable.
            do {
                tx = PlayerDataHolder.location.x + Random.Range(-range, range);
                ty = PlayerDataHolder.location.y + Random.Range(-range, range);                
            } while (!MonoSingleton<MapManager>.instance.IsWalkable(tx, ty));            
            objData.Char.X = tx;
            objData.Char.Y = ty;
            windowResult.Objs.Add(objData);
        }

        // The whole batch is attributed to the main player's UID before being handed to the entity
        // manager in one call.
        windowResult.KUid = PlayerDataHolder.MainPlayerUid;
        Manager<EntityManager>.Instance.OnUpdateObjCallback(windowResult);
    }

    private void OnClickGmStore() {
        UIManager.GetUIPanel<GMStorePanel>().Open();
    }

    private void OnClickGmPetStore() {
        UIManager.GetUIPanel<GMPetStorePanel>().Open();
    }

    private void OnClickGmPetEffect() {
        UIManager.GetUIPanel<GMPetEffectPanel>().Open();
    }

    /// <summary>
    /// 满属性按钮
    /// </summary>
    private void OnClickSuperman() {
        Manager<ChatManager>.Instance.SendChatMessage("superman", PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid);
    }

    private void OnClickClientConfig() {
        // The reload only runs when a marker file with that fixed name exists under
        // FileUtil.DataPath; otherwise it just shows a tip. The configs are reset first, then task
        // config is reloaded and refreshed for the selected player.
        if (File.Exists(FileUtil.DataPath + "我要读取配表")) {
            Manager<ConfigManager>.Instance.Reset();
            MissionDataHolder.LoadConfigInfo();
            MissionDataHolder.MissionDataRefreshed(PlayerDataHolder.SelectPlayerUid);
            Manager<NotifyManager>.Instance.Tip("重新客户端配置表成功");
        } else {
            Manager<NotifyManager>.Instance.Tip("仅限策划人员使用哟！");
        }
    }

    /// <summary>
    /// 服务器配置按钮
    /// </summary>
    private void OnClickServerConfig() {
        RefreshBattleName();
    }

    private void OnCalltest(bool flg, string msg) {
    }

    /// <summary>
    /// Each frame the server-synced millisecond timestamp is rendered as a UTC date. For example, a
    /// timestamp of 1000 displays 1970-01-01 00:00:01.
    /// </summary>
    protected override void Update() {
        long timestamp = TimeManager.GetTimeStamp();
        System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        System.DateTime date = startTime.AddMilliseconds(timestamp);
        string curTime = date.ToString("yyyy-MM-dd HH:mm:ss");
        m_Txt_Time.text = curTime;
    }

    #endregion

    #region GM

    //菜单
    private LoopStaggeredGridViewItem OnInitMenuView(LoopStaggeredGridView loopView, int index) {
        // Returning null for an out-of-range index tells the loop view there is no item at that
        // position.
        List<GmMainConfig> config = Manager<ConfigManager>.Instance.GetTbGmMainConfig().DataList;
        LoopStaggeredGridViewItem loopItem = null;
        if (index < 0 || index >= config.Count)
            return null;
        loopItem = loopView.NewListViewItem("Com_Button2");
        if (loopItem.IsInitHandlerCalled == false)
            loopItem.IsInitHandlerCalled = true;

        CustomButton commond = loopItem.GetComponent<CustomButton>();
        commond.Title.text = config[index].Name;
        // SignInt carries the category's row index so OnClickMenu can look up the same
        // GmMainConfig entry.
        commond.SignInt = index;
        commond.SetClickListener(OnClickMenu);
        return loopItem;
    }

    private void OnClickMenu(CustomButton btn) {
        List<GmMainConfig> config = Manager<ConfigManager>.Instance.GetTbGmMainConfig().DataList;
        // m_GmType is assigned before the lookup, so it changes even when the category turns out
        // to have no commands.
        m_GmType = config[btn.SignInt].Type;
        List<GmCommandConfig> list;
        if (!Manager<GmManager>.Instance.Dic_GmCommond.TryGetValue(m_GmType, out list)) {
            Manager<NotifyManager>.Instance.Tip("此分类没有你可用的GM");
            return;
        }

        // Resizing and refreshing the command list makes OnInitGmView rebuild items against the
        // new m_GmType.
        m_GmLoopView.SetListItemCount(list.Count);
        m_GmLoopView.RefreshAllShownItem();
    }

    // GM指令
    private LoopStaggeredGridViewItem OnInitGmView(LoopStaggeredGridView loopView, int index) {
        List<GmCommandConfig> list;
        if (!Manager<GmManager>.Instance.Dic_GmCommond.TryGetValue(m_GmType, out list))
            return null;

        LoopStaggeredGridViewItem loopItem = null;
        if (index < 0 || index >= list.Count)
            return null;
        loopItem = loopView.NewListViewItem("Com_GmInstructions");

        Com_GmInstructions com;
        // The instance ID identifies the recycled item object; IsInitHandlerCalled marks the first
        // time that object is used, and that is when its wrapper joins the pool.
        int instanceId = loopItem.gameObject.GetInstanceID();
        if (loopItem.IsInitHandlerCalled == false) {
            loopItem.IsInitHandlerCalled = true;
            com = new Com_GmInstructions();
            com.InitGeneralObjects(loopItem.gameObject);
            m_ComGmInstructionPool.Add(instanceId, com);
        }

        com = m_ComGmInstructionPool[instanceId];
        // Every build rebinds the wrapper to the command at this index, because recycled objects
        // move between rows.
        com.SetData(list[index], OnClickGmInstructionCallback);
        return loopItem;
    }

    // 点击GM字符串看是否需要输入内容
    private void OnClickGmInstructionCallback(GmCommandConfig config, string code) {
        m_config = config;
        // A command with no Arg1 is sent at once; one that takes an argument is copied into the
        // input field and placeholder so the user can complete it and press Send.
        if (string.IsNullOrEmpty(config.Arg1)) {
            // When ZoneId is below 900 and the command is marked sensitive, a confirm box is shown
            // and SendGM runs only on confirmation.
            if (Manager<NetManager>.Instance.ZoneId < 900 && config.IsSensitiveOrder) {
                Manager<NotifyManager>.Instance.ShowMessageBox("您确定使用" + config.Command + "的GM指令吗？", "温馨提示",
                    SendGM, "", "", MessageBoxType.Confirm, null);
            }
            else
            {
                SendGM();
            } 
        } else {
            m_ITxt_Gm.text = code;
            m_InputPlaceholder.text = code;
        }
    }

    //处理GM事件
    private void SendGM() {
        // Restores the default hint, which OnClickGmInstructionCallback may have replaced with a
        // command template.
        m_InputPlaceholder.text = "请点击指令或手动输入  回车发送";
        Manager<ChatManager>.Instance.SendChatMessage(m_config.Command, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid);
        // Commands containing safeserverall are sent but never saved to history. Any other command
        // is appended even if it is already in the history, then the history is saved and its list
        // resized.
        if (!m_config.Command.Contains("safeserverall")) {
            Manager<GmManager>.Instance.GmCommonds.Add(m_config.Command);
            Manager<GmManager>.Instance.SaveCommands();
            m_CommondLoopView.SetListItemCount(Manager<GmManager>.Instance.GmCommonds.Count);
            m_CommondLoopView.RefreshAllShownItem();
        }
    }

    // 指令
    private LoopStaggeredGridViewItem OnInitCommondView(LoopStaggeredGridView loopView, int index) {
        List<string> list = Manager<GmManager>.Instance.GmCommonds;
        LoopStaggeredGridViewItem loopItem = null;
        if (index < 0 || index >= list.Count)
            return null;
        // Maps view rows to list entries in reverse so the newest command shows first. With 5
        // entries, row 0 reads entry 4 and row 4 reads entry 0.
        index = list.Count - 1 - index;
        loopItem = loopView.NewListViewItem("Btn_Commond");

        if (loopItem.IsInitHandlerCalled == false)
            loopItem.IsInitHandlerCalled = true;

        CustomButton commond = loopItem.GetComponent<CustomButton>();
        commond.Title.text = list[index];
        // SignInt stores the real list index after the reversal, so OnClickCommond can read the
        // entry directly.
        commond.SignInt = index;
        commond.SetClickListener(OnClickCommond);
        return loopItem;
    }

    private void OnClickCommond(CustomButton btn) {
        int index = btn.SignInt;
        // Resending from history does not append the command to the history again.
        Manager<ChatManager>.Instance.SendChatMessage(Manager<GmManager>.Instance.GmCommonds[index], PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid);
    }

    // 发送GM
    private void OnClickSend() {
        if (string.IsNullOrEmpty(m_ITxt_Gm.text)) {
            Manager<NotifyManager>.Instance.Tip("发送内容不能为空");
            return;
        }

        // Two special inputs are handled locally: the bank text opens the bank panel, and the two
        // stone texts send a window request. Neither path sends the text as a chat command or adds
        // it to history.
        if (m_ITxt_Gm.text == "银行") {
            UIManager.GetUIPanel<BankPanel>().Open(null, BANK_TYPE.ACCOUNT_BANK);
        }
        else if (m_ITxt_Gm.text == "单人魔石" || m_ITxt_Gm.text == "全队魔石")
        {
            Proto_CS_Windows proto = new Proto_CS_Windows();
            proto.X = 30;
            proto.Y = 35;
            proto.Objindex = Manager<GmManager>.Instance.lastLookNpcIndex;
            // The single-player stone text sends Data "2" and the whole-team text sends "1", aimed
            // at the NPC index recorded in GmManager.lastLookNpcIndex.
            proto.Data = m_ITxt_Gm.text == "单人魔石" ? "2" : "1";
            proto.WindowsType = 2;
            proto.KUid = PlayerDataHolder.MainPlayerUid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_WINDOWS_FUNC, proto);
            return;
        }
        else {
            Manager<ChatManager>.Instance.SendChatMessage(m_ITxt_Gm.text, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM,
                m_Uid);

            // Same history rule as SendGM: anything containing safeserverall is sent but not
            // recorded.
            if (!m_ITxt_Gm.text.Contains("safeserverall")) {
                Manager<GmManager>.Instance.GmCommonds.Add(m_ITxt_Gm.text);
                Manager<GmManager>.Instance.SaveCommands();
                m_CommondLoopView.SetListItemCount(Manager<GmManager>.Instance.GmCommonds.Count);
                m_CommondLoopView.RefreshAllShownItem();
            }
        }
    }

    // 重读LUA
    private void OnClickResetLua() {
        // Reloads the task Lua scripts and reports success with a tip; the call's outcome is not
        // checked here.
        MissionDataHolder.ReLoadTaskLua();
        Manager<NotifyManager>.Instance.Tip("任务LUA重读成功");
    }

    // 战斗回放
    private void OnClickPlayBattle() {
        // Replay is refused during a live battle or when no battle data is loaded; it needs
        // createBattleInfo to be non-empty.
        if (BattleDataHolder.IsInBattle) {
            Manager<NotifyManager>.Instance.Tip("请先退出战斗再回放");
            return;
        }

        if (Manager<BattleRelpayManager>.Instance.createBattleInfo == null ||
            Manager<BattleRelpayManager>.Instance.createBattleInfo.Length < 1) {
            Manager<NotifyManager>.Instance.Tip("没有战斗数据");
            return;
        }

        // Flags the manager as replaying, but not yet playing, before starting from round 0.
        // isBattleEnd of 0 is only logged as an incomplete recording and does not stop the replay.
        Manager<BattleRelpayManager>.Instance.rePlayBattle = true;
        Manager<BattleRelpayManager>.Instance.isPlaying = false;
        string result = Manager<BattleRelpayManager>.Instance.isBattleEnd == 0 ? "不完整" : "完整";
        Debug.Log("本次重放战斗是否完整：" + result);
        Manager<BattleRelpayManager>.Instance.NextRound(0);

        // When the player's encounter status is 1, a menu request with arguments 1 and "0" is also
        // sent.
        if (PlayerDataHolder.playerData.encounterStatus == 1) {
            Manager<RoleManager>.Instance.SendMenu(1, "0");
        }
    }

    // 战斗bug
    private void OnClickBattleBug() {
        // Loads the date grid with one cell per recorded date and swaps the default page for the
        // battle bug page; ReturnGMPage reverses the swap.
        m_GRoll_BattleBugDateList.Load(Manager<BattleRelpayManager>.Instance.m_AllDate.Count);
        m_Obj_Default.SetActive(false);
        m_Obj_BattleBugPage.SetActive(true);
    }

    // 日期回调
    private void OnDateCellCallback(int index, GameObject obj) {
        List<string> datelist = Manager<BattleRelpayManager>.Instance.m_AllDate;
        if (m_BattleBugDateTog == null)
            m_BattleBugDateTog = new Dictionary<int, Com_HpMpChose>();
        Com_HpMpChose com = new Com_HpMpChose();
        // Cells are recycled, so the cell GameObject's hash code identifies it. Its Com_HpMpChose
        // is initialised only the first time that object appears and looked up afterwards.
        int instanceId = obj.GetHashCode();
        if (!m_BattleBugDateTog.ContainsKey(instanceId)) {
            com.InitGeneralObjects(obj);
            com.collector.gameObject.SetActive(true);
            m_BattleBugDateTog.Add(instanceId, com);
        }
        else
            com = m_BattleBugDateTog[instanceId];

        // Clearing earlier listeners stops a recycled cell from also firing the handler bound to
        // its previous row.
        com.toggle.onValueChanged.RemoveAllListeners();
        int backInstance = index;
        string date = datelist[index];
        // Captures this row's index and date; selecting the toggle records the date, asks the
        // manager for that date's players and reloads the player grid with their count.
        com.toggle.onValueChanged.AddListener(ison => {
            if (ison) {
                nowSelectDate = backInstance;
                Manager<BattleRelpayManager>.Instance.GetAllPlay(date);
                List<string> list = Manager<BattleRelpayManager>.Instance.m_AllPlayerName;
                m_GRoll_BattleBugNameList.Load(list.Count);
            }
        });

        com.m_Txt_name.text = date;
        // Unity's Toggle.isOn setter fires onValueChanged when the value changes. Rendering the
        // selected row as on therefore runs the listener above and cascades into loading the next
        // grid.
        if (index == nowSelectDate) {
            com.toggle.isOn = true;
        } else {
            if (com.toggle.isOn)
                com.toggle.isOn = false;
        }
    }

    // 玩家回调
    private void OnPlayerCellCallback(int index, GameObject obj) {
        List<string> playerlist = Manager<BattleRelpayManager>.Instance.m_AllPlayerName;
        if (m_BattleBugNameTog == null)
            m_BattleBugNameTog = new Dictionary<int, Com_HpMpChose>();
        Com_HpMpChose com = new Com_HpMpChose();
        int instanceId = obj.GetHashCode();
        if (!m_BattleBugNameTog.ContainsKey(instanceId)) {
            com.InitGeneralObjects(obj);
            com.collector.gameObject.SetActive(true);
            m_BattleBugNameTog.Add(instanceId, com);
        }
        else
            com = m_BattleBugNameTog[instanceId];

        com.toggle.onValueChanged.RemoveAllListeners();
        int backInstance = index;
        string name = playerlist[index];
        com.toggle.onValueChanged.AddListener(ison => {
            if (ison) {
                nowSelectPlayer = backInstance;
                // Selecting a player loads that player's files for the current date. It also
                // clears the file selection, so file actions stay disabled until a file is picked.
                Manager<BattleRelpayManager>.Instance.GetAllFileByPlayer(nowSelectDate, name);
                nowSelectFile = -1;
                List<string> list = Manager<BattleRelpayManager>.Instance.m_AllFile;
                m_GRoll_BattleBugList.Load(list.Count);
            }
        });

        com.m_Txt_name.text = name;
        if (index == nowSelectPlayer) {
            com.toggle.isOn = true;
        } else {
            if (com.toggle.isOn)
                com.toggle.isOn = false;
        }
    }

    // 文件回调
    private void OnFileCellCallback(int index, GameObject obj) {
        string file = Manager<BattleRelpayManager>.Instance.m_AllFile[index];
        List<string> checkedfiles = Manager<BattleRelpayManager>.Instance.m_CheckedFileList;
        if (m_BattleBugTog == null)
            m_BattleBugTog = new Dictionary<int, Com_HpMpChose>();
        Com_HpMpChose com = new Com_HpMpChose();
        int instanceId = obj.GetHashCode();
        if (!m_BattleBugTog.ContainsKey(instanceId)) {
            com.InitGeneralObjects(obj);
            com.collector.gameObject.SetActive(true);
            m_BattleBugTog.Add(instanceId, com);
        }
        else
            com = m_BattleBugTog[instanceId];

        com.toggle.onValueChanged.RemoveAllListeners();
        int backInstance = index;
        // Selecting a file only records its index; the replay, checking and complete buttons act
        // on it later.
        com.toggle.onValueChanged.AddListener(ison => {
            if (ison) {
                nowSelectFile = backInstance;
            }
        });

        // The default colour applies unless the file is on the checked list, which shows red. A
        // file named in the CheckingBattleBug preference shows green, but a checked file stays red
        // even if it is also marked as checking.
        string color = "#665A4E";
        string filename = Path.GetFileName(file);
        if (checkedfiles.Contains(filename)) {
            color = "#FF0000"; // check过的显示红色
        }
        else if (PlayerPrefs.HasKey("CheckingBattleBug") && PlayerPrefs.GetString("CheckingBattleBug") == filename) {
            color = "#00FF00"; // 正在check的显示绿色
        }

        // The parent directory name supplies the time shown after the file name and must be at
        // least six characters long. For example, a path ending in /143005/a.log shows
        // a.log--时间：14:30:05.
        string[] split = file.Split('/');
        string dirname = split[split.Length - 2];
        com.m_Txt_name.text = "<color=" + color + ">" + filename + "--时间：" + dirname.Substring(0, 2) + ":" +
                              dirname.Substring(2, 2) + ":" + dirname.Substring(4, 2) + "</color>";
        // Same selection sync as the other grids; here the listener only records the index, so
        // nothing cascades.
        if (index == nowSelectFile) {
            com.toggle.isOn = true;
        } else {
            if (com.toggle.isOn)
                com.toggle.isOn = false;
        }
    }

    // 点击完成了检查
    private void OnCheckComplete() {
        // -1 means no file is selected. It is the initial value, and it is set again when a player is selected.
        if (nowSelectFile == -1) return;
        // Saves the file as checked, then refreshes the grid so the entry redraws in red.
        Manager<BattleRelpayManager>.Instance.SaveCheckedFileName(nowSelectFile);
        m_GRoll_BattleBugList.Refresh();
    }

    // 返回菜单按钮
    private void ReturnGMPage() {
        m_Obj_Default.SetActive(true);
        m_Obj_BattleBugPage.SetActive(false);
    }

    // 点击回放
    private void OnClickBugPlay() {
        if (nowSelectFile == -1) return;
        // Loads the chosen file into the replay manager, then reuses OnClickPlayBattle so its
        // in-battle and empty-data checks still apply.
        string name = Manager<BattleRelpayManager>.Instance.m_AllFile[nowSelectFile];
        Manager<BattleRelpayManager>.Instance.LoadBattleData(name);
        OnClickPlayBattle();
    }

    // 正在检查
    private void OnClickChecking() {
        if (nowSelectFile == -1) return;
        string filename = Path.GetFileName(Manager<BattleRelpayManager>.Instance.m_AllFile[nowSelectFile]);
        // Only one file can be marked as checking at a time, because the preference key is
        // overwritten. The mark persists in PlayerPrefs across sessions, and the refresh redraws
        // the file in green.
        PlayerPrefs.SetString("CheckingBattleBug", filename);
        m_GRoll_BattleBugList.Refresh();
    }

    #endregion

    #region 动画设置

    private void OnClickAnimationSetCallback() {
        UIManager.GetUIPanel<GMAnimationSettingPanel>().Open();
    }

    #endregion

    #region GM页面以外

    private void OnClickCurrBGM() {
        // Shows the current BGM id and name as a tip and also writes the same text into the
        // command input field.
        string str = string.Format("当前BGM: id={0},name={1}", Singleton<AudioUtil>.Instance.m_CurrBGMId, AudioManager.currentBGMName);
        Manager<NotifyManager>.Instance.Tip(str);
        m_ITxt_Gm.text = str;
    }

    #endregion
}
