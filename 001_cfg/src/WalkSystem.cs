using System;
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// Walks a character over the map cell by cell. A walk is a WalkRequest: to a cell of this map
/// (path from MapManager.FindPath), to a cell of another map (the warp route from
/// MapManager.GeneralPath, leg by leg; the walk is kept over the map change and goes on when the
/// new map is loaded), or along the cells the server reports for other characters. The player's
/// steps are sent to the server, with a map event for each event cell stepped on. A party member
/// that follows (FollowSystem) is led one step behind.
/// </summary>
public class WalkSystem : ECSSystem
{
    public MEvent<int> OnBeginRequest = MEvent<int>.Create();
    public MEvent<int, bool> OnEndRequest = MEvent<int, bool>.Create();
    public MEvent<int, List<Vector2Int>> OnPathNodesChange = MEvent<int, List<Vector2Int>>.Create();
    public MEvent<int, int, Vector2Int> OnPathNodeReach = MEvent<int, int, Vector2Int>.Create();

    /// <summary>
    /// A server-reported cell further than this is jumped to instead of walked to.
    /// </summary>
    private const int SYNC_JUMP_DISTANCE = 6;

    private CharacterEntity m_Owner;
    private WalkRequest m_Request;
    private WalkRequestInfo m_Saved = WalkRequestInfo.InValid;
    private FollowSystem m_Member;
    private bool m_Frozen;
    private EWalkError m_StopError;
    private Vector2 m_StepFrom;
    private Vector2 m_StepTo;
    private float m_StepDuration;
    private float m_StepElapsed;
    private MEventHandle m_BeginLoadHandle;
    private MEventHandle m_EndLoadHandle;

    public bool IsMoving
    {
        get { return m_Request != null && m_Request.state == EWalkState.Moving; }
    }

    protected override void OnAdd()
    {
        m_Owner = entity as CharacterEntity;
        m_BeginLoadHandle = SingletonExt<EventCenter>.Instance.BeginLoadMap.Add(OnBeginLoadMap);
        m_EndLoadHandle = SingletonExt<EventCenter>.Instance.EndLoadMap.Add(OnEndLoadMap);
    }

    public int GetCurPathRequestId()
    {
        return m_Request != null ? m_Request.requestId : 0;
    }

    public List<Vector2Int> GetCurPathNodes()
    {
        return m_Request?.pathNodes;
    }

    public int GetCurPathNodeIndex()
    {
        return m_Request != null ? Mathf.Min(m_Request.reachNodeIndex, Mathf.Max(0, (m_Request.pathNodes?.Count ?? 1) - 1)) : 0;
    }

    /// <summary>
    /// Walks to a cell of the current map; returns the request id, 0 when the walk could not start.
    /// </summary>
    public int MoveTo(Vector2Int targetLoc, Action<bool, EWalkError> reachCallBack = null)
    {
        if (m_Frozen)
        {
            reachCallBack?.Invoke(false, EWalkError.StateWrong);
            return 0;
        }
        WalkRequest request = NewRequest(reachCallBack, EWalkRequestType.SameMapMove);
        request.FindPath(m_Owner.location, targetLoc, OnPathFind);
        return Launch(request);
    }

    /// <summary>
    /// Walks to a cell of any map, over warps when it is on another map.
    /// </summary>
    public int MoveTo(MapPoint targetMapPoint, Action<bool, EWalkError> reachCallBack = null)
    {
        return MoveTo(targetMapPoint, reachCallBack, 0);
    }

    private int MoveTo(MapPoint target, Action<bool, EWalkError> reachCallBack, int keepRequestId)
    {
        if (target.mapIndex == MonoSingleton<MapManager>.instance.currentFloor && keepRequestId == 0)
        {
            return MoveTo(target.GetLocation(), reachCallBack);
        }
        if (m_Frozen)
        {
            reachCallBack?.Invoke(false, EWalkError.StateWrong);
            return 0;
        }
        WalkRequest request = NewRequest(reachCallBack, EWalkRequestType.DifferentMapMove, keepRequestId);
        Vector2Int loc = m_Owner.location;
        MapPoint begin = new MapPoint((ushort)MonoSingleton<MapManager>.instance.currentFloor, (ushort)loc.x, (ushort)loc.y);
        request.GeneralPath(begin, target, OnGeneralPath);
        return Launch(request);
    }

    /// <summary>
    /// Walks on to a cell the server reports for this character.
    /// </summary>
    public void ServerSynceMove(Vector2Int targetLoc)
    {
        if (m_Request == null || m_Request.type != EWalkRequestType.ServerSyncMove)
        {
            NewRequest(null, EWalkRequestType.ServerSyncMove).Execute();
        }
        m_Request.ServerSyncePathNode(targetLoc, OnPathFind);
    }

    /// <summary>
    /// Ends the walk with error: at once (back on the last cell reached) or after the step under
    /// way.
    /// </summary>
    public void StopMove(bool immediately = false, EWalkError error = EWalkError.CustomCancel)
    {
        if (m_Request == null)
        {
            return;
        }
        if (!immediately && IsMoving)
        {
            m_Request.waitStop = true;
            m_StopError = error;
            return;
        }
        EndRequest(false, error, immediately);
    }

