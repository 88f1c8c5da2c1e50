/*
 * Main screen of the layer box activity. It lists rewards per layer, highlights the player's
 * current layer, counts down the remaining time and offers single and ten opens paid in the
 * configured currency. OnShow wires buttons and events, maps layers 1 to 4 onto item groups and
 * fills them once from ActivityManager.LayerBoxInfo. The uid only arrives through the Com_Mulit
 * callback, which triggers the first RefreshUI. Open-box LAYER_BOX events redraw the layer, timer
 * and costs, while gold changes refresh only the key count. OnDestroy releases the item wrappers,
 * the timer and the gold subscription.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LayerBoxPanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/layerboxpanel.prefab";
	#region Attempt at ignoring when generating on 2024-09-20 14:17:05

	public ReferenceCollector collector = null;
	public Button m_Btn_Background = null;
	public TextMeshProUGUI m_Txt_Title = null;
	public CustomButton m_Btn_Close = null;
	public GameObject m_Obj_TabList = null;
	public CustomToggle m_Tog_Tab_1 = null;
	public CustomToggle m_Tog_Tab_2 = null;
	public CustomToggle m_Tog_Tab_3 = null;
	public CustomToggle m_Tog_Tab_4 = null;
	public CustomToggle m_Tog_Tab_5 = null;
	public Com_Currency m_Com_Currency = null;
	public Com_Mulit m_Com_Mulit = null;
	public GameObject m_Obj_Default = null;
	public GameObject m_Obj_Focus1 = null;
	public Com_Item m_Com_Item11 = null;
	public Com_Item m_Com_Item12 = null;
	public Com_Item m_Com_Item13 = null;
	public Com_Item m_Com_Item14 = null;
	public Com_Item m_Com_Item15 = null;
	public Image m_Img_Jinji1 = null;
	public GameObject m_Obj_Focus2 = null;
	public Com_Item m_Com_Item21 = null;
	public Com_Item m_Com_Item22 = null;
	public Com_Item m_Com_Item23 = null;
	public Com_Item m_Com_Item24 = null;
	public Image m_Img_Jinji2 = null;
	public GameObject m_Obj_Focus3 = null;
	public Com_Item m_Com_Item31 = null;
	public Com_Item m_Com_Item32 = null;
	public Com_Item m_Com_Item33 = null;
	public Image m_Img_Jinji3 = null;
	public GameObject m_Obj_Focus4 = null;
	public Com_Item m_Com_Item41 = null;
	public CustomButton m_Btn_OneOpen = null;
	public Com_Money m_Com_OneMoney = null;
	public CustomButton m_Btn_TenOpen = null;
	public Com_Money m_Com_TenMoney = null;
	public CustomButton m_Btn_Detail = null;
	public TextMeshProUGUI m_Txt_Time = null;
	public TextMeshProUGUI m_Txt_KeyNum = null;
	public CustomButton m_Btn_AddKey = null;
	public Com_ActivityTips m_Com_ActivityTips = null;

	public string GetResPath()
    {
		return RESPATH; 
    }

    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
		return;
	}

	/// <summary>
	/// Binds fields by fixed ReferenceMap index 0 to 40. Reordering references in the prefab shifts
	/// every later field.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		System.Object obj;
		obj = collector.ReferenceMap[0];
		m_Btn_Background = obj as Button;
		obj = collector.ReferenceMap[1];
		m_Txt_Title = obj as TextMeshProUGUI;
		obj = collector.ReferenceMap[2];
		m_Btn_Close = obj as CustomButton;
		obj = collector.ReferenceMap[3];
		m_Obj_TabList = obj as GameObject;
		obj = collector.ReferenceMap[4];
		m_Tog_Tab_1 = obj as CustomToggle;
		obj = collector.ReferenceMap[5];
		m_Tog_Tab_2 = obj as CustomToggle;
		obj = collector.ReferenceMap[6];
		m_Tog_Tab_3 = obj as CustomToggle;
		obj = collector.ReferenceMap[7];
		m_Tog_Tab_4 = obj as CustomToggle;
		obj = collector.ReferenceMap[8];
		m_Tog_Tab_5 = obj as CustomToggle;
		m_Com_Currency = new Com_Currency();
		obj = collector.ReferenceMap[9];
		m_Com_Currency.InitGeneralObjects(obj as ExportUI);
		m_Com_Mulit = new Com_Mulit();
		obj = collector.ReferenceMap[10];
		m_Com_Mulit.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[11];
		m_Obj_Default = obj as GameObject;
		obj = collector.ReferenceMap[12];
		m_Obj_Focus1 = obj as GameObject;
		m_Com_Item11 = new Com_Item();
		obj = collector.ReferenceMap[13];
		m_Com_Item11.InitGeneralObjects(obj as ExportUI);
		m_Com_Item12 = new Com_Item();
		obj = collector.ReferenceMap[14];
		m_Com_Item12.InitGeneralObjects(obj as ExportUI);
		m_Com_Item13 = new Com_Item();
		obj = collector.ReferenceMap[15];
		m_Com_Item13.InitGeneralObjects(obj as ExportUI);
		m_Com_Item14 = new Com_Item();
		obj = collector.ReferenceMap[16];
		m_Com_Item14.InitGeneralObjects(obj as ExportUI);
		m_Com_Item15 = new Com_Item();
		obj = collector.ReferenceMap[17];
		m_Com_Item15.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[18];
		m_Img_Jinji1 = obj as Image;
		obj = collector.ReferenceMap[19];
		m_Obj_Focus2 = obj as GameObject;
		m_Com_Item21 = new Com_Item();
		obj = collector.ReferenceMap[20];
		m_Com_Item21.InitGeneralObjects(obj as ExportUI);
		m_Com_Item22 = new Com_Item();
		obj = collector.ReferenceMap[21];
		m_Com_Item22.InitGeneralObjects(obj as ExportUI);
		m_Com_Item23 = new Com_Item();
		obj = collector.ReferenceMap[22];
		m_Com_Item23.InitGeneralObjects(obj as ExportUI);
		m_Com_Item24 = new Com_Item();
		obj = collector.ReferenceMap[23];
		m_Com_Item24.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[24];
		m_Img_Jinji2 = obj as Image;
		obj = collector.ReferenceMap[25];
		m_Obj_Focus3 = obj as GameObject;
		m_Com_Item31 = new Com_Item();
		obj = collector.ReferenceMap[26];
		m_Com_Item31.InitGeneralObjects(obj as ExportUI);
		m_Com_Item32 = new Com_Item();
		obj = collector.ReferenceMap[27];
		m_Com_Item32.InitGeneralObjects(obj as ExportUI);
		m_Com_Item33 = new Com_Item();
		obj = collector.ReferenceMap[28];
		m_Com_Item33.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[29];
		m_Img_Jinji3 = obj as Image;
		obj = collector.ReferenceMap[30];
		m_Obj_Focus4 = obj as GameObject;
		m_Com_Item41 = new Com_Item();
		obj = collector.ReferenceMap[31];
		m_Com_Item41.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[32];
		m_Btn_OneOpen = obj as CustomButton;
		m_Com_OneMoney = new Com_Money();
		obj = collector.ReferenceMap[33];
		m_Com_OneMoney.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[34];
		m_Btn_TenOpen = obj as CustomButton;
		m_Com_TenMoney = new Com_Money();
		obj = collector.ReferenceMap[35];
		m_Com_TenMoney.InitGeneralObjects(obj as ExportUI);
		obj = collector.ReferenceMap[36];
		m_Btn_Detail = obj as CustomButton;
		obj = collector.ReferenceMap[37];
		m_Txt_Time = obj as TextMeshProUGUI;
		obj = collector.ReferenceMap[38];
		m_Txt_KeyNum = obj as TextMeshProUGUI;
		obj = collector.ReferenceMap[39];
		m_Btn_AddKey = obj as CustomButton;
		m_Com_ActivityTips = new Com_ActivityTips();
		obj = collector.ReferenceMap[40];
		m_Com_ActivityTips.InitGeneralObjects(obj as ExportUI);
		return;
	}

	/// <summary>
	/// Releases each wrapper's own references before dropping it. It assumes InitGeneralObjects has
	/// run, so that none of the wrappers is null.
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Btn_Close = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		m_Tog_Tab_4 = null;
		m_Tog_Tab_5 = null;
		m_Com_Currency.ClearGeneralObjects();
		m_Com_Currency = null;
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		m_Obj_Default = null;
		m_Obj_Focus1 = null;
		m_Com_Item11.ClearGeneralObjects();
		m_Com_Item11 = null;
		m_Com_Item12.ClearGeneralObjects();
		m_Com_Item12 = null;
		m_Com_Item13.ClearGeneralObjects();
		m_Com_Item13 = null;
		m_Com_Item14.ClearGeneralObjects();
		m_Com_Item14 = null;
		m_Com_Item15.ClearGeneralObjects();
		m_Com_Item15 = null;
		m_Img_Jinji1 = null;
		m_Obj_Focus2 = null;
		m_Com_Item21.ClearGeneralObjects();
		m_Com_Item21 = null;
		m_Com_Item22.ClearGeneralObjects();
		m_Com_Item22 = null;
		m_Com_Item23.ClearGeneralObjects();
		m_Com_Item23 = null;
		m_Com_Item24.ClearGeneralObjects();
		m_Com_Item24 = null;
		m_Img_Jinji2 = null;
		m_Obj_Focus3 = null;
		m_Com_Item31.ClearGeneralObjects();
		m_Com_Item31 = null;
		m_Com_Item32.ClearGeneralObjects();
		m_Com_Item32 = null;
		m_Com_Item33.ClearGeneralObjects();
		m_Com_Item33 = null;
		m_Img_Jinji3 = null;
		m_Obj_Focus4 = null;
		m_Com_Item41.ClearGeneralObjects();
		m_Com_Item41 = null;
		m_Btn_OneOpen = null;
		m_Com_OneMoney.ClearGeneralObjects();
		m_Com_OneMoney = null;
		m_Btn_TenOpen = null;
		m_Com_TenMoney.ClearGeneralObjects();
		m_Com_TenMoney = null;
		m_Btn_Detail = null;
		m_Txt_Time = null;
		m_Txt_KeyNum = null;
		m_Btn_AddKey = null;
		m_Com_ActivityTips.ClearGeneralObjects();
		m_Com_ActivityTips = null;
	}

	#endregion



	#region Attempt at ignoring when generating on 2024-09-20 14:17:05
	private string m_Uid;
	/// <summary>
	/// The key is the layer number and the value is that layer's item slots: layer 1 has one slot,
	/// 2 has three, 3 has four and 4 has five.
	/// </summary>
	private Dictionary<int, Com_Item[]> m_ItemDicData;
	/// <summary>
	/// Per-second countdown timer. It is created on the first RefreshUI and reused by later ones.
	/// </summary>
	private Timer m_Time;
	private cfg.Active.TbLayerBoxBaseConfig m_moneyConfig;
	#endregion

	public LayerBoxPanel():base(EUILayer.PerfectLayer, EUIRepelType.DownAll, EUIRepelType.TransparentAreaAndInfo)
	{
		this.customRepelGroupId = 511;
	}

	#region Attempt at ignoring when generating on 2024-09-20 14:17:05
	protected override void OnShow()
	{
		m_Txt_Title.text = "密藏之匣";
		m_Btn_Close.onClick.AddListener(Close);
		m_Btn_Background.onClick.AddListener(Close);
		this.m_Btn_Detail.onClick.AddListener(this.OnClickDetailCallback);
		this.TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(this.OnEventCallback));
		// Subscribed here and removed in OnDestroy. This pairing stops the static delegate from
		// calling RefreshCurrency on a destroyed panel.
		PlayerDataHolder.OnGoldChanged += RefreshCurrency;
		m_ItemDicData = new Dictionary<int, Com_Item[]>();
		Com_Item[] t1 = new Com_Item[] { m_Com_Item11, m_Com_Item12, m_Com_Item13, m_Com_Item14, m_Com_Item15 };
		Com_Item[] t2 = new Com_Item[] { m_Com_Item21, m_Com_Item22, m_Com_Item23, m_Com_Item24 };
		Com_Item[] t3 = new Com_Item[] { m_Com_Item31, m_Com_Item32, m_Com_Item33 };
		Com_Item[] t4 = new Com_Item[] { m_Com_Item41 };
		// Layer numbers run opposite to the field suffixes: layer 1 uses the Item41 group and
		// layer 4 the Item11 group, matching the highlight order in SetEffect.
		m_ItemDicData.Add(1, t4);
		m_ItemDicData.Add(2, t3);
		m_ItemDicData.Add(3, t2);
		m_ItemDicData.Add(4, t1);
		m_moneyConfig = Manager<cfg.ConfigManager>.Instance.GetTbLayerBoxBaseConfig();
		m_Btn_OneOpen.onClick.AddListener(this.OnClickOneOpenCallback);
		m_Btn_TenOpen.onClick.AddListener(this.OnClickTenOpenCallback);
		m_Btn_AddKey.onClick.AddListener(this.OnClickAddKeyCallback);
		m_Com_ActivityTips.m_Txt_Message.text = Manager<cfg.ConfigManager>.Instance.GetTbLayerBoxBaseConfig().Message;
		// SetData fills rewards, which do not depend on the uid, before Com_Mulit picks a uid and
		// calls OnChangeUid.
		SetData();
		this.m_Com_Mulit.Init(delegate (string uid)
        {
			OnChangeUid(uid);
        }, "", true);
	}

	protected override void OnDestroy()
	{
		// The null check covers a destroy that happens without OnShow ever building the
		// dictionary.
		if (m_ItemDicData != null)
        {
			foreach (var item in this.m_ItemDicData)
			{
				foreach (var com in item.Value)
				{
					com.ClearGeneralObjects();
				}
			}
			m_ItemDicData.Clear();
			m_ItemDicData = null;
		}
		// The timer dies with the panel, and a later show creates a new one in RefreshUI.
		m_Time?.Destroy();
		m_Time = null;
		m_moneyConfig = null;
		PlayerDataHolder.OnGoldChanged -= RefreshCurrency;
	}

	/// <summary>
	/// Every uid switch updates the currency widget and redraws the whole state, including the
	/// timer.
	/// </summary>
	private void OnChangeUid(string uid)
    {
		m_Uid = uid;
		m_Com_Currency.SetUid(m_Uid);
		RefreshUI();
    }

	private void RefreshUI()
    {
		// pro supplies the current layer and the activity end time for this uid.
		var pro = Manager<ActivityManager>.Instance.GetLayerStateByUid(m_Uid);
		this.SetEffect(pro.Layer);
		//剩余时间
		var serverTime = TimeManager.GetServerTime();
		// Seconds left, computed as the end time minus server now. For example, 90061 gives 1 day,
		// 1 hour and 1 minute, shown as 01天01时01分.
		var time = pro.EndTime - serverTime;
		TimeSpan timeSpan = TimeSpan.FromSeconds(time);
		this.m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
		// The timer ticks every second. Its loop count is set to the seconds left, and repeated
		// refreshes reset and restart this one timer instead of creating more.
		if (m_Time == null)
        {
			this.m_Time = Timer.Create(OnTimeCall, 1, time);
        }
        else
        {
			m_Time.SetLoop(time);
        }
		m_Time.ReStart();
		//钥匙数量
		m_Txt_KeyNum.text = PlayerDataHolder.GetPlayerFromUid(m_Uid).keyMczx.ToString();
		// Both price widgets always show the configured costs, whatever the current layer.
		m_Com_OneMoney.SetData(m_Uid, (PROTO_CURRENCY)m_moneyConfig.SingleCost[0].Id, m_moneyConfig.SingleCost[0].Count, true, "#FFFCE6");
		m_Com_TenMoney.SetData(m_Uid, (PROTO_CURRENCY)m_moneyConfig.TenCost[0].Id, m_moneyConfig.TenCost[0].Count, true, "#FFFCE6");
	}

    private void OnTimeCall()
    {
		// Formats the timer's CurLoopTimes as seconds, using the same day, hour and minute text as
		// RefreshUI.
		var ts = TimeSpan.FromSeconds(m_Time.CurLoopTimes);
		this.m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>", ts.Days, ts.Hours, ts.Minutes);
	}

	private void SetData()
	{
		// Runs once per show. Rewards come from entries keyed 1 to Count and go to the slot group
		// of the same layer. A null list leaves all slots as they are.
		var itemList = Manager<ActivityManager>.Instance.LayerBoxInfo;
		if (itemList != null)
		{
			for (int i = 1; i <= itemList.Count; i++)
			{
				var item = itemList[i];
				if (this.m_ItemDicData.TryGetValue(i, out var items))
				{
					for (int j = 0; j < item.Reward.Count; j++)
					{
						// Rewards beyond a group's slot count are skipped; for example, a third
						// reward on layer 1 has no slot.
						if(items.Length > j)
                        {
							// k copies j because a C# for-loop variable is shared across
							// iterations, so the click lambda would otherwise read its final
							// value.
							int k = j; 
							var com = items[j];
							// Type 1 rewards are items with a tooltip on click. Type 3 rewards are
							// currencies drawn with the image from the currency config. Any other
							// type leaves the slot as it was.
							if (item.Reward[k].Type == 1)
							{
								com.SetDataById(item.Reward[k].Id, item.Reward[k].Count, false);
								com.m_Button.onClick.AddListener(() =>
								{
									Manager<ItemManager>.Instance.ShowItemTemplate(item.Reward[k].Id, new Vector2(-180, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
								});
							}
							else if (item.Reward[k].Type == 3)
							{
								var data = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(item.Reward[k].Id);
								com.SetCurrenyData(data.Image, item.Reward[k].Count, -1);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the focus frame and marker of exactly one layer group. Layer 4 lights group 1, and
	/// layer 1 lights group 4, which has no marker image. Any other value leaves the current
	/// highlight untouched.
	/// </summary>
	private void SetEffect(int layer)
	{
		switch (layer)
		{
			case 4:
				m_Obj_Focus1.SetActive(true);
				m_Img_Jinji1.gameObject.SetActive(true);

				m_Obj_Focus2.SetActive(false);
				m_Img_Jinji2.gameObject.SetActive(false);

				m_Obj_Focus3.SetActive(false);
				m_Img_Jinji3.gameObject.SetActive(false);

				m_Obj_Focus4.SetActive(false);
				break;
			case 3:
				m_Obj_Focus1.SetActive(false);
				m_Img_Jinji1.gameObject.SetActive(false);

				m_Obj_Focus2.SetActive(true);
				m_Img_Jinji2.gameObject.SetActive(true);

				m_Obj_Focus3.SetActive(false);
				m_Img_Jinji3.gameObject.SetActive(false);

				m_Obj_Focus4.SetActive(false);
				break;
			case 2:
				m_Obj_Focus1.SetActive(false);
				m_Img_Jinji1.gameObject.SetActive(false);

				m_Obj_Focus2.SetActive(false);
				m_Img_Jinji2.gameObject.SetActive(false);

				m_Obj_Focus3.SetActive(true);
				m_Img_Jinji3.gameObject.SetActive(true);

				m_Obj_Focus4.SetActive(false);
				break;
			case 1:
				m_Obj_Focus1.SetActive(false);
				m_Img_Jinji1.gameObject.SetActive(false);

				m_Obj_Focus2.SetActive(false);
				m_Img_Jinji2.gameObject.SetActive(false);

				m_Obj_Focus3.SetActive(false);
				m_Img_Jinji3.gameObject.SetActive(false);

				m_Obj_Focus4.SetActive(true);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Checks the single cost against the player's balance in that currency and sends request type
	/// 1 only when the balance covers it; otherwise it shows a tip.
	/// </summary>
	private void OnClickOneOpenCallback()
	{
		var cost = m_moneyConfig.SingleCost[0].Count;
		var own = Manager<RoleManager>.Instance.GetCurrenyNum(this.m_Uid, (PROTO_CURRENCY)m_moneyConfig.SingleCost[0].Id);
		if (cost <= own)
		{
			Manager<ActivityManager>.Instance.SendLayerBox(m_Uid, 1);
		}
        else
        {
			Manager<NotifyManager>.Instance.Tip("您的货币不足", false);
		}
	}

	/// <summary>
	/// Same check with the ten-open cost, sending request type 2.
	/// </summary>
	private void OnClickTenOpenCallback()
	{
		var cost = m_moneyConfig.TenCost[0].Count;
		var own = Manager<RoleManager>.Instance.GetCurrenyNum(this.m_Uid, (PROTO_CURRENCY)m_moneyConfig.TenCost[0].Id);
		if (cost <= own)
		{
			Manager<ActivityManager>.Instance.SendLayerBox(m_Uid, 2);
		}
		else
		{
			Manager<NotifyManager>.Instance.Tip("您的货币不足", false);
		}
	}

	private void OnClickDetailCallback()
	{
		// Shows the rules tip, whose text was set from the config Message in OnShow.
		this.m_Com_ActivityTips.collector.gameObject.SetActive(true);
	}

	private void OnClickAddKeyCallback()
    {
		// Opens the shop for PlayerDataHolder.SelectPlayerUid, not for m_Uid.
		Manager<ShopManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid, 1, -1);
    }

	private void OnEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
	{
		// && short-circuits, so the direct cast runs only for LAYER_BOX events. Those events must
		// carry a Proto_SC_LayerBox, or the cast throws.
		if (rType == ACTIVITY_TYPE_EVENT.LAYER_BOX && ((Proto_SC_LayerBox)obj).Type == "开启宝匣")
		{
			RefreshUI();
		}
	}

	private void RefreshCurrency(string uid)
    {
		// Gold changes arrive for any player. Only the shown uid updates, and only its key count
		// text.
		if (uid != m_Uid) return;
		//钥匙数量
		m_Txt_KeyNum.text = PlayerDataHolder.GetPlayerFromUid(m_Uid).keyMczx.ToString();
	}
	#endregion
}
