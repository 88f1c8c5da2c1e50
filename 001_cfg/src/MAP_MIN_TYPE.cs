/// <summary>
/// The two map pictures drawn from the map data: the small one of the sidebar and the large one of
/// the world map window.
/// </summary>
public enum MAP_MIN_TYPE
{
    MINI,
    LARGE,
}
