/*
 * Runs a treasure-hunt activity panel: it binds prefab references by their fixed positions, then
 * redraws from the activity message passed to RefreshTreasureHunt, which it keeps in m_info. That
 * message feeds the prize ring, the wish slot, the countdown, key count and cost labels, and the
 * draw checks. Exchange and draw results come back through RefreshExchange and RefreshDraw. Ring
 * cells, draw results and scroll cells are kept in lists or dictionaries and reused across
 * refreshes. OnClear and ClearGeneralObjects destroy the timer, clear those pools and null the
 * references.
 */
using System;
using cfg;
using cfg.Active;
using Google.Protobuf.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the prefab-bound widgets plus the pooled child widgets it creates itself. Every handler
/// reads m_info, so RefreshTreasureHunt must run before any button can act.
/// </summary>
public class Com_TreasureHunt : IUIGeneral
{
    /// <summary>
    /// Returned by GetResPath so the caller can find the prefab to load.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_treasurehunt.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Back;
    public RectTransform m_Tran_LayoutGroup;
    public Com_TreasureTemplate m_Com_TreasureTemplate;
    public Com_Item m_Com_TreasureItem;
    public TextMeshProUGUI m_Txt_KeyNum;
    public CustomButton m_Btn_AddKey;
    public CustomButton m_Btn_GetByCoin;
    public TextMeshProUGUI m_Txt_GetByIcon;
    public CustomButton m_Btn_GetOne;
    public TextMeshProUGUI m_Txt_GetOne;
    public CustomButton m_Btn_GetTen;
    public TextMeshProUGUI m_Txt_GetTen;
    public TextMeshProUGUI m_Txt_Time;
    public CustomButton m_Btn_Detail;
    public CustomButton m_Btn_WishList;
    public GameObject m_Obj_WishList;
    public CustomButton m_Btn_WishListClose;
    public LoopGridScroll m_GRoll_WishItemScrollView;
    public Com_Item m_Com_Item;
    public CustomButton m_Btn_WishSubmit;
    public TextMeshProUGUI m_Txt_WishListTitle;
    public GameObject m_Obj_ExchangeKey;
    public CustomButton m_Btn_ExchangeClose;
    public LoopGridScroll m_GRoll_ExchangeItemScrollView;
    public Com_RewasureExchangeItem m_Com_RewasureExchangeItem;
    public TextMeshProUGUI m_Txt_ExchangeTitle;
    public GameObject m_Obj_DrawList;
    public Button m_Btn_DrawListClose;
    public ScrollRect m_Rollv_DrawListScrollView;
    public Com_Item m_Com_DrawListItem;
    public CustomButton m_Btn_ExchangePet;
    public GameObject m_Obj_ExchangePet;
    public CustomButton m_Btn_ExchangePetClose;
    public LoopGridScroll m_GRoll_ExchangePetScrollView;
    public Com_RewasureExchangeItem m_Com_RewasureExchangePet;
    public TextMeshProUGUI m_Txt_ExchangePetTitle;
    public TextMeshProUGUI m_Txt_ExchangeDetail;
    public CustomButton m_Btn_ExchangePetDetail;
    public Com_ActivityTips m_Com_ExchangePetActivityTips;



    /// <summary>
    /// Latest activity snapshot. Both the ring and the wish slot are read from LeftPools, where the
    /// last entry is always treated as the wish slot.
    /// </summary>
    private Proto_SC_Activity m_info;
    /// <summary>
    /// Passed to every SendTreasureHunt call, to currency lookups and to exchange cells.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Receives the rules text from OnClickDetail; the caller decides how it is shown.
    /// </summary>
    private Action<string> m_tipAction;
    /// <summary>
    /// Ring cells cloned from m_Com_TreasureTemplate; index i in this list is ring position i.
    /// </summary>
    private List<Com_TreasureTemplate> m_treasureList;
    private TbDrawBoxWishBaseConfig m_configData;
    /// <summary>
    /// Wish cells keyed by their scroll GameObject's hash code, so a recycled object maps back to
    /// the same wrapper.
    /// </summary>
    private Dictionary<int, Com_Item> m_itemWishDic;
    /// <summary>
    /// Filtered key-to-value shop entries for whichever exchange panel is open; GetExchageId and
    /// GetExchangeNum walk it by position.
    /// </summary>
    private Dictionary<int, int> m_shopData;
    private Dictionary<int, Com_RewasureExchangeItem> m_itemExchangeDic;
    private List<Proto_AwardData> m_drawData;
    private List<Com_Item> m_itemDrawList;

