using System;
using System.Collections.Generic;

/// <summary>
/// 安装包下载网址 (softwebsite.bin on the CDN): "key=value" text (FileUtil.ReadKeyValues), one
/// line a channel: "Official=Open|http://...", the option then the address.
/// </summary>
public class SoftWebsite
{
    public ESoftWebsiteOption option;
    public string url;

    /// <summary>
    /// Returns null when the channel has no line.
    /// </summary>
    public static SoftWebsite ReadData(byte[] bytes, EChanelId chanelId)
    {
        Dictionary<string, string> values = FileUtil.ReadKeyValues(bytes);
        string text;
        if (!values.TryGetValue(chanelId.ToString(), out text))
        {
            return null;
        }
        SoftWebsite website = new SoftWebsite();
        int index = text.IndexOf('|');
        Enum.TryParse(index < 0 ? text : text.Substring(0, index), true, out website.option);
        website.url = index < 0 ? null : text.Substring(index + 1);
        return website;
    }
}
