/*
 * Plays a skill in which the attacker flashes and hides, and a temporary copy of it appears beside
 * each target to run the attack there; the attacker reappears only after every copy has finished.
 * DoAction starts one UniRx coroutine for each item in topEntry.EntryList, so all copies act at
 * the same time. Each coroutine runs BeginAttack, the base Attack and EndAttack, a pause and then
 * StopAttack. m_IDisposables holds the runs still pending, and DoAction waits for it to empty.
 * m_ShadowRole holds the live copies, so OnDestroy can dispose any left behind when the battle
 * stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cfg;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityGameFramework.Runtime;
using Random = UnityEngine.Random;

public class ShadowCloneAttack : BaseAction
{
    public override SKILLACTION_CONFIG AttackMode => SKILLACTION_CONFIG.SHADOW;

    private IDisposable m_Disposable;

    /// <summary>
    /// Pending per-entry subscriptions, keyed by the hash code of their observable; each completion
    /// callback removes its own key.
    /// </summary>
    private Dictionary<int, IDisposable> m_IDisposables = new Dictionary<int, IDisposable>();


    /// <summary>
    /// Copies made by BeginAttack and not yet removed by StopAttack; the list is created on first
    /// use.
    /// </summary>
    private List<BattleRole> m_ShadowRole;

    public override IEnumerator DoAction()
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("DoAction 开始执行");
        Manager<BattleManager>.Instance.BattleLog("SkillSinging");
        yield return SkillSinging(topEntry.attacker);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        yield return topEntry.attacker.Shine(3);
        topEntry.attacker.Hide();
        Manager<BattleManager>.Instance.BattleLog("遍历 Attack");
        foreach (var entry in topEntry.EntryList)
        {
            // Each entry gets its own observable, so the copies attack in parallel rather than one
            // after another.
            var coroutine = Observable.FromCoroutine(() => StartAttact(entry));
            var _id = coroutine.GetHashCode();
            var complete = false;
            var disposable = coroutine
                .Subscribe(_ =>
                {
                    complete = true;
                    if (m_IDisposables.ContainsKey(_id))
                    {
                        m_IDisposables.Remove(_id);
                    }
                }).AddTo(entry.attacker.Entity);
            // If the run finished during Subscribe, the callback has already removed the key, so
            // storing the subscription would leave an entry nothing removes, and the wait below
            // would never end.
            if (!complete)
            {
                m_IDisposables[_id] = disposable;
            }
        }
        // The attacker stays hidden until every copy's run has ended; the next wait then covers
        // the base class's own pending work.
        yield return new WaitUntil(() => m_IDisposables.Count <= 0);
        topEntry.attacker.Show();

        yield return new WaitUntil(() => GetIDisposablesNum() == 0);
        
        Manager<BattleManager>.Instance.BattleLog("DoAction 完毕");
    }

    private IEnumerator StartAttact(CommandEntry entry)
    {
        yield return BeginAttack(entry);
        // Each stop check returns before StopAttack, so the copy stays in m_ShadowRole for
        // OnDestroy to dispose.
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        yield return Attack(entry);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        yield return EndAttack(entry);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        // The pause shrinks as the global time scale grows; at scale 2 it lasts 0.25 s.
        yield return new WaitForSeconds(0.5f / BattleRoleContainer.GlobalTimeScale);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        yield return StopAttack(entry);
    }


    public override IEnumerator BeginAttack(CommandEntry entry)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("BeginAttack 开始");
        var defender = entry.defender;
        var attacker = entry.attacker;
        if (m_ShadowRole == null)
        {
            m_ShadowRole = new List<BattleRole>();
        }
        var attackerPos = attacker.CurrentPosition;
        var entity = EntityFactory.CreateBattleCharacterEntity(attacker.RoleData);
        var newRole = new BattleRole(entity);
        newRole.RefreshData(attacker.RoleData);
        newRole.WorldUI.SetNameEnabled(false);
        newRole.SetGlobalTimeScale(Manager<BattleManager>.Instance.BattleTimeScale);
        // From here on the entry's attacker is the copy, so the base Attack, EndAttack and
        // StopAttack all act on it.
        entry.attacker = newRole;
        m_ShadowRole.Add(newRole);
        // The copy stands 0.7 units short of the defender on the line from the attacker; for an
        // attacker at (0,0,0) and a defender at (3,0,4), norm is (0.6,0,0.8) and dstPos is
        // (2.58,0,3.44).
        var norm = (defender.CurrentPosition - attackerPos).normalized;
        var dstPos = defender.CurrentPosition - norm * 0.7f;
        newRole.CurrentPosition = dstPos;
        // Starts the copy's Shine coroutine without keeping the subscription.
        Observable.FromCoroutine(() => newRole.Shine(-1)).Subscribe();
    }

    public IEnumerator StopAttack(CommandEntry entry)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog(" EndAttack 开始");
        entry.attacker.Hide();
        entry.attacker.Entity.DisplaySys.KillDoColorTween();
        // Once disposed, the copy leaves m_ShadowRole so OnDestroy will not dispose it a second
        // time.
        entry.attacker.Dispose();
        m_ShadowRole.Remove(entry.attacker);
        Manager<BattleManager>.Instance.BattleLog("WaitForSeconds(0.1f)");
        yield return new WaitForSeconds(0.5f / Manager<BattleManager>.Instance.BattleTimeScale);
        Manager<BattleManager>.Instance.BattleLog("BufferAttack EndAttack 完毕");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_Disposable != null)
        {
            m_Disposable.Dispose();
            m_Disposable = null;
        }
        if (m_ShadowRole != null)
        {
            // Disposes copies whose StopAttack never ran because the battle stopped.
            for (int i = 0; i < m_ShadowRole.Count; i++)
            {
                m_ShadowRole[i].Dispose();
            }
            m_ShadowRole.Clear();
            m_ShadowRole = null;
        }
        // Cancels every run still pending from a snapshot of the entries, then empties the
        // dictionary.
        foreach (var item in m_IDisposables.ToList())
        {
            item.Value.Dispose();
        }
        m_IDisposables.Clear();        
    }

    public override void SetGlobalTimeScale(float value)
    {
        base.SetGlobalTimeScale(value);
    }
}
