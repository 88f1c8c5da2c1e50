/// <summary>
/// Exposes the key view of a Dictionary&lt;int, Dictionary&lt;int, bool&gt;&gt; to Lua as a class
/// named KeyCollection. Register must run on a LuaState first to build the class table. After that,
/// Lua calls reach the static callbacks. Each callback reads its arguments from the Lua stack by
/// position, calls the .NET member, pushes any result and returns how many values it pushed. Every
/// callback turns a .NET exception into a Lua error through toluaL_exception, and no state is kept
/// between calls.
/// </summary>
public class System_Collections_Generic_Dictionary_int_System_Collections_Generic_Dictionary_int_bool_KeyCollectionWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Everything registered between BeginClass and EndClass attaches to this class, whose base
		// type is object.
		L.BeginClass(typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection), typeof(object), "KeyCollection");
		L.RegFunction("GetEnumerator", new LuaInterface.LuaCSFunction(GetEnumerator));
		L.RegFunction("CopyTo", new LuaInterface.LuaCSFunction(CopyTo));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateSystem_Collections_Generic_Dictionary_int_System_Collections_Generic_Dictionary_int_bool_KeyCollection));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// The setter slot is null, so Count can only be read from Lua.
		L.RegVar("Count", new LuaInterface.LuaCSFunction(get_Count), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSystem_Collections_Generic_Dictionary_int_System_Collections_Generic_Dictionary_int_bool_KeyCollection(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments passed, and only the one-argument form is
			// handled.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				// The new collection is a live view over the dictionary, so later adds and removes
				// show through it. A null dictionary makes the .NET constructor throw, which lands
				// in the catch.
				System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>> arg0 = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>));
				System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection obj = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection(arg0);
				// KeyCollection is a sealed .NET type, which matches the PushSealed call.
				LuaInterface.ToLua.PushSealed(L, obj);
				return 1;
			}
			else
			{
				// Any other argument count, such as New() or New(d, x), ends here with a Lua
				// error.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.Collections.Generic.Dictionary<int,System.Collections.Generic.Dictionary<int,bool>>.KeyCollection.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEnumerator(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection obj = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection));
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection.Enumerator o = obj.GetEnumerator();
			// The enumerator is a struct tied to the dictionary's state. If the dictionary changes
			// after this call, its next MoveNext throws InvalidOperationException.
			LuaInterface.ToLua.PushValue(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CopyTo(System.IntPtr L)
	{
		try
		{
			// Expects exactly three values: the receiver, a target int array and a start index.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection obj = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection));
			int[] arg0 = LuaInterface.ToLua.CheckNumberArray<int>(L, 2);
			// luaL_checknumber yields a double and the cast truncates it, so 2.9 becomes index 2.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			// With 3 keys and a 5-slot array, index 2 fills slots 2 to 4. Index 3 throws
			// ArgumentException for lack of room, and a negative index throws
			// ArgumentOutOfRangeException. The method returns 0 because nothing is pushed.
			obj.CopyTo(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Count(System.IntPtr L)
	{
		// Declared outside the try so the catch can pass whatever was fetched, still null if
		// fetching failed, to the error report.
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			// Unlike the methods above, this gets no type check from CheckObject, so a receiver of
			// another type fails at this cast and reaches the catch.
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection o = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.KeyCollection)obj;
			int ret = o.Count;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// The object and message let the error report cover reading Count from a nil receiver.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Count on a nil value");
		}
	}
}
