/*
 * Runs the client side of the shop protocol. Open records which tab and item to focus and asks the
 * server for the tab list. OnShopCallback turns that reply into a follow-up goods request, and
 * later replies either refresh an active StoreMainPanel through OnEvent or open it. The config
 * lists are read from ConfigManager on first access and cached. A second handler keeps a
 * limited-sale message while server time lies inside its window, and OpenLimitSale decides from
 * PlayerPrefs whether to show that panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameUtil;
using Hotfix.Core;
using cfg;
public class ShopManager : Manager<ShopManager>
{
    /// <summary>
    /// Holds the tabs from the latest "商店列表" reply; each such reply replaces the whole list rather
    /// than merging into it.
    /// </summary>
    public List<Proto_ShopTabData> shopType;

    public MEvent<SHOP_TYPE_EVENT, object> OnEvent;
    List<cfg.Active.EasterEggShopConfig> m_eggShopConfig;
    List<cfg.Active.FruityBoxShopConfig> m_fruityBoxShopConfig;
    List<cfg.Active.ApexShopConfig> m_PVPSkyShopConfig;
    List<cfg.Active.CivilianShopConfig> m_CivilianShopConfig;


    /// <summary>
    /// The first read takes DataList from ConfigManager and keeps that list, so later reads return
    /// the same instance. After OnDestroy clears the field, the next read fetches it again.
    /// </summary>
    public List<cfg.Active.EasterEggShopConfig> EggShopConfig
    {
        get
        { 
            if (m_eggShopConfig == null)
            {
                m_eggShopConfig = ConfigManager.Instance.GetTbEasterEggShopConfig().DataList;
            }
            return m_eggShopConfig;
        }
    }

    public List<cfg.Active.FruityBoxShopConfig> FruityBoxShopConfig
    {
        get
        {
            if (m_fruityBoxShopConfig == null)
            {
                m_fruityBoxShopConfig = ConfigManager.Instance.GetTbFruityBoxShopConfig().DataList;
            }
            return m_fruityBoxShopConfig;
        }
    }

    public List<cfg.Active.ApexShopConfig> PVPSkyShopConfig
    {
        get
        {
            if (m_PVPSkyShopConfig == null)
            {
                m_PVPSkyShopConfig = ConfigManager.Instance.GetTbApexShopConfig().DataList;
            }
            return m_PVPSkyShopConfig;
        }
    }

    public List<cfg.Active.CivilianShopConfig> CivilianShopConfig
    {
        get
        {
            if (m_CivilianShopConfig == null)
            {
                m_CivilianShopConfig = ConfigManager.Instance.GetTbCivilianShopConfig().DataList;
            }
            return m_CivilianShopConfig;
        }
    }


    protected override void OnInit()
    {
        base.OnInit();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_SHOP_FUNC, OnShopCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_NEWYEARSDAY2025, OnNewYearsDay2025Callback);
        OnEvent = MEvent<SHOP_TYPE_EVENT, object>.Create();
        shopType = new List<Proto_ShopTabData>();
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        OnEvent.Destroy();
        OnEvent = null;
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_SHOP_FUNC);
        if (m_eggShopConfig != null)
        {
            m_eggShopConfig = null;
        }
        if (m_fruityBoxShopConfig != null)
        {
            m_fruityBoxShopConfig = null;
        }
        m_LimitSaleInfo = null;
    }

    private void OnShopCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Shop>(data);
        if (msg.Type == "商店列表")
        {
            shopType = msg.Tabs.ToList();
            // Needs at least one tab. The code defaults to the first tab's Index and switches to
            // the tab whose Index equals the shop id given to Open. Example: with tabs 2, 5, 7,
            // Open(uid, 5) picks 5, and Open(uid, 9) matches nothing and picks 2.
            int qqindex = shopType[0].Index;
            Proto_ShopTabData fData = shopType.Find(x =>
            {
                return x.Index == m_OpenShopId;
            });
            if (fData != null)
            {
                qqindex = fData.Index;
            }
            // For any tab index other than 3, the list reply only triggers a "商品列表" request for
            // the chosen tab. With index 3, the list reply itself falls through to the panel code
            // below.
            if (msg.TabIndex != 3)
            {
                SendGetStoreList("商品列表", msg.KUid, qqindex);
                return;
            }
        }
        else if (msg.Type == "购买商品")
        {
            OnEvent.Dispatch(SHOP_TYPE_EVENT.REFRESH_ONE, msg);
            return;
        }
        // Reached by a tab-3 list reply and by every type other than the two checked above. An
        // active panel is refreshed, and a closed one opens with the remembered shop id and target
        // item.
        StoreMainPanel panel = UIManager.GetUIPanel<StoreMainPanel>();
        if (panel.eUIState == EUIState.Active)
        {
            OnEvent.Dispatch(SHOP_TYPE_EVENT.REFRESH, msg);
        }
        else
        {
            panel.Open(msg, m_OpenShopId, m_TargetItemId);
        }
    }

    int m_OpenShopId;
    int m_TargetItemId;
    /// <summary>
    /// Stores the focus tab and item for OnShopCallback, then starts the exchange with a tab-1 list
    /// request.
    /// </summary>
    public void Open(string uid, int shopIndex = 1, int itemId = -1)
    {
        m_OpenShopId = shopIndex;
        m_TargetItemId = itemId;
        SendGetStoreList("商店列表", uid);
    }

    /// <summary>
    /// A reply typed "购买商品" is dispatched as REFRESH_ONE instead of refreshing the whole panel.
    /// </summary>
    public void SendBuy(string type, int index, int itemindex, int itemcount, string uid)
    {
        Proto_CS_Shop msgPtl = new Proto_CS_Shop();
        msgPtl.Type = type;
        msgPtl.TabIndex = index;
        msgPtl.Infos = new Proto_BuyShopData();
        msgPtl.Infos.Index = itemindex;
        msgPtl.Infos.Num = itemcount;
        msgPtl.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_SHOP_FUNC, msgPtl);
    }

    public void SendGetStoreList(string type, string uid,int tabIndex=1)
    {
        Proto_CS_Shop msgPtl = new Proto_CS_Shop();
        msgPtl.Type = type;
        msgPtl.TabIndex = tabIndex;
        msgPtl.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_SHOP_FUNC, msgPtl);
    }

    #region 春季限时热卖
    public Proto_SC_NewYearsDay2025 m_LimitSaleInfo;
    private void OnNewYearsDay2025Callback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_NewYearsDay2025>(data);
        int time = TimeManager.GetServerTime();
        // Both ends of the window are inclusive, e.g. Btime 100 and Etime 200 accept time 200 but
        // not 201. A message outside the window leaves any earlier cached info in place.
        if (msg.Btime <= time && msg.Etime >= time)
        {
            m_LimitSaleInfo = msg;
        }
    }

    /// <summary>
    /// Does nothing without cached sale info. Otherwise the panel opens when "DontShowLimitToday"
    /// is missing or "false", when "ShowLimitTime" is missing, or when the stored value parses to
    /// anything but DateTime.Today.
    /// </summary>
    public void OpenLimitSale()
    {
        if (m_LimitSaleInfo == null)
        {
            return;
        }
        if (PlayerPrefs.GetString("DontShowLimitToday", "false") == "false")
        {
            UIManager.GetUIPanel<LimitSalePanel>().Open();
            return;
        }
        if (PlayerPrefs.HasKey("ShowLimitTime"))
        {
            if (DateTime.Parse(PlayerPrefs.GetString("ShowLimitTime")) != DateTime.Today)
            {
                UIManager.GetUIPanel<LimitSalePanel>().Open();
                return;
            }
        }
        else
        {
            UIManager.GetUIPanel<LimitSalePanel>().Open();
            return;
        }
    }
    #endregion
}
