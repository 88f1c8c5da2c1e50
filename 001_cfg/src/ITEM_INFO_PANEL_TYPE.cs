/// <summary>
/// Where an item info panel is opened from; NONE is zero.
/// </summary>
public enum ITEM_INFO_PANEL_TYPE
{
    NONE,
    BACKPACK,
    WAREHOUSE_PUTIN,
    WAREHOUSE_TAKEOUT,
    BATTLE,
    CHAT,
}
