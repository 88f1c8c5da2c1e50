/*
 * Keeps the client's pet state for each character uid in step with server messages, and builds the
 * pet requests sent back. OnInit registers ten protocol handlers and fills two caches from config
 * tables: enemy configs grouped by tribe in petBookData, and one MagicData per bond skill entry in
 * SolderAllMagic. OnDestroy removes the handlers and clears those caches. Incoming messages take
 * one of four paths: they patch PetData held by PlayerDataHolder and call RefreshData; they store
 * bond records in petBondData and rebuild the per-uid SolderMagicDataDic; they open
 * PetSelectPanel, whose choice is sent back on the same protocol; or they go straight to listeners
 * through OnEvent. The Send methods each fill one request message for NetManager, and the
 * remaining helpers turn pet values into icons, words and point totals.
 */
using System.Collections.Generic;
using cfg;
using cfg.Pet;
using cfg.Skill;
using Hotfix.Core;

/// <summary>
/// 宠物管理
/// </summary>
public class PetManager : Manager<PetManager>
{
    /// <summary>
    /// Created in OnInit and destroyed and nulled in OnDestroy. The reset, point, mutation, bond
    /// and book handlers dispatch their decoded messages through it, so listeners can only
    /// subscribe between those two calls.
    /// </summary>
    public MEvent<PET_TYPE_EVENT, object> OnEvent;
    /// <summary>
    /// 宠物详细
    /// </summary>
    public Proto_PetInfo PointerPetData = null;

    /// <summary>
    /// 宠物技能详细信息
    /// </summary>
    public Proto_TechData PointerSkillPetData = null;

    /// <summary>
    /// 史书数据
    /// </summary>
    public Dictionary<int, List<EnemyCommBaseConfig>> petBookData;
    /// <summary>
    /// 敌人Data
    /// </summary>
    private Dictionary<int, EnemyCommBaseConfig> enemyData;

    /// <summary>
    /// 敌人数据
    /// </summary>
    public Dictionary<int, EnemyCommBaseConfig> EnemyData
    {
        get
        {
            // Filled on first read with a new dictionary holding the table's entries, so adding or
            // removing keys here leaves the table's DataMap unchanged. Later reads return the same
            // cached dictionary.
            if (enemyData == null)
            {
                enemyData = new Dictionary<int, EnemyCommBaseConfig>(ConfigManager.Instance.GetTbCommEnemyBaseConfig().DataMap);
            }
            return enemyData;
        }
    }
    /// <summary>
    /// 宠物羁绊技能配置数据
    /// </summary>
    private List<PetBondSkillConfig> bondSkillData;
    /// <summary>
    /// 宠物羁绊技能数据
    /// </summary>
    public List<PetBondSkillConfig> BondSkillData
    {
        get
        {
            // Loaded on first read and then reused. SetAllSolerMagicData reads it during OnInit,
            // so it is normally loaded before any outside caller reaches it.
            if (bondSkillData == null)
            {
                bondSkillData = ConfigManager.Instance.GetTbPetBondSkillConfig().DataList;
            }
            return bondSkillData;
        }
    }

    /// <summary>
    /// Holds one bond record per character uid. Only a "总体数据" message adds a key; the add and
    /// remove messages patch a record that already exists.
    /// </summary>
    private Dictionary<string, Proto_SC_PetBond> petBondData;

    /// <summary>
    /// For each uid, maps bond config Id to the MagicData entries taken from SolderAllMagic for
    /// that uid's current bond skills. RefreshSolderMagicData rebuilds each inner map as a whole.
    /// </summary>
    public Dictionary<string, Dictionary<int, MagicData>> SolderMagicDataDic;

    /// <summary>
    /// Maps every bond skill config Id to its MagicData. SetAllSolerMagicData fills it during
    /// OnInit, and the per-uid maps in SolderMagicDataDic pick their entries from it.
    /// </summary>
    public Dictionary<int, MagicData> SolderAllMagic;

    /// <summary>
    /// 通过uid宠物羁绊数据
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public Proto_SC_PetBond GetPetBondDataByUid(string uid)
    {
        Proto_SC_PetBond bondData;
        // Returns null for a uid that has no stored record yet. OnPetBondCallbanck checks for that
        // null before it rebuilds the uid's skill cache.
        if (petBondData.TryGetValue(uid, out bondData))
        {
            return bondData;
        }
        return null;
    }

    private Dictionary<int, PetAdvAttrAListConfig> petPresonality;
    /// <summary>
    /// 宠物个性数据
    /// </summary>
    public Dictionary<int, PetAdvAttrAListConfig> PetPresonality
    {
        get
        {
            if (petPresonality == null)
            {
                // Loaded on first read and cached for later reads.
                petPresonality = ConfigManager.Instance.GetTbPetAdvAttrAListConfig().DataMap;
            }
            return petPresonality;
        }
    }

    /// <summary>
    /// 宠物潜在配置
    /// </summary>
    public List<PetPotentialAttrConfig> PotentialConfigList;

