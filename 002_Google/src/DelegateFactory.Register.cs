/*
 * Builds the lookup tables that tie each supported delegate type to the members that handle it.
 * There is one table keyed by a runtime Type, plus three sets of per-type generic slots. Register
 * first empties dict, then walks the same list of delegate types four times in the same order.
 * DelegateTraits<T> gets a factory member, TypeTraits<T> gets a Check_ member and
 * StackTraits<T>.Push gets a Push_ member, each named after its type. Static members of a generic
 * class are separate for every closed type argument, so each call fills only the slot for its own
 * T. A delegate type missing from a list gets no entry in that table from this method.
 */
using System;
using LuaInterface;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class DelegateFactory : IDelegateFactory
{
	/// <summary>
	/// Takes no arguments and returns nothing. All of its work is writes to dict and to static
	/// members reached through the three generic traits classes. Those static writes are therefore
	/// shared by every user of those classes, not held by this instance, and they outlast the call.
	/// </summary>
	public void Register()
	{
		// Emptying first means a second call rebuilds the table from this list alone instead of
		// meeting keys that are already present. It also drops any entry put into dict by other
		// means before this point, so nothing outside this list survives a call to Register.
		dict.Clear();
		// Keys are exact Type objects from typeof, so a lookup matches only the identical closed
		// type. System.Action here and UnityAction on the next line both take no arguments and
		// return nothing, yet they are different keys and each needs its own entry. Every value is
		// a method group converted to dict's value type, so all of these members must share that
		// one signature.
		dict.Add(typeof(System.Action), System_Action);
		dict.Add(typeof(UnityEngine.Events.UnityAction), UnityEngine_Events_UnityAction);
		// Each closed generic is a key of its own. Predicate<int> here and a Predicate<bool> would
		// be different Type objects. Action<int> on the next line and Action<bool> further down
		// are likewise separate entries. Each member name spells out its type arguments, int
		// becoming _int, which keeps entries for the same generic definition apart.
		dict.Add(typeof(System.Predicate<System.Int32>), System_Predicate_int);
		dict.Add(typeof(System.Action<System.Int32>), System_Action_int);
		dict.Add(typeof(System.Comparison<System.Int32>), System_Comparison_int);
		dict.Add(typeof(System.Func<System.Int32, System.Int32>), System_Func_int_int);
		// Type arguments count both by kind and by position. This key is a Func over LogType,
		// object and bool in that order. A Func<object, LogType, bool> would be a different Type
		// and would find nothing here.
		dict.Add(typeof(System.Func<UnityEngine.LogType, System.Object, System.Boolean>), System_Func_UnityEngine_LogType_object_bool);
		// A getter and a setter for the same value type are distinct delegate types and so
		// distinct keys. This DOGetter entry and the DOSetter entry after it form a pair. The same
		// pairing repeats for double, int, uint, long, ulong, string, Vector2, Vector3, Vector4,
		// Quaternion, Color, Rect and RectOffset, so both directions are registered for each of
		// those value types.
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.Single>), DG_Tweening_Core_DOGetter_float);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.Single>), DG_Tweening_Core_DOSetter_float);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.Double>), DG_Tweening_Core_DOGetter_double);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.Double>), DG_Tweening_Core_DOSetter_double);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.Int32>), DG_Tweening_Core_DOGetter_int);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.Int32>), DG_Tweening_Core_DOSetter_int);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.UInt32>), DG_Tweening_Core_DOGetter_uint);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.UInt32>), DG_Tweening_Core_DOSetter_uint);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.Int64>), DG_Tweening_Core_DOGetter_long);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.Int64>), DG_Tweening_Core_DOSetter_long);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.UInt64>), DG_Tweening_Core_DOGetter_ulong);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.UInt64>), DG_Tweening_Core_DOSetter_ulong);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<System.String>), DG_Tweening_Core_DOGetter_string);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<System.String>), DG_Tweening_Core_DOSetter_string);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Vector2>), DG_Tweening_Core_DOGetter_UnityEngine_Vector2);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Vector2>), DG_Tweening_Core_DOSetter_UnityEngine_Vector2);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Vector3>), DG_Tweening_Core_DOGetter_UnityEngine_Vector3);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Vector3>), DG_Tweening_Core_DOSetter_UnityEngine_Vector3);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Vector4>), DG_Tweening_Core_DOGetter_UnityEngine_Vector4);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Vector4>), DG_Tweening_Core_DOSetter_UnityEngine_Vector4);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>), DG_Tweening_Core_DOGetter_UnityEngine_Quaternion);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>), DG_Tweening_Core_DOSetter_UnityEngine_Quaternion);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Color>), DG_Tweening_Core_DOGetter_UnityEngine_Color);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Color>), DG_Tweening_Core_DOSetter_UnityEngine_Color);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.Rect>), DG_Tweening_Core_DOGetter_UnityEngine_Rect);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.Rect>), DG_Tweening_Core_DOSetter_UnityEngine_Rect);
		dict.Add(typeof(DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>), DG_Tweening_Core_DOGetter_UnityEngine_RectOffset);
		dict.Add(typeof(DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>), DG_Tweening_Core_DOSetter_UnityEngine_RectOffset);
		// The non-generic TweenCallback and TweenCallback<int> on the next line share a name but
		// are different types. Each therefore has its own key and its own member, and registering
		// one does not cover the other.
		dict.Add(typeof(DG.Tweening.TweenCallback), DG_Tweening_TweenCallback);
		dict.Add(typeof(DG.Tweening.TweenCallback<System.Int32>), DG_Tweening_TweenCallback_int);
		// A delegate declared inside another type is keyed by its nested Type. That is why the
		// member name joins the outer and inner names as UnityEngine_Camera_CameraCallback; the
		// Application and AudioClip callbacks below follow the same pattern.
		dict.Add(typeof(UnityEngine.Camera.CameraCallback), UnityEngine_Camera_CameraCallback);
		dict.Add(typeof(UnityEngine.Application.AdvertisingIdentifierCallback), UnityEngine_Application_AdvertisingIdentifierCallback);
		dict.Add(typeof(UnityEngine.Application.LowMemoryCallback), UnityEngine_Application_LowMemoryCallback);
		dict.Add(typeof(UnityEngine.Application.LogCallback), UnityEngine_Application_LogCallback);
		// Action<bool> and Action<string> need entries separate from Action<int> above, even
		// though all three are Action with one argument. Func<bool> is also separate from
		// Predicate<int>, although both return bool.
		dict.Add(typeof(System.Action<System.Boolean>), System_Action_bool);
		dict.Add(typeof(System.Action<System.String>), System_Action_string);
		dict.Add(typeof(System.Func<System.Boolean>), System_Func_bool);
		// The key is the fully closed type, including the inner
		// NativeArray<ModifiableContactPair>. An Action over a PhysicsScene and a NativeArray of
		// any other element type would be another Type and would need its own entry. The member
		// name flattens every level of that type, which is why it is so long.
		dict.Add(typeof(System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>>), System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair);
		// Types outside the System and UnityEngine namespaces, such as this nested
		// VoidLoadDelegate and the Action over FileDownloadEventArgs that follows, go through the
		// same Add call as the rest. Nothing in this method treats them differently from the
		// library delegates.
		dict.Add(typeof(FileDownloadHandler.VoidLoadDelegate), FileDownloadHandler_VoidLoadDelegate);
		dict.Add(typeof(System.Action<FileDownloadEventArgs>), System_Action_FileDownloadEventArgs);
		// The PCMReaderCallback and PCMSetPositionCallback nested in AudioClip are two separate
		// delegate types. Each gets its own entry.
		dict.Add(typeof(UnityEngine.AudioClip.PCMReaderCallback), UnityEngine_AudioClip_PCMReaderCallback);
		dict.Add(typeof(UnityEngine.AudioClip.PCMSetPositionCallback), UnityEngine_AudioClip_PCMSetPositionCallback);
		dict.Add(typeof(System.Action<UnityEngine.AsyncOperation>), System_Action_UnityEngine_AsyncOperation);
		// UnityAction<bool> and UnityAction<float> below are distinct from the non-generic
		// UnityAction registered at the top. The string form appears two lines later, after
		// OnValidateInput, so entries for one generic definition need not sit together in the
		// list.
		dict.Add(typeof(UnityEngine.Events.UnityAction<System.Boolean>), UnityEngine_Events_UnityAction_bool);
		dict.Add(typeof(UnityEngine.Events.UnityAction<System.Single>), UnityEngine_Events_UnityAction_float);
		dict.Add(typeof(UnityEngine.UI.InputField.OnValidateInput), UnityEngine_UI_InputField_OnValidateInput);
		dict.Add(typeof(UnityEngine.Events.UnityAction<System.String>), UnityEngine_Events_UnityAction_string);
		dict.Add(typeof(UnityEngine.RectTransform.ReapplyDrivenProperties), UnityEngine_RectTransform_ReapplyDrivenProperties);
		// Three delegate types nested in PointerClickListener are registered here and on the next
		// two lines, followed by an Action<PointerClickListener> entry. That last one is an
		// ordinary System.Action closed over the listener type, not a nested delegate.
		dict.Add(typeof(PointerClickListener.VoidDelegate), PointerClickListener_VoidDelegate);
		dict.Add(typeof(PointerClickListener.VoidDragDelegate), PointerClickListener_VoidDragDelegate);
		dict.Add(typeof(PointerClickListener.OnRemoveHandler), PointerClickListener_OnRemoveHandler);
		dict.Add(typeof(System.Action<PointerClickListener>), System_Action_PointerClickListener);
		dict.Add(typeof(System.Action<UnityEngine.GameObject>), System_Action_UnityEngine_GameObject);
		// The four-argument Action over two GameObjects and two ints differs from the two-argument
		// Action<GameObject, int> two lines down. An Action<int, GameObject> would match neither
		// entry, because argument order is part of the key.
		dict.Add(typeof(System.Action<UnityEngine.GameObject, UnityEngine.GameObject, System.Int32, System.Int32>), System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int);
		dict.Add(typeof(System.Action<System.Int32, System.Boolean, UnityEngine.GameObject>), System_Action_int_bool_UnityEngine_GameObject);
		dict.Add(typeof(System.Action<UnityEngine.GameObject, System.Int32>), System_Action_UnityEngine_GameObject_int);
		dict.Add(typeof(System.Action<TMPro.TMP_TextInfo>), System_Action_TMPro_TMP_TextInfo);
		dict.Add(typeof(System.Func<System.String, UnityEngine.Sprite>), System_Func_string_UnityEngine_Sprite);
		// This is the last dict entry. The three lists that follow repeat these same delegate
		// types in this same order. A new type therefore has to be added here and at the matching
		// spot in each of them before it has an entry in all four tables.
		dict.Add(typeof(System.Func<SuperScrollView.LoopStaggeredGridView, System.Int32, SuperScrollView.LoopStaggeredGridViewItem>), System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem);
		// DelegateTraits<T>.Init receives the same member that dict received for T, here
		// System_Action for T = System.Action. Init is called through the closed type, and static
		// state of a generic class is separate per closed T. So this call and the next one, for
		// UnityAction, touch different slots even though both delegates have the same shape.
		DelegateTraits<System.Action>.Init(System_Action);
		DelegateTraits<UnityEngine.Events.UnityAction>.Init(UnityEngine_Events_UnityAction);
		DelegateTraits<System.Predicate<System.Int32>>.Init(System_Predicate_int);
		DelegateTraits<System.Action<System.Int32>>.Init(System_Action_int);
		DelegateTraits<System.Comparison<System.Int32>>.Init(System_Comparison_int);
		DelegateTraits<System.Func<System.Int32, System.Int32>>.Init(System_Func_int_int);
		DelegateTraits<System.Func<UnityEngine.LogType, System.Object, System.Boolean>>.Init(System_Func_UnityEngine_LogType_object_bool);
		// For T = DOGetter<float>, the argument is DG_Tweening_Core_DOGetter_float, the same
		// member stored in dict under typeof(DOGetter<float>). A lookup by Type and a lookup by
		// type argument therefore lead to one method. That method group is converted both to
		// dict's value type and to this Init parameter, so its signature must fit both.
		DelegateTraits<DG.Tweening.Core.DOGetter<System.Single>>.Init(DG_Tweening_Core_DOGetter_float);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.Single>>.Init(DG_Tweening_Core_DOSetter_float);
		DelegateTraits<DG.Tweening.Core.DOGetter<System.Double>>.Init(DG_Tweening_Core_DOGetter_double);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.Double>>.Init(DG_Tweening_Core_DOSetter_double);
		DelegateTraits<DG.Tweening.Core.DOGetter<System.Int32>>.Init(DG_Tweening_Core_DOGetter_int);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.Int32>>.Init(DG_Tweening_Core_DOSetter_int);
		DelegateTraits<DG.Tweening.Core.DOGetter<System.UInt32>>.Init(DG_Tweening_Core_DOGetter_uint);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.UInt32>>.Init(DG_Tweening_Core_DOSetter_uint);
		DelegateTraits<DG.Tweening.Core.DOGetter<System.Int64>>.Init(DG_Tweening_Core_DOGetter_long);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.Int64>>.Init(DG_Tweening_Core_DOSetter_long);
		DelegateTraits<DG.Tweening.Core.DOGetter<System.UInt64>>.Init(DG_Tweening_Core_DOGetter_ulong);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.UInt64>>.Init(DG_Tweening_Core_DOSetter_ulong);
		DelegateTraits<DG.Tweening.Core.DOGetter<System.String>>.Init(DG_Tweening_Core_DOGetter_string);
		DelegateTraits<DG.Tweening.Core.DOSetter<System.String>>.Init(DG_Tweening_Core_DOSetter_string);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector2>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_Vector2);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector2>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_Vector2);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector3>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_Vector3);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector3>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_Vector3);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector4>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_Vector4);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector4>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_Vector4);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_Quaternion);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_Quaternion);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.Color>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_Color);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.Color>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_Color);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.Rect>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_Rect);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.Rect>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_Rect);
		DelegateTraits<DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>>.Init(DG_Tweening_Core_DOGetter_UnityEngine_RectOffset);
		DelegateTraits<DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>>.Init(DG_Tweening_Core_DOSetter_UnityEngine_RectOffset);
		// As in dict, TweenCallback and TweenCallback<int> are separate closed types here. Each
		// Init call reaches its own static slot.
		DelegateTraits<DG.Tweening.TweenCallback>.Init(DG_Tweening_TweenCallback);
		DelegateTraits<DG.Tweening.TweenCallback<System.Int32>>.Init(DG_Tweening_TweenCallback_int);
		DelegateTraits<UnityEngine.Camera.CameraCallback>.Init(UnityEngine_Camera_CameraCallback);
		DelegateTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Init(UnityEngine_Application_AdvertisingIdentifierCallback);
		DelegateTraits<UnityEngine.Application.LowMemoryCallback>.Init(UnityEngine_Application_LowMemoryCallback);
		DelegateTraits<UnityEngine.Application.LogCallback>.Init(UnityEngine_Application_LogCallback);
		DelegateTraits<System.Action<System.Boolean>>.Init(System_Action_bool);
		DelegateTraits<System.Action<System.String>>.Init(System_Action_string);
		DelegateTraits<System.Func<System.Boolean>>.Init(System_Func_bool);
		// The type argument must be written exactly as in the dict entry,
		// NativeArray<ModifiableContactPair> included. Otherwise this Init would set the slot for
		// a different closed type than the one dict keys on.
		DelegateTraits<System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>>>.Init(System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair);
		DelegateTraits<FileDownloadHandler.VoidLoadDelegate>.Init(FileDownloadHandler_VoidLoadDelegate);
		DelegateTraits<System.Action<FileDownloadEventArgs>>.Init(System_Action_FileDownloadEventArgs);
		DelegateTraits<UnityEngine.AudioClip.PCMReaderCallback>.Init(UnityEngine_AudioClip_PCMReaderCallback);
		DelegateTraits<UnityEngine.AudioClip.PCMSetPositionCallback>.Init(UnityEngine_AudioClip_PCMSetPositionCallback);
		DelegateTraits<System.Action<UnityEngine.AsyncOperation>>.Init(System_Action_UnityEngine_AsyncOperation);
		DelegateTraits<UnityEngine.Events.UnityAction<System.Boolean>>.Init(UnityEngine_Events_UnityAction_bool);
		DelegateTraits<UnityEngine.Events.UnityAction<System.Single>>.Init(UnityEngine_Events_UnityAction_float);
		DelegateTraits<UnityEngine.UI.InputField.OnValidateInput>.Init(UnityEngine_UI_InputField_OnValidateInput);
		DelegateTraits<UnityEngine.Events.UnityAction<System.String>>.Init(UnityEngine_Events_UnityAction_string);
		DelegateTraits<UnityEngine.RectTransform.ReapplyDrivenProperties>.Init(UnityEngine_RectTransform_ReapplyDrivenProperties);
		// All three nested PointerClickListener delegates get their own DelegateTraits slot. As
		// with dict, none of them covers the others.
		DelegateTraits<PointerClickListener.VoidDelegate>.Init(PointerClickListener_VoidDelegate);
		DelegateTraits<PointerClickListener.VoidDragDelegate>.Init(PointerClickListener_VoidDragDelegate);
		DelegateTraits<PointerClickListener.OnRemoveHandler>.Init(PointerClickListener_OnRemoveHandler);
		DelegateTraits<System.Action<PointerClickListener>>.Init(System_Action_PointerClickListener);
		DelegateTraits<System.Action<UnityEngine.GameObject>>.Init(System_Action_UnityEngine_GameObject);
		DelegateTraits<System.Action<UnityEngine.GameObject, UnityEngine.GameObject, System.Int32, System.Int32>>.Init(System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int);
		DelegateTraits<System.Action<System.Int32, System.Boolean, UnityEngine.GameObject>>.Init(System_Action_int_bool_UnityEngine_GameObject);
		DelegateTraits<System.Action<UnityEngine.GameObject, System.Int32>>.Init(System_Action_UnityEngine_GameObject_int);
		DelegateTraits<System.Action<TMPro.TMP_TextInfo>>.Init(System_Action_TMPro_TMP_TextInfo);
		DelegateTraits<System.Func<System.String, UnityEngine.Sprite>>.Init(System_Func_string_UnityEngine_Sprite);
		// This is the final DelegateTraits call. Taken together, the two lists give every listed
		// type its factory member by runtime Type and by type argument.
		DelegateTraits<System.Func<SuperScrollView.LoopStaggeredGridView, System.Int32, SuperScrollView.LoopStaggeredGridViewItem>>.Init(System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem);
		// TypeTraits<T>.Init gets a different member from the one DelegateTraits<T> got: the
		// Check_ member named for the same type, such as Check_System_Action for T =
		// System.Action. On every line here the T and the name agree. Keep them in step when
		// adding a type, because a Check_ member bound under another T would serve that other type
		// instead.
		TypeTraits<System.Action>.Init(Check_System_Action);
		TypeTraits<UnityEngine.Events.UnityAction>.Init(Check_UnityEngine_Events_UnityAction);
		TypeTraits<System.Predicate<System.Int32>>.Init(Check_System_Predicate_int);
		TypeTraits<System.Action<System.Int32>>.Init(Check_System_Action_int);
		TypeTraits<System.Comparison<System.Int32>>.Init(Check_System_Comparison_int);
		TypeTraits<System.Func<System.Int32, System.Int32>>.Init(Check_System_Func_int_int);
		TypeTraits<System.Func<UnityEngine.LogType, System.Object, System.Boolean>>.Init(Check_System_Func_UnityEngine_LogType_object_bool);
		// The DOGetter and DOSetter Check_ members come in the same pairs as in the two lists
		// above. The float getter and the float setter each get their own TypeTraits slot.
		TypeTraits<DG.Tweening.Core.DOGetter<System.Single>>.Init(Check_DG_Tweening_Core_DOGetter_float);
		TypeTraits<DG.Tweening.Core.DOSetter<System.Single>>.Init(Check_DG_Tweening_Core_DOSetter_float);
		TypeTraits<DG.Tweening.Core.DOGetter<System.Double>>.Init(Check_DG_Tweening_Core_DOGetter_double);
		TypeTraits<DG.Tweening.Core.DOSetter<System.Double>>.Init(Check_DG_Tweening_Core_DOSetter_double);
		TypeTraits<DG.Tweening.Core.DOGetter<System.Int32>>.Init(Check_DG_Tweening_Core_DOGetter_int);
		TypeTraits<DG.Tweening.Core.DOSetter<System.Int32>>.Init(Check_DG_Tweening_Core_DOSetter_int);
		TypeTraits<DG.Tweening.Core.DOGetter<System.UInt32>>.Init(Check_DG_Tweening_Core_DOGetter_uint);
		TypeTraits<DG.Tweening.Core.DOSetter<System.UInt32>>.Init(Check_DG_Tweening_Core_DOSetter_uint);
		TypeTraits<DG.Tweening.Core.DOGetter<System.Int64>>.Init(Check_DG_Tweening_Core_DOGetter_long);
		TypeTraits<DG.Tweening.Core.DOSetter<System.Int64>>.Init(Check_DG_Tweening_Core_DOSetter_long);
		TypeTraits<DG.Tweening.Core.DOGetter<System.UInt64>>.Init(Check_DG_Tweening_Core_DOGetter_ulong);
		TypeTraits<DG.Tweening.Core.DOSetter<System.UInt64>>.Init(Check_DG_Tweening_Core_DOSetter_ulong);
		TypeTraits<DG.Tweening.Core.DOGetter<System.String>>.Init(Check_DG_Tweening_Core_DOGetter_string);
		TypeTraits<DG.Tweening.Core.DOSetter<System.String>>.Init(Check_DG_Tweening_Core_DOSetter_string);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector2>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector2);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector2>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector2);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector3>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector3);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector3>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector3);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector4>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_Vector4);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector4>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_Vector4);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_Quaternion);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_Quaternion);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.Color>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_Color);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.Color>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_Color);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.Rect>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_Rect);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.Rect>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_Rect);
		TypeTraits<DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>>.Init(Check_DG_Tweening_Core_DOGetter_UnityEngine_RectOffset);
		TypeTraits<DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>>.Init(Check_DG_Tweening_Core_DOSetter_UnityEngine_RectOffset);
		TypeTraits<DG.Tweening.TweenCallback>.Init(Check_DG_Tweening_TweenCallback);
		TypeTraits<DG.Tweening.TweenCallback<System.Int32>>.Init(Check_DG_Tweening_TweenCallback_int);
		// The nested engine callbacks from Camera, Application and AudioClip are again keyed by
		// their nested types. Each one gets the Check_ member with the matching flattened name.
		TypeTraits<UnityEngine.Camera.CameraCallback>.Init(Check_UnityEngine_Camera_CameraCallback);
		TypeTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Init(Check_UnityEngine_Application_AdvertisingIdentifierCallback);
		TypeTraits<UnityEngine.Application.LowMemoryCallback>.Init(Check_UnityEngine_Application_LowMemoryCallback);
		TypeTraits<UnityEngine.Application.LogCallback>.Init(Check_UnityEngine_Application_LogCallback);
		TypeTraits<System.Action<System.Boolean>>.Init(Check_System_Action_bool);
		TypeTraits<System.Action<System.String>>.Init(Check_System_Action_string);
		TypeTraits<System.Func<System.Boolean>>.Init(Check_System_Func_bool);
		// The same fully closed Action type over PhysicsScene and
		// NativeArray<ModifiableContactPair> is used here as in the two lists above. That keeps
		// this Check_ member on the same T as its factory and Push counterparts.
		TypeTraits<System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>>>.Init(Check_System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair);
		TypeTraits<FileDownloadHandler.VoidLoadDelegate>.Init(Check_FileDownloadHandler_VoidLoadDelegate);
		TypeTraits<System.Action<FileDownloadEventArgs>>.Init(Check_System_Action_FileDownloadEventArgs);
		TypeTraits<UnityEngine.AudioClip.PCMReaderCallback>.Init(Check_UnityEngine_AudioClip_PCMReaderCallback);
		TypeTraits<UnityEngine.AudioClip.PCMSetPositionCallback>.Init(Check_UnityEngine_AudioClip_PCMSetPositionCallback);
		TypeTraits<System.Action<UnityEngine.AsyncOperation>>.Init(Check_System_Action_UnityEngine_AsyncOperation);
		TypeTraits<UnityEngine.Events.UnityAction<System.Boolean>>.Init(Check_UnityEngine_Events_UnityAction_bool);
		TypeTraits<UnityEngine.Events.UnityAction<System.Single>>.Init(Check_UnityEngine_Events_UnityAction_float);
		TypeTraits<UnityEngine.UI.InputField.OnValidateInput>.Init(Check_UnityEngine_UI_InputField_OnValidateInput);
		TypeTraits<UnityEngine.Events.UnityAction<System.String>>.Init(Check_UnityEngine_Events_UnityAction_string);
		TypeTraits<UnityEngine.RectTransform.ReapplyDrivenProperties>.Init(Check_UnityEngine_RectTransform_ReapplyDrivenProperties);
		// Each nested PointerClickListener delegate, and the Action over PointerClickListener four
		// lines down, gets a Check_ member under its own T.
		TypeTraits<PointerClickListener.VoidDelegate>.Init(Check_PointerClickListener_VoidDelegate);
		TypeTraits<PointerClickListener.VoidDragDelegate>.Init(Check_PointerClickListener_VoidDragDelegate);
		TypeTraits<PointerClickListener.OnRemoveHandler>.Init(Check_PointerClickListener_OnRemoveHandler);
		TypeTraits<System.Action<PointerClickListener>>.Init(Check_System_Action_PointerClickListener);
		TypeTraits<System.Action<UnityEngine.GameObject>>.Init(Check_System_Action_UnityEngine_GameObject);
		TypeTraits<System.Action<UnityEngine.GameObject, UnityEngine.GameObject, System.Int32, System.Int32>>.Init(Check_System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int);
		TypeTraits<System.Action<System.Int32, System.Boolean, UnityEngine.GameObject>>.Init(Check_System_Action_int_bool_UnityEngine_GameObject);
		TypeTraits<System.Action<UnityEngine.GameObject, System.Int32>>.Init(Check_System_Action_UnityEngine_GameObject_int);
		TypeTraits<System.Action<TMPro.TMP_TextInfo>>.Init(Check_System_Action_TMPro_TMP_TextInfo);
		TypeTraits<System.Func<System.String, UnityEngine.Sprite>>.Init(Check_System_Func_string_UnityEngine_Sprite);
		// This is the final TypeTraits call. After it, the Check_ slot for every listed type has
		// been passed its member in the same order as dict and DelegateTraits.
		TypeTraits<System.Func<SuperScrollView.LoopStaggeredGridView, System.Int32, SuperScrollView.LoopStaggeredGridViewItem>>.Init(Check_System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem);
		// StackTraits<T>.Push is assigned directly instead of through an Init call. Plain
		// assignment replaces whatever value the slot held before. Calling Register again
		// therefore sets the same Push_ members over again rather than adding to them, just as the
		// Clear keeps dict from collecting duplicates.
		StackTraits<System.Action>.Push = Push_System_Action;
		StackTraits<UnityEngine.Events.UnityAction>.Push = Push_UnityEngine_Events_UnityAction;
		StackTraits<System.Predicate<System.Int32>>.Push = Push_System_Predicate_int;
		StackTraits<System.Action<System.Int32>>.Push = Push_System_Action_int;
		StackTraits<System.Comparison<System.Int32>>.Push = Push_System_Comparison_int;
		StackTraits<System.Func<System.Int32, System.Int32>>.Push = Push_System_Func_int_int;
		StackTraits<System.Func<UnityEngine.LogType, System.Object, System.Boolean>>.Push = Push_System_Func_UnityEngine_LogType_object_bool;
		// The Push_ members for the DOGetter and DOSetter types follow the same getter-then-setter
		// pairing and type order as the earlier lists. Each pair fills two separate static slots.
		StackTraits<DG.Tweening.Core.DOGetter<System.Single>>.Push = Push_DG_Tweening_Core_DOGetter_float;
		StackTraits<DG.Tweening.Core.DOSetter<System.Single>>.Push = Push_DG_Tweening_Core_DOSetter_float;
		StackTraits<DG.Tweening.Core.DOGetter<System.Double>>.Push = Push_DG_Tweening_Core_DOGetter_double;
		StackTraits<DG.Tweening.Core.DOSetter<System.Double>>.Push = Push_DG_Tweening_Core_DOSetter_double;
		StackTraits<DG.Tweening.Core.DOGetter<System.Int32>>.Push = Push_DG_Tweening_Core_DOGetter_int;
		StackTraits<DG.Tweening.Core.DOSetter<System.Int32>>.Push = Push_DG_Tweening_Core_DOSetter_int;
		StackTraits<DG.Tweening.Core.DOGetter<System.UInt32>>.Push = Push_DG_Tweening_Core_DOGetter_uint;
		StackTraits<DG.Tweening.Core.DOSetter<System.UInt32>>.Push = Push_DG_Tweening_Core_DOSetter_uint;
		StackTraits<DG.Tweening.Core.DOGetter<System.Int64>>.Push = Push_DG_Tweening_Core_DOGetter_long;
		StackTraits<DG.Tweening.Core.DOSetter<System.Int64>>.Push = Push_DG_Tweening_Core_DOSetter_long;
		StackTraits<DG.Tweening.Core.DOGetter<System.UInt64>>.Push = Push_DG_Tweening_Core_DOGetter_ulong;
		StackTraits<DG.Tweening.Core.DOSetter<System.UInt64>>.Push = Push_DG_Tweening_Core_DOSetter_ulong;
		StackTraits<DG.Tweening.Core.DOGetter<System.String>>.Push = Push_DG_Tweening_Core_DOGetter_string;
		StackTraits<DG.Tweening.Core.DOSetter<System.String>>.Push = Push_DG_Tweening_Core_DOSetter_string;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector2>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector2;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector2>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector2;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector3>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector3;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector3>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector3;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.Vector4>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_Vector4;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.Vector4>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_Vector4;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_Quaternion;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_Quaternion;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.Color>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_Color;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.Color>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_Color;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.Rect>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_Rect;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.Rect>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_Rect;
		StackTraits<DG.Tweening.Core.DOGetter<UnityEngine.RectOffset>>.Push = Push_DG_Tweening_Core_DOGetter_UnityEngine_RectOffset;
		StackTraits<DG.Tweening.Core.DOSetter<UnityEngine.RectOffset>>.Push = Push_DG_Tweening_Core_DOSetter_UnityEngine_RectOffset;
		StackTraits<DG.Tweening.TweenCallback>.Push = Push_DG_Tweening_TweenCallback;
		StackTraits<DG.Tweening.TweenCallback<System.Int32>>.Push = Push_DG_Tweening_TweenCallback_int;
		// Nested engine callback types take Push_ members named after their flattened nested
		// types, matching the dict keys and the Check_ members for the same T.
		StackTraits<UnityEngine.Camera.CameraCallback>.Push = Push_UnityEngine_Camera_CameraCallback;
		StackTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Push = Push_UnityEngine_Application_AdvertisingIdentifierCallback;
		StackTraits<UnityEngine.Application.LowMemoryCallback>.Push = Push_UnityEngine_Application_LowMemoryCallback;
		StackTraits<UnityEngine.Application.LogCallback>.Push = Push_UnityEngine_Application_LogCallback;
		StackTraits<System.Action<System.Boolean>>.Push = Push_System_Action_bool;
		StackTraits<System.Action<System.String>>.Push = Push_System_Action_string;
		StackTraits<System.Func<System.Boolean>>.Push = Push_System_Func_bool;
		// The long closed Action type over PhysicsScene and NativeArray<ModifiableContactPair> is
		// repeated exactly once more. Its Push_ slot therefore belongs to the same T as the other
		// three entries for it.
		StackTraits<System.Action<UnityEngine.PhysicsScene, Unity.Collections.NativeArray<UnityEngine.ModifiableContactPair>>>.Push = Push_System_Action_UnityEngine_PhysicsScene_Unity_Collections_NativeArray_UnityEngine_ModifiableContactPair;
		StackTraits<FileDownloadHandler.VoidLoadDelegate>.Push = Push_FileDownloadHandler_VoidLoadDelegate;
		StackTraits<System.Action<FileDownloadEventArgs>>.Push = Push_System_Action_FileDownloadEventArgs;
		StackTraits<UnityEngine.AudioClip.PCMReaderCallback>.Push = Push_UnityEngine_AudioClip_PCMReaderCallback;
		StackTraits<UnityEngine.AudioClip.PCMSetPositionCallback>.Push = Push_UnityEngine_AudioClip_PCMSetPositionCallback;
		StackTraits<System.Action<UnityEngine.AsyncOperation>>.Push = Push_System_Action_UnityEngine_AsyncOperation;
		StackTraits<UnityEngine.Events.UnityAction<System.Boolean>>.Push = Push_UnityEngine_Events_UnityAction_bool;
		StackTraits<UnityEngine.Events.UnityAction<System.Single>>.Push = Push_UnityEngine_Events_UnityAction_float;
		StackTraits<UnityEngine.UI.InputField.OnValidateInput>.Push = Push_UnityEngine_UI_InputField_OnValidateInput;
		StackTraits<UnityEngine.Events.UnityAction<System.String>>.Push = Push_UnityEngine_Events_UnityAction_string;
		StackTraits<UnityEngine.RectTransform.ReapplyDrivenProperties>.Push = Push_UnityEngine_RectTransform_ReapplyDrivenProperties;
		// Each nested PointerClickListener delegate gets its own Push_ member. The Action over
		// PointerClickListener a few lines down has a separate one.
		StackTraits<PointerClickListener.VoidDelegate>.Push = Push_PointerClickListener_VoidDelegate;
		StackTraits<PointerClickListener.VoidDragDelegate>.Push = Push_PointerClickListener_VoidDragDelegate;
		StackTraits<PointerClickListener.OnRemoveHandler>.Push = Push_PointerClickListener_OnRemoveHandler;
		StackTraits<System.Action<PointerClickListener>>.Push = Push_System_Action_PointerClickListener;
		StackTraits<System.Action<UnityEngine.GameObject>>.Push = Push_System_Action_UnityEngine_GameObject;
		// The argument order of these multi-argument Actions again decides which static slot is
		// set. The four-argument GameObject Action, the int-bool-GameObject Action and
		// Action<GameObject, int> each receive their own Push_ member.
		StackTraits<System.Action<UnityEngine.GameObject, UnityEngine.GameObject, System.Int32, System.Int32>>.Push = Push_System_Action_UnityEngine_GameObject_UnityEngine_GameObject_int_int;
		StackTraits<System.Action<System.Int32, System.Boolean, UnityEngine.GameObject>>.Push = Push_System_Action_int_bool_UnityEngine_GameObject;
		StackTraits<System.Action<UnityEngine.GameObject, System.Int32>>.Push = Push_System_Action_UnityEngine_GameObject_int;
		StackTraits<System.Action<TMPro.TMP_TextInfo>>.Push = Push_System_Action_TMPro_TMP_TextInfo;
		StackTraits<System.Func<System.String, UnityEngine.Sprite>>.Push = Push_System_Func_string_UnityEngine_Sprite;
		// This is the last assignment. Every listed delegate type now has a dict entry, a
		// DelegateTraits<T> Init, a TypeTraits<T> Init and a StackTraits<T>.Push. The method
		// reports no result or status, so a type left out of one list is simply absent from that
		// table.
		StackTraits<System.Func<SuperScrollView.LoopStaggeredGridView, System.Int32, SuperScrollView.LoopStaggeredGridViewItem>>.Push = Push_System_Func_SuperScrollView_LoopStaggeredGridView_int_SuperScrollView_LoopStaggeredGridViewItem;
	}
}
