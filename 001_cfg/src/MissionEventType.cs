/// <summary>
/// Which event list of a quest check a condition reads: the ongoing (Now) or the ended (End) events.
/// </summary>
public enum MissionEventType
{
    Now,
    End,
}
