/*
 * Registers UnityEngine.WrapMode as a Lua enum. Each member is exposed as a variable whose getter
 * pushes that value and returns 1, the count of results for Lua. IntToEnum turns a number into a
 * WrapMode, and the type-trait hooks let other wrappers check and push WrapMode values through
 * CheckType and Push.
 */
using System;
using Object = UnityEngine.Object;

public class UnityEngine_WrapModeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginEnum(typeof(UnityEngine.WrapMode));
		// Passing null as the setter leaves each member read-only from Lua.
		L.RegVar("Once", get_Once, null);
		L.RegVar("Loop", get_Loop, null);
		L.RegVar("PingPong", get_PingPong, null);
		L.RegVar("Default", get_Default, null);
		L.RegVar("ClampForever", get_ClampForever, null);
		L.RegVar("Clamp", get_Clamp, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		// These static hooks are set for WrapMode as a whole, so every later generic check or push
		// of a WrapMode uses this wrapper.
		LuaInterface.TypeTraits<UnityEngine.WrapMode>.Check = CheckType;
		LuaInterface.StackTraits<UnityEngine.WrapMode>.Push = Push;
	}

	static void Push(System.IntPtr L, UnityEngine.WrapMode arg)
	{
		LuaInterface.ToLua.Push(L, arg);
	}

	static bool CheckType(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckEnumType(typeof(UnityEngine.WrapMode), L, pos);
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Once(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.WrapMode.Once);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Loop(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.WrapMode.Loop);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_PingPong(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.WrapMode.PingPong);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Default(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.WrapMode.Default);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ClampForever(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.WrapMode.ClampForever);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Clamp(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UnityEngine.WrapMode.Clamp);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IntToEnum(System.IntPtr L)
	{
		// The Lua number is truncated toward zero by the cast, so 2.7 becomes 2, and a missing or
		// non-numeric argument reads as 0; the result is cast without comparing it to the named
		// members.
		int arg0 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 1);
		LuaInterface.ToLua.Push(L, (UnityEngine.WrapMode)arg0);
		return 1;
	}
}
