/*
 * Argument-less wrapper over MEventBase. Add returns the handle that unsubscribes the handler, and
 * Dispatch invokes every handler registered when the dispatch starts.
 */
using System;

namespace Hotfix.Core
{
    /// <summary>
    /// An event without arguments.
    /// </summary>
    public class MEvent : MEventBase
    {
        public static MEvent Create()
        {
            return new MEvent();
        }

        public MEventHandle Add(Action handler)
        {
            return AddHandler(handler);
        }

        public void Dispatch()
        {
            foreach (Delegate handler in GetHandlers())
            {
                ((Action)handler)();
            }
        }
    }
}
