// ToLua runtime stand-in (not ToLua): the overload checks of the generated bindings.
using System;

namespace LuaInterface
{
    public static class TypeChecker
    {
        /// <summary>nil, a Lua function (made into the delegate on use) or a delegate of the type.</summary>
        public static bool CheckDelegateType(Type type, IntPtr L, int pos)
        {
            object obj = ToLua.ToObject(L, pos);
            return obj == null || obj is LuaFunction || type.IsInstanceOfType(obj);
        }

        public static bool CheckEnumType(Type type, IntPtr L, int pos)
        {
            object obj = ToLua.ToObject(L, pos);
            return obj != null && obj.GetType() == type;
        }

        public static bool CheckTypes<T1>(IntPtr L, int begin)
        {
            return TypeTraits<T1>.Check(L, begin);
        }

        public static bool CheckTypes<T1, T2>(IntPtr L, int begin)
        {
            return TypeTraits<T1>.Check(L, begin) && TypeTraits<T2>.Check(L, begin + 1);
        }
    }
}
