/// <summary>
/// Resource folders, named after the path; each ends with a slash.
/// </summary>
public static class ART
{
    public const string RES_PATH_PREFABS_UI_PANELS = "assets/res/prefabs/ui/panels/";
    public const string RES_PATH_PREFABS_UI_PANELS_ITEMINFOPANEL = "assets/res/prefabs/ui/panels/iteminfopanel/";
    public const string RES_PATH_PREFABS_UI_PANELS_LEADERBOARDPANEL = "assets/res/prefabs/ui/panels/leaderboardpanel/";
    public const string RES_PATH_ART_UI_ATLASTEX_COMMON_MOLI = "assets/res/art/ui/atlastex/common_moli/";
}
