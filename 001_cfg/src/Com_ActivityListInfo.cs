/*
 * Binds the widgets of an activity list entry. InitGeneralObjects takes seven references from the
 * ReferenceCollector by fixed index and wraps the first one in a nested Com_Item.
 * ClearGeneralObjects clears that nested item before dropping every reference. No data is written
 * here; callers fill the public fields themselves.
 */
using cfg;
using DG.Tweening;
using Hotfix;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// UI代码生成工具自动生成，请勿手动修改

public class Com_ActivityListInfo : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_activitylistinfo.prefab";
	public ReferenceCollector collector;
	public Com_Item m_Com_Item ;
	public TextMeshProUGUI m_Txt_Msg ;
	public CustomButton m_Btn_Submit ;
	public Image m_Img_JiFen ;
	public TextMeshProUGUI m_Txt_JiFenNum ;
	public Image m_Img_RedDot ;
	public Image m_Img_Receive ;

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		// If the object has no ReferenceCollector, nothing is bound and every field stays null.
		var _collector = collectorObj.GetComponent<ReferenceCollector>();
		if(_collector != null)
		{
			InitGeneralObjects(_collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector _collector)
	{
		collector = _collector;
		var _collectorObjects = _collector.ReferenceMap;
		// Index 0 is an ExportUI that the nested Com_Item binds itself. Indices 1 to 6 are cast
		// with as, so an entry of the wrong type gives null instead of an exception.
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(_collectorObjects[0] as ExportUI);
		m_Txt_Msg  = _collectorObjects[1] as TextMeshProUGUI;
		m_Btn_Submit  = _collectorObjects[2] as CustomButton;
		m_Img_JiFen  = _collectorObjects[3] as Image;
		m_Txt_JiFenNum  = _collectorObjects[4] as TextMeshProUGUI;
		m_Img_RedDot  = _collectorObjects[5] as Image;
		m_Img_Receive  = _collectorObjects[6] as Image;

	}
	
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Txt_Msg = null;
		m_Btn_Submit = null;
		m_Img_JiFen = null;
		m_Txt_JiFenNum = null;
		m_Img_RedDot = null;
		m_Img_Receive = null;
	}
}