    /// <summary>
    /// Created once by SetTime, then reset and restarted on later refreshes.
    /// </summary>
    private Timer m_Time;
    /// <summary>
    /// One-based position of the selected wish entry, sent by OnClickWishSubmitCallback.
    /// </summary>
    private int m_wishItemId;
    /// <summary>
    /// Hash code of the selected wish cell's GameObject, used by RefreshWishList to turn its toggle
    /// back on.
    /// </summary>
    private int m_wishItemCode;

    private Dictionary<int, Com_RewasureExchangeItem> m_itemExchangePetDic;
    /// <summary>
    /// Set by the button that sent the exchange request, and read by RefreshExchange to pick the
    /// pet or normal panel.
    /// </summary>
    private bool m_isExchangePet;

    /// <summary>
    /// Runs at the end of InitGeneralObjects, because the listeners and callbacks below attach to
    /// fields that must already be assigned.
    /// </summary>
    private void OnInit() 
    {
        m_treasureList = new List<Com_TreasureTemplate>();
        m_itemWishDic = new Dictionary<int, Com_Item>();
        m_itemExchangeDic = new Dictionary<int, Com_RewasureExchangeItem>();
        m_itemExchangePetDic = new Dictionary<int, Com_RewasureExchangeItem>();
        m_itemDrawList = new List<Com_Item>();

        m_Btn_Detail.onClick.AddListener(OnClickDetail);
        m_Btn_GetByCoin.onClick.AddListener(OnClickGetByCoinCallback);
        m_Btn_GetOne.onClick.AddListener(OnClickGetOneCallback);
        m_Btn_GetTen.onClick.AddListener(OnClickGetTenCallback);
        m_Btn_AddKey.onClick.AddListener(OnClickAddKeyCallback);
        m_Btn_ExchangeClose.onClick.AddListener(OnClickExchangeCloseCallback);
        m_Btn_WishList.onClick.AddListener(OnClickWishListCallback);
        m_Btn_WishListClose.onClick.AddListener(OnClickWishListCloseCallback);
        m_Btn_WishSubmit.onClick.AddListener(OnClickWishSubmitCallback);
        m_Btn_DrawListClose.onClick.AddListener(OnClickDrawListCleseCallback);
        m_Btn_ExchangePet.onClick.AddListener(OnClcikExchangePetCallback);
        m_Btn_ExchangePetClose.onClick.AddListener(OnClickExchangePetCloseCallback);
        m_Btn_ExchangePetDetail.onClick.AddListener(OnClickExchangeDetialCallback);
        
        // Base config supplies the gold and key costs and the daily gold limit used by SetBtnText
        // and the draw handlers.
        m_configData = Manager<ConfigManager>.Instance.GetTbDrawBoxWishBaseConfig();
        // Each scroll view calls back per cell, so its cells are set up lazily instead of all at
        // once.
        m_GRoll_WishItemScrollView.OnCellValid = WishOnCellValid;
        m_GRoll_ExchangeItemScrollView.OnCellValid = ExchangeOnCellValid;
        m_GRoll_ExchangePetScrollView.OnCellValid = ExchangePetOnCellValid;
        m_Com_TreasureItem.Button.onClick = (go) =>
        {
            // Shows details for whatever item SetWishItem last put in the wish slot.
            Manager<ItemManager>.Instance.ShowItem(m_Com_TreasureItem.ItemInfo, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.NONE, null, null, false);
        };
        //如果是进阶版，这按钮隐藏
        m_Btn_ExchangePet.gameObject.SetActive(!Manager<LoginManager>.Instance.IsAdvancedVerSion);
    }

