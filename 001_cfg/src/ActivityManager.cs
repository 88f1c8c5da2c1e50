/*
 * Keeps the client-side state for a group of timed game activities and routes their server
 * traffic. OnInit creates the per-uid dictionaries and the OnEvent channel, then registers one
 * NetManager callback per protocol. OnDestroy unregisters the same protocols and empties and drops
 * that state, so the uid lookups work only between the two calls. Each callback decodes its
 * message and may cache part of it keyed by the message's KUid. It then either opens the matching
 * panel with the message when that panel is closed, or dispatches an ACTIVITY_TYPE_EVENT so an
 * open panel can refresh. The public Send methods build request messages whose Type string selects
 * the server action, and config tables are read through ConfigManager on first use.
 */
using System.Collections.Generic;
using cfg;
using cfg.Active;
using Google.Protobuf.Collections;
using Hotfix.Core;

/// <summary>
/// 活动管理
/// </summary>
public class ActivityManager : Manager<ActivityManager>
{
	/// <summary>
	/// Shared channel through which the callbacks notify open panels; it is created in OnInit and
	/// destroyed and nulled in OnDestroy, so subscribers can only use it between those two calls.
	/// </summary>
	public MEvent<ACTIVITY_TYPE_EVENT, object> OnEvent;
	/// <summary>
	/// 光明宝箱数据
	/// </summary>
	public Dictionary<string, Dictionary<int, Proto_ItemData>> BrightChestDataDict;
	/// <summary>
	/// 水晶宝箱数据
	/// </summary>
	public Dictionary<string, Dictionary<int, Proto_ItemData>> CrystalChestDataDict;
	/// <summary>
	/// 宝箱信息
	/// </summary>
	public Dictionary<int, Proto_LotteryBox> ChestInfo;

	/// <summary>
	/// 7日签到任务信息
	/// </summary>
	private Dictionary<int, New7DayDayTaskInfoConfig> m_dayTaskInfo;

	/// <summary>
	/// Loaded from ConfigManager on the first read and cached; later reads return the same map
	/// until OnDestroy nulls the field, after which the next read loads it again.
	/// </summary>
	public Dictionary<int, New7DayDayTaskInfoConfig> DayTaskInfo
	{
		get
		{
			if (m_dayTaskInfo == null)
			{
				m_dayTaskInfo = Manager<ConfigManager>.Instance.GetTbNew7DayDayTaskInfoConfig().DataMap;
			}
			return m_dayTaskInfo;
		}
	}

	// 七日免费宝箱数据
	private Dictionary<string, Proto_SC_Activity> m_sevendayData;

	/// <summary>
	/// Returns the latest message stored by OnSevenDayCallBack for this uid, or null if none has
	/// arrived yet; the backing dictionary exists only between OnInit and OnDestroy.
	/// </summary>
	public Proto_SC_Activity GetSevendayDataByUid(string uid)
	{
		if (m_sevendayData.ContainsKey(uid))
		{
			return m_sevendayData[uid];
		}
		return null;
	}
	/// <summary>
	/// 累积签到配置信息
	/// </summary>
	private List<New7DayScoreAwardConfig> m_scoreAwardInfo;
	/// <summary>
	/// Same lazy pattern as DayTaskInfo, but caches the table's DataList instead of its DataMap.
	/// </summary>
	public List<New7DayScoreAwardConfig> ScoreAwardInfo
	{
		get
		{
			if (m_scoreAwardInfo == null)
			{
				m_scoreAwardInfo = Manager<ConfigManager>.Instance.GetTbNew7DayScoreAwardConfig().DataList;
			}
			return m_scoreAwardInfo;
		}
	}

	/// <summary>
	/// 活动列表
	/// </summary>
	public Proto_SC_Activity activeListInfo;

	/// <summary>
	/// 打开活动列表后要前往的活动id，-1表示默认第一个
	/// </summary>
	public int OpenActivityId = -1;

	/// <summary>
	/// 宝匣状态
	/// </summary>
	private Dictionary<string, Proto_SC_LayerBox> m_LayerBoxState;
	/// <summary>
	/// Returns the last Proto_SC_LayerBox stored by OnLayerBoxCallBack for this uid, or null when
	/// none has been received.
	/// </summary>
	public Proto_SC_LayerBox GetLayerStateByUid(string uid)
	{
		if (m_LayerBoxState.ContainsKey(uid))
		{
			return m_LayerBoxState[uid];
		}
		return null;
	}
	private Dictionary<int, LayerBoxLayerConfig> m_layerBoxInfo;
	public Dictionary<int, LayerBoxLayerConfig> LayerBoxInfo
	{
		get
		{
			if (m_layerBoxInfo == null)
			{
				m_layerBoxInfo = Manager<ConfigManager>.Instance.GetTbLayerBoxLayerConfig().DataMap;
			}
			return m_layerBoxInfo;
		}
	}

	/// <summary>
	/// 彩蛋活动
	/// </summary>
	private Dictionary<string, EasterEggStruct> m_easterEggInfo;
	/// <summary>
	/// On a miss a new default EasterEggStruct is returned and not stored, so callers get default
	/// fields and any change made to it is not kept.
	/// </summary>
	public EasterEggStruct GetEasterEggByUid(string uid)
	{
		if (m_easterEggInfo.ContainsKey(uid))
		{
			return m_easterEggInfo[uid];
		}
		return new EasterEggStruct();
	}

	private List<EasterEggLayerConfig> m_easterEggLayerInfo;
	public List<EasterEggLayerConfig> EasterEggLayerInfo
	{
		get
		{
			if (m_easterEggLayerInfo == null)
			{
				m_easterEggLayerInfo = Manager<ConfigManager>.Instance.GetTbEasterEggLayerConfig().DataList;
			}
			return m_easterEggLayerInfo;
		}
	}

