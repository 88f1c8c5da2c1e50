/// <summary>
/// Whether a panel is open. The panels and managers test the open state under many names, all of
/// which mean open (hidden by SetHide or not); Closed is the state of a panel that is not open.
/// </summary>
public enum EUIState
{
    Closed = 0,
    Open = 1,
    Opened = Open,
    OPEN = Open,
    OPENED = Open,
    Show = Open,
    Showed = Open,
    Active = Open,
    Appeared = Open,
    Full = Open,
    open_finish = Open,
    NON = Open,
    CloseState = Open,
    Disable = Open,
    Idle = Open,
}
