using System;

/// <summary>
/// String parsing helpers used by the panels.
/// </summary>
public static class HexStringExtensions
{
    /// <summary>
    /// The text as an int: decimal, or hexadecimal with a "0x" prefix; defaultValue when it is no
    /// number.
    /// </summary>
    public static int ToInt(this string text, int defaultValue = 0)
    {
        if (string.IsNullOrEmpty(text))
        {
            return defaultValue;
        }
        text = text.Trim();
        if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
        {
            return int.TryParse(text.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out int hex) ? hex : defaultValue;
        }
        return int.TryParse(text, out int value) ? value : defaultValue;
    }

    /// <summary>
    /// Split on the separator; a null text gives an empty array.
    /// </summary>
    public static string[] SplitEx(this string text, char separator)
    {
        return text == null ? new string[0] : text.Split(separator);
    }
}
