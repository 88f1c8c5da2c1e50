/*
 * Drives a cumulative-recharge activity panel. InitGeneralObjects binds the slots, loads the
 * recharge config and starts a one-second timer. Show builds one row per config entry by cloning a
 * template row into the scroll content. UpdateState fills in the activity text, the accumulated
 * total and each row's state from a server message. Rows are cached by index and reused, and
 * ClearGeneralObjects clears them and destroys the timer.
 */
using System;
using System.Collections.Generic;
using TMPro;
using cfg.Active;
using evmerix;
using UnityEngine.UI;
using UnityEngine;

public class Com_AccumulatedRecharge : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_accumulatedrecharge.prefab";

	public ReferenceCollector collector;

	public TextMeshProUGUI m_Txt_ActivityTime;

	public TextMeshProUGUI m_Txt_RemainingTime;

	public Image m_Img_Icon;

	public TextMeshProUGUI m_Txt_Accumulated;

	public Com_AccumulatedRechargeList m_Com_AccumulatedRechargeList;

	public ScrollRect m_URollv_Infos;

	private Proto_SC_Activity m_Info;

	private string m_Uid;

	private int m_activityId = -1;

	private List<TotalRechargeConfig> m_Config;

	/// <summary>
	/// Keyed by config index, which UpdateState also uses as the index into SevenDaysBox.
	/// </summary>
	private Dictionary<int, Com_AccumulatedRechargeList> showList;

	private Timer m_Timer;

	private int m_EndTime;

	private void OnInit()
	{
		m_Config = Manager<cfg.ConfigManager>.Instance.GetTbTotalRechargeConfig().DataList;
		showList = new Dictionary<int, Com_AccumulatedRechargeList>();
		m_Timer = Timer.Create(OnTimeCountDown, 1f, 99999, realtime: false, 1f);
	}

	private void OnClear()
	{
		m_Config = null;
		foreach (Com_AccumulatedRechargeList value in showList.Values)
		{
			value.ClearGeneralObjects();
		}
		showList.Clear();
		showList = null;
		m_Timer.Destroy();
	}

	public string GetResPath()
	{
		return "assets/res/prefabs/ui/common/com_accumulatedrecharge.prefab";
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
		m_Txt_ActivityTime = referenceMap[0] as TextMeshProUGUI;
		m_Txt_RemainingTime = referenceMap[1] as TextMeshProUGUI;
		m_Img_Icon = referenceMap[2] as Image;
		m_Txt_Accumulated = referenceMap[3] as TextMeshProUGUI;
		m_Com_AccumulatedRechargeList = new Com_AccumulatedRechargeList();
		// The bound template row stays out of showList and only serves as the source that Show
		// clones rows from.
		m_Com_AccumulatedRechargeList.InitGeneralObjects(referenceMap[4] as ExportUI);
		m_URollv_Infos = referenceMap[5] as ScrollRect;
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		OnClear();
		collector = null;
		m_Txt_ActivityTime = null;
		m_Txt_RemainingTime = null;
		m_Img_Icon = null;
		m_Txt_Accumulated = null;
		m_Com_AccumulatedRechargeList.ClearGeneralObjects();
		m_Com_AccumulatedRechargeList = null;
		m_URollv_Infos = null;
	}

	public void Show(string uid)
	{
		m_Uid = uid;
		// Hide every cached row first, so rows beyond the current config count stay hidden.
		foreach (Com_AccumulatedRechargeList row in showList.Values)
		{
			row.collector.gameObject.SetActive(value: false);
		}
		for (int i = 0; i < m_Config.Count; i++)
		{
			Com_AccumulatedRechargeList value;
			if (showList.ContainsKey(i))
			{
				value = showList[i];
			}
			else
			{
				value = new Com_AccumulatedRechargeList();
				GameObject gameObject = UnityEngine.Object.Instantiate(m_Com_AccumulatedRechargeList.collector.gameObject, m_URollv_Infos.content);
				value.InitGeneralObjects(gameObject);
				showList.Add(i, value);
			}
			value.Show(m_Config[i]);
			value.collector.gameObject.SetActive(value: true);
		}
	}

	public void UpdateState(Proto_SC_Activity info)
	{
		// Messages for other uids are dropped, so Show must have set m_Uid first.
		if (info.KUid != m_Uid)
		{
			return;
		}
		m_Info = info;
		m_EndTime = info.Time.ToInt();
		m_Timer.ReStart();
		// One immediate tick, so the label is right before the timer's first interval.
		OnTimeCountDown();
		m_Txt_ActivityTime.text = info.Msg;
		m_Txt_Accumulated.text = info.SevenDaysIntegral.ToString();
		for (int i = 0; i < info.SevenDaysBox.Count; i++)
		{
			// Boxes without a row are skipped; for example, 5 boxes and 4 rows update rows 0 to 3
			// only.
			if (showList.ContainsKey(i))
			{
				showList[i].RefreshState(m_Uid, info.SevenDaysBox[i], info.ActivityId);
			}
		}
	}

	private void OnTimeCountDown()
	{
		int serverTime = TimeManager.GetServerTime();
		int num = m_EndTime - serverTime;
		if (num > 0)
		{
			// For example, 90061 seconds is 1 day, 1 hour, 1 minute and 1 second, and shows as
			// 01天01:01:01.
			TimeSpan timeSpan = TimeSpan.FromSeconds(num);
			m_Txt_RemainingTime.text = timeSpan.Days.ToString("D2") + "天" + timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");
		}
		else
		{
			// At or past the end time, the label shows a colored ended message instead.
			m_Txt_RemainingTime.text = "<color=#F7534B>已结束</color>";
		}
	}
}
