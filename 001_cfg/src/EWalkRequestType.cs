/// <summary>
/// Kinds of walk request: within one map, across maps, or server-synced.
/// </summary>
public enum EWalkRequestType
{
    SameMapMove,
    DifferentMapMove,
    ServerSyncMove
}