    /// <summary>
    /// No walk starts until UnFreezeMove; stopMove also ends the walk under way.
    /// </summary>
    public void FreezeMove(bool stopMove)
    {
        m_Frozen = true;
        if (stopMove)
        {
            StopMove(true, EWalkError.Abort);
        }
    }

    public void UnFreezeMove()
    {
        m_Frozen = false;
    }

    /// <summary>
    /// Puts the character on a cell; a walk under way goes on from there.
    /// </summary>
    public void CorrectLocation(Vector2Int targetLocation)
    {
        m_Owner.InternalSetPostion(MapManager.LocationToWorldPos(targetLocation), true);
        if (m_Owner.isPlayer)
        {
            PlayerDataHolder.location = targetLocation;
        }
        if (!IsMoving)
        {
            return;
        }
        if (m_Request.type == EWalkRequestType.SameMapMove)
        {
            m_Request.FindPath(targetLocation, m_Request.targetLocation, OnPathFind);
        }
        else if (m_Request.type == EWalkRequestType.DifferentMapMove)
        {
            m_Request.FindNextPointPath(targetLocation, OnPathFind);
        }
        else
        {
            BeginStep();
        }
    }

    /// <summary>
    /// The party member that follows this character.
    /// </summary>
    public void SetMember(FollowSystem memberFollower)
    {
        m_Member = memberFollower;
        if (m_Member != null && IsMoving)
        {
            m_Member.PlayWalkAnimation(WalkAction());
        }
    }

    public override void Tick(float deltaTime)
    {
        if (IsMoving)
        {
            m_StepElapsed += deltaTime;
            if (m_StepElapsed < m_StepDuration)
            {
                m_Owner.InternalSetPostion(Vector2.Lerp(m_StepFrom, m_StepTo, m_StepElapsed / m_StepDuration), false);
            }
            else
            {
                m_Owner.InternalSetPostion(m_StepTo, true);
                OnStepReached();
            }
        }
        m_Member?.Update();
    }

    private WalkRequest NewRequest(Action<bool, EWalkError> reachCallBack, EWalkRequestType type, int keepRequestId = 0)
    {
        EndRequest(false, EWalkError.Abort, false);
        WalkRequest request = WalkRequest.Create();
        request.Enter(reachCallBack, OnRequestFail, type);
        if (keepRequestId != 0)
        {
            request.requestId = keepRequestId;
        }
        m_Request = request;
        OnBeginRequest.Dispatch(request.requestId);
        return request;
    }

    private int Launch(WalkRequest request)
    {
        int requestId = request.requestId;
        if (m_Request != request)
        {
            return 0;
        }
        request.Execute();
        return requestId;
    }

    private void OnRequestFail(WalkRequest request, EWalkError error)
    {
        if (request == m_Request)
        {
            EndRequest(false, error, false);
        }
        else
        {
            request.Exit();
        }
    }

    private void OnGeneralPath(WalkRequest request)
    {
        NextLeg(request);
    }

    /// <summary>
    /// Walks to the next point of the warp route on this map, or waits on a warp for the map to
    /// change; ends the walk at the last point.
    /// </summary>
    private void NextLeg(WalkRequest request)
    {
        int floor = MonoSingleton<MapManager>.instance.currentFloor;
        while (request.HaveNextGeneralPoint())
        {
            request.NextGeneralPoint();
            MapPoint point = request.nextPoint;
            if (point.mapIndex != floor)
            {
                request.state = EWalkState.WaitTransport;
                return;
            }
            if (point.GetLocation() != m_Owner.location)
            {
                request.FindNextPointPath(m_Owner.location, OnPathFind);
                return;
            }
        }
        EndRequest(true, EWalkError.None, false);
    }

    private void OnPathFind(WalkRequest request)
    {
        if (request != m_Request)
        {
            return;
        }
        List<Vector2Int> nodes = request.pathNodes;
        if (nodes == null || nodes.Count == 0)
        {
            Vector2Int target = request.type == EWalkRequestType.DifferentMapMove ? request.nextPoint.GetLocation() : request.targetLocation;
            EndRequest(false, target == m_Owner.location ? EWalkError.HaveAtTarget : EWalkError.TargetCannotReach, false);
            return;
        }
        if (request.type == EWalkRequestType.ServerSyncMove && Distance(nodes[0], m_Owner.location) > SYNC_JUMP_DISTANCE)
        {
            m_Owner.InternalSetPostion(MapManager.LocationToWorldPos(nodes[nodes.Count - 1]), true);
            EndRequest(true, EWalkError.None, false);
            return;
        }
        bool wasMoving = IsMoving;
        request.reachNodeIndex = 0;
        request.state = EWalkState.Moving;
        OnPathNodesChange.Dispatch(request.requestId, nodes);
        if (!wasMoving)
        {
            ActionType action = WalkAction();
            m_Owner.DisplaySys?.Play(action);
            m_Member?.PlayWalkAnimation(action);
        }
        BeginStep();
    }

