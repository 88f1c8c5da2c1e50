// Engine stand-in (not Unity): SuperScrollView shared core: item templates, the shown index window and the item pool.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    /// <summary>Headless virtualised list: shows a window of at most MaxShown indices, recycling items per template name.</summary>
    internal sealed class ListViewCore<TItem> where TItem : Component
    {
        /// <summary>
        /// Up to this many items are built from the first index regardless of the viewport size,
        /// whereas SuperScrollView creates only the items that come within its distance thresholds
        /// of the viewport.
        /// </summary>
        internal const int MaxShown = 100;

        private readonly MonoBehaviour m_View;
        private readonly Func<TItem, string> m_GetName;
        private readonly Action<TItem, string, int> m_Setup;
        private readonly Dictionary<string, GameObject> m_Templates = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, Queue<TItem>> m_Pool = new Dictionary<string, Queue<TItem>>();

        internal Func<int, TItem> GetItem;
        internal int Count;
        internal int First;
        /// <summary>A refresh asked for while the list was inactive: done when it is enabled (the list builds its items only while active).</summary>
        internal bool Pending;
        private bool m_Refreshing;
        internal readonly SortedDictionary<int, TItem> Shown = new SortedDictionary<int, TItem>();

        internal ListViewCore(MonoBehaviour view, Func<TItem, string> getName, Action<TItem, string, int> setup)
        {
            m_View = view; m_GetName = getName; m_Setup = setup;
        }

        internal ScrollRect ScrollRect { get { return m_View.GetComponent<ScrollRect>(); } }

        internal Transform Content
        {
            get
            {
                ScrollRect sr = ScrollRect;
                return sr != null && sr.content != null ? (Transform)sr.content : m_View.transform;
            }
        }

        private GameObject FindTemplate(string name)
        {
            GameObject go;
            if (m_Templates.TryGetValue(name, out go) && go != null) return go;
            Transform t = Content.Find(name);
            if (t == null) t = FindDeep(m_View.transform, name);
            if (t == null) return null;
            go = t.gameObject;
            go.SetActive(false);
            m_Templates[name] = go;
            return go;
        }

        private static Transform FindDeep(Transform root, string name)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                Transform c = root.GetChild(i);
                if (c.name == name) return c;
                Transform r = FindDeep(c, name);
                if (r != null) return r;
            }
            return null;
        }

        internal TItem New(string prefabName)
        {
            Queue<TItem> q;
            TItem item = null;
            if (m_Pool.TryGetValue(prefabName, out q))
                while (q.Count > 0 && item == null) item = q.Dequeue();
            if (item == null)
            {
                GameObject template = FindTemplate(prefabName);
                if (template == null) { Debug.LogError("SuperScrollView: no item template named " + prefabName); return null; }
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(template, Content);
                item = go.GetComponent<TItem>();
                if (item == null) item = go.AddComponent<TItem>();
                m_Setup(item, prefabName, -1);
            }
            item.gameObject.SetActive(true);
            item.transform.SetAsLastSibling();
            return item;
        }

        private void Recycle(TItem item)
        {
            if (item == null) return;
            string name = m_GetName(item) ?? "";
            Queue<TItem> q;
            if (!m_Pool.TryGetValue(name, out q)) m_Pool[name] = q = new Queue<TItem>();
            item.gameObject.SetActive(false);
            q.Enqueue(item);
        }

        internal void SetCount(int count, bool resetPos)
        {
            Count = Math.Max(0, count);
            if (resetPos) First = 0;
            First = Math.Max(0, Math.Min(First, Count - MaxShown));
            Refresh();
        }

        internal void MoveTo(int index)
        {
            First = Math.Max(0, Math.Min(index, Count - MaxShown));
            Refresh();
        }

        /// <summary>Recycles the shown items and asks the callback again for every index of the window.</summary>
        /// <summary>A refresh asked for from a callback of this one is left to it: it builds the whole window anyway.</summary>
        internal void Refresh()
        {
            Pending = !m_View.gameObject.activeInHierarchy;
            if (Pending || m_Refreshing) return;
            foreach (TItem it in Shown.Values) Recycle(it);
            Shown.Clear();
            if (GetItem == null) return;
            int end = Math.Min(Count, First + MaxShown);
            m_Refreshing = true;
            try
            {
                for (int i = First; i < end; i++)
                {
                    TItem item = GetItem(i);
                    if (item == null) break;
                    m_Setup(item, null, i);
                    Shown[i] = item;
                }
            }
            finally
            {
                m_Refreshing = false;
            }
        }

        internal void RefreshOne(int index)
        {
            TItem old;
            if (!Shown.TryGetValue(index, out old) || GetItem == null) return;
            Recycle(old);
            Shown.Remove(index);
            TItem item = GetItem(index);
            if (item == null) return;
            m_Setup(item, null, index);
            Shown[index] = item;
        }

        internal TItem GetShown(int index)
        {
            TItem item;
            return Shown.TryGetValue(index, out item) ? item : null;
        }
    }
}
