using System;

/// <summary>
/// One incoming request (trade, team invite/apply, friend) that ApplyConfirmPanel asks the player
/// to accept or refuse within its countdown.
/// </summary>
public class ApplyInfo
{
    public Proto_PlayerInfo m_player;
    public APPLY_TYPE m_Type;
    public Action m_ActionSure;
    public Action m_ActionCancel;

    /// <summary>
    /// The line shown under the requester's name.
    /// </summary>
    public string m_Text;

    /// <summary>
    /// The countdown, set by ApplyConfirmPanel when the request is shown.
    /// </summary>
    public Timer m_Timer;

    /// <summary>
    /// Position in ApplyConfirmPanel's request stack.
    /// </summary>
    public int index;

    public ApplyInfo(Proto_PlayerInfo player, APPLY_TYPE type, Action sure, Action cancel)
    {
        m_player = player ?? new Proto_PlayerInfo();
        m_Type = type;
        m_ActionSure = sure;
        m_ActionCancel = cancel;
        switch (type)
        {
            case APPLY_TYPE.TRADE:
                m_Text = "请求与你交易";
                break;
            case APPLY_TYPE.TEAM_APPLY:
                m_Text = "申请加入队伍";
                break;
            case APPLY_TYPE.TEAM_INVITE:
                m_Text = "邀请你加入队伍";
                break;
            default:
                m_Text = "申请加你为好友";
                break;
        }
    }
}
