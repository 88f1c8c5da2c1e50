/*
 * Turns Lua functions into typed DOTween getter, setter and callback delegates for string,
 * Vector2, Vector3, Vector4, Quaternion, Color, Rect and RectOffset values. Each delegate type
 * gets three members. A factory wraps a LuaFunction in the matching _Event object and binds a
 * delegate to that object's Call or CallWithSelf method. A Check_ method asks TypeChecker whether
 * the Lua value at a stack position fits the delegate type, and a Push_ method hands a delegate to
 * ToLua.Push. No state is shared between calls: each factory call builds its own wrapper object
 * and delegate.
 */
using System;
using LuaInterface;

#pragma warning disable 414
public partial class DelegateFactory : IDelegateFactory
{	
	/// <summary>
	/// Builds a DOGetter&lt;string&gt; backed by Lua. With flag false only func is kept and self is
	/// ignored; with flag true both are handed to the wrapper and the delegate calls CallWithSelf
	/// instead of Call.
	/// </summary>
	public DG.Tweening.Core.DOGetter<System.String> DG_Tweening_Core_DOGetter_string(LuaFunction func,LuaTable self,bool flag)
	{
		// A null func does not give a null delegate. It gives a getter that returns
		// default(string), which is null, so callers can invoke the result without a null check on
		// the delegate itself.
		if (func == null)
		{
			return delegate(){
				return default(System.String);
			};
		}

		// The flag alone picks the branch; a non-null self is not enough to reach CallWithSelf
		// when flag is false.
		if(!flag)
		{
			DG_Tweening_Core_DOGetter_string_Event target= new DG_Tweening_Core_DOGetter_string_Event(func);
			DG.Tweening.Core.DOGetter<System.String> result=new DG.Tweening.Core.DOGetter<System.String>(target.Call);
			// This must come after the delegate is constructed, because result.Method is the
			// MethodInfo of the bound target.Call and only exists once result does. The wrapper
			// thus records which of its own methods the returned delegate invokes.
			target.method=result.Method;
			return result;
		}
		else
		{
			// Every call creates a new wrapper, so two calls with the same func and self return
			// delegates with different targets, and those delegates do not compare equal.
			DG_Tweening_Core_DOGetter_string_Event target= new DG_Tweening_Core_DOGetter_string_Event(func,self);
			DG.Tweening.Core.DOGetter<System.String> result=new DG.Tweening.Core.DOGetter<System.String>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	/// <summary>
	/// Only forwards to TypeChecker.CheckDelegateType with the closed generic type
	/// DOGetter&lt;string&gt;, the Lua state pointer L and the stack index pos. Whatever rules
	/// decide the match live there.
	/// </summary>
	bool Check_DG_Tweening_Core_DOGetter_string(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<System.String>),L,pos);
	}

