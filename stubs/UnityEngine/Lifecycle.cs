// Engine stand-in (not Unity): MonoBehaviour messages by reflection, activation, AddComponent and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineLife
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The message method (any access, most derived first, no parameters) or null.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) { m = mi; break; }
                if (m != null) break;
            }
            s_Messages[(type, name)] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is System.Collections.IEnumerator e && name == "Start") mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
        }

        /// <summary>Awake (once) and OnEnable (if enabled) for a behaviour of an active object.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>The object's activeInHierarchy changed: tell its behaviours and those of its active children.</summary>
        internal static void Propagate(GameObject go, bool active)
        {
            if (go.m_Destroyed) return;
            if (!active) CoroutineRunner.StopAll(go);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                if (go.activeInHierarchy != active) return;
                if (active) Activate(mb); else Deactivate(mb);
            }
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf && go.activeInHierarchy == active) Propagate(ch.m_GameObject, active);
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Activate(mb); else Deactivate(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform))
            {
                if (go.m_Transform is RectTransform) return go.m_Transform;
                return ReplaceTransform(go);
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && go.GetComponent(t) == null && !t.IsAbstract) AddComponent(go, t);
            Component c = Create(go, type);
            if (c is MonoBehaviour mb && go.activeInHierarchy) Activate(mb);
            return c;
        }

        /// <summary>Makes the component object without running any message.</summary>
        internal static Component Create(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        private static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            RectTransform rt = new RectTransform { m_GameObject = go };
            rt.m_Parent = old.m_Parent;
            rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        /// <summary>Destroys now: OnDisable/OnDestroy, detach, mark destroyed (children too).</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) { DestroyTree(go, true); return; }
            if (obj is Transform t) { DestroyTree(t.m_GameObject, true); return; }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { Deactivate(mb); CoroutineRunner.StopAll(mb); PlayerLoopStandIn.CancelInvoke(mb, null); if (mb.m_Awoken) Call(mb, "OnDestroy"); }
                c.m_Destroyed = true;
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject go, bool top)
        {
            if (go.m_Destroyed) return;
            if (top && go.activeInHierarchy)
            {
                // deactivate the whole tree first (OnDisable), as the engine does
                go.m_ActiveSelf = false;
                Propagate(go, false);
                go.m_ActiveSelf = true;
            }
            CoroutineRunner.StopAll(go);
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    PlayerLoopStandIn.CancelInvoke(mb, null);
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
            foreach (Transform ch in go.m_Transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject, false);
            if (top && go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            PlayerLoopStandIn.Unregister();
        }
    }
}
