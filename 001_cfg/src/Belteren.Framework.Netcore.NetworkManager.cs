namespace Belteren.Framework.Netcore
{
    /// <summary>
    /// Holds the one game-socket client.
    /// </summary>
    public class NetworkManager
    {
        private static NetworkClient s_Client;

        public static NetworkClient Client
        {
            get
            {
                if (s_Client == null)
                {
                    s_Client = new NetworkClient();
                }
                return s_Client;
            }
        }

        /// <summary>
        /// True while the game socket is connected.
        /// </summary>
        public static bool isAvaliable
        {
            get { return Client.isConnected; }
        }
    }
}
