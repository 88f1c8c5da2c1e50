/*
 * Runs a full-screen crafting panel with five tabs: making items from recipes, repairing,
 * identifying, gem wash and upgrade, and an intensify child panel. InitGeneralObjects binds every
 * widget by position from a ReferenceCollector; OnShow then calls Init to wire listeners and
 * subscribe to MakeManager events, and Com_Mulit's character callback (OnChangeUid) stores the uid
 * and selects a tab through OnViewTypeEvent. Server replies come back through OnEvent, which
 * routes recipe, production and gem messages to the matching refresh methods. The make tab's left
 * side is a collapsible category tree drawn by a LoopListView2, whose position is kept in
 * MakeManager's MakeTree and MakeChild. The other tabs use one LoopGridScroll over an inventory
 * list built for each tab, sharing m_Type and m_selectLeftItemIndex to decide which list a cell
 * reads and which row is highlighted.
 */
using Hotfix.Core;
using System;
using System.Collections.Generic;
using LZ4;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Implements IUIGeneral, so the widget fields below can be bound from and released to a
/// ReferenceCollector; GetResPath hands out the prefab path in RESPATH.
/// </summary>
public class makePanel : UIPanel, IUIGeneral {
    public string GetResPath() {
        return RESPATH;
    }

    public const string RESPATH = "assets/res/prefabs/ui/panels/makepanel/makepanel.prefab";
    /// <summary>
    /// The ReferenceCollector whose ReferenceMap supplies every widget field below by its position
    /// in that array.
    /// </summary>
    public ReferenceCollector collector;
    public UnityEngine.UI.Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public GameObject m_Obj_View;
    public Com_MakeLeftItemListBtn m_Com_MakeLeftItemListBtn;
    public Com_PageToggle m_Com_PageToggle;
    public UnityEngine.UI.ScrollRect m_URollv_ItemArrScrollView;
    public LoopGridScroll m_GRoll_ItemListScrollView;
    public Com_MakeLeftItemListBtn m_Com_LeftItemTemplate;
    public TMPro.TextMeshProUGUI m_Txt_LeftEmpty;
    public GameObject m_Obj_Top;
    public TMPro.TextMeshProUGUI m_Txt_level;
    public Com_GreenBatEpx m_Com_GreenBatEpx;
    public CustomButton m_Btn_MakeTips;
    public GameObject m_Obj_Make;
    public Com_Item m_Com_MakeItem;
    public Com_Item m_Com_item1;
    public Com_Item m_Com_item2;
    public Com_Item m_Com_item3;
    public Com_Item m_Com_item4;
    public Com_Item m_Com_item5;
    public Com_Item m_Com_itemGem;
    public Com_Item m_Com_itemQuality;
    public Com_Item m_Com_itemPerfect;
    public CustomButton m_Btn_IsUseBagBtn;
    public GameObject m_Obj_UseBagSelected;
    public CustomButton m_Btn_IsPutInBagBtn;
    public GameObject m_Obj_PutInBagSelected;
    public TMP_CustomDropdown m_Drd_Quality;
    public TMPro.TextMeshProUGUI m_Txt_ItemCountText;
    public CustomButton m_Btn_MinusButton;
    public CustomButton m_Btn_AddButton;
    public CustomButton m_Btn_MaxButton;
    public Com_Money m_Com_Money;
    public CustomButton m_Btn_MakeSubmit;
    public GameObject m_Obj_Identify;
    public TMPro.TextMeshProUGUI m_Txt_IdentifyItemLevel;
    public Com_Item m_Com_Identifyitem;
    public CustomButton m_Btn_IdentifySubmit;
    public Com_Money m_Com_IdentifyMoney;
    public GameObject m_Obj_Repair;
    public TMPro.TextMeshProUGUI m_Txt_RepairItemLevel;
    public Com_Item m_Com_RepairItem;
    public CustomButton m_Btn_RepairSubmit;
    public Com_Money m_Com_RepairMoney;
    public Com_Item m_Com_RepairItemPre;
    public CustomButton m_Btn_RepairSubmitPre;
    public Com_Money m_Com_RepairMoneyPre;
    public CustomButton m_Btn_RepairTips;
    public GameObject m_Obj_GemStone;
    public TMPro.TextMeshProUGUI m_Txt_GemWashNotice;
    public TMPro.TextMeshProUGUI m_Txt_GemUpgradeNotice;
    public Com_Item m_Com_NewGem;
    public Com_Item m_Com_GemWashItem;
    public Com_Item m_Com_GemUpItem1;
    public Com_Item m_Com_GemUpItem2;
    public Com_Money m_Com_GemWaslMoney;
    public Com_Money m_Com_GemUpgradelMoney;
    public CustomButton m_Btn_Wash;
    public CustomButton m_Btn_Upgrade;
    public CustomButton m_Btn_GemStoneTips;
    public GameObject m_Obj_Mosaic;
    public Com_Item m_Com_LeftMosicItem;
    public Com_Item m_Com_RightMosicItem;
    public GameObject m_Obj_Enchant;
    public Com_Item m_Com_EnchantItem;
    public Com_Item m_Com_EnchantProp;
    public Com_Item m_Com_LuckyProp;
    public Com_Money m_Com_EnchantMoney;
    public CustomButton m_Btn_EnchantSubmit;
    public CustomButton m_Btn_Check;
    public TMPro.TextMeshProUGUI m_Txt_EnchantSuccess;
    public Com_Currency m_Currency;
    public GameObject m_Obj_SuccessWin;
    public CustomButton m_Btn_Bg;
    public Com_Item m_Com_SuccessItem;
    public UnityEngine.UI.ScrollRect m_Rollv_SuccessItemScrollView;
    public CustomButton m_Btn_SuccessSubmit;
    public Com_MakePanelTips m_Com_MakePanelTips;
    /// <summary>
    /// Uid of the character chosen through Com_Mulit; every inventory read, gold check and server
    /// request in this panel uses it, and it stays null until OnChangeUid first runs.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Handles returned when subscribing to MakeManager's events, kept so OnDestroy can remove
    /// exactly these callbacks again.
    /// </summary>
    private MEventHandle m_EventHandle;
    private MEventHandle m_ViewTypeEventHandle;

