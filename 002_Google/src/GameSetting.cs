/// <summary>
/// 游戏设置: the addresses chosen at start-up and the name of the asset bundle info file.
/// </summary>
public class GameSetting
{
    private static GameSetting m_Instance;

    public static GameSetting Instance
    {
        get { return m_Instance ?? (m_Instance = new GameSetting()); }
    }

    /// <summary>
    /// CDN地址, ending with '/' (file names are appended to it).
    /// </summary>
    public string CDNUrl { get; set; }

    /// <summary>
    /// 服务器地址 (the web API).
    /// </summary>
    public string ServerUrl { get; set; }

    /// <summary>
    /// 服务器区号.
    /// </summary>
    public string ServerZone { get; set; }

    /// <summary>
    /// Asset bundle info file, read by ResourceManager.Init.
    /// </summary>
    public string ABInfoFileName { get; } = "abinfo.txt";
}
