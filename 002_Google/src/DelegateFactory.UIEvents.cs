/*
 * Turns Lua functions into C# delegates for UI pointer listeners, GameObject callbacks,
 * TextMeshPro text info, sprite lookup by string, a staggered grid view's item source and tweening
 * getters and setters. Each public factory method takes a LuaFunction, an optional LuaTable self
 * and a flag. A null function gives an empty delegate. Otherwise it wraps the function in a
 * LuaDelegate subclass, binds the new delegate to that wrapper's Call or CallWithSelf, and stores
 * the delegate's MethodInfo back on the wrapper. Check_ and Push_ helpers test or push each
 * delegate type on the Lua stack. The nested wrappers all marshal the same way: BeginPCall, push
 * self if bound, push arguments, PCall, read any result, EndPCall.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaInterface;
using SuperScrollView;
using UnityEngine.EventSystems;
using TMPro;

public partial class DelegateFactory : IDelegateFactory
{
    /// <summary>
    /// Maps a delegate Type to a DelegateCreate value; it starts empty, and being public any caller
    /// can read or fill it.
    /// </summary>
    public Dictionary<Type, DelegateCreate> dict = new Dictionary<Type, DelegateCreate>();

    /// <summary>
    /// Builds the delegate PointerClickListener raises with a GameObject and its PointerEventData.
    /// flag picks the binding: false builds the wrapper from func alone and binds Call, true builds
    /// it from func and self and binds CallWithSelf. Passing a self while flag is false has no
    /// effect, because that path never hands self to the wrapper.
    /// </summary>
    public PointerClickListener.VoidDragDelegate PointerClickListener_VoidDragDelegate(LuaFunction func, LuaTable self, bool flag)
    {
        // A null Lua function still yields a callable, non-null delegate, so invoking the result
        // never throws for lack of a target; it just does nothing.
        if(func == null)
        {
            return delegate(UnityEngine.GameObject o, UnityEngine.EventSystems.PointerEventData arg1)
            {
            };
        }

        if (flag == false)
        {
            // The wrapper holds func, and self on the other path, for as long as the returned
            // delegate is alive, because the delegate's target is the wrapper.
            PointerClickListener_VoidDragDelegate_Event target = new PointerClickListener_VoidDragDelegate_Event(func);
            PointerClickListener.VoidDragDelegate result = new PointerClickListener.VoidDragDelegate(target.Call);
            // Copies the MethodInfo of the bound method (Call here, CallWithSelf on the other
            // path) onto the wrapper. This can only happen after the delegate exists, which is why
            // the wrapper is built first and patched afterwards.
            target.method = result.Method;
            return result;
        }
        else
        {
            PointerClickListener_VoidDragDelegate_Event target = new PointerClickListener_VoidDragDelegate_Event(func, self);
            PointerClickListener.VoidDragDelegate result = new PointerClickListener.VoidDragDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Reports whether the value at stack index pos in Lua state L is accepted as a
    /// PointerClickListener.VoidDragDelegate; the decision is left entirely to
    /// TypeChecker.CheckDelegateType.
    /// </summary>
    private bool Check_PointerClickListener_VoidDragDelegate(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(PointerClickListener.VoidDragDelegate), L, pos);
    }

    /// <summary>
    /// Hands the delegate to ToLua.Push, so the Lua side receives it in whatever form ToLua uses
    /// for delegates.
    /// </summary>
    private void Push_PointerClickListener_VoidDragDelegate(IntPtr L, PointerClickListener.VoidDragDelegate o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Same null, false and true branches as the drag factory, but for OnRemoveHandler, whose only
    /// argument is the PointerClickListener.
    /// </summary>
    public PointerClickListener.OnRemoveHandler PointerClickListener_OnRemoveHandler(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(PointerClickListener arg0)
            {
            };
        }

        // With flag false, self is dropped even if one was passed, and the wrapper sees only func.
        if (flag == false)
        {
            PointerClickListener_OnRemoveHandler_Event target = new PointerClickListener_OnRemoveHandler_Event(func);
            PointerClickListener.OnRemoveHandler result = new PointerClickListener.OnRemoveHandler(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            PointerClickListener_OnRemoveHandler_Event target = new PointerClickListener_OnRemoveHandler_Event(func, self);
            PointerClickListener.OnRemoveHandler result = new PointerClickListener.OnRemoveHandler(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for OnRemoveHandler at stack slot pos, used to tell this delegate type apart from
    /// others on the stack.
    /// </summary>
    private bool Check_PointerClickListener_OnRemoveHandler(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(PointerClickListener.OnRemoveHandler), L, pos);
    }

    private void Push_PointerClickListener_OnRemoveHandler(IntPtr L, PointerClickListener.OnRemoveHandler o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds an Action&lt;PointerClickListener&gt;. It has the same signature as OnRemoveHandler
    /// but is a separate delegate type, so it needs its own factory, wrapper and type check.
    /// </summary>
    public Action<PointerClickListener> System_Action_PointerClickListener(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(PointerClickListener arg0)
            {
            };
        }

        if (flag == false)
        {
            System_Action_PointerClickListener_Event target = new System_Action_PointerClickListener_Event(func);
            Action<PointerClickListener> result = new Action<PointerClickListener>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            // The self-bound path: the wrapper stores both func and self and the delegate targets
            // CallWithSelf.
            System_Action_PointerClickListener_Event target = new System_Action_PointerClickListener_Event(func, self);
            Action<PointerClickListener> result = new Action<PointerClickListener>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Checks against Action&lt;PointerClickListener&gt; itself, so a value accepted here is not
    /// thereby accepted as an OnRemoveHandler.
    /// </summary>
    private bool Check_System_Action_PointerClickListener(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Action<PointerClickListener>), L, pos);
    }

    private void Push_System_Action_PointerClickListener(IntPtr L, Action<PointerClickListener> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds an Action&lt;GameObject&gt; for callbacks that receive one GameObject; the null case
    /// returns a lambda that ignores it.
    /// </summary>
    public Action<UnityEngine.GameObject> System_Action_UnityEngine_GameObject(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(UnityEngine.GameObject arg0)
            {
            };
        }

        if (flag == false)
        {
            System_Action_UnityEngine_GameObject_Event target = new System_Action_UnityEngine_GameObject_Event(func);
            Action<UnityEngine.GameObject> result = new Action<UnityEngine.GameObject>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            System_Action_UnityEngine_GameObject_Event target = new System_Action_UnityEngine_GameObject_Event(func, self);
            Action<UnityEngine.GameObject> result = new Action<UnityEngine.GameObject>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for Action&lt;GameObject&gt; at position pos.
    /// </summary>
    private bool Check_System_Action_UnityEngine_GameObject(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Action<UnityEngine.GameObject>), L, pos);
    }

    private void Push_System_Action_UnityEngine_GameObject(IntPtr L, Action<UnityEngine.GameObject> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds the four-argument action taking two GameObjects and two ints. The empty fallback
    /// still declares all four parameters, because an anonymous method must match the target
    /// signature exactly.
    /// </summary>
    public Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(UnityEngine.GameObject arg0, UnityEngine.GameObject arg1, int arg2, int arg3)
            {
            };
        }

        if (flag == false)
        {
            System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int_Event target = new System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int_Event(func);
            Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> result = new Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            // The self-bound wrapper for the four-argument action; its bound method is taken from
            // the wrapper, not from func.
            System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int_Event target = new System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int_Event(func, self);
            Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> result = new Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Matches only the exact generic form Action&lt;GameObject, GameObject, int, int&gt;; other
    /// argument orders are different types.
    /// </summary>
    private bool Check_System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>), L, pos);
    }

    private void Push_System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int(IntPtr L, Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds an Action&lt;int, bool, GameObject&gt;; parameter order is fixed by the generic type
    /// and differs from the GameObject-first actions around it.
    /// </summary>
    public Action<int, bool, UnityEngine.GameObject> System_Action_int_bool_UnityEngine_GameObject(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(int arg0, bool arg1, UnityEngine.GameObject arg2)
            {
            };
        }

        if (flag == false)
        {
            System_Action_int_bool_UnityEngine_GameObject_Event target = new System_Action_int_bool_UnityEngine_GameObject_Event(func);
            Action<int, bool, UnityEngine.GameObject> result = new Action<int, bool, UnityEngine.GameObject>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            System_Action_int_bool_UnityEngine_GameObject_Event target = new System_Action_int_bool_UnityEngine_GameObject_Event(func, self);
            Action<int, bool, UnityEngine.GameObject> result = new Action<int, bool, UnityEngine.GameObject>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for Action&lt;int, bool, GameObject&gt;.
    /// </summary>
    private bool Check_System_Action_int_bool_UnityEngine_GameObject(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Action<int, bool, UnityEngine.GameObject>), L, pos);
    }

    private void Push_System_Action_int_bool_UnityEngine_GameObject(IntPtr L, Action<int, bool, UnityEngine.GameObject> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds an Action&lt;GameObject, int&gt;; null func again yields a do-nothing delegate of the
    /// right shape.
    /// </summary>
    public Action<UnityEngine.GameObject, int> System_Action_UnityEngine_GameObject_int(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(UnityEngine.GameObject arg0, int arg1)
            {
            };
        }

        if (flag == false)
        {
            System_Action_UnityEngine_GameObject_int_Event target = new System_Action_UnityEngine_GameObject_int_Event(func);
            Action<UnityEngine.GameObject, int> result = new Action<UnityEngine.GameObject, int>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            // Self-bound path for the GameObject and int action.
            System_Action_UnityEngine_GameObject_int_Event target = new System_Action_UnityEngine_GameObject_int_Event(func, self);
            Action<UnityEngine.GameObject, int> result = new Action<UnityEngine.GameObject, int>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for Action&lt;GameObject, int&gt;.
    /// </summary>
    private bool Check_System_Action_UnityEngine_GameObject_int(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Action<UnityEngine.GameObject, int>), L, pos);
    }

    private void Push_System_Action_UnityEngine_GameObject_int(IntPtr L, Action<UnityEngine.GameObject, int> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds an Action taking a TextMeshPro TMP_TextInfo, so Lua can receive text layout
    /// information.
    /// </summary>
    public Action<TMPro.TMP_TextInfo> System_Action_TMPro_TMP_TextInfo(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(TMPro.TMP_TextInfo arg0)
            {
            };
        }

        if (flag == false)
        {
            System_Action_TMPro_TMP_TextInfo_Event target = new System_Action_TMPro_TMP_TextInfo_Event(func);
            Action<TMPro.TMP_TextInfo> result = new Action<TMPro.TMP_TextInfo>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            System_Action_TMPro_TMP_TextInfo_Event target = new System_Action_TMPro_TMP_TextInfo_Event(func, self);
            Action<TMPro.TMP_TextInfo> result = new Action<TMPro.TMP_TextInfo>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for Action&lt;TMP_TextInfo&gt; at stack position pos.
    /// </summary>
    private bool Check_System_Action_TMPro_TMP_TextInfo(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Action<TMPro.TMP_TextInfo>), L, pos);
    }

    private void Push_System_Action_TMPro_TMP_TextInfo(IntPtr L, Action<TMPro.TMP_TextInfo> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds a Func from a string to a Sprite. Unlike the actions above, the delegate must return
    /// a value, so the null fallback has to produce one too.
    /// </summary>
    public Func<string, UnityEngine.Sprite> System_Func_string_UnityEngine_Sprite(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(System.String arg0)
            {
                // Sprite is a class, so default is null: with no Lua function every lookup returns
                // null, and callers must handle a missing sprite.
                return default(UnityEngine.Sprite);
            };
        }

        if (flag == false)
        {
            System_Func_string_UnityEngine_Sprite_Event target = new System_Func_string_UnityEngine_Sprite_Event(func);
            Func<string, UnityEngine.Sprite> result = new Func<string, UnityEngine.Sprite>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            // Self-bound path; the wrapper's CallWithSelf has to produce the Sprite the Func
            // returns.
            System_Func_string_UnityEngine_Sprite_Event target = new System_Func_string_UnityEngine_Sprite_Event(func, self);
            Func<string, UnityEngine.Sprite> result = new Func<string, UnityEngine.Sprite>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for Func&lt;string, Sprite&gt;.
    /// </summary>
    private bool Check_System_Func_string_UnityEngine_Sprite(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Func<string, UnityEngine.Sprite>), L, pos);
    }

    private void Push_System_Func_string_UnityEngine_Sprite(IntPtr L, Func<string, UnityEngine.Sprite> o)
    {
        ToLua.Push(L, o);
    }
    /// <summary>
    /// Builds the Func a LoopStaggeredGridView calls with itself and an int to get a
    /// LoopStaggeredGridViewItem, letting Lua supply the items.
    /// </summary>
    public Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem> System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem(LuaFunction func, LuaTable self, bool flag)
    {
        if(func == null)
        {
            return delegate(SuperScrollView.LoopStaggeredGridView arg0, int arg1)
            {
                // With no Lua function the fallback returns null (the item type's default) for
                // every index, so the grid gets no item object.
                return default(SuperScrollView.LoopStaggeredGridViewItem);
            };
        }

        if (flag == false)
        {
            System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem_Event target = new System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem_Event(func);
            Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem> result = new Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem>(target.Call);
            target.method = result.Method;
            return result;
        }
        else
        {
            System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem_Event target = new System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem_Event(func, self);
            Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem> result = new Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
    }
	
    /// <summary>
    /// Type test for the grid's item-source Func.
    /// </summary>
    private bool Check_System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem>), L, pos);
    }

    /// <summary>
    /// Pushes the grid Func to Lua through ToLua.Push, like every Push_ helper here.
    /// </summary>
    private void Push_System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem(IntPtr L, Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem> o)
    {
        ToLua.Push(L, o);
    }

    /// <summary>
    /// Wrapper for a parameterless void callback; the two constructors match the flag false and
    /// flag true paths of the factories.
    /// </summary>
    class System_Action_Event : LuaDelegate
    {
        public System_Action_Event(LuaFunction func):base(func) { }

        public System_Action_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call()
        {
            // With nothing to push and no result to read, the single func.Call() is enough here.
            func.Call();
        }

        public void CallWithSelf()
        {
            // The explicit Begin, Push, PCall, End sequence is needed because self must be pushed
            // as the only argument before the call runs, which the plain Call above cannot do.
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Same shape as System_Action_Event, for Unity's parameterless UnityAction; the two types keep
    /// separate wrappers.
    /// </summary>
    class UnityEngine_Events_UnityAction_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_Event(LuaFunction func):base(func) { }

        public UnityEngine_Events_UnityAction_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call()
        {
            func.Call();
        }

        public void CallWithSelf()
        {
            // self becomes the first and only Lua argument, so a Lua method declared with a colon
            // receives it as its self.
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Wraps a Lua function as a predicate on an int; the boolean it returns decides the
    /// Predicate's result.
    /// </summary>
    class System_Predicate_int_Event : LuaDelegate
    {
        public System_Predicate_int_Event(LuaFunction func):base(func) { }

        public System_Predicate_int_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public bool Call(int param0)
        {
            bool ret;
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            // The result is read with CheckBoolean after PCall but before EndPCall, while the
            // call's return value is still on the stack; moving this below EndPCall would read
            // after the call has been closed.
            ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }

        public bool CallWithSelf(int param0)
        {
            bool ret;
            func.BeginPCall();
            // Argument order on the stack is self first, then param0, matching a Lua
            // function(self, value).
            func.Push(self);
            func.Push(param0);
            func.PCall();
            ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Void wrapper for one int; the int is pushed as a Lua number and nothing is read back.
    /// </summary>
    class System_Action_int_Event : LuaDelegate
    {
        public System_Action_int_Event(LuaFunction func):base(func) { }

        public System_Action_int_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(int param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Wraps a Lua comparison of two ints; the sign of the int returned orders the pair.
    /// </summary>
    class System_Comparison_int_Event : LuaDelegate
    {
        public System_Comparison_int_Event(LuaFunction func):base(func) { }

        public System_Comparison_int_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public int Call(int param0, int param1)
        {
            int ret;
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            // The Lua number is cast to int, which truncates toward zero: a return of 2.7 becomes
            // 2 and -0.5 becomes 0, so a Lua result between -1 and 1 is treated as equal.
            ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public int CallWithSelf(int param0, int param1)
        {
            int ret;
            func.BeginPCall();
            // self goes first, then the two operands in order, so Lua sees (self, a, b).
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Wraps an int-to-int Lua function; the returned number is truncated to int the same way, so
    /// 4.9 gives 4.
    /// </summary>
    class System_Func_int_int_Event : LuaDelegate
    {
        public System_Func_int_int_Event(LuaFunction func):base(func) { }

        public System_Func_int_int_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public int Call(int param0)
        {
            int ret;
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public int CallWithSelf(int param0)
        {
            int ret;
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            // The cast comes before EndPCall for the same reason as in the other value-returning
            // wrappers: the result must be taken while it is still on the stack.
            ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Wraps a Lua function taking a Unity LogType and an arbitrary object and returning a bool.
    /// </summary>
    class System_Func_UnityEngine_LogType_object_bool_Event : LuaDelegate
    {
        public System_Func_UnityEngine_LogType_object_bool_Event(LuaFunction func):base(func) { }

        public System_Func_UnityEngine_LogType_object_bool_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public bool Call(UnityEngine.LogType param0, object param1)
        {
            bool ret;
            func.BeginPCall();
            // The enum and the object are each pushed with func.Push, so how they appear in Lua
            // depends on the Push overload chosen for each.
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }

        public bool CallWithSelf(UnityEngine.LogType param0, object param1)
        {
            bool ret;
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Getter wrapper for a float tween value: Call pushes nothing, and CallWithSelf pushes only
    /// self.
    /// </summary>
    class DG_Tweening_Core_DOGetter_float_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_float_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_float_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public float Call()
        {
            float ret;
            func.BeginPCall();
            func.PCall();
            // The Lua number is narrowed to float, so precision beyond float range or digits is
            // lost.
            ret = (float)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public float CallWithSelf()
        {
            float ret;
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ret = (float)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Setter wrapper for a float: the tweened value is pushed as the single argument, after self
    /// when bound, and nothing is returned.
    /// </summary>
    class DG_Tweening_Core_DOSetter_float_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_float_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOSetter_float_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(float param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(float param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Getter wrapper for a double; the explicit double cast keeps the Lua number's full precision.
    /// </summary>
    class DG_Tweening_Core_DOGetter_double_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_double_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_double_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public double Call()
        {
            double ret;
            func.BeginPCall();
            func.PCall();
            ret = (double)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public double CallWithSelf()
        {
            double ret;
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ret = (double)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Setter wrapper for a double value, with the same push order as the float setter.
    /// </summary>
    class DG_Tweening_Core_DOSetter_double_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_double_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOSetter_double_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(double param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(double param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Getter wrapper for int tween values; a fractional Lua result is truncated toward zero, so
    /// 7.8 becomes 7.
    /// </summary>
    class DG_Tweening_Core_DOGetter_int_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_int_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_int_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public int Call()
        {
            int ret;
            func.BeginPCall();
            func.PCall();
            ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public int CallWithSelf()
        {
            int ret;
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Setter wrapper for an int: the value is pushed as a Lua number, after self if bound.
    /// </summary>
    class DG_Tweening_Core_DOSetter_int_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_int_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOSetter_int_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(int param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Getter wrapper for uint values; the Lua number is converted by a plain cast, so 3.9 becomes
    /// 3.
    /// </summary>
    class DG_Tweening_Core_DOGetter_uint_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_uint_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_uint_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public uint Call()
        {
            uint ret;
            func.BeginPCall();
            func.PCall();
            ret = (uint)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public uint CallWithSelf()
        {
            uint ret;
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ret = (uint)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Setter wrapper for a uint value, with the same push order as the other setters.
    /// </summary>
    class DG_Tweening_Core_DOSetter_uint_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_uint_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOSetter_uint_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(uint param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(uint param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Getter wrapper for long; it reads the result with CheckLong instead of casting a number, so
    /// the value does not pass through the float conversions the int getters use.
    /// </summary>
    class DG_Tweening_Core_DOGetter_long_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_long_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_long_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public long Call()
        {
            long ret;
            func.BeginPCall();
            func.PCall();
            // Read between PCall and EndPCall, like every other returned value in this class.
            ret = func.CheckLong();
            func.EndPCall();
            return ret;
        }

        public long CallWithSelf()
        {
            long ret;
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ret = func.CheckLong();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Setter wrapper for a long value, pushed with the long overload of func.Push.
    /// </summary>
    class DG_Tweening_Core_DOSetter_long_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_long_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOSetter_long_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(long param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(long param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Getter wrapper for ulong; the result is read with CheckULong rather than by casting a
    /// number.
    /// </summary>
    class DG_Tweening_Core_DOGetter_ulong_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_ulong_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_ulong_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public ulong Call()
        {
            ulong ret;
            func.BeginPCall();
            func.PCall();
            ret = func.CheckULong();
            func.EndPCall();
            return ret;
        }

        public ulong CallWithSelf()
        {
            ulong ret;
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ret = func.CheckULong();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Setter wrapper for a ulong value, after self when bound.
    /// </summary>
    class DG_Tweening_Core_DOSetter_ulong_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_ulong_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOSetter_ulong_Event(LuaFunction func, LuaTable self):base(func, self) { }

        public void Call(ulong param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(ulong param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    partial class DG_Tweening_Core_DOGetter_string_Event : LuaDelegate
    {
        /// <summary>
        /// Getter wrapper for a string tween value; the constructors follow the same two forms as
        /// the other wrappers.
        /// </summary>
        public DG_Tweening_Core_DOGetter_string_Event(LuaFunction func):base(func) { }

        public DG_Tweening_Core_DOGetter_string_Event(LuaFunction func, LuaTable self):base(func, self) { }

        /// <summary>
        /// Runs the Lua getter with no arguments and reads its result with CheckString before
        /// EndPCall closes the call.
        /// </summary>
        public string Call()
        {
            string ret;
            func.BeginPCall();
            func.PCall();
            ret = func.CheckString();
            func.EndPCall();
            return ret;
        }
    }
}
