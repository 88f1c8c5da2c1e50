/*
 * Renders one day of a weekly sign-in row, with a normal and an advanced reward, and sends claim
 * or make-up requests for that day. SetData stores the uid, day index and activity id that the two
 * button callbacks send. It fills each reward as an item or a currency and shows the claimed
 * marks. It then picks which button to show by comparing the index with today's day of week.
 * InitGeneralObjects must run first so that OnInit has wired the buttons.
 */
using money.active;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using DG.DemiLib;
using cfg.Active;
using System;

/// <summary>
///  Com_SingInTemplate
/// </summary>
public class Com_SingInTemplate : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_singintemplate.prefab";
	
	public ReferenceCollector collector;
	public Com_Item m_Com_Item;
	public Com_Item m_Com_AdancedItem;
	public Button m_Btn_Get;
	public Button m_Btn_GetAdd;
	
	private string m_Uid;
	/// <summary>
	/// Index 0 stands for Monday through index 6 for Sunday, given the day comparison in SetData.
	/// </summary>
	private int m_Index;
	private int m_ActivityId;

	private void OnInit()
	{
		m_Btn_Get.onClick.AddListener(OnClikcGetCallback);
		m_Btn_GetAdd.onClick.AddListener(OnClickGetAddCallback);
	}
	private void OnClear()
	{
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
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(objs[0] as ExportUI);
		m_Com_AdancedItem = new Com_Item();
		m_Com_AdancedItem.InitGeneralObjects(objs[1] as ExportUI);
		m_Btn_Get = objs[2] as Button;
		m_Btn_GetAdd = objs[3] as Button;
		OnInit();
	}

    public void ClearGeneralObjects()
	{
		OnClear();
		this.collector = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Com_AdancedItem.ClearGeneralObjects();
		m_Com_AdancedItem = null;
		m_Btn_Get = null;
		m_Btn_GetAdd = null;
	}


	public void SetData(Proto_AwardData item, Proto_AwardData vipItem, bool isGet, bool isGetVip,
		int index, int activityId, string uid, bool AdvVip)
	{
		m_Uid = uid;
		m_Index = index;
		m_ActivityId = activityId;
		// 道具
		if (item.Tp == 1)
		{
			m_Com_Item.SetData(item.Item, true, false, true, false);
		}
		else if (item.Tp == 3)
		{
			m_Com_Item.SetCurrencyData((PROTO_CURRENCY)item.Id, item.Count);
		}
		// 高级
		if (vipItem.Tp == 1)
		{
			m_Com_AdancedItem.SetData(vipItem.Item, true, false, true, false);
		}
		else if (vipItem.Tp == 3)
		{
			m_Com_AdancedItem.SetCurrencyData((PROTO_CURRENCY)vipItem.Id, vipItem.Count);
		}

		m_Com_Item.m_Obj_GouXuan.SetActive(isGet);
		m_Com_AdancedItem.m_Obj_GouXuan.SetActive(isGetVip);

		var week = DateTime.Now;
		// The day of week comes from the local clock shifted by the seconds returned by
		// TimeManager.GetCvsSTime.
		week = week.AddSeconds(TimeManager.GetCvsSTime());
		var temp = week.DayOfWeek;
		// DayOfWeek runs from Sunday as 0 to Saturday as 6, so index plus 1 matches Monday at
		// index 0. On a Wednesday (3), index 2 is today, indices 0 and 1 are past and get the
		// make-up button, and indices 3 to 6 show neither button.
		if ((int)temp == index + 1)
		{
			m_Btn_Get.gameObject.SetActive(!isGet);
			m_Btn_GetAdd.gameObject.SetActive(false);
			m_Com_Item.m_Obj_Select.SetActive(true);
			if (AdvVip)
			{
				m_Com_AdancedItem.m_Obj_Select.SetActive(true);
			}
		}
		else if ((int)temp > index + 1)
		{
			m_Btn_Get.gameObject.SetActive(false);
			m_Btn_GetAdd.gameObject.SetActive(!isGet);
		}
		else
		{
			m_Btn_Get.gameObject.SetActive(false);
			m_Btn_GetAdd.gameObject.SetActive(false);
		}

		// Sunday is 0, so the checks above treat every index as future; this block makes indices 0
		// to 5 past and index 6 today.
		if (temp == DayOfWeek.Sunday)
		{
			if (index < 6)
			{
				m_Btn_Get.gameObject.SetActive(false);
				m_Btn_GetAdd.gameObject.SetActive(!isGet);
			}
			else if (index == 6)
			{
				m_Btn_Get.gameObject.SetActive(!isGet);
				m_Btn_GetAdd.gameObject.SetActive(false);
				m_Com_Item.m_Obj_Select.SetActive(true);
				if (AdvVip)
				{
					m_Com_AdancedItem.m_Obj_Select.SetActive(true);
				}
			}
		}

		// Assignment replaces the previous handler; only an item reward (Tp 1) opens the item
		// template.
		m_Com_Item.Button.onClick = (GameObject go) => {
			if (item.Tp == 1)
			{
				Manager<ItemManager>.Instance.ShowItemTemplate(item.Item.Id,
														new Vector2(-180, 0),
														new Vector2(0.5f, 0.5f),
														new Vector2(0.5f, 0.5f),
														new Vector2(0.5f, 0.5f));
			}
		};

		m_Com_AdancedItem.Button.onClick = (GameObject go) => {
			if (vipItem.Tp == 1)
			{
				Manager<ItemManager>.Instance.ShowItemTemplate(vipItem.Item.Id,
														new Vector2(-180, 0),
														new Vector2(0.5f, 0.5f),
														new Vector2(0.5f, 0.5f),
														new Vector2(0.5f, 0.5f));
			}

		};
	}

	private void OnClikcGetCallback()
	{
		// The day number sent is index plus 1, so Monday's index 0 is sent as 1; make-up uses the
		// same numbering.
		Manager<ActivityManager>.Instance.SendActivity("每日签到", m_Uid, m_Index + 1, m_ActivityId, "", 0);
	}

	private void OnClickGetAddCallback()
	{
		Manager<ActivityManager>.Instance.SendActivity("每日补签", m_Uid, m_Index + 1, m_ActivityId, "", 0);
	}
}
