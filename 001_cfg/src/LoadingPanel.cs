/*
 * Keeps a hidden loading overlay on the broadcast layer whose timer, message and callback can be
 * replaced by LoginManager events. Open stores the parameters, opens the panel and hides it at
 * once; OnShow subscribes to login events and starts the timeout unless the delay is -1. LOADING
 * restarts the timer with new parameters and shows the overlay, and CLOSE_LOADING stops the timer
 * and hides it. On timeout, the message is shown as a tip if it is non-empty, the callback is
 * invoked and the overlay is hidden.
 */
using System;

public class LoadingPanel : UIPanel, IUIGeneral {
	public const string RESPATH = "assets/res/prefabs/ui/panels/loadingpanel.prefab";
	public ReferenceCollector collector;

	public string GetResPath()
	{
		return RESPATH;
	}
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			this.InitGeneralObjects(collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
	}
	public void ClearGeneralObjects()
	{
		this.collector = null;
	}

    public LoadingPanel() : base(EUILayer.BoradCast, 0, 0) { }
	/// <summary>
	/// 0 means no pending timer; every path that kills the timer resets it to 0.
	/// </summary>
	private int m_TimeId;
	private float m_DelayTime;
	private string m_Message;
	private Action m_Callback;
	public void Open(float delay, string message, Action _callback) {
		m_Callback = _callback;
		m_DelayTime = delay;
		m_Message = message;
		Open();
		SetHide(true);
	}

	protected override void OnShow() {
		TrustEventHandle(Manager<LoginManager>.Instance.OnEvent.Add(OnEvent));
		if (m_DelayTime != -1) {
			m_TimeId = Timer.AddTimeInvoke(m_DelayTime, OnTimeCallback);
		}
	}

	protected override void OnDestroy() {
		if (m_TimeId != 0) {
			Timer.KillInvoke(m_TimeId);
			m_TimeId = 0;
		}
		m_Message = "";
		m_Callback = null;
	}

	private void OnEvent(LOGIN_TYPE_EVENT type, object _obj) {
		switch (type) {
			case LOGIN_TYPE_EVENT.LOADING:
				var loadData = (LoadIngData)_obj;
				if (m_TimeId != 0) {
					Timer.KillInvoke(m_TimeId);
					m_TimeId = 0;
				}
				this.m_Message = loadData.message;
				this.m_DelayTime = loadData.delay;
				this.m_Callback = loadData._callback;
				// A delay of -1 shows the overlay with no timeout at all.
				if (m_DelayTime != -1) {
					m_TimeId = Timer.AddTimeInvoke(m_DelayTime, OnTimeCallback);
				}
				SetHide(false);
				break;
			case LOGIN_TYPE_EVENT.CLOSE_LOADING:
				if (m_TimeId != 0) {
					Timer.KillInvoke(m_TimeId);
					m_TimeId = 0;
				}
				SetHide(true);
				break;
		}
	}

	void OnTimeCallback() {
		Timer.KillInvoke(m_TimeId);
		m_TimeId = 0;
		if (!string.IsNullOrEmpty(m_Message)) {
			Manager<NotifyManager>.Instance.Tip(m_Message);
		}
		m_Callback?.Invoke();
		SetHide(true);
	}
}
