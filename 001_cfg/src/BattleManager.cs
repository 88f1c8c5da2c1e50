using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// The client side of a battle: follows the server's battle messages (start, command round,
/// actions, end) and announces them through OnEvent, keeps the fighters and their remembered
/// commands, the auto-battle state, the auto-battle skill configs of each character and the
/// battle switches of the settings, and sends the battle requests (commands, PvP, watching,
/// return after a reconnect, auto configs).
/// </summary>
public class BattleManager : Manager<BattleManager>
{
    private const int ATTACK_SKILL_ID = 73;
    private const int GUARD_SKILL_ID = 74;
    private const int IDLE_SKILL_ID = 170;

    public MEvent<BATTLE_TYPE_EVENT, object> OnEvent;

    /// <summary>
    /// Speed factor of the battle animations; 1 is normal speed.
    /// </summary>
    public float BattleTimeScale = 1f;

    public bool IsAutoBattle;

    /// <summary>
    /// Uid of the character whose auto skills the auto bar shows; empty for the main character.
    /// </summary>
    public string AutoUid = "";

    /// <summary>
    /// Shows HP and MP as numbers over the fighters.
    /// </summary>
    public bool IsShowHPMPDetail;

    /// <summary>
    /// True while the actions of a round play, false while commands are entered.
    /// </summary>
    public bool CmdRunningFlag;

    /// <summary>
    /// Which of the character's and the pet's commands of this round are given.
    /// </summary>
    public FightProcessFlag FightProcessFlag;

    /// <summary>
    /// The fighters of the current round with their remembered commands.
    /// </summary>
    public List<Proto_BattleChar> BattleChars;

    /// <summary>
    /// True for a character that may not use magic or items this round, by uid.
    /// </summary>
    public Dictionary<string, bool> PlayerActionMagics;

    /// <summary>
    /// Auto-battle configs by uid: Config holds the character's first and second action, Pets
    /// those of each pet.
    /// </summary>
    public Dictionary<string, Proto_PlayerBattleConfig> PlayerAutoConfigs;

    /// <summary>
    /// Settings (kept in PlayerPrefs by the settings panel): stop auto battle when a level 1 pet
    /// appears or a boss is met; fight bosses on auto; stop auto battle when a member leaves.
    /// </summary>
    public bool LevelOnePetStop;
    public bool BossFightStop;
    public bool SettingAutoBattle;
    public bool DropOutAutoBattle;