    private void BeginStep()
    {
        Vector2Int node = m_Request.pathNodes[m_Request.reachNodeIndex];
        Vector2Int step = node - m_Owner.location;
        if (step != Vector2Int.zero)
        {
            m_Owner.direction = step.DiamondVector2IntToDirection();
        }
        m_StepFrom = m_Owner.position2D;
        m_StepTo = MapManager.LocationToWorldPos(node);
        m_StepElapsed = 0;
        m_StepDuration = Distance(node, m_Owner.location) / Mathf.Max(0.1f, m_Owner.MoveSpeed);
        m_Member?.SetTarget(m_Owner.location, m_StepDuration);
    }

    private void OnStepReached()
    {
        WalkRequest request = m_Request;
        int index = request.reachNodeIndex;
        Vector2Int node = request.pathNodes[index];
        if (m_Owner.isPlayer)
        {
            SendStep(node);
        }
        request.reachNodeIndex++;
        OnPathNodeReach.Dispatch(request.requestId, index, node);
        if (request != m_Request)
        {
            return;
        }
        if (request.waitStop)
        {
            EndRequest(false, m_StopError, false);
            return;
        }
        if (request.reachNodeIndex < request.pathNodes.Count)
        {
            BeginStep();
            return;
        }
        if (request.type == EWalkRequestType.DifferentMapMove)
        {
            NextLeg(request);
            return;
        }
        EndRequest(true, EWalkError.None, false);
    }

    /// <summary>
    /// Tells the server the player's new cell, and the event of the cell when it has one.
    /// </summary>
    private void SendStep(Vector2Int node)
    {
        PlayerDataHolder.location = node;
        char dir = DirectionExtension.DirectionToChar(m_Owner.direction, 0);
        Manager<RoleManager>.Instance.SendWalk(node.x, node.y, dir.ToString());
        MapData map = MonoSingleton<MapManager>.instance.currentMapData;
        int mapEvent = map != null ? map.GetEvent(node.x, node.y) : 0;
        if (mapEvent != 0)
        {
            Manager<RoleManager>.Instance.SendMapEvent(MapEventType.STEP_ON, mapEvent, node.x, node.y, (int)m_Owner.direction);
        }
    }

    private void EndRequest(bool isReached, EWalkError error, bool backToCell)
    {
        WalkRequest request = m_Request;
        if (request == null)
        {
            return;
        }
        m_Request = null;
        int requestId = request.requestId;
        Action<bool, EWalkError> callBack = request.reachCallBack;
        bool wasMoving = request.state == EWalkState.Moving;
        request.Exit();
        if (backToCell)
        {
            m_Owner.InternalSetPostion(MapManager.LocationToWorldPos(m_Owner.location), true);
        }
        if (wasMoving)
        {
            m_Owner.DisplaySys?.PlayIdle();
            m_Member?.PlayIdleAnimation();
        }
        OnEndRequest.Dispatch(requestId, isReached);
        callBack?.Invoke(isReached, error);
    }

    /// <summary>
    /// A walk to another map is kept over the map change and goes on when the new map is loaded;
    /// any other walk ends.
    /// </summary>
    private void OnBeginLoadMap(int floor)
    {
        if (m_Request == null || m_Owner == null || !m_Owner.isPlayer)
        {
            return;
        }
        if (m_Request.type != EWalkRequestType.DifferentMapMove)
        {
            EndRequest(false, EWalkError.MapWrong, false);
            return;
        }
        m_Saved = m_Request.SaveToNew();
        WalkRequest request = m_Request;
        m_Request = null;
        if (request.state == EWalkState.Moving)
        {
            m_Owner.DisplaySys?.PlayIdle();
        }
        request.Exit();
    }

    private void OnEndLoadMap(int floor)
    {
        if (!m_Saved.isValid)
        {
            return;
        }
        WalkRequestInfo saved = m_Saved;
        m_Saved = WalkRequestInfo.InValid;
        MapPoint target = new MapPoint((ushort)saved.targetMapId, (ushort)saved.targetLocation.x, (ushort)saved.targetLocation.y);
        int requestId = MoveTo(target, saved.reachCallBack, saved.requestId);
        if (requestId == 0)
        {
            return;
        }
        if (saved.needOpenMapNavigate)
        {
            Manager<PlayerManager>.Instance.ShowMapNavgate(requestId);
        }
        if (saved.needOpenAutoPathFind)
        {
            Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(requestId);
        }
    }

    private ActionType WalkAction()
    {
        return m_Owner.Running ? ActionType.Run : ActionType.Walk;
    }

    private static int Distance(Vector2Int a, Vector2Int b)
    {
        return Mathf.Max(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y));
    }

    protected override void OnDestroy()
    {
        EndRequest(false, EWalkError.Abort, false);
        m_Saved = WalkRequestInfo.InValid;
        m_BeginLoadHandle?.Destroy();
        m_EndLoadHandle?.Destroy();
        OnBeginRequest.Destroy();
        OnEndRequest.Destroy();
        OnPathNodesChange.Destroy();
        OnPathNodeReach.Destroy();
        m_Member = null;
        m_Owner = null;
    }
}
