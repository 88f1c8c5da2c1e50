/*
 * Plays a summon skill: after casting, the attacker plays its summon animation, and once that
 * stops, Summon runs for every item in topEntry.SummonList at once. Each Summon builds a role from
 * the item's data and puts it in BattleRoleContainer.BattleRoleDic at the item's index, in place
 * of any role already there. The new role grows from zero to full scale under a looping effect,
 * and the replaced role is then disposed. DoAction counts finished summons in cnt. Tweens,
 * effects, subscriptions and replaced roles are kept in fields so OnDestroy can clean up after a
 * stop.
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
public class SummonAction : BaseAction
{
    public override SKILLACTION_CONFIG AttackMode => SKILLACTION_CONFIG.SUMMON;

    private List<Tweener> m_Tweeners = new List<Tweener>();

    /// <summary>
    /// Handler attached to DisplaySys.OnStopped for the summon animation and detached once the wait
    /// ends.
    /// </summary>
    private Action stopAction;
    private BattleRole lastRole = null;
    private List<BattleRole> m_ReplacedRoles = new List<BattleRole>();

    private Dictionary<int, EffectEntityBase> m_AnimationEffects = new Dictionary<int, EffectEntityBase>();
    private Dictionary<int, IDisposable> m_IDisposables = new Dictionary<int, IDisposable>();

    public override IEnumerator DoAction()
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }

        Manager<BattleManager>.Instance.BattleLog("SummonAction DoAction 开始");

        BattleRole attacker = topEntry.attacker;

        Manager<BattleManager>.Instance.BattleLog("SkillSinging");
        yield return SkillSinging(attacker);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }

        bool complete = false;
        // complete is set by the OnStopped handler, or right away when the display's play speed is
        // already zero, so the wait does not depend on the event in that case.
        stopAction = () =>
        {
            complete = true;
        };
        attacker.Entity.DisplaySys.OnStopped += stopAction;
        if (attacker.Entity.DisplaySys.PlaySpeed == 0f)
        {
            complete = true;
        }
        attacker.Play(ActionType.Summon);
        attacker.AutoBackToIdle();
        attacker.ShowEffectIcon(22338, difOffset: 0.6f);
        Manager<BattleManager>.Instance.BattleLog("等待 complete");
        yield return new WaitUntil(() => complete);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        attacker.Entity.DisplaySys.OnStopped -= stopAction;
        // cnt starts at the number of summons, and each completion callback lowers it by one; with
        // three summons it reaches 0 only after all three coroutines end, and an empty SummonList
        // lets the wait pass at once.
        int cnt = topEntry.SummonList.Count;
        Manager<BattleManager>.Instance.BattleLog("遍历启用 Summon 协程");
        foreach (var entry in topEntry.SummonList)
        {
            var coroutine = Observable.FromCoroutine(() => Summon(entry));
            var _id = coroutine.GetHashCode();
            var disposable = coroutine
            .Subscribe(_ =>
            {
                if (m_IDisposables.ContainsKey(_id))
                {
                    m_IDisposables.Remove(_id);
                }
                cnt--;
            });
            m_IDisposables[_id] = disposable;
        }
        Manager<BattleManager>.Instance.BattleLog("等待 cnt == 0");
        yield return new WaitUntil(() => cnt == 0);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        // After every summon has finished, this also waits for pending subscriptions here and in
        // the base class.
        yield return new WaitUntil(() => m_IDisposables.Count == 0 && GetIDisposablesNum() == 0);


        Manager<BattleManager>.Instance.BattleLog("SummonAction DoAction 完毕");
    }

    private IEnumerator ShowInOutEffect(uint effectNo, BattleRole role)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("ShowInOutEffect 开始");
        // Spawns a looping effect at the role's initial position with 0.6 alpha; its completion
        // callback removes it from m_AnimationEffects by hash code.
        var effect = EffectFactory.Spawn<EffectEntity>(role.InitPosition, "Top")
            .SetAnimationDataID(effectNo)
            .SetSpeed(1f)
            .SetAlpha(0.6f)
            .SetLoop(true)
            .OnCompleted(a =>
            {
                var id = a.GetHashCode();
                if (m_AnimationEffects.ContainsKey(id))
                {
                    m_AnimationEffects.Remove(id);
                }
            });
        m_AnimationEffects[effect.GetHashCode()] = effect;
        Manager<BattleManager>.Instance.BattleLog("等待 role.IsInPosition");
        // The effect keeps looping until the role is marked in position, which Summon does when
        // its growth tween completes.
        yield return new WaitUntil(() => role.IsInPosition);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        effect.Stop();
        Manager<BattleManager>.Instance.BattleLog("ShowInOutEffect 完毕");
    }

    public IEnumerator Summon(EntryInfo entry)
    {
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        Manager<BattleManager>.Instance.BattleLog("Summon 开始");
        // The new role's data is built from the summon entry, not copied from an existing role.
        BattleRoleData roleData = new BattleRoleData();
        roleData.Char = new Proto_BattleChar();
        roleData.Char.Index = entry.index;
        roleData.Char.Name = entry.name;
        roleData.Char.AnimationId = entry.baseimageNo;
        roleData.Char.Level = entry.lv;
        roleData.Char.Hp = entry.hp;
        roleData.Char.MaxHp = entry.maxhp;
        roleData.Char.Mp = entry.mp;
        roleData.Char.MaxMp = entry.maxmp;
        roleData.status = entry.flg;
        // Any role already at this index is kept so it can be disposed once the new one is fully
        // grown; each summon keeps its own replaced role, also tracked for disposal on destroy.
        BattleRole replacedRole;
        BattleRoleContainer.BattleRoleDic.TryGetValue(entry.index, out replacedRole);
        if (replacedRole != null)
        {
            m_ReplacedRoles.Add(replacedRole);
        }
        CharacterEntity entity = EntityFactory.CreateBattleCharacterEntity(roleData);
        BattleRole role = new BattleRole(entity);
        role.Index = entry.index;
        // The slot is overwritten at once, so lookups by this index find the new role while the
        // old one waits in replacedRole until the growth ends.
        BattleRoleContainer.BattleRoleDic[role.Index] = role;
        role.RefreshData(roleData);
        role.CurrentPosition = role.InitPosition;
        role.CurrentDirection = role.InitDirection;
        role.IsInPosition = true;
        role.RefreshAnimator();
        role.WorldUI.SetSliderEnabled(false);
        role.WorldUI.SetNameEnabled(false);

        role.Hide();

        Vector3 dir = (role.InitPosition - role.CurrentPosition).normalized;

        role.CurrentDirection = DirectionExtension.Vector2ToDirection(dir);
        // IsInPosition is cleared so ShowInOutEffect keeps its effect running until the tween
        // below sets it again.
        role.IsInPosition = false;
        Manager<BattleManager>.Instance.BattleLog("启用 ShowInOutEffect 协程");
        var coroutine = Observable.FromCoroutine(() => ShowInOutEffect(110096, role));
        var _id = coroutine.GetHashCode();
        var completeob = false;
        var disposable = coroutine
            .Subscribe(_ =>
            {
                completeob = true;
                if (m_IDisposables.ContainsKey(_id))
                {
                    m_IDisposables.Remove(_id);
                }
            });
        // If the effect coroutine completed during Subscribe, its key is already gone and the
        // subscription is not stored; storing it would leave an entry that blocks DoAction's final
        // wait.
        if (!completeob)
        {
            m_IDisposables[_id] = disposable;
        }
        Singleton<AudioUtil>.Instance.PlaySE(204);
        bool complete = false;
        var vec3 = Vector3.one;
        // The role starts at scale zero and 0.6 alpha, and the scale-up to one takes 1.2 s at time
        // scale 1; with GlobalTimeScale 2 it takes 0.6 s.
        role.EntityTransform.localScale = Vector3.zero;
        role.Show();
        role.SetAlpha(0.6f);

        var target = role.EntityTransform.DOScale(vec3, 1.2f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                complete = true;
                role.IsInPosition = true;
            });
        // Kept in m_Tweeners so SetGlobalTimeScale can rescale it and OnDestroy can finish it.
        m_Tweeners.Add(target);
        target.timeScale = BattleRoleContainer.GlobalTimeScale;

        Manager<BattleManager>.Instance.BattleLog("等待 complete 1");
        yield return new WaitUntil(() => complete);
        if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
        {
            yield break;
        }
        // Full alpha and returnCompleted mark the summon done; only then is the replaced role
        // dropped from m_ReplacedRoles and disposed.
        role.SetAlpha(1f);
        role.returnCompleted = true;
        if (replacedRole != null)
        {
            m_ReplacedRoles.Remove(replacedRole);
            replacedRole.Dispose();
        }
        Manager<BattleManager>.Instance.BattleLog("Summon 完毕");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        foreach (var tweener in m_Tweeners)
        {
            if (tweener.IsActive())
            {
                // Running onComplete before Kill still sets complete and IsInPosition for roles
                // whose growth was cut off.
                tweener.onComplete?.Invoke();
                tweener.Kill();
            }
        }
        m_Tweeners.Clear();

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
        // Disposes replaced roles left behind when a summon was cut off before finishing.
        foreach (var replaced in m_ReplacedRoles.ToList())
        {
            replaced.Dispose();
        }
        m_ReplacedRoles.Clear();
        if (lastRole != null)
        {
            lastRole.Dispose();
            lastRole = null;
        }
    }

    public override void SetGlobalTimeScale(float value)
    {
        base.SetGlobalTimeScale(value);
        // Only effects that are EffectEntity instances take the new scale, and only active tweens
        // are changed.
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
