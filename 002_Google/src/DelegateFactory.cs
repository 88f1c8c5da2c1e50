/*
 * Implements the delegate factory interface, where Init simply calls Register.
 */
using Elravex;
using UnityEngine;
using UnityEngine.Events;

public partial class DelegateFactory : LuaInterface.IDelegateFactory
{
    public void Init()
    {
        Register();
    }
}
