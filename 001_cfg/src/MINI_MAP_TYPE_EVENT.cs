/// <summary>
/// Events of MiniMapManager.OnEvent: a new map (floor), the small map redrawn, the floor of the
/// player.
/// </summary>
public enum MINI_MAP_TYPE_EVENT
{
    UPDATE,
    UPDATE_MIN,
    MAP_PLAYER_FLOOR,
}
