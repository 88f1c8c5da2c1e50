using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// 转换工具
/// </summary>
public static class ConvertUtils
{
    /// <summary>
    /// Lower-case hex MD5 of the text's UTF-8 bytes.
    /// </summary>
    public static string Md5(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }

    /// <summary>
    /// Parses JSON into Dictionary&lt;string, object&gt; (objects), List&lt;object&gt; (arrays) and
    /// plain values; null when the text is no JSON.
    /// </summary>
    public static object ParseJson(string json)
    {
        try
        {
            return toObject(JToken.Parse(json));
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// The form's url-encoded fields as a JSON object (for logs).
    /// </summary>
    public static string WWWFormToJson(WWWForm form)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (form != null && form.data != null)
        {
            foreach (string pair in Encoding.UTF8.GetString(form.data).Split('&'))
            {
                int index = pair.IndexOf('=');
                if (index > 0)
                {
                    fields[Uri.UnescapeDataString(pair.Substring(0, index))] = Uri.UnescapeDataString(pair.Substring(index + 1).Replace('+', ' '));
                }
            }
        }
        return JsonConvert.SerializeObject(fields);
    }

    private static object toObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                return ((JObject)token).Properties().ToDictionary(p => p.Name, p => toObject(p.Value));
            case JTokenType.Array:
                return token.Select(toObject).ToList();
            default:
                return ((JValue)token).Value;
        }
    }
}