	/// <summary>
	/// 大西瓜宝箱
	/// </summary>
	private List<FruityBoxLayoutConfig> m_fruityBoxLayoutInfo;
	/// <summary>
	/// Per-uid fruity box state: replaced by a "获取数据" reply and patched by the other reply types in
	/// OnFtuityBoxCallback.
	/// </summary>
	private Dictionary<string, FruityBoxStruct> m_fruityBoxInfo;
	private List<FruityBoxFruityConfig> m_fruityBoxFruityInfo;
	/// <summary>
	/// Set by OnSelectBossCallback when a box notice arrives and consumed by OpenWorldBOSSPanel.
	/// </summary>
	private bool isOpenWorldBossPanel;
	public List<FruityBoxLayoutConfig> FruityBoxLayoutInfo
	{
		get
		{
			if (m_fruityBoxLayoutInfo == null)
			{
				m_fruityBoxLayoutInfo = Manager<ConfigManager>.Instance.GetTbFruityBoxLayoutConfig().DataList;
			}
			return m_fruityBoxLayoutInfo;
		}
	}

	/// <summary>
	/// As with the easter egg lookup, a miss returns a new default value that is not stored in
	/// m_fruityBoxInfo.
	/// </summary>
	public FruityBoxStruct GetFruityBoxByUid(string uid)
	{
		if (m_fruityBoxInfo.ContainsKey(uid))
		{
			return m_fruityBoxInfo[uid];
		}
		return new FruityBoxStruct();
	}

	public List<FruityBoxFruityConfig> FruityBoxFruityInfo
	{
		get
		{
			if (m_fruityBoxFruityInfo == null)
			{
				m_fruityBoxFruityInfo = Manager<ConfigManager>.Instance.GetTbFruityBoxFruityConfig().DataList;
			}
			return m_fruityBoxFruityInfo;
		}
	}

	/// <summary>
	/// 巅峰争霸赛商店物品购买信息 key=活动uid，item1=道具index,item2=购买数量
	/// </summary>
	private Dictionary<string, Dictionary<int, int>> m_PVPSkyShopBuyInfo;
	/// <summary>
	/// Holds the ActivityId of the last reply that updated the PVP shop cache; it stays 0 until
	/// such a reply arrives.
	/// </summary>
	public int PVPSkyActivityID = 0;
	/// <summary>
	/// On a miss the returned empty dictionary is not stored, so entries added to it are not kept.
	/// </summary>
	public Dictionary<int, int> GetPVPSkyShopBuyByUid(string uid)
	{
		if (m_PVPSkyShopBuyInfo.ContainsKey(uid))
		{
			return m_PVPSkyShopBuyInfo[uid];
		}
		return new Dictionary<int, int>();
	}

	/// <summary>
	/// 全民争霸赛商店物品购买信息 key=活动uid，item1=道具index,item2=购买数量
	/// </summary>
	private Dictionary<string, Dictionary<int, int>> m_CiviShopBuyInfo;
	/// <summary>
	/// Holds the ActivityId of the last reply that updated the Civi shop cache; it stays 0 until
	/// one arrives.
	/// </summary>
	public int CiviActivityID = 0;
	public Dictionary<int, int> GetCiviShopBuyByUid(string uid)
	{
		if (m_CiviShopBuyInfo.ContainsKey(uid))
		{
			return m_CiviShopBuyInfo[uid];
		}
		return new Dictionary<int, int>();
	}

