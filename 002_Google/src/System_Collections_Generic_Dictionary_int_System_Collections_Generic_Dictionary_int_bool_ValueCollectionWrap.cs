/// <summary>
/// Exposes the value view of a Dictionary&lt;int, Dictionary&lt;int, bool&gt;&gt; to Lua as a class
/// named ValueCollection. Register builds the class table on a LuaState, and after that Lua calls
/// reach the static callbacks. Each callback pulls its arguments from the Lua stack by position,
/// calls the matching .NET member and pushes any result. Its return value tells Lua how many
/// results were pushed. Failures inside a callback become Lua errors through toluaL_exception, and
/// nothing is stored between calls.
/// </summary>
public class System_Collections_Generic_Dictionary_int_System_Collections_Generic_Dictionary_int_bool_ValueCollectionWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Members registered until EndClass belong to this class, whose base type is object.
		L.BeginClass(typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection), typeof(object), "ValueCollection");
		L.RegFunction("GetEnumerator", new LuaInterface.LuaCSFunction(GetEnumerator));
		L.RegFunction("CopyTo", new LuaInterface.LuaCSFunction(CopyTo));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateSystem_Collections_Generic_Dictionary_int_System_Collections_Generic_Dictionary_int_bool_ValueCollection));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Passing null as the setter leaves Count read-only on the Lua side.
		L.RegVar("Count", new LuaInterface.LuaCSFunction(get_Count), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSystem_Collections_Generic_Dictionary_int_System_Collections_Generic_Dictionary_int_bool_ValueCollection(System.IntPtr L)
	{
		try
		{
			// The argument count on the stack decides the constructor form, and only a single
			// argument is accepted.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>> arg0 = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>));
				// The collection is a live view, so values added to or removed from the dictionary
				// later are seen through it. The .NET constructor throws when the dictionary is
				// null.
				System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection obj = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection(arg0);
				// ValueCollection is a sealed .NET type, which suits PushSealed.
				LuaInterface.ToLua.PushSealed(L, obj);
				return 1;
			}
			else
			{
				// Zero arguments or two or more arguments all end in this Lua error.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.Collections.Generic.Dictionary<int,System.Collections.Generic.Dictionary<int,bool>>.ValueCollection.New");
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
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection obj = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection));
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection.Enumerator o = obj.GetEnumerator();
			// The pushed enumerator is a struct. Once the dictionary is modified, its next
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
			// Requires the receiver, an array of inner dictionaries and a start index, nothing
			// more or less.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection obj = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection));
			// The array elements are reference types, so after CopyTo the slots refer to the same
			// inner dictionaries the outer dictionary holds.
			System.Collections.Generic.Dictionary<int, bool>[] arg0 = LuaInterface.ToLua.CheckObjectArray<System.Collections.Generic.Dictionary<int, bool>>(L, 2);
			// The double from luaL_checknumber is truncated by the cast, so 1.7 becomes 1.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			// For 2 values, a 4-slot array and index 1, slots 1 and 2 are filled. Index 3 throws
			// ArgumentException because only one slot remains. A negative index throws
			// ArgumentOutOfRangeException.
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
		// Kept outside the try so the catch can hand the fetched object, or null, to the error
		// report.
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			// This path has no CheckObject type check, so a receiver of the wrong type fails at
			// this cast and goes to the catch.
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection o = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, bool>>.ValueCollection)obj;
			int ret = o.Count;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// The extra arguments let the error report describe reading Count from a nil receiver.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Count on a nil value");
		}
	}
}
