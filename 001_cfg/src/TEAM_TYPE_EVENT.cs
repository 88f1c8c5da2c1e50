/// <summary>
/// Events of TeamManager (its OnEvent).
/// </summary>
public enum TEAM_TYPE_EVENT
{
    /// <summary>
    /// The own characters' team (multi-character) data changed.
    /// </summary>
    MULTI,
}
