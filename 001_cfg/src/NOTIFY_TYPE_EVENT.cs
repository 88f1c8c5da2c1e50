/// <summary>
/// Events of NotifyManager.OnEvent.
/// </summary>
public enum NOTIFY_TYPE_EVENT
{
    /// <summary>
    /// A server message box arrived while one is shown (argument: Proto_SC_MessageBox).
    /// </summary>
    NEW_MESSAGE,

    /// <summary>
    /// A verification box was asked for while one is shown (argument: VerificationMessageData).
    /// </summary>
    SHOW_MESSAGEBOX,

    /// <summary>
    /// A broadcast was queued (argument: BroadcastMsg).
    /// </summary>
    BROADCAST_ADD,
}
