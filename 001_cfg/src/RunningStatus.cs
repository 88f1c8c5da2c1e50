/// <summary>
/// State of the battle command playback: actions stop at their next step once it is Stop.
/// </summary>
public enum RunningStatus
{
    Stop,
    Running,
}
