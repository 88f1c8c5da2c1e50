/*
 * Shows a scrollable list of flash-sale entries for one uid and keeps it in step with server
 * updates. Open stores the list, uid and store type before the panel shows. OnShow loads the
 * scroll grid, and its OnCellValid builds or reuses one Com_SuperSellItem per cell object.
 * Activity events that match the store type replace the list, restore saved payment times through
 * CheckData and reload the grid. Changing the uid through m_Com_Mulit requests a new list, and
 * closing with store type 0 tells the server the panel closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;


public class SuperSellPanel : UIPanel, IUIGeneral
{

    public const string RESPATH = "assets/res/prefabs/ui/panels/supersellpanel/supersellpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public GameObject m_Obj_Default;
    public TMPro.TextMeshProUGUI m_Txt_ActiveTime;
    public CustomButton m_Btn_Tips;
    public LoopGridScroll m_GRoll_GoodsList;
    public Com_SuperSellItem m_Com_SuperSellItem;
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
    /// Keyed by the hash code of the cell GameObject, so each recycled cell keeps one bound
    /// Com_SuperSellItem along with its timers.
    /// </summary>
    private Dictionary<int, Com_SuperSellItem> sellItemDict = null;
    private string m_Uid;
    private Proto_SC_FlashSale m_Info;
    /// <summary>
    /// True from Open until the end of OnShow. While it is set, OnChangeUid only records the uid
    /// and updates the currency display, sending no requests.
    /// </summary>
    private bool isOpen = false;
    /// <summary>
    /// Maps a list index to its PayTime, saved from the last full list so that updates flagged IsUI
    /// keep showing pending payments.
    /// </summary>
    private Dictionary<int, int> m_PayTimeBackUp = null;
    private int m_StoreType = 0;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
        {
            InitGeneralObjects(c);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
                m_Btn_Background = objs[0] as Button;
                m_Obj_Default = objs[1] as GameObject;
                m_Txt_ActiveTime = objs[2] as TMPro.TextMeshProUGUI;
                m_Btn_Tips = objs[3] as CustomButton;
                m_GRoll_GoodsList = objs[4] as LoopGridScroll;
                                m_Com_SuperSellItem = new Com_SuperSellItem();
                m_Com_SuperSellItem.InitGeneralObjects(objs[5] as ExportUI);
                m_Btn_Close = objs[6] as CustomButton;
                                m_Com_Mulit = new Com_Mulit();
                m_Com_Mulit.InitGeneralObjects(objs[7] as ExportUI);
                                m_Currency = new Com_Currency();
                m_Currency.InitGeneralObjects(objs[8] as ExportUI);
                m_Obj_TabList = objs[9] as GameObject;
                m_Tog_Tab_1 = objs[10] as CustomToggle;
                m_Tog_Tab_2 = objs[11] as CustomToggle;
                m_Tog_Tab_3 = objs[12] as CustomToggle;
                m_Tog_Tab_4 = objs[13] as CustomToggle;
                m_Tog_Tab_5 = objs[14] as CustomToggle;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
                m_Btn_Background = null;
                m_Obj_Default = null;
                m_Txt_ActiveTime = null;
                m_Btn_Tips = null;
                m_GRoll_GoodsList = null;
                m_Com_SuperSellItem.ClearGeneralObjects();
                m_Com_SuperSellItem = null;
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
    public SuperSellPanel() : base(EUILayer.MidUI, EUIRepelType.Merchant, EUIRepelType.MallMerchant, 0)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Use this instead of the parameterless Open, because OnShow reads m_Info.List.
    /// </summary>
    public void Open(Proto_SC_FlashSale info, int storeType = 0)
    {
        m_Info = info;
        m_Uid = info.KUid;
        isOpen = true;
        m_StoreType = storeType;
        Open();
    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));
        // Both dictionaries are created on each show and released in OnDestroy.
        sellItemDict = new Dictionary<int, Com_SuperSellItem>();
        m_PayTimeBackUp = new Dictionary<int, int>();
        m_Btn_Background.onClick.AddListener(CloseSelf);
        m_Btn_Close.onClick.AddListener(CloseSelf);
        m_GRoll_GoodsList.OnCellValid = OnCellValid;
        m_GRoll_GoodsList.Load(m_Info.List.Count);
        // Called before isOpen is reset, so a uid callback raised during Init does not request the
        // list again.
        m_Com_Mulit.Init(OnChangeUid, "", true);
        isOpen = false;
    }

    protected override void OnDestroy()
    {
       foreach(var sell in sellItemDict.Values)
        {
            sell.ClearGeneralObjects();
        }
        sellItemDict.Clear();
        sellItemDict = null;
        isOpen = false;
        m_PayTimeBackUp.Clear();
        m_PayTimeBackUp = null;
    }

    private void OnChangeUid(string uid)
    {
        m_Currency.SetUid(uid);
        if (!isOpen)
        {
            // Requests the list for the new uid, then closes the sale for the previous uid, which
            // is still in m_Uid until the end of this method. Store type 1 only requests the list.
            if (m_StoreType == 0)
            {
                Manager<ActivityManager>.Instance.SendSuperSellMsg("商品列表", uid);
                Manager<ActivityManager>.Instance.SendSuperSellMsg("关闭界面", m_Uid);
            }
            else if (m_StoreType == 1)
            {
                Manager<ActivityManager>.Instance.SendSuperSellSingle("商品列表", uid);
            }
            // The saved payment times refer to the old list's indexes, so they are dropped.
            m_PayTimeBackUp.Clear();
        }
        m_Uid = uid;
    }

    /// <summary>
    /// Called by the grid for each visible cell. The cell's existing component is reused, and
    /// SetData rebinds it and reuses its timers.
    /// </summary>
    private void OnCellValid(int index, GameObject obj)
    {
        Com_SuperSellItem sellItem = null;
        int key = obj.GetHashCode();
        if (sellItemDict.ContainsKey(key))
        {
            sellItem = sellItemDict[key];
        }
        else
        {
            sellItem = new Com_SuperSellItem();
            sellItem.InitGeneralObjects(obj);
            sellItemDict.Add(key, sellItem);
        }
        sellItem.SetData(m_Info.List[index], m_Uid, m_StoreType);
    }

    private void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        // && binds tighter than ||, so only the message kind that matches m_StoreType is accepted.
        if (type == ACTIVITY_TYPE_EVENT.SUPER_SELL_MSG && m_StoreType == 0 || type == ACTIVITY_TYPE_EVENT.SUPER_SELL_SINGLE_MSG && m_StoreType == 1)
        {
            m_Info = obj as Proto_SC_FlashSale;
            // CheckData runs before the reload so the restored PayTime values reach the cells.
            CheckData();
            m_GRoll_GoodsList.Load(m_Info.List.Count);
            m_GRoll_GoodsList.Refresh();
        }
    }

    private void CloseSelf()
    {
        if (m_StoreType == 0)
        {
            Manager<ActivityManager>.Instance.SendSuperSellMsg("关闭界面", m_Uid);//关掉秒杀
        }
        Close();
    }

    /// <summary>
    /// Example: a full list with PayTime 500 at index 2 stores {2: 500}. A later list with IsUI set
    /// gets PayTime 500 written back at index 2. This assumes both lists keep the same order.
    /// </summary>
    private void CheckData()
    {
        if (m_Info.IsUI)
        {
            foreach(var kv in m_PayTimeBackUp)
            {
                m_Info.List[kv.Key].PayTime = kv.Value;
            }
        }
        else
        {
            m_PayTimeBackUp.Clear();
            for(int i = 0; i < m_Info.List.Count; i++)
            {
                var item = m_Info.List[i];
                if (item.PayTime > 0)
                {
                    m_PayTimeBackUp[i] = item.PayTime;
                }
            }
        }
    }
}