	private int m_pvPSkyActivityLevel = 0;
	public int ShowPVPSkyLevel
	{
		get
		{
			// A value of zero or below counts as not loaded, so the config is read again on every
			// access while OpenLevel stays at zero or below; for example, an OpenLevel of 0
			// triggers a config read on each call.
			if (m_pvPSkyActivityLevel <= 0)
			{
				m_pvPSkyActivityLevel = Manager<ConfigManager>.Instance.GetTbApexBaseConfig().OpenLevel;
			}
			return m_pvPSkyActivityLevel;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();

		// The dictionaries are allocated before any handler is registered, so every callback that
		// runs afterwards finds its storage ready.
		BrightChestDataDict = new Dictionary<string, Dictionary<int, Proto_ItemData>>();
		CrystalChestDataDict = new Dictionary<string, Dictionary<int, Proto_ItemData>>();
		m_sevendayData = new Dictionary<string, Proto_SC_Activity>();
		m_LayerBoxState = new Dictionary<string, Proto_SC_LayerBox>();
		ChestInfo = new Dictionary<int, Proto_LotteryBox>();
		m_easterEggInfo = new Dictionary<string, EasterEggStruct>();
		m_fruityBoxInfo = new Dictionary<string, FruityBoxStruct>();
		m_PVPSkyShopBuyInfo = new Dictionary<string, Dictionary<int, int>>();
		m_CiviShopBuyInfo = new Dictionary<string, Dictionary<int, int>>();

		OnEvent = MEvent<ACTIVITY_TYPE_EVENT, object>.Create();

		// Each protocol registered here has a matching Unregister in OnDestroy; a new handler
		// needs an entry in both places.
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_DAILY_EXPAND_FUNC, OnDailyExpandCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, OnActivityCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MONSTER_BREED_FUNC, OnMonsterBreedCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_NEWCOMER_7DAY, OnSevenDayCallBack);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_LAYERBOX_FUNC, OnLayerBoxCallBack);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, OnEasterEggCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PET_SACRIFICE, OnMonsterSacrificeCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_BOX_FRUITY, OnFtuityBoxCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_FLASHSALE_FUNC, OnSuperSellCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_SELECT_BOSS_BOX, OnSelectBossCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_FLASHLIMIT_FUNC, OnSuperSellSingleCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC, OnFiveBlessingCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_LEGACYOFTHELOST, OnMagicalRuinsCallback);
		Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_LUCK_ROCKETS, OnSpaceCallback);
	}

	protected override void OnDisConnect()
	{
	}

	protected override void OnDestroy()
	{
		// The handlers are unregistered first, so no callback can run against the dictionaries
		// that are cleared and nulled below.
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_DAILY_EXPAND_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ACTIVITY_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MONSTER_BREED_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_NEWCOMER_7DAY);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_LAYERBOX_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_EASTEREGG_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PET_SACRIFICE);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_BOX_FRUITY);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_FLASHSALE_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_SELECT_BOSS_BOX);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_FLASHLIMIT_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_LEGACYOFTHELOST);
		Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_LUCK_ROCKETS);
		OnEvent.Destroy();
		OnEvent = null;

		// Each uid's inner item dictionary is cleared before the outer dictionary is cleared and
		// dropped.
		foreach(KeyValuePair<string, Dictionary<int, Proto_ItemData>> value in BrightChestDataDict)
		{
			value.Value.Clear();
		}
		BrightChestDataDict.Clear();
		BrightChestDataDict = null;

		foreach (KeyValuePair<string, Dictionary<int, Proto_ItemData>> value in CrystalChestDataDict)
		{
			value.Value.Clear();
		}
		CrystalChestDataDict.Clear();
		CrystalChestDataDict = null;
		ChestInfo.Clear();
		ChestInfo = null;

		// The config caches are only nulled, not cleared, because they hold ConfigManager's own
		// DataMap and DataList objects, and clearing them would empty the config tables.
		if (m_dayTaskInfo != null)
		{
			m_dayTaskInfo = null;
		}
		if (m_scoreAwardInfo != null)
		{
			m_scoreAwardInfo = null;
		}
		activeListInfo = null;
		m_sevendayData.Clear();
		m_sevendayData = null;
		if (m_layerBoxInfo != null)
		{
			m_layerBoxInfo = null;
		}
		m_LayerBoxState.Clear();
		m_LayerBoxState = null;
		if (m_easterEggInfo != null)
		{
			m_easterEggInfo.Clear();
			m_easterEggInfo = null;
		}
		if (m_fruityBoxLayoutInfo != null)
		{
			m_fruityBoxLayoutInfo = null;
		}
		if (m_fruityBoxInfo != null)
		{
			m_fruityBoxInfo.Clear();
			m_fruityBoxInfo = null;
		}
		if (m_fruityBoxFruityInfo != null)
		{
			m_fruityBoxFruityInfo = null;
		}
		if (m_PVPSkyShopBuyInfo != null)
		{
			m_PVPSkyShopBuyInfo.Clear();
			m_PVPSkyShopBuyInfo = null;
		}
		// Resets the pending target to -1, which makes the next activity list open its first
		// title.
		OpenActivityId = -1;
		if (m_CiviShopBuyInfo != null)
		{
			m_CiviShopBuyInfo.Clear();
			m_CiviShopBuyInfo = null;
		}
	}

	/// <summary>
	/// 每日一抽回调
	/// </summary>
	/// <param name="data"></param>
	private void OnDailyExpandCallback(byte[] data)
	{
		// No state is cached for this protocol; the reply opens DailyPanel when it is closed, or
		// is dispatched as DAILY_EXPAND to the open panel.
		Proto_SC_DailyExpand err = NetManager.ReadMsg<Proto_SC_DailyExpand>(data);
		DailyPanel panel = UIManager.GetUIPanel<DailyPanel>();
		if (panel.eUIState == EUIState.Opened)
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.DAILY_EXPAND, err);
			return;
		}
		panel.Open(err);
	}

	/// <summary>
	/// 七日签到
	/// </summary>
	/// <param name="data"></param>
	private void OnSevenDayCallBack(byte[] data)
	{
		Proto_SC_Activity info = NetManager.ReadMsg<Proto_SC_Activity>(data);
		// Keeps only the latest message per uid, which GetSevendayDataByUid returns; the event is
		// dispatched after the cache is updated.
		if (m_sevendayData.ContainsKey(info.KUid))
		{
			m_sevendayData[info.KUid] = info;
		}
		else
		{
			m_sevendayData.Add(info.KUid, info);
		}
		OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.CHEST_SEVENDAY, info);
	}
	/// <summary>
	/// 获取宝匣协议回调
	/// </summary>
	/// <param name="data"></param>
	private void OnLayerBoxCallBack(byte[] data)
	{
		Proto_SC_LayerBox msg = NetManager.ReadMsg<Proto_SC_LayerBox>(data);
		// The state is stored before any panel or event sees it, so listeners reading
		// GetLayerStateByUid get the new value.
		if (m_LayerBoxState.ContainsKey(msg.KUid))
		{
			m_LayerBoxState[msg.KUid] = msg;
		}
		else
		{
			m_LayerBoxState.Add(msg.KUid, msg);
		}
		// Only a "开启宝匣" reply involves the award panel. Every reply, that one included, also
		// dispatches LAYER_BOX below.
		if (msg.Type == "开启宝匣")
		{
			LayerBoxAwardPanel panel = UIManager.GetUIPanel<LayerBoxAwardPanel>();
			if (panel.eUIState == EUIState.Opened)
			{
				OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.LAYER_BOX_AWARDS, msg);
			}
			else
			{
				panel.Open(msg);
			}
		}
		OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.LAYER_BOX, msg);
	}
	/// <summary>
	/// 彩蛋活动
	/// </summary>
	/// <param name="data"></param>
	private void OnEasterEggCallback(byte[] data)
	{
		Proto_SC_EasterEgg msg = NetManager.ReadMsg<Proto_SC_EasterEgg>(data);
		// Three Type values change the cached state. Any other Type changes nothing here but is
		// still dispatched after the switch.
		switch (msg.Type)
		{
			case "数据同步":
				EasterEggStruct syncInfo;
				// A sync only patches an existing entry, keeping its endTime and shop. If no
				// "玩家上线" reply has created the uid's entry yet, the sync changes nothing.
				if (m_easterEggInfo.TryGetValue(msg.KUid, out syncInfo))
				{
					syncInfo.layer = msg.Layer;
					syncInfo.draw = msg.Draw;
					syncInfo.init = msg.Init;
					syncInfo.retLayer = msg.RetLayer;
					m_easterEggInfo[msg.KUid] = syncInfo;
				}
				break;
			case "玩家上线":	
				// Builds a complete entry and replaces any earlier one for the uid; the shop map
				// is copied into a new Dictionary instead of keeping the message's map.
				EasterEggStruct info = new EasterEggStruct();
				info.layer = msg.Layer;
				info.endTime = msg.EndTime;
				info.draw = msg.Draw;
				info.init = msg.Init;
				info.shop = new Dictionary<int, int>(msg.Shop);
				info.retLayer = msg.RetLayer;
				if (m_easterEggInfo.ContainsKey(msg.KUid))
				{
					m_easterEggInfo[msg.KUid] = info;
				}
				else
				{
					m_easterEggInfo.Add(msg.KUid, info);
				}
				break;
			case "兑换奖励":
				EasterEggStruct exchangeInfo;
				// Only the shop map is replaced; layer, draw and the other fields stay as last
				// set.
				if (m_easterEggInfo.TryGetValue(msg.KUid, out exchangeInfo))
				{
					exchangeInfo.shop = new Dictionary<int, int>(msg.Shop);
					m_easterEggInfo[msg.KUid] = exchangeInfo;
				}
				break;
		}
		OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.EASTER_EGG, msg);
	}


	private void OnActivityCallback(byte[] data)
	{
		// Branches on Type into four cases: warehouse contents, draw or take-out results, the
		// first activity list, and everything else, which is routed to ActivityPanel.
		Proto_SC_Activity activity = NetManager.ReadMsg<Proto_SC_Activity>(data);
		if (activity.Type == "卡仓信息")
		{
			// Activity id 8 feeds CrystalChestDataDict and 9 feeds BrightChestDataDict. Other ids
			// store nothing but still reach the panel. Passing fullData true allows the uid's
			// earlier contents to be cleared when Status is 1.
			if (activity.ActivityId == 8)
			{
				RefreshChestBagData(CrystalChestDataDict, activity, true);
			}
			else if (activity.ActivityId == 9)
			{
				RefreshChestBagData(BrightChestDataDict, activity, true);
			}

			// When closed, the panel is opened with the uid and activity id rather than with the
			// message.
			LotteryWarehousePanel panel = UIManager.GetUIPanel<LotteryWarehousePanel>();
			if (panel.eUIState == EUIState.Opened)
			{
				OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.CHEST_WAREHOUSE_DATA_REFRESH, activity);
			}
			else
			{
				panel.Open(activity.KUid, activity.ActivityId);
			}
		}
		else if (activity.Type == "批量取出" || activity.Type == "水晶宝箱抽奖" || activity.Type == "璀璨宝箱抽奖")
		{
			// Results merge with fullData false, so earlier warehouse contents are never cleared
			// by a draw or take-out.
			if (activity.ActivityId == 8)
			{
				RefreshChestBagData(CrystalChestDataDict, activity, false);
			}
			else if (activity.ActivityId == 9)
			{
				RefreshChestBagData(BrightChestDataDict, activity, false);
			}
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.CHEST_WAREHOUSE_DATA_REFRESH, activity);
			// Draw results also dispatch ACTIVITY and show the award panel, while a "批量取出" reply
			// only refreshes the warehouse.
			if (activity.Type == "水晶宝箱抽奖" || activity.Type == "璀璨宝箱抽奖")
			{
				OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.ACTIVITY, activity); 
				ChestShowAwardPanel panel = UIManager.GetUIPanel<ChestShowAwardPanel>();
				if (panel.eUIState == EUIState.Opened)
				{
					OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SHOW_CHEST_AWARDS, activity);
				}
				else
				{
					panel.Open(activity);
				}
			}
		}
		else if (activity.Type == "活动列表" && activeListInfo == null)
		{
			activeListInfo = activity;
			// A value of -1 means no target, so details of the first title are requested.
			// Otherwise the target must appear among the Titles. For example, with title ids 3 and
			// 5, OpenActivityId 5 requests 5, while 7 shows a tip and clears activeListInfo so
			// that a later list reply is handled here again.
			if (OpenActivityId == -1)
			{
				SendActivity("活动信息", activity.KUid, activity.Titles[0].Id);
				return;
			}
			bool hasFind = false;
			RepeatedField<Proto_ActivityTitleData> datalist = activeListInfo.Titles;
			for(int i = 0; i < datalist.Count;i++)
			{
				if(datalist[i].Id == OpenActivityId)
                {
					hasFind = true;
					break;
                }
            }
			if (!hasFind)
			{
				Manager<NotifyManager>.Instance.Tip("该活动尚未开启", false);
				activeListInfo = null;
				return;
			}
			SendActivity("活动信息", activity.KUid, OpenActivityId);
			return;
		}
		else
		{
			// "兑换商品" matches both this test and the next one, so that Type overwrites both shop
			// caches and sets both PVPSkyActivityID and CiviActivityID from the same message.
			if(activity.Type == "巅峰争霸赛" || activity.Type == "兑换商品")
            {
				// The map is copied into a new Dictionary, and replace-or-add keeps one map per
				// uid.
				Dictionary<int, int> shopData = new Dictionary<int, int>(activity.Shop);
                if (m_PVPSkyShopBuyInfo.ContainsKey(activity.KUid))
                {
					m_PVPSkyShopBuyInfo[activity.KUid] = shopData;
				}
                else
                {
					m_PVPSkyShopBuyInfo.Add(activity.KUid, shopData);
				}
				PVPSkyActivityID = activity.ActivityId;
			}
			if (activity.Type == "全民争霸赛" || activity.Type == "兑换商品")
			{
				Dictionary<int, int> shopData = new Dictionary<int, int>(activity.Shop);
				if (m_CiviShopBuyInfo.ContainsKey(activity.KUid))
				{
					m_CiviShopBuyInfo[activity.KUid] = shopData;
				}
				else
				{
					m_CiviShopBuyInfo.Add(activity.KUid, shopData);
				}
				CiviActivityID = activity.ActivityId;
			}
			ActivityPanel panel = UIManager.GetUIPanel<ActivityPanel>();
			if (panel.eUIState == EUIState.Opened)
			{
				OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.ACTIVITY, activity);
			}
			else
			{
				// A closed ActivityPanel is opened only once an activity list has been stored;
				// without a list, the shop caches above are still updated but no panel opens.
				if (activeListInfo != null)
				{
					panel.Open(activity);
				}
			}
		}
	}
	/// <summary>
	/// 魔兽祭坛协议回调
	/// </summary>
	/// <param name="data"></param>
	private void OnMonsterSacrificeCallback(byte[] data)
	{
		Proto_SC_PetSacrifice msg = NetManager.ReadMsg<Proto_SC_PetSacrifice>(data);
		// Only a "获取数据" reply can open MonsterSacrificePanel. Every other Type is just dispatched
		// as MONSTER_SACRIFICE.
		if(msg.Type == "获取数据")
        {
			MonsterSacrificePanel panel = UIManager.GetUIPanel<MonsterSacrificePanel>();
			if(panel.eUIState != EUIState.Opened)
			{
				panel.Open(msg);
			}
            else
            {
				OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.MONSTER_SACRIFICE, msg);
			}
        }
		else
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.MONSTER_SACRIFICE, msg);
		}
	}




	/// <summary>
	/// 大西瓜的宝箱回调
	/// </summary>
	/// <param name="data"></param>
	private void OnFtuityBoxCallback(byte[] data)
	{
		Proto_SC_FruityBox msg = NetManager.ReadMsg<Proto_SC_FruityBox>(data);
		if(msg.Type == "获取数据")
        {
			// A "获取数据" reply rebuilds the uid's entry from score, coin, shop, end time and uid.
			FruityBoxStruct fruityBoxInfo = new FruityBoxStruct();
			fruityBoxInfo.score = msg.Score;
			fruityBoxInfo.coin = msg.Coin;
			fruityBoxInfo.shop = new Dictionary<int, int>(msg.Shop);
			fruityBoxInfo.endTime = msg.EndTime;
			fruityBoxInfo.KUid = msg.KUid;
			// The previous winScore and icons are carried over because this branch does not read
			// them from the message; without this they would reset to defaults on each data
			// refresh.
			if (m_fruityBoxInfo.ContainsKey(msg.KUid))
            {
				fruityBoxInfo.winScore = m_fruityBoxInfo[msg.KUid].winScore;
				fruityBoxInfo.icons = m_fruityBoxInfo[msg.KUid].icons;
				m_fruityBoxInfo[msg.KUid] = fruityBoxInfo;
			}
            else
            {
				m_fruityBoxInfo.Add(msg.KUid, fruityBoxInfo);
			}
			m_fruityBoxInfo[msg.KUid] = fruityBoxInfo;
		}
		else if (msg.Type == "魔币兑分")
		{
			FruityBoxStruct fruityBoxInfo;
			if (m_fruityBoxInfo.TryGetValue(msg.KUid, out fruityBoxInfo))
            {
				fruityBoxInfo.coin = msg.Coin;
				m_fruityBoxInfo[msg.KUid] = fruityBoxInfo;
			}
		}
		else if (msg.Type == "游戏结果")
		{
			FruityBoxStruct fruityBoxInfo;
			if (m_fruityBoxInfo.TryGetValue(msg.KUid, out fruityBoxInfo))
			{
				fruityBoxInfo.score = msg.Score;
				fruityBoxInfo.coin = msg.Coin;
				fruityBoxInfo.winScore = msg.WinScore;
				// The icons are copied into a new list, and the game result fields stay until the
				// next "游戏结果" reply.
				fruityBoxInfo.icons = new List<int>(msg.Icons);
				m_fruityBoxInfo[msg.KUid] = fruityBoxInfo;
			}
		}
		else if (msg.Type == "兑换商品")
		{
			FruityBoxStruct fruityBoxInfo;
			if (m_fruityBoxInfo.TryGetValue(msg.KUid, out fruityBoxInfo))
            {
				fruityBoxInfo.shop = new Dictionary<int, int>(msg.Shop);
				fruityBoxInfo.coin = msg.Coin;
				fruityBoxInfo.score = msg.Score;
				m_fruityBoxInfo[msg.KUid] = fruityBoxInfo;
			}
		}
		// Dispatched for every Type, including Types that match none of the branches above.
		OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.FRUITY_BOX, msg);
	}
	/// <summary>
	/// 限时秒杀
	/// </summary>
	/// <param name="data"></param>
	private void OnSuperSellCallback(byte[] data)
	{
		Proto_SC_FlashSale msg = NetManager.ReadMsg<Proto_SC_FlashSale>(data);
		// A status reply only reports EndTime through SUPER_SELL_OPEN and never opens the panel.
		if(msg.Type == "秒杀状态")
        {
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SUPER_SELL_OPEN, msg.EndTime);
			return;
		}
		SuperSellPanel panel = UIManager.GetUIPanel<SuperSellPanel>();
		if (panel.eUIState != EUIState.Opened)
		{
			// The second argument 0 marks this feed; OnSuperSellSingleCallback opens the same
			// SuperSellPanel with 1 and dispatches its own event types.
			panel.Open(msg, 0);
		}
		else
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SUPER_SELL_MSG, msg);
		}
	}
	/// <summary>
	/// 莎莎的秒杀商店
	/// </summary>
	/// <param name="data"></param>
	private void OnSuperSellSingleCallback(byte[] data)
    {
		Proto_SC_FlashSale msg = NetManager.ReadMsg<Proto_SC_FlashSale>(data);
		// Same flow as OnSuperSellCallback, but with the SINGLE event types and panel mode 1.
		if (msg.Type == "秒杀状态")
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SUPER_SELL_SINGLE_OPEN, msg.EndTime);
			return;
		}
		SuperSellPanel panel = UIManager.GetUIPanel<SuperSellPanel>();
		if (panel.eUIState != EUIState.Opened)
		{
			panel.Open(msg, 1);
		}
		else
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SUPER_SELL_SINGLE_MSG, msg);
		}
	}
	/// <summary>
	/// 五福临门
	/// </summary>
	/// <param name="data"></param>
	private void OnFiveBlessingCallback(byte[] data)
	{
		Proto_SC_FiveCharDraw msg = NetManager.ReadMsg<Proto_SC_FiveCharDraw>(data);

		// An info reply with IsCode false stops here and shows a verification dialog instead of
		// the panel. The dialog is keyed to MainPlayerUid, while its callback sends "手机验证" with
		// the entered code for SelectPlayerUid.
		if (msg.Type == "活动信息" && msg.IsCode == false)
        {
			Manager<NotifyManager>.Instance.ShowVerificationMessage(MessageCode.FKYZ, PlayerDataHolder.MainPlayerUid, "参与此活动前，请先进行账号验证", "温馨提示", "确 定", "取 消",(code) => {
				this.SendFiveBlessing("手机验证", PlayerDataHolder.SelectPlayerUid, 0, code);
			});
			return;
		}
		// Status replies only pass EndTime to FIVE_BLESSING_STATE; every other Type opens or
		// refreshes FiveBlessingPanel.
		if (msg.Type != "活动状态")
		{
			FiveBlessingPanel panel = UIManager.GetUIPanel<FiveBlessingPanel>();
			if (panel.eUIState == EUIState.Opened)
			{
				OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.FIVE_BLESSING, msg);
			}
			else
			{
				panel.Open(msg);
			}
		}
		else
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.FIVE_BLESSING_STATE, msg.EndTime);
		}
	}
	/// <summary>
	/// 世界Boss
	/// </summary>
	/// <param name="data"></param>
	private void OnSelectBossCallback(byte[] data)
	{
		Proto_SC_SelectBossBox msg = NetManager.ReadMsg<Proto_SC_SelectBossBox>(data);
		// A box notice only sets the flag, and the panel is opened later by OpenWorldBOSSPanel.
		// Types other than these two are ignored.
		if (msg.Type == "你有箱子")
		{
			isOpenWorldBossPanel = true;
		}
		else if(msg.Type == "箱子结果")
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.WORLD_BOSS, msg);
		}
	}
	public void OpenWorldBOSSPanel()
	{
		// The flag is consumed once: it is cleared even when the panel was already open, so
		// further calls do nothing until another notice arrives.
		if (isOpenWorldBossPanel)
        {
			WorldBOSSPanel panel = UIManager.GetUIPanel<WorldBOSSPanel>();
			if (panel.eUIState != EUIState.Opened)
			{
				panel.Open();
			}
			isOpenWorldBossPanel = false;
		}
	}
	/// <summary>
	/// 秒杀商品
	/// </summary>
	/// <param name="type"></param>
	/// <param name="uid"></param>
	/// <param name="index"></param>
	public void SendSuperSellMsg(string type, string uid, int index = -1)
    {
		// Index carries -1 when the caller passes none.
		Proto_CS_FlashSale msg = new Proto_CS_FlashSale();
		msg.Type = type;
		msg.KUid = uid;
		msg.Index = index;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_FLASHSALE_FUNC, msg);
	}
	/// <summary>
	/// 单独秒杀商品
	/// </summary>
	/// <param name="type"></param>
	/// <param name="uid"></param>
	/// <param name="index"></param>
	public void SendSuperSellSingle(string type, string uid, int index = -1)
    {
		// Identical to SendSuperSellMsg except for the protocol, so its replies are handled by
		// OnSuperSellSingleCallback.
		Proto_CS_FlashSale msg = new Proto_CS_FlashSale();
		msg.Type = type;
		msg.KUid = uid;
		msg.Index = index;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_FLASHLIMIT_FUNC, msg);
	}	
	/// <summary>
	/// 大西瓜的宝箱
	/// </summary>
	/// <param name="type">
	/// 获取数据	
	/// 魔币兑分	
	/// 游戏开始	
	/// 兑换商品
	/// </param>
	/// <param name="uid"></param>
	/// <param name="coinCount"></param>
	/// <param name="exchangeCount"></param>
	/// <param name="exchangeId"></param>
	public void SendFruityBox(string type, string uid, int coinCount = 0, int exchangeCount = 0, int exchangeId = 0, MapField<string, int> bets = null)
	{
		// Numeric fields the caller leaves out are sent as 0.
		Proto_CS_FruityBox msg = new Proto_CS_FruityBox();
		msg.Type = type;
		msg.KUid = uid;
		msg.Coin = coinCount;
		msg.Count = exchangeCount;
		msg.Id = exchangeId;
		// The bets are copied entry by entry into the message's own map; a null argument sends an
		// empty map.
		if (bets != null)
		{
			foreach (KeyValuePair<string, int> iter in bets)
			{
				msg.Bets.Add(iter.Key, iter.Value);
			}
		}
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BOX_FRUITY, msg);
	}
	/// <summary>
	/// 魔兽祭坛
	/// </summary>
	/// <param name="type"></param>
	/// <param name="uid"></param>
	/// <param name="pointIndex"></param>
	/// <param name="petIndex"></param>
	public void SendMonsterSacrifice(string type, string uid, int pointIndex = -1, int petIndex = -1)
    {
		// The two indices default to -1 when not given; replies come back to
		// OnMonsterSacrificeCallback.
		Proto_CS_PetSacrifice msg = new Proto_CS_PetSacrifice();
		msg.Type = type;
		msg.Index1 = pointIndex;
		msg.Index2 = petIndex;
		msg.KUid = uid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_SACRIFICE, msg);
	}

	public void SendDaily(string type, int id = 0)
	{
		// Replies to this protocol are handled by OnDailyExpandCallback, which opens DailyPanel or
		// dispatches DAILY_EXPAND.
		Proto_CS_DailyExpand msg = new Proto_CS_DailyExpand();
		msg.Type = type;
		msg.Id = id;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_DAILY_EXPAND_FUNC, msg);
	}
	public void OpenDaily()
	{
		// Does not open a panel itself; the panel opens when the "列表信息" reply arrives.
		SendDaily("列表信息");
	}

	/// <summary>
	/// 前往活动
	/// </summary>
	/// <param name="id">活动id</param>
	public void SendActivity(string type, string KUid, int id = 0, int activityId = 0, string code = "", int index = 0)
	{
		// Every parameter except type and KUid has a default, so this one method serves many Type
		// values on the activity protocol, including the follow-up request OnActivityCallback
		// sends after the list arrives.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.Id = id;
		msg.ActivityId = activityId;
		msg.Code = code;
		msg.Index = index;
		msg.KUid = KUid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}
	/// <summary>
	/// 勇者试炼
	/// </summary>
	public void SendActivityXY(string type, string kuid, int targetX, int targetY)
    {
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		// The activity id is fixed at 19, and the target coordinates travel in TargetX and
		// TargetY.
		msg.ActivityId = 19;
		msg.KUid = kuid;
		msg.TargetX = targetX;
		msg.TargetY = targetY;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}
	/// <summary>
	/// 七日签到
	/// </summary>
	/// <param name="id">id</param>
	public void SendSevenDay(string type, string kUid, int id)
	{
		// Sent on the 7-day protocol, so the reply is stored by OnSevenDayCallBack.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.Id = id;
		msg.KUid = kUid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_NEWCOMER_7DAY, msg);
	}

	/// <summary>
	/// 打开活动列表
	/// </summary>
	public void OpenActivity(int activeId = -1)
    {
		// The target must be stored before the request goes out, because OnActivityCallback reads
		// it when the list reply arrives; the default -1 selects the first listed activity.
		OpenActivityId = activeId;
		this.SendActivity("活动列表", PlayerDataHolder.SelectPlayerUid);
	}

	/// <summary>
	/// 活动领取
	/// </summary>
	public void SendOpenChest(string uid, string type, int boxId, int times)
	{
		// boxId travels in ActivityId and times travels in Id.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.ActivityId = boxId;
		msg.Id = times;
		msg.KUid = uid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}

	/// <summary>
	/// 怪物回收
	/// </summary>
	/// <param name="type"></param>
	/// <param name="itemId"></param>
	public void SendMonsterBreedMsg(string type, string uid, int itemId = -1)
    {
		// itemId defaults to -1; the reply opens or refreshes InstitutePanel through
		// OnMonsterBreedCallback.
		Proto_CS_MonsterBreed msg = new Proto_CS_MonsterBreed();
		msg.Type = type;
		msg.KUid = uid;
		msg.ItemId = itemId;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MONSTER_BREED_FUNC, msg);
	}
	/// <summary>
	/// 莎莎的太空旅行
	/// </summary>
	/// <param name="type"></param>
	/// <param name="num"></param>
	public void SendSpaceMsg(string type, string uid, int num = 0)
	{
		// The reply goes to OnSpaceCallback.
		Proto_CS_LuckyRockets msg = new Proto_CS_LuckyRockets();
		msg.Type = type;
		msg.KUid = uid;
		msg.Count = num;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_LUCK_ROCKETS, msg);
	}
	private void OnMonsterBreedCallback(byte[] data)
	{
		Proto_SC_MonsterBreed info = NetManager.ReadMsg<Proto_SC_MonsterBreed>(data);
		InstitutePanel panel = UIManager.GetUIPanel<InstitutePanel>();
		// Opens InstitutePanel with the reply when it is closed; otherwise dispatches
		// MONSTER_BREED to the open panel.
		if (panel.eUIState != EUIState.Opened)
		{
			panel.Open(info);
		}
		else
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.MONSTER_BREED, info);
		}
	}
	/// <summary>
	/// 刷新卡仓数据
	/// </summary>
	/// <param name="dict"></param>
	/// <param name="info"></param>
	/// <param name="fullData">// 是否拿到的是完整数据，有时是仓库数据，有时是结果数据，结果数据不能清除之前的</param>
	private void RefreshChestBagData(Dictionary<string, Dictionary<int, Proto_ItemData>> dict, Proto_SC_Activity info, bool fullData)
	{
		Dictionary<int, Proto_ItemData> bagDict;
		// Merges info's bag entries into the entry for info.KUid, creating an empty entry when the
		// uid is new.
		if (dict.ContainsKey(info.KUid) == true)
		{
			bagDict = dict[info.KUid];
			// Earlier contents are dropped only for a full reply with Status 1; result replies
			// never clear them.
			if (info.Status == 1)// 卡牌
			{
				// 货架上都没卡牌了，且不是结果数据
				if (fullData == true)
				{
					bagDict.Clear();
				}
			}
		}
		else
		{
			bagDict = new Dictionary<int, Proto_ItemData>();
			dict.Add(info.KUid, bagDict);
		}

		// For each bag, a null item at an index already present removes that index, and otherwise
		// the item is stored at its index. For example, {0:A, 1:B} merged with bags (1, null) and
		// (2, C) gives {0:A, 2:C}.
		for (int i = 0; i < info.BagInfo.Count; i++)
		{
			Proto_LotteryBag bag = info.BagInfo[i];
			if (bag.Item == null && bagDict.ContainsKey(bag.Index))
			{
				bagDict.Remove(bag.Index);
				continue;
			}

			bagDict[bag.Index] = bag.Item;
		}
	}
	/// <summary>
	/// 取出物品
	/// </summary>
	/// <param name="KUid"></param>
	/// <param name="activityId"></param>
	/// <param name="indexList"></param>
	public void ChestMultiTakeOut(string KUid, int activityId, List<int> indexList)
	{
		// Sends every index in one "批量取出" request. The reply goes through the results branch of
		// OnActivityCallback with fullData false.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.KUid = KUid;
		msg.ActivityId = activityId;
		msg.Type = "批量取出";
		for (int i = 0; i < indexList.Count; i++)
		{
			msg.BoxIndexs.Add(indexList[i]);
		}
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}
	/// <summary>
	/// 取出物品
	/// </summary>
	/// <param name="KUid"></param>
	/// <param name="activityId"></param>
	/// <param name="index"></param>
	public void ChestTakeOut(string KUid, int activityId, int index)
	{
		// Single-index form of ChestMultiTakeOut with the same Type, so its reply is handled the
		// same way.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.KUid = KUid;
		msg.ActivityId = activityId;
		msg.Type = "批量取出";
		msg.BoxIndexs.Add(index);
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}

	/// <summary>
	/// 请求开启宝匣
	/// </summary>
	public void SendLayerBox(string kuid, int single)
	{
		Proto_CS_LayerBox msg = new Proto_CS_LayerBox();
		// The reply goes to OnLayerBoxCallBack, where this same Type string is what makes it show
		// the award panel.
		msg.Type = "开启宝匣";
		msg.Single = single;
		msg.KUid = kuid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_LAYERBOX_FUNC, msg);
	}
	/// <summary>
	/// 请求彩蛋活动
	/// </summary>
	public void SendEasterEgg(string kuid, string type, int index, int nums)
	{
		Proto_CS_EasterEgg msg = new Proto_CS_EasterEgg();
		msg.Type = type;
		msg.Index = index;
		msg.Nums = nums;
		msg.KUid = kuid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_EASTEREGG_FUNC, msg);
	}

	/// <summary>
	/// 世界BOSS排行榜选择箱子
	/// </summary>
	/// <param name="index"></param>
	public void SendWorldBoss(int index)
    {
		// No KUid is set on this request; the reply returns to OnSelectBossCallback.
		Proto_CS_SelectBossBox msg = new Proto_CS_SelectBossBox();
		msg.Type = "选择宝箱";
		msg.Index = index;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_SELECT_BOSS_BOX, msg);
	}
	/// <summary>
	/// 巅峰争霸赛
	/// </summary>
	/// <param name="type"></param>
	/// <param name="activityId"></param>
	/// <param name="kuid"></param>
	/// <param name="teamName"></param>
	/// <param name="id"></param>
	public void SendPVPSkyLadder(string type, int activityId, string kuid, string teamName = "", int num = 0, int id = 0)
    {
		// num is sent in PVPShopNum and id in Shopid, while teamName defaults to empty.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.ActivityId = activityId;
		msg.TeamName = teamName;
		msg.Shopid = id;
		msg.PVPShopNum = num;
		msg.KUid = kuid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}
	/// <summary>
	/// 藏宝秘境
	/// </summary>
	/// <param name="type"></param>
	/// <param name="activityId"></param>
	/// <param name="kuid"></param>
	public void SendTreasureHunt(string type, int activityId, string kuid)
    {
		// Carries only type, activity id and uid on the activity protocol.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.ActivityId = activityId;
		msg.KUid = kuid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}
	/// <summary>
	/// 藏宝秘境祈福
	/// </summary>
	/// <param name="type"></param>
	/// <param name="activityId"></param>
	/// <param name="kuid"></param>
	/// <param name="wishId"></param>
	public void SendTreasureHuntWish(string type, int activityId, string kuid, int wishId)
	{
		// The wish id travels in the shared Id field.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.ActivityId = activityId;
		msg.KUid = kuid;
		msg.Id = wishId;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}
	/// <summary>
	/// 藏宝秘境兑换
	/// </summary>
	/// <param name="type"></param>
	/// <param name="activityId"></param>
	/// <param name="kuid"></param>
	/// <param name="exchangeId"></param>
	public void SendTreasureHuntExchage(string type, int activityId, string kuid, int exchangeId)
    {
		// The exchange id also travels in Id, so Type alone tells the server which treasure-hunt
		// action is meant.
		Proto_CS_Activity msg = new Proto_CS_Activity();
		msg.Type = type;
		msg.ActivityId = activityId;
		msg.KUid = kuid;
		msg.Id = exchangeId;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, msg);
	}


    /// <summary>
    /// 莎莎的五福临门
    /// </summary>
    /// <param name="type"></param>
    /// <param name="uid"></param>
    /// <param name="wishId"></param>
    public void SendFiveBlessing(string type, string uid, int wishId = 0, string code = "")
    {
		// Also called from the verification dialog in OnFiveBlessingCallback with Type "手机验证" and
		// the entered code.
		Proto_CS_FiveCharDraw msg = new Proto_CS_FiveCharDraw();
		msg.Type = type;
		msg.Id = wishId;
		msg.Code = code;
		msg.KUid = uid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_FIVE_CHAR_DRAW_FUNC, msg);
	}

    private  void OnMagicalRuinsCallback(byte[] data)
    {
		Proto_SC_LegacyOfTheLost info = NetManager.ReadMsg<Proto_SC_LegacyOfTheLost>(data);
		// A time reply only dispatches info.Time; other Types open MagicalRuinsPanel or refresh it
		// if it is already open.
		if (info.Type == "活动时间")
        {
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.MagicalRuinsTime, info.Time);
            return;
        }
        MagicalRuinsPanel panel = UIManager.GetUIPanel<MagicalRuinsPanel>();
        if (panel.eUIState == EUIState.Opened)
        {
            OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.MagicalRuins, info);
        }
        else
        {
            panel.Open(info);
        }
    }

	private void OnSpaceCallback(byte[] data)
    {
		Proto_SC_LuckyRockets info = NetManager.ReadMsg<Proto_SC_LuckyRockets>(data);
		// A status reply only dispatches EndTime; other Types open SpaceTravelPanel or refresh it
		// if it is already open.
		if (info.Type == "活动状态")
        {
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SpaceTravelState, info.EndTime);
			return;
        }
		SpaceTravelPanel panel = UIManager.GetUIPanel<SpaceTravelPanel>();
		if (panel.eUIState != EUIState.Opened)
		{
			panel.Open(info);
		}
		else
		{
			OnEvent.Dispatch(ACTIVITY_TYPE_EVENT.SpaceTravel, info);
		}
	}

	public void SendMagicalRuins(string kuid, string type, int minRank = 0, int maxRank = 0)
    {
		// Both rank bounds are sent as 0 when the caller does not give them.
		Proto_CS_LegacyOfTheLost msg = new Proto_CS_LegacyOfTheLost();
		msg.Type = type;
		msg.MinRank = minRank;
		msg.MaxRank = maxRank;
		msg.KUid = kuid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_LEGACYOFTHELOST, msg);
	}

	public void SendShovelTreasure()
    {
		// Always requests "就地挖宝" for MainPlayerUid with Dire 0; no handler for
		// LSSPROTO_SHOVEL_TREASURE is registered in OnInit.
		Proto_CS_ShovelTreasure msg = new Proto_CS_ShovelTreasure();
		msg.Type = "就地挖宝";
		msg.Dire = 0;
		msg.KUid = PlayerDataHolder.MainPlayerUid;
		Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_SHOVEL_TREASURE, msg);
	}
}
