/// <summary>
/// Where a message box comes from: the game server or the client itself.
/// </summary>
public enum MessageNotify
{
    Client,
    Server,
}
