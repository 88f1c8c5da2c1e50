using System.Collections.Generic;

/// <summary>
/// The server list of the login service: its groups in display order.
/// </summary>
public class ServerListInfo
{
    public List<ServerGroupInfo> ListServer = new List<ServerGroupInfo>();
}
