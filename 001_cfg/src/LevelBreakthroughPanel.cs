/// <summary>
/// Binds the breakthrough panel's widgets from the collector's ReferenceMap by fixed position,
/// indices 0 through 35, so the prefab's reference order must match these assignments. Four entries
/// are not kept directly but passed as ExportUI to new nested wrappers (Com_Mulit, Com_NameTitle,
/// Com_PetAnimator, Com_Currency), which bind their own children. ClearGeneralObjects reverses
/// this: each nested wrapper clears itself before its field is nulled, while plain widget fields
/// are simply nulled. The GameObject overload does nothing when no ReferenceCollector is attached.
/// No display or input logic lives here.
/// </summary>
public class LevelBreakthroughPanel : IUIGeneral {
	public const string RESPATH = "assets/res/prefabs/ui/panels/levelbreakthroughpanel.prefab";
	public ReferenceCollector collector; 

	public UnityEngine.UI.Button m_Btn_Background;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public CustomButton m_Btn_Close;
	public UnityEngine.GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;
	public CustomToggle m_Tog_Tab_4;
	public CustomToggle m_Tog_Tab_5;
	public Com_Mulit m_Com_Mulit;
	public UnityEngine.GameObject m_Obj_Default;
	public UnityEngine.UI.ScrollRect m_URollv_ListMap;
	public CustomToggle m_Tog_Menu1;
	public CustomToggle m_Tog_Menu2;
	public CustomToggle m_Tog_Menu3;
	public CustomToggle m_Tog_Menu4;
	public CustomToggle m_Tog_Menu5;
	public Com_NameTitle m_Com_NameTitle;
	public Com_PetAnimator m_Com_PetAnimator;
	public TMPro.TextMeshProUGUI m_Txt_Describe;
	public TMPro.TextMeshProUGUI m_Txt_StageLevel;
	public TMPro.TextMeshProUGUI m_Txt_StageCondition;
	public TMPro.TextMeshProUGUI m_Txt_BreakthroughLevel;
	public TMPro.TextMeshProUGUI m_Txt_BreakthroughCondition;
	public TMPro.TextMeshProUGUI m_Txt_ConditionLevel;
	public TMPro.TextMeshProUGUI m_Txt_Condition;
	public TMPro.TextMeshProUGUI m_Txt_Name;
	public TMPro.TextMeshProUGUI m_Txt_Date;
	public TMPro.TextMeshProUGUI m_Txt_Time;
	public TMPro.TextMeshProUGUI m_Txt_ThroughCondition;
	public TMPro.TextMeshProUGUI m_Txt_Money;
	public TMPro.TextMeshProUGUI m_Txt_Reputation;
	public TMPro.TextMeshProUGUI m_Txt_Consume;
	public CustomButton m_Btn_No;
	public CustomButton m_Btn_Through;
	public Com_Currency m_Currency;
	public string GetResPath() {
		return RESPATH;
	}
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)  {
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null) {
			this.InitGeneralObjects(collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector collector)  {
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as UnityEngine.UI.Button;
		m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
		m_Btn_Close = objs[2] as CustomButton;
		m_Obj_TabList = objs[3] as UnityEngine.GameObject;
		m_Tog_Tab_1 = objs[4] as CustomToggle;
		m_Tog_Tab_2 = objs[5] as CustomToggle;
		m_Tog_Tab_3 = objs[6] as CustomToggle;
		m_Tog_Tab_4 = objs[7] as CustomToggle;
		m_Tog_Tab_5 = objs[8] as CustomToggle;
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);
		m_Obj_Default = objs[10] as UnityEngine.GameObject;
		m_URollv_ListMap = objs[11] as UnityEngine.UI.ScrollRect;
		m_Tog_Menu1 = objs[12] as CustomToggle;
		m_Tog_Menu2 = objs[13] as CustomToggle;
		m_Tog_Menu3 = objs[14] as CustomToggle;
		m_Tog_Menu4 = objs[15] as CustomToggle;
		m_Tog_Menu5 = objs[16] as CustomToggle;
		m_Com_NameTitle = new Com_NameTitle();
		m_Com_NameTitle.InitGeneralObjects(objs[17] as ExportUI);
		m_Com_PetAnimator = new Com_PetAnimator();
		m_Com_PetAnimator.InitGeneralObjects(objs[18] as ExportUI);
		m_Txt_Describe = objs[19] as TMPro.TextMeshProUGUI;
		m_Txt_StageLevel = objs[20] as TMPro.TextMeshProUGUI;
		m_Txt_StageCondition = objs[21] as TMPro.TextMeshProUGUI;
		m_Txt_BreakthroughLevel = objs[22] as TMPro.TextMeshProUGUI;
		m_Txt_BreakthroughCondition = objs[23] as TMPro.TextMeshProUGUI;
		m_Txt_ConditionLevel = objs[24] as TMPro.TextMeshProUGUI;
		m_Txt_Condition = objs[25] as TMPro.TextMeshProUGUI;
		m_Txt_Name = objs[26] as TMPro.TextMeshProUGUI;
		m_Txt_Date = objs[27] as TMPro.TextMeshProUGUI;
		m_Txt_Time = objs[28] as TMPro.TextMeshProUGUI;
		m_Txt_ThroughCondition = objs[29] as TMPro.TextMeshProUGUI;
		m_Txt_Money = objs[30] as TMPro.TextMeshProUGUI;
		m_Txt_Reputation = objs[31] as TMPro.TextMeshProUGUI;
		m_Txt_Consume = objs[32] as TMPro.TextMeshProUGUI;
		m_Btn_No = objs[33] as CustomButton;
		m_Btn_Through = objs[34] as CustomButton;
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(objs[35] as ExportUI);
	}
	public void ClearGeneralObjects()  {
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
		this.m_Com_Mulit.ClearGeneralObjects();
		this.m_Com_Mulit = null;
		this.m_Obj_Default = null;
		this.m_URollv_ListMap = null;
		this.m_Tog_Menu1 = null;
		this.m_Tog_Menu2 = null;
		this.m_Tog_Menu3 = null;
		this.m_Tog_Menu4 = null;
		this.m_Tog_Menu5 = null;
		this.m_Com_NameTitle.ClearGeneralObjects();
		this.m_Com_NameTitle = null;
		this.m_Com_PetAnimator.ClearGeneralObjects();
		this.m_Com_PetAnimator = null;
		this.m_Txt_Describe = null;
		this.m_Txt_StageLevel = null;
		this.m_Txt_StageCondition = null;
		this.m_Txt_BreakthroughLevel = null;
		this.m_Txt_BreakthroughCondition = null;
		this.m_Txt_ConditionLevel = null;
		this.m_Txt_Condition = null;
		this.m_Txt_Name = null;
		this.m_Txt_Date = null;
		this.m_Txt_Time = null;
		this.m_Txt_ThroughCondition = null;
		this.m_Txt_Money = null;
		this.m_Txt_Reputation = null;
		this.m_Txt_Consume = null;
		this.m_Btn_No = null;
		this.m_Btn_Through = null;
		this.m_Currency.ClearGeneralObjects();
		this.m_Currency = null;
	}
}
