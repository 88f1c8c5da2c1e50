/// <summary>
/// Map event kinds sent by RoleManager.SendMapEvent (Proto_CS_MapEvent.Event).
/// </summary>
public enum MapEventType
{
    /// <summary>
    /// Walked up to the point.
    /// </summary>
    WALK_TO = 1,
    /// <summary>
    /// Stepped onto the point.
    /// </summary>
    STEP_ON = 2,
}
