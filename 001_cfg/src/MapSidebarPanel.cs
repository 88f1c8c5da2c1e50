/*
 * Drives the sidebar that sits beside the map: a minimap, the map name, coordinates, the time of
 * day, the server line and a grid of feature and activity buttons. InitGeneralObjects binds the UI
 * references by index from a ReferenceCollector, and OnShow reads those fields, so the binding
 * must run first. OnShow subscribes to the managers' events, wires every button and builds the
 * slide-in and collapse tweens. After that, Update polls the player's location and the day
 * section, and the event callbacks show, hide and count down the activity buttons. The repel hooks
 * hide the panel and slide it out, and OnDestroy kills the tweens and timers.
 */
using cfg;
using DG.Tweening;
using Hotfix.Core;
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI panel that also implements IUIGeneral, which gives its owner access to the prefab path and
/// the reference-binding methods.
/// </summary>
public class MapSidebarPanel : UIPanel, IUIGeneral
{

    #region Params


    /// <summary>
    /// Prefab path that GetResPath returns unchanged.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/mapsidebarpanel/mapsidebarpanel.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Kept so that ClearGeneralObjects can drop it together with the bound references.
    /// </summary>
    public ReferenceCollector collector;

    public GameObject m_Obj_Main;
    public GameObject m_Obj_Min;
    public GameObject m_Obj_MiniMap;
    public Button m_Btn_Bg;
    public GameObject m_Obj_Canvas;
    public Image m_Img_NameMask;
    public TextMeshProUGUI m_Txt_Name;
    public GameObject m_Obj_GameTime;
    public RectTransform m_Tran_TimeLine;
    public Image m_Img_Time;
    public TextMeshProUGUI m_Txt_Day;
    public TextMeshProUGUI m_Txt_Coordinate;
    public CustomButton m_Btn_Server;
    public TextMeshProUGUI m_Txt_Server;
    public GameObject m_Obj_Top;
    public RectTransform m_Tran_Top;
    public CustomButton m_Btn_Top;
    public CustomButton m_Btn_Stall;
    public CustomButton m_Btn_Family;
    public CustomButton m_Btn_Store;
    public CustomButton m_Btn_Watch;
    public CustomButton m_Btn_Validation;
    public CustomButton m_Btn_NewHand;
    public CustomButton m_Btn_PetBook;
    public CustomButton m_Btn_MonsterBreed;
    public CustomButton m_Btn_SevenDay;
    public TextMeshProUGUI m_Txt_SevenDay;
    public CustomButton m_Btn_LayerBox;
    public CustomButton m_Btn_Dungeon;
    public CustomButton m_Btn_EasterEgg;
    public CustomButton m_Btn_MonsterSacrifice;
    public CustomButton m_Btn_FruityBox;
    public CustomButton m_Btn_PVPSky;
    public CustomButton m_Btn_WholePeople;
    public CustomButton m_Btn_SuperSell;
    public TextMeshProUGUI m_Txt_SuperSell;
    public CustomButton m_Btn_PetSolder;
    public CustomButton m_Btn_SuperSellSingle;
    public TextMeshProUGUI m_Txt_SuperSellSingle;
    public CustomButton m_Btn_Custom;
    public CustomButton m_Btn_FiveBlessing;
    public CustomButton m_Btn_MagicalRuins;
    public CustomButton m_Btn_SpaceTravel;
    public RectTransform m_Tran_Scale;
    public GameObject m_Obj_Left;
    public CustomButton m_Btn_Activity;
    public CustomButton m_Btn_Welfare;
    public CustomButton m_Btn_BountyOffered;
    public CustomButton m_Btn_TopExpansion;
    /// <summary>
    /// Slide tween for m_Obj_Main. It is built paused and is not auto-killed, so it can be replayed
    /// forward to slide out and backwards to slide in.
    /// </summary>
    private Tweener m_ShowPanelTween;
    private RectTransform m_MainRect;
    /// <summary>
    /// Location seen on the previous frame. Update compares it with PlayerDataHolder.location to
    /// run the coordinate and minimap refresh only when the position changes.
    /// </summary>
    private Vector2Int m_PreviousLocation;
    private Vector2 m_MainRectNewEndValue;
    private float m_Timer = 0.0f;
    private float updateInterval = 0.5f;

    [SerializeField] private RectTransform transTimeLine;

    private PointerClick openMapClick;
    /// <summary>
    /// RawImage on m_Obj_Canvas that receives the generated minimap texture.
    /// </summary>
    private RawImage m_MiniMapImage;
    private MEventHandle m_Mevent;
    /// <summary>
    /// Set in OnShow. Update keeps calling ShowMiniMap until the panel is active in the hierarchy,
    /// then clears this flag.
    /// </summary>
    private bool m_RefreshMapFlag = false;

    /// <summary>
    /// Day section last drawn. Together with m_TimeFlag it limits sprite loads to one per section
    /// change.
    /// </summary>
    private TimeSection m_TimeSection;
    private bool m_TimeFlag;

    /// <summary>
    /// True while the top and left rows are shown. Each click that OnTopExpandButtonClick accepts
    /// flips it.
    /// </summary>
    public bool isTopExpand { private set; get; } = true;

    /// <summary>
    /// Slide tweens for the top row, the left column and the expansion button. They use the same
    /// paused, non-auto-killed pattern as m_ShowPanelTween.
    /// </summary>
    private Tweener m_ShowPanelTween1;
    private Tweener m_ShowPanelTween2;
    private Tweener m_ShowPanelTween3;
    private GridLayoutGroup m_TopGridLayoutGroup;
    /// <summary>
    /// Length in seconds of every tween inside the collapse sequence. They all start at time 0, so
    /// the whole collapse takes 0.15 s.
    /// </summary>
    private const float EXPAND_DURATION = 0.15f;
    /// <summary>
    /// Button position and the top row's left padding. The collapse tweens animate these values and
    /// write them back to the transform or layout on each update.
    /// </summary>
    private float m_TopExpansionButtonLocationX;
    private float m_TopExpansionButtonLocationY;
    private float m_TopExpansionButtonWidth;
    private int m_TopLeftPadding;
    private Sequence m_TopExpandTweenSequence;

    /// <summary>
    /// Marquee tweens for the map name. tweer1 and tweer2 carry the scroll legs, and the tweerWait
    /// fields hold the one-second pauses between legs. They are killed in NameTextStartTween and
    /// OnDestroy.
    /// </summary>
    private Tweener tweer1;
    private Tweener tweer2;
    private Tweener tweer3;
    private Tweener tweerWait1;
    private Tweener tweerWait2;
    private Tweener tweerWait3;

    /// <summary>
    /// Buttons addressed by index through ACTIVITY_TYPE_EVENT.AUTO_OPEN_ACTIVITY. Their order in
    /// OnShow defines the index, from 0 for monster breed to 9 for five blessing.
    /// </summary>
    private CustomButton[] m_ActivityBtns;

