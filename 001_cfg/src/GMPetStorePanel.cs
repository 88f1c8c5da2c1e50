/*
 * Runs a GM debug panel for pets: the left list shows store categories from GmManager, and
 * clicking one loads that category's GMPetStoryItem list into a right-hand toggle grid. Selecting
 * an item records its Id in ItemID, which Buy sends as a "makepet" GM chat command to the uid
 * reported by Com_Mulit; CleanUp sends "delpet all" to the same uid. A search fills the right grid
 * with items from all categories whose name or id contains the input text. Cell wrappers for both
 * scroll lists are cached per cell GameObject and released in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Hotfix.UI;
using TMPro;
using System.Collections.Generic;
using System;
public class GMPetStorePanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/gm/gmpetstorepanel.prefab";
	public ReferenceCollector collector;
	public Button m_Btn_Background;
	public TextMeshProUGUI m_Txt_Title;
	public GameObject m_Obj_Default;
	public Com_MenuTemplate m_Com_MenuTemplate;
	public LoopGridScroll m_GRoll_Menus;
	public CustomButton m_Btn_SmallButton;
	public TMP_InputField m_ITxt_Account;
	public Com_StoreItem m_Com_StoreItem;
	public LoopGridScroll m_GRoll_Items;
	public InputField m_ITxt_buyNum;
	public CustomButton m_Btn_cut;
	public CustomButton m_Btn_add;
	public CustomButton m_Btn_Buy;
	public CustomButton m_Btn_CleanUp;
	public CustomButton m_Btn_Close;
	public Com_Mulit m_Com_Mulit;
	public Com_Currency m_Currency;
	public GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;
	public CustomToggle m_Tog_Tab_4;
	public CustomToggle m_Tog_Tab_5;
	
	public string GetResPath(){
		return GMPetStorePanel.RESPATH;
	}
	
	public void InitGeneralObjects(GameObject collectorObj){
		ReferenceCollector _Collector = collectorObj.GetComponent<ReferenceCollector>();
		if(_Collector != null)
		{
			InitGeneralObjects(_Collector);
		}
	}
	
	/// <summary>
	/// Binds fields by fixed position in ReferenceMap; the prefab's export order must match, for
	/// example 7 is the store item template and 22 the last tab toggle.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector){
		this.collector = collector;
		UnityEngine.Object[] _ExportObjects = collector.ReferenceMap;
		
		m_Btn_Background = _ExportObjects[0] as Button;
		m_Txt_Title = _ExportObjects[1] as TextMeshProUGUI;
		m_Obj_Default = _ExportObjects[2] as GameObject;
		m_Com_MenuTemplate = new Com_MenuTemplate();
		m_Com_MenuTemplate.InitGeneralObjects(_ExportObjects[3] as ExportUI);
		m_GRoll_Menus = _ExportObjects[4] as LoopGridScroll;
		m_Btn_SmallButton = _ExportObjects[5] as CustomButton;
		m_ITxt_Account = _ExportObjects[6] as TMP_InputField;
		m_Com_StoreItem = new Com_StoreItem();
		m_Com_StoreItem.InitGeneralObjects(_ExportObjects[7] as ExportUI);
		m_GRoll_Items = _ExportObjects[8] as LoopGridScroll;
		m_ITxt_buyNum = _ExportObjects[9] as InputField;
		m_Btn_cut = _ExportObjects[10] as CustomButton;
		m_Btn_add = _ExportObjects[11] as CustomButton;
		m_Btn_Buy = _ExportObjects[12] as CustomButton;
		m_Btn_CleanUp = _ExportObjects[13] as CustomButton;
		m_Btn_Close = _ExportObjects[14] as CustomButton;
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(_ExportObjects[15] as ExportUI);
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(_ExportObjects[16] as ExportUI);
		m_Obj_TabList = _ExportObjects[17] as GameObject;
		m_Tog_Tab_1 = _ExportObjects[18] as CustomToggle;
		m_Tog_Tab_2 = _ExportObjects[19] as CustomToggle;
		m_Tog_Tab_3 = _ExportObjects[20] as CustomToggle;
		m_Tog_Tab_4 = _ExportObjects[21] as CustomToggle;
		m_Tog_Tab_5 = _ExportObjects[22] as CustomToggle;
	}
	
	public void ClearGeneralObjects(){
		this.collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Obj_Default = null;
		m_Com_MenuTemplate.ClearGeneralObjects();
		m_Com_MenuTemplate = null;
		m_GRoll_Menus = null;
		m_Btn_SmallButton = null;
		m_ITxt_Account = null;
		m_Com_StoreItem.ClearGeneralObjects();
		m_Com_StoreItem = null;
		m_GRoll_Items = null;
		m_ITxt_buyNum = null;
		m_Btn_cut = null;
		m_Btn_add = null;
		m_Btn_Buy = null;
		m_Btn_CleanUp = null;
		m_Btn_Close = null;
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		m_Currency.ClearGeneralObjects();
		m_Currency = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		m_Tog_Tab_4 = null;
		m_Tog_Tab_5 = null;
	}
	
	public GMPetStorePanel() : 
			base((EUILayer)2,
				(EUIRepelType)60,
				(EUIRepelType)62)
	{
		this.customRepelGroupId = 511;
	}
	
	/// <summary>
	/// Count shown in the buy-number field; cut never lowers it below 1.
	/// </summary>
	private int itemNum = 1;
	/// <summary>
	/// -1 means no pet selected, and Buy shows a tip instead of sending a command.
	/// </summary>
	private int ItemID = -1;
	/// <summary>
	/// Wrappers for right-grid cells, keyed by the cell GameObject's hash code so recycled cells
	/// reuse them.
	/// </summary>
	private Dictionary<int, Com_StoreItem> m_itemListObj = null;
	/// <summary>
	/// Rows currently shown in the right grid; cell callbacks index into this list, not the source
	/// list.
	/// </summary>
	private List<GMPetStoryItem> m_itemDataLists = null;
	private Dictionary<int, Com_MenuTemplate> m_leftTypeListObj = null;
	private GameObject m_leftSelectObj = null;
	private int m_selectIndex = 0;
	/// <summary>
	/// Index in m_itemDataLists whose toggle is on; -1 when none.
	/// </summary>
	private int m_selectItemIndex = -1;
	/// <summary>
	/// Target uid for GM commands, set through OnChangeUid; null until Com_Mulit reports one.
	/// </summary>
	private string m_Uid = null;

	#region ui init

	private void Init()
    {
        m_Txt_Title.text = "GM宠物商店";

		m_itemListObj = new Dictionary<int, Com_StoreItem>();
		m_itemDataLists = new List<GMPetStoryItem>();
		m_leftTypeListObj = new Dictionary<int, Com_MenuTemplate>();

		m_Btn_Close.onClick.AddListener(Close);
		m_Btn_Background.onClick.AddListener(Close);

        // At itemNum 1 a click leaves it at 1 but still rewrites the field text.
        m_Btn_cut.onClick.AddListener(() => {
            if (itemNum > 1)
            {
                --itemNum;
            }
            m_ITxt_buyNum.text = itemNum.ToString();
        });

        m_Btn_add.onClick.AddListener(() => {
            ++itemNum;
            m_ITxt_buyNum.text = itemNum.ToString();
        });

        // Setting the text from cut or add also fires this listener, which re-reads the value into
        // itemNum.
        m_ITxt_buyNum.onValueChanged.AddListener((string value)=> {
            itemNum = value.ToInt();
        });

        m_Btn_Buy.onClick.AddListener(()=> 
        {
            if (ItemID > -1)
            {
                // With ItemID 1005 the command text is "makepet 1005".
                string str = string.Format("makepet {0}", ItemID);

                Manager<ChatManager>.Instance.SendChatMessage(str, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("请选择宠物");
            }
        });

        m_Btn_CleanUp.onClick.AddListener(()=> { Manager<ChatManager>.Instance.SendChatMessage("delpet all", PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, m_Uid); });
        m_Btn_SmallButton.onClick.AddListener(()=> 
        {
            // Empty text is ignored, so a search always has a non-empty filter.
            if (!string.IsNullOrEmpty(m_ITxt_Account.text))
            {
                OnClickSearchCallBack();
            }

        });

        RefershLeftList();
    }

	#endregion

	#region base ui

	protected override void OnShow()
	{
        // Init runs first so the lists and listeners exist before Com_Mulit is set up with
        // OnChangeUid as its uid callback.
        Init();
        m_Com_Mulit.Init(OnChangeUid, "", true);
	}

	protected override void OnDestroy()
	{
		if (m_itemListObj != null)
		{
			foreach (var item in m_itemListObj)
			{
				item.Value.ClearGeneralObjects();
			}
			m_itemListObj.Clear();
			m_itemListObj = null;
		}
		if (m_itemDataLists != null)
		{
			m_itemDataLists.Clear();
			m_itemDataLists = null;
		}
		if (m_leftTypeListObj != null)
		{
			foreach (var item in m_leftTypeListObj)
			{
				item.Value.ClearGeneralObjects();
			}
			m_leftTypeListObj.Clear();
			m_leftTypeListObj = null;
		}
		m_Uid = "";
	}

	#endregion

	#region cell can add other function
	private void OnChangeUid(string uid)
	{
		m_Uid = uid;
	}

    private void RefershLeftList()
	{
		// The callback is set before Load so each bound cell is filled.
		m_GRoll_Menus.OnCellValid = OnLeftListCellCallBack;
		m_GRoll_Menus.Load(Manager<GmManager>.Instance.GMPetStoreTypeNames.Count);
	}

	private void OnLeftListCellCallBack(int rIndex, GameObject _obj)
	{
		Com_MenuTemplate cell = null;
		int objKey = _obj.GetHashCode();
		if (m_leftTypeListObj.ContainsKey(objKey))
		{
			cell = m_leftTypeListObj[objKey];
		}
		else
		{
			cell = new Com_MenuTemplate();
			cell.InitGeneralObjects(_obj);
			m_leftTypeListObj.Add(objKey, cell);
		}
		CustomButton button = cell.collector.GetComponent<CustomButton>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() =>
		{
			if (m_leftSelectObj != null)
			{
				m_leftSelectObj.SetActive(false);
			}
			m_leftSelectObj = cell.m_Obj_Select;
			m_leftSelectObj.SetActive(true);
			m_selectIndex = rIndex;
			// Categories are looked up by row index; a row with no entry keeps the right grid as
			// it was. With an entry, the item selection is cleared and all toggles turned off
			// silently before the grid is reloaded, so no item from the old category stays
			// selected.
			if (Manager<GmManager>.Instance.GMPetStoreDatas.TryGetValue(rIndex, out List<GMPetStoryItem> items))
			{
				m_selectItemIndex = -1;
				ItemID = -1;
				m_GRoll_Items.GetComponent<ToggleGroup>().SetAllTogglesOff(false);
				RefreshRightItemGrid(items);
			}
			// Clicking the selected row when it is bound, as done below, also loads its items, so
			// the first category's grid is filled when the panel opens.
			cell.collector.gameObject.SetActive(true);
		});
		cell.m_Txt_Text.text = Manager<GmManager>.Instance.GMPetStoreTypeNames[rIndex];
		if (m_selectIndex == rIndex)
		{
			cell.m_Obj_Select.SetActive(true);
			m_leftSelectObj = cell.m_Obj_Select;
			button.onClick?.Invoke();

		}
		else
			cell.m_Obj_Select.SetActive(false);

	}

	private void RefreshRightItemGrid(List<GMPetStoryItem> data)
	{
		// An empty list hides the grid instead of loading it; m_itemDataLists then keeps its old
		// rows.
		if (data.Count > 0)
		{
			m_GRoll_Items.gameObject.SetActive(true);
			// Rows are copied so later changes to the caller's list do not affect the cells.
			m_itemDataLists.Clear();
			foreach (var item in data)
			{
				m_itemDataLists.Add(item);
            }
            m_GRoll_Items.OnCellValid = OnRightItemGridCellCallBack;
			m_GRoll_Items.Load(data.Count);
		}
		else
		{
			m_GRoll_Items.gameObject.SetActive(false);
		}
	}

	private void OnRightItemGridCellCallBack(int index, GameObject _obj)
	{
		int objKey = _obj.GetHashCode();
		Com_StoreItem cell = null;
		if (m_itemListObj.ContainsKey(objKey))
		{
			cell = m_itemListObj[objKey];
		}
		else
		{
			cell = new Com_StoreItem();
			cell.InitGeneralObjects(_obj);
			m_itemListObj.Add(objKey, cell);
		}
		cell.collector.gameObject.SetActive(true);
		// The icon comes from the row's ImageNumber cast to uint; the name is taken from the same
		// row.
		Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(cell.m_Com_PetAndItem.m_Com_Item.m_Img_Icon, (uint)m_itemDataLists[index].ImageNumber);
		cell.m_Txt_Name.text = m_itemDataLists[index].Name;
		var toggle = cell.collector.GetComponent<Toggle>();
		toggle.onValueChanged.RemoveAllListeners();
		// All item toggles share the grid's ToggleGroup, so turning one on turns the others off.
		toggle.group = m_GRoll_Items.GetComponent<ToggleGroup>();
		toggle.onValueChanged.AddListener((bool ison) => {
			if (ison)
			{
				ItemID = m_itemDataLists[index].Id;
				m_selectItemIndex = index;
			} });
		// The state is set without notification and the listener is then called by hand; it only
		// updates ItemID when this row is the selected index, so rebinding a recycled cell
		// restores its state without changing the selection.
		toggle.SetIsOnWithoutNotify(m_selectItemIndex == index);
		toggle.onValueChanged?.Invoke(m_selectItemIndex == index);
	}

    private void OnClickSearchCallBack()
    {
        var ret = new List<GMPetStoryItem>();
        // Every category is scanned, so a match can come from any of them.
        foreach (var key in Manager<GmManager>.Instance.GMPetStoreDatas)
        {
            var data = key.Value;
            foreach(var item in data)
            {
                var name = item.Name;
                var id = item.Id.ToString();
                // Substring match on both fields: text "12" matches an item named with "12" as
                // well as ids 112 or 1203.
                if (name.Contains(m_ITxt_Account.text) || id.Contains(m_ITxt_Account.text))
                {
                    ret.Add(item);
                }
            }
        }
        RefreshRightItemGrid(ret);
    }
	#endregion
}
