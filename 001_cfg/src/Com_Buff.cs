/// <summary>
/// 此文件由工具自动生成，请勿直接修改。
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Framework.Base;

public partial class Com_Buff : IUIGeneral
{
	/// <summary>
	/// Prefab path that GetResPath returns for this component.
	/// </summary>
	public const string RESPATH = "assets/res/prefabs/ui/panels/playersidebarpanel/com_buff.prefab";
	public string GetResPath()
	{
		return RESPATH;
	}

	public ReferenceCollector collector;
	public Image m_Img_Icon;
	public TextMeshProUGUI m_Txt_Value;

	public void InitGeneralObjects(GameObject collectorObj)
	{
		// Does nothing when the object has no ReferenceCollector, leaving the fields as they were.
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var ReferenceCollectorDatas = collector.ReferenceMap;
		// Entries are read by position from ReferenceMap (icon 0, value text 1), so the prefab's
		// reference order must match; the as cast leaves a field null on a type mismatch instead
		// of throwing.
		m_Img_Icon = ReferenceCollectorDatas[0] as Image;
		m_Txt_Value = ReferenceCollectorDatas[1] as TextMeshProUGUI;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_Img_Icon = null;
		m_Txt_Value = null;

	}
}
