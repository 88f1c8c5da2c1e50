using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Platform name and random codes for the web and login requests.
/// </summary>
public static class SystemUtils
{
    private const string m_CheckCodeChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private static readonly System.Random m_Random = new System.Random();

    public static string GetPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "android";
            case RuntimePlatform.IPhonePlayer:
                return "ios";
            default:
                return "pc";
        }
    }

    /// <summary>
    /// A random code of letters and digits of the given length.
    /// </summary>
    public static string GenerateCheckCode(int length)
    {
        StringBuilder sb = new StringBuilder(length);
        for (int i = 0; i < length; i++)
        {
            sb.Append(m_CheckCodeChars[m_Random.Next(m_CheckCodeChars.Length)]);
        }
        return sb.ToString();
    }
}
