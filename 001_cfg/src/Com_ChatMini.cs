/*
 * Drives the compact chat strip of the main HUD. It binds widgets from a ReferenceCollector by
 * fixed index, subscribes to chat, battle, minimap, hotfix-update, red-dot and player-data events,
 * and turns those events into visibility changes, list refreshes and tween playback. Chat messages
 * arrive through the chat manager's MESSAGE_MIN_ADD event and are stored in a bounded circular
 * buffer. A staggered loop view renders them lazily, reusing one Com_SystemChatMessage per
 * recycled GameObject. InitGeneralObjects must run first because it fills the fields and then
 * calls OnInit, and ClearGeneralObjects calls OnClear while the event handles still exist.
 * Entering or leaving battle swaps the exploration buttons for the battle or spectator buttons.
 */
using DG.Tweening;
using Hotfix;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using Proto;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
public class Com_ChatMini : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_chatmini.prefab";
	public ReferenceCollector collector;
	public ApplyConfirmPanel m_Com_ApplyConfirm;
	public Com_BulletInput m_Com_Bullet;
	public GameObject m_Obj_Btn;
	public CustomButton m_Btn_Message;
	public CustomButton m_Btn_Mail;
	public CustomButton m_Btn_Action;
	public CustomButton m_Btn_Friend;
	public CustomButton m_Btn_Record;
	public CustomButton m_Btn_Sprint;
	public CustomButton m_Btn_Repare;
	public CustomButton m_Btn_Detail;
	public CustomButton m_Btn_Bullet;
	public GameObject m_Obj_BulletBgOpen;
	public GameObject m_Obj_BulletBgClose;
	public CustomButton m_Btn_SpeedUp;
	public CustomButton m_Btn_Gm;
	public Com_DownloadBtn m_Com_DownloadBtn;
	public CustomButton m_Btn_Nearby;
	public CustomButton m_Btn_Navigation;
	public CustomButton m_Btn_Stretch;
	public CustomButton m_Btn_Setting;
	public ScrollRect m_URollv_Mini;
	public Com_Maps m_Com_Maps;
	public GameObject m_Obj_Emoj;
	public Button m_Btn_CloseEmoj;
	public LoopGridScroll m_GRoll_Emoj;
	/// <summary>
	/// Tweens are built once in OnInit with auto-kill off so they can be replayed in either
	/// direction; their isBackwards flag doubles as the collapsed or hidden state.
	/// </summary>
	public Tween PanelTween;
	public Tween SizePanelTween;
	public Tween m_EmojTweener;
	MEventHandle m_Mevent;
	MEventHandle m_RedPointMevent;
	/// <summary>
	/// History shown in the mini list, bounded by ChatManager.MaxMessages; the loop view's item
	/// count is set from its Count after each add.
	/// </summary>
	CircularBuffer<ChatMessageInfo> m_MiniInfos;
	/// <summary>
	/// One message controller per list item GameObject, keyed by instance id, so recycled items
	/// keep their controller instead of binding again.
	/// </summary>
	Dictionary<int, Com_SystemChatMessage> m_MessagePool;
	LoopStaggeredGridView m_MessageLoopView;
	GameObject m_RunStatus;
	GameObject m_SpeedUp;
	Image m_Img_Stretch;
	MEventHandle m_Mevent1;
	MEventHandle m_MeventGame;
	MEventHandle m_battelEvent;
	MEventHandle m_UpdataEvent;
	MEventHandle m_OnChangeMainPlayer;
	/// <summary>
	/// Set by refreshDownBtnState; while false, each hotfix state change re-evaluates whether the
	/// download button should appear.
	/// </summary>
	bool downBtnActive = false;
	/// <summary>
	/// Emoji cell controllers keyed the same way; while it is empty, ShowBattleWatchEmoj loads the
	/// emoji grid.
	/// </summary>
	Dictionary<int, Com_Emoji> m_EmojiPool;
	/// <summary>
	/// Runs at the end of InitGeneralObjects, after all widget fields are assigned, since almost
	/// every line here dereferences one of them.
	/// </summary>
	void OnInit()
	{
		m_MeventGame = SingletonExt<EventCenter>.Instance.EnrerGame.Add(OnEnrerGame);
		m_Mevent1 = Manager<MiniMapManager>.Instance.OnEvent.Add(OnMapMinEvent);
		m_battelEvent = Manager<BattleManager>.Instance.OnEvent.Add(OnBatteStateEvent);
		m_UpdataEvent = Manager<HotfixUpdateManager>.Instance.StateChangeEvent.Add(OnUpdataResource);
		GridViewLayoutParam param = new GridViewLayoutParam
		{
			mPadding1 = 0f,
			mPadding2 = 0f,
			mColumnOrRowCount = 1,
			mItemWidthOrHeight = 300
		};
		m_MessageLoopView = m_URollv_Mini.GetComponent<LoopStaggeredGridView>();
		// SuperScrollView takes MaxMessages as the starting item count even though the buffer is
		// still empty; OnInitMessageView returns null for indices the buffer does not hold yet.
		m_MessageLoopView.InitListView(Manager<ChatManager>.Instance.MaxMessages, param, OnInitMessageView);
		m_MessagePool = new Dictionary<int, Com_SystemChatMessage>();
		m_EmojiPool = new Dictionary<int, Com_Emoji>();
		m_MiniInfos = new CircularBuffer<ChatMessageInfo>(Manager<ChatManager>.Instance.MaxMessages);
		m_Mevent = Manager<ChatManager>.Instance.OnEvent.Add(OnEvent);
		m_RedPointMevent = Manager<RedDotManager>.Instance.ChatRedPointEvent.Add(OnRedPointEvent);
		RectTransform miniChat = this.collector.GetComponent<RectTransform>();
		Manager<ChatManager>.Instance.MiniChatPanel = miniChat;
		// Slides the panel to anchored x -870 over 0.05s on unscaled time; pausing and then
		// playing backwards from the start leaves it in place with isBackwards set.
		PanelTween = miniChat.DOAnchorPosX(-870, 0.05f).SetAutoKill(false).SetUpdate(true).SetEase(Ease.Linear).Pause();
		PanelTween.PlayBackwards();
		// The forward end is a height of 240 with the current width kept; the backwards state is
		// read as "collapsed" by OnClickStretch and OnClickAction.
		SizePanelTween = this.collector.GetComponent<RectTransform>().DOSizeDelta(new Vector2(miniChat.sizeDelta.x, 240), 0.05f).SetAutoKill(false).SetEase(Ease.Unset).Pause();
		SizePanelTween.PlayBackwards();
		// Emoji panel slides to anchored y 32 when played forward; it starts backwards, so it
		// stays hidden.
		m_EmojTweener = this.m_Obj_Emoj.transform.rectTransform().DOAnchorPosY(32, 0.1f).SetAutoKill(false).SetUpdate(true).SetEase(Ease.Linear).Pause();
		m_EmojTweener.PlayBackwards();
		m_GRoll_Emoj.OnCellValid = this.OnLoadEmoj;
		m_Btn_Action.onClick.AddListener(OnClickAction);
		m_Btn_Message.onClick.AddListener(OnClickMessage);
		m_Btn_Sprint.onClick.AddListener(OnClickSprint);
		m_Btn_Setting.onClick.AddListener(OnClickSetting);
		m_Btn_Stretch.onClick.AddListener(OnClickStretch);
		m_Btn_Nearby.onClick.AddListener(OnClickNearby);
		m_Btn_Record.onClick.AddListener(OnClickRecord);
		m_Btn_Repare.onClick.AddListener(OnClickRepare);
		m_Btn_Detail.onClick.AddListener(OnClickDetail);
		m_Btn_Friend.onClick.AddListener(OnClickFriend);
		m_Btn_SpeedUp.onClick.AddListener(OnClickSpeedUp);
		m_Btn_CloseEmoj.onClick.AddListener(OnClickCloseEmoj);
		m_Btn_Bullet.onClick.AddListener(OnClickBulletBtn);
		m_Img_Stretch = m_Btn_Stretch.GetComponent<Image>();
		m_Btn_Gm.onClick.AddListener(OnClickGm);
		// The child named "end" under each button acts as its on/off indicator.
		m_RunStatus = this.m_Btn_Sprint.transform.Find("end").gameObject;
		m_SpeedUp = this.m_Btn_SpeedUp.transform.Find("end").gameObject;
		// Static event; OnClear must unsubscribe it, or the delegate keeps this instance reachable
		// and keeps calling into cleared fields.
		PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
		m_Btn_Navigation.onClick.AddListener(OnClickNavigation);
		m_Btn_Mail.onClick.AddListener(() =>
		{
			UIManager.GetUIPanel<MailPanel>().Open(PlayerDataHolder.SelectPlayerUid);
		});
		m_Com_DownloadBtn.collector.GetComponent<Button>().onClick.AddListener(() =>
		{
			UIManager.GetUIPanel<DownloadResPanel>().Open(PlayerDataHolder.MainPlayerUid);
		});
		refreshDownBtnState();
		// A missing key defaults to 1; only the values 1 and 0 light one of the two backgrounds,
		// so any other stored value leaves both hidden.
		var bulletSwitch = PlayerPrefs.HasKey("BulletSwitch") ? PlayerPrefs.GetInt("BulletSwitch") : 1;
		m_Obj_BulletBgOpen.SetActive(bulletSwitch == 1);
		m_Obj_BulletBgClose.SetActive(bulletSwitch == 0);
	}
	/// <summary>
	/// Undoes the event subscriptions made in OnInit, releases pooled item controllers and kills
	/// the tweens, which were created with auto-kill off.
	/// </summary>
	void OnClear()
	{
		SingletonExt<EventCenter>.Instance.EnrerGame.Remove(m_MeventGame);
		m_MeventGame = null;
		m_Img_Stretch = null;
		Manager<BattleManager>.Instance.OnEvent.Remove(m_battelEvent);
		PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
		// Each pooled controller is released before the map is dropped, so the items it bound let
		// go of their references.
		foreach (var pool in m_MessagePool)
		{
			pool.Value.ClearGeneralObjects();
		}
		m_MessagePool.Clear();
		m_MessagePool = null;
		m_MiniInfos = null;
		PanelTween.Kill();
		PanelTween = null;
		SizePanelTween.Kill();
		SizePanelTween = null;
		m_EmojTweener.Kill();
		m_EmojTweener = null;
		Manager<ChatManager>.Instance.OnEvent.Remove(m_Mevent);
		m_Mevent = null;
		m_RunStatus = null;
		m_MessageLoopView = null;
		Manager<RedDotManager>.Instance.ChatRedPointEvent.Remove(m_RedPointMevent);
		m_RedPointMevent = null;
		Manager<MiniMapManager>.Instance.OnEvent.Remove(m_Mevent1);
		m_Mevent1 = null;
		Manager<HotfixUpdateManager>.Instance.StateChangeEvent.Remove(m_UpdataEvent);
		Manager<RoleManager>.Instance.OnEvent.Remove(m_OnChangeMainPlayer);
		m_UpdataEvent = null;
		m_OnChangeMainPlayer = null;
		foreach (var pool in m_EmojiPool)
		{
			pool.Value.ClearGeneralObjects();
		}
		m_EmojiPool.Clear();
		m_EmojiPool = null;
		this.m_GRoll_Emoj.Destroy();
	}
	public string GetResPath()
	{
		return RESPATH;
	}
	/// <summary>
	/// Does nothing when the object has no ReferenceCollector.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
		if (refer != null)
			InitGeneralObjects(refer);
	}
	/// <summary>
	/// ReferenceMap indices 0 to 25 must follow the prefab's reference order; an entry of the wrong
	/// type becomes null through the as casts. Sub-components are bound from their ExportUI entries
	/// before OnInit runs.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		m_Com_ApplyConfirm = new ApplyConfirmPanel();
		m_Com_ApplyConfirm.InitGeneralObjects(objs[0] as ExportUI);
		m_Com_Bullet = new Com_BulletInput();
		m_Com_Bullet.InitGeneralObjects(objs[1] as ExportUI);
		m_Obj_Btn = objs[2] as GameObject;
		m_Btn_Message = objs[3] as CustomButton;
		m_Btn_Mail = objs[4] as CustomButton;
		m_Btn_Action = objs[5] as CustomButton;
		m_Btn_Friend = objs[6] as CustomButton;
		m_Btn_Record = objs[7] as CustomButton;
		m_Btn_Sprint = objs[8] as CustomButton;
		m_Btn_Repare = objs[9] as CustomButton;
		m_Btn_Detail = objs[10] as CustomButton;
		m_Btn_Bullet = objs[11] as CustomButton;
		m_Obj_BulletBgOpen = objs[12] as GameObject;
		m_Obj_BulletBgClose = objs[13] as GameObject;
		m_Btn_SpeedUp = objs[14] as CustomButton;
		m_Btn_Gm = objs[15] as CustomButton;
		m_Com_DownloadBtn = new Com_DownloadBtn();
		m_Com_DownloadBtn.InitGeneralObjects(objs[16] as ExportUI);
		m_Btn_Nearby = objs[17] as CustomButton;
		m_Btn_Navigation = objs[18] as CustomButton;
		m_Btn_Stretch = objs[19] as CustomButton;
		m_Btn_Setting = objs[20] as CustomButton;
		m_URollv_Mini = objs[21] as ScrollRect;
		m_Com_Maps = new Com_Maps();
		m_Com_Maps.InitGeneralObjects(objs[22] as ExportUI);
		m_Obj_Emoj = objs[23] as GameObject;
		m_Btn_CloseEmoj = objs[24] as Button;
		m_GRoll_Emoj = objs[25] as LoopGridScroll;
		OnInit();
	}
	/// <summary>
	/// OnClear runs first while the managers' handles and widgets still exist, then child
	/// components are cleared and fields nulled.
	/// </summary>
	public void ClearGeneralObjects()
	{
		OnClear();
		this.collector = null;
		m_Com_ApplyConfirm.ClearGeneralObjects();
		m_Com_ApplyConfirm = null;
		m_Com_Bullet.ClearGeneralObjects();
		m_Com_Bullet = null;
		m_Obj_Btn = null;
		m_Btn_Message = null;
		m_Btn_Mail = null;
		m_Btn_Action = null;
		m_Btn_Friend = null;
		m_Btn_Record = null;
		m_Btn_Sprint = null;
		m_Btn_Repare = null;
		m_Btn_Detail = null;
		m_Btn_Bullet = null;
		m_Obj_BulletBgOpen = null;
		m_Obj_BulletBgClose = null;
		m_Btn_SpeedUp = null;
		m_Btn_Gm = null;
		m_Com_DownloadBtn.ClearGeneralObjects();
		m_Com_DownloadBtn = null;
		m_Btn_Nearby = null;
		m_Btn_Navigation = null;
		m_Btn_Stretch = null;
		m_Btn_Setting = null;
		m_URollv_Mini = null;
		m_Com_Maps.ClearGeneralObjects();
		m_Com_Maps = null;
		m_Obj_Emoj = null;
		m_Btn_CloseEmoj = null;
		m_GRoll_Emoj = null;
	}
	void OnEnrerGame(ENRER_GAME_TYPE type)
	{
		// Only the BACK entry type re-checks the download button.
		if (type == ENRER_GAME_TYPE.BACK)
		{
			refreshDownBtnState();
		}
	}
	void OnMapMinEvent(MINI_MAP_TYPE_EVENT type, object _obj)
	{
		if (type == MINI_MAP_TYPE_EVENT.MAP_PLAYER_FLOOR)
		{
			// The event payload for this type is a boxed int floor number.
			int floor = (int)_obj;
			this.SetMapFloor(floor, MapManager.instance.currentFloorName);
		}
	}
	// 设置地图楼层
	private void SetMapFloor(int floor, string mapName)
	{
		// The navigation button appears only for floors MiniMapManager has map info for; the maps
		// component is hidden in both cases.
		if (Manager<MiniMapManager>.Instance.MapInfoDic.ContainsKey(floor))
		{
			m_Btn_Navigation.gameObject.SetActive(true);
			m_Com_Maps.SetData(floor);
		}
		else
		{
			m_Btn_Navigation.gameObject.SetActive(false);
		}
		m_Com_Maps.SetVisible(false);
	}
	void OnClickNavigation()
	{
		m_Com_Maps.Open();
	}
	protected void OnPlayerDataChanged(string uid)
	{
		// Changes to other players' data are ignored.
		if (uid == PlayerDataHolder.MainPlayerUid)
		{
			var playerData = PlayerDataHolder.playerData;
			// A gmMode of exactly 999 hides the GM button; any other value shows it.
			if (playerData.gmMode == 999)
			{
				m_Btn_Gm.gameObject.SetActive(false);
			}
			else
			{
				m_Btn_Gm.gameObject.SetActive(true);
			}
			// Same walkSpeed above 100 test that OnClickSprint uses to decide which way to toggle.
			m_RunStatus.SetActive(playerData.walkSpeed > 100);
			// The download button is hidden only when downloadResAward is 1 and no asset is
			// missing.
			if (playerData.downloadResAward == 1 && !ResourceManager.Instance.HaveAssetMissing)
			{
				m_Com_DownloadBtn.collector.gameObject.SetActive(false);
			}
			else
			{
				m_Com_DownloadBtn.collector.gameObject.SetActive(true);
			}
			m_SpeedUp.SetActive(playerData.SpeedUp);
		}
	}
	void OnEvent(CHAT_TYPE_EVENT type, object _obj)
	{
		switch (type)
		{
			case CHAT_TYPE_EVENT.MINI_MESSAGE_RESIZE_END:
				m_MessageLoopView.RefreshAllShownItem();
				break;
			// Friend-channel messages are left out of the mini list; for the rest the list count
			// is updated before the visible items are redrawn.
			case CHAT_TYPE_EVENT.MESSAGE_MIN_ADD:
				var miniInfo = (ChatMessageInfo)_obj;
				if (miniInfo.talk.Channel != PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND)
				{
					m_MiniInfos.Add(miniInfo);
					m_MessageLoopView.SetListItemCount(m_MiniInfos.Count);
					m_MessageLoopView.RefreshAllShownItem();
				}
				break;
			case CHAT_TYPE_EVENT.SPRINT_STATUS:
				m_RunStatus.SetActive((bool)_obj);
				break;
			case CHAT_TYPE_EVENT.SHOW_BATTLEWATCH_EMOJ_UI:
				bool show = (bool)_obj;
				ShowBattleWatchEmoj(show);
				break;
		}
	}
	// 表情/动作
	void OnClickAction()
	{
		// Passes 0 while the panel is collapsed (size tween backwards) and 1 while it is expanded.
		UIManager.GetUIPanel<ActionPanel>().Open(SizePanelTween.isBackwards ? 0 : 1);
	}
	// 还原/最大化回放打开非小窗聊天
	void OnClickMessage()
	{
		Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.OPEN_MESSAGE);
	}
	void OnClickSprint()
	{
		// Toggles running: sends 0 when walkSpeed is above 100, otherwise 1.
		Manager<ChatManager>.Instance.SendRun(PlayerDataHolder.playerData.walkSpeed > 100 ? 0 : 1);
	}
	void OnClickSetting()
	{
		UIManager.GetUIPanel<channelSetupPanel>().Open();
	}
	void OnClickGm()
	{
		UIManager.GetUIPanel<GMToolsPanel>().Open();
	}
	void OnClickStretch()
	{
		// Not backwards means expanded, so this branch collapses the panel, shows the unfold icon
		// and sets the task panel height to 332.1. The other branch expands, shows the shrink icon
		// and uses 275.1.
		if (!SizePanelTween.isBackwards)
		{
			SizePanelTween.PlayBackwards();
			m_Img_Stretch.LoadSpriteFromProject("assets/res/art/ui/atlastex/toolbar/btn_unfold01.png");
			var chatRect = Manager<TaskManager>.Instance.TaskRect;
			if (chatRect != null)
			{
				chatRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 332.1f);
			}
		}
		else
		{
			SizePanelTween.PlayForward();
			m_Img_Stretch.LoadSpriteFromProject("assets/res/art/ui/atlastex/toolbar/btn_shrink01.png");
			RectTransform chatRect = Manager<TaskManager>.Instance.TaskRect;
			if (chatRect != null)
			{
				chatRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 275.1f);
			}
		}
		// The visible area changed, so shown items are laid out again.
		m_MessageLoopView.RefreshAllShownItem();
	}
	/// <summary>
	/// Returns null for an index outside the buffer or after OnClear has nulled it. Items come from
	/// the prefab named "Com_SystemChatMessage", and data is bound again on every call because a
	/// recycled item may show a different message.
	/// </summary>
	LoopStaggeredGridViewItem OnInitMessageView(LoopStaggeredGridView loopView, int index)
	{
		if (m_MiniInfos == null || index < 0 || index >= m_MiniInfos.Count)
		{
			return null;
		}
		ChatMessageInfo info = m_MiniInfos.Get(index);
		LoopStaggeredGridViewItem item = loopView.NewListViewItem("Com_SystemChatMessage");
		Com_SystemChatMessage pool;
		int instanceId = item.gameObject.GetInstanceID();
		if (!m_MessagePool.ContainsKey(instanceId))
		{
			pool = new Com_SystemChatMessage();
			pool.InitGeneralObjects(item.gameObject);
			m_MessagePool.Add(instanceId, pool);
			// Marks the item as initialised, then anchors it bottom-stretched with a bottom-left
			// pivot; this runs only the first time a GameObject is seen.
			item.IsInitHandlerCalled = true;
			item.CachedRectTransform.anchorMin = new Vector2(0, 0);
			item.CachedRectTransform.anchorMax = new Vector2(1, 0);
			item.CachedRectTransform.pivot = new Vector2(0, 0);
		}
		pool = m_MessagePool[instanceId];
		pool.SetData(info, index);
		return item;
	}
	// 组队操作
	void OnClickNearby()
	{
		UIManager.GetUIPanel<NearbyPanel>().Open();
	}
	// 回城
	void OnClickRecord()
	{
		// A party member who is not the leader gets a tip and nothing is sent; everyone else
		// confirms in a message box before SendMenu runs.
		if (Manager<PlayerManager>.Instance.playerEntity.IsParty() && !Manager<PlayerManager>.Instance.playerEntity.IsLeader())
		{
			Manager<NotifyManager>.Instance.Tip("队员状态下无法操作哟");
			return;
		}

		Manager<NotifyManager>.Instance.ShowMessageBox("确定要回到法兰城吗？\n可以组队或者单人哟！", "", () =>
		{
			Manager<RoleManager>.Instance.SendMenu(3, "-1", "", "");
		});
	}
	// 修复战斗
	void OnClickRepare()
	{
		// The confirmation appears only while repairBattle is above zero; at zero a limit tip is
		// shown instead.
		if (PlayerDataHolder.playerData.repairBattle > 0)
		{
			Manager<NotifyManager>.Instance.ShowMessageBox("您确定要修复战斗吗？", "", () =>
			{
				Manager<BattleRelpayManager>.Instance.RepareBattle();
			});

		}
		else
		{
			Manager<NotifyManager>.Instance.Tip("今日修复战斗次数已达上限");
		}
	}
	// 伤害详情
	void OnClickDetail()
	{
		// Flips the flag, then pushes max and current HP/MP to each battle role's world UI again
		// so the display switches at once.
		Manager<BattleManager>.Instance.IsShowHPMPDetail = !Manager<BattleManager>.Instance.IsShowHPMPDetail;
		foreach (var r in BattleRoleContainer.BattleRoleDic.Values)
		{
			r.WorldUI.SetMaxHp(r.RoleData.Char.MaxHp);
			r.WorldUI.SetMaxMp(r.RoleData.Char.MaxMp);
			r.WorldUI.SetHp(r.RoleData.Char.Hp, Manager<BattleManager>.Instance.IsPlayerSide(r.Side));
			r.WorldUI.SetMp(r.RoleData.Char.Mp, Manager<BattleManager>.Instance.IsPlayerSide(r.Side));
		}
	}
	// 打开关闭自己的好友列表
	void OnClickFriend()
	{
		UIManager.GetUIPanel<FriendPanel>().Open(null, "");
	}
	// 加速切换
	void OnClickSpeedUp()
	{
		var speedUp = PlayerDataHolder.playerData.SpeedUp;
		// The command text comes from the current state: "关闭加速" (turn off) when SpeedUp is on,
		// "开启加速" (turn on) otherwise.
		var gmCommand = speedUp ? "关闭加速" : "开启加速";
		Manager<RoleManager>.Instance.SendSetSpeedFlg(gmCommand, PlayerDataHolder.MainPlayerUid);
	}
	void OnRedPointEvent(CHAT_REDPOINT_TYPE type)
	{
		if (type == CHAT_REDPOINT_TYPE.FRIEND)
		{
			// The friend dot follows RedDotManager directly; the mail dot below turns on if any
			// collection in mailRedPointStatus has entries.
			var flag = Manager<RedDotManager>.Instance.ShowFriendRedDot();
			m_Btn_Friend.transform.Find("dot").gameObject.SetActive(flag);
		}
		else if (type == CHAT_REDPOINT_TYPE.MAIL)
		{
			var flagType = Manager<RedDotManager>.Instance.mailRedPointStatus;
			bool flag = false;
			foreach (var item in flagType.Values)
			{
				if (item.Count > 0)
				{
					flag = true;
					break;
				}
			}
			m_Btn_Mail.transform.Find("dot").gameObject.SetActive(flag);
		}
	}

	/// <summary>
	/// The owner must call this each frame for the maps component to update.
	/// </summary>
	public void OnUpdate()
	{
		m_Com_Maps.OnUpdate();
	}
	void OnUpdataResource(HotfixUpdateState state)
	{
		// refreshDownBtnState sets downBtnActive to true before calling back into this method, so
		// the nested call skips this branch and does not recurse again.
		if (!downBtnActive)
		{
			refreshDownBtnState();
		}
		m_Com_DownloadBtn.m_Img_Slid.fillAmount = state.CurProgress;
		// Play icon by default; the pause icon replaces it while downloading or paused, and
		// Complete forces the fill to 1 whatever the reported progress.
		m_Com_DownloadBtn.m_Img_Pause.gameObject.SetActive(false);
		m_Com_DownloadBtn.m_Img_Play.gameObject.SetActive(true);
		if (state.State == EInnerUpdateState.DownLoading || state.State == EInnerUpdateState.PauseDownLoading)
		{
			m_Com_DownloadBtn.m_Img_Pause.gameObject.SetActive(true);
			m_Com_DownloadBtn.m_Img_Play.gameObject.SetActive(false);
		}
		else if (state.State == EInnerUpdateState.Complete)
		{
			m_Com_DownloadBtn.m_Img_Slid.fillAmount = 1;
		}
	}
	private void refreshDownBtnState()
	{
		// Shows the button when the main player exists and either assets are missing or
		// downloadResAward is 0, then syncs it with the current update state; with no player it is
		// hidden.
		var player = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.MainPlayerUid);
		if (player != null)
		{
			if (ResourceManager.Instance.HaveAssetMissing || player.downloadResAward == 0)
			{
				downBtnActive = true;
				m_Com_DownloadBtn.collector.gameObject.SetActive(true);
				OnUpdataResource(Manager<HotfixUpdateManager>.Instance.curState);
				return;
			}
		}
		downBtnActive = false;
		m_Com_DownloadBtn.collector.gameObject.SetActive(false);
	}

	void OnBatteStateEvent(BATTLE_TYPE_EVENT rType, object obj)
	{
		// Only battle entry and exit change the buttons; other battle events are ignored.
		switch (rType)
		{
			case BATTLE_TYPE_EVENT.ENTER_BATTEL:
				CloseButtons();
				break;
			case BATTLE_TYPE_EVENT.OUT_BATTEL:
				OpenButtons();
				break;
		}
	}

	/// <summary>
	/// Restores the exploration buttons and hides all battle-only controls and the emoji panel,
	/// since CloseButtons never hides them itself.
	/// </summary>
	void OpenButtons()
	{
		m_Btn_Action.gameObject.SetActive(true);
		m_Btn_Nearby.gameObject.SetActive(true);
		m_Btn_Record.gameObject.SetActive(true);
		m_Btn_Sprint.gameObject.SetActive(true);
		m_Btn_Navigation.gameObject.SetActive(true);

		m_Btn_Repare.gameObject.SetActive(false);
		m_Btn_Detail.gameObject.SetActive(false);
		m_Com_Bullet.collector.gameObject.SetActive(false);
		m_Btn_Bullet.gameObject.SetActive(false);
		m_Btn_SpeedUp.gameObject.SetActive(false);
		ShowBattleWatchEmoj(false);
	}

	void CloseButtons()
	{
		m_Btn_Action.gameObject.SetActive(false);
		m_Btn_Nearby.gameObject.SetActive(false);
		m_Btn_Record.gameObject.SetActive(false);
		m_Btn_Sprint.gameObject.SetActive(false);
		m_Btn_Navigation.gameObject.SetActive(false);

		// Ordinary battles get repair, detail and speed-up; PVP_WATCH and WATCH get the bullet
		// input and toggle; REPLAY_BATTLE gets neither group.
		if (BattleDataHolder.battleModeFlag != BATTLE_TYPE.PVP_WATCH
		&& BattleDataHolder.battleModeFlag != BATTLE_TYPE.WATCH
		&& BattleDataHolder.battleModeFlag != BATTLE_TYPE.REPLAY_BATTLE)
		{
			m_Btn_Repare.gameObject.SetActive(true);
			m_Btn_Detail.gameObject.SetActive(true);
			m_Btn_SpeedUp.gameObject.SetActive(true);
		}
		else
		{
			if (BattleDataHolder.battleModeFlag == BATTLE_TYPE.PVP_WATCH ||
				BattleDataHolder.battleModeFlag == BATTLE_TYPE.WATCH)
			{
				m_Com_Bullet.collector.gameObject.SetActive(true);
				m_Btn_Bullet.gameObject.SetActive(true);
			}
		}
	}

	public void RefreshShowMessage()
	{
		m_MessageLoopView.RefreshAllShownItem();
	}

	void ShowBattleWatchEmoj(bool show)
	{
		// The grid is loaded with one cell per sprite glyph in the emoji asset; because the pool
		// fills only through OnLoadEmoj, the load repeats on each call until a cell has been
		// bound.
		if (m_EmojiPool.Count <= 0)
		{
			m_GRoll_Emoj.Load(Manager<ChatManager>.Instance.EmojiAsset.spriteGlyphTable.Count, 0);
		}

		// The tween is replayed only when the requested state differs from the current one, so
		// repeated calls do not restart it.
		if (show && m_EmojTweener.isBackwards)
		{
			m_EmojTweener.PlayForward();
		}
		else if (!show && !m_EmojTweener.isBackwards)
		{
			m_EmojTweener.PlayBackwards();
		}
	}

	/// <summary>
	/// 战报表情加载
	/// </summary>
	void OnLoadEmoj(int index, GameObject obj)
	{
		// Grid cells are pooled by GameObject instance id, like the chat items.
		Com_Emoji pool;
		int instanceId = obj.GetInstanceID();
		if (!m_EmojiPool.ContainsKey(instanceId))
		{
			pool = new Com_Emoji();
			pool.InitGeneralObjects(obj);
			m_EmojiPool.Add(instanceId, pool);
		}

		// Each bind passes AddEmojiToBullet, so picking an emoji appends its text to the bullet
		// input.
		m_EmojiPool[instanceId].SetData(index, AddEmojiToBullet);
	}

	void AddEmojiToBullet(string msg)
	{
		m_Com_Bullet.AddEmoj(msg);
	}

	void OnClickCloseEmoj()
	{
		ShowBattleWatchEmoj(false);
	}

	void OnClickBulletBtn()
	{
		// The value 1 becomes 0 and any other value becomes 1; the new value is stored, dispatched
		// to chat listeners and mirrored in the two backgrounds.
		var flag = Manager<BattleWatchManager>.Instance.BulletSwitch == 1 ? 0 : 1;
		Manager<BattleWatchManager>.Instance.BulletSwitch = flag;
		Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.SHOW_BATTLEBULLET, flag);
		this.m_Obj_BulletBgOpen.SetActive(flag == 1);
		this.m_Obj_BulletBgClose.SetActive(flag == 0);
	}
}
