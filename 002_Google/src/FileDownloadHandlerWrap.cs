/// <summary>
/// Binds FileDownloadHandler, a DownloadHandlerScript subclass, into Lua via tolua. Register maps
/// each Lua name to a static callback between BeginClass and EndClass; every callback reads self
/// and arguments from the Lua stack, calls the handler, pushes results and returns their count,
/// turning C# exceptions into Lua errors. The delegate fields OnLoadStarted and OnLoadDataReceived
/// are plain read/write properties. The C# events OnStarted, OnDataReceived and OnCompleted go
/// through EventObject placeholders, so Lua can only add or remove handlers on them.
/// VoidLoadDelegate builds delegate instances from Lua functions for the delegate fields.
/// </summary>
public class FileDownloadHandlerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Naming DownloadHandlerScript as the base lets members not listed here resolve through
		// the base type's Lua binding; properties registered with a null setter are read-only from
		// Lua.
		L.BeginClass(typeof(FileDownloadHandler), typeof(UnityEngine.Networking.DownloadHandlerScript), null);
		L.RegFunction("Dispose", Dispose);
		L.RegFunction("GetFileLength", GetFileLength);
		L.RegFunction("GetFileLengthDouble", GetFileLengthDouble);
		L.RegFunction("New", _CreateFileDownloadHandler);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("OnLoadStarted", get_OnLoadStarted, set_OnLoadStarted);
		L.RegVar("OnLoadDataReceived", get_OnLoadDataReceived, set_OnLoadDataReceived);
		L.RegVar("NowLength", get_NowLength, null);
		L.RegVar("totalLength", get_totalLength, null);
		L.RegVar("OnStarted", get_OnStarted, set_OnStarted);
		L.RegVar("OnDataReceived", get_OnDataReceived, set_OnDataReceived);
		L.RegVar("OnCompleted", get_OnCompleted, set_OnCompleted);
		L.RegFunction("VoidLoadDelegate", FileDownloadHandler_VoidLoadDelegate);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateFileDownloadHandler(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// The constructor overload is chosen by argument count: zero uses the parameterless
			// constructor, one must be a string. For example New("x") takes the second branch,
			// while New(x, y) raises an error.
			if (count == 0)
			{
				FileDownloadHandler obj = new FileDownloadHandler();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 1)
			{
				System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
				FileDownloadHandler obj = new FileDownloadHandler(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FileDownloadHandler.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Dispose(System.IntPtr L)
	{
		try
		{
			// Called as obj:Dispose(), so self is the only argument; any extra value makes the
			// count check raise an error.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			FileDownloadHandler obj = (FileDownloadHandler)LuaInterface.ToLua.CheckObject<FileDownloadHandler>(L, 1);
			obj.Dispose();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetFileLength(System.IntPtr L)
	{
		try
		{
			// Static call: the single string goes straight to FileDownloadHandler.GetFileLength,
			// and the Int64 result is pushed as tolua's int64 value rather than as a plain Lua
			// number.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.Int64 o = FileDownloadHandler.GetFileLength(arg0);
			LuaInterface.LuaDLL.tolua_pushint64(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetFileLengthDouble(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// Same lookup as GetFileLength, but the result is returned as an ordinary Lua number
			// that scripts can use in arithmetic directly.
			System.Double o = FileDownloadHandler.GetFileLengthDouble(arg0);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnLoadStarted(System.IntPtr L)
	{
		object o = null;

		try
		{
			// ToObject does no type check, so a self of the wrong type fails at the cast below and
			// is reported through the catch.
			o = LuaInterface.ToLua.ToObject(L, 1);
			FileDownloadHandler.VoidLoadDelegate ret = ((FileDownloadHandler)o).OnLoadStarted;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnLoadStarted on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnLoadDataReceived(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FileDownloadHandler.VoidLoadDelegate ret = ((FileDownloadHandler)o).OnLoadDataReceived;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnLoadDataReceived on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_NowLength(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			int ret = ((FileDownloadHandler)o).NowLength;
			// NowLength is an int and is pushed as a Lua integer, whereas totalLength below is
			// Int64 and uses the int64 push.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index NowLength on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_totalLength(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			System.Int64 ret = ((FileDownloadHandler)o).totalLength;
			LuaInterface.LuaDLL.tolua_pushint64(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index totalLength on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnStarted(System.IntPtr L)
	{
		// A C# event can't be read from outside its type, so the getter returns a fresh
		// EventObject typed Action<FileDownloadEventArgs> instead of the handler list. Lua's + or
		// - on that object yields an EventObject tagged Add or Sub that carries the function, and
		// the matching setter applies it.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject(typeof(System.Action<FileDownloadEventArgs>)));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnDataReceived(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject(typeof(System.Action<FileDownloadEventArgs>)));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnCompleted(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject(typeof(System.Action<FileDownloadEventArgs>)));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnLoadStarted(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FileDownloadHandler obj = (FileDownloadHandler)o;
			// CheckDelegate requires a VoidLoadDelegate-compatible value at index 2, such as one
			// built by VoidLoadDelegate below. Assignment replaces any earlier delegate rather
			// than adding to it.
			FileDownloadHandler.VoidLoadDelegate arg0 = (FileDownloadHandler.VoidLoadDelegate)LuaInterface.ToLua.CheckDelegate<FileDownloadHandler.VoidLoadDelegate>(L, 2);
			obj.OnLoadStarted = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnLoadStarted on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnLoadDataReceived(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FileDownloadHandler obj = (FileDownloadHandler)o;
			FileDownloadHandler.VoidLoadDelegate arg0 = (FileDownloadHandler.VoidLoadDelegate)LuaInterface.ToLua.CheckDelegate<FileDownloadHandler.VoidLoadDelegate>(L, 2);
			obj.OnLoadDataReceived = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnLoadDataReceived on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnStarted(System.IntPtr L)
	{
		try
		{
			// Unlike the delegate-field setters, self is type-checked up front, so a wrong self
			// raises a type error rather than the nil-index message.
			FileDownloadHandler obj = (FileDownloadHandler)LuaInterface.ToLua.CheckObject(L, 1, typeof(FileDownloadHandler));
			LuaInterface.EventObject op = null;

			// Only userdata carrying an EventObject is accepted. A plain function or nil means the
			// event was assigned directly, and that is rejected with the += / -= message.
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'FileDownloadHandler.OnStarted' can only appear on the left hand side of += or -= when used outside of the type 'FileDownloadHandler'");
			}

			// An op other than Add or Sub leaves the event untouched, and the setter still returns
			// 0 results.
			if (op.op == LuaInterface.EventOp.Add)
			{
				System.Action<FileDownloadEventArgs> ev = (System.Action<FileDownloadEventArgs>)op.func;
				obj.OnStarted += ev;
			}
			else if (op.op == LuaInterface.EventOp.Sub)
			{
				System.Action<FileDownloadEventArgs> ev = (System.Action<FileDownloadEventArgs>)op.func;
				// Removal drops a handler equal to the given delegate, meaning the same target and
				// method; if none matches, the event is left unchanged.
				obj.OnStarted -= ev;
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnDataReceived(System.IntPtr L)
	{
		try
		{
			FileDownloadHandler obj = (FileDownloadHandler)LuaInterface.ToLua.CheckObject(L, 1, typeof(FileDownloadHandler));
			LuaInterface.EventObject op = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'FileDownloadHandler.OnDataReceived' can only appear on the left hand side of += or -= when used outside of the type 'FileDownloadHandler'");
			}

			if (op.op == LuaInterface.EventOp.Add)
			{
				System.Action<FileDownloadEventArgs> ev = (System.Action<FileDownloadEventArgs>)op.func;
				obj.OnDataReceived += ev;
			}
			else if (op.op == LuaInterface.EventOp.Sub)
			{
				System.Action<FileDownloadEventArgs> ev = (System.Action<FileDownloadEventArgs>)op.func;
				// Same add/remove handling as OnStarted, applied to OnDataReceived.
				obj.OnDataReceived -= ev;
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnCompleted(System.IntPtr L)
	{
		try
		{
			FileDownloadHandler obj = (FileDownloadHandler)LuaInterface.ToLua.CheckObject(L, 1, typeof(FileDownloadHandler));
			LuaInterface.EventObject op = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'FileDownloadHandler.OnCompleted' can only appear on the left hand side of += or -= when used outside of the type 'FileDownloadHandler'");
			}

			if (op.op == LuaInterface.EventOp.Add)
			{
				System.Action<FileDownloadEventArgs> ev = (System.Action<FileDownloadEventArgs>)op.func;
				obj.OnCompleted += ev;
			}
			else if (op.op == LuaInterface.EventOp.Sub)
			{
				System.Action<FileDownloadEventArgs> ev = (System.Action<FileDownloadEventArgs>)op.func;
				// Same add/remove handling as OnStarted, applied to OnCompleted.
				obj.OnCompleted -= ev;
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int FileDownloadHandler_VoidLoadDelegate(System.IntPtr L)
	{
		try
		{
			// With one argument, only the Lua function is wrapped. Any other count takes the
			// function-plus-table form, where DelegateTraits binds the table together with the
			// function. Zero arguments therefore fails at CheckLuaFunction, and any arguments past
			// the second are ignored.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
				System.Delegate obj = LuaInterface.DelegateTraits<FileDownloadHandler.VoidLoadDelegate>.Create(arg0);
				LuaInterface.ToLua.Push(L, obj);
			}
			else
			{
				LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
				LuaInterface.LuaTable arg1 = LuaInterface.ToLua.CheckLuaTable(L, 2);
				System.Delegate obj = LuaInterface.DelegateTraits<FileDownloadHandler.VoidLoadDelegate>.Create(arg0, arg1);
				LuaInterface.ToLua.Push(L, obj);
			}

			// Both branches push exactly one delegate, so one result is reported.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
