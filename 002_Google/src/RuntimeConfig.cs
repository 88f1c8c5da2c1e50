using System.Collections.Generic;

/// <summary>
/// 运行配置 (on the CDN at SoftInfo.runtimeConfigPath): "key=value" text
/// (FileUtil.ReadKeyValues) with the public and the test addresses.
/// </summary>
public class RuntimeConfig
{
    public int softwareVersion;
    public bool isPublicSoft;
    public string cdnUrl;
    public string serverUrl;
    public string serverZoneId;
    public string testCdnUrl;
    public string testServerUrl;
    public string testServerZoneId;

    /// <summary>
    /// Returns null when the data holds no valid softwareVersion.
    /// </summary>
    public static RuntimeConfig ReadData(byte[] bytes)
    {
        if (bytes == null)
        {
            return null;
        }
        Dictionary<string, string> values = FileUtil.ReadKeyValues(bytes);
        string text;
        RuntimeConfig config = new RuntimeConfig();
        if (!values.TryGetValue("softwareVersion", out text) || !int.TryParse(text, out config.softwareVersion))
        {
            return null;
        }
        values.TryGetValue("isPublicSoft", out text);
        config.isPublicSoft = text == "true";
        values.TryGetValue("cdnUrl", out config.cdnUrl);
        values.TryGetValue("serverUrl", out config.serverUrl);
        values.TryGetValue("serverZoneId", out config.serverZoneId);
        values.TryGetValue("testCdnUrl", out config.testCdnUrl);
        values.TryGetValue("testServerUrl", out config.testServerUrl);
        values.TryGetValue("testServerZoneId", out config.testServerZoneId);
        return config;
    }
}
