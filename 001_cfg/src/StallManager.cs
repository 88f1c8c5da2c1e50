/*
 * Handles the street stall and stall market protocols. Send methods build Proto_CS_Street or
 * Proto_CS_Auction requests, and two callbacks route replies to a panel, refreshing it through
 * OnEvent if active or opening it otherwise. Street replies split by type into viewing another
 * stall, paged stall logs, paged full logs and, for any other type, managing a stall. Logs and
 * page counts are cached for GetLog and GetLogPageByUid. The cleanup methods empty those caches,
 * and the parameterless one also drops the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hotfix.Core;

public class StallManager : Manager<StallManager>
{
    public MEvent<STALLTYPE, object> OnEvent;
    /// <summary>
    /// Latest managing reply for each KUid.
    /// </summary>
    Dictionary<string, Proto_SC_Street> stallData;
    /// <summary>
    /// Log pages are keyed by page number alone, so a reply for a different uid overwrites the same
    /// page slot.
    /// </summary>
    Dictionary<int, List<Proto_LogInfo>> stallLogData;
    Dictionary<int, List<Proto_LogInfo>> stallLogAllData;
    /// <summary>
    /// Total page count per KUid, read by GetLogPageByUid.
    /// </summary>
    Dictionary<string, int> stallLogPageData;
    Dictionary<string, int> stallLogAllPageData;
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<STALLTYPE, object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_STREET_FUNC, OnStreetCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC, StallMarketCallback);
        stallData = new Dictionary<string, Proto_SC_Street>();
        stallLogData = new Dictionary<int, List<Proto_LogInfo>>();
        stallLogAllData = new Dictionary<int, List<Proto_LogInfo>>();
        stallLogPageData = new Dictionary<string, int>();
        stallLogAllPageData = new Dictionary<string, int>();
    }

    protected override void OnDisConnect()
    {

    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_STREET_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC);
        stallData.Clear();
        stallData = null;
        CleanStallLogData();
    }
    private void OnStreetCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Street>(data);
        if (msg.Type == "查看摊位")
        {
            //查看其他玩家的摊位
            var panel = UIManager.GetUIPanel<StallCheckPanel>();
            if (panel.eUIState == EUIState.Active)
            {
                OnEvent.Dispatch(STALLTYPE.CHECK_OTHER_STALL, msg);
            }
            else
            {
                panel.Open(msg);
            }
        }
        else if (msg.Type == "摊位日志")
        {
            // Each reply replaces its page. A Pages value of -1 keeps the stored count, and any
            // other value overwrites it. An active panel only receives the page number and must
            // fetch the rows with GetLog(page, false).
            stallLogData[msg.Page] = msg.Loginfo.ToList();
            if (msg.Pages != -1)
            {
                stallLogPageData[msg.KUid] = msg.Pages;
            }
            var panel = UIManager.GetUIPanel<TradeRecordPanel>();
            if (panel.eUIState == EUIState.Active)
            {
                OnEvent.Dispatch(STALLTYPE.STALL_LOG, msg.Page);
            }
            else
            {
                panel.Open(msg.KUid);
            }
        }
        else if (msg.Type == "全量日志")
        {
            // Same caching as stall logs but into the full-log dictionaries; the panel reads the
            // rows with GetLog(page, true).
            stallLogAllData[msg.Page] = msg.Loginfo.ToList();
            if (msg.Pages != -1)
            {
                stallLogAllPageData[msg.KUid] = msg.Pages;
            }
            var panel = UIManager.GetUIPanel<TradeRecordPanel>();
            if (panel.eUIState == EUIState.Active)
            {
                OnEvent.Dispatch(STALLTYPE.STALL_ALL_LOG, msg.Page);
            }
            else
            {
                panel.Open(msg.KUid);
            }
        }
        else
        {
            //管理摊位
            stallData[msg.KUid] = msg;
            var panel = UIManager.GetUIPanel<StallPanel>();
            if (panel.eUIState == EUIState.Active)
            {
                OnEvent.Dispatch(STALLTYPE.MANAGE_STALL, msg);
            }
            else
            {
                panel.Open(msg);
            }
        }
    }

    public void SendStallMessage(string uid, string type, string name = "", int page = 1)
    {
        Proto_CS_Street msgPtl = new Proto_CS_Street();
        msgPtl.KUid = uid;
        msgPtl.Type = type;
        msgPtl.Id = name;
        msgPtl.Page = page;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, msgPtl);
    }

    public void OpenStall(string uid)
    {
        PlayerDataHolder.GetPlayerFromUid(uid);
        Proto_CS_Street msgPtl = new Proto_CS_Street();
        msgPtl.Type = "摊位状态";
        msgPtl.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, msgPtl);
    }

    public void lookStall(string id, string uid)
    {
        Proto_CS_Street msgPtl = new Proto_CS_Street();
        msgPtl.Id = id;
        msgPtl.Type = "查看摊位";
        msgPtl.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, msgPtl);
    }

    /// <summary>
    /// Buylist carries the target player id, the item id, the count and the type code.
    /// </summary>
    public void BuyItem(string uid, string playerId, string buyId, int num, int type)
    {
        Proto_CS_Street msgPtl = new Proto_CS_Street();
        msgPtl.Buylist = new Proto_BuyList();
        var list = msgPtl.Buylist;
        list.Id = playerId;
        list.Buyid = buyId;
        list.Num = num;
        list.Type = type;
        msgPtl.Type = "购买商品";
        msgPtl.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, msgPtl);
    }
    #region 超市摊位
    public void OpenStallMarket()
    {
        // The first market query uses main type 1, sub type 1 and page 1 with an empty keyword.
        SendStallMarketMessage("获取数据", 1, 1, 1);
    }

    private void StallMarketCallback(byte[] data)
    {
        // Every auction reply goes to StallSuperMarketPanel whatever its type.
        Proto_SC_Auction msg = NetManager.ReadMsg<Proto_SC_Auction>(data);
        var panel = UIManager.GetUIPanel<StallSuperMarketPanel>();
        if (panel.eUIState == EUIState.Active)
        {
            //已打开
            OnEvent.Dispatch(STALLTYPE.STALL_MARKET, msg);
        }
        else
        {
            panel.Open(msg);
        }
    }

    public void SendStallMarketMessage(string type, int mainType, int subType, int page, string keyWord = "")
    {
        Proto_CS_Auction msgPtl = new Proto_CS_Auction();
        msgPtl.Type = type;
        msgPtl.MainType = mainType;
        msgPtl.SubType = subType;
        msgPtl.PageIndex = page;
        msgPtl.KeyWord = keyWord;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC, msgPtl);
    }

    public void SendStallMarketBuy(string owner, string itemUid, int num)
    {
        // MainType, SubType, PageIndex and KeyWord are not set for a purchase.
        Proto_CS_Auction msgPtl = new Proto_CS_Auction();
        msgPtl.Type = "购买商品";
        msgPtl.OwnerCdKey = owner;
        msgPtl.Num = num;
        msgPtl.ItemUid = itemUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC, msgPtl);
    }
    #endregion

    public void GetStallLogCurr(string type, int id, string uid, int page)
    {
        Proto_CS_Street msgPtl = new Proto_CS_Street();
        msgPtl.Type = type;
        // The numeric id is sent as its decimal string in Id, the same field SendStallMessage
        // fills with a name.
        msgPtl.Id = id.ToString();
        msgPtl.KUid = uid;
        msgPtl.Page = page;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, msgPtl);
    }

    public void GetAllStallLog(string uid)
    {
        Proto_CS_Street msgPtl = new Proto_CS_Street();
        msgPtl.Type = "一键领取";
        msgPtl.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, msgPtl);
    }


    /// <summary>
    /// Returns the cached list itself rather than a copy, or null if that page has not arrived. The
    /// all flag selects the full-log cache.
    /// </summary>
    public List<Proto_LogInfo> GetLog(int page, bool all)
    {
        if (!all)
        {
            if (!stallLogData.ContainsKey(page))
            {
                return null;
            }
            else
            {
                return stallLogData[page];
            }
        }
        else
        {
            if (!stallLogAllData.ContainsKey(page))
            {
                return null;
            }
            else
            {
                return stallLogAllData[page];
            }
        }
    }

    /// <summary>
    /// A null or empty uid returns 0. Otherwise the uid must already have a count from a log reply
    /// whose Pages was not -1, because the indexer throws KeyNotFoundException for a missing key.
    /// </summary>
    public int GetLogPageByUid(string uid, bool all)
    {
        if (string.IsNullOrEmpty(uid))
        {
            return 0;
        }
        if (!all)
        {
            return stallLogPageData[uid];
        }
        else
        {
            return stallLogAllPageData[uid];
        }
    }

    /// <summary>
    /// Empties every log list and sets all four log dictionaries to null. It is called from
    /// OnDestroy; after it, log replies, GetLog and the bool overload need OnInit to run again.
    /// </summary>
    public void CleanStallLogData()
    {
        foreach (var item in stallLogData.Values)
        {
            item.Clear();
        }
        stallLogData.Clear();
        stallLogData = null;
        foreach (var item in stallLogAllData.Values)
        {
            item.Clear();
        }
        stallLogAllData.Clear();
        stallLogAllData = null;

        stallLogPageData.Clear();
        stallLogPageData = null;

        stallLogAllPageData.Clear();
        stallLogAllPageData = null;
    }

    /// <summary>
    /// Resets one side while keeping the dictionaries usable. True clears the full logs and their
    /// page counts, and false clears the stall logs and theirs.
    /// </summary>
    public void CleanStallLogData(bool all)
    {
        if (all)
        {
            foreach (var item in stallLogAllData.Values)
            {
                item.Clear();
            }
            stallLogAllData.Clear();
            stallLogAllPageData.Clear();
        }
        else
        {
            foreach (var item in stallLogData.Values)
            {
                item.Clear();
            }
            stallLogData.Clear();
            stallLogPageData.Clear();
        }
    }
}
