/*
 * Drives the month-card activity panel. InitGeneralObjects pulls ten widgets by fixed index from
 * the ReferenceCollector's ReferenceMap. OnInit then wires the buttons and three toggles, loads
 * the card config and builds the reward row. RefreshUI reads m_Config and m_AwardBtnList, so it
 * must follow init; it stores the activity info and uid that later toggle and claim clicks send
 * back through ActivityManager. Award cells are clones of the template Com_Item, kept in a
 * dictionary keyed by list position so repeated refreshes reuse them. ClearGeneralObjects disposes
 * the clones and then drops every reference.
 */
using System;
using System.Collections.Generic;
using cfg;
using cfg.Active;
using LitSvrProto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

/// <summary> 
/// 月卡
/// assets/res/prefabs/ui/panels/activitypanel/com_monthcard.prefab
/// 活动 
/// </summary> 
public class Com_MonthCard : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_monthcard.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Right;
    public CustomToggle m_UTog_Card;
    public CustomToggle m_UTog_NoEnemy;
    public CustomToggle m_UTog_Crystal;
    public CustomButton m_Btn_Tip;
    public ScrollRect m_URollv_Awards;
    public CustomButton m_Btn_Active;
    public CustomButton m_Btn_Get;
    public CustomButton m_Btn_Actived;
    public Com_Item m_Com_Item;

    private Proto_SC_Activity m_Info;
    private string m_Uid;
    private Action<string> tipsAction;
    private TbAdvVipCardConfig m_Config;
    private Dictionary<int, Com_Item> m_AwardBtnList;
    private bool m_State;

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnInit()
    {
        m_Btn_Active.onClick.AddListener(OnClickPermanentBuyCallBack);
        m_Btn_Get.onClick.AddListener(OnClickGetCallback);
        m_AwardBtnList = new Dictionary<int, Com_Item>();
        //水晶开关
        m_UTog_Crystal.onValueChanged.AddListener((bool ison) =>
        {
            string context = ison ? "打开自动注入水晶碎片" : "关闭自动注入水晶碎片";

            // Each toggle sends a fixed text command with amount 0 and the activity id from the
            // last RefreshUI; only the text changes with the new isOn state.
            Manager<ActivityManager>.Instance.SendActivity(context, m_Uid, 0, m_Info.ActivityId);
        });
        //删卡开关
        m_UTog_Card.onValueChanged.AddListener((bool ison) =>
        {
            string context = ison ? "开启自动销毁卡片" : "关闭自动销毁卡片";

            Manager<ActivityManager>.Instance.SendActivity(context, m_Uid, 0, m_Info.ActivityId);
        });
        //不遇敌开关
        m_UTog_NoEnemy.onValueChanged.AddListener((bool ison) =>
        {
            string context = ison ? "开启走路不遇敌" : "关闭走路不遇敌";

            Manager<ActivityManager>.Instance.SendActivity(context, m_Uid, 0, m_Info.ActivityId);
        });
        //关于月卡的备注
        m_Btn_Tip.onClick.AddListener(() => 
        {
            // m_Config is read when the button is clicked, so the tip uses the config loaded below
            // at init.
            tipsAction?.Invoke(m_Config.Message);
        });

        // The config must be loaded before ShowAward, which reads its DayGet list.
        m_Config = Manager<ConfigManager>.Instance.GetTbAdvVipCardConfig();
        ShowAward();
    }

    /// <summary>
    /// 清理
    /// </summary>
    private void OnClear()
    {
        m_Info = null;
        // Every cloned award cell is cleared before the dictionary is dropped; ShowAward cannot
        // run again until OnInit creates a new dictionary.
        foreach (var item in m_AwardBtnList.Values)
        {
            item.ClearGeneralObjects();
        }
        m_AwardBtnList.Clear();
        m_AwardBtnList = null;
    }

   	/// <summary>
    /// 获取预制体路径
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary> 初始化UI物体 </summary>
    public void InitGeneralObjects(GameObject collectorObj) 
	{
		// If the object has no ReferenceCollector, nothing is bound and OnInit never runs.
		ReferenceCollector go = collectorObj.GetComponent<ReferenceCollector>();
		if (go != null)
		{
			InitGeneralObjects(go);
		}
	}

	/// <summary> 初始化UI物体  </summary>
	public void InitGeneralObjects(ReferenceCollector collector) 
	{
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		// Slots 0–9 must match the prefab's ReferenceMap order; a wrong slot yields null from the
		// as cast rather than an exception.
		m_Txt_Right = objs[0] as TextMeshProUGUI;
		m_UTog_Card = objs[1] as CustomToggle;
		m_UTog_NoEnemy = objs[2] as CustomToggle;
		m_UTog_Crystal = objs[3] as CustomToggle;
		m_Btn_Tip = objs[4] as CustomButton;
		m_URollv_Awards = objs[5] as ScrollRect;
		m_Btn_Active = objs[6] as CustomButton;
		m_Btn_Get = objs[7] as CustomButton;
		m_Btn_Actived = objs[8] as CustomButton;
        // The template award cell; ShowAward instantiates its GameObject under the scroll content
        // for each reward.
        this.m_Com_Item = new Com_Item();
		this.m_Com_Item.InitGeneralObjects(objs[9] as ExportUI);
        // OnInit runs last because it uses every field assigned above.
        this.OnInit();
	}
	/// <summary> 清理 </summary>
	public void ClearGeneralObjects()
	{
        // OnClear runs first so the award clones are cleared while m_AwardBtnList still exists.
        this.OnClear();
		this.collector = null;
		this.m_Txt_Right = null;
		this.m_UTog_Card = null;
		this.m_UTog_NoEnemy = null;
		this.m_UTog_Crystal = null;
		this.m_Btn_Tip = null;
		this.m_URollv_Awards = null;
		this.m_Btn_Active = null;
		this.m_Btn_Get = null;
		this.m_Btn_Actived = null;
		this.m_Com_Item.ClearGeneralObjects();
		this.m_Com_Item = null;
	}

    /// <summary>
    /// 永久购买
    /// </summary>
    private void OnClickPermanentBuyCallBack()
    {
        RechargeTip tip = default(RechargeTip);
        // Recharge entry 27 supplies both the tip id and the price; DataMap[27] throws if the
        // recharge table lacks that key.
        tip.ID = 27;
        tip.MoneyNum = Manager<ConfigManager>.Instance.GetTbRechargeConfig().DataMap[27].Rmb;
        tip.Type = RechargeTipType.monthCard;
        tip.Uid = m_Uid;
        tip.Info = "勇者尊享卡";
        Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tip);
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void OnClickGetCallback()
    {
        // The claim sends a fixed command; the buttons change only when RefreshUI is called again.
        Manager<ActivityManager>.Instance.SendActivity("领取每日奖励", m_Uid, 0, m_Info.ActivityId);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI(Proto_SC_Activity info, Action<string> action)
    {
        m_Uid = info.KUid;
        m_Info = info;
        tipsAction = action;
        m_Txt_Right.text = m_Config.RightDiscrib;
        // Month carries four flags: 0 auto-destroy cards, 1 crystal injection, 2 no-encounter
        // walking, 3 today's reward claimed. SetIsOnWithoutNotify skips the listeners, so a
        // refresh does not echo commands back.
        m_UTog_Card.SetIsOnWithoutNotify(info.Month[0]);
        m_UTog_Crystal.SetIsOnWithoutNotify(info.Month[1]);
        m_UTog_NoEnemy.SetIsOnWithoutNotify(info.Month[2]);
        ShowAward();

        //月卡状态 true 开启  false 未开启
        bool state = PlayerDataHolder.GetPlayerFromUid(m_Uid).MonthCardOpen;
        m_State = state;
        // Without the card, only the buy button shows and all toggles are locked. With it, the
        // toggles unlock and flag 3 chooses between the claimed and the claim button.
        if (state == false)
        {
            m_Btn_Active.gameObject.SetActive(true);
            m_Btn_Actived.gameObject.SetActive(false);
            m_UTog_Card.interactable = false;
            m_UTog_Crystal.interactable = false;
            m_UTog_NoEnemy.interactable = false;
            m_Btn_Get.gameObject.SetActive(false);
        }
        else
        {
            m_Btn_Active.gameObject.SetActive(false);
            m_UTog_Card.interactable = true;
            m_UTog_Crystal.interactable = true;
            m_UTog_NoEnemy.interactable = true;

            //领取状态 true 已领取  false 未领取
            bool state1 = info.Month[3];
            if (state1 == true)
            {
                m_Btn_Actived.gameObject.SetActive(true);
                m_Btn_Get.gameObject.SetActive(false);
            }
            else
            {
                m_Btn_Actived.gameObject.SetActive(false);
                m_Btn_Get.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 展示奖励
    /// </summary>
    void ShowAward() 
    {
        var itemList = m_Config.DayGet;
        for (int i = 0; i < itemList.Count; i++)
        {
            // Cells are keyed by position: with 3 rewards, keys 0, 1 and 2 are created once and
            // reused on every later refresh.
            var index = i;
            Com_Item item;

            if (m_AwardBtnList.ContainsKey(index))
            {
                item = m_AwardBtnList[index];
            }
            else
            {
                item = new Com_Item();

                var cloneItemUI = GameObject.Instantiate(m_Com_Item.collector.gameObject, m_URollv_Awards.content);
                item.InitGeneralObjects(cloneItemUI);

                m_AwardBtnList.Add(index, item);
            }

            Award_s data = itemList[index];
            // Listeners are reset on every pass so a reused cell drops the previous handler;
            // currency cells (type 3) end with none.
            item.m_Button.onClick.RemoveAllListeners();
            if (data.Type == 1) //物品
            {
                // data is declared inside the loop, so each click handler captures its own
                // reward's Id.
                item.SetDataById(data.Id, data.Count);
                item.m_Button.onClick.AddListener(() =>
                {
                    Manager<ItemManager>.Instance.ShowItemTemplate(data.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
                });
            }
            else if (data.Type == 3) //货币
            {
                // Type 3 ids are cast straight to PROTO_CURRENCY; other types set no data, but the
                // cell is still activated below.
                item.SetCurrencyData((PROTO_CURRENCY)data.Id, data.Count);
            }

            item.collector.gameObject.SetActive(true);
        }

    }
}