    protected override void OnInit()
    {
        base.OnInit();
        // Created before the handlers below are registered, because several of those handlers
        // dispatch through it.
        OnEvent = MEvent<PET_TYPE_EVENT, object>.Create();

        // Each protocol gets exactly one handler here, and OnDestroy unregisters the same ten. A
        // protocol added here needs a matching Unregister there.
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PETBOOK_FUNC, OnPetBookCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_UPDATE_PET_FUNC, OnUpdatePetCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PET_TECH_FUNC, OnPetTechCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PET_RESET_FUNC, OnPetResetCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PET_POINT_FUNC, OnPetPointCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC, OnPetUpStarCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PET_Mutation_FUNC, OnPetMutationCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_PETBOND_FUNC, OnPetBondCallbanck);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_SELECT_PET_WINDOWS_FUNC, OnPetSelectWindowsCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_CODE_PET_WINDOWS_FUNC, OnPetRecycleCallback);

        // These dictionaries must exist before the steps below run: SetAllSolerMagicData adds into
        // SolderAllMagic, and the bond handlers read petBondData.
        SolderAllMagic = new Dictionary<int, MagicData>();
        petBondData = new Dictionary<string, Proto_SC_PetBond>();
        SolderMagicDataDic = new Dictionary<string, Dictionary<int, MagicData>>();

        PotentialConfigList = new List<PetPotentialAttrConfig>(ConfigManager.Instance.GetTbPetPotentialAttrConfig().DataList);
        InitPetBookData();
        // Runs after SolderAllMagic is created. If it were called a second time without clearing
        // that dictionary, Dictionary.Add would throw on the repeated Ids.
        SetAllSolerMagicData();
    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PETBOOK_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_UPDATE_PET_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PET_TECH_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PET_RESET_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PET_POINT_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PET_Mutation_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_PETBOND_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_SELECT_PET_WINDOWS_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_CODE_PET_WINDOWS_FUNC);

        OnEvent.Destroy();
        OnEvent = null;

        if (PointerPetData != null)
        {
            PointerPetData = null;
        }
        if (PointerSkillPetData != null)
        {
            PointerSkillPetData = null;
        }

        // petBookData is only created by InitPetBookData in OnInit, so this teardown needs OnInit
        // to have run. The inner lists are emptied before the outer dictionary.
        foreach (List<EnemyCommBaseConfig> list in petBookData.Values)
        {
            list.Clear();
        }
        petBookData.Clear();
        petBookData = null;

        // Both magic caches end up null, and GetSolderMagicData and RefreshSolderMagicData read
        // them without null checks. Neither may run after OnDestroy.
        SolderAllMagic.Clear();
        SolderAllMagic = null;

        SolderMagicDataDic.Clear();
        SolderMagicDataDic = null;

        // PotentialConfigList is a copy of the config table's list, so clearing it leaves the
        // table's own list untouched.
        PotentialConfigList.Clear();
        PotentialConfigList = null;
    }


    /// <summary>
    /// Nothing is reset here, so bond records, magic caches and pet book lists survive a disconnect
    /// until OnDestroy.
    /// </summary>
    protected override void OnDisConnect()
    {
    }

    /// <summary>
    /// 选择弹窗
    /// </summary>
    /// <param name="data"></param>
    private void OnPetSelectWindowsCallback(byte[] data)
    {
        // The server sends the selectable slot indices in msg.List, and the panel lists them for
        // msg.KUid. The chosen index goes back on the same protocol, carrying the server's Type
        // and KUid unchanged.
        var msg = NetManager.ReadMsg<Proto_SC_PetSelectWindows>(data, null);
        PetSelectPanel comPanel = UIManager.GetUIPanel<PetSelectPanel>();
        List<int> petIndex = new List<int>(msg.List);
        comPanel.Open(msg.KUid, (index) =>
        {
            Proto_CS_PetSelectWindows cs = new Proto_CS_PetSelectWindows();
            cs.Type = msg.Type;
            cs.PetIndex = index;
            cs.KUid = msg.KUid;
            NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_SELECT_PET_WINDOWS_FUNC, cs);
        }, petIndex);
    }

    /// <summary>
    /// 获取魔法数据
    /// </summary>
    /// <param name="kuid"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public MagicData GetSolderMagicData(string kuid, int index)
    {
        // The index picks a position in this uid's bond skill list, and that skill value is then
        // used as a key of the config map.
        List<int> bondSkill = new List<int>(GetPetBondDataByUid(kuid).Skill);
        // Two lookups here can throw. The DataMap indexer throws KeyNotFoundException if the
        // stored skill value is not a bond config key, and bondSkill[index] throws
        // ArgumentOutOfRangeException when index is outside the uid's skill list.
        int configId = ConfigManager.Instance.GetTbPetBondSkillConfig().DataMap[bondSkill[index]].Id;
        MagicData magicData;
        // The lookup uses SolderAllMagic, not the per-uid SolderMagicDataDic. Null is returned
        // only when SetAllSolerMagicData never loaded that config Id.
        if (SolderAllMagic.TryGetValue(configId, out magicData))
        {
            return magicData;
        }
        return null;
    }

    /// <summary>
    /// 洗点回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPetResetCallback(byte[] data)
    {
        Proto_SC_PetReset msg = NetManager.ReadMsg<Proto_SC_PetReset>(data, null);
        string type = msg.Type;
        // Only the two Type strings below raise an event. A message with any other Type is decoded
        // and then dropped.
        switch (type)
        {
            case "替换洗档":
                OnEvent.Dispatch(PET_TYPE_EVENT.REPLACE, msg);
                break;
            case "宠物洗档":
                OnEvent.Dispatch(PET_TYPE_EVENT.RESET_FILE, msg);
                break;
        }
    }

    /// <summary>
    /// 加点回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPetPointCallback(byte[] data)
    {
        Proto_SC_PetPoint msg = NetManager.ReadMsg<Proto_SC_PetPoint>(data, null);
        string type = msg.Type;
        // Replies to both SendResetPoint and SendPetHeadExchange arrive on this protocol. Only
        // "加点" and "重置BP" are dispatched, so a reply with any other Type raises no event.
        switch (type)
        {
            case "加点":
                OnEvent.Dispatch(PET_TYPE_EVENT.BP_ADD, msg);
                break;
            case "重置BP":
                OnEvent.Dispatch(PET_TYPE_EVENT.BP_RESET, msg);
                break;
        }
    }

    /// <summary>
    /// 宠物技能回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPetTechCallback(byte[] data)
    {
        Proto_SC_PetTech msg = NetManager.ReadMsg<Proto_SC_PetTech>(data, null);
        // Petindex is used directly as the list position, with no range check.
        PetData petData = PlayerDataHolder.GetPetDatasFromUid(msg.KUid)[msg.Petindex];
        // The pet's whole skill list is replaced by the message's list rather than merged, so a
        // skill missing from msg.Skills is removed.
        petData.data.PetSkills.Clear();
        petData.data.PetSkills.AddRange(msg.Skills);
        // Raised once, after the list is fully replaced, so listeners never see a half-updated
        // skill list.
        PlayerDataHolder.RefreshData(DataRefreshType.PetSkill, msg.KUid);
    }

    /// <summary>
    /// 宠升星
    /// </summary>
    /// <param name="data"></param>
    private void OnPetUpStarCallback(byte[] data)
    {
        Proto_SC_PetUpStar msg = NetManager.ReadMsg<Proto_SC_PetUpStar>(data, null);
        PetSelectPanel comPanel = UIManager.GetUIPanel<PetSelectPanel>();
        List<int> petIndex = new List<int>(msg.List);
        // Uses the same PetSelectPanel flow as the selection window. The chosen slot is sent back
        // as a "宠物升星" request for msg.KUid.
        comPanel.Open(msg.KUid, (index) =>
        {
            Proto_CS_PetUpStar cs = new Proto_CS_PetUpStar();
            cs.Type = "宠物升星";
            cs.Index = index;
            cs.KUid = msg.KUid;
            NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC, cs);
        }, petIndex);
    }

    /// <summary>
    /// 宠物变异
    /// </summary>
    /// <param name="data"></param>
    private void OnPetMutationCallback(byte[] data)
    {
        Proto_SC_PetMutation msg = NetManager.ReadMsg<Proto_SC_PetMutation>(data, null);
        // Only "变异列表" opens the picker, which then sends "宠物变异" for the chosen slot. "面板宠物变异" goes
        // to OnEvent as RESETMUTATION, and any other Type does nothing.
        if (msg.Type == "变异列表")
        {
            PetSelectPanel comPanel = UIManager.GetUIPanel<PetSelectPanel>();
            List<int> petIndex = new List<int>(msg.List);
            comPanel.Open(msg.KUid, (index) =>
            {
                Proto_CS_PetMutation cs = new Proto_CS_PetMutation();
                cs.Type = "宠物变异";
                cs.Index = index;
                cs.KUid = msg.KUid;
                NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_Mutation_FUNC, cs);
            }, petIndex);
        }
        else if (msg.Type == "面板宠物变异")
        {
            OnEvent.Dispatch(PET_TYPE_EVENT.RESETMUTATION, msg);
        }
    }

    /// <summary>
    /// 宠物羁绊
    /// </summary>
    /// <param name="data"></param>
    private void OnPetBondCallbanck(byte[] data)
    {
        Proto_SC_PetBond msg = NetManager.ReadMsg<Proto_SC_PetBond>(data, null);
        // A "总体数据" message replaces the uid's whole record with the server's full state. "提交宠物"
        // and "卸下宠物" only patch an existing record, setting Have to true or false.
        if (msg.Type == "总体数据")
        {
            if (petBondData.ContainsKey(msg.KUid))
            {
                petBondData[msg.KUid] = msg;
            }
            else
            {
                petBondData.Add(msg.KUid, msg);
            }
        }
        else if (msg.Type == "提交宠物")
        {
            SetPetBondData(msg, true);
        }
        else if (msg.Type == "卸下宠物")
        {
            SetPetBondData(msg, false);
        }
        // The skill cache is rebuilt after every bond message type for a uid that has a stored
        // bond record; an add or remove that arrives before the full data skips the rebuild.
        if (GetPetBondDataByUid(msg.KUid) != null)
        {
            RefreshSolderMagicData(msg.KUid);
        }
        // The event fires for every Type, after any cache rebuild, so listeners that read
        // SolderMagicDataDic already see the new skills.
        OnEvent.Dispatch(PET_TYPE_EVENT.PET_SOLDER, msg);
    }

    /// <summary>
    /// 设置宠物羁绊数据
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="isHave"></param>
    private void SetPetBondData(Proto_SC_PetBond msg, bool isHave)
    {
        Proto_SC_PetBond petBondData;
        // A patch for a uid with no stored record is ignored.
        if (this.petBondData.TryGetValue(msg.KUid, out petBondData))
        {
            // Every pet entry with a matching PetId, in any book, gets the new Have value. The
            // stored record object is edited in place.
            foreach (Proto_PetBond_Book book in petBondData.Data)
            {
                foreach (Proto_PetBond_Pet pet in book.Pet)
                {
                    if (pet.PetId == msg.PetId)
                    {
                        pet.Have = isHave;
                    }
                }
            }
            // After these steps the stored Skill list holds exactly msg.Skill, in order. For
            // example, stored [4,7] with msg [9] ends as [9], and a null or empty msg.Skill leaves
            // it empty.
            petBondData.Skill.Clear();
            if (msg.Skill != null && msg.Skill.Count > 0)
            {
                for (int i = 0; i < msg.Skill.Count; i++)
                {
                    if (petBondData.Skill.Count > i)
                    {
                        petBondData.Skill[i] = msg.Skill[i];
                    }
                    else
                    {
                        petBondData.Skill.Add(msg.Skill[i]);
                    }
                }
            }
            // Attr is replaced in the same way. Stored keys missing from msg.Attr are dropped, and
            // a null or empty msg.Attr leaves it empty.
            petBondData.Attr.Clear();
            if (msg.Attr != null && msg.Attr.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in msg.Attr)
                {
                    if (petBondData.Attr.ContainsKey(item.Key))
                    {
                        petBondData.Attr[item.Key] = item.Value;
                    }
                    else
                    {
                        petBondData.Attr.Add(item.Key, item.Value);
                    }
                }
            }
            this.petBondData[msg.KUid] = petBondData;
        }
    }

    /// <summary>
    /// 回复所有宠物羁绊信息
    /// </summary>
    /// <param name="kuid"></param>
    /// <param name="type"></param>
    /// <param name="index"></param>
    public void SendPetBond(string kuid, string type, int index = 0, int Id = 0)
    {
        // PetIndex and PetId default to 0 when the caller passes only a type. Replies come back
        // through OnPetBondCallbanck.
        Proto_CS_PetBond data = new Proto_CS_PetBond();
        data.KUid = kuid;
        data.Type = type;
        data.PetId = Id;
        data.PetIndex = index;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PETBOND_FUNC, data);
    }

    /// <summary>
    /// 宠物数据更新
    /// 单个宠物的所有属性更新
    /// </summary>
    /// <param name="data"></param>
    private void OnUpdatePetCallback(byte[] data)
    {
        Proto_SC_UpdatePet msg = NetManager.ReadMsg<Proto_SC_UpdatePet>(data, null);

        int index = msg.Index;
        // Only slots 0 to 4 are accepted, the same five slots that ChangePetStatus and
        // SendPetOperation use. An index such as 5 or -1 returns before any lookup.
        if (index >= 5 || index < 0)
        {
            return;
        }

        // Both lookups must succeed for msg.KUid, and the pet list must hold at least index + 1
        // entries.
        PetData petData = PlayerDataHolder.GetPetDatasFromUid(msg.KUid)[index];
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(msg.KUid);

        // A false Useflg marks the slot empty and zeroes its battle status. battlePetID is cleared
        // when it pointed at this slot: for example, battlePetID 2 with index 2 becomes -1. Only
        // one refresh is raised before returning.
        if (!msg.Useflg)
        {
            petData.useFlag = 0;
            petData.data.DepartureBattleStatus = 0;
            if (player.battlePetID == index)
            {
                player.battlePetID = -1;
            }
            PlayerDataHolder.RefreshData(DataRefreshType.PetData, msg.KUid);
            return;
        }
        // Each entry carries a Type and a whole Pet, but only the field named by Type is copied;
        // the rest of that Pet is ignored. An unknown Type copies nothing but still triggers the
        // refresh at the end of the loop body.
        petData.useFlag = 1;
        petData.data.Index = index;
        for (int i = 0; i < msg.Pets.Count; i++)
        {
            Proto_PetData proto_PetData = msg.Pets[i];
            switch (proto_PetData.Type)
            {
                case PROTO_PET_TYPE.PROTO_PET_TYPE_ID:
                    petData.data.Id = proto_PetData.Pet.Id;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_ANIMATIONDATAID:
                    petData.data.AnimationDataID = proto_PetData.Pet.AnimationDataID;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_TRIBE:
                    petData.data.Tribe = proto_PetData.Pet.Tribe;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_HP:
                    petData.data.Hp = proto_PetData.Pet.Hp;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXHP:
                    petData.data.MaxHp = proto_PetData.Pet.MaxHp;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MP:
                    petData.data.Mp = proto_PetData.Pet.Mp;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXMP:
                    petData.data.MaxMp = proto_PetData.Pet.MaxMp;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_EXP:
                    petData.data.Exp = proto_PetData.Pet.Exp;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXEXP:
                    petData.data.MaxExp = proto_PetData.Pet.MaxExp;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_LEVEL:
                    petData.data.Level = proto_PetData.Pet.Level;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_ATTACKPOWER:
                    petData.data.AttackPower = proto_PetData.Pet.AttackPower;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_DEFENCEPOWER:
                    petData.data.DefencePower = proto_PetData.Pet.DefencePower;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_AGILITY:
                    petData.data.Agility = proto_PetData.Pet.Agility;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAGICPOWER:
                    petData.data.MagicPower = proto_PetData.Pet.MagicPower;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_RECOVERY:
                    petData.data.Recovery = proto_PetData.Pet.Recovery;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_AI:
                    petData.data.Ai = proto_PetData.Pet.Ai;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_EARTH:
                    petData.data.Earth = proto_PetData.Pet.Earth;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_WATER:
                    petData.data.Water = proto_PetData.Pet.Water;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_FIRE:
                    petData.data.Fire = proto_PetData.Pet.Fire;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_WIND:
                    petData.data.Wind = proto_PetData.Pet.Wind;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXSKILL:
                    // The MAXSKILL entry writes the Slot field.
                    petData.data.Slot = proto_PetData.Pet.Slot;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_HASCHANGEDNAME:
                    petData.data.HasChangedName = proto_PetData.Pet.HasChangedName;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NAME:
                    petData.data.Name = proto_PetData.Pet.Name;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_FREENAME:
                    petData.data.FreeName = proto_PetData.Pet.FreeName;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_DEPARTUREBATTLESTATUS:
                    // battlePetID follows this slot: it is cleared if it pointed here and the new
                    // status is not FIGHT, and set to this index when the status is FIGHT.
                    // Example: battlePetID 3 and slot 1 gets FIGHT, so battlePetID becomes 1,
                    // while slot 3 keeps its stored status.
                    petData.data.DepartureBattleStatus = proto_PetData.Pet.DepartureBattleStatus;
                    if (player.battlePetID == index && petData.data.DepartureBattleStatus != (int)CHAR_PET_BATTLE.FIGHT)
                    {
                        player.battlePetID = -1;
                    }
                    if (petData.data.DepartureBattleStatus == (int)CHAR_PET_BATTLE.FIGHT)
                    {
                        player.battlePetID = (short)index;
                    }
                    // This refresh comes on top of the one after the switch, so a status entry
                    // raises two PetData refreshes.
                    PlayerDataHolder.RefreshData(DataRefreshType.PetData, msg.KUid);
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INJURY:
                    petData.data.Injury = proto_PetData.Pet.Injury;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_LOCKSTATUS:
                    petData.data.LockStatus = proto_PetData.Pet.LockStatus;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_HEADID:
                    petData.data.Headid = proto_PetData.Pet.Headid;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_POWER:
                    petData.data.Power = proto_PetData.Pet.Power;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_HALO:
                    petData.data.Halo = proto_PetData.Pet.Halo;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MATID:
                    petData.data.Matid = proto_PetData.Pet.Matid;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_VITAL:
                    petData.data.Vital = proto_PetData.Pet.Vital;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_ATK:
                    petData.data.Atk = proto_PetData.Pet.Atk;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_DEF:
                    petData.data.Def = proto_PetData.Pet.Def;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_QUICK:
                    petData.data.Quick = proto_PetData.Pet.Quick;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAGIC:
                    petData.data.Magic = proto_PetData.Pet.Magic;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MODCRITICAL:
                    petData.data.ModCritical = proto_PetData.Pet.ModCritical;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MODCOUNTER:
                    petData.data.ModCounter = proto_PetData.Pet.ModCounter;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MODHITRATE:
                    petData.data.ModHitRate = proto_PetData.Pet.ModHitRate;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MODAVOID:
                    petData.data.ModAvoid = proto_PetData.Pet.ModAvoid;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_POISON:
                    petData.data.Poison = proto_PetData.Pet.Poison;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_SLEEP:
                    petData.data.Sleep = proto_PetData.Pet.Sleep;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_STONE:
                    petData.data.Stone = proto_PetData.Pet.Stone;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_DRUNK:
                    petData.data.Drunk = proto_PetData.Pet.Drunk;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_CONFUSION:
                    petData.data.Confusion = proto_PetData.Pet.Confusion;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_AMNESIA:
                    petData.data.Amnesia = proto_PetData.Pet.Amnesia;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_SEQNO:
                    petData.data.SeqNo = proto_PetData.Pet.SeqNo;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INITBASE:
                    petData.data.Initbase = proto_PetData.Pet.Initbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWVITALBASE:
                    petData.data.Nowvitalbase = proto_PetData.Pet.Nowvitalbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXVITALBASE:
                    petData.data.Maxvitalbase = proto_PetData.Pet.Maxvitalbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWSTRBASE:
                    petData.data.Nowstrbase = proto_PetData.Pet.Nowstrbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXSTRBASE:
                    petData.data.Maxstrbase = proto_PetData.Pet.Maxstrbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWTGHBASE:
                    petData.data.Nowtghbase = proto_PetData.Pet.Nowtghbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXTGHBASE:
                    petData.data.Maxtghbase = proto_PetData.Pet.Maxtghbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWQUICKBASE:
                    petData.data.Nowquickbase = proto_PetData.Pet.Nowquickbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXQUICKBASE:
                    petData.data.Maxquickbase = proto_PetData.Pet.Maxquickbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWMAGICBASE:
                    petData.data.Nowmagicbase = proto_PetData.Pet.Nowmagicbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MAXMAGICBASE:
                    petData.data.Maxmagicbase = proto_PetData.Pet.Maxmagicbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_TOTALBASE:
                    petData.data.Totalbase = proto_PetData.Pet.Totalbase;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWVITALSTAR:
                    petData.data.NowVitalStar = proto_PetData.Pet.NowVitalStar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWSTRSTAR:
                    petData.data.NowStrStar = proto_PetData.Pet.NowStrStar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWTGHSTAR:
                    petData.data.NowTghStar = proto_PetData.Pet.NowTghStar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWQUICKSTAR:
                    petData.data.NowQuickStar = proto_PetData.Pet.NowQuickStar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_NOWMAGICSTAR:
                    petData.data.NowMagicStar = proto_PetData.Pet.NowMagicStar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_POINTVALUE:
                    petData.data.Pointvalue = proto_PetData.Pet.Pointvalue;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_RESETTIME:
                    petData.data.PetResetTime = proto_PetData.Pet.PetResetTime;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_RESET_INFO:
                    petData.data.ResetInfo = proto_PetData.Pet.ResetInfo;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_RARE:
                    petData.data.Rare = proto_PetData.Pet.Rare;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INITVITALSTAR:
                    petData.data.Initvitalstar = proto_PetData.Pet.Initvitalstar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INITSTRSTAR:
                    petData.data.Initstrstar = proto_PetData.Pet.Initstrstar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INITTGHSTAR:
                    petData.data.Inittghstar = proto_PetData.Pet.Inittghstar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INITQUICKSTAR:
                    petData.data.Initquickstar = proto_PetData.Pet.Initquickstar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_INITMAGICSTAR:
                    petData.data.Initmagicstar = proto_PetData.Pet.Initmagicstar;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_MUTATION:
                    petData.data.Mutation = proto_PetData.Pet.Mutation;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_WILD:
                    petData.data.Wild = proto_PetData.Pet.Wild;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_BPVITAL:
                    petData.data.BpVital = proto_PetData.Pet.BpVital;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_BPATK:
                    petData.data.BpAtk = proto_PetData.Pet.BpAtk;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_BPDEF:
                    petData.data.BpDef = proto_PetData.Pet.BpDef;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_BPQUICK:
                    petData.data.BpQuick = proto_PetData.Pet.BpQuick;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_BPMAGIC:
                    petData.data.BpMagic = proto_PetData.Pet.BpMagic;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_EQUIPMENT:
                    petData.data.Equip = proto_PetData.Pet.Equip;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_ENTRY_ATT:
                    // A single ENTRY_ATT entry copies all three entry fields at once.
                    petData.data.Entry1 = proto_PetData.Pet.Entry1;
                    petData.data.Entry2 = proto_PetData.Pet.Entry2;
                    petData.data.Entry3 = proto_PetData.Pet.Entry3;
                    break;
                case PROTO_PET_TYPE.PROTO_PET_TYPE_POTENTIAL:
                    petData.data.Potential = proto_PetData.Pet.Potential;
                    break;
            }
            // Called once per entry, so an update with n entries raises n refreshes, each one
            // after its field is written.
            PlayerDataHolder.RefreshData(DataRefreshType.PetData, msg.KUid);
        }

    }



    /// <summary>
    /// 宠物图鉴回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPetBookCallback(byte[] data)
    {
        Proto_SC_PetBook msg = NetManager.ReadMsg<Proto_SC_PetBook>(data, null);
        // Book replies are not stored. Listeners receive the decoded message through the BOOK
        // event.
        OnEvent.Dispatch(PET_TYPE_EVENT.BOOK, msg);
    }

    /// <summary>
    /// 打开宠物史书
    /// </summary>
    /// <param name="id"></param>
    public void SendPetBook(string uid, string type, int id = 0)
    {
        Proto_CS_PetBook protoCSPetInfo = new Proto_CS_PetBook();
        protoCSPetInfo.Type = type;
        protoCSPetInfo.Id = id;
        protoCSPetInfo.KUid = uid;
        // The reply comes back through OnPetBookCallback as a BOOK event.
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PETBOOK_FUNC, protoCSPetInfo);
    }

    /// <summary>
    /// 设置宠物状态
    /// </summary>
    public void SendPetOperation(string uid, int status1, int status2, int status3, int status4, int status5)
    {
        // The five statuses map to slots 0 to 4 in order. ChangePetStatus builds them from every
        // slot's current status, so the full set is sent each time.
        Proto_CS_OperationPet protoCSOperationPet = new Proto_CS_OperationPet();
        protoCSOperationPet.KUid = uid;
        protoCSOperationPet.Pet1 = status1;
        protoCSOperationPet.Pet2 = status2;
        protoCSOperationPet.Pet3 = status3;
        protoCSOperationPet.Pet4 = status4;
        protoCSOperationPet.Pet5 = status5;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_OPERATION_PET_FUNC, protoCSOperationPet);
    }

    /// <summary>
    /// 改名
    /// </summary>
    /// <param name="index"></param>
    /// <param name="name"></param>
    public void SendChangePetName(string uid, int index, string name)
    {
        Proto_CS_ChangePetName protoCSChangePetName = new Proto_CS_ChangePetName();
        protoCSChangePetName.Havepetindex = index;
        protoCSChangePetName.Name = name;
        protoCSChangePetName.KUid = uid;
        // No handler for this protocol is registered in OnInit, so this class does not process any
        // reply.
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_CHANGE_PET_NAME_FUNC, protoCSChangePetName);
    }

    /// <summary>
    /// 宠物详情
    /// </summary>
    /// <param name="info"></param>
    public void ShowPetInfoWindow(Proto_PetInfo info, PET_INFO_CLICK_TYPE type = PET_INFO_CLICK_TYPE.NONE, System.Action<PET_INFO_CLICK_TYPE, int> _callback = null, System.Action _hidecallback = null)
    {
        PetInfoData petInfo = new PetInfoData();
        petInfo.info = info;
        petInfo.type = type;
        petInfo._callback = _callback;
        petInfo._hidecallback = _hidecallback;

        PetInfoWindowPanel comPanel = UIManager.GetUIPanel<PetInfoWindowPanel>();
        // The panel opens only when its eUIState is something other than NON. Otherwise the packed
        // data is discarded and the call does nothing.
        if (comPanel.eUIState != EUIState.NON)
        {
            comPanel.Open(petInfo);
        }
    }

    /// <summary>
    /// 宠物状态
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public string GetHealthyStatus(int value)
    {
        string icon = "";
        // The ranges are ≤0, 1–25, 26–50, 51–75 and ≥76, which cover every int, so the empty
        // default is never returned. For example, 30 falls in 26–50 and picks the health02 icon.
        if (value <= 0)
        {
            icon = "assets/res/art/ui/atlastex/pet/icon_health01.png";
        }
        else if (value >= 1 && value <= 25)
        {
            icon = "assets/res/art/ui/atlastex/pet/icon_health05.png";
        }
        else if (value >= 26 && value <= 50)
        {
            icon = "assets/res/art/ui/atlastex/pet/icon_health02.png";
        }
        else if (value >= 51 && value <= 75)
        {
            icon = "assets/res/art/ui/atlastex/pet/icon_health03.png";
        }
        else if (value >= 76)
        {
            icon = "assets/res/art/ui/atlastex/pet/icon_health04.png";
        }
        return icon;
    }

    public string GetHealthyWord(int value)
    {
        string word = "";
        // Uses the same five ranges as GetHealthyStatus, so the icon and word for one value always
        // match. For example, 30 gives "大伤".
        if (value <= 0)
        {
            word = "健康";
        }
        else if (value >= 1 && value <= 25)
        {
            word = "轻伤";
        }
        else if (value >= 26 && value <= 50)
        {
            word = "大伤";
        }
        else if (value >= 51 && value <= 75)
        {
            word = "重伤";
        }
        else if (value >= 76)
        {
            word = "濒死";
        }
        return word;
    }

    /// <summary>
    /// 宠物档案 = 剩余点数
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public int GetPetFileValue(Proto_PetInfo info)
    {
        // The five Max bases minus the five Now bases. For example, Max 20 each with Now 15, 10,
        // 20, 5 and 0 gives 100 − 50 = 50.
        return info.Maxvitalbase + info.Maxstrbase + info.Maxtghbase + info.Maxquickbase + info.Maxmagicbase - (info.Nowvitalbase + info.Nowstrbase + info.Nowtghbase + info.Nowquickbase + info.Nowmagicbase);
    }

    public int GetPetNowBaseValue(Proto_PetInfo info)
    {
        // Now bases plus Now stars, minus Init stars, so only stars gained beyond the initial ones
        // add. For example, Now bases summing 50, Now stars 8 and Init stars 5 give 53.
        return info.Nowvitalbase + info.Nowstrbase + info.Nowtghbase + info.Nowquickbase + info.Nowmagicbase + info.NowVitalStar + info.NowStrStar + info.NowTghStar + info.NowQuickStar + info.NowMagicStar - (info.Initvitalstar + info.Initstrstar + info.Inittghstar + info.Initquickstar + info.Initmagicstar);
    }

    public int GetPetTotalBaseValue(Proto_PetInfo info)
    {
        // Same as GetPetNowBaseValue but using the Max bases: Max bases summing 100 with the same
        // stars give 103. Subtracting GetPetNowBaseValue from this equals GetPetFileValue.
        return info.Maxvitalbase + info.Maxstrbase + info.Maxtghbase + info.Maxquickbase + info.Maxmagicbase + info.NowVitalStar + info.NowStrStar + info.NowTghStar + info.NowQuickStar + info.NowMagicStar - (info.Initvitalstar + info.Initstrstar + info.Inittghstar + info.Initquickstar + info.Initmagicstar);
    }

    public string GetTribe(int index)
    {
        // The index must be 0 to 9, the same range as the petBookData keys. The array is rebuilt
        // on every call, and any other index throws IndexOutOfRangeException.
        string[] tribeName = { "人形系", "龙系", "不死系", "飞行系", "昆虫系", "植物系", "野兽系", "特殊系", "金属系", "邪魔系" };
        return tribeName[index];
    }

    public string GetTribeIconName(int index)
    {
        // Uses the same ten positions as GetTribe and gives the icon name for a tribe index.
        string[] tribeName = { "renxin", "long", "busi", "feixing", "kunchong", "zhiwu", "yeshou", "teshu", "jinshu", "xiemoz" };
        return tribeName[index];
    }

    /// <summary>
    /// 打开宠物面板
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="index"></param>
    public void OpenPetMain(string uid = "", int index = -1)
    {
        OpenPetData petData = new OpenPetData();
        // An empty uid means the main player. An index of -1 picks the first slot with useFlag 1;
        // if no slot is in use, the panel opens with -1.
        if (string.IsNullOrEmpty(uid))
        {
            uid = PlayerDataHolder.MainPlayerUid;
        }
        if (index == -1)
        {
            List<PetData> petDatas = PlayerDataHolder.GetPetDatasFromUid(uid);
            for (int i = 0; i < petDatas.Count; i++)
            {
                if (petDatas[i].useFlag == 1)
                {
                    index = i;
                    break;
                }
            }
        }
        petData.index = index;
        UIManager.GetUIPanel<PetMainPanel>().Open(petData);
    }

    /// <summary>
    /// 修改宠物状态
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="index"></param>
    /// <param name="type"></param>
    public void ChangePetStatus(string uid, int index, int type)
    {
        PetData petData;
        // Holds one status per slot, 0 to 4; unused or null slots count as 0. petDatas must hold
        // at least five entries, and index must be 0 to 4.
        int[] petState = new int[5];
        int standbyCount = 0;
        bool haveChange = false;
        List<PetData> petDatas = PlayerDataHolder.GetPetDatasFromUid(uid);
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(uid);
        for (int i = 0; i < 5; i++)
        {
            petData = petDatas[i];
            petState[i] = 0;
            if (petData != null && petData.useFlag == 1)
            {
                petState[i] = petData.data.DepartureBattleStatus;
                // standbyCount counts the slots whose current status is 1, including the target
                // slot itself. It is not recounted after the adjustments below.
                if (petState[i] == 1)
                {
                    standbyCount++;
                }
            }
        }

        // For a FIGHT request, every slot at status 2 is changed: to 1 while standbyCount is below
        // 2, otherwise to 0. For example, [1,1,2,0,0] has standbyCount 2, so slot 2 becomes 0.
        if (type == (int)CHAR_PET_BATTLE.FIGHT)
        {
            for (int i = 0; i < petState.Length; i++)
            {
                if (petState[i] == 2)
                {
                    if (standbyCount < 2)
                    {
                        petState[i] = 1;
                    }
                    else
                    {
                        petState[i] = 0;
                    }
                }
            }
        }

        petData = petDatas[index];
        // The target slot takes the requested type. Any value at or above FIELD is clamped to
        // FIELD before the checks below.
        petState[index] = type;
        if (petState[index] >= (int)CHAR_PET_BATTLE.FIELD)
        {
            petState[index] = (int)CHAR_PET_BATTLE.FIELD;
        }

        // REST and FIELD are always sent. STANDBY and FIGHT are refused when too many slots
        // already sit at 1.
        switch ((CHAR_PET_BATTLE)petState[index])
        {
            case CHAR_PET_BATTLE.REST:
                haveChange = true;
                break;
            case CHAR_PET_BATTLE.STANDBY:
                // When there is no battle pet, or the target is the battle pet, the change is
                // allowed with up to two slots at 1. When another slot is the battle pet, it is
                // allowed only with zero or one.
                if (player.battlePetID == -1)
                {
                    if (standbyCount > 2)
                    {
                        haveChange = false;
                    }
                    else
                    {
                        haveChange = true;
                    }
                }
                else if (player.battlePetID == index)
                {
                    if (standbyCount > 2)
                    {
                        haveChange = false;
                    }
                    else
                    {
                        haveChange = true;
                    }
                }
                else
                {
                    if (standbyCount > 1)
                    {
                        haveChange = false;
                    }
                    else
                    {
                        haveChange = true;
                    }
                }
                break;
            case CHAR_PET_BATTLE.FIGHT:
                // With more than two slots at 1, FIGHT goes through only if the target slot's
                // stored status is already STANDBY.
                if (standbyCount > 2)
                {
                    if (petData.data.DepartureBattleStatus == (int)CHAR_PET_BATTLE.STANDBY)
                    {
                        haveChange = true;
                    }
                    else
                    {
                        haveChange = false;
                    }
                }
                else
                {
                    haveChange = true;
                }
                break;
            case CHAR_PET_BATTLE.FIELD:
                haveChange = true;
                break;
        }
        // A refused change sends nothing and gives the caller no result or feedback.
        if (haveChange)
        {
            SendPetOperation(uid, petState[0], petState[1], petState[2], petState[3], petState[4]);
        }
    }

    /// <summary>
    /// 宠物加点
    /// </summary>
    /// <param name="vital"></param>
    /// <param name="str"></param>
    /// <param name="tgh"></param>
    /// <param name="quick"></param>
    /// <param name="magic"></param>
    public void SendResetPoint(string uid, string type, int index, int vital = 0, int str = 0, int tgh = 0, int quick = 0, int magic = 0)
    {
        // The five point values default to 0. Replies arrive in OnPetPointCallback.
        Proto_CS_PetPoint proto_CS_PetPoint = new Proto_CS_PetPoint();
        proto_CS_PetPoint.KUid = uid;
        proto_CS_PetPoint.Type = type;  //加点/重置BP
        proto_CS_PetPoint.Havepetindex = index;  //宠物index
        proto_CS_PetPoint.Vital = vital;
        proto_CS_PetPoint.Str = str;
        proto_CS_PetPoint.Tgh = tgh;
        proto_CS_PetPoint.Quick = quick;
        proto_CS_PetPoint.Magic = magic;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_POINT_FUNC, proto_CS_PetPoint);
    }

    /// <summary>
    /// 宠物头像位置互换
    /// </summary>
    public void SendPetHeadExchange(string type, int fromIndex, int toIndex, string uid, int haveIndex = -1)
    {
        Proto_CS_PetPoint proto_CS_PetPoint = new Proto_CS_PetPoint();
        proto_CS_PetPoint.Type = type;  //"宠头位置互换"
        proto_CS_PetPoint.Fromindex = fromIndex;
        proto_CS_PetPoint.Toindex = toIndex;
        proto_CS_PetPoint.KUid = uid;
        // Havepetindex is written only when haveIndex is 0 or more. With the default of -1, the
        // field keeps its message default.
        if (haveIndex > -1)
        {
            proto_CS_PetPoint.Havepetindex = haveIndex;
        }
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_POINT_FUNC, proto_CS_PetPoint);
    }

    /// <summary>
    /// 宠物人工晶石洗档
    /// </summary>
    public void SendResetFile(string uid, string type, int index, bool vital_lock = false, bool str_lock = false, bool tgh_lock = false, bool quick_lock = false, bool magic_lock = false, int vital_auto = -2, int str_auto = -2, int tgh_auto = -2, int quick_auto = -2, int magic_auto = -2)
    {
        // The locks default to false and the five auto values to -2. This overload never sets
        // CostType.
        Proto_CS_PetReset proto_CS_PetReset = new Proto_CS_PetReset();
        proto_CS_PetReset.KUid = uid;
        proto_CS_PetReset.Type = type;
        proto_CS_PetReset.Index = index;
        proto_CS_PetReset.VitalLock = vital_lock;
        proto_CS_PetReset.StrLock = str_lock;
        proto_CS_PetReset.TghLock = tgh_lock;
        proto_CS_PetReset.QuickLock = quick_lock;
        proto_CS_PetReset.MagicLock = magic_lock;

        proto_CS_PetReset.VitalAuto = vital_auto;
        proto_CS_PetReset.StrAuto = str_auto;
        proto_CS_PetReset.TghAuto = tgh_auto;
        proto_CS_PetReset.QuickAuto = quick_auto;
        proto_CS_PetReset.MagicAuto = magic_auto;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_RESET_FUNC, proto_CS_PetReset);
    }

    /// <summary>
    /// 物品档案洗点
    /// </summary>
    public void SendResetFile(string uid, string type, int index, string costType)
    {
        // Sets only uid, type, index and CostType; the lock and auto fields keep their message
        // defaults. Replies come through OnPetResetCallback.
        Proto_CS_PetReset proto_CS_PetReset = new Proto_CS_PetReset();
        proto_CS_PetReset.KUid = uid;
        proto_CS_PetReset.Type = type;
        proto_CS_PetReset.Index = index;
        proto_CS_PetReset.CostType = costType;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_RESET_FUNC, proto_CS_PetReset);
    }

    /// <summary>
    /// 放生宠物
    /// </summary>
    /// <param name="index"></param>
    public void SendDropPet(string uid, int index)
    {
        Proto_CS_DropPet proto_CS_DropPet = new Proto_CS_DropPet();
        proto_CS_DropPet.KUid = uid;
        // The drop position is read from PlayerDataHolder.location at the moment of the call.
        proto_CS_DropPet.X = PlayerDataHolder.location.x;
        proto_CS_DropPet.Y = PlayerDataHolder.location.y;
        proto_CS_DropPet.Petindex = index;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_DROP_PET_FUNC, proto_CS_DropPet);
    }

    /// <summary>
    /// 图鉴数据
    /// </summary>
    private void InitPetBookData()
    {
        Dictionary<int, EnemyCommBaseConfig> data = ConfigManager.Instance.GetTbCommEnemyBaseConfig().DataMap;

        petBookData = new Dictionary<int, List<EnemyCommBaseConfig>>();
        // All ten buckets, keys 0 to 9, are created first, so every tribe has a list even when no
        // config belongs to it.
        for (int i = 0; i < 10; i++)
        {
            petBookData.Add(i, new List<EnemyCommBaseConfig>());
        }

        foreach (EnemyCommBaseConfig comm in data.Values)
        {
            // Only configs with ETALBUMNO above 0 are kept. An ETTRIBE outside 0 to 9 makes the
            // indexer throw KeyNotFoundException.
            if (comm.ETALBUMNO > 0)
            {
                petBookData[comm.ETTRIBE].Add(comm);
            }
        }
    }

    /// <summary>
    /// 刷新魔法数据
    /// </summary>
    /// <param name="kuid"></param>
    private void RefreshSolderMagicData(string kuid)
    {
        // The caller must make sure a bond record exists, as OnPetBondCallbanck does. Each stored
        // skill value is a bond config key, and that entry's Id keys SolderAllMagic, whose indexer
        // throws if the Id is missing. A repeated Id in the skill list makes Add throw.
        List<int> bondSkill = new List<int>(GetPetBondDataByUid(kuid).Skill);
        Dictionary<int, MagicData> magicDatas = new Dictionary<int, MagicData>();
        for (int i = 0; i < bondSkill.Count; i++)
        {
            PetBondSkillConfig data = ConfigManager.Instance.GetTbPetBondSkillConfig().DataMap[bondSkill[i]];
            MagicData magicData = SolderAllMagic[data.Id];
            magicDatas.Add(data.Id, magicData);
        }

        // A new dictionary replaces the old one instead of being edited in place, so anyone still
        // holding the previous map keeps the old skills.
        if (SolderMagicDataDic.ContainsKey(kuid))
        {
            SolderMagicDataDic[kuid] = magicDatas;
        }
        else
        {
            SolderMagicDataDic.Add(kuid, magicDatas);
        }
    }

    /// <summary>
    /// 配置读取魔法数据
    /// </summary>
    public void SetAllSolerMagicData()
    {
        // The Ids are gathered first. Each is then looked up again in the bond table, and its
        // SkillId in the skill table; a missing SkillId throws KeyNotFoundException.
        List<int> bondKey = new List<int>();
        foreach (PetBondSkillConfig temp in BondSkillData)
        {
            bondKey.Add(temp.Id);
        }

        for (int i = 0; i < bondKey.Count; i++)
        {
            PetBondSkillConfig configData = ConfigManager.Instance.GetTbPetBondSkillConfig().DataMap[bondKey[i]];
            SkillConfig skillData = ConfigManager.Instance.GetTbSkillConfig().DataMap[configData.SkillId];

            MagicData mData = new MagicData();
            // skillId holds the bond config Id, not the skill table Id. That is the key
            // GetSolderMagicData and RefreshSolderMagicData use.
            mData.skillId = configData.Id;
            mData.name = skillData.Name;
            mData.Icon = skillData.Icon;
            mData.memo = skillData.Message;
            // Each entry starts at level 0 with useFlag 1 and an empty Proto_TechData in techs[0].
            mData.level = 0;
            mData.useFlag = 1;
            mData.techs[0] = new Proto_TechData();
            mData.tribe = configData.Tribe;
            // Add throws if SolderAllMagic already holds this Id, so running this method twice
            // requires clearing SolderAllMagic first.
            SolderAllMagic.Add(configData.Id, mData);
        }
    }

    /// <summary>
    /// 宠物押金回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPetRecycleCallback(byte[] data)
    {
        Proto_SC_PetCodeWindows msg = NetManager.ReadMsg<Proto_SC_PetCodeWindows>(data, null);
        PetRecyclePanel recyclePanel = UIManager.GetUIPanel<PetRecyclePanel>();
        // Like ShowPetInfoWindow, the recycle panel opens with the message only when its eUIState
        // is not NON. Otherwise the reply is dropped.
        if (recyclePanel.eUIState != EUIState.NON)
        {
            recyclePanel.Open(msg);
        }
    }

    public void SendPetRecycle(string type)
    {
        // Sends only a Type, with no uid attached. Replies come back through OnPetRecycleCallback.
        Proto_CS_PetCodeWindows msg = new Proto_CS_PetCodeWindows();
        msg.Type = type;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_CODE_PET_WINDOWS_FUNC, msg);
    }

    /// <summary>
    /// 装备宠物装备
    /// </summary>
    public void SendPetEquip(string type, int itemIndex, int petIndex, string uid)
    {
        // itemIndex goes into Grid and petIndex into Solt. The equip protocol has no handler
        // registered in this class, so replies are not processed here.
        Proto_CS_PetEquip msg = new Proto_CS_PetEquip();
        msg.Type = type;
        msg.Grid = itemIndex;
        msg.Solt = petIndex;
        msg.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_EQUIP_FUNC, msg);
    }

    /// <summary>
    /// 发送宠物潜在属性
    /// </summary>
    public void SendPetPotential(string type, string uid, int havePetIndex, int index1, int index2)
    {
        // The potential protocol has no handler registered in this class. index1 and index2 are
        // passed through unchanged.
        Proto_CS_Potential msg = new Proto_CS_Potential();
        msg.Type = type;
        msg.Havepetindex = havePetIndex;
        msg.Index1 = index1;
        msg.Index2 = index2;
        msg.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_PET_POTENTIAL, msg);
    }
}
