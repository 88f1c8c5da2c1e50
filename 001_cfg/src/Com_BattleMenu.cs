/*
 * Builds the battle screen's side menu, which slides between two positions on one reusable
 * 0.15-second tween, and routes each feature button to its manager or panel. InitGeneralObjects
 * fills the fields from the ReferenceCollector by index and then calls OnInit, which starts the
 * tween, binds the fixed buttons and subscribes to activity events. Most feature clicks play the
 * tween forward and then call RefreshBtnStatus. RefreshBtnStatus waits out the tween on a timer
 * and then mirrors the toggle arrow to match the direction. OnActivityEventCallback shows or hides
 * the three time-limited activity buttons. ClearGeneralObjects must run before the instance is
 * discarded, so that the tween, the timer and the event subscription are released.
 */
using DG.Tweening;
using Hotfix.Core;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Com_BattleMenu : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battlemenu.prefab";

    public ReferenceCollector collector;
    //visible
    public RectTransform m_Tran_Menu;
    public CustomButton m_Btn_Validation;
    public CustomButton m_Btn_Activity;
    public CustomButton m_Btn_Stall;
    public CustomButton m_Btn_Family;
    public CustomButton m_Btn_Store;
    public CustomButton m_Btn_Watch;
    public CustomButton m_Btn_NewHand;
    public CustomButton m_Btn_BountyOffered;
    public CustomButton m_Btn_Top;
    public CustomButton m_Btn_Custom;
    public CustomButton m_Btn_EasterEgg;
    public CustomButton m_Btn_LayerBox;

    public CustomButton m_Btn_MagicalRuins;
    public CustomButton m_Btn_Menu;
    public RectTransform m_Tran_Btn;

    /// <summary>
    /// The menu's single tween, created once and reused. Whether it last played backwards is the
    /// only record of the menu's open or closed state.
    /// </summary>
    private Tweener m_ShowPanel;
    /// <summary>
    /// Id of the pending arrow-refresh timer. Zero means no timer is pending, which
    /// RefreshBtnStatus and OnClear both rely on.
    /// </summary>
    private int m_Timdid;
    /// <summary>
    /// Handle returned by the activity event subscription. It is kept so OnClear can remove exactly
    /// this listener.
    /// </summary>
    private MEventHandle mEvent;
    private void OnInit()
    {
        // Tweens the menu's anchored X to -500 over 0.15s. SetAutoKill(false) keeps the tween
        // alive after it completes, so it can be played forward and backwards repeatedly. Pause
        // stops it from starting on its own.
        m_ShowPanel = m_Tran_Menu.DOAnchorPosX(-500, 0.15f).SetEase(Ease.Unset).SetAutoKill(false).Pause();
        m_ShowPanel.PlayForward();
        // The activity, easter-egg and ruins buttons get no listener here. OnActivityEventCallback
        // binds them only when their activity is live.
        mEvent = Manager<ActivityManager>.Instance.OnEvent.Add(OnActivityEventCallback);
        m_Btn_Menu.onClick.AddListener(OnClickMenu);
        m_Btn_Activity.onClick.AddListener(OnClickActivity);
        m_Btn_Stall.onClick.AddListener(OnClickStall);
        m_Btn_Top.onClick.AddListener(OnClickTop);
        m_Btn_Family.onClick.AddListener(OnClickFamily);
        m_Btn_Validation.onClick.AddListener(OnClickValidation);
        m_Btn_Store.onClick.AddListener(OnClickStore);
        m_Btn_Watch.onClick.AddListener(OnClickWatch);
        m_Btn_BountyOffered.onClick.AddListener(OnClickBountyOffered);
        m_Btn_NewHand.onClick.AddListener(OnClickNewHand);
        m_Btn_Custom.onClick.AddListener(OnClickCustom);
    }

    private void OnClear()
    {
        // Kills the tween that SetAutoKill(false) kept alive. Without this call it would never be
        // released.
        m_ShowPanel.Kill();
        m_ShowPanel = null;
        // Cancels a pending arrow refresh so its callback cannot run after the fields below are
        // nulled.
        if (m_Timdid != 0)
        {
            Timer.KillInvoke(m_Timdid);
            m_Timdid = 0;
        }
        Manager<ActivityManager>.Instance.OnEvent.Remove(mEvent);
    }


    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // If the object has no ReferenceCollector, nothing is initialised and OnInit is never
        // called.
        var e = collectorObj.GetComponent<ReferenceCollector>();
        if (e != null)
        {
            InitGeneralObjects(e);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Fields are taken by position, so the prefab's reference order must match these indices
        // exactly. A mismatched entry becomes null through the 'as' cast.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Tran_Menu = objs[0] as RectTransform;
        m_Btn_Validation = objs[1] as CustomButton;
        m_Btn_Activity = objs[2] as CustomButton;
        m_Btn_Stall = objs[3] as CustomButton;
        m_Btn_Family = objs[4] as CustomButton;
        m_Btn_Store = objs[5] as CustomButton;
        m_Btn_Watch = objs[6] as CustomButton;
        m_Btn_NewHand = objs[7] as CustomButton;
        m_Btn_BountyOffered = objs[8] as CustomButton;
        m_Btn_Top = objs[9] as CustomButton;
        m_Btn_Custom = objs[10] as CustomButton;
        m_Btn_EasterEgg = objs[11] as CustomButton;
        m_Btn_LayerBox = objs[12] as CustomButton;
        m_Btn_MagicalRuins = objs[13] as CustomButton;
        m_Btn_Menu = objs[14] as CustomButton;
        m_Tran_Btn = objs[15] as RectTransform;
        // Runs last because it uses the fields assigned above.
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs first so that the timer is killed before m_Tran_Btn, which its callback
        // writes, is set to null.
        OnClear();
        collector = null;
        m_Tran_Menu = null;
        m_Btn_Validation = null;
        m_Btn_Activity = null;
        m_Btn_Stall = null;
        m_Btn_Family = null;
        m_Btn_Store = null;
        m_Btn_Watch = null;
        m_Btn_NewHand = null;
        m_Btn_BountyOffered = null;
        m_Btn_Top = null;
        m_Btn_Custom = null;
        m_Btn_EasterEgg = null;
        m_Btn_LayerBox = null;
        m_Btn_MagicalRuins = null;
        m_Btn_Menu = null;
        m_Tran_Btn = null;
    }

    private void OnClickBountyOffered()
    {
        // Players below level 30 only get a tip. The menu still plays forward either way.
        if (PlayerDataHolder.playerData.level >= 30)
        {
            Manager<BountyOfferedManager>.Instance.OpenBountyOffered(PlayerDataHolder.SelectPlayerUid);
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("到达30级后开启此功能", false);
        }
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickActivity()
    {
        Manager<ActivityManager>.Instance.OpenActivity(-1);
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickStall()
    {
        // This handler returns early without moving the menu when the selected character's mapId
        // is not 0 or its floor is not 1000.
        PlayerData data = PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.SelectPlayerUid);
        if (data.mapId != 0 || data.floor != 1000)
        {
            Manager<NotifyManager>.Instance.Tip("当前选中的角色不在法兰城，不能摆摊", false);
            return;
        }
        Manager<StallManager>.Instance.OpenStall(PlayerDataHolder.SelectPlayerUid);
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickTop()
    {
        Manager<LeaderboardManager>.Instance.OpenLeaderboard();
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickFamily()
    {
        Manager<FamilyManager>.Instance.Open("");
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickValidation()
    {
        UIManager.GetUIPanel<OtherPhoneCode>().Open();
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickStore()
    {
        Manager<ShopManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid, 1, -1);
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickWatch()
    {
        Manager<BattleWatchManager>.Instance.Open();
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickNewHand()
    {
        UIManager.GetUIPanel<BeginnerStagePanel>().Open();
        m_ShowPanel.PlayForward();
        RefreshBtnStatus();
    }

    private void OnClickMenu()
    {
        // Toggles the menu. If the tween last ran forward it reverses, otherwise it runs forward
        // again.
        if (m_ShowPanel.isBackwards == false)
        {
            m_ShowPanel.PlayBackwards();
        }
        else
        {
            m_ShowPanel.PlayForward();
        }

        RefreshBtnStatus();
    }

    /// <summary>
    /// 刷新按钮状态
    /// </summary>
    private void RefreshBtnStatus()
    {
        // Only one refresh is queued at a time. If a second click arrives within 0.15s, no new
        // timer is added. The queued callback reads the tween direction when it fires, so it still
        // reflects the latest click.
        if (m_Timdid == 0)
        {
            // The 0.15s delay equals the tween duration, so the arrow flips after the slide ends.
            // A forward direction gives scale (1,1,1), and a backwards one mirrors it to X = -1.
            m_Timdid = Timer.AddTimeInvoke(0.15f, () =>
            {
                m_Timdid = 0;
                if (m_ShowPanel.isBackwards == false)
                {
                    m_Tran_Btn.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    m_Tran_Btn.localScale = new Vector3(-1, 1, 1);
                }
            });
        }
    }

    /// <summary>
    /// This handler only opens the panel. It neither moves the menu nor refreshes the arrow.
    /// </summary>
    private void OnClickCustom()
    {
        UIManager.GetUIPanel<GMChatPanel>().Open();
    }

    private void OnActivityEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        if (rType == ACTIVITY_TYPE_EVENT.LAYER_BOX)//宝箱层数活动
        {
            Proto_SC_LayerBox layerBoxInfo = (Proto_SC_LayerBox)obj;
            // Events for any character other than the main one are ignored.
            if (layerBoxInfo.KUid != PlayerDataHolder.MainPlayerUid)
                return;
            // Only this one Type value changes the button. Events with any other Type leave it as
            // it is.
            if (layerBoxInfo.Type == "玩家上线")
            {
                if (layerBoxInfo.EndTime - TimeManager.GetServerTime() > 0)
                {
                    m_Btn_LayerBox.gameObject.SetActive(true);
                    // The listener is rebound on every live event, and clearing it first keeps
                    // repeated events from stacking duplicate handlers.
                    m_Btn_LayerBox.onClick.RemoveAllListeners();
                    m_Btn_LayerBox.onClick.AddListener(OnClickLayerBoxCallback);
                    return;
                }

                // An end time at or before the server time hides the button.
                m_Btn_LayerBox.gameObject.SetActive(false);
            }
           
        }
        else if (rType == ACTIVITY_TYPE_EVENT.EASTER_EGG)//彩蛋活动
        {
            Proto_SC_EasterEgg layerBoxInfo = (Proto_SC_EasterEgg)obj;
            if (layerBoxInfo.KUid != PlayerDataHolder.MainPlayerUid)
                return;
            if (layerBoxInfo.Type == "玩家上线")
            {
                if (layerBoxInfo.EndTime - TimeManager.GetServerTime() > 0)
                {
                    m_Btn_EasterEgg.gameObject.SetActive(true);
                    m_Btn_EasterEgg.onClick.RemoveAllListeners();
                    m_Btn_EasterEgg.onClick.AddListener(OnClickEasterEggCallback);
                    return;
                }

                m_Btn_EasterEgg.gameObject.SetActive(false);
            }
        }
        else if (rType == ACTIVITY_TYPE_EVENT.MagicalRuinsTime && Manager<LoginManager>.Instance.IsAdvancedVerSion)
        {
            // For this event the payload is unboxed directly as an int end time. The branch is
            // reached only when LoginManager reports IsAdvancedVerSion.
            int endTime =(int) obj;
            int servierTime = TimeManager.GetServerTime();
            if (endTime - servierTime > 0)
            {
                m_Btn_MagicalRuins.gameObject.SetActive(true);
                m_Btn_MagicalRuins.onClick.RemoveAllListeners();
                m_Btn_MagicalRuins.onClick.AddListener(OnClickMagicalRuinsCallback);
            }
            else
            {
                m_Btn_MagicalRuins.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 宝箱层数
    /// </summary>
    private void OnClickLayerBoxCallback()
    {
        UIManager.GetUIPanel<LayerBoxPanel>().Open();
    }

    /// <summary>
    /// 彩蛋
    /// </summary>
    private void OnClickEasterEggCallback()
    {
        UIManager.GetUIPanel<EasterEggPanel>().Open();
    }

    /// <summary>
    /// 魔力遗迹
    /// </summary>
    private void OnClickMagicalRuinsCallback()
    {
        // Sends a request through ActivityManager for the selected character instead of opening a
        // panel directly.
        Manager<ActivityManager>.Instance.SendMagicalRuins(PlayerDataHolder.SelectPlayerUid, "活动信息", 0, 0);
    }
}
