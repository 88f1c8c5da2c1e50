// ToLua runtime stand-in (not ToLua): the typed push/check helpers of the generated bindings, over the stand-in's value stack.
using System;
using System.Globalization;

namespace LuaInterface
{
    /// <summary>
    /// Lua values on the stand-in stack: nil = null, boolean = bool, number = double, int64 = long/ulong,
    /// string, LuaFunction, LuaTable, and any other C# object as userdata.
    /// </summary>
    public static class ToLua
    {
        public static object ToObject(IntPtr L, int stackPos)
        {
            return LuaState.Get(L).At(stackPos);
        }

        public static object ToVarObject(IntPtr L, int stackPos)
        {
            return LuaState.Get(L).At(stackPos);
        }

        public static void Push(IntPtr L, object obj)
        {
            LuaState.Get(L).Push(ToLuaValue(obj));
        }

        public static void PushObject(IntPtr L, object obj)
        {
            Push(L, obj);
        }

        public static void PushSealed(IntPtr L, object obj)
        {
            Push(L, obj);
        }

        public static void PushValue(IntPtr L, object obj)
        {
            Push(L, obj);
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int top = LuaDLL.lua_gettop(L);
            if (top != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", top));
            }
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            return ToStringValue(ToObject(L, stackPos));
        }

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            object obj = ToObject(L, stackPos);
            if (obj != null && !type.IsInstanceOfType(obj))
            {
                throw ArgError(stackPos, type, obj);
            }
            return obj;
        }

        public static object CheckObject<T>(IntPtr L, int stackPos)
        {
            return CheckObject(L, stackPos, typeof(T));
        }

        /// <summary>A delegate of type T: the value itself, or one built around a Lua function by the registered factory.</summary>
        public static Delegate CheckDelegate<T>(IntPtr L, int stackPos)
        {
            object obj = ToObject(L, stackPos);
            if (obj == null || obj is T)
            {
                return (Delegate)obj;
            }
            if (obj is LuaFunction)
            {
                return DelegateTraits<T>.Create((LuaFunction)obj);
            }
            throw ArgError(stackPos, typeof(T), obj);
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            return (LuaFunction)CheckObject(L, stackPos, typeof(LuaFunction));
        }

        public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
        {
            return (LuaTable)CheckObject(L, stackPos, typeof(LuaTable));
        }

        public static T[] CheckNumberArray<T>(IntPtr L, int stackPos)
        {
            return (T[])CheckObject(L, stackPos, typeof(T[]));
        }

        public static bool[] CheckBoolArray(IntPtr L, int stackPos)
        {
            return (bool[])CheckObject(L, stackPos, typeof(bool[]));
        }

        public static T[] CheckObjectArray<T>(IntPtr L, int stackPos)
        {
            return (T[])CheckObject(L, stackPos, typeof(T[]));
        }

        /// <summary>__tostring of bound objects.</summary>
        public static int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj != null ? obj.ToString() : "null");
            return 1;
        }

        /// <summary>How a C# value is held on the stack: small numbers and chars become double, like Lua numbers.</summary>
        internal static object ToLuaValue(object obj)
        {
            if (obj is char)
            {
                return (double)(char)obj;
            }
            if (obj is IConvertible && obj.GetType().IsPrimitive && !(obj is bool) && !(obj is long) && !(obj is ulong))
            {
                return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
            }
            return obj;
        }

        internal static bool ToBoolean(object obj, bool check)
        {
            if (obj is bool)
            {
                return (bool)obj;
            }
            if (check)
            {
                throw new LuaException("boolean expected, got " + TypeName(obj));
            }
            return obj != null;
        }

        internal static double ToNumber(object obj, bool check)
        {
            double d;
            if (obj is double || obj is long || obj is ulong)
            {
                return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
            }
            if (obj is string && double.TryParse((string)obj, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            if (check)
            {
                throw new LuaException("number expected, got " + TypeName(obj));
            }
            return 0;
        }

        internal static object ToNumberValue(object obj, Type type)
        {
            if (obj is long || obj is ulong)
            {
                return Convert.ChangeType(obj, type, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(ToNumber(obj, true), type, CultureInfo.InvariantCulture);
        }

        internal static string ToStringValue(object obj)
        {
            if (obj == null || obj is string)
            {
                return (string)obj;
            }
            if (obj is double || obj is long || obj is ulong)
            {
                return Convert.ToString(obj, CultureInfo.InvariantCulture);
            }
            throw new LuaException("string expected, got " + TypeName(obj));
        }

        /// <summary>A stack value as a C# parameter or result of the given type.</summary>
        internal static object ToType(object obj, Type type)
        {
            if (obj == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(obj))
            {
                return obj;
            }
            if (type.IsEnum && (obj is double || obj is long))
            {
                return Enum.ToObject(type, Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            }
            if (type == typeof(char))
            {
                return (char)ToNumber(obj, true);
            }
            if (typeof(IConvertible).IsAssignableFrom(type) && obj is IConvertible && !(obj is bool) && type != typeof(bool))
            {
                return type == typeof(string) ? ToStringValue(obj) : ToNumberValue(obj, type);
            }
            throw new LuaException(type.Name + " expected, got " + TypeName(obj));
        }

        internal static string TypeName(object obj)
        {
            if (obj == null) return "nil";
            if (obj is bool) return "boolean";
            if (obj is double) return "number";
            if (obj is string) return "string";
            if (obj is LuaFunction) return "function";
            if (obj is LuaTable) return "table";
            // Any other value reports its C# type name here, where Lua's own type name for such a
            // value would be userdata.
            return obj.GetType().Name;
        }

        private static LuaException ArgError(int stackPos, Type type, object obj)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", stackPos, type.Name, TypeName(obj)));
        }
    }
}