    /// <summary>
    /// Tears down only pooled child widgets and the timer; the pools are set to null, so the
    /// instance cannot refresh again until InitGeneralObjects runs.
    /// </summary>
    private void OnClear() 
    {
        foreach (Com_TreasureTemplate item in m_treasureList)
        {
            item.ClearGeneralObjects();
        }
        m_treasureList.Clear();
        m_treasureList = null;

        foreach (Com_Item wishItem in m_itemWishDic.Values)
        {
            wishItem.ClearGeneralObjects();
        }
        m_itemWishDic.Clear();
        m_itemWishDic = null;

        foreach (Com_RewasureExchangeItem exchangeItem in m_itemExchangeDic.Values)
        {
            exchangeItem.ClearGeneralObjects();
        }
        m_itemExchangeDic.Clear();
        m_itemExchangeDic = null;

        foreach (Com_Item wishItem in m_itemDrawList)
        {
            wishItem.ClearGeneralObjects();
        }
        m_itemDrawList.Clear();
        m_itemDrawList = null;

        m_Time?.Destroy();
        m_Time = null;

        m_configData = null;
        foreach (Com_RewasureExchangeItem item in m_itemExchangePetDic.Values)
        {
            item.ClearGeneralObjects();
        }
        m_itemExchangePetDic.Clear();
        m_itemExchangePetDic = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector _refCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (_refCollector != null)
        {
            InitGeneralObjects(_refCollector);
        }
    }
    /// <summary>
    /// Fields are read by fixed position in ReferenceMap, so the position order must match the
    /// prefab's collector exactly; casts throw if a slot holds another type.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector) 
    {
        this.collector = collector;
        var goarray = collector.ReferenceMap;
        m_Img_Back = (Image)goarray[0];
        m_Tran_LayoutGroup = (RectTransform)goarray[1];
        // The treasure template and draw list item are kept as clone sources; RefreshLayoutGroup
        // and RefreshDraw instantiate copies of their GameObjects.
        m_Com_TreasureTemplate = new Com_TreasureTemplate();
        m_Com_TreasureTemplate.InitGeneralObjects((ExportUI)goarray[2]);
        m_Com_TreasureItem = new Com_Item();
        m_Com_TreasureItem.InitGeneralObjects((ExportUI)goarray[3]);
        m_Txt_KeyNum = (TextMeshProUGUI)goarray[4];
        m_Btn_AddKey = (CustomButton)goarray[5];
        m_Btn_GetByCoin = (CustomButton)goarray[6];
        m_Txt_GetByIcon = (TextMeshProUGUI)goarray[7];
        m_Btn_GetOne = (CustomButton)goarray[8];
        m_Txt_GetOne = (TextMeshProUGUI)goarray[9];
        m_Btn_GetTen = (CustomButton)goarray[10];
        m_Txt_GetTen = (TextMeshProUGUI)goarray[11];
        m_Txt_Time = (TextMeshProUGUI)goarray[12];
        m_Btn_Detail = (CustomButton)goarray[13];
        m_Btn_WishList = (CustomButton)goarray[14];
        m_Obj_WishList = (GameObject)goarray[15];
        m_Btn_WishListClose = (CustomButton)goarray[16];
        m_GRoll_WishItemScrollView = (LoopGridScroll)goarray[17];
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects((ExportUI)goarray[18]);
        m_Btn_WishSubmit = (CustomButton)goarray[19];
        m_Txt_WishListTitle = (TextMeshProUGUI)goarray[20];
        m_Obj_ExchangeKey = (GameObject)goarray[21];
        m_Btn_ExchangeClose = (CustomButton)goarray[22];
        m_GRoll_ExchangeItemScrollView = (LoopGridScroll)goarray[23];
        m_Com_RewasureExchangeItem = new Com_RewasureExchangeItem();
        m_Com_RewasureExchangeItem.InitGeneralObjects((ExportUI)goarray[24]);
        m_Txt_ExchangeTitle = (TextMeshProUGUI)goarray[25];
        m_Obj_DrawList = (GameObject)goarray[26];
        m_Btn_DrawListClose = (Button)goarray[27];
        m_Rollv_DrawListScrollView = (ScrollRect)goarray[28];
        m_Com_DrawListItem = new Com_Item();
        m_Com_DrawListItem.InitGeneralObjects((ExportUI)goarray[29]);
        m_Btn_ExchangePet = (CustomButton)goarray[30];
        m_Obj_ExchangePet = (GameObject)goarray[31];
        m_Btn_ExchangePetClose = (CustomButton)goarray[32];
        m_GRoll_ExchangePetScrollView = (LoopGridScroll)goarray[33];
        m_Com_RewasureExchangePet = new Com_RewasureExchangeItem();
        m_Com_RewasureExchangePet.InitGeneralObjects((ExportUI)goarray[34]);
        m_Txt_ExchangePetTitle = (TextMeshProUGUI)goarray[35];
        m_Txt_ExchangeDetail = (TextMeshProUGUI)goarray[36];
        m_Btn_ExchangePetDetail = (CustomButton)goarray[37];
        m_Com_ExchangePetActivityTips = new Com_ActivityTips();
        m_Com_ExchangePetActivityTips.InitGeneralObjects((ExportUI)goarray[38]);
        
        // Called last, once every button and scroll view reference is in place.
        OnInit();
    }
    public void ClearGeneralObjects() 
    {
        // OnClear runs first, while the timer and pools still exist, then the bound references are
        // released.
        OnClear();
        collector = null;
        m_Img_Back = null;
        m_Tran_LayoutGroup = null;
        m_Com_TreasureTemplate.ClearGeneralObjects();
        m_Com_TreasureTemplate = null;
        m_Com_TreasureItem.ClearGeneralObjects();
        m_Com_TreasureItem = null;
        m_Txt_KeyNum = null;
        m_Btn_AddKey = null;
        m_Btn_GetByCoin = null;
        m_Txt_GetByIcon = null;
        m_Btn_GetOne = null;
        m_Txt_GetOne = null;
        m_Btn_GetTen = null;
        m_Txt_GetTen = null;
        m_Txt_Time = null;
        m_Btn_Detail = null;
        m_Btn_WishList = null;
        m_Obj_WishList = null;
        m_Btn_WishListClose = null;
        m_GRoll_WishItemScrollView = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Btn_WishSubmit = null;
        m_Txt_WishListTitle = null;
        m_Obj_ExchangeKey = null;
        m_Btn_ExchangeClose = null;
        m_GRoll_ExchangeItemScrollView = null;
        m_Com_RewasureExchangeItem.ClearGeneralObjects();
        m_Com_RewasureExchangeItem = null;
        m_Txt_ExchangeTitle = null;
        m_Obj_DrawList = null;
        m_Btn_DrawListClose = null;
        m_Rollv_DrawListScrollView = null;
        m_Com_DrawListItem.ClearGeneralObjects();
        m_Com_DrawListItem = null;
        
        m_Btn_ExchangePet = null;
        m_Obj_ExchangePet= null;
        m_Btn_ExchangePetClose = null;
        m_GRoll_ExchangePetScrollView = null;
        m_Com_RewasureExchangePet.ClearGeneralObjects();
        m_Com_RewasureExchangePet = null;
        m_Txt_ExchangePetTitle = null;
        m_Txt_ExchangeDetail = null;
        m_Btn_ExchangePetDetail = null;
        m_Com_ExchangePetActivityTips.ClearGeneralObjects();
        m_Com_ExchangePetActivityTips = null;
    }

