/*
 * Drives task auto-walking: TaskMoveTo starts a walk and keeps a single callback, and onMoveResult
 * reports the outcome. On arrival, onMoveResult either turns the player toward the task's talk NPC
 * and sends SendLookNpc after a short delay, or shows the task's reach hint. The pending delay is
 * tracked in m_TimeId and cancelled on destroy.
 */
using System;
using Hotfix.HotfixScript;
using Hotfix.Managers;
using LuaInterface;
using UnityEngine;

public class MissionSystem : MonoSingleton<MissionSystem>
{
    /// <summary>
    /// Id of the pending look-at timer; 0 means none is pending.
    /// </summary>
    public static int m_TimeId;
    /// <summary>
    /// Only one callback is held, so a new TaskMoveTo replaces an earlier one that has not reported
    /// yet.
    /// </summary>
    private static Action<int> OnTaskRunCallback;

    private void Start()
    {
        LuaMissionLib.Register(LuaClient.GetMainState());
    }

    public static void TaskMoveTo(MapPoint targetPoint, Action<int> _callback)
    {
        // While a map is loading, the request is dropped and the callback is never called.
        if (MapManager.MapLoading)
        {
            return;
        }

        Manager<PlayerManager>.Instance.walkSystem.StopMove(true, EWalkError.CustomCancel);

        OnTaskRunCallback = _callback;
        int num = Manager<PlayerManager>.Instance.walkSystem.MoveTo(targetPoint, onMoveResult);
        Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(num);
        Manager<PlayerManager>.Instance.ShowMapNavgate(num);
    }

    private static void onMoveResult(bool isReach, EWalkError errorCode)
    {
        MonoSingleton<MapManager>.instance.SetPathNavigate(null);
        if (OnTaskRunCallback != null)
        {
            // The field is cleared before the call, so a callback that starts another TaskMoveTo
            // keeps its new callback. The callback gets 2 for reached and 1 for not reached.
            Action<int> callback = OnTaskRunCallback;
            OnTaskRunCallback = null;
            callback(isReach ? 2 : 1);
        }

        if (!isReach)
        {
            return;
        }

        MissionData data = MissionData.currentExecuting;
        if (data != null)
        {
            if (data.scriptData.npcindex != -1)
            {
                // 设置朝向
                if (EntityContainer.NpcObjs.ContainsKey(data.scriptData.npcindex))
                {
                    // NpcObjs maps the task's NPC index to an entity id. An index with no entry
                    // skips both the facing step and the reach hint.
                    int entityId = EntityContainer.NpcObjs[data.scriptData.npcindex];
                    EntityBase entityBase;
                    EntityContainer.entities.TryGetValue(entityId, out entityBase);
                    NPCEntity npc = entityBase as NPCEntity;
                    Vector2Int pos = new Vector2Int();
                    pos.x = npc.data.x;
                    pos.y = npc.data.y;
                    Manager<PlayerManager>.Instance.playerEntity.LookAtLocation(pos);
                    // Kills any earlier timer so only one SendLookNpc is queued.
                    if (m_TimeId != 0)
                    {
                        Timer.KillInvoke(m_TimeId);
                        m_TimeId = 0;
                    }

                    // After 0.3 s, sends the player's direction, already turned toward the NPC,
                    // together with the NPC entity id.
                    m_TimeId = Timer.AddTimeInvoke(0.3f, () =>
                    {
                        Timer.KillInvoke(m_TimeId);
                        m_TimeId = 0;
                        Manager<NpcManager>.Instance.SendLookNpc((byte)Manager<PlayerManager>.Instance.playerEntity.direction, entityId);
                    });
                }
            }
            else if (!string.IsNullOrEmpty(data.scriptData.reachHint))
            {
                Manager<NotifyManager>.Instance.Tip(data.scriptData.reachHint, false);
            }

            // Cleared only after a successful arrival, so a failed walk leaves the task current.
            MissionData.currentExecuting = null;
        }
    }

    private void OnDestroy()
    {
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
    }
}
