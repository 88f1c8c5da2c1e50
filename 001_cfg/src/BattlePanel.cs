using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle screen, open while a battle runs: the command bar, the side menu, the watch bar with
/// the barrage and the replay controls, with the map's toolbar and sidebar hidden. It turns the
/// command events of the bar into battle commands ({0} of an action that needs a target is the
/// fighter tapped next on the field), asks for the second command of the round (the pet's, or the
/// character's second when no pet fights) and counts the round's seconds down.
/// </summary>
public class BattlePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/battlepanel.prefab";

    public ReferenceCollector collector;
    public Com_BattleOperation m_Com_BattleOperation;
    public Com_BattleMenu m_Com_BattleMenu;
    public Com_BattleWatch m_Com_BattleWatch;
    public Com_BattleReplay m_Com_BattleReplay;
    public Com_BulletPanel m_Com_BulletPanel;

    /// <summary>
    /// The command waiting for its target; null when none.
    /// </summary>
    private string m_TargetCmd;

    /// <summary>
    /// Seconds left of the round, and the part of the current second still to run.
    /// </summary>
    private int m_Countdown;
    private float m_Second;

    public BattlePanel() : base(EUILayer.Low, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Com_BattleOperation = new Com_BattleOperation();
        m_Com_BattleOperation.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_BattleMenu = new Com_BattleMenu();
        m_Com_BattleMenu.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_BattleWatch = new Com_BattleWatch();
        m_Com_BattleWatch.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_BattleReplay = new Com_BattleReplay();
        m_Com_BattleReplay.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_BulletPanel = new Com_BulletPanel();
        m_Com_BulletPanel.InitGeneralObjects(objs[4] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Com_BattleOperation.ClearGeneralObjects();
        m_Com_BattleOperation = null;
        m_Com_BattleMenu.ClearGeneralObjects();
        m_Com_BattleMenu = null;
        m_Com_BattleWatch.ClearGeneralObjects();
        m_Com_BattleWatch = null;
        m_Com_BattleReplay.ClearGeneralObjects();
        m_Com_BattleReplay = null;
        m_Com_BulletPanel.ClearGeneralObjects();
        m_Com_BulletPanel = null;
    }

    /// <summary>
    /// A watched battle shows the watch bar and the barrage, a replay its controls, a fight of the
    /// own characters the command bar.
    /// </summary>
    protected override void OnShow()
    {
        bool watch = BattleDataHolder.battleModeFlag == BATTLE_TYPE.WATCH;
        bool replay = Manager<BattleRelpayManager>.Instance.rePlayBattle;
        m_TargetCmd = null;
        m_Countdown = 0;
        TrustEventHandle(Manager<BattleManager>.Instance.OnEvent.Add(OnEvent));
        if (watch || replay)
        {
            m_Com_BattleOperation.SetEnabled(false);
        }
        else
        {
            m_Com_BattleOperation.SetData(PlayerDataHolder.MainPlayerUid);
            m_Com_BattleOperation.m_Com_BattleAutoFight.SetVisible(Manager<BattleManager>.Instance.IsAutoBattle);
        }
        m_Com_BattleWatch.SetEnabled(watch);
        m_Com_BulletPanel.collector.gameObject.SetActive(watch);
        m_Com_BattleReplay.SetEnabled(replay, true);
        UIManager.GetUIPanel<ToolbarPanel>().SetHide(true);
        UIManager.GetUIPanel<MapSidebarPanel>().SetHide(true);
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        m_TargetCmd = null;
        UIManager.GetUIPanel<ToolbarPanel>().SetHide(false);
        UIManager.GetUIPanel<MapSidebarPanel>().SetHide(false);
    }

    protected override void Update()
    {
        if (m_Countdown > 0)
        {
            m_Second -= Time.deltaTime;
            if (m_Second <= 0f)
            {
                m_Second += 1f;
                Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.COUNTDOWN, m_Countdown - 1);
                if (m_Countdown == 0 && Manager<BattleManager>.Instance.FightProcessFlag != FightProcessFlag.AllEnd)
                {
                    // Time is up: the commands not given count as none, and the bar closes until the round plays.
                    m_TargetCmd = null;
                    Manager<BattleManager>.Instance.FightProcessFlag = FightProcessFlag.AllEnd;
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.BATTLE_RUN, true);
                }
            }
        }
        if (m_Com_BulletPanel.collector.gameObject.activeSelf)
        {
            m_Com_BulletPanel.SpawnBullet();
        }
    }

    private void OnEvent(BATTLE_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case BATTLE_TYPE_EVENT.ROUND:
                m_TargetCmd = null;
                BattleDataHolder.LastUnit?.SelectRole(false);
                BattleDataHolder.LastUnit = null;
                if (BattleDataHolder.CurrentAccount != PlayerDataHolder.MainPlayerUid && m_Com_BattleOperation.collector.gameObject.activeSelf)
                {
                    // The commands of a round start again with the main character's.
                    m_Com_BattleOperation.SetData(PlayerDataHolder.MainPlayerUid);
                }
                break;
            case BATTLE_TYPE_EVENT.COUNTDOWN:
                m_Countdown = (int)obj;
                m_Second = 1f;
                break;
            case BATTLE_TYPE_EVENT.PLAYER_ATTACK_OPERATION:
                WaitTarget("H|{0}", BATTLE_TYPE_EVENT.SHOW_SKILL_PLAYER, obj);
                break;
            case BATTLE_TYPE_EVENT.PLAYER_GUARD_OPERATION:
                SendCommand("G");
                break;
            case BATTLE_TYPE_EVENT.PLAYER_ESCAPE_OPERATION:
                SendCommand("E");
                break;
            case BATTLE_TYPE_EVENT.PLAYER_POS_OPERATION:
                SendCommand("P");
                break;
            case BATTLE_TYPE_EVENT.PLAYER_TECH_OPERATION:
                Proto_TechData tech = (Proto_TechData)obj;
                MagicData magic = null;
                foreach (MagicData data in PlayerDataHolder.GetMagicDatasFromUid(CommandUid).Values)
                {
                    if (data.useFlag == 1 && data.skillId == tech.SkillId)
                    {
                        magic = data;
                    }
                }
                if (magic != null)
                {
                    UseTech("S|" + magic.index + "|" + tech.Index + "|{0}", BATTLE_TYPE_EVENT.SHOW_SKILL_PLAYER, tech);
                }
                break;
            case BATTLE_TYPE_EVENT.PLAYER_PET_TECH_OPERATION:
                Proto_TechData petTech = (Proto_TechData)obj;
                UseTech("W|" + petTech.Index + "|{0}", BATTLE_TYPE_EVENT.SHOW_SKILL_PET, petTech);
                break;
            case BATTLE_TYPE_EVENT.PLAYER_ITEM_OPERATION:
                WaitTarget("I|" + ((ItemData)obj).data.Index + "|{0}", BATTLE_TYPE_EVENT.SHOW_SKILL_ITEM, obj);
                break;
            case BATTLE_TYPE_EVENT.PLAYER_PET_OUT_OPERATION:
                SendCommand("T|" + (int)obj);
                break;
            case BATTLE_TYPE_EVENT.PLAYER_PET_BACK_OPERATION:
                SendCommand("T|-1");
                break;
            case BATTLE_TYPE_EVENT.PLAYER_VARIANT_OPERATION:
                // Transforming (or reverting) comes first in the round and takes no turn: the bar stays up.
                Manager<BattleManager>.Instance.SendBattleCommond("V");
                break;
            case BATTLE_TYPE_EVENT.END_SELECT:
            case BATTLE_TYPE_EVENT.AUTO_OPERATION:
                m_TargetCmd = null;
                break;
        }
    }

    /// <summary>
    /// The character whose commands are entered.
    /// </summary>
    private static string CommandUid
    {
        get { return string.IsNullOrEmpty(BattleDataHolder.CurrentAccount) ? PlayerDataHolder.MainPlayerUid : BattleDataHolder.CurrentAccount; }
    }

    /// <summary>
    /// A tech that names its target (B_TARGET.WHO) waits for it; another goes out at once on the
    /// acting fighter itself.
    /// </summary>
    private void UseTech(string cmd, BATTLE_TYPE_EVENT show, Proto_TechData tech)
    {
        if (((B_TARGET)tech.Target).HasFlag(B_TARGET.WHO))
        {
            WaitTarget(cmd, show, tech);
            return;
        }
        int index = BattleRoleContainer.AccountIndexDic[CommandUid];
        SendCommand(string.Format(cmd, show == BATTLE_TYPE_EVENT.SHOW_SKILL_PET ? index + 5 : index));
    }

    /// <summary>
    /// Shows what is about to be used and waits for the target to be tapped on the field.
    /// </summary>
    private void WaitTarget(string cmd, BATTLE_TYPE_EVENT show, object info)
    {
        m_TargetCmd = cmd;
        Manager<BattleManager>.Instance.OnEvent.Dispatch(show, info);
    }

    /// <summary>
    /// A fighter was tapped: it becomes the target of the waiting command.
    /// </summary>
    public void OnClickRole(BattleRole role)
    {
        if (m_TargetCmd == null || eUIState != EUIState.Open)
        {
            return;
        }
        role.WorldUI?.SelectRole(true);
        SendCommand(string.Format(m_TargetCmd, role.Index));
    }

    /// <summary>
    /// Sends the command, then asks for the next one of the round: the pet's, or the character's
    /// second when no pet fights, then those of the account's next character in the battle; after
    /// the last the bar closes until the round plays.
    /// </summary>
    private void SendCommand(string cmd)
    {
        BattleManager battle = Manager<BattleManager>.Instance;
        m_TargetCmd = null;
        battle.SendBattleCommond(cmd);
        m_Com_BattleOperation.m_Com_UseSkill.SetVisible(false);
        if (!battle.FightProcessFlag.HasFlag(FightProcessFlag.PlayerActionEnd))
        {
            battle.FightProcessFlag |= FightProcessFlag.PlayerActionEnd;
            if (battle.GetBattlePetIndex(false) >= 0)
            {
                battle.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_PET_UI, null);
            }
            else
            {
                battle.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_PLAYER_UI, true);
            }
        }
        else if (NextCommandUid() is string next)
        {
            // The account's next character in the battle gives its commands in turn.
            BattleDataHolder.CurrentAccount = next;
            battle.FightProcessFlag = FightProcessFlag.None;
            m_Com_BattleOperation.SetData(next);
            battle.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_PLAYER_UI, true);
        }
        else
        {
            battle.FightProcessFlag = FightProcessFlag.AllEnd;
            battle.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_PLAYER_UI, false);
        }
    }

    /// <summary>
    /// The own character (controlled beside the main one) whose commands follow those of the one entered: the main
    /// character's come first, then the others' by battle index; null after the last.
    /// </summary>
    private static string NextCommandUid()
    {
        Dictionary<string, int> own = BattleRoleContainer.AccountIndexDic;
        int current = CommandUid == PlayerDataHolder.MainPlayerUid ? -1 : own[CommandUid];
        string next = null;
        foreach (KeyValuePair<string, int> pair in own)
        {
            if (pair.Key != PlayerDataHolder.MainPlayerUid && pair.Value > current && (next == null || pair.Value < own[next]))
            {
                next = pair.Key;
            }
        }
        return next;
    }
}
