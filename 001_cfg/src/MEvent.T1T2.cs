using System;

namespace Hotfix.Core
{
    /// <summary>
    /// An event with two arguments; the second defaults when a dispatch leaves it out.
    /// </summary>
    public class MEvent<T1, T2> : MEventBase
    {
        public static MEvent<T1, T2> Create()
        {
            return new MEvent<T1, T2>();
        }

        public MEventHandle Add(Action<T1, T2> handler)
        {
            return AddHandler(handler);
        }

        public void Dispatch(T1 arg1, T2 arg2 = default)
        {
            foreach (Delegate handler in GetHandlers())
            {
                ((Action<T1, T2>)handler)(arg1, arg2);
            }
        }
    }
}
