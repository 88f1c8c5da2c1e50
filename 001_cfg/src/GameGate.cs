/// <summary>
/// 网关信息
/// </summary>
public class GameGate
{
    /// <summary>
    /// Listening port of this gateway entry.
    /// </summary>
    public int port { get; set; }
    /// <summary>
    /// Number of connections the gateway reports holding.
    /// </summary>
    public int connect_count { get; set; }
}
