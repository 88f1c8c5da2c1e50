using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main character's entity on the map: creates it on entering the game, keeps its party marks,
/// lets it walk or holds it still, and shows a walk request's route on the map and the auto-walk
/// indicator.
/// </summary>
public class PlayerManager : Manager<PlayerManager>
{
    public CharacterEntity playerEntity;

    /// <summary>
    /// The walk system of the main character's entity; null before InitPlayer.
    /// </summary>
    public WalkSystem walkSystem
    {
        get { return playerEntity != null ? playerEntity.walkSys : null; }
    }

    /// <summary>
    /// The walk requests whose route is drawn on the map and whose indicator is shown; 0 for none.
    /// </summary>
    private int m_MapNavgateRequestId;
    private int m_AutoPathRequestId;
    private bool m_Frozen;
    private readonly List<MEventHandle> m_WalkHandles = new List<MEventHandle>();

    protected override void OnInit()
    {
        base.OnInit();
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        foreach (MEventHandle handle in m_WalkHandles)
        {
            handle.Destroy();
        }
        m_WalkHandles.Clear();
        playerEntity = null;
    }

    /// <summary>
    /// Makes the entity of the main character on entering the game, or gives the existing one the
    /// selected character's data.
    /// </summary>
    public void InitPlayer()
    {
        PlayerData player = PlayerDataHolder.playerData;
        CharacterData data = new CharacterData()
        {
            objindex = player.objindex,
            id = player.Uid,
            level = player.level,
            name = player.name,
            animationDataID = player.animationDataID,
            x = PlayerDataHolder.location.x,
            y = PlayerDataHolder.location.y,
            charEntityType = CharacterEntityType.Player,
        };
        if (playerEntity != null)
        {
            playerEntity.SetData(data);
            return;
        }
        playerEntity = EntityFactory.CreateOtherPlayerEntity(data);
        playerEntity.isPlayer = true;
        WalkSystem walk = playerEntity.walkSys;
        m_WalkHandles.Add(walk.OnPathNodesChange.Add(OnPathNodesChange));
        m_WalkHandles.Add(walk.OnEndRequest.Add(OnEndRequest));
        // The camera of the map scene keeps the main character in the middle of the screen.
        m_WalkHandles.Add(playerEntity.AddPositionListener(pos => MonoSingleton<CameraManager>._instance?.SetCameraPos(pos)));
        // The auto-walk indicator listens to the walk system from its construction on.
        UIManager.GetUIPanel<AutoPathFindingPanel>();
    }

    /// <summary>
    /// false stops the main character and holds it still; true lets it walk again.
    /// </summary>
    public void SetMovable(bool movable)
    {
        if (playerEntity == null || movable != m_Frozen)
        {
            return;
        }
        m_Frozen = !movable;
        if (movable)
        {
            walkSystem.UnFreezeMove();
        }
        else
        {
            walkSystem.StopMove();
            walkSystem.FreezeMove(true);
        }
    }

    /// <summary>
    /// Draws the route of walk request requestId on the map while it runs.
    /// </summary>
    public void ShowMapNavgate(int requestId)
    {
        m_MapNavgateRequestId = requestId;
        if (requestId != 0 && walkSystem != null && walkSystem.GetCurPathRequestId() == requestId && walkSystem.GetCurPathNodes() != null)
        {
            MonoSingleton<MapManager>.instance.SetPathNavigate(walkSystem.GetCurPathNodes());
        }
    }

    /// <summary>
    /// Shows the auto-walk indicator while walk request requestId runs.
    /// </summary>
    public void ShowAutoPathFindPanel(int requestId)
    {
        m_AutoPathRequestId = requestId;
        if (requestId != 0)
        {
            UIManager.GetUIPanel<AutoPathFindingPanel>().Open(requestId);
        }
    }

    public int GetCurMapNavgateRequestId()
    {
        return m_MapNavgateRequestId;
    }

    public int GetCurAutoPathRequestId()
    {
        return m_AutoPathRequestId;
    }

    public void SetPlayerParty()
    {
        playerEntity?.SetParty();
    }

    public void ClearPlayerParty()
    {
        playerEntity?.ClearParty();
    }

    public void SetPlayerLeader()
    {
        playerEntity?.SetLeader();
    }

    /// <summary>
    /// Drops the leader mark and stops following a leader.
    /// </summary>
    public void ClearPlayerLeader()
    {
        if (playerEntity == null)
        {
            return;
        }
        playerEntity.ClearLeader();
        playerEntity.StopFollow();
    }

    public void SetPlayerTempLeave()
    {
        playerEntity?.SetTempLeave();
    }

    public void ClearPlayerTempLeave()
    {
        playerEntity?.ClearPlayerTempLeave();
    }

    private void OnPathNodesChange(int requestId, List<Vector2Int> pathNodes)
    {
        if (requestId == m_MapNavgateRequestId)
        {
            MonoSingleton<MapManager>.instance.SetPathNavigate(pathNodes);
        }
    }

    private void OnEndRequest(int requestId, bool isReached)
    {
        if (requestId == m_MapNavgateRequestId)
        {
            m_MapNavgateRequestId = 0;
            MonoSingleton<MapManager>.instance.SetPathNavigate(null);
        }
        if (requestId == m_AutoPathRequestId)
        {
            m_AutoPathRequestId = 0;
        }
    }
}
