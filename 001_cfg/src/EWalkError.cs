/// <summary>
/// Reasons a walk request ends; None, being zero, is the default.
/// </summary>
public enum EWalkError
{
    None,
    CannotFindPath,
    HaveAtTarget,
    TargetCannotReach,
    Abort,
    CustomCancel,
    MapWrong,
    StateWrong,
    TransportAbort,
    SaveAndStop
}
