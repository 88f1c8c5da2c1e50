// <generated/>
using UnityEngine;
using UnityEngine.UI;
using App.Client.GameModules.Ui;
using TMPro;

public partial class PetInfoWindowPanel : UIPanel ,IUIGeneral
{
	/// <summary>
	/// Prefab path of this panel, returned by GetResPath.
	/// </summary>
	public const string RESPATH = "assets/res/prefabs/ui/panels/petinfopanel/petinfowindowpanel.prefab";

	/// <summary>
	/// Source of every field below; set in InitGeneralObjects and read through its ReferenceMap.
	/// </summary>
	public ReferenceCollector collector;
	public Button m_Btn_Background;
	public CustomButton m_Btn_Close;
	public TextMeshProUGUI m_Txt_Title;
	public GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;
	/// <summary>
	/// Composite parts such as this one are wrapper objects created in InitGeneralObjects, not
	/// taken directly from the map.
	/// </summary>
	public Com_PetAnimator m_Com_PetAnimator;
	public TextMeshProUGUI m_Txt_PetName;
	public Image m_Img_Health;
	public Com_Attribute m_Com_AttributeLand;
	public Com_Attribute m_Com_AttributeWater;
	public Com_Attribute m_Com_AttributeFire;
	public Com_Attribute m_Com_AttributeWind;
	public Com_GostEquip m_Com_GostEquip;
	public Com_Race m_Com_Race;
	public TextMeshProUGUI m_Txt_Rate;
	public CustomButton m_Btn_PutIn;
	public CustomButton m_Btn_Withdraw;
	public Button m_Btn_Presonality;
	public Com_PetAttribute m_Com_PetAttribute;
	public Com_PetAttributeBar m_Com_PetAttributeBar;
	public Com_PetSkill m_Com_PetSkill;
	public GameObject m_Obj_Rare;
	public TextMeshProUGUI m_Txt_RareAttack;
	public TextMeshProUGUI m_Txt_RareDefense;
	public GameObject m_Obj_PresonalityTip;
	public Button m_Btn_PresonalityClose;
	public RectTransform m_Tran_PresonalityRoot;
	public Com_PetPresonalityTemp m_Com_PetPresonalityTemp;
	public TextMeshProUGUI m_Txt_PresonalityDetail;
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// When the object has no ReferenceCollector this does nothing and every field keeps its
	/// previous value.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
		if (rc != null)
		{
			InitGeneralObjects(rc);
		}
	}
	/// <summary>
	/// Fields are bound by position: slots 0 to 30 of ReferenceMap must follow the prefab's order.
	/// A slot holding another type leaves its field null, because as returns null instead of
	/// throwing, and a reordered map of matching types binds the wrong element without any error.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as Button;
		m_Btn_Close = objs[1] as CustomButton;
		m_Txt_Title = objs[2] as TextMeshProUGUI;
		m_Obj_TabList = objs[3] as GameObject;
		m_Tog_Tab_1 = objs[4] as CustomToggle;
		m_Tog_Tab_2 = objs[5] as CustomToggle;
		m_Tog_Tab_3 = objs[6] as CustomToggle;
		// Each composite gets a new wrapper filled from the ExportUI at its slot; if that slot is
		// not an ExportUI the wrapper receives null.
		m_Com_PetAnimator = new Com_PetAnimator();
		m_Com_PetAnimator.InitGeneralObjects(objs[7] as ExportUI);
		m_Txt_PetName = objs[8] as TextMeshProUGUI;
		m_Img_Health = objs[9] as Image;
		m_Com_AttributeLand = new Com_Attribute();
		m_Com_AttributeLand.InitGeneralObjects(objs[10] as ExportUI);
		m_Com_AttributeWater = new Com_Attribute();
		m_Com_AttributeWater.InitGeneralObjects(objs[11] as ExportUI);
		m_Com_AttributeFire = new Com_Attribute();
		m_Com_AttributeFire.InitGeneralObjects(objs[12] as ExportUI);
		m_Com_AttributeWind = new Com_Attribute();
		m_Com_AttributeWind.InitGeneralObjects(objs[13] as ExportUI);
		m_Com_GostEquip = new Com_GostEquip();
		m_Com_GostEquip.InitGeneralObjects(objs[14] as ExportUI);
		m_Com_Race = new Com_Race();
		m_Com_Race.InitGeneralObjects(objs[15] as ExportUI);
		m_Txt_Rate = objs[16] as TextMeshProUGUI;
		m_Btn_PutIn = objs[17] as CustomButton;
		m_Btn_Withdraw = objs[18] as CustomButton;
		m_Btn_Presonality = objs[19] as Button;
		m_Com_PetAttribute = new Com_PetAttribute();
		m_Com_PetAttribute.InitGeneralObjects(objs[20] as ExportUI);
		m_Com_PetAttributeBar = new Com_PetAttributeBar();
		m_Com_PetAttributeBar.InitGeneralObjects(objs[21] as ExportUI);
		m_Com_PetSkill = new Com_PetSkill();
		m_Com_PetSkill.InitGeneralObjects(objs[22] as ExportUI);
		m_Obj_Rare = objs[23] as GameObject;
		m_Txt_RareAttack = objs[24] as TextMeshProUGUI;
		m_Txt_RareDefense = objs[25] as TextMeshProUGUI;
		m_Obj_PresonalityTip = objs[26] as GameObject;
		m_Btn_PresonalityClose = objs[27] as Button;
		m_Tran_PresonalityRoot = objs[28] as RectTransform;
		// Template for personality entries; the logic side clones its GameObject for each entry in
		// the tip.
		m_Com_PetPresonalityTemp = new Com_PetPresonalityTemp();
		m_Com_PetPresonalityTemp.InitGeneralObjects(objs[29] as ExportUI);
		m_Txt_PresonalityDetail = objs[30] as TextMeshProUGUI;
	}
	/// <summary>
	/// Calls ClearGeneralObjects on every composite before dropping it, so it must only run after
	/// InitGeneralObjects; otherwise the first composite call hits a null reference.
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Btn_Close = null;
		m_Txt_Title = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		// Child references are released before the wrapper itself is set to null.
		m_Com_PetAnimator.ClearGeneralObjects();
		m_Com_PetAnimator=null;
		m_Txt_PetName = null;
		m_Img_Health = null;
		m_Com_AttributeLand.ClearGeneralObjects();
		m_Com_AttributeLand=null;
		m_Com_AttributeWater.ClearGeneralObjects();
		m_Com_AttributeWater=null;
		m_Com_AttributeFire.ClearGeneralObjects();
		m_Com_AttributeFire=null;
		m_Com_AttributeWind.ClearGeneralObjects();
		m_Com_AttributeWind=null;
		m_Com_GostEquip.ClearGeneralObjects();
		m_Com_GostEquip=null;
		m_Com_Race.ClearGeneralObjects();
		m_Com_Race=null;
		m_Txt_Rate = null;
		m_Btn_PutIn = null;
		m_Btn_Withdraw = null;
		m_Btn_Presonality = null;
		m_Com_PetAttribute.ClearGeneralObjects();
		m_Com_PetAttribute=null;
		m_Com_PetAttributeBar.ClearGeneralObjects();
		m_Com_PetAttributeBar=null;
		m_Com_PetSkill.ClearGeneralObjects();
		m_Com_PetSkill=null;
		m_Obj_Rare = null;
		m_Txt_RareAttack = null;
		m_Txt_RareDefense = null;
		m_Obj_PresonalityTip = null;
		m_Btn_PresonalityClose = null;
		m_Tran_PresonalityRoot = null;
		// Only the template is cleared here; clones made from it are released by the logic side's
		// OnDestroy.
		m_Com_PetPresonalityTemp.ClearGeneralObjects();
		m_Com_PetPresonalityTemp=null;
		m_Txt_PresonalityDetail = null;
	}
}
