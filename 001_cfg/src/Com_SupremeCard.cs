/*
 * Drives the supreme card activity panel: two purchase buttons, two setting toggles and three
 * reward rows for daily, monthly and permanent gifts. OnInit wires the controls and loads the card
 * config. RefreshUI stores the uid, message and tip callback and sets the toggles without firing
 * their listeners. It then fills the rows and picks the button and toggle states from the activity
 * status and the remaining time. Toggle changes send a settings request with a switch kind and the
 * new value; the buy buttons start a recharge flow for recharge config entries 8 and 9.
 */
using money.active;
using Proto;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using DG.DemiLib;
using cfg;
using System;

/// <summary>
///  Com_SupremeCard
/// </summary>
public class Com_SupremeCard : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_supremecard.prefab";
	
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Right;
	public CustomToggle m_UTog_Crystal;
	public CustomToggle m_UTog_Card;
	public CustomButton m_Btn_Tip;
	public Com_SupremeCardList1 m_Com_Forever;
	public Com_SupremeCardList1 m_Com_Everyday;
	public Com_SupremeCardList1 m_Com_EveryMonth;
	public CustomButton m_Btn_PermanentActive;
	public CustomButton m_Btn_LimitedActive;
	public CustomButton m_Btn_Actived;
	/// <summary>
	/// Stays null until RefreshUI; the toggle listeners read its ActivityId.
	/// </summary>
	private Proto_SC_Activity m_Info;
	private string m_Uid;
	/// <summary>
	/// Supplied by RefreshUI; the null-conditional call makes the tip button do nothing before
	/// that.
	/// </summary>
	private Action<string> tipsAction;
	//配置文件
	private cfg.Active.TbVipCardConfig m_Config;

	private void OnInit()
	{
		m_Btn_PermanentActive.onClick.AddListener(OnClickPermanentBuyCallBack);
		m_Btn_LimitedActive.onClick.AddListener(OnClickLimitedBuyCallBack);
		m_UTog_Crystal.onValueChanged.AddListener((bool ison) => {
			// The crystal toggle sends kind 1 and the card toggle kind 2, each with 1 when
			// switched on and 0 when off.
			int switchSign = 0;
			if (ison)
				switchSign = 1;
			Manager<ActivityManager>.Instance.SendActivity("修改设置", m_Uid, 1, m_Info.ActivityId, "", switchSign);
		});
		m_UTog_Card.onValueChanged.AddListener((bool ison) => {
			int switchSign = 0;
			if (ison)
				switchSign = 1;
			Manager<ActivityManager>.Instance.SendActivity("修改设置", m_Uid, 2, m_Info.ActivityId, "", switchSign);
		});
		m_Btn_Tip.onClick.AddListener(() => {
			tipsAction?.Invoke(m_Config.Notice);
		});
		
		// The config is loaded after the listeners are added; the tip lambda reads it at click
		// time, and RefreshUI needs it already loaded.
		m_Config = Manager<ConfigManager>.Instance.GetTbVipCardConfig();
	}

	private void OnClear()
	{
		m_Info = null;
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
		m_Txt_Right = objs[0] as TextMeshProUGUI;
		m_UTog_Crystal = objs[1] as CustomToggle;
		m_UTog_Card = objs[2] as CustomToggle;
		m_Btn_Tip = objs[3] as CustomButton;
		m_Com_Forever = new Com_SupremeCardList1();
		m_Com_Forever.InitGeneralObjects(objs[4] as ExportUI);
		m_Com_Everyday = new Com_SupremeCardList1();
		m_Com_Everyday.InitGeneralObjects(objs[5] as ExportUI);
		m_Com_EveryMonth = new Com_SupremeCardList1();
		m_Com_EveryMonth.InitGeneralObjects(objs[6] as ExportUI);
		m_Btn_PermanentActive = objs[7] as CustomButton;
		m_Btn_LimitedActive = objs[8] as CustomButton;
		m_Btn_Actived = objs[9] as CustomButton;
		OnInit();
	}

    public void ClearGeneralObjects()
	{
		OnClear();
		this.collector = null;
		m_Txt_Right = null;
		m_UTog_Crystal = null;
		m_UTog_Card = null;
		m_Btn_Tip = null;
		m_Com_Forever.ClearGeneralObjects();
		m_Com_Forever = null;
		m_Com_Everyday.ClearGeneralObjects();
		m_Com_Everyday = null;
		m_Com_EveryMonth.ClearGeneralObjects();
		m_Com_EveryMonth = null;
		m_Btn_PermanentActive = null;
		m_Btn_LimitedActive = null;
		m_Btn_Actived = null;
	}

	private void OnClickPermanentBuyCallBack()
	{
		RechargeTip rechatgeTip = new RechargeTip();
		rechatgeTip.ID = 8;
		// The price is read from recharge config entry 8 on each click; the limited button does
		// the same with entry 9.
		rechatgeTip.MoneyNum = Manager<ConfigManager>.Instance.GetTbRechargeConfig().DataMap[8].Rmb;
		rechatgeTip.Type = RechargeTipType.supreCard;
		rechatgeTip.Uid = m_Uid;
		rechatgeTip.Info = "畅玩卡";
		Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid,rechatgeTip);
	}

	private void OnClickLimitedBuyCallBack()
	{
		RechargeTip rechatgeTip = new RechargeTip();
		rechatgeTip.ID = 9;
		rechatgeTip.MoneyNum = Manager<ConfigManager>.Instance.GetTbRechargeConfig().DataMap[9].Rmb;
		rechatgeTip.Type = RechargeTipType.supreCard;
		rechatgeTip.Uid = m_Uid;
		rechatgeTip.Info = "一个月畅玩卡";
		Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid,rechatgeTip);
	}

	public void RefreshUI(Proto_SC_Activity info, Action<string> action)
	{
		m_Uid = info.KUid;
		m_Info = info;
		tipsAction = action;
		m_Txt_Right.text = m_Config.RightDiscrib;

		// SetIsOnWithoutNotify shows the server state without sending a settings request; Month[0]
		// drives the card toggle and Month[1] the crystal toggle.
		m_UTog_Card.SetIsOnWithoutNotify(info.Month[0]);
		m_UTog_Crystal.SetIsOnWithoutNotify(info.Month[1]);
		
		//每天赠送水晶宝箱
		m_Com_Everyday.SetData(info.ListInfo[0], m_Config.DayGet, info.KUid, info.ActivityId, info.Status, info.Price);
		//每月赠送水晶宝箱
		m_Com_EveryMonth.SetData(info.ListInfo[1], m_Config.MonthGet, info.KUid, info.ActivityId, info.Status, info.Price);
		//永久赠送水晶宝箱
		m_Com_Forever.SetData(info.ListInfo[2], m_Config.ForeverGet, info.KUid, info.ActivityId, info.Status, info.Price);
		//最后一项 设置下按钮显示状态
		int delt = info.Price - TimeManager.GetServerTime();
		// delt is Price minus server time, so Price acts as an end time; Price 1,000,600 at server
		// time 1,000,000 gives 600. Status 0 disables both toggles.
		if (info.Status == 0)
		{
			m_Btn_PermanentActive.gameObject.SetActive(true);
			m_Btn_Actived.gameObject.SetActive(false);
			m_UTog_Card.interactable = false;  //未开通不能切换设置
			m_UTog_Crystal.interactable = false;
		}
		else if (info.Status == 1)//限时开通状态
		{
			// While time remains, the permanent buy button shows; once it runs out, the activated
			// button shows instead. Status values other than 0 and 1 leave the buttons and toggles
			// as they were.
			if (delt > 0)
			{
				m_Btn_PermanentActive.gameObject.SetActive(true);
				m_Btn_Actived.gameObject.SetActive(false);
				m_UTog_Card.interactable = true;
				m_UTog_Crystal.interactable = true;
			}
			else
			{
				m_Btn_PermanentActive.gameObject.SetActive(false);
				m_Btn_Actived.gameObject.SetActive(true);
				m_UTog_Card.interactable = true;
				m_UTog_Crystal.interactable = true;
			}
		}
	}
}
