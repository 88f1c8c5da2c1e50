/*
 * Controls replay playback for a recorded battle. Pause and Play are shown one at a time, and a
 * visible Play button means playback is paused. Pause freezes every battle role through
 * BattleRoleContainer's time scale, and Play restores the saved scale. Backward and Forward ask
 * BattleRelpayManager for the previous or next round; they are refused with a tip while its
 * countdown is running, and they resume a paused replay first. End dispatches FORCE_EXIT through
 * BattleManager.
 */
using Hotfix;
using UnityEngine.UI;
using UnityEngine;

public class Com_BattleReplay : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battlereplay.prefab";

    #region Main
    public ReferenceCollector collector;
    public CustomButton m_Btn_Backward;
    public CustomButton m_Btn_Pause;
    public CustomButton m_Btn_Play;
    public CustomButton m_Btn_Forward;
    public CustomButton m_Btn_End;
    public Com_BattleCountDown m_Com_BattleCountDown;
    #endregion
    //自定义
    float saveTimeScale = 1;
    void OnInit()
    {
        m_Btn_End.onClick.AddListener(OnClickEnd);
        m_Btn_Pause.onClick.AddListener(OnClickPause);
        m_Btn_Play.onClick.AddListener(OnClickPlay);
        m_Btn_Backward.onClick.AddListener(OnClickBackward);
        m_Btn_Forward.onClick.AddListener(OnClickForward);
    }
    void OnClear()
    {
    }
    #region ExtraUIBind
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

    /// <summary>
    /// Slots 0 to 4 are the buttons in order and slot 5 is the nested countdown export. OnInit
    /// needs these buttons bound before it adds listeners.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var _arr = collector.ReferenceMap;
        m_Btn_Backward = _arr[0] as CustomButton;
        m_Btn_Pause = _arr[1] as CustomButton;
        m_Btn_Play = _arr[2] as CustomButton;
        m_Btn_Forward = _arr[3] as CustomButton;
        m_Btn_End = _arr[4] as CustomButton;

        m_Com_BattleCountDown = new Com_BattleCountDown();
        m_Com_BattleCountDown.InitGeneralObjects(_arr[5] as ExportUI);

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;
        this.m_Btn_Backward = null;
        this.m_Btn_Pause = null;
        this.m_Btn_Play = null;
        this.m_Btn_Forward = null;
        this.m_Btn_End = null;

        m_Com_BattleCountDown.ClearGeneralObjects();
        m_Com_BattleCountDown = null;
    }
    #endregion
    /// <summary>
    /// With enterBattle set, the button pair resets to the playing state, Pause shown and Play
    /// hidden. The time scale is left untouched.
    /// </summary>
    public void SetEnabled(bool flg, bool enterBattle = false)
    {
        collector.gameObject.SetActive(flg);
        if (enterBattle)
        {
            m_Btn_Pause.gameObject.SetActive(true);
            m_Btn_Play.gameObject.SetActive(false);
        }
    }

    private void OnClickEnd()
    {
        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.FORCE_EXIT, null);
    }
    /// <summary>
    /// Swaps the buttons to the paused state and saves the current scale before zeroing it, so Play
    /// can restore it.
    /// </summary>
    private void OnClickPause()
    {
        m_Btn_Pause.gameObject.SetActive(false);
        m_Btn_Play.gameObject.SetActive(true);
        saveTimeScale = BattleRoleContainer.GlobalTimeScale;
        BattleRoleContainer.SetAllRoleTimeScale(0);
    }
    private void OnClickPlay()
    {
        m_Btn_Pause.gameObject.SetActive(true);
        m_Btn_Play.gameObject.SetActive(false);
        BattleRoleContainer.SetAllRoleTimeScale(saveTimeScale);
        //后端不会一上来就点PlayNext，也就是说一定是Pause之后走Play恢复的，所以Pause进行save，Play回复time
        saveTimeScale = 1;
    }
    /// <summary>
    /// Round steps are refused with a tip while the replay countdown is above zero. If the replay
    /// is paused, as a visible Play button shows, it resumes first so the next round runs at the
    /// saved speed instead of 0.
    /// </summary>
    private void OnClickBackward()
    {
        if (Manager<BattleRelpayManager>.Instance.countDown > 0)
        {
            Manager<NotifyManager>.Instance.Tip("请等倒计时结束再进行下一步操作", false);
            return;
        }

        if (m_Btn_Play.gameObject.activeSelf)
        {
            OnClickPlay();
        }
        Manager<BattleRelpayManager>.Instance.PlayPreviousRound();
    }
    /// <summary>
    /// Mirrors OnClickBackward but steps to the next round.
    /// </summary>
    private void OnClickForward()
    {
        if (Manager<BattleRelpayManager>.Instance.countDown > 0)
        {
            Manager<NotifyManager>.Instance.Tip("请等倒计时结束再进行下一步操作", false);
            return;
        }
        if (m_Btn_Play.gameObject.activeSelf)
        {
            OnClickPlay();
        }
        Manager<BattleRelpayManager>.Instance.PlayNextRound();
    }
}
