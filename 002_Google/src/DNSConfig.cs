using System;
using System.Collections.Generic;

/// <summary>
/// DNS配置: "key=value" text (FileUtil.ReadKeyValues) fetched over HTTP, one key per EDNSConfig
/// name, e.g. "CdnDNS=http://127.0.0.1:18080/cdn".
/// </summary>
public class DNSConfig
{
    private Dictionary<string, string> m_Values = new Dictionary<string, string>();
    private string m_Url;
    private int m_TryTimes;
    private Action<DNSConfig> m_CallBack;

    /// <summary>
    /// Fetches the config, trying at most tryTimes times; the callback gets this config either
    /// way, empty when every try failed.
    /// </summary>
    public void LoadConfig(string url, Action<DNSConfig> callBack, int tryTimes)
    {
        m_Url = url;
        m_CallBack = callBack;
        m_TryTimes = tryTimes;
        FileUtil.WebRequestBytes(FileUtil.GetUrl(url, 2), null, null, onLoaded);
    }

    private void onLoaded(bool success, byte[] bytes)
    {
        if (success)
        {
            m_Values = FileUtil.ReadKeyValues(bytes);
        }
        else if (--m_TryTimes > 0)
        {
            FileUtil.WebRequestBytes(FileUtil.GetUrl(m_Url, 2), null, null, onLoaded);
            return;
        }
        else
        {
            Log.Error("Can't get dns config:" + m_Url);
        }
        Action<DNSConfig> callBack = m_CallBack;
        m_CallBack = null;
        callBack?.Invoke(this);
    }

    /// <summary>
    /// Returns null when the key is absent.
    /// </summary>
    public string GetConfig(EDNSConfig key)
    {
        string value;
        return m_Values.TryGetValue(key.ToString(), out value) ? value : null;
    }
}
