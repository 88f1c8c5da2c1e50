/// <summary>
/// Where a quest stands: not yet open, open to start, under way, or done.
/// </summary>
public enum MissionStatus
{
    NotStarted,
    Started,
    InProgress,
    Ended,
}
