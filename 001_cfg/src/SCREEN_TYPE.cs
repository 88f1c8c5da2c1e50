/// <summary>
/// Shows or hides the transition background (EventCenter.ScreenTransiton).
/// </summary>
public enum SCREEN_TYPE
{
    SHOW,
    HIDE,
}
