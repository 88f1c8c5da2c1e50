/*
 * Lets the player pick another server line in the current group and switch to it. OnShow sets up a
 * single-column loop grid over PlayerDataHolder.currentServerGroupInfo.Servers; OnInitMessageView
 * supplies the rows, pooling one Com_LineSelect wrapper per row GameObject so recycled rows are
 * bound once and then only refreshed. A row's toggle passes its server through OnClickLink into
 * m_Info, which OnClickSubmit sends as a switch request while a loading screen with a 5 second
 * timeout is shown. The SWITCH_SEVER login event then either commits the new line and logs out or
 * shows the error.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;
using Belteren.Framework.Netcore;

public class LineSelectPanel : UIPanel, IUIGeneral {
	public const string RESPATH = "assets/res/prefabs/ui/panels/lineselectpanel/lineselectpanel.prefab";
	public ReferenceCollector collector; 

	public UnityEngine.UI.Button m_Btn_Background;
	public CustomButton m_Btn_Close;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public UnityEngine.UI.ScrollRect m_URollv_Line;
	public CustomButton m_Btn_Submit;
	private LoopStaggeredGridView m_MessageLoopView;
	/// <summary>
	/// Keyed by the row GameObject's instance ID, not by list index, because the loop view reuses
	/// row objects for different indices.
	/// </summary>
	private Dictionary<int, Com_LineSelect> m_MessagePool;
	GameServerInfo m_Info;
	private ToggleGroup m_ToggleGroup;
	public string GetResPath() {
		return RESPATH;
	}
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)  {
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null) {
			this.InitGeneralObjects(collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector collector)  {
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as UnityEngine.UI.Button;
		m_Btn_Close = objs[1] as CustomButton;
		m_Txt_Title = objs[2] as TMPro.TextMeshProUGUI;
		m_URollv_Line = objs[3] as UnityEngine.UI.ScrollRect;
		m_Btn_Submit = objs[4] as CustomButton;
	}
	public void ClearGeneralObjects()  {
		this.collector = null;
		this.m_Btn_Background = null;
		this.m_Btn_Close = null;
		this.m_Txt_Title = null;
		this.m_URollv_Line = null;
		this.m_Btn_Submit = null;
	}
    public LineSelectPanel() : base(EUILayer.Tip, EUIRepelType.None, EUIRepelType.None) {
	}
	protected override void OnShow() {
		m_Btn_Background.onClick.AddListener(Close);
		m_Btn_Close.onClick.AddListener(Close);
		m_Btn_Submit.onClick.AddListener(OnClickSubmit);

		// All rows share the ToggleGroup on the scroll content, so selecting one row turns the
		// others off.
		m_ToggleGroup = m_URollv_Line.content.GetComponent<ToggleGroup>();
		m_MessagePool = new Dictionary<int, Com_LineSelect>();
		SuperScrollView.GridViewLayoutParam param = new SuperScrollView.GridViewLayoutParam();

		TrustEventHandle(Manager<LoginManager>.Instance.OnEvent.Add(OnEvent));
		param.mPadding1 = 0;
		param.mPadding2 = 0;
		param.mColumnOrRowCount = 1;
		param.mItemWidthOrHeight = 300;
		m_MessageLoopView = m_URollv_Line.GetComponent<LoopStaggeredGridView>();
		m_MessageLoopView.InitListView(10, param, OnInitMessageView);
		// The row count comes from the server list, replacing the count passed to InitListView.
		m_MessageLoopView.SetListItemCount(PlayerDataHolder.currentServerGroupInfo.Servers.Count);
		m_MessageLoopView.RefreshAllShownItem();
	}

	protected override void OnDestroy() {
		foreach (var item in m_MessagePool) {
			item.Value.ClearGeneralObjects();
		}
		m_MessagePool.Clear();
		m_MessagePool = null;
		m_Info = null;
	}

	private LoopStaggeredGridViewItem OnInitMessageView(SuperScrollView.LoopStaggeredGridView loopView, int index) {
		// Returning null for an index outside the server list means no row exists there.
		if (index < 0 || index >= PlayerDataHolder.currentServerGroupInfo.Servers.Count) {
			return null;
		}

		LoopStaggeredGridViewItem item = loopView.NewListViewItem("Com_LineSelect");
		Com_LineSelect t = null;
		var instanceID = item.gameObject.GetInstanceID();
		// On first use of this row object, its wrapper is built once and the row is pinned
		// top-centre; later uses go straight to SetData.
		if (!m_MessagePool.ContainsKey(instanceID)) {
			t = new Com_LineSelect();
			t.InitGeneralObjects(item.gameObject);
			m_MessagePool.Add(instanceID, t);
			item.IsInitHandlerCalled = true;
			item.CachedRectTransform.anchorMin = new Vector2(0.5f, 1f);
			item.CachedRectTransform.anchorMax = new Vector2(0.5f, 1f);
			item.CachedRectTransform.pivot = new Vector2(0.5f, 1f);
		}

		t = m_MessagePool[instanceID];
		t.SetData(PlayerDataHolder.currentServerGroupInfo.Servers[index], m_ToggleGroup, OnClickLink);
		return item;
	}

	void OnClickLink(GameServerInfo info) {
		m_Info = info;
	}

	private void OnClickSubmit() {
		// m_Info stays null until a row's toggle turns on, so submitting with nothing chosen only
		// shows a tip.
		if (m_Info != null) {
			if (m_Info.index != PlayerDataHolder.currentServerInfo.index) {
				// Sends the selected index plus one; for example, the line at index 0 is requested
				// as 1.
				Manager<LoginManager>.Instance.SendSwitchSever(m_Info.index + 1);
				Manager<LoginManager>.Instance.OpenLoading(5, "", OnTimeCallback);
			}
			else {
				Manager<NotifyManager>.Instance.Tip("您已在该线路了哟！");
			}
		}
		else {
			Manager<NotifyManager>.Instance.Tip("您尚未选择线路！");
		}
	}

	void OnTimeCallback() {
		Manager<NotifyManager>.Instance.ShowMessageBox("切换线路超时，是否重试？点击取消将返回登录界面。", "", OnContinueSwitchLine, "", "", MessageBoxType.Confirm, OnCancelSwitchLine);
	}

	/// <summary>
	/// Both timeout choices clear isSwitchRoute. Retrying closes the client with ApplicationQuit
	/// and waits another 5 seconds under the same timeout handler, while cancelling closes it with
	/// ClientReset.
	/// </summary>
	void OnContinueSwitchLine() {
		PlayerDataHolder.isSwitchRoute = false;
		NetworkManager.Client.Close(Belteren.Framework.Netcore.CloseReason.ApplicationQuit);
		Manager<LoginManager>.Instance.OpenLoading(5, "", OnTimeCallback);
	}
	void OnCancelSwitchLine() {
		PlayerDataHolder.isSwitchRoute = false;
		Belteren.Framework.Netcore.NetworkManager.Client.Close(Belteren.Framework.Netcore.CloseReason.ClientReset);
	}
	void OnEvent(LOGIN_TYPE_EVENT type, object _obj) {
		if (type == LOGIN_TYPE_EVENT.SWITCH_SEVER) {
			var info = (Proto_SC_LoginSwitch)_obj;
			if (info.Succ) {
				// On success the selection becomes the current server and is saved under
				// ServerIndex before logout, and the previous server is kept in lastServerInfo.
				Manager<PlayerManager>.Instance.walkSystem.StopMove(true, EWalkError.CustomCancel);
				PlayerDataHolder.lastServerInfo = PlayerDataHolder.currentServerInfo;
				PlayerDataHolder.currentServerInfo = m_Info;
				Manager<LoginManager>.Instance.ServerIndex = m_Info.index;
				PlayerPrefs.SetString("ServerIndex",m_Info.index.ToString());
				PlayerDataHolder.isSwitchRoute = true;

				Manager<LoginManager>.Instance.changeLine = true;
				Manager<LoginManager>.Instance.changeLineTime = TimeManager.GetServerTime();
				Manager<LoginManager>.Instance.SendLogout();
				Close();

			}
			else {
				Manager<NotifyManager>.Instance.Tip(info.Error);
			}
			// Runs for both success and failure, so the loading screen and its timeout end once
			// the reply arrives.
			Manager<LoginManager>.Instance.CloseLoading();
		}
	}

}
