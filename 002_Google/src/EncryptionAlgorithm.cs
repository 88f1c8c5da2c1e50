/// <summary>
/// One packet cipher of EncryptionManager: the body is encrypted with the key and the frame's
/// timestamp (the header's Timestamp), so the receiver decrypts with the same pair.
/// </summary>
public abstract class EncryptionAlgorithm
{
    public abstract byte[] Encrypt(byte[] plaintext, string key, long timestamp);

    /// <summary>
    /// Decrypts cnt bytes of ciphertext from offset.
    /// </summary>
    public abstract byte[] Decrypt(byte[] ciphertext, int offset, int cnt, string key, long timestamp);
}
