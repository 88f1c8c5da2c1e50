/*
 * Turns Lua functions into C# delegates of engine, tween, UI, audio, physics and project callback
 * types, and gives each delegate type a check helper and a push helper for the Lua stack. Each
 * factory method takes a LuaFunction, a LuaTable and a flag. A null function yields an empty
 * delegate of the right shape. Otherwise a new per-type _Event wrapper holds the function, and one
 * of its methods is bound as the returned delegate. The flag decides whether the wrapper also
 * receives the table and binds CallWithSelf, or receives only the function and binds Call. Check
 * methods defer to TypeChecker.CheckDelegateType and Push methods to ToLua.Push, and none of these
 * methods reads or writes shared state.
 */
using System;

using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

public partial class DelegateFactory : IDelegateFactory
{
	/// <summary>
	/// Wraps a Lua function as a DOTween TweenCallback&lt;int&gt;. The result is never null: it is
	/// either a do-nothing lambda or a delegate bound to a freshly created wrapper. Calling this
	/// twice with the same Lua function therefore gives two distinct delegate instances with
	/// different targets.
	/// </summary>
	public DG.Tweening.TweenCallback<int> DG_Tweening_TweenCallback_int(LuaFunction func, LuaTable self, bool flag)
	{
        // A null function maps to an empty body that takes the single int argument, so code that
        // invokes the result needs no null check of its own.
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // With flag true the table is handed to the wrapper and CallWithSelf is bound. With
            // flag false, self is not used at all, so a table passed together with flag false is
            // silently dropped.
            if (flag)
            {
                // Two-argument constructor: the wrapper keeps both the Lua function and the table
                // for the CallWithSelf path.
                DG_Tweening_TweenCallback_int_Event target = new DG_Tweening_TweenCallback_int_Event(func, self);
                // The method group conversion binds CallWithSelf to this particular wrapper
                // instance. That binding is how the delegate carries the Lua function and table
                // with it.
                DG.Tweening.TweenCallback<int> d = target.CallWithSelf;
                // Stores d.Method, the reflection info of the method just bound, on the wrapper's
                // method field. It can only be read after the delegate exists, which is why this
                // line follows the binding.
                target.method = d.Method;
                return d;
            }
            else
            {
                // Single-argument constructor: no table is stored, which matches binding Call
                // rather than CallWithSelf below.
                DG_Tweening_TweenCallback_int_Event target = new DG_Tweening_TweenCallback_int_Event(func);
                // Binds Call on the table-less wrapper. Apart from this choice and the
                // constructor, the two branches are identical.
                DG.Tweening.TweenCallback<int> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Reports whether the Lua value at stack index pos in state L can serve as a
	/// TweenCallback&lt;int&gt;. The typeof argument is the only thing that ties each Check method
	/// to its delegate type.
	/// </summary>
	private bool Check_DG_Tweening_TweenCallback_int(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.TweenCallback<int>), L, pos);
	}

	/// <summary>
	/// Hands the delegate to ToLua.Push for state L. Nothing type-specific happens here beyond the
	/// parameter's static type.
	/// </summary>
	private void Push_DG_Tweening_TweenCallback_int(IntPtr L, DG.Tweening.TweenCallback<int> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Same construction for Camera.CameraCallback. Its fallback lambda takes the one camera
	/// argument and ignores it.
	/// </summary>
	public UnityEngine.Camera.CameraCallback UnityEngine_Camera_CameraCallback(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // The lambda's parameter list must match the delegate's arity, or the conversion to
            // CameraCallback would not compile.
            return (param0) =>
            {
            };
        }
        else
        {
            // Flag true builds the wrapper with self and binds CallWithSelf; flag false builds it
            // with only func and binds Call.
            if (flag)
            {
                UnityEngine_Camera_CameraCallback_Event target = new UnityEngine_Camera_CameraCallback_Event(func, self);
                UnityEngine.Camera.CameraCallback d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Camera_CameraCallback_Event target = new UnityEngine_Camera_CameraCallback_Event(func);
                UnityEngine.Camera.CameraCallback d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check against UnityEngine.Camera.CameraCallback for the value at pos.
	/// </summary>
	private bool Check_UnityEngine_Camera_CameraCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Camera.CameraCallback), L, pos);
	}

