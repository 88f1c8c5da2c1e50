/*
 * Runs a full-screen exchange shop where items from the fruity box shop config are bought with
 * points for a uid chosen through m_Com_Mulit. InitGeneralObjects must fill the fields before
 * OnShow, which wires the buttons, the grid cell callback and the activity event listener. Picking
 * a uid in OnChangeUid loads that uid's purchase counts and reloads the grid. OnCellCallback then
 * binds each visible cell and its toggle, and a selected toggle fills the right-hand detail and
 * price. BuyCommodity sends the 1-based selection and the quantity, and OnEvent reloads the counts
 * and cells when the matching reply arrives.
 */
using Cysharp.Text;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 兑换商城
/// </summary>
public class FruityStoreExchangePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/store/fruitystoreexchangepanel.prefab";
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

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector ref_collector = collectorObj.GetComponent<ReferenceCollector>();
        if(ref_collector != null)
        {
            InitGeneralObjects(ref_collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Each slot in ReferenceMap is cast by a fixed position, so the prefab's reference order
        // must match these indices; with the `as` casts, a mismatched slot leaves the field null
        // instead of throwing.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_GRoll_itemList = objs[2] as LoopGridScroll;
        m_Com_StoreItem = new Com_StoreItem();
        m_Com_StoreItem.InitGeneralObjects(objs[3] as ExportUI);
        m_Obj_right = objs[4] as GameObject;
        m_Btn_Buy = objs[5] as CustomButton;
        m_Txt_Price = objs[6] as TMPro.TextMeshProUGUI;
        m_Com_PetInfoInStore = new Com_PetInfoInStore();
        m_Com_PetInfoInStore.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_ItemInfoInStore = new Com_ItemInfoInStore();
        m_Com_ItemInfoInStore.InitGeneralObjects(objs[8] as ExportUI);
        m_Obj_rightEmpty = objs[9] as GameObject;
        m_Btn_Close = objs[10] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[11] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[12] as ExportUI);
        m_Obj_TabList = objs[13] as GameObject;
        m_Tog_Tab_1 = objs[14] as CustomToggle;
        m_Tog_Tab_2 = objs[15] as CustomToggle;
        m_Tog_Tab_3 = objs[16] as CustomToggle;
        m_Tog_Tab_4 = objs[17] as CustomToggle;
        m_Tog_Tab_5 = objs[18] as CustomToggle;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_GRoll_itemList = null;
        // Nested components are cleared before their fields are dropped, so their own references
        // are released too.
        m_Com_StoreItem.ClearGeneralObjects();
        m_Com_StoreItem = null;
        m_Obj_right = null;
        m_Btn_Buy = null;
        m_Txt_Price = null;
        m_Com_PetInfoInStore.ClearGeneralObjects();
        m_Com_PetInfoInStore = null;
        m_Com_ItemInfoInStore.ClearGeneralObjects();
        m_Com_ItemInfoInStore = null;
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

    #region template methods

    public FruityStoreExchangePanel() : base(EUILayer.Lvl2Panel, EUIRepelType.FULL, EUIRepelType.FULL, 0)
    {
	    customRepelGroupId = 511;
    }


    /// <summary>
    /// Wrappers for grid cells, keyed by the cell GameObject's instance id; LoopGridScroll hands
    /// back the same objects again, so each pooled cell gets one wrapper that is reused across
    /// bindings.
    /// </summary>
    Dictionary<int, Com_StoreItem> storeItemDict;

    protected override void OnShow()
    {
	    m_Txt_Title.text = "兑 换";
        storeItemDict = new Dictionary<int, Com_StoreItem>();
        commodityList = Manager<ShopManager>.Instance.FruityBoxShopConfig;
        m_Btn_Close.onClick.AddListener(HideMe);
        m_Btn_Background.onClick.AddListener(HideMe);
        m_GRoll_itemList.OnCellValid = OnCellCallback;
        m_Btn_Buy.onClick.AddListener(BuyCommodity);
        // 监听活动消息
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));
        // The grid is loaded only from OnChangeUid, so cells are bound only after a uid has set
        // m_Info and m_Uid.
        m_Com_Mulit.Init(OnChangeUid, "", true);
    }

    /// <summary>
    /// 1-based position of the selected commodity in commodityList, or -1 while nothing has been
    /// picked; BuyCommodity refuses to send at -1.
    /// </summary>
    int selectedIndex = -1;
    /// <summary>
    /// Unit cost (the selected config's Score), multiplied by itemNum for the shown total.
    /// </summary>
    int price;
    int itemNum = 0;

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

    #endregion
    /// <summary>
    /// Purchase counts for the current uid, keyed by the 1-based commodity position.
    /// </summary>
    Dictionary<int, int> m_Info;
    List<cfg.Active.FruityBoxShopConfig> commodityList;
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        m_Info = Manager<ActivityManager>.Instance.GetFruityBoxByUid(m_Uid).shop;
        // Any selection belonged to the previous uid, so the detail side goes back to its empty
        // view before the grid reloads.
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        m_GRoll_itemList.Load(commodityList.Count);
    }

    void OnCellCallback(int index, GameObject _obj)
    {
            int buyNum = 0;
        // Keys are 1-based, so cell 0 reads key 1; a missing key means nothing has been bought
        // yet.
        if (m_Info.ContainsKey(index + 1))
        {
            buyNum = m_Info[index + 1];
        }
        int id = _obj.GetInstanceID();
        if (!storeItemDict.ContainsKey(id))
        {
            Com_StoreItem com_StoreItem = new Com_StoreItem();
            com_StoreItem.InitGeneralObjects(_obj);
            // Joining the grid's ToggleGroup makes selecting one item turn the other cells off.
            var toggleGroup = m_GRoll_itemList.GetComponent<ToggleGroup>();
            com_StoreItem.toggle.group = toggleGroup;
            storeItemDict.Add(id, com_StoreItem);
        }
        // This runs before the old listeners are removed, so a previously selected cell fires its
        // old listener with false and the right side returns to the empty view.
        storeItemDict[id].toggle.isOn = false;
        storeItemDict[id].SetStoreExchange(commodityList[index].Goods[0]);
        if (commodityList[index].Limit > 0)
        {
            // With buyNum 2 and Limit 5 the count reads "2/5"; a Limit of 0 or less leaves the
            // text set by SetStoreExchange.
            storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = ZString.Concat(buyNum, "/", commodityList[index].Limit);
        }

        // Cells are reused, so old listeners are dropped to stop handlers piling up; the new
        // lambda captures this binding's index and buyNum.
        storeItemDict[id].toggle.onValueChanged.RemoveAllListeners();
        storeItemDict[id].toggle.onValueChanged.AddListener(ison =>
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
                // price must be set before RefreshCurr(1), so the first total shown is one unit's
                // Score; RefreshCurr is also handed to the detail component to update the total
                // when the quantity changes.
                price = m_currCostItem.Score;
                RefreshCurr(1);
                m_Com_ItemInfoInStore.SetExchangeData(m_currCostItem.Limit, m_currCostItem.Goods[0], RefreshCurr, buyNum);
            }
            else
            {
                m_Obj_rightEmpty.SetActive(true);
                m_Obj_right.SetActive(false);
            }
        });
        
    }

    void RefreshCurr(int num)
    {
        itemNum = num;
        // For example, price 30 and num 3 shows 90.
        m_Txt_Price.text = ZString.Format("幸运积分×{0}", itemNum * price);

    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void HideMe()
    {
        // The detail side is reset before closing, so the panel reopens with nothing shown as
        // selected.
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        Close();
    }

    #region 购买

    /// <summary>
    /// 购买
    /// </summary>
    void BuyCommodity()
    {
        //发出购买请求
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品");
            return;
        }
        // The reply is picked out in OnEvent by the same type string, so both strings must stay
        // equal.
        Manager<ActivityManager>.Instance.SendFruityBox("兑换商品", m_Uid, 0, itemNum, selectedIndex);
    }

    void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        if (type == ACTIVITY_TYPE_EVENT.FRUITY_BOX)
        {
            var data = (Proto_SC_FruityBox)obj;
            // Only replies for this exchange reload the counts; Refresh rebinds the visible cells,
            // which turns their toggles off and clears the detail side.
            if (data.Type == "兑换商品")
            { 
                    m_Info = Manager<ActivityManager>.Instance.GetFruityBoxByUid(m_Uid).shop;
                    m_GRoll_itemList.Refresh();
            }
        }
    }
    #endregion
    string m_Uid;
    cfg.Active.FruityBoxShopConfig m_currCostItem;
}
