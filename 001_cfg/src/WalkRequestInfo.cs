/*
 * Holds a value snapshot of a walk request, marked valid or invalid.
 */
using System;
using UnityEngine;


public struct WalkRequestInfo
{ 
    //标记当前信息是否有效
    private bool valid;
    public bool isValid
    {
        readonly get { return valid; }
        private set { valid = value; }

    }

    public static WalkRequestInfo Valid
    {
        // Each read builds a new valid instance, while a default-constructed value is invalid.
        get { return new WalkRequestInfo() { isValid = true }; }
    }

    public static WalkRequestInfo InValid = new WalkRequestInfo() { isValid = false };


    public int requestId;
    public EWalkRequestType type;
    public Action<bool, EWalkError> reachCallBack;
    public int targetMapId;
    public Vector2Int targetLocation;

    public EWalkState state;
    public int saveMapId;

    public bool needOpenAutoPathFind;
    public bool needOpenMapNavigate;


    public void Destroy()
    {
        // Because this is a struct, the call clears only the copy it is made on.
        isValid = false;
        reachCallBack = null;
    }
}
