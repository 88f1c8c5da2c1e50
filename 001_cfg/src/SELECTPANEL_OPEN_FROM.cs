/// <summary>
/// Where the target picker (SelectPanel) was opened from: a backpack item, the server's use reply, or player info.
/// </summary>
public enum SELECTPANEL_OPEN_FROM
{
    BACKPACK,
    BACK,
    PLAYERINFO,
}
