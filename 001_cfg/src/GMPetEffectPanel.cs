/*
 * Runs a GM debug panel that lists pet effect material names from GmManager in a recycling scroll
 * list and previews the clicked one on a pet animator, using the number in the input field as the
 * character id. OnShow creates mCharacterEntity before Init, because Init loads the list and
 * loading invokes the selected row's click, which calls SetPetAnimator. Row wrappers are cached
 * per cell GameObject so recycled cells reuse one wrapper. OnDestroy releases the entity and the
 * cached wrappers.
 */
using UnityEngine;
using UnityEngine.UI;
using Hotfix.UI;
using TMPro;
using System.Collections.Generic;
using System;
public class GMPetEffectPanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/gm/gmpeteffectpanel.prefab";
	public ReferenceCollector collector;
	public Button m_Btn_Background;
	public TextMeshProUGUI m_Txt_Title;
	public GameObject m_Obj_Default;
	public Com_MenuTemplate m_Com_MenuTemplate;
	public LoopGridScroll m_GRoll_Menus;
	public Com_PetAnimator m_Com_PetAnimator;
	public CustomButton m_Btn_SmallButton;
	public TMP_InputField m_ITxt_Account;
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
		return GMPetEffectPanel.RESPATH;
	}
	
	public void InitGeneralObjects(GameObject collectorObj){
		ReferenceCollector _Collector = collectorObj.GetComponent<ReferenceCollector>();
		if(_Collector != null)
		{
			InitGeneralObjects(_Collector);
		}
	}
	
	/// <summary>
	/// Fields are read from ReferenceMap by fixed position, so the prefab's export order must match
	/// this mapping: 0 is the background button, 5 the pet animator, 16 the last tab toggle. Each
	/// Com_ wrapper is a new instance bound to its exported ExportUI.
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
		m_Com_PetAnimator = new Com_PetAnimator();
		m_Com_PetAnimator.InitGeneralObjects(_ExportObjects[5] as ExportUI);
		m_Btn_SmallButton = _ExportObjects[6] as CustomButton;
		m_ITxt_Account = _ExportObjects[7] as TMP_InputField;
		m_Btn_Close = _ExportObjects[8] as CustomButton;
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(_ExportObjects[9] as ExportUI);
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(_ExportObjects[10] as ExportUI);
		m_Obj_TabList = _ExportObjects[11] as GameObject;
		m_Tog_Tab_1 = _ExportObjects[12] as CustomToggle;
		m_Tog_Tab_2 = _ExportObjects[13] as CustomToggle;
		m_Tog_Tab_3 = _ExportObjects[14] as CustomToggle;
		m_Tog_Tab_4 = _ExportObjects[15] as CustomToggle;
		m_Tog_Tab_5 = _ExportObjects[16] as CustomToggle;
	}
	
	/// <summary>
	/// Expects InitGeneralObjects to have run, since the Com_ wrappers are cleared without null
	/// checks.
	/// </summary>
	public void ClearGeneralObjects(){
		this.collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Obj_Default = null;
		m_Com_MenuTemplate.ClearGeneralObjects();
		m_Com_MenuTemplate = null;
		m_GRoll_Menus = null;
		m_Com_PetAnimator.ClearGeneralObjects();
		m_Com_PetAnimator = null;
		m_Btn_SmallButton = null;
		m_ITxt_Account = null;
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
	
	public GMPetEffectPanel() : 
			base((EUILayer)2,
				(EUIRepelType)60,
				(EUIRepelType)62)
	{
		this.customRepelGroupId = 511;
	}
	
	/// <summary>
	/// Keyed by the cell GameObject's hash code, so a cell the scroll reuses for another row keeps
	/// the wrapper it got first.
	/// </summary>
	private Dictionary<int, Com_MenuTemplate> m_leftTypeListObj = null;
	/// <summary>
	/// Marker of the highlighted row; the previous one is hidden on each click so at most one
	/// shows.
	/// </summary>
	private GameObject m_leftSelectObj = null;
	/// <summary>
	/// Starts at 0, so the first row is selected and previewed when the list loads.
	/// </summary>
	private int m_selectIndex = 0;
	/// <summary>
	/// Set when a row is clicked; the refresh button reapplies this name.
	/// </summary>
	private string m_SelectName = null;
	private UICharacterEntity mCharacterEntity = null;

	#region ui init

	private void Init()
    {
        m_Txt_Title.text = "GM宠物特效";

		m_leftTypeListObj = new Dictionary<int, Com_MenuTemplate>();

		m_Btn_Close.onClick.AddListener(Close);
		m_Btn_Background.onClick.AddListener(Close);

        // SetPetAnimator runs uint.Parse on this text, so it must stay a non-negative integer such
        // as this default.
        m_ITxt_Account.text = "100000";

        m_Btn_SmallButton.onClick.AddListener(()=> 
        {
            if (!string.IsNullOrEmpty(m_ITxt_Account.text))
            {
                SetPetAnimator(m_SelectName);
            }

        });

        // Must come after mCharacterEntity is created, because loading the selected row calls
        // SetPetAnimator.
        RefershLeftList();
    }

	#endregion

	#region base ui

	protected override void OnShow()
	{
        mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
        Init();
	}

	protected override void OnDestroy()
	{
        // Relies on OnShow having created the entity.
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
		if (m_leftTypeListObj != null)
		{
			foreach (var item in m_leftTypeListObj)
			{
				item.Value.ClearGeneralObjects();
			}
			m_leftTypeListObj.Clear();
			m_leftTypeListObj = null;
		}
	}

	#endregion

	#region cell can add other function

    private void RefershLeftList()
	{
		// The callback is set before Load so every cell Load binds gets filled.
		m_GRoll_Menus.OnCellValid = OnLeftListCellCallBack;
		m_GRoll_Menus.Load(Manager<GmManager>.Instance.GMPetEffectMaterialsName.Count);
	}

	private void OnLeftListCellCallBack(int rIndex, GameObject _obj)
	{
		Com_MenuTemplate cell = null;
		string data = Manager<GmManager>.Instance.GMPetEffectMaterialsName[rIndex];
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
		// Old listeners are removed because a recycled cell would otherwise keep the previous
		// row's click; the new closure captures this row's rIndex and data.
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
			cell.collector.gameObject.SetActive(true);
			SetPetAnimator(data);
            m_SelectName = data;
        });
		cell.m_Txt_Text.text = data;
		// Whenever the selected row is bound, including when it scrolls back into view, its click
		// is invoked again and the preview is reapplied.
		if (m_selectIndex == rIndex)
		{
			cell.m_Obj_Select.SetActive(true);
			m_leftSelectObj = cell.m_Obj_Select;
			button.onClick?.Invoke();

		}
		else
			cell.m_Obj_Select.SetActive(false);

	}

    private void SetPetAnimator(string name)
    {
        // With the default text, "100000" becomes id 100000; the material name goes in as the last
        // argument.
        mCharacterEntity.UIDisplaySys.SetCharacter(uint.Parse(m_ITxt_Account.text), 0, 0, name);
        mCharacterEntity.UIDisplaySys.SetOutline(true);
    }

    #endregion
}