    /// <summary>
    /// Looks up the ReferenceCollector on the given object and binds from it; when the component is
    /// missing nothing is bound and the fields keep their old values.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj) {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Binding is purely positional: entry k of ReferenceMap must be the object expected at slot k,
    /// and because "as" yields null on a type mismatch, a reordered map silently leaves fields null
    /// instead of throwing. Plain components are assigned directly, while each Com_* field becomes
    /// a new wrapper initialised from its ExportUI entry. Entries 0 through 86 are read, so the map
    /// needs at least 87 elements.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector) {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        // Com_* wrappers are plain objects created fresh on every bind and filled from their
        // ExportUI entry, unlike the direct component references around them.
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);
        m_Obj_Default = objs[10] as GameObject;
        m_Obj_View = objs[11] as GameObject;
        m_Com_MakeLeftItemListBtn = new Com_MakeLeftItemListBtn();
        m_Com_MakeLeftItemListBtn.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_PageToggle = new Com_PageToggle();
        m_Com_PageToggle.InitGeneralObjects(objs[13] as ExportUI);
        m_URollv_ItemArrScrollView = objs[14] as UnityEngine.UI.ScrollRect;
        m_GRoll_ItemListScrollView = objs[15] as LoopGridScroll;
        m_Com_LeftItemTemplate = new Com_MakeLeftItemListBtn();
        m_Com_LeftItemTemplate.InitGeneralObjects(objs[16] as ExportUI);
        m_Txt_LeftEmpty = objs[17] as TMPro.TextMeshProUGUI;
        m_Obj_Top = objs[18] as GameObject;
        m_Txt_level = objs[19] as TMPro.TextMeshProUGUI;
        m_Com_GreenBatEpx = new Com_GreenBatEpx();
        m_Com_GreenBatEpx.InitGeneralObjects(objs[20] as ExportUI);
        m_Btn_MakeTips = objs[21] as CustomButton;
        m_Obj_Make = objs[22] as GameObject;
        m_Com_MakeItem = new Com_Item();
        m_Com_MakeItem.InitGeneralObjects(objs[23] as ExportUI);
        m_Com_item1 = new Com_Item();
        m_Com_item1.InitGeneralObjects(objs[24] as ExportUI);
        m_Com_item2 = new Com_Item();
        m_Com_item2.InitGeneralObjects(objs[25] as ExportUI);
        m_Com_item3 = new Com_Item();
        m_Com_item3.InitGeneralObjects(objs[26] as ExportUI);
        m_Com_item4 = new Com_Item();
        m_Com_item4.InitGeneralObjects(objs[27] as ExportUI);
        m_Com_item5 = new Com_Item();
        m_Com_item5.InitGeneralObjects(objs[28] as ExportUI);
        m_Com_itemGem = new Com_Item();
        m_Com_itemGem.InitGeneralObjects(objs[29] as ExportUI);
        m_Com_itemQuality = new Com_Item();
        m_Com_itemQuality.InitGeneralObjects(objs[30] as ExportUI);
        m_Com_itemPerfect = new Com_Item();
        m_Com_itemPerfect.InitGeneralObjects(objs[31] as ExportUI);
        m_Btn_IsUseBagBtn = objs[32] as CustomButton;
        m_Obj_UseBagSelected = objs[33] as GameObject;
        m_Btn_IsPutInBagBtn = objs[34] as CustomButton;
        m_Obj_PutInBagSelected = objs[35] as GameObject;
        m_Drd_Quality = objs[36] as TMP_CustomDropdown;
        m_Txt_ItemCountText = objs[37] as TMPro.TextMeshProUGUI;
        m_Btn_MinusButton = objs[38] as CustomButton;
        m_Btn_AddButton = objs[39] as CustomButton;
        m_Btn_MaxButton = objs[40] as CustomButton;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[41] as ExportUI);
        m_Btn_MakeSubmit = objs[42] as CustomButton;
        m_Obj_Identify = objs[43] as GameObject;
        m_Txt_IdentifyItemLevel = objs[44] as TMPro.TextMeshProUGUI;
        m_Com_Identifyitem = new Com_Item();
        m_Com_Identifyitem.InitGeneralObjects(objs[45] as ExportUI);
        m_Btn_IdentifySubmit = objs[46] as CustomButton;
        m_Com_IdentifyMoney = new Com_Money();
        m_Com_IdentifyMoney.InitGeneralObjects(objs[47] as ExportUI);
        m_Obj_Repair = objs[48] as GameObject;
        m_Txt_RepairItemLevel = objs[49] as TMPro.TextMeshProUGUI;
        m_Com_RepairItem = new Com_Item();
        m_Com_RepairItem.InitGeneralObjects(objs[50] as ExportUI);
        m_Btn_RepairSubmit = objs[51] as CustomButton;
        m_Com_RepairMoney = new Com_Money();
        m_Com_RepairMoney.InitGeneralObjects(objs[52] as ExportUI);
        m_Com_RepairItemPre = new Com_Item();
        m_Com_RepairItemPre.InitGeneralObjects(objs[53] as ExportUI);
        m_Btn_RepairSubmitPre = objs[54] as CustomButton;
        m_Com_RepairMoneyPre = new Com_Money();
        m_Com_RepairMoneyPre.InitGeneralObjects(objs[55] as ExportUI);
        m_Btn_RepairTips = objs[56] as CustomButton;
        m_Obj_GemStone = objs[57] as GameObject;
        m_Txt_GemWashNotice = objs[58] as TMPro.TextMeshProUGUI;
        m_Txt_GemUpgradeNotice = objs[59] as TMPro.TextMeshProUGUI;
        m_Com_NewGem = new Com_Item();
        m_Com_NewGem.InitGeneralObjects(objs[60] as ExportUI);
        m_Com_GemWashItem = new Com_Item();
        m_Com_GemWashItem.InitGeneralObjects(objs[61] as ExportUI);
        m_Com_GemUpItem1 = new Com_Item();
        m_Com_GemUpItem1.InitGeneralObjects(objs[62] as ExportUI);
        m_Com_GemUpItem2 = new Com_Item();
        m_Com_GemUpItem2.InitGeneralObjects(objs[63] as ExportUI);
        m_Com_GemWaslMoney = new Com_Money();
        m_Com_GemWaslMoney.InitGeneralObjects(objs[64] as ExportUI);
        m_Com_GemUpgradelMoney = new Com_Money();
        m_Com_GemUpgradelMoney.InitGeneralObjects(objs[65] as ExportUI);
        m_Btn_Wash = objs[66] as CustomButton;
        m_Btn_Upgrade = objs[67] as CustomButton;
        m_Btn_GemStoneTips = objs[68] as CustomButton;
        m_Obj_Mosaic = objs[69] as GameObject;
        m_Com_LeftMosicItem = new Com_Item();
        m_Com_LeftMosicItem.InitGeneralObjects(objs[70] as ExportUI);
        m_Com_RightMosicItem = new Com_Item();
        m_Com_RightMosicItem.InitGeneralObjects(objs[71] as ExportUI);
        m_Obj_Enchant = objs[72] as GameObject;
        m_Com_EnchantItem = new Com_Item();
        m_Com_EnchantItem.InitGeneralObjects(objs[73] as ExportUI);
        m_Com_EnchantProp = new Com_Item();
        m_Com_EnchantProp.InitGeneralObjects(objs[74] as ExportUI);
        m_Com_LuckyProp = new Com_Item();
        m_Com_LuckyProp.InitGeneralObjects(objs[75] as ExportUI);
        m_Com_EnchantMoney = new Com_Money();
        m_Com_EnchantMoney.InitGeneralObjects(objs[76] as ExportUI);
        m_Btn_EnchantSubmit = objs[77] as CustomButton;
        m_Btn_Check = objs[78] as CustomButton;
        m_Txt_EnchantSuccess = objs[79] as TMPro.TextMeshProUGUI;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[80] as ExportUI);
        m_Obj_SuccessWin = objs[81] as GameObject;
        m_Btn_Bg = objs[82] as CustomButton;
        m_Com_SuccessItem = new Com_Item();
        m_Com_SuccessItem.InitGeneralObjects(objs[83] as ExportUI);
        m_Rollv_SuccessItemScrollView = objs[84] as UnityEngine.UI.ScrollRect;
        m_Btn_SuccessSubmit = objs[85] as CustomButton;
        m_Com_MakePanelTips = new Com_MakePanelTips();
        m_Com_MakePanelTips.InitGeneralObjects(objs[86] as ExportUI);
    }

    /// <summary>
    /// Undoes InitGeneralObjects: each nested wrapper clears its own references before the field is
    /// dropped, so it expects a prior bind because it calls into every wrapper directly.
    /// </summary>
    public void ClearGeneralObjects() {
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
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Obj_View = null;
        m_Com_MakeLeftItemListBtn.ClearGeneralObjects();
        m_Com_MakeLeftItemListBtn = null;
        m_Com_PageToggle.ClearGeneralObjects();
        m_Com_PageToggle = null;
        m_URollv_ItemArrScrollView = null;
        m_GRoll_ItemListScrollView = null;
        m_Com_LeftItemTemplate.ClearGeneralObjects();
        m_Com_LeftItemTemplate = null;
        m_Txt_LeftEmpty = null;
        m_Obj_Top = null;
        m_Txt_level = null;
        m_Com_GreenBatEpx.ClearGeneralObjects();
        m_Com_GreenBatEpx = null;
        m_Btn_MakeTips = null;
        m_Obj_Make = null;
        m_Com_MakeItem.ClearGeneralObjects();
        m_Com_MakeItem = null;
        m_Com_item1.ClearGeneralObjects();
        m_Com_item1 = null;
        m_Com_item2.ClearGeneralObjects();
        m_Com_item2 = null;
        m_Com_item3.ClearGeneralObjects();
        m_Com_item3 = null;
        m_Com_item4.ClearGeneralObjects();
        m_Com_item4 = null;
        m_Com_item5.ClearGeneralObjects();
        m_Com_item5 = null;
        m_Com_itemGem.ClearGeneralObjects();
        m_Com_itemGem = null;
        m_Com_itemQuality.ClearGeneralObjects();
        m_Com_itemQuality = null;
        m_Com_itemPerfect.ClearGeneralObjects();
        m_Com_itemPerfect = null;
        m_Btn_IsUseBagBtn = null;
        m_Obj_UseBagSelected = null;
        m_Btn_IsPutInBagBtn = null;
        m_Obj_PutInBagSelected = null;
        m_Drd_Quality = null;
        m_Txt_ItemCountText = null;
        m_Btn_MinusButton = null;
        m_Btn_AddButton = null;
        m_Btn_MaxButton = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Btn_MakeSubmit = null;
        m_Obj_Identify = null;
        m_Txt_IdentifyItemLevel = null;
        m_Com_Identifyitem.ClearGeneralObjects();
        m_Com_Identifyitem = null;
        m_Btn_IdentifySubmit = null;
        m_Com_IdentifyMoney.ClearGeneralObjects();
        m_Com_IdentifyMoney = null;
        m_Obj_Repair = null;
        m_Txt_RepairItemLevel = null;
        m_Com_RepairItem.ClearGeneralObjects();
        m_Com_RepairItem = null;
        m_Btn_RepairSubmit = null;
        m_Com_RepairMoney.ClearGeneralObjects();
        m_Com_RepairMoney = null;
        m_Com_RepairItemPre.ClearGeneralObjects();
        m_Com_RepairItemPre = null;
        m_Btn_RepairSubmitPre = null;
        m_Com_RepairMoneyPre.ClearGeneralObjects();
        m_Com_RepairMoneyPre = null;
        m_Btn_RepairTips = null;
        m_Obj_GemStone = null;
        m_Txt_GemWashNotice = null;
        m_Txt_GemUpgradeNotice = null;
        m_Com_NewGem.ClearGeneralObjects();
        m_Com_NewGem = null;
        m_Com_GemWashItem.ClearGeneralObjects();
        m_Com_GemWashItem = null;
        m_Com_GemUpItem1.ClearGeneralObjects();
        m_Com_GemUpItem1 = null;
        m_Com_GemUpItem2.ClearGeneralObjects();
        m_Com_GemUpItem2 = null;
        m_Com_GemWaslMoney.ClearGeneralObjects();
        m_Com_GemWaslMoney = null;
        m_Com_GemUpgradelMoney.ClearGeneralObjects();
        m_Com_GemUpgradelMoney = null;
        m_Btn_Wash = null;
        m_Btn_Upgrade = null;
        m_Btn_GemStoneTips = null;
        m_Obj_Mosaic = null;
        m_Com_LeftMosicItem.ClearGeneralObjects();
        m_Com_LeftMosicItem = null;
        m_Com_RightMosicItem.ClearGeneralObjects();
        m_Com_RightMosicItem = null;
        m_Obj_Enchant = null;
        m_Com_EnchantItem.ClearGeneralObjects();
        m_Com_EnchantItem = null;
        m_Com_EnchantProp.ClearGeneralObjects();
        m_Com_EnchantProp = null;
        m_Com_LuckyProp.ClearGeneralObjects();
        m_Com_LuckyProp = null;
        m_Com_EnchantMoney.ClearGeneralObjects();
        m_Com_EnchantMoney = null;
        m_Btn_EnchantSubmit = null;
        m_Btn_Check = null;
        m_Txt_EnchantSuccess = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_SuccessWin = null;
        m_Btn_Bg = null;
        m_Com_SuccessItem.ClearGeneralObjects();
        m_Com_SuccessItem = null;
        m_Rollv_SuccessItemScrollView = null;
        m_Btn_SuccessSubmit = null;
        m_Com_MakePanelTips.ClearGeneralObjects();
        m_Com_MakePanelTips = null;
    }

    /// <summary>
    /// Quality filter sent with a make request; -1 means none, and RefreshMakeInfo sets it to the
    /// dropdown index only when the result item is equipment.
    /// </summary>
    private int m_makeQuality = -1;

    /// <summary>
    /// Registers the panel on the normal layer as full-screen with the base-class repel settings,
    /// and sets a custom repel group id for it.
    /// </summary>
    public makePanel() : base(EUILayer.Normal, EUIRepelType.FullScreen, EUIRepelType.AllPanel, 0) {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Records the tab to show and an optional item position; both are applied by OnChangeUid
    /// through OnViewTypeEvent once a character is known, after which m_Index is reset to -1.
    /// </summary>
    public void Open(MakeViewType rType, int rIndex = -1) {
        m_Type = rType;
        m_Index = rIndex;
        Open();
    }

    /// <summary>
    /// Opens with a recipe reply already in hand: isOpen makes OnShow replay MakeManager.listInfo
    /// and this info through OnEvent, and while it is true tab 1 and recipe clicks do not send
    /// their own requests.
    /// </summary>
    public void Open(Proto_SC_Recipe info, MakeViewType rType, int rIndex = -1) {
        m_Info = info;
        m_Type = rType;
        m_Index = rIndex;
        isOpen = true;
        Open();
    }

    /// <summary>
    /// Runs on every OnShow: subscribes to MakeManager, allocates the wrapper caches and tree data,
    /// and wires each tab, button and item slot; the tabs only draw content once their toggle turns
    /// on.
    /// </summary>
    private void Init() {
        (m_Btn_Close as Button).onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        // OnEvent receives recipe, production and gem replies; OnViewTypeEvent lets MakeManager
        // switch the tab from outside.
        m_EventHandle = Manager<MakeManager>.Instance.OnEvent.Add(OnEvent);
        m_ViewTypeEventHandle = Manager<MakeManager>.Instance.OnViewTypeEvent.Add(OnViewTypeEvent);
        // Caches keyed by GameObject hash code, so pooled list cells reuse one wrapper each
        // instead of building a new one every time they are shown.
        m_TreeViewItemDic = new Dictionary<int, Com_PageToggle>();
        m_ChildItemDic = new Dictionary<int, Com_MakeLeftItemListBtn>();
        m_TreeItemDataList = new List<TaskTreeViewItemCountData>();
        m_LeftItemDic = new Dictionary<int, Com_MakeLeftItemListBtn>();
        m_Obj_TabList.SetActive(true);

        // The grid asks ItemListCellCallBack to fill each visible cell; it serves the repair,
        // identify and gem tabs.
        m_GRoll_ItemListScrollView.OnCellValid = ItemListCellCallBack;

        // Make tab: closes the intensify child panel if open, shows the shared view and switches
        // m_Type; the category tree itself is built later when the "发送类型" reply reaches OnEvent.
        // The request is skipped while isOpen (data is being replayed) or before a uid is set.
        m_Tog_Tab_1.onValueChanged.AddListener(delegate (bool ison) {
            if (ison) {
                if (UIManager.FindChildPanelByType<IntensifyChildPanel>() != null) {
                    UIManager.GetChildPanel<IntensifyChildPanel>().Close();
                }                
                m_Obj_View.SetActive(true);
                m_Txt_Title.text = "制 造";
                m_Type = MakeViewType.Make;
                if (!isOpen && !string.IsNullOrEmpty(m_Uid)) {
                    Manager<MakeManager>.Instance.SendRecipe("获取类型", m_Uid);
                }
            }
        });

        // Repair tab: rebuilds the list, shows the repair section, and reselects
        // m_selectLeftItemIndex if it still fits the list, otherwise empties the repair slot.
        // Example: OnViewTypeEvent left 3 with five items listed, so row 3 is scrolled to and
        // selected; if only two items remain, SetRepair(null, 0) runs instead.
        m_Tog_Tab_2.onValueChanged.AddListener(delegate (bool ison) {
            if (ison) {
                if (UIManager.FindChildPanelByType<IntensifyChildPanel>() != null) {
                    UIManager.GetChildPanel<IntensifyChildPanel>().Close();
                }
                m_Obj_View.SetActive(true);
                m_Txt_Title.text = "修 理";
                m_Type = MakeViewType.Repair;
                RefreshLeftItemRepairList();
                SetViewShowByType(MakeViewType.Repair);
                if (m_repairDatas != null && m_selectLeftItemIndex < m_repairDatas.Count) {
                    m_GRoll_ItemListScrollView.ScrollTo(m_selectLeftItemIndex);
                    OnClickItemCallBack(m_repairDatas[m_selectLeftItemIndex], m_selectLeftItemIndex);
                } else {
                    SetRepair(null, 0);
                }
            }
        });

        // Identify tab, following the same rebuild, show and reselect pattern as repair, with
        // SetIdentify as the fallback for an out-of-range index.
        m_Tog_Tab_3.onValueChanged.AddListener(delegate (bool ison) {
            if (ison) {
                if (UIManager.FindChildPanelByType<IntensifyChildPanel>() != null) {
                    UIManager.GetChildPanel<IntensifyChildPanel>().Close();
                }
                m_Obj_View.SetActive(true);
                m_Txt_Title.text = "鉴 定";
                m_Type = MakeViewType.Identify;
                RefreshLeftItemIdentifyList();
                SetViewShowByType(MakeViewType.Identify);
                if (m_identifyDatas != null && m_selectLeftItemIndex < m_identifyDatas.Count) {
                    m_GRoll_ItemListScrollView.ScrollTo(m_selectLeftItemIndex);
                    OnClickItemCallBack(m_identifyDatas[m_selectLeftItemIndex], m_selectLeftItemIndex);
                } else {
                    SetIdentify(null, 0);
                }
            }
        });

        // Gem tab, following the same pattern; SetGemPageData(null) clears the right side when the
        // stored index no longer fits the gem list.
        m_Tog_Tab_4.onValueChanged.AddListener(delegate (bool ison) {
            if (ison) {
                if (UIManager.FindChildPanelByType<IntensifyChildPanel>() != null) {
                    UIManager.GetChildPanel<IntensifyChildPanel>().Close();
                }
                m_Obj_View.SetActive(true);
                m_Txt_Title.text = "宝 石";
                m_Type = MakeViewType.GemStone;
                RefreshLeftGemStoneList();
                SetViewShowByType(MakeViewType.GemStone);
                if (m_GemStoneItems != null && m_selectLeftItemIndex < m_GemStoneItems.Count) {
                    m_GRoll_ItemListScrollView.ScrollTo(m_selectLeftItemIndex);
                    OnClickItemCallBack(m_GemStoneItems[m_selectLeftItemIndex], m_selectLeftItemIndex);
                } else {
                    SetGemPageData(null);
                }
            }
        });

        // Intensify tab: hides the shared view and opens IntensifyChildPanel under m_Obj_Default
        // with this panel and the uid; the other four tabs close that child panel when they turn
        // on.
        m_Tog_Tab_5.onValueChanged.AddListener(delegate (bool ison) {
            if (ison) {
                m_Txt_Title.text = "强 化";
                m_Obj_View.SetActive(false);
                UIManager.GetChildPanel<IntensifyChildPanel>().Open(this, m_Obj_Default.transform, m_Uid);
            }
        });

        // Sets the count to the recipe's Maxnum, at least 1. A quality or perfect item in its slot
        // forces 1; a gem in its slot caps the count at the total pile of that gem id found in
        // slots 8 to 67 with useFlag 1. Example: Maxnum 10 and two stacks of the chosen gem with
        // piles 3 and 2 give 5, and the gold shown is 5 times Gold.
        m_Btn_MaxButton.onClick.AddListener(delegate () {
            m_makeItemCount = m_oneInfoData.Maxnum >= 1 ? m_oneInfoData.Maxnum : 1;

            if (m_selectQulityIndex > -1 || m_selectPrefectIndex > -1) {
                m_makeItemCount = 1;
            } else {
                if (m_selectGemIndex > -1) {
                    int num = 0;
                    List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
                    if (itemDatas != null) {
                        // Adds up every matching stack, not just the one picked, because one make
                        // may consume gems from several stacks.
                        for (int i = 8; i < 68; i++) {
                            ItemData item = itemDatas[i];
                            if (item != null && item.useFlag == 1 && item.data.Id == itemDatas[m_selectGemIndex].data.Id) {
                                num += item.data.Pile;
                            }
                        }
                    }
                    // When no matching stack is counted, num stays 0 and so does the count.
                    m_makeItemCount = m_makeItemCount > num ? num : m_makeItemCount;
                }
            }

            m_Txt_ItemCountText.text = m_makeItemCount.ToString();
            // Gold cost always tracks count times the recipe's per-item Gold.
            m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_makeItemCount * m_oneInfoData.Gold);
        });

        m_Btn_MinusButton.onClick.AddListener(CutCall);
        m_Btn_AddButton.onClick.AddListener(AddCall);
        m_Btn_MakeSubmit.onClick.AddListener(OnClickMakeSubmitCallback);
        m_Btn_IsPutInBagBtn.onClick.AddListener(OnClickIsPutInBag);
        // Each marker is shown while its MakeManager flag is false, and the toggle handlers below
        // keep the same inverted mapping.
        m_Obj_PutInBagSelected.SetActive(!Manager<MakeManager>.Instance.IsPutInBag);
        m_Obj_UseBagSelected.SetActive(!Manager<MakeManager>.Instance.IsUseBag);
        m_Btn_IsUseBagBtn.onClick.AddListener(OnClickIsUseBagCallback);
        m_Btn_MakeTips.onClick.AddListener(OnClickMakeTipsCallback);
        // Shows the result item's template tooltip, offset to the left of centre.
        m_Com_MakeItem.Button.onClick = delegate (GameObject a) {
            Manager<ItemManager>.Instance.ShowItemTemplate(m_Com_MakeItem.ItemInfo.Id, new Vector2(-180, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
        };

        // Puts the five material slots in an array so RefreshMakeInfo can fill them by their
        // position in the recipe's Needitem list.
        m_needItem = new Com_Item[5];
        m_needItem[0] = m_Com_item1;
        m_needItem[1] = m_Com_item2;
        m_needItem[2] = m_Com_item3;
        m_needItem[3] = m_Com_item4;
        m_needItem[4] = m_Com_item5;

        for (int i = 0; i < m_needItem.Length; i++) {
            // Copies the loop variable so each click closure keeps its own slot rather than the
            // final value of i.
            int index = i;
            m_needItem[i].Button.onClick = delegate (GameObject a) {
                // Only a filled slot whose item has UseFlag set opens a tooltip; empty slots
                // ignore the click.
                if (m_needItem[index].ItemInfo != null && m_needItem[index].ItemInfo.UseFlag) {
                    Manager<ItemManager>.Instance.ShowItemTemplate(m_needItem[index].ItemInfo.Id, new Vector2(-180, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
                }
            };
        }

        // Gem slot: opens ItemSelectPanel unless already open. The second delegate filters which
        // inventory items are offered (APPRAISAL flag and Type 38 or 39); the first handles the
        // pick, rechecks the type, fills the slot, stores the inventory index for the make request
        // and resets the count to 1.
        m_Com_itemGem.Button.onClick = delegate (GameObject a) {
            ItemSelectPanel panel = UIManager.GetUIPanel<ItemSelectPanel>();
            // Inventory list captured at click time; the selected index passed back by
            // ItemSelectPanel is looked up in this same list.
            var itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
            if (panel.eUIState != EUIState.OPENED) {
                panel.Open(m_Uid, "放 入", delegate (int selectindex) {
                    if (itemDatas[selectindex].data.Type == 38 || itemDatas[selectindex].data.Type == 39) {
                        m_Com_itemGem.m_Obj_Add.SetActive(false);
                        m_Com_itemGem.SetData(itemDatas[selectindex], true, false, true);
                        m_Com_itemGem.IsNameFlag = true;
                        m_selectGemIndex = selectindex;
                        m_makeItemCount = 1;
                        m_Txt_ItemCountText.text = "1";
                    } else {
                        Manager<NotifyManager>.Instance.Tip("请选择宝石类", false);
                    }
                }, delegate (int index) {
                    ItemData itemData = itemDatas[index];
                    PROTO_ITEM_FLAG flg = itemData.data.Flg;
                    if (flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL)) {
                        if (itemData.data.Type == 38 || itemData.data.Type == 39) {
                            return true;
                        }
                    }
                    return false;

                }, new Vector2(0, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
        };

        // Quality item slot, built like the gem slot but accepting only the three listed item ids;
        // filling it pins the count to 1 because AddCall and the Max button force 1 while it is
        // set.
        m_Com_itemQuality.Button.onClick = delegate (GameObject a) {
            ItemSelectPanel panel = UIManager.GetUIPanel<ItemSelectPanel>();
            var itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
            if (panel.eUIState != EUIState.OPENED) {
                panel.Open(m_Uid, "放 入", delegate (int selectindex) {
                    if (itemDatas[selectindex].data.Id == 880270 || itemDatas[selectindex].data.Id == 880271 || itemDatas[selectindex].data.Id == 880272) {
                        m_Com_itemQuality.m_Obj_Add.SetActive(false);
                        m_Com_itemQuality.SetData(itemDatas[selectindex], true, false, true);
                        m_Com_itemQuality.IsNameFlag = true;
                        m_selectQulityIndex = selectindex;
                        m_makeItemCount = 1;
                        m_Txt_ItemCountText.text = "1";
                    } else {
                        Manager<NotifyManager>.Instance.Tip("请选择保底品质道具", false);
                    }
                }, delegate (int index) {
                    ItemData itemData = itemDatas[index];
                    PROTO_ITEM_FLAG flg = itemData.data.Flg;
                    if (flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL)) {
                        if (itemData.data.Id == 880270 || itemData.data.Id == 880271 || itemData.data.Id == 880272) {
                            return true;
                        }
                    }
                    return false;

                }, new Vector2(0, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
        };

        // Perfect item slot: an item qualifies when its id appears in the RecipeBestItemConfig
        // table, searched linearly on each check; the filter also requires the APPRAISAL flag.
        m_Com_itemPerfect.Button.onClick = delegate (GameObject a) {
            ItemSelectPanel panel = UIManager.GetUIPanel<ItemSelectPanel>();
            var itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
            if (panel.eUIState != EUIState.OPENED) {
                panel.Open(m_Uid, "放 入", delegate (int selectindex) {
                    // Reads the table again on every pick, so it reflects whatever ConfigManager
                    // currently holds.
                    List<cfg.Other.RecipeBestItemConfig> itemConfigs = Manager<cfg.ConfigManager>.Instance.GetTbRecipeBestItemConfig().DataList;
                    bool isTure = false;
                    for (int i = 0; i < itemConfigs.Count; i++) {
                        if (itemConfigs[i].Id == itemDatas[selectindex].data.Id) {
                            isTure = true;
                            break;
                        }
                    }
                    if (isTure) {
                        m_Com_itemPerfect.m_Obj_Add.SetActive(false);
                        m_Com_itemPerfect.SetData(itemDatas[selectindex], true, false, true);
                        m_Com_itemPerfect.IsNameFlag = true;
                        m_selectPrefectIndex = selectindex;
                        m_makeItemCount = 1;
                        m_Txt_ItemCountText.text = "1";
                    } else {
                        Manager<NotifyManager>.Instance.Tip("请选择神铸熔晶道具", false);
                    }
                }, delegate (int index) {
                    ItemData itemData = itemDatas[index];
                    PROTO_ITEM_FLAG flg = itemData.data.Flg;
                    List<cfg.Other.RecipeBestItemConfig> itemConfigs = Manager<cfg.ConfigManager>.Instance.GetTbRecipeBestItemConfig().DataList;
                    bool isTure = false;
                    for (int i = 0; i < itemConfigs.Count; i++) {
                        if (itemConfigs[i].Id == itemData.data.Id) {
                            isTure = true;
                            break;
                        }
                    }
                    if (flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL) && isTure) {
                        return true;
                    }
                    return false;

                }, new Vector2(0, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
        };

        // Rotates the dropdown, a property of this custom dropdown type.
        m_Drd_Quality.Rotation_Z = -90;

        // The five options are appended in order, and the chosen option's index is what
        // QualityCallback stores as the quality sent with a make request.
        m_Drd_Quality.options.Add(new TMP_Dropdown.OptionData("保留普通品质及以上"));
        m_Drd_Quality.options.Add(new TMP_Dropdown.OptionData("保留精良品质及以上"));
        m_Drd_Quality.options.Add(new TMP_Dropdown.OptionData("保留完美品质及以上"));
        m_Drd_Quality.options.Add(new TMP_Dropdown.OptionData("保留非凡品质及以上"));
        m_Drd_Quality.options.Add(new TMP_Dropdown.OptionData("保留无暇品质及以上"));

        // m_currmakeQuality starts at 0 and keeps the player's last choice across recipe changes,
        // since RefreshMakeInfo reapplies it.
        m_Drd_Quality.onValueChanged.AddListener(QualityCallback);
        m_currmakeQuality = 0;
        m_Drd_Quality.value = m_currmakeQuality;


        m_repairDatas = new List<Proto_ItemData>();
        // Sacrifice slot for the second repair mode: needs a target item first. The filter offers
        // items with the same Id but a different Index, so the target cannot sacrifice itself; the
        // pick handler further requires quality no higher than the target's and then prices it
        // with GetRepairMoneyPreCost(target quality, sacrifice quality).
        m_Com_RepairItemPre.Button.onClick = delegate (GameObject go) {
            if (m_Com_RepairItem != null && m_Com_RepairItem.ItemInfo != null) {
                ItemSelectPanel panel = UIManager.GetUIPanel<ItemSelectPanel>();
                var itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
                if (panel.eUIState != EUIState.OPENED) {
                    panel.Open(m_Uid, "放 入", delegate (int selectindex) {
                        ItemData itemData = itemDatas[selectindex];
                        if (itemData != null && itemData.data.Id == m_Com_RepairItem.ItemInfo.Id) {
                            if (itemData.data.Index != m_Com_RepairItem.ItemInfo.Index) {
                                if (itemData.data.Quality <= m_Com_RepairItem.ItemInfo.Quality) {
                                    m_Com_RepairItemPre.m_Obj_Add.SetActive(false);
                                    m_Com_RepairItemPre.SetData(itemData.data, false, false, false, true);
                                    m_Com_RepairItemPre.IsNameFlag = false;
                                    m_Com_RepairMoneyPre.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, GetRepairMoneyPreCost(m_Com_RepairItem.ItemInfo.Quality, itemData.data.Quality));
                                } else {
                                    Manager<NotifyManager>.Instance.Tip("当前道具品质过高", false);
                                }
                            } else {
                                Manager<NotifyManager>.Instance.Tip("当前物品不可放入", false);
                            }
                        } else {
                            Manager<NotifyManager>.Instance.Tip("当前物品不可放入", false);
                        }
                    }, delegate (int index) {
                        ItemData itemData = itemDatas[index];
                        // The filter does not test quality, so higher-quality copies are still
                        // listed and get rejected with a tip only after being picked.
                        if (itemData.data.Id == m_Com_RepairItem.ItemInfo.Id && itemData.data.Index != m_Com_RepairItem.ItemInfo.Index) {
                            return true;
                        }
                        return false;
                    }, new Vector2(0, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                }
            } else {
                Manager<NotifyManager>.Instance.Tip("请先选择要修理的道具", false);
            }
        };
        // Plain repair: needs an item in the slot and enough gold for the shown cost, then sends
        // the item's inventory Index with -1 for the absent sacrifice.
        m_Btn_RepairSubmit.onClick.AddListener(delegate () {
            if (m_Com_RepairItem.ItemInfo == null) {
                Manager<NotifyManager>.Instance.Tip("请放入道具", false);
                return;
            }
            if (m_Com_RepairMoney.m_Num > PlayerDataHolder.GetPlayerFromUid(m_Uid).gold) {
                Manager<NotifyManager>.Instance.Tip("您的魔币不足", false);
                return;
            }
            Manager<MakeManager>.Instance.SendProduction("修理道具", m_Uid, m_Com_RepairItem.ItemInfo.Index, -1);
        });
        m_Btn_RepairSubmitPre.onClick.AddListener(OnClickRepairSubmitPreCallback);
        m_Btn_RepairTips.onClick.AddListener(OnClcikRepairTipsCallback);

        m_identifyDatas = new List<Proto_ItemData>();
        // Identify submit, with the same item and gold checks as plain repair before sending the
        // item's Index.
        m_Btn_IdentifySubmit.onClick.AddListener(delegate () {
            if (m_Com_Identifyitem.ItemInfo == null) {
                Manager<NotifyManager>.Instance.Tip("请放入道具", false);
                return;
            }
            if (m_Com_IdentifyMoney.m_Num > PlayerDataHolder.GetPlayerFromUid(m_Uid).gold) {
                Manager<NotifyManager>.Instance.Tip("您的魔币不足", false);
                return;
            }
            Manager<MakeManager>.Instance.SendProduction("鉴定道具", m_Uid, m_Com_Identifyitem.ItemInfo.Index, -1);
        });

        m_GemStoneItems = new List<Proto_ItemData>();
        m_Btn_Wash.onClick.AddListener(OnClickWashGemStone);
        m_Btn_Upgrade.onClick.AddListener(OnClickUpgradeGemStone);
        // Clicking the shown gem opens the info panel for the gem currently selected in the left
        // list.
        m_Com_NewGem.Button.onClick = delegate (GameObject a) {
            OnClickGemItem();
        };
        m_Btn_GemStoneTips.onClick.AddListener(OnClickGemStoneCallback);
    }

    /// <summary>
    /// Init runs before Com_Mulit is set up with OnChangeUid, so the tabs and handlers are wired
    /// before any character is chosen. When opened with a recipe, the stored category list and then
    /// the recipe itself are fed through OnEvent as if just received, and isOpen is cleared so
    /// later clicks send requests again.
    /// </summary>
    protected override void OnShow() {
        Init();
        m_Com_Mulit.Init(OnChangeUid, "", true);
        if (isOpen) {
            OnEvent(MAKE_TYPE_EVENT.RECIPE, Manager<MakeManager>.Instance.listInfo);
            OnEvent(MAKE_TYPE_EVENT.RECIPE, m_Info);
            isOpen = false;
        }
    }

    /// <summary>
    /// Called on each character choice: stores the uid, shows the intensify tab only when the
    /// character's level reaches forceBaseConfig.OpenLevel, points the currency display at it, and
    /// reopens the current tab with any pending index, which is consumed once by resetting it to
    /// -1.
    /// </summary>
    void OnChangeUid(string uid) {
        m_Uid = uid;
        m_Tog_Tab_5.gameObject.SetActive((PlayerDataHolder.GetPlayerFromUid(m_Uid).level >= Manager<ItemManager>.Instance.forceBaseConfig.OpenLevel));
        m_Currency.SetUid(m_Uid);
        OnViewTypeEvent(m_Type, m_Index);
        m_Index = -1;
    }

    /// <summary>
    /// Unsubscribes both MakeManager events, clears every cached wrapper and list, and resets
    /// isOpen, m_Info, MakeManager.listInfo and the left selection so the next Open starts from row
    /// 0 with no replay data.
    /// </summary>
    protected override void OnDestroy() {
        Manager<MakeManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        Manager<MakeManager>.Instance.OnViewTypeEvent.Remove(m_ViewTypeEventHandle);
        m_ViewTypeEventHandle = null;
        if (m_TreeViewItemDic != null) {
            foreach (var kvp in m_TreeViewItemDic) {
                kvp.Value.ClearGeneralObjects();
            }
            m_TreeViewItemDic.Clear();
            m_TreeViewItemDic = null;
        }
        if (m_ChildItemDic != null) {
            foreach (var kvp in m_ChildItemDic) {
                kvp.Value.ClearGeneralObjects();
            }
            m_ChildItemDic.Clear();
            m_ChildItemDic = null;
        }
        m_TreeItemDataList.Clear();
        m_TreeItemDataList = null;
        m_repairDatas.Clear();
        m_repairDatas = null;
        if (m_LeftItemDic != null) {
            foreach (var kvp in m_LeftItemDic) {
                kvp.Value.ClearGeneralObjects();
            }
            m_LeftItemDic.Clear();
            m_LeftItemDic = null;
        }
        m_identifyDatas.Clear();
        m_identifyDatas = null;
        isOpen = false;
        m_Info = null;
        Manager<MakeManager>.Instance.listInfo = null;
        m_selectLeftItemIndex = 0;
    }
    #region 生产类型逻辑实现   
    /// <summary>
    /// Shows only the section for the given type; the top level bar appears only for Make, and
    /// Intensify shows none of them.
    /// </summary>
    void SetViewShowByType(MakeViewType rType) {
        m_Obj_Top.SetActive(rType == MakeViewType.Make);
        m_Obj_Make.SetActive(rType == MakeViewType.Make);
        m_Obj_Identify.SetActive(rType == MakeViewType.Identify);
        m_Obj_Repair.SetActive(rType == MakeViewType.Repair);
        m_Obj_Mosaic.SetActive(rType == MakeViewType.Mosaic);
        m_Obj_GemStone.SetActive(rType == MakeViewType.GemStone);
    }

    /// <summary>
    /// Routes a production reply by its Type string: repair and identify results refresh their
    /// tabs, while the enchant type and any other string change nothing.
    /// </summary>
    void RefreshProductionUi(Proto_SC_Production info) {
        switch (info.Type) {
            case "发送修理数据":
                m_repairInfo = info;
                refreshRepair();
                break;
            case "发送鉴定数据":
                m_identifyInfo = info;
                refreshIdentify();
                break;
            case "附魔数据":
                break;
        }
    }

    /// <summary>
    /// Inventory indices of the items in the gem, quality and perfect slots, sent with a make
    /// request; -1 means the slot is empty. They start at 0 until RefreshMakeInfo first sets them
    /// to -1.
    /// </summary>
    int m_selectGemIndex;
    int m_selectQulityIndex;
    int m_selectPrefectIndex;

    /// <summary>
    /// True between Open(info, ...) and the end of OnShow's replay; while set, tab 1 and recipe
    /// clicks do not request data.
    /// </summary>
    bool isOpen;
    Proto_SC_Recipe m_Info;
    /// <summary>
    /// 字典 左侧列表按钮
    /// </summary>
    Dictionary<int, Com_MakeLeftItemListBtn> m_LeftItemDic;
    /// <summary>
    /// Row selected in whichever grid list is showing; shared by the repair, identify and gem tabs,
    /// used to highlight a cell and to reselect it on a tab switch.
    /// </summary>
    private int m_selectLeftItemIndex = 0;

    /// <summary>
    /// Dispatch for MakeManager replies. A RECIPE reply either carries the category list ("发送类型"),
    /// one recipe's details ("发送制造数据") or a make result ("制造道具"). A GEMSTONE reply rebuilds the gem
    /// list and, when m_Index holds the id of a gem just washed or upgraded, reselects that gem,
    /// falling back to the first when it is gone.
    /// </summary>
    void OnEvent(MAKE_TYPE_EVENT type, object _obj) {
        switch (type) {
            case MAKE_TYPE_EVENT.PRODUCTION:
                RefreshProductionUi((Proto_SC_Production)_obj);
                break;
            case MAKE_TYPE_EVENT.RECIPE:
                Proto_SC_Recipe info = (Proto_SC_Recipe)_obj;
                if (info.Type == "发送类型") {
                    m_recipeTypeData = info.Data1;
                    RefreshLeftItemArrList();
                } else if (info.Type == "发送制造数据") {
                    // Kept so the submit button can refuse before sending a make request.
                    canMake = info.Data2.Canmake;
                    RefreshMakeInfo(info.Data2);
                    SetViewShowByType(MakeViewType.Make);
                } else if (info.Type == "制造道具") {
                    SetSuccessItemInfo(info);
                }
                break;
            case MAKE_TYPE_EVENT.GEMSTONE:
                RefreshLeftGemStoneList();
                if (m_GemStoneItems.Count > 0 && m_Index != -1) {
                    // Compares gem Id rather than Index, matching what the wash and upgrade
                    // handlers store in m_Index.
                    int index = m_GemStoneItems.FindIndex(delegate (Proto_ItemData p) {
                        return p.Id == m_Index;
                    });
                    if (index == -1) {
                        index = 0;
                    }
                    OnClickItemCallBack(m_GemStoneItems[index], index);
                    // Scrolls to the row OnClickItemCallBack has just stored, then clears m_Index
                    // so a later reply does not reselect it again.
                    m_GRoll_ItemListScrollView.ScrollTo(m_selectLeftItemIndex);
                    m_Index = -1;
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the repair and identify lists first so rIndex, an inventory Index value, can be
    /// turned into a position in the list; the position is left in m_selectLeftItemIndex for the
    /// tab listener and the tab's toggle is then turned on.
    /// </summary>
    void OnViewTypeEvent(MakeViewType rType, int rIndex) {
        ResetRepairData();
        ResetIdentifyData();
        switch (rType) {
            case MakeViewType.Make:
                m_Tog_Tab_1.IsOn = true;
                break;
            case MakeViewType.Repair:
                m_selectLeftItemIndex = 0;
                // Linear scan in which the last match wins; with no match the position stays 0.
                // Example: rIndex 42 with the item whose Index is 42 at position 3 gives 3.
                if (rIndex != -1) {
                    for (int i = 0; i < m_repairDatas.Count; i++) {
                        if (m_repairDatas[i].Index == rIndex) {
                            m_selectLeftItemIndex = i;
                        }
                    }
                }
                m_Tog_Tab_2.IsOn = true;
                break;
            case MakeViewType.Identify:
                m_selectLeftItemIndex = 0;
                if (rIndex != -1) {
                    for (int i = 0; i < m_identifyDatas.Count; i++) {
                        if (m_identifyDatas[i].Index == rIndex) {
                            m_selectLeftItemIndex = i;
                        }
                    }
                }
                m_Tog_Tab_3.IsOn = true;
                break;
            case MakeViewType.GemStone:
                m_selectLeftItemIndex = 0;
                // The resets above leave the gem list alone, so it is rebuilt here before being
                // searched.
                InitGemStoneData();
                if (rIndex != -1) {
                    for (int i = 0; i < m_GemStoneItems.Count; i++) {
                        if (m_GemStoneItems[i].Index == rIndex) {
                            m_selectLeftItemIndex = i;
                        }
                    }
                }
                m_Tog_Tab_4.IsOn = true;
                break;
            // Mosaic and Intensify have no case of their own, so these types leave the current tab
            // unchanged.
            case MakeViewType.Mosaic:
            case MakeViewType.Intensify:
                break;
        }
    }
    #endregion
    #region 修理逻辑实现
    /// <summary>
    /// Last repair reply; refreshRepair reads its Flg to decide whether the repair went through.
    /// </summary>
    Proto_SC_Production m_repairInfo;
    List<Proto_ItemData> m_repairDatas;
    /// <summary>
    /// Collects repairable items from inventory slot 8 to the end: in use, appraised, Type below
    /// 15, MaxDurable not -1, and MinDurable different from MaxDurable so already-full items are
    /// left out.
    /// </summary>
    void ResetRepairData() {
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        m_repairDatas.Clear();
        for (int i = 8; i < itemDatas.Count; i++) {
            ItemData item = itemDatas[i];

            if (item.data != null && item.useFlag == 1 && item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL) && item.data.Type < 15 && item.data.MaxDurable != -1 && item.data.MinDurable != item.data.MaxDurable) {
                m_repairDatas.Add(item.data);
            }

        }
    }

    /// <summary>
    /// Shows the grid when something can be repaired, otherwise the empty text and a cleared repair
    /// slot; the recipe tree is hidden either way.
    /// </summary>
    void RefreshLeftItemRepairList() {
        ResetRepairData();
        if (m_repairDatas.Count > 0) {
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(true);
            m_Txt_LeftEmpty.gameObject.SetActive(false);
            // Asks the grid for one cell per item; the cells are filled through
            // ItemListCellCallBack.
            m_GRoll_ItemListScrollView.Load(m_repairDatas.Count);
        } else {
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(false);
            m_Txt_LeftEmpty.gameObject.SetActive(true);
            m_Txt_LeftEmpty.text = "当前没有可修复的道具";
            SetRepair(null, 0);
        }
    }

    /// <summary>
    /// Fills one grid cell: the wrapper is built once per pooled GameObject and given
    /// OnClickItemCallBack, then the data comes from whichever list m_Type selects, at the same
    /// rIndex, with per-tab display flags. The cell is highlighted when rIndex equals
    /// m_selectLeftItemIndex.
    /// </summary>
    private void ItemListCellCallBack(int rIndex, GameObject rObj) {
        int hashCode = rObj.GetHashCode();
        Com_MakeLeftItemListBtn com_Item;
        if (m_LeftItemDic.ContainsKey(hashCode)) {
            com_Item = m_LeftItemDic[hashCode];
        } else {
            com_Item = new Com_MakeLeftItemListBtn();
            com_Item.InitGeneralObjects(rObj);
            m_LeftItemDic.Add(hashCode, com_Item);
            com_Item.Init(OnClickItemCallBack);
        }
        if (m_Type == MakeViewType.Identify) {
            com_Item.SetData(m_identifyDatas[rIndex], rIndex, false, false);
        } else if (m_Type == MakeViewType.Repair) {
            com_Item.SetData(m_repairDatas[rIndex], rIndex, false, true);
        } else if (m_Type == MakeViewType.GemStone) {
            com_Item.SetData(m_GemStoneItems[rIndex], rIndex, true, false);
        }

        com_Item.SetItemSelected(rIndex == m_selectLeftItemIndex, m_Type);
    }

    /// <summary>
    /// Shows the clicked item on the right side of the current tab, records it as the selection,
    /// and refreshes the grid so the highlight moves to the new row.
    /// </summary>
    private void OnClickItemCallBack(Proto_ItemData rData, int rIndex) {
        if (m_Type == MakeViewType.Identify) {
            SetIdentify(rData, rIndex);
        } else if (m_Type == MakeViewType.Repair) {
            SetRepair(rData, rIndex);
        } else if (m_Type == MakeViewType.GemStone) {
            SetGemPageData(rData);
        }
        m_selectLeftItemIndex = rIndex;
        m_GRoll_ItemListScrollView.Refresh();
    }

    /// <summary>
    /// Acts only when the reply's Flg is 0 and an item is in the slot: empties the slot, rebuilds
    /// the repair list (the item just repaired drops out when full) and selects the first remaining
    /// item. Any other Flg leaves the view as it is.
    /// </summary>
    void refreshRepair() {

        if (m_repairInfo != null && m_Com_RepairItem.ItemInfo != null && m_repairInfo.Flg == 0) {
            m_Com_RepairItem.SetEmpty();
            m_Com_RepairItem.m_Obj_Add.SetActive(true);
            RefreshLeftItemRepairList();
            if (m_repairDatas.Count > 0) {
                m_selectLeftItemIndex = 0;
                OnClickItemCallBack(m_repairDatas[m_selectLeftItemIndex], m_selectLeftItemIndex);
            }
        }
    }

    /// <summary>
    /// Plain repair costs Level times missing durability. Example: Level 20 with durability 30 of
    /// 50 costs 20 × 20 = 400 gold. The sacrifice price shown beforehand assumes an equal-quality
    /// sacrifice. The slot is filled from m_repairDatas[rIndex], so rIndex must be a position in
    /// that list; the sacrifice slot is always emptied.
    /// </summary>
    public void SetRepair(Proto_ItemData rData, int rIndex) {
        if (rData != null) {
            int cost = rData.Level * (rData.MaxDurable - rData.MinDurable);
            m_Com_RepairMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, cost);
            m_Com_RepairMoneyPre.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, GetRepairMoneyPreCost(rData.Quality, rData.Quality));
            m_Com_RepairItem.m_Obj_Add.SetActive(false);
            m_Com_RepairItem.SetData(m_repairDatas[rIndex], false, true, false, true);
        } else {
            m_Com_RepairMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0);
            m_Com_RepairItem.m_Obj_Add.SetActive(true);
            m_Com_RepairItem.SetEmpty();
        }
        m_Com_RepairItemPre.SetEmpty();
        m_Com_RepairItemPre.m_Obj_Add.SetActive(true);

    }

    /// <summary>
    /// Base price by the target's quality: 2000 for 0, doubling up to 32000 for 4, and 2000 for any
    /// other value; it doubles once more for each quality step the sacrifice is below the target.
    /// Example: target 3 and sacrifice 1 give 16000 × 2 × 2 = 64000; equal qualities give 16000.
    /// </summary>
    private int GetRepairMoneyPreCost(int quality1, int quality2) {
        int cost = 2000;
        switch (quality1) {
            case 0:
                cost = 2000;
                break;
            case 1:
                cost = 4000;
                break;
            case 2:
                cost = 8000;
                break;
            case 3:
                cost = 16000;
                break;
            case 4:
                cost = 32000;
                break;
        }
        if (quality1 > quality2) {
            int forNum = quality1 - quality2;
            for (int i = 1; i <= forNum; i++) {
                cost = cost * 2;
            }
        }
        return cost;
    }

    /// <summary>
    /// Sacrifice repair: needs both slots filled and enough gold for the sacrifice price, then
    /// sends the target and sacrifice Index values with the extra -1 and 1 arguments.
    /// </summary>
    private void OnClickRepairSubmitPreCallback() {
        if (m_Com_RepairItem.ItemInfo == null) {
            Manager<NotifyManager>.Instance.Tip("请放入道具", false);
            return;
        }
        if (m_Com_RepairItemPre.ItemInfo == null) {
            Manager<NotifyManager>.Instance.Tip("请放入祭品道具", false);
            return;
        }
        if (m_Com_RepairMoneyPre.m_Num > PlayerDataHolder.GetPlayerFromUid(m_Uid).gold) {
            Manager<NotifyManager>.Instance.Tip("您的魔币不足", false);
            return;
        }
        Manager<MakeManager>.Instance.SendProduction("修理道具", m_Uid, m_Com_RepairItem.ItemInfo.Index, m_Com_RepairItemPre.ItemInfo.Index, -1, 1);
    }

    /// <summary>
    /// Shows the shared tips popup with the repair text at a fixed position.
    /// </summary>
    private void OnClcikRepairTipsCallback() {
        m_Com_MakePanelTips.collector.gameObject.SetActive(true);
        m_Com_MakePanelTips.SetData("修理说明", "支持完美修理，每次完美修理需要献祭出一件相同的装备\n完美修理不会掉耐久上限");
        m_Com_MakePanelTips.SetPosition(new Vector2(152, 227));
    }
    #endregion
    #region 鉴定逻辑实现
    /// <summary>
    /// Last identify reply; refreshIdentify reads its Flg.
    /// </summary>
    Proto_SC_Production m_identifyInfo;
    List<Proto_ItemData> m_identifyDatas;

    /// <summary>
    /// Collects unidentified items, meaning in-use items from slot 8 onward that lack the APPRAISAL
    /// flag.
    /// </summary>
    void ResetIdentifyData() {
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        m_identifyDatas.Clear();
        for (int i = 8; i < itemDatas.Count; i++) {
            ItemData item = itemDatas[i];
            if (item.data != null && item.useFlag == 1 && !item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL)) {
                m_identifyDatas.Add(item.data);
            }
        }
    }

    /// <summary>
    /// Same layout switching as the repair list, with its own empty text and an emptied identify
    /// slot when nothing qualifies.
    /// </summary>
    void RefreshLeftItemIdentifyList() {
        ResetIdentifyData();
        if (m_identifyDatas.Count > 0) {
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(true);
            m_Txt_LeftEmpty.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.Load(m_identifyDatas.Count);
        } else {
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(false);
            m_Txt_LeftEmpty.gameObject.SetActive(true);
            m_Txt_LeftEmpty.text = "当前没有可鉴定的道具";
            SetIdentify(null, 0);
        }
    }

    /// <summary>
    /// After an identify with Flg 0 while an item is in the slot, empties the slot, rebuilds the
    /// list (the identified item no longer qualifies) and selects the first remaining item.
    /// </summary>
    void refreshIdentify() {
        if (m_identifyInfo != null && m_Com_Identifyitem.ItemInfo != null && m_identifyInfo.Flg == 0) {
            m_Com_Identifyitem.SetEmpty();
            m_Com_Identifyitem.m_Obj_Add.SetActive(true);
            RefreshLeftItemIdentifyList();
            if (m_identifyDatas.Count >= 1) {
                m_selectLeftItemIndex = 0;
                OnClickItemCallBack(m_identifyDatas[m_selectLeftItemIndex], m_selectLeftItemIndex);
            }
        }
    }

    /// <summary>
    /// Identify costs Level × 100 gold, e.g. 3500 for a level 35 item. As with repair, the slot is
    /// filled from m_identifyDatas[rIndex].
    /// </summary>
    public void SetIdentify(Proto_ItemData rData, int rIndex) {
        if (rData != null) {
            m_Com_IdentifyMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, rData.Level * 100);
            m_Com_Identifyitem.m_Obj_Add.SetActive(false);
            m_Com_Identifyitem.SetData(m_identifyDatas[rIndex], false, true, false, false);
        } else {
            m_Com_IdentifyMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0);
            m_Com_Identifyitem.m_Obj_Add.SetActive(true);
            m_Com_Identifyitem.SetEmpty();
        }
    }
    #endregion
    #region 制造逻辑实现
    /// <summary>
    /// Recipe shown in the make view; the count buttons read its Maxnum and Gold, and submit sends
    /// its Id. It is null until the first "发送制造数据" reply arrives.
    /// </summary>
    Proto_RecipeOne m_oneInfoData;
    Com_Item[] m_needItem;
    /// <summary>
    /// How many items one make request asks for; at least 1 after each change except when the gem
    /// cap finds no stacks.
    /// </summary>
    int m_makeItemCount;
    bool canMake;

    /// <summary>
    /// Last quality chosen in the dropdown, kept across recipes.
    /// </summary>
    int m_currmakeQuality;

    /// <summary>
    /// Category found by the last QueryTreeItemByTotalIndex call; reused while its row range still
    /// holds the asked row and reset whenever the ranges are recomputed.
    /// </summary>
    TaskTreeViewItemCountData m_LastQueryResult;

    #region 大类
    Dictionary<int, Com_PageToggle> m_TreeViewItemDic;

    /// <summary>
    /// One entry per category in the same order as m_recipeTypeData.List, each holding its child
    /// count, expansion state and flat row range.
    /// </summary>
    List<TaskTreeViewItemCountData> m_TreeItemDataList;
    /// <summary>
    /// Set whenever categories or their expansion change, so the flat row ranges are recomputed on
    /// the next query.
    /// </summary>
    bool m_IsDirty = false;
    #endregion
    #region 子类
    Dictionary<int, Com_MakeLeftItemListBtn> m_ChildItemDic;

    /// <summary>
    /// Category list from the last "发送类型" reply; tree rows and the put-in-bag and use-bag toggles
    /// index into it with MakeTree and MakeChild.
    /// </summary>
    Proto_RecipeType m_recipeTypeData;
    /// <summary>
    /// Fetched from the category scroll view the first time the tree is built, then reused.
    /// </summary>
    private SuperScrollView.LoopListView2 m_loopList;
    
    /// <summary>
    /// Rebuilds the tree data with every category collapsed, creates the list view the first time
    /// or resizes it after that, then expands the category stored in MakeManager.MakeTree, selects
    /// MakeChild and scrolls to it. Since all categories were just added collapsed, the expand call
    /// always runs and opens that category.
    /// </summary>
    void RefreshLeftItemArrList() {
        if (m_recipeTypeData != null && m_recipeTypeData.List.Count > 0) {
            m_URollv_ItemArrScrollView.gameObject.SetActive(true);
            m_GRoll_ItemListScrollView.gameObject.SetActive(false);
            m_Txt_LeftEmpty.gameObject.SetActive(false);
            m_TreeItemDataList.Clear();
            for (int i = 0; i < m_recipeTypeData.List.Count; i++) {
                AddTreeItem(m_recipeTypeData.List[i].Data.Count, false);
            }
            if (m_loopList == null) {
                m_loopList = m_URollv_ItemArrScrollView.GetComponent<SuperScrollView.LoopListView2>();
                m_loopList.InitListView(GetTotalItemAndChildCount(), OnGetItemByIndex);
            } else {
                m_loopList.SetListItemCount(GetTotalItemAndChildCount(), false);
                m_loopList.RefreshAllShownItem();
            }
            if (!m_TreeItemDataList[Manager<MakeManager>.Instance.MakeTree].mIsExpand) {
                OnExpandClicked(Manager<MakeManager>.Instance.MakeTree);
            }
            // Selecting the stored recipe also sends "获取数据" unless isOpen, which then fills the
            // make view through OnEvent.
            OnClickSecondBtnCallBack(m_recipeTypeData.List[Manager<MakeManager>.Instance.MakeTree].Data[Manager<MakeManager>.Instance.MakeChild], Manager<MakeManager>.Instance.MakeTree, Manager<MakeManager>.Instance.MakeChild);
            ScrollTo(Manager<MakeManager>.Instance.MakeTree, Manager<MakeManager>.Instance.MakeChild);
        } else {
            // The empty text keeps whatever the last tab wrote into it, since this branch does not
            // set it.
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(false);
            m_Txt_LeftEmpty.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 增加树菜单项
    /// </summary>
    ///<param name="count">子项数量</param>
    private void AddTreeItem(int count, bool isExpand) {
        // New categories take the next position as their index and leave the row ranges dirty.
        TaskTreeViewItemCountData itemData = new TaskTreeViewItemCountData();
        itemData.mTreeItemIndex = m_TreeItemDataList.Count;
        itemData.mChildCount = count;
        itemData.mIsExpand = isExpand;
        m_TreeItemDataList.Add(itemData);
        m_IsDirty = true;
    }

    /// <summary>
    /// Total rows equals the last category's end row plus one. Example: child counts 4, 2 and 5
    /// with only the second expanded give ranges 0–0, 1–3 and 4–4, so 5 rows.
    /// </summary>
    int GetTotalItemAndChildCount() {
        int dataCount = m_TreeItemDataList.Count;
        if (dataCount == 0) {
            return 0;
        }
        UpdateAllTreeItemDataIndex();
        int totalCount = m_TreeItemDataList[dataCount - 1].mEndIndex + 1;
        return totalCount;
    }

    /// <summary>
    /// 更新每个树项目的索引信息
    /// </summary>
    void UpdateAllTreeItemDataIndex() {
        if (m_IsDirty == false) {
            return;
        }
        m_LastQueryResult = null;
        m_IsDirty = false;
        int dataCount = m_TreeItemDataList.Count;
        if (dataCount == 0) {
            return;
        }
        TaskTreeViewItemCountData nextItemData = m_TreeItemDataList[0];
        nextItemData.mBeginIndex = 0;
        nextItemData.mEndIndex = nextItemData.mIsExpand == true ? nextItemData.mChildCount : 0;
        int lastEndIndex = nextItemData.mEndIndex;
        for (int i = 1; i < dataCount; ++i) {
            nextItemData = m_TreeItemDataList[i];
            nextItemData.mBeginIndex = lastEndIndex + 1;
            nextItemData.mEndIndex = nextItemData.mBeginIndex + (nextItemData.mIsExpand == true ? nextItemData.mChildCount : 0);
            lastEndIndex = nextItemData.mEndIndex;
        }
    }

    /// <summary>
    /// Finds the category whose row range holds totalIndex, first trying the last result and then a
    /// binary search, which works because the ranges are ascending and do not overlap. Returns null
    /// for a negative row, an empty tree or a row past the end.
    /// </summary>
    TaskTreeViewItemCountData QueryTreeItemByTotalIndex(int totalIndex) {
        if (totalIndex < 0) {
            return null;
        }
        int dataCount = m_TreeItemDataList.Count;
        if (dataCount == 0) {
            return null;
        }
        UpdateAllTreeItemDataIndex();
        if (m_LastQueryResult != null) {
            if (m_LastQueryResult.mBeginIndex <= totalIndex && m_LastQueryResult.mEndIndex >= totalIndex) {
                return m_LastQueryResult;
            }
        }
        //Binary Search to get the tree view item data
        int low = 0;
        int high = dataCount - 1;
        int middle = 0;
        TaskTreeViewItemCountData curData = null;
        while (low <= high) {
            middle = (low + high) / 2;
            curData = m_TreeItemDataList[middle];
            if (curData.mBeginIndex <= totalIndex && curData.mEndIndex >= totalIndex) {
                m_LastQueryResult = curData;
                return curData;
            } else if (totalIndex > curData.mEndIndex) {
                low = middle + 1;
            } else {
                high = middle - 1;
            }
        }
        return null;
    }

    /// <summary>
    /// Row provider for the LoopListView2: maps a flat row to its category, then builds either a
    /// child row (one recipe, "Com_MakeLeftItemListBtn" prefab) or a header row ("Com_PageToggle"
    /// prefab). Wrappers are cached per pooled GameObject and their click handlers are attached
    /// once, guarded by IsInitHandlerCalled.
    /// </summary>
    SuperScrollView.LoopListViewItem2 OnGetItemByIndex(SuperScrollView.LoopListView2 listView, int index) {
        if (index < 0) {
            return null;
        }
        TaskTreeViewItemCountData tarItemData;
        tarItemData = QueryTreeItemByTotalIndex(index);
        if (tarItemData == null) {
            return null;
        }
        int itemIndex = tarItemData.mTreeItemIndex;
        Proto_RecipeTypeInfo itemInfo = m_recipeTypeData.List[itemIndex];
        if (tarItemData.IsChild(index)) {
            int childIndex = tarItemData.GetChildIndex(index);
            Proto_ItemData curChildData = m_recipeTypeData.List[itemIndex].Data[childIndex];
            if (curChildData == null) {
                return null;
            }

            SuperScrollView.LoopListViewItem2 item = listView.NewListViewItem("Com_MakeLeftItemListBtn");

            int hashCode = item.gameObject.GetHashCode();
            Com_MakeLeftItemListBtn com_Item;
            if (m_ChildItemDic.ContainsKey(hashCode)) {
                com_Item = m_ChildItemDic[hashCode];
            } else {
                com_Item = new Com_MakeLeftItemListBtn();
                com_Item.InitGeneralObjects(item.gameObject);
                m_ChildItemDic.Add(hashCode, com_Item);
            }
            if (item.IsInitHandlerCalled == false) {
                item.IsInitHandlerCalled = true;
                com_Item.Init(OnClickSecondBtnCallBack);
            }
            com_Item.SetData(curChildData, itemIndex, childIndex, itemInfo.Level);
            // A child row is highlighted when its category and child position match the selection
            // stored in MakeManager.
            bool isTrue = Manager<MakeManager>.Instance.MakeChild == childIndex && Manager<MakeManager>.Instance.MakeTree == itemIndex;
            com_Item.SetItemSelected(isTrue, MakeViewType.Make);
            return item;
        }

        SuperScrollView.LoopListViewItem2 item1 = listView.NewListViewItem("Com_PageToggle");
        int hashCode1 = item1.gameObject.GetHashCode();
        Com_PageToggle com_Item1;
        if (m_TreeViewItemDic.ContainsKey(hashCode1)) {
            com_Item1 = m_TreeViewItemDic[hashCode1];
        } else {
            com_Item1 = new Com_PageToggle();
            com_Item1.InitGeneralObjects(item1.gameObject);
            m_TreeViewItemDic.Add(hashCode1, com_Item1);
        }
        if (item1.IsInitHandlerCalled == false) {
            item1.IsInitHandlerCalled = true;
            com_Item1.SetClickCallBack(OnExpandClicked);

        }
        com_Item1.m_Txt_Name.text = itemInfo.Name;
        com_Item1.ItemIndex = itemIndex;
        // The header's toggle state mirrors whether its category is expanded.
        com_Item1.IsClick = tarItemData.mIsExpand;
        return item1;
    }

    /// <summary>
    /// Stores the chosen recipe in MakeManager so the tree reopens on it later, redraws rows to
    /// move the highlight, and requests the recipe's details unless isOpen.
    /// </summary>
    void OnClickSecondBtnCallBack(Proto_ItemData data, int treeIndex, int childIndex) {
        Manager<MakeManager>.Instance.MakeTree = treeIndex;
        Manager<MakeManager>.Instance.MakeChild = childIndex;
        m_loopList.RefreshAllShownItem();
        if (!isOpen) {
            Manager<MakeManager>.Instance.SendRecipe("获取数据", m_Uid, data.Id);
        }

    }

    /// <summary>
    /// Accordion behaviour: the clicked category flips its state and all others collapse, so at
    /// most one is open; clicking the open one leaves all collapsed. The row count is then
    /// recomputed and visible rows redrawn.
    /// </summary>
    void OnExpandClicked(int index) {
        if (index < 0 || index >= m_TreeItemDataList.Count) {
            return;
        }

        m_IsDirty = true;
        for (int i = 0; i < m_TreeItemDataList.Count; i++) {
            if (i == index) {
                m_TreeItemDataList[index].mIsExpand = !m_TreeItemDataList[index].mIsExpand;
            } else {
                m_TreeItemDataList[i].mIsExpand = false;
            }
        }
        m_loopList.SetListItemCount(GetTotalItemAndChildCount(), false);
        m_loopList.RefreshAllShownItem();
    }
    #endregion
    /// <summary>
    /// Fills the make view from one recipe: level and experience, the result item with its name red
    /// when it cannot be made, the optional slots emptied with their indices back to -1, each
    /// material shown as owned/needed, the count reset to 1, and the quality dropdown shown only
    /// for equipment.
    /// </summary>
    void RefreshMakeInfo(Proto_RecipeOne rData) {
        m_Txt_level.text = string.Format("Lv.{0}", rData.Level);
        m_Com_GreenBatEpx.SetData(rData.Exp, rData.Nextexp);
        m_Com_MakeItem.SetData(rData.Item, false, true, false, false);
        m_Com_MakeItem.m_Txt_Name.color = rData.Canmake ? new Color32(102, 90, 78, 255) : new Color32(255, 0, 0, 255);
        m_Com_MakeItem.m_Txt_Num.gameObject.SetActive(true);
        m_Com_MakeItem.m_Txt_Num.text = string.Format("Lv.{0}", rData.Item.Level);

        m_Com_itemGem.SetEmpty();
        m_Com_itemQuality.SetEmpty();
        m_Com_itemPerfect.SetEmpty();
        m_selectGemIndex = -1;
        m_selectQulityIndex = -1;
        m_selectPrefectIndex = -1;
        m_Com_itemGem.m_Obj_Add.SetActive(true);
        m_Com_itemQuality.m_Obj_Add.SetActive(true);
        m_Com_itemPerfect.m_Obj_Add.SetActive(true);

        for (int i = 0; i < m_needItem.Length; i++) {
            m_needItem[i].SetEmpty();
            m_needItem[i].IsNameFlag = false;
        }

        m_oneInfoData = rData;
        // Needitem holds at most five entries, the number of material slots; unused slots stay
        // empty from the loop above.
        for (int i = 0; i < rData.Needitem.Count; i++) {
            m_needItem[i].SetData(rData.Needitem[i].Data, true, true, false, false);
            // Shown as owned/needed, e.g. "7/5" in white; "3/5" would turn red because owned is
            // below needed.
            m_needItem[i].m_Txt_Num.text = rData.Needitem[i].Allnum + "/" + rData.Needitem[i].Num;
            if (rData.Needitem[i].Allnum >= rData.Needitem[i].Num) {
                m_needItem[i].m_Txt_Num.color = new Color32(255, 255, 255, 255);
            } else {
                m_needItem[i].m_Txt_Num.color = new Color32(255, 0, 0, 255);
            }
        }
        m_makeItemCount = 1;
        m_Txt_ItemCountText.text = m_makeItemCount.ToString();
        m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, rData.Gold * m_makeItemCount);
        // Equipment results use the remembered dropdown choice as the quality filter; other
        // results send -1.
        if (Manager<ItemManager>.Instance.IsEquip(rData.Item)) {
            m_Drd_Quality.gameObject.SetActive(true);
                m_Drd_Quality.value = m_currmakeQuality;
                m_makeQuality = m_currmakeQuality;
        } else {
            m_Drd_Quality.gameObject.SetActive(false);
            m_makeQuality = -1;
        }
    }

    /// <summary>
    /// Clears the result popup, then clones the hidden template item once per produced item under
    /// the scroll content; clicking a clone opens that item's info panel. index is copied so each
    /// click closure keeps its own item.
    /// </summary>
    private void SetSuccessItemInfo(Proto_SC_Recipe rInfo) {
        CommonExtensions.RemoveChildren(m_Rollv_SuccessItemScrollView.content);
        m_Obj_SuccessWin.SetActive(true);
        for (int i = 0; i < rInfo.Item.Count; i++) {
            int index = i;
            Com_Item item = new Com_Item();
            GameObject obj = UnityEngine.Object.Instantiate(m_Com_SuccessItem.collector.gameObject, m_Rollv_SuccessItemScrollView.content);
            item.InitGeneralObjects(obj);
            item.collector.gameObject.SetActive(true);
            item.SetData(rInfo.Item[index], true, false, true, false);
            item.IsNameFlag = true;
            item.m_Button.onClick.AddListener(delegate () {
                Manager<ItemManager>.Instance.ShowItem(rInfo.Item[index], Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.NONE);
            });
        }
    }
    
    /// <summary>
    /// Converts a category and child position into a flat row: a collapsed or childless category
    /// scrolls to its header row, an expanded one to mBeginIndex + childIndex + 1. Example: begin
    /// row 1 and child 1 give row 3. An out-of-range child leaves the scroll where it is.
    /// </summary>
    void ScrollTo(int itemIndex, int childIndex) {
        int index = 0;
        TaskTreeViewItemCountData curItemData;
        int childCount;
        curItemData = m_TreeItemDataList[itemIndex];
        if (curItemData == null) {
            return;
        }
        childCount = curItemData.mChildCount;
        if (!curItemData.mIsExpand || childCount == 0) {
            index = curItemData.mBeginIndex;
        } else if (childIndex >= 0 && childIndex < childCount) {
            index = curItemData.mBeginIndex + childIndex + 1;
        } else {
            return;
        }
        m_URollv_ItemArrScrollView.GetComponent<SuperScrollView.LoopListView2>().MovePanelToItemIndex(index, 100);
    }

    /// <summary>
    /// Lowers the count by one with a floor of 1 and updates the gold cost.
    /// </summary>
    private void CutCall() {
        m_makeItemCount--;
        if (m_makeItemCount < 1) {
            m_makeItemCount = 1;
        }
        m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_oneInfoData.Gold * m_makeItemCount);
        m_Txt_ItemCountText.text = m_makeItemCount.ToString();
    }

    /// <summary>
    /// Raises the count by one, capped at Maxnum (at least 1), then applies the same slot rules as
    /// the Max button: quality or perfect items force 1, and a gem caps the count at the owned
    /// pile. Example: count 4 with Maxnum 4 goes to 5 and back to 4.
    /// </summary>
    private void AddCall() {
        m_makeItemCount++;
        if (m_makeItemCount > m_oneInfoData.Maxnum) {
            m_makeItemCount = m_oneInfoData.Maxnum >= 1 ? m_oneInfoData.Maxnum : 1;
        }
        if (m_selectQulityIndex > -1 || m_selectPrefectIndex > -1) {
            m_makeItemCount = 1;
        } else {
            if (m_selectGemIndex > -1) {
                int num = 0;
                List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
                if (itemDatas != null) {
                    for (int i = 8; i < 68; i++) {
                        ItemData item = itemDatas[i];
                        if (item != null && item.useFlag == 1 && item.data.Id == itemDatas[m_selectGemIndex].data.Id) {
                            num += item.data.Pile;
                        }
                    }
                }

                m_makeItemCount = m_makeItemCount > num ? num : m_makeItemCount;
            }
        }
        m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_oneInfoData.Gold * m_makeItemCount);
        m_Txt_ItemCountText.text = m_makeItemCount.ToString();
    }
    /// <summary>
    /// 制造提交
    /// </summary>
    private void OnClickMakeSubmitCallback() {
        // canMake comes from the last recipe details reply, so making is refused before any
        // request is sent.
        if (!canMake) {
            Manager<NotifyManager>.Instance.Tip("你还不能制造这个道具！", false);
            return;
        }
        Manager<MakeManager>.Instance.SendRecipe("制造道具", m_Uid, m_oneInfoData.Id, m_selectGemIndex, m_selectQulityIndex, m_selectPrefectIndex, m_makeItemCount, m_makeQuality);

        // Only the quality and perfect indices are reset here; the gem index and the slot displays
        // stay until the next RefreshMakeInfo.
        m_selectQulityIndex = -1;
        m_selectPrefectIndex = -1;

    }
    /// <summary>
    /// 制造放入背包开关按钮
    /// </summary>
    private void OnClickIsPutInBag() {
        // Flips the flag, updates its marker, and re-requests the selected recipe's details so the
        // material counts match the new setting; m_recipeTypeData must already be loaded.
        Manager<MakeManager>.Instance.IsPutInBag = !Manager<MakeManager>.Instance.IsPutInBag;
        m_Obj_PutInBagSelected.SetActive(!Manager<MakeManager>.Instance.IsPutInBag);
        Manager<MakeManager>.Instance.SendRecipe("获取数据", m_Uid, m_recipeTypeData.List[Manager<MakeManager>.Instance.MakeTree].Data[Manager<MakeManager>.Instance.MakeChild].Id);
    }
    /// <summary>
    /// 制造使用材料库开关按钮
    /// </summary>
    private void OnClickIsUseBagCallback() {
        // Same pattern for the use-bag flag, also re-requesting the recipe found through MakeTree
        // and MakeChild.
        Manager<MakeManager>.Instance.IsUseBag = !Manager<MakeManager>.Instance.IsUseBag;
        m_Obj_UseBagSelected.SetActive(!Manager<MakeManager>.Instance.IsUseBag);
        Manager<MakeManager>.Instance.SendRecipe("获取数据", m_Uid, m_recipeTypeData.List[Manager<MakeManager>.Instance.MakeTree].Data[Manager<MakeManager>.Instance.MakeChild].Id);
    }

    /// <summary>
    /// 制造说明
    /// </summary>
    private void OnClickMakeTipsCallback() {
        // Shows the shared tips popup with the make rules text at the same fixed position used for
        // repair.
        m_Com_MakePanelTips.collector.gameObject.SetActive(true);
        m_Com_MakePanelTips.SetData("制造说明", "制造装备会有几率制造出高品质装备 \n品质分类：普通、优良、完美、非凡、无暇 \n品质加成：优良增加3%/完美5%/非凡7%/无暇10% \n根据装备的品质会有不同数量的随机属性\n制造装备时加入锻造石可提升装备品质几率 \n制造装备时镶嵌一颗宝石，享受宝石固定属性加成 \n制作装备时加入神铸石，装备的所有属性将会达到满值\n宝石可洗练&升级，宝石最高升到15级 \n鉴定和修理初始10级，出生即巅峰 \n所有生产技能无消耗，无技能冷却，消耗一定数量魔币\n可选择保留某个品质及以上装备，其他品质默认自动卖掉");
        m_Com_MakePanelTips.SetPosition(new Vector2(152, 227));
    }

    /// <summary>
    /// 制造装备品质选择
    /// </summary>
    private void QualityCallback(int index) {
        // Stores the choice both for the current request and as the remembered default that
        // RefreshMakeInfo reapplies to later equipment recipes.
        m_makeQuality = index;

        m_currmakeQuality = index;
    }
    #endregion
    #region 宝石逻辑实现
    /// <summary>
    /// Gems found in the inventory, rebuilt from the current character each time the gem tab or a
    /// gem reply refreshes.
    /// </summary>
    List<Proto_ItemData> m_GemStoneItems;
    /// <summary>
    /// Gem cost table, loaded from ConfigManager on first use and then reused.
    /// </summary>
    cfg.Item.TbGemCostConfig m_GemCostConfig;
    /// <summary>
    /// Owned counts of the cost items: [0] for the wash item, [1] and [2] for the two upgrade
    /// items, filled by InitGemCostNum.
    /// </summary>
    int[] gemItemNum;

    /// <summary>
    /// Rebuilds the gem list and the owned cost-item counts, then shows the grid or, when no gem is
    /// owned, the empty text and a cleared gem page.
    /// </summary>
    void RefreshLeftGemStoneList() {
        InitGemStoneData();
        InitGemCostNum(m_Uid);
        if (m_GemStoneItems.Count > 0) {
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(true);
            m_Txt_LeftEmpty.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.Load(m_GemStoneItems.Count);
        } else {
            m_URollv_ItemArrScrollView.gameObject.SetActive(false);
            m_GRoll_ItemListScrollView.gameObject.SetActive(false);
            m_Txt_LeftEmpty.gameObject.SetActive(true);
            m_Txt_LeftEmpty.text = "当前没有可操作的宝石";
            SetGemPageData(null);
        }
    }

    /// <summary>
    /// A slot from index 8 onward counts as a gem when it is in use and its item Id is a key of
    /// MakeManager.mAllGemId.
    /// </summary>
    private void InitGemStoneData() {
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        Dictionary<int, int> gemIds = Manager<MakeManager>.Instance.mAllGemId;
        m_GemStoneItems.Clear();
        for (int i = 8; i < itemDatas.Count; i++) {
            ItemData item = itemDatas[i];
            if (item != null && item.useFlag == 1 && gemIds.ContainsKey(item.data.Id)) {
                m_GemStoneItems.Add(item.data);
            }
        }
    }

    /// <summary>
    /// With no gem, zeroes the rates and costs, disables both buttons and hides the cost items.
    /// With a gem, its level is looked up in mAllGemId and used as the key into the cost table,
    /// which supplies rates, gold costs and cost items. When that level has no row, only the gem
    /// icon and the enabled buttons change.
    /// </summary>
    private void SetGemPageData(Proto_ItemData item) {
        if (item == null) {
            m_Com_NewGem.SetEmpty();
            m_Txt_GemWashNotice.text = "洗练成功率：0%";
            m_Txt_GemUpgradeNotice.text = "升阶成功率：0%";
            m_Com_GemWaslMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0);
            m_Com_GemUpgradelMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0);
            m_Btn_Wash.interactable = false;
            m_Btn_Upgrade.interactable = false;
            m_Com_GemWashItem.collector.gameObject.SetActive(false);
            m_Com_GemUpItem1.collector.gameObject.SetActive(false);
            m_Com_GemUpItem2.collector.gameObject.SetActive(false);
        } else {
            m_Com_NewGem.SetDataById(item.Id, item.Pile, false);
            m_Btn_Wash.interactable = true;
            m_Btn_Upgrade.interactable = true;
            if (m_GemCostConfig == null) {
                m_GemCostConfig = Manager<cfg.ConfigManager>.Instance.GetTbGemCostConfig();
            }
            int gemLv;
            if (Manager<MakeManager>.Instance.mAllGemId.TryGetValue(item.Id, out gemLv)) {
                //查找宝石信息
                cfg.Item.GemCostConfig gemCostData = m_GemCostConfig.GetOrDefault(gemLv);
                if (gemCostData != null) {
                    // The stored rate is divided by 100 for display, e.g. 8500 shows as 85%.
                    m_Txt_GemWashNotice.text = string.Format("洗练成功率：{0}%", gemCostData.Xlrate / 100);
                    m_Com_GemWaslMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, gemCostData.Xlmb);

                    m_Txt_GemUpgradeNotice.text = string.Format("升阶成功率：{0}%", gemCostData.Sjrate / 100);
                    m_Com_GemUpgradelMoney.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, gemCostData.Sjmb);

                    if (gemCostData.XlCostItem != null && gemCostData.XlCostItem.Count > 0) {
                        cfg.Award_s washData = gemCostData.XlCostItem[0];
                        m_Com_GemWashItem.Button.onClick = delegate (GameObject a) {
                            Manager<ItemManager>.Instance.ShowItemTemplate(washData.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
                        };
                        // Shows the cost item with the owned count from gemItemNum next to the
                        // count the config requires.
                        m_Com_GemWashItem.SetDataWithColor(washData.Id, gemItemNum[0], washData.Count);
                        m_Com_GemWashItem.collector.gameObject.SetActive(true);
                    } else {
                        m_Com_GemWashItem.Button.onClick = null;
                        m_Com_GemWashItem.collector.gameObject.SetActive(false);
                    }

                    // Upgrading uses the first two SjCostItem entries, shown in the two upgrade
                    // slots.
                    if (gemCostData.SjCostItem != null && gemCostData.SjCostItem.Count > 0) {
                        cfg.Award_s upData1 = gemCostData.SjCostItem[0];
                        cfg.Award_s upData2 = gemCostData.SjCostItem[1];
                        m_Com_GemUpItem1.Button.onClick = delegate (GameObject a) {
                            Manager<ItemManager>.Instance.ShowItemTemplate(upData1.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
                        };
                        m_Com_GemUpItem2.Button.onClick = delegate (GameObject a) {
                            Manager<ItemManager>.Instance.ShowItemTemplate(upData2.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
                        };
                        m_Com_GemUpItem1.SetDataWithColor(upData1.Id, gemItemNum[1], upData1.Count);
                        m_Com_GemUpItem2.SetDataWithColor(upData2.Id, gemItemNum[2], upData2.Count);
                        m_Com_GemUpItem1.collector.gameObject.SetActive(true);
                        m_Com_GemUpItem2.collector.gameObject.SetActive(true);
                    } else {
                        m_Com_GemUpItem1.Button.onClick = null;
                        m_Com_GemUpItem2.Button.onClick = null;
                        m_Com_GemUpItem1.collector.gameObject.SetActive(false);
                        m_Com_GemUpItem2.collector.gameObject.SetActive(false);
                    }
                }
            } else {
                // A gem id missing from mAllGemId resets the page as if no gem were selected.
                SetGemPageData(null);
            }

        }
    }

    /// <summary>
    /// Needs a valid selection, enough gold for the shown wash cost, and at least Bsxl gems in the
    /// selected stack before sending. The gem's Id goes into m_Index so the GEMSTONE reply can
    /// reselect it after the list is rebuilt.
    /// </summary>
    private void OnClickWashGemStone() {
        if (m_GemStoneItems.Count <= 0 || m_selectLeftItemIndex >= m_GemStoneItems.Count) {
            Manager<NotifyManager>.Instance.Tip("请先选择要操作的宝石", false);
            return;
        }
        if (m_Com_GemWaslMoney.m_Num > PlayerDataHolder.GetPlayerFromUid(m_Uid).gold) {
            Manager<NotifyManager>.Instance.Tip("您的魔币不足", false);
            return;
        }

        var gemBase = Manager<cfg.ConfigManager>.Instance.GetTbGemBaseConfig();
        var selectItem = m_GemStoneItems[m_selectLeftItemIndex];
        if (selectItem.Pile < gemBase.Bsxl) {
            Manager<NotifyManager>.Instance.Tip(string.Format("需要{0}颗宝石才能洗练", gemBase.Bsxl), false);
            return;
        }

        Manager<MakeManager>.Instance.SendGemMessage("宝石洗练", selectItem.Id, m_Uid);
        m_Index = selectItem.Id;
    }

    /// <summary>
    /// Upgrade mirrors wash but checks the upgrade gold cost and the Bssj stack size; the gem's Id
    /// is likewise kept in m_Index for reselection.
    /// </summary>
    private void OnClickUpgradeGemStone() {
        if (m_GemStoneItems.Count <= 0 || m_selectLeftItemIndex >= m_GemStoneItems.Count) {
            Manager<NotifyManager>.Instance.Tip("请先选择要操作的宝石", false);
            return;
        }
        if (m_Com_GemUpgradelMoney.m_Num > PlayerDataHolder.GetPlayerFromUid(m_Uid).gold) {
            Manager<NotifyManager>.Instance.Tip("您的魔币不足", false);
            return;
        }

        var gemBase = Manager<cfg.ConfigManager>.Instance.GetTbGemBaseConfig();
        var selectItem = m_GemStoneItems[m_selectLeftItemIndex];
        if (selectItem.Pile < gemBase.Bssj) {
            Manager<NotifyManager>.Instance.Tip(string.Format("需要{0}颗宝石才能升阶", gemBase.Bssj), false);
            return;
        }
        Manager<MakeManager>.Instance.SendGemMessage("宝石升阶", selectItem.Id, m_Uid);
        m_Index = selectItem.Id;
    }

    /// <summary>
    /// Opens the info panel for the selected gem and ignores clicks when no gem is selected.
    /// </summary>
    private void OnClickGemItem() {
        if (m_GemStoneItems.Count <= 0 || m_selectLeftItemIndex >= m_GemStoneItems.Count) {
            return;
        }
        var selectItem = m_GemStoneItems[m_selectLeftItemIndex];
        Manager<ItemManager>.Instance.ShowItem(selectItem, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.NONE);
    }

    /// <summary>
    /// Shows the shared tips popup with the gem wash and upgrade rules at its own position.
    /// </summary>
    private void OnClickGemStoneCallback() {
        m_Com_MakePanelTips.collector.gameObject.SetActive(true);
        m_Com_MakePanelTips.SetData("宝石精炼", "宝石洗练：3个相同的宝石可消耗魔币洗练成随机同等级宝石，失败不会扣除材料\r\n宝石升阶：3个相同的宝石可消耗魔币对宝石进行升阶，成功会获得一个高一个级别的随机宝石，失败不会扣除材料，只扣除魔币");
        m_Com_MakePanelTips.SetPosition(new Vector2(200, 240));
    }

    /// <summary>
    /// Recounts from zero on each call, summing piles over in-use slots from index 8. The cost item
    /// ids come from the last row of the cost table, whatever gem level is later displayed.
    /// </summary>
    private void InitGemCostNum(string uid) {
        gemItemNum = new int[3];
        List<ItemData> itemDatas = PlayerDataHolder.GetItemDatasFromUid(uid);
        if (m_GemCostConfig == null) {
            m_GemCostConfig = Manager<cfg.ConfigManager>.Instance.GetTbGemCostConfig();
        }
        cfg.Item.GemCostConfig gemCost = m_GemCostConfig.DataList[m_GemCostConfig.DataList.Count - 1];
        for (int i = 8; i < itemDatas.Count; i++) {
            ItemData item = itemDatas[i];
            if (item != null && item.useFlag == 1) {
                if (item.data.Id == gemCost.XlCostItem[0].Id) {
                    gemItemNum[0] += item.data.Pile;
                }
                if (item.data.Id == gemCost.SjCostItem[0].Id) {
                    gemItemNum[1] += item.data.Pile;
                }
                if (item.data.Id == gemCost.SjCostItem[1].Id) {
                    gemItemNum[2] += item.data.Pile;
                }
            }
        }
    }
    #endregion

    #region 强化
    [Header("附魔")]
    public GameObject m_fumoWin;
    [Header("附魔")]
    public GameObject m_topwin;
    public UnityEngine.UI.Text m_mianchuText;
    public TMPro.TextMeshProUGUI m_shuomingText;
    public Com_Item m_fumoItem1;
    public Com_Item m_fumoItem2;
    public Com_Item m_fumoItem3;
    public UnityEngine.UI.Button m_fumoSubmit;
    public UnityEngine.UI.Toggle m_fumoCheck;
    #endregion

    /// <summary>
    /// Current tab; also picks which list ItemListCellCallBack and OnClickItemCallBack read from.
    /// </summary>
    MakeViewType m_Type;
    /// <summary>
    /// Pending selection, -1 when none: from Open it holds an inventory Index consumed by
    /// OnChangeUid, and after a gem wash or upgrade it holds the gem Id that the GEMSTONE reply
    /// reselects.
    /// </summary>
    int m_Index;
}
