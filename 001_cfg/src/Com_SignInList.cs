/*
 * Binds the references of a sign-in list row: a nested Com_Item built from slot 0 and a submit
 * button from slot 1. No listeners are attached here. ClearGeneralObjects clears the nested item
 * before dropping it.
 */
using Proto;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using DG.DemiLib;

/// <summary>
///  Com_SignInList
/// </summary>
public class Com_SignInList : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_signinlist.prefab";
	
	public ReferenceCollector collector;
	public Com_Item m_Com_Item;
	public CustomButton m_Btn_Submit;

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
        var objs = collector.ReferenceMap;
		m_Com_Item = new Com_Item();
		// The nested item must be bound before ClearGeneralObjects runs, because that method calls
		// into it.
		m_Com_Item.InitGeneralObjects(objs[0] as ExportUI);
		m_Btn_Submit = objs[1] as CustomButton;
	}

    public void ClearGeneralObjects()
	{
		this.collector = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Btn_Submit = null;
	}
}
