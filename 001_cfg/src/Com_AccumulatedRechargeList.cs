/*
 * Builds one row of a cumulative-recharge reward list. InitGeneralObjects binds five widgets by
 * index from the ReferenceCollector. OnInit then wires the submit button, caches its red dot and
 * creates the row cache. Show fills the row from a TotalRechargeConfig: it clones the template
 * Com_Item into the scroll content once per award slot and reuses those clones on later calls.
 * RefreshState stores the uid and activity id and sets the button's display state. The click
 * handler sends those values together with the config id that Show stored, so both calls must come
 * before a click.
 */
using System;
using System.Collections.Generic;
using cfg;
using DG.Tweening;
using Hotfix;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// UI代码生成工具自动生成，请勿手动修改

public class Com_AccumulatedRechargeList : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_accumulatedrechargelist.prefab";
	public ReferenceCollector collector;
	public ScrollRect m_URollv_AwardsList ;
	public Com_Item m_Com_Item ;
	public TextMeshProUGUI m_Txt_Money ;
	public CustomButton m_Btn_Submit ;
	public Image m_Img_Receive ;
	string m_Uid = null;
	int m_ActivityId = -1;
	/// <summary>
	/// Maps award slot index to its cloned Com_Item. Show only adds entries and never removes them,
	/// so rows left over from an earlier, longer config are hidden rather than destroyed.
	/// </summary>
	Dictionary<int,Com_Item> itemList = null;
	GameObject redDot;
	int m_Id = 0;
    TMP_Outline btnOutLine;
    void OnInit()
    {
        itemList = new Dictionary<int, Com_Item>();
        // The submit button must have a direct child named dot; this line fails without one.
        redDot = m_Btn_Submit.transform.Find("dot").gameObject;
        m_Btn_Submit.onClick.AddListener(OnClickSubmitBtn);
        btnOutLine = m_Btn_Submit.Title.GetComponent<TMP_Outline>();
    }
    void OnClear()
    {
        // Each cloned row is cleared before the dictionary is dropped. After this, Show cannot run
        // again until InitGeneralObjects rebuilds itemList.
        foreach (var item in itemList.Values)
        {
            item.ClearGeneralObjects();
        }
        itemList.Clear();
        itemList = null;
    }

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
		// Indices 0 to 4 must match the order in which the prefab's ReferenceCollector lists its
		// references.
		m_URollv_AwardsList  = _collectorObjects[0] as ScrollRect;
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(_collectorObjects[1] as ExportUI);
		m_Txt_Money  = _collectorObjects[2] as TextMeshProUGUI;
		m_Btn_Submit  = _collectorObjects[3] as CustomButton;
		m_Img_Receive  = _collectorObjects[4] as Image;

		// OnInit runs last because it reads m_Btn_Submit, which is assigned just above.
		OnInit();
	}
	
	public void ClearGeneralObjects()
	{
	    OnClear();
		collector = null;
		m_URollv_AwardsList = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Txt_Money = null;
		m_Btn_Submit = null;
		m_Img_Receive = null;
	}

	//=====================================以下为外部调用函数=======================================//

	public void Show(cfg.Active.TotalRechargeConfig data)
	{
		m_Id = data.Id;
		// Every cached row is hidden first, so a config with fewer awards leaves no stale rows
		// showing. For example, with 5 rows cached and 3 awards, rows 3 and 4 stay hidden.
		foreach (var item in itemList.Values)
		{
			item.collector.gameObject.SetActive(false);
		}

		for (int i = 0; i < data.GoAward.Count; i++)
		{
			Com_Item item = null;
			var award = data.GoAward[i];
			if (itemList.ContainsKey(i))
			{
				item = itemList[i];
			}
			else
			{
				item = new Com_Item();
				// A new row is a clone of the template item's GameObject, parented to the scroll
				// content.
				GameObject obj = GameObject.Instantiate(m_Com_Item.collector.gameObject, m_URollv_AwardsList.content);
				item.InitGeneralObjects(obj);
				itemList.Add(i, item);
			}

			// Type 1 is shown by item id and opens a tooltip when clicked. Type 3 is looked up in
			// the currency table. Any other type leaves the row's content unchanged but still
			// makes it visible.
			if (award.Type == 1)
			{
				item.SetDataById(award.Id, award.Count, false);
				// Listeners are removed first because a reused row would otherwise pile up a
				// handler on each Show call.
				item.m_Button.onClick.RemoveAllListeners();
				// The closure captures this iteration's award, so each row opens the tooltip for
				// its own item id.
				item.m_Button.onClick.AddListener(() =>
				{
					Manager<ItemManager>.Instance.ShowItemTemplate(award.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
				});
			}
			else if (award.Type == 3)
			{
				var currencyData = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(award.Id);
				if (currencyData != null)
				{
					item.SetCurrenyData(currencyData.Image, award.Count, award.Id);
					// Currency rows get no click handler. The removal drops any tooltip handler
					// left from an earlier item use of the same row.
					item.m_Button.onClick.RemoveAllListeners();
				}
				else
				{
					item.SetEmpty();
				}
			}

			item.collector.gameObject.SetActive(true);
		}

		m_Txt_Money.text = $"累计充值:<color=#EC630E>{data.NeedScore}</color>";
	}

	public void RefreshState(string uid, int state, int activityId)
	{
		m_Uid = uid;
		m_ActivityId = activityId;
		// State 0 means not reached and shows a grey button. State 1 means claimable and shows the
		// red dot. Any other value means claimed: the button is hidden and the received image is
		// shown.
		if (state == 0)
		{
			redDot.SetActive(false);
			m_Btn_Submit.Title.text = "未达成";
			m_Btn_Submit.SetGray(true);
			m_Img_Receive.gameObject.SetActive(false);
			m_Btn_Submit.gameObject.SetActive(true);
			return;
		}

		if (state == 1)
		{
			redDot.SetActive(true);
			m_Btn_Submit.Title.text = "领 取";
			m_Btn_Submit.SetGray(false);
			m_Img_Receive.gameObject.SetActive(false);
			m_Btn_Submit.gameObject.SetActive(true);
			return;
		}

		m_Btn_Submit.interactable = false;
		redDot.SetActive(false);
		m_Btn_Submit.Title.text = "已领取";
		m_Img_Receive.gameObject.SetActive(true);
		m_Btn_Submit.gameObject.SetActive(false);
	}

	void OnClickSubmitBtn()
	{
		// m_Uid and m_ActivityId come from the latest RefreshState call, and m_Id from the latest
		// Show call.
		Manager<ActivityManager>.Instance.SendActivity("累充奖励领取", m_Uid, m_Id, m_ActivityId);
	}
}
