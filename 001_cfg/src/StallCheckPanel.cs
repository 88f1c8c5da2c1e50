/*
 * Shows another character's street stall and lets a chosen character of the player buy from it.
 * Open(info) stores the stall data, and OnShow wires the buttons, subscribes to StallManager
 * events, sets up the character selector and calls RefreshUI. RefreshUI fills itemDataList and
 * loads the grid, which calls OnCellCallback for each visible cell. That callback binds the cell's
 * toggle so that selecting it sets selectedIndex, price and the detail pane. BuyCommodity checks
 * funds and opens a confirm panel whose callback, BuyCommoditySure, sends the purchase. OnDestroy
 * undoes the wiring.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Proto;
using UnityEngine.UI;


public class StallCheckPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/stallcheckpanel.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;

    #region GeneratedComponents
    public UnityEngine.UI.Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public UnityEngine.GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public UnityEngine.GameObject m_Obj_Default;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public CustomButton m_Btn_GMCloseStall;
    public LoopGridScroll m_GRoll_itemList;
    public Com_StoreItem m_Com_StoreItem;
    public UnityEngine.GameObject m_Obj_rightEmpty;
    public UnityEngine.UI.Button m_Btn_BossName;
    public TMPro.TextMeshProUGUI m_Txt_storeName;
    public UnityEngine.GameObject m_Obj_right;
    public CustomButton m_Btn_Buy;
    public Com_Money m_Com_Money;
    public Com_PetInfoInStore m_Com_PetInfoInStore;
    public Com_ItemInfoInStore m_Com_ItemInfoInStore;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency;
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        ReferenceCollector comp = collectorObj.GetComponent<ReferenceCollector>();
        if (comp != null)
        {
            InitGeneralObjects(comp);
        }
    }
    /// <summary>
    /// Relies on the fixed order of ReferenceMap: each index maps to one field, and a type mismatch
    /// leaves that field null through the as cast. Indices 13 and 19 to 23 are ExportUI sub-views,
    /// each wrapped in a new component object that binds its own children.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as UnityEngine.GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Obj_Default = objs[9] as UnityEngine.GameObject;
        m_Txt_Name = objs[10] as TMPro.TextMeshProUGUI;
        m_Btn_GMCloseStall = objs[11] as CustomButton;
        m_GRoll_itemList = objs[12] as LoopGridScroll;
        m_Com_StoreItem = new Com_StoreItem();
        m_Com_StoreItem.InitGeneralObjects(objs[13] as ExportUI);
        m_Obj_rightEmpty = objs[14] as UnityEngine.GameObject;
        m_Btn_BossName = objs[15] as UnityEngine.UI.Button;
        m_Txt_storeName = objs[16] as TMPro.TextMeshProUGUI;
        m_Obj_right = objs[17] as UnityEngine.GameObject;
        m_Btn_Buy = objs[18] as CustomButton;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_PetInfoInStore = new Com_PetInfoInStore();
        m_Com_PetInfoInStore.InitGeneralObjects(objs[20] as ExportUI);
        m_Com_ItemInfoInStore = new Com_ItemInfoInStore();
        m_Com_ItemInfoInStore.InitGeneralObjects(objs[21] as ExportUI);
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[22] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[23] as ExportUI);
    }
    /// <summary>
    /// Must run only after InitGeneralObjects, because it calls ClearGeneralObjects on the child
    /// components before dropping them, and a null child would throw.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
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
        m_Txt_Name = null;
        m_Btn_GMCloseStall = null;
        m_GRoll_itemList = null;
        m_Com_StoreItem.ClearGeneralObjects();
        m_Com_StoreItem = null;
        m_Obj_rightEmpty = null;
        m_Btn_BossName = null;
        m_Txt_storeName = null;
        m_Obj_right = null;
        m_Btn_Buy = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Com_PetInfoInStore.ClearGeneralObjects();
        m_Com_PetInfoInStore = null;
        m_Com_ItemInfoInStore.ClearGeneralObjects();
        m_Com_ItemInfoInStore = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }
    #endregion




    /// <summary>
    /// Keyed by the GameObject instance ID of a grid cell, so each pooled cell object gets exactly
    /// one Com_StoreItem wrapper, whichever data index it is showing.
    /// </summary>
    private Dictionary<int, Com_StoreItem> storeItemDict;
    private List<Proto_CommodityInfo> itemDataList;

    /// <summary>
    /// Unit price of the selected commodity, copied from Proto_CommodityInfo.Pric when a cell
    /// toggle turns on.
    /// </summary>
    private int price;
    /// <summary>
    /// 0 selects gold in RefreshCurr and BuyCommodity, and any other value selects crystal.
    /// </summary>
    private int priceType;
    private string masterId;
    /// <summary>
    /// Quantity to buy, set only through RefreshCurr, and reset to 1 on each new selection.
    /// </summary>
    private int itemNum;
    /// <summary>
    /// -1 means no commodity is selected, and both BuyCommodity and BuyCommoditySure stop on it.
    /// </summary>
    private int selectedIndex = -1;
    
    /// <summary>
    /// Handle returned by OnEvent.Add; OnDestroy needs it to remove exactly this subscription.
    /// </summary>
    private Hotfix.Core.MEventHandle m_EventHandle;

    public StallCheckPanel(): base(EUILayer.Bottom,EUIRepelType.CenterUIRepelType,EUIRepelType.RightUIRepelType)
    {
        customRepelGroupId = (int)UIDefine.StallPanel;
    }

    private string m_Uid;
    private Proto_SC_Street m_Info;

    /// <summary>
    /// RefreshUI dereferences the stored info without a null check, so the panel must be opened
    /// through this overload with real stall data.
    /// </summary>
    public void Open(Proto_SC_Street info)
    {
        m_Info = info;
        Open();
    }

    /// <summary>
    /// The collections are rebuilt on every show, so stale cell wrappers from an earlier showing
    /// are not reused.
    /// </summary>
    protected override void OnShow()
    {
        storeItemDict = new Dictionary<int, Com_StoreItem>();
        itemDataList = new List<Proto_CommodityInfo>();

        m_Btn_Close.onClick.AddListener(()=>OnClickClose());
        m_Btn_Background.onClick.AddListener(()=>OnClickClose());
        m_GRoll_itemList.OnCellValid = OnCellCallback;

        m_Btn_Buy.onClick.AddListener(()=>BuyCommodity());
        m_Btn_GMCloseStall.onClick.AddListener(OnClickGMCloseStallCallback);
        m_Btn_BossName.onClick.AddListener(OnClickBossName);

        // Subscribes to stall events so that a CHECK_OTHER_STALL event reloads this panel's list
        // in place.
        m_EventHandle = Manager<StallManager>.Instance.OnEvent.Add(OnEvent);
        
        m_Com_Mulit.Init(OnUidChange,"",true);
        
        RefreshUI(m_Info);
    }

    protected override void OnDestroy()
    {
        foreach (KeyValuePair<int, Com_StoreItem> item in storeItemDict)
        {
            item.Value.ClearGeneralObjects();
        }
        storeItemDict = null;
        itemDataList = null;
        m_GRoll_itemList.OnCellValid = null;

        Manager<StallManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;

        m_Uid = null;
    }
    
    /// <summary>
    /// m_Uid is the acting character: it pays for purchases, its money is displayed, and it sends
    /// the GM command.
    /// </summary>
    private void OnUidChange(string uid)
    {
        var charInfo = PlayerDataHolder.GetPlayerFromUid(uid);
        // Rejects the new uid whenever mapId is not 0 or floor is not 1000, and reverts the
        // selector, so m_Uid keeps the previous character.
        if (charInfo.mapId != 0 || charInfo.floor != 1000)
        {
            Manager<NotifyManager>.Instance.Tip("该角色不在法兰城，不能查看摊位");
            m_Com_Mulit.ReturnLastSelect();
            return;
        }

        // Runs after the location check, so picking the same character again is still validated
        // but changes nothing.
        if (m_Uid == uid)
            return;

        // The close-stall button is shown only when the character's gmMode equals 0.
        m_Btn_GMCloseStall.gameObject.SetActive(charInfo.gmMode == 0);
        
        m_Uid = uid;
        m_Currency.SetUid(uid);
    }

    private void OnCellCallback(int index, GameObject _obj)     //设置列表中每个商品格子显示的内容（宠物／道具商品的图标、名称、价格等）
    {
        // The grid recycles cell objects, so the instance ID identifies the physical cell, not the
        // data index it currently shows.
        int cellid = _obj.GetInstanceID();
        if (!storeItemDict.ContainsKey(cellid))  
        { 
            Com_StoreItem item = new Com_StoreItem();//每个 _obj.GetInstanceID() 值只new一个新对象
            item.InitGeneralObjects(_obj);
            var toggleGroup= m_GRoll_itemList.GetComponent<ToggleGroup>();
            item.toggle.group = toggleGroup;
            storeItemDict.Add(cellid, item);
        }
        // If this cell was selected, clearing it runs the listener still attached from its
        // previous binding, which sets selectedIndex to -1 and shows the empty pane, so a recycled
        // cell never carries a stale selection.
        storeItemDict[cellid].toggle.isOn = false;
        
        storeItemDict[cellid].SetData(itemDataList[index], index, true);
	    // Dropping old listeners first leaves one handler whose closure captures only the current
	    // index. Without this, a reused cell would fire handlers for every index it ever showed.
	    storeItemDict[cellid].toggle.onValueChanged.RemoveAllListeners();
        storeItemDict[cellid].toggle.onValueChanged.AddListener((bool ison) =>        //这个函数设置右侧详细区域的数据
        {       //只有当前选中的 Toggle 的 isOn 才会是true，所以这里相当于也做了过滤和选择当前商品。

            if (ison)
            {
                selectedIndex = index;
                if (m_Obj_rightEmpty.activeSelf)
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_right.SetActive(true);
                }
                
                //以下内容设置某商品的详情，在每次该商品的被选中事件触发时刷新。
                var info = itemDataList[index];
                price = info.Pric;
                priceType = info.PricType;
                // Resets the quantity to one and redraws the total; the item info pane receives
                // RefreshCurr as a callback to redraw the total when its quantity changes.
                RefreshCurr(1);
                // Type 1 is shown as an item; any other type is treated as a pet and reads
                // info.Pet.
                if (info.Type == 1)
                {
                    m_Com_PetInfoInStore.collector.gameObject.SetActive(false);
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                    m_Com_ItemInfoInStore.SetData(info.Item, RefreshCurr);
                }
                else
                {
                    m_Com_PetInfoInStore.collector.gameObject.SetActive(true);
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(false);
                    m_Com_PetInfoInStore.SetData(info.Pet);
                }
            }
            else
            {
                selectedIndex = -1;
                m_Obj_rightEmpty.SetActive(true);
                m_Obj_right.SetActive(false);
            }

        });

    }

    /// <summary>
    /// Modifies info.Item.Equip in place and returns the same object. Each listed stat is replaced
    /// by EquipDataSet(stat, FroceNum), but only when the item has Equip data and FroceNum is above
    /// zero.
    /// </summary>
    private Proto_CommodityInfo SetEquipData(Proto_CommodityInfo info)      //增幅过的道具，根据增幅次数重新计算数据。
    {
        Proto_ItemData _info=info.Item;
        if (_info!=null && _info.Equip != null && _info.FroceNum>0)
        {
            _info.Equip.AttackPower = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.AttackPower, _info.FroceNum);
            _info.Equip.DefencePower = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.DefencePower, _info.FroceNum);
            _info.Equip.Agility = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Agility, _info.FroceNum);
            _info.Equip.MagicPower = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.MagicPower, _info.FroceNum);
            _info.Equip.Recovery = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Recovery, _info.FroceNum);
            _info.Equip.Poison = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Poison, _info.FroceNum);
            _info.Equip.Sleep = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Sleep, _info.FroceNum);
            _info.Equip.Stone = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Stone, _info.FroceNum);
            _info.Equip.Drunk = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Drunk, _info.FroceNum);
            _info.Equip.Confusion = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Confusion, _info.FroceNum);
            _info.Equip.Amnesia = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Amnesia, _info.FroceNum);
            _info.Equip.ModCritical = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.ModCritical, _info.FroceNum);
            _info.Equip.ModCounter = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.ModCounter, _info.FroceNum);
            _info.Equip.ModHitrate = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.ModHitrate, _info.FroceNum);
            _info.Equip.ModAvoid = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.ModAvoid, _info.FroceNum);
            _info.Equip.Hp = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Hp, _info.FroceNum);
            _info.Equip.Forcepoint = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Forcepoint, _info.FroceNum);
            _info.Equip.FixCharm = Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.FixCharm, _info.FroceNum);
            _info.Equip.Adm=Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Adm,_info.FroceNum);
            _info.Equip.Rss=Manager<ItemManager>.Instance.EquipDataSet(_info.Equip.Rss,_info.FroceNum);
        }
        info.Item = _info;
        return info;
    }
    
    /// <summary>
    /// Also runs for each CHECK_OTHER_STALL event, so it clears and rebuilds the whole list and
    /// hides the detail pane each time.
    /// </summary>
    private void RefreshUI(Proto_SC_Street info)
    {
        m_Txt_Title.text = "摊位查看";
        m_Txt_Name.text = info.Name;
        m_Txt_storeName.text=info.Owner;

        itemDataList.Clear();

        for (int i = 0; i < info.Info.List.Count; i++)
        {
            itemDataList.Add(SetEquipData(info.Info.List[i]));  
        }

        this.masterId = info.Info.Id;
        // Sizes the grid to the new list; cells are then filled lazily through OnCellCallback.
        m_GRoll_itemList.Load(itemDataList.Count, 0);
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);

        // Only when viewing a stall whose Id differs from the main player's uid, and the main
        // player's etcFlag has LOOKEDSTREET, is that stall's world UI marked as viewed. The cast
        // to CharacterUI assumes that type.
        if ((info.Info.Id != PlayerDataHolder.MainPlayerUid) &&
            PlayerDataHolder.playerData.etcFlag.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_LOOKEDSTREET))
        {
            var targetStall = EntityContainer.StallVisit(info.Info.Id);
            if (targetStall != null)
            {
                var ui = (CharacterUI)(targetStall.worldUI);
                ui.SetHasViewed();
            }
        }
    }

    /// <summary>
    /// Stores num as itemNum and shows num times the unit price in the chosen currency. For
    /// example, price 50 with num 3 displays 150 for m_Uid.
    /// </summary>
    private void RefreshCurr(int num)
    {
        PROTO_CURRENCY currency;
        if(priceType==0)
        { currency = PROTO_CURRENCY.PROTO_CURRENCY_GOLD; }
        else
        { currency = PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL; }


        itemNum = num;
        m_Com_Money.SetData(m_Uid, currency, itemNum * price,true,"#008000");
    }

    /// <summary>
    /// Resets the detail pane before closing, so the next show starts with nothing selected on
    /// screen.
    /// </summary>
    public void OnClickClose()
    {

        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        Close();
    }

    /// <summary>
    /// Checks run in order: a selection exists, funds cover the total, and for pets the level gap
    /// is allowed. Only then is the confirm panel opened.
    /// </summary>
    private void BuyCommodity()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品");
            return;
        }
        
        var charInfo = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        
        // priceType 0 compares against the character's gold; anything else compares against
        // crystal.
        int playerMoney =priceType==0? charInfo.gold:charInfo.crystal;
        string playerMoneyName = priceType==0? "魔币":"鼠钻";


        // This local variable hides the unit-price field and holds the total. For example, itemNum
        // 2 at a unit price of 300 gives 600, which fails if the character has 599.
        int price = itemNum * this.price;
        if (price > playerMoney)
        {
            Manager<NotifyManager>.Instance.Tip("您身上的" + playerMoneyName + "不足");
            return;
        }

        Proto_CommodityInfo info = itemDataList[selectedIndex];

        // Casts priceType straight to the enum, 0 or 1, unlike RefreshCurr, which names the enum
        // members.
        PROTO_CURRENCY currency=(PROTO_CURRENCY)(priceType==0?0:1);
        if (info.Type == 1)
        {
            Manager<NotifyManager>.Instance.ShowBuyItemPanel("购买商品", currency, price, itemNum, BuyCommoditySure, info.Item, null);
        }
        else
        {
            // Blocks the purchase when the pet is more than 5 levels above the character. A level
            // 30 pet is refused at level 24 (gap 6) and allowed at level 25 (gap 5).
            if (info.Pet.Level - charInfo.level > 5)
            {
                Manager<NotifyManager>.Instance.Tip("您的等级过低，无法照顾这只宠物。");
                return;
            }
            Manager<NotifyManager>.Instance.ShowBuyItemPanel("购买商品", currency, price, itemNum, BuyCommoditySure, null, info.Pet);
        }

    }

    /// <summary>
    /// Confirm callback from the buy panel; it checks the selection again because the selection can
    /// be cleared while the dialog is open.
    /// </summary>
    private void BuyCommoditySure()
    {
        if(selectedIndex == -1)
        {
            return;
        }
        // Sends the buyer m_Uid, the stall id masterId, the commodity Id, the quantity and the
        // commodity type, all read at confirm time.
        Manager<StallManager>.Instance.BuyItem(m_Uid, masterId, itemDataList[selectedIndex].Id, itemNum, itemDataList[selectedIndex].Type);
    }

    /// <summary>
    /// Reacts only to CHECK_OTHER_STALL and expects its payload to be a Proto_SC_Street.
    /// </summary>
    private void OnEvent(STALLTYPE type, object obj)
    {
        if (type == STALLTYPE.CHECK_OTHER_STALL)
        {
            Proto_SC_Street info = obj as Proto_SC_Street;
            RefreshUI(info);
        }
    }
    
    private void OnClickBossName()
    {
        // Compares against SelectPlayerUid, not MainPlayerUid as RefreshUI does.
        if (masterId == PlayerDataHolder.SelectPlayerUid)
        {
            Manager<NotifyManager>.Instance.Tip("这是您自己的摊位");
            return;
        }

        // Queries the owner's data asynchronously; ShowPlayerInfo opens the info panel when the
        // reply arrives.
        PlayerDataHolder.initQueryCharacterInfo(masterId, null, ShowPlayerInfo);
    }
    
    /// <summary>
    /// Wraps the reply in PlayerInfoData with ismid set to true and opens PlayerInfoPanel with it.
    /// </summary>
    private void ShowPlayerInfo(Proto_PlayerInfo info)
    {
        var data = new PlayerInfoData();
        data.info = info;
        data.ismid = true;
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(data);
    }

    /// <summary>
    /// masterId comes from the stall's Info.Id set in RefreshUI, and the command is sent on the GM
    /// channel under m_Uid.
    /// </summary>
    void OnClickGMCloseStallCallback()
    {
        //发送聊天栏请求： delstreet 角色ID
        Manager<ChatManager>.Instance.SendChatMessage("delstreet " + masterId, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid);
    }
}
