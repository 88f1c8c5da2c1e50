/*
 * Shows incoming requests one at a time as a stack. Each ApplyInfo raised by RoleManager as
 * APPLY_INFO gets its own one-second countdown timer and is pushed onto m_ApplyList, and the
 * newest one is displayed with its countdown. Cancel or submit invokes the current request's
 * callback, then pops the top entry. It shows the next entry if that entry's timer is still
 * running; otherwise it clears everything and hides the panel. Every timer reports to
 * OnTimeCountDown, which always reads the displayed request's timer. InitGeneralObjects must run
 * before any event arrives because it creates the list and subscribes, and ClearGeneralObjects
 * unsubscribes and destroys the timers.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix.Core;
using TMPro;
using UnityEngine.UI;

public class ApplyConfirmPanel : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/toolbarpanel/applyconfirmpanel.prefab";

    public ReferenceCollector collector;
    public Com_PlayerHead m_Com_PlayerHead;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Job;
    public TextMeshProUGUI m_Txt_Status;
    public TextMeshProUGUI m_Txt_Time;
    public CustomButton m_Btn_Cancel;
    public CustomButton m_Btn_Submit;


    #region IMPLEMENT
    /// <summary>
    /// Pending requests in arrival order. The last element is the one on screen, and a request
    /// whose timer has CurLoopTimes above zero counts as still live.
    /// </summary>
    List<ApplyInfo> m_ApplyList;
    /// <summary>
    /// The request currently displayed; the buttons, the countdown and the operate-event handling
    /// all act on it.
    /// </summary>
    ApplyInfo nowApply;
    private void OnInit()
    {
        m_ApplyList = new List<ApplyInfo>();
        m_Btn_Cancel.onClick.AddListener( OnCilckCancelBtn );
        m_Btn_Submit.onClick.AddListener( OnClickSubmitBtn );
        // The handle is kept so OnClear removes exactly this subscription.
        m_Event = Manager<RoleManager>.Instance.OnEvent.Add( OnEvent );
    }

    private void OnClear()
    {
        Manager<RoleManager>.Instance.OnEvent.Remove( m_Event );

        ClearData();
        m_ApplyList = null;
    }
    #endregion

    #region PUBLIC
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects( GameObject collectorObj )
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if ( collector != null )
            InitGeneralObjects( collector );
    }

    /// <summary>
    /// Reference slots are read by position, so the prefab's ReferenceMap order (head, name, job,
    /// status, time, cancel, submit) must match these indexes.
    /// </summary>
    public void InitGeneralObjects( ReferenceCollector collector )
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects( objs[0] as ExportUI );
        m_Txt_Name = objs[ 1 ] as TextMeshProUGUI;
        m_Txt_Job = objs[ 2 ] as TextMeshProUGUI;
        m_Txt_Status = objs[ 3 ] as TextMeshProUGUI;
        m_Txt_Time = objs[ 4 ] as TextMeshProUGUI;
        m_Btn_Cancel = objs[ 5 ] as CustomButton;
        m_Btn_Submit = objs[ 6 ] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_Txt_Name = null;
        m_Txt_Job = null;
        m_Txt_Status = null;
        m_Txt_Time = null;
        m_Btn_Cancel = null;
        m_Btn_Submit = null;
    }

    public void OnShow( object obj )
    {
        var info = obj as ApplyInfo;
        // A request is identified by player Uid plus m_Type. A repeat of one that is still
        // counting down is dropped, while a repeat of an expired one is added again as a new
        // entry.
        var findInfo = m_ApplyList.Find( p => p.m_player.Uid == info.m_player.Uid && p.m_Type == info.m_Type );
        if ( findInfo != null && findInfo.m_Timer.CurLoopTimes > 0 )
            return;

        info.m_Timer = Timer.Create( OnTimeCountDown, 1, 60, false, 1 );
        info.m_Timer.Start();
        // index records the list position at push time; OnTimeCountDown compares it with the last
        // position to tell whether the expiring request is the top one.
        info.index = m_ApplyList.Count;
        m_ApplyList.Add( info );
        ShowApply( info );
    }

    void ShowApply( ApplyInfo info )
    {
        nowApply = info;
        m_Com_PlayerHead.SetData( info.m_player );
        m_Txt_Name.text = info.m_player.Name;
        m_Txt_Job.text = info.m_player.Job;
        m_Txt_Status.text = info.m_Text;
        // CurLoopTimes is shown as the remaining seconds, for example "(60秒)".
        m_Txt_Time.text = string.Format( "({0}秒)", info.m_Timer.CurLoopTimes );
        if ( !collector.gameObject.activeSelf )
            collector.gameObject.SetActive( true );
    }

    void ClearData()
    {
        for ( int i = 0; i < m_ApplyList.Count; i++ )
        {
            // Each timer is destroyed before the list is emptied, so it no longer calls
            // OnTimeCountDown.
            m_ApplyList[ i ].m_Timer.Destroy();
            m_ApplyList[ i ].m_Timer = null;
        }
        m_ApplyList.Clear();
    }

    void OnTimeCountDown()
    {
        // Every live timer calls this, but only the displayed request's count is checked. When
        // that count hits zero and the request is the top of the list, the whole stack is dropped
        // and the panel is hidden.
        if ( nowApply.m_Timer.CurLoopTimes == 0 )
        {
            if ( nowApply.index == m_ApplyList.Count - 1 )
            {
                ClearData();
                collector.gameObject.SetActive( false );
            }
        }
        else
        {
            var time = nowApply.m_Timer.CurLoopTimes;
            m_Txt_Time.text = string.Format( "({0}秒)", time );
        }
    }
    #endregion

    void OnCilckCancelBtn()
    {
        nowApply.m_ActionCancel?.Invoke();
        CheckLastApply();
    }

    void OnClickSubmitBtn()
    {
        nowApply.m_ActionSure?.Invoke();
        CheckLastApply();
    }

    void CheckLastApply()
    {
        // The timer may already be null after ClearData, so it is checked before being destroyed.
        if ( nowApply.m_Timer != null )
        {
            nowApply.m_Timer.Destroy();
            nowApply.m_Timer = null;
        }
        
        // Pops the top entry, which is nowApply whenever nowApply was last set by ShowApply.
        m_ApplyList.RemoveAt( m_ApplyList.Count - 1 );
        if ( m_ApplyList.Count > 0 )
        {
            // A covered request that expired while hidden is not shown; instead the rest of the
            // stack is discarded.
            if ( m_ApplyList[ m_ApplyList.Count - 1 ].m_Timer.CurLoopTimes > 0 )
            {
                ShowApply( m_ApplyList[ m_ApplyList.Count - 1 ] );
            }
            else
            {
                ClearData();
                collector.gameObject.SetActive( false );
            }
        }
        else
        {
            collector.gameObject.SetActive( false );
        }
    }

    private void OnEvent( ROLE_TYPE_EVENT type,object obj )
    {
        if ( type == ROLE_TYPE_EVENT.APPLY_INFO )
        {
            OnShow( obj );
        }
        else if ( type == ROLE_TYPE_EVENT.APPLY_OPERATE_FRIEND )
        {
            // Ignored while the panel is hidden.
            if ( !collector.gameObject.activeSelf )
                return;

            var info = obj as ApplyInfo;
            // If the request handled elsewhere is on screen, it is popped without invoking its
            // callbacks. A covered one has its timer stopped and set to zero loops, so
            // CheckLastApply later treats it as expired.
            if ( nowApply.m_player.Uid == info.m_player.Uid && nowApply.m_Type == info.m_Type )
            {
                CheckLastApply();
            }
            else
            {
                var findInfo = m_ApplyList.Find( p => p.m_player.Uid == info.m_player.Uid && p.m_Type == info.m_Type );
                if ( findInfo != null && findInfo.m_Timer.CurLoopTimes > 0 )
                {
                    findInfo.m_Timer.Stop();
                    findInfo.m_Timer.SetLoop( 0 );
                }
            }
        }
        else if ( type == ROLE_TYPE_EVENT.GAME_ENTER )
        {
            // Entering the game discards all pending requests and hides the panel.
            ClearData();
            collector.gameObject.SetActive( false );
        }
    }

    private MEventHandle m_Event;
}
