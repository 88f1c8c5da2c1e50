/*
 * Holds a tip popup's background button and message text, taken from ReferenceCollector indices 0
 * and 1 and released by ClearGeneralObjects. No behaviour is wired here; callers set the text and
 * the button handler.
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

public class Com_ActivityTips : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_activitytips.prefab";
	public ReferenceCollector collector;
	public Button m_Btn_Bg ;
	public TextMeshProUGUI m_Txt_Message ;

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		// Only the passed object is searched, so a collector placed on a child is not found and
		// nothing is bound.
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
		m_Btn_Bg  = _collectorObjects[0] as Button;
		m_Txt_Message  = _collectorObjects[1] as TextMeshProUGUI;

	}
	
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Bg = null;
		m_Txt_Message = null;
	}
}
