using System.Text;

/// <summary>
/// 全局定义
/// </summary>
public static class GlobalDefine
{
    /// <summary>
    /// 像素完美的分辨率, {width, height} pairs.
    /// </summary>
    public static readonly int[][] PIXELS_PERFECT_RESOLUTIONS =
    {
        new[] { 1334, 750 },
        new[] { 1600, 900 },
        new[] { 1920, 1080 },
    };

    /// <summary>
    /// 点击界面外关闭前的延迟(秒).
    /// </summary>
    public static float HideTime = 0.2f;

    public static readonly Encoding UTF8 = new UTF8Encoding(false);

    /// <summary>
    /// 地图数据目录, set by Init.
    /// </summary>
    public static string MAP_PATH;

    /// <summary>
    /// Runs after FileUtil.Init: the map data ships with the package.
    /// </summary>
    public static void Init()
    {
        MAP_PATH = FileUtil.StreamingPath + "map";
    }
}
