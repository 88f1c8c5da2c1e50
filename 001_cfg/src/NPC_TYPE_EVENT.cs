/// <summary>
/// Events of NpcManager to the open NPC windows; the argument is the window's UI_WMDataBundle.
/// </summary>
public enum NPC_TYPE_EVENT
{
    CLOSE,
    WINDOWS_MESSAGE,
    REFRESH_NPC_SHOP,
    REFRESH_CURE,
}
