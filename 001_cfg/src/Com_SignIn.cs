/*
 * Shows a 14-slot daily sign-in grid and sends the sign-in request. SetSignInView reuses or clones
 * item views from a template and fills each one from the activity message's item list and per-day
 * flags. It then marks the slot after the last flagged day. The submit button sends a sign-in with
 * the activity id that SetSignInView stored.
 */
using money.active;
using Proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using DG.DemiLib;
using System;
using cfg.Active;

/// <summary>
///  Com_SignIn
/// </summary>
public class Com_SignIn : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_signin.prefab";
	
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Time;
	public GameObject m_Obj_Item;
	public Com_Item m_Com_Item;
	public CustomButton m_Btn_Submit;
	/// <summary>
	/// Index of the last slot whose Month flag is true, or -1 when no flag is set.
	/// </summary>
	private int lightIndex = -1;
	private List<Com_Item> m_signInItemList;
	private int m_activityId = -1;
	private string m_Uid;

	private void OnInit()
	{
		m_signInItemList = new List<Com_Item>();
		m_Btn_Submit.onClick.AddListener(() => {
			// Until SetSignInView stores an id, m_activityId is -1 and the click sends nothing.
			if (m_activityId > -1)
			{
				Manager<ActivityManager>.Instance.SendActivity("每日签到", m_Uid, 0, m_activityId, "", 0);
			}
		});
	}

	private void OnClear()
	{
		if (m_signInItemList != null)
		{
			// Each pooled cell has its references cleared before the list is emptied and dropped.
			foreach (var item in m_signInItemList)
			{
				item.ClearGeneralObjects();
			}

			m_signInItemList.Clear();
			m_signInItemList = null;
		}
	}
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
		m_Txt_Time = objs[0] as TextMeshProUGUI;
		m_Obj_Item = objs[1] as GameObject;
		m_Com_Item = new Com_Item();
		// The item at slot 2 is the template that is cloned for each grid cell.
		m_Com_Item.InitGeneralObjects(objs[2] as ExportUI);
		m_Btn_Submit = objs[3] as CustomButton;
		OnInit();
	}

    public void ClearGeneralObjects()
	{
		OnClear();
		this.collector = null;
		m_Txt_Time = null;
		m_Obj_Item = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Btn_Submit = null;
	}

	public void SetSignInView(Proto_SC_Activity rInfo, string rUid)
	{
		lightIndex = -1;
		m_Uid = rUid;
		foreach (var item in m_signInItemList)
		{
			item.collector.gameObject.SetActive(false);
		}
		m_Txt_Time.text = rInfo.Time + "分钟";
		// The loop always fills 14 cells, so rInfo.Item and rInfo.Month each need at least 14
		// entries.
		for (int i=0; i<14; i++)
		{
			Com_Item m_item = null;
			
			if (m_signInItemList.Count > i)
			{
				m_item = m_signInItemList[i];
			}
			else
			{
				m_item = new Com_Item();
				// The clone is parented under m_Obj_Item and stays pooled for later calls.
				var rc = UnityEngine.Object.Instantiate(m_Com_Item.collector, m_Obj_Item.transform);
				m_item.InitGeneralObjects(rc);
				m_signInItemList.Add(m_item);
			}

			m_item.collector.gameObject.SetActive(true);
			Proto_ItemData info = rInfo.Item[i];
			m_item.SetData(info, true, false, false, false);
			if (info.Pile > 1)
				m_item.m_Txt_Num.text = info.Pile.ToString();
			else
				m_item.m_Txt_Num.text = "";

			m_item.collector.transform.Find("status").gameObject.SetActive(rInfo.Month[i]);
			if (rInfo.Month[i])
			{
				lightIndex = i;
			}

			// Assigning onClick replaces the handler of a reused cell rather than stacking one;
			// info is declared per iteration, so each cell opens its own item.
			m_item.Button.onClick = (GameObject go) => 
				Manager<ItemManager>.Instance.ShowItemTemplate(info.Id,
														new Vector2(-180, 0),
														new Vector2(0.5f, 0.5f),
														new Vector2(0.5f, 0.5f),
														new Vector2(0.5f, 0.5f));
		}
		m_activityId = rInfo.ActivityId;
		for (int i = 0; i < m_signInItemList.Count; i++)
		{
			// With Month flags true for slots 0 to 2, lightIndex is 2 and slot 3 is selected; with
			// no flags, slot 0 is selected.
			if (i == lightIndex + 1)
			{
				m_signInItemList[i].m_Obj_Select.SetActive(true);
			}
			else
			{
				m_signInItemList[i].m_Obj_Select.SetActive(false);
			}
		}
	}
}
