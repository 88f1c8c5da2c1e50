/*
 * Binds the missing-resource update panel's slider, tip text and progress text from
 * ReferenceCollector entries 0, 1 and 2, and nulls them again in ClearGeneralObjects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Newtonsoft.Json;

/// <summary>
/// 由工具自动生成请勿手动修改
/// 这个类的修改会影响工具生成的代码。
/// 文件会在下次生成代码时覆盖。
/// </summary>
public partial class UpdateMissingResPanel: UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/routeselectpanel/updatemissingrespanel.prefab";
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// Binds nothing when the object lacks a ReferenceCollector.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		var ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
		if (ReferenceCollector != null)
		{
			InitGeneralObjects(ReferenceCollector);
		}
	}

	public ReferenceCollector collector;
	public UnityEngine.UI.Slider m_USld_Updating;
	public TMPro.TextMeshProUGUI m_Txt_Tip;
	public TMPro.TextMeshProUGUI m_Txt_Progress;


	/// <summary>
	/// Order matters: the slider must be entry 0, the tip text entry 1 and the progress text entry
	/// 2, or the as casts leave the fields null.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var mReferenceMap = collector.ReferenceMap;
		m_USld_Updating = mReferenceMap[0] as UnityEngine.UI.Slider;
		m_Txt_Tip = mReferenceMap[1] as TMPro.TextMeshProUGUI;
		m_Txt_Progress = mReferenceMap[2] as TMPro.TextMeshProUGUI;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_USld_Updating = null;
		m_Txt_Tip = null;
		m_Txt_Progress = null;
	}
}
