using System;

/// <summary>
/// The actions offered on a team member (Com_TeamItem to Com_Team); flags, tested with HasFlag.
/// </summary>
[Flags]
public enum TEAM_OPERATION_TYPE
{
    NONE = 0,
    TEAM_SETUP = 1,
    TEAM_DISMISS = 2,
    TEAM_OVERLAP = 4,
    TEAM_KICK = 8,
    TEAM_LEADER = 16,
    TEAM_LEAVE = 32,
    TEAM_INFO = 64,
}
