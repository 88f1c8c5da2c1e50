using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// 日志: filters by CurLogLevel; safe to call from worker threads.
/// </summary>
public static class Log
{
    /// <summary>
    /// Messages of a level above this one are dropped.
    /// </summary>
    public static ELogLevel CurLogLevel = ELogLevel.Warning;

    private static readonly object m_Lock = new object();

    /// <param name="stackTrace">false writes the plain line to the console, without the engine log.</param>
    public static void Debug(string msg, bool stackTrace = true)
    {
        write(ELogLevel.Debug, msg, stackTrace);
    }

    public static void Warning(string msg, bool stackTrace = true)
    {
        write(ELogLevel.Warning, msg, stackTrace);
    }

    public static void Error(string msg, bool stackTrace = true)
    {
        write(ELogLevel.Error, msg, stackTrace);
    }

    public static void ErrorFormat(string format, params object[] args)
    {
        write(ELogLevel.Error, string.Format(format, args), true);
    }

    /// <summary>
    /// Indents JSON text; text that is no JSON is returned as it is.
    /// </summary>
    public static string JsonPrettyFormat(string json)
    {
        try
        {
            return JToken.Parse(json).ToString(Formatting.Indented);
        }
        catch (Exception)
        {
            return json;
        }
    }

    private static void write(ELogLevel level, string msg, bool stackTrace)
    {
        if (level > CurLogLevel)
        {
            return;
        }
        lock (m_Lock)
        {
            if (!stackTrace)
            {
                Console.WriteLine("[" + level + "] " + msg);
            }
            else if (level == ELogLevel.Error)
            {
                UnityEngine.Debug.LogError(msg);
            }
            else if (level == ELogLevel.Warning)
            {
                UnityEngine.Debug.LogWarning(msg);
            }
            else
            {
                UnityEngine.Debug.Log(msg);
            }
        }
    }
}
