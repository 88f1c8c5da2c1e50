// Engine stand-in (not Unity): the player loop (one frame in the engine's order), object registry, Destroy queue, Invoke timers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PlayerLoopStandIn
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static bool s_Dirty;
        private static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly ConcurrentQueue<Action> s_MainThread = new ConcurrentQueue<Action>();

        private sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float time; public float repeat; public bool dead; }

        internal static bool QuitRequested;
        private static float s_FixedTime;

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static void Unregister() { s_Dirty = true; }

        /// <summary>Every live GameObject that is part of a scene (prefab templates excluded).</summary>
        internal static List<GameObject> AllGameObjects()
        {
            if (s_Dirty) { s_Objects.RemoveAll(g => g.m_Destroyed); s_Dirty = false; }
            List<GameObject> l = new List<GameObject>(s_Objects.Count);
            foreach (GameObject g in s_Objects)
                if (!g.m_Destroyed && !g.m_Transform.root.m_GameObject.m_IsTemplate) l.Add(g);
            return l;
        }

        /// <summary>Root objects of the scenes, in creation order.</summary>
        internal static List<GameObject> Roots()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject g in AllGameObjects()) if (g.m_Transform.m_Parent == null) l.Add(g);
            return l;
        }

        /// <summary>The active object at a hierarchy path ("Root/Child/..."), or null. "Name:N" is the Nth (from 1) of the
        /// active children of that name where they stand side by side (list rows cloned from one template).</summary>
        internal static GameObject FindActiveByPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in Roots())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                GameObject hit = Walk(root.m_Transform, parts, 1);
                if (hit != null) return hit;
            }
            return null;
        }
        private static GameObject Walk(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t.m_GameObject;
            foreach (Transform c in t.m_Children)
                if (c.m_GameObject.name == parts[i] && c.m_GameObject.activeInHierarchy)
                {
                    GameObject hit = Walk(c, parts, i + 1);
                    if (hit != null) return hit;
                }
            int colon = parts[i].LastIndexOf(':');
            if (colon <= 0 || !int.TryParse(parts[i].Substring(colon + 1), out int n)) return null;
            foreach (Transform c in t.m_Children)
                if (c.m_GameObject.name == parts[i].Substring(0, colon) && c.m_GameObject.activeInHierarchy && --n == 0) return Walk(c, parts, i + 1);
            return null;
        }

        internal static void QueueDestroy(Object obj, float delay) { s_DestroyQueue.Add((obj, Time.time + Math.Max(0f, delay))); }

        /// <summary>Runs an action on the loop thread at the start of the next frame (thread-safe).</summary>
        internal static void Post(Action a) { s_MainThread.Enqueue(a); }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_Invokes) if (ReferenceEquals(e.mb, mb) && (name == null || e.name == name)) e.dead = true;
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject g in AllGameObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components) if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed) l.Add(mb);
            }
            return l;
        }

        private static void Message(List<MonoBehaviour> list, string name)
        {
            foreach (MonoBehaviour mb in list)
                if (!mb.m_Destroyed && mb.m_Enabled && mb.m_Started && mb.m_GameObject.activeInHierarchy) EngineLife.Call(mb, name);
        }

        /// <summary>One frame: time, queued work, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
        internal static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            while (s_MainThread.TryDequeue(out Action a))
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            SceneManagement.SceneManager.Tick();

            List<MonoBehaviour> list = ActiveBehaviours();
            foreach (MonoBehaviour mb in list)
                if (!mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy) { mb.m_Started = true; EngineLife.Call(mb, "Start"); }
            // FixedUpdate as often as fixed steps fit into the elapsed time (at most 5 a frame)
            s_FixedTime += Time.deltaTime;
            for (int i = 0; i < 5 && s_FixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; i++)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.SetFixed(true);
                try { Message(list, "FixedUpdate"); } finally { Time.SetFixed(false); }
            }
            if (s_FixedTime > Time.fixedDeltaTime) s_FixedTime = 0f;
            list = ActiveBehaviours();
            foreach (MonoBehaviour mb in list)
                if (!mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy) { mb.m_Started = true; EngineLife.Call(mb, "Start"); }
            Message(list, "Update");

            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.dead || Time.time < e.time) continue;
                if (e.mb == null) { e.dead = true; continue; }
                if (e.repeat > 0f) e.time += e.repeat; else e.dead = true;
                if (e.mb.m_GameObject.activeInHierarchy || e.repeat <= 0f) EngineLife.Call(e.mb, e.name);
            }
            s_Invokes.RemoveAll(e => e.dead);
            CoroutineRunner.Tick(false);
            Message(ActiveBehaviours(), "LateUpdate");
            CoroutineRunner.Tick(true);

            float now = Time.time;
            List<(Object, float)> due = s_DestroyQueue.FindAll(d => d.time <= now);
            s_DestroyQueue.RemoveAll(d => d.time <= now);
            foreach ((Object o, float _) in due) EngineLife.DestroyNow(o);
        }

        /// <summary>The host quits: OnApplicationQuit to every behaviour, Application.quitting, then every object is destroyed (OnDisable, OnDestroy).</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours()) EngineLife.Call(mb, "OnApplicationQuit");
            Application.RaiseQuitting();
            foreach (GameObject root in Roots()) EngineLife.DestroyNow(root);
        }
    }
}
