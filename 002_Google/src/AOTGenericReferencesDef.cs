/*
 * Declares fields of closed generic delegate, UnityEvent and ArraySegment types, plus a method
 * that calls the generic Interlocked.CompareExchange on object references. Nothing in this class
 * reads the fields, and the result of the call is discarded.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

public class AOTGenericReferencesDef : MonoBehaviour
{
    Action<object> callBack;
    UnityAction<object> unityAction;
    UnityEvent<object,bool> evt1;
    UnityEvent<bool, object> evt2;
    UnityEvent<int, object> evt3;
    public static void Init(object obj, bool bl)
    {
    }
    ArraySegment<byte> segment;
    public void RefMethods()
    {
        object location = new object();
        object value = new object();
        object comparand = new object();
        Interlocked.CompareExchange(ref location, value, comparand);
    }
}
