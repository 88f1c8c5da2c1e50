using System;

namespace Hotfix.Core
{
    /// <summary>
    /// The handle type that MEvent.Add returns, reachable under its qualified name too.
    /// </summary>
    public class MEventHandle : global::MEventHandle
    {
        public MEventHandle(Action onDestroy) : base(onDestroy)
        {
        }
    }
}
