/*
 * Shows an exchange shop for the easter-egg activity: a recycled grid of goods and a detail pane
 * with a price and a buy button. OnShow loads the egg shop list, wires the buttons, the grid's
 * cell callback and an activity event listener, then gives OnChangeUid to the uid selector. A uid
 * change loads that uid's shop purchase counts and fills the grid. Selecting a cell stores its
 * one-based index and its commodity, takes the unit price from the first cost entry and opens the
 * detail pane. Buying sends the index and quantity, and the matching reply reloads the counts and
 * refreshes the grid.
 */
using cfg;
using cfg.Active;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StoreExchangePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = ("assets/res/prefabs/ui/panels/store/storeexchangepanel.prefab");

    #region UI生成的代码
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// If the object has no ReferenceCollector, nothing is bound.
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
    /// Slot positions must match the prefab's reference list. Nested widgets at slots 3, 7, 8, 11
    /// and 12 get their own wrapper objects.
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
    /// Needs InitGeneralObjects to have run first, because the nested wrappers are cleared through
    /// their own methods before being dropped.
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
    /// Keyed by cell GameObject instance id, so recycled cells reuse their wrapper.
    /// </summary>
    private Dictionary<int, Com_StoreItem> storeItemDict; //缓存对象池

    /// <summary>
    /// The Count of the selected commodity's first cost entry, multiplied by itemNum for display.
    /// </summary>
    private int price;

    private int itemNum;

    /// <summary>
    /// One-based index sent to SendEasterEgg; -1 blocks buying.
    /// </summary>
    private int selectedIndex = -1;

    /// <summary>
    /// Shop purchase counts of the current uid, keyed by one-based index.
    /// </summary>
    private Dictionary<int, int> m_Info;
    List<EasterEggShopConfig> commodityList;
    /// <summary>
    /// The selected commodity; RefreshCurr reads its first cost entry's Id for the currency name,
    /// so it must be set before RefreshCurr runs.
    /// </summary>
    EasterEggShopConfig m_currCostItem;

    private string m_Uid;
    public StoreExchangePanel() : base(EUILayer.Tips, EUIRepelType.CanvasesExcluded, EUIRepelType.FocusGetter, EUIPanelAddedType.Overlay)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// The list and cache are built before m_Com_Mulit.Init, because the OnChangeUid callback loads
    /// the grid from them.
    /// </summary>
    protected override void OnShow()
    {
        this.m_Txt_Title.text = "兑 换";

        this.storeItemDict = new Dictionary<int, Com_StoreItem>();
        commodityList = Manager<ShopManager>.Instance.EggShopConfig;
        this.m_Btn_Close.onClick.AddListener(HideMe);
        this.m_Btn_Background.onClick.AddListener(HideMe);
        this.m_GRoll_itemList.OnCellValid = OnCellCallback;
        this.m_Btn_Buy.onClick.AddListener(BuyCommodity);

        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));

        m_Com_Mulit.Init(OnChangeUid);

    }

    /// <summary>
    /// Depends on storeItemDict created in OnShow; it clears each cached wrapper and detaches the
    /// cell callback.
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
    /// Takes the purchase map from the shop field of the uid's easter egg data, shows the empty
    /// pane, then loads the grid with the full list length.
    /// </summary>
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        m_Info = Manager<ActivityManager>.Instance.GetEasterEggByUid(m_Uid).shop;

        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        m_GRoll_itemList.Load(commodityList.Count);


    }

    /// <summary>
    /// Reads the bought count under key index + 1, where a missing key means 0. A new cell object
    /// gets a wrapper joined to the grid's ToggleGroup.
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
        // Turning the toggle off while the previous listener is still attached lets that listener
        // hide the detail pane if this cell was selected.
        storeItemDict[id].toggle.isOn = false;

        storeItemDict[id].SetStoreExchange(commodityList[index].Items[0]);
        // With a positive limit, the label shows bought/limit; for example, 1 bought of 3 shows
        // "1/3".
        if (commodityList[index].Limit > 0)
            storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = string.Format("{0}/{1}", buyNum, commodityList[index].Limit);
        // Clearing listeners stops a recycled cell from keeping the handler for its previous
        // index.
        storeItemDict[id].toggle.onValueChanged.RemoveAllListeners();
        // Captures index, id and the bind-time buyNum. Turning on records the selection and
        // commodity, then starts the quantity at one.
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

                m_currCostItem = commodityList[index];
                m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                // The unit price is the first cost entry's Count; for example, Count 20 with
                // quantity 2 shows "name×40", where the name comes from that entry's Id.
                this.price = m_currCostItem.Price[0].Count;
                this.RefreshCurr(1);
                m_Com_ItemInfoInStore.SetExchangeData(m_currCostItem.Limit, m_currCostItem.Items[0], RefreshCurr, buyNum);
            }
            else
            {
                m_Obj_rightEmpty.SetActive(true);
                m_Obj_right.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Stores num as the quantity and shows the name of the first cost item with num × price.
    /// </summary>
    void RefreshCurr(int num)
    {
        itemNum = num;
        this.m_Txt_Price.text = string.Format("{0}×{1}", Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[m_currCostItem.Price[0].Id].Secretname, itemNum * price);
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
    /// Without a selection it shows a tip; otherwise it sends the uid, the one-based index and the
    /// quantity.
    /// </summary>
    void BuyCommodity()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品", false);
            return;
        }

        Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid, "兑换奖励", selectedIndex, itemNum);
    }

    /// <summary>
    /// Acts only on EASTER_EGG events whose Type equals the request string BuyCommodity sends; obj
    /// is cast to Proto_SC_EasterEgg. It reloads the counts and refreshes the grid.
    /// </summary>
    void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        if (type == ACTIVITY_TYPE_EVENT.EASTER_EGG)
        {
            if (((Proto_SC_EasterEgg)obj).Type == "兑换奖励")
            {
                m_Info = Manager<ActivityManager>.Instance.GetEasterEggByUid(m_Uid).shop;
                m_GRoll_itemList.Refresh();
            }
        }
    }
}
