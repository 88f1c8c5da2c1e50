using System;
using System.Reflection;
using JalvaNor;
using UnityEngine;

/// <summary>
/// 启动器: the component of the start scene. It runs the start-up chain of ElravexEntry, forwards
/// the frame and application messages to it, and at the end starts the hot-update part.
/// </summary>
public class Launcher : MonoBehaviour
{
    /// <summary>
    /// 热更程序集 and its entry component.
    /// </summary>
    private const string HotfixAssemblyName = "001_cfg";
    private const string HotfixEntryTypeName = "GameManagerHotfix";

    private void Awake()
    {
        GameManager.Launcher = this;
        DontDestroyOnLoad(gameObject);
        AppManager.Init();
        gameObject.AddComponent<LuaManager>();
        ElravexEntry.Start(onStartGame);
    }

    private void Update()
    {
        ElravexEntry.Update();
    }

    private void FixedUpdate()
    {
        ElravexEntry.FixedUpdate();
    }

    private void LateUpdate()
    {
        ElravexEntry.LateUpdate();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        ElravexEntry.OnApplicationPause(pauseStatus);
    }

    private void OnApplicationQuit()
    {
        ElravexEntry.ApplicationQuit();
    }

    /// <summary>
    /// The launcher cannot reference the hot-update assembly, so it is loaded by name and its
    /// entry component added to this object.
    /// </summary>
    private void onStartGame()
    {
        Type entryType;
        try
        {
            entryType = Assembly.Load(HotfixAssemblyName).GetType(HotfixEntryTypeName, true);
        }
        catch (Exception e)
        {
            Debug.LogError("Can't load the hot-update part:" + e.Message);
            return;
        }
        Debug.Log("Start hot-update part:" + entryType.FullName);
        gameObject.AddComponent(entryType);
    }
}
