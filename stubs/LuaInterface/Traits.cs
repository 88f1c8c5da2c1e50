// ToLua runtime stand-in (not ToLua): per-type tables the generated DelegateFactory and wraps fill (delegate factory, type check, push).
using System;

namespace LuaInterface
{
    public static class DelegateTraits<T>
    {
        private static Func<LuaFunction, LuaTable, bool, T> s_Create;

        public static void Init(Func<LuaFunction, LuaTable, bool, T> create)
        {
            s_Create = create;
        }

        public static Delegate Create(LuaFunction func)
        {
            return Create(func, null, false);
        }

        public static Delegate Create(LuaFunction func, LuaTable self)
        {
            return Create(func, self, true);
        }

        private static Delegate Create(LuaFunction func, LuaTable self, bool flag)
        {
            if (s_Create == null)
            {
                throw new LuaException("delegate type not registered: " + typeof(T).FullName);
            }
            return (Delegate)(object)s_Create(func, self, flag);
        }
    }

    public static class TypeTraits<T>
    {
        /// <summary>Whether the value at a stack position can be taken as T (default: nil for reference types, or a T).</summary>
        public static Func<IntPtr, int, bool> Check = DefaultCheck;

        public static void Init(Func<IntPtr, int, bool> check)
        {
            if (check != null)
            {
                Check = check;
            }
        }

        private static bool DefaultCheck(IntPtr L, int pos)
        {
            object obj = ToLua.ToObject(L, pos);
            return obj == null ? !typeof(T).IsValueType : obj is T;
        }
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push = DefaultPush;

        private static void DefaultPush(IntPtr L, T value)
        {
            ToLua.Push(L, value);
        }
    }
}
