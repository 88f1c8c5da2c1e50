/*
 * Dialog for a second account verification step, split into two partial parts. One part binds
 * fifteen prefab references by index and sets the dialog's layer and close behaviour; the other
 * holds the show and destroy steps and the submit action. OnShow makes both the close button and
 * the background button close the dialog, subscribes to RoleManager events and routes submissions
 * to PhoneCode. PhoneCode opens a verification prompt and forwards the code the player enters to
 * RoleManager.
 */
using DG.Tweening;
using Google.Protobuf.Collections;
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class OtherPhoneCode : UIPanel ,IUIGeneral
{
	/// <summary>
	/// Kept so that OnDestroy can remove this subscription from RoleManager's event.
	/// </summary>
	private MEventHandle m_EventHandle;

	#region 按钮事件
	void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        
    }
	#endregion

	#region 生命周期
	protected override void OnShow()
	{
		m_Btn_Close.onClick.AddListener(Close);
		m_Btn_Background.onClick.AddListener(Close);
		// The returned handle is stored in m_EventHandle; OnDestroy removes it and clears the
		// field.
		m_EventHandle = Manager<RoleManager>.Instance.OnEvent.Add(OnEvent);
		m_Btn_Submit.onClick.AddListener(PhoneCode);
	}



	protected override void OnDestroy()
	{
		Manager<RoleManager>.Instance.OnEvent.Remove(m_EventHandle);
		m_EventHandle = null;
	}
	#endregion

	#region 方法
	private void PhoneCode()
	{
		// The callback receives the code the player typed and sends it tagged with the
		// verification type string.
		Manager<NotifyManager>.Instance.ShowVerificationMessage(MessageCode.FKYZ, PlayerDataHolder.MainPlayerUid, "进行账号验证", "温馨提示", "确 定", "取 消", code =>
		{
			Manager<RoleManager>.Instance.SendOtherCode("二次验证",code);
		});
	}
	#endregion
}

public partial class OtherPhoneCode
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/otherphonecode.prefab";
	public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public TextMeshProUGUI m_Txt_Phone;
    public TextMeshProUGUI m_Txt_code;
    public CustomButton m_Btn_Submit;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public Com_Currency m_Currency;
    
	public string GetResPath()
    {
	    return RESPATH;
    }
	
	public void InitGeneralObjects(GameObject collectorObj)
    {
	    ReferenceCollector coll = collectorObj.GetComponent<ReferenceCollector>();
	    if (coll != null)
	    {
	    	InitGeneralObjects(coll);
	    }
    }
    
	/// <summary>
	/// ReferenceMap indices must follow the order in the prefab's collector; entries 12 and 14 are
	/// exported sub-views, each wrapped in its own component.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
    {
    	this.collector = collector;
        m_Btn_Background = collector.ReferenceMap[0] as Button;
        m_Txt_Title = collector.ReferenceMap[1] as TextMeshProUGUI;
        m_Txt_Phone = collector.ReferenceMap[2] as TextMeshProUGUI;
        m_Txt_code = collector.ReferenceMap[3] as TextMeshProUGUI;
        m_Btn_Submit = collector.ReferenceMap[4] as CustomButton;
        m_Btn_Close = collector.ReferenceMap[5] as CustomButton;
        m_Obj_TabList = collector.ReferenceMap[6] as GameObject;
        m_Tog_Tab_1 = collector.ReferenceMap[7] as CustomToggle;
        m_Tog_Tab_2 = collector.ReferenceMap[8] as CustomToggle;
        m_Tog_Tab_3 = collector.ReferenceMap[9] as CustomToggle;
        m_Tog_Tab_4 = collector.ReferenceMap[10] as CustomToggle;
        m_Tog_Tab_5 = collector.ReferenceMap[11] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(collector.ReferenceMap[12] as ExportUI);
        m_Obj_Default = collector.ReferenceMap[13] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(collector.ReferenceMap[14] as ExportUI);
    }
    
	public void ClearGeneralObjects()
    {
		collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Txt_Phone = null;
		m_Txt_code = null;
		m_Btn_Submit = null;
		m_Btn_Close = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		m_Tog_Tab_4 = null;
		m_Tog_Tab_5 = null;
		// Sub-views release their own references before their fields are dropped.
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		m_Obj_Default = null;
		m_Currency.ClearGeneralObjects();
		m_Currency = null;
    }
	
	/// <summary>
	/// The base receives the dialog layer and BackgroundClose, and customRepelGroupId is set after
	/// the base constructor runs.
	/// </summary>
	public OtherPhoneCode():
	base(EUILayer.Dialog, EUIRepelType.BackgroundClose, EUIRepelType.None,0)
	{
        customRepelGroupId = 511;
	}
}
