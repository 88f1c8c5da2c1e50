/*
 * Static global state: platform query, quit flag, window-close callbacks, release-or-test server
 * settings chosen from a RuntimeConfig, and a cached lookup of a scene object named "Reporter"
 * with its Reporter component.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameManager
{
    public static MonoBehaviour Launcher;   // 初始化后这个必须不为null, 否则访问下列代码时会为空
    public const string ProductName = "elravex";  // 游戏中心
    public const string ProductPackName = "cross";   // 跨平台

    /// <summary>
    /// Set only by SetRunTimeConfig.
    /// </summary>
    public static bool IsPublicSoft { get; private set; } // 是否提审包; true为提审包 false为平台包

    public static RuntimePlatform GetCurPlatform()
    {
        return Application.platform;
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static bool ProcessQuit { get; private set; } = false;

    public static void Quit()
    {
        // The flag is set before Application.Quit, so code that runs during shutdown can see that
        // the quit was requested.
        ProcessQuit = true;
        Application.Quit();
    }

    public static bool IsSceneLoading;

    public static bool IsMsgLog;
    public static AssetVersion curAssetVersion;
    public static SoftInfo softInfo;
    public static DNSConfig dnsConfig;
    
    private static Action<bool> OnWindowWantClose;

    public static void RegistWantCloseEvent(Action<bool> callBack)
    {
        if (callBack == null)
            return;
        // Removing before adding makes registration idempotent: a callback registered twice still
        // runs once per dispatch.
        OnWindowWantClose -= callBack;
        OnWindowWantClose += callBack;
    }

    public static void UnRegistWantCloseEvent(Action<bool> callBack)
    {
        if (callBack == null)
            return;
        OnWindowWantClose -= callBack;
    }

    public static void DispatchWantClose(bool bl)
    {
        OnWindowWantClose?.Invoke(bl);
    }

    internal static void SetRunTimeConfig(RuntimeConfig runtimeConfig)
    {
        if (runtimeConfig == null)
            return;
        // softInfo must be set before this call. Examples: local 5 with config 6 gives true; 6 and
        // 6 with isPublicSoft false gives false; local 7 with config 6 gives false, which selects
        // the test settings.
        var hasPublicSoft = softInfo.softwareVersion < runtimeConfig.softwareVersion ||
                            (softInfo.softwareVersion == runtimeConfig.softwareVersion && runtimeConfig.isPublicSoft);
        Debug.Log($"softInfo.softwareVersion={softInfo.softwareVersion} runtimeConfig.softwareVersion={runtimeConfig.softwareVersion}  runtimeConfig.isPublicSoft={runtimeConfig.isPublicSoft}  isPublic={hasPublicSoft}");
        IsPublicSoft = hasPublicSoft;
        if (hasPublicSoft)
        {
            GameSetting.Instance.CDNUrl = runtimeConfig.cdnUrl;
            GameSetting.Instance.ServerUrl = runtimeConfig.serverUrl;
            GameSetting.Instance.ServerZone = runtimeConfig.serverZoneId;
        }
        else
        {
            GameSetting.Instance.CDNUrl = runtimeConfig.testCdnUrl;
            GameSetting.Instance.ServerUrl = runtimeConfig.testServerUrl;
            GameSetting.Instance.ServerZone = runtimeConfig.testServerZoneId;
        }
    }

    #region Reporter
    private static GameObject _reporterObj;
    private static Reporter _reporter;

    public static GameObject GetReporterObj()
    {
        // Unity's null check is also true for a destroyed object, so a destroyed Reporter triggers
        // a new lookup. GameObject.Find only finds active objects, so a Reporter that is inactive
        // before its first lookup is not found.
        if (_reporterObj == null)
        {
            _reporterObj = GameObject.Find("Reporter");
            if (_reporterObj != null)
            {
                _reporter = _reporterObj.GetComponent<Reporter>();
            }
        }
        return _reporterObj;
    }

    public static Reporter GetReporter()
    {
        // Same lookup as GetReporterObj; both fill _reporterObj and _reporter together.
        if (_reporterObj == null)
        {
            _reporterObj = GameObject.Find("Reporter");
            if (_reporterObj != null)
            {
                _reporter = _reporterObj.GetComponent<Reporter>();
            }
        }
        return _reporter;
    }

    public static void OpenReporter()
    {
        GameObject reporterObj = GetReporterObj();
        reporterObj?.SetActive(true);
    }

    public static void CloseReporter()
    {
        GameObject reporterObj = GetReporterObj();
        reporterObj?.SetActive(false);
    }

    public static void SetReporterSleep(bool sleep)
    {
        Reporter reporter = GetReporter();
        reporter?.SetSleep(sleep);
    }

    public static void SetNumOfCircleToShow(int circleNum)
    {
        if (GetReporter() != null)
        {
            // GetReporter has just filled _reporter, so the field is used directly.
            _reporter.numOfCircleToShow = circleNum;
        }
    }

    public static void SetLogEnabled(bool enabled)
    {
        // Turns off all output through Debug.unityLogger, including this class's own Debug.Log
        // calls.
        Debug.unityLogger.logEnabled = enabled;
    }
    #endregion
}
