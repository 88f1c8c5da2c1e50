// ToLua runtime stand-in (not ToLua): the callback delegates, the callback marker and the delegate-factory hook.
using System;

namespace LuaInterface
{
    /// <summary>A C# function callable from Lua: reads its arguments from the stack of L, pushes its results, returns their count.</summary>
    public delegate int LuaCSFunction(IntPtr luaState);

    /// <summary>Builds a delegate of one registered type around a Lua function (self is bound when flag is true).</summary>
    public delegate Delegate DelegateCreate(LuaFunction func, LuaTable self, bool flag);

    /// <summary>The game's generated delegate factory; LuaClient.Bind finds it by name and calls Init.</summary>
    public interface IDelegateFactory
    {
        void Init();
    }

    /// <summary>Marks a static method that native code calls back (kept for the generated bindings; no effect here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
