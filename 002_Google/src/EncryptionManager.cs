/*
 * Lazily created singleton that derives per-session keys and per-packet choices from an account
 * and token using SHA-256. InitConnectPacket clears the previous state, generates
 * MAX_CRYPT_KEY_NUM keys into Keys, and then maps each packet id to an algorithm index and a key
 * index. Encrypt and Decrypt pass data to the first registered algorithm with
 * DEFAULT_ENCRYPTION_KEY; they log and return null when that throws. Only an XXTEA instance is
 * registered.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 能管理所有加密时候用到的加密算法与动态选择密钥以及设置哪些packet要加密或哪些要取消加密
/// </summary>
public class EncryptionManager
{
    // 保证线程安全的延迟初始化
    private static readonly Lazy<EncryptionManager> instance = new Lazy<EncryptionManager>(() => new EncryptionManager());
    /// <summary>
    /// Indexes into algorithms and Keys, chosen for one packet id.
    /// </summary>
    struct PacketEncryption
    {
        public short CryptIndex;
        public short KeyIndex;
    }

    public static EncryptionManager Instance => instance.Value;
    
    List<EncryptionAlgorithm> algorithms = new List<EncryptionAlgorithm>();
    Dictionary<int, PacketEncryption> cryptMap = new Dictionary<int, PacketEncryption>();
    Dictionary<int, bool> ignoredProtocols = new Dictionary<int, bool>();
    List<string> Keys = new List<string>();
    int MAX_CRYPT_KEY_NUM = 5;
    string DEFAULT_ENCRYPTION_KEY = "YOUR_ENCRYPTION_KEY_HERE";
    public static bool IsAuth = false;
    private bool testflag =false;

    private EncryptionManager()
    {
        // With one registered algorithm, GetCount returns 1, so every algIndex worked out below is
        // 0.
        algorithms.Add(new XXTEA());
    }
    
    public void InitIgnoredProtocols(List<int> ids)
    {
        ignoredProtocols.Clear();
        foreach (var id in ids)
        {
            // Dictionary.Add throws ArgumentException if ids contains the same id twice.
            ignoredProtocols.Add(id, true);
        }
    }

    public bool IsPacketId(int id)
    {
        return cryptMap.ContainsKey(id);
    }

    /// <summary>
    /// 必须在认证成功后调用
    /// </summary>
    /// <param name="account"></param>
    /// <param name="token"></param>
    /// <param name="ids"></param>
    public void InitConnectPacket(string account, int token, List<int> ids)
    {
        // Both collections are cleared first because GenerateKeys appends. Without this, Keys
        // would grow by five on each call while key indexes still pointed only at the first five.
        cryptMap.Clear();
        Keys.Clear();
        GenerateKeys(account, token);
        foreach (var item in ids)
        {
            SelectAlgorithmAndKey(item, account, token);
        }
    }

    public EncryptionAlgorithm GetAlgorithm(int index)
    {
        if (index < 0 || index >= algorithms.Count)
        {
            throw new ArgumentOutOfRangeException("Invalid algorithm index");
        }
        return algorithms[index];
    }

    public int GetCount()
    { 
        return algorithms.Count;
    }

    public void GenerateKeys(string account, int timestamp)
    {
        using (SHA256 sha256 = SHA256.Create())
        {
            for (int i = 0; i < MAX_CRYPT_KEY_NUM; i++)
            {
                // Example input: "name_123_0". SHA-256 gives 32 bytes, which become 64 hex
                // characters; the first 32, lowercased, form the key.
                string input = $"{account}_{timestamp}_{i}";
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                string key = BitConverter.ToString(hash).Replace("-", "").Substring(0, 32).ToLower();
                Keys.Add(key);
            }
        }
    }

    /// <summary>
    /// 选择对应的算法与使用的key
    /// </summary>
    /// <param name="packetId"></param>
    /// <param name="account"></param>
    /// <param name="timestamp"></param>
    public void SelectAlgorithmAndKey(int packetId, string account, int timestamp)
    {
        using (SHA256 sha256 = SHA256.Create())
        {
            // The algorithm index uses hex characters 0–7 and the key index uses 8–15, each parsed
            // as a base-16 Int32. Example: a prefix "0000000A0000000C" gives algorithm 10 % 1 = 0
            // and key 12 % 5 = 2.
            string input = $"{packetId}_{account}_{timestamp}";
            byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
            string hashValue = BitConverter.ToString(hash).Replace("-", "");

            // 使用不同的部分来确保算法和Key的选择是独立的
            int algIndex = Math.Abs(Convert.ToInt32(hashValue.Substring(0, 8), 16)) % GetCount();
            int keyIndex = Math.Abs(Convert.ToInt32(hashValue.Substring(8, 8), 16)) % MAX_CRYPT_KEY_NUM;
            
            // The indexer overwrites, so a repeated packet id keeps its last choice.
            cryptMap[packetId] = new PacketEncryption { CryptIndex = (short)algIndex, KeyIndex = (short)keyIndex };
        }
    }

    public byte[] Encrypt(int packetId, byte[] plaintext, long timestamp)
    {
        // An empty input is returned as the same array, without calling the algorithm.
        if (plaintext.Length == 0) 
        {
            return plaintext;
        }

        // Ignores cryptMap and Keys; packetId appears only in the error log.
        EncryptionAlgorithm algorithm = GetAlgorithm(0);
        string key = DEFAULT_ENCRYPTION_KEY;

        try
        {
            return algorithm.Encrypt(plaintext, key, timestamp);
        }
        catch (Exception ex)
        {
            Log.Error("加密失败: " + ex.Message);
            Log.Error($"packetId = {packetId} timestamp = {timestamp}");
            // Callers must handle null, which means the algorithm threw.
            return null;
        }
    }
    
    public byte[] Decrypt(int packetId, byte[] ciphertext, int offset, int cnt, long timestamp)
    {
        if (cnt == 0) 
        {
            // A zero count gives a new empty array, not the input.
            return new byte[0];
        }

        EncryptionAlgorithm algorithm = GetAlgorithm(0);
        string key = DEFAULT_ENCRYPTION_KEY;

        try
        {
            return algorithm.Decrypt(ciphertext, offset, cnt, key, timestamp);
        }
        catch (Exception ex)
        {
            Log.Error("解密失败: " + ex.Message);
            Log.Error($"packetId = {packetId} offset = {offset} cnt = {cnt} timestamp = {timestamp}");
            return null;
        }
    }
}
