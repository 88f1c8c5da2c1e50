/*
 * Shows a floating detail card for one inventory item, either from a live item record (SetData) or
 * from a config id alone (ShowTemplate), and turns button presses into ITEM_INFO_CLICK_TYPE
 * callbacks that carry the item's index. InitGeneralObjects must run first to bind the UI
 * references by slot position. Open then stores an ItemInfoData, and OnShow uses its showType to
 * pick one of those two paths; later SHOW_ITEMINFO events from ItemManager redraw the same panel
 * in place. Update watches for mouse presses outside the card and closes it eight frames later
 * through OnFrameCallback, unless a new show event arrives first. A one-second timer refreshes the
 * expiry countdown, and the lock button follows PlayerDataHolder item changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Framework;
using cfg;
using cfg.Message;
using cfg.Item;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class ItemInfoPanel : UIPanel,IUIGeneral
{
    /// <summary>
    /// Returned by GetResPath. It must name the prefab whose ReferenceCollector slots match the
    /// order that InitGeneralObjects reads.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/iteminfopanel/iteminfopanel.prefab";
    /// <summary>
    /// The public fields below are bound by InitGeneralObjects from fixed ReferenceMap slots 0 to
    /// 50 and nulled by ClearGeneralObjects. The Com_ fields are wrapper objects created there, not
    /// scene objects themselves.
    /// </summary>
    public ReferenceCollector collector;
    public Button m_Btn_MaskBg;
    public GameObject m_Obj_Main;
    public Image m_Img_Quality;
    public Image m_Img_Label;
    public CustomButton m_Btn_Security;
    public TextMeshProUGUI m_Txt_Name;
    public Com_Item m_Com_Item;
    public GameObject m_Obj_Type;
    public TextMeshProUGUI m_Txt_Type;
    public GameObject m_Obj_Level;
    public TextMeshProUGUI m_Txt_Level;
    public GameObject m_Obj_Durable;
    public TextMeshProUGUI m_Txt_Durable;
    public TextMeshProUGUI m_Txt_Status;
    public TextMeshProUGUI m_Txt_petExpPool;
    public TextMeshProUGUI m_Txt_Jewelry;
    public GameObject m_Obj_TimeCountDown;
    public TextMeshProUGUI m_Txt_RemainTime;
    public Com_ItemAttributes m_Com_ItemAttributes;
    public Com_RandomAttributes m_Com_RandomAttributes;
    public Com_ItemAttributes m_Com_Enchant;
    public Button m_Btn_Memo;
    public TextMeshProUGUI m_Txt_Memo;
    public RectTransform m_Tran_MemoStatus;
    public GameObject m_Obj_Resource;
    public Com_ItemSource m_Com_ItemSource1;
    public Com_ItemSource m_Com_ItemSource2;
    public Com_ItemSource m_Com_ItemSource3;
    public Com_ItemSource m_Com_ItemSource4;
    public GameObject m_Obj_ItemUse;
    public CustomButton m_Btn_ItemMore;
    public GameObject m_Obj_ItemMore;
    public CustomButton m_Btn_ItemCompound;
    public CustomButton m_Btn_Split;
    public CustomButton m_Btn_ItemDiscard2;
    public CustomButton m_Btn_ItemDiscard;
    public CustomButton m_Btn_Use;
    public CustomButton m_Btn_Split2;
    public CustomButton m_Btn_ItemAppraisal;
    public GameObject m_Obj_EquipUse;
    public CustomButton m_Btn_EquipMore;
    public GameObject m_Obj_EquipMore;
    public CustomButton m_Btn_EquipDiscard2;
    public CustomButton m_Btn_Repair;
    public CustomButton m_Btn_EquipDiscard;
    public CustomButton m_Btn_EquipUse;
    public CustomButton m_Btn_Remove;
    public CustomButton m_Btn_Appraisal;
    public GameObject m_Obj_Warehouse;
    public CustomButton m_Btn_Putin;
    public CustomButton m_Btn_TakeOut;

    /// <summary>
    /// Receives the chosen action and m_Info.Index. Only SetData sets it, so a template view keeps
    /// whatever callback an earlier SetData left.
    /// </summary>
    private Action<ITEM_INFO_CLICK_TYPE,int> m_Callback = null;
    /// <summary>
    /// Invoked by OnFrameCallback just before the click-outside close. Both SetData and
    /// ShowTemplate set it.
    /// </summary>
    private Action m_HideCallback = null;

    /// <summary>
    /// Live item record last drawn by SetData. The click handlers and OnTimeCountDown read its
    /// Index and ExpireSec.
    /// </summary>
    private Proto_ItemData m_Info;
    /// <summary>
    /// Set by Update on an outside press and cleared by a new show event, so OnFrameCallback closes
    /// the card only if nothing reshowed it during the wait.
    /// </summary>
    private bool m_IsHide = false;
    /// <summary>
    /// Id of the frame invoke scheduled by Update for a deferred close; 0 means none is pending.
    /// </summary>
    private int m_TimeId = 0;
    private GameObject m_ItemMoreUp;
    private GameObject m_ItemMoreDown;
    private GameObject m_EquipMoreUp;
    private GameObject m_EquipMoreDown;
    /// <summary>
    /// Holds up to two description texts, from the config's Exp1 and Exp2 messages in that order.
    /// OnClickMemo flips between them only when both exist, and m_MemoIndex names the one on
    /// screen.
    /// </summary>
    private List<string> m_Memos;
    private int m_MemoIndex;
    /// <summary>
    /// Payload handed to Open; OnShow reads it to choose and draw the first view.
    /// </summary>
    private ItemInfoData m_itemInfoData;
    private Timer m_Timer;
    /// <summary>
    /// Index of the item drawn by SetData. OnItemDataChanged uses it to find that item again after
    /// player data changes.
    /// </summary>
    private int m_itemIndex;

    /// <summary>
    /// The four source rows in a fixed order, built in OnShow. ShowSources indexes into it, so it
    /// must not run before OnShow.
    /// </summary>
    private Com_ItemSource[] m_ResourceItem;
    /// <summary>
    /// Copy of info.Modify for the equipment being drawn. SetEquip reads it to choose raw or
    /// percentage text, so it has to be assigned before those calls.
    /// </summary>
    private int modify;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Binds from a GameObject and does nothing when the object has no ReferenceCollector
    /// component.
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
    /// Each slot index is tied to one prefab reference. Inserting, removing or reordering a
    /// reference in the prefab shifts every later slot, and the 'as' casts then yield null instead
    /// of throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // ReferenceMap is read purely by position; the names of the referenced objects play no
        // part here.
        UnityEngine.Object[] objects = collector.ReferenceMap;
        m_Btn_MaskBg = objects[0] as UnityEngine.UI.Button;

        m_Obj_Main = objects[1] as UnityEngine.GameObject;

        m_Img_Quality = objects[2] as UnityEngine.UI.Image;

        m_Img_Label = objects[3] as UnityEngine.UI.Image;

        m_Btn_Security = objects[4] as CustomButton;

        m_Txt_Name = objects[5] as TMPro.TextMeshProUGUI;

        // Nested widgets are exported as ExportUI entries, and each gets its own wrapper object
        // that binds its children. ClearGeneralObjects releases these wrappers.
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objects[6] as ExportUI);

        m_Obj_Type = objects[7] as UnityEngine.GameObject;

        m_Txt_Type = objects[8] as TMPro.TextMeshProUGUI;

        m_Obj_Level = objects[9] as UnityEngine.GameObject;

        m_Txt_Level = objects[10] as TMPro.TextMeshProUGUI;

        m_Obj_Durable = objects[11] as UnityEngine.GameObject;

        m_Txt_Durable = objects[12] as TMPro.TextMeshProUGUI;

        m_Txt_Status = objects[13] as TMPro.TextMeshProUGUI;

        m_Txt_petExpPool = objects[14] as TMPro.TextMeshProUGUI;

        m_Txt_Jewelry = objects[15] as TMPro.TextMeshProUGUI;

        m_Obj_TimeCountDown = objects[16] as UnityEngine.GameObject;

        m_Txt_RemainTime = objects[17] as TMPro.TextMeshProUGUI;

        m_Com_ItemAttributes = new Com_ItemAttributes();
        m_Com_ItemAttributes.InitGeneralObjects(objects[18] as ExportUI);

        m_Com_RandomAttributes = new Com_RandomAttributes();
        m_Com_RandomAttributes.InitGeneralObjects(objects[19] as ExportUI);

        m_Com_Enchant = new Com_ItemAttributes();
        m_Com_Enchant.InitGeneralObjects(objects[20] as ExportUI);

        m_Btn_Memo = objects[21] as UnityEngine.UI.Button;

        m_Txt_Memo = objects[22] as TMPro.TextMeshProUGUI;

        m_Tran_MemoStatus = objects[23] as RectTransform;

        m_Obj_Resource = objects[24] as UnityEngine.GameObject;

        m_Com_ItemSource1 = new Com_ItemSource();
        m_Com_ItemSource1.InitGeneralObjects(objects[25] as ExportUI);

        m_Com_ItemSource2 = new Com_ItemSource();
        m_Com_ItemSource2.InitGeneralObjects(objects[26] as ExportUI);

        m_Com_ItemSource3 = new Com_ItemSource();
        m_Com_ItemSource3.InitGeneralObjects(objects[27] as ExportUI);

        m_Com_ItemSource4 = new Com_ItemSource();
        m_Com_ItemSource4.InitGeneralObjects(objects[28] as ExportUI);

        m_Obj_ItemUse = objects[29] as UnityEngine.GameObject;

        m_Btn_ItemMore = objects[30] as CustomButton;

        m_Obj_ItemMore = objects[31] as UnityEngine.GameObject;

        m_Btn_ItemCompound = objects[32] as CustomButton;

        m_Btn_Split = objects[33] as CustomButton;

        m_Btn_ItemDiscard2 = objects[34] as CustomButton;

        m_Btn_ItemDiscard = objects[35] as CustomButton;

        m_Btn_Use = objects[36] as CustomButton;

        m_Btn_Split2 = objects[37] as CustomButton;

        m_Btn_ItemAppraisal = objects[38] as CustomButton;

        m_Obj_EquipUse = objects[39] as UnityEngine.GameObject;

        m_Btn_EquipMore = objects[40] as CustomButton;

        m_Obj_EquipMore = objects[41] as UnityEngine.GameObject;

        m_Btn_EquipDiscard2 = objects[42] as CustomButton;

        m_Btn_Repair = objects[43] as CustomButton;

        m_Btn_EquipDiscard = objects[44] as CustomButton;

        m_Btn_EquipUse = objects[45] as CustomButton;

        m_Btn_Remove = objects[46] as CustomButton;

        m_Btn_Appraisal = objects[47] as CustomButton;

        m_Obj_Warehouse = objects[48] as UnityEngine.GameObject;

        m_Btn_Putin = objects[49] as CustomButton;

        m_Btn_TakeOut = objects[50] as CustomButton;
    }

    /// <summary>
    /// Releases each nested wrapper before dropping it. It assumes InitGeneralObjects has run,
    /// because the wrapper fields are dereferenced and would throw while still null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;

        m_Btn_MaskBg = null;

        m_Obj_Main = null;

        m_Img_Quality = null;

        m_Img_Label = null;

        m_Btn_Security = null;

        m_Txt_Name = null;

        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;

        m_Obj_Type = null;

        m_Txt_Type = null;

        m_Obj_Level = null;

        m_Txt_Level = null;

        m_Obj_Durable = null;

        m_Txt_Durable = null;

        m_Txt_Status = null;

        m_Txt_petExpPool = null;

        m_Txt_Jewelry = null;

        m_Obj_TimeCountDown = null;

        m_Txt_RemainTime = null;

        m_Com_ItemAttributes.ClearGeneralObjects();
        m_Com_ItemAttributes = null;
        m_Com_RandomAttributes.ClearGeneralObjects();
        m_Com_RandomAttributes = null;
        m_Com_Enchant.ClearGeneralObjects();
        m_Com_Enchant = null;


        m_Btn_Memo = null;

        m_Txt_Memo = null;

        m_Tran_MemoStatus = null;

        m_Obj_Resource = null;

        m_Com_ItemSource1.ClearGeneralObjects();
        m_Com_ItemSource1 = null;
        m_Com_ItemSource2.ClearGeneralObjects();
        m_Com_ItemSource2 = null;
        m_Com_ItemSource3.ClearGeneralObjects();
        m_Com_ItemSource3 = null;
        m_Com_ItemSource4.ClearGeneralObjects();
        m_Com_ItemSource4 = null;

        m_Obj_ItemUse = null;

        m_Btn_ItemMore = null;

        m_Obj_ItemMore = null;

        m_Btn_ItemCompound = null;

        m_Btn_Split = null;

        m_Btn_ItemDiscard2 = null;

        m_Btn_ItemDiscard = null;

        m_Btn_Use = null;

        m_Btn_Split2 = null;

        m_Btn_ItemAppraisal = null;

        m_Obj_EquipUse = null;

        m_Btn_EquipMore = null;

        m_Obj_EquipMore = null;

        m_Btn_EquipDiscard2 = null;

        m_Btn_Repair = null;

        m_Btn_EquipDiscard = null;

        m_Btn_EquipUse = null;

        m_Btn_Remove = null;

        m_Btn_Appraisal = null;

        m_Obj_Warehouse = null;

        m_Btn_Putin = null;

        m_Btn_TakeOut = null;
    }

    /// <summary>
    /// Registers the panel on the BottomMost UI layer.
    /// </summary>
    public ItemInfoPanel() :base(EUILayer.BottomMost)
    {
    }

    /// <summary>
    /// Stores the payload before calling Open so that OnShow can read it. A payload that is not an
    /// ItemInfoData throws InvalidCastException here.
    /// </summary>
    public void Open(object _obj)
    {
        m_itemInfoData = (ItemInfoData)_obj;
        this.Open();
    }

    protected override void OnShow()
    {
        m_IsHide = false;

        // Subscribes to ItemManager events so that SHOW_ITEMINFO and EXIT_ITEMINFO reach OnEvent
        // while the panel is shown.
        TrustEventHandle(Manager<ItemManager>.Instance.OnEvent.Add(OnEvent));

        // This is a static event, and OnDestroy removes the handler again. Without that, the event
        // would keep calling into a destroyed panel.
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;

        // Created here so a timer exists before any view is drawn. SetData destroys and replaces
        // it for each item.
        m_Timer = Timer.Create(OnTimeCountDown, 1f, 10000, false, 1f);
        m_Memos = new List<string>();
        // The order of this array decides which row shows which Resource entry in ShowSources; the
        // first entry goes to source row 1.
        m_ResourceItem = new Com_ItemSource[] { m_Com_ItemSource1, m_Com_ItemSource2, m_Com_ItemSource3, m_Com_ItemSource4 };
        // Transform.Find returns null when the child is missing, so these lines require ArrowUp
        // and ArrowDown children under both toggle buttons.
        m_ItemMoreUp = m_Btn_ItemMore.transform.Find("ArrowUp").gameObject;
        m_ItemMoreDown = m_Btn_ItemMore.transform.Find("ArrowDown").gameObject;
        m_EquipMoreUp = m_Btn_EquipMore.transform.Find("ArrowUp").gameObject;
        m_EquipMoreDown = m_Btn_EquipMore.transform.Find("ArrowDown").gameObject;
        // Both toggles start with the up arrow; the toggle handlers and Update change the arrows
        // afterwards.
        m_ItemMoreUp.SetActive(true);
        m_EquipMoreUp.SetActive(true);
        m_Btn_ItemMore.onClick.AddListener(OnClickItemMore);
        // Several buttons share a handler, so each discard, split, use and appraisal variant
        // reports the same click type as its partner.
        m_Btn_ItemDiscard.onClick.AddListener(OnClickDiscard);
        m_Btn_Split.onClick.AddListener(OnClickSplit);
        m_Btn_Split2.onClick.AddListener(OnClickSplit);
        m_Btn_ItemDiscard2.onClick.AddListener(OnClickDiscard);
        m_Btn_Use.onClick.AddListener(OnClickUse);
        m_Btn_EquipMore.onClick.AddListener(OnClickEquipMore);
        m_Btn_EquipDiscard2.onClick.AddListener(OnClickDiscard);
        m_Btn_Repair.onClick.AddListener(OnClickRepair);
        m_Btn_EquipDiscard.onClick.AddListener(OnClickDiscard);
        m_Btn_EquipUse.onClick.AddListener(OnClickUse);
        m_Btn_Remove.onClick.AddListener(OnClickRemove);
        m_Btn_Appraisal.onClick.AddListener(OnClickAppraisal);
        m_Btn_Putin.onClick.AddListener(OnClickPutin);
        m_Btn_TakeOut.onClick.AddListener(OnClickTakeOut);
        m_Btn_ItemAppraisal.onClick.AddListener(OnClickAppraisal);  
        m_Btn_Memo.onClick.AddListener(OnClickMemo);    
        m_Btn_ItemCompound.onClick.AddListener(OnClickItemCompound);
        // INFO draws a live item together with its action buttons. TEMPLATE draws from config data
        // alone, with every action group hidden.
        if (m_itemInfoData != null)
        {
            if (m_itemInfoData.showType == ITEM_INFO_SHOW_TYPE.INFO)
            {
                SetData(m_itemInfoData.info, m_itemInfoData.anchoredPosition, m_itemInfoData.anchorMin, m_itemInfoData.anchorMax, m_itemInfoData.Poinv, m_itemInfoData.type, m_itemInfoData._callback, m_itemInfoData._hidecallback);
            }
            else if (m_itemInfoData.showType == ITEM_INFO_SHOW_TYPE.TEMPLATE)
            {
                ShowTemplate(m_itemInfoData.id, m_itemInfoData.anchoredPosition, m_itemInfoData.anchorMin, m_itemInfoData.anchorMax, m_itemInfoData.Poinv,m_itemInfoData._hidecallback);
            }
        }
        // The mask background button is shown only when the payload's isOpenMask asks for it.
        m_Btn_MaskBg.gameObject.SetActive(m_itemInfoData.isOpenMask);
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        // Tears down what OnShow and SetData set up: the static handler, any deferred close still
        // pending and the countdown timer.
        PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
        m_Memos.Clear();
        m_Memos = null;
        m_Callback = null;
        m_HideCallback = null;

        m_Info = null;
        // Cancels a deferred close that Update scheduled and that has not yet fired.
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
        }
        m_TimeId = 0;
        m_Timer?.Destroy();
        m_Timer = null;
        m_IsHide = false;
    }

    /// <summary>
    /// Lets other code redraw the open card for a different item without closing it, or close the
    /// card by event.
    /// </summary>
    private void OnEvent(ITEM_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case ITEM_TYPE_EVENT.SHOW_ITEMINFO:
                {
                    // Clearing the flag turns a deferred close scheduled just before this event
                    // into a no-op in OnFrameCallback, so the card stays open for the new item.
                    m_IsHide = false;
                    ItemInfoData _info = (ItemInfoData)_obj;
                    if (_info.showType == ITEM_INFO_SHOW_TYPE.INFO)
                    {
                        SetData(_info.info, _info.anchoredPosition, _info.anchorMin, _info.anchorMax, _info.Poinv, _info.type, _info._callback, _info._hidecallback);
                    }
                    else if (_info.showType == ITEM_INFO_SHOW_TYPE.TEMPLATE)
                    {
                        ShowTemplate(_info.id, _info.anchoredPosition, _info.anchorMin, _info.anchorMax, _info.Poinv,_info._hidecallback);
                    }
                }
                break;
            case ITEM_TYPE_EVENT.EXIT_ITEMINFO:
                Close();
                break;
        }
    }

    /// <summary>
    /// Swaps between the two memo texts; with one memo or none, a press does nothing. The y scale
    /// of the status icon marks which text is up: -1 for the first and 1 for the second, matching
    /// what SetData and ShowTemplate set for index 0.
    /// </summary>
    private void OnClickMemo()
    {
        if (m_Memos.Count == 2)
        {
            if (m_MemoIndex == 0)
            {
                m_MemoIndex = 1;
                m_Tran_MemoStatus.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                m_MemoIndex = 0;
                m_Tran_MemoStatus.localScale = new Vector3(1, -1, 1);
            }
            m_Txt_Memo.text = m_Memos[m_MemoIndex];
        }
    }

    /// <summary>
    /// Toggles the item submenu. The arrows are read after the toggle, so they follow the submenu's
    /// new state: ArrowUp while it is open and ArrowDown while it is closed.
    /// </summary>
    private void OnClickItemMore()
    {
        m_Obj_ItemMore.SetActive(!m_Obj_ItemMore.activeSelf);
        m_ItemMoreDown.SetActive(!m_Obj_ItemMore.activeSelf);
        m_ItemMoreUp.SetActive(m_Obj_ItemMore.activeSelf);
    }
    /// <summary>
    /// Each action handler passes its click type and m_Info.Index to the callback, if one is set,
    /// and then closes the card. The panel does nothing else with the press.
    /// </summary>
    private void OnClickItemCompound()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.COMPOUND, m_Info.Index);
        Close();
    }

    private void OnClickDiscard()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.DISCARD, m_Info.Index);
        Close();
    }

    private void OnClickSplit()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.SPLIT, m_Info.Index);
        Close();
    }
    private void OnClickUse()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.USE, m_Info.Index);
        Close();
    }

    /// <summary>
    /// Same toggle scheme as OnClickItemMore, applied to the equipment submenu and its arrows.
    /// </summary>
    private void OnClickEquipMore()
    {
        m_Obj_EquipMore.SetActive(!m_Obj_EquipMore.activeSelf);
        m_EquipMoreDown.SetActive(!m_Obj_EquipMore.activeSelf);
        m_EquipMoreUp.SetActive(m_Obj_EquipMore.activeSelf);
    }

    private void OnClickRepair()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.REPAIR, m_Info.Index);
        Close();
    }

    private void OnClickRemove()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.REMOVE, m_Info.Index);
        Close();
    }
    private void OnClickAppraisal()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.APPRAISAL, m_Info.Index);
        Close();
    }

    private void OnClickPutin()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.PUTIN, m_Info.Index);
        Close();
    }

    private void OnClickTakeOut()
    {
        m_Callback?.Invoke(ITEM_INFO_CLICK_TYPE.TAKEOUT, m_Info.Index);
        Close();
    }

    /// <summary>
    /// Fills the card from a live item. It places m_Obj_Main with the given anchors, position and
    /// pivot, chooses the visible buttons from the panel type and item state, then writes the name,
    /// memos, quality frame, attributes, expiry and jewelry text. When info.UseFlag is false
    /// nothing is drawn, although the callbacks, the index and the position are still stored.
    /// </summary>
    private void SetData(Proto_ItemData info, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot, ITEM_INFO_PANEL_TYPE type, Action<ITEM_INFO_CLICK_TYPE, int> _callback, Action _hidecallback)
    {
        m_Info = info;
        m_Callback = _callback;
        m_HideCallback = _hidecallback;
        m_itemIndex = info.Index;
        RectTransform rect = m_Obj_Main.GetComponent<RectTransform>();
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.anchoredPosition = anchoredPosition;
        rect.pivot = pivot;
        // isAppraisal is true when the appraisal flag is set. An item without the flag shows a
        // reduced card, with appraise and discard as its only actions.
        bool isAppraisal = info.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL);
        bool isEquip = Manager<ItemManager>.Instance.IsEquip(info);
        // Config row for the item id. It may be null, in which case the name gets no label, no
        // memos are read and the source list is hidden.
        cfg.Item.ItemConfig _cfgItem = Manager<ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(info.Id);
        if (info != null && info.UseFlag)
        {
            // NONE hides all action groups, and the two WAREHOUSE types show Putin or TakeOut. Of
            // the four handled types, only BACKPACK shows the use and equipment actions and the
            // lock button.
            switch (type)
            {
                case ITEM_INFO_PANEL_TYPE.NONE:
                    m_Obj_ItemUse.SetActive(false);
                    m_Obj_EquipUse.SetActive(false);
                    m_Obj_Warehouse.SetActive(false);
                    m_Btn_Security.gameObject.SetActive(false);
                    break;
                case ITEM_INFO_PANEL_TYPE.BACKPACK:
                    m_Obj_Warehouse.SetActive(false);
                    m_Obj_EquipUse.SetActive(isEquip);
                    m_Obj_ItemUse.SetActive(!isEquip);
                    if (isEquip)
                    {

                        // An unappraised piece shows only the appraise and discard buttons. Its
                        // More, Use and Remove buttons are hidden.
                        m_Btn_Appraisal.gameObject.SetActive(!isAppraisal);
                        if (!isAppraisal)
                        {
                            m_Btn_EquipMore.gameObject.SetActive(false);
                            m_Btn_EquipUse.gameObject.SetActive(false);
                            m_Btn_Remove.gameObject.SetActive(false);
                            m_Btn_EquipDiscard.gameObject.SetActive(true);
                        }
                        else
                        {
                            // An appraised piece gets the More toggle when Type is at most 14,
                            // MaxDurable is positive and MinDurable differs from it. For example,
                            // 30/50 shows More and hides the plain discard, while 50/50 or
                            // MaxDurable 0 shows the plain discard.
                            bool _hasMore = false;
                            if (info.Type <= 14 && info.MaxDurable > 0 && info.MinDurable != info.MaxDurable)
                            {
                                _hasMore = true;
                            }
                            m_Btn_EquipMore.gameObject.SetActive(_hasMore);
                            m_Btn_EquipDiscard.gameObject.SetActive(!_hasMore);
                            m_Obj_EquipMore.SetActive(false);
                            // The flag is reused here. An Index below 8 shows Remove instead of
                            // EquipUse; for example, index 3 gives Remove and index 12 gives
                            // EquipUse.
                            _hasMore = info.Index < 8;
                            m_Btn_Remove.gameObject.SetActive(_hasMore);
                            m_Btn_EquipUse.gameObject.SetActive(!_hasMore);
                        }
                    }
                    else
                    {
                        // A non-equipment item gets the More toggle when it stacks above one or is
                        // one of the two listed ids. The same two ids also enable the compound
                        // button further down.
                        bool _hasMore = false;
                        if (info.Pile > 1 || info.Id == 661378 || info.Id == 661377)
                        {
                            _hasMore = true;
                        }
                        m_Btn_ItemAppraisal.gameObject.SetActive(!isAppraisal);
                        if (!isAppraisal)
                        {
                            m_Btn_Split2.gameObject.SetActive(false);
                            m_Btn_Use.gameObject.SetActive(false);
                            m_Obj_ItemMore.gameObject.SetActive(false);
                            m_Btn_ItemDiscard.gameObject.SetActive(true);
                            m_Btn_ItemMore.gameObject.SetActive(false);
                        }
                        else if (info.TypeUseFlag)
                        {
                            // A usable item shows Use. Discard stays on the main row only when
                            // there is no More toggle.
                            m_Btn_Split2.gameObject.SetActive(false);
                            m_Btn_Use.gameObject.SetActive(true);
                            m_Obj_ItemMore.gameObject.SetActive(false);
                            m_Btn_ItemDiscard.gameObject.SetActive(!_hasMore);
                            m_Btn_ItemMore.gameObject.SetActive(_hasMore);
                            m_Btn_ItemCompound.gameObject.SetActive(info.Id == 661378 || info.Id == 661377);
                        }
                        else
                        {
                            // Not usable: the second split button stands in for the More toggle
                            // and appears for stacks above one or for the two listed ids.
                            m_Btn_Split2.gameObject.SetActive(_hasMore);
                            m_Obj_ItemMore.gameObject.SetActive(false);
                            m_Btn_ItemDiscard.gameObject.SetActive(true);
                            m_Btn_Use.gameObject.SetActive(false);
                            m_Btn_ItemMore.gameObject.SetActive(false);
                        }
                    }

                    // Only backpack items get the lock button and the type-specific Use title.
                    RefreshLockState(info.Locked, info.Index);
                    SetItemUseBtn(info);
                    break;
                case ITEM_INFO_PANEL_TYPE.WAREHOUSE_PUTIN:
                    m_Obj_ItemUse.SetActive(false);
                    m_Obj_EquipUse.SetActive(false);
                    m_Obj_Warehouse.SetActive(true);
                    m_Btn_Putin.gameObject.SetActive(true);
                    m_Btn_TakeOut.gameObject.SetActive(false);
                    m_Btn_Security.gameObject.SetActive(false);
                    break;
                case ITEM_INFO_PANEL_TYPE.WAREHOUSE_TAKEOUT:
                    m_Obj_ItemUse.SetActive(false);
                    m_Obj_EquipUse.SetActive(false);
                    m_Obj_Warehouse.SetActive(true);
                    m_Btn_Putin.gameObject.SetActive(false);
                    m_Btn_TakeOut.gameObject.SetActive(true);
                    m_Btn_Security.gameObject.SetActive(false);
                    break;
            }
            // Runs for every panel type, including NONE.
            ShowSources(_cfgItem);
            m_Memos.Clear();
            if (_cfgItem != null)
            {
                // The label suffix applies only to unappraised items; for example, name Sword with
                // label X becomes Sword(X). Otherwise a FroceNum above 1 adds a suffix, so 3 gives
                // Sword +3.
                if (!isAppraisal && !string.IsNullOrEmpty(_cfgItem.Label))
                {
                    m_Txt_Name.text = $"{info.Name}({_cfgItem.Label})";
                }
                else
                {
                    if (info.FroceNum > 1)
                    {
                        m_Txt_Name.text = $"{info.Name} +{info.FroceNum}";
                    }
                    else
                    {
                        m_Txt_Name.text = $"{info.Name}";
                    }
                }

                // Exp1 and Exp2 are message ids, and 0 skips the lookup. A missing or empty
                // message adds nothing, so m_Memos ends with zero, one or two entries.
                if (_cfgItem.Exp1 != 0)
                {
                    cfg.Message.MsgConfig _cfgMsg = Manager<ConfigManager>.Instance.GetTbMsgConfig().GetOrDefault(_cfgItem.Exp1);
                    if (_cfgMsg != null && !string.IsNullOrEmpty(_cfgMsg.Msg))
                    {
                        m_Memos.Add(_cfgMsg.Msg);
                    }
                }
                if (_cfgItem.Exp2 != 0)
                {
                    cfg.Message.MsgConfig _cfgMsg = Manager<ConfigManager>.Instance.GetTbMsgConfig().GetOrDefault(_cfgItem.Exp2);
                    if (_cfgMsg != null && !string.IsNullOrEmpty(_cfgMsg.Msg))
                    {
                        m_Memos.Add(_cfgMsg.Msg);
                    }
                }
            }
            else
            {
                if (info.FroceNum > 1)
                {
                    m_Txt_Name.text = $"{info.Name} +{info.FroceNum}";
                }
                else
                {
                    m_Txt_Name.text = $"{info.Name}";
                }
            }


            // An empty quality path hides the frame image rather than loading a sprite.
            string _qualityPath = Manager<ItemManager>.Instance.GetQualityPath(info.Quality);
            if (string.IsNullOrEmpty(_qualityPath))
            {
                m_Img_Quality.gameObject.SetActive(false);
            }
            else
            {
                m_Img_Quality.gameObject.SetActive(true);
                m_Img_Quality.LoadSpriteFromProject(_qualityPath);
            }
            m_Com_Item.SetData(info, false, false, false,false);
            // Random attributes start hidden here and are shown again only in the appraised
            // equipment branch, when some Randatt value is positive.
            m_Com_RandomAttributes.collector.gameObject.SetActive(false);
            if (!isAppraisal)
            {
                // Unappraised items hide type, durability, level, attributes and status, and they
                // show a fixed memo text and corner label 03. The memo arrow is hidden as well.
                m_Obj_Type.SetActive(false);
                m_Obj_Durable.SetActive(false);
                m_Obj_Level.SetActive(false);
                m_Txt_Memo.text = "尚未鉴定";
                m_Img_Label.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/img_jiaobiao03.png");
                m_Com_ItemAttributes.collector.gameObject.SetActive(false);
                m_Txt_Status.gameObject.SetActive(false);
                m_Tran_MemoStatus.gameObject.SetActive(false);
            }
            else
            {
                m_Obj_Type.SetActive(isEquip);
                m_Obj_Durable.SetActive(true);
                m_Txt_Type.text = info.TypeName;
                // MaxDurable 0 or -1 is shown as 1/1. Otherwise the text is current over max, for
                // example 30/50.
                if (info.MaxDurable == 0 || info.MaxDurable == -1)
                {
                    m_Txt_Durable.text = "1/1";
                }
                else
                {
                    m_Txt_Durable.text = $"{info.MinDurable}/{info.MaxDurable}";
                }
                if (info.Level > 0)
                {
                    m_Obj_Level.SetActive(true);
                    m_Txt_Level.text = info.Level.ToString();
                }
                else
                {
                    m_Obj_Level.SetActive(false);
                }

                // The first memo is shown with the status icon at y scale -1, which OnClickMemo
                // treats as index 0. The arrow appears only when there are exactly two memos.
                if (m_Memos.Count > 0)
                {
                    m_Txt_Memo.text = m_Memos[0];
                    m_MemoIndex = 0;
                    m_Tran_MemoStatus.localScale = new Vector3(1, -1, 1);
                }
                m_Btn_Memo.gameObject.SetActive(m_Memos.Count > 0);
                m_Tran_MemoStatus.gameObject.SetActive(m_Memos.Count == 2);

                bool _hasStatus = false;
                m_Txt_Status.text = "";
                // Both flags can apply at once. The second one appends, so the text can hold both
                // labels.
                if (info.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS))
                {
                    m_Txt_Status.text = "登出消失 ";
                    _hasStatus = true;
                }
                if (info.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS))
                {
                    m_Txt_Status.text += "绑定道具 ";
                    _hasStatus = true;
                }
                m_Txt_Status.gameObject.SetActive(_hasStatus);
                if (isEquip)
                {
                    // Must be assigned before the SetEquip calls below, because they read it.
                    modify = info.Modify;

                    m_Img_Label.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/img_jiaobiao01.png");
                    // The flag is reused to track whether any attribute row is visible, and the
                    // attribute block is hidden when none is.
                    _hasStatus = false;
                    if (SetEquip(info.Equip.AttackPower, m_Com_ItemAttributes.m_Txt_AttackPower, m_Com_ItemAttributes.m_Obj_AttackPower))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.DefencePower, m_Com_ItemAttributes.m_Txt_DefencePower, m_Com_ItemAttributes.m_Obj_DefencePower))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Agility, m_Com_ItemAttributes.m_Txt_Agility, m_Com_ItemAttributes.m_Obj_Agility))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.MagicPower, m_Com_ItemAttributes.m_Txt_MagicPower, m_Com_ItemAttributes.m_Obj_MagicPower))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Recovery, m_Com_ItemAttributes.m_Txt_Recovery, m_Com_ItemAttributes.m_Obj_Recovery))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Poison, m_Com_ItemAttributes.m_Txt_Poison, m_Com_ItemAttributes.m_Obj_Poison))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Sleep, m_Com_ItemAttributes.m_Txt_Sleep, m_Com_ItemAttributes.m_Obj_Sleep))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Stone, m_Com_ItemAttributes.m_Txt_Stone, m_Com_ItemAttributes.m_Obj_Stone))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Drunk, m_Com_ItemAttributes.m_Txt_Drunk, m_Com_ItemAttributes.m_Obj_Drunk))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Confusion, m_Com_ItemAttributes.m_Txt_Confusion, m_Com_ItemAttributes.m_Obj_Confusion))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Amnesia, m_Com_ItemAttributes.m_Txt_Amnesia, m_Com_ItemAttributes.m_Obj_Amnesia))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.ModCritical, m_Com_ItemAttributes.m_Txt_Critical, m_Com_ItemAttributes.m_Obj_Critical))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.ModCounter, m_Com_ItemAttributes.m_Txt_Counter, m_Com_ItemAttributes.m_Obj_Counter))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.ModHitrate, m_Com_ItemAttributes.m_Txt_Hitrate, m_Com_ItemAttributes.m_Obj_Hitrate))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.ModAvoid, m_Com_ItemAttributes.m_Txt_Avoid, m_Com_ItemAttributes.m_Obj_Avoid))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Hp, m_Com_ItemAttributes.m_Txt_HP, m_Com_ItemAttributes.m_Obj_HP))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Forcepoint, m_Com_ItemAttributes.m_Txt_MP, m_Com_ItemAttributes.m_Obj_MP))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.FixCharm, m_Com_ItemAttributes.m_Txt_Charm, m_Com_ItemAttributes.m_Obj_Charm))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Adm, m_Com_ItemAttributes.m_Txt_Adm, m_Com_ItemAttributes.m_Obj_Adm))
                    {
                        _hasStatus = true;
                    }
                    if (SetEquip(info.Equip.Rss, m_Com_ItemAttributes.m_Txt_Rss, m_Com_ItemAttributes.m_Obj_Rss))
                    {
                        _hasStatus = true;
                    }
                    m_Com_ItemAttributes.collector.gameObject.SetActive(_hasStatus);

                    // Positive Randatt values are collected in order and gaps are skipped; for
                    // example, 0, 17, 0, 5 gives [17, 5].
                    List<int> enchants = new List<int>();
                    if (info.Randatt1 > 0)
                    {
                        enchants.Add(info.Randatt1);
                    }
                    if (info.Randatt2 > 0)
                    {
                        enchants.Add(info.Randatt2);
                    }
                    if (info.Randatt3 > 0)
                    {
                        enchants.Add(info.Randatt3);
                    }
                    if (info.Randatt4 > 0)
                    {
                        enchants.Add(info.Randatt4);
                    }
                    if (enchants.Count > 0)
                    {
                        m_Com_RandomAttributes.collector.gameObject.SetActive(true);
                        m_Com_RandomAttributes.SetData(enchants);
                    }
                    else
                    {
                        m_Com_RandomAttributes.collector.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_Img_Label.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/img_jiaobiao02.png");
                    m_Com_ItemAttributes.collector.gameObject.SetActive(false);
                }
            }
            // Resizes the label image to the sprite that was just loaded by whichever branch ran.
            m_Img_Label.SetNativeSize();

            // The timer is recreated paused for each item, so no earlier countdown keeps running.
            m_Timer?.Destroy();
            m_Timer = Timer.Create(OnTimeCountDown, 1f, 10000, false, 1f);
            // ExpireSec takes precedence. A positive value starts the per-second countdown and
            // draws it at once, so the text is correct before the first tick. Otherwise a positive
            // ExpiredDate is shown as a fixed yyyy-MM-dd HH:mm date.
            if (info.ExpiredDate > 0 || info.ExpireSec > 0)
            {
                m_Obj_TimeCountDown.SetActive(true);
                if (info.ExpireSec > 0)
                {
                    m_Timer.ReStart();
                    OnTimeCountDown();
                }else if (info.ExpiredDate > 0)
                {
                    // ExpiredDate is passed to TimeFormat.GetDateTime as its decimal string.
                    string s = TimeFormat.GetDateTime(info.ExpiredDate.ToString()).ToString("yyyy-MM-dd HH:mm");
                    m_Txt_RemainTime.text = $"到期时间：{s}";
                   
                }
            }
            else
            {
                m_Obj_TimeCountDown.SetActive(false);
            }

            // The jewelry line is shown whenever info.Jewelry differs from string.Empty.
            if (info.Jewelry != string.Empty)
            {
                m_Txt_Jewelry.gameObject.SetActive(true);
                m_Txt_Jewelry.text = info.Jewelry;
            }
            else
            {
                m_Txt_Jewelry.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Writes one equipment attribute row and returns whether the row is shown. A value of 0 hides
    /// the row. With modify 0 the raw value is shown, for example 12. Otherwise the value is read
    /// against 100: 120 gives +20%, 85 gives -15%, and 100 gives 0%, because only positive results
    /// get a plus sign.
    /// </summary>
    private bool SetEquip(int value, TextMeshProUGUI tmp, GameObject _obj)
    {
        if (value != 0)
        {
            if (modify == 0)
            {
                tmp.text = value.ToString();
                _obj.SetActive(true);
            }
            else
            {
                int val = value - 100;
                tmp.text = val > 0 ? $"+{val}%" : $"{val}%";
                _obj.SetActive(true);
            }   
            return true;
        }
        else
        {
            _obj.SetActive(false);
            return false;
        }
    }
    /// <summary>
    /// Deferred close scheduled by Update. It clears the invoke id, then runs the hide callback and
    /// closes only if m_IsHide is still set, meaning no show event arrived during the wait.
    /// </summary>
    private void OnFrameCallback()
    {
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if (m_IsHide)
        {
            m_IsHide = false;
            m_HideCallback?.Invoke();
            Close();
        }
    }
    /// <summary>
    /// Does the outside-press checks only on the frame when the left button goes down while the
    /// panel object is active.
    /// </summary>
    protected override void Update()
    {
        if (gameObject.activeSelf && Input.GetMouseButtonDown(0))
        {
            // A press outside the main card schedules a close eight frames later. A new outside
            // press cancels the earlier invoke first, so at most one close is pending.
            if (!RectTransformUtility.RectangleContainsScreenPoint(m_Obj_Main.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
            {
                m_IsHide = true;
                if (m_TimeId != 0)
                {
                    Timer.KillInvoke(m_TimeId);
                }
                m_TimeId = Timer.AddFrameInvoke(8, OnFrameCallback);
            }
            // A press outside both the open submenu and its toggle button collapses the submenu.
            // Presses on the toggle are left to the button's own handler.
            if (m_Obj_EquipMore.activeSelf)
            {
                RectTransform panelRect = m_Obj_EquipMore.GetComponent<RectTransform>();
                RectTransform btnRect = m_Btn_EquipMore.GetComponent<RectTransform>();
                if (!RectTransformUtility.RectangleContainsScreenPoint(panelRect, Input.mousePosition, UIManager.UICamera) && !RectTransformUtility.RectangleContainsScreenPoint(btnRect, Input.mousePosition, UIManager.UICamera))
                {
                    m_Obj_EquipMore.SetActive(false);
                    m_EquipMoreUp.SetActive(true);
                    m_EquipMoreDown.SetActive(false);
                }
            }
            if (m_Obj_ItemMore.activeSelf)
            {
                RectTransform panelRect = m_Obj_ItemMore.GetComponent<RectTransform>();
                RectTransform btnRect = m_Btn_ItemMore.GetComponent<RectTransform>();
                if (!RectTransformUtility.RectangleContainsScreenPoint(panelRect, Input.mousePosition, UIManager.UICamera) && !RectTransformUtility.RectangleContainsScreenPoint(btnRect, Input.mousePosition, UIManager.UICamera))
                {
                    m_Obj_ItemMore.SetActive(false);
                    m_ItemMoreUp.SetActive(true);
                    m_ItemMoreDown.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Draws a card from config data alone for the item id. Action groups, the lock button and
    /// jewelry are hidden, and attributes appear as min~max ranges from the config. An unknown id
    /// returns at once and leaves the panel as it was; m_Info and m_Callback are not changed here.
    /// </summary>
    public void ShowTemplate(int id, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot, Action _hidecallback)
    {
        cfg.Item.ItemConfig _cfgItem = Manager<ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(id);
        if (_cfgItem == null)
        {
            return;
        }
        m_HideCallback = _hidecallback;
        m_Obj_ItemUse.SetActive(false);
        m_Obj_EquipUse.SetActive(false);
        m_Obj_Warehouse.SetActive(false);
        m_Obj_Type.SetActive(true);
        m_Obj_Durable.SetActive(true);
        RectTransform rect = m_Obj_Main.GetComponent<RectTransform>();
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.anchoredPosition = anchoredPosition;
        rect.pivot = pivot;
        // Config types below 23 count as equipment, which decides the corner label and whether the
        // attribute block is drawn.
        bool isEquip = _cfgItem.Type < 23;
        m_Txt_Name.text = _cfgItem.Secretname;
        m_Img_Quality.gameObject.SetActive(false);
        // The icon is loaded directly by image number, and the count text is cleared because a
        // template has no stack.
        Manager<ItemManager>.Instance.LoadSprite(m_Com_Item.m_Img_Icon, (uint)_cfgItem.Imagenumber);
        m_Com_RandomAttributes.collector.gameObject.SetActive(false);
        m_Com_Item.m_Txt_Num.text = "";
        // A two-handed item looks up its type row at Type plus 59; for example, Type 5 with
        // Bothhand 1 reads row 64. A missing row shows a fixed fallback text.
        int type = _cfgItem.Type;
        if (_cfgItem.Bothhand == 1)
        {
            type += 59;
        }
        cfg.Item.ItemTypeConfig _Type = Manager<ConfigManager>.Instance.GetTbItemTypeConfig().GetOrDefault(type);
        
        if (_Type == null)
        {
            m_Txt_Type.text = "未知";
        }
        else
        {
            m_Txt_Type.text = _Type.Name;
        }
        if (_cfgItem.Level > 0)
        {
            m_Obj_Level.SetActive(true);
            m_Txt_Level.text = _cfgItem.Level.ToString();
        }
        else
        {
            m_Obj_Level.SetActive(false);
        }
        // Same durability rule as SetData, using the config's minimum and maximum.
        if (_cfgItem.DurabilityMax == 0 || _cfgItem.DurabilityMax == -1)
        {
            m_Txt_Durable.text = "1/1";
        }
        else
        {
            m_Txt_Durable.text = $"{_cfgItem.DurabilityMin}/{_cfgItem.DurabilityMax}";
        }

        // Sources and memos follow the same rules as in SetData, read from the same config row.
        ShowSources(_cfgItem);
        m_Memos.Clear();   
        if (_cfgItem.Exp1 != 0)
        {
            cfg.Message.MsgConfig _cfgMsg = Manager<ConfigManager>.Instance.GetTbMsgConfig().GetOrDefault(_cfgItem.Exp1);
            if (_cfgMsg != null && !string.IsNullOrEmpty(_cfgMsg.Msg))
            {
                m_Memos.Add(_cfgMsg.Msg);
            }
        }
        if (_cfgItem.Exp2 != 0)
        {
            cfg.Message.MsgConfig _cfgMsg = Manager<ConfigManager>.Instance.GetTbMsgConfig().GetOrDefault(_cfgItem.Exp2);
            if (_cfgMsg != null && !string.IsNullOrEmpty(_cfgMsg.Msg))
            {
                m_Memos.Add(_cfgMsg.Msg);
            }
        }
        if (m_Memos.Count > 0)
        {
            m_Txt_Memo.text = m_Memos[0];
            m_MemoIndex = 0;
            m_Tran_MemoStatus.localScale = new Vector3(1, -1, 1);
        }
        m_Btn_Memo.gameObject.SetActive(m_Memos.Count > 0);
        m_Tran_MemoStatus.gameObject.SetActive(m_Memos.Count == 2);
        bool _hasStatus = false;
        m_Txt_Status.text = "";
        // Status labels come from config booleans here rather than from item flags. Both can show,
        // with the second appended.
        if (_cfgItem.Dropatlogout)
        {
            m_Txt_Status.text = "登出消失 ";
            _hasStatus = true;
        }
        if (_cfgItem.Vanishatdrop)
        {
            m_Txt_Status.text += "绑定道具 ";
            _hasStatus = true;
        }
        m_Txt_Status.gameObject.SetActive(_hasStatus);
        if (isEquip)
        {
            // SetAttr range rows take the place of SetEquip rows here. The flag tracks whether any
            // row is visible so that the block can hide when none is.
            m_Img_Label.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/img_jiaobiao01.png");
            _hasStatus = false;
            if (SetAttr(_cfgItem.AttackMin, _cfgItem.AttackMax, m_Com_ItemAttributes.m_Txt_AttackPower, m_Com_ItemAttributes.m_Obj_AttackPower))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.DefenceMin, _cfgItem.DefenceMax, m_Com_ItemAttributes.m_Txt_DefencePower, m_Com_ItemAttributes.m_Obj_DefencePower))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.AgilityMin, _cfgItem.AgilityMax, m_Com_ItemAttributes.m_Txt_Agility, m_Com_ItemAttributes.m_Obj_Agility))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.MagicMin, _cfgItem.MagicMax, m_Com_ItemAttributes.m_Txt_MagicPower, m_Com_ItemAttributes.m_Obj_MagicPower))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.RecoveryMin, _cfgItem.RecoveryMax, m_Com_ItemAttributes.m_Txt_Recovery, m_Com_ItemAttributes.m_Obj_Recovery))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.PoisonMin, _cfgItem.PoisonMax, m_Com_ItemAttributes.m_Txt_Poison, m_Com_ItemAttributes.m_Obj_Poison))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.SleepMin, _cfgItem.SleepMax, m_Com_ItemAttributes.m_Txt_Sleep, m_Com_ItemAttributes.m_Obj_Sleep))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.StoneMin, _cfgItem.StoneMax, m_Com_ItemAttributes.m_Txt_Stone, m_Com_ItemAttributes.m_Obj_Stone))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.DrunkMin, _cfgItem.DrunkMax, m_Com_ItemAttributes.m_Txt_Drunk, m_Com_ItemAttributes.m_Obj_Drunk))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.ConfusionMin, _cfgItem.ConfusionMax, m_Com_ItemAttributes.m_Txt_Confusion, m_Com_ItemAttributes.m_Obj_Confusion))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.AmnesiaMin, _cfgItem.AmnesiaMax, m_Com_ItemAttributes.m_Txt_Amnesia, m_Com_ItemAttributes.m_Obj_Amnesia))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.CriticalMin, _cfgItem.CriticalMax, m_Com_ItemAttributes.m_Txt_Critical, m_Com_ItemAttributes.m_Obj_Critical))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.CounterMin, _cfgItem.CounterMax, m_Com_ItemAttributes.m_Txt_Counter, m_Com_ItemAttributes.m_Obj_Counter))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.HitrateMin, _cfgItem.HitrateMax, m_Com_ItemAttributes.m_Txt_Hitrate, m_Com_ItemAttributes.m_Obj_Hitrate))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.AvoidMin, _cfgItem.AvoidMax, m_Com_ItemAttributes.m_Txt_Avoid, m_Com_ItemAttributes.m_Obj_Avoid))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.HpMin, _cfgItem.HpMax, m_Com_ItemAttributes.m_Txt_HP, m_Com_ItemAttributes.m_Obj_HP))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.FpMin, _cfgItem.FpMax, m_Com_ItemAttributes.m_Txt_MP, m_Com_ItemAttributes.m_Obj_MP))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.CharismaMin, _cfgItem.CharismaMax, m_Com_ItemAttributes.m_Txt_Charm, m_Com_ItemAttributes.m_Obj_Charm))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.AdmMin, _cfgItem.AdmMax, m_Com_ItemAttributes.m_Txt_Adm, m_Com_ItemAttributes.m_Obj_Adm))
            {
                _hasStatus = true;
            }
            if (SetAttr(_cfgItem.RssMin, _cfgItem.RssMax, m_Com_ItemAttributes.m_Txt_Rss, m_Com_ItemAttributes.m_Obj_Rss))
            {
                _hasStatus = true;
            }
            m_Com_ItemAttributes.collector.gameObject.SetActive(_hasStatus);
        }
        else
        {
            m_Img_Label.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/img_jiaobiao02.png");
            m_Com_ItemAttributes.collector.gameObject.SetActive(false);
        }
        
        m_Img_Label.SetNativeSize();
        m_Btn_Security.gameObject.SetActive(false);
        m_Txt_Jewelry.gameObject.SetActive(false);    
    }

    /// <summary>
    /// Lists where the item comes from (the config row's Resource ids, at most four) under the
    /// card; the list is hidden when the row names none.
    /// </summary>
    private void ShowSources(cfg.Item.ItemConfig cfgItem)
    {
        // A null config row counts as zero sources, which hides the list and all four rows.
        int count = cfgItem != null ? cfgItem.Resource.Count : 0;
        m_Obj_Resource.SetActive(count > 0);
        // The loop is bounded by the four rows, so Resource entries past the fourth are not shown.
        // Each shown row receives its source entry and the item id.
        for (int i = 0; i < m_ResourceItem.Length; i++)
        {
            if (i < count)
            {
                m_ResourceItem[i].Show(cfgItem.Resource[i], cfgItem.Id);
            }
            else
            {
                m_ResourceItem[i].Hide();
            }
        }
    }

    /// <summary>
    /// Handles a press on the lock button. When the selected player's lockFlag is 0, it opens
    /// SecurityCodePanel in mode 1 with index 0 and stops. Otherwise an item in state 0 is locked
    /// by sending a Proto_CS_Lock through RoleManager, and any other state opens SecurityCodePanel
    /// in mode 0 with the item index.
    /// </summary>
    private void OnClickSecurityCallback(int state, int haveIndex)
    {
        SecurityCodePanel _panel = UIManager.GetUIPanel<SecurityCodePanel>();
        if (PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.SelectPlayerUid).lockFlag == 0)
        {
            _panel.Open(PlayerDataHolder.SelectPlayerUid, 1, false, 0);
            return;
        }

        if (state == 0)
        {
            // The request carries the item index and the selected player's uid; no panel is opened
            // on this path.
            Proto_CS_Lock _CS_Lock = new Proto_CS_Lock();
            _CS_Lock.Type = "上锁道具";
            _CS_Lock.Index = haveIndex;
            _CS_Lock.KUid = PlayerDataHolder.SelectPlayerUid;
            Manager<RoleManager>.Instance.SendSecurityInfo(_CS_Lock);
        }
        else
        {
            _panel.Open(PlayerDataHolder.SelectPlayerUid, 0, false, haveIndex);
        }
    }

    /// <summary>
    /// Writes a min~max row and returns whether it is shown; the row is hidden when both bounds are
    /// 0. Positive numbers get a plus sign, and equal bounds are shown once. For example, 3 and 7
    /// give +3~+7, -2 and -2 give -2, and 0 and 4 give 0~+4.
    /// </summary>
    private bool SetAttr(int min, int max, TextMeshProUGUI text, GameObject obj)
    {
        bool _has = (min != 0 || max != 0);
        obj.SetActive(_has);
        string smin;
        if (min > 0)
        {
            smin = $"+{min}";
        }
        else
        {
            smin = $"{min}";
        }
        string smax;
        if (max > 0)
        {
            smax = $"+{max}";
        }
        else
        {
            smax = $"{max}";
        }

        if (min == max)
        {
            text.text = smin;
        }
        else
        {
            text.text = smin + "~" + smax;
        }
        return _has;
    }

    /// <summary>
    /// Recomputes the remaining seconds on each tick as m_Info.ExpireSec minus the server time. For
    /// example, 90061 seconds fills the four two-digit fields with 01, 01, 01, 01, and zero or less
    /// shows all zeros. D2 pads but does not cap, so 120 days prints as 120.
    /// </summary>
    private void OnTimeCountDown()
    {
        int servertime = TimeManager.GetServerTime();
        int timecount = m_Info.ExpireSec - servertime;
        if (timecount > 0)
        {
            TimeSpan span = TimeSpan.FromSeconds(timecount);
            m_Txt_RemainTime.text = "剩余时间：" + span.Days.ToString("D2") + "天" + span.Hours.ToString("D2")+ "小时" + span.Minutes.ToString("D2") + "分"+ span.Seconds.ToString("D2") + "秒";
        }
        else
        {
            m_Txt_RemainTime.text = string.Format("剩余时间：{0}天{1}小时{2}分{3}秒", 0,0,0,0);
        }
    }

    /// <summary>
    /// Searches the changed player's items for the one with the drawn index and redraws its lock
    /// button. Entries with null data are skipped.
    /// </summary>
    private void OnItemDataChanged(string uid)
    {
        foreach(ItemData b in PlayerDataHolder.GetItemDatasFromUid(uid))
        {
            if (b.data != null && b.data.Index == m_itemIndex)
            {
                RefreshLockState(b.data.Locked, m_itemIndex);
            }
        }
    }

    /// <summary>
    /// Shows the lock button with the unlock sprite when locked is 0 and the lock sprite otherwise.
    /// </summary>
    private void RefreshLockState(int locked, int index)
    {
        m_Btn_Security.gameObject.SetActive(true);
        m_Btn_Security.image.LoadSpriteFromProject(locked == 0 ? "Assets/Res/Art/UI/AtlasTex/Common_Moli/com_img_unlock.png" : "Assets/Res/Art/UI/AtlasTex/Common_Moli/com_img_lock1.png");
        // Listeners are cleared first so only one closure stays attached. The closure captures
        // locked and index from this call, so a press passes on the state from the latest refresh.
        m_Btn_Security.onClick.RemoveAllListeners();
        m_Btn_Security.onClick.AddListener(()=> 
        {
            OnClickSecurityCallback(locked,index);
        });
    }

    /// <summary>
    /// Sets the Use button title and the experience line from the item Type. Types 56, 57 and 58
    /// pick a title from Equip.AttackPower 0 or 1, and any other AttackPower keeps the previous
    /// title. All other types get the default title and hide the experience line.
    /// </summary>
    private void SetItemUseBtn(Proto_ItemData data)
    {
        if (data.Type == 56)
        {
            if (data.Equip.AttackPower == 0)
            {
                m_Btn_Use.Title.text = "采 集";

            }
            else if (data.Equip.AttackPower == 1)
            {
                m_Btn_Use.Title.text = "取消采集";
            }

            // For type 56, equal DefencePower and Agility override the title with the default. The
            // experience line shows the two values as DefencePower/Agility, for example 40/100.
            if (data.Equip.DefencePower == data.Equip.Agility)
            {
                m_Btn_Use.Title.text = "使 用";
            }

            m_Txt_petExpPool.gameObject.SetActive(true);
            m_Txt_petExpPool.text = $"经验：{data.Equip.DefencePower}/{data.Equip.Agility}";
        }
        else if (data.Type == 57)
        {
            if (data.Equip.AttackPower == 0)
            {
                m_Btn_Use.Title.text = "开 启";
            }
            else if (data.Equip.AttackPower == 1)
            {
                m_Btn_Use.Title.text = "关 闭";
            }
        }
        else if (data.Type == 58)
        {
            if (data.Equip.AttackPower == 0)
            {
                m_Btn_Use.Title.text = "开 启";
            }
            else if (data.Equip.AttackPower == 1)
            {
                m_Btn_Use.Title.text = "关 闭";
            }
        }else
        {
            m_Btn_Use.Title.text = "使 用";
            m_Txt_petExpPool.gameObject.SetActive(false);
        }
    }
}
