/// <summary>
/// Type codes passed to RacePanel.Open: 0 = the player's own race.
/// </summary>
public static class SHOW_VIEW_TYPE
{
    public const int VIEW_TYPE_TRIBE = 0;
}
