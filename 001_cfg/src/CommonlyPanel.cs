/*
 * Runs a pop-up panel of six action buttons whose labels and colours reflect the battle, encounter
 * and clock-in state at the moment it is shown. InitGeneralObjects binds the window and buttons
 * from ReferenceMap slots 0 to 6. OnShow wires the click listeners, subscribes to screen-effect
 * events and computes the labels, and OnClickBtns dispatches each press by button index. A left
 * press outside the window, detected in Update, starts a timer that closes the panel after
 * GlobalDefine.HideTime; Open(int) is ignored while that close is pending. OnDestroy kills the
 * timer and resets the pending flag.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using CellEvent;
using System;
using TMPro;

public class CommonlyPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/commonlypanel.prefab";
	public ReferenceCollector collector;
	public GameObject m_Obj_Window;
	public CustomButton m_Btn_Lock;
	public CustomButton m_Btn_OfflineAttact;
	public CustomButton m_Btn_Encounter;
	public CustomButton m_Btn_Clockin;
	public CustomButton m_Btn_Record;
	public CustomButton m_Btn_Signout;
	/// <summary>
	/// Buttons in click-index order, built in OnShow; a button's position here is the value
	/// OnClickBtns receives.
	/// </summary>
	private Button[] m_Buttons;
	/// <summary>
	/// Run once from OnDestroy, and only if a battle is in progress at that moment; it is cleared
	/// after running.
	/// </summary>
	public Action OnHideAction;
	/// <summary>
	/// True from an outside press until the close timer fires or the panel is destroyed; while
	/// true, Open(int) does nothing.
	/// </summary>
	private bool m_IsHideFlag;
	/// <summary>
	/// Id of the pending close timer; 0 means no timer is pending.
	/// </summary>
	private int m_TimeId;
	public string GetResPath()
	{
		return RESPATH;
	}
	
	public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }

	/// <summary>
	/// Slots 0 to 6 must hold the window GameObject followed by the six buttons in the order below.
	/// No listeners are added here; OnShow adds them.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		m_Obj_Window = objs[0] as GameObject;
		m_Btn_Lock = objs[1] as CustomButton;
		m_Btn_OfflineAttact = objs[2] as CustomButton;
		m_Btn_Encounter = objs[3] as CustomButton;
		m_Btn_Clockin = objs[4] as CustomButton;
		m_Btn_Record = objs[5] as CustomButton;
		m_Btn_Signout = objs[6] as CustomButton;
	}
	public void ClearGeneralObjects()
	{
		this.collector = null;
		m_Obj_Window = null;
		m_Btn_Lock = null;
		m_Btn_OfflineAttact = null;
		m_Btn_Encounter = null;
		m_Btn_Clockin = null;
		m_Btn_Record = null;
		m_Btn_Signout = null;
	}
    #region Template method
    public CommonlyPanel() : base(EUILayer.Panel, EUIRepelType.Nothing, EUIRepelType.Nothing,0) { }
        /// <summary>
        /// The int argument is not read. The method returns early while an outside-press close is
        /// pending, and skips Open when the panel is already open.
        /// </summary>
        public void Open(int a)
        {
           
            if (m_IsHideFlag)
                return;
            if(eUIState != EUIState.Open)
            Open();
        }
    
    
        protected override void OnShow()
        {
        // Closes the panel on certain screen-effect events; see OnScreenEffectEvent.
        TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent));
        m_Buttons = new Button[6] { m_Btn_Lock, m_Btn_OfflineAttact, m_Btn_Encounter, m_Btn_Clockin, m_Btn_Record, m_Btn_Signout };
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            // C# shares one for-loop variable across iterations, so capturing i directly would
            // make every button pass 6. That value falls to the default case and only closes the
            // panel.
            int index = i;
            m_Buttons[i].onClick.AddListener(() => { OnClickBtns(index); });
        }
        // OnClickBtns refuses the buttons at indices 1, 3 and 4 during battle, so their titles
        // turn red while in battle and white otherwise.
        if (BattleDataHolder.IsInBattle)
        {
            m_Btn_OfflineAttact.Title.color = new Color(1, 0, 0);
            m_Btn_Clockin.Title.color = new Color(1, 0, 0);
            m_Btn_Record.Title.color = new Color(1, 0, 0);
        }
        else
        {
            m_Btn_OfflineAttact.Title.color = Color.white;
            m_Btn_Clockin.Title.color = Color.white;
            m_Btn_Record.Title.color = Color.white;
        }
        // The label follows the same three-way split as case 2 in OnClickBtns. The advanced
        // version with EnjoyCardTime still ahead of server time reads encounterStatus, the
        // advanced version without it reads the local OnHookStatus, and other versions read
        // encounterStatus. A nonzero status or an active hook shows the cancel label.
        if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
        {
            if (PlayerDataHolder.playerData.EnjoyCardTime - TimeManager.GetServerTime() > 0)
            {
                if (PlayerDataHolder.playerData.encounterStatus == 0)
                {
                    m_Btn_Encounter.Title.text = "原地遇敌";
                }
                else
                {
                    m_Btn_Encounter.Title.text = "取消遇敌";
                }
            }
            else
            {
                if (!Manager<RoleManager>.Instance.OnHookStatus)
                {
                    m_Btn_Encounter.Title.text = "自动遇敌";
                }
                else
                {
                    m_Btn_Encounter.Title.text = "取消遇敌";
                }
            }
        }
        else
        {
            if (PlayerDataHolder.playerData.encounterStatus == 0)
            {
                m_Btn_Encounter.Title.text = "原地遇敌";
            }
            else
            {
                m_Btn_Encounter.Title.text = "取消遇敌";
            }
        }
        // cardStatus 0 shows the start label and any other value the stop label, matching the
        // branch that case 3 takes.
        if (PlayerDataHolder.playerData.cardStatus == 0)
        {
            m_Btn_Clockin.Title.text = "快速打卡";
        }
        else
        {
            m_Btn_Clockin.Title.text = "停止打卡";
        }
        NeedUpdate = true;
    }

    /// <summary>
    /// Kills any pending close timer so no close callback stays queued. It also clears m_IsHideFlag
    /// so a later Open(int) is not blocked by a close that never ran.
    /// </summary>
    protected override void OnDestroy()
    {
        m_Buttons = null;
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
        // Outside battle, OnHideAction is kept as set rather than run.
        if (BattleDataHolder.IsInBattle && OnHideAction != null)
        {
            OnHideAction();
            OnHideAction = null;
        }
        m_IsHideFlag = false;

    }
    #endregion
    #region Callback method
    /// <summary>
    /// The timer id is killed and reset before closing, and the panel closes only if the hide flag
    /// is still set.
    /// </summary>
    private void OnTimeCallback()
    {
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if (m_IsHideFlag)
        {
            m_IsHideFlag = false;
            Close();
        }
    }
    /// <summary>
    /// Battle-entry, battle-exit and map screen effects close the panel; other types are ignored.
    /// </summary>
    private void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        switch (type)
        {
            case SCREEN_EFFECT_TYPE.BATTLE_ENTER_FRONT:
            case SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT:
            case SCREEN_EFFECT_TYPE.MAP_FRONT:
                Close();
                break;
        }
    }
    /// <summary>
    /// Cases 0 to 3 leave the panel open. Cases 4 and 5, unless refused earlier, close it as soon
    /// as their confirmation box is shown, before the player answers, and the box's callback does
    /// the work.
    /// </summary>
    private void OnClickBtns(int index)
    {
        switch (index)
        {
            case 0:
                UIManager.GetUIPanel<ScreenLocker>().Open();
                break;
            case 1:
                if (BattleDataHolder.IsInBattle)
                {
                    Manager<NotifyManager>.Instance.Tip("战斗下不允许操作哟！");
                }
                else
                {
                    UIManager.GetUIPanel<battleOffLineSetup>().Open(PlayerDataHolder.MainPlayerUid);
                }

                break;
            case 2:


                // Party members who are not the leader are refused; a solo player or the leader
                // passes.
                if (Manager<PlayerManager>.Instance.playerEntity.IsParty() && !Manager<PlayerManager>.Instance.playerEntity.IsLeader())
                {
                    Manager<NotifyManager>.Instance.Tip("队员状态下无法操作哟");
                    return;
                }
                // Same three-way split as the label in OnShow. The label is not refreshed here;
                // OnShow recomputes it the next time the panel is shown.
                if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
                {
                    
                    //点击高级原地遇敌
                    if (PlayerDataHolder.playerData.EnjoyCardTime - TimeManager.GetServerTime() > 0)
                    {                      
                        // With EnjoyCardTime remaining, the request goes through SendAutoBattle:
                        // start when encounterStatus is 0, stop otherwise.
                        if (PlayerDataHolder.playerData.encounterStatus == 0)
                        {
                            Manager<RoleManager>.Instance.SendAutoBattle("开始挂机", PlayerDataHolder.MainPlayerUid);
                            // Only the start path sets isAutoBttle; the stop path leaves it as it
                            // was.
                            Manager<TeamManager>.Instance.isAutoBttle = true;
                           
                        }
                        else
                        {
                            Manager<RoleManager>.Instance.SendAutoBattle("停止挂机", PlayerDataHolder.MainPlayerUid);
                        }
                    }
                    else
                    {
                        // Without remaining EnjoyCardTime, the toggle is local: OnHookStatus
                        // flips, and hook movement either starts (after the hook rect is set) or
                        // stops.
                        if (!Manager<RoleManager>.Instance.OnHookStatus)
                        {
                            Manager<RoleManager>.Instance.OnHookStatus = true;
                            Manager<PlayerManager>.Instance.playerEntity.SetHookRect();
                            Manager<PlayerManager>.Instance.playerEntity.SetHookMove();

                        }
                        else
                        {
                            Manager<RoleManager>.Instance.OnHookStatus = false;
                            Manager<PlayerManager>.Instance.playerEntity.StopHookMove();
                        }
                    }
                }
                else
                {
                    if (PlayerDataHolder.playerData.encounterStatus == 0)
                    {
                        //发送原地遇敌
                        Manager<RoleManager>.Instance.SendAutoBattle("开始挂机", PlayerDataHolder.MainPlayerUid);
                        Manager<TeamManager>.Instance.isAutoBttle = true;
                        
                    }
                    else
                    {
                        //取消挂机
                        Manager<RoleManager>.Instance.SendAutoBattle("停止挂机", PlayerDataHolder.MainPlayerUid);
                    }
                }
                
                break;
            // In battle a tip is shown. Otherwise cardStatus 0 opens the fast clock-in panel, and
            // any other value sends the stop request through SendMenu.
            case 3:
                if (BattleDataHolder.IsInBattle)
                {
                    Manager<NotifyManager>.Instance.Tip("战斗下不允许操作哟！");
                }
                else if (PlayerDataHolder.playerData.cardStatus == 0)
                {
                    UIManager.GetUIPanel<FastPunchPanel>().Open(PlayerDataHolder.MainPlayerUid);

                }
                else
                {
                    //发送取消快速打卡菜单
                    Manager<RoleManager>.Instance.SendMenu(2, "停止打卡");

                }
                break;
            case 4:
                if (Manager<PlayerManager>.Instance.playerEntity.IsParty() && !Manager<PlayerManager>.Instance.playerEntity.IsLeader())
                {
                    Manager<NotifyManager>.Instance.Tip("队员状态下无法操作哟");
                    return;
                }
                if (BattleDataHolder.IsInBattle)
                {
                    Manager<NotifyManager>.Instance.Tip("战斗中暂时无法回记录点哟");
                    return;
                }
                // The Close below runs right after the box appears, so this callback executes
                // after the panel is gone.
                Manager<NotifyManager>.Instance.ShowMessageBox("确定要返回登入点吗？", "", delegate ()
                {

                    {
                        // Battle state is checked again at confirmation time because it can change
                        // while the box is open; an active battle is force-exited before the gate
                        // request.
                        if (BattleDataHolder.IsInBattle)
                        {
                            GameManagerHotfix.instance.battleProcesser.ForceExitBattle();
                        }
                        Manager<LoginManager>.Instance.SendLoginGate();
                    }
                });
                Close();
                break;
            case 5:
                Manager<NotifyManager>.Instance.ShowMessageBox("您确定是否现在要进行<color=#ff5a00>[登出游戏]</color>操作\n例如迷宫地图和特殊地图登出游戏\n会导致游戏人物回到登入点<color=#038900>特别注意哦！</color>", "", delegate
                {
                    // Set before either branch, so it is already raised when the connection ends
                    // through logout or Close.
                    GameConfig.ignoreAutoReconnect = true;
                    // If connected, the client sends the logout request and plays a sound effect;
                    // if not, it closes the client locally with CloseReason.Normal.
                    if (NetworkManager.Client.isConnected)
                    {
                        Manager<LoginManager>.Instance.SendLogout();
                        Singleton<AudioUtil>.Instance.PlaySE(206);
                    }
                    else
                    {
                        NetworkManager.Client.Close(CloseReason.Normal);
                    }
                }, "登 出");
                Close();
                break;
            // OnShow only produces indices 0 to 5, so this case is reached only if m_Buttons
            // grows.
            default:
                Close();
                break;
        }
        
    
    }
   
    
	/// <summary>
	/// A left press outside the window's rect, tested with the UI camera, marks the panel for
	/// hiding and restarts the countdown. For example, presses at t and t+0.5 kill the first timer,
	/// so the panel closes HideTime after t+0.5. A later press inside the window does not cancel a
	/// pending close.
	/// </summary>
	protected override void Update()
	{
		if (gameObject.activeSelf && Input.GetMouseButtonDown(0) &&
			!RectTransformUtility.RectangleContainsScreenPoint(m_Obj_Window.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
		{
			m_IsHideFlag = true;
			if (m_TimeId != 0)
				Timer.KillInvoke(m_TimeId);
			m_TimeId = Timer.AddTimeInvoke(GlobalDefine.HideTime, OnTimeCallback);
		}
	}
    
   

    #endregion

}
