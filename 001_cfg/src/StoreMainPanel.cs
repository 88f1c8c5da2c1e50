/*
 * Runs a store dialog that binds prefab references by slot index, builds a row of shop-tab toggles
 * and a row of filter toggles, and shows the filtered goods in a recycling grid. Each grid cell is
 * wrapped in a Com_StoreItem that is cached per GameObject. Open stores a server shop snapshot, a
 * requested tab and an optional target item; OnShow wires the listeners and replays that snapshot
 * through OnEvent, which rebuilds the item list and turns on a filter toggle whose listener
 * filters and reloads the grid. Selecting a cell sets the shared selectedIndex, price and
 * priceType, and the buy button reads that state before asking for confirmation and sending the
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Google.Protobuf.Collections;
using TMPro;
using System;
using System.Collections.Generic;
using System.Linq;
using MoleMole;
using Proto;


public class StoreMainPanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/store/storemainpanel.prefab";
	
	public ReferenceCollector collector;
	public Button m_Btn_Background;
	public TextMeshProUGUI m_Txt_Title;
	public CustomToggle m_Tog_Class1;
	public CustomToggle m_Tog_Class2;
	public CustomToggle m_Tog_Class3;
	public CustomToggle m_Tog_Class4;
	public LoopGridScroll m_GRoll_itemList;
	public Com_StoreItem m_Com_StoreItem;
	public GameObject m_Obj_right;
	public CustomButton m_Btn_Buy;
	public Com_Money m_Com_Money;
	public Com_PetInfoInStore m_Com_PetInfoInStore;
	public Com_ItemInfoInStore m_Com_ItemInfoInStore;
	public Com_SkinInfoInStore m_Com_SkinInfoInStore;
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
    public string GetResPath()
	{
		return RESPATH;
	}
	
	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}
	
	/// <summary>
	/// Fields are filled by position in ReferenceMap, so the slot order in the prefab's collector
	/// must match these indices; a slot of the wrong type yields null through the as-cast rather
	/// than throwing. Child components are created here and bound from their own ExportUI slots.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as Button;
		m_Txt_Title = objs[1] as TextMeshProUGUI;
		m_Tog_Class1 = objs[2] as CustomToggle;
		m_Tog_Class2 = objs[3] as CustomToggle;
		m_Tog_Class3 = objs[4] as CustomToggle;
		m_Tog_Class4 = objs[5] as CustomToggle;
		m_GRoll_itemList = objs[6] as LoopGridScroll;
		m_Com_StoreItem = new Com_StoreItem();
		m_Com_StoreItem.InitGeneralObjects(objs[7] as ExportUI);
		m_Obj_right = objs[8] as GameObject;
		m_Btn_Buy = objs[9] as CustomButton;
		m_Com_Money = new Com_Money();
		m_Com_Money.InitGeneralObjects(objs[10] as ExportUI);
		m_Com_PetInfoInStore = new Com_PetInfoInStore();
		m_Com_PetInfoInStore.InitGeneralObjects(objs[11] as ExportUI);
		m_Com_ItemInfoInStore = new Com_ItemInfoInStore();
		m_Com_ItemInfoInStore.InitGeneralObjects(objs[12] as ExportUI);
		m_Com_SkinInfoInStore = new Com_SkinInfoInStore();
		m_Com_SkinInfoInStore.InitGeneralObjects(objs[13] as ExportUI);
		m_Obj_rightEmpty = objs[14] as GameObject;
		m_Btn_Close = objs[15] as CustomButton;
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(objs[16] as ExportUI);
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(objs[17] as ExportUI);
		m_Obj_TabList = objs[18] as GameObject;
		m_Tog_Tab_1 = objs[19] as CustomToggle;
		m_Tog_Tab_2 = objs[20] as CustomToggle;
		m_Tog_Tab_3 = objs[21] as CustomToggle;
		m_Tog_Tab_4 = objs[22] as CustomToggle;
		m_Tog_Tab_5 = objs[23] as CustomToggle;
	}
	
	/// <summary>
	/// Child components clear their own references before being dropped, so this must only run
	/// after InitGeneralObjects has created them.
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Tog_Class1 = null;
		m_Tog_Class2 = null;
		m_Tog_Class3 = null;
		m_Tog_Class4 = null;
		m_GRoll_itemList = null;
		m_Com_StoreItem.ClearGeneralObjects();
		m_Com_StoreItem = null;
		m_Obj_right = null;
		m_Btn_Buy = null;
		m_Com_Money.ClearGeneralObjects();
		m_Com_Money = null;
		m_Com_PetInfoInStore.ClearGeneralObjects();
		m_Com_PetInfoInStore = null;
		m_Com_ItemInfoInStore.ClearGeneralObjects();
		m_Com_ItemInfoInStore = null;
		m_Com_SkinInfoInStore.ClearGeneralObjects();
		m_Com_SkinInfoInStore = null;
		m_Obj_rightEmpty = null;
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
	}
	
    /// <summary>
    /// Keyed by the cell GameObject's instance id, so a recycled grid cell reuses its one wrapper
    /// instead of being bound again.
    /// </summary>
    private Dictionary<int, Com_StoreItem> storeItemDict;

    /// <summary>
    /// Unit cost of the selected commodity: its special price when above zero, else its regular
    /// price.
    /// </summary>
    private int price;
    /// <summary>
    /// Currency code read by GetCurrType; -1 stands for non-band goods on the first tab.
    /// </summary>
    private int priceType;
    /// <summary>
    /// Quantity last reported through RefreshCurr; the displayed total is itemNum * price.
    /// </summary>
    private int itemNum;
    
    private CustomToggle[] storePage;
    private int selectedPage = 0;
    
    private CustomToggle[] classPage;
    private int selectedClass = 0;
    /// <summary>
    /// Position of the selected commodity within commodityList, or -1 when nothing is selected; the
    /// buy path refuses while it is -1.
    /// </summary>
    private int selectedIndex = -1;
    
    private Proto_SC_Shop m_Info;
    private List<Proto_ShopItemData> items;
    /// <summary>
    /// The view the grid displays; for filter 0 it is the same list instance as items, not a copy.
    /// </summary>
    private List<Proto_ShopItemData> commodityList;
    private string m_Uid;
    /// <summary>
    /// True from Open until the end of OnShow, so OnChangeUid running during setup does not force
    /// the current tab toggle on.
    /// </summary>
    private bool isOpen;
    
    private int m_OpenIndex;
    /// <summary>
    /// Item id to scroll to and auto-select once; -1 means no target.
    /// </summary>
    private int m_TargetItem = -1;

    public StoreMainPanel() : base(EUILayer.DialogBox, EUIRepelType.RepelOthers, EUIRepelType.RepelMe)
    {
        customRepelGroupId = 511;
    }
    
    /// <summary>
    /// obj must be a Proto_SC_Shop, because its KUid is read straight after the cast. page is
    /// matched against a shop type's Index, not its position in the tab row.
    /// </summary>
    public void Open(object obj, int page, int itemId)
    {
        m_Info = obj as Proto_SC_Shop;
        m_Uid = m_Info.KUid;
        isOpen = true;
        m_OpenIndex = page;
        m_TargetItem = itemId;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "商 店";
        // The collections are rebuilt on every show because OnDestroy clears and nulls them.
        storeItemDict = new Dictionary<int, Com_StoreItem>();
        commodityList = new List<Proto_ShopItemData>();
        items = new List<Proto_ShopItemData>();
        
        m_Btn_Close.onClick.AddListener(() =>
        {
            HideMe();
        });

        m_Btn_Background.onClick.AddListener(() =>
        {
            HideMe();
        });

        storePage = new[] { m_Tog_Tab_1, m_Tog_Tab_2, m_Tog_Tab_3, m_Tog_Tab_4, m_Tog_Tab_5 };
        classPage = new[] { m_Tog_Class1, m_Tog_Class2, m_Tog_Class3, m_Tog_Class4 };
        
        m_GRoll_itemList.OnCellValid = OnCellCallback;
        for (int i = 0; i < storePage.Length; i++)
        {
            // Each closure needs its own copy of the loop position; capturing i directly would
            // give every listener the final value.
            int index = i;
            storePage[index].onValueChanged.AddListener((bool ison) =>
            {
                // Choosing a shop tab only requests its goods from the server; the grid refreshes
                // when the reply comes back as a shop event.
                if (ison)
                {
                    Proto_ShopTabData tabData = Manager<ShopManager>.Instance.shopType[index];
                    Manager<ShopManager>.Instance.SendGetStoreList("商品列表", m_Uid, tabData.Index);

                    selectedPage = index;
                    // The integral balance is shown only while the third tab position is active.
                    if (selectedPage == 2)
                    {
                        m_Currency.ShowIntegral();
                    }
                    else
                    {
                        m_Currency.HideIntegral();
                    }
                    
                    // Switching each cell off fires its listener, which puts the detail pane back
                    // to the empty view; selectedIndex is then reset so buying needs a new pick.
                    foreach (var store in storeItemDict.Values)
                    {
                        if(store.toggle.isOn)
                            store.toggle.isOn = false;
                    }

                    selectedIndex = -1;
                }
            });
        }

        for (int i = 0; i < classPage.Length; i++)
        {
            int index = i;
            // Filter 0 shows every item, 1 keeps items with a special price above zero, and 2 and
            // 3 keep items flagged true under the "hot" or "lmt" key of Classify. For example, ten
            // items of which three have Special > 0 load three cells under filter 1.
            classPage[index].onValueChanged.AddListener((bool ison) =>
            {
                if (ison)
                {
                    selectedClass = index;
                    if (index == 0)
                    {
                        commodityList = items;
                    }
                    else if (index == 1)
                    {
                        commodityList = items.FindAll(p => p.Special > 0);
                    }
                    else if (index == 2)
                    {
                        commodityList = items.FindAll(p => p.Classify.ContainsKey("hot") && p.Classify["hot"]);
                    }
                    else if (index == 3)
                    {
                        commodityList = items.FindAll(p => p.Classify.ContainsKey("lmt") && p.Classify["lmt"]);
                    }

                    m_GRoll_itemList.Load(commodityList.Count);

                    // Only goods whose first entry is a plain item can match the target. The
                    // scroll runs one frame after Load, and the target is cleared only afterwards,
                    // so OnCellCallback can still select the matching cell when it binds.
                    if (m_TargetItem != -1)
                    {
                        int itemIndex = commodityList.FindIndex((p) =>
                        {
                            return p.Item[0].Tp == (int) GOODS_TYPE.GOODS_ITEM && 
                                         p.Item[0].Item.Id == m_TargetItem;
                        });
                        CommonUtils.DelayFrameDoAction(1, () =>
                        {
                            m_GRoll_itemList.ScrollTo(itemIndex);
                            m_TargetItem = -1;
                        });
                    }
                }
            });
        }

        m_Btn_Buy.onClick.AddListener(() =>
        {
            BuyCommodity();
        });
        
        TrustEventHandle(Manager<ShopManager>.Instance.OnEvent.Add(OnEvent));
        // m_Com_Mulit calls OnChangeUid whenever a different uid is chosen.
        m_Com_Mulit.Init(OnChangeUid);
        
        // Replays the snapshot passed to Open as a REFRESH, so the grid fills without waiting for
        // a server reply; isOpen is cleared afterwards so later uid changes re-select the current
        // tab.
        OnEvent(SHOP_TYPE_EVENT.REFRESH, m_Info);
        isOpen = false;
    }
    
    protected override void OnDestroy()
    {
        // Cached wrappers are released and the selection state is reset, so the next show starts
        // on tab 0 with no selection and no target.
        foreach (var keyValue in storeItemDict)
        {
            keyValue.Value.ClearGeneralObjects();
        }
        storeItemDict.Clear(); storeItemDict = null;
        m_GRoll_itemList.OnCellValid = null;
        commodityList.Clear(); commodityList = null;
        items.Clear(); items = null;
        m_Info = null;
        selectedPage = 0;
        selectedClass = 0;
        selectedIndex = -1;
        m_TargetItem = -1;
    }
    
    /// <summary>
    /// All five tab toggles are hidden, then one is shown and labelled per shop type in order. The
    /// tab whose Index equals the requested page is turned on without firing its listener, with
    /// position 0 as the fallback. For example, shop types with Index 1, 3 and 5 and m_OpenIndex 3
    /// select position 1.
    /// </summary>
    private void RefreshStorePage()
    {
        for (int i = 0; i < storePage.Length; i++)
        {
            storePage[i].gameObject.SetActive(false);
        }

        var shopTypes = Manager<ShopManager>.Instance.shopType;
        int selectIndex = 0;
        for (int i = 0; i < (shopTypes).Count; i++)
        {
            storePage[i].Txt_Name.text = (shopTypes)[i].Name;
            storePage[i].Txt_UnName.text = (shopTypes)[i].Name;
            storePage[i].gameObject.SetActive(true);
            if ((shopTypes)[i].Index == m_OpenIndex)
            {
                selectIndex = i;
            }
        }
        
        storePage[selectIndex].SetIsOnWithoutNotify(true);
        selectedPage = selectIndex;
    }
    
    /// <summary>
    /// Resets the detail pane, rebuilds the tab row for the new uid and picks a tab. When the
    /// snapshot's TabIndex is 3, position 2 is turned on and the integral balance is shown.
    /// Otherwise the current tab is turned on again, except during the initial open.
    /// </summary>
    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);

        RefreshStorePage();
        if (m_Info.TabIndex == 3)
        {
            storePage[2].isOn = true;
            m_Currency.ShowIntegral();
            return;
        }
        
        if (!isOpen)
        {
            storePage[selectedPage].IsOn = true;
        }
        
        m_Currency.HideIntegral();
    }

    /// <summary>
    /// The grid calls this for each visible cell with its data position. A wrapper is created only
    /// the first time a GameObject is seen, and it joins the grid's ToggleGroup so cells share one
    /// selection.
    /// </summary>
    private void OnCellCallback(int index, GameObject _obj)
    {
        int gameobjId = _obj.GetInstanceID();
        if (!storeItemDict.ContainsKey(gameobjId))
        {
            var item = new Com_StoreItem();
            item.InitGeneralObjects(_obj);
            var groups = m_GRoll_itemList.GetComponent<ToggleGroup>();
            item.toggle.group = groups;
            storeItemDict.Add(gameobjId, item);
        }
        Proto_ShopItemData goods = commodityList[index];
        if (!goods.Isband && selectedPage == 0)
        {
            priceType = -1;
        }
        // priceType is recomputed from this cell's goods so the cell shows its own currency.
        GetPriceType(goods);
        storeItemDict[gameobjId].SetShopItemData(goods, GetCurrType(priceType), m_Uid, selectedClass);

        // The same GameObject is rebound to other positions as the grid scrolls, so old listeners
        // must go; the new closure captures this call's index and goods.
        storeItemDict[gameobjId].toggle.onValueChanged.RemoveAllListeners();
        storeItemDict[gameobjId].toggle.onValueChanged.AddListener((bool ison) =>
        {
            storeItemDict[gameobjId].SetNameColor(ison);
            if (ison)
            {
                // Selection makes this commodity's price and currency the shared state read by
                // RefreshCurr, GetMaxNum and BuyCommodity; RefreshCurr(1) shows the cost of a
                // single unit.
                selectedIndex = index;
                if (m_Obj_rightEmpty.activeSelf)
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_right.SetActive(true);
                }
                Proto_ShopItemData cg = goods;
                GetPriceType(cg);
                price = cg.Special > 0 ? cg.Special : cg.Price;
                RefreshCurr(1);

                // Goods with no Args get the item pane, with GetMaxNum as the quantity limit and
                // RefreshCurr as the quantity callback; Args[0] == 1 gets the skin pane; any other
                // value leaves both panes as they were.
                if (cg.Args.Count == 0)
                {
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                    m_Com_SkinInfoInStore.collector.gameObject.SetActive(false);
                    int max = GetMaxNum();
                    m_Com_ItemInfoInStore.SetData(cg, RefreshCurr, max);
                } 
                else if (cg.Args[0] == 1)
                {
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(false);
                    m_Com_SkinInfoInStore.collector.gameObject.SetActive(true);
                    m_Com_SkinInfoInStore.SetData(cg);
                }
                
            }
            else
            {
                m_Obj_rightEmpty.SetActive(true);
                m_Obj_right.SetActive(false);
            }
        });
        // Recycled cells are synced to selectedIndex without firing listeners, so only the cell
        // currently showing the selected position stays highlighted.
        if (selectedIndex == index && !storeItemDict[gameobjId].toggle.isOn)
        {
            storeItemDict[gameobjId].toggle.SetIsOnWithoutNotify(true);
            storeItemDict[gameobjId].SetNameColor(true);
        }
        if (selectedIndex != index && storeItemDict[gameobjId].toggle.isOn)
        {
            storeItemDict[gameobjId].toggle.SetIsOnWithoutNotify(false);
            storeItemDict[gameobjId].SetNameColor(false);
        }

        // Turning the cell on with notification selects the pending target as if it had been
        // clicked.
        if (m_TargetItem != -1 && goods.Item[0].Tp == (int) GOODS_TYPE.GOODS_ITEM && goods.Item[0].Item.Id == m_TargetItem)
        {
            storeItemDict[gameobjId].toggle.isOn = true;
        }
    }
    
    /// <summary>
    /// For example, price 30 and num 4 show a total of 120 in the selected currency.
    /// </summary>
    private void RefreshCurr(int num)
    {
        PROTO_CURRENCY currType = GetCurrType(priceType);
        itemNum = num;
        m_Com_Money.SetData(m_Uid, currType, itemNum * price, true, "#008000");
    }
    
    /// <summary>
    /// The limit is what the balance affords, capped by the remaining purchase count LimitMax -
    /// LimitNum when Type &gt; 0. For example, a balance of 250 at price 30 gives 8; with LimitMax
    /// 5 and LimitNum 2 it gives 3. Free goods with no limit allow 999.
    /// </summary>
    private int GetMaxNum()
    {
        PROTO_CURRENCY currType = GetCurrType(priceType);
        
        int currNum = Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, currType);
            
        var curr = commodityList[selectedIndex];
        if (price == 0)
        {
            if (curr.Type > 0)
            {
                return curr.LimitMax - curr.LimitNum;
            }
            return 999;
        }
        int max = currNum / price;
        if (curr.Type > 0)
        {
            if (max >= curr.LimitMax - curr.LimitNum)
            {
                return curr.LimitMax - curr.LimitNum;
            }

            return max;
        }

        return max;
    }
    
    /// <summary>
    /// Codes 1, 2, 11, -1 and 19 map to currencies; any other code falls back to crystal, the same
    /// as 1.
    /// </summary>
    private PROTO_CURRENCY GetCurrType(int type)
    {
        PROTO_CURRENCY currType = PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL;
        if (type == 1)
        {
            currType = PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL;
        }
        else if (type == 2)
        {
            currType = PROTO_CURRENCY.PROTO_CURRENCY_GOLD;
        } 
        else if (type == 11)
        {
            currType = PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT;
        } 
        else if (type == -1)
        {
            currType = PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL;
        }  
        else if (type == 19)
        {
            currType = PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE;
        }

        return currType;
    }
    
    private void GetPriceType(Proto_ShopItemData data)
    {
        // Non-band goods on the first tab use code -1; everything else uses the active tab's
        // currency type.
        if (!data.Isband && selectedPage == 0)
        {
            priceType = -1;
            return;
        }
        priceType = Manager<ShopManager>.Instance.shopType[selectedPage].CurrencyType;
    }

    public void HideMe()
    {
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        Close();
    }
    
    /// <summary>
    /// The purchase needs a selection and m_Com_Money.IsFlag set, or a tip is shown instead. The
    /// confirmation receives the currency, the displayed total, the quantity and the first goods
    /// entry, and it runs BuyCommoditySure on confirm.
    /// </summary>
    private void BuyCommodity()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品");
            return;
        }

        if (!m_Com_Money.IsFlag)
        {
            Manager<NotifyManager>.Instance.Tip("您身上的货币不足");
            return;
        }

        var curr = commodityList[selectedIndex];
        Manager<NotifyManager>.Instance.ShowBuyItemPanel(GetCurrType(priceType),
            m_Com_Money.m_Num,
            itemNum,
            BuyCommoditySure,
            curr.Item[0]);
    }

    private void BuyCommoditySure()
    {
        // The selection is checked again because a tab change can clear it while the confirmation
        // is open.
        if (selectedIndex == -1)
        {
            return;
        }
        var curr = commodityList[selectedIndex];
        // The snapshot's TabIndex is sent along with the commodity's own Index, not its grid
        // position.
        Manager<ShopManager>.Instance.SendBuy("购买商品", m_Info.TabIndex, curr.Index, itemNum, m_Uid);
    }
    
    private void OnEvent(SHOP_TYPE_EVENT type, object obj)
    {
        // The uid is taken from every event, whatever its type.
        var info = obj as Proto_SC_Shop;
        m_Uid = info.KUid;
        if (type == SHOP_TYPE_EVENT.REFRESH)
        {
            // A REFRESH from another shop tab replaces the snapshot and resets the filter to 0,
            // while the same tab keeps the current filter. Both cases rely on the filter toggle's
            // listener to rebuild commodityList and reload the grid.
            if (m_Info.TabIndex != info.TabIndex)
            {
                m_Info = info;
                items = info.Items.ToList();
                classPage[0].IsOn = true;
            }
            else
            {
                m_Info = info;
                items = info.Items.ToList();
                classPage[selectedClass].IsOn = true;
            }
            return;
        }
        else if (type == SHOP_TYPE_EVENT.REFRESH_ONE)
        {
            // REFRESH_ONE replaces the item with the same Index, or appends it when none matches,
            // and then reapplies the current filter.
            int index = items.FindIndex(p => p.Index == info.Items[0].Index);
            if (index != -1)
            {
                items[index] = info.Items[0];
            }
            else
            {
                items.Add(info.Items[0]);
            }
            classPage[selectedClass].IsOn = true;
            return;
        }
    }
}