    /// <summary>
    /// Entry point for each server update; the state is stored first because every step below and
    /// every later click handler reads it.
    /// </summary>
    public void RefreshTreasureHunt(Proto_SC_Activity rInfo, string rUid, Action<string> action)
    {
        m_info = rInfo;
        m_Uid = rUid;
        m_tipAction = action;
        
        SetTime();
        RefreshLayoutGroup();
        SetWishItem();
        SetBtnText();
        // DrawScore is shown as the key count and is also the balance checked by the key draw
        // buttons.
        m_Txt_KeyNum.text = m_info.DrawScore.ToString();
    }

    /// <summary>
    /// Fills the gold-draw count label, its dot and the three cost labels from config and the
    /// current LeftCount.
    /// </summary>
    private void SetBtnText()
    {
        // Shows GoldDayCount - LeftCount against GoldDayCount; with GoldDayCount 5 and LeftCount 2
        // the label reads (3/5).
        m_Btn_GetByCoin.Title.text = string.Format("（{0}/{1}）", m_configData.GoldDayCount - m_info.LeftCount, m_configData.GoldDayCount);
        // The condition reduces to LeftCount > 0, so the dot shows while gold draws remain by this
        // count, matching the check in OnClickGetByCoinCallback.
        m_Btn_GetByCoin.transform.Find("dot").gameObject.SetActive(m_configData.GoldDayCount - m_info.LeftCount < m_configData.GoldDayCount);
        string iconStr;
        // Large gold costs are shortened with Chinese units: above 99999999 it divides by
        // 100000000 with the 亿 suffix, above 9999 by 10000 with 万, so 150000 shows as 15万.
        if (m_configData.OneGold > 99999999)
        {
            iconStr = string.Format("{0}亿", m_configData.OneGold / 100000000);
        }
        else if (m_configData.OneGold > 9999)
        {
            iconStr = string.Format("{0}万", m_configData.OneGold / 10000);
        }
        else
        {
            iconStr = m_configData.OneGold.ToString();
        }
        m_Txt_GetByIcon.text = "×" + iconStr;
        m_Txt_GetOne.text = string.Format("×{0}", m_configData.OneCost);
        // The ten-draw cost is shown as ten times the single key cost, the same amount
        // OnClickGetTenCallback checks.
        m_Txt_GetTen.text = string.Format("×{0}", m_configData.OneCost * 10);
    }

    /// <summary>
    /// Remaining time is the activity end time minus server time in seconds; 90061 seconds shows as
    /// 01天01时01分.
    /// </summary>
    private void SetTime()
    {
        int time = m_info.Time.ToInt() - TimeManager.GetServerTime();
        TimeSpan ts = TimeSpan.FromSeconds(time);
        m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>", ts.Days, ts.Hours, ts.Minutes);
        if (m_Time == null)
        {
            // Time is passed as the loop count, and OnTimeCall reads CurLoopTimes back as the
            // remaining seconds.
            m_Time = Timer.Create(OnTimeCall, 1, time, false);
        }
        else
        {
            // Reusing the timer keeps a second one from being created on each refresh; only its
            // loop count is reset.
            m_Time.SetLoop(time);
        }
        m_Time.ReStart();
    }

