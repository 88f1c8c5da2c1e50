/// <summary>
/// Playback state of the battle commands that the battle actions check between their steps.
/// </summary>
public static class BattleCommandRunner
{
    public static RunningStatus runningStatus = RunningStatus.Running;
}
