using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 资源管理器. Asset paths ("assets/res/...") are relative to the project folder: the package's
/// copy lies under Application.dataPath, an updated copy under FileUtil.AssetPath and wins. Named
/// bundles are folders listed in the bundle info file (GameSetting.ABInfoFileName, "key=value"
/// text: bundle name = folder relative to those roots).
/// </summary>
public class ResourceManager
{
    private static ResourceManager m_Instance;

    public static ResourceManager Instance
    {
        get { return m_Instance ?? (m_Instance = new ResourceManager()); }
    }

    /// <summary>
    /// 是否有资源缺失 (files left for the in-game update).
    /// </summary>
    public bool HaveAssetMissing { get; set; }

    private string m_AssetPath;
    private string m_BasePath;
    private Action<bool> m_InitCallBack;
    private Dictionary<string, string> m_BundleFolders;
    private readonly Dictionary<string, Resource> m_Resources = new Dictionary<string, Resource>();
    private Resource m_RootRes;

    /// <summary>
    /// Reads the bundle info file (the updated copy, else the package's through loadStreaming).
    /// The package's bundles lie under Application.dataPath, so streamingPath is not needed.
    /// </summary>
    public void Init(Action<bool> callBack, Action<string, Action<bool, byte[]>> loadStreaming, string assetPath, string streamingPath, string abInfoFileName)
    {
        m_InitCallBack = callBack;
        m_AssetPath = assetPath;
        m_BasePath = Application.dataPath + "/";
        string updatedInfo = assetPath + abInfoFileName;
        if (File.Exists(updatedInfo))
        {
            onABInfo(true, File.ReadAllBytes(updatedInfo));
        }
        else
        {
            loadStreaming(abInfoFileName, onABInfo);
        }
    }

    private void onABInfo(bool success, byte[] bytes)
    {
        if (success)
        {
            m_BundleFolders = FileUtil.ReadKeyValues(bytes);
            m_RootRes = loadResource("", "");
            // The manager's own reference keeps the project folder loaded.
            m_RootRes.AddReference();
        }
        else
        {
            Log.Error("Can't read the asset bundle info file");
        }
        Action<bool> callBack = m_InitCallBack;
        m_InitCallBack = null;
        callBack?.Invoke(success);
    }

    /// <summary>
    /// The bundle of that name, or null when the info file does not list it or its folder is
    /// missing. callBack gets it at once when sync, else on the next update.
    /// </summary>
    public Resource LoadResByABName(string abName, Action<Resource> callBack = null, bool sync = true)
    {
        string folder;
        Resource res = m_BundleFolders != null && m_BundleFolders.TryGetValue(abName, out folder) ? loadResource(abName, folder) : null;
        callBackRes(res, callBack, sync);
        return res;
    }

    /// <summary>
    /// The bundle holding that asset path: the project folder.
    /// </summary>
    public Resource LoadResByPath(string assetPath, Action<Resource> callBack = null, bool sync = true)
    {
        callBackRes(m_RootRes, callBack, sync);
        return m_RootRes;
    }

    public string GetSceneName(string scenePath)
    {
        return Path.GetFileNameWithoutExtension(scenePath);
    }

    public Object LoadAsset(string assetPath, Type type = null)
    {
        return m_RootRes.GetAsset(assetPath, type ?? typeof(Object));
    }

    /// <summary>
    /// Loads on the next update; the handle stops it (RemoveAssetLoadHandle).
    /// </summary>
    public int LoadAssetAsync(string assetPath, Type type, Action<Object> callBack)
    {
        return Events.AddTimeInvoke(0f, () => callBack?.Invoke(LoadAsset(assetPath, type)));
    }

    public void RemoveAssetLoadHandle(int handle)
    {
        Events.KillInvoke(handle);
    }

    /// <summary>
    /// Assets stay with their bundle, which SubReference unloads, so there is nothing to release
    /// for one asset.
    /// </summary>
    public void DisposeAsset(Object asset)
    {
    }

    /// <summary>
    /// Called by a Resource whose last reference went: the next load opens it again.
    /// </summary>
    public void OnResourceUnload(Resource res)
    {
        m_Resources.Remove(res.Name);
    }

    private Resource loadResource(string name, string folder)
    {
        Resource res;
        if (m_Resources.TryGetValue(name, out res))
        {
            return res;
        }
        List<AssetBundle> bundles = new List<AssetBundle>();
        foreach (string root in new[] { m_AssetPath, m_BasePath })
        {
            string path = root + folder;
            AssetBundle bundle = Directory.Exists(path) ? AssetBundle.LoadFromFile(path) : null;
            if (bundle != null)
            {
                bundles.Add(bundle);
            }
        }
        if (bundles.Count == 0)
        {
            return null;
        }
        res = new Resource(name, bundles);
        m_Resources.Add(name, res);
        return res;
    }

    private static void callBackRes(Resource res, Action<Resource> callBack, bool sync)
    {
        if (callBack == null)
        {
            return;
        }
        if (sync)
        {
            callBack(res);
        }
        else
        {
            Events.AddTimeInvoke(0f, () => callBack(res));
        }
    }
}
