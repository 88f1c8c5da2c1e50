using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// 资源版本 (version.bin): "key=value" text (FileUtil.ReadKeyValues) with packageId,
/// softwareVersion and assetVersion.
/// </summary>
public class AssetVersion
{
    public int packageId;
    public int softwareVersion;
    public long assetVersion;

    /// <summary>
    /// Every key of the file, for subclasses that read more keys.
    /// </summary>
    protected readonly Dictionary<string, string> m_Values;

    public AssetVersion(byte[] bytes)
    {
        m_Values = FileUtil.ReadKeyValues(bytes);
        int.TryParse(GetValue("packageId"), out packageId);
        int.TryParse(GetValue("softwareVersion"), out softwareVersion);
        long.TryParse(GetValue("assetVersion"), out assetVersion);
    }

    public AssetVersion(string filePath) : this(File.ReadAllBytes(filePath))
    {
    }

    /// <summary>
    /// Returns null when the key is absent.
    /// </summary>
    public string GetValue(string key)
    {
        string value;
        return m_Values.TryGetValue(key, out value) ? value : null;
    }

    public void Save(string path)
    {
        string text = string.Format("packageId={0}\nsoftwareVersion={1}\nassetVersion={2}\n", packageId, softwareVersion, assetVersion);
        FileUtil.SaveFile(path, Encoding.UTF8.GetBytes(text));
    }
}
