/*
 * Typed one-argument wrapper over MEventBase. Add stores the handler and returns the handle that
 * removes it. Dispatch calls each stored handler in turn with the argument, which is default when
 * left out.
 */
using System;

namespace Hotfix.Core
{
    /// <summary>
    /// An event with one argument.
    /// </summary>
    public class MEvent<T1> : MEventBase
    {
        public static MEvent<T1> Create()
        {
            return new MEvent<T1>();
        }

        public MEventHandle Add(Action<T1> handler)
        {
            return AddHandler(handler);
        }

        public void Dispatch(T1 arg1 = default)
        {
            foreach (Delegate handler in GetHandlers())
            {
                ((Action<T1>)handler)(arg1);
            }
        }
    }
}
