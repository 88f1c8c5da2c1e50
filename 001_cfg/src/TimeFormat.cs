using System;

/// <summary>
/// Turns the Unix times of the protocol (seconds, sent as text) into local dates for display.
/// </summary>
public static class TimeFormat
{
    /// <summary>
    /// The local date of a Unix time in seconds; text that is no number gives the Unix epoch.
    /// </summary>
    public static DateTime GetDateTime(string timeStamp)
    {
        long.TryParse(timeStamp, out long seconds);
        return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
    }
}
