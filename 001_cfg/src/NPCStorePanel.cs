/*
 * Shows an NPC shop dialog that works in one of five modes (buy, sell, repair, appraisal,
 * exchange), picked by the Type of the Proto_Shop message decoded from the data bundle passed to
 * Open. The left side lists entries: a recycled LoopGridScroll for every mode but sell, and a
 * hand-built list cloned from a template for sell. Toggling an entry sets selectedIndex and calls
 * ShowRight, which fills the right-hand detail pane and feeds quantity changes back through
 * RefreshCurr into the shared price, itemNum and sellItemNumDict fields. The action buttons check
 * that state and send a pipe-separated request string through NpcManager.SendWindows. Open must
 * run before the panel shows, and a REFRESH_NPC_SHOP event with a new bundle rebuilds everything
 * through RefreshUI.
 */
using DG.Tweening;
using Hotfix;
using Hotfix.Core;
using Moli;
using Proto;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
///商店界面
/// </summary>
public class NPCStorePanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab asset path returned by GetResPath, from which the panel's UI is loaded.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/store/npcstorepanel.prefab";
    /// <summary>
    /// 组件引用的集合
    /// </summary>
    public ReferenceCollector collector;
    /// <summary>
    /// 背景的button    
    /// </summary>
    public Button m_Btn_Background;

    /// <summary>
    /// 标题text    
    /// </summary>
    public TextMeshProUGUI m_Txt_Title;

    /// <summary>
    /// 商品列表的obj    
    /// </summary>
    public GameObject m_Obj_StoreBox;

    /// <summary>
    /// 商品展示    
    /// </summary>
    public LoopGridScroll m_GRoll_itemList;

    /// <summary>
    /// 商品的对象    
    /// </summary>
    public Com_StoreItem m_Com_StoreItem;

    /// <summary>
    /// 商品销售列表的obj    
    /// </summary>
    public GameObject m_Obj_SellBox;

    /// <summary>
    /// 销售的对象    
    /// </summary>
    public Com_StoreItem m_Com_StoreSellItem;

    /// <summary>
    /// 商品销售列表    
    /// </summary>
    public ScrollRect m_URollv_SellitemList;

    /// <summary>
    /// 购买obj节点    
    /// </summary>
    public GameObject m_Obj_Buy;

    /// <summary>
    /// 购买按钮    
    /// </summary>
    public CustomButton m_Btn_Buy;

    /// <summary>
    /// 购买的钱数的显示    
    /// </summary>
    public Com_Money m_Com_BuyMoney;

    /// <summary>
    /// 购买道具的信息描述    
    /// </summary>
    public Com_ItemInfoInStore m_Com_BuyItemInfo;

    /// <summary>
    /// 回收obj节点    
    /// </summary>
    public GameObject m_Obj_Selling;

    /// <summary>
    /// 单价    
    /// </summary>
    public Com_Money m_Com_OneMoney;

    /// <summary>
    /// 总价格    
    /// </summary>
    public Com_Money m_Com_TotleMoney;

    /// <summary>
    /// 回收道具的提示语    
    /// </summary>
    public TextMeshProUGUI m_Txt_SellTips;

    /// <summary>
    /// 商店回收的道具描述    
    /// </summary>
    public Com_ItemInfoInStore m_Com_SellItemInfo;

    /// <summary>
    /// 更多按钮    
    /// </summary>
    public CustomButton m_Btn_More;

    /// <summary>
    /// 回收按钮    
    /// </summary>
    public CustomButton m_Btn_Selling;

    /// <summary>
    /// 回收按钮    
    /// </summary>
    public Button m_Btn_SellBtnMore;

    /// <summary>
    /// 全选按钮    
    /// </summary>
    public CustomButton m_Btn_All;

    /// <summary>
    /// 同类按钮    
    /// </summary>
    public CustomButton m_Btn_SameType;

    /// <summary>
    /// 同名按钮    
    /// </summary>
    public CustomButton m_Btn_SameId;

    /// <summary>
    /// 右侧没有东西的obj节点    
    /// </summary>
    public GameObject m_Obj_rightEmpty;

    /// <summary>
    /// 欢迎语    
    /// </summary>
    public TextMeshProUGUI m_Txt_WelCome;

    /// <summary>
    /// 修理或者鉴定obj    
    /// </summary>
    public GameObject m_Obj_AppraisalOrRepair;

    /// <summary>
    /// 消耗的鼠钻    
    /// </summary>
    public Com_Money m_Com_Money;

    /// <summary>
    /// 待修理或者鉴定ui    
    /// </summary>
    public Com_ItemInfoInStore m_Com_ApprItemInfo;   

    /// <summary>
    /// 鉴定按钮    
    /// </summary>
    public CustomButton m_Btn_Appraisal;

    /// <summary>
    /// 修理按钮    
    /// </summary>
    public CustomButton m_Btn_Repair;

    /// <summary>
    /// 兑换obj节点    
    /// </summary>
    public GameObject m_Obj_Convertibility;
    /// <summary>
    /// 兑换的道具的描述    
    /// </summary>
    public Com_ItemInfoInStore m_Com_ConvertItemInfo;
    /// <summary>
    /// 兑换需求的道具    
    /// </summary>
    public Com_Item m_Com_ItemNeed;
    /// <summary>
    /// 需求的道具的名称    
    /// </summary>
    public TextMeshProUGUI m_Txt_Name;
    /// <summary>
    /// 已拥有    
    /// </summary>
    public TextMeshProUGUI m_Txt_Existing;
    /// <summary>
    /// 需求    
    /// </summary>
    public TextMeshProUGUI m_Txt_Required;
    /// <summary>
    /// 兑换按钮    
    /// </summary>
    public CustomButton m_Btn_Convertibility;

    /// <summary>
    /// 关闭按钮    
    /// </summary>
    public CustomButton m_Btn_Close;

    /// <summary>
    /// 倍数选择    
    /// </summary>
    public Com_Mulit m_Com_Mulit;

    /// <summary>
    /// 当前花费的货币    
    /// </summary>
    public Com_Currency m_Currency;

    /// <summary>
    /// tab列表的obj    
    /// </summary>
    public GameObject m_Obj_TabList;

    /// <summary>
    /// 购买商品tab    
    /// </summary>
    public CustomToggle m_Tog_Tab_1;

    /// <summary>
    /// 出售道具tab    
    /// </summary>
    public CustomToggle m_Tog_Tab_2;

    /// <summary>
    /// 修理道具tab    
    /// </summary>
    public CustomToggle m_Tog_Tab_3;

    /// <summary>
    /// 鉴定道具tab    
    /// </summary>
    public CustomToggle m_Tog_Tab_4;

    /// <summary>
    /// 兑换道具换tab    
    /// </summary>
    public CustomToggle m_Tog_Tab_5;

    /// <summary>
    /// Wrappers for the grid's recycled cells, keyed by the cell GameObject's instance ID, so each
    /// pooled view gets one Com_StoreItem that is reused whenever the grid binds it to a different
    /// index.
    /// </summary>
    Dictionary<int, Com_StoreItem> storeItemDict;
    /// <summary>
    /// Sell-list wrappers keyed by position in m_Info.Sells; they are created once, then hidden and
    /// shown again on each refresh instead of being destroyed.
    /// </summary>
    Dictionary<int, Com_StoreItem> storeSellItemDict;
    /// <summary>
    /// Position of the current selection in the list of the active mode (Buys, Sells, Repairs,
    /// Appraisals or Exchanges); -1 means nothing is selected, and every action method checks for
    /// it.
    /// </summary>
    int selectedIndex = -1;
    /// <summary>
    /// Unit cost for the selected entry: the item price in buy and sell mode, NeedTotal in exchange
    /// mode; RefreshCurr multiplies it by the chosen quantity.
    /// </summary>
    int price = 0;
    PROTO_CURRENCY priceType = 0;
    /// <summary>
    /// Quantity last reported by the detail widget's selector through RefreshCurr; it is sent with
    /// buy and exchange requests.
    /// </summary>
    int itemNum = 0;
    /// <summary>
    /// Cleared during bulk selection so each toggle's handler skips rebuilding the right pane; the
    /// bulk method shows the pane once at the end.
    /// </summary>
    bool isNeedShowRight = true;
    /// <summary>
    /// While true, switching a sell toggle off hands the pane to another toggle that is still on;
    /// RefreshSellItem clears it while resetting every toggle so that handover does not cascade.
    /// </summary>
    bool isNeedSelectNew = true;
    /// <summary>
    /// Sell-list index mapped to the quantity to sell; 0 marks an entry switched off.
    /// GetSellTotalMoney sums these, and SellItem serializes the positive ones.
    /// </summary>
    Dictionary<int, int> sellItemNumDict;
    Proto_Shop m_Info;
    /// <summary>
    /// Item description built by ShowRight in buy mode and handed to the purchase confirmation
    /// panel.
    /// </summary>
    Proto_ItemData buyItem;
    /// <summary>
    /// Copied from NpcManager.wmdb on each refresh and sent with every request this panel makes.
    /// </summary>
    string m_Uid;
    private MEventHandle mEvent;
    /// <summary>
    /// Opens on the dialog layer, with repel behavior controlled by the combined flags and grouped
    /// with the other NPC views through customRepelGroupId.
    /// </summary>
    public NPCStorePanel() : base(EUILayer.Dialog, EUIRepelType.BackAndNotKill|EUIRepelType.ExceptNotKill){
        customRepelGroupId = (int)EViewType.NpcBase;
    }

    #region 组件初始化
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every field stays unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // Each slot of ReferenceMap is read by fixed position, so this order must match the order
        // in the prefab's collector. Composite widgets get a fresh wrapper initialized from their
        // ExportUI.
        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_Btn_Background = objs[0] as Button;
        m_Txt_Title= objs[1] as TextMeshProUGUI;
        m_Obj_StoreBox= objs[2] as GameObject;
        m_GRoll_itemList= objs[3] as LoopGridScroll;
        m_Com_StoreItem = new Com_StoreItem();
        m_Com_StoreItem.InitGeneralObjects(objs[4] as ExportUI);
        m_Obj_SellBox= objs[5] as GameObject;
        m_Com_StoreSellItem = new Com_StoreItem();
        m_Com_StoreSellItem.InitGeneralObjects(objs[6] as ExportUI);
        m_URollv_SellitemList= objs[7] as ScrollRect;
        m_Obj_Buy= objs[8] as GameObject;
        m_Btn_Buy= objs[9] as CustomButton;
        m_Com_BuyMoney = new Com_Money();
        m_Com_BuyMoney.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_BuyItemInfo = new Com_ItemInfoInStore();
        m_Com_BuyItemInfo.InitGeneralObjects(objs[11] as ExportUI);
        m_Obj_Selling= objs[12] as GameObject;
        m_Com_OneMoney = new Com_Money();
        m_Com_OneMoney.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_TotleMoney = new Com_Money();
        m_Com_TotleMoney.InitGeneralObjects(objs[14] as ExportUI);
        m_Txt_SellTips= objs[15] as TextMeshProUGUI;
        m_Com_SellItemInfo = new Com_ItemInfoInStore();
        m_Com_SellItemInfo.InitGeneralObjects(objs[16] as ExportUI);
        m_Btn_More= objs[17] as CustomButton;
        m_Btn_Selling= objs[18] as CustomButton;
        m_Btn_SellBtnMore= objs[19] as Button;
        m_Btn_All= objs[20] as CustomButton;
        m_Btn_SameType= objs[21] as CustomButton;
        m_Btn_SameId= objs[22] as CustomButton;
        m_Obj_rightEmpty= objs[23] as GameObject;
        m_Txt_WelCome= objs[24] as TextMeshProUGUI;
        m_Obj_AppraisalOrRepair= objs[25] as GameObject;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[26] as ExportUI);
        m_Com_ApprItemInfo = new Com_ItemInfoInStore();
        m_Com_ApprItemInfo.InitGeneralObjects(objs[27] as ExportUI);
        m_Btn_Appraisal= objs[28] as CustomButton;
        m_Btn_Repair= objs[29] as CustomButton;
        m_Obj_Convertibility= objs[30] as GameObject;
        m_Com_ConvertItemInfo = new Com_ItemInfoInStore();
        m_Com_ConvertItemInfo.InitGeneralObjects(objs[31] as ExportUI);
        m_Com_ItemNeed = new Com_Item();
        m_Com_ItemNeed.InitGeneralObjects(objs[32] as ExportUI);
        m_Txt_Name= objs[33] as TextMeshProUGUI;
        m_Txt_Existing= objs[34] as TextMeshProUGUI;
        m_Txt_Required= objs[35] as TextMeshProUGUI;
        m_Btn_Convertibility= objs[36] as CustomButton;
        m_Btn_Close= objs[37] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[38] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[39] as ExportUI);
        m_Obj_TabList= objs[40] as GameObject;
        m_Tog_Tab_1= objs[41] as CustomToggle;
        m_Tog_Tab_2= objs[42] as CustomToggle;
        m_Tog_Tab_3= objs[43] as CustomToggle;
        m_Tog_Tab_4= objs[44] as CustomToggle;
        m_Tog_Tab_5= objs[45] as CustomToggle;

    }

    /// <summary>
    /// Composite wrappers are cleared before their fields are nulled, which needs
    /// InitGeneralObjects to have run first.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title=null;
        m_Obj_StoreBox=null;
        m_GRoll_itemList=null;
        m_Com_StoreItem.ClearGeneralObjects();
        m_Com_StoreItem = null;
        m_Obj_SellBox=null;
        m_Com_StoreSellItem.ClearGeneralObjects();
        m_Com_StoreSellItem = null;
        m_URollv_SellitemList=null;
        m_Obj_Buy=null;
        m_Btn_Buy=null;
        m_Com_BuyMoney.ClearGeneralObjects();
        m_Com_BuyMoney = null;
        m_Com_BuyItemInfo.ClearGeneralObjects();
        m_Com_BuyItemInfo = null;
        m_Obj_Selling=null;
        m_Com_OneMoney.ClearGeneralObjects();
        m_Com_OneMoney = null;
        m_Com_TotleMoney.ClearGeneralObjects();
        m_Com_TotleMoney = null;
        m_Txt_SellTips=null;
        m_Com_SellItemInfo.ClearGeneralObjects();
        m_Com_SellItemInfo = null;
        m_Btn_More=null;
        m_Btn_Selling=null;
        m_Btn_SellBtnMore=null;
        m_Btn_All=null;
        m_Btn_SameType=null;
        m_Btn_SameId=null;
        m_Obj_rightEmpty=null;
        m_Txt_WelCome=null;
        m_Obj_AppraisalOrRepair=null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Com_ApprItemInfo.ClearGeneralObjects();
        m_Com_ApprItemInfo = null;
        m_Btn_Appraisal=null;
        m_Btn_Repair=null;
        m_Obj_Convertibility=null;
        m_Com_ConvertItemInfo.ClearGeneralObjects();
        m_Com_ConvertItemInfo = null;
        m_Com_ItemNeed.ClearGeneralObjects();
        m_Com_ItemNeed = null;
        m_Txt_Name=null;
        m_Txt_Existing=null;
        m_Txt_Required=null;
        m_Btn_Convertibility=null;
        m_Btn_Close=null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_TabList=null;
        m_Tog_Tab_1=null;
        m_Tog_Tab_2=null;
        m_Tog_Tab_3=null;
        m_Tog_Tab_4=null;
        m_Tog_Tab_5=null;

    }
    #endregion
    /// <summary>
    /// Bundle from the NPC window: Extensions carries the serialized Proto_Shop, and seqno,
    /// objindex and windowType are sent back unchanged with every request.
    /// </summary>
    UI_WMDataBundle m_Data;
    /// <summary>
    /// The bundle must be stored before base.Open so that OnShow, through RefreshUI, can decode it.
    /// </summary>
    public void Open(UI_WMDataBundle info)
    {
        m_Data = info;
        base.Open();
    }
    /// <summary>
    /// Creates the three dictionaries here, so OnDestroy assumes OnShow has already run. It hooks
    /// all buttons, subscribes to NPC events and then builds the content.
    /// </summary>
    protected override void OnShow()
    {
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        storeItemDict = new Dictionary<int, Com_StoreItem>();
        storeSellItemDict = new Dictionary<int, Com_StoreItem>();
        sellItemNumDict = new Dictionary<int, int>();
        // The grid calls this whenever a cell view is bound to a list index, including when views
        // are recycled while scrolling.
        m_GRoll_itemList.OnCellValid = OnCellCallback;
        m_Btn_Buy.onClick.AddListener(() =>
        {
            BuyCommodity();
        });
        m_Btn_Selling.onClick.AddListener(() =>
        {
            SellItem();
        });
        m_Btn_Repair.onClick.AddListener(() =>
        {
            RepairItem();
        });
        m_Btn_Appraisal.onClick.AddListener(() =>
        {
            AppraisalItem();
        });
        m_Btn_Convertibility.onClick.AddListener(() =>
        {
            ExchangeItem();
        });
        // "More" only reveals the bulk-selection overlay; the overlay's own background button
        // hides it again.
        m_Btn_More.onClick.AddListener(() =>
        {
            m_Btn_SellBtnMore.gameObject.SetActive(true);
        });
        m_Btn_SellBtnMore.onClick.AddListener(() =>
        {
            m_Btn_SellBtnMore.gameObject.SetActive(false);
        });
        m_Btn_All.onClick.AddListener(SelectAllSellItem);
        m_Btn_SameType.onClick.AddListener(() =>
        {
            SelectSameSellItem(true);
        });
        m_Btn_SameId.onClick.AddListener(() =>
        {
            SelectSameSellItem(false);
        });
        // The handle is kept so OnDestroy can unsubscribe exactly this listener.
        mEvent = Manager<NpcManager>.Instance.OnEvent.Add(OnEvent);
        RefreshUI();
        // Broadcasts CLOSE on the NPC event channel after the content is built; this panel's
        // OnEvent does not act on CLOSE.
        Manager<NpcManager>.Instance.OnEvent.Dispatch(NPC_TYPE_EVENT.CLOSE, null);
    }

    protected override void OnDestroy()
    {
        // Releases every wrapper created for grid cells and sell entries before the dictionaries
        // are dropped.
        foreach (var item in storeItemDict)
        {
            item.Value.ClearGeneralObjects();
        }
        storeItemDict.Clear();
        storeItemDict = null;
        foreach (var item in storeSellItemDict)
        {
            item.Value.ClearGeneralObjects();
        }
        storeSellItemDict.Clear();
        storeSellItemDict = null;
        sellItemNumDict.Clear();
        sellItemNumDict = null;
        // Detaches the grid callback so a late rebind cannot reach this destroyed panel.
        m_GRoll_itemList.OnCellValid = null;
        m_Info = null;
        Manager<NpcManager>.Instance.OnEvent.Remove(mEvent);
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    void RefreshUI()
    {
        // Rebuilds the whole panel from m_Data; it runs on show and again on each REFRESH_NPC_SHOP
        // event.
        m_Uid = Manager<NpcManager>.Instance.wmdb.m_Uid;
        byte[] buffs = m_Data.Extensions.ToByteArray();
        m_Info = null;
        // The decoded message replaces m_Info, and every later lookup by index reads from it.
        m_Info = NetManager.ReadMsg(buffs, m_Info);
        // Starts with the empty right pane, so no detail from an earlier selection stays visible.
        ShowEmpty();
        // Turns literal backslash-n sequences in the server text into real line breaks.
        string welcome = m_Info.WelcomeMsg.Replace("\\n", "\n");
        m_Txt_WelCome.text = welcome;
        // Currency 0 stays currency 0 and any other value becomes 1; for example, Currency 3 gives
        // priceType 1.
        priceType = (PROTO_CURRENCY)(m_Info.Currency==0?0:1);
        // Grid box visible and sell box hidden by default; only sell mode swaps them.
        m_Obj_StoreBox.SetActive(true);
        m_Obj_SellBox.SetActive(false);
        switch (m_Info.Type)
        {
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_BUY:
                m_Txt_Title.text = "商  店";
                // The grid creates as many cells as there are entries and fills each through
                // OnCellCallback.
                m_GRoll_itemList.Load(m_Info.Buys.Count);
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_SELL:
                m_Txt_Title.text = "商  店";
                m_Obj_StoreBox.SetActive(false);
                m_Obj_SellBox.SetActive(true);
                RefreshSellItem();
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_REPIR:
                m_Txt_Title.text = "修  理";
                // Repair and appraisal share one right pane; only the visible action button
                // differs.
                m_Btn_Repair.gameObject.SetActive(true);
                m_Btn_Appraisal.gameObject.SetActive(false);
                m_GRoll_itemList.Load(m_Info.Repairs.Count);
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_APPRAISAL:
                m_Txt_Title.text = "鉴  定";
                m_Btn_Repair.gameObject.SetActive(false);
                m_Btn_Appraisal.gameObject.SetActive(true);
                m_GRoll_itemList.Load(m_Info.Appraisals.Count);
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_EXCHANGE:
                m_Txt_Title.text = "兑  换";
                m_GRoll_itemList.Load(m_Info.Exchanges.Count);
                break;
        }
    }
    /// <summary>
    /// 购买商品的cell回调
    /// </summary>
    /// <param name="index"></param>
    /// <param name="_obj"></param>
    void OnCellCallback(int index, GameObject _obj)
    {
        // Keyed by instance ID because the grid reuses the same views for different indexes.
        int obj = _obj.GetInstanceID();
        if (!storeItemDict.ContainsKey(obj))
        {
            Com_StoreItem cell = new Com_StoreItem();
            cell.InitGeneralObjects(_obj);
            // Every grid cell joins the grid's ToggleGroup, so switching one on switches the
            // previously selected one off.
            ToggleGroup toggleGroup = m_GRoll_itemList.GetComponent<ToggleGroup>();
            cell.toggle.group = toggleGroup;
            storeItemDict.Add(obj, cell);
        }
        // Switched off while the old listener is still attached: if this recycled view was the
        // selected one, the old listener (holding the previous index) runs, empties the pane and
        // resets selectedIndex.
        storeItemDict[obj].toggle.isOn = false;
        ShowCommodityList(obj, index);
        // The listener captures index, so it has to be replaced on every rebind or it would keep
        // reporting the cell's old position.
        storeItemDict[obj].toggle.onValueChanged.RemoveAllListeners();
        storeItemDict[obj].toggle.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                ShowRight(index);
                selectedIndex = index;
            }
            else
            {
                ShowEmpty();
                selectedIndex = -1;
            }
        });
    }
    /// <summary>
    /// Rebuilds the sell list from m_Info.Sells, reusing the cells created by earlier calls and
    /// clearing every chosen quantity.
    /// </summary>
    void RefreshSellItem()
    {
        sellItemNumDict.Clear();
        isNeedSelectNew = false;
        foreach (var item in storeSellItemDict)
        {
            // Every existing cell is hidden and switched off; only the first Sells.Count are shown
            // again below, so cells left over from a longer earlier list stay hidden.
            item.Value.collector.gameObject.SetActive(false);
            item.Value.toggle.isOn = false;
        }
        isNeedSelectNew = true;
        for (int i = 0; i < m_Info.Sells.Count; i++)
        {
            // Copied so each closure keeps its own position rather than the loop variable.
            int index = i;
            if (!storeSellItemDict.ContainsKey(index))
            {
                // Cloned from the template cell under the scroll content.
                GameObject obj = UnityEngine.Object.Instantiate(m_Com_StoreSellItem.collector.gameObject, m_URollv_SellitemList.content);
                Com_StoreItem cell = new Com_StoreItem();
                cell.InitGeneralObjects(obj);
                // Added once at creation; the captured index is the fixed list position, which
                // stays valid because cells are keyed by that position.
                cell.toggle.onValueChanged.AddListener((bool ison) =>
                {
                    if (ison)
                    {
                        // Selecting an entry resets its quantity to the most that can be sold,
                        // e.g. Pile 10 with MinNum 3 gives 3.
                        int maxNum = GetSellMaxNum(index);
                        if (!sellItemNumDict.ContainsKey(index))
                        {
                            sellItemNumDict.Add(index, maxNum);
                        }
                        else
                        {
                            sellItemNumDict[index] = maxNum;
                        }
                        selectedIndex = index;
                        // Skipped during bulk selection, which shows the pane once afterwards.
                        if (isNeedShowRight)
                        {
                            ShowRight(index);
                        }
                    }
                    else
                    {
                        if (sellItemNumDict.ContainsKey(index))
                        {
                            sellItemNumDict[index] = 0;
                        }
                        // When an entry is switched off and another is still on, the other's
                        // handler is re-invoked with true; this resets that entry's quantity to
                        // its maximum and shows its detail, and the return keeps the pane from
                        // being emptied.
                        if (isNeedSelectNew)
                        {
                            foreach (var item in storeSellItemDict)
                            {
                                if (item.Value.toggle.isOn)
                                {
                                    item.Value.toggle.onValueChanged.Invoke(true);
                                    return;
                                }
                            }
                        }
                        ShowEmpty();
                        selectedIndex = -1;
                    }
                });
                storeSellItemDict.Add(index, cell);
            }
            Proto_ShopSellItemData itemSellInfo = m_Info.Sells[index];
            // Sells[i].Index is a position in the main player's item list; ShowRight and the bulk
            // selectors use it to look up the owned item.
            storeSellItemDict[index].SetData(itemSellInfo.Index, itemSellInfo.Price, priceType);
            storeSellItemDict[index].collector.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 展示右侧为空的情况
    /// </summary>
    void ShowEmpty()
    {
        // Shows the placeholder and hides all four detail panes; it is called on refresh and when
        // a selection is cleared.
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_Buy.SetActive(false);
        m_Obj_Selling.SetActive(false);
        m_Obj_AppraisalOrRepair.SetActive(false);
        m_Obj_Convertibility.SetActive(false);
    }
    /// <summary>
    /// 刷新右侧UI
    /// </summary>
    /// <param name="index"></param>
    void ShowRight(int index)
    {
        // Fills the right pane for entry index of the active mode, showing exactly one of the four
        // detail panes.
        switch (m_Info.Type)
        {
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_BUY:
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_Buy.SetActive(true);
                    m_Obj_Selling.SetActive(false);
                    m_Obj_AppraisalOrRepair.SetActive(false);
                    m_Obj_Convertibility.SetActive(false);
                    Proto_ShopBuyItemData itemInfo = m_Info.Buys[index];
                    price = itemInfo.Price;
                    // Buy entries are not owned yet, so a Proto_ItemData is assembled from the
                    // shop record for the info widget and the confirmation panel.
                    buyItem = new Proto_ItemData();
                    buyItem.Name = itemInfo.Name;
                    buyItem.Grano = itemInfo.Grano;
                    buyItem.Equip = itemInfo.Equips;
                    buyItem.Memo2 = itemInfo.Memo;
                    buyItem.Pile = itemInfo.Pile;
                    buyItem.TypeName = itemInfo.Type;
                    buyItem.Level= itemInfo.Level;
                    buyItem.UseFlag = true;
                    // Durable is split on "/": for example, "30/50" gives MinDurable 30 and
                    // MaxDurable 50. The string needs both parts.
                    string[] split = itemInfo.Durable.Split("/");
                    buyItem.MinDurable = split[0].ToInt();
                    buyItem.MaxDurable = split[1].ToInt();
                    int maxNum = GetBuyMaxNum();
                    // Sets itemNum to 1 and shows the cost for one item first; the widget then
                    // calls RefreshCurr whenever the quantity changes, up to maxNum.
                    RefreshCurr(1);
                    m_Com_BuyItemInfo.SetData(buyItem, RefreshCurr, maxNum, false,1,false);
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_SELL:
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_Buy.SetActive(false);
                    m_Obj_Selling.SetActive(true);
                    m_Obj_AppraisalOrRepair.SetActive(false);
                    m_Obj_Convertibility.SetActive(false);
                    List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid);//当前身上的道具
                    Proto_ShopSellItemData itemInfo = m_Info.Sells[index];
                    // Looks up the owned item through the shop record's Index into the player's
                    // item list.
                    ItemData data = itemDatas[itemInfo.Index];
                    m_Com_OneMoney.SetData(PlayerDataHolder.MainPlayerUid, priceType, itemInfo.Price, false, "#008000");
                    int maxNum = GetSellMaxNum(index);
                    // A MinNum of 1 clears the tip; larger values show a tip that includes the
                    // group size MinNum.
                    if (itemInfo.MinNum == 1)
                    {
                        m_Txt_SellTips.text = "";
                    }
                    else
                    {
                        m_Txt_SellTips.text = "PS：该道具按"+itemInfo.MinNum.ToString() +"个一组回收";
                    }
                    price = itemInfo.Price;
                    // Writes sellItemNumDict[selectedIndex], so it relies on selectedIndex already
                    // equaling index, which every caller ensures.
                    RefreshCurr(maxNum);
                    m_Com_SellItemInfo.SetData(data.data, RefreshCurr, maxNum, true, maxNum, false);
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_REPIR:
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_Buy.SetActive(false);
                    m_Obj_Selling.SetActive(false);
                    m_Obj_AppraisalOrRepair.SetActive(true);
                    m_Obj_Convertibility.SetActive(false);
                    List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid);//当前身上的道具
                    Proto_ShopRepairlItemData itemInfo = m_Info.Repairs[index];
                    ItemData data = itemDatas[itemInfo.Index];
                    // No quantity callback and a limit of 0: repair and appraisal act on a single
                    // owned item.
                    m_Com_ApprItemInfo.SetData(data.data, null, 0, true,1, false);
                    // RepairItem and AppraisalItem later read m_Com_Money.IsFlag from this widget
                    // before sending.
                    m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, priceType, itemInfo.Price, true, "#008000");
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_APPRAISAL:
                { 
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_Buy.SetActive(false);
                    m_Obj_Selling.SetActive(false);
                    m_Obj_AppraisalOrRepair.SetActive(true);
                    m_Obj_Convertibility.SetActive(false);
                    List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid);//当前身上的道具
                    Proto_ShopAppraisalItemData itemInfo = m_Info.Appraisals[index];
                    ItemData data = itemDatas[itemInfo.Index];
                    m_Com_ApprItemInfo.SetData(data.data, null, 0, true, 1, false);
                    m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, priceType, itemInfo.Price, true, "#008000");
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_EXCHANGE:
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_Buy.SetActive(false);
                    m_Obj_Selling.SetActive(false);
                    m_Obj_AppraisalOrRepair.SetActive(false);
                    m_Obj_Convertibility.SetActive(true);
                    Proto_ShopExchangeItemData itemInfo = m_Info.Exchanges[index];
                    price = itemInfo.NeedTotal;
                    // This local shadows the buyItem field, so the field keeps whatever buy mode
                    // last stored.
                    Proto_ItemData buyItem = new Proto_ItemData();
                    buyItem.Name = itemInfo.Name;
                    buyItem.Grano = itemInfo.Grano;
                    buyItem.Equip = itemInfo.Equips;
                    buyItem.Memo2 = itemInfo.Memo;
                    buyItem.Pile = itemInfo.Pile;
                    buyItem.TypeName = itemInfo.Type;
                    buyItem.Level = itemInfo.Level;
                    buyItem.UseFlag = true;
                    // Integer division gives how many exchanges the owned amount covers, e.g.
                    // NeedNow 7 and NeedTotal 3 give 2. A result of 0 is raised to 1 so the
                    // selector is usable; ExchangeItem rejects quantities that cannot be covered.
                    int maxNum = (itemInfo.NeedNow / itemInfo.NeedTotal);
                    if (maxNum == 0)
                    {
                        maxNum = 1;
                    }
                    RefreshCurr(1);
                    m_Com_ConvertItemInfo.SetData(buyItem, RefreshCurr, maxNum, false,1,false);
                    // Only GraNo is set, which is all the required-item icon is given here.
                    Proto_Bank_UpdateItem needItem = new Proto_Bank_UpdateItem();
                    needItem.GraNo = itemInfo.NeedGrano;
                    m_Com_ItemNeed.SetData(needItem,false);
                    m_Txt_Name.text = itemInfo.NeedName;
                    m_Txt_Existing.text = itemInfo.NeedNow.ToString();
                    m_Txt_Required.text = itemInfo.NeedTotal.ToString();
                }
                break;
        }
    }
    /// <summary>
    /// 商品列表
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    void ShowCommodityList(int id, int index)
    {
        // Fills one grid cell for the active mode. Buy entries are described by grano, price and
        // name because the item is not owned; repair and appraisal use Index into the player's
        // items; exchange passes the whole record.
        switch (m_Info.Type)
        {
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_BUY:
                {
                    Proto_ShopBuyItemData itemInfo = m_Info.Buys[index];
                    storeItemDict[id].SetSimpleData(itemInfo.Grano, itemInfo.Price, priceType,
                                                    itemInfo.Name);
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_REPIR:
                {
                    Proto_ShopRepairlItemData itemInfo = m_Info.Repairs[index];
                    storeItemDict[id].SetData(itemInfo.Index, itemInfo.Price, priceType);
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_APPRAISAL:
                {
                    Proto_ShopAppraisalItemData itemInfo = m_Info.Appraisals[index];
                    storeItemDict[id].SetData(itemInfo.Index, itemInfo.Price, priceType);
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_EXCHANGE:
                {
                    Proto_ShopExchangeItemData itemInfo = m_Info.Exchanges[index];
                    storeItemDict[id].SetData(itemInfo);
                }
                break;
        }
    }
    /// <summary>
    /// 刷新当前货币的数量
    /// </summary>
    /// <param name="num"></param>
    void RefreshCurr(int num)
    {
        // Called directly by ShowRight and as the quantity callback of the detail widgets; it
        // stores num in itemNum, then updates the cost display of the active mode.
        itemNum = num;
        switch (m_Info.Type)
        {
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_BUY:
                {
                    // Shows the total cost, e.g. 3 items at price 25 shows 75.
                    m_Com_BuyMoney.SetData(PlayerDataHolder.MainPlayerUid, priceType, itemNum * price, true, "#008000");
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_SELL:
                {
                    // Records this entry's quantity, then shows the total over all selected sell
                    // entries, not just this one.
                    sellItemNumDict[selectedIndex] = num;
                    int totalMoney = GetSellTotalMoney();
                    m_Com_TotleMoney.SetData(PlayerDataHolder.MainPlayerUid, priceType, totalMoney, false, "#008000");
                }
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_REPIR:
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_APPRAISAL:
                break;
            case PROTO_SHOP_TYPE.PROTO_SHOP_TYPE_EXCHANGE:
                {
                    // Shows the required amount for num exchanges, e.g. 2 × NeedTotal 3 = 6.
                    m_Txt_Required.text = (num*price).ToString();
                }
                break;
        }
    }
    /// <summary>
    /// 金额是否能购买得起的判断，以及返回商品购买的最大数量
    /// </summary>
    /// <returns></returns>
    int GetBuyMaxNum()
    {
        // Gets the player's balance in the shop's currency; together with price it sets the
        // selector's upper limit.
        int hasMoney = Manager<RoleManager>.Instance.GetCurrenyNum(PlayerDataHolder.MainPlayerUid, priceType);
        int maxNum = 1;
        // Free items get a fixed limit of 999.
        if(price == 0)
        {
            return 999;
        }
        // Integer division, e.g. balance 100 at price 30 gives 3. A result of 0 becomes 1, so the
        // selector never offers 0; affordability is checked separately through
        // m_Com_BuyMoney.IsFlag in BuyCommodity.
        maxNum = hasMoney / price;
        if (maxNum == 0)
        {
            maxNum = 1;
        }
        return maxNum;
    }
    /// <summary>
    /// 获取卖出物品的最大数量
    /// </summary>
    /// <returns></returns>
    int GetSellMaxNum(int index)
    {
        // With MinNum above 1 the limit counts whole groups, e.g. Pile 10 and MinNum 3 give 3;
        // otherwise it is the whole pile.
        Proto_ShopSellItemData info = m_Info.Sells[index];
        int maxNum = info.Pile;
        if (info.MinNum > 1)
        {
            maxNum = info.Pile / info.MinNum;
        }
        return maxNum;
    }
    /// <summary>
    /// 获取回收的所有物品总和
    /// </summary>
    /// <returns></returns>
    int GetSellTotalMoney()
    {
        // The local shadows the price field. Entries switched off hold 0 and add nothing:
        // quantities {0:2, 3:5} with prices 10 and 4 give 20 + 20 = 40.
        int price = 0;
        foreach (var item in sellItemNumDict)
        {
            int itemPice = m_Info.Sells[item.Key].Price*item.Value;
            price += itemPice;
        }
        return price;
    }
    /// <summary>
    /// 购买商品
    /// </summary>
    void BuyCommodity()
    {
        // Needs a selection, then enough money according to the last RefreshCurr, before opening
        // the confirmation panel.
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品", false);
            return;
        }
        else
        {
            if (!m_Com_BuyMoney.IsFlag)
            {
                // The tip names one of two currencies: one when priceType is 0, the other for any
                // other value.
                string tipStr = (int)priceType == 0 ? "魔币" : "鼠钻";
                Manager<NotifyManager>.Instance.Tip("您身上的" + tipStr + "不足", false);
                return;
            }
            Proto_ShopBuyItemData itemInfo = m_Info.Buys[selectedIndex];
            // Opens the confirmation panel with the displayed total and quantity; BuyCommoditySure
            // runs on confirm.
            Manager<NotifyManager>.Instance.ShowBuyItemPanel("购买商品",priceType, m_Com_BuyMoney.m_Num, itemNum, BuyCommoditySure, buyItem);
        }
    }
    void BuyCommoditySure()
    {
        // Checked again because the selection can change while the confirmation panel is open.
        if (selectedIndex == -1) return;
        // The payload is the position in Buys and the quantity, e.g. "4|3", not an item ID.
        Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Data.seqno, m_Data.objindex,
                                            0, selectedIndex.ToString() + "|" + itemNum.ToString(), (int)m_Data.windowType,m_Uid);
    }
    /// <summary>
    /// 全选按钮
    /// </summary>
    void SelectAllSellItem()
    {
        // Selects every visible sell entry at its maximum quantity. Per-toggle pane updates are
        // suppressed, and the pane is shown once at the end.
        m_Obj_Selling.SetActive(false);
        isNeedShowRight = false;
        int selectInde = -1;
        foreach (var item in storeSellItemDict)
        {
            if (!item.Value.collector.gameObject.activeSelf) continue;
            // Switching a toggle on fires its handler; a toggle that is already on is invoked
            // directly so its quantity is still reset to its maximum.
            if (!item.Value.toggle.isOn)
            {
                item.Value.toggle.isOn = true;
            }
            else
            {
                item.Value.toggle.onValueChanged.Invoke(true);
            }
            // The first visible entry reached by the loop becomes the one shown in the detail
            // pane.
            if (selectInde == -1)
            {
                selectInde = item.Key;
            }
        }
        isNeedShowRight = true;
        if (selectInde != -1)
        {
            selectedIndex = selectInde;
            ShowRight(selectInde);
        }
        // The total is recomputed here because the suppressed handlers did not call RefreshCurr.
        int totalMoney = GetSellTotalMoney();
        m_Com_TotleMoney.SetData(PlayerDataHolder.MainPlayerUid, priceType, totalMoney, false, "#008000");
        m_Btn_SellBtnMore.gameObject.SetActive(false);
    }
    /// <summary>
    /// 同类或者同名按钮
    /// </summary>
    /// <param name="sameType"></param>
    void SelectSameSellItem(bool sameType)
    {
        // Selects visible entries sharing the Type (sameType) or Id of the currently selected
        // item; with no current selection the loop skips everything and the pane stays hidden.
        m_Obj_Selling.SetActive(false);
        isNeedShowRight = false;
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid);//当前身上的道具
        foreach (var item in storeSellItemDict)
        {
            if (!item.Value.collector.gameObject.activeSelf) continue;
            if (selectedIndex == -1) continue;
            // m_ItemIndex is the cell's position in the player's item list, set through SetData.
            ItemData itemData = itemDatas[item.Value.m_ItemIndex];
            if (sameType)
            {
                // Reference value is taken from the currently selected entry, which also matches
                // itself and gets its quantity reset to its maximum.
                int type = itemDatas[storeSellItemDict[selectedIndex].m_ItemIndex].data.Type;
                if (itemData.data.Type == type)
                {
                    if (!item.Value.toggle.isOn)
                    {
                        item.Value.toggle.isOn = true;
                    }
                    else
                    {
                        item.Value.toggle.onValueChanged.Invoke(true);
                    }
                }
            }
            else
            {
                int id = itemDatas[storeSellItemDict[selectedIndex].m_ItemIndex].data.Id;
                if (itemData.data.Id == id)
                {
                    if (!item.Value.toggle.isOn)
                    {
                        item.Value.toggle.isOn = true;
                    }
                    else
                    {
                        item.Value.toggle.onValueChanged.Invoke(true);
                    }
                }
            }
        }
        isNeedShowRight = true;
        if (selectedIndex != -1)
        {
            ShowRight(selectedIndex);
        }
        int totalMoney = GetSellTotalMoney();
        m_Com_TotleMoney.SetData(PlayerDataHolder.MainPlayerUid, priceType, totalMoney, false, "#008000");
        m_Btn_SellBtnMore.gameObject.SetActive(false);
    }
    /// <summary>
    /// 卖出物品的请求
    /// </summary>
    void SellItem()
    {
        int totalPrice = GetSellTotalMoney();
        string sendStr = "";
        // Each entry with a positive quantity adds "Index|qty|", e.g. "5|2|8|1|". Here Index is
        // the player-item index from Sells, unlike buy, which sends the list position.
        foreach (var item in sellItemNumDict)
        {
            if (item.Value > 0)
            {
                sendStr += m_Info.Sells[item.Key].Index.ToString() + "|" + item.Value.ToString() + "|";
            }
        }
        // Sent even when the payload is empty.
        Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Data.seqno, m_Data.objindex,
                                            0, sendStr, (int)m_Data.windowType,m_Uid);
        PlayerDataHolder.OnMachineVerifyCallback = null;
        // Any earlier callback is replaced by one that resends this identical sell request when
        // invoked.
        PlayerDataHolder.OnMachineVerifyCallback = () =>
        {
            Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Data.seqno, m_Data.objindex,
                                                0, sendStr, (int)m_Data.windowType, m_Uid);
        };
    }
    /// <summary>
    /// 修理道具
    /// </summary>
    void RepairItem()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要修理的道具", false);
            return;
        }
        if (!m_Com_Money.IsFlag)
        {
            string tipStr = (int)priceType == 0 ? "魔币" : "鼠钻";
            Manager<NotifyManager>.Instance.Tip("您身上的" + tipStr + "不足", false);
            return;
        }
        Proto_ShopRepairlItemData itemInfo = m_Info.Repairs[selectedIndex];
        // The payload is the player-item index of the selected entry followed by "|".
        string sendStr = itemInfo.Index.ToString() + "|";
        Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Data.seqno, m_Data.objindex,
                                            0, sendStr, (int)m_Data.windowType,m_Uid);
    }
    /// <summary>
    /// 鉴定道具
    /// </summary>
    void AppraisalItem()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要鉴定的道具", false);
            return;
        }
        if (!m_Com_Money.IsFlag)
        {
            string tipStr = (int)priceType == 0 ? "魔币" : "鼠钻";
            Manager<NotifyManager>.Instance.Tip("您身上的" + tipStr + "不足", false);
            return;
        }
        Proto_ShopAppraisalItemData itemInfo = m_Info.Appraisals[selectedIndex];
        string sendStr = itemInfo.Index.ToString() + "|";
        Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Data.seqno, m_Data.objindex,
                                            0, sendStr, (int)m_Data.windowType,m_Uid);
    }
    /// <summary>
    /// 兑换
    /// </summary>
    void ExchangeItem()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要兑换的道具", false);
            return;
        }
        Proto_ShopExchangeItemData itemInfo = m_Info.Exchanges[selectedIndex];
        // Blocks when the quantity needs more than is owned, e.g. itemNum 3 × NeedTotal 2 = 6 >
        // NeedNow 5.
        if (itemNum * itemInfo.NeedTotal > itemInfo.NeedNow)
        {
            Manager<NotifyManager>.Instance.Tip("道具不足，无法兑换", false);
            return;
        }
        // The payload is Index, then quantity, each followed by "|", e.g. "12|2|".
        string sendStr = itemInfo.Index.ToString() + "|" + itemNum.ToString() + "|";
        Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Data.seqno, m_Data.objindex,
                                            0, sendStr, (int)m_Data.windowType, m_Uid);
    }

    /// <summary>
    /// On a shop refresh the event object carries the new bundle; RefreshUI rebuilds content only,
    /// so the button listeners from OnShow stay in place.
    /// </summary>
    void OnEvent(NPC_TYPE_EVENT type, object obj)
    {
        if (type == NPC_TYPE_EVENT.REFRESH_NPC_SHOP)
        {
            m_Data = (UI_WMDataBundle)obj;
            RefreshUI();
        }
        else if (type == NPC_TYPE_EVENT.REFRESH_NPC_SHOP)
        {
            Close();
        }
    }
}
