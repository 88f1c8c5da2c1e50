/// <summary>
/// Named stages of a walk; Enter, being zero, is the default value.
/// </summary>
public enum EWalkState
{
    Enter,
    BeginGeneralPath,
    OnGeneralPath,
    WaitTransport,
    BeginFindPath,
    OnPathFind,
    Moving,
    Exit
}
