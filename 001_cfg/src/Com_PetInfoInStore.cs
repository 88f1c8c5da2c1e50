/// <summary>
/// Binds a stall-panel pet card to its prefab and fills it from a Proto_PetInfo. InitGeneralObjects
/// reads the widgets by position from the ReferenceCollector and builds the nested Com_PetAnimator.
/// It then calls OnInit, which wraps that animator in a UICharacterEntity. ClearGeneralObjects
/// undoes this and destroys the entity before it drops the references. SetData writes the name,
/// health icon, four element attributes, level, tribe and power, rebinds the view button and passes
/// the animation id to the character entity, so it must be called between init and clear.
/// </summary>
public class Com_PetInfoInStore : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_petinfoinstore.prefab";
	public ReferenceCollector collector;
	public TMPro.TextMeshProUGUI m_Txt_petName;
	public UnityEngine.UI.Image m_Img_petHealthy;
	public CustomButton m_Btn_viewPet;
	public UnityEngine.GameObject m_Obj_petAttrWater;
	public TMPro.TextMeshProUGUI m_Txt_attrNumWater;
	public UnityEngine.GameObject m_Obj_petAttrFire;
	public TMPro.TextMeshProUGUI m_Txt_attrNumFire;
	public UnityEngine.GameObject m_Obj_petAttrWind;
	public TMPro.TextMeshProUGUI m_Txt_attrNumWind;
	public UnityEngine.GameObject m_Obj_petAttrEarth;
	public TMPro.TextMeshProUGUI m_Txt_attrNumEarth;
	public TMPro.TextMeshProUGUI m_Txt_petLevel;
	public UnityEngine.UI.Image m_Img_petRaceIcon;
	public TMPro.TextMeshProUGUI m_Txt_petRaceName;
	public Com_PetAnimator m_Com_PetAnimator;
	public TMPro.TextMeshProUGUI m_Txt_Rate;
	/// <summary>
	/// OnInit creates this from the animator's displayer and OnClear destroys it. SetData calls it
	/// without a null check.
	/// </summary>
	private UICharacterEntity mCharacterEntity;
	void OnInit()
	{
		mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
	}
	void OnClear()
	{
		mCharacterEntity.Destroy();
		mCharacterEntity = null;
	}
	public string GetResPath()
	{
		return RESPATH;
	}
	
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
		// If the object has no ReferenceCollector, nothing is bound and every field keeps its old
		// value.
		if(referenceCollector != null)
		{
			InitGeneralObjects(referenceCollector);
		}
	}
	
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		// Each slot is read by index, so the order here must match the collector's list. An `as`
		// cast to the wrong type yields null instead of throwing.
		var referenceMap = collector.ReferenceMap;
		m_Txt_petName = referenceMap[0] as TMPro.TextMeshProUGUI;
		m_Img_petHealthy = referenceMap[1] as UnityEngine.UI.Image;
		m_Btn_viewPet = referenceMap[2] as CustomButton;
		m_Obj_petAttrWater = referenceMap[3] as UnityEngine.GameObject;
		m_Txt_attrNumWater = referenceMap[4] as TMPro.TextMeshProUGUI;
		m_Obj_petAttrFire = referenceMap[5] as UnityEngine.GameObject;
		m_Txt_attrNumFire = referenceMap[6] as TMPro.TextMeshProUGUI;
		m_Obj_petAttrWind = referenceMap[7] as UnityEngine.GameObject;
		m_Txt_attrNumWind = referenceMap[8] as TMPro.TextMeshProUGUI;
		m_Obj_petAttrEarth = referenceMap[9] as UnityEngine.GameObject;
		m_Txt_attrNumEarth = referenceMap[10] as TMPro.TextMeshProUGUI;
		m_Txt_petLevel = referenceMap[11] as TMPro.TextMeshProUGUI;
		m_Img_petRaceIcon = referenceMap[12] as UnityEngine.UI.Image;
		m_Txt_petRaceName = referenceMap[13] as TMPro.TextMeshProUGUI;
		// The animator is a nested component bound from its own ExportUI entry. It must exist
		// before OnInit reads it.
		m_Com_PetAnimator = new Com_PetAnimator();
		m_Com_PetAnimator.InitGeneralObjects(referenceMap[14] as ExportUI);
		m_Txt_Rate = referenceMap[15] as TMPro.TextMeshProUGUI;
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		// The entity is destroyed before the animator it was built from is cleared, so teardown
		// runs in the reverse order of setup.
		OnClear();
		collector = null;
		m_Txt_petName = null;
		m_Img_petHealthy = null;
		m_Btn_viewPet = null;
		m_Obj_petAttrWater = null;
		m_Txt_attrNumWater = null;
		m_Obj_petAttrFire = null;
		m_Txt_attrNumFire = null;
		m_Obj_petAttrWind = null;
		m_Txt_attrNumWind = null;
		m_Obj_petAttrEarth = null;
		m_Txt_attrNumEarth = null;
		m_Txt_petLevel = null;
		m_Img_petRaceIcon = null;
		m_Txt_petRaceName = null;
		m_Com_PetAnimator.ClearGeneralObjects();
		m_Com_PetAnimator = null;
		m_Txt_Rate = null;
	}

	public void SetData(Proto_PetInfo petInfo)
	{
		// A null pet leaves every widget showing its previous values.
		if (petInfo == null)
			return;
		m_Txt_petName.text = petInfo.Name;
		m_Img_petHealthy.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(petInfo.Injury), null, false, true);
		// Each element icon is shown only for a positive value. Its label shows the value divided
		// by ten with integer division, so Earth 57 displays "5".
		m_Obj_petAttrEarth.gameObject.SetActive(petInfo.Earth > 0);
		m_Txt_attrNumEarth.text = (petInfo.Earth / 10).ToString();
		m_Obj_petAttrWater.gameObject.SetActive(petInfo.Water > 0);
		m_Txt_attrNumWater.text = (petInfo.Water / 10).ToString();
		m_Obj_petAttrFire.gameObject.SetActive(petInfo.Fire > 0);
		m_Txt_attrNumFire.text = (petInfo.Fire / 10).ToString();
		m_Obj_petAttrWind.gameObject.SetActive(petInfo.Wind > 0);
		m_Txt_attrNumWind.text = (petInfo.Wind / 10).ToString();
		// A fixed suffix string is appended to the level number.
		m_Txt_petLevel.text = petInfo.Level.ToString() + "级";
		m_Txt_petRaceName.text = Manager<PetManager>.Instance.GetTribe(petInfo.Tribe);
		m_Txt_Rate.text = petInfo.Power.ToString();
		// Clearing first stops repeated SetData calls from stacking click handlers. The lambda
		// captures this call's petInfo.
		m_Btn_viewPet.onClick.RemoveAllListeners();
		m_Btn_viewPet.onClick.AddListener(() => Manager<PetManager>.Instance.ShowPetInfoWindow(petInfo));
		mCharacterEntity.SetData(petInfo.AnimationDataID, false, -1);
	}
}
