// Engine stand-in (not Unity): UniRx CompositeDisposable, a list of subscriptions that Clear disposes.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> m_Items = new List<IDisposable>();

        public void Add(IDisposable item) { m_Items.Add(item); }

        public void Clear()
        {
            foreach (IDisposable item in m_Items.ToArray()) item.Dispose();
            m_Items.Clear();
        }

        public void Dispose() { Clear(); }
    }
}
