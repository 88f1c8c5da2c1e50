/// <summary>
/// Where the target picker (SelectPanel) was opened from: the server's reply to a backpack item, or player info.
/// </summary>
public enum SELECTPANEL_OPEN_FROM
{
    BACKPACK,
    /// <summary>The backpack, under the name ItemManager opens the panel with.</summary>
    BACK = BACKPACK,
    PLAYERINFO,
}
