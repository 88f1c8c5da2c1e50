/*
 * Drives a paged market browsing and buying panel: it binds prefab references by fixed index,
 * wires the tab, sort, search, refresh, paging and buy controls in OnShow, and sends every query
 * through StallManager. Replies arrive through the STALL_MARKET event in OnEvent, which stores
 * them in m_Info and lets RefreshUi either fill the keyword suggestion list or keep a goods chunk
 * in m_GoodsInfo and paint one page of it. One goods chunk covers up to ten display pages of
 * twelve items, so paging only queries again when it crosses into another chunk. Update
 * accumulates the two timers that throttle queries.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = System.Object;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class StallSuperMarketPanel : UIPanel, IUIGeneral
{
    #region UI组件
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/stallsupermarketpanel.prefab";
	public ReferenceCollector collector;
	public UnityEngine.UI.Button m_Btn_Background;
	public TextMeshProUGUI m_Txt_Title;
	public CustomButton m_Btn_Close;
	public GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;
	public CustomToggle m_Tog_Tab_4;
	public CustomToggle m_Tog_Tab_5;
	public Com_PageToggle m_Com_PageToggle0;
	public Com_PageToggle m_Com_PageToggle1;
	public Com_PageToggle m_Com_PageToggle2;
	public Com_PageToggle m_Com_PageToggle3;
	public Com_PageToggle m_Com_PageToggle4;
	public Com_PageToggle m_Com_PageToggle5;
	public Com_PageToggle m_Com_PageToggle6;
	public Com_PageToggle m_Com_PageToggle7;
	public Com_PageToggle m_Com_PageToggle8;
	public Com_PageToggle m_Com_PageToggle9;
	public Com_PageToggle m_Com_PageToggle10;
	public Com_PageToggle m_Com_PageToggle11;
	public Com_PageToggle m_Com_PageToggle12;
	public GameObject m_Obj_right;
	public UnityEngine.UI.Dropdown m_Drd_SortByLowAndHigh;
	public UnityEngine.UI.InputField m_UITxt_Search;
	public UnityEngine.UI.Button m_Btn_Search;
	public GameObject m_Obj_HaveGoods;
	public Com_StoreItem m_Com_StoreItem0;
	public Com_StoreItem m_Com_StoreItem1;
	public Com_StoreItem m_Com_StoreItem2;
	public Com_StoreItem m_Com_StoreItem3;
	public Com_StoreItem m_Com_StoreItem4;
	public Com_StoreItem m_Com_StoreItem5;
	public Com_StoreItem m_Com_StoreItem6;
	public Com_StoreItem m_Com_StoreItem7;
	public Com_StoreItem m_Com_StoreItem8;
	public Com_StoreItem m_Com_StoreItem9;
	public Com_StoreItem m_Com_StoreItem10;
	public Com_StoreItem m_Com_StoreItem11;
	public TextMeshProUGUI m_Txt_ShowPage;
	public UnityEngine.UI.Button m_Btn_TurnPageCut;
	public UnityEngine.UI.Button m_Btn_TurnPageAdd;
	public CustomButton m_Btn_Refresh;
	public CustomButton m_Btn_Buy;
	public GameObject m_Obj_Empty;
	public UnityEngine.UI.ScrollRect m_URollv_SearchNameList;
	public Com_SearchName m_Com_SearchName;
	public Com_Mulit m_Com_Mulit;
	public Com_Currency m_Currency;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every field stays as it was.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// Binds by position: referenceMap slots 0 to 48 must stay in the same order as the prefab's
    /// collector, because each `as` cast yields null, not an error, when a slot holds another type.
    /// Composite widgets get a fresh wrapper that binds itself from the ExportUI in its slot.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var referenceMap = collector.ReferenceMap;
		m_Btn_Background = referenceMap[0] as UnityEngine.UI.Button;
		m_Txt_Title = referenceMap[1] as TextMeshProUGUI;
		m_Btn_Close = referenceMap[2] as CustomButton;
		m_Obj_TabList = referenceMap[3] as GameObject;
		m_Tog_Tab_1 = referenceMap[4] as CustomToggle;
		m_Tog_Tab_2 = referenceMap[5] as CustomToggle;
		m_Tog_Tab_3 = referenceMap[6] as CustomToggle;
		m_Tog_Tab_4 = referenceMap[7] as CustomToggle;
		m_Tog_Tab_5 = referenceMap[8] as CustomToggle;
		m_Com_PageToggle0 = new Com_PageToggle();
		m_Com_PageToggle0.InitGeneralObjects(referenceMap[9] as ExportUI);
		m_Com_PageToggle1 = new Com_PageToggle();
		m_Com_PageToggle1.InitGeneralObjects(referenceMap[10] as ExportUI);
		m_Com_PageToggle2 = new Com_PageToggle();
		m_Com_PageToggle2.InitGeneralObjects(referenceMap[11] as ExportUI);
		m_Com_PageToggle3 = new Com_PageToggle();
		m_Com_PageToggle3.InitGeneralObjects(referenceMap[12] as ExportUI);
		m_Com_PageToggle4 = new Com_PageToggle();
		m_Com_PageToggle4.InitGeneralObjects(referenceMap[13] as ExportUI);
		m_Com_PageToggle5 = new Com_PageToggle();
		m_Com_PageToggle5.InitGeneralObjects(referenceMap[14] as ExportUI);
		m_Com_PageToggle6 = new Com_PageToggle();
		m_Com_PageToggle6.InitGeneralObjects(referenceMap[15] as ExportUI);
		m_Com_PageToggle7 = new Com_PageToggle();
		m_Com_PageToggle7.InitGeneralObjects(referenceMap[16] as ExportUI);
		m_Com_PageToggle8 = new Com_PageToggle();
		m_Com_PageToggle8.InitGeneralObjects(referenceMap[17] as ExportUI);
		m_Com_PageToggle9 = new Com_PageToggle();
		m_Com_PageToggle9.InitGeneralObjects(referenceMap[18] as ExportUI);
		m_Com_PageToggle10 = new Com_PageToggle();
		m_Com_PageToggle10.InitGeneralObjects(referenceMap[19] as ExportUI);
		m_Com_PageToggle11 = new Com_PageToggle();
		m_Com_PageToggle11.InitGeneralObjects(referenceMap[20] as ExportUI);
		m_Com_PageToggle12 = new Com_PageToggle();
		m_Com_PageToggle12.InitGeneralObjects(referenceMap[21] as ExportUI);
		m_Obj_right = referenceMap[22] as GameObject;
		m_Drd_SortByLowAndHigh = referenceMap[23] as UnityEngine.UI.Dropdown;
		m_UITxt_Search = referenceMap[24] as UnityEngine.UI.InputField;
		m_Btn_Search = referenceMap[25] as UnityEngine.UI.Button;
		m_Obj_HaveGoods = referenceMap[26] as GameObject;
		m_Com_StoreItem0 = new Com_StoreItem();
		m_Com_StoreItem0.InitGeneralObjects(referenceMap[27] as ExportUI);
		m_Com_StoreItem1 = new Com_StoreItem();
		m_Com_StoreItem1.InitGeneralObjects(referenceMap[28] as ExportUI);
		m_Com_StoreItem2 = new Com_StoreItem();
		m_Com_StoreItem2.InitGeneralObjects(referenceMap[29] as ExportUI);
		m_Com_StoreItem3 = new Com_StoreItem();
		m_Com_StoreItem3.InitGeneralObjects(referenceMap[30] as ExportUI);
		m_Com_StoreItem4 = new Com_StoreItem();
		m_Com_StoreItem4.InitGeneralObjects(referenceMap[31] as ExportUI);
		m_Com_StoreItem5 = new Com_StoreItem();
		m_Com_StoreItem5.InitGeneralObjects(referenceMap[32] as ExportUI);
		m_Com_StoreItem6 = new Com_StoreItem();
		m_Com_StoreItem6.InitGeneralObjects(referenceMap[33] as ExportUI);
		m_Com_StoreItem7 = new Com_StoreItem();
		m_Com_StoreItem7.InitGeneralObjects(referenceMap[34] as ExportUI);
		m_Com_StoreItem8 = new Com_StoreItem();
		m_Com_StoreItem8.InitGeneralObjects(referenceMap[35] as ExportUI);
		m_Com_StoreItem9 = new Com_StoreItem();
		m_Com_StoreItem9.InitGeneralObjects(referenceMap[36] as ExportUI);
		m_Com_StoreItem10 = new Com_StoreItem();
		m_Com_StoreItem10.InitGeneralObjects(referenceMap[37] as ExportUI);
		m_Com_StoreItem11 = new Com_StoreItem();
		m_Com_StoreItem11.InitGeneralObjects(referenceMap[38] as ExportUI);
		m_Txt_ShowPage = referenceMap[39] as TextMeshProUGUI;
		m_Btn_TurnPageCut = referenceMap[40] as UnityEngine.UI.Button;
		m_Btn_TurnPageAdd = referenceMap[41] as UnityEngine.UI.Button;
		m_Btn_Refresh = referenceMap[42] as CustomButton;
		m_Btn_Buy = referenceMap[43] as CustomButton;
		m_Obj_Empty = referenceMap[44] as GameObject;
		m_URollv_SearchNameList = referenceMap[45] as UnityEngine.UI.ScrollRect;
		m_Com_SearchName = new Com_SearchName();
		m_Com_SearchName.InitGeneralObjects(referenceMap[46] as ExportUI);
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(referenceMap[47] as ExportUI);
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(referenceMap[48] as ExportUI);
    }

    /// <summary>
    /// Nested wrappers are cleared before their references are dropped, so this must run only after
    /// InitGeneralObjects has created them.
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
		m_Com_PageToggle0.ClearGeneralObjects();
		m_Com_PageToggle0 = null;
		m_Com_PageToggle1.ClearGeneralObjects();
		m_Com_PageToggle1 = null;
		m_Com_PageToggle2.ClearGeneralObjects();
		m_Com_PageToggle2 = null;
		m_Com_PageToggle3.ClearGeneralObjects();
		m_Com_PageToggle3 = null;
		m_Com_PageToggle4.ClearGeneralObjects();
		m_Com_PageToggle4 = null;
		m_Com_PageToggle5.ClearGeneralObjects();
		m_Com_PageToggle5 = null;
		m_Com_PageToggle6.ClearGeneralObjects();
		m_Com_PageToggle6 = null;
		m_Com_PageToggle7.ClearGeneralObjects();
		m_Com_PageToggle7 = null;
		m_Com_PageToggle8.ClearGeneralObjects();
		m_Com_PageToggle8 = null;
		m_Com_PageToggle9.ClearGeneralObjects();
		m_Com_PageToggle9 = null;
		m_Com_PageToggle10.ClearGeneralObjects();
		m_Com_PageToggle10 = null;
		m_Com_PageToggle11.ClearGeneralObjects();
		m_Com_PageToggle11 = null;
		m_Com_PageToggle12.ClearGeneralObjects();
		m_Com_PageToggle12 = null;
		m_Obj_right = null;
		m_Drd_SortByLowAndHigh = null;
		m_UITxt_Search = null;
		m_Btn_Search = null;
		m_Obj_HaveGoods = null;
		m_Com_StoreItem0.ClearGeneralObjects();
		m_Com_StoreItem0 = null;
		m_Com_StoreItem1.ClearGeneralObjects();
		m_Com_StoreItem1 = null;
		m_Com_StoreItem2.ClearGeneralObjects();
		m_Com_StoreItem2 = null;
		m_Com_StoreItem3.ClearGeneralObjects();
		m_Com_StoreItem3 = null;
		m_Com_StoreItem4.ClearGeneralObjects();
		m_Com_StoreItem4 = null;
		m_Com_StoreItem5.ClearGeneralObjects();
		m_Com_StoreItem5 = null;
		m_Com_StoreItem6.ClearGeneralObjects();
		m_Com_StoreItem6 = null;
		m_Com_StoreItem7.ClearGeneralObjects();
		m_Com_StoreItem7 = null;
		m_Com_StoreItem8.ClearGeneralObjects();
		m_Com_StoreItem8 = null;
		m_Com_StoreItem9.ClearGeneralObjects();
		m_Com_StoreItem9 = null;
		m_Com_StoreItem10.ClearGeneralObjects();
		m_Com_StoreItem10 = null;
		m_Com_StoreItem11.ClearGeneralObjects();
		m_Com_StoreItem11 = null;
		m_Txt_ShowPage = null;
		m_Btn_TurnPageCut = null;
		m_Btn_TurnPageAdd = null;
		m_Btn_Refresh = null;
		m_Btn_Buy = null;
		m_Obj_Empty = null;
		m_URollv_SearchNameList = null;
		m_Com_SearchName.ClearGeneralObjects();
		m_Com_SearchName = null;
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		m_Currency.ClearGeneralObjects();
		m_Currency = null;
    }
    #endregion

    /// <summary>
    /// Index (0 to 11) of the checked slot on the visible page, or -1 when none is checked; Buy
    /// refuses to proceed at -1.
    /// </summary>
    private int selectedGoods = -1;
    /// <summary>
    /// Zero-based tab index into typeList; queries send it plus one.
    /// </summary>
    private int kindType = 0;
    /// <summary>
    /// Zero-based dropdown index; queries send it plus one.
    /// </summary>
    private int sortType = 0;
    /// <summary>
    /// Number of display pages held in one server chunk, used both to find the chunk number and to
    /// find the page's offset inside m_GoodsInfo.List.
    /// </summary>
    private int pageCountPerDataList = 10;
    /// <summary>
    /// Seconds since the last keyword suggestion request; a new request needs more than 1.
    /// </summary>
    private float askNameTimeCount;
    /// <summary>
    /// Seconds since the last goods query; tab, sort, refresh and search need at least 3. Both
    /// timers start at 0 and are not reset in OnShow.
    /// </summary>
    private float searchTimeCount;
    /// <summary>
    /// Zero-based display page across all chunks, e.g. page 13 lies in chunk 13 / 10 + 1 = 2 at
    /// local page 3.
    /// </summary>
    private int nowPage;
    /// <summary>
    /// Pool of cloned suggestion rows keyed by their position in the list, reused across replies.
    /// </summary>
    private Dictionary<int, Com_SearchName> keyWordDict;

    /// <summary>
    /// The item chosen in Buy, read back by SendBuyMessage when the purchase dialog confirms.
    /// </summary>
    private Proto_Auction buyGoods;
    private int buyNum;

    private Com_PageToggle[] typeList;
    private Com_StoreItem[] storeItemList;

    /// <summary>
    /// Last goods chunk; paging and Buy read it, while m_Info holds the latest reply of either
    /// kind.
    /// </summary>
    private Proto_SC_Auction m_GoodsInfo;
    private Proto_SC_Auction m_Info;

    public StallSuperMarketPanel() : base(EUILayer.SubUI,
        EUIRepelType.Mutex, EUIRepelType.MutexAndClose, 0)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// m_Info is stored before Open so that OnShow, which renders m_Info when it is non-null, shows
    /// this reply.
    /// </summary>
    public void Open(Proto_SC_Auction info)
    {
        m_Info = info;
        Open();
    }

    protected override void OnShow()
    {
        // Both arrays follow the numeric order of the fields, so a tab's or slot's array index is
        // the value used for kindType and selectedGoods.
        typeList = new Com_PageToggle[] { m_Com_PageToggle0, m_Com_PageToggle1, m_Com_PageToggle2, m_Com_PageToggle3, m_Com_PageToggle4, m_Com_PageToggle5, m_Com_PageToggle6, m_Com_PageToggle7, m_Com_PageToggle8, m_Com_PageToggle9, m_Com_PageToggle10, m_Com_PageToggle11, m_Com_PageToggle12 };
        storeItemList = new Com_StoreItem[] { m_Com_StoreItem0, m_Com_StoreItem1, m_Com_StoreItem2, m_Com_StoreItem3, m_Com_StoreItem4, m_Com_StoreItem5, m_Com_StoreItem6, m_Com_StoreItem7, m_Com_StoreItem8, m_Com_StoreItem9, m_Com_StoreItem10, m_Com_StoreItem11 };
        keyWordDict = new Dictionary<int, Com_SearchName>();
        TrustEventHandle(Manager<StallManager>.Instance.OnEvent.Add(OnEvent));

        // tempInt copies the loop variable so each closure keeps its own tab index.
        for (int i = 0; i < typeList.Length; i++)
        {
            var tempInt = i;
            typeList[i].button.onClick.AddListener(() =>
            {
                // Throttle: less than 3 seconds since the last query shows a tip and sends
                // nothing; the highlight and kindType stay unchanged in that case.
                if (searchTimeCount < 3)
                {
                    Manager<NotifyManager>.Instance.Tip("您查询太频繁了，请稍后再试");
                    return;
                }
                // Moves the highlight from the old tab to the new one; clicking the current tab
                // skips this but still re-queries.
                if (kindType != tempInt)
                {
                    typeList[kindType].m_Img_highlight.gameObject.SetActive(false);
                    kindType = tempInt;
                    typeList[tempInt].m_Img_highlight.gameObject.SetActive(true);
                }
                searchTimeCount = 0f;
                // Always asks for chunk 1, so changing tab restarts from the first page.
                Manager<StallManager>.Instance.SendStallMarketMessage("获取数据", kindType + 1, sortType + 1, 1, "");
            });
        }

        for (int i = 0; i < storeItemList.Length; i++)
        {
            var tempInt = i;
            storeItemList[i].toggle.onValueChanged.AddListener(ison =>
            {
                // The off branch clears the selection, so a slot that loses its check can no
                // longer be bought.
                if (ison)
                {
                    selectedGoods = tempInt;
                }
                else
                {
                    selectedGoods = -1;
                }
            });
        }

        m_Drd_SortByLowAndHigh.onValueChanged.AddListener(index =>
        {
            // On a refused change the dropdown is put back to sortType so the visible order
            // matches what was last queried.
            if (searchTimeCount < 3)
            {
                Manager<NotifyManager>.Instance.Tip("您查询太频繁了，请稍后再试");
                m_Drd_SortByLowAndHigh.value = sortType;
                return;
            }
            sortType = index;
            searchTimeCount = 0f;
            Manager<StallManager>.Instance.SendStallMarketMessage("获取数据", kindType + 1, sortType + 1, 1, "");
        });

        m_UITxt_Search.onValueChanged.AddListener(type =>
        {
            // Clearing the field hides the suggestion list and sends nothing.
            if (m_UITxt_Search.text == "")
            {
                if (m_URollv_SearchNameList.gameObject.activeSelf)
                {
                    m_URollv_SearchNameList.gameObject.SetActive(false);
                }
                return;
            }
            // Rejected input only shows a tip; the field keeps the text.
            if (!CheckInput())
            {
                Manager<NotifyManager>.Instance.Tip("只能输入汉字、字母或数字");
                return;
            }
            // Suggestions are requested at most once per second; a keystroke inside that window
            // sends nothing, and nothing is sent later unless the text changes again.
            if (askNameTimeCount > 1)
            {
                askNameTimeCount = 0f;
                Manager<StallManager>.Instance.SendStallMarketMessage("关键字查询", kindType + 1, sortType + 1, 1, m_UITxt_Search.text);
            }
        });

        m_Btn_Search.onClick.AddListener(() =>
        {
            // Input is validated before the throttle check; empty text passes CheckInput, so a
            // search with an empty keyword is sent.
            if (!CheckInput())
            {
                Manager<NotifyManager>.Instance.Tip("只能输入汉字、字母或数字");
                return;
            }
            if (searchTimeCount < 3)
            {
                Manager<NotifyManager>.Instance.Tip("您查询太频繁了，请稍后再试");
                return;
            }
            searchTimeCount = 0f;
            // Searches always start from chunk 1.
            Manager<StallManager>.Instance.SendStallMarketMessage("商品查询", kindType + 1, sortType + 1, 1, m_UITxt_Search.text);
        });

        m_Btn_Refresh.onClick.AddListener(() =>
        {
            if (searchTimeCount < 3)
            {
                Manager<NotifyManager>.Instance.Tip("您查询太频繁了，请稍后再试");
                return;
            }
            searchTimeCount = 0f;
            Manager<StallManager>.Instance.SendStallMarketMessage("获取数据", kindType + 1, sortType + 1, 1, "");
        });

        m_Btn_TurnPageCut.onClick.AddListener(() =>
        {
            // Already on the first page, so nothing happens.
            if (nowPage == 0)
            {
                return;
            }
            nowPage--;
            // Chunk number for the new page, e.g. going from page 10 to 9 gives 9 / 10 + 1 = 1; if
            // that differs from the stored chunk a new one is requested, otherwise the stored list
            // is repainted.
            var temp = nowPage / pageCountPerDataList + 1;
            if (temp != m_GoodsInfo.PageIndex)
            {
                Manager<StallManager>.Instance.SendStallMarketMessage("获取数据", kindType + 1, sortType + 1, temp, "");
            }
            else
            {
                RefreshGoods(nowPage);
            }
        });

        m_Btn_TurnPageAdd.onClick.AddListener(() =>
        {
            // m_GoodsInfo.Page is the total number of display pages, so the last page is Page - 1
            // and the button does nothing there.
            if (nowPage + 1 == m_GoodsInfo.Page)
            {
                return;
            }
            nowPage++;
            // Going from page 9 to 10 gives chunk 10 / 10 + 1 = 2, which triggers a request when
            // chunk 1 is stored.
            var temp = nowPage / pageCountPerDataList + 1;
            if (temp != m_GoodsInfo.PageIndex)
            {
                Manager<StallManager>.Instance.SendStallMarketMessage("获取数据", kindType + 1, sortType + 1, temp, "");
            }
            else
            {
                RefreshGoods(nowPage);
            }
        });

        m_Btn_Buy.onClick.AddListener(() =>
        {
            if (selectedGoods == -1)
            {
                Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品");
                return;
            }
            // Maps the slot to the chunk's list: local page times twelve plus slot, e.g. page 13
            // and slot 5 give 3 * 12 + 5 = 41.
            var index = nowPage % pageCountPerDataList * 12 + selectedGoods;
            buyGoods = m_GoodsInfo.List[index];
            // PricType 0 prices in Yuanbao; any other value prices in ZijinBi.
            var currency = buyGoods.PricType == 0 ? PROTO_CURRENCY.Yuanbao : PROTO_CURRENCY.ZijinBi;
            // Type 1 buys the whole item stack, so the total is Pile times unit price, e.g. 5 * 20
            // = 100; any other type is treated as a pet bought singly at its unit price.
            if (buyGoods.Type == 1)
            {
                buyNum = buyGoods.Item.Pile;
                var num = buyNum * buyGoods.Pric;
                Manager<NotifyManager>.Instance.ShowBuyItemPanel("", currency, num, buyGoods.Item.Pile, SendBuyMessage, buyGoods.Item);
            }
            else
            {
                buyNum = 1;
                Manager<NotifyManager>.Instance.ShowBuyItemPanel("", currency, buyGoods.Pric, buyNum, SendBuyMessage, null, buyGoods.Pet);
            }
        });

        // Turns on per-frame Update, which advances the throttle timers.
        NeedUpdate = true;

        m_Btn_Close.onClick.AddListener(OnClickClose);
        m_Btn_Background.onClick.AddListener(OnClickClose);

        // m_Info is null until Open(info) or an event supplies a reply.
        if (m_Info != null)
        {
            RefreshUi();
        }
    }

    protected override void OnDestroy()
    {
        // Releases the bindings of every pooled suggestion row before the pool is dropped.
        foreach (var tempNode in keyWordDict)
        {
            tempNode.Value.ClearGeneralObjects();
        }
        keyWordDict.Clear();
        keyWordDict = null;
    }

    protected override void Update()
    {
        base.Update();
        askNameTimeCount += Time.deltaTime;
        searchTimeCount += Time.deltaTime;
    }

    /// <summary>
    /// Acts only on replies whose Type is "关键字查询" or "获取数据"; any other Type leaves the panel as it
    /// is.
    /// </summary>
    private void RefreshUi()
    {
        var p = m_Info;
        if (p.Type == "关键字查询")
        {
            RefreshKeyWord(p.KeyWordList.ToList());
        }
        else if (p.Type == "获取数据")
        {
            // A reply is always shown from its chunk's first display page, e.g. PageIndex 2 sets
            // nowPage to 10.
            nowPage = (p.PageIndex - 1) * pageCountPerDataList;
            m_GoodsInfo = p;
            // An empty list swaps the goods area for the empty-state object.
            if (0 == p.List.Count)
            {
                m_Obj_HaveGoods.SetActive(false);
                m_Obj_Empty.SetActive(true);
            }
            else
            {
                m_Obj_HaveGoods.SetActive(true);
                m_Obj_Empty.SetActive(false);
                RefreshGoods(nowPage);
            }
        }
    }

    /// <summary>
    /// Accepts only CJK ideographs U+4E00 to U+9FA5, ASCII a to z, A to Z and 0 to 9; spaces and
    /// punctuation fail, and an empty string passes because the loop never runs.
    /// </summary>
    private bool CheckInput()
    {
        var temp = m_UITxt_Search.text;
        for (var i = 0; i < temp.Length; i++)
        {
            var item = temp[i];
            if ((item >= 0x4E00 && item <= 0x9FA5) || (item >= 97 && item <= 122) || (item >= (char)65 && item <= (char)90) || (item >= (char)48 && item <= (char)57))
            {
                continue;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Hides every pooled row first, so rows beyond the new list length stay hidden.
    /// </summary>
    private void RefreshKeyWord(List<string> keyWords)
    {
        if (!m_URollv_SearchNameList.gameObject.activeSelf)
        {
            m_URollv_SearchNameList.gameObject.SetActive(true);
        }

        foreach (var key in keyWordDict)
        {
            key.Value.collector.gameObject.SetActive(false);
        }

        for (int i = 0; i < keyWords.Count; i++)
        {
            // index is captured so the click handler reads the row's current text, which stays
            // right when the row is reused for a later list.
            var index = i;
            if (!keyWordDict.ContainsKey(index))
            {
                // New rows are clones of the m_Com_SearchName template, parented under the scroll
                // view's content.
                var obj = UnityEngine.Object.Instantiate(m_Com_SearchName.collector.gameObject, m_URollv_SearchNameList.content);
                var com = new Com_SearchName();
                com.InitGeneralObjects(obj);
                com.collector.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    var info = keyWordDict[index].m_Txt_Name.text;
                    m_UITxt_Search.text = info;
                    // A click sends a goods search directly, without the throttle check, and
                    // closes the list.
                    Manager<StallManager>.Instance.SendStallMarketMessage("商品查询", kindType + 1, sortType + 1, 1, info);
                    m_URollv_SearchNameList.gameObject.SetActive(false);
                });

                keyWordDict.Add(index, com);
            }
            keyWordDict[index].m_Txt_Name.text = keyWords[index];
            keyWordDict[index].collector.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The parameter shadows the nowPage field; every caller passes the field's value.
    /// </summary>
    private void RefreshGoods(int nowPage)
    {
        // Every slot is hidden and unchecked first, so the toggle listener clears selectedGoods
        // and leftover slots stay hidden on a short last page.
        for (int i = 0; i < storeItemList.Length; i++)
        {
            storeItemList[i].collector.gameObject.SetActive(false);
            if (storeItemList[i].toggle.isOn)
            {
                storeItemList[i].toggle.isOn = false;
            }
        }

        var goodsData = m_GoodsInfo.List.ToList();
        // Local page inside the chunk; its items start at get * 12 in the list.
        var get = nowPage % pageCountPerDataList;
        // Pages before the last fill all twelve slots; the last page copies only up to the end of
        // the list, e.g. Page 3, nowPage 2 and 30 items fill slots 0 to 5 from items 24 to 29.
        if ((nowPage + 1) != m_GoodsInfo.Page)
        {
            for (int i = get * 12; i < (get * 12 + 12); i++)
            {
                storeItemList[i - get * 12].SetData(goodsData[i]);
                storeItemList[i - get * 12].collector.gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = get * 12; i < goodsData.Count; i++)
            {
                storeItemList[i - get * 12].SetData(goodsData[i]);
                storeItemList[i - get * 12].collector.gameObject.SetActive(true);
            }
        }
        // Shows one-based current page over total, e.g. "3/3".
        m_Txt_ShowPage.text = string.Format("{0}/{1}", nowPage + 1, m_GoodsInfo.Page);
    }
    /// <summary>
    /// Called by the purchase dialog; it sends nothing when no goods are stored or the quantity is
    /// below 1.
    /// </summary>
    private void SendBuyMessage()
    {
        if (buyGoods == null)
        {
            return;
        }
        if (buyNum < 1)
        {
            return;
        }
        Manager<StallManager>.Instance.SendStallMarketBuy(buyGoods.OwnerCdKey, buyGoods.ItemUid, buyNum);
    }

    private void OnEvent(STALLTYPE type, Object obj)
    {
        // The manager's event carries several stall types; only STALL_MARKET carries a
        // Proto_SC_Auction, so the cast follows the filter.
        if (type != STALLTYPE.STALL_MARKET) return;
        m_Info = (Proto_SC_Auction)obj;
        RefreshUi();
    }

    private void OnClickClose()
    {
        // SetValueWithoutNotify skips the dropdown listener, so resetting the sort neither sends a
        // query nor trips the throttle tip, which is why sortType is reset by hand.
        m_Drd_SortByLowAndHigh.Hide();
        m_Drd_SortByLowAndHigh.SetValueWithoutNotify(0);
        sortType = 0;
        m_URollv_SearchNameList.gameObject.SetActive(false);
        // Restores tab 0 as the highlighted tab so the next opening starts in its default state.
        if (kindType != 0)
        {
            typeList[kindType].m_Img_highlight.gameObject.SetActive(false);
            kindType = 0;
            typeList[0].m_Img_highlight.gameObject.SetActive(true);
        }
        m_UITxt_Search.text = "";
        Close();
    }
}
