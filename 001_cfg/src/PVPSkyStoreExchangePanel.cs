/*
 * Shows an exchange shop for one of two activity kinds, chosen by the type given to Open: a
 * recycled grid of goods on the left and a detail pane with a buy button on the right. OnShow
 * fetches both commodity lists, wires the buttons and the grid's cell callback, subscribes to
 * activity events, and hands OnChangeUid to the uid selector. Picking a uid loads that uid's
 * purchase counts and fills the grid. Each bound cell's toggle records the one-based selected
 * index, sets the unit price and opens the detail pane. The buy button sends that index and
 * quantity, and the matching reply reloads the counts and refreshes the grid.
 */
using cfg;
using cfg.Active;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PVPSkyStoreExchangePanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab asset path that GetResPath reports for this panel.
    /// </summary>
    public const string RESPATH = ("assets/res/prefabs/ui/panels/store/pvpskystoreexchangepanel.prefab");

    #region UI生成的代码
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Looks up the ReferenceCollector on the given object and binds from it; if the object has
    /// none, nothing is bound and every field keeps its previous value.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public LoopGridScroll m_GRoll_itemList;
    public Com_StoreItem m_Com_StoreItem;
    public GameObject m_Obj_right;
    public CustomButton m_Btn_Buy;
    public TMPro.TextMeshProUGUI m_Txt_Price;
    public Com_PetInfoInStore m_Com_PetInfoInStore;
    public Com_ItemInfoInStore m_Com_ItemInfoInStore;
    public GameObject m_Obj_rightEmpty;
    public CustomButton m_Btn_Close;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    /// <summary>
    /// Binds fields by fixed position in ReferenceMap, so the slot order here must match the
    /// prefab's reference list; a slot of the wrong type gives null through 'as' rather than
    /// throwing. Slots 3, 7, 8, 11 and 12 are nested exported widgets, each wrapped in a new
    /// component object that binds its own references.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] nodes = collector.ReferenceMap;
        this.m_Btn_Background = nodes[0] as UnityEngine.UI.Button;
        this.m_Txt_Title = nodes[1] as TMPro.TextMeshProUGUI;
        this.m_GRoll_itemList = nodes[2] as LoopGridScroll;
        this.m_Com_StoreItem = new Com_StoreItem();
        this.m_Com_StoreItem.InitGeneralObjects((ReferenceCollector)(nodes[3] as ExportUI));
        this.m_Obj_right = nodes[4] as UnityEngine.GameObject;
        this.m_Btn_Buy = nodes[5] as CustomButton;
        this.m_Txt_Price = nodes[6] as TMPro.TextMeshProUGUI;
        this.m_Com_PetInfoInStore = new Com_PetInfoInStore();
        this.m_Com_PetInfoInStore.InitGeneralObjects((ReferenceCollector)(nodes[7] as ExportUI));
        this.m_Com_ItemInfoInStore = new Com_ItemInfoInStore();
        this.m_Com_ItemInfoInStore.InitGeneralObjects((ReferenceCollector)(nodes[8] as ExportUI));
        this.m_Obj_rightEmpty = nodes[9] as UnityEngine.GameObject;
        this.m_Btn_Close = nodes[10] as CustomButton;
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects((ReferenceCollector)(nodes[11] as ExportUI));
        this.m_Currency = new Com_Currency();
        this.m_Currency.InitGeneralObjects((ReferenceCollector)(nodes[12] as ExportUI));
        this.m_Obj_TabList = nodes[13] as UnityEngine.GameObject;
        this.m_Tog_Tab_1 = nodes[14] as CustomToggle;
        this.m_Tog_Tab_2 = nodes[15] as CustomToggle;
        this.m_Tog_Tab_3 = nodes[16] as CustomToggle;
        this.m_Tog_Tab_4 = nodes[17] as CustomToggle;
        this.m_Tog_Tab_5 = nodes[18] as CustomToggle;
    }


    /// <summary>
    /// Nested wrappers clear their own references before being dropped, so this needs
    /// InitGeneralObjects to have run first, or the calls on null wrappers throw.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Background = null;
        this.m_Txt_Title = null;
        this.m_GRoll_itemList = null;
        this.m_Com_StoreItem.ClearGeneralObjects();
        this.m_Com_StoreItem = null;
        this.m_Obj_right = null;
        this.m_Btn_Buy = null;
        this.m_Txt_Price = null;
        this.m_Com_PetInfoInStore.ClearGeneralObjects();
        this.m_Com_PetInfoInStore = null;
        this.m_Com_ItemInfoInStore.ClearGeneralObjects();
        this.m_Com_ItemInfoInStore = null;
        this.m_Obj_rightEmpty = null;
        this.m_Btn_Close = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Currency.ClearGeneralObjects();
        this.m_Currency = null;
        this.m_Obj_TabList = null;
        this.m_Tog_Tab_1 = null;
        this.m_Tog_Tab_2 = null;
        this.m_Tog_Tab_3 = null;
        this.m_Tog_Tab_4 = null;
        this.m_Tog_Tab_5 = null;
    }
    #endregion

    /// <summary>
    /// Keyed by the grid cell's GameObject instance id, so a recycled cell reuses its wrapper
    /// instead of binding a new one.
    /// </summary>
    private Dictionary<int, Com_StoreItem> storeItemDict; //缓存对象池

    /// <summary>
    /// Unit price of the selected commodity; RefreshCurr multiplies it by itemNum to get the shown
    /// total.
    /// </summary>
    private int price;

    /// <summary>
    /// Quantity last passed to RefreshCurr; BuyCommodity sends it as the amount.
    /// </summary>
    private int itemNum;

    /// <summary>
    /// One-based commodity index (grid index + 1), or -1 when nothing is selected; BuyCommodity
    /// will not send a request while it is -1.
    /// </summary>
    private int selectedIndex = -1;

    /// <summary>
    /// Purchase counts for the current uid, keyed by one-based commodity index; a missing key
    /// counts as zero bought.
    /// </summary>
    private Dictionary<int, int> m_Info;

    List<ApexShopConfig> commodityList;

    List<CivilianShopConfig> commodityListT;

    private string m_Uid;

    /// <summary>
    /// Picks the commodity list, the purchase-count source and the activity id. Open(rType) sets
    /// it, and OnChangeUid, OnCellCallback and BuyCommodity all branch on it.
    /// </summary>
    private ACTIVITY_OPEN_TYPE PvpType;
    public PVPSkyStoreExchangePanel() : base(EUILayer.Tips, EUIRepelType.CanvasesExcluded, EUIRepelType.FocusGetter, EUIPanelAddedType.Overlay)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Stores the type before opening, because the uid, cell and buy handlers read it.
    /// </summary>
    public void Open(ACTIVITY_OPEN_TYPE rType)
    {
        PvpType = rType;
        this.Open();
    }

    /// <summary>
    /// Each show creates a fresh wrapper cache and refetches both lists. m_Com_Mulit.Init runs last
    /// because OnChangeUid is what loads the grid, so the lists, the cache and the cell callback
    /// must already be in place when it fires.
    /// </summary>
    protected override void OnShow()
    {
        this.m_Txt_Title.text = "兑 换";

        this.storeItemDict = new Dictionary<int, Com_StoreItem>();
        commodityList = Manager<ShopManager>.Instance.PVPSkyShopConfig;
        commodityListT = Manager<ShopManager>.Instance.CivilianShopConfig;
        this.m_Btn_Close.onClick.AddListener(HideMe);
        this.m_Btn_Background.onClick.AddListener(HideMe);
        this.m_GRoll_itemList.OnCellValid = OnCellCallback;
        this.m_Btn_Buy.onClick.AddListener(BuyCommodity);

        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));

        m_Com_Mulit.Init(OnChangeUid);

    }

    /// <summary>
    /// Clears every cached cell wrapper and detaches the grid callback; this needs storeItemDict,
    /// which only OnShow creates.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var item in storeItemDict)
        {
            item.Value.ClearGeneralObjects();
        }
        storeItemDict.Clear();
        storeItemDict = null;
        m_GRoll_itemList.OnCellValid = null;

        m_Info = null;
    }

    /// <summary>
    /// Loads the new uid's counts from the source that matches PvpType and reloads the grid with
    /// that list's length; any other type loads nothing and leaves m_Info as it was. The selection
    /// is then cleared and the empty pane shown.
    /// </summary>
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        switch (PvpType)
        {
            case ACTIVITY_OPEN_TYPE.pvpSky:
                m_Info = Manager<ActivityManager>.Instance.GetPVPSkyShopBuyByUid(m_Uid);
                m_GRoll_itemList.Load(commodityList.Count);
                break;
            case ACTIVITY_OPEN_TYPE.wholePeople:
                m_Info = Manager<ActivityManager>.Instance.GetCiviShopBuyByUid(m_Uid);
                m_GRoll_itemList.Load(commodityListT.Count);
                break;
        }
        selectedIndex = -1;
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
    }

    /// <summary>
    /// Gets the bought count for key index + 1; for example, index 0 reads key 1, and with 2 bought
    /// against a limit of 5 the label shows "2/5". A cell object seen for the first time gets a
    /// wrapper whose toggle joins the grid's ToggleGroup, so at most one item is on at a time.
    /// </summary>
    void OnCellCallback(int index, GameObject _obj)
    {
        int buyNum;
        if (m_Info.ContainsKey(index + 1))
            buyNum = m_Info[index + 1];
        else
            buyNum = 0;
        int id = _obj.GetInstanceID();
        if (!storeItemDict.ContainsKey(id))
        {
            Com_StoreItem mb = new Com_StoreItem();
            mb.InitGeneralObjects(_obj);
            var mGroup = m_GRoll_itemList.GetComponent<ToggleGroup>();
            mb.toggle.group = mGroup;
            storeItemDict.Add(id, mb);
        }
        // The old listener is still attached at this point, so if the cell was on, this fires it,
        // which clears the selection and shows the empty pane before the cell is rebound.
        storeItemDict[id].toggle.isOn = false;

        if (PvpType == ACTIVITY_OPEN_TYPE.pvpSky)
        {

            storeItemDict[id].SetStoreExchange(commodityList[index].Goods[0]);
            // The count label is rewritten only when there is a positive limit; otherwise it keeps
            // its current text.
            if (commodityList[index].Limit > 0)
                storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = string.Format("{0}/{1}", buyNum, commodityList[index].Limit);
            // Removing all listeners first keeps a recycled cell from also running the handler for
            // the index it showed before.
            storeItemDict[id].toggle.onValueChanged.RemoveAllListeners();
            // The handler captures index, id and the buyNum read at bind time. When it turns on,
            // it stores the price, calls RefreshCurr(1) so the quantity starts at one, and passes
            // RefreshCurr to the info widget as its callback.
            storeItemDict[id].toggle.onValueChanged.AddListener(delegate (bool ison)
            {
                storeItemDict[id].SetNameColor(ison);
                if (ison)
                {
                    selectedIndex = index + 1;
                    if (m_Obj_rightEmpty.activeSelf)
                    {
                        m_Obj_rightEmpty.SetActive(false);
                        m_Obj_right.SetActive(true);
                    }
                    var data = commodityList[index];
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                    this.price = data.Price;
                    this.RefreshCurr(1);
                    m_Com_ItemInfoInStore.SetExchangeData(data.Limit, data.Goods[0], RefreshCurr, buyNum);
                }
                else
                {
                    selectedIndex = -1;
                    m_Obj_rightEmpty.SetActive(true);
                    m_Obj_right.SetActive(false);
                }
            });
        }
        // Same binding as the pvpSky branch, but reading the civilian list.
        if (PvpType == ACTIVITY_OPEN_TYPE.wholePeople)
        {
            storeItemDict[id].SetStoreExchange(commodityListT[index].Goods[0]);
            if (commodityListT[index].Limit > 0)
                storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = string.Format("{0}/{1}", buyNum, commodityListT[index].Limit);
            storeItemDict[id].toggle.onValueChanged.RemoveAllListeners();
            storeItemDict[id].toggle.onValueChanged.AddListener(delegate (bool ison)
            {
                storeItemDict[id].SetNameColor(ison);
                if (ison)
                {
                    selectedIndex = index + 1;
                    if (m_Obj_rightEmpty.activeSelf)
                    {
                        m_Obj_rightEmpty.SetActive(false);
                        m_Obj_right.SetActive(true);
                    }
                    var data = commodityListT[index];
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                    this.price = data.Price;
                    this.RefreshCurr(1);
                    m_Com_ItemInfoInStore.SetExchangeData(data.Limit, data.Goods[0], RefreshCurr, buyNum);
                }
                else
                {
                    selectedIndex = -1;
                    m_Obj_rightEmpty.SetActive(true);
                    m_Obj_right.SetActive(false);
                }
            });
        }
    }

    /// <summary>
    /// Stores num as the quantity and shows the coin item's name with num × price; for example,
    /// price 30 and num 3 shows "name×90". The coin id comes from the apex base config for both
    /// activity types.
    /// </summary>
    void RefreshCurr(int num)
    {
        itemNum = num;
        int id = Manager<ConfigManager>.Instance.GetTbApexBaseConfig().CoinId;
        string name = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[id].Secretname;
        this.m_Txt_Price.text = string.Format("{0}×{1}", name, itemNum * price);
    }

    /// <summary>
    /// Resets the detail pane to its empty state, then closes the panel.
    /// </summary>
    public void HideMe()
    {
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        this.Close();
    }

    /// <summary>
    /// Without a selection it shows a tip and returns. Otherwise it sends the one-based index and
    /// the last quantity with the activity id chosen by PvpType; any type other than pvpSky uses
    /// the civilian id.
    /// </summary>
    void BuyCommodity()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品", false);
            return;
        }

        var actId = PvpType == ACTIVITY_OPEN_TYPE.pvpSky ? Manager<ActivityManager>.Instance.PVPSkyActivityID : Manager<ActivityManager>.Instance.CiviActivityID;
        Manager<ActivityManager>.Instance.SendPVPSkyLadder("兑换商品", actId, m_Uid, "", itemNum, selectedIndex);
    }

    /// <summary>
    /// Acts only on ACTIVITY events whose Type equals the request string BuyCommodity sends. It
    /// casts obj to Proto_SC_Activity, so such events must carry that type. It then reloads the
    /// counts for the current uid and refreshes the grid.
    /// </summary>
    void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        if (type == ACTIVITY_TYPE_EVENT.ACTIVITY)
        {
            if (((Proto_SC_Activity)obj).Type == "兑换商品")
            {
                switch (PvpType)
                {
                    case ACTIVITY_OPEN_TYPE.pvpSky:
                        m_Info = Manager<ActivityManager>.Instance.GetPVPSkyShopBuyByUid(m_Uid);
                        break;
                    case ACTIVITY_OPEN_TYPE.wholePeople:
                        m_Info = Manager<ActivityManager>.Instance.GetCiviShopBuyByUid(m_Uid);
                        break;
                }
                m_GRoll_itemList.Refresh();
            }
        }
    }
}