    private int m_PlayerSide;
    private MEventHandle m_SelfEvent;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<BATTLE_TYPE_EVENT, object>.Create();
        BattleChars = new List<Proto_BattleChar>();
        PlayerActionMagics = new Dictionary<string, bool>();
        PlayerAutoConfigs = new Dictionary<string, Proto_PlayerBattleConfig>();
        LevelOnePetStop = PlayerPrefs.GetInt("StopLevelOne", 0) == 1;
        BossFightStop = PlayerPrefs.GetInt("StopFightBoss", 0) == 1;
        SettingAutoBattle = PlayerPrefs.GetInt("SettingAutoBattle", 0) == 1;
        DropOutAutoBattle = PlayerPrefs.GetInt("DropOutAutoBattle", 0) == 1;
        m_SelfEvent = OnEvent.Add(OnBattleEvent);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_BATTLE_FUNC, OnBattleCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_BATTLE_CONFIG_FUNC, OnBattleConfigCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_BATTLE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_BATTLE_CONFIG_FUNC);
        OnEvent.Remove(m_SelfEvent);
        m_SelfEvent = null;
        OnEvent.Destroy();
        OnEvent = null;
        BattleChars = null;
        PlayerActionMagics = null;
        PlayerAutoConfigs = null;
    }

    public void BattleLog(string msg)
    {
        if (GameManager.IsMsgLog)
        {
            Log.Debug("[Battle] " + msg, false);
        }
    }

    public bool IsPlayerSide(int side)
    {
        return side == m_PlayerSide;
    }

    /// <summary>
    /// Battle index of the pet of the main character (isMain) or of the character whose command
    /// is entered; -1 when it has no pet in the fight.
    /// </summary>
    public int GetBattlePetIndex(bool isMain)
    {
        string uid = isMain ? PlayerDataHolder.MainPlayerUid : BattleDataHolder.CurrentAccount;
        foreach (Proto_BattleChar battleChar in BattleChars)
        {
            if (battleChar.IsPet && battleChar.Uid == uid)
            {
                return battleChar.Index;
            }
        }
        return -1;
    }

    /// <summary>
    /// 0 when the auto slot (0 first, 1 second) acts for the character, 1 when it acts for the
    /// pet: a riding character fights with its pet's skills, and the second action of a
    /// character with a battle pet is the pet's.
    /// </summary>
    public int GetAutoSkillType(string uid, int slot)
    {
        if (BattleRoleContainer.CheckRide(uid))
        {
            return 1;
        }
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(uid);
        return slot == 1 && player != null && player.battlePetID > -1 ? 1 : 0;
    }

    /// <summary>
    /// The auto config of the character's action index (kind 0) or of slot of pet index (kind 1);
    /// missing configs start as attack for the character and the first skill for a pet.
    /// </summary>
    public Proto_BattleConfig GetAutoConfig(string uid, int kind, int index, int slot)
    {
        if (kind == 0)
        {
            return GetPlayerConfigs(uid).Config[index];
        }
        return GetPetConfigs(uid, index).Config[slot];
    }

    /// <summary>
    /// The skill a config stands for: of the character (kind 0) or of its battle pet (kind 1);
    /// null when none.
    /// </summary>
    public Proto_TechData GetSkill(string uid, int slot, int kind, Proto_BattleConfig config)
    {
        if (config == null)
        {
            return null;
        }
        switch (config.Type)
        {
            case 1:
                return NewTech(ATTACK_SKILL_ID, "攻击", "能以普通物理攻击给与打击");
            case 2:
                return NewTech(GUARD_SKILL_ID, "防御", "能防守来自物理攻击的打击");
            case 3:
                if (kind == 0)
                {
                    Dictionary<int, MagicData> magics = PlayerDataHolder.GetMagicDatasFromUid(uid);
                    return magics.TryGetValue(config.Skillindex, out MagicData magic) && config.Techindex < magic.techs.Length ? magic.techs[config.Techindex] : null;
                }
                PlayerData player = PlayerDataHolder.GetPlayerFromUid(uid);
                List<PetData> pets = PlayerDataHolder.GetPetDatasFromUid(uid);
                if (player == null || player.battlePetID < 0 || player.battlePetID >= pets.Count || pets[player.battlePetID] == null)
                {
                    return null;
                }
                var skills = pets[player.battlePetID].data.PetSkills;
                return config.Techindex < skills.Count ? skills[config.Techindex] : null;
            case 4:
                Proto_TechData idle = NewTech(IDLE_SKILL_ID, "待机", "什么都不做");
                idle.TechId = -1;
                idle.Index = -1;
                return idle;
        }
        return null;
    }

    /// <summary>
    /// Sends the auto configs of the character (kind 0) or of pet index (kind 1).
    /// </summary>
    public void SendBattleConfig(string uid, int kind, int index)
    {
        Proto_CS_BattleConfig proto = new Proto_CS_BattleConfig();
        proto.Kind = kind;
        proto.Index = index;
        proto.Config.AddRange(kind == 0 ? GetPlayerConfigs(uid).Config : GetPetConfigs(uid, index).Config);
        proto.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BATTLE_CONFIG_FUNC, proto);
    }

    /// <summary>
    /// Sends a battle command of the character whose command is entered ("U" leaves a watched
    /// battle).
    /// </summary>
    public void SendBattleCommond(string cmd)
    {
        string uid = string.IsNullOrEmpty(BattleDataHolder.CurrentAccount) ? PlayerDataHolder.MainPlayerUid : BattleDataHolder.CurrentAccount;
        SendBattle("命令", cmd, "", uid);
    }

    /// <summary>
    /// Challenges player uid to a PvP fight.
    /// </summary>
    public void SendCreatePvp(string uid)
    {
        SendBattle("PK", "", uid, PlayerDataHolder.MainPlayerUid);
    }

    /// <summary>
    /// Watches the battle player uid is in.
    /// </summary>
    public void SendLookBattle(string uid)
    {
        SendBattle("观战", "", uid, PlayerDataHolder.MainPlayerUid);
    }

    /// <summary>
    /// After a reconnect's map load, asks to be put back into the battle that was running.
    /// </summary>
    public void SendReturnBattle()
    {
        if (!BattleDataHolder.IsReConnectFlag)
        {
            return;
        }
        BattleDataHolder.IsReConnectFlag = false;
        if (BattleDataHolder.BattleIndex >= 0)
        {
            SendBattle("返回战斗", "", "", PlayerDataHolder.MainPlayerUid);
        }
    }

    /// <summary>
    /// Runs one battle message, from the server or from a replay.
    /// </summary>
    internal void PlayBattleData(byte[] data)
    {
        Proto_SC_Battle msg = NetManager.ReadMsg<Proto_SC_Battle>(data);
        switch (msg.Type)
        {
            case "开始":
                BattleDataHolder.IsInBattle = true;
                BattleDataHolder.BattleIndex = msg.BattleIndex;
                BattleDataHolder.battleModeFlag = (BATTLE_TYPE)msg.Mode;
                m_PlayerSide = msg.Side;
                BattleTimeScale = msg.Speed > 0 ? msg.Speed / 100f : 1f;
                FightProcessFlag = FightProcessFlag.None;
                CmdRunningFlag = false;
                BattleChars.Clear();
                BattleChars.AddRange(msg.Chars);
                SingletonExt<EventCenter>.Instance.EnterBattle.Dispatch();
                OnEvent.Dispatch(BATTLE_TYPE_EVENT.ENTER_BATTEL, msg);
                OnEvent.Dispatch(BATTLE_TYPE_EVENT.TIME_SCALE, BattleTimeScale);
                break;
            case "回合":
                OnRound(msg);
                break;
            case "动作":
                CmdRunningFlag = true;
                OnEvent.Dispatch(BATTLE_TYPE_EVENT.BATTLE_RUN, true);
                OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_ROUND, msg);
                break;
            case "结束":
                EndBattle();
                break;
        }
    }

    /// <summary>
    /// A command round: the fighters are refreshed, the countdown starts, and either the auto
    /// command goes out or the command panel opens.
    /// </summary>
    private void OnRound(Proto_SC_Battle msg)
    {
        BattleChars.Clear();
        BattleChars.AddRange(msg.Chars);
        PlayerActionMagics.Clear();
        bool stopAuto = false;
        foreach (Proto_BattleChar battleChar in BattleChars)
        {
            if (!battleChar.IsPet && !string.IsNullOrEmpty(battleChar.Uid))
            {
                PlayerActionMagics[battleChar.Uid] = battleChar.MagicLock;
            }
            if (!battleChar.IsPet && battleChar.Uid == PlayerDataHolder.MainPlayerUid)
            {
                BattleDataHolder.CanVariant = battleChar.Variant;
                BattleDataHolder.m_HasSendVariantCmd = false;
            }
            if (LevelOnePetStop && battleChar.Side != m_PlayerSide && battleChar.Level == 1)
            {
                stopAuto = true;
            }
        }
        if (BossFightStop && msg.Boss)
        {
            stopAuto = true;
        }
        if (IsAutoBattle && stopAuto)
        {
            IsAutoBattle = false;
            OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_AUTO_UI, false);
        }
        FightProcessFlag = FightProcessFlag.None;
        CmdRunningFlag = false;
        OnEvent.Dispatch(BATTLE_TYPE_EVENT.ROUND, msg.Round);
        OnEvent.Dispatch(BATTLE_TYPE_EVENT.BATTLE_RUN, false);
        OnEvent.Dispatch(BATTLE_TYPE_EVENT.COUNTDOWN, msg.Time);
        if (BattleDataHolder.battleModeFlag == BATTLE_TYPE.WATCH || Manager<BattleRelpayManager>.Instance.rePlayBattle)
        {
            return;
        }
        if (IsAutoBattle)
        {
            SendBattle("自动", "", "", PlayerDataHolder.MainPlayerUid);
        }
        else
        {
            BattleDataHolder.CurrentAccount = PlayerDataHolder.MainPlayerUid;
            OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_PLAYER_UI, true);
        }
    }

    private void EndBattle()
    {
        if (!BattleDataHolder.IsInBattle)
        {
            return;
        }
        GameManagerHotfix.instance.battleProcesser?.ForceExitBattle();
        m_Waiting.Clear();
        BattleDataHolder.BattleIndex = -1;
        BattleDataHolder.battleModeFlag = BATTLE_TYPE.NONE;
        CmdRunningFlag = false;
        FightProcessFlag = FightProcessFlag.None;
        BattleChars.Clear();
        OnEvent.Dispatch(BATTLE_TYPE_EVENT.OUT_BATTEL, null);
    }

    private void OnBattleEvent(BATTLE_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case BATTLE_TYPE_EVENT.AUTO_OPERATION:
                IsAutoBattle = (bool)obj;
                OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_AUTO_UI, IsAutoBattle);
                if (IsAutoBattle && BattleDataHolder.IsInBattle && !CmdRunningFlag)
                {
                    SendBattle("自动", "", "", PlayerDataHolder.MainPlayerUid);
                }
                break;
            case BATTLE_TYPE_EVENT.FORCE_EXIT:
                Manager<BattleRelpayManager>.Instance.rePlayBattle = false;
                EndBattle();
                break;
        }
    }

    /// <summary>
    /// Battle messages that came while the actions of a round play: the next round (or the end) follows
    /// once they have played (RoundPlayed).
    /// </summary>
    private readonly Queue<byte[]> m_Waiting = new Queue<byte[]>();

    private void OnBattleCallback(byte[] data)
    {
        Manager<BattleRelpayManager>.Instance.Record(data);
        if (CmdRunningFlag)
        {
            m_Waiting.Enqueue(data);
            return;
        }
        PlayBattleData(data);
    }

    /// <summary>
    /// The field has played the actions of the round: the messages that waited for them run.
    /// </summary>
    public void RoundPlayed()
    {
        CmdRunningFlag = false;
        while (!CmdRunningFlag && m_Waiting.Count > 0)
        {
            PlayBattleData(m_Waiting.Dequeue());
        }
    }

    private void OnBattleConfigCallback(byte[] data)
    {
        Proto_PlayerBattleConfig msg = NetManager.ReadMsg<Proto_PlayerBattleConfig>(data);
        PlayerAutoConfigs[msg.Uid] = msg;
        OnEvent.Dispatch(BATTLE_TYPE_EVENT.SETTING_AUTO_SWITCH, null);
    }

    private void SendBattle(string type, string cmd, string target, string uid)
    {
        Proto_CS_Battle proto = new Proto_CS_Battle();
        proto.Type = type;
        proto.Cmd = cmd;
        proto.Uid = target;
        proto.BattleIndex = BattleDataHolder.BattleIndex;
        proto.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BATTLE_FUNC, proto);
    }

    private Proto_PlayerBattleConfig GetPlayerConfigs(string uid)
    {
        if (!PlayerAutoConfigs.TryGetValue(uid, out Proto_PlayerBattleConfig configs))
        {
            configs = new Proto_PlayerBattleConfig();
            configs.Uid = uid;
            PlayerAutoConfigs[uid] = configs;
        }
        while (configs.Config.Count < 2)
        {
            configs.Config.Add(new Proto_BattleConfig() { Type = 1 });
        }
        return configs;
    }

    private Proto_PetBattleConfig GetPetConfigs(string uid, int petIndex)
    {
        Proto_PlayerBattleConfig configs = GetPlayerConfigs(uid);
        Proto_PetBattleConfig pet = null;
        foreach (Proto_PetBattleConfig item in configs.Pets)
        {
            if (item.PetIndex == petIndex)
            {
                pet = item;
                break;
            }
        }
        if (pet == null)
        {
            pet = new Proto_PetBattleConfig() { PetIndex = petIndex };
            configs.Pets.Add(pet);
        }
        while (pet.Config.Count < 2)
        {
            pet.Config.Add(new Proto_BattleConfig() { Type = 3 });
        }
        return pet;
    }

    private static Proto_TechData NewTech(int skillId, string name, string memo)
    {
        Proto_TechData tech = new Proto_TechData();
        tech.Use = true;
        tech.TechId = skillId * 100;
        tech.SkillId = skillId;
        tech.Name = name;
        tech.Memo = memo;
        return tech;
    }
}
