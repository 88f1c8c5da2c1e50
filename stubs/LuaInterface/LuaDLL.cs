// ToLua runtime stand-in (not ToLua): the Lua C API calls the bindings make, served by the stand-in's value stack (no native library).
using System;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr luaState)
        {
            LuaState state = LuaState.Get(luaState);
            return state.stack.Count - state.frameBase;
        }

        public static void lua_pushnumber(IntPtr luaState, double number)
        {
            LuaState.Get(luaState).Push(number);
        }

        public static void lua_pushinteger(IntPtr luaState, long n)
        {
            LuaState.Get(luaState).Push((double)n);
        }

        public static void lua_pushboolean(IntPtr luaState, bool value)
        {
            LuaState.Get(luaState).Push(value);
        }

        public static void lua_pushstring(IntPtr luaState, string str)
        {
            LuaState.Get(luaState).Push(str);
        }

        public static void tolua_pushint64(IntPtr luaState, long n)
        {
            LuaState.Get(luaState).Push(n);
        }

        public static double lua_tonumber(IntPtr luaState, int idx)
        {
            return ToLua.ToNumber(LuaState.Get(luaState).At(idx), false);
        }

        public static int lua_isuserdata(IntPtr luaState, int idx)
        {
            object obj = LuaState.Get(luaState).At(idx);
            return obj == null || obj is bool || obj is double || obj is string || obj is LuaFunction || obj is LuaTable ? 0 : 1;
        }

        public static double luaL_checknumber(IntPtr luaState, int stackPos)
        {
            return ToLua.ToNumber(LuaState.Get(luaState).At(stackPos), true);
        }

        public static int luaL_checkinteger(IntPtr luaState, int stackPos)
        {
            return (int)ToLua.ToNumber(LuaState.Get(luaState).At(stackPos), true);
        }

        public static bool luaL_checkboolean(IntPtr luaState, int stackPos)
        {
            return ToLua.ToBoolean(LuaState.Get(luaState).At(stackPos), true);
        }

        /// <summary>Raises a Lua error: the C# caller of the running call gets a LuaException.</summary>
        public static int luaL_throw(IntPtr luaState, string message)
        {
            throw new LuaException(message);
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            if (e is LuaException)
            {
                throw e;
            }
            throw new LuaException(e.Message, e);
        }

        /// <summary>As above; when the receiver o is nil the error is msg ("attempt to index ... on a nil value").</summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg)
        {
            if (o == null)
            {
                throw new LuaException(msg, e);
            }
            return toluaL_exception(L, e);
        }
    }
}
