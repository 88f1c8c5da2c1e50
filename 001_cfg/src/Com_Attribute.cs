/*
 * Wraps a single attribute value label. InitGeneralObjects takes the TextMeshProUGUI at collector
 * index 0, ClearGeneralObjects drops it, and callers write the text.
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

public class Com_Attribute : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_attribute.prefab";
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Value ;

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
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
		// The collector's first entry must be this label; an entry of any other type leaves
		// m_Txt_Value null.
		m_Txt_Value  = _collectorObjects[0] as TextMeshProUGUI;

	}
	
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Txt_Value = null;
	}
}
