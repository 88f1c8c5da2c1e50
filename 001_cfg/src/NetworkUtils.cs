/// <summary>
/// Helpers for values of server messages.
/// </summary>
public static class NetworkUtils
{
    /// <summary>
    /// A text field of a message as a string; a missing field is empty.
    /// </summary>
    public static string UStr(string value)
    {
        return value ?? string.Empty;
    }
}
