// Engine stand-in (not Unity): scenes by name (blank, or built from a view file), loading over frames, scene events, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public int handle => m_Handle;
        private SceneManager.SceneData Data => SceneManager.Get(m_Handle);
        public string name => Data == null ? null : Data.name;
        public string path => Data == null ? "" : Data.path;
        public bool isLoaded => Data != null && Data.loaded;
        public bool IsValid() { return Data != null; }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> l = new List<GameObject>();
            GetRootGameObjects(l);
            return l.ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (GameObject g in PlayerLoopStandIn.Roots()) if (g.m_Scene == m_Handle) rootGameObjects.Add(g);
        }
        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public class SceneManager
    {
        internal sealed class SceneData { public string name; public string path; public bool loaded = true; }
        private sealed class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public Scene unload; public bool isUnload; }

        private static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        private static readonly List<int> s_Order = new List<int>();
        private static readonly List<Pending> s_Pending = new List<Pending>();
        private static int s_NextHandle = 2;
        private static int s_Active = -1;
        internal const int DontDestroyHandle = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static SceneData Get(int handle) { return s_Scenes.TryGetValue(handle, out SceneData d) ? d : null; }

        /// <summary>Handle of the active scene; a blank start scene is made on first use.</summary>
        internal static int ActiveHandle
        {
            get
            {
                if (s_Active < 0) s_Active = Add("Launcher");
                return s_Active;
            }
        }

        /// <summary>The player's start scene (blank, active).</summary>
        internal static Scene CreateStartScene(string name)
        {
            if (!s_Scenes.ContainsKey(DontDestroyHandle)) s_Scenes[DontDestroyHandle] = new SceneData { name = "DontDestroyOnLoad", path = "" };
            s_Active = Add(name);
            return new Scene(s_Active);
        }

        private static int Add(string name)
        {
            if (!s_Scenes.ContainsKey(DontDestroyHandle)) s_Scenes[DontDestroyHandle] = new SceneData { name = "DontDestroyOnLoad", path = "" };
            int h = s_NextHandle++;
            s_Scenes[h] = new SceneData { name = name, path = FindScenePath(ref name) };
            s_Scenes[h].name = name;
            s_Order.Add(h);
            return h;
        }

        /// <summary>A scene file "name.unity" under assets/ gives the path (relative to assets/) and the name's case.</summary>
        private static string FindScenePath(ref string name)
        {
            try
            {
                string root = Application.dataPath;
                if (Directory.Exists(root))
                    foreach (string f in Directory.EnumerateFiles(root, "*.unity", SearchOption.AllDirectories))
                        if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                        {
                            name = Path.GetFileNameWithoutExtension(f);
                            return Path.GetRelativePath(root, f).Replace('\\', '/');
                        }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return "Assets/Scenes/" + name + ".unity";
        }

        public static Scene GetActiveScene() { return new Scene(ActiveHandle); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene.handle == DontDestroyHandle) return false;
            int old = ActiveHandle;
            s_Active = scene.handle;
            if (old != s_Active) activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// LoadScene only queues the same work as LoadSceneAsync, so the scene appears after four
        /// Tick calls (progress 0.3, 0.6, 0.9, then activation once allowSceneActivation permits),
        /// not on the next frame as in Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Any name is accepted and becomes a scene, blank unless a matching view file exists,
        /// whereas Unity refuses to load a scene that is not in the build settings.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Pending p = new Pending { name = sceneName, mode = mode, op = new AsyncOperation() };
            s_Pending.Add(p);
            return p.op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Pending p = new Pending { isUnload = true, unload = scene, op = new AsyncOperation() };
            s_Pending.Add(p);
            return p.op;
        }

        private static void Unload(int handle)
        {
            SceneData d = Get(handle);
            if (d == null || handle == DontDestroyHandle) return;
            foreach (GameObject g in new Scene(handle).GetRootGameObjects()) EngineLife.DestroyNow(g);
            d.loaded = false;
            s_Order.Remove(handle);
            sceneUnloaded?.Invoke(new Scene(handle));
            s_Scenes.Remove(handle);
            // Unloading the last scene is allowed here: the active handle becomes -1, and the next
            // use of ActiveHandle makes a fresh blank "Launcher" scene. Unity does not unload the
            // last loaded scene.
            if (s_Active == handle) s_Active = s_Order.Count > 0 ? s_Order[0] : -1;
        }

        /// <summary>
        /// A scene file that holds a prefab view: its root's children become the scene's root objects,
        /// awake before sceneLoaded. Other scenes stay blank.
        /// </summary>
        private static void BuildView(int handle)
        {
            string file = Path.Combine(Application.dataPath, Get(handle).path);
            GameObject view = File.Exists(file) ? PrefabView.Load(file) : null;
            if (view == null) return;
            GameObject copy = (GameObject)EngineClone.Clone(view, null, false, null, null);
            copy.m_Scene = handle;
            while (copy.transform.childCount > 0) copy.transform.GetChild(0).SetParent(null, false);
            EngineLife.DestroyNow(copy);
            EngineLife.DestroyNow(view);
        }

        /// <summary>Advances pending loads (called by the player loop at the start of each frame).</summary>
        internal static void Tick()
        {
            foreach (Pending p in s_Pending.ToArray())
            {
                if (p.isUnload)
                {
                    s_Pending.Remove(p);
                    Unload(p.unload.handle);
                    p.op.Complete();
                    continue;
                }
                if (p.op.m_Progress < 0.9f) { p.op.m_Progress = Math.Min(0.9f, p.op.m_Progress + 0.3f); continue; }
                if (!p.op.allowSceneActivation) continue;
                s_Pending.Remove(p);
                int old = ActiveHandle;
                if (p.mode == LoadSceneMode.Single)
                    foreach (int h in s_Order.ToArray()) Unload(h);
                int nh = Add(p.name);
                Scene ns = new Scene(nh);
                if (p.mode == LoadSceneMode.Single)
                {
                    s_Active = nh;
                    activeSceneChanged?.Invoke(new Scene(old), ns);
                }
                BuildView(nh);
                sceneLoaded?.Invoke(ns, p.mode);
                p.op.Complete();
            }
        }
    }
}
