/*
 * Plays a steal skill in which the casting step is followed by the base BeginAttack and the Attack
 * below, both on the first item of topEntry.EntryList only. Attack turns the attacker in place
 * twice, then dashes it through the defender to a point as far beyond it as it started in front.
 * The defender reacts, the attacker dashes back, shows a success or failure icon and returns. A
 * stop check between steps ends the sequence early. OnDestroy then finishes the tweens,
 * subscriptions and effects held in the fields, and SetGlobalTimeScale passes a new speed to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cfg;
using DG.Tweening;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using Random = UnityEngine.Random;

public class StealAction : BaseAction
{
    public override SKILLACTION_CONFIG AttackMode => SKILLACTION_CONFIG.STEAL;

    private List<Tweener> m_Tweeners = new List<Tweener>();

    private Dictionary<int, EffectEntityBase> m_AnimationEffects = new Dictionary<int, EffectEntityBase>();
    private Dictionary<int, IDisposable> m_IDisposables = new Dictionary<int, IDisposable>();

    public override IEnumerator DoAction()
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("StealAction DoAction 开始");
        if (topEntry.attacker != null)
        {
            Manager<BattleManager>.Instance.BattleLog("SkillSinging");
            yield return SkillSinging(topEntry.attacker);
            if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
            {
                yield break;
            }
        }
        // Only the first entry is played, and any further entries are ignored; an empty EntryList
        // throws at this index.
        var firstEntry = topEntry.EntryList[0];
        Manager<BattleManager>.Instance.BattleLog("BeginAttack");
        yield return BeginAttack(firstEntry);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }

        Manager<BattleManager>.Instance.BattleLog("Attack");
        yield return Attack(firstEntry);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }

        // Only advanced when topEntry has an attacker, matching the check above.
        if (topEntry.attacker != null)
        {
            topEntry.attacker.ActionSequence += 1;
        }

        // Completion is reported only after this action's own pending subscriptions and the base
        // class's have all ended.
        yield return new WaitUntil(() => m_IDisposables.Count == 0 && GetIDisposablesNum() == 0);
        Manager<BattleManager>.Instance.BattleLog("StealAction DoAction 完毕");
    }

    public override IEnumerator Attack(CommandEntry entry)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("StealAction Attack 开始");
        var attacker = entry.attacker;
        var defender = entry.defender;
        var attackerInitPos = entry.attacker.CurrentPosition;
        // The dash goes twice the attacker-to-defender distance along norm; with the attacker at
        // (0,0,0) and the defender at (2,0,0), moveLen is 4 and dst is (4,0,0), two units past the
        // defender.
        var norm = (defender.CurrentPosition - attackerInitPos).normalized;
        var moveLen = Vector3.Distance(defender.CurrentPosition, attackerInitPos) * 2;
        var dst = attackerInitPos + norm * moveLen;

        // Directions wrap modulo 8, so the first turn faces InitDirection + 6 and the second
        // InitDirection + 2; starting from 0, the attacker faces 6, then 2, then 0 again.
        attacker.CurrentDirection = (Direction)((byte)((byte)attacker.InitDirection + (byte)4 + (byte)2) % 8);
        Manager<BattleManager>.Instance.BattleLog("WaitForSeconds(0.5f) 1");
        // Each pause is half a second divided by the battle time scale, so at scale 2 it lasts
        // 0.25 s.
        yield return new WaitForSeconds(0.5f / Manager<BattleManager>.Instance.BattleTimeScale);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        attacker.CurrentDirection = (Direction)((byte)((byte)attacker.InitDirection + (byte)2) % 8);
        Manager<BattleManager>.Instance.BattleLog("WaitForSeconds(0.5f) 2");
        yield return new WaitForSeconds(0.5f / Manager<BattleManager>.Instance.BattleTimeScale);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        attacker.CurrentDirection = attacker.InitDirection;
        Singleton<AudioUtil>.Instance.PlaySE(110);
        Manager<BattleManager>.Instance.BattleLog("attacker.EchoesMove 1");
        yield return attacker.EchoesMove(dst, norm, attacker.MoveSpeed, ActionType.BattleMove);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }

        // The defender's time scale is reset to 1 before it reacts; a sleeping defender has its
        // normal debuff effects cleared, and a stoned one plays no damage animation.
        defender.SetTimeScale(1f);
        if (defender.RoleData.status.HasFlag(BC_FLAG.ABNORMAL_SLEEP))
        {
            defender.debuffEffectManager.ClearNormalDebuffEffect();
        }
        if (!defender.RoleData.status.HasFlag(BC_FLAG.ABNORMAL_STONE))
        {
            defender.Play(ActionType.Damage);
            defender.AutoBackToIdle();
        }

        // Reversing the facing turns the attacker toward its start before it dashes back along
        // -norm.
        attacker.CurrentDirection = attacker.CurrentDirection.Reverse();
        Singleton<AudioUtil>.Instance.PlaySE(110);
        Manager<BattleManager>.Instance.BattleLog("attacker.EchoesMove 2");
        yield return attacker.EchoesMove(attackerInitPos, -norm, attacker.MoveSpeed, ActionType.BattleMove);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        attacker.SetAsActionTargetForLookAt(true);

        // entry.IsSuccess picks which icon and sound follow the return dash.
        if (entry.IsSuccess)
        {
            attacker.ShowEffectIcon(22332, difOffset: 0.6f);
            Singleton<AudioUtil>.Instance.PlaySE(257);
        }
        else
        {
            attacker.ShowEffectIcon(22333, difOffset: 0.6f);
            Singleton<AudioUtil>.Instance.PlaySE(258);
        }
        Manager<BattleManager>.Instance.BattleLog("WaitForSeconds(0.5f)");
        yield return new WaitForSeconds(0.5f / Manager<BattleManager>.Instance.BattleTimeScale);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("attacker.Return");
        yield return attacker.Return();
        Manager<BattleManager>.Instance.BattleLog("StealAction Attack 完毕");
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Active tweens have their completion callback run before they are killed, so the state it
        // sets at the end is still applied.
        foreach (var tweener in m_Tweeners)
        {
            if (tweener.IsActive())
            {
                tweener.onComplete?.Invoke();
                tweener.Kill();
            }
        }
        m_Tweeners.Clear();
        
        // Pending subscriptions are disposed from a snapshot, then the dictionary is cleared.
        foreach (var item in m_IDisposables.ToList())
        {
            item.Value.Dispose();
        }
        m_IDisposables.Clear();   
        
        // Effects flagged autoDespawn are only stopped; the others are also handed back through
        // EffectFactory.Despawn.
        foreach (var item in m_AnimationEffects.ToList())
        {
            item.Value.Stop();
            if (!item.Value.autoDespawn)
            {
                EffectFactory.Despawn(item.Value);
            }
        }
        m_AnimationEffects.Clear();
    }

    public override void SetGlobalTimeScale(float value)
    {
        base.SetGlobalTimeScale(value);
        // Only effects that are EffectEntity instances take the new scale; among tweens, only
        // active ones are changed.
        foreach (var item in m_AnimationEffects.ToList())
        {
            (item.Value as EffectEntity)?.SetGlobalTimeScale(value);
        }
        foreach (var item in m_Tweeners)
        {
            if (item.IsActive())
            {
                item.timeScale = value;
            }
        }
    }
}
