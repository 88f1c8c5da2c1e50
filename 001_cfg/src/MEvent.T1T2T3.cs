using System;

namespace Hotfix.Core
{
    /// <summary>
    /// An event with three arguments; the last two default when a dispatch leaves them out.
    /// </summary>
    public class MEvent<T1, T2, T3> : MEventBase
    {
        public static MEvent<T1, T2, T3> Create()
        {
            return new MEvent<T1, T2, T3>();
        }

        public MEventHandle Add(Action<T1, T2, T3> handler)
        {
            return AddHandler(handler);
        }

        public void Dispatch(T1 arg1, T2 arg2 = default, T3 arg3 = default)
        {
            foreach (Delegate handler in GetHandlers())
            {
                ((Action<T1, T2, T3>)handler)(arg1, arg2, arg3);
            }
        }
    }
}
