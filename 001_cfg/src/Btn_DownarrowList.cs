/*
 * Binds a prefab's icon Image and text label from its ReferenceCollector. InitGeneralObjects must
 * run before the fields are read, and ClearGeneralObjects drops the references again.
 */
using TMPro;
using evmerix;
using UnityEngine;
using UnityEngine.UI;

public class Btn_DownarrowList : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/btn_downarrowlist.prefab";

	public ReferenceCollector collector;

	public Image m_Img_Icon;

	public TextMeshProUGUI m_Txt_Text;

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector component = collectorObj.GetComponent<ReferenceCollector>();
		if (component != null)
		{
			InitGeneralObjects(component);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		UnityEngine.Object[] referenceMap = collector.ReferenceMap;
		// Slots are positional: slot 0 must be the Image and slot 1 the label, or the as-cast
		// leaves that field null.
		m_Img_Icon = referenceMap[0] as Image;
		m_Txt_Text = referenceMap[1] as TextMeshProUGUI;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_Img_Icon = null;
		m_Txt_Text = null;
	}
}
