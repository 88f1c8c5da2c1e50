/// <summary>
/// Client-side game settings: the local system settings and the reconnect switch.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// Set before a deliberate logout so the disconnect that follows is not answered with a
    /// reconnect.
    /// </summary>
    public static bool ignoreAutoReconnect;

    public static SystemConfig systemConfig = SystemConfig.ReadFromINIFile();
}
