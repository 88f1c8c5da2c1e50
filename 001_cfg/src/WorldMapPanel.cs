/*
 * Shows a zoomable, scrollable map of a chosen floor or, when MapManager reports a nonzero current
 * map id, a generated mini map texture, and turns clicks on either into movement requests for the
 * player entity. OnShow wires the buttons, slider and events, then initMap and LoadMap pick the
 * view, load the map sprite and rebuild pooled icon and place-list entries for that floor.
 * GamePositionToMap and MapPositionToGame convert between tile coordinates and map-image positions
 * through mapOffset, the slider zoom and the config InitZoom, so LoadMap must set these before any
 * marker is placed. Path and location events from the player's walk system keep the path markers,
 * the target marker and the self marker in step, and the static mapViewlockFlag decides whether
 * the view follows the player. OnDestroy drops pooled entries and resets the state so the next
 * show starts fresh.
 */
using cfg;
using cfg.Map;
using DG.Tweening;
using Moli;
using SuperScrollView;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Supplies GetResPath, InitGeneralObjects and ClearGeneralObjects next to the UIPanel overrides
/// OnShow, Update and OnDestroy that carry the panel behaviour.
/// </summary>
public class WorldMapPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Returned by GetResPath as the prefab address for this panel.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/worldmappanel/worldmappanel.prefab";
    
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
    public GameObject m_Obj_Default;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_WorldWin;
    public Image m_Img_Island01;
    public Image m_Img_Island02;
    public Image m_Img_Island03;
    public Image m_Img_Island04;
    public Image m_Img_Island05;
    public Image m_Img_Island06;
    public Image m_Img_Island07;
    public CustomButton m_Btn_AreaMap;
    public GameObject m_Obj_MiniWin;
    public RawImage m_RImg_MiniMapImage;
    public GameObject m_Obj_MiniTarget;
    public CustomButton m_Btn_ListButtonInMini;
    public CustomButton m_Btn_ReturnButtonInMini;
    public GameObject m_Obj_OtherWin;
    public GameObject m_Obj_ChildWin;
    public CustomScrollRect m_URollv_MapScrollView;
    public Image m_Img_Map;
    public RectTransform m_Tran_PathPointsPool;
    public RectTransform m_Tran_MapObjectConnect;
    public GameObject m_Obj_SelfPlayer;
    public TextMeshProUGUI m_Txt_Coordinate;
    public GameObject m_Obj_TargetPlayer;
    public GameObject m_Obj_PathPoints;
    public Com_WorldMapIconBtn m_Com_WorldMapIconBtn;
    public GameObject m_Obj_Empty;
    public GameObject m_Obj_Operate;
    public Slider m_USld_OperateSlider;
    public CustomButton m_Btn_OperateAdd;
    public CustomButton m_Btn_OperateCut;
    public CustomButton m_Btn_ListButton;
    public CustomButton m_Btn_ReturnButton;
    public Button m_Btn_RightArrow;
    public GameObject m_Obj_TipsMapList;
    public ScrollRect m_URollv_TipsMapListScrollView;
    public Com_PageSecondBtn m_Com_MapListName;
    public Button m_Btn_LeftArrow;
    public TextMeshProUGUI m_Txt_Name;
    public Com_Currency m_Currency;
    public GameObject m_Obj_NavigateWin;
    public GameObject m_Obj_NavigateMain;
    public TextMeshProUGUI m_Txt_NavigateName;
    public TextMeshProUGUI m_Txt_NavigateXY;
    public CustomButton m_Btn_NavigateSubmit;
    public CustomButton m_Btn_TransmitSubmit;
     public string GetResPath()
     {
        return RESPATH;
     }

    /// <summary>
    /// Looks up the ReferenceCollector on the given object and fills the fields from it; when the
    /// object has none, nothing is assigned and the fields keep their previous values.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();

        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }


    /// <summary>
    /// Fills each field from a fixed slot of ReferenceMap, so slots 0 to 55 must stay in exactly
    /// this order in the prefab's collector; an `as` cast gives null when a slot holds another
    /// type, which only surfaces later as a null reference. Slots 10, 35, 46 and 49 hold ExportUI
    /// entries that are wrapped in newly created sub-components.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Obj_Default = objs[9] as GameObject;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
        m_Obj_WorldWin = objs[11] as GameObject;
        m_Img_Island01 = objs[12] as Image;
        m_Img_Island02 = objs[13] as Image;
        m_Img_Island03 = objs[14] as Image;
        m_Img_Island04 = objs[15] as Image;
        m_Img_Island05 = objs[16] as Image;
        m_Img_Island06 = objs[17] as Image;
        m_Img_Island07 = objs[18] as Image;
        m_Btn_AreaMap = objs[19] as CustomButton;
        m_Obj_MiniWin = objs[20] as GameObject;
        m_RImg_MiniMapImage = objs[21] as RawImage;
        m_Obj_MiniTarget = objs[22] as GameObject;
        m_Btn_ListButtonInMini = objs[23] as CustomButton;
        m_Btn_ReturnButtonInMini = objs[24] as CustomButton;
        m_Obj_OtherWin = objs[25] as GameObject;
        m_Obj_ChildWin = objs[26] as GameObject;
        m_URollv_MapScrollView = objs[27] as CustomScrollRect;
        m_Img_Map = objs[28] as Image;
        m_Tran_PathPointsPool = objs[29] as RectTransform;
        m_Tran_MapObjectConnect = objs[30] as RectTransform;
        m_Obj_SelfPlayer = objs[31] as GameObject;
        m_Txt_Coordinate = objs[32] as TextMeshProUGUI;
        m_Obj_TargetPlayer = objs[33] as GameObject;
        m_Obj_PathPoints = objs[34] as GameObject;
        // The icon template from slot 35 serves only as the object refreshMapObject clones for
        // each map icon.
        m_Com_WorldMapIconBtn = new Com_WorldMapIconBtn();
        m_Com_WorldMapIconBtn.InitGeneralObjects(objs[35] as ExportUI);
        m_Obj_Empty = objs[36] as GameObject;
        m_Obj_Operate = objs[37] as GameObject;
        m_USld_OperateSlider = objs[38] as Slider;
        m_Btn_OperateAdd = objs[39] as CustomButton;
        m_Btn_OperateCut = objs[40] as CustomButton;
        m_Btn_ListButton = objs[41] as CustomButton;
        m_Btn_ReturnButton = objs[42] as CustomButton;
        m_Btn_RightArrow = objs[43] as Button;
        m_Obj_TipsMapList = objs[44] as GameObject;
        m_URollv_TipsMapListScrollView = objs[45] as ScrollRect;
        // The list-entry template from slot 46 is cloned the same way by RefreshTransPoint.
        m_Com_MapListName = new Com_PageSecondBtn();
        m_Com_MapListName.InitGeneralObjects(objs[46] as ExportUI);
        m_Btn_LeftArrow = objs[47] as Button;
        m_Txt_Name = objs[48] as TextMeshProUGUI;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[49] as ExportUI);
        m_Obj_NavigateWin = objs[50] as GameObject;
        m_Obj_NavigateMain = objs[51] as GameObject;
        m_Txt_NavigateName = objs[52] as TextMeshProUGUI;
        m_Txt_NavigateXY = objs[53] as TextMeshProUGUI;
        m_Btn_NavigateSubmit = objs[54] as CustomButton;
        m_Btn_TransmitSubmit = objs[55] as CustomButton;
    }
     
    /// <summary>
    /// Drops every reference set by InitGeneralObjects, letting the four nested sub-components
    /// clear theirs first; it must not run before InitGeneralObjects, or those nested calls hit
    /// null.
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
        m_Obj_Default = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_WorldWin = null;
        m_Img_Island01 = null;
        m_Img_Island02 = null;
        m_Img_Island03 = null;
        m_Img_Island04 = null;
        m_Img_Island05 = null;
        m_Img_Island06 = null;
        m_Img_Island07 = null;
        m_Btn_AreaMap = null;
        m_Obj_MiniWin = null;
        m_RImg_MiniMapImage = null;
        m_Obj_MiniTarget = null;
        m_Btn_ListButtonInMini= null;
        m_Btn_ReturnButtonInMini=null;
        m_Obj_OtherWin= null;
        m_Obj_ChildWin= null;
        m_URollv_MapScrollView= null;
        m_Img_Map= null;
        m_Tran_PathPointsPool= null;
        m_Tran_MapObjectConnect= null;
        m_Obj_SelfPlayer= null;
        m_Txt_Coordinate= null;
        m_Obj_TargetPlayer= null;
        m_Obj_PathPoints= null;
        m_Com_WorldMapIconBtn.ClearGeneralObjects();
        m_Com_WorldMapIconBtn = null;
        m_Obj_Empty= null;
        m_Obj_Operate= null;
        m_USld_OperateSlider= null;
        m_Btn_OperateAdd= null;
        m_Btn_OperateCut= null;
        m_Btn_ListButton= null;
        m_Btn_ReturnButton= null;
        m_Btn_RightArrow= null;
        m_Obj_TipsMapList= null;
        m_URollv_TipsMapListScrollView= null;
        m_Com_MapListName.ClearGeneralObjects();
        m_Com_MapListName= null;
        m_Btn_LeftArrow= null;
        m_Txt_Name= null;
        m_Currency.ClearGeneralObjects();
        m_Currency= null ;
        m_Obj_NavigateWin= null;
        m_Obj_NavigateMain= null;
        m_Txt_NavigateName= null;
        m_Txt_NavigateXY= null;
        m_Btn_NavigateSubmit= null;
        m_Btn_TransmitSubmit= null;
    }


    /// <summary>
    /// Filled by SetIslandImgs in the fixed order of the seven island images; the array index
    /// decides which map id a click opens.
    /// </summary>
    private Image[] m_islandImages;
    /// <summary>
    /// Scale handed to the mini map generator whenever a tile becomes a mini map position or the
    /// reverse; being static, all instances share it.
    /// </summary>
    public static float largeMapMarkPostionScale = 1;
    /// <summary>
    /// Pixel size of the loaded sprite at 100% zoom; refreshMapZoom multiplies these by the slider
    /// value over 100.
    /// </summary>
    private float mapImageWidth;
    private float mapImageHight;
    /// <summary>
    /// Floor whose sprite is loaded; LoadMap reloads the sprite and zoom only when a different id
    /// arrives, and OnDestroy sets -1 so the next show reloads.
    /// </summary>
    private int nowMapId;
    /// <summary>
    /// Target tile from the last map, icon or list click, read later by gotoTarget and
    /// TransmitTarget.
    /// </summary>
    private int nowMapX;
    private int nowMapY;
    //zoom双代表缩放比例，zoomRate代表配置的倍率和我们具体的缩放的倍率
    private float nowZoom;
    /// <summary>
    /// Slider value over 100, so 60 gives 0.6; configInitZoomRate is 1 / InitZoom of the loaded
    /// config.
    /// </summary>
    private float nowZoomRate;
    private float configInitZoomRate;
    private WorldMapConfig mapConfig;
    /// <summary>
    /// Pixel shift between the sprite origin and the map centre, set in LoadMap; both coordinate
    /// conversions depend on it.
    /// </summary>
    private Vector2 mapOffset;
    /// <summary>
    /// Pools of reusable entries; those past the current floor's count are hidden, not destroyed.
    /// </summary>
    private List<Com_WorldMapIconBtn> m_WorldMapIconList;
    private List<Com_PageSecondBtn> m_TipsMapList;
    /// <summary>
    /// List and floor from the last RefreshTransPoint that found entries; the list buttons read
    /// them at click time, not at creation.
    /// </summary>
    private List<cfg.Map.WorldMapInfoConfig> tipsMapInfo;
    private int tipsMapFloor;
    private CharacterEntity playerEntity;
    private List<NavigatePoint> navigatePoints;
    private RectTransform targetRectTrans;
    private RectTransform curPlayerRectTrans;

    /// <summary>
    /// Request id of the last MoveTo started from this panel, -1 before any.
    /// </summary>
    private int curRequestId = -1;
    /// <summary>
    /// Path from the walk system, null while no path is known; refreshNavgatePoint draws markers
    /// from it.
    /// </summary>
    private List<Vector2Int> curPathNodes;
    /// <summary>
    /// Highest path node index already reached; markers at or before it stay hidden, and -1 means
    /// none reached yet.
    /// </summary>
    private int curReachNodeIndex = -1;
    /// <summary>
    /// True while the generated mini map is shown instead of the sprite map; most handlers branch
    /// on it.
    /// </summary>
    private bool isMiniMap;
    /// <summary>
    /// While true, each location change centres the content on the player and Update lifts the
    /// elastic limits; gotoTarget sets it, and drags and map, icon or list clicks clear it.
    /// </summary>
    public static bool mapViewlockFlag = false;

    public WorldMapPanel() : base(EUILayer.Middle, repelType: EUIRepelType.BlockAll, closeType: EUIRepelType.CloseSelf | EUIRepelType.CloseOthers)
    {
        customRepelGroupId = 511;
    }
    /// <summary>
    /// Wires listeners and builds the view first, then subscribes to walk and location events and
    /// replays the path already under way, so markers appear without waiting for the next event.
    /// </summary>
    protected override void OnShow()
    {
        NeedUpdate = true;
        // Cached because refreshNavgatePoint and onPlayerLocationChange move these two markers on
        // every path or location change.
        targetRectTrans = m_Obj_TargetPlayer.transform as RectTransform;
        curPlayerRectTrans = m_Obj_SelfPlayer.transform as RectTransform;

        playerEntity = Manager<PlayerManager>.Instance.playerEntity;
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);

        // After a map finishes loading the view is rebuilt for MapManager's current floor; the id
        // passed by the event is not used.
        TrustEventHandle(SingletonExt<EventCenter>.Instance.EndLoadMap
                .Add((mapId) =>
                {
                    refreshMapFloor(mapId);
                }));

        m_WorldMapIconList = new List<Com_WorldMapIconBtn>();
        m_TipsMapList = new List<Com_PageSecondBtn>();

        // The large mini map texture is shown unscaled, and clicks on it go through an added
        // EventTrigger to OnLargeMapClick.
        m_RImg_MiniMapImage.texture = Manager<MiniMapManager>.Instance.MiniMapGenerator.largeMiniMapTextureToDraw;
        m_RImg_MiniMapImage.transform.localScale = Vector3.one;
        var miniMapTrigger = m_RImg_MiniMapImage.gameObject.AddComponent<EventTrigger>();
        var entry = new EventTrigger.Entry() {
            eventID = EventTriggerType.PointerClick
        };
        entry.callback.AddListener(OnLargeMapClick);
        miniMapTrigger.triggers.Add(entry);

        SetIslandImgs();
        // Each press raises the zoom slider by 10 and caps it at 100; the cut button below lowers
        // it by 10 and floors it at minValue, which LoadMap takes from MinZoom.
        m_Btn_OperateAdd.onClick.AddListener(()=>{
            m_USld_OperateSlider.value += 10;
            if(m_USld_OperateSlider.value > 100) {
                m_USld_OperateSlider.value = 100;
            }
        });
        m_Btn_OperateCut.onClick.AddListener(()=>{
            m_USld_OperateSlider.value -= 10;
            if(m_USld_OperateSlider.value < m_USld_OperateSlider.minValue) {
                m_USld_OperateSlider.value = m_USld_OperateSlider.minValue;
            }
        });
        // Every slider change rescales the map and moves all markers through onZoomChange.
        m_USld_OperateSlider.onValueChanged.AddListener(onZoomChange);
        m_Img_Map.GetComponent<ClickEventListener>().SetClickEventHandler1(OnMapClick);
        m_Btn_NavigateSubmit.onClick.AddListener(gotoTarget);
        m_Btn_TransmitSubmit.onClick.AddListener(TransmitTarget);

        // The transmit button shows only in the advanced version while PlayCardTime is still later
        // than the server time; the navigate button shows in every case.
        if(Manager<LoginManager>.Instance.IsAdvancedVerSion)
        {
            if(PlayerDataHolder.playerData.PlayCardTime - TimeManager.GetServerTime() > 0)
            {
                m_Btn_NavigateSubmit.gameObject.SetActive(true);
                m_Btn_TransmitSubmit.gameObject.SetActive(true);
            }
            else
            {
                m_Btn_NavigateSubmit.gameObject.SetActive(true);
                m_Btn_TransmitSubmit.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Btn_NavigateSubmit.gameObject.SetActive(true);
            m_Btn_TransmitSubmit.gameObject.SetActive(false);
        }


        // Calls initMap with no id, which reopens MapManager's current floor.
        m_Btn_AreaMap.onClick.AddListener(()=>{
            initMap();
        });

        m_Btn_ListButton.onClick.AddListener(()=>{
            m_Obj_NavigateWin.SetActive(false);
            m_Obj_TipsMapList.SetActive(true);
        });

        m_Btn_ListButtonInMini.onClick.AddListener(()=>{
            m_Obj_NavigateWin.SetActive(false);
            m_Obj_TipsMapList.SetActive(true);
        });

        // The arrows only open or close the place list.
        m_Btn_RightArrow.onClick.AddListener(()=>{
            m_Obj_TipsMapList.SetActive(true);
        });
        m_Btn_LeftArrow.onClick.AddListener(()=>{
            m_Obj_TipsMapList.SetActive(false);
        });


        // Both return buttons go back to the island overview, set the title text directly and
        // close the popup and the list.
        m_Btn_ReturnButton.onClick.AddListener(()=>{
            m_Txt_Name.text = "世界地图";
            m_Obj_WorldWin.SetActive(true);
            m_Obj_OtherWin.SetActive(false);
            m_Obj_NavigateWin.SetActive(false);
            m_Obj_TipsMapList.SetActive(false);
        });

        m_Btn_ReturnButtonInMini.onClick.AddListener(()=>{
            m_Txt_Name.text = "世界地图";
            m_Obj_WorldWin.SetActive(true);
            m_Obj_MiniWin.SetActive(false);
            m_Obj_NavigateWin.SetActive(false);
            m_Obj_TipsMapList.SetActive(false);
        });
        // A drag releases the follow lock and closes the navigate popup.
        m_URollv_MapScrollView.BeginDrag = () =>
        {
            mapViewlockFlag = false;
            m_Obj_NavigateWin.SetActive(false);
            return true;
        };
        // Must run before the path replay below, since refreshNavgatePoint reads isMiniMap,
        // mapConfig and the zoom that LoadMap sets.
        initMap();

        TrustEventHandle(playerEntity.walkSys.OnPathNodesChange.Add(onPathNodesChange));
        TrustEventHandle(playerEntity.walkSys.OnPathNodeReach.Add(onPathNodeReachChange));
        TrustEventHandle(playerEntity.AddLocationListener(onPlayerLocationChange));
        navigatePoints = new List<NavigatePoint>();
        var pathNodes = playerEntity.walkSys.GetCurPathNodes();
        var requestId = playerEntity.walkSys.GetCurPathRequestId();
        // A request id of 0 counts as no request; pathNodes[pathNodeIndex] expects the walk
        // system's current index to lie inside the node list.
        if(pathNodes != null && requestId != 0)
        {
            // Builds markers for all nodes, then hides those up to the node already reached.
            onPathNodesChange(requestId, pathNodes);
            var pathNodeIndex = playerEntity.walkSys.GetCurPathNodeIndex();
            onPathNodeReachChange(0, pathNodeIndex, pathNodes[pathNodeIndex]);
        }
        // Places the self marker and coordinate text once; later moves arrive through the location
        // listener.
        onPlayerLocationChange(playerEntity.location);

    }
    /// <summary>
    /// Starts pathfinding to the stored target and turns on the follow lock; the casts keep only
    /// the low 16 bits in the default unchecked context, so the values must lie within 0 to 65535.
    /// </summary>
    private void gotoTarget() {
        m_Obj_NavigateWin.SetActive(false);
        var targetPoint = new MapPoint((ushort)nowMapId,(ushort) nowMapX, (ushort)nowMapY);
        mapViewlockFlag = true;
        curRequestId = playerEntity.MoveTo(targetPoint);
        Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(curRequestId);
        Manager<PlayerManager>.Instance.ShowMapNavgate(curRequestId);
    }

    /// <summary>
    /// Checks the stored x and y with MapManager.IsWalkable, without the shown map id; only a
    /// walkable tile sends the request, clears path navigation and closes the panel, otherwise
    /// nothing changes.
    /// </summary>
    private void TransmitTarget()
    {
        Vector2Int targetPos = new Vector2Int(nowMapX,nowMapY);

        if(MonoSingleton<MapManager>.instance.IsWalkable(targetPos))
        {
            Manager<ActivityManager>.Instance.SendActivityXY("瞬间移动",PlayerDataHolder.MainPlayerUid,nowMapX,nowMapY);
            MonoSingleton<MapManager>.instance.SetPathNavigate(null);
            m_Obj_NavigateWin.SetActive(false);
            Close();
        }
    }

    /// <summary>
    /// refreshMapZoom uses the new value directly, but nowZoom and nowZoomRate must change before
    /// the markers move, since refreshMapObject, refreshNavgatePoint and onPlayerLocationChange
    /// read them. Example: value 50 on a 2000x1000 sprite gives 1000x500 content and nowZoomRate
    /// 0.5.
    /// </summary>
    private void onZoomChange(float value)
    {
        refreshMapZoom(value);
        nowZoom = value;
        nowZoomRate = value* 1/100;
        refreshMapObject(1);
        if(curPathNodes != null)
        {
            refreshNavgatePoint();
        }
        onPlayerLocationChange(playerEntity.location);

    }

    /// <summary>
    /// Clears the pooled sub-components and resets the zoom, path and target state so a later show
    /// rebuilds from nothing.
    /// </summary>
    protected override void OnDestroy()
    {
        nowMapId = -1;
        if (m_WorldMapIconList!=null)
        {
            foreach (var icon in m_WorldMapIconList)
            {
                icon.ClearGeneralObjects(); 
            }
            m_WorldMapIconList = null;
        }

        if (m_TipsMapList!=null)
        {
            foreach (var mapList in m_TipsMapList)
            {
                mapList.ClearGeneralObjects();
            }
            m_TipsMapList = null;
        }
        mapImageWidth = 0;
        mapImageHight = 0;
        nowMapX = 0;
        nowMapY = 0;
        nowZoom = 0;
        nowZoomRate = 0;
        configInitZoomRate = 0;
        m_islandImages = null;
        mapConfig = null;
        playerEntity = null;
        navigatePoints = null;
        targetRectTrans = null;
        curPlayerRectTrans = null;

        curRequestId = -1;
        curPathNodes = null;
        curReachNodeIndex = -1;
    }

    /// <summary>
    /// Gathers the seven island images and gives each button a handler that opens a fixed map id
    /// through initMap.
    /// </summary>
    private void SetIslandImgs()
    {
        m_islandImages = new Image[7];
        m_islandImages[0] = m_Img_Island01;
        m_islandImages[1] = m_Img_Island02;
        m_islandImages[2] = m_Img_Island03;
        m_islandImages[3] = m_Img_Island04;
        m_islandImages[4] = m_Img_Island05;
        m_islandImages[5] = m_Img_Island06;
        m_islandImages[6] = m_Img_Island07;
        for(int i = 0;i < m_islandImages.Length;i++)
        {
            int index = i;
            // With a threshold of 0.01, clicks on pixels whose alpha is below it miss the image,
            // so overlapping islands react only where drawn; Unity needs a readable sprite texture
            // for this.
            m_islandImages[i].alphaHitTestMinimumThreshold = 0.01f;
            var button = m_islandImages[i].GetComponent<Button>();
            // Clearing first keeps repeated shows from stacking handlers on the same button.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(()=>{
                // index is copied per iteration, so each closure keeps its own island position
                // instead of the loop's final value.
                int mapId = 0;
                switch(index){
                    case 0 : 
                        mapId = 33000; break;
                    case 1 : 
                         mapId = 30001;break;
                    case 2 : 
                         mapId = 400;break;
                    case 3 : 
                         mapId = 43000;break;
                    case 4 : 
                         mapId = 100;break;
                    case 5 : 
                         mapId = 30002;break;
                    case 6 : 
                         mapId = 300;break;
                }
                initMap(mapId);
            });
        }
    }

    /// <summary>
    /// Reloads only while the panel's object is active, always using MapManager's current floor and
    /// map id.
    /// </summary>
    private void refreshMapFloor(int mapId)
    {
        if(gameObject.activeSelf)
        {
            LoadMap(MonoSingleton<MapManager>.instance.currentFloor,MonoSingleton<MapManager>.instance.currentMapID);
        }
    }
    /// <summary>
    /// Sizes both the scroll content and the image to the sprite size times value / 100; at the
    /// slider minimum the content also snaps back to the origin.
    /// </summary>
    private void refreshMapZoom(float value)
    {
        Vector2 size = new Vector2(mapImageWidth *value/100 , mapImageHight *value/100);
        m_URollv_MapScrollView.content.sizeDelta = size;
        m_Img_Map.GetComponent<RectTransform>().sizeDelta = size;
        if(value == m_USld_OperateSlider.minValue)
        {
            m_URollv_MapScrollView.content.anchoredPosition = new Vector2(0,0);
        }

    }

    /// <summary>
    /// Turns a click on the map image into a tile and opens the navigate popup for it; in the
    /// sprite view nothing happens when no sprite is loaded.
    /// </summary>
    private void OnMapClick(UnityEngine.EventSystems.BaseEventData eventData)
    {
        if (!isMiniMap && m_Img_Map.sprite == null)
            return;

        PointerEventData pointerDate = eventData as PointerEventData;
        Vector2 viewlockPos;
        Vector2 mapPos;
        //鼠标点击在图片的局部坐标
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Img_Map.rectTransform,pointerDate.position,UIManager.UICamera, out mapPos);
        // The scroll-view local point positions the popup where the click landed.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_URollv_MapScrollView
        .GetComponent<RectTransform>(),pointerDate.position,UIManager.UICamera, out viewlockPos);
        m_Obj_NavigateMain.GetComponent<RectTransform>().anchoredPosition = viewlockPos + new Vector2(-21.881f,0);
        // Example: with mapOffset (1000,-500), zoom 100 and InitZoom 1, a click at image point
        // (-968,524) gives (32,24) after the offset, which is tile step (1,0); on a 200x100 map
        // that is tile (101,50).
        Vector2Int pos = MapPositionToGame(mapConfig.Width,mapConfig.Height,mapPos,nowZoom / 100,1/mapConfig.InitZoom);
        m_Obj_NavigateWin.SetActive(true);
        mapViewlockFlag = false;
        m_Txt_NavigateName.text = m_Txt_Name.text;
        m_Txt_NavigateXY.text = string.Format("({0},{1})",pos.x,pos.y);
        // Stored so the navigate and transmit buttons act on this tile.
        nowMapX = pos.x;
        nowMapY = pos.y;
    }

    /// <summary>
    /// Type 0 rebuilds the icons for nowMapId; type 1 only repositions icons already shown, after a
    /// zoom change.
    /// </summary>
    private void refreshMapObject(int type){
        switch(type){
            //0代表初始化
            case 0: 
                foreach (var item in m_WorldMapIconList)
                {
                    item.collector.gameObject.SetActive(false);
                    item.isShow = false;
                }
                var mapInfoDic = Manager<MiniMapManager>.Instance.MapInfoDic;
                if(mapInfoDic.ContainsKey(nowMapId))
                {
                    var list = mapInfoDic[nowMapId];
                    for(int i= 0;i < list.Count;i++){
                        Com_WorldMapIconBtn temp;
                        int index = i;
                        // Reuses the pooled entry at the same index or clones the template under
                        // m_Tran_MapObjectConnect; OnClickWarpPoint later finds icons by child
                        // index under that parent.
                        if(m_WorldMapIconList.Count > i){
                            temp = m_WorldMapIconList[i];
                        }
                        else{
                            temp = new Com_WorldMapIconBtn();
                            var prefab = GameObject.Instantiate(m_Com_WorldMapIconBtn.collector,m_Tran_MapObjectConnect);
                            temp.InitGeneralObjects(prefab);
                            m_WorldMapIconList.Add(temp);
                        } 
                        temp.collector.gameObject.SetActive(true);
                        temp.isShow = true;
                        temp.SetWorldMapInfo(list[index]);
                        //(12.3,15.7)是一个修正值
                        temp.m_selfRect.anchoredPosition = GamePositionToMap(mapConfig.Width,mapConfig.Height,new Vector2Int(list[index].X,list[index].Y),nowZoom/100,1/mapConfig.InitZoom) + new Vector2(-12.3f,15.7f);
                        temp.CheckIconActive(nowZoom, mapConfig.NormalZoom, false);
                        // Places the popup at the icon: its world position goes to screen and then
                        // to image-local space, plus a quarter of its width, a fixed shift and the
                        // content offset; the icon's tile becomes the target.
                        temp.m_button.onClick.AddListener(()=>{
         
                            m_Obj_NavigateWin.SetActive(true);
                            mapViewlockFlag = false;
                            m_Txt_NavigateName.text = list[index].Name;
                            m_Txt_NavigateXY.text = "(" + list[index].X.ToString() +","+ list[index].Y.ToString() + ")";
                            Vector2 localPos;
                            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Img_Map.rectTransform,RectTransformUtility.WorldToScreenPoint(UIManager.UICamera,temp.m_selfRect.position),UIManager.UICamera,out localPos);
                            m_Obj_NavigateMain.GetComponent<RectTransform>().anchoredPosition =  localPos +  new Vector2(temp.m_selfRect.sizeDelta.x/4-21.881f,30) + m_URollv_MapScrollView.content.anchoredPosition;
                            nowMapX = list[index].X;
                            nowMapY = list[index].Y;
                        });
                    }
                }
                break;
            case 1:
                for(int j = 0;j < m_WorldMapIconList.Count;j++)
                {
                    var item = m_WorldMapIconList[j];
                    if(item.isShow)
                    {
                        //重绘
                        item.m_selfRect.anchoredPosition = GamePositionToMap(mapConfig.Width,mapConfig.Height,new Vector2Int(item.X,item.Y),nowZoom/100,1/mapConfig.InitZoom);
                        item.CheckIconActive(nowZoom, mapConfig.NormalZoom, true);
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Runs after a list click and waits five frame-times plus the end of a frame, so the positions
    /// it reads come after the content move OnClickWarpPoint made just before; then it fills the
    /// popup as an icon click does.
    /// </summary>
    private IEnumerator ShowNavigate(List<cfg.Map.WorldMapInfoConfig> item,int index,RectTransform temp)
    {   
        yield return new WaitForSeconds(Time.deltaTime*5);
        yield return new WaitForEndOfFrame();
        m_Obj_TipsMapList.SetActive(false);
        m_Obj_NavigateWin.SetActive(true);
        mapViewlockFlag = false;
        m_Txt_NavigateName.text = item[index].Name;
        m_Txt_NavigateXY.text = "(" + item[index].X.ToString() +","+ item[index].Y.ToString() + ")";
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Img_Map.rectTransform,RectTransformUtility.WorldToScreenPoint(UIManager.UICamera,temp.position),UIManager.UICamera,out localPoint);
        m_Obj_NavigateMain.GetComponent<RectTransform>().anchoredPosition =  localPoint +  new Vector2(temp.sizeDelta.x/4-21.881f,30) + m_URollv_MapScrollView.content.anchoredPosition;                        
        nowMapX = item[index].X;
        nowMapY = item[index].Y;
    }

    /// <summary>
    /// id is the floor to show and typeid MapManager's map id; the sprite view is used only when a
    /// config exists for id and typeid is 0, otherwise the mini map is generated.
    /// </summary>
    private void LoadMap(int id,int typeid){
        m_Obj_WorldWin.SetActive(false);

        // The list button follows whether the floor has place entries.
        if(Manager<MiniMapManager>.Instance.MapInfoDic.ContainsKey(id))
        {
            m_Btn_ListButton.gameObject.SetActive(true);
        }
        else
        {
            m_Btn_ListButton.gameObject.SetActive(false);
        }

        var config = Manager<ConfigManager>.Instance.GetTbWorldMapConfig().GetOrDefault(id);
        if(config !=null && typeid == 0)
        {
            isMiniMap = false;
            m_Txt_Name.text = config.Name;
            // Sprite, zoom and icons are rebuilt only for a new id; reopening the same id keeps
            // the current zoom and scroll.
            if(nowMapId != id)
            {
                mapConfig = config;
                configInitZoomRate = 1 / mapConfig.InitZoom;
                nowMapId = id;
                SpriteLoader.Get(m_Img_Map.gameObject).LoadSprite(string.Format("assets/res/art/ui/spritebg/map/worldmap/{0}.png", id));
                // With no sprite, the empty placeholder shows, zoom and list controls hide, and
                // the method returns before RefreshTransPoint and the popup reset below.
                if(m_Img_Map.sprite == null)
                {
                    m_Obj_Operate.SetActive(false);
                    m_Obj_Empty.SetActive(true);
                    m_Obj_OtherWin.SetActive(true);
                    m_Obj_MiniWin.SetActive(false);
                    m_Obj_ChildWin.SetActive(false);
                    m_Btn_ListButton.gameObject.SetActive(false);
                    m_Btn_RightArrow.gameObject.SetActive(false);
                    return;
                }
                mapImageWidth = m_Img_Map.sprite.rect.width;
                mapImageHight = m_Img_Map.sprite.rect.height;
                // Works out to (width/2 + OffsetX, -height/2 - OffsetY); a 2000x1000 sprite with
                // zero offsets gives (1000,-500).
                mapOffset = new Vector2(mapImageWidth / 2 , mapImageHight / 2) - new Vector2(-config.OffsetX , mapImageHight +  config.OffsetY);
                // Range MinZoom to 100, starting at 100; setting value raises onValueChanged only
                // if it changes, so nowZoom and nowZoomRate are set explicitly here.
                m_USld_OperateSlider.minValue = mapConfig.MinZoom;
                m_USld_OperateSlider.maxValue = 100;
                m_USld_OperateSlider.value = 100;
                nowZoom = m_USld_OperateSlider.value;
                nowZoomRate = nowZoom * 1/100;

                // A MinZoom of 0 hides the zoom controls.
                if(config.MinZoom == 0)
                {
                    m_Obj_Operate.SetActive(false);
                }
                else
                m_Obj_Operate.SetActive(true);
                // Icons are rebuilt after mapConfig, mapOffset and nowZoom are set above, because
                // their placement reads all three.
                refreshMapZoom(m_USld_OperateSlider.value);
                refreshMapObject(0);
            }
            else{
                if(m_Img_Map.sprite == null)
                {        
                    m_Obj_Operate.SetActive(false);
                    m_Obj_Empty.SetActive(true);
                    m_Obj_OtherWin.SetActive(true);
                    m_Obj_MiniWin.SetActive(false);
                    m_Obj_ChildWin.SetActive(false);
                    m_Btn_ListButton.gameObject.SetActive(false);
                    m_Btn_RightArrow.gameObject.SetActive(false);
                    return;
                }
            }
            m_Btn_ListButton.gameObject.SetActive(true);
            m_Btn_RightArrow.gameObject.SetActive(true);
            m_Obj_Empty.SetActive(false);
            m_Obj_MiniWin.SetActive(false);
            m_Obj_OtherWin.SetActive(true);
            m_Obj_ChildWin.SetActive(true);
        }
        else {
            // Mini map branch: the title comes from MapManager's current floor name and the target
            // mark stays hidden until a path is drawn.
            isMiniMap = true;
            m_Obj_ChildWin.SetActive(false);
            m_Obj_OtherWin.SetActive(false);
            m_Obj_MiniWin.SetActive(true);
            m_Obj_MiniTarget.SetActive(false);
            Manager<MiniMapManager>.Instance.GenerateMinMap(MAP_MIN_TYPE.LARGE);
            m_Txt_Name.text = MonoSingleton<MapManager>.instance.currentFloorName;

        }
        // Rebuilds the place list from the map being shown.
        RefreshTransPoint();
        m_Obj_NavigateWin.SetActive(false);
        m_Obj_TipsMapList.SetActive(false);

    }

   /// <summary>
   /// Turns a click on the mini map texture into a tile relative to the player's location and
   /// starts pathfinding straight away when the generator resolves it.
   /// </summary>
   private void OnLargeMapClick(UnityEngine.EventSystems.BaseEventData eventData)
    {
        PointerEventData pointerDate = eventData as PointerEventData;
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_RImg_MiniMapImage.rectTransform, pointerDate.position, UIManager.UICamera, out pos);
        Vector2Int mapPos;
        if (Manager<MiniMapManager>.Instance.MiniMapGenerator.CalculateWorldLocation(largeMapMarkPostionScale,pos, PlayerDataHolder.location, out mapPos))
        {
            // Keeps the tile inside the map; a size of (100,80) clamps x to 0..99 and y to 0..79.
            mapPos.Clamp(Vector2Int.zero, MonoSingleton<MapManager>.instance.currentMapData.size - Vector2Int.one);
            curRequestId = playerEntity.MoveTo(mapPos);
            Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(curRequestId);
            Manager<PlayerManager>.Instance.ShowMapNavgate(curRequestId);
        }
    }

    /// <summary>
    /// While the sprite view is open, the follow lock lets the content move unrestricted; otherwise
    /// the scroll view is elastic.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if(m_Obj_ChildWin.activeSelf)
        {
            if(mapViewlockFlag)
            {
                m_URollv_MapScrollView.movementType = ScrollRect.MovementType.Unrestricted;
            }
            else
            m_URollv_MapScrollView.movementType = ScrollRect.MovementType.Elastic;
        }
    }

    

    /// <summary>
    /// An id of 0 means MapManager's current floor; LoadMap always receives the current map id as
    /// typeid.
    /// </summary>
    private void initMap(int id = 0)
    {
        if(id == 0)
        {
            id = MonoSingleton<MapManager>.instance.currentFloor;
        }
        LoadMap(id, MonoSingleton<MapManager>.instance.currentMapID);

        // When the shown floor is the player's own, the content moves to minus the self marker's
        // position, so a marker at (300,-120) gives content (-300,120).
        if(nowMapId == MonoSingleton<MapManager>.instance.currentFloor && m_Obj_ChildWin.activeSelf)
        {
            var temp = m_Obj_SelfPlayer.GetComponent<RectTransform>();
            m_URollv_MapScrollView.content.anchoredPosition = new Vector2(temp.anchoredPosition.x * -1,temp.anchoredPosition.y*-1);
        }
        // Path markers show only when the shown floor is the player's current floor.
        m_Tran_PathPointsPool.gameObject.SetActive(id == MonoSingleton<MapManager>.instance.currentFloor);
    }

    /// <summary>
    /// 世界坐标转换成地图坐标
    /// </summary>
    private Vector2 GamePositionToMap(int mapWidth, int mapHeight, Vector2Int pos,float scale ,float mapSale)
    {
        // Each tile step in x adds (32,24) pixels and each step in y adds (32,-24), measured from
        // the map centre; the result is that sum times mapSale * scale, minus mapOffset * scale.
        // Example: tile (101,50) on a 200x100 map with both scales 1 and mapOffset (1000,-500)
        // gives (-968,524).
        var center = new Vector2Int(mapWidth / 2, mapHeight / 2);
        var relativePos = pos - center;
        Vector2Int mapX = new Vector2Int(32, 24);
        Vector2Int mapY = new Vector2Int(32, -24);
        return (mapX * relativePos.x + mapY * relativePos.y - mapOffset / mapSale) * mapSale * scale;
    }

    private Vector2Int MapPositionToGame(int mapWidth, int mapHeight, Vector2 pos, float scale ,float mapSale)
    {
        // Reverses GamePositionToMap: adds mapOffset * scale back, divides by scale * mapSale,
        // then solves x = px/64 + py/48 and y = px/64 - py/48 and rounds; (-968,524) returns
        // (101,50).
        var center = new Vector2Int(mapWidth / 2, mapHeight / 2);
        var newPos = (pos + mapOffset * scale) / (scale * mapSale);
        var temp  = new Vector2(newPos.x / 64 + newPos.y /48 ,newPos.x / 64 - newPos.y / 48);
        return center + Vector2Int.RoundToInt(temp);
    }


    /// <summary>
    /// 路线节点改变的时候，刷新路线标点
    /// </summary>
    private void onPathNodesChange(int requestId,List<Vector2Int> pathNodes)
    {
        // A new path resets the reached index so that every node can get a marker again.
        curPathNodes = pathNodes;
        curReachNodeIndex = -1;
        refreshNavgatePoint();

    }
    /// <summary>
    /// In the mini map only the final node is marked; in the sprite view markers are placed along
    /// the path, the target marker goes on the last node, and unused pooled markers are hidden.
    /// </summary>
    private void refreshNavgatePoint() {
        if(isMiniMap)
        {
            if(curPathNodes == null)
            {
                m_Obj_MiniTarget.SetActive(false);
            }
            else
            {
                m_Obj_MiniTarget.SetActive(true);
                m_Obj_MiniTarget.transform.localPosition=MiniMapGenerator.LocationToMiniMapPos(largeMapMarkPostionScale,curPathNodes[curPathNodes.Count - 1],playerEntity.location);
            }
        }
        else
        {

            int index=-1;
            if(curPathNodes != null)
            {
                Vector2 lastPoint = Vector2.zero;
                Vector2 curPos = Vector2.zero;

                // The first node always counts as placed; later nodes need at least 17 pixels from
                // the last placed one, and only nodes past curReachNodeIndex receive a marker.
                for(int i = 0,len = curPathNodes.Count;i < len;i++)
                {
                    var pathNode = curPathNodes[i];
                    if(i==0)
                    {
                        curPos = GamePositionToMap(mapConfig.Width, mapConfig.Height, pathNode,nowZoomRate,configInitZoomRate);
                        lastPoint = curPos;
                        if(i > curReachNodeIndex)
                        {
                            var navigatePoint= getNavgatePoint(++index);
                            navigatePoint.nodeIndex=i;
                            navigatePoint.rectTransform.anchoredPosition = lastPoint;
                        }
                    }
                    else
                    {
                        curPos = GamePositionToMap(mapConfig.Width, mapConfig.Height, pathNode,nowZoomRate,configInitZoomRate);
                        // Example: after (0,0), a node at (10,10) has squared distance 200 and is
                        // skipped, while (20,0) at 400 gets a marker.
                        if((lastPoint-curPos).sqrMagnitude < 289)   //距离17以内不用刷新
                            continue;
                        lastPoint = curPos;
                        if(i > curReachNodeIndex)
                        {
                            var navigatePoint= getNavgatePoint(++index);
                            navigatePoint.nodeIndex=i;
                            navigatePoint.rectTransform.anchoredPosition = lastPoint;
                        }
                    }
                }

                // curPos is updated even for skipped nodes, so the target marker always sits on
                // the last node.
                targetRectTrans.anchoredPosition = curPos;
                m_Obj_TargetPlayer.SetActive(true);
            }
            else
            {
                m_Obj_TargetPlayer.SetActive(false);
            }

            // index was the last used marker; everything after it stays from an earlier, longer
            // path and is switched off.
            ++index;
            if(index < navigatePoints.Count)
            {
                for(int i = index,len = navigatePoints.Count;i < len;i++)
                {
                    navigatePoints[i].SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Returns pooled marker number index or clones m_Obj_PathPoints under the pool transform when
    /// the pool is too short; the marker comes back active.
    /// </summary>
    private NavigatePoint getNavgatePoint(int index)
    {
        NavigatePoint temp;
        if(index < navigatePoints.Count)
        {
            temp = navigatePoints[index];
        }
        else
        {
            temp =new NavigatePoint();
            temp.gameObject = Util.Clone(m_Obj_PathPoints, m_Tran_PathPointsPool.transform);
            temp.rectTransform = temp.gameObject.transform as RectTransform;
            navigatePoints.Add(temp);
        }
        temp.SetActive(true);
        temp.gameObject.SetActive(true);
        return temp;
    }

    /// <summary>
    /// 角色位置改变的时候，刷新角色标点和坐标
    /// </summary>
    private void onPlayerLocationChange(Vector2Int location)
    {
        // The mini map is redrawn only when MiniMapManager allows drawing, and the target mark is
        // recomputed against the new player location.
        if(isMiniMap)
        {
            if(Manager<MiniMapManager>.Instance.CanDrawMinimap)
            {
                Manager<MiniMapManager>.Instance.MiniMapGenerator.DrawMiniMap(MAP_MIN_TYPE.LARGE);
            }
            if(curPathNodes != null)
            {
                m_Obj_MiniTarget.transform.localPosition = MiniMapGenerator.LocationToMiniMapPos(largeMapMarkPostionScale,curPathNodes[curPathNodes.Count - 1],playerEntity.location);
            }
        }
        else
        {
            // In the sprite view the self marker and coordinate text follow the location, and
            // under the follow lock the content is moved to minus the marker position.
            var temp = GamePositionToMap(mapConfig.Width, mapConfig.Height,location,nowZoomRate,configInitZoomRate);
            curPlayerRectTrans.anchoredPosition = temp;
            m_Txt_Coordinate.text = string.Format("{0},{1}",location.x,location.y); 
            if(mapViewlockFlag)
            {
                m_URollv_MapScrollView.content.anchoredPosition = new Vector2(temp.x * -1,temp.y*-1);
            }
        }
    }

    private void onPathNodeReachChange(int requestId,int pathNodeIndex,Vector2Int location)
    {
        // The mini map keeps no per-node markers, so reach events are ignored there; the request
        // id is unused.
        if(isMiniMap) {
            return;
        }
        curReachNodeIndex = pathNodeIndex;
        for(int i = 0,len = navigatePoints.Count;i < len;i++)
        {
            var point = navigatePoints[i];
            // Hides every marker whose node index is at or before the reached node.
            if(point.nodeIndex <= pathNodeIndex)
            {
                point.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Hides all pooled entries, then shows one per place on the mini map's current floor or the
    /// sprite view's nowMapId; with no entries the list stays empty and the stored list and floor
    /// keep their earlier values.
    /// </summary>
    private void RefreshTransPoint()
    {
        foreach (var item in m_TipsMapList)
        {
            item.collector.gameObject.SetActive(false);
        }
        var mapInfoDic = Manager<MiniMapManager>.Instance.MapInfoDic;
        var currFloor = isMiniMap ? MonoSingleton<MapManager>.instance.currentFloor : nowMapId;
        if(mapInfoDic.ContainsKey(currFloor))
        {
            var list = mapInfoDic[currFloor];
            tipsMapInfo = list;
            tipsMapFloor = currFloor;
            for(int i= 0;i < list.Count;i++){
                Com_PageSecondBtn temp;
                int index = i;
                if(m_TipsMapList.Count > i){
                    temp = m_TipsMapList[i];
                }
                else{
                    temp = new Com_PageSecondBtn();
                    var prefab = GameObject.Instantiate(m_Com_MapListName.collector,m_URollv_TipsMapListScrollView.content);
                    temp.InitGeneralObjects(prefab);
                    m_TipsMapList.Add(temp);
                    // The listener is only added when the entry is created; index is captured at
                    // that moment, while the list and floor are read from the latest rebuild.
                    temp.m_button.onClick.AddListener(()=>{
                        OnClickWarpPoint(index,tipsMapInfo,tipsMapFloor);
                    });
                } 
                temp.collector.gameObject.SetActive(true);
                // Both name labels get the same text.
                temp.m_Txt_Name.text = temp.m_Txt_UnName.text = list[i].Name;
            }
        }
    }

    /// <summary>
    /// In the sprite view the content scrolls to the icon at the same child index and the popup
    /// opens through the coroutine; in the mini map the panel closes and pathfinding goes straight
    /// to the entry on currFloor.
    /// </summary>
    private void OnClickWarpPoint(int index,List<cfg.Map.WorldMapInfoConfig> mapInfo,int currFloor )
    {
        if(!isMiniMap)
        {
            var temp = m_Tran_MapObjectConnect.GetChild(index).GetComponent<RectTransform>();
            m_URollv_MapScrollView.content.anchoredPosition = temp.anchoredPosition * -1;
            // UniRx starts the coroutine when Subscribe is called.
            Observable.FromCoroutine(() => ShowNavigate(mapInfo,index,temp)).Subscribe();
        }
        else
        {
            Close();
            // The ushort casts keep only the low 16 bits, so floor ids and coordinates must lie
            // within 0 to 65535.
            var pos = new MapPoint((ushort)currFloor, (ushort)mapInfo[index].X, (ushort)mapInfo[index].Y);
            int requestId = Manager<PlayerManager>.Instance.playerEntity.MoveTo(pos);
            Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(requestId);
            Manager<PlayerManager>.Instance.ShowMapNavgate(requestId);
        }
    }
}
