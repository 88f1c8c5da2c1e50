/*
 * Holds one pooled walk order and the asynchronous path lookups it goes through. Enter arms it
 * with callbacks and a fresh id. GeneralPath or FindPath then starts a MapManager search, whose
 * completion handler stores the result and advances the state. The next step waits in
 * onNextAction. It runs from the completion handler if Execute was already called, or from Execute
 * once the result has arrived. Exit clears everything for reuse.
 */
using System;
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;


public class WalkRequest 
{
    public static int hanleIdSpawner = 0;

    public EWalkRequestType type;
    public int requestId;
    public bool isExecuting;

    public List<Vector2Int> pathNodes;
    public int reachNodeIndex;

    public int targetMapId { get; private set; }
    public Vector2Int targetLocation { get; private set; }
    public int nextTargetMapId { get; private set; }

    public Action<bool, EWalkError> reachCallBack { get; private set; }

    //general point
    public List<MapPoint> generalPoints;
    public int generalPointIndex { get; private set; }
    public MapPoint nextPoint { get; private set; }

    public bool waitStop;

    public EWalkState state = EWalkState.Exit;

    Action<WalkRequest> onNextAction;

    IDisposable pathFinder;

    Action<WalkRequest, EWalkError> onFailCallBack;

    private WalkRequest() { }


    public static WalkRequest Create()
    {
        // A pooled instance is reused when one is available; the private constructor keeps
        // creation going through here.
        var request = ClassPool.Instance.Pop(typeof(WalkRequest)) as WalkRequest;
        if (request == null)
            request = new WalkRequest();
       
        return request;
    }

    public void Enter(Action<bool, EWalkError> reachCallBack, Action<WalkRequest, EWalkError> onFailCallBack,EWalkRequestType type)
    {
        this.state = EWalkState.Enter;
        this.type = type;

        this.reachCallBack = reachCallBack;
        this.onFailCallBack = onFailCallBack;

        // Id 0 marks an exited request, so it is skipped. After the counter wraps past
        // int.MaxValue it climbs through the negatives, and -1 + 1 = 0 is bumped to 1.
        this.requestId = ++hanleIdSpawner;
        if (this.requestId == 0)
            this.requestId = ++hanleIdSpawner;
    }

    public void Execute()
    {
        if (state == EWalkState.Exit) return;

        isExecuting = true;

        // The stored step runs only once a path result has arrived. Before that, the completion
        // handler runs it because isExecuting is now true.
        if(onNextAction!=null)
        {
            if(state==EWalkState.OnGeneralPath||state==EWalkState.OnPathFind)
            {
                // Clearing the field before invoking lets the callback install a new step, such as
                // through FindNextPointPath, without that step being wiped afterwards.
                var temp = onNextAction;
                onNextAction = null;
                temp.Invoke(this);
            }
        }

    }

    public void GeneralPath(MapPoint beginPoint,MapPoint endPoint,Action<WalkRequest> onGeneralCallBack)
    {
        // Only a freshly entered request may start a general path. A null finder reports
        // CannotFindPath and leaves the state at Enter.
        if (state != EWalkState.Enter) return;

        targetMapId = endPoint.mapIndex;
        targetLocation = endPoint.GetLocation();

        pathFinder = MonoSingleton<MapManager>.instance.GeneralPath(beginPoint, endPoint, onPathGeneral);

        if(pathFinder==null)
        {
            onFailCallBack(this, EWalkError.CannotFindPath);
            return;
        }

        state = EWalkState.BeginGeneralPath;
        onNextAction = onGeneralCallBack;
    }

    public void FindNextPointPath(Vector2Int beginLocation,Action<WalkRequest> onPathFindCallBack)
    {
        nextTargetMapId = nextPoint.mapIndex;
        pathFinder = MonoSingleton<MapManager>.instance.FindPath(beginLocation,nextPoint.GetLocation(), onPathFind);

        if (pathFinder == null)
        {
            onFailCallBack(this, EWalkError.CannotFindPath);
            return;
        }

        state = EWalkState.BeginFindPath;
        onNextAction = onPathFindCallBack;
    }


    public bool HaveNextGeneralPoint()
    {
        // Index 0 is the first point of the route. With 3 points this is true at index 0 and 1 and
        // false at 2.
        return generalPoints != null && generalPointIndex < generalPoints.Count - 1;
    }

