/*
 * Runs a backpack panel for one character at a time. InitGeneralObjects binds widgets from a
 * ReferenceCollector by fixed position and must run before OnShow, which uses those fields to wire
 * eight equipment slots, three bag filter toggles, an attribute grid and the extra-actions menu,
 * and subscribes to item and player data events. m_Uid is set only in OnChangeUid, which
 * m_Com_Mulit is given as its callback. Each click on an item leads to ShowTips, and the chosen
 * action comes back through OnClickItemCallback as an ItemManager request keyed by a string and
 * m_Uid. OnDestroy undoes the subscriptions and any pending frame timer.
 */
using System.Collections.Generic;
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BackPackPanel : UIPanel , IUIGeneral
{

/// <summary>
/// Returned unchanged by GetResPath.
/// </summary>
public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/backpackpanel.prefab";
    
    public string GetResPath()
    {
        return RESPATH;
    }
    #region UI通用变量

    /// <summary>
    /// When the object has no ReferenceCollector, nothing is bound and the existing fields keep
    /// their values.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector _collector = collectorObj.GetComponent<ReferenceCollector>();
        if(_collector != null)
        {
            this.InitGeneralObjects(_collector);
        }
    }

    public ReferenceCollector collector;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // ReferenceMap is read by position. Entries 0 to 39 must match the collector's order in
        // the prefab. A wrong type at a position gives null through the `as` cast, and a map
        // shorter than 40 entries throws IndexOutOfRangeException.
        Object[] objs = collector.ReferenceMap;

        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Obj_Default = objs[9] as GameObject;
        // Each composite widget gets a new wrapper that is initialised from its ExportUI entry.
        // ClearGeneralObjects later clears every wrapper before dropping it.
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
        m_Img_HealthyState = objs[11] as Image;
        m_Txt_HealthyState = objs[12] as TextMeshProUGUI;
        m_Img_DiaoHun = objs[13] as Image;
        m_Txt_DiaoHun = objs[14] as TextMeshProUGUI;
        m_Com_Character = new Com_Character();
        m_Com_Character.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_head = new Com_Item();
        m_Com_head.InitGeneralObjects(objs[16] as ExportUI);
        m_Com_ring = new Com_Item();
        m_Com_ring.InitGeneralObjects(objs[17] as ExportUI);
        m_Com_trinket = new Com_Item();
        m_Com_trinket.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_weapon2 = new Com_Item();
        m_Com_weapon2.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_weapon1 = new Com_Item();
        m_Com_weapon1.InitGeneralObjects(objs[20] as ExportUI);
        m_Com_cloth = new Com_Item();
        m_Com_cloth.InitGeneralObjects(objs[21] as ExportUI);
        m_Com_crystal = new Com_Item();
        m_Com_crystal.InitGeneralObjects(objs[22] as ExportUI);
        m_Com_boots = new Com_Item();
        m_Com_boots.InitGeneralObjects(objs[23] as ExportUI);
        m_Com_other = new Com_Item();
        m_Com_other.InitGeneralObjects(objs[24] as ExportUI);
        m_Txt_Tribe = objs[25] as TextMeshProUGUI;
        m_URollv_attributeScrollView = objs[26] as ScrollRect;
        m_Com_attrs = new Com_attrs();
        m_Com_attrs.InitGeneralObjects(objs[27] as ExportUI);
        m_Com_Back = new Com_Back();
        m_Com_Back.InitGeneralObjects(objs[28] as ExportUI);
        m_Btn_sort = objs[29] as CustomButton;
        m_Btn_More = objs[30] as CustomButton;
        m_Tog_All = objs[31] as CustomToggle;
        m_Tog_Equip = objs[32] as CustomToggle;
        m_Tog_Materials = objs[33] as CustomToggle;
        m_Obj_More = objs[34] as GameObject;
        m_Btn_OneKeyRepare = objs[35] as CustomButton;
        m_Btn_OnKeyAraisal = objs[36] as CustomButton;
        m_Btn_SellStone = objs[37] as CustomButton;
        m_Btn_PresonBank = objs[38] as CustomButton;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[39] as ExportUI);
    }

    /// <summary>
    /// Calls ClearGeneralObjects on each composite wrapper before nulling it. It must therefore
    /// follow a successful InitGeneralObjects, or the first wrapper call throws
    /// NullReferenceException.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        
        this.m_Btn_Background = null;
        this.m_Txt_Title = null;
        this.m_Btn_Close = null;
        this.m_Obj_TabList = null;
        this.m_Tog_Tab_1 = null;
        this.m_Tog_Tab_2 = null;
        this.m_Tog_Tab_3 = null;
        this.m_Tog_Tab_4 = null;
        this.m_Tog_Tab_5 = null;
        this.m_Obj_Default = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Img_HealthyState = null;
        this.m_Txt_HealthyState = null;
        this.m_Img_DiaoHun = null;
        this.m_Txt_DiaoHun = null;
        this.m_Com_Character.ClearGeneralObjects();
        this.m_Com_Character = null;
        this.m_Com_head.ClearGeneralObjects();
        this.m_Com_head = null;
        this.m_Com_ring.ClearGeneralObjects();
        this.m_Com_ring = null;
        this.m_Com_trinket.ClearGeneralObjects();
        this.m_Com_trinket = null;
        this.m_Com_weapon2.ClearGeneralObjects();
        this.m_Com_weapon2 = null;
        this.m_Com_weapon1.ClearGeneralObjects();
        this.m_Com_weapon1 = null;
        this.m_Com_cloth.ClearGeneralObjects();
        this.m_Com_cloth = null;
        this.m_Com_crystal.ClearGeneralObjects();
        this.m_Com_crystal = null;
        this.m_Com_boots.ClearGeneralObjects();
        this.m_Com_boots = null;
        this.m_Com_other.ClearGeneralObjects();
        this.m_Com_other = null;
        this.m_Txt_Tribe = null;
        this.m_URollv_attributeScrollView = null;
        this.m_Com_attrs.ClearGeneralObjects();
        this.m_Com_attrs = null;
        this.m_Com_Back.ClearGeneralObjects();
        this.m_Com_Back = null;
        this.m_Btn_sort = null;
        this.m_Btn_More = null;
        this.m_Tog_All = null;
        this.m_Tog_Equip = null;
        this.m_Tog_Materials = null;
        this.m_Obj_More = null;
        this.m_Btn_OneKeyRepare = null;
        this.m_Btn_OnKeyAraisal = null;
        this.m_Btn_SellStone = null;
        this.m_Btn_PresonBank = null;
        this.m_Currency.ClearGeneralObjects();
        this.m_Currency = null;
    }


    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public GameObject m_Obj_Default;
    public Com_Mulit m_Com_Mulit;
    public Image m_Img_HealthyState;
    public TextMeshProUGUI m_Txt_HealthyState;
    public Image m_Img_DiaoHun;
    public TextMeshProUGUI m_Txt_DiaoHun;
    public Com_Character m_Com_Character;
    public Com_Item m_Com_head;
    public Com_Item m_Com_ring;
    public Com_Item m_Com_trinket;
    public Com_Item m_Com_weapon2;
    public Com_Item m_Com_weapon1;
    public Com_Item m_Com_cloth;
    public Com_Item m_Com_crystal;
    public Com_Item m_Com_boots;
    public Com_Item m_Com_other;
    public TextMeshProUGUI m_Txt_Tribe;
    public ScrollRect m_URollv_attributeScrollView;
    public Com_attrs m_Com_attrs;
    public Com_Back m_Com_Back;
    public CustomButton m_Btn_sort;
    public CustomButton m_Btn_More;
    public CustomToggle m_Tog_All;
    public CustomToggle m_Tog_Equip;
    public CustomToggle m_Tog_Materials;
    public GameObject m_Obj_More;
    public CustomButton m_Btn_OneKeyRepare;
    public CustomButton m_Btn_OnKeyAraisal;
    public CustomButton m_Btn_SellStone;
    public CustomButton m_Btn_PresonBank;
    public Com_Currency m_Currency;

    #endregion

    /// <summary>
    /// Slot index kept between opening a discard or split number prompt and its DropItem or
    /// ApartItem callback.
    /// </summary>
    private int m_ItemIndex = 0;
    private Toggle[] page;
    /// <summary>
    /// Built in OnShow in the same order as equipType. Index i here, in equipType and in the first
    /// eight entries of the player's item list all refer to the same slot.
    /// </summary>
    private Com_Item[] equipLBtnList;
    private List<Com_attrs> attrObjList;
    private string[] equipType = new string[] { "head", "cloth", "weapon1", "weapon2", "boots", "ring", "trinket", "crystal" };
    /// <summary>
    /// Labels are handed to attrObjList by position in RefreshPlayerAttr. The 18 entries cover at
    /// most three rows of six attribute cells, and a fourth row would index past the end.
    /// </summary>
    private string[] attrs = new string[] { "攻击", "防御", "敏捷", "回复", "精神", "魔攻", "生命", "魔量", "必杀", "反击", "命中", "闪躲", "中毒", "昏睡", "石化", "醉酒", "混乱", "遗忘" };

    /// <summary>
    /// -1 means no equipment slot is highlighted. Otherwise it holds a 0 to 7 index into
    /// equipLBtnList.
    /// </summary>
    private int selectedEquipItem = -1;
    private GameObject upArrow;
    private GameObject downArrow;
    private List<ItemData> equipItemList;
    private List<ItemData> typeItemList;
    private MEventHandle eventHandle;
    /// <summary>
    /// 0 means no frame callback is pending. Any other value is the Timer id used to cancel it.
    /// </summary>
    private int m_TimeId = 0;
    private string m_Uid;
    private UICharacterEntity mCharacterEntity;

    /// <summary>
    /// The layer and repel settings go to UIPanel. The group id 511 is set after the base
    /// constructor runs.
    /// </summary>
    public BackPackPanel() : base(EUILayer.TopLayer, EUIRepelType.KuaFuBig,
            EUIRepelType.KuaFuBig | EUIRepelType.GuiDaoBig)
    {
        customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        // A new character entity is created on each show and destroyed in OnDestroy.
        mCharacterEntity = new UICharacterEntity(this.m_Com_Character.ToCharacterDisplyer());

        m_Txt_Title.text = "背 包";
        m_Btn_Close.onClick.AddListener(this.Close);
        m_Btn_Background.onClick.AddListener(this.Close);
        // This order differs from the field order in InitGeneralObjects. It must follow equipType
        // so that RefreshEquip's placeholder icon names and item indices line up with the right
        // widget.
        equipLBtnList = new Com_Item[8] { m_Com_head, m_Com_cloth, m_Com_weapon1, m_Com_weapon2, m_Com_boots, m_Com_ring, m_Com_trinket, m_Com_crystal };
        page = new Toggle[3] { m_Tog_All, m_Tog_Equip, m_Tog_Materials };
        attrObjList = new List<Com_attrs>();
        equipItemList = new List<ItemData>();
        typeItemList = new List<ItemData>();
        for (int index = 0; index < 8; index++)
        {
            Com_Item item = equipLBtnList[index];
            // A C# for loop shares one variable across iterations, so each closure captures this
            // per-iteration copy. Without it, every slot would see the final value 8.
            int tempIndex = index;
            item.Button.onClick = (_) =>
            {
                // When IsAdvancedVerSion is false, slot 7 moves the highlight there and calls
                // RoleManager.OpenCrystal instead of showing item tips. When it is true, slot 7
                // behaves like the other slots.
                if(tempIndex == 7)
                {
                    if (!Manager<LoginManager>.Instance.IsAdvancedVerSion)
                    {
                        if (selectedEquipItem != -1)
                        {
                            GameObject selectGameObject = equipLBtnList[selectedEquipItem].m_Obj_Select;
                            if (selectGameObject.activeSelf && selectedEquipItem != tempIndex)
                            {
                                selectGameObject.SetActive(false);
                            }
                        }
                        m_Com_Back.ClearSelect();
                        selectedEquipItem = tempIndex;
                        equipLBtnList[selectedEquipItem].m_Obj_Select.SetActive(true);
                        Manager<RoleManager>.Instance.OpenCrystal(m_Uid);
                    }
                    else
                    {
                        this.OnClickEuqipBtn(tempIndex);
                    }
                    return;
                }

                this.OnClickEuqipBtn(tempIndex);
            };

            // A double-click on slots 0 to 6 that hold an in-use item sends a REMOVE action and
            // then closes the item info view. Slot 7 and empty slots are ignored.
            item.Button.onDoubleClick = (obj) =>
            {
                if (tempIndex == 7)
                    return;
                ItemData itemInfo = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[tempIndex];
                if (itemInfo == null || itemInfo.useFlag == 0)
                {
                    return;
                }
                this.OnClickItemCallback(ITEM_INFO_CLICK_TYPE.REMOVE, tempIndex);
                Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
            };
        }

        // Each child row of the scroll content receives six clones of the m_Com_attrs template.
        // With three rows, 18 cells are appended in row order, so cell k lines up with attrs[k]. j
        // is only a counter and is never used as an index.
        for (int i = 0; i < m_URollv_attributeScrollView.content.childCount; i++)
        {
            Transform transform = m_URollv_attributeScrollView.content.GetChild(i);
            for (int j = i * 6; j < i * 6 + 6; j++)
            {
                GameObject obj = GameObject.Instantiate(m_Com_attrs.collector.gameObject, transform).gameObject;
                Com_attrs attr = new Com_attrs();
                attr.InitGeneralObjects(obj);
                attr.collector.gameObject.SetActive(true);
                this.attrObjList.Add(attr);
            }
        }

        // Both switching a toggle on and switching it off call RefreshItem, which shows the first
        // toggle that is on.
        for (int i = 0; i < page.Length; i++)
        {
            page[i].onValueChanged.AddListener((ison) =>
            {
                RefreshItem();
            });
        }
        // m_Com_other is not in equipLBtnList. Its click is set here to open RacePanel on the
        // current player's Tribe.
        m_Com_other.Button.onClick = (_) =>
        {
            RacePanel panel = UIManager.GetUIPanel<RacePanel>();
            PlayerData playerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);
            panel.Open(SHOW_VIEW_TYPE.VIEW_TYPE_TRIBE, playerData.Tribe);
        };
        m_Btn_sort.onClick.AddListener(this.OnSortBtnClick);
        m_Btn_More.onClick.AddListener(this.OnClickBtnMore);
        // Transform.Find returns null when the child is missing, and reading .gameObject on it
        // then throws.
        upArrow = m_Btn_More.transform.Find("ArrowUp").gameObject;
        downArrow = m_Btn_More.transform.Find("ArrowDown").gameObject;
        // Clicking the open menu's own Button flips the menu exactly as m_Btn_More does.
        m_Obj_More.GetComponent<Button>().onClick.AddListener(() =>
        {
            this.OnClickBtnMore();
        });
        m_Btn_OneKeyRepare.onClick.AddListener(this.OnOneKeyRepareBtnClick);
        m_Btn_OnKeyAraisal.onClick.AddListener(this.OnOneKeyAraisalBtnClick);
        m_Btn_SellStone.onClick.AddListener(this.OnClickSellStoneCallback);
        m_Btn_PresonBank.onClick.AddListener(this.OnClickPresonBackCallback);

        // The handle is kept so OnDestroy can remove this exact subscription. The two
        // PlayerDataHolder events are removed there as well.
        eventHandle = Manager<ItemManager>.Instance.OnEvent.Add(OnItemEventCallback);
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
        // OnChangeUid is the only writer of m_Uid, so no refresh in this panel has data until
        // m_Com_Mulit invokes it.
        m_Com_Mulit.Init(OnChangeUid, "", true);
    }


    /// <summary>
    /// Tears down in reverse of OnShow. Each attribute cell created in OnShow is cleared, the lists
    /// are dropped, and the event handlers are detached.
    /// </summary>
    protected override void OnDestroy()
    {
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
        for (int i = 0; i < this.attrObjList.Count; i++)
        {
            this.attrObjList[i].ClearGeneralObjects();
        }
        this.attrObjList.Clear();
        this.attrObjList = null;
        this.equipItemList.Clear();
        this.equipItemList = null;
        this.typeItemList.Clear();
        this.typeItemList = null;
        PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
        Manager<ItemManager>.Instance.OnEvent.Remove(eventHandle);
        // Cancels a pending batched refresh so OnFrameCallback cannot run after the lists have
        // been nulled.
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
    }

    /// <summary>
    /// The filtered lists are rebuilt before RefreshItem because pages 1 and 2 display
    /// equipItemList and typeItemList. The tribe label and currency also follow the new uid.
    /// </summary>
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        PlayerData playerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        m_Txt_Tribe.text = Manager<PetManager>.Instance.GetTribe(playerData.Tribe);
        this.RefreshItemList();
        this.RefreshEquip();
        this.RefreshItem();
        this.RefreshPlayerAttr();
        this.m_Currency.SetUid(m_Uid);
    }
    /// <summary>
    /// Runs once per batch. Resetting m_TimeId to 0 lets the next item change schedule a new
    /// refresh.
    /// </summary>
    private void OnFrameCallback()
    {
        this.RefreshItemList();
        this.RefreshEquip();
        this.RefreshItem();
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
    }
    /// <summary>
    /// Ignores changes for other characters. It refreshes attributes and the bag view but not the
    /// equipment slots or the filtered lists.
    /// </summary>
    public void OnPlayerDataChanged(string uid)
    {
        if (uid != m_Uid)
        {
            return;
        }
        this.RefreshPlayerAttr();
        this.RefreshItem();
    }
    public void OnItemDataChanged(string uid)
    {
        if (uid != m_Uid)
        {
            return;
        }
        // Batches changes. For example, three OnItemDataChanged calls within the five-frame window
        // schedule a single OnFrameCallback.
        if (m_TimeId == 0)
        {
            m_TimeId = Timer.AddFrameInvoke(5, OnFrameCallback);
        }
    }

    private void RefreshEquip()
    {
        // Entries 0 to 7 of the item list are equipment slots in equipType order, and later
        // entries are bag cells. The list must hold at least eight entries.
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        for (int i = 0; i < equipType.Length; i++)
        {
            var item = this.equipLBtnList[i];
            var itemData = itemDatas[i];
            // For an empty slot, the placeholder icon is built from the slot name, for example
            // index 2 gives com_img_base_weapon1.png. Texts are cleared, durability, use and
            // quality marks are hidden, and the frame is reset.
            if (itemData == null || itemData.useFlag == 0)
            {
                item.m_Img_Icon.LoadSpriteFromProject("Assets/Res/Art/UI/AtlasTex/Common_Moli/com_img_base_" + equipType[i] + ".png").SetNativeSize();
                item.m_Txt_Num.text = "";
                item.m_Txt_Name.text = "";
                item.m_Txt_Durability.gameObject.SetActive(false);
                item.m_Img_Durability.gameObject.SetActive(false);
                item.m_Obj_Use.gameObject.SetActive(false);
                item.m_Img_Quality.gameObject.SetActive(false);
                item.collector.GetComponent<Image>().LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Moli/com_img_box_icon_2.png");
            }
            else
            {
                item.SetData(itemDatas[i].data, true, false, true, true);
                // m_Obj_Use is shown when the item lacks the IS_EQUIP flag.
                bool hasFlag = itemDatas[i].data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_IS_EQUIP);
                item.m_Obj_Use.gameObject.SetActive(!hasFlag);
                item.RefreshDurability();
            }
        }
        mCharacterEntity.SetPlayerData(PlayerDataHolder.GetPlayerFromUid(m_Uid));
    }

    /// <summary>
    /// Page 0 shows the whole bag by uid, and click indices there are raw item-list indices. Pages
    /// 1 and 2 show the filtered lists, whose click indices are positions in those lists. When no
    /// toggle is on, the bag view is left unchanged.
    /// </summary>
    private void RefreshItem()
    {
        if (this.page[0].isOn)
        {
            this.m_Com_Back.SetData(m_Uid, this.OnClickBagBtn, null, -1, OnDoubleClickBag);
        }
        else if (this.page[1].isOn)
        {
            this.m_Com_Back.SetData(this.equipItemList, this.OnClickBagWithSort, m_Uid, OnDoubleClickSortBag);
        }
        else if (this.page[2].isOn)
        {
            this.m_Com_Back.SetData(this.typeItemList, this.OnClickBagWithSort,m_Uid, OnDoubleClickSortBag);
        }
    }


    /// <summary>
    /// Builds new lists on every call and skips the eight equipment entries. An in-use entry with
    /// Type below 23 goes to equipItemList, otherwise to typeItemList. For example, index 10 with
    /// Type 5 goes to the first list and index 11 with Type 30 to the second. Null entries and
    /// entries whose useFlag is not 1 are skipped.
    /// </summary>
    private void RefreshItemList()
    {
        equipItemList = new List<ItemData>();
        typeItemList = new List<ItemData>();
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        for (int i = 8; i < itemDatas.Count; i++)
        {
            if (itemDatas[i] != null && itemDatas[i].useFlag == 1 && itemDatas[i].data.Type < 23)
            {
                equipItemList.Add(itemDatas[i]);
            }
            if (itemDatas[i] != null && itemDatas[i].useFlag == 1 && itemDatas[i].data.Type >= 23)
            {
                typeItemList.Add(itemDatas[i]);
            }
        }
    }




    /// <summary>
    /// Requires attrObjList from OnShow. It also sets the health image and text from Injury and
    /// shows the penalty badge only when Penalty is positive.
    /// </summary>
    private void RefreshPlayerAttr()
    {
        for (int i = 0; i < attrObjList.Count; i++)
        {
            this.attrObjList[i].SetData(attrs[i], m_Uid);
        }

        PlayerData playerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);

        

        this.m_Img_HealthyState.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(playerData.Injury));
        this.m_Img_HealthyState.SetNativeSize();
        this.m_Txt_HealthyState.text = Manager<PetManager>.Instance.GetHealthyWord(playerData.Injury);

        if (playerData.Penalty > 0)
        {
            this.m_Img_DiaoHun.gameObject.SetActive(true);
            // For example, Penalty 3 produces text ending in ×3.
            this.m_Txt_DiaoHun.text = string.Format("掉魂×{0}", playerData.Penalty);
        }
        else
        {
            this.m_Img_DiaoHun.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Set by each click handler just before ShowTips. It decides which branch REPAIR takes in
    /// OnClickItemCallback.
    /// </summary>
    private bool isEquipBtnList;

    /// <summary>
    /// Moves the highlight to this slot, clears any bag selection, and shows tips for item-list
    /// entry index, which is the same slot.
    /// </summary>
    private void OnClickEuqipBtn(int index)
    {
        if (selectedEquipItem != -1)
        {
            GameObject selectGameObject = equipLBtnList[selectedEquipItem].m_Obj_Select;
            if (selectGameObject.activeSelf && selectedEquipItem != index)
            {
                selectGameObject.SetActive(false);
            }
        }
        selectedEquipItem = index;
        equipLBtnList[index].m_Obj_Select.SetActive(true);
        this.m_Com_Back.ClearSelect();
        ItemData iteminfo = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
        isEquipBtnList = true;
        ShowTips(iteminfo);
    }



    /// <summary>
    /// index is a raw item-list index from page 0. Any equipment highlight is removed and
    /// selectedEquipItem is reset. An index at or beyond itemGridNum requests another cell instead
    /// of showing tips.
    /// </summary>
    private void OnClickBagBtn(int index)
    {
        if (selectedEquipItem != -1)
        {
            GameObject selectGameObject = equipLBtnList[selectedEquipItem].m_Obj_Select;
            if (selectGameObject.activeSelf && selectedEquipItem != index)
            {
                selectGameObject.SetActive(false);
            }
            selectedEquipItem = -1;
        }
        if (index >= PlayerDataHolder.GetPlayerFromUid(m_Uid).itemGridNum)
        {
            AddItemCell();
            return;
        }
        ItemData iteminfo = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
        isEquipBtnList = false;
        ShowTips(iteminfo);
    }

    private void OnClickBagWithSort(int index)
    {
        if (selectedEquipItem != -1)
        {
            GameObject selectGameObject = equipLBtnList[selectedEquipItem].m_Obj_Select;
            if (selectGameObject.activeSelf && selectedEquipItem != index)
            {
                selectGameObject.SetActive(false);
            }
            selectedEquipItem = -1;
        }
        // A filtered-page position is offset by 8 before the itemGridNum check. For example, with
        // itemGridNum 28, index 20 gives 28 ≥ 28 and calls AddItemCell.
        if (index + 8 >= PlayerDataHolder.GetPlayerFromUid(m_Uid).itemGridNum)
        {
            AddItemCell();
            return;
        }
        
        // itemData stays null when the position lies past the active filtered list, and ShowTips
        // then does nothing.
        ItemData itemData = null;
        if (this.page[1].isOn)
        {
            if (index < this.equipItemList.Count)
            {
                itemData = this.equipItemList[index];
            }
        }
        else if (this.page[2].isOn)
        {
            if (index < this.typeItemList.Count)
            {
                itemData = this.typeItemList[index];
            }
        }
        isEquipBtnList = false;
        ShowTips(itemData);
    }

    /// <summary>
    /// A bag double-click uses the item only when it is in use, carries the APPRAISAL flag, and has
    /// Type below 23 or TypeUseFlag set. The USE request carries the raw index.
    /// </summary>
    private void OnDoubleClickBag(int index)
    {
        if (index >= PlayerDataHolder.GetPlayerFromUid(m_Uid).itemGridNum)
        {
            return;
        }
        ItemData itemInfo = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
        if (itemInfo == null || itemInfo.useFlag == 0)
        {
            return;
        }

        if (!itemInfo.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL))
        {
            return;
        }
        if (itemInfo.data.Type < 23 || (itemInfo.data.Type >= 23 && itemInfo.data.TypeUseFlag))
        {
            this.OnClickItemCallback(ITEM_INFO_CLICK_TYPE.USE, index);
            Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
        }
    }

    private void OnDoubleClickSortBag(int index)
    {
        if (index >= PlayerDataHolder.GetPlayerFromUid(m_Uid).itemGridNum)
        {
            return;
        }
        ItemData itemInfo = null;
        if (this.page[1].isOn)
        {
            if (index < this.equipItemList.Count)
            {
                itemInfo = this.equipItemList[index];
            }
        }
        else if (this.page[2].isOn)
        {
            if (index < this.typeItemList.Count)
            {
                itemInfo = this.typeItemList[index];
            }
        }
        if (itemInfo == null || itemInfo.useFlag == 0)
        {
            return;
        }

        if (!itemInfo.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL))
        {
            return;
        }
        if (itemInfo.data.Type < 23 || (itemInfo.data.Type >= 23 && itemInfo.data.TypeUseFlag))
        {
            // Sends the item's own data.Index rather than its list position, so the request names
            // the actual slot.
            this.OnClickItemCallback(ITEM_INFO_CLICK_TYPE.USE, itemInfo.data.Index);
            Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
        }
    }

    /// <summary>
    /// Does nothing for null or unused entries. Equipment slots (Index below 8) place the info view
    /// at x 268 and bag items at x -252.4, both with centred anchor and pivot.
    /// </summary>
    private void ShowTips(ItemData iteminfo)
    {
        if (iteminfo != null && iteminfo.useFlag == 1)
        {
            Vector2 position = Vector2.zero;
            if (iteminfo.data.Index < 8)
            {
                position = new Vector2(268, 0);
            }
            else
            {
                position = new Vector2(-252.4f, 0);
            }
            Manager<ItemManager>.Instance.ShowItem(iteminfo.data, position,
                new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f),
                 ITEM_INFO_PANEL_TYPE.BACKPACK, OnClickItemCallback);
        }
    }

    /// <summary>
    /// index is an item-list slot index. Every branch except REPAIR acts the same whether the click
    /// came from an equipment slot or the bag.
    /// </summary>
    private void OnClickItemCallback(ITEM_INFO_CLICK_TYPE type, int index)
    {
        switch (type)
        {
            case ITEM_INFO_CLICK_TYPE.USE:
                Manager<ItemManager>.Instance.SendUseItem(PlayerDataHolder.location.x, PlayerDataHolder.location.y, index
                    , m_Uid);
                break;
            case ITEM_INFO_CLICK_TYPE.DISCARD:
                {
                    ItemData itemInfo = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
                    // The number prompt allows up to the full Pile and starts at Pile. m_ItemIndex
                    // remembers the slot for DropItem.
                    if (itemInfo == null || itemInfo.useFlag == 0 || itemInfo.data.Pile < 1)
                    {
                        return;
                    }
                    m_ItemIndex = index;
                    string info = "确认丢弃" + itemInfo.data.Name + "?请选择丢弃数量";
                    Manager<NotifyManager>.Instance.ShowSelectNum(info, "丢弃道具", "丢弃数量", itemInfo.data.Pile, DropItem, "", "", itemInfo.data.Pile.ToString());
                }
                break;
            case ITEM_INFO_CLICK_TYPE.SPLIT:
                {
                    ItemData itemInfo = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
                    if (itemInfo == null || itemInfo.useFlag == 0 || itemInfo.data.Pile < 1)
                    {
                        return;
                    }
                    // Splitting needs at least two in the stack. The prompt's maximum is Pile - 1
                    // with a default of 1, so Pile 5 gives a maximum of 4.
                    if (itemInfo.data.Pile < 2)
                    {
                        Manager<NotifyManager>.Instance.Tip("只有1个道具，无法拆分");
                        return;
                    }
                    m_ItemIndex = index;
                    string info = "确认拆分" + itemInfo.data.Name + "?";
                    Manager<NotifyManager>.Instance.ShowSelectNum(info, "拆分道具", "拆分数量", itemInfo.data.Pile - 1, ApartItem, "", "", "1");
                }
                break;
            case ITEM_INFO_CLICK_TYPE.REMOVE:
                {
                    // A result of 0 is treated as no free bag cell. A tip is shown and no move is
                    // sent.
                    int pos = Manager<ItemManager>.Instance.GetFirtEmptyCell(m_Uid);
                    if (pos == 0)
                    {
                        Manager<NotifyManager>.Instance.Tip("背包已满，无法卸下装备");
                        return;
                    }
                    Manager<ItemManager>.Instance.SendItemMove(index, pos, m_Uid);
                }
                break;
            case ITEM_INFO_CLICK_TYPE.APPRAISAL:
                Manager<MakeManager>.Instance.Open(MakeViewType.Identify, index);
                Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
                break;
            case ITEM_INFO_CLICK_TYPE.REPAIR:
                // Repair from an equipment slot sends a direct request. Repair from the bag opens
                // the MakeManager repair view and closes the item info view.
                if(isEquipBtnList)
                    Manager<ItemManager>.Instance.SendRepairOneMessage(index, m_Uid);
                else
                {
                    Manager<MakeManager>.Instance.Open(MakeViewType.Repair, index);
                    Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
                }
                break;
            case ITEM_INFO_CLICK_TYPE.COMPOUND:
                Manager<ItemManager>.Instance.SendPetUpStarMessage("升星卡合成", index, m_Uid);
                break;
            // PUTIN and TAKEOUT have no handling in this panel.
            case ITEM_INFO_CLICK_TYPE.PUTIN:
            case ITEM_INFO_CLICK_TYPE.TAKEOUT:
                break;
            default:
                break;
        }
    }

    private void DropItem(int num)
    {
        Manager<ItemManager>.Instance.SendBackPackMessage("丢弃道具", m_ItemIndex, num, m_Uid);
    }
    private void ApartItem(int num)
    {
        // Checks for a free cell again when the split is confirmed, because the prompt stays open
        // while the bag can change.
        if (Manager<ItemManager>.Instance.GetFirtEmptyCell(m_Uid) == 0)
        {
            Manager<NotifyManager>.Instance.Tip("背包已满，无法拆分");
            return;
        }
        Manager<ItemManager>.Instance.SendBackPackMessage("拆分道具", m_ItemIndex, num, m_Uid);
    }


    /// <summary>
    /// Sends a backpack request with only a key and m_Uid.
    /// </summary>
    private void OnSortBtnClick()
    {
        Manager<ItemManager>.Instance.SendBackPackMessage("整理背包", m_Uid);
    }

    /// <summary>
    /// Sends the request, then flips the extra-actions menu through OnClickBtnMore.
    /// </summary>
    private void OnOneKeyRepareBtnClick()
    {
        Manager<ItemManager>.Instance.SendBackPackMessage("获取一键修理价格", m_Uid);
        this.OnClickBtnMore();
    }

    private void OnOneKeyAraisalBtnClick()
    {
        Manager<ItemManager>.Instance.SendBackPackMessage("获取一键鉴定价格", m_Uid);
        this.OnClickBtnMore();
    }



    /// <summary>
    /// Called when a click lands at or beyond itemGridNum.
    /// </summary>
    private void AddItemCell()
    {
        Manager<ItemManager>.Instance.SendBackPackMessage("增加道具栏", m_Uid);
    }

    /// <summary>
    /// Only BACKPACK_MESSAGE with the first pack Type rebuilds the filtered lists. The other listed
    /// pack types and all other event types take no action.
    /// </summary>
    private void OnItemEventCallback(ITEM_TYPE_EVENT type, object data)
    {
        switch (type)
        {
            case ITEM_TYPE_EVENT.BACKPACK_MESSAGE:
                {
                    Proto_SC_Backpack pack = data as Proto_SC_Backpack;
                    switch (pack.Type)
                    {
                        case "格子更新":
                            RefreshItemList();
                            break;
                        case "选择对象数据":
                            break;
                        case "获取道具栏价格":
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Flips the menu and both arrows, then picks which buttons to show. On IsAdvancedVerSion with
    /// PlayCardTime still ahead of server time, the sell-stone and bank buttons show. In every
    /// other case the repair and appraisal buttons show.
    /// </summary>
    private void OnClickBtnMore()
    {
        m_Obj_More.SetActive(!m_Obj_More.activeSelf);
        upArrow.SetActive(!upArrow.activeSelf);
        downArrow.SetActive(!downArrow.activeSelf);
        if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
        {
            if(PlayerDataHolder.GetPlayerFromUid(m_Uid).PlayCardTime - TimeManager.GetServerTime() > 0)
            {
                m_Btn_OneKeyRepare.gameObject.SetActive(false);
                m_Btn_OnKeyAraisal.gameObject.SetActive(false);
                m_Btn_SellStone.gameObject.SetActive(true);
                m_Btn_PresonBank.gameObject.SetActive(true);
            }
            else
            {
                m_Btn_OneKeyRepare.gameObject.SetActive(true);
                m_Btn_OnKeyAraisal.gameObject.SetActive(true);
                m_Btn_SellStone.gameObject.SetActive(false);
                m_Btn_PresonBank.gameObject.SetActive(false);
            }
           
        }
        else
        {
            m_Btn_OneKeyRepare.gameObject.SetActive(true);
            m_Btn_OnKeyAraisal.gameObject.SetActive(true);
            m_Btn_SellStone.gameObject.SetActive(false);
            m_Btn_PresonBank.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the activity request, then flips the menu and arrows without changing which buttons
    /// are visible.
    /// </summary>
    private void OnClickSellStoneCallback()
    {
        Manager<ActivityManager>.Instance.SendActivity("远程出售魔石", m_Uid);
        m_Obj_More.SetActive(!m_Obj_More.activeSelf);
        upArrow.SetActive(!upArrow.activeSelf);
        downArrow.SetActive(!downArrow.activeSelf);
    }

    /// <summary>
    /// Same flow as OnClickSellStoneCallback with a different activity key.
    /// </summary>
    private void OnClickPresonBackCallback()
    {
        Manager<ActivityManager>.Instance.SendActivity("远程个人仓库", m_Uid);
        m_Obj_More.SetActive(!m_Obj_More.activeSelf);
        upArrow.SetActive(!upArrow.activeSelf);
        downArrow.SetActive(!downArrow.activeSelf);
    }
}