    /// <summary>
    /// Redraws the countdown label from the timer's current loop count, treated as the remaining
    /// seconds, in the same format as SetTime.
    /// </summary>
    private void OnTimeCall()
    {
        TimeSpan ts = TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>", ts.Days, ts.Hours, ts.Minutes);
    }
    /// <summary>
    /// Lays out a rectangular ring of prize cells from LeftPools, reusing pooled cells and cloning
    /// new ones only when the pool is short.
    /// </summary>
    private void RefreshLayoutGroup()
    {
        // Hiding every pooled cell first means cells beyond the current pool size stay hidden.
        foreach (Com_TreasureTemplate item in m_treasureList)
        {
            item.collector.gameObject.SetActive(false);
        }
        RepeatedField<Proto_AwardData> itemList = m_info.LeftPools;
        // The last LeftPools entry is excluded here because SetWishItem shows it in the separate
        // wish slot.
        for (int i = 0; i < itemList.Count - 1; i++)
        {
            Com_TreasureTemplate cell;
            if (m_treasureList.Count > i)
            {
                cell = m_treasureList[i];
            }
            else
            {
                cell = new Com_TreasureTemplate();
                GameObject obj = GameObject.Instantiate(m_Com_TreasureTemplate.collector.gameObject, m_Tran_LayoutGroup);
                cell.InitGeneralObjects(obj);
                m_treasureList.Add(cell);
            }
            // Ring geometry: top row starts at (-330, 135), cells step 94 across and 90 down.
            float x = -330;
            float y = 135;
            float w = 94;
            float h = 90;
            cell.collector.gameObject.SetActive(true);
            // Indices 0 to 7 fill the top row left to right; index 7 lands at x = -330 + 7 * 94 =
            // 328.
            if (i < 8)
            {
                cell.collector.transform.localPosition = new Vector3(x + i * w, y);
            }
            else if (i < 11)
            {
                // Reads cell 7's position from this same pass, which is only valid because cells
                // are placed in index order.
                float xx = m_treasureList[7].collector.transform.localPosition.x;
                cell.collector.transform.localPosition = new Vector3(xx, y - (i - 7) * h);
            }
            else if (i < 18)
            {
                float xx = m_treasureList[10].collector.transform.localPosition.x;
                float yy = m_treasureList[10].collector.transform.localPosition.y;
                cell.collector.transform.localPosition = new Vector3(xx - (i - 10) * w, yy);
            }
            else
            {
                float yy = m_treasureList[17].collector.transform.localPosition.y;
                cell.collector.transform.localPosition = new Vector3(x, yy + (i - 17) * h);
            }
            cell.SetData(itemList[i]);
        }
    }

    /// <summary>
    /// Shows the last LeftPools entry as the wish slot; a zero count means no valid wish and leaves
    /// the slot empty.
    /// </summary>
    private void SetWishItem()
    {
        Proto_AwardData info = m_info.LeftPools[m_info.LeftPools.Count - 1];
        if (info.Count == 0)
        {
            m_Com_TreasureItem.SetEmpty();
        }
        else
        {
            m_Com_TreasureItem.SetData(info.Item, info.Count, false, true);
        }
    }

    /// <summary>
    /// Loads the wish grid, then restores the toggle of the previously chosen cell if its
    /// GameObject is still registered.
    /// </summary>
    private void RefreshWishList()
    {
        m_GRoll_WishItemScrollView.Load(m_info.WishLists.Count);
        if (m_itemWishDic.ContainsKey(m_wishItemCode))
        {
            m_itemWishDic[m_wishItemCode].collector.gameObject.GetComponent<CustomToggle>().IsOn = true;
        }
        else
        {
            // With no matching cell, it turns on one toggle from the dictionary and stops, so some
            // wish is always preselected.
            foreach (Com_Item item in m_itemWishDic.Values)
            {
                item.collector.gameObject.GetComponent<CustomToggle>().IsOn = true;
                break;
            }
        }
    }

