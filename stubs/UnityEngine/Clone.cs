// Engine stand-in (not Unity): Instantiate's deep copy. Copies what the engine serializes: public and
// [SerializeField] fields (not readonly, not [NonSerialized]); arrays, List<T> and [Serializable] classes are
// copied deeply, UnityEvents start with no runtime listeners, references to objects inside the copied tree are
// re-pointed to their copies (also element by element in arrays such as ReferenceCollector.ReferenceMap).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class EngineClone
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component comp) src = comp.m_GameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is GameObject) continue;
                CopyComponent((Component)kv.Key, (Component)kv.Value, map);
            }
            root.m_Name = src.m_Name + "(Clone)";
            root.m_Scene = SceneManagement.SceneManager.ActiveHandle;
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            if (parent != null && worldSpace && !pos.HasValue)
            {
                Vector3 p = src.m_Transform.position; Quaternion q = src.m_Transform.rotation;
                rt.position = p; rt.rotation = q;
            }
            root.m_IsTemplate = false;
            if (root.activeInHierarchy) EngineLife.Propagate(root, true);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Type[] tr = src.m_Transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject go = new GameObject(src.m_Name, tr, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                map[c] = EngineLife.Create(go, c.GetType());
            }
            foreach (Transform ch in src.m_Transform.m_Children)
            {
                if (ch.m_Destroyed) continue;
                GameObject cg = CloneTree(ch.m_GameObject, map);
                cg.m_IsTemplate = false;
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        private static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st)
            {
                Transform dt = (Transform)dst;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
                if (st is RectTransform sr && dt is RectTransform dr)
                {
                    dr.m_AnchorMin = sr.m_AnchorMin; dr.m_AnchorMax = sr.m_AnchorMax; dr.m_SizeDelta = sr.m_SizeDelta; dr.m_Pivot = sr.m_Pivot;
                }
                return;
            }
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            CopyFields(src, dst, map, 0);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] r)) return r;
            List<FieldInfo> l = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    l.Add(f);
                }
            r = l.ToArray();
            s_Fields[type] = r;
            return r;
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null array, List or [Serializable] class field stays null in this copy; Unity's
            // serializer turns such a field into an empty array or list, or into a default
            // instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is UnityEventBase) return Activator.CreateInstance(t, true);
            // Values nested more than eight levels below a component field are skipped, and the
            // destination field is left as it was; Unity's serializer allows up to 10 levels.
            if (v is Delegate || depth > 7) return Skip;
            if (v is Array a)
            {
                if (a.Rank != 1) return Skip;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1);
                    r.SetValue(e == Skip ? null : e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                {
                    object e = CopyValue(x, map, depth + 1);
                    r.Add(e == Skip ? null : e);
                }
                return r;
            }
            if (t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.IsGenericType)
            {
                object r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return Skip;
        }
    }
}
