using System.Collections;
using cfg;
using UnityEngine;

/// <summary>
/// A battle action played from a command (topEntry): the caster sings, then each hit in EntryList
/// runs begin, attack and end. Special actions (clone strike, steal, summon) override the steps.
/// Every step ends early once BattleCommandRunner stops.
/// </summary>
public abstract class BaseAction
{
    public abstract SKILLACTION_CONFIG AttackMode { get; }

    public CommandEntry topEntry;

    protected float m_GlobalTimeScale = 1f;

    public virtual IEnumerator DoAction()
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        if (topEntry.attacker != null)
        {
            yield return SkillSinging(topEntry.attacker);
        }
        foreach (CommandEntry entry in topEntry.EntryList)
        {
            if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
            {
                yield break;
            }
            yield return BeginAttack(entry);
            yield return Attack(entry);
            yield return EndAttack(entry);
        }
        yield return new WaitUntil(() => GetIDisposablesNum() == 0);
    }

    /// <summary>
    /// The attacker turns to the defender.
    /// </summary>
    public virtual IEnumerator BeginAttack(CommandEntry entry)
    {
        if (entry.attacker != null && entry.defender != null)
        {
            entry.attacker.CurrentDirection = DirectionExtension.Vector2ToDirection(entry.defender.CurrentPosition - entry.attacker.CurrentPosition);
        }
        yield break;
    }

    /// <summary>
    /// The attacker strikes and the defender shows the hit (a stoned defender does not move).
    /// </summary>
    public virtual IEnumerator Attack(CommandEntry entry)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop || entry.attacker == null)
        {
            yield break;
        }
        entry.attacker.Play(ActionType.Attack);
        entry.attacker.AutoBackToIdle();
        if (entry.defender != null && !entry.defender.RoleData.status.HasFlag(BC_FLAG.ABNORMAL_STONE))
        {
            entry.defender.Play(ActionType.Damage);
            entry.defender.AutoBackToIdle();
        }
        yield return new WaitForSeconds(0.5f / Speed());
    }

    /// <summary>
    /// The attacker goes back home.
    /// </summary>
    public virtual IEnumerator EndAttack(CommandEntry entry)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop || entry.attacker == null)
        {
            yield break;
        }
        yield return entry.attacker.Return();
    }

    /// <summary>
    /// The caster plays its casting move before the action.
    /// </summary>
    protected IEnumerator SkillSinging(BattleRole role)
    {
        role.Play(ActionType.Magic);
        role.AutoBackToIdle();
        yield return new WaitForSeconds(0.5f / Speed());
    }

    /// <summary>
    /// Number of the action's roles still walking back home.
    /// </summary>
    protected int GetIDisposablesNum()
    {
        int count = 0;
        if (topEntry.attacker != null && !topEntry.attacker.returnCompleted)
        {
            count++;
        }
        foreach (CommandEntry entry in topEntry.EntryList)
        {
            if (entry.attacker != null && entry.attacker != topEntry.attacker && !entry.attacker.returnCompleted)
            {
                count++;
            }
        }
        return count;
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void SetGlobalTimeScale(float value)
    {
        m_GlobalTimeScale = value;
    }

    private float Speed()
    {
        return m_GlobalTimeScale > 0f ? m_GlobalTimeScale : 1f;
    }
}
