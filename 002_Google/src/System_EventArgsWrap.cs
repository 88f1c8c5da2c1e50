/// <summary>
/// Exposes System.EventArgs to Lua as a class built by Register. The class offers a constructor
/// callback that takes no arguments and a read-only Empty property. Both callbacks push a .NET
/// object and turn exceptions into Lua errors.
/// </summary>
public class System_EventArgsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// A null name is passed here, unlike the collection wrappers, which pass an explicit class
		// name.
		L.BeginClass(typeof(System.EventArgs), typeof(object), null);
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateSystem_EventArgs));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Empty", new LuaInterface.LuaCSFunction(get_Empty), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSystem_EventArgs(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only a call with no arguments constructs an instance. New(x) fails in the else
			// branch.
			if (count == 0)
			{
				System.EventArgs obj = new System.EventArgs();
				// EventArgs is not sealed, so PushObject is used instead of PushSealed.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.EventArgs.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Empty(System.IntPtr L)
	{
		try
		{
			// Empty is the shared static EventArgs instance, so this reads nothing from the stack
			// and needs no receiver.
			LuaInterface.ToLua.PushObject(L, System.EventArgs.Empty);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
