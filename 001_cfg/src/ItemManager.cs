/*
 * Keeps the client's item grids in step with the server and provides the item requests and tooltip
 * helpers that the UI calls. OnInit registers five network handlers, loads the item and
 * enhancement tables and computes the per-level scaling factor. OnDestroy unregisters the same
 * five handlers. Incoming item and move messages rewrite ItemData slots fetched from
 * PlayerDataHolder for the given uid, then ask it to refresh once. List, backpack and tooltip
 * results go to their panel: the panel is opened with the data when it is closed, or the data is
 * passed through OnEvent when it is already open.
 */
using cfg;
using cfg.Item;
using Core;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class ItemManager : Manager<ItemManager>
{
    /// <summary>
    /// Created in OnInit and destroyed in OnDestroy. It carries the updates this class raises when
    /// the target panel is already open.
    /// </summary>
    public MEvent<ITEM_TYPE_EVENT, object> OnEvent;
    public Dictionary<int, ItemConfig> ItemDic;//默认不能和客户端数据不一致
    private Dictionary<int, EquipForceAttrPoolConfig> m_equipIntensify;
    /// <summary>
    /// Read from the config table on first access and cached. Later reads return the same map
    /// without asking ConfigManager again.
    /// </summary>
    public Dictionary<int, EquipForceAttrPoolConfig> EquipIntensify
    {
        get
        {
            if (m_equipIntensify == null)
            {
                m_equipIntensify = Manager<ConfigManager>.Instance.GetTbEquipForceAttrPoolConfig().DataMap;
            }
            return m_equipIntensify;
        }
    }
    private Dictionary<int, EquipForceCostConfig> m_costConfig;

    /// <summary>消耗配置表</summary>
    public Dictionary<int, EquipForceCostConfig> CostConfig
    {
        // Uses the same lazy load as EquipIntensify: it is filled on first read, then reused.
        get
        {
            if (m_costConfig == null)
            {
                m_costConfig = Manager<ConfigManager>.Instance.GetTbEquipForceCostConfig().DataMap;
            }

            return m_costConfig;
        }
    }


    public TbEquipForceBaseConfig forceBaseConfig;
    /// <summary>
    /// Per-level scaling factor used by EquipDataSet. OnInit sets it to the table's IntensifyValue
    /// divided by 100, so IntensifyValue 50 gives 0.5. It stays 0 until OnInit runs, and 0 leaves
    /// stats unchanged.
    /// </summary>
    private float intensify;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<ITEM_TYPE_EVENT, object>.Create();
        // OnDestroy unregisters these same five protocols. A handler added here needs a matching
        // Unregister there.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ITEM_FUNC, OnItemCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ITEM_MOVE_FUNC, OnItemMoveCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ITEM_RECIPE_FUNC, OnItemRecipeCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_BACKPACK_FUNC, OnBackPackMessageCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ITEM_LIST_FUNC, OnChoseItemCallBack);
        ItemDic = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap;
        forceBaseConfig = Manager<ConfigManager>.Instance.GetTbEquipForceBaseConfig();
        intensify = Manager<ConfigManager>.Instance.GetTbEquipForceBaseConfig().IntensifyValue / 100f;
    }

    protected override void OnDisConnect() { }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ITEM_FUNC);
         Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ITEM_MOVE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ITEM_RECIPE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_BACKPACK_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ITEM_LIST_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
        ItemDic = null;
    }
    private void OnItemRecipeCallback(byte[] data)
    {
        Proto_SC_ItemRecipe rInfo = NetManager.ReadMsg<Proto_SC_ItemRecipe>(data);
    }
    private void OnItemMoveCallback(byte[] data)
    {
        Proto_SC_ItemMove itemMoveResult = NetManager.ReadMsg<Proto_SC_ItemMove>(data);
        // A move with index -1 on either side is left untouched locally. Only slot-to-slot moves
        // inside the grid are swapped here.
        if (itemMoveResult.Fromindex == -1 || itemMoveResult.Toindex == -1)//从包裹到展示栏
            return;
        int fromIndex = (int)itemMoveResult.Fromindex;
        int toindex = (int)itemMoveResult.Toindex;
        var itemData = PlayerDataHolder.GetItemDatasFromUid(itemMoveResult.KUid);
        // Swaps the two slot objects, so each keeps its own data and only its position changes.
        // Moving 10 to 12 puts the old slot-12 object at 10 and the moved one at 12.
        var itemDataTemp = itemData[fromIndex];
        itemData[fromIndex] = itemData[toindex];
        itemData[toindex] = itemDataTemp;
        itemData[toindex].useFlag = 1;

        // After the swap, the source slot holds whatever was at the destination. If that had data,
        // its stored Index is corrected; otherwise the slot is marked free. The moved entry's
        // Index is rewritten below, or it would still report its old slot.
        if (itemData[fromIndex].data != null)
            itemData[fromIndex].data.Index = fromIndex;
        else
            itemData[fromIndex].useFlag = 0;
        itemData[toindex].data.Index = toindex;

        // Refresh is requested once per message, after both slots are consistent.
        PlayerDataHolder.RefreshData(DataRefreshType.ItemData, itemMoveResult.KUid);
    }

    private void OnItemCallback(byte[] data)
    {
        Proto_SC_Item itemData = NetManager.ReadMsg<Proto_SC_Item>(data);

        var GridDataInfos = PlayerDataHolder.GetItemDatasFromUid(itemData.KUid);
        for (int i = 0; i < itemData.Items.Count; i++)
        {
            Proto_ItemData info = itemData.Items[i];
            int index = info.Index;
            // info.Index addresses the slot directly, so the grid for this uid must already cover
            // every index the server sends.
            ItemData gridDatatemp = GridDataInfos[index];
            // The slot is cleared first and takes the entry, so an entry flagged as unused acts
            // as a deletion and leaves the slot empty.
            gridDatatemp.useFlag = 0;
            gridDatatemp.data = info;
            if (info.UseFlag == false)//删除
                continue;
            gridDatatemp.useFlag = 1;
            // A MaxDurable of -1 is shown as 1/1. Otherwise the text is current over maximum, so
            // 30 and 50 give 30/50.
            if (gridDatatemp.data.MaxDurable == -1)
                gridDatatemp.damage = "1/1";
            else
                gridDatatemp.damage = $"{gridDatatemp.data.MinDurable}/{gridDatatemp.data.MaxDurable}";
            // Values of 100 or more carry a flag in the hundreds. The remainder is stored back
            // into Target and the flag goes to deadTargetFlag, so 103 becomes Target 3 with the
            // flag set.
            if (gridDatatemp.data.Target >= 100)//一击必杀
            {
                gridDatatemp.data.Target = gridDatatemp.data.Target % 100;
                gridDatatemp.deadTargetFlag = 1;
            }
            else
                gridDatatemp.deadTargetFlag = 0;
            // The random attributes on the piece, as the enhancement view lists them.
            gridDatatemp.IntensifyInfo = new List<int>();
            // Only positive values are kept, in Randatt1 to Randatt4 order, so zero or negative
            // entries leave no gaps in the list.
            foreach (int attr in new[] { info.Randatt1, info.Randatt2, info.Randatt3, info.Randatt4 })
            {
                if (attr > 0)
                    gridDatatemp.IntensifyInfo.Add(attr);
            }

            // Each listed stat of an enhanced piece is overwritten in the received data with its
            // scaled value, so code that reads Equip afterwards sees enhanced numbers, not base
            // ones. Pieces with FroceNum 0 or no Equip block keep the server values.
            if (gridDatatemp.data.Equip != null && gridDatatemp.data.FroceNum > 0)
            {
                gridDatatemp.data.Equip.AttackPower = EquipDataSet(gridDatatemp.data.Equip.AttackPower, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.DefencePower = EquipDataSet(gridDatatemp.data.Equip.DefencePower, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Agility = EquipDataSet(gridDatatemp.data.Equip.Agility, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.MagicPower = EquipDataSet(gridDatatemp.data.Equip.MagicPower, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Recovery = EquipDataSet(gridDatatemp.data.Equip.Recovery, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Poison = EquipDataSet(gridDatatemp.data.Equip.Poison, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Sleep = EquipDataSet(gridDatatemp.data.Equip.Sleep, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Stone = EquipDataSet(gridDatatemp.data.Equip.Stone, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Drunk = EquipDataSet(gridDatatemp.data.Equip.Drunk, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Confusion = EquipDataSet(gridDatatemp.data.Equip.Confusion, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Amnesia = EquipDataSet(gridDatatemp.data.Equip.Amnesia, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.ModCritical = EquipDataSet(gridDatatemp.data.Equip.ModCritical, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.ModCounter = EquipDataSet(gridDatatemp.data.Equip.ModCounter, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.ModHitrate = EquipDataSet(gridDatatemp.data.Equip.ModHitrate, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.ModAvoid = EquipDataSet(gridDatatemp.data.Equip.ModAvoid, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Hp = EquipDataSet(gridDatatemp.data.Equip.Hp, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Forcepoint = EquipDataSet(gridDatatemp.data.Equip.Forcepoint, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.FixCharm = EquipDataSet(gridDatatemp.data.Equip.FixCharm, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Adm = EquipDataSet(gridDatatemp.data.Equip.Adm, gridDatatemp.data.FroceNum);
                gridDatatemp.data.Equip.Rss = EquipDataSet(gridDatatemp.data.Equip.Rss, gridDatatemp.data.FroceNum);
            }
        }
        // One refresh follows the whole batch, deletions included.
        PlayerDataHolder.RefreshData(DataRefreshType.ItemData, itemData.KUid);
    }

    /// <summary>
    /// Scales a stat by froceNum levels of intensify, then floors it. Positive values grow by
    /// froceNum*intensify; zero and negative values are multiplied by 1 minus that share. With
    /// intensify 0.5 and froceNum 1, 100 becomes 150, and -15 becomes -7.5, floored to -8. With
    /// froceNum 3 the factor is 1 - 1.5 = -0.5, so -15 becomes 7.5, floored to 7.
    /// </summary>
    public int EquipDataSet(int value, int froceNum)
    {
        int valueNew = 0;
        if (value > 0)
        {
            valueNew = Mathf.FloorToInt(value * (1 + froceNum * intensify));
        }
        else
        {
            valueNew = Mathf.FloorToInt(value * (1 - froceNum * intensify));
        }
        return valueNew;
    }
    private void OnChoseItemCallBack(byte[] data)
    {
        Proto_SC_ItemList rInfo = NetManager.ReadMsg<Proto_SC_ItemList>(data);
        ChoseItemPanel panel = UIManager.GetUIPanel<ChoseItemPanel>();

        // When the chooser panel is closed, the reply opens it. When it is already open, the reply
        // is dispatched instead, so the open panel can take the new list.
        if (panel.eUIState != EUIState.Opened)
        {
            ChoseItemPanelData panelData = new ChoseItemPanelData();
            panelData.info = rInfo;
            // ListType 1 to 3 pick the title and placement. Any other type opens with
            // ChoseItemPanelData's defaults.
            if (rInfo.ListType == 1)
            {
                panelData.title = "提升忠诚";
                panelData.position = new Vector2(0, -20);
            }
            else if (rInfo.ListType == 2)
            {
                panelData.title = "特殊采集";
                panelData.position = new Vector2(263, 0f);
            }
            else if (rInfo.ListType == 3)
            {
                panelData.title = "选择灵装";
                panelData.position = new Vector2(79, 0);
            }

            panel.Open(panelData);
        }
        else
            OnEvent.Dispatch(ITEM_TYPE_EVENT.CHOSE_ITEM_USE, rInfo);
    }

    /// <summary>
    /// Builds a use-item request from the map position, the backpack slot and an optional target
    /// slot. toindex is 0 when the caller gives none.
    /// </summary>
    public void SendUseItem(int x, int y, int haveitemindex, string uid, int toindex = 0)
    {
        Proto_CS_UseItem itemData = new Proto_CS_UseItem();
        itemData.X = x;
        itemData.Y = y;
        itemData.Haveitemindex = haveitemindex;
        itemData.Toindex = toindex; ;
        itemData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_USE_ITEM_FUNC, itemData);

    }

    public void SendItemPickup(int objindex)
    {
        Proto_CS_PickupItem itemData = new Proto_CS_PickupItem();
        itemData.Objindex = objindex;

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PICKUP_ITEM_FUNC, itemData);

    }

    public void SendItemDrop(int x, int y, int itemindex, string uid)
    {
        Proto_CS_DropItem itemData = new Proto_CS_DropItem();
        itemData.X = x;
        itemData.Y = y;
        itemData.Itemindex = itemindex;
        itemData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_DROP_ITEM_FUNC, itemData);

    }

    /// <summary>
    /// num is sent as -1 when the caller passes no count.
    /// </summary>
    public void SendItemMove(int fromindex, int toindex, string uid, int num = -1)
    {
        Proto_CS_MoveItem itemData = new Proto_CS_MoveItem();
        itemData.Fromindex = fromindex;
        itemData.Toindex = toindex;
        itemData.Num = num;
        itemData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MOVE_ITEM_FUNC, itemData);


    }

    public void SendItemRecipe(int haveskillindex, string uid)
    {
        Proto_CS_ItemRecipe itemData = new Proto_CS_ItemRecipe();
        itemData.Haveskillindex = haveskillindex;
        itemData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ITEM_RECIPE_FUNC, itemData);

    }
    public void SendSafeCodeMessage(string type, string pwd, string uid)
    {
        Proto_CS_PlayerMgr itemData = new Proto_CS_PlayerMgr();
        itemData.Type = type;
        itemData.Pass = pwd;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_FUNC, itemData);
    }

    /// <summary>
    /// The short form leaves Haveitemindex and Num unset, while the overload below addresses one
    /// slot and a count. Replies on this protocol arrive in OnBackPackMessageCallback.
    /// </summary>
    public void SendBackPackMessage(string type, string uid)
    {
        Proto_CS_Backpack backData = new Proto_CS_Backpack();
        backData.Type = type;
        backData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BACKPACK_FUNC, backData);
    }

    public void SendBackPackMessage(string type, int index, int num, string uid)
    {
        Proto_CS_Backpack backData = new Proto_CS_Backpack();
        backData.Type = type;
        backData.Haveitemindex = index;
        backData.Num = num;
        backData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BACKPACK_FUNC, backData);
    }

    /// <summary>
    /// Sends a fixed-type backpack request for a single slot on the same protocol as
    /// SendBackPackMessage.
    /// </summary>
    public void SendRepairOneMessage(int index, string uid)
    {
        Proto_CS_Backpack backData = new Proto_CS_Backpack();
        backData.Type = "修理单件";
        backData.KUid = uid;
        backData.Haveitemindex = index;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BACKPACK_FUNC, backData);
    }


    public void SendPetUpStarMessage(string type, int index, string uid)
    {
        Proto_CS_PetUpStar data = new Proto_CS_PetUpStar();
        data.Type = type;
        data.Index = index;
        data.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC, data);
    }

    /// <summary>
    /// Sends a backpack request that pairs a slot with a target object index, carried in Objindex.
    /// </summary>
    public void SendUseItemToTargetMessage(string type, int index, int targetIndex, string uid)
    {
        Proto_CS_Backpack backData = new Proto_CS_Backpack();
        backData.Type = type;
        backData.Haveitemindex = index;
        backData.Objindex = targetIndex;
        backData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BACKPACK_FUNC, backData);
    }

    /// <summary>
    /// Requests an item list for the chooser, and OnChoseItemCallBack handles the reply. petIndex
    /// is sent as -1 when the caller gives none, and BagIndex is left unset.
    /// </summary>
    public void OpenChoseItem(string mainType, int subTtype, string uid, int petIndex = -1)
    {
        Proto_CS_ItemList backData = new Proto_CS_ItemList();
        backData.Type = mainType;
        backData.ListType = subTtype;
        backData.PetIndex = petIndex;
        backData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ITEM_LIST_FUNC, backData);
    }

    /// <summary>
    /// Uses the same protocol as OpenChoseItem, with BagIndex naming the chosen slot. Replies again
    /// reach OnChoseItemCallBack.
    /// </summary>
    public void SendChoseItemUse(string mainType, int subTtype, string uid, int petIndex, int bagIndex)
    {
        Proto_CS_ItemList backData = new Proto_CS_ItemList();
        backData.Type = mainType;
        backData.ListType = subTtype;

        backData.PetIndex = petIndex;
        backData.BagIndex = bagIndex;
        backData.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ITEM_LIST_FUNC, backData);
    }

    /// <summary>
    /// Scans slots from 8 up to the player's itemGridNum and returns the first one that is null or
    /// has useFlag 0. Slots 0 to 7 are never returned, so a result of 0 means no free slot was
    /// found.
    /// </summary>
    public int GetFirtEmptyCell(string uid)
    {
        var itemData = PlayerDataHolder.GetItemDatasFromUid(uid);
        for (int i = 8; i < PlayerDataHolder.GetPlayerFromUid(uid).itemGridNum; i++)
        {
            if (itemData[i] == null || itemData[i].useFlag == 0)
                return i;
        }
        return 0;
    }

    public void OnBackPackMessageCallback(byte[] rData)
    {
        Proto_SC_Backpack backData = NetManager.ReadMsg<Proto_SC_Backpack>(rData);
        // One type string is routed to the selection panel: the panel is opened with the data, or
        // fed through CHOSE_USE_ITEM_TARGET if already open. All other backpack replies are
        // broadcast as BACKPACK_MESSAGE.
        if (backData.Type == "选择对象数据")
        {
            SelectPanel panel = UIManager.GetUIPanel<SelectPanel>();
            if (panel.eUIState != EUIState.Opened)
                panel.Open(SELECTPANEL_OPEN_FROM.BACK, backData);
            else
                OnEvent.Dispatch(ITEM_TYPE_EVENT.CHOSE_USE_ITEM_TARGET, backData);
            return;
        }
        OnEvent.Dispatch(ITEM_TYPE_EVENT.BACKPACK_MESSAGE, backData);
    }

    public bool IsEquip(Proto_ItemData info)
    {

        // Types below 23 count as equipment and everything else as an item. IsItem is the exact
        // opposite, so each entry is one or the other.
        if (info.Type < 23)
        {
            return true;
        }
        return false;
    }

    public bool IsItem(Proto_ItemData info)
    {
        return !IsEquip(info);
    }

    /// <summary>
    /// This overload fixes the pivot at the centre and can open a mask; the one below takes a pivot
    /// but never sets isOpenMask. Both reuse an open ItemInfoPanel through SHOW_ITEMINFO rather
    /// than opening it again.
    /// </summary>
    public void ShowItem(Proto_ItemData info, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, ITEM_INFO_PANEL_TYPE type = ITEM_INFO_PANEL_TYPE.NONE, Action<ITEM_INFO_CLICK_TYPE, int> _callback = null, Action _hidecallback = null, bool isOpenMask = false)
    {
        ItemInfoData infodata = new ItemInfoData();
        infodata.info = info;
        infodata.type = type;
        infodata._callback = _callback;
        infodata.Poinv = new Vector2(0.5f, 0.5f);
        infodata._hidecallback = _hidecallback;
        infodata.anchoredPosition = anchoredPosition;
        infodata.anchorMin = anchorMin;
        infodata.anchorMax = anchorMax;
        infodata.isOpenMask = isOpenMask;

        ItemInfoPanel infopanel = UIManager.GetUIPanel<ItemInfoPanel>();

        if (infopanel.eUIState == EUIState.Opened)
            OnEvent.Dispatch(ITEM_TYPE_EVENT.SHOW_ITEMINFO, infodata);
        else
            infopanel.Open(infodata);
    }

    public void ShowItem(Proto_ItemData info, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, Vector2 Poinv, ITEM_INFO_PANEL_TYPE type = ITEM_INFO_PANEL_TYPE.NONE, Action<ITEM_INFO_CLICK_TYPE, int> _callback = null, Action _hidecallback = null)
    {
        ItemInfoData infodata = new ItemInfoData();
        infodata.info = info;
        infodata.type = type;
        infodata._callback = _callback;
        infodata._hidecallback = _hidecallback;
        infodata.anchoredPosition = anchoredPosition;
        infodata.anchorMin = anchorMin;
        infodata.anchorMax = anchorMax;
        infodata.Poinv = Poinv;
        ItemInfoPanel infopanel = UIManager.GetUIPanel<ItemInfoPanel>();

        if (infopanel.eUIState == EUIState.Opened)
            OnEvent.Dispatch(ITEM_TYPE_EVENT.SHOW_ITEMINFO, infodata);
        else
            infopanel.Open(infodata);
    }

    /// <summary>
    /// Template tips of a config item at anchoredPosition, anchored and pivoted at the centre.
    /// </summary>
    public void ShowItemTemplate(int id, Vector2 anchoredPosition = default)
    {
        Vector2 center = new Vector2(0.5f, 0.5f);
        ShowItemTemplate(id, anchoredPosition, center, center, center);
    }

    /// <summary>
    /// Describes the entry by config id instead of live item data and marks showType TEMPLATE, so
    /// the panel gets only the id. The short overload above calls this with centre anchors and
    /// pivot.
    /// </summary>
    public void ShowItemTemplate(int id, Vector2 anchoredPosition, Vector2 anchorMin,
        Vector2 anchorMax, Vector2 Poinv, Action _hidecallback = null, bool isOpenMask = false)
    {
        ItemInfoData infodata = new ItemInfoData();
        infodata.id = id;
        infodata.anchoredPosition = anchoredPosition;
        infodata.anchorMin = anchorMin;
        infodata.anchorMax = anchorMax;
        infodata._hidecallback = _hidecallback;
        infodata.Poinv = Poinv;
        infodata.showType = ITEM_INFO_SHOW_TYPE.TEMPLATE;
        infodata.isOpenMask = isOpenMask;
        ItemInfoPanel infopanel = UIManager.GetUIPanel<ItemInfoPanel>();

        if (infopanel.eUIState == EUIState.Opened)
            OnEvent.Dispatch(ITEM_TYPE_EVENT.SHOW_ITEMINFO, infodata);
        else
            infopanel.Open(infodata);
    }

    /// <summary>
    /// An item needs the appraisal flag plus one of three conditions: Battleuseflg 1, a Type below
    /// 8, or Type 40 while the player has fewer than five pets. In the PVPSky activity, types 23,
    /// 42 and 43 are then refused regardless. For example, an appraised Type 40 item with
    /// Battleuseflg 0 and five pets gives false.
    /// </summary>
    public bool CanUseInBattle(Proto_ItemData info, string uid = "")
    {
        // An empty uid falls back to the main player for the pet count.
        if (string.IsNullOrEmpty(uid))
            uid = PlayerDataHolder.MainPlayerUid;

        bool result = ((PROTO_ITEM_FLAG)info.Flg).HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL) && (info.Battleuseflg == 1 || info.Type < 8 || (info.Type == 40 && PlayerDataHolder.HavePetCount(uid) < 5));
        if (BattleDataHolder.BattleActivity == BattleActivityType.PVPSky)
        {
            if (info.Type == 23 || info.Type == 43 || info.Type == 42)//灵装 魔装 耳环
                result = false;
        }
        return result;

    }

    public void LoadSprite(Image img, uint picId)
    {
        string picPath = ExternalAbManager.GetStaticPicPath(picId);
        // When there is no external path, the icon is loaded synchronously from the project by
        // picId and set to native size. Otherwise it loads asynchronously from the external
        // bundle, and no native-size call is made here.
        if (picPath == null)
        {
            string path = string.Format("assets/res/art/ui/atlastex/ItemIcon/{0}.png", picId);
            img.LoadSpriteFromProject(path).SetNativeSize();
        }
        else
        {
            ExternalAbManager.LoadSpriteAsync(img, picPath);
        }
    }

    /// <summary>
    /// Qualities 1 to 4 map to frame images. 0 and any other value return null, so callers must
    /// handle a missing path.
    /// </summary>
    public string GetQualityPath(int quality)
    {
        string result = null;
        switch (quality)
        {
            case 0:
                result = null;
                break;
            case 1:
                result = "assets/res/art/ui/atlastex/Item/img_tipsquality01.png";
                break;
            case 2:
                result = "assets/res/art/ui/atlastex/Item/img_tipsquality02.png";
                break;
            case 3:
                result = "assets/res/art/ui/atlastex/Item/img_tipsquality03.png";
                break;
            case 4:
                result = "assets/res/art/ui/atlastex/Item/img_tipsquality04.png";
                break;
        }
        return result;
    }

    public void GoToItemResource(int resourceId, int itemId)
    {
        // An unknown resourceId does nothing. SourceId picks the destination, and values outside 0
        // to 5 also do nothing. Shop and collection open for the selected player, not the main
        // one.
        ItemResourceConfig config = Manager<ConfigManager>.Instance.GetTbItemResourceConfig().GetOrDefault(resourceId);
        if (config == null)
            return;
        switch (config.SourceId)
        {
            case 0:
                Manager<ShopManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid, config.TypeId, itemId);
                break;
            case 1:
                Manager<ActivityManager>.Instance.OpenActivity(config.TypeId);
                break;
            case 2:
                Manager<MakeManager>.Instance.Open(itemId);
                break;
            case 3:
                Manager<CollectionManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid);
                break;
            case 4:
                UIManager.GetUIPanel<taskPanel>().Open();//任务
                break;
            case 5:
                Manager<ActivityManager>.Instance.OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.AUTO_OPEN_ACTIVITY, config.TypeId);
                break;
        }
    }
}
