using System.Collections.Generic;

/// <summary>
/// A server group of the login service and its lines.
/// </summary>
public class ServerGroupInfo
{
    public string GroupName;
    public List<GameServerInfo> Servers = new List<GameServerInfo>();
}
