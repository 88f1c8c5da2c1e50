/*
 * A pop-up item picker for one character's inventory, identified by a uid. Open stores the
 * caller's callback, condition check, anchoring and options. It then either refreshes a panel that
 * is already shown or opens it. OnShow wires the six equipment slots, the confirm button and the
 * close events, and RefreshUI binds the Com_Back list and, in equip mode, fills the slots from
 * PlayerDataHolder. A click on a list entry or on a slot goes through OnClickItems, which records
 * the chosen bag index, shows item details beside the panel and retitles the confirm button;
 * confirm passes that index to the callback, and a press outside the panel closes it after a timer
 * delay.
 */
using System;
using System.Collections.Generic;
using BELVERIO;
using UnityEngine;
using UnityEngine.UI;
using cfg.Pet;
using cfg.Item;
using cfg.mapdungeon;
using TMPro;
using cfg.Role;

public class ItemSelectPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = ART.RES_PATH_PREFABS_UI_PANELS + "itemselectpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public GameObject m_Obj_Equip;
    public Com_Item m_Com_Item1;
    public Com_Item m_Com_Item2;
    public Com_Item m_Com_Item3;
    public Com_Item m_Com_Item4;
    public Com_Item m_Com_Item5;
    public Com_Item m_Com_Item6;
    public Com_Back m_Com_Back;
    public CustomButton m_Btn_Confirm;
    /// <summary>
    /// Placeholder sprite names, matched by position with m_EquipIndexs: slot i shows bag entry
    /// m_EquipIndexs[i]. For example, slot 1 shows bag index 5 with the ring placeholder.
    /// </summary>
    private string[] m_EquipTypes = new string[] {"com_img_base_head","com_img_base_ring","com_img_base_trinket", "com_img_base_cloth","com_img_base_weapon1","com_img_base_weapon2" };
    /// <summary>
    /// Maps slot position (0–5) to bag index. RefreshUI and OnClickItem both translate through this
    /// array, so reordering it changes which item each slot shows and selects.
    /// </summary>
    private int[] m_EquipIndexs = new int[] { 0, 5, 6, 1, 2, 3 };
    private System.Action<int> m_Callback;
    private string m_Uid;
    /// <summary>
    /// The selected bag index, or -1 for none. OnClickConfirm invokes the callback only when it is
    /// above -1.
    /// </summary>
    private int m_Index;
    private RectTransform m_Main;
    private RectTransform m_Equip;
    private Vector2 m_AnchoredPosition;
    private Vector2 m_AnchorMin;
    private Vector2 m_AnchorMax;
    private Func<int, bool> m_Conditioncallback;
    private string m_Name;
    /// <summary>
    /// Set by a press outside the panel. While it is true, Open returns at once. OnTimeCallback
    /// closes the panel and resets it, and OnDestroy also resets it.
    /// </summary>
    private bool m_IsHideFlag;
    /// <summary>
    /// Handle of the pending close timer; 0 means none is pending.
    /// </summary>
    private int m_TimeId;
    private bool m_IsEquip;
    private Com_Item[] m_ComItems;
    private bool m_isChangeBtnName;

    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// ReferenceMap slots: 0 main area, 1 equip area, 2–7 the six slots, 8 the Com_Back list, 9 the
    /// confirm button. Fresh Com_Item and Com_Back wrappers are created on each init.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objArray = collector.ReferenceMap;
        m_Obj_Main = objArray[0] as GameObject;
        m_Obj_Equip = objArray[1] as GameObject;
        m_Com_Item1 = new Com_Item();
        m_Com_Item1.InitGeneralObjects(objArray[2] as ExportUI);
        m_Com_Item2 = new Com_Item();
        m_Com_Item2.InitGeneralObjects(objArray[3] as ExportUI);
        m_Com_Item3 = new Com_Item();
        m_Com_Item3.InitGeneralObjects(objArray[4] as ExportUI);
        m_Com_Item4 = new Com_Item();
        m_Com_Item4.InitGeneralObjects(objArray[5] as ExportUI);
        m_Com_Item5 = new Com_Item();
        m_Com_Item5.InitGeneralObjects(objArray[6] as ExportUI);
        m_Com_Item6 = new Com_Item();
        m_Com_Item6.InitGeneralObjects(objArray[7] as ExportUI);
        m_Com_Back = new Com_Back();
        m_Com_Back.InitGeneralObjects(objArray[8] as ExportUI);
        m_Btn_Confirm = objArray[9] as CustomButton;
    }
    /// <summary>
    /// Each sub-component is cleared before its reference is dropped, so its own widget references
    /// are released too.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_Main = null;
        m_Obj_Equip = null;
        m_Com_Item1.ClearGeneralObjects();
        m_Com_Item1 = null;
        m_Com_Item2.ClearGeneralObjects();
        m_Com_Item2 = null;
        m_Com_Item3.ClearGeneralObjects();
        m_Com_Item3 = null;
        m_Com_Item4.ClearGeneralObjects();
        m_Com_Item4 = null;
        m_Com_Item5.ClearGeneralObjects();
        m_Com_Item5 = null;
        m_Com_Item6.ClearGeneralObjects();
        m_Com_Item6 = null;
        m_Com_Back.ClearGeneralObjects();
        m_Com_Back = null;
        m_Btn_Confirm = null;
    }
    public ItemSelectPanel() : base(EUILayer.UIPop)
    {
    }

    /// <summary>
    /// Opens the picker at the centre of the screen.
    /// </summary>
    public void Open(string uid, string btnname, Action<int> _callback, Func<int, bool> _conditioncallback)
    {
        // Equal min and max anchors at 0.5 with a zero offset put the main area at the parent's
        // centre. The index defaults to -1, so nothing is preselected.
        Vector2 center = new Vector2(0.5f, 0.5f);
        Open(uid, btnname, _callback, _conditioncallback, Vector2.zero, center, center);
    }

    /// <summary>
    /// index preselects a bag index (-1 for none). isequip shows the six-slot equipment area.
    /// ischangeBtnName lets item clicks retitle the confirm button.
    /// </summary>
    public void Open(string uid, string btnname, Action<int> _callback, Func<int, bool> _conditioncallback, Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, int index = -1, bool isequip = false, bool ischangeBtnName = true)
    {
        // While an outside-press close is pending, new requests are ignored until the flag is
        // reset.
        if (m_IsHideFlag) { return; }
        m_IsEquip = isequip;
        m_Index = index;
        m_Name = btnname;
        m_Uid = uid;
        m_Callback = _callback;
        m_Conditioncallback = _conditioncallback;
        m_AnchoredPosition = anchoredPosition;
        m_AnchorMin = anchorMin;
        m_AnchorMax = anchorMax;
        m_IsHideFlag = false;
        m_isChangeBtnName = ischangeBtnName;
        // A panel that is already shown gets the new arguments through RefreshUI directly;
        // otherwise the base Open() is used to show it.
        if (eUIState == EUIState.Show)
        {
            RefreshUI();
        }
        else
        {
            Open();
        }
    }
    protected override void OnShow()
    {
        // The RectTransforms are cached here because RefreshUI and the outside-press test in
        // Update use them.
        m_Equip = m_Obj_Equip.GetComponent<RectTransform>();
        m_Main= m_Obj_Main.GetComponent<RectTransform>();
        m_Btn_Confirm.onClick.AddListener(OnClickConfirm);
        // Both subscriptions lead to CloseSelf: OnEvent does so for SHOW_AUTO_UI with a true
        // payload, and OnScreenEffectEvent does so for BATTLE_OUT_FRONT.
        TrustEventHandle(Manager<BattleManager>.Instance.OnEvent.Add(OnEvent));
        TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent));
        m_ComItems = new Com_Item[6];
        m_ComItems[0] = m_Com_Item1;
        m_ComItems[1] = m_Com_Item2;
        m_ComItems[2] = m_Com_Item3;
        m_ComItems[3] = m_Com_Item4;
        m_ComItems[4] = m_Com_Item5;
        m_ComItems[5] = m_Com_Item6;
        // Each slot's button gets SignInt set to its position, so the shared click lambda can tell
        // the slots apart. Slots start empty until RefreshUI fills them.
        for (int i = 0; i < m_ComItems.Length; i++)
        {
            m_ComItems[i].Button.SignInt = i;
            m_ComItems[i].Button.onClick = (go) =>
            {
                OnClickItem(go.GetComponent<PointerClickListener>());
            };
            m_ComItems[i].SetEmpty();
        }
        RefreshUI();
        NeedUpdate = true;
    }
    protected override void OnDestroy()
    {
        // Resets the selection and the callback and cancels any pending close timer. The hide flag
        // is cleared so the next Open is not ignored.
        m_ComItems = null;
        m_Index = -1;
        m_Uid = "";
        m_Callback = null;
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
        m_IsHideFlag = false;
    }
    void OnEvent(BATTLE_TYPE_EVENT type, object _obj)
    {
        if(type == BATTLE_TYPE_EVENT.SHOW_AUTO_UI)
        {
            // The payload is cast straight to bool, so this event must carry a boxed bool.
            if ((bool)_obj)
            {
                CloseSelf();
            }
            
        }
    }
    void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        switch (type)
        {
            case SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT:
                CloseSelf();
                break;
        }
    }
     /// <summary>
     /// Translates the slot position to a bag index before selecting. It then hides the highlight
     /// that Com_Back currently tracks and makes this slot's select object the tracked one, so only
     /// one highlight is visible across the list and the slots.
     /// </summary>
     void OnClickItem(PointerClickListener p)
    { 
        int index = p.SignInt;
        OnClickItems(m_EquipIndexs[index]);
        if (m_Com_Back.Obj_Select != null)
        {
            m_Com_Back.Obj_Select.SetActive(false);
        }
        m_Com_Back.Obj_Select = m_ComItems[index].m_Obj_Select;
        m_Com_Back.Obj_Select.SetActive(true);
    }
    void OnTimeCallback()
    {
        // Kills the timer and zeroes the handle before checking the flag, so a later outside press
        // starts a new timer.
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if (m_IsHideFlag)
        {
            m_IsHideFlag = false;
            CloseSelf();
        }
    }
    /// <summary>
    /// The title is reset to "关 闭" first, so a custom name from Open overrides it and otherwise any
    /// title left from an earlier selection is replaced. In equip mode slot i reads bag entry
    /// m_EquipIndexs[i], so the list must hold at least 7 entries. Occupied entries render as items
    /// with durability, and slots 4 and 5 (bag indices 2 and 3) get UseFlag true. Empty entries
    /// show the placeholder sprite and hide their text and durability.
    /// </summary>
    void RefreshUI()
    {
        m_Btn_Confirm.Title.text = "关 闭";
        m_Main.anchorMin = m_AnchorMin;
        m_Main.anchorMax = m_AnchorMax;
        m_Main.anchoredPosition = m_AnchoredPosition;
        m_Com_Back.ClearSelect();
        // Com_Back gets OnClickItems as its click handler, so list clicks and slot clicks share
        // one selection path. m_Index is passed as the preselected index.
        m_Com_Back.SetData(m_Uid, OnClickItems, m_Conditioncallback, m_Index);
        if (!string.IsNullOrEmpty(m_Name))
        {
            m_Btn_Confirm.Title.text = m_Name;
        }
        if (m_IsEquip)
        {
            m_Obj_Equip.SetActive(true);
            List<ItemData> allitem = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
            for (int i = 0; i < m_EquipIndexs.Length; i++)
            {
                ItemData itemData = allitem[m_EquipIndexs[i]];
                if (itemData != null && itemData.useFlag == ((int)HERO_BAG_GRID_STATE.HAS_ITEM))
                {
                    m_ComItems[i].SetData(itemData, true, false, true);
                    m_ComItems[i].RefreshDurability();
                    m_ComItems[i].UseFlag = (i == 4 || i == 5);
                }
                else
                {
                    m_ComItems[i].m_Img_Icon.enabled = true;
                    m_ComItems[i].m_Img_Icon.LoadSpriteFromProject(ART.RES_PATH_ART_UI_ATLASTEX_COMMON_MOLI + m_EquipTypes[i] + ".png").SetNativeSize();
                    m_ComItems[i].m_Txt_Num.text = "";
                    m_ComItems[i].m_Txt_Name.text = "";
                    m_ComItems[i].m_Txt_Durability.gameObject.SetActive(false);
                    m_ComItems[i].m_Img_Durability.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_Obj_Equip.SetActive(false);
        }
    }
    void OnClickConfirm()
    {
        // With nothing selected (-1) confirm only closes. Otherwise the callback receives the bag
        // index, not the slot position.
        if (m_Index > -1)
        {
            m_Callback?.Invoke(m_Index);
        }
        CloseSelf();
    }
    public void CloseSelf()
    {
        // The shared closing step for confirm, outside presses and battle events. It dispatches
        // EXIT_ITEMINFO on ItemManager's event and then closes.
        Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
        Close();
    }
    /// <summary>
    /// index is a bag index. Only an occupied entry can be selected. It becomes m_Index, and its
    /// details are shown 568 units left of the panel in equip mode or 456 otherwise, with the same
    /// anchors; a panel at x=0 in equip mode shows details at x=-568. Clicking an empty entry
    /// clears the selection only when retitling is on, so with ischangeBtnName false the previous
    /// m_Index is kept.
    /// </summary>
    void OnClickItems(int index)
    {
        List<ItemData> allItem = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        if (allItem[index].useFlag == ((int)HERO_BAG_GRID_STATE.HAS_ITEM))
        {
            bool isFlag = false;
            m_Index = index;
            if (m_IsEquip)
            {
                Vector2 anchoredPosition = new Vector2(m_AnchoredPosition.x - 568, m_AnchoredPosition.y);
                Manager<ItemManager>.Instance.ShowItem(allItem[index].data, anchoredPosition, m_AnchorMin, m_AnchorMax);
            }
            else
            {
                Vector2 anchoredPosition = new Vector2(m_AnchoredPosition.x - 456, m_AnchoredPosition.y);
                Manager<ItemManager>.Instance.ShowItem(allItem[index].data, anchoredPosition, m_AnchorMin, m_AnchorMax);
            }
            if (m_isChangeBtnName)
            {
                // With no custom name and a condition check present, the check decides: a failing
                // item gets "关 闭", and a passing item gets a title by item kind. If a custom name
                // was given or there is no check, isFlag stays false and the block below picks the
                // title by item kind alone, replacing the custom name.
                if (string.IsNullOrEmpty(m_Name) && m_Conditioncallback != null)
                {
                    if (m_Conditioncallback(index))
                    {
                        if (Manager<ItemManager>.Instance.IsEquip(allItem[index].data))
                        {
                            // Equipment below ARTI_BAG_START shows "卸 下" only for the weapon and
                            // body slots and "关 闭" for the other slots. Equipment at or beyond
                            // ARTI_BAG_START shows "装 备", and any other item shows "使 用".
                            if (index < (int)EQUIP_HERO_SLOT_TYPE.ARTI_BAG_START)
                            {
                                m_Btn_Confirm.Title.text = (index == (int)EQUIP_HERO_SLOT_TYPE.EQUIP_WEAPON || index == (int)EQUIP_HERO_SLOT_TYPE.EQUIP_BODY)
                                    ? "卸 下"
                                    : "关 闭";
                                isFlag = true;
                            }
                            else
                            {
                                m_Btn_Confirm.Title.text = "装 备";
                                isFlag = true;
                            }
                        }
                        else
                        {
                            m_Btn_Confirm.Title.text = "使 用";
                            isFlag = true;
                        }
                    }
                    else
                    {
                        m_Btn_Confirm.Title.text = "关 闭";
                        isFlag = true;
                    }
                }
                if (!isFlag)
                {
                    if (Manager<ItemManager>.Instance.IsEquip(allItem[index].data))
                    {
                        if (index < (int)EQUIP_HERO_SLOT_TYPE.ARTI_BAG_START)
                        {
                            m_Btn_Confirm.Title.text = (index == (int)EQUIP_HERO_SLOT_TYPE.EQUIP_WEAPON || index == (int)EQUIP_HERO_SLOT_TYPE.EQUIP_BODY)
                                ? "卸 下"
                                : "关 闭";
                        }
                        else
                        {
                            m_Btn_Confirm.Title.text = "装 备";
                        }
                    }
                    else
                    {
                        m_Btn_Confirm.Title.text = "使 用";
                    }
                }
            }
        }
        else
        {
            if (m_isChangeBtnName)
            {
                // An empty entry drops the selection, so confirm will only close.
                m_Index = -1;
                m_Btn_Confirm.Title.text = "关 闭";
            }   
        }
    }
    protected override void Update()
    {
        if (gameObject.activeSelf)
        {
            // On a left press outside both the main and equip rects, tested with the UI camera,
            // the panel is marked for hiding. Any running timer is killed and a new one started,
            // so repeated outside presses push the close back instead of stacking timers.
            if (Input.GetMouseButtonDown(0))
            {
                if (!RectTransformUtility.RectangleContainsScreenPoint(m_Main, Input.mousePosition, UIManager.UICamera) && !RectTransformUtility.RectangleContainsScreenPoint(m_Equip, Input.mousePosition, UIManager.UICamera))
                {
                    m_IsHideFlag = true;
                    if (m_TimeId != 0)
                    {
                        Timer.KillInvoke(m_TimeId);
                    }
                    m_TimeId = Timer.AddTimeInvoke(GlobalDefine.HideTime, OnTimeCallback);
                }
            }
        }
    }
}
