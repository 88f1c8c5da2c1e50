/// <summary>
/// The useFlag of an item grid: empty or holding an item.
/// </summary>
public enum HERO_BAG_GRID_STATE
{
    EMPTY = 0,
    HAS_ITEM = 1,
}
