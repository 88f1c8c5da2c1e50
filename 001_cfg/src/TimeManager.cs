using System;

/// <summary>
/// Server clock: the server time (Unix seconds) last received and the local time it arrived, so the
/// current server time runs on from it.
/// </summary>
public static class TimeManager
{
    /// <summary>
    /// Server time at the last sync; 0 until the server has sent one.
    /// </summary>
    public static int serverTime;

    /// <summary>
    /// Server-side adjustment sent with the server info.
    /// </summary>
    public static int adjustTime;

    /// <summary>
    /// Local Unix seconds (AppManager.GetTimeStamp) at the last sync.
    /// </summary>
    public static uint loginGameTime;

    public static void SetServerTime(int time)
    {
        serverTime = time;
        loginGameTime = AppManager.GetTimeStamp();
    }

    /// <summary>
    /// The current server time in Unix seconds, 0 before the first sync.
    /// </summary>
    public static int GetServerTime()
    {
        if (serverTime == 0)
        {
            return 0;
        }
        return serverTime + (int)(AppManager.GetTimeStamp() - loginGameTime);
    }

    /// <summary>
    /// Seconds the server clock runs ahead of the local clock.
    /// </summary>
    public static long GetCvsSTime()
    {
        if (serverTime == 0)
        {
            return 0;
        }
        return (long)GetServerTime() - AppManager.GetTimeStamp();
    }

    /// <summary>
    /// The current server time in Unix milliseconds (the local clock before the first sync).
    /// </summary>
    public static long GetTimeStamp()
    {
        long seconds = serverTime == 0 ? AppManager.GetTimeStamp() : GetServerTime();
        return seconds * 1000;
    }

    /// <summary>
    /// The time of day at the server's local hour: morning 6-11, day 11-17, evening 17-19, night.
    /// </summary>
    public static TimeSection getNRTime()
    {
        int hour = DateTime.Now.AddSeconds(GetCvsSTime()).Hour;
        if (hour >= 6 && hour < 11)
        {
            return TimeSection.Morning;
        }
        if (hour >= 11 && hour < 17)
        {
            return TimeSection.Noon;
        }
        if (hour >= 17 && hour < 19)
        {
            return TimeSection.Evening;
        }
        return TimeSection.Night;
    }
}
