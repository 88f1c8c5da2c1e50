namespace Hotfix.Foundation
{
    /// <summary>
    /// The hot-update part's name for the launcher's EncryptionManager (NetManager writes
    /// Hotfix.Foundation.EncryptionManager.IsAuth): one flag for both.
    /// </summary>
    public static class EncryptionManager
    {
        public static bool IsAuth
        {
            get { return global::EncryptionManager.IsAuth; }
            set { global::EncryptionManager.IsAuth = value; }
        }
    }
}