	/// <summary>
	/// Pushing goes through the general Delegate path rather than anything specific to
	/// DOGetter&lt;string&gt;.
	/// </summary>
	void Push_DG_Tweening_Core_DOGetter_string(IntPtr L,DG.Tweening.Core.DOGetter<System.String> o)
	{
		// The as Delegate cast fixes the static argument type, so overload resolution on
		// ToLua.Push sees Delegate rather than the concrete generic delegate type. A null o stays
		// null after the cast.
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Setter counterpart of the string getter factory. The delegate takes the new value as its
	/// single parameter and returns nothing.
	/// </summary>
	public DG.Tweening.Core.DOSetter<System.String> DG_Tweening_Core_DOSetter_string(LuaFunction func,LuaTable self,bool flag)
	{
		// For a null func the setter accepts and discards every value, so a tween driving it runs
		// without writing anywhere.
		if (func == null)
		{
			return delegate(System.String param0){
				return;
			};
		}

		// Same branch rule as the getters: flag false binds target.Call, flag true passes self to
		// the wrapper and binds CallWithSelf.
		if(!flag)
		{
			DG_Tweening_Core_DOSetter_string_Event target= new DG_Tweening_Core_DOSetter_string_Event(func);
			DG.Tweening.Core.DOSetter<System.String> result=new DG.Tweening.Core.DOSetter<System.String>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			// The wrapper holds func and self; the delegate only holds the wrapper as its target,
			// so releasing the delegate releases its hold on both.
			DG_Tweening_Core_DOSetter_string_Event target= new DG_Tweening_Core_DOSetter_string_Event(func,self);
			DG.Tweening.Core.DOSetter<System.String> result=new DG.Tweening.Core.DOSetter<System.String>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	/// <summary>
	/// Checks against DOSetter&lt;string&gt;, a different closed type from DOGetter&lt;string&gt;,
	/// so a value that passes one check is not assumed to pass the other.
	/// </summary>
	bool Check_DG_Tweening_Core_DOSetter_string(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<System.String>),L,pos);
	}

	/// <summary>
	/// Identical in body to every other Push_ method here; only the parameter type differs, which
	/// decides which one a caller can bind to.
	/// </summary>
	void Push_DG_Tweening_Core_DOSetter_string(IntPtr L,DG.Tweening.Core.DOSetter<System.String> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Vector2 getter factory, built on the same pattern as the string one but with a value type as
	/// the result.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.Vector2> DG_Tweening_Core_DOGetter_UnityEngine_Vector2(LuaFunction func,LuaTable self,bool flag)
	{
		// Vector2 is a struct, so the fallback getter returns default(Vector2), which is (0, 0),
		// never null.
		if (func == null)
		{
			return delegate(){
				return default(UnityEngine.Vector2);
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.Vector2> result=new DG.Tweening.Core.DOGetter<UnityEngine.Vector2>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.Vector2> result=new DG.Tweening.Core.DOGetter<UnityEngine.Vector2>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	/// <summary>
	/// Stack position pos is passed through unchanged; any handling of negative or relative indices
	/// is left to TypeChecker.
	/// </summary>
	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector2(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Vector2>),L,pos);
	}

	/// <summary>
	/// Takes the delegate by its exact type, so a DOGetter&lt;Vector3&gt; cannot be passed here.
	/// </summary>
	void Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector2(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.Vector2> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Vector2 setter factory; the null fallback ignores its parameter.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.Vector2> DG_Tweening_Core_DOSetter_UnityEngine_Vector2(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// The parameter is named but never read; the body only returns, so every Vector2
			// written to it is dropped.
			return delegate(UnityEngine.Vector2 param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.Vector2> result=new DG.Tweening.Core.DOSetter<UnityEngine.Vector2>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.Vector2> result=new DG.Tweening.Core.DOSetter<UnityEngine.Vector2>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector2(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Vector2>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector2(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.Vector2> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Vector3 getter factory; the wrapper class name is built from the same type suffix as the
	/// method name.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.Vector3> DG_Tweening_Core_DOGetter_UnityEngine_Vector3(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// Fallback result is (0, 0, 0) for Vector3.
			return delegate(){
				return default(UnityEngine.Vector3);
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.Vector3> result=new DG.Tweening.Core.DOGetter<UnityEngine.Vector3>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.Vector3> result=new DG.Tweening.Core.DOGetter<UnityEngine.Vector3>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector3(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Vector3>),L,pos);
	}

	void Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector3(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.Vector3> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Vector3 setter factory, with the same null, flag-false and flag-true cases as the others.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.Vector3> DG_Tweening_Core_DOSetter_UnityEngine_Vector3(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			return delegate(UnityEngine.Vector3 param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.Vector3> result=new DG.Tweening.Core.DOSetter<UnityEngine.Vector3>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.Vector3> result=new DG.Tweening.Core.DOSetter<UnityEngine.Vector3>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector3(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Vector3>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector3(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.Vector3> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Vector4 getter factory.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.Vector4> DG_Tweening_Core_DOGetter_UnityEngine_Vector4(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// default(Vector4) is (0, 0, 0, 0).
			return delegate(){
				return default(UnityEngine.Vector4);
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.Vector4> result=new DG.Tweening.Core.DOGetter<UnityEngine.Vector4>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.Vector4> result=new DG.Tweening.Core.DOGetter<UnityEngine.Vector4>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector4(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Vector4>),L,pos);
	}

	void Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector4(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.Vector4> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Vector4 setter factory; a null func leaves the target unchanged however the tween runs.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.Vector4> DG_Tweening_Core_DOSetter_UnityEngine_Vector4(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			return delegate(UnityEngine.Vector4 param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.Vector4> result=new DG.Tweening.Core.DOSetter<UnityEngine.Vector4>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.Vector4> result=new DG.Tweening.Core.DOSetter<UnityEngine.Vector4>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector4(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Vector4>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector4(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.Vector4> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Quaternion getter factory.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// default(Quaternion) has all four components zero, which is not the identity rotation
			// (0, 0, 0, 1). A tween reading from this fallback therefore starts from a zero
			// quaternion, not from no rotation.
			return delegate(){
				return default(UnityEngine.Quaternion);
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> result=new DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> result=new DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>),L,pos);
	}

	void Push_DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Quaternion setter factory; the fallback drops each rotation it receives.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			return delegate(UnityEngine.Quaternion param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> result=new DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> result=new DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Color getter factory.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.Color> DG_Tweening_Core_DOGetter_UnityEngine_Color(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// default(Color) has r, g, b and a all at 0, so the fallback reads as fully
			// transparent black.
			return delegate(){
				return default(UnityEngine.Color);
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Color_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Color_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.Color> result=new DG.Tweening.Core.DOGetter<UnityEngine.Color>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Color_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Color_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.Color> result=new DG.Tweening.Core.DOGetter<UnityEngine.Color>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Color(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Color>),L,pos);
	}

	void Push_DG_Tweening_Core_DOGetter_UnityEngine_Color(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.Color> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Color setter factory; flag decides whether self reaches the wrapper.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.Color> DG_Tweening_Core_DOSetter_UnityEngine_Color(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			return delegate(UnityEngine.Color param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Color_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Color_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.Color> result=new DG.Tweening.Core.DOSetter<UnityEngine.Color>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Color_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Color_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.Color> result=new DG.Tweening.Core.DOSetter<UnityEngine.Color>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Color(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Color>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_Color(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.Color> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Rect getter factory.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.Rect> DG_Tweening_Core_DOGetter_UnityEngine_Rect(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// default(Rect) has zero position and zero width and height.
			return delegate(){
				return default(UnityEngine.Rect);
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Rect_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Rect_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.Rect> result=new DG.Tweening.Core.DOGetter<UnityEngine.Rect>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_Rect_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_Rect_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.Rect> result=new DG.Tweening.Core.DOGetter<UnityEngine.Rect>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_Rect(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Rect>),L,pos);
	}

	void Push_DG_Tweening_Core_DOGetter_UnityEngine_Rect(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.Rect> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Rect setter factory; a null func yields a setter that ignores each Rect it is given.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.Rect> DG_Tweening_Core_DOSetter_UnityEngine_Rect(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			return delegate(UnityEngine.Rect param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Rect_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Rect_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.Rect> result=new DG.Tweening.Core.DOSetter<UnityEngine.Rect>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_Rect_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_Rect_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.Rect> result=new DG.Tweening.Core.DOSetter<UnityEngine.Rect>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_Rect(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Rect>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_Rect(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.Rect> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// RectOffset getter factory. It is the only getter here whose value type is a class.
	/// </summary>
	public DG.Tweening.Core.DOGetter<UnityEngine.RectOffset> DG_Tweening_Core_DOGetter_UnityEngine_RectOffset(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			// RectOffset is a reference type, so the fallback returns null where the struct
			// getters return a zeroed value. Code reading from this getter must allow for a null
			// result.
			return delegate(){
				return null;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOGetter_UnityEngine_RectOffset_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_RectOffset_Event(func);
			DG.Tweening.Core.DOGetter<UnityEngine.RectOffset> result=new DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOGetter_UnityEngine_RectOffset_Event target= new DG_Tweening_Core_DOGetter_UnityEngine_RectOffset_Event(func,self);
			DG.Tweening.Core.DOGetter<UnityEngine.RectOffset> result=new DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOGetter_UnityEngine_RectOffset(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>),L,pos);
	}

	void Push_DG_Tweening_Core_DOGetter_UnityEngine_RectOffset(IntPtr L,DG.Tweening.Core.DOGetter<UnityEngine.RectOffset> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// RectOffset setter factory; a null value passed to the fallback is ignored like any other.
	/// </summary>
	public DG.Tweening.Core.DOSetter<UnityEngine.RectOffset> DG_Tweening_Core_DOSetter_UnityEngine_RectOffset(LuaFunction func,LuaTable self,bool flag)
	{
		if (func == null)
		{
			return delegate(UnityEngine.RectOffset param0){
				return;
			};
		}

		if(!flag)
		{
			DG_Tweening_Core_DOSetter_UnityEngine_RectOffset_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_RectOffset_Event(func);
			DG.Tweening.Core.DOSetter<UnityEngine.RectOffset> result=new DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_Core_DOSetter_UnityEngine_RectOffset_Event target= new DG_Tweening_Core_DOSetter_UnityEngine_RectOffset_Event(func,self);
			DG.Tweening.Core.DOSetter<UnityEngine.RectOffset> result=new DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	bool Check_DG_Tweening_Core_DOSetter_UnityEngine_RectOffset(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>),L,pos);
	}

	void Push_DG_Tweening_Core_DOSetter_UnityEngine_RectOffset(IntPtr L,DG.Tweening.Core.DOSetter<UnityEngine.RectOffset> o)
	{
		ToLua.Push(L, o as Delegate);
	}

	/// <summary>
	/// Factory for the parameterless, void TweenCallback. It follows the same three cases as the
	/// getter and setter factories.
	/// </summary>
	public DG.Tweening.TweenCallback DG_Tweening_TweenCallback(LuaFunction func,LuaTable self,bool flag)
	{
		// A null func gives a callback that does nothing when invoked, so a tween can fire it
		// without a null check on the delegate.
		if (func == null)
		{
			return delegate(){
				return;
			};
		}

		// Flag false binds Call on a wrapper built from func alone; flag true also stores self and
		// binds CallWithSelf.
		if(!flag)
		{
			DG_Tweening_TweenCallback_Event target= new DG_Tweening_TweenCallback_Event(func);
			DG.Tweening.TweenCallback result=new DG.Tweening.TweenCallback(target.Call);
			target.method=result.Method;
			return result;
		}
		else
		{
			DG_Tweening_TweenCallback_Event target= new DG_Tweening_TweenCallback_Event(func,self);
			DG.Tweening.TweenCallback result=new DG.Tweening.TweenCallback(target.CallWithSelf);
			target.method=result.Method;
			return result;
		}
	}

	/// <summary>
	/// TweenCallback is not generic, so the type passed to TypeChecker is the plain delegate type.
	/// </summary>
	bool Check_DG_Tweening_TweenCallback(IntPtr L,int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(DG.Tweening.TweenCallback),L,pos);
	}

	/// <summary>
	/// Used for TweenCallback values that go back to Lua; the cast below treats the delegate as a
	/// Delegate like every other Push_ method here.
	/// </summary>
	void Push_DG_Tweening_TweenCallback(IntPtr L,DG.Tweening.TweenCallback o)
	{
		ToLua.Push(L, o as Delegate);
	}
}