	/// <summary>
	/// Push counterpart for CameraCallback values.
	/// </summary>
	private void Push_UnityEngine_Camera_CameraCallback(IntPtr L, UnityEngine.Camera.CameraCallback o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an Application.AdvertisingIdentifierCallback from a Lua function. This delegate has
	/// three parameters, so the fallback declares param0 to param2.
	/// </summary>
	public UnityEngine.Application.AdvertisingIdentifierCallback UnityEngine_Application_AdvertisingIdentifierCallback(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // Empty three-argument body: when no Lua function is given, all three values are
            // accepted and discarded.
            return (param0, param1, param2) =>
            {
            };
        }
        else
        {
            if (flag)
            {
                UnityEngine_Application_AdvertisingIdentifierCallback_Event target = new UnityEngine_Application_AdvertisingIdentifierCallback_Event(func, self);
                UnityEngine.Application.AdvertisingIdentifierCallback d = target.CallWithSelf;
                // As in the other builders, the MethodInfo recorded here is CallWithSelf's,
                // because d was bound to it.
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Application_AdvertisingIdentifierCallback_Event target = new UnityEngine_Application_AdvertisingIdentifierCallback_Event(func);
                UnityEngine.Application.AdvertisingIdentifierCallback d = target.Call;
                // In this branch the recorded MethodInfo is that of Call instead.
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Checks that the value at pos can be used as an AdvertisingIdentifierCallback.
	/// </summary>
	private bool Check_UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Application.AdvertisingIdentifierCallback), L, pos);
	}

