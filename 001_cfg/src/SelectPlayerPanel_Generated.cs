/*
 * Binds the role-selection panel to its prefab, reading the two buttons, the scroll view and five
 * role slots from ReferenceCollector entries 0 to 7 in order, and releases them in
 * ClearGeneralObjects.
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
public partial class SelectPlayerPanel: UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/routeselectpanel/selectplayerpanel.prefab";
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// Does nothing when the object has no ReferenceCollector.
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
	/// <summary>
	/// Both buttons close the panel; the logic side wires them in OnShow.
	/// </summary>
	public CustomButton m_Btn_Background;
	public CustomButton m_Btn_Close;
	public UnityEngine.UI.ScrollRect m_URollv_Players;
	public Com_RoleList m_Com_Role1;
	public Com_RoleList m_Com_Role2;
	public Com_RoleList m_Com_Role3;
	public Com_RoleList m_Com_Role4;
	public Com_RoleList m_Com_Role5;


	/// <summary>
	/// Indices are positional: entries 3 to 7 must be ExportUI objects for the five Com_RoleList
	/// wrappers, and the logic side's five-slot cap relies on exactly these five.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var mReferenceMap = collector.ReferenceMap;
		m_Btn_Background = mReferenceMap[0] as CustomButton;
		m_Btn_Close = mReferenceMap[1] as CustomButton;
		m_URollv_Players = mReferenceMap[2] as UnityEngine.UI.ScrollRect;
		m_Com_Role1 = new Com_RoleList();
		m_Com_Role1.InitGeneralObjects(mReferenceMap[3] as ExportUI);
		m_Com_Role2 = new Com_RoleList();
		m_Com_Role2.InitGeneralObjects(mReferenceMap[4] as ExportUI);
		m_Com_Role3 = new Com_RoleList();
		m_Com_Role3.InitGeneralObjects(mReferenceMap[5] as ExportUI);
		m_Com_Role4 = new Com_RoleList();
		m_Com_Role4.InitGeneralObjects(mReferenceMap[6] as ExportUI);
		m_Com_Role5 = new Com_RoleList();
		m_Com_Role5.InitGeneralObjects(mReferenceMap[7] as ExportUI);
	}

	/// <summary>
	/// Expects InitGeneralObjects to have run, since each role wrapper is cleared before its field
	/// is nulled.
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Btn_Close = null;
		m_URollv_Players = null;
		m_Com_Role1.ClearGeneralObjects();
		m_Com_Role1 =null;
		m_Com_Role2.ClearGeneralObjects();
		m_Com_Role2 =null;
		m_Com_Role3.ClearGeneralObjects();
		m_Com_Role3 =null;
		m_Com_Role4.ClearGeneralObjects();
		m_Com_Role4 =null;
		m_Com_Role5.ClearGeneralObjects();
		m_Com_Role5 =null;
	}
}
