/// <summary>
/// Which ladder the PvP ladder panel shows: the sky ladder or the all-players ladder.
/// </summary>
public enum PVP_OPEN_TYPE
{
    pvpSky,
    wholePeople,
}
