using System;
using System.Collections.Generic;

namespace Hotfix.Core
{
    /// <summary>
    /// Handler list shared by the MEvent kinds. Dispatch runs over a copy, so handlers may add or
    /// remove subscriptions while it runs.
    /// </summary>
    public abstract class MEventBase
    {
        private readonly List<KeyValuePair<global::MEventHandle, Delegate>> m_Handlers = new List<KeyValuePair<global::MEventHandle, Delegate>>();

        protected MEventHandle AddHandler(Delegate handler)
        {
            MEventHandle handle = null;
            handle = new MEventHandle(() => Remove(handle));
            m_Handlers.Add(new KeyValuePair<global::MEventHandle, Delegate>(handle, handler));
            return handle;
        }

        public void Remove(global::MEventHandle handle)
        {
            if (handle == null)
            {
                return;
            }
            for (int i = m_Handlers.Count - 1; i >= 0; i--)
            {
                if (m_Handlers[i].Key == handle)
                {
                    m_Handlers.RemoveAt(i);
                }
            }
        }

        protected List<Delegate> GetHandlers()
        {
            var list = new List<Delegate>(m_Handlers.Count);
            foreach (var pair in m_Handlers)
            {
                list.Add(pair.Value);
            }
            return list;
        }

        /// <summary>
        /// Drops every subscription.
        /// </summary>
        public void Destroy()
        {
            m_Handlers.Clear();
        }
    }
}
