using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A fighter on the battle field: its character entity, overhead label and data, its home
/// position and facing, and the moves the battle actions play with it (turn, move, flash, hide,
/// return home). Speeds follow the role's own time scale times the battle's.
/// </summary>
public class BattleRole
{
    public CharacterEntity Entity { get; private set; }

    public BattleUnitUI WorldUI { get; private set; }

    public BattleRoleData RoleData { get; private set; }

    public DebuffEffectManager debuffEffectManager { get; private set; }

    public int Index;

    /// <summary>
    /// Where and how the role stands between actions (taken when it is first placed).
    /// </summary>
    public Vector3 InitPosition;
    public Direction InitDirection;

    public bool IsInPosition;

    /// <summary>
    /// False while the role walks back home (Return).
    /// </summary>
    public bool returnCompleted = true;

    /// <summary>
    /// Number of actions the role has played this round.
    /// </summary>
    public int ActionSequence;

    /// <summary>
    /// True while the role is the one the action centres on.
    /// </summary>
    public bool IsActionTarget { get; private set; }

    private Direction m_Direction;
    private bool m_Placed;
    private float m_TimeScale = 1f;
    private float m_GlobalTimeScale = 1f;

    public BattleRole(CharacterEntity entity)
    {
        Entity = entity;
        WorldUI = entity.worldUI as BattleUnitUI;
        debuffEffectManager = new DebuffEffectManager(this);
        m_GlobalTimeScale = BattleRoleContainer.GlobalTimeScale;
    }

    public Transform EntityTransform
    {
        get { return Entity.transform; }
    }

    public int Side
    {
        get { return RoleData != null ? RoleData.Char.Side : BattleSide.Player; }
    }

    public float MoveSpeed
    {
        get { return Entity.MoveSpeed; }
    }

    public Vector3 CurrentPosition
    {
        get { return EntityTransform.position; }
        set { EntityTransform.position = value; }
    }

    public Direction CurrentDirection
    {
        get { return m_Direction; }
        set
        {
            m_Direction = value;
            Entity.DisplaySys.ChangeDirection(value);
        }
    }

    /// <summary>
    /// Takes the fighter's data: the label, the status looks, and on the first call the home
    /// position (where the entity was placed) and facing (the player side faces up-left).
    /// </summary>
    public void RefreshData(BattleRoleData data)
    {
        RoleData = data;
        Index = data.Char.Index;
        if (!m_Placed)
        {
            m_Placed = true;
            InitPosition = CurrentPosition;
            InitDirection = Side == BattleSide.Player ? Direction.LeftUp : Direction.RightDown;
            CurrentDirection = InitDirection;
            IsInPosition = true;
        }
        if (WorldUI != null)
        {
            WorldUI.SetData(this);
        }
        debuffEffectManager.Refresh();
    }

    /// <summary>
    /// Loads the fighter's look and stands it at its facing.
    /// </summary>
    public void RefreshAnimator()
    {
        Entity.DisplaySys.SetCharacter(RoleData.Char.AnimationId);
        Entity.DisplaySys.Play(ActionType.Stand, m_Direction, true);
    }

    public void SetTimeScale(float value)
    {
        m_TimeScale = value;
        Entity.DisplaySys.PlaySpeed = m_TimeScale * m_GlobalTimeScale;
    }

    public void SetGlobalTimeScale(float value)
    {
        m_GlobalTimeScale = value;
        Entity.DisplaySys.PlaySpeed = m_TimeScale * m_GlobalTimeScale;
    }

    public void Play(ActionType action)
    {
        Entity.DisplaySys.Play(action, m_Direction, true);
    }

    public void AutoBackToIdle()
    {
        Entity.DisplaySys.AutoBackToIdle();
    }

    public void SetAlpha(float alpha)
    {
        Entity.DisplaySys.SetAlpha(alpha);
    }

    public void Hide()
    {
        Entity.gameObject.SetActive(false);
    }

    public void Show()
    {
        Entity.gameObject.SetActive(true);
    }

    public void SetAsActionTargetForLookAt(bool value)
    {
        IsActionTarget = value;
    }

    /// <summary>
    /// Shows a map sprite above the role for a moment, e.g. the steal success or failure icon.
    /// </summary>
    public void ShowEffectIcon(uint iconId, float difOffset = 0f)
    {
        if (WorldUI != null)
        {
            WorldUI.GenerateIcon(iconId, true, 0.6f, new Vector3(0f, difOffset, 0f));
        }
    }

    /// <summary>
    /// Flashes the role white; times -1 flashes until the color tween is killed and returns at once.
    /// </summary>
    public IEnumerator Shine(int times)
    {
        Entity.DisplaySys.KillDoColorTween();
        bool done = false;
        Tweener tween = Entity.DisplaySys.DOColor(Color.white, 0.1f / Speed())
            .SetLoops(times < 0 ? -1 : times * 2, LoopType.Yoyo)
            .OnComplete(() => done = true);
        if (times < 0)
        {
            yield break;
        }
        yield return new WaitUntil(() => done || !tween.IsActive());
    }

    /// <summary>
    /// Moves straight to dst at speed (units a second), playing the action; dir is the way the
    /// move goes.
    /// </summary>
    public IEnumerator EchoesMove(Vector3 dst, Vector3 dir, float speed, ActionType action)
    {
        Play(action);
        float distance = Vector3.Distance(CurrentPosition, dst);
        if (distance > 0f && speed > 0f)
        {
            bool done = false;
            EntityTransform.DOMove(dst, distance / speed / Speed()).SetEase(Ease.Linear).OnComplete(() => done = true);
            yield return new WaitUntil(() => done);
        }
        CurrentPosition = dst;
    }

    /// <summary>
    /// Walks back home if moved away, then faces the home direction and stands.
    /// </summary>
    public IEnumerator Return()
    {
        returnCompleted = false;
        Vector3 offset = InitPosition - CurrentPosition;
        if (offset.sqrMagnitude > 0.0001f)
        {
            IsInPosition = false;
            CurrentDirection = DirectionExtension.Vector2ToDirection(offset);
            yield return EchoesMove(InitPosition, offset.normalized, MoveSpeed, ActionType.BattleMove);
        }
        CurrentDirection = InitDirection;
        Play(ActionType.Stand);
        IsInPosition = true;
        returnCompleted = true;
    }

    /// <summary>
    /// Takes the role off the field: out of the container (when it still holds this role) and the
    /// entity back to the factory.
    /// </summary>
    public void Dispose()
    {
        if (BattleRoleContainer.BattleRoleDic.TryGetValue(Index, out BattleRole role) && role == this)
        {
            BattleRoleContainer.BattleRoleDic.Remove(Index);
        }
        if (Entity != null)
        {
            Entity.DisplaySys.KillDoColorTween();
            EntityFactory.Despawn(EntityTransform);
        }
    }

    private float Speed()
    {
        float speed = m_TimeScale * m_GlobalTimeScale;
        return speed > 0f ? speed : 1f;
    }
}
