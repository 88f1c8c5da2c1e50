// Engine stand-in (not Unity): an asset bundle is a plain folder; its files become prefab views, text or blank art (CONTRACTS, "Asset bundles").
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private string m_Folder;
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<AssetBundle> s_All = new List<AssetBundle>();

        private AssetBundle() { }

        /// <summary>path is a folder; null (and an error) when it is missing or already loaded.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            string full = Path.GetFullPath(path).TrimEnd('/', '\\');
            foreach (AssetBundle b in s_All)
                if (string.Equals(b.m_Folder, full, StringComparison.OrdinalIgnoreCase)) { Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            AssetBundle ab = new AssetBundle { m_Folder = full, m_Name = Path.GetFileName(full) };
            s_All.Add(ab);
            return ab;
        }

        /// <summary>Paths of all files, relative to the folder, lower case.</summary>
        public string[] GetAllAssetNames()
        {
            if (!Directory.Exists(m_Folder)) return new string[0];
            List<string> l = new List<string>();
            foreach (string f in Directory.EnumerateFiles(m_Folder, "*", SearchOption.AllDirectories))
                l.Add(Path.GetRelativePath(m_Folder, f).Replace('\\', '/').ToLowerInvariant());
            return l.ToArray();
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type)
        {
            if (name == null) throw new NullReferenceException("The input asset name cannot be null.");
            if (type == null) throw new NullReferenceException("The input type cannot be null.");
            string key = name.Replace('\\', '/').TrimStart('/') + "|" + type.FullName;
            if (m_Loaded.TryGetValue(key, out Object o) && o != null) return o;
            o = AssetFiles.Load(FindFile(name), name, type);
            if (o != null) m_Loaded[key] = o;
            return o;
        }

        /// <summary>Done at the start of the next frame.</summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            PlayerLoopStandIn.Post(() => { r.m_Asset = LoadAsset(name, type); r.Complete(); });
            return r;
        }

        public T[] LoadAllAssets<T>() where T : Object { return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o); }
        public Object[] LoadAllAssets(Type type)
        {
            List<Object> l = new List<Object>();
            foreach (string n in GetAllAssetNames())
            {
                if (!AssetFiles.Fits(Path.GetExtension(n), type)) continue;
                Object o = LoadAsset(n, type);
                if (o != null && type.IsInstanceOfType(o)) l.Add(o);
            }
            return l.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_All.Remove(this);
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Loaded.Values) if (o is GameObject g) EngineLife.DestroyNow(g); else if (o != null) o.m_Destroyed = true;
            m_Loaded.Clear();
            m_Destroyed = true;
        }

        /// <summary>The file for an asset name (relative path, any case), or null.</summary>
        private string FindFile(string name)
        {
            // Only a path relative to the folder, with its extension, finds a file, though in any
            // letter case; Unity also finds an asset in a bundle by its bare file name.
            string rel = name.Replace('\\', '/').TrimStart('/');
            string direct = Path.Combine(m_Folder, rel);
            if (File.Exists(direct)) return direct;
            string cur = m_Folder;
            foreach (string part in rel.Split('/'))
            {
                if (!Directory.Exists(cur)) return null;
                string next = null;
                foreach (string e in Directory.EnumerateFileSystemEntries(cur))
                    if (string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) { next = e; break; }
                if (next == null) return null;
                cur = next;
            }
            return File.Exists(cur) ? cur : null;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }
}
