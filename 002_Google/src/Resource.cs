using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 资源: the asset bundles of one bundle name, the updated copy first, then the package's.
/// ResourceManager hands it out; the last SubReference unloads it.
/// </summary>
public class Resource
{
    private readonly List<AssetBundle> m_Bundles;
    private readonly Dictionary<AssetBundle, Dictionary<string, string>> m_ShortNames = new Dictionary<AssetBundle, Dictionary<string, string>>();
    private int m_RefCount;

    /// <summary>
    /// 资源名 (the bundle name).
    /// </summary>
    public string Name { get; private set; }

    public Resource(string name, List<AssetBundle> bundles)
    {
        Name = name;
        m_Bundles = bundles;
    }

    public void AddReference()
    {
        m_RefCount++;
    }

    public void SubReference()
    {
        if (m_RefCount <= 0)
        {
            return;
        }
        if (--m_RefCount == 0)
        {
            foreach (AssetBundle bundle in m_Bundles)
            {
                bundle.Unload(false);
            }
            m_Bundles.Clear();
            ResourceManager.Instance.OnResourceUnload(this);
        }
    }

    /// <summary>
    /// The asset at that path in the bundle, or by its bare name (no folder, no extension).
    /// </summary>
    public T GetAsset<T>(string assetName) where T : Object
    {
        return GetAsset(assetName, typeof(T)) as T;
    }

    public Object GetAsset(string assetName, Type type)
    {
        foreach (AssetBundle bundle in m_Bundles)
        {
            Object asset = bundle.LoadAsset(assetName, type);
            string fullName;
            if (asset == null && assetName.IndexOf('/') < 0 && getShortNames(bundle).TryGetValue(assetName.ToLowerInvariant(), out fullName))
            {
                asset = bundle.LoadAsset(fullName, type);
            }
            if (asset != null)
            {
                return asset;
            }
        }
        return null;
    }

    /// <summary>
    /// Every asset of that type, an updated one hiding the package's of the same name.
    /// </summary>
    public IEnumerable<T> GetAllAsset<T>() where T : Object
    {
        List<T> assets = new List<T>();
        HashSet<string> names = new HashSet<string>();
        foreach (AssetBundle bundle in m_Bundles)
        {
            foreach (T asset in bundle.LoadAllAssets<T>())
            {
                if (names.Add(asset.name))
                {
                    assets.Add(asset);
                }
            }
        }
        return assets;
    }

    private Dictionary<string, string> getShortNames(AssetBundle bundle)
    {
        Dictionary<string, string> shortNames;
        if (!m_ShortNames.TryGetValue(bundle, out shortNames))
        {
            shortNames = new Dictionary<string, string>();
            foreach (string assetName in bundle.GetAllAssetNames())
            {
                shortNames[Path.GetFileNameWithoutExtension(assetName).ToLowerInvariant()] = assetName;
            }
            m_ShortNames.Add(bundle, shortNames);
        }
        return shortNames;
    }
}
