/*
 * Exposes Singleton<LuaConfig> to Lua as the class Singleton_LuaConfig, with object as its base.
 * Register declares a New constructor, a __tostring conversion and an Instance property. Each
 * callback returns how many values it pushed, and any exception it throws is turned into a Lua
 * error through toluaL_exception.
 */
using System;
using LuaInterface;

public class Singleton_LuaConfigWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(Singleton<LuaConfig>), typeof(object), "Singleton_LuaConfig");
		L.RegFunction("New", new LuaCSFunction(_CreateSingleton_LuaConfig));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Only a getter is registered for Instance; no setter is given.
		L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSingleton_LuaConfig(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				Singleton<LuaConfig> obj = new Singleton<LuaConfig>();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Singleton<LuaConfig>.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, Singleton<LuaConfig>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
