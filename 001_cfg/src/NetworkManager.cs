/// <summary>
/// The game socket's holder under its plain name (most callers write NetworkManager.Client).
/// </summary>
public class NetworkManager : Belteren.Framework.Netcore.NetworkManager
{
}
