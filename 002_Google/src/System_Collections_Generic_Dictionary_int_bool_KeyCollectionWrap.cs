/// <summary>
/// Exposes the key view of a Dictionary&lt;int, bool&gt; to Lua as a class named KeyCollection.
/// Register has to run on a LuaState to build the class table before Lua can call any of the static
/// callbacks. Each callback works by stack position: it reads its arguments, invokes the .NET
/// member and pushes any result, returning the number of values pushed. Exceptions are turned into
/// Lua errors by toluaL_exception, and the class keeps no state.
/// </summary>
public class System_Collections_Generic_Dictionary_int_bool_KeyCollectionWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Everything registered until EndClass is attached to this class, based on object.
		L.BeginClass(typeof(System.Collections.Generic.Dictionary<int, bool>.KeyCollection), typeof(object), "KeyCollection");
		L.RegFunction("GetEnumerator", new LuaInterface.LuaCSFunction(GetEnumerator));
		L.RegFunction("CopyTo", new LuaInterface.LuaCSFunction(CopyTo));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateSystem_Collections_Generic_Dictionary_int_bool_KeyCollection));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// With a null setter, Lua can read Count but not assign it.
		L.RegVar("Count", new LuaInterface.LuaCSFunction(get_Count), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSystem_Collections_Generic_Dictionary_int_bool_KeyCollection(System.IntPtr L)
	{
		try
		{
			// Only a call with exactly one argument on the stack builds a collection.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				System.Collections.Generic.Dictionary<int, bool> arg0 = (System.Collections.Generic.Dictionary<int, bool>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, bool>));
				// The result is a live view over the dictionary's keys. A null dictionary makes
				// the constructor throw.
				System.Collections.Generic.Dictionary<int, bool>.KeyCollection obj = new System.Collections.Generic.Dictionary<int, bool>.KeyCollection(arg0);
				LuaInterface.ToLua.PushSealed(L, obj);
				return 1;
			}
			else
			{
				// Reached for any argument count other than one.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.Collections.Generic.Dictionary<int,bool>.KeyCollection.New");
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
			System.Collections.Generic.Dictionary<int, bool>.KeyCollection obj = (System.Collections.Generic.Dictionary<int, bool>.KeyCollection)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, bool>.KeyCollection));
			System.Collections.Generic.Dictionary<int, bool>.KeyCollection.Enumerator o = obj.GetEnumerator();
			// The enumerator is a struct. If the dictionary is modified afterwards, its next
			// MoveNext throws InvalidOperationException.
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
			// Exactly three values are required: the receiver, an int array and a start index.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			System.Collections.Generic.Dictionary<int, bool>.KeyCollection obj = (System.Collections.Generic.Dictionary<int, bool>.KeyCollection)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, bool>.KeyCollection));
			int[] arg0 = LuaInterface.ToLua.CheckNumberArray<int>(L, 2);
			// The cast truncates the double, so 0.9 becomes index 0.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			// For 2 keys, a 3-slot array and index 1, slots 1 and 2 are filled. Index 2 throws
			// ArgumentException, and a negative index throws ArgumentOutOfRangeException.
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
		// Declared before the try so the catch can report the fetched object, or null.
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			// There is no CheckObject type check here, so a receiver of another type fails at this
			// cast and reaches the catch.
			System.Collections.Generic.Dictionary<int, bool>.KeyCollection o = (System.Collections.Generic.Dictionary<int, bool>.KeyCollection)obj;
			int ret = o.Count;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// The object and message let the error report cover a nil receiver.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Count on a nil value");
		}
	}
}