    /// <summary>
    /// Fetches the ReferenceCollector from the given object and binds from it. If the component is
    /// absent, nothing is bound.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) InitGeneralObjects(collector);
    }

    /// <summary>
    /// Each field takes a fixed slot of ReferenceMap, so the collector's entry order must match
    /// these indices exactly. The map needs at least 49 entries or the indexing throws. An entry of
    /// the wrong type becomes null through the as cast instead of throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        Object[] objs = collector.ReferenceMap;

        m_Obj_Main = objs[0] as GameObject;
        m_Obj_Min = objs[1] as GameObject;
        m_Obj_MiniMap = objs[2] as GameObject;
        m_Btn_Bg = objs[3] as Button;
        m_Obj_Canvas = objs[4] as GameObject;
        m_Img_NameMask = objs[5] as Image;
        m_Txt_Name = objs[6] as TextMeshProUGUI;
        m_Obj_GameTime = objs[7] as GameObject;
        m_Tran_TimeLine = objs[8] as RectTransform;
        m_Img_Time = objs[9] as Image;
        m_Txt_Day = objs[10] as TextMeshProUGUI;
        m_Txt_Coordinate = objs[11] as TextMeshProUGUI;
        m_Btn_Server = objs[12] as CustomButton;
        m_Txt_Server = objs[13] as TextMeshProUGUI;
        m_Obj_Top = objs[14] as GameObject;
        m_Tran_Top = objs[15] as RectTransform;
        m_Btn_Top = objs[16] as CustomButton;
        m_Btn_Stall = objs[17] as CustomButton;
        m_Btn_Family = objs[18] as CustomButton;
        m_Btn_Store = objs[19] as CustomButton;
        m_Btn_Watch = objs[20] as CustomButton;
        m_Btn_Validation = objs[21] as CustomButton;
        m_Btn_NewHand = objs[22] as CustomButton;
        m_Btn_PetBook = objs[23] as CustomButton;
        m_Btn_MonsterBreed = objs[24] as CustomButton;
        m_Btn_SevenDay = objs[25] as CustomButton;
        m_Txt_SevenDay = objs[26] as TextMeshProUGUI;
        m_Btn_LayerBox = objs[27] as CustomButton;
        m_Btn_Dungeon = objs[28] as CustomButton;
        m_Btn_EasterEgg = objs[29] as CustomButton;
        m_Btn_MonsterSacrifice = objs[30] as CustomButton;
        m_Btn_FruityBox = objs[31] as CustomButton;
        m_Btn_PVPSky = objs[32] as CustomButton;
        m_Btn_WholePeople = objs[33] as CustomButton;
        m_Btn_SuperSell = objs[34] as CustomButton;
        m_Txt_SuperSell = objs[35] as TextMeshProUGUI;
        m_Btn_PetSolder = objs[36] as CustomButton;
        m_Btn_SuperSellSingle = objs[37] as CustomButton;
        m_Txt_SuperSellSingle = objs[38] as TextMeshProUGUI;
        m_Btn_Custom = objs[39] as CustomButton;
        m_Btn_FiveBlessing = objs[40] as CustomButton;
        m_Btn_MagicalRuins = objs[41] as CustomButton;
        m_Btn_SpaceTravel = objs[42] as CustomButton;
        m_Tran_Scale = objs[43] as RectTransform;
        m_Obj_Left = objs[44] as GameObject;
        m_Btn_Activity = objs[45] as CustomButton;
        m_Btn_Welfare = objs[46] as CustomButton;
        m_Btn_BountyOffered = objs[47] as CustomButton;
        m_Btn_TopExpansion = objs[48] as CustomButton;
    }

    /// <summary>
    /// Nulls the collector and the same 49 bound references. Private state such as tweens, timers
    /// and cached layout values is left untouched; OnDestroy releases those.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;

        m_Obj_Main = null;
        m_Obj_Min = null;
        m_Obj_MiniMap = null;
        m_Btn_Bg = null;
        m_Obj_Canvas = null;
        m_Img_NameMask = null;
        m_Txt_Name = null;
        m_Obj_GameTime = null;
        m_Tran_TimeLine = null;
        m_Img_Time = null;
        m_Txt_Day = null;
        m_Txt_Coordinate = null;
        m_Btn_Server = null;
        m_Txt_Server = null;
        m_Obj_Top = null;
        m_Tran_Top = null;
        m_Btn_Top = null;
        m_Btn_Stall = null;
        m_Btn_Family = null;
        m_Btn_Store = null;
        m_Btn_Watch = null;
        m_Btn_Validation = null;
        m_Btn_NewHand = null;
        m_Btn_PetBook = null;
        m_Btn_MonsterBreed = null;
        m_Btn_SevenDay = null;
        m_Txt_SevenDay = null;
        m_Btn_LayerBox = null;
        m_Btn_Dungeon = null;
        m_Btn_EasterEgg = null;
        m_Btn_MonsterSacrifice = null;
        m_Btn_FruityBox = null;
        m_Btn_PVPSky = null;
        m_Btn_WholePeople = null;
        m_Btn_SuperSell = null;
        m_Txt_SuperSell = null;
        m_Btn_PetSolder = null;
        m_Btn_SuperSellSingle = null;
        m_Txt_SuperSellSingle = null;
        m_Btn_Custom = null;
        m_Btn_FiveBlessing = null;
        m_Btn_MagicalRuins = null;
        m_Btn_SpaceTravel = null;
        m_Tran_Scale = null;
        m_Obj_Left = null;
        m_Btn_Activity = null;
        m_Btn_Welfare = null;
        m_Btn_BountyOffered = null;
        m_Btn_TopExpansion = null;
    }

    #endregion

    /// <summary>
    /// Passes the Low layer and two repel masks to the base panel. The third argument combines the
    /// Normal and PlayerAttrib flags. customRepelGroupId is fixed at 1.
    /// </summary>
    public MapSidebarPanel() : 
        base(EUILayer.Low, EUIRepelType.None, EUIRepelType.Normal | EUIRepelType.PlayerAttrib)
    {
        customRepelGroupId = 1;
    }

    #region Unity

    protected override void OnShow()
    {
        // Plain static event, so it has to be removed explicitly in OnDestroy. The manager
        // subscriptions below go through TrustEventHandle instead.
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;

        TrustEventHandle(Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointCallback));
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnRoleMgsCallback));
        TrustEventHandle(Manager<MiniMapManager>.Instance.OnEvent.Add(OnEvent));
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnActivityEventCallback));
        TrustEventHandle(Manager<SupportManager>.Instance.OnEvent.Add(OnCustomEventCallback));
        m_MiniMapImage = m_Obj_Canvas.GetComponent<RawImage>();
        // The auto map colours are initialised here, before the first ShowMiniMap call that Update
        // makes.
        Manager<MiniMapManager>.Instance.MiniMapGenerator.InitAutoMapColor();
        m_MainRect = m_Obj_Min.GetComponent<RectTransform>();
        m_Btn_Bg.onClick.AddListener(OnClickMap);
        // These four tweens are built paused at their resting positions: top up 300, left column
        // and button left 400, main panel left 600. Only the main tween uses SetUpdate(true), so
        // it runs on unscaled time.
        m_ShowPanelTween1 = m_Obj_Top.GetComponent<RectTransform>().DOAnchorPosY(300, 0.05f).SetEase(Ease.Unset)
            .SetAutoKill(false).Pause();
        m_ShowPanelTween2 = m_Obj_Left.GetComponent<RectTransform>().DOAnchorPosX(-400, 0.05f).SetEase(Ease.Unset)
            .SetAutoKill(false).Pause();
        m_ShowPanelTween3 = m_Btn_TopExpansion.GetComponent<RectTransform>().DOAnchorPosX(-400, 0.05f)
            .SetEase(Ease.Unset).SetAutoKill(false).Pause();
        m_ShowPanelTween = m_Obj_Main.GetComponent<RectTransform>().DOAnchorPosX(-600, 0.03f).SetEase(Ease.Linear)
            .SetUpdate(true).SetAutoKill(false).Pause();
        // Calling PlayBackwards on tweens still at their start keeps the panels where they are but
        // marks them as backwards. OnCustomRepel tests that flag before playing them forward.
        m_ShowPanelTween.PlayBackwards();
        m_ShowPanelTween1.PlayBackwards();
        m_ShowPanelTween2.PlayBackwards();
        m_ShowPanelTween3.PlayBackwards();
        // m_Timer starts at updateInterval, so the first frame of Update finds the interval
        // already reached.
        m_Timer = updateInterval;
        m_Btn_Server.onClick.AddListener(OnClickServer);
        NeedUpdate = true;
        // Requests a minimap draw, which Update performs once the panel is active.
        m_RefreshMapFlag = true;
        m_Btn_Activity.onClick.AddListener(OnClickActivityCallback);
        m_Btn_Stall.onClick.AddListener(() =>
        {
            // Stalls open only when the selected player has mapId 0 and floor 1000. Any other
            // pair, for example floor 1001, shows a tip and returns without opening.
            PlayerData info = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.SelectPlayerUid);
            if (info.mapId != 0 || info.floor != 1000)
            {
                Manager<NotifyManager>.Instance.Tip($"当前选中的角色不在法兰城，不能摆摊", false);
                return;
            }
            
            Manager<StallManager>.Instance.OpenStall(PlayerDataHolder.SelectPlayerUid);
        });
        m_Btn_Top.onClick.AddListener(() => { Manager<LeaderboardManager>.Instance.OpenLeaderboard(); });
        m_Btn_Family.onClick.AddListener(() => { Manager<FamilyManager>.Instance.Open("");});
        m_Btn_Validation.onClick.AddListener(OnClickValidation);
        m_Btn_Store.onClick.AddListener(() => { Manager<ShopManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid,1);});
        m_Btn_Watch.onClick.AddListener(() => { Manager<BattleWatchManager>.Instance.Open(); });
        m_Btn_BountyOffered.onClick.AddListener(OnClickBountyOfferedCallBack);
        m_Btn_NewHand.onClick.AddListener(() => { UIManager.GetUIPanel<BeginnerStagePanel>().Open(); });
        m_Btn_MonsterBreed.onClick.AddListener(OnClickMonsterBreed);
        m_Btn_MonsterSacrifice.onClick.AddListener(OnClickMonsterSacrifice);
        m_Btn_Dungeon.onClick.AddListener(OnClickDungeonEnterCallback);
        m_Btn_SuperSell.onClick.AddListener(OnClickSuperSellBtn);
        m_Btn_SuperSellSingle.onClick.AddListener(OnClickSuperSellSingleBtn);
        m_Btn_PetSolder.onClick.AddListener(OnClickPetSolderCallback);
        m_Btn_PVPSky.onClick.AddListener(OnClickPVPSkyCallback);
        m_Btn_WholePeople.onClick.AddListener(OnClickWholePeopleCallback);
        m_Btn_Custom.onClick.AddListener(OnClickCustom);
        m_Btn_FiveBlessing.onClick.AddListener(OnClickFiveBlessingCallback);
        m_Btn_MagicalRuins.onClick.AddListener(OnClickMagicalRuinsCallback);
        m_Btn_SpaceTravel.onClick.AddListener(OnClickSpaceTravelCallback);
        // The order of this array is the index contract for AUTO_OPEN_ACTIVITY. For example, index
        // 3 resolves to m_Btn_Dungeon.
        m_ActivityBtns = new CustomButton[]
        {
            m_Btn_MonsterBreed,
            m_Btn_SevenDay,
            m_Btn_LayerBox,
            m_Btn_Dungeon,
            m_Btn_EasterEgg,
            m_Btn_MonsterSacrifice,
            m_Btn_FruityBox,
            m_Btn_SuperSell,
            m_Btn_SuperSellSingle,
            m_Btn_FiveBlessing,
        };
        // Runs after the other listeners are wired. It reads the layout groups' current spacing
        // and padding as the expanded state, so it must run before anything changes them.
        InitTopExpand();
        // Hidden until ShowMiniMap has assigned a texture and turns it on.
        m_Obj_Canvas.SetActive(false);
        m_Txt_Server.text = PlayerDataHolder.currentServerInfo.name;
        // In the advanced version these two buttons are hidden at show time.
        m_Btn_MonsterSacrifice.gameObject.SetActive(!Manager<LoginManager>.Instance.IsAdvancedVerSion);
        m_Btn_MonsterBreed.gameObject.SetActive(!Manager<LoginManager>.Instance.IsAdvancedVerSion);
    }

    /// <summary>
    /// Kills the show tweens and any running marquee tweens and destroys the three countdown
    /// timers. All of these fields are nulled so that no later callback touches released objects.
    /// </summary>
    protected override void OnDestroy()
    {
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
        
        m_ShowPanelTween1?.Kill();
        m_ShowPanelTween1 = null;
        m_ShowPanelTween2?.Kill();
        m_ShowPanelTween2 = null;
        m_ShowPanelTween3?.Kill();
        m_ShowPanelTween3 = null;
        if (tweer1 != null && tweer1.IsActive())
        {
            tweer1.Kill();
        }

        if (tweer2 != null && tweer2.IsActive())
        {
            tweer2.Kill();
        }

        if (tweer3 != null && tweer3.IsActive())
        {
            tweer3.Kill();
        }

        if (tweerWait1 != null && tweerWait1.IsActive())
        {
            tweerWait1.Kill();
        }

        if (tweerWait2 != null && tweerWait2.IsActive())
        {
            tweerWait2.Kill();
        }

        if (tweerWait3 != null && tweerWait3.IsActive())
        {
            tweerWait3.Kill();
        }

        tweer1 = tweer2 = tweer3 = tweerWait1 = tweerWait2 = tweerWait3 = null; 
        m_SevenDayTime?.Destroy();
        m_SevenDayTime = null;
        m_SuperSellTimer?.Destroy();
        m_SuperSellTimer = null;
        m_SuperSellSingleTimer?.Destroy();
        m_SuperSellSingleTimer = null;
    }

    /// <summary>
    /// Runs once per frame. It retries the minimap draw until it succeeds, refreshes coordinates
    /// and the minimap when the location changes, and swaps the day text and sprite when the time
    /// section changes.
    /// </summary>
    protected override void Update()
    {
        if (m_RefreshMapFlag)
        {
            if (ShowMiniMap())
            {
                m_RefreshMapFlag = false;
            }
        }

        // m_PreviousLocation starts at (0,0), so the first frame refreshes the coordinates unless
        // the player is at 0,0.
        if (m_PreviousLocation != PlayerDataHolder.location)
        {
            SetLocation();
            m_PreviousLocation = PlayerDataHolder.location;

            // The minimap is redrawn only when the manager reports that drawing is possible. The
            // coordinate text updates either way.
            if (Manager<MiniMapManager>.Instance.CanDrawMinimap)
            {
                Manager<MiniMapManager>.Instance.MiniMapGenerator.DrawMiniMap(MAP_MIN_TYPE.MINI);
            }
        }

        m_Timer += Time.deltaTime;
        if (m_Timer >= updateInterval)
        {
            m_Timer = 0.0f;
        }

        string textureName = "";
        bool updateTimeLine = false;

        // The first frame always refreshes. After that, a refresh happens only when
        // TimeManager.getNRTime returns a section different from the stored one, so the sprite
        // loads once per transition.
        if (!m_TimeFlag)
        {
            m_TimeFlag = true;
            updateTimeLine = true;
            m_TimeSection = TimeManager.getNRTime();
        }
        else if (m_TimeSection != TimeManager.getNRTime())
        {
            updateTimeLine = true;
            m_TimeSection = TimeManager.getNRTime();
        }

        if (updateTimeLine)
        {
            switch (m_TimeSection)
            {
                case TimeSection.Night:
                    m_Txt_Day.text = "夜晚";
                    textureName = "img_heiye";
                    break;
                case TimeSection.Morning:
                    m_Txt_Day.text = "早晨";
                    textureName = "img_zaoshang";
                    break;
                case TimeSection.Day:
                    m_Txt_Day.text = "白天";
                    textureName = "img_baitian";
                    break;
                case TimeSection.Evening:
                    m_Txt_Day.text = "傍晚";
                    textureName = "img_bangwan";
                    break;
            }

            // Builds the atlas path from the chosen name. For example, the Night case loads
            // img_heiye.png from the common_moli folder.
            m_Img_Time.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/" + textureName + ".png");
        }
    }

    /// <summary>
    /// Handles minimap manager events. UPDATE carries the floor as a boxed int and renames the map
    /// from MapManager's current floor name. UPDATE_MIN redraws the mini map when drawing is
    /// allowed.
    /// </summary>
    private void OnEvent(MINI_MAP_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case MINI_MAP_TYPE_EVENT.UPDATE:
                // Unboxing requires obj to be a boxed int; any other type throws an
                // InvalidCastException.
                int _floor = (int) _obj;

                SetMapFloor(_floor, MapManager.instance.currentFloorName);

                break;
            case MINI_MAP_TYPE_EVENT.UPDATE_MIN:
                if (Manager<MiniMapManager>.Instance.CanDrawMinimap)
                {
                    Manager<MiniMapManager>.Instance.MiniMapGenerator.DrawMiniMap(MAP_MIN_TYPE.MINI);
                
                }
                break;
        }
    }

    /// <summary>
    /// Reacts only to changes for the main player. It returns early while the player data is null
    /// or maxExp is still 0.
    /// </summary>
    void OnPlayerDataChanged( string uid)
    {
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            PlayerData playerData = PlayerDataHolder.playerData;
            if (playerData == null || playerData.maxExp == 0)
            {
                return;
            }
            // The beginner button shows below level 11. For example, level 10 shows it and level
            // 11 hides it.
            m_Btn_NewHand.gameObject.SetActive(PlayerDataHolder.playerData.level < 11);
            // The validation button is hidden once vipCard equals 1, and only if it is currently
            // shown.
            if (m_Btn_Validation.gameObject.activeSelf && PlayerDataHolder.playerData.vipCard == 1)
            {
                m_Btn_Validation.gameObject.SetActive(false);
            }
            // PVPSky and WholePeople are hidden on every main-player data update that passes the
            // guard.
            m_Btn_PVPSky.gameObject.SetActive(false);
            m_Btn_WholePeople.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a reusable, paused sequence that collapses the top row and left column when played
    /// forward and restores them when played backwards. It works by animating captured spacing and
    /// padding values and writing them back to the GridLayoutGroups.
    /// </summary>
    private void InitTopExpand()
    {
        m_Btn_TopExpansion.onClick.AddListener(OnTopExpandButtonClick);
        m_TopGridLayoutGroup = m_Tran_Top.GetComponent<GridLayoutGroup>();
        float topSpacing = m_TopGridLayoutGroup.spacing.x;
        GridLayoutGroup leftGridLayout = m_Obj_Left.GetComponent<GridLayoutGroup>();
        float leftSpacing = leftGridLayout.spacing.y;
        int leftPadding = leftGridLayout.padding.top;
        m_TopLeftPadding = m_TopGridLayoutGroup.padding.left;
        m_TopExpansionButtonWidth = m_TopGridLayoutGroup.cellSize.y;
        m_Btn_TopExpansion.transform.localScale = Vector3.one;
        // Moves the button up by 4 × leftSpacing + leftPadding. For example, a spacing of 10 and a
        // padding of 5 raise it by 45 units before its position is cached.
        m_Btn_TopExpansion.transform.localPosition += new Vector3(0, 2 * (leftSpacing + leftSpacing) + leftPadding, 0);
        m_TopExpansionButtonLocationX = m_Btn_TopExpansion.transform.localPosition.x;
        m_TopExpansionButtonLocationY = m_Btn_TopExpansion.transform.localPosition.y;
        // SetUpdate(true) lets the collapse run on unscaled time. Turning auto-kill off keeps the
        // sequence alive for repeated forward and backward play.
        m_TopExpandTweenSequence = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);
        // This callback sits at time 0, so on a backward run it fires at the end. There it
        // restores the button's normal scale after the rows have expanded.
        m_TopExpandTweenSequence.AppendCallback(() =>
        {
            if (m_TopExpandTweenSequence.isBackwards)
            {
                m_Btn_TopExpansion.transform.localScale = Vector3.one;
            }
        });
        // Driving the spacing to minus the cell width makes the cells overlap until the row
        // shrinks to a single cell's width. The forward completion then deactivates the row.
        m_TopExpandTweenSequence.Insert(0, DOTween.To(() => topSpacing, (x) => topSpacing = x, -m_TopGridLayoutGroup.cellSize.x, EXPAND_DURATION).SetEase(Ease.Linear).OnUpdate(() =>
            m_TopGridLayoutGroup.spacing = new Vector2(topSpacing, 0)).OnStepComplete(() =>
        {
            if (!m_TopExpandTweenSequence.isBackwards)
            {
                m_Tran_Top.gameObject.SetActive(false);
            }
        }));
        // Same collapse for the left column along y, using the cell height. The column is
        // deactivated when the forward run completes.
        m_TopExpandTweenSequence.Insert(0, DOTween.To(() => leftSpacing, (y) => leftSpacing = y, -leftGridLayout.cellSize.y, EXPAND_DURATION).SetEase(Ease.Linear).OnUpdate(() =>
            leftGridLayout.spacing = new Vector2(0, leftSpacing)).OnStepComplete(() =>
        {
            if (!m_TopExpandTweenSequence.isBackwards)
            {
                m_Obj_Left.SetActive(false);
            }
        }));
        // Moves the button from its cached y down to 77 above the left column's local y, together
        // with the collapse.
        m_TopExpandTweenSequence.Insert(0, DOTween.To(() => m_TopExpansionButtonLocationY, (y) => m_TopExpansionButtonLocationY = y,
                m_Obj_Left.GetComponent<RectTransform>().localPosition.y + 77, EXPAND_DURATION).SetEase(Ease.Linear)
            .OnUpdate(() =>
                m_Btn_TopExpansion.transform.localPosition=new Vector3(m_TopExpansionButtonLocationX, m_TopExpansionButtonLocationY, 0)));
        // Both paddings are driven to 0 so that no offset remains while the rows are collapsed.
        m_TopExpandTweenSequence.Insert(0,DOTween.To(() => m_TopLeftPadding, (x) => m_TopLeftPadding = x, 0, EXPAND_DURATION).SetEase(Ease.Linear)
            .OnUpdate(() => m_TopGridLayoutGroup.padding.left = m_TopLeftPadding));
        m_TopExpandTweenSequence.Insert(0, DOTween.To(() => leftPadding, (y) => leftPadding = y, 0, EXPAND_DURATION).SetEase(Ease.Linear)
            .OnUpdate(() => leftGridLayout.padding.top = leftPadding));
        // Appended after the inserted tweens, so it sits at the end of the 0.15 s timeline. When
        // crossed, it activates the rows only on a backward run. On a forward run it flips the
        // button vertically with a y scale of -1 and places it 98 above the left column.
        m_TopExpandTweenSequence.AppendCallback(() =>
        {
            m_Tran_Top.gameObject.SetActive(m_TopExpandTweenSequence.isBackwards);
            m_Obj_Left.SetActive(m_TopExpandTweenSequence.isBackwards);
            if (!m_TopExpandTweenSequence.isBackwards)
            {
                m_Btn_TopExpansion.transform.localScale = new Vector3(1, -1, 1);
                var buttonOffset = 98;
                m_Btn_TopExpansion.transform.localPosition = new Vector3(m_TopExpansionButtonLocationX, m_Obj_Left.GetComponent<RectTransform>().localPosition.y + buttonOffset, 0);
            }
        });
    }

    /// <summary>
    /// OTHER_CODE carries a Proto_SC_RiskControl. The validation button shows only when its Status
    /// is 0, and only for players whose vipCard is not 1. GAME_ENTER refreshes the server name.
    /// </summary>
    private void OnRoleMgsCallback(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.OTHER_CODE)
        {
            var call = _obj as Proto_SC_RiskControl;
            if (PlayerDataHolder.playerData.vipCard != 1)
            {
                m_Btn_Validation.gameObject.SetActive(call.Status == 0);
            }
            else
            {
                return;
            }
        }
        else if (type == ROLE_TYPE_EVENT.GAME_ENTER)
        {
            m_Txt_Server.text = PlayerDataHolder.currentServerInfo.name;
        }
    }

    /// <summary>
    /// Toggles the child named dot under the matching button from the red point's Status. The Find
    /// is by that exact child name. The PET, AREA and PLAYER types are accepted and ignored.
    /// </summary>
    private void OnRedPointCallback(string uid, object obj)
    {
        var redPointInfo = obj as Proto_SC_RedPoint;

        switch (redPointInfo.Type)
        {
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_ACTIVITY:
                m_Btn_Activity.transform.Find("dot").gameObject.SetActive(redPointInfo.Status);
                break;
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_STREET:
                m_Btn_Stall.transform.Find("dot").gameObject.SetActive(redPointInfo.Status);
                break;
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_FAMILY:
                m_Btn_Family.transform.Find("dot").gameObject.SetActive(redPointInfo.Status);
                break;
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_WELFARE:
                m_Btn_Welfare.transform.Find("dot").gameObject.SetActive(redPointInfo.Status);
                break;
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_PET:
                break;
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_AREA:
                break;
            case PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_PLAYER:
                break;
        }
    }

    #endregion

    #region UIAniamationRepel

    /// <summary>
    /// Restores the panel after a repel ends. Inside the action given to
    /// CommonUtils.DelayFrameDoAction with a count of 2, it reactivates the hidden objects and
    /// plays each slide tween backwards, but only if it is not already running backwards.
    /// </summary>
    protected override void OnCustomCancelRepel()
    {
        CommonUtils.DelayFrameDoAction(2,
            () =>
            {
                m_Obj_Top.SetActive(true);
                m_Tran_Scale.gameObject.SetActive(true);
                m_Btn_TopExpansion.gameObject.SetActive(true);
                m_Obj_Main.SetActive(true);
                if (!m_ShowPanelTween.isBackwards)
                {
                    m_ShowPanelTween.PlayBackwards();
                }

                if (!m_ShowPanelTween1.isBackwards)
                {
                    m_ShowPanelTween1.PlayBackwards();
                }
                if (!m_ShowPanelTween2.isBackwards)
                {
                    m_ShowPanelTween2.PlayBackwards();
                }
                if (!m_ShowPanelTween3.isBackwards)
                {
                    m_ShowPanelTween3.PlayBackwards();
                }
            });
    }

    /// <summary>
    /// Hides the top row, scale, expansion button and main panel at once, then plays each slide
    /// tween forward in the delayed action. A tween already running forward is not restarted.
    /// </summary>
    protected override void OnCustomRepel()
    {
        m_Obj_Top.SetActive(false);
        m_Tran_Scale.gameObject.SetActive(false);
        m_Btn_TopExpansion.gameObject.SetActive(false);
        m_Obj_Main.SetActive(false);
        CommonUtils.DelayFrameDoAction(2,
            () =>
            {
                if (m_ShowPanelTween.isBackwards)
                {
                    m_ShowPanelTween.PlayForward();
                }

                if (m_ShowPanelTween1.isBackwards)
                {
                    m_ShowPanelTween1.PlayForward();
                }

                if (m_ShowPanelTween2.isBackwards)
                {
                    m_ShowPanelTween2.PlayForward();
                }

                if (m_ShowPanelTween3.isBackwards)
                {
                    m_ShowPanelTween3.PlayForward();
                }
            });
    }

    #endregion

    #region MyRegion

    private void OnClickMap()
    {
        // Plays sound effect 56 before the world map panel opens.
        AudioUtil.Instance.PlaySE(56);
        UIManager.GetUIPanel<WorldMapPanel>().Open();
    }

    /// <summary>
    /// Widths cached by NameTextStartTween for the left and right marquee legs. Each leg lasts
    /// speed × nameWidth / 100 seconds; for example, a 250-wide name scrolls for 5 s per leg.
    /// </summary>
    private float maskWidth;
    private float nameWidth;
    private int speed = 2;

    /// <summary>
    /// Replaces the map name and restarts the marquee, so a new name never continues the old
    /// scroll.
    /// </summary>
    public void SetMapFloor(int floor, string mapName)
    {
        m_Txt_Name.text = mapName;
        NameTextStartTween();
    }

    /// <summary>
    /// Kills all six marquee tweens and forces the ContentSizeFitter to lay out the text, so the
    /// measured width matches the new name. If the name overflows the mask, it scrolls left by the
    /// overflow. For example, name 300 and mask 200 move to -100 over 6 s.
    /// </summary>
    void NameTextStartTween()
    {
        if (tweer1 != null && tweer1.IsActive())
        {
            tweer1.Kill();
        }

        if (tweerWait1 != null && tweerWait1.IsActive())
        {
            tweerWait1.Kill();
        }

        if (tweer2 != null && tweer2.IsActive())
        {
            tweer2.Kill();
        }

        if (tweerWait2 != null && tweerWait2.IsActive())
        {
            tweerWait2.Kill();
        }

        if (tweer3 != null && tweer3.IsActive())
        {
            tweer3.Kill();
        }

        if (tweerWait3 != null && tweerWait3.IsActive())
        {
            tweerWait3.Kill();
        }

        m_Txt_Name.gameObject.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        maskWidth = m_Img_NameMask.rectTransform.rect.width;
        nameWidth = m_Txt_Name.rectTransform.rect.width;
        if (nameWidth > maskWidth)
        {
            m_Txt_Name.transform.localPosition = new Vector3(0, 0, 0);
            tweer1 = m_Txt_Name.transform.DOLocalMoveX(-(nameWidth - maskWidth), speed * (nameWidth / 100)).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Tweening the scale to 1 over one second acts as a one-second hold while the
                // scale is already 1. The hold then starts the rightward leg.
                tweer2 = m_Txt_Name.transform.DOScale(1, 1f).OnComplete(() => { NameTextStartTweenRight(); });
            }).Play();
        }
        else
        {
            // A name that fits the mask is simply reset to the origin and does not scroll.
            m_Txt_Name.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Leftward leg of the ping-pong loop. It moves to minus the overflow, holds for a second, then
    /// hands over to NameTextStartTweenRight. The loop only ends when NameTextStartTween or
    /// OnDestroy kills the tweens.
    /// </summary>
    void NameTextStartTweenLeft()
    {
        if (tweer2 != null && tweer2.IsActive())
        {
            tweer2.Pause();
        }

        if (tweerWait2 != null && tweerWait2.IsActive())
        {
            tweerWait2.Pause();
        }

        tweer2 = m_Txt_Name.transform.DOLocalMoveX(-(nameWidth - maskWidth), speed * (nameWidth / 100)).SetEase(Ease.Linear).OnComplete(() =>
        {
            tweerWait2 = m_Txt_Name.transform.DOScale(1, 1f).OnComplete(() => { NameTextStartTweenRight(); });
        }).Play();
    }

    /// <summary>
    /// Rightward leg. It kills its own previous tweens, moves the name back to x 0 over the same
    /// duration, holds for a second, then calls the leftward leg.
    /// </summary>
    void NameTextStartTweenRight()
    {
        if (tweer3 != null && tweer3.IsActive())
        {
            tweer3.Kill();
        }

        if (tweerWait3 != null && tweerWait3.IsActive())
        {
            tweerWait3.Kill();
        }

        tweer3 = m_Txt_Name.transform.DOLocalMoveX(0, speed * (nameWidth / 100)).SetEase(Ease.Linear).OnComplete(() =>
        {
            tweerWait3 = m_Txt_Name.transform.DOScale(1, 1f).OnComplete(() => { NameTextStartTweenLeft(); });
        }).Play();
    }


    public void SetLocation()
    {
        // Formats the location as x,y without spaces. For example, (12, 34) becomes 12,34.
        m_Txt_Coordinate.text = string.Format("{0},{1}", PlayerDataHolder.location.x, PlayerDataHolder.location.y);
    }

    /// <summary>
    /// Generates the mini map and binds its texture only while the panel is active in the
    /// hierarchy. Returning false makes Update try again on the next frame.
    /// </summary>
    private bool ShowMiniMap()
    {
        if (gameObject.activeInHierarchy)
        {
            Manager<MiniMapManager>.Instance.GenerateMinMap(MAP_MIN_TYPE.MINI);
            m_MiniMapImage.texture = Manager<MiniMapManager>.Instance.MiniMapGenerator.miniMapTextureToDraw;
            m_Obj_Canvas.SetActive(true);
            return true;
        }

        return false;
    }

    private void OnClickServer()
    {
        UIManager.GetUIPanel<LineSelectPanel>().Open();
    }


    /// <summary>
    /// Opens the bounty panel only when the player's level is at least the configured OpenLevel.
    /// Below that level it shows the configured OpenLevelTip.
    /// </summary>
    private void OnClickBountyOfferedCallBack()
    {
        if (PlayerDataHolder.playerData.level >= Manager<ConfigManager>.Instance.GetTbTrustBaseConfig().OpenLevel)
        {
            Manager<BountyOfferedManager>.Instance.OpenBountyOffered(PlayerDataHolder.SelectPlayerUid);
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip(Manager<ConfigManager>.Instance.GetTbTrustBaseConfig().OpenLevelTip);
        }
    }

    /// <summary>
    /// These four openers are attached as listeners by OnActivityEventCallback, not by OnShow.
    /// </summary>
    private void OnClickSevenDayCallback()
    {
        UIManager.GetUIPanel<SevenDayPanel>().Open();
    }

    private void OnClickLayerBoxCallback()
    {
        UIManager.GetUIPanel<LayerBoxPanel>().Open();
    }

    private void OnClickEasterEggCallback()
    {
        UIManager.GetUIPanel<EasterEggPanel>().Open();
    }

    private void OnClickFruityBoxCallback()
    {
        UIManager.GetUIPanel<FruityBoxPanel>().Open();
    }

    /// <summary>
    /// Ignores clicks while the sequence is playing, so isTopExpand cannot drift from the visual
    /// state. While expanded, a click plays forward to collapse; otherwise it plays backwards to
    /// expand.
    /// </summary>
    private void OnTopExpandButtonClick()
    {
        if (m_TopExpandTweenSequence.IsPlaying())
        {
            return;
        }

        if (isTopExpand)
        {
            m_TopExpandTweenSequence.PlayForward();
        }
        else
        {
            m_TopExpandTweenSequence.PlayBackwards();
        }

        isTopExpand = !isTopExpand;
    }

    private void OnClickActivityCallback()
    {
        // Passes -1 to OpenActivity, unlike the PVPSky and WholePeople handlers, which pass fixed
        // ids.
        Manager<ActivityManager>.Instance.OpenActivity(-1);
    }

    /// <summary>
    /// Routes activity manager events. Each branch casts obj to the payload that its event type
    /// carries, shows or hides one button from end time minus server time, and for the countdown
    /// activities starts or reuses a Timer.
    /// </summary>
    private void OnActivityEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        // 七日登录 
        if (rType == ACTIVITY_TYPE_EVENT.CHEST_SEVENDAY)
        {
            var activity = (Proto_SC_Activity) obj;

            if (activity.KUid != PlayerDataHolder.MainPlayerUid)
            {
                return;
            }
            if (activity != null)
            {
                // Seconds left until the seven-day end time. For example, an end of 1000 at server
                // time 400 gives 600, which displays as 00:00:10.
                var remainingTime = activity.Time.ToInt() - TimeManager.GetServerTime();
                if (remainingTime > 0)
                {
                    m_Btn_SevenDay.gameObject.SetActive(true);
                    // Listeners are cleared before adding, so repeated events never stack
                    // duplicate click handlers.
                    m_Btn_SevenDay.onClick.RemoveAllListeners();
                    m_Btn_SevenDay.onClick.AddListener(OnClickSevenDayCallback);
                    var timeSpan = System.TimeSpan.FromSeconds(remainingTime);
                    m_Txt_SevenDay.text = $"{timeSpan.Days:D2}:{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}";
                    // The timer is created on first use and otherwise reloaded with SetLoop.
                    // ReStart then begins the count. OnTimeCall reads CurLoopTimes as the seconds
                    // left.
                    if (m_SevenDayTime == null)
                    {
                        m_SevenDayTime = Timer.Create(OnTimeCall, 1, remainingTime);
                    }
                    else
                    {
                        m_SevenDayTime.SetLoop(remainingTime);
                    }
                    m_SevenDayTime.ReStart();
                    
                }
                else
                {
                    m_Btn_SevenDay.gameObject.SetActive(false);
                }
            }
            else
            {
                m_Btn_SevenDay.gameObject.SetActive(false);
            }
        }
        // 层层有礼
        else if (rType == ACTIVITY_TYPE_EVENT.LAYER_BOX)
        {
            var activity = (Proto_SC_LayerBox) obj;

            if (activity.KUid != PlayerDataHolder.MainPlayerUid)
            {
                return;
            }

            // Reacts only to payloads whose Type equals this exact string. Other payload types
            // leave the button unchanged.
            if (activity.Type == "玩家上线")
            {
                if (activity.EndTime - TimeManager.GetServerTime() > 0)
                {
                    m_Btn_LayerBox.gameObject.SetActive(true);
                    m_Btn_LayerBox.onClick.RemoveAllListeners();
                    m_Btn_LayerBox.onClick.AddListener(OnClickLayerBoxCallback);
                }
                else
                {
                    m_Btn_LayerBox.gameObject.SetActive(false);
                }
            }
        }
        //彩蛋活动
        else if (rType == ACTIVITY_TYPE_EVENT.EASTER_EGG)
        {
            var activity = (Proto_SC_EasterEgg) obj;

            if (activity.KUid != PlayerDataHolder.MainPlayerUid)
            {
                return;
            }

            if (activity.Type == "玩家上线")
            {
                if (activity.EndTime - TimeManager.GetServerTime() > 0)
                {
                    m_Btn_EasterEgg.gameObject.SetActive(true);
                    m_Btn_EasterEgg.onClick.RemoveAllListeners();
                    m_Btn_EasterEgg.onClick.AddListener(OnClickEasterEggCallback);
                }
                else
                {
                    m_Btn_EasterEgg.gameObject.SetActive(false);
                }
            }
        }
        //果冻盒
        else if (rType == ACTIVITY_TYPE_EVENT.FRUITY_BOX)
        {
            var activity = (Proto_SC_FruityBox) obj;

            if (activity.KUid != PlayerDataHolder.MainPlayerUid)
            {
                return;
            }

            // The fruity box checks a different Type string from the layer box and easter egg
            // branches.
            if (activity.Type == "获取数据")
            {
                if (activity.EndTime - TimeManager.GetServerTime() > 0)
                {
                    m_Btn_FruityBox.gameObject.SetActive(true);
                    m_Btn_FruityBox.onClick.RemoveAllListeners();
                    m_Btn_FruityBox.onClick.AddListener(OnClickFruityBoxCallback);
                }
                else
                {
                    m_Btn_FruityBox.gameObject.SetActive(false);
                }
            }
        }
        else if (rType == ACTIVITY_TYPE_EVENT.SUPER_SELL_OPEN)
        {
            // For this event, obj is a boxed int end time.
            int endTime = (int) obj;
            int serverTime = TimeManager.GetServerTime();
            int remainingTime = endTime - serverTime;
            if (remainingTime > 0)
            {
                if (m_SuperSellTimer == null)
                {
                    m_SuperSellTimer = Timer.Create(OnSuperSellTimeCountDown, 1, remainingTime);
                }
                else
                {
                    m_SuperSellTimer.SetLoop(remainingTime);
                }
                m_SuperSellTimer.ReStart();
                m_Btn_SuperSell.gameObject.SetActive(true);
                // Called directly so that the label shows the remaining time at once, without
                // waiting for the first tick.
                OnSuperSellTimeCountDown();
            }
            else
            {
                // An expired end time stops any running countdown and hides the button.
                m_SuperSellTimer?.Stop();
                m_Btn_SuperSell.gameObject.SetActive(false);
            }
        }
        else if (rType == ACTIVITY_TYPE_EVENT.SUPER_SELL_SINGLE_OPEN)
        {
            int endTime = (int) obj;
            int serverTime = TimeManager.GetServerTime();
            int remainingTime = endTime - serverTime;
            if (remainingTime > 0)
            {
                if (m_SuperSellSingleTimer == null)
                {
                    m_SuperSellSingleTimer = Timer.Create(OnSuperSellSingleTimeCountDown, 1, remainingTime);
                }
                else
                {
                    m_SuperSellSingleTimer.SetLoop(remainingTime);
                }
                m_SuperSellSingleTimer.ReStart();
                m_Btn_SuperSellSingle.gameObject.SetActive(true);
                OnSuperSellSingleTimeCountDown();
            }
            else
            {
                m_SuperSellSingleTimer?.Stop();
                m_Btn_SuperSellSingle.gameObject.SetActive(false);
            }
        }
        else if (rType == ACTIVITY_TYPE_EVENT.FIVE_BLESSING_STATE)
        {
            // Five blessing reacts only outside the advanced version. Magical ruins, further down,
            // reacts only inside it, and space travel reacts in both.
            if (!Manager<LoginManager>.Instance.IsAdvancedVerSion)
            {
                int endTime = (int) obj;
                int serverTime = TimeManager.GetServerTime();
                int remainingTime = endTime - serverTime;
                if (remainingTime > 0)
                {
                    m_Btn_FiveBlessing.gameObject.SetActive(true);
                }
                else
                {
                    m_Btn_FiveBlessing.gameObject.SetActive(false);
                }
            }
        }
        else if (rType == ACTIVITY_TYPE_EVENT.AUTO_OPEN_ACTIVITY)
        {
            // Indices outside 0 to 9 are ignored. An inactive button produces a tip. Otherwise its
            // onClick is invoked as if pressed; for example, index 3 opens DungeonEnterPanel.
            var index = (int) obj;
            if (index < 0 || index >= m_ActivityBtns.Length)
            {
                return;
            }
            var button = m_ActivityBtns[index];
            if (!button.gameObject.activeSelf)
            {
                Manager<NotifyManager>.Instance.Tip("活动尚未开启");
                return;
            }
            button.onClick?.Invoke();
        }
        else if (rType == ACTIVITY_TYPE_EVENT.MagicalRuinsTime)
        {
            if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
            {
                int endTime = (int)obj;
                int serverTime = TimeManager.GetServerTime();
                int remainingTime = endTime - serverTime;
                if (remainingTime > 0)
                {
                    m_Btn_MagicalRuins.gameObject.SetActive(true);
                }
                else
                {
                    m_Btn_MagicalRuins.gameObject.SetActive(false);
                }
            }
        }
        else if (rType == ACTIVITY_TYPE_EVENT.SpaceTravelState)
        {
            int endTime = (int)obj;
            int serverTime = TimeManager.GetServerTime();
            int remainingTime = endTime - serverTime;
            if (remainingTime > 0)
            {
                m_Btn_SpaceTravel.gameObject.SetActive(true);
            }
            else
            {
                m_Btn_SpaceTravel.gameObject.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Shows the custom service dot when any entry of SupportManager.m_RedDotDict is true. An empty
    /// dictionary hides it.
    /// </summary>
    private void OnCustomEventCallback(GMCHAT_EVENT type, object obj)
    {
        if (type == GMCHAT_EVENT.RED_DOT)
        {
            var redDotDict = Manager<SupportManager>.Instance.m_RedDotDict;
            bool isReadDot = false;
            foreach (var kv in redDotDict)
            {
                if (kv.Value)
                {
                    isReadDot = true;
                    break;
                }
            }
            m_Btn_Custom.transform.Find("dot").gameObject.SetActive(isReadDot);
        }
    }

    /// <summary>
    /// Created lazily by the seven-day branch and destroyed in OnDestroy.
    /// </summary>
    Timer m_SevenDayTime;

    /// <summary>
    /// Shows days, hours and minutes and drops the seconds. For example, 90061 s displays as
    /// 01:01:01.
    /// </summary>
    private void OnTimeCall()
    {
        var timeSpan = System.TimeSpan.FromSeconds(m_SevenDayTime.CurLoopTimes);
        m_Txt_SevenDay.text = $"{timeSpan.Days:D2}:{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}";
    }

    Timer m_SuperSellTimer;

    /// <summary>
    /// Folds days into hours, so 90061 s displays as 25:01:01. Once CurLoopTimes reaches 0, it
    /// writes zeros, stops the timer and hides the button.
    /// </summary>
    private void OnSuperSellTimeCountDown()
    {
        if (m_SuperSellTimer.CurLoopTimes > 0)
        {
            var timeSpan = System.TimeSpan.FromSeconds(m_SuperSellTimer.CurLoopTimes);
            m_Txt_SuperSell.text = $"{timeSpan.Days * 24 + timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }
        else
        {
            m_Txt_SuperSell.text = "00:00:00";
            m_SuperSellTimer?.Stop();
            m_Btn_SuperSell.gameObject.SetActive(false);
        }
    }
    
    Timer m_SuperSellSingleTimer;

    /// <summary>
    /// Same countdown as OnSuperSellTimeCountDown, for the single-item sale label, timer and
    /// button.
    /// </summary>
    private void OnSuperSellSingleTimeCountDown()
    {
        if (m_SuperSellSingleTimer.CurLoopTimes > 0)
        {
            var timeSpan = System.TimeSpan.FromSeconds(m_SuperSellSingleTimer.CurLoopTimes);
            m_Txt_SuperSellSingle.text = $"{timeSpan.Days * 24 + timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }
        else
        {
            m_Txt_SuperSellSingle.text = "00:00:00";
            m_SuperSellSingleTimer?.Stop();
            m_Btn_SuperSellSingle.gameObject.SetActive(false);
        }
    }

    private void OnClickValidation()
    {
        UIManager.GetUIPanel<OtherPhoneCode>().Open();
    }

    #endregion
    
    /// <summary>
    /// 点击副本活动
    /// </summary>
    private void OnClickDungeonEnterCallback()
    {
        UIManager.GetUIPanel<DungeonEnterPanel>().Open();
    }

    private void OnClickPVPSkyCallback()
    {
        Manager<ActivityManager>.Instance.OpenActivity(15);
    }

    private void OnClickWholePeopleCallback()
    {
        Manager<ActivityManager>.Instance.OpenActivity(20);
    }

    /// <summary>
    /// 点击变身吞噬
    /// </summary>
    private void OnClickMonsterSacrifice()
    {
        // Sends the request with the selected player's uid and -1 for both remaining arguments.
        Manager<ActivityManager>.Instance.SendMonsterSacrifice("获取数据", PlayerDataHolder.SelectPlayerUid,-1,-1);
    }

    /// <summary>
    /// 点击变身培育
    /// </summary>
    private void OnClickMonsterBreed()
    {
        Manager<ActivityManager>.Instance.SendMonsterBreedMsg("获取数据", PlayerDataHolder.SelectPlayerUid,-1);
    }
    
    private void OnClickSuperSellBtn() {
        Manager<ActivityManager>.Instance.SendSuperSellMsg("商品列表", PlayerDataHolder.SelectPlayerUid,-1);
    }

    private void OnClickSuperSellSingleBtn() {
        Manager<ActivityManager>.Instance.SendSuperSellSingle("商品列表", PlayerDataHolder.SelectPlayerUid, -1);
    }

    private void OnClickPetSolderCallback()
    {
        // Without bond data for the selected player, a tip is shown and the panel stays closed.
        var call = Manager<PetManager>.Instance.GetPetBondDataByUid(PlayerDataHolder.SelectPlayerUid);
        if (call == null)
        {
            Manager<NotifyManager>.Instance.Tip("暂无数据，请联系客服");
            return;
        }

        UIManager.GetUIPanel<PetSolderPanel>().Open(call);
    }

    private void OnClickCustom()
    {
        UIManager.GetUIPanel<GMChatPanel>().Open();
    }
    
    private void OnClickFiveBlessingCallback()
    {
        // Five blessing, magical ruins and space travel each send a request for the selected
        // player. Note that SendMagicalRuins takes the uid before the command string.
        Manager<ActivityManager>.Instance.SendFiveBlessing("活动信息",PlayerDataHolder.SelectPlayerUid, 0, "");
    }

    private void OnClickMagicalRuinsCallback()
    {
        Manager<ActivityManager>.Instance.SendMagicalRuins(PlayerDataHolder.SelectPlayerUid, "活动信息", 0, 0);
    }

    private void OnClickSpaceTravelCallback()
    {
        Manager<ActivityManager>.Instance.SendSpaceMsg("活动信息", PlayerDataHolder.SelectPlayerUid, 0);
    }
}
