/// <summary>
/// One game server (line) of a server group, as the login service lists it.
/// </summary>
public class GameServerInfo
{
    public string host;
    public int port;
    /// <summary>
    /// Position of the line in its group (the line number sent on a switch is index + 1).
    /// </summary>
    public int index;
    public string name;
    /// <summary>
    /// Load: 0 grey, 1 green, 2 orange, 3 red.
    /// </summary>
    public int hot;
    /// <summary>
    /// 1 when the line drops magic stones.
    /// </summary>
    public int mobiFlag;
}
