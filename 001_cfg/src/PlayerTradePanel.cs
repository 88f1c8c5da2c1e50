/*
 * Runs a two-column trade window: the left column lists goods offered by the account being
 * operated and the right column lists the other side's goods, while tabs switch between a 60-slot
 * backpack grid, a five-pet list and gold or crystal keypads. Each user action fills the shared
 * tradeList and opens the confirmation popup, and its confirm button sends an add or a delete
 * request depending on tipSelfFlag. The columns change only when the server's reply comes back
 * through TradeManager.OnEvent into RefreshUi, which edits selfListInfo or otherListInfo and calls
 * refreshConnect to rebuild or append pooled rows through initBuyListPrefab. InitGeneralObjects
 * must bind the prefab before OnShow runs, and OnDestroy removes the event subscription that
 * OnShow adds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;
using Hotfix.Core;

/// <summary>
/// Panel bound from a prefab's ReferenceCollector; the generated binding members come first and the
/// trade logic follows them.
/// </summary>
public class PlayerTradePanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/tradepanel/playertradepanel.prefab";
	public ReferenceCollector collector;
	public Button m_Btn_Background;
	public TextMeshProUGUI m_Txt_Title;
	public CustomButton m_Btn_Close;
	public GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;   
	public CustomToggle m_Tog_Tab_4;    
	public CustomToggle m_Tog_Tab_5;    
	public Com_Currency m_Currency;
	public Com_PetAndItem m_Com_PetAndItem;
	public TextMeshProUGUI m_Txt_SelfName;
	public TextMeshProUGUI m_Txt_SelfQuantity;
	public GameObject m_Obj_selfLock;
	public ScrollRect m_URollv_SelfScrollView;
	public TextMeshProUGUI m_Txt_OtherName;
	public TextMeshProUGUI m_Txt_OtherQuantity;
	public GameObject m_Obj_OtherLock;
	public ScrollRect m_URollv_OtherScrollView;
	public GameObject m_Obj_Pet;
	public Com_PetListTog m_Com_Pet1;
	public Com_PetListTog m_Com_Pet2;
	public Com_PetListTog m_Com_Pet3;
	public Com_PetListTog m_Com_Pet4;
	public Com_PetListTog m_Com_Pet5;
	public GameObject m_Obj_Back;
	public ScrollRect m_URollv_ScrollViewBackPack;
	public Com_Item m_Com_itemInBack;
	public GameObject m_Obj_Gold;
	public Com_Money m_Com_MoneyGold;
	public GameObject m_Obj_GoldKey;
	public CustomButton m_Btn_ClearGold;
	public CustomButton m_Btn_SureGold;
	public GameObject m_Obj_Crystal;
	public Com_Money m_Com_MoneyCrystal;
	public GameObject m_Obj_CrystalKey;
	public CustomButton m_Btn_ClearCrystal;
	public CustomButton m_Btn_SureCrystal;
	public CustomButton m_Btn_MulitPutIn;
	public CustomButton m_Btn_MulitTakeOut;
	public CustomButton m_Btn_Lock;
	public CustomButton m_Btn_TradeSure;
	public Com_Mulit m_Com_Mulit;
	public GameObject m_Obj_Default;
	public GameObject m_Obj_tradeTip;
	public CustomButton m_Btn_Bg;
	public ScrollRect m_URollv_TrdesSure;
	public Com_PetAndItem m_Com_TradeSure;
	public TextMeshProUGUI m_Txt_SureTips;
	public CustomButton m_Btn_PutOnSure;
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// Does nothing when the object carries no ReferenceCollector, so every field keeps its
	/// previous value.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}
	/// <summary>
	/// Fields are read from ReferenceMap by fixed position, 0 to 49, so the collector's order in
	/// the prefab must match these indices; a wrong entry gives null from the as cast rather than
	/// an exception. Each Com_* field is a new wrapper built from the ExportUI at its slot.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as Button;
		m_Txt_Title = objs[1] as TextMeshProUGUI;
		m_Btn_Close = objs[2] as CustomButton;
		m_Obj_TabList = objs[3] as GameObject;
		m_Tog_Tab_1 = objs[4] as CustomToggle;
		m_Tog_Tab_2 = objs[5] as CustomToggle;
		m_Tog_Tab_3 = objs[6] as CustomToggle;
		m_Tog_Tab_4 = objs[7] as CustomToggle;
		m_Tog_Tab_5 = objs[8] as CustomToggle;
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(objs[9] as ExportUI);
		m_Com_PetAndItem = new Com_PetAndItem();
		m_Com_PetAndItem.InitGeneralObjects(objs[10] as ExportUI);
		m_Txt_SelfName = objs[11] as TextMeshProUGUI;
		m_Txt_SelfQuantity = objs[12] as TextMeshProUGUI;
		m_Obj_selfLock = objs[13] as GameObject;
		m_URollv_SelfScrollView = objs[14] as ScrollRect;
		m_Txt_OtherName = objs[15] as TextMeshProUGUI;
		m_Txt_OtherQuantity = objs[16] as TextMeshProUGUI;
		m_Obj_OtherLock = objs[17] as GameObject;
		m_URollv_OtherScrollView = objs[18] as ScrollRect;
		m_Obj_Pet = objs[19] as GameObject;
		m_Com_Pet1 = new Com_PetListTog();
		m_Com_Pet1.InitGeneralObjects(objs[20] as ExportUI);
		m_Com_Pet2 = new Com_PetListTog();
		m_Com_Pet2.InitGeneralObjects(objs[21] as ExportUI);
		m_Com_Pet3 = new Com_PetListTog();
		m_Com_Pet3.InitGeneralObjects(objs[22] as ExportUI);
		m_Com_Pet4 = new Com_PetListTog();
		m_Com_Pet4.InitGeneralObjects(objs[23] as ExportUI);
		m_Com_Pet5 = new Com_PetListTog();
		m_Com_Pet5.InitGeneralObjects(objs[24] as ExportUI);
		m_Obj_Back = objs[25] as GameObject;
		m_URollv_ScrollViewBackPack = objs[26] as ScrollRect;
		m_Com_itemInBack = new Com_Item();
		m_Com_itemInBack.InitGeneralObjects(objs[27] as ExportUI);
		m_Obj_Gold = objs[28] as GameObject;
		m_Com_MoneyGold = new Com_Money();
		m_Com_MoneyGold.InitGeneralObjects(objs[29] as ExportUI);
		m_Obj_GoldKey = objs[30] as GameObject;
		m_Btn_ClearGold = objs[31] as CustomButton;
		m_Btn_SureGold = objs[32] as CustomButton;
		m_Obj_Crystal = objs[33] as GameObject;
		m_Com_MoneyCrystal = new Com_Money();
		m_Com_MoneyCrystal.InitGeneralObjects(objs[34] as ExportUI);
		m_Obj_CrystalKey = objs[35] as GameObject;
		m_Btn_ClearCrystal = objs[36] as CustomButton;
		m_Btn_SureCrystal = objs[37] as CustomButton;
		m_Btn_MulitPutIn = objs[38] as CustomButton;
		m_Btn_MulitTakeOut = objs[39] as CustomButton;
		m_Btn_Lock = objs[40] as CustomButton;
		m_Btn_TradeSure = objs[41] as CustomButton;
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(objs[42] as ExportUI);
		m_Obj_Default = objs[43] as GameObject;
		m_Obj_tradeTip = objs[44] as GameObject;
		m_Btn_Bg = objs[45] as CustomButton;
		m_URollv_TrdesSure = objs[46] as ScrollRect;
		m_Com_TradeSure = new Com_PetAndItem();
		m_Com_TradeSure.InitGeneralObjects(objs[47] as ExportUI);
		m_Txt_SureTips = objs[48] as TextMeshProUGUI;
		m_Btn_PutOnSure = objs[49] as CustomButton;
	}

	/// <summary>
	/// Calls ClearGeneralObjects on every nested wrapper before nulling it, so it needs an earlier
	/// InitGeneralObjects call or those calls hit null.
	/// </summary>
	public void ClearGeneralObjects()
	{
		this.collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Btn_Close = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		m_Tog_Tab_4 = null;
		m_Tog_Tab_5 = null;
		m_Currency.ClearGeneralObjects();
		m_Currency = null;
		m_Com_PetAndItem.ClearGeneralObjects();
		m_Com_PetAndItem = null;
		m_Txt_SelfName = null;
		m_Txt_SelfQuantity = null;
		m_Obj_selfLock = null;
		m_URollv_SelfScrollView = null;
		m_Txt_OtherName = null;
		m_Txt_OtherQuantity = null;
		m_Obj_OtherLock = null;
		m_URollv_OtherScrollView = null;
		m_Obj_Pet = null;
		m_Com_Pet1.ClearGeneralObjects();
		m_Com_Pet1 = null;
		m_Com_Pet2.ClearGeneralObjects();
		m_Com_Pet2 = null;
		m_Com_Pet3.ClearGeneralObjects();
		m_Com_Pet3 = null;
		m_Com_Pet4.ClearGeneralObjects();
		m_Com_Pet4 = null;
		m_Com_Pet5.ClearGeneralObjects();
		m_Com_Pet5 = null;
		m_Obj_Back = null;
		m_URollv_ScrollViewBackPack = null;
		m_Com_itemInBack.ClearGeneralObjects();
		m_Com_itemInBack = null;
		m_Obj_Gold = null;
		m_Com_MoneyGold.ClearGeneralObjects();
		m_Com_MoneyGold = null;
		m_Obj_GoldKey = null;
		m_Btn_ClearGold = null;
		m_Btn_SureGold = null;
		m_Obj_Crystal = null;
		m_Com_MoneyCrystal.ClearGeneralObjects();
		m_Com_MoneyCrystal = null;
		m_Obj_CrystalKey = null;
		m_Btn_ClearCrystal = null;
		m_Btn_SureCrystal = null;
		m_Btn_MulitPutIn = null;
		m_Btn_MulitTakeOut = null;
		m_Btn_Lock = null;
		m_Btn_TradeSure = null;
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		m_Obj_Default = null;
		m_Obj_tradeTip = null;
		m_Btn_Bg = null;
		m_URollv_TrdesSure = null;
		m_Com_TradeSure.ClearGeneralObjects();
		m_Com_TradeSure = null;
		m_Txt_SureTips = null;
		m_Btn_PutOnSure = null;
	}




    /// <summary>
    /// Holds only the first four tabs, and a tab's position picks its page in the OnShow listener:
    /// 0 backpack, 1 pets, 2 gold, 3 crystal.
    /// </summary>
    Toggle[] pageToggle;
    /// <summary>
    /// The five party-pet buttons; RefreshOperatorUI pairs button i with pet list entry i.
    /// </summary>
    Com_PetListTog[] petlistButton;
    /// <summary>
    /// Trade message given to Open; OnShow replays it through RefreshUi and passes its Cdkey to
    /// InitByPlayerTrade.
    /// </summary>
    Proto_SC_Trade m_Info;
    /// <summary>
    /// Set once the server reports the operated side as locked; after that, backpack clicks, pet
    /// put-in and shelf take-out are refused or shown as view-only. Only the start-trade message
    /// resets both lock flags.
    /// </summary>
    bool selfLookFlag;
    bool otherLookFlag;
    /// <summary>
    /// The pending request that the confirm button sends. Type follows the handlers that set it: 1
    /// from item actions, 2 from pet actions, 3 from gold, 4 from crystal. Index holds item indices
    /// or pet positions for put-in, shelf entry Ids for take-out, or the amount for a gold or
    /// crystal offer.
    /// </summary>
    Proto_TradeList tradeList = new Proto_TradeList();
    /// <summary>
    /// The row currently highlighted in each column, kept so that the next click can switch off the
    /// old highlight.
    /// </summary>
    Com_PetAndItem selectSelf;
    Com_PetAndItem selectOther;
    /// <summary>
    /// Uid whose bag, pets and currency are shown and which is sent as KUid in add, delete and
    /// close requests.
    /// </summary>
    string nowPlayer;
    string msgPutOn = "请确认你要交易的物品";
    string msgTakeOut = "是否取出物品";
    string otherName;
    /// <summary>
    /// Row position in the left column picked for a single take-out; -1 means none, and the
    /// take-out paths return early on it.
    /// </summary>
    int selectShelfIndex = -1;
    /// <summary>
    /// Result of m_Com_Mulit.InitByPlayerTrade; when true, OnChangeUid can switch nowPlayer and the
    /// two goods lists swap columns.
    /// </summary>
    bool isMulitTrade;
    RectTransform trans_Sure;
    /// <summary>
    /// Column rows keyed by their position in the displayed list and reused across refreshes; rows
    /// past the current count are only hidden.
    /// </summary>
    Dictionary<int, Com_PetAndItem> m_SelfItemPool;
    Dictionary<int, Com_PetAndItem> m_OtherItemPool;
    /// <summary>
    /// Confirmation popup slots keyed by display position, filled from 0 by GetTradeSureBtn.
    /// </summary>
    Dictionary<int, Com_PetAndItem> m_TradeShureItemPool;
    /// <summary>
    /// Sixty backpack buttons; button i shows item list entry i + 8.
    /// </summary>
    List<Com_Item> backpackItemBtnList;
    /// <summary>
    /// Backpack button positions (0 to 59) picked for a multi put-in.
    /// </summary>
    List<int> m_MulitSelectBackList;
    /// <summary>
    /// Left-column row positions picked for a multi take-out.
    /// </summary>
    List<int> m_MulitSelectShelfList;
    
    /// <summary>
    /// Goods offered by the main player and by the other party, kept by owner; refreshConnect
    /// decides which one is drawn in which column.
    /// </summary>
    List<Proto_TradeInfo> selfListInfo = new List<Proto_TradeInfo>();
    List<Proto_TradeInfo> otherListInfo = new List<Proto_TradeInfo>();
    /// <summary>
    /// false makes the confirm button send an add request, true makes it send a delete request.
    /// </summary>
    bool tipSelfFlag;

    MEventHandle m_EventHandle;
    public PlayerTradePanel() : base(EUILayer.BelowMiddle, EUIRepelType.CustomRepelBlock, EUIRepelType.CustomRepelBlockAll, 0)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Stores the message and takes otherName from info.Id before Open(), so the first RefreshUi
    /// and RefreshOperatorUI inside OnShow already have both.
    /// </summary>
    public void Open(Proto_SC_Trade info)
    {
        m_Info = info;
        otherName = info.Id;
        Open();
    }

    /// <summary>
    /// The collections are created before RefreshUi replays m_Info, because the start-trade branch
    /// walks the pools. isMulitTrade is assigned only after that replay.
    /// </summary>
    protected override void OnShow()
    {
        ///==========按钮监听和买卖页切换监听==========
        m_Btn_Background.onClick.AddListener(closeTrade);       //关闭
        m_Btn_Close.onClick.AddListener(closeTrade);            //关闭
        m_Txt_Title.text = "交 易";
        m_Btn_Bg.onClick.AddListener(() =>
        {
            m_Obj_tradeTip.SetActive(false);
        });

        // Recreated on each show because OnDestroy sets them to null.
        m_SelfItemPool = new Dictionary<int, Com_PetAndItem>();
        m_OtherItemPool = new Dictionary<int, Com_PetAndItem>();
        m_TradeShureItemPool = new Dictionary<int, Com_PetAndItem>();
        m_MulitSelectBackList = new List<int>();
        m_MulitSelectShelfList = new List<int>();
        backpackItemBtnList = new List<Com_Item>();

        m_EventHandle = Manager<TradeManager>.Instance.OnEvent.Add(OnEvent);
        pageToggle = new Toggle[] { m_Tog_Tab_1, m_Tog_Tab_2, m_Tog_Tab_3, m_Tog_Tab_4 };
        petlistButton = new Com_PetListTog[] { m_Com_Pet1, m_Com_Pet2, m_Com_Pet3,m_Com_Pet4, m_Com_Pet5, };
        // Content of the confirmation scroll view; ShowTradeShure and ShowGoldOrCrystal move its
        // pivot and anchors.
        trans_Sure = m_URollv_TrdesSure.content.rectTransform();
        for (int i = 0; i < pageToggle.Length; i++)
        {
            int index = i;
            // Reacts only when a tab turns on: it shows the matching page, always clears the shelf
            // selection, and clears the backpack selection unless the backpack tab was picked.
            pageToggle[i].onValueChanged.AddListener((bool ison) => 
            {
                if (ison)
                {
                    m_Obj_Back.SetActive(index == 0);
                    m_Obj_Pet.SetActive(index == 1);
                    m_Obj_Gold.SetActive(index == 2);
                    m_Obj_Crystal.SetActive(index == 3);
                    
                    CleanShelfSelect();
                    if (index != 0)
                    {
                        CleanBackSelect();
                    }

                    if (index == 2)
                    {
                        // Draws the operated account's gold and sets the keypad display to "0",
                        // which the key handlers treat as an empty entry.
                        m_Com_MoneyGold.SetData(nowPlayer, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0, false, "#008000");
                        m_Com_MoneyGold.m_Txt_Money.text = "0";
                    }
                    if (index == 3)
                    {
                        m_Com_MoneyCrystal.SetData(nowPlayer, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL, 0, false, "#008000");
                        m_Com_MoneyCrystal.m_Txt_Money.text = "0";
                    }
                }
            });
        }
        ///==========背包相关按钮监听 & 完全查看锁小图标==========
        for (int i = 0; i < 60; i++)
        {
            // Splits the 60 buttons over three content children of 20 each; for example, button 25
            // goes under child 25 / 20 = 1 and later reads item index 33.
            int trans = i/20;
            var temp = m_URollv_ScrollViewBackPack.content.GetChild(trans);
            var itemBtn = GameObject.Instantiate(m_Com_itemInBack.collector.gameObject, temp);
            Com_Item item = new Com_Item();
            item.InitGeneralObjects(itemBtn);
            itemBtn.SetActive(true);
            // Copied so that each closure keeps its own slot rather than the final loop value.
            int index = i;
            item.Button.onClick = (GameObject obj) => { OnClickBagBtn(index); };
            backpackItemBtnList.Add(item);
        }
        ///==========锁定按钮和确认按钮监听==========
        m_Btn_Lock.onClick.AddListener(() => {
            var data = new Proto_CS_Trade();
            data.Type = "锁定交易";
            data.KUid = PlayerDataHolder.MainPlayerUid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, data);
        });
        m_Btn_TradeSure.onClick.AddListener(() => {
            var data = new Proto_CS_Trade();
            data.Type = "确认交易";
            data.KUid = PlayerDataHolder.MainPlayerUid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, data);
        });
        ///==========批量放入和批量取出按钮监听==========
        m_Btn_MulitPutIn.onClick.AddListener(() => {
            tradeList.Index.Clear();
            List<ItemData> list = PlayerDataHolder.GetItemDatasFromUid(nowPlayer);
            for (int i = 0; i < m_MulitSelectBackList.Count; i++)
            {
                var item = list[m_MulitSelectBackList[i] + 8];

                tradeList.Index.Add(item.data.Index);
               
            }            
            // Marks an item request for adding and shows every picked item in the popup laid out
            // as a row.
            tradeList.Type = 1;
            tipSelfFlag = false;
            m_Txt_SureTips.text = msgPutOn;
            ShowTradeShure(0,false);
        });
        // Sends shelf entry Ids, not row positions, for the rows picked in the left column.
        m_Btn_MulitTakeOut.onClick.AddListener(() => {
            tradeList.Index.Clear();
           
            List<Proto_TradeInfo> list;
            if (isMulitTrade == false)
            {
                list = selfListInfo;
            }
            else
            {
                list = nowPlayer == PlayerDataHolder.MainPlayerUid ? selfListInfo : otherListInfo;
            }
            for (int i = 0; i < m_MulitSelectShelfList.Count; i++)
            {
                int index = m_MulitSelectShelfList[i];
                tradeList.Index.Add(list[index].Id);
            }
            tradeList.Type = 1;
            tipSelfFlag = true;
            m_Txt_SureTips.text = msgTakeOut;
            ShowTradeShure(1, false);
        });
        // Sends the pending tradeList as an add or a delete request according to tipSelfFlag, and
        // updates the local selection only after building the message; the columns wait for the
        // server's echo.
        m_Btn_PutOnSure.onClick.AddListener(() =>
        {
            if (!tipSelfFlag)
            {
                Proto_CS_Trade data = new Proto_CS_Trade();
                data.Type = "增加商品";
                data.List = new Proto_TradeList();
                data.List = tradeList;
                switch (tradeList.Type)
                {
                    // A single item is deselected by turning its item index back into a button
                    // position, for example 30 - 8 = 22; several items clear the whole backpack
                    // selection.
                    case 1:
                        if (tradeList.Index.Count == 1)
                        {
                            MulitSelectBack(tradeList.Index[0] - 8, 0);
                        }
                        else
                        {
                            CleanBackSelect();
                        }
                        break;
                    case 2:
                        break;
                    case 3:
                        // Gold and crystal offers reset their keypad display to "0" once sent.
                        m_Com_MoneyGold.m_Txt_Money.text = "0";
                        break;
                    case 4:
                        m_Com_MoneyCrystal.m_Txt_Money.text = "0";
                        break;
                }
                // In multi-account mode this makes the request on behalf of the account currently
                // shown.
                data.KUid = nowPlayer;
                Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, data);
            }
            else
            {
                Proto_CS_Trade data = new Proto_CS_Trade();
                data.Type = "删除商品";
                data.List = new Proto_TradeList();
                data.List = tradeList;
                data.KUid = nowPlayer;

                Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, data);
                // A single take-out deselects the row kept in selectShelfIndex; several rows clear
                // the whole shelf selection.
                if (tradeList.Index.Count == 1)
                {
                    MulitSelectBack(selectShelfIndex, 0);
                }
                else
                {
                    CleanShelfSelect();
                }
            }
            m_Obj_tradeTip.SetActive(false);
        });
        ///==========金币和水晶数字按键输入事件监听和清除按钮监听====
        for (int i = 0; i < 10; i++)
        {
            int index = i;
            Transform goldKey = m_Obj_GoldKey.transform.GetChild(index);
            goldKey.GetComponent<Button>().onClick.AddListener(() => {
				// Example: the display shows "12" and the key "5" gives "125"; if the operated
				// player holds 100 gold the display is clamped to "100". A display of "0" is
				// replaced rather than extended.
				if (m_Com_MoneyGold.m_Txt_Money.text == "0")
				{
					m_Com_MoneyGold.m_Txt_Money.text = goldKey.gameObject.name;
				}
				else 
				{
					m_Com_MoneyGold.m_Txt_Money.text = m_Com_MoneyGold.m_Txt_Money.text + goldKey.name;
				}
				int iGold = PlayerDataHolder.GetPlayerFromUid(nowPlayer).gold;
				if (iGold < m_Com_MoneyGold.m_Txt_Money.text.ToInt())
				{
					m_Com_MoneyGold.m_Txt_Money.text = iGold.ToString();
				}
            });
            Transform crystalKey = m_Obj_CrystalKey.transform.GetChild(index);
            // Same as the gold keypad but clamped to the operated player's crystal.
            crystalKey.GetComponent<Button>().onClick.AddListener(() => {
				if (m_Com_MoneyCrystal.m_Txt_Money.text == "0")
				{
					m_Com_MoneyCrystal.m_Txt_Money.text = crystalKey.gameObject.name;
				}
				else
				{
					m_Com_MoneyCrystal.m_Txt_Money.text = m_Com_MoneyCrystal.m_Txt_Money.text + crystalKey.gameObject.name;
				}

				int iCrystal = PlayerDataHolder.GetPlayerFromUid(nowPlayer).crystal;
				if (iCrystal < int.Parse(m_Com_MoneyCrystal.m_Txt_Money.text))
				{
					m_Com_MoneyCrystal.m_Txt_Money.text = iCrystal.ToString();
				}
            });
        }
        m_Btn_ClearGold.onClick.AddListener(() => {
            m_Com_MoneyGold.m_Txt_Money.text = "0";
        });
        // Amounts below 1 are refused with a tip. Otherwise the amount is previewed in popup slot
        // 0 and stored as the only Index entry with Type 3, and tipSelfFlag false makes the
        // confirm button send an add.
        m_Btn_SureGold.onClick.AddListener(() => {
            if (int.Parse(m_Com_MoneyGold.m_Txt_Money.text) < 1)
            {
                Manager<NotifyManager>.Instance.Tip("请输入要交易的魔币数量", false);
                return;
            }
            tipSelfFlag = false;
            ShowGoldOrCrystal(m_Com_TradeSure,3, int.Parse(m_Com_MoneyGold.m_Txt_Money.text),1);
            m_Obj_tradeTip.SetActive(true);
            tradeList.Type = 3;
            tradeList.Index.Clear();
            tradeList.Index.Add(int.Parse(m_Com_MoneyGold.m_Txt_Money.text));
        });
        m_Btn_ClearCrystal.onClick.AddListener(() => {
            m_Com_MoneyCrystal.m_Txt_Money.text = "0";
        });
        // Same flow as gold with Type 4 and the crystal amount.
        m_Btn_SureCrystal.onClick.AddListener(() => {
            if (int.Parse(m_Com_MoneyCrystal.m_Txt_Money.text) < 1)
            {
                Manager<NotifyManager>.Instance.Tip("请输入要交易的鼠钻数量", false);
                return;
            }
            tipSelfFlag = false;
            ShowGoldOrCrystal(m_Com_TradeSure, 4, int.Parse(m_Com_MoneyCrystal.m_Txt_Money.text),1);
            m_Obj_tradeTip.SetActive(true);
            tradeList.Type = 4;
            tradeList.Index.Clear();
            tradeList.Index.Add(int.Parse(m_Com_MoneyCrystal.m_Txt_Money.text));
        });

        // Replays the opening message, then asks m_Com_Mulit whether several accounts take part.
        // In multi mode the operator UI is left to OnChangeUid, which is handed to
        // InitByPlayerTrade here.
        RefreshUi(m_Info);
        isMulitTrade = m_Com_Mulit.InitByPlayerTrade(OnChangeUid,m_Info.Cdkey);

        if (!isMulitTrade)
        {
            RefreshOperatorUI(nowPlayer);
        }
    }

    /// <summary>
    /// Clears every pooled wrapper and backpack button and removes the TradeManager handler, so
    /// later trade events no longer reach this panel.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (KeyValuePair<int, Com_PetAndItem> pair in m_SelfItemPool)
        {
            pair.Value.ClearGeneralObjects();
        }
        m_SelfItemPool.Clear();
        m_SelfItemPool = null;

        foreach (KeyValuePair<int, Com_PetAndItem> pair in m_OtherItemPool)
        {
            pair.Value.ClearGeneralObjects();
        }
        m_OtherItemPool.Clear();
        m_OtherItemPool = null;

        foreach (KeyValuePair<int, Com_PetAndItem> pair in m_TradeShureItemPool)
        {
            pair.Value.ClearGeneralObjects();
        }
        m_TradeShureItemPool.Clear();
        m_TradeShureItemPool = null;

        Manager<TradeManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;

        selectSelf = null;
        selectOther = null;

        for (int i = 0; i < backpackItemBtnList.Count; i++)
        {
            backpackItemBtnList[i].ClearGeneralObjects();
        }

        backpackItemBtnList.Clear();
        backpackItemBtnList = null;
    }

    #region function
    /// <summary>
    /// Switching the operated account rebuilds both columns with type 0, because refreshConnect
    /// chooses the lists by nowPlayer; for example, with nowPlayer set to the other account, the
    /// left column shows otherListInfo. Selections and keypad entries are reset because they
    /// belonged to the previous account.
    /// </summary>
    void OnChangeUid(string uid)
    {
        nowPlayer = uid;
        RefreshOperatorUI(uid);

        refreshConnect(0, true, false);
        refreshConnect(0, false, false);
        CleanBackSelect();
        CleanShelfSelect();

        m_Currency.SetUid(uid);

        m_Com_MoneyGold.m_Txt_Money.text = "0";
        m_Com_MoneyCrystal.m_Txt_Money.text = "0";
    }

    /// <summary>
    /// The payload is cast to Proto_SC_Trade; any other type throws InvalidCastException.
    /// </summary>
    void OnEvent(object _obj)
    {
        RefreshUi((Proto_SC_Trade)_obj);
    }
    /// <summary>
    /// Dispatches on the message's Type string; strings not matched here are ignored.
    /// </summary>
    void RefreshUi(Proto_SC_Trade info)
    {
        switch (info.Type)
        {
            case "开始交易":
                //显示界面
                if (info.KUid == PlayerDataHolder.MainPlayerUid)
                {
                    nowPlayer = PlayerDataHolder.MainPlayerUid;

                    foreach (KeyValuePair<int, Com_PetAndItem> pair in m_SelfItemPool)
                    {
                        pair.Value.collector.gameObject.SetActive(false);
                    }
                    selfListInfo.Clear();
                    foreach (KeyValuePair<int, Com_PetAndItem> pair in m_OtherItemPool)
                    {
                        pair.Value.collector.gameObject.SetActive(false);
                    }
                    otherListInfo.Clear();

                    selfLookFlag = false;
                    otherLookFlag = false;
                    m_Obj_selfLock.SetActive(false);
                    m_Obj_OtherLock.SetActive(false);
                    m_Btn_TradeSure.gameObject.SetActive(false);
                    m_Btn_Lock.gameObject.SetActive(true);
                    m_Btn_SureGold.gameObject.SetActive(true);
                    m_Btn_SureCrystal.gameObject.SetActive(true);

                    m_Txt_SelfQuantity.text = "0";
                    m_Txt_OtherQuantity.text = "0";

                    // The crystal tab is shown only for trades flagged SameAccount.
                    pageToggle[3].gameObject.SetActive(info.SameAccount);

                    // A Unity Toggle raises onValueChanged only when its value changes, so when
                    // tab 0 is already on, its listener is invoked by hand to run the page reset.
                    if(pageToggle[0].isOn)
                    {
                        pageToggle[0].onValueChanged.Invoke(true);
                    }
                    else
                    {
                        pageToggle[0].isOn = true;
                    }
                }
                break;
            //增加交易物品
            case "增加商品":
                // Entries are stored by owner (info.Id), while istureSelf picks the column they
                // are drawn in.
                if (info.Objdata == null)
                {
                    return;
                }
                if (info.KUid != PlayerDataHolder.MainPlayerUid)
                {
                    return;
                }

                bool istureSelf;
                List<Proto_TradeInfo> listInfo;
                // Example in multi mode with nowPlayer set to the other account: goods from the
                // main player get istureSelf false (right column), and goods from the other side
                // get true (left column). This is the same mapping refreshConnect uses.
                if (isMulitTrade)
                {
                    if (PlayerDataHolder.MainPlayerUid == info.Id)
                    {
                        istureSelf = nowPlayer == PlayerDataHolder.MainPlayerUid ? true : false;
                        listInfo = selfListInfo;
                    }
                    else
                    {
                        istureSelf = nowPlayer != PlayerDataHolder.MainPlayerUid ? true : false;
                        listInfo = otherListInfo;
                    }
                }
                else
                {
                    if (PlayerDataHolder.MainPlayerUid == info.Id)
                    {
                        istureSelf = true;
                        listInfo = selfListInfo;
                    }
                    else
                    {
                        istureSelf = false;
                        listInfo = otherListInfo;
                    }
                }
                
                for (int i = 0; i < info.Objdata.Count; i++)
                {
                    // Each item or pet is appended and drawn with a type 1 refresh, which draws
                    // only the last entry, so refreshConnect runs once per appended entry.
                    if (info.Objdata[i].Type == 1) //道具
                    {
                        if (istureSelf == true)
                        {
                            // Marks the matching backpack button in the operator's own column; for
                            // example, item index 20 maps to button 12.
                            backpackItemBtnList[info.Objdata[i].Index - 8].SetSelected(true);
                        }
                        listInfo.Add(info.Objdata[i]);
                        refreshConnect(1, istureSelf, false);
                    }
                    else if (info.Objdata[i].Type == 2)// 宠物
                    {
                        if (istureSelf == true)
                        {
                            //判断宠物列表是否有该宠物并为出战宠物,有则隐藏本体
                            for (int j = 0; j < petlistButton.Length; j++)
                            {
                                if (petlistButton[j].PetInfo != null && petlistButton[j].PetInfo.useFlag == 1 && petlistButton[j].PetInfo.data.Index == info.Objdata[i].Index)
                                {
                                    petlistButton[j].collector.gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                        listInfo.Add(info.Objdata[i]);
                        refreshConnect(1, istureSelf, false);
                    }
                    else if (info.Objdata[i].Type == 3 || info.Objdata[i].Type == 4)
                    {
                        // Gold and crystal keep one entry per Type and Id: a repeat overwrites the
                        // amount stored in Index and redraws the whole column, and a new entry is
                        // appended.
                        bool bExist = false;
                        for (int j = 0; j < listInfo.Count; j++)
                        {
                            if (listInfo[j].Type == info.Objdata[i].Type && listInfo[j].Id == info.Objdata[i].Id)
                            {
                                listInfo[j].Index = info.Objdata[i].Index;
                                bExist = true;
                                refreshConnect(0, istureSelf, false);
                                break;
                            }
                        }
                        if (!bExist)
                        {
                            listInfo.Add(info.Objdata[i]);
                            refreshConnect(1, istureSelf, false);
                        }
                    }
                }
                break;
            //删除交易物品
            case "删除商品":
                // Uses the same owner and column routing as adding. Each incoming entry removes
                // the first stored entry with the same Type and Id.
                if (info.KUid != PlayerDataHolder.MainPlayerUid)
                {
                    return;
                }
                bool istureSelfDelect;
                List<Proto_TradeInfo> listInfoDelect;
                if (isMulitTrade)
                {
                    if (PlayerDataHolder.MainPlayerUid == info.Id)
                    {
                        istureSelfDelect = nowPlayer == PlayerDataHolder.MainPlayerUid ? true : false;
                        listInfoDelect = selfListInfo;
                    }
                    else
                    {
                        istureSelfDelect = nowPlayer != PlayerDataHolder.MainPlayerUid ? true : false;
                        listInfoDelect = otherListInfo;
                    }
                }
                else
                {
                    if (PlayerDataHolder.MainPlayerUid == info.Id)
                    {
                        istureSelfDelect = true;
                        listInfoDelect = selfListInfo;
                    }
                    else
                    {
                        istureSelfDelect = false;
                        listInfoDelect = otherListInfo;
                    }
                }
                for (int i = 0; i < info.Objdata.Count; i++)
                {
                    for (int j = 0; j < listInfoDelect.Count; j++)
                    {
                        if (listInfoDelect[j].Type == info.Objdata[i].Type && listInfoDelect[j].Id == info.Objdata[i].Id)
                        {
                            // In the operator's own column, the removed item's backpack mark is
                            // cleared, or its party-pet button is shown again.
                            if (istureSelfDelect == true)
                            {
                                if (info.Objdata[i].Type == 1)
                                {  
                                    backpackItemBtnList[info.Objdata[i].Index - 8].SetSelected(false);
                                }
                                else if (info.Objdata[i].Type == 2)// 宠物
                                {
                                    for (int k = 0; k < petlistButton.Length; k++)
                                    {
                                        if (petlistButton[k].PetInfo != null && petlistButton[k].PetInfo.useFlag == 1 && petlistButton[k].PetInfo.data.Index == info.Objdata[i].Index)
                                        {
                                            petlistButton[k].collector.gameObject.SetActive(true);
                                            break;
                                        }
                                    }
                                }
                            }
                            // Removal shifts later positions, so the column is rebuilt with type 0
                            // to keep the pool keys matched to list positions.
                            listInfoDelect.RemoveAt(j);

                            refreshConnect(0, istureSelfDelect, false);
                            break;
                        }
                    }
                }

                break;
            //锁定交易
            case "锁定交易":
                {
                    // With one account, the sender's Id tells which side locked. In multi mode, a
                    // single message marks both sides locked.
                    if (isMulitTrade == false)
                    {
                        if(PlayerDataHolder.playerData.Uid == info.Id)
                        {
                            selfLookFlag = true;
                            // Locking the operated side also hides the lock button and both amount
                            // confirm buttons, so nothing further can be offered.
                            m_Btn_Lock.gameObject.SetActive(false);
                            m_Btn_SureGold.gameObject.SetActive(false);
                            m_Btn_SureCrystal.gameObject.SetActive(false);
                            m_Obj_selfLock.SetActive(true);
                        }
                        else
                        {
                            otherLookFlag = true;
                            m_Obj_OtherLock.SetActive(true);
                        }

                    }
                    else
                    {
                        selfLookFlag = true;
                        m_Btn_Lock.gameObject.SetActive(false);
                        m_Btn_SureGold.gameObject.SetActive(false);
                        m_Btn_SureCrystal.gameObject.SetActive(false);
                        m_Obj_selfLock.SetActive(true);
                        otherLookFlag = true;
                        m_Obj_OtherLock.SetActive(true);
                    }
                   
                    // The trade confirm button appears only once both lock flags are set.
                    if (selfLookFlag && otherLookFlag)
                    {
                        m_Btn_TradeSure.gameObject.SetActive(true);
                    }
                }
                break;
            //确认交易
            case "确认交易":
                //隐藏锁
                if (PlayerDataHolder.playerData.Uid == info.Id)
                {
                    m_Btn_TradeSure.gameObject.SetActive(false);
                    m_Obj_selfLock.SetActive(false);
                }
                else
                {
                    m_Obj_OtherLock.SetActive(false);
                }
                break;

            //关闭交易
            case "关闭交易":
                // Closes the item and pet info panels that this panel may have opened, then closes
                // the panel.
                m_Obj_tradeTip.SetActive(false);
                UIManager.GetUIPanel<ItemInfoPanel>().Close();
                UIManager.GetUIPanel<PetInfoWindowPanel>().Close();
                Close();
                break;
        }
    }

    /// <summary>
    /// Callback of the pet info window. For put-in, petIndex is the position in nowPlayer's pet
    /// list and is sent as the Index; pets with Equip above 0 are refused. Take-out needs a
    /// selected shelf row and sends that entry's Id. Type is set to 2 after either branch unless
    /// one of them returned early.
    /// </summary>
    void PetAction(PET_INFO_CLICK_TYPE type, int petIndex)
    {
        Proto_PetInfo pet = new Proto_PetInfo();
		if (type == PET_INFO_CLICK_TYPE.PUTIN)
		{
			pet = PlayerDataHolder.GetPetDatasFromUid(nowPlayer)[petIndex].data;
			if (pet.Equip > 0)
			{
				Manager<NotifyManager>.Instance.Tip("装备灵装的宠物不能交易", false);
				return;
			}
			tipSelfFlag = false;
            m_Txt_SureTips.text = msgPutOn;
            tradeList.Index.Clear();
            tradeList.Index.Add(petIndex);
            ShowTradeShure(0,true,-1,pet);
        }
        else if(type == PET_INFO_CLICK_TYPE.TAKEOUT)
        {
            if (selectShelfIndex == -1)
            {
                return;
            }

            int id;
            if(isMulitTrade == false)
            {
                pet = selfListInfo[selectShelfIndex].PetInfo;
                id = selfListInfo[selectShelfIndex].Id;
            }
            else
            {                 
                Proto_TradeInfo petInfo = nowPlayer == PlayerDataHolder.MainPlayerUid ? selfListInfo[selectShelfIndex] : otherListInfo[selectShelfIndex];
                pet = petInfo.PetInfo;
                id = petInfo.Id;
            }
            tipSelfFlag = true;
            m_Txt_SureTips.text = msgTakeOut;
            tradeList.Index.Clear();
            tradeList.Index.Add(id);
            ShowTradeShure(1,true, selectShelfIndex);
        
        }
        tradeList.Type = 2;
    }

    /// <summary>
    /// index is a backpack button position (0 to 59). After the operated side locks, clicks are
    /// ignored entirely.
    /// </summary>
    void OnClickBagBtn(int index)
    {
        //已经不可交易状态,不允许选中,不允许显示详细信息
        if (selfLookFlag)
        {
            return;
        }
        //如果已经批量选中 => 再点 取消
        if (backpackItemBtnList[index].m_Obj_Select.activeSelf)
        {
            MulitSelectBack(index, 0);
            return;
        }

        // The +8 offset reads the item list; a null entry or useFlag 0 counts as an empty slot.
        ItemData item = PlayerDataHolder.GetItemDatasFromUid(nowPlayer)[index + 8];
        if (item == null || item.useFlag == 0)
        {
            return;
        }

        // Opens the item window with put-in actions and also adds the slot to the multi selection,
        // so the item can be offered from the window or through the multi put-in button.
        Manager<ItemManager>.Instance.ShowItem(item.data, new Vector2(-205, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.WAREHOUSE_PUTIN, ItemAction);
        MulitSelectBack(index, 1);
    }
    /// <summary>
    /// Callback of the item windows. For put-in, index is compared with the entries' Index and used
    /// as index - 8 for the button, so it is a full item index. Type is set to 1 after either
    /// branch.
    /// </summary>
    void ItemAction(ITEM_INFO_CLICK_TYPE type, int index)
    {
        Proto_ItemData item = new Proto_ItemData();

        List<Proto_TradeInfo> list;
        if (isMulitTrade == false)
        {
            list = selfListInfo;
        }
        else
        {
            list = nowPlayer == PlayerDataHolder.MainPlayerUid ? selfListInfo : otherListInfo;
        }
        if (type == ITEM_INFO_CLICK_TYPE.PUTIN)
        {
            // Refuses an item already in the operated account's list, or one whose button shows
            // m_Obj_Use.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Type == 1 && list[i].Index == index)
                {
                    Manager<NotifyManager>.Instance.Tip("该道具已在交易列表", false);
                    return;
                }
            }
            if (backpackItemBtnList[index - 8].m_Obj_Use.activeSelf)
            {
                Manager<NotifyManager>.Instance.Tip("该道具不能交易", false);
                return;
            }

            item = PlayerDataHolder.GetItemDatasFromUid(nowPlayer)[index].data;
			tipSelfFlag = false;
            m_Txt_SureTips.text = msgPutOn;
            tradeList.Index.Clear();
            tradeList.Index.Add(index);
            ShowTradeShure(0, true, index);
        }
        else if (type == ITEM_INFO_CLICK_TYPE.TAKEOUT)
        {
            if (selectShelfIndex == -1)
            {
                return;
            }
            // Take-out uses the selected left-column row and queues its Id for deletion.
            item = list[selectShelfIndex].ItemInfo;
            tipSelfFlag = true;
            m_Txt_SureTips.text = msgTakeOut;
            tradeList.Index.Clear();
            tradeList.Index.Add(list[selectShelfIndex].Id);
            ShowTradeShure(1, true, selectShelfIndex);
        }
        tradeList.Type = 1;
    }

    /// <summary>
    /// Only asks the server to close; the panel closes when the close message comes back through
    /// RefreshUi.
    /// </summary>
    void closeTrade()
    {
        var data = new Proto_CS_Trade();
        data.Type = "关闭交易";
        data.KUid = nowPlayer;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, data);
    }

    /// <summary>
    /// Wraps prefab into a pool entry only when index has no entry yet. Listeners are removed
    /// before a new one is added, so a reused row never runs an old handler.
    /// </summary>
    void initBuyListPrefab(GameObject prefab, int index, bool selfFlag, bool lockflg)
    {
        var itemPool = selfFlag ? m_SelfItemPool : m_OtherItemPool;

        //如果池中没有此对象则创建
        if (!itemPool.ContainsKey(index))
        {
            var temp = new Com_PetAndItem();
            temp.InitGeneralObjects(prefab);
            itemPool.Add(index, temp);
        }

        itemPool[index].collector.gameObject.SetActive(true);
        itemPool[index].button.onClick.RemoveAllListeners();

        // Picks the list the same way refreshConnect does, so index points into the list that is
        // drawn in this column.
        List<Proto_TradeInfo> list;
        if (isMulitTrade == false)
        {
            list = selfFlag ? selfListInfo : otherListInfo;
        }
        else
        {

            if (nowPlayer != PlayerDataHolder.MainPlayerUid)
            {
                list = selfFlag ? otherListInfo : selfListInfo;
            }
            else
            {
                list = selfFlag ? selfListInfo : otherListInfo;
            }
        }
        switch (list[index].Type)
        {
            case 1:
                itemPool[index].SetData(list[index].ItemInfo);
                itemPool[index].button.onClick.AddListener(() => {
                    if (selfFlag)
                    {
                        if (selfLookFlag == true)
                        {
                            if (selectSelf != null)
                            {
                                selectSelf.m_Obj_Select.SetActive(false);
                            }
                            selectSelf = itemPool[index];
                            selectSelf.m_Obj_Select.SetActive(true);

                            // After the lock, own item rows open a view-only window; its close
                            // callback clears the row highlight.
                            Manager<ItemManager>.Instance.ShowItem(list[index].ItemInfo, new Vector2(220, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.CHAT, null, () => { itemPool[index].m_Obj_Select.SetActive(false); });
                        }
                        else
                        {
                            // Before the lock, own item rows toggle into the shelf multi
                            // selection: clicking a picked row unpicks it and resets
                            // selectShelfIndex to -1, and any other click picks it and opens the
                            // take-out window.
                            if (itemPool[index].m_Obj_Select.activeSelf)
                            {
                                MulitSelectShelf(index, 0);
                                selectShelfIndex = -1;
                                return;
                            }
                            MulitSelectShelf(index, 1);
                            selectShelfIndex = index;
                            Manager<ItemManager>.Instance.ShowItem(list[index].ItemInfo, new Vector2(220, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.WAREHOUSE_TAKEOUT,ItemAction);
                        }
                       
                    }
                    else
                    {
                        // Rows in the right column are view-only, with a single highlight.
                        if (selectOther != null)
                        {
                            selectOther.m_Obj_Select.SetActive(false);

                        }
                        selectOther = itemPool[index];
                        selectOther.m_Obj_Select.SetActive(true);
                        Manager<ItemManager>.Instance.ShowItem(list[index].ItemInfo, new Vector2(220, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.CHAT, null, () => { itemPool[index].m_Obj_Select.SetActive(false); });
                    }
                });

                break;
            case 2:
                itemPool[index].SetData(list[index].PetInfo);
                itemPool[index].button.onClick.AddListener(() => {
                    if (selfFlag)
                    {
                        if (selectSelf != null)
                        {
                            selectSelf.m_Obj_Select.SetActive(false);
                        }
                        selectSelf = itemPool[index];
                        selectSelf.m_Obj_Select.SetActive(true);
                        selectShelfIndex = index;
                        // Take-out is offered in the pet window only before the operated side
                        // locks.
                        PET_INFO_CLICK_TYPE clickType = selfLookFlag ? PET_INFO_CLICK_TYPE.NONE : PET_INFO_CLICK_TYPE.TAKEOUT;
                        Manager<PetManager>.Instance.ShowPetInfoWindow(list[index].PetInfo,clickType,PetAction, () => { itemPool[index].m_Obj_Select.SetActive(false); });
                    }
                    else
                    {
                        if (selectOther != null)
                        {
                            selectOther.m_Obj_Select.SetActive(false);
                        }
                        selectOther = itemPool[index];
                        selectOther.m_Obj_Select.SetActive(true);
                        Manager<PetManager>.Instance.ShowPetInfoWindow(list[index].PetInfo,PET_INFO_CLICK_TYPE.NONE,null,() => { itemPool[index].m_Obj_Select.SetActive(false); });
                    }
                });
                break;
            case 3:
            case 4:
                // Kept as a local so that the click handler knows whether this is gold (3) or
                // crystal (4).
                int type = 3;
                if (list[index].Type == 4)
                {
                    type = 4;
                }
                // The row shows the amount stored in the entry's Index.
                ShowGoldOrCrystal(itemPool[index],type, list[index].Index);
                itemPool[index].button.onClick.AddListener(() => {
					// Before the lock, clicking an own amount row opens the delete confirmation at
					// once. Index receives selectShelfIndex + 1, for example row 0 sends 1, and
					// tipSelfFlag true makes the confirm button send a delete.
					if (selfFlag)
					{

						if (selfLookFlag == true)
						{
							if (selectSelf != null)
							{
								selectSelf.m_Obj_Select.SetActive(false);
							}
						}
						else
						{
							if (selectSelf != null)
							{
								selectSelf.m_Obj_Select.SetActive(false);
							}
							selectSelf = itemPool[index];

							selectShelfIndex = index;
							tipSelfFlag = true;
							ShowGoldOrCrystal(m_Com_TradeSure, type, list[index].Index, 1);
							m_Obj_tradeTip.SetActive(true);
							tradeList.Type = type;
							tradeList.Index.Clear();
							tradeList.Index.Add(selectShelfIndex + 1);
						}
					}
					else
					{
						if (selectOther != null)
						{
							selectOther.m_Obj_Select.SetActive(false);
						}
						selectOther = itemPool[index];
						selectOther.m_Obj_Select.SetActive(true);
					}
                });
                break;
        }
    }
    /// <summary>
    /// 物品直接取出显示
    /// </summary>
    void ShowGoldOrCrystal(Com_PetAndItem btn, int type, int num, int source = 0)
    {
        Com_PetAndItem com = btn;
        if (source != 0)
        {
            foreach (var item in m_TradeShureItemPool.Values)
            {
                item.collector.gameObject.SetActive(false);
            }
            com = GetTradeSureBtn(0);
        }
        // Centres the popup content so that a single entry sits in the middle.
        trans_Sure.SetPivot(new Vector2(0.5f, 0.5f));
        trans_Sure.anchorMin = new Vector2(0.5f, 0.5f);
        trans_Sure.anchorMax = new Vector2(0.5f, 0.5f);
        m_URollv_TrdesSure.normalizedPosition = Vector2.zero;

        string imageType = "com_img_gold";
        if (type == 4)
        {
            imageType = "icon_shuzuan";
        }

        com.SetEmpty();
        // The icon path is chosen by type: gold for 3, the other icon for 4.
        com.m_Com_Item.m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/" + imageType + ".png", null, false, true).SetNativeSize();
        com.m_Com_Item.m_Img_Icon.enabled = true;

        string numStr = num.ToString();
        // Integer division shortens large amounts: 300000000 becomes "3亿", 250000 becomes "25万",
        // and 99999 stays "99999".
        if (num >= 100000000)
        {
            numStr = (num / 100000000).ToString() + "亿";
        }
        else if (num < 100000000 && num >= 100000)
        {
            numStr = (num / 10000).ToString() + "万";
        }

        com.m_Com_Item.m_Txt_Num.text = numStr;
        com.collector.gameObject.SetActive(true);
    }

    /// <summary>
    /// Type 0 hides every pooled row and initializes one row per list entry. Type 1 initializes
    /// only the last entry, so callers make one call per appended entry. Any other type only
    /// updates the quantity label.
    /// </summary>
    void refreshConnect(int type, bool selfFlag, bool lockflg)
    {
        ScrollRect scrollView;
        List<Proto_TradeInfo> list;
        if (isMulitTrade == false)
        {
            list = selfFlag ? selfListInfo : otherListInfo;
        }
        else
        {

            // When another account is operated, the left column draws otherListInfo and the right
            // column draws selfListInfo.
            if (nowPlayer != PlayerDataHolder.MainPlayerUid)
            {
                list = selfFlag ? otherListInfo : selfListInfo;
            }
            else
            {
                list = selfFlag ? selfListInfo : otherListInfo;
            }
        }
        Dictionary<int, Com_PetAndItem> itemPool;
        if (selfFlag)
        {
            scrollView = m_URollv_SelfScrollView;
            itemPool = m_SelfItemPool;
            m_Txt_SelfQuantity.text =  list.Count.ToString();
        }
        else
        {
            scrollView = m_URollv_OtherScrollView;
            itemPool = m_OtherItemPool;
            m_Txt_OtherQuantity.text = list.Count.ToString();
        }

        //清空显示
        if (type == 0)
        {
            foreach (KeyValuePair<int, Com_PetAndItem> pair in itemPool)
            {
                pair.Value.collector.gameObject.SetActive(false);
            }

            for (int i = 0; i < list.Count; i++)
            {
                initBuyListPrefab(GameObject.Instantiate(m_Com_PetAndItem.collector.gameObject, scrollView.content), i, selfFlag, lockflg);
            }
        }
        //添加显示
        else if (type == 1)
        {
            initBuyListPrefab(GameObject.Instantiate(m_Com_PetAndItem.collector.gameObject, scrollView.content), list.Count - 1, selfFlag, lockflg);
        }
    }

    /// <summary>
    /// Sets both names and the party-pet buttons for uid, then redraws the backpack and clears
    /// selections. thisList is the operated account's goods.
    /// </summary>
    void RefreshOperatorUI(string uid)
    {
        List<Proto_TradeInfo> thisList;


        if (isMulitTrade == false)
        {
            m_Txt_OtherName.text = otherName;
            m_Txt_SelfName.text = PlayerDataHolder.playerData.name;
            thisList = selfListInfo;
        }
        else
        {

            // In multi mode the names swap together with the columns, so the left name always
            // belongs to the operated account.
            m_Txt_OtherName.text = (nowPlayer == PlayerDataHolder.MainPlayerUid) ? otherName : PlayerDataHolder.playerData.name;
            m_Txt_SelfName.text = (nowPlayer == PlayerDataHolder.MainPlayerUid) ? PlayerDataHolder.playerData.name : otherName;

            thisList = nowPlayer == PlayerDataHolder.MainPlayerUid ? selfListInfo : otherListInfo;
        }

        //宠物列表
        List<PetData> petList = PlayerDataHolder.GetPetDatasFromUid(uid);

        // Reads pet entries 0 to 4 by position, so the pet list must hold at least five entries.
        // Buttons start hidden and unticked.
        for (int i = 0; i < petlistButton.Length; i++)
        {
            int index = i;
            petlistButton[index].collector.gameObject.SetActive(false);

            if (petlistButton[index].Toggle.isOn)
            {
                petlistButton[index].Toggle.isOn = false;
            }

            PetData p = petList[index];
            // Shows a pet only when its useFlag is 1 and no Type 2 entry in thisList has the same
            // Index.
            bool hasp = thisList.Count == 0 ? false : thisList.Find((x) => x.Type == 2 && x.PetInfo.Index == p.data.Index) != null;
            if (!hasp && p.useFlag == 1)
            {
                petlistButton[index].collector.gameObject.SetActive(true);
                petlistButton[index].SetData(p, (obj) => {

                    // Clicks are ignored once the operated side has locked.
                    if (selfLookFlag)
                    {
                        return;
                    }

                    Manager<PetManager>.Instance.ShowPetInfoWindow(p.data, PET_INFO_CLICK_TYPE.PUTIN, PetAction);
                });

                if (p.data.LockStatus == 1)
                {
                    // m_Img_shut follows the pet's LockStatus: shown only when it is 1.
                    petlistButton[index].m_PetHeadButton.m_Img_shut.gameObject.SetActive(true);
                }
                else 
                {
                    petlistButton[index].m_PetHeadButton.m_Img_shut.gameObject.SetActive(false);
                }
            }
        }
        RefreshBackPack(uid, thisList);
        CleanBackSelect();
        CleanShelfSelect();
    }

    /// <summary>
    /// Button i shows item entry i + 8 and is locked past the bag size; for example, with
    /// itemGridNum 48, buttons 0 to 39 hold items and 40 to 59 are locked.
    /// </summary>
    void RefreshBackPack(string uid, List<Proto_TradeInfo> list)
    {
        List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(uid);
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(uid);

        for (int i = 0; i < backpackItemBtnList.Count; i++)
        {
            Com_Item com_item = backpackItemBtnList[i];
            ItemData item = itemList[i + 8];

            //显示锁
            if (i + 8 < player.itemGridNum)
            {
                com_item.LockFlag = false;
                com_item.SetData(item.data);
            }
            else
            {
                com_item.LockFlag = true;
            }

            // Items already in the operated account's list are marked selected. For the others,
            // UseFlag is true only when neither pass flag is set and Locked is 0.
            if (item != null && item.useFlag == 1)
            {
                PROTO_ITEM_FLAG flag = item.data.Flg;
                if (list.Count != 0 && list.Find((p) => { return p.Type == 1 && p.Index == item.data.Index; }) != null)
                {
                    com_item.SetSelected(true);
                }
                else
                if (!flag.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS)
                    && !flag.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS) && item.data.Locked == 0)
                {
                    com_item.UseFlag = true;
                }
                else
                {
                    com_item.UseFlag = false;
                }
            }
        }
    }

    /// <summary>
    /// Clears every backpack highlight and pick, and restores the lock button in place of the multi
    /// put-in button.
    /// </summary>
    void CleanBackSelect()
    {
        for (int i = 0; i < backpackItemBtnList.Count; i++)
        {
            if (backpackItemBtnList[i].m_Obj_Select.activeSelf == true)
            {
                backpackItemBtnList[i].m_Obj_Select.SetActive(false);
            }
        }
        m_MulitSelectBackList.Clear();
        m_Btn_Lock.gameObject.SetActive(true);
        m_Btn_MulitPutIn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the highlights in the left-column pool and the shelf picks, and restores the lock
    /// button in place of the multi take-out button.
    /// </summary>
    void CleanShelfSelect()
    {
        foreach (Com_PetAndItem com in m_SelfItemPool.Values)
        {
            if (com.m_Obj_Select.activeSelf == true)
            {
                com.m_Obj_Select.SetActive(false);
            }
        }
        m_MulitSelectShelfList.Clear();
        m_Btn_Lock.gameObject.SetActive(true);
        m_Btn_MulitTakeOut.gameObject.SetActive(false);
    }

    /// <summary>
    /// Backpack picks and shelf picks are exclusive, so any shelf pick is cleared first. Type 1
    /// picks the slot, and any other value unpicks it.
    /// </summary>
    void MulitSelectBack(int index, int type)
    {
        if (m_MulitSelectShelfList.Count > 0)
        {
            CleanShelfSelect();
        }
        //选中
        if (type == 1)
        {
            List<Proto_TradeInfo> list;
            if (isMulitTrade == false)
            {
                list = selfListInfo;
            }
            else
            {
                list = nowPlayer == PlayerDataHolder.MainPlayerUid ? selfListInfo : otherListInfo;
            }

            for (int i = 0; i < list.Count; i++)
            {
                // Skips slots already offered (entry Index equals index + 8) and slots showing
                // m_Obj_Use.
                if (list[i].Type == 1 && list[i].Index == index + 8)
                {
                    return;
                }
            }
            if (backpackItemBtnList[index].m_Obj_Use.activeSelf)
            {
                return;
            }
            if (!m_MulitSelectBackList.Contains(index))
            {
                m_MulitSelectBackList.Add(index);
                backpackItemBtnList[index].m_Obj_Select.SetActive(true);

                // The first pick swaps the lock button for multi put-in, and removing the last
                // pick swaps them back.
                if (m_Btn_Lock.gameObject.activeSelf)
                {
                    m_Btn_Lock.gameObject.SetActive(false);
                    m_Btn_MulitPutIn.gameObject.SetActive(true);
                }
            }
        }
        //反选
        else
        {
            if (m_MulitSelectBackList.Contains(index))
            {
                m_MulitSelectBackList.Remove(index);
                backpackItemBtnList[index].m_Obj_Select.SetActive(false);

                if (m_MulitSelectBackList.Count < 1)
                {
                    m_Btn_Lock.gameObject.SetActive(true);
                    m_Btn_MulitPutIn.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Mirror of MulitSelectBack for left-column rows; index must already be a key in
    /// m_SelfItemPool.
    /// </summary>
    void MulitSelectShelf(int index, int type)
    {
        if (m_MulitSelectBackList.Count > 0)
        {
            CleanBackSelect();
        }
        //选中
        if (type == 1)
        {
            if (!m_MulitSelectShelfList.Contains(index))
            {
                m_MulitSelectShelfList.Add(index);
                m_SelfItemPool[index].m_Obj_Select.SetActive(true);
                if (m_Btn_Lock.gameObject.activeSelf)
                {
                    m_Btn_Lock.gameObject.SetActive(false);
                    m_Btn_MulitTakeOut.gameObject.SetActive(true);
                }
            }
        }
        //反选
        else
        {
            if (m_MulitSelectShelfList.Contains(index))
            {
                m_MulitSelectShelfList.Remove(index);
                m_SelfItemPool[index].m_Obj_Select.SetActive(false);
                if (m_MulitSelectShelfList.Count < 1)
                {
                    m_Btn_Lock.gameObject.SetActive(true);
                    m_Btn_MulitTakeOut.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Returns the popup slot at index, creating it under the confirmation scroll content the first
    /// time.
    /// </summary>
    Com_PetAndItem GetTradeSureBtn(int index)
    {
        Com_PetAndItem btn = new Com_PetAndItem();
        if (m_TradeShureItemPool.ContainsKey(index))
        {
            btn = m_TradeShureItemPool[index];
        }
        else
        {
            var temp = GameObject.Instantiate(m_Com_TradeSure.collector.gameObject, m_URollv_TrdesSure.content);
            btn.InitGeneralObjects(temp);
            m_TradeShureItemPool.Add(index, btn);
        }
        return btn;
    }

    /// <summary>
    /// from 0 previews put-in from the backpack or pets, and from 1 previews take-out from the left
    /// column. A single entry is centred, while several are laid out from the left edge with the
    /// content stretched vertically. The popup is shown in every case.
    /// </summary>
    void ShowTradeShure(int from, bool single, int index = -1,Proto_PetInfo pet = null)
    {
        foreach (var item in m_TradeShureItemPool.Values)
        {
            item.collector.gameObject.SetActive(false);
        }
        if (single)
        {
            trans_Sure.SetPivot(new Vector2(0.5f, 0.5f));
            trans_Sure.anchorMin = new Vector2(0.5f, 0.5f);
            trans_Sure.anchorMax = new Vector2(0.5f, 0.5f);
        }
        else
        {
            trans_Sure.SetPivot(new Vector2(0f, 0.5f));
            trans_Sure.anchorMin = Vector2.zero;
            trans_Sure.anchorMax = new Vector2(0f,1f);
        }
        m_URollv_TrdesSure.normalizedPosition = Vector2.zero;

        if (from == 0)
        {
            if (single)
            {
                Com_PetAndItem btn = GetTradeSureBtn(0);
                // For a single put-in, index is a full item index; otherwise a pet is shown. With
                // neither, slot 0 stays hidden.
                if (index != -1)
                {
                    var itemList = PlayerDataHolder.GetItemDatasFromUid(nowPlayer);
                    ItemData item = itemList[index];
                    btn.SetData(item.data,false);
                    btn.collector.gameObject.SetActive(true);
                }
                else if (pet != null)
                {
                    btn.SetData(pet);
                    btn.collector.gameObject.SetActive(true);
                }
                
            }
            else
            {
                var itemList = PlayerDataHolder.GetItemDatasFromUid(nowPlayer);
                for (int i = 0; i < tradeList.Index.Count; i++)
                {                    
                    // Each tradeList.Index value is used directly as a position in the item list.
                    ItemData item = itemList[tradeList.Index[i]];
                    Com_PetAndItem btn = GetTradeSureBtn(i);
                    btn.SetData(item.data, false);
                    btn.collector.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            List<Proto_TradeInfo> list;
            if (isMulitTrade == false)
            {
                list = selfListInfo;
            }
            else
            {
                list = nowPlayer == PlayerDataHolder.MainPlayerUid ? selfListInfo : otherListInfo;
            }
            // A single take-out shows the row at index; several take-outs read the row positions
            // from m_MulitSelectShelfList rather than from tradeList.
            if (single && index != -1)
            {
                var itemInfo = list[index];
                Com_PetAndItem btn = GetTradeSureBtn(0);
                if (itemInfo.Type == 1)
                {
                    btn.SetData(itemInfo.ItemInfo, false);
                }
                else
                {
                    btn.SetData(itemInfo.PetInfo);
                }
                btn.collector.gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < m_MulitSelectShelfList.Count; i++)
                {
                    Proto_TradeInfo itemInfo = list[m_MulitSelectShelfList[i]];
                    Com_PetAndItem btn = GetTradeSureBtn(i);

                    if (itemInfo.Type == 1)
                    {
                        btn.SetData(itemInfo.ItemInfo, false);
                    }
                    else
                    {
                        btn.SetData(itemInfo.PetInfo);
                    }
                    btn.collector.gameObject.SetActive(true);
                }
            }
           
        }

        m_Obj_tradeTip.SetActive(true);
    }
    #endregion

}
