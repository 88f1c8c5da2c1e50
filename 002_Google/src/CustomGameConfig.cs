using System.Collections.Generic;
using System.IO;

/// <summary>
/// 本地自定义配置 (StreamingAssets/customgameconfig.txt, "key=value" text, optional): local
/// overrides read at start-up (ThreadCountLimit, cdnUrl, serverUrl, serverZone, logLevel,
/// isMsgLog, isPrintUrl) and the customer-service chat's addresses (supportUrl, supportWsUrl).
/// </summary>
public class CustomGameConfig
{
    private static CustomGameConfig m_Instance;

    public static CustomGameConfig Instance
    {
        get { return m_Instance ?? (m_Instance = new CustomGameConfig()); }
    }

    private readonly Dictionary<string, string> m_Values;

    private CustomGameConfig()
    {
        string path = FileUtil.StreamingPath + "customgameconfig.txt";
        m_Values = File.Exists(path) ? FileUtil.ReadKeyValues(File.ReadAllBytes(path)) : new Dictionary<string, string>();
    }

    /// <summary>
    /// Returns null when the key is not set.
    /// </summary>
    public string getConfig(string key)
    {
        string value;
        return m_Values.TryGetValue(key, out value) ? value : null;
    }
}
