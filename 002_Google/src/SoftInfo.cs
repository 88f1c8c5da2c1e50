using System;

/// <summary>
/// 安装包信息 (StreamingAssets/softinfo.bin): the master package's AssetVersion plus the keys
/// dnsConfigUrl, runtimeConfigPath and masterType, in the same "key=value" text.
/// </summary>
public class SoftInfo : AssetVersion
{
    /// <summary>
    /// DNS配置文件的地址.
    /// </summary>
    public string dnsConfigUrl;

    /// <summary>
    /// 运行配置文件在CDN上的相对路径.
    /// </summary>
    public string runtimeConfigPath;

    /// <summary>
    /// 母包类型.
    /// </summary>
    public EMasterPackageType masterType;

    public SoftInfo(byte[] bytes) : base(bytes)
    {
        dnsConfigUrl = GetValue("dnsConfigUrl");
        runtimeConfigPath = GetValue("runtimeConfigPath");
        Enum.TryParse(GetValue("masterType"), true, out masterType);
    }
}