	private void Push_UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L, UnityEngine.Application.AdvertisingIdentifierCallback o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an Application.LowMemoryCallback. It takes no arguments, so the fallback is a
	/// parameterless empty lambda.
	/// </summary>
	public UnityEngine.Application.LowMemoryCallback UnityEngine_Application_LowMemoryCallback(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // Zero-parameter fallback: invoking it does nothing and returns immediately.
            return () =>
            {
            };
        }
        else
        {
            // Flag true passes self and binds CallWithSelf; otherwise only the function is kept
            // and Call is bound.
            if (flag)
            {
                UnityEngine_Application_LowMemoryCallback_Event target = new UnityEngine_Application_LowMemoryCallback_Event(func, self);
                UnityEngine.Application.LowMemoryCallback d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Application_LowMemoryCallback_Event target = new UnityEngine_Application_LowMemoryCallback_Event(func);
                UnityEngine.Application.LowMemoryCallback d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for LowMemoryCallback at stack position pos.
	/// </summary>
	private bool Check_UnityEngine_Application_LowMemoryCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Application.LowMemoryCallback), L, pos);
	}

	/// <summary>
	/// Pushes a LowMemoryCallback via ToLua.Push.
	/// </summary>
	private void Push_UnityEngine_Application_LowMemoryCallback(IntPtr L, UnityEngine.Application.LowMemoryCallback o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an Application.LogCallback, a three-parameter delegate. A null function gives a
	/// handler that ignores every log entry passed to it.
	/// </summary>
	public UnityEngine.Application.LogCallback UnityEngine_Application_LogCallback(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // The three ignored parameters correspond to LogCallback's three arguments, so the
            // signatures line up.
            return (param0, param1, param2) =>
            {
            };
        }
        else
        {
            // For example, flag true with a table t makes the delegate carry both func and t; flag
            // false with the same t keeps only func.
            if (flag)
            {
                UnityEngine_Application_LogCallback_Event target = new UnityEngine_Application_LogCallback_Event(func, self);
                UnityEngine.Application.LogCallback d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Application_LogCallback_Event target = new UnityEngine_Application_LogCallback_Event(func);
                UnityEngine.Application.LogCallback d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for LogCallback.
	/// </summary>
	private bool Check_UnityEngine_Application_LogCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Application.LogCallback), L, pos);
	}

	/// <summary>
	/// Push for LogCallback values.
	/// </summary>
	private void Push_UnityEngine_Application_LogCallback(IntPtr L, UnityEngine.Application.LogCallback o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a System.Action&lt;bool&gt;. The fallback takes the bool and does nothing with it.
	/// </summary>
	public System.Action<bool> System_Action_bool(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Same flag rule: CallWithSelf with the table, or Call without it.
            if (flag)
            {
                System_Action_bool_Event target = new System_Action_bool_Event(func, self);
                System.Action<bool> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                System_Action_bool_Event target = new System_Action_bool_Event(func);
                System.Action<bool> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Checks the value at pos against System.Action&lt;bool&gt;.
	/// </summary>
	private bool Check_System_Action_bool(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(System.Action<bool>), L, pos);
	}

	/// <summary>
	/// Pushes an Action&lt;bool&gt; onto the Lua stack of L.
	/// </summary>
	private void Push_System_Action_bool(IntPtr L, System.Action<bool> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a System.Action&lt;string&gt;. With a null function the string argument is accepted
	/// and ignored.
	/// </summary>
	public System.Action<string> System_Action_string(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            if (flag)
            {
                System_Action_string_Event target = new System_Action_string_Event(func, self);
                System.Action<string> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                System_Action_string_Event target = new System_Action_string_Event(func);
                System.Action<string> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for Action&lt;string&gt;.
	/// </summary>
	private bool Check_System_Action_string(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(System.Action<string>), L, pos);
	}

	/// <summary>
	/// Push for Action&lt;string&gt;.
	/// </summary>
	private void Push_System_Action_string(IntPtr L, System.Action<string> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a System.Func&lt;bool&gt;. It is the only builder here besides OnValidateInput whose
	/// fallback must produce a value, since Func&lt;bool&gt; has a return type.
	/// </summary>
	public System.Func<bool> System_Func_bool(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // With no Lua function, the parameterless fallback always answers false.
            return () =>
            {
                // false is the value that callers of the fallback receive on every invocation.
                return false;
            };
        }
        else
        {
            // Flag true binds CallWithSelf on a wrapper holding func and self; flag false binds
            // Call on a wrapper holding only func.
            if (flag)
            {
                System_Func_bool_Event target = new System_Func_bool_Event(func, self);
                System.Func<bool> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                System_Func_bool_Event target = new System_Func_bool_Event(func);
                System.Func<bool> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Checks the value at pos against System.Func&lt;bool&gt;.
	/// </summary>
	private bool Check_System_Func_bool(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(System.Func<bool>), L, pos);
	}

	/// <summary>
	/// Pushes a Func&lt;bool&gt; through ToLua.Push.
	/// </summary>
	private void Push_System_Func_bool(IntPtr L, System.Func<bool> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an Action taking a PhysicsScene and a NativeArray of ModifiableContactPair. The
	/// two-parameter fallback leaves both arguments untouched.
	/// </summary>
	public System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>> System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // Two declared parameters to match the Action's two type arguments. The empty body
            // never reads or writes the contact-pair array.
            return (param0, param1) =>
            {
            };
        }
        else
        {
            // Same branch as elsewhere: CallWithSelf with self, or Call without it.
            if (flag)
            {
                System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair_Event target = new System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair_Event(func, self);
                System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair_Event target = new System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair_Event(func);
                System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check uses the fully closed generic Action type, so both type arguments must match.
	/// </summary>
	private bool Check_System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>>), L, pos);
	}

	/// <summary>
	/// Push for the PhysicsScene contact-pair Action.
	/// </summary>
	private void Push_System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair(IntPtr L, System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a FileDownloadHandler.VoidLoadDelegate, a one-parameter delegate, from a Lua
	/// function, with an empty fallback when func is null.
	/// </summary>
	public FileDownloadHandler.VoidLoadDelegate FileDownloadHandler_VoidLoadDelegate(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Flag true passes the table to the wrapper; false leaves it out.
            if (flag)
            {
                FileDownloadHandler_VoidLoadDelegate_Event target = new FileDownloadHandler_VoidLoadDelegate_Event(func, self);
                FileDownloadHandler.VoidLoadDelegate d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                FileDownloadHandler_VoidLoadDelegate_Event target = new FileDownloadHandler_VoidLoadDelegate_Event(func);
                FileDownloadHandler.VoidLoadDelegate d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for FileDownloadHandler.VoidLoadDelegate at position pos.
	/// </summary>
	private bool Check_FileDownloadHandler_VoidLoadDelegate(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(FileDownloadHandler.VoidLoadDelegate), L, pos);
	}

	/// <summary>
	/// Push for VoidLoadDelegate values.
	/// </summary>
	private void Push_FileDownloadHandler_VoidLoadDelegate(IntPtr L, FileDownloadHandler.VoidLoadDelegate o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a System.Action&lt;FileDownloadEventArgs&gt;. The fallback ignores the event
	/// argument.
	/// </summary>
	public System.Action<FileDownloadEventArgs> System_Action_FileDownloadEventArgs(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Same selection of CallWithSelf or Call by flag.
            if (flag)
            {
                System_Action_FileDownloadEventArgs_Event target = new System_Action_FileDownloadEventArgs_Event(func, self);
                System.Action<FileDownloadEventArgs> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                System_Action_FileDownloadEventArgs_Event target = new System_Action_FileDownloadEventArgs_Event(func);
                System.Action<FileDownloadEventArgs> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for Action&lt;FileDownloadEventArgs&gt;.
	/// </summary>
	private bool Check_System_Action_FileDownloadEventArgs(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(System.Action<FileDownloadEventArgs>), L, pos);
	}

	/// <summary>
	/// Push for Action&lt;FileDownloadEventArgs&gt;.
	/// </summary>
	private void Push_System_Action_FileDownloadEventArgs(IntPtr L, System.Action<FileDownloadEventArgs> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an AudioClip.PCMReaderCallback. With a null function, the fallback leaves whatever
	/// array it is given exactly as it was.
	/// </summary>
	public UnityEngine.AudioClip.PCMReaderCallback UnityEngine_AudioClip_PCMReaderCallback(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // Empty one-argument body: no samples are written into the buffer.
            return (param0) =>
            {
            };
        }
        else
        {
            // Flag true binds CallWithSelf with the table; flag false binds Call without it.
            if (flag)
            {
                UnityEngine_AudioClip_PCMReaderCallback_Event target = new UnityEngine_AudioClip_PCMReaderCallback_Event(func, self);
                UnityEngine.AudioClip.PCMReaderCallback d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_AudioClip_PCMReaderCallback_Event target = new UnityEngine_AudioClip_PCMReaderCallback_Event(func);
                UnityEngine.AudioClip.PCMReaderCallback d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for PCMReaderCallback.
	/// </summary>
	private bool Check_UnityEngine_AudioClip_PCMReaderCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.AudioClip.PCMReaderCallback), L, pos);
	}

	/// <summary>
	/// Push for PCMReaderCallback values.
	/// </summary>
	private void Push_UnityEngine_AudioClip_PCMReaderCallback(IntPtr L, UnityEngine.AudioClip.PCMReaderCallback o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an AudioClip.PCMSetPositionCallback. The fallback receives the position and does
	/// nothing.
	/// </summary>
	public UnityEngine.AudioClip.PCMSetPositionCallback UnityEngine_AudioClip_PCMSetPositionCallback(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Same flag-driven choice between the two wrapper constructors and bound methods.
            if (flag)
            {
                UnityEngine_AudioClip_PCMSetPositionCallback_Event target = new UnityEngine_AudioClip_PCMSetPositionCallback_Event(func, self);
                UnityEngine.AudioClip.PCMSetPositionCallback d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_AudioClip_PCMSetPositionCallback_Event target = new UnityEngine_AudioClip_PCMSetPositionCallback_Event(func);
                UnityEngine.AudioClip.PCMSetPositionCallback d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for PCMSetPositionCallback.
	/// </summary>
	private bool Check_UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.AudioClip.PCMSetPositionCallback), L, pos);
	}

	/// <summary>
	/// Push for PCMSetPositionCallback values.
	/// </summary>
	private void Push_UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L, UnityEngine.AudioClip.PCMSetPositionCallback o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a System.Action&lt;AsyncOperation&gt;. The fallback ignores the operation it is
	/// handed.
	/// </summary>
	public System.Action<UnityEngine.AsyncOperation> System_Action_UnityEngine_AsyncOperation(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Flag true keeps self and binds CallWithSelf; otherwise only Call is bound.
            if (flag)
            {
                System_Action_UnityEngine_AsyncOperation_Event target = new System_Action_UnityEngine_AsyncOperation_Event(func, self);
                System.Action<UnityEngine.AsyncOperation> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                System_Action_UnityEngine_AsyncOperation_Event target = new System_Action_UnityEngine_AsyncOperation_Event(func);
                System.Action<UnityEngine.AsyncOperation> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for Action&lt;AsyncOperation&gt;.
	/// </summary>
	private bool Check_System_Action_UnityEngine_AsyncOperation(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(System.Action<UnityEngine.AsyncOperation>), L, pos);
	}

	/// <summary>
	/// Push for Action&lt;AsyncOperation&gt;.
	/// </summary>
	private void Push_System_Action_UnityEngine_AsyncOperation(IntPtr L, System.Action<UnityEngine.AsyncOperation> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a UnityAction&lt;bool&gt;, which is a different delegate type from
	/// System.Action&lt;bool&gt; and so has its own wrapper, check and push.
	/// </summary>
	public UnityEngine.Events.UnityAction<bool> UnityEngine_Events_UnityAction_bool(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // CallWithSelf with the table, or Call without, decided by flag.
            if (flag)
            {
                UnityEngine_Events_UnityAction_bool_Event target = new UnityEngine_Events_UnityAction_bool_Event(func, self);
                UnityEngine.Events.UnityAction<bool> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Events_UnityAction_bool_Event target = new UnityEngine_Events_UnityAction_bool_Event(func);
                UnityEngine.Events.UnityAction<bool> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Checks against UnityAction&lt;bool&gt;. An Action&lt;bool&gt; value would be a different
	/// type here.
	/// </summary>
	private bool Check_UnityEngine_Events_UnityAction_bool(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<bool>), L, pos);
	}

	/// <summary>
	/// Push for UnityAction&lt;bool&gt;.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_bool(IntPtr L, UnityEngine.Events.UnityAction<bool> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a UnityAction&lt;float&gt;. The fallback discards the float argument.
	/// </summary>
	public UnityEngine.Events.UnityAction<float> UnityEngine_Events_UnityAction_float(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Same flag rule as the other builders.
            if (flag)
            {
                UnityEngine_Events_UnityAction_float_Event target = new UnityEngine_Events_UnityAction_float_Event(func, self);
                UnityEngine.Events.UnityAction<float> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Events_UnityAction_float_Event target = new UnityEngine_Events_UnityAction_float_Event(func);
                UnityEngine.Events.UnityAction<float> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for UnityAction&lt;float&gt;.
	/// </summary>
	private bool Check_UnityEngine_Events_UnityAction_float(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<float>), L, pos);
	}

	/// <summary>
	/// Push for UnityAction&lt;float&gt;.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_float(IntPtr L, UnityEngine.Events.UnityAction<float> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds an InputField.OnValidateInput from a Lua function. It takes three parameters and
	/// returns a char, so the fallback has to return a value as well.
	/// </summary>
	public UnityEngine.UI.InputField.OnValidateInput UnityEngine_UI_InputField_OnValidateInput(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            // Three-parameter fallback used only when func is null.
            return (param0, param1, param2) =>
            {
                // char.MinValue is '\0'. The fallback returns it for every input, whatever the
                // three arguments are.
                return char.MinValue;
            };
        }
        else
        {
            // Flag true binds CallWithSelf on a wrapper holding self; flag false binds Call.
            if (flag)
            {
                UnityEngine_UI_InputField_OnValidateInput_Event target = new UnityEngine_UI_InputField_OnValidateInput_Event(func, self);
                UnityEngine.UI.InputField.OnValidateInput d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_UI_InputField_OnValidateInput_Event target = new UnityEngine_UI_InputField_OnValidateInput_Event(func);
                UnityEngine.UI.InputField.OnValidateInput d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for InputField.OnValidateInput.
	/// </summary>
	private bool Check_UnityEngine_UI_InputField_OnValidateInput(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.UI.InputField.OnValidateInput), L, pos);
	}

	/// <summary>
	/// Push for OnValidateInput values.
	/// </summary>
	private void Push_UnityEngine_UI_InputField_OnValidateInput(IntPtr L, UnityEngine.UI.InputField.OnValidateInput o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a UnityAction&lt;string&gt;, distinct from System.Action&lt;string&gt;. It has an
	/// empty fallback for a null function.
	/// </summary>
	public UnityEngine.Events.UnityAction<string> UnityEngine_Events_UnityAction_string(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Same choice of constructor and bound method by flag.
            if (flag)
            {
                UnityEngine_Events_UnityAction_string_Event target = new UnityEngine_Events_UnityAction_string_Event(func, self);
                UnityEngine.Events.UnityAction<string> d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_Events_UnityAction_string_Event target = new UnityEngine_Events_UnityAction_string_Event(func);
                UnityEngine.Events.UnityAction<string> d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for UnityAction&lt;string&gt;.
	/// </summary>
	private bool Check_UnityEngine_Events_UnityAction_string(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<string>), L, pos);
	}

	/// <summary>
	/// Push for UnityAction&lt;string&gt;.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_string(IntPtr L, UnityEngine.Events.UnityAction<string> o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a RectTransform.ReapplyDrivenProperties. The fallback ignores its single argument.
	/// </summary>
	public UnityEngine.RectTransform.ReapplyDrivenProperties UnityEngine_RectTransform_ReapplyDrivenProperties(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // Flag true passes self to the wrapper and binds CallWithSelf.
            if (flag)
            {
                UnityEngine_RectTransform_ReapplyDrivenProperties_Event target = new UnityEngine_RectTransform_ReapplyDrivenProperties_Event(func, self);
                UnityEngine.RectTransform.ReapplyDrivenProperties d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                UnityEngine_RectTransform_ReapplyDrivenProperties_Event target = new UnityEngine_RectTransform_ReapplyDrivenProperties_Event(func);
                UnityEngine.RectTransform.ReapplyDrivenProperties d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for ReapplyDrivenProperties.
	/// </summary>
	private bool Check_UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.RectTransform.ReapplyDrivenProperties), L, pos);
	}

	/// <summary>
	/// Push for ReapplyDrivenProperties.
	/// </summary>
	private void Push_UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L, UnityEngine.RectTransform.ReapplyDrivenProperties o)
	{
		ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a PointerClickListener.VoidDelegate, a one-parameter delegate, with the same null
	/// fallback and flag handling as every other builder here.
	/// </summary>
	public PointerClickListener.VoidDelegate PointerClickListener_VoidDelegate(LuaFunction func, LuaTable self, bool flag)
	{
        if (func == null)
        {
            return (param0) =>
            {
            };
        }
        else
        {
            // CallWithSelf with the table when flag is true; Call with only the function
            // otherwise.
            if (flag)
            {
                PointerClickListener_VoidDelegate_Event target = new PointerClickListener_VoidDelegate_Event(func, self);
                PointerClickListener.VoidDelegate d = target.CallWithSelf;
                target.method = d.Method;
                return d;
            }
            else
            {
                PointerClickListener_VoidDelegate_Event target = new PointerClickListener_VoidDelegate_Event(func);
                PointerClickListener.VoidDelegate d = target.Call;
                target.method = d.Method;
                return d;
            }
        }
	}

	/// <summary>
	/// Type check for PointerClickListener.VoidDelegate at stack position pos.
	/// </summary>
	private bool Check_PointerClickListener_VoidDelegate(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(PointerClickListener.VoidDelegate), L, pos);
	}

	/// <summary>
	/// Push for PointerClickListener.VoidDelegate values. Like every Push here, it forwards
	/// directly to ToLua.Push.
	/// </summary>
	private void Push_PointerClickListener_VoidDelegate(IntPtr L, PointerClickListener.VoidDelegate o)
	{
		ToLua.Push(L, o);
	}
}
