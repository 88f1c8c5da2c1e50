using System.Collections;
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// Battle side of the game manager: the battle field. Entering a battle places the fighters (each a
/// role with its overhead bars, which a tap picks as a target) and opens BattlePanel; each round
/// refreshes them and plays the actions of the played round; the exit takes them off and closes
/// the panel. Also leaves a battle on the player's demand.
/// </summary>
public class BattleProcesser : ProcesserBase
{
    /// <summary>
    /// Distance between two fighters of a row, and between the two sides, in world units.
    /// </summary>
    private const float SLOT_SPACE = 1.2f;
    private const float SIDE_SPACE = 3f;

    private MEventHandle m_Event;
    private Coroutine m_Playing;

    /// <summary>
    /// Played rounds waiting for the one playing to finish.
    /// </summary>
    private readonly Queue<Proto_SC_Battle> m_Rounds = new Queue<Proto_SC_Battle>();

    /// <summary>
    /// Parent of the fighters, apart from the map's entities.
    /// </summary>
    private Transform m_Field;

    public BattleProcesser(GameManagerHotfix gameManagerHotfix) : base(gameManagerHotfix)
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        m_Event = Manager<BattleManager>.Instance.OnEvent.Add(OnBattleEvent);
    }

    public override void OnDestroy()
    {
        Manager<BattleManager>.Instance.OnEvent?.Remove(m_Event);
        m_Event = null;
        ClearField();
    }

    /// <summary>
    /// Drops the running battle on the client side and announces the exit.
    /// </summary>
    public void ForceExitBattle()
    {
        if (!BattleDataHolder.IsInBattle)
        {
            return;
        }
        BattleDataHolder.IsInBattle = false;
        SingletonExt<EventCenter>.Instance.ScreenEffect.Dispatch(SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT);
        ClearField();
        UIManager.GetUIPanel<BattlePanel>().Close();
        SingletonExt<EventCenter>.Instance.ExitBattle.Dispatch();
        SingletonExt<EventCenter>.Instance.ScreenEffect.Dispatch(SCREEN_EFFECT_TYPE.BATTLE_OUT_BACK);
    }

    private void OnBattleEvent(BATTLE_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case BATTLE_TYPE_EVENT.ENTER_BATTEL:
                SingletonExt<EventCenter>.Instance.ScreenEffect.Dispatch(SCREEN_EFFECT_TYPE.BATTLE_ENTER_FRONT);
                ClearField();
                BattleCommandRunner.runningStatus = RunningStatus.Running;
                RefreshField(((Proto_SC_Battle)obj).Chars);
                UIManager.GetUIPanel<BattlePanel>().Open();
                SingletonExt<EventCenter>.Instance.ScreenEffect.Dispatch(SCREEN_EFFECT_TYPE.BATTLE_ENTER_BACK);
                break;
            case BATTLE_TYPE_EVENT.ROUND:
                RefreshField(Manager<BattleManager>.Instance.BattleChars);
                break;
            case BATTLE_TYPE_EVENT.SHOW_ROUND:
                m_Rounds.Enqueue((Proto_SC_Battle)obj);
                if (m_Playing == null)
                {
                    m_Playing = GameManager.Launcher.StartCoroutine(PlayRounds());
                }
                break;
            case BATTLE_TYPE_EVENT.TIME_SCALE:
                BattleRoleContainer.SetAllRoleTimeScale((float)obj);
                break;
        }
    }

    /// <summary>
    /// Brings the roles in line with the fighters: new ones are placed on their side's rows, the
    /// others take their new values, and those no longer fighting (escaped, called back) leave.
    /// </summary>
    private void RefreshField(IList<Proto_BattleChar> chars)
    {
        var present = new HashSet<int>();
        foreach (Proto_BattleChar battleChar in chars)
        {
            present.Add(battleChar.Index);
            BattleRoleData data = new BattleRoleData();
            data.Char = battleChar;
            data.LevelOneFlag = string.IsNullOrEmpty(battleChar.Uid) && battleChar.Level == 1;
            if (BattleRoleContainer.BattleRoleDic.TryGetValue(battleChar.Index, out BattleRole role) && (role.RoleData.Char.Name != battleChar.Name || role.EntityTransform.parent != m_Field))
            {
                // Another fighter took the place (a pet called out in place of the fighting one), or one came in off the field (a summon's).
                role.Dispose();
                role = null;
            }
            if (role == null)
            {
                CharacterEntity entity = EntityFactory.CreateBattleCharacterEntity(data);
                if (m_Field == null)
                {
                    m_Field = new GameObject("BattleField").transform;
                    Object.DontDestroyOnLoad(m_Field.gameObject);
                }
                entity.transform.SetParent(m_Field, false);
                entity.transform.position = FieldPosition(battleChar);
                role = new BattleRole(entity);
                BattleRoleContainer.BattleRoleDic[battleChar.Index] = role;
                PointerClickListener listener = entity.gameObject.GetComponent<PointerClickListener>() ?? entity.gameObject.AddComponent<PointerClickListener>();
                BattleRole target = role;
                listener.onClick = go => UIManager.GetUIPanel<BattlePanel>().OnClickRole(target);
                role.SetGlobalTimeScale(BattleRoleContainer.GlobalTimeScale);
                role.RefreshData(data);
                role.RefreshAnimator();
            }
            else
            {
                role.RefreshData(data);
            }
        }
        foreach (BattleRole role in new List<BattleRole>(BattleRoleContainer.BattleRoleDic.Values))
        {
            if (!present.Contains(role.Index))
            {
                role.Dispose();
            }
        }
    }

    /// <summary>
    /// Where a fighter stands: the own side to the lower right of the spot the character stood on the
    /// map, the other side to the upper left; characters in the front row, their pets behind.
    /// </summary>
    private static Vector3 FieldPosition(Proto_BattleChar battleChar)
    {
        Vector3 center = Vector3.zero;
        CharacterEntity player = Manager<PlayerManager>.Instance.playerEntity;
        if (player != null)
        {
            center = player.transform.position;
        }
        int slot = battleChar.Index % 5;
        int row = battleChar.Index % 10 / 5;
        float side = Manager<BattleManager>.Instance.IsPlayerSide(battleChar.Side) ? 1f : -1f;
        return center + new Vector3(side * (SIDE_SPACE + row * SLOT_SPACE), side * (slot - 2) * -SLOT_SPACE * 0.5f, 0f);
    }

    /// <summary>
    /// Plays the played rounds in the order they came, each after the one before; then the battle goes
    /// on (the next command round waited for them).
    /// </summary>
    private IEnumerator PlayRounds()
    {
        while (m_Rounds.Count > 0)
        {
            yield return PlayActions(m_Rounds.Dequeue());
        }
        m_Playing = null;
        Manager<BattleManager>.Instance.RoundPlayed();
    }

    /// <summary>
    /// Plays the actions of a round in turn: the actor shows the action's name, turns to its target
    /// and strikes (a tech with a special move plays that move, a summon brings in its newcomers),
    /// the target takes the hit and its bars show the HP left.
    /// </summary>
    private IEnumerator PlayActions(Proto_SC_Battle msg)
    {
        foreach (Proto_BattleAction action in msg.Actions)
        {
            if (BattleCommandRunner.runningStatus == RunningStatus.Stop)
            {
                break;
            }
            if (!BattleRoleContainer.BattleRoleDic.TryGetValue(action.Attacker, out BattleRole attacker))
            {
                continue;
            }
            BattleRoleContainer.BattleRoleDic.TryGetValue(action.Defender, out BattleRole defender);
            attacker.WorldUI?.ShowSkillName(action.Name);
            BaseAction special = (defender == null || defender == attacker) && action.Summons.Count == 0 ? null : SpecialAction(action.TechId);
            if (special != null)
            {
                CommandEntry entry = new CommandEntry { attacker = attacker, defender = defender, IsSuccess = action.Success };
                special.topEntry = new CommandEntry { attacker = attacker, defender = defender, IsSuccess = action.Success };
                special.topEntry.EntryList.Add(entry);
                foreach (Proto_BattleChar c in action.Summons)
                {
                    special.topEntry.SummonList.Add(new EntryInfo { index = c.Index, name = c.Name, baseimageNo = c.AnimationId, lv = c.Level, hp = c.Hp, maxhp = c.MaxHp, mp = c.Mp, maxmp = c.MaxMp });
                }
                special.SetGlobalTimeScale(Manager<BattleManager>.Instance.BattleTimeScale);
                yield return special.DoAction();
                defender.RoleData.Char.Hp = action.Hp;
                defender.WorldUI?.SetHp(action.Hp, Manager<BattleManager>.Instance.IsPlayerSide(defender.Side));
            }
            else if (defender != null && defender != attacker)
            {
                attacker.CurrentDirection = DirectionExtension.Vector2ToDirection(defender.CurrentPosition - attacker.CurrentPosition);
                attacker.Play(ActionType.Attack);
                attacker.AutoBackToIdle();
                defender.Play(action.Hp > 0 ? ActionType.Damage : ActionType.Dead);
                defender.RoleData.Char.Hp = action.Hp;
                defender.WorldUI?.SetHp(action.Hp, Manager<BattleManager>.Instance.IsPlayerSide(defender.Side));
            }
            yield return new WaitForSeconds(0.5f / Manager<BattleManager>.Instance.BattleTimeScale);
        }
    }

    /// <summary>
    /// The special move a tech plays (its TechConfig action, the tech id being skill × 100 + level): the
    /// shadow clones, the steal or the summon; null for a plain strike.
    /// </summary>
    private static BaseAction SpecialAction(int techId)
    {
        cfg.Skill.TechConfig config = techId > 0 ? Manager<cfg.ConfigManager>.Instance.GetTbTechConfig().Get(techId / 100, techId % 100) : null;
        switch (config?.Action)
        {
            case cfg.SKILLACTION_CONFIG.SHADOW:
                return new ShadowCloneAttack();
            case cfg.SKILLACTION_CONFIG.STEAL:
                return new StealAction();
            case cfg.SKILLACTION_CONFIG.SUMMON:
                return new SummonAction();
        }
        return null;
    }

    private void ClearField()
    {
        BattleCommandRunner.runningStatus = RunningStatus.Stop;
        if (m_Playing != null)
        {
            GameManager.Launcher.StopCoroutine(m_Playing);
            m_Playing = null;
        }
        m_Rounds.Clear();
        foreach (BattleRole role in new List<BattleRole>(BattleRoleContainer.BattleRoleDic.Values))
        {
            role.Dispose();
        }
        BattleRoleContainer.BattleRoleDic.Clear();
        BattleDataHolder.LastUnit = null;
    }
}