    /// <summary>
    /// Binds one recycled wish cell to entry rIndex; the cell is looked up by its GameObject hash,
    /// so the wrapper is created only on first sight.
    /// </summary>
    private void WishOnCellValid(int rIndex, GameObject rObj)
    {
        Proto_AwardData data = m_info.WishLists[rIndex];
        int index = rIndex;
        int code = rObj.GetHashCode();
        Com_Item cell;
        if (m_itemWishDic.ContainsKey(code))
        {
            cell = m_itemWishDic[code];
        }
        else
        {
            cell = new Com_Item();
            cell.InitGeneralObjects(rObj);
            m_itemWishDic.Add(code, cell);
        }
        cell.SetData(data.Item, data.Count, false, true);
        CustomToggle m_Toggle = cell.collector.gameObject.GetComponent<CustomToggle>();
        // Old listeners are removed because the same GameObject is rebound to other indices while
        // scrolling; otherwise earlier closures would also fire.
        m_Toggle.onValueChanged.RemoveAllListeners();
        m_Toggle.onValueChanged.AddListener(ison =>
        {
            if (ison)
            {
                // Stored as a one-based position, so the third entry (rIndex 2) is sent as wish 3.
                m_wishItemId = index + 1;
                m_wishItemCode = code;
            }
        });
        cell.m_Btn_Detial.onClick.RemoveAllListeners();
        // The detail button shows the template of this cell's item, captured from the current
        // entry.
        cell.m_Btn_Detial.onClick.AddListener(() =>
        {
            Manager<ItemManager>.Instance.ShowItemTemplate(data.Item.Id, new Vector2(-180, 0),
                new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
        });
    }

    /// <summary>
    /// Called with the exchange shop data; maxPetKey and getPetKey are only shown in the pet panel.
    /// </summary>
    public void RefreshExchange(Dictionary<int, int> rData,int maxPetKey,int getPetKey) 
    {
        if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
        {
            // The advanced version shows every entry unfiltered in the key exchange panel.
            m_shopData = rData;
            m_Obj_ExchangeKey.gameObject.SetActive(true);
            m_GRoll_ExchangeItemScrollView.Load(m_shopData.Count);
        }
        else if (m_isExchangePet)
        {
            m_shopData = GetPetShopData(rData);
            m_Obj_ExchangePet.gameObject.SetActive(true);
            m_GRoll_ExchangePetScrollView.Load(m_shopData.Count);
            // Shows keys obtained against the maximum, for example 2/10.
            m_Txt_ExchangeDetail.text = $"可兑换钥匙：<color=#ec630e>{getPetKey}/{maxPetKey}</color>";
        }
        else
        {
            m_shopData = GetNormalShopData(rData);
            m_Obj_ExchangeKey.gameObject.SetActive(true);
            m_GRoll_ExchangeItemScrollView.Load(m_shopData.Count);
        }
    }

    /// <summary>
    /// Keeps only shop entries whose configured Type is 1 or 2, with their values unchanged.
    /// </summary>
    private Dictionary<int, int> GetNormalShopData(Dictionary<int,int> rData)
    {
        Dictionary<int, int> data = new Dictionary<int, int>();
        foreach (var item in rData)
        {
            DrawBoxWishRedeemMartConfig info = Manager<ConfigManager>.Instance.GetTbDrawBoxWishRedeemMartConfig().DataMap[item.Key];
            if (info.Type == 1 || info.Type == 2)
            {
                data.Add(item.Key, item.Value);
            }
        }
        return data;
    }
    
    /// <summary>
    /// Keeps only shop entries whose configured Type is 3.
    /// </summary>
    private Dictionary<int, int> GetPetShopData(Dictionary<int,int> rData)
    {
        //宠物
        Dictionary<int, int> data = new Dictionary<int, int>();
        foreach (var item in rData)
        {
            DrawBoxWishRedeemMartConfig info = Manager<ConfigManager>.Instance.GetTbDrawBoxWishRedeemMartConfig().DataMap[item.Key];
            if (info.Type == 3)
            {
                data.Add(item.Key, item.Value);
            }
            
        }
        return data;
    }

    /// <summary>
    /// Binds a recycled key exchange cell to the rIndex-th shop entry; pooling by GameObject hash
    /// works as in WishOnCellValid.
    /// </summary>
    private void ExchangeOnCellValid(int rIndex, GameObject rObj)
    {
        Com_RewasureExchangeItem cell;
        int code = rObj.GetHashCode();
        if (m_itemExchangeDic.ContainsKey(code))
        {
            cell = m_itemExchangeDic[code];
        }
        else
        {
            cell = new Com_RewasureExchangeItem();
            cell.InitGeneralObjects(rObj);
            m_itemExchangeDic.Add(code, cell);
        }
        // The close callback hides the key exchange panel when the cell invokes it.
        cell.SetData(GetExchageId(rIndex), GetExchangeNum(rIndex), m_Uid, m_info.ActivityId, OnClickExchangeItemCallback);
    }

    /// <summary>
    /// Same binding as ExchangeOnCellValid, with its own pool for the pet scroll view and a
    /// callback that hides the pet panel.
    /// </summary>
    private void ExchangePetOnCellValid(int rIndex, GameObject rObj)
    {
        Com_RewasureExchangeItem cell;
        int code = rObj.GetHashCode();
        if (m_itemExchangePetDic.ContainsKey(code))
        {
            cell = m_itemExchangePetDic[code];
        }
        else
        {
            cell = new Com_RewasureExchangeItem();
            cell.InitGeneralObjects(rObj);
            m_itemExchangePetDic.Add(code, cell);
        }
        cell.SetData(GetExchageId(rIndex), GetExchangeNum(rIndex), m_Uid, m_info.ActivityId, OnClickExchangePetCallback);
    }
    
    /// <summary>
    /// Shows draw results in pooled item cells under the scroll content, cloning from
    /// m_Com_DrawListItem only when the pool is short.
    /// </summary>
    public void RefreshDraw(List<Proto_AwardData> data)
    {
        m_drawData = data;
        m_Obj_DrawList.SetActive(true);
        // Cells left over from a longer earlier result stay hidden.
        foreach (Com_Item item in m_itemDrawList)
        {
            item.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_drawData.Count; i++)
        {
            Proto_AwardData info = m_drawData[i];
            Com_Item cell;
            if (m_itemDrawList.Count > i)
            {
                cell = m_itemDrawList[i];
            }
            else
            {
                cell = new Com_Item();
                GameObject obj = GameObject.Instantiate(m_Com_DrawListItem.collector.gameObject, m_Rollv_DrawListScrollView.content);
                cell.InitGeneralObjects(obj);
                m_itemDrawList.Add(cell);
            }
            cell.collector.gameObject.SetActive(true);
            cell.SetData(info.Item, info.Count, true, true);
        }
    }

    private void OnClickExchangeItemCallback()
    {
        m_Obj_ExchangeKey.SetActive(false);
    }
    
    private void OnClickExchangePetCallback()
    {
        m_Obj_ExchangePet.SetActive(false);
    }

    /// <summary>
    /// Returns the key of the rIndex-th shop entry by walking enumeration order, or 0 when rIndex
    /// is past the end. With entries {101:5, 102:3}, index 1 gives 102.
    /// </summary>
    private int GetExchageId(int rIndex)
    {
        int index = 0;
        foreach (var item in m_shopData)
        {
            if (rIndex == index)
            {
                return item.Key;
            }
            index++;
        }
        return 0;
    }

    /// <summary>
    /// Walks m_shopData in the same order as GetExchageId, so key and value at one index match
    /// while the dictionary is unchanged; index 1 of {101:5, 102:3} gives 3.
    /// </summary>
    private int GetExchangeNum(int rIndex)
    {
        int index = 0;
        foreach (var item in m_shopData)
        {
            if (rIndex == index)
            {
                return item.Value;
            }
            index++;
        }
        return 0;
    }

    private void OnClickDetail() 
    {
        m_tipAction?.Invoke("1、使用幸运钥匙可以进行抽奖，获得丰厚的道具奖励。\r\n" +
        "2、抽奖前需先选择心仪的大奖。\r\n" +
        "3、每次抽奖必定获得一个奖品，已获得的道具将从奖池移除，确保不重复。\r\n" +
        "4、抽中大奖时，转盘上的所有奖励将直接获得。\r\n" +
        "5、幸运钥匙在活动结束后不会消失，可留待下次使用。");
    }
    /// <summary>
    /// Checks run in order: some wish entry still has stock, the wish slot is non-empty, enough
    /// gold, then daily gold draws remain, which reduces to LeftCount &gt; 0.
    /// </summary>
    private void OnClickGetByCoinCallback() 
    {
        if (!GetWishListCount())
        {
            Manager<NotifyManager>.Instance.Tip("你把所有奖励都抽完了哟！", false);
        }
        else if (m_info.LeftPools[m_info.LeftPools.Count -1].Count == 0)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择有效心愿奖励", false);
        }
        else if (Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD) >= m_configData.OneGold)
        {
            if (m_configData.GoldDayCount - m_info.LeftCount < m_configData.GoldDayCount)
            {
                Manager<ActivityManager>.Instance.SendTreasureHunt("魔币一次", m_info.ActivityId, m_Uid);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("次数不足", false);
            }
        }
        else
        {
            Manager<NotifyManager>.Instance.NotCurrencyTip(PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_configData.OneGold);
        }
        
    }

    /// <summary>
    /// Same first two checks as the gold draw, then the key balance in DrawScore must cover one
    /// OneCost.
    /// </summary>
    private void OnClickGetOneCallback() 
    {
        if (!GetWishListCount())
        {
            Manager<NotifyManager>.Instance.Tip("你把所有奖励都抽完了哟！", false);
        }
        else if (m_info.LeftPools[m_info.LeftPools.Count - 1].Count == 0)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择有效心愿奖励", false);
        }
        else if (m_info.DrawScore >= m_configData.OneCost)
        {
            Manager<ActivityManager>.Instance.SendTreasureHunt("钥匙一次", m_info.ActivityId, m_Uid);
        }
        else
        {
            Manager<NotifyManager>.Instance.NotCurrencyTip(PROTO_CURRENCY.PROTO_CURRENCY_DRAW_WISH_KEY, m_configData.OneCost);
        }
    }
    /// <summary>
    /// Requires DrawScore to cover ten times OneCost, the same amount SetBtnText shows.
    /// </summary>
    private void OnClickGetTenCallback() 
    {
        if (!GetWishListCount())
        {
            Manager<NotifyManager>.Instance.Tip("你把所有奖励都抽完了哟！", false);
        }
        else if (m_info.LeftPools[m_info.LeftPools.Count - 1].Count == 0)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择有效心愿奖励", false);
        }
        else if (m_info.DrawScore >= m_configData.OneCost * 10)
        {
            Manager<ActivityManager>.Instance.SendTreasureHunt("钥匙十次", m_info.ActivityId, m_Uid);
        }
        else
        {
            Manager<NotifyManager>.Instance.NotCurrencyTip(PROTO_CURRENCY.PROTO_CURRENCY_DRAW_WISH_KEY, m_configData.OneCost * 10);
        }
    }
    /// <summary>
    /// Clears the pet flag before the request so RefreshExchange opens the key panel.
    /// </summary>
    private void OnClickAddKeyCallback()
    {
        m_isExchangePet = false;
        Manager<ActivityManager>.Instance.SendTreasureHunt("兑换信息", m_info.ActivityId, m_Uid);
    }
    /// <summary>
    /// Sets the pet flag before the request so RefreshExchange filters type 3 entries into the pet
    /// panel.
    /// </summary>
    private void OnClcikExchangePetCallback()
    {
        m_isExchangePet = true;
        Manager<ActivityManager>.Instance.SendTreasureHunt("兑换信息", m_info.ActivityId, m_Uid);
    }

    private void OnClickExchangeCloseCallback()
    {
        m_Obj_ExchangeKey.SetActive(false);
    }
    private void OnClickExchangePetCloseCallback()
    {
        m_Obj_ExchangePet.SetActive(false);
    }
    /// <summary>
    /// Fills the tips panel with the config detail text and shows it; tapping the background hides
    /// it again.
    /// </summary>
    private void OnClickExchangeDetialCallback()
    {
        string exchangeConfig = Manager<ConfigManager>.Instance.GetTbDrawBoxWishBaseConfig().ExchangePetDetial;
        m_Com_ExchangePetActivityTips.m_Txt_Message.text = exchangeConfig;
        m_Com_ExchangePetActivityTips.m_Btn_Bg.onClick.AddListener(() =>
        {
            m_Com_ExchangePetActivityTips.collector.gameObject.SetActive(false);
        });
        m_Com_ExchangePetActivityTips.collector.gameObject.SetActive(true);
    }

    /// <summary>
    /// The panel is activated before loading so the grid builds its cells while visible.
    /// </summary>
    private void OnClickWishListCallback() 
    {
        m_Obj_WishList.SetActive(true);
        RefreshWishList();
    }

    private void OnClickWishListCloseCallback() 
    {
        m_Obj_WishList.SetActive(false);
    }

    /// <summary>
    /// Sends the wish position chosen by the last toggle and closes the list; the server reply is
    /// expected to arrive through RefreshTreasureHunt.
    /// </summary>
    private void OnClickWishSubmitCallback() 
    {
        Manager<ActivityManager>.Instance.SendTreasureHuntWish("更换心愿", m_info.ActivityId, m_Uid, m_wishItemId);
        m_Obj_WishList.SetActive(false);
    }

    private void OnClickDrawListCleseCallback() 
    {
        m_Obj_DrawList.SetActive(false);
    }

    /// <summary>
    /// Returns true when at least one wish entry has a count above zero; an empty WishLists gives
    /// false.
    /// </summary>
    private bool GetWishListCount()
    {
        int count = 0;
        foreach (Proto_AwardData info in m_info.WishLists)
        {
            if (info.Count > 0)
            {
                count++;
            }
        }
        return count > 0;
    }
}