    public void NextGeneralPoint()
    {
        // HaveNextGeneralPoint guards this step; without that check the index can pass the end of
        // the list.
        generalPointIndex++;

        nextPoint = generalPoints[generalPointIndex];

        nextTargetMapId = nextPoint.mapIndex;
    }

    private void onPathGeneral(List<MapPoint> generalPath)
    {
      // The search has delivered its result, so the finder is released before the result is
      // handled.
      pathFinder?.Dispose(); pathFinder = null;

        if (generalPath == null||generalPath.Count==0)
        {
            onFailCallBack(this, EWalkError.TargetCannotReach);
            return;
        }

        // A single point means start and end coincide, which is reported as HaveAtTarget rather
        // than as a route.
        if(generalPath.Count==1)
        {
            onFailCallBack(this, EWalkError.HaveAtTarget);
            return;
        }

        state = EWalkState.OnGeneralPath;

        generalPoints = generalPath;
        generalPointIndex = 0;

        if (isExecuting)
        {
            var temp = onNextAction; onNextAction = null;
            temp(this);
        }
    }

    public void FindPath(Vector2Int beginLocation,Vector2Int targetLocation,Action<WalkRequest> onPathFindCallBack)
    {
        // A direct path stays on the current floor, so both map ids are set to that floor.
        nextTargetMapId = targetMapId = MonoSingleton<MapManager>.instance.currentFloor;
        this.targetLocation = targetLocation;

        pathFinder=MonoSingleton<MapManager>.instance.FindPath(beginLocation, targetLocation, onPathFind);
        if (pathFinder == null)
        {
            onFailCallBack(this, EWalkError.CannotFindPath);
            return;
        }

        state = EWalkState.BeginFindPath;
        onNextAction = onPathFindCallBack;
    }

    public void ServerSyncePathNode(Vector2Int targetLocation,Action<WalkRequest> callBack)
    {
        if (type != EWalkRequestType.ServerSyncMove) { return; }

        // While moving, each new server target is appended unless it repeats the last node, so the
        // walk continues without restarting.
        if(state==EWalkState.Moving)
        {
            if(pathNodes.Count==0||pathNodes[pathNodes.Count-1]!=targetLocation)
            {
                pathNodes.Add(targetLocation);
            }
        }
        else
        {
            // Otherwise the path is reset to just this target, and the callback either runs now or
            // is stored for Execute.
            if (pathNodes == null)
                pathNodes = new List<Vector2Int>() { targetLocation };
            else
            {
                pathNodes.Clear();
                pathNodes.Add(targetLocation);
            }

            state = EWalkState.OnPathFind;

            if(isExecuting)
            {
                callBack?.Invoke(this);
            }
            else
            {
                onNextAction = callBack;
            }
        }
    }

    public WalkRequestInfo SaveToNew()
    {
        var save = WalkRequestInfo.Valid;
        save.requestId = requestId;
        save.type = type;
        save.reachCallBack = reachCallBack;
        save.targetMapId = targetMapId;
        save.targetLocation = targetLocation;

        save.state = state;
        save.saveMapId = MonoSingleton<MapManager>.instance.currentFloor;
        // These flags record whether this request is the one driving map navigation or auto path
        // finding at save time.
        save.needOpenMapNavigate = Manager<PlayerManager>.Instance.GetCurMapNavgateRequestId() == requestId;
        save.needOpenAutoPathFind = Manager<PlayerManager>.Instance.GetCurAutoPathRequestId() == requestId;

        return save;
    }

    private void onPathFind(List<Vector2Int> mapPath)
    {
       pathFinder?.Dispose(); pathFinder = null;

        pathNodes = mapPath;
        reachNodeIndex = 0;

        state = EWalkState.OnPathFind;

        if (isExecuting)
        {
            var temp = onNextAction; onNextAction = null;
            temp(this);
        }
    }

    public void Exit()
    {
        if (state == EWalkState.Exit) return;
        state = EWalkState.Exit;

        if (pathFinder != null)
        {
            pathFinder.Dispose(); pathFinder = null;
        }

        requestId = 0;
        this.isExecuting = false;

        this.pathNodes = null;
        this.reachNodeIndex = 0;

        this.targetMapId = 0;
        this.targetLocation = Vector2Int.zero;

        this.reachCallBack = null;

        this.generalPoints = null;
        this.generalPointIndex = 0;
        this.nextPoint = MapPoint.invalid;

        this.waitStop = false;

        this.onNextAction = null;
        this.onFailCallBack = null;
    }
}
