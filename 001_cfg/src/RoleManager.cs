/*
 * Holds one game role's state as the server reports it, and sends that role's requests back to the
 * server. OnInit creates the event channel and the caches that are keyed by uid: bank pages,
 * buffs, idle-reward lists and idle start times. It then registers one private handler per
 * LSSPROTO message id with NetManager. Each handler decodes its bytes with NetManager.ReadMsg and
 * writes the result into PlayerDataHolder or a local cache. It then either opens the matching UI
 * panel, if that panel is closed, or dispatches a ROLE_TYPE_EVENT to the open panel. The public
 * Send methods build a Proto_CS message and hand it to NetManager.SendMessage. OnDestroy
 * unregisters the ids and nulls the caches, so nothing here may run before OnInit or after
 * OnDestroy.
 */
using cfg;
using System;
using System.Collections.Generic;
using Hotfix.Core;

/// <summary>
/// Manager&lt;RoleManager&gt; supplies the lifecycle hooks overridden below, and other code reaches
/// this class as Manager&lt;RoleManager&gt;.Instance, the same way this class reaches NetManager,
/// PlayerManager and the others.
/// </summary>
public class RoleManager : Manager<RoleManager>
{
    #region 事件相关
    /// <summary>
    /// The channel every handler reports through, with a ROLE_TYPE_EVENT key and a payload that is
    /// usually the decoded message; PLAYER_BUFF carries only the uid, and SKILL_EXCHANGE carries
    /// nothing. It is created in OnInit and nulled in OnDestroy, so a dispatch outside that window
    /// throws.
    /// </summary>
    public MEvent<ROLE_TYPE_EVENT, object> OnEvent;
    #endregion

    #region Public Method
    public bool EntityInteractionFlag = true;
    /// <summary>
    /// 是否显示计时报酬窗口（true：显示，false：不显示）
    /// </summary>
    public bool isShowOrHideOnHookWindow = true;

    /// <summary>
    /// Starts empty. OnSelectPlayerNoCallback fills it with the main uid only while it is null or
    /// empty, so the first selected role sticks through later selections. OnDestroy sets it to
    /// null, which the same IsNullOrEmpty check treats as empty again.
    /// </summary>
    public string currentMapRoleUID = string.Empty;
    #endregion

    #region 角色数据相关
    /// <summary>
    /// The latest buff message per uid. OnPlayerBuffCallback replaces the whole entry on each
    /// message and does not merge it.
    /// </summary>
    public Dictionary<string, Proto_SC_PlayerBuff> m_buffInfo;
    #endregion

    #region 选中对象相关
    /// <summary>
    /// Public and set from outside; this class only drops the reference in OnDestroy.
    /// </summary>
    public MagicData PointerMagicData;
    #endregion

    #region 银行相关
    
    //角色个人银行相关数据（为了储存有很多不同类型的银行数据，所以需要一个二级索引）
    Dictionary<string, Dictionary<string, Proto_SC_Bank>> bankData;

    //玩家账号相关银行数据
    public Dictionary<string, Proto_SC_Bank> accountBankData;
    #endregion

    #region 计时报酬相关

    #region 计时报酬数据原型

    //计时报酬list
    private Dictionary<string, List<Proto_AutoBattle_Reward>> m_rewardListInfo;

    //计时领取报酬耗费时间（分钟）
    public Dictionary<string, int> m_onHookRewardTime;

    //计算报酬开始时间
    public Dictionary<string, int> OnHookStartTime;

    //计时报酬开关（是否展示队员报酬报酬）
    public bool  OnHookStatus;
    #endregion
    #endregion

    #region Manager Method
    /// <summary>
    /// Order matters here. The base initialisation runs first, then every container is allocated,
    /// and only then are the network handlers registered. A message that arrives right after a
    /// Register call therefore finds its dictionaries ready.
    /// </summary>
    protected override void OnInit()
    {
        // Base setup runs before this class allocates anything of its own.
        base.OnInit();
        //事件
        OnEvent = MEvent<ROLE_TYPE_EVENT, object>.Create();
        // 个人银行
        bankData = new Dictionary<string, Dictionary<string, Proto_SC_Bank>>();

        //账户银行
        accountBankData = new Dictionary<string, Proto_SC_Bank>();

        // Keyed by uid, like the bank and idle-reward caches below, so several roles can hold data
        // at the same time.
        m_buffInfo = new Dictionary<string, Proto_SC_PlayerBuff>();

        // Reward lists per uid, replaced by an "奖励查看" message and removed by "停止挂机" in
        // OnAutoBattleCallback.
        m_rewardListInfo = new Dictionary<string, List<Proto_AutoBattle_Reward>>();

        // Elapsed idle-reward minutes per uid. In this class it is written only through
        // SetOnHookRewardTimeByUid and read through GetOnHookRewardTimeByUid, which answers 0 for
        // a missing uid.
        m_onHookRewardTime = new Dictionary<string, int>();

        // Idle start time per uid, set by "开始挂机" and "奖励查看" messages and removed by "停止挂机".
        OnHookStartTime = new Dictionary<string, int>();

        // The switch for showing team members' rewards starts off on every init; nothing in this
        // class turns it on.
        OnHookStatus = false;

        //注册所有消息
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_FIX_POS_FUNC, OnPlayerFixPosCallback);
        // Each Register pairs one LSSPROTO id with one handler that takes the raw payload bytes.
        // The handler runs whenever NetManager receives that id, until OnDestroy unregisters it.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYER_CONFIG_FUNC, OnPlayerConfigCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_VIGOR_FUNC, OnVigorCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_SELECTOBJ_FUNC, OnSelectObjCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_QUERCHARACTER_FUNC, OnQueryCharacterCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYERBUFF_FUNC, OnPlayerBuffCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_NEARBY_FUNC, OnNearbyCallback);
        // The risk-control id is routed to OnOtherCodeCallback, which forwards the reply as the
        // OTHER_CODE event.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_RISK_CONTROL, OnOtherCodeCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_HPFP_FUNC, OnHpFpCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYER_SKILLS_FUNC, OnPlayerSkillsCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_CRYSTAL_FUNC, OnCrystalCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_WALK_FUNC, OnWalkCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_SERVER_INFO_FUNC, OnServerInfoCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, OnUpdatePlayerCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYER_MAGIC_FUNC, OnPlayerMagicCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_UPDATE_TECH_FUNC, OnUpdateTechCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_CONFIG_FUNC, OnConfigCallback);
        // The handler for this id ignores the payload and answers with an action-skill request of
        // its own.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_FRONT_CHAR_LIST_FUNC, OnFrontCharListCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_POS_FUNC, OnPosCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PALETTE_FUNC, OnPaletteCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYSE_FUNC, OnPlaySeCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ECHO_FUNC, OnEchoCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_SELECTPLAYERNO_FUNC, OnSelectPlayerNoCallback);
        // The personal and account bank ids both decode as Proto_SC_Bank. Their handlers write to
        // different caches: bankData is split per uid, accountBankData is one shared dictionary.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_BANK_FUNC, OnPersonalBankCallBack);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, OnBPCallBack);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_SKILL_EXCHANGE_FUNC, OnSkillExchangeCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC, OnAccountBankCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_REPAIRBATTLE_FUNC, OnRepairBattleTimeCallback);
        // Idle-farming replies feed OnHookStartTime and m_rewardListInfo, which the getters near
        // the end of the class read.
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, OnAutoBattleCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_JOBSWITCH_FUNC, OnChangeJobCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_BATTLE_SPEED_FUNC, OnSpeedUpCallback);// 战斗加速设置
    }

    /// <summary>
    /// Empty, so a disconnect keeps all cached role, bank, buff and idle data. Only OnDestroy
    /// clears it.
    /// </summary>
    protected override void OnDisConnect()
    {
        
    }


    /// <summary>
    /// The reverse of OnInit: the message ids are unregistered, then the event channel is
    /// destroyed, then each cache is emptied and set to null. After this, any getter such as
    /// GetBankDataByUid, or a handler that still fires, would dereference null.
    /// </summary>
    protected override void OnDestroy()
    {
        //反注册
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_FIX_POS_FUNC);
        // Unregister takes only the id; the handler delegate does not have to be passed back.
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYER_CONFIG_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_VIGOR_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_SELECTOBJ_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_QUERCHARACTER_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYERBUFF_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_NEARBY_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_OTHER_CODE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_HPFP_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYER_SKILLS_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_CRYSTAL_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_CUSTOMER_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_WALK_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_SERVER_INFO_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYER_MAGIC_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_UPDATE_TECH_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_CONFIG_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_POS_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PALETTE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYSE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ECHO_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_SELECTPLAYERNO_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_BANK_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_SKILL_EXCHANGE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_REPAIRBATTLE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_JOBSWITCH_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_BATTLE_SPEED_FUNC);
        //事件销毁
        OnEvent.Destroy();
        // Nulled after Destroy, so a later dispatch fails at once and does not reach a destroyed
        // channel.
        OnEvent = null;
        //选择道具销毁
        if (PointerMagicData != null)
        {
            // Only the reference is dropped here; the MagicData object itself is left as it is.
            PointerMagicData = null;
        }
        //银行数据销毁
        foreach(var item in bankData)
        {
            // Each per-uid page dictionary is emptied before the outer one. GetBankDataByUid hands
            // out these inner dictionaries by reference, so a caller still holding one now sees it
            // empty.
            item.Value.Clear();
        }
        bankData.Clear();
        // Nulled after clearing, so any use after destroy fails fast and does not read stale bank
        // pages.
        bankData = null;

        //BP信息销毁
        m_buffInfo.Clear();
        // Buff data for all uids is dropped together.
        m_buffInfo = null;

        //账户数据销毁
        accountBankData.Clear();
        // The shared account-bank pages go the same way as the personal ones.
        accountBankData = null;

        //计时报酬信息清除
        m_rewardListInfo.Clear();
        // Idle-reward lists for all uids are released.
        m_rewardListInfo = null;

        //计算报酬用时清除
        m_onHookRewardTime.Clear();
        // Elapsed-time values go as well, so GetOnHookRewardTimeByUid cannot be called after
        // destroy.
        m_onHookRewardTime = null;

        OnHookStartTime.Clear();
        // Start times are cleared last among the idle-farming caches.
        OnHookStartTime = null;

        // Reset to null, which OnSelectPlayerNoCallback's IsNullOrEmpty check treats like the
        // initial empty string.
        currentMapRoleUID = null;
    }
    #endregion
    #region PRIVATE METHOD
    /// <summary>
    /// 选择角色回调
    /// </summary>
    /// <param name="data"></param>
    private void OnSelectPlayerNoCallback(byte[] data)
    {
        // Entering the game with a chosen role. The handler publishes the uid, resets the battle
        // and task state, looks up the stored login pair, rebuilds the player entity, then
        // announces GAME_ENTER and refreshes the minimap.
        var msg = NetManager.ReadMsg<Proto_SC_SelectPlayerNo>(data);
        //角色uid
        var uid = msg.Uid;
        //当前选择角色的账号uid
        PlayerDataHolder.MainPlayerUid = uid;
        // The main and the selected uid get the same value here; other code can change
        // SelectPlayerUid later without touching the main one.
        PlayerDataHolder.SelectPlayerUid = uid;
        //战斗里面用到，暂时定为选择的角色uid
        BattleDataHolder.SettingAccount = uid;
        //清空记录的uid
        Manager<BattleManager>.Instance.AutoUid = "";
        //清除活跃度列表
        Manager<TaskManager>.Instance.TaskSorts.Clear();
        // A linear search of the saved accounts for the one whose cdkey equals the new uid; the
        // break keeps the first match. If no account matches, accountId and accountPwd keep
        // whatever they held before.
        for (int i = 0; i < Singleton<DataCenterHotfix>.Instance.Account.Count; i++)
        {
            // Each entry is a SignInRole; only its cdkey and pass are used.
            SignInRole account = Singleton<DataCenterHotfix>.Instance.Account[i];
            if (account.cdkey == uid)
            {
                PlayerDataHolder.accountId = account.cdkey;
                PlayerDataHolder.accountPwd = account.pass;
                break;
            }
        }
        
        // InitPlayer runs before playerEntity is read, so the entity fetched next is the rebuilt
        // one. It can still be null, hence the check below.
        Manager<PlayerManager>.Instance.InitPlayer();
        var entity = Manager<PlayerManager>.Instance.playerEntity;
        //清除以前的特效数据
        if (entity != null)
        {
            // Leftover character effects from the previous role are removed before the game-enter
            // event fires.
            entity.characterEffectManager.ClearEffect();
        }
        // Dispatched only after the uids, credentials and player entity are in place, so listeners
        // see the new role's data.
        OnEvent.Dispatch(ROLE_TYPE_EVENT.GAME_ENTER);
        
        if (Manager<MiniMapManager>.Instance.CanDrawMinimap)
        {
            // The mini map is drawn only when MiniMapManager allows it; otherwise it is skipped
            // for this entry.
            Manager<MiniMapManager>.Instance.MiniMapGenerator.DrawMiniMap(MAP_MIN_TYPE.MINI);
        }

        if (string.IsNullOrEmpty(currentMapRoleUID))
        {
            // Filled only on the first entry, or after OnDestroy; an existing value is kept.
            currentMapRoleUID = PlayerDataHolder.MainPlayerUid;
        }
    }

    /// <summary>
    /// 服务器回送的包用来counter相反应答
    /// </summary>
    /// <param name="data"></param>
    private void OnEchoCallback(byte[] data)
    {
        // Each echo packet carries the server time, which goes straight to TimeManager to keep the
        // client clock in line.
        var msg = NetManager.ReadMsg<Proto_SC_Echo>(data);
        TimeManager.SetServerTime(msg.Time);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="data"></param>
    private void OnPlaySeCallback(byte[] data)
    {
        // The sound-effect number from the server is passed to AudioUtil unchanged.
        var msg = NetManager.ReadMsg<Proto_SC_Playse>(data);
        var seNo = msg.Seno;
        Singleton<AudioUtil>.Instance.PlaySE(seNo);
    }

    /// <summary>
    /// 全屏灰色等特效
    /// </summary>
    /// <param name="data"></param>
    private void OnPaletteCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Palette>(data);
        var type = msg.Palnumber;
        var time = msg.FrameCnt;
        // The palette number from the message picks the camera's full-screen effect.
        MonoSingleton<CameraManager>.instance.ChangeSceneEffect(type);
    }

    /// <summary>
    /// x=-1时，y是从右往左0-7.。x=1时，y是从左往右0-7
    /// </summary>
    /// <param name="data"></param>
    private void OnPosCallback(byte[] data)
    {
        // Stores the new position on the role named by KUid, then refreshes PlayerData for that
        // uid so bound views redraw.
        var msg = NetManager.ReadMsg<Proto_SC_Pos>(data);
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).pos = msg.Pos;
        PlayerDataHolder.RefreshData(DataRefreshType.PlayerData, msg.KUid);
    }

    /// <summary>
    /// 受周围人排斥动作
    /// </summary>
    /// <param name="data"></param>
    private void OnFrontCharListCallback(byte[] data)
    {
        // The payload is not read. The reply is action skill number 13, sent at the player's
        // current logical location from PlayerDataHolder.location.
        SendActionSkill(PlayerDataHolder.location.x, PlayerDataHolder.location.y, 13);
    }

    /// <summary>
    /// 请求战斗副标题
    /// </summary>
    /// <param name="data"></param>
    private void OnConfigCallback(byte[] data)
    {
        // The config flags arrive as a plain number and are cast to PROTO_CHAR_FS for the role
        // named by KUid.
        var msg = NetManager.ReadMsg<Proto_SC_Config>(data);
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).etcFlag = (PROTO_CHAR_FS)msg.Flg;
        // The first config message after the flag is raised initialises the system settings panel
        // once and turns the flag off. That first message does not fire an FS refresh; only later
        // messages do.
        if (PlayerDataHolder.firstFsFlag)
        {
            PlayerDataHolder.firstFsFlag = false;
            SystemSettingPanel.initSystem();
        }
        else
        {
            // Later config messages only refresh FS data for the uid, so listeners redraw without
            // reinitialising the panel.
            PlayerDataHolder.RefreshData(DataRefreshType.FS, msg.KUid);
        }
    }

    /// <summary>
    /// 更新技能点数据
    /// </summary>
    /// <param name="data"></param>
    private void OnUpdateTechCallback(byte[] data)
    {
        // Rewrites the tech list of one skill slot. If the uid has no MagicData in that slot, the
        // message is ignored.
        var msg = NetManager.ReadMsg<Proto_SC_UpdateTech>(data);
        var skillSlot = (int)msg.Skillindex;
        if (PlayerDataHolder.GetMagicDatasFromUid(msg.KUid).TryGetValue(skillSlot, out MagicData magicData))
        {
            // Every tech entry is reset to a fresh Proto_TechData first, so techs missing from
            // this message do not keep old values. For example, with ten entries and a message
            // holding indices 0 and 3, those two come from the message and the other eight are
            // blank.
            for (int i = 0; i < magicData.techs.Length; i++)
            {
                magicData.techs[i] = new Proto_TechData();
            }

            for (int i = 0; i < msg.Techs.Count; i++)
            {
                var techData = msg.Techs[i];
                var index = techData.Index;
                // Each tech goes to the slot given by its own Index, not its position in the
                // message, so Index must be below techs.Length.
                magicData.techs[index] = techData;
            }

            // Two flags from the message: Bflg goes to forgetInBatlle and Cflg goes to isCD.
            magicData.forgetInBatlle = msg.Bflg;//是否在战斗中遗忘
            magicData.isCD = msg.Cflg;//是否CD
        }


    }

    /// <summary>
    /// 角色装备的技能信息
    /// </summary>
    /// <param name="data"></param>
    private void OnPlayerMagicCallback(byte[] data)
    {
        // Rebuilds the skill bar for one uid. Each entry fills or creates the MagicData at its
        // Index, and a recipe request is sent for entries whose operation is 1. The free slot
        // count is then recomputed from the skills in use.
        var msg = NetManager.ReadMsg<Proto_SC_PlayerMagic>(data);
        // Declared outside the loop; only its value inside each pass is used.
        int skillSlot = 0;
        for (int i = 0; i < msg.Magics.Count; i++)
        {
            var skillData = msg.Magics[i];
            skillSlot = skillData.Index;
            // A negative Index ends the loop, and any entries after it in the same message are not
            // processed.
            if (skillSlot < 0)
            {
                break;
            }
            // A missing slot gets a new MagicData, stored before its fields are filled, so a later
            // message updates the same object.
            if (!PlayerDataHolder.GetMagicDatasFromUid(msg.KUid).TryGetValue(skillSlot, out MagicData magicData))
            {
                magicData = new MagicData();
                PlayerDataHolder.GetMagicDatasFromUid(msg.KUid)[skillSlot] = magicData;
            }
            magicData.index = skillSlot;
            magicData.skillId = skillData.Id;
            // The message's bool becomes the 0/1 useFlag that the slot count below compares
            // against 1.
            if (skillData.Use == false)
            {
                magicData.useFlag = 0;
            }
            else
            {
                magicData.useFlag = 1;
            }
            magicData.name = skillData.Name;
            magicData.level = skillData.Level;
            magicData.Exp = skillData.Exp;
            magicData.maxLevel = skillData.Maxlevel;
            magicData.nextExp = skillData.Nextexp;
            magicData.requireSlot = skillData.Requireslot;
            magicData.operation = skillData.Operation;
            magicData.consumption = skillData.Fp;
            magicData.memo = skillData.Memo;
            // The icon key is the skill id as text, for example skillId 1203 gives "1203".
            magicData.Icon = magicData.skillId.ToString();
            // The request is sent when any of these three holds, a non-blank name or Exp >= 0 or
            // level >= 0, and operation is 1.
            if (!string.IsNullOrWhiteSpace(magicData.name) || magicData.Exp >= 0 || magicData.level >= 0)
            {
                if (magicData.operation == 1)
                {
                    Manager<ItemManager>.Instance.SendItemRecipe(skillSlot, msg.KUid);
                }
            }
        }

        // Counts the bar space taken by skills in use.
        int useSlot = 0;
        // Slots 0 to 14 are read through the indexer; the null check skips slots without data, and
        // only entries with useFlag 1 add their requireSlot.
        for (int i = 0; i < 15; i++)
        {
            var magicData = PlayerDataHolder.GetMagicDatasFromUid(msg.KUid)[i];
            if (magicData != null && magicData.useFlag == 1)
            {
                useSlot += magicData.requireSlot;
            }
        }
        // Free space is 15 minus the used space. For example, skills in use needing 2 and 3 slots
        // give 15 - 5 = 10.
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).emptySkillSlot = (15 - useSlot);
        // Refreshed after the free slot count is stored, so the skill UI sees both the new skills
        // and the new count.
        PlayerDataHolder.RefreshData(DataRefreshType.MagicData, msg.KUid);
    }

    /// <summary>
    /// 生命数据
    /// </summary>
    /// <param name="data"></param>
    private void OnUpdatePlayerCallback(byte[] data)
    {
        // One message can carry many field updates for a role. Each entry's Type picks the single
        // field of updateData to copy into the PlayerDataHolder record for KUid. Types this switch
        // does not know fall through to default and change nothing.
        var msg = NetManager.ReadMsg<Proto_SC_UpdatePlayer>(data);
        var playerData = PlayerDataHolder.GetPlayerFromUid(msg.KUid);
        // Set by any currency-type entry, so the Currency refresh runs once after the loop however
        // many currency fields changed.
        bool currencyChange = false;//记录货币是否改变
        for (int i = 0; i < msg.Players.Count; i++)
        {
            var updateData = msg.Players[i];
            var type = updateData.Type;
            // The switch goes by the entry's Type only; the other fields of updateData are ignored
            // for that entry.
            switch (type)
            {
                // The CDKEY entry overwrites the record's Uid with the value from the message.
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CDKEY:
                    playerData.Uid = updateData.Cdkey;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP:
                    playerData.hp = updateData.Hp;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXHP:
                    playerData.maxHp = updateData.Maxhp;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP:
                    playerData.mp = updateData.Mp;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXMP:
                    playerData.maxMp = updateData.MaxMp;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VITAL:
                    playerData.vital = updateData.Vital;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VITAL2:
                    playerData.vital2 = updateData.Vital2;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STR:
                    playerData.str = updateData.Str;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STR2:
                    playerData.str2 = updateData.Str2;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TGH:
                    playerData.tgh = updateData.Tgh;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TGH2:
                    playerData.tgh2 = updateData.Tgh2;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEX:
                    playerData.dex = updateData.Dex;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEX2:
                    playerData.dex2 = updateData.Dex2;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGIC:
                    playerData.magic = updateData.Magic;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGIC2:
                    playerData.magic2 = updateData.Magic2;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODSTAMINA:
                    playerData.ModStamina = updateData.ModStamina;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODDEX:
                    playerData.ModDex = updateData.ModDex;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODINTELLIGENCE:
                    playerData.ModIntelligence = updateData.ModIntelligence;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EXP:
                    playerData.exp = updateData.Exp;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPEXP:
                    playerData.maxExp = updateData.MaxExp;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LEVEL:
                    // A level counts as changed only when a nonzero level was stored before and
                    // the new one differs. For example, 0 to 5 on first load triggers nothing,
                    // while 5 to 6 refreshes missions, and so does 6 to 5.
                    var levelUpgrade = false;//记录是否存在升级
                    if (playerData.level != 0 && playerData.level != updateData.Level)
                    {
                        levelUpgrade = true;
                    }

                    // The level is stored before the mission refresh, so MissionDataHolder reads
                    // the new value.
                    playerData.level = updateData.Level;
                    if (levelUpgrade)
                    {
                        MissionDataHolder.RefreshData(msg.KUid);
                    }
                    // Only a main-role entry with level 1 switches the name display setting to 2,
                    // both in the config and in the settings panel.
                    if (updateData.Level == 1 && msg.KUid == PlayerDataHolder.MainPlayerUid)
                    {
                        GameConfig.systemConfig.displayNameSwitch = 2;
                        SystemSettingPanel.SetNameOption(2);
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ATTACKPOWER:
                    playerData.AttackPower = updateData.AttackPower;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEFENCEPOWER:
                    playerData.DefencePower = updateData.DefencePower;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AGILITY:
                    playerData.Agility = updateData.Agility;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICPOWER:
                    playerData.MagicPower = updateData.MagicPower;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_RECOVERY:
                    playerData.Recovery = updateData.Recovery;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CHARM:
                    playerData.charm = updateData.Charm;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAME:
                    playerData.fame = updateData.Fame;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAILYFAME:
                    playerData.DailyFame = updateData.DailyFame;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EARTH:
                    playerData.earth = updateData.Earth;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WATER:
                    playerData.water = updateData.Water;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FIRE:
                    playerData.fire = updateData.Fire;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WIND:
                    playerData.wind = updateData.Wind;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOB:
                    playerData.Job = updateData.Job;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOB_ANCESTRY:
                    playerData.JobAncestry = updateData.Jobancestry;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOBNAME:
                    playerData.JobName = updateData.JobName;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOBANCESTRYNAME:
                    playerData.JobAncestryName = updateData.JobAncestryName;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLENAME:
                    playerData.titleName = updateData.TitleName;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_NAME:
                    // The record's name is overwritten whether or not the new value differs from
                    // the old one.
                    var ignoreUpdateAvatar = playerData.name != updateData.Name;
                    playerData.name = updateData.Name;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HEADID:
                    playerData.headID = updateData.HeadID;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CHATID:
                    playerData.chatID = updateData.ChatID;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLEID:
                    playerData.titleID = updateData.TitleID;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_POINTVALUE:
                    playerData.pointvalue = updateData.Pointvalue;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GMMODE:
                    playerData.gmMode = updateData.GmMode;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODCRITICAL:
                    playerData.ModCritical = updateData.ModCritical;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODCOUNTER:
                    playerData.ModCounter = updateData.ModCounter;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODHITRATE:
                    playerData.ModHitRate = updateData.ModHitRate;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MODAVOID:
                    playerData.ModAvoid = updateData.ModAvoid;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_POISON:
                    playerData.Poison = updateData.Poison;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SLEEP:
                    playerData.Sleep = updateData.Sleep;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONE:
                    playerData.Stone = updateData.Stone;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DRUNK:
                    playerData.Drunk = updateData.Drunk;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CONFUSION:
                    playerData.Confusion = updateData.Confusion;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AMNESIA:
                    playerData.Amnesia = updateData.Amnesia;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DUELPOINT:
                    playerData.DuelPoint = updateData.DuelPoint;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_INJURY:
                    playerData.Injury = updateData.Injury;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TRIBE:
                    playerData.Tribe = updateData.Tribe;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_PENALTY:
                    playerData.Penalty = updateData.Penalty;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPNUM:
                    playerData.bpNum = updateData.BpNum;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BPUSE:
                    playerData.bpUse = updateData.BpUse;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_AVATARID:
                    // One AVATARID entry fills two fields: the avatar id and the base animation
                    // id, cast to uint.
                    playerData.avatarID = updateData.AvatarID;
                    playerData.baseAnimid = (uint)updateData.AvatarID;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HAVESKILLLIMIT:
                    playerData.HaveSkillLimit = updateData.HaveSkillLimit;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WALKSPEED:
                    playerData.walkSpeed = updateData.WalkSpeed;
                    // This is the local player entity from PlayerManager, whatever uid the message
                    // names.
                    var player = Manager<PlayerManager>.Instance.playerEntity;
                    // Only a solo player or a party leader changes running state; a party member
                    // leaves it alone.
                    if (!player.IsParty() || (player.IsParty() && player.IsLeader()))
                    {
                        // Running means a walk speed above 100, so 120 runs and exactly 100 does
                        // not. The new state is also sent to the chat side as SPRINT_STATUS.
                        player.Running = playerData.walkSpeed > 100;
                        Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.SPRINT_STATUS, player.Running);
                    }
                    //队伍相关需要刷新不然属性保留着旧数据只会刷新逻辑数据
                    PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, msg.KUid);
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_OBJINDEX:
                    {
                        playerData.objindex = updateData.Objindex;
                        // The object index is also registered with TeamManager under this uid.
                        Manager<TeamManager>.Instance.AddMulitObjindex(msg.KUid, updateData.Objindex);
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ENCOUNTERSTATUS:
                    {
                        playerData.encounterStatus = updateData.EncounterStatus;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICSTR:
                    playerData.magicStr = updateData.MagicStr;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICRESISTANCE:
                    {
                        playerData.magicResistance = updateData.MagicResistance;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ITEMGRIDNUM:
                    {
                        playerData.itemGridNum = updateData.ItemGridNum;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKFLAG:
                    {
                        playerData.lockFlag = updateData.LockFlag;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_OFFLINETIME:
                    {
                        playerData.offLineTime = updateData.OffLineTime;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HPPOND:
                    {
                        playerData.hpPond = updateData.HpPond;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MPPOND:
                    {
                        playerData.mpPond = updateData.MpPond;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VALIDATIONFLAG:
                    {
                        playerData.validationFlag = updateData.ValidationFlag;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAMILYNAME:
                    {
                        // OnPlayerQuitFamily is called for every family-name entry, whatever the
                        // new name is.
                        playerData.familyName = updateData.FamilyName;
                        Manager<FamilyManager>.Instance.OnPlayerQuitFamily(msg.KUid);
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAMILYJOB:
                    {
                        playerData.familyJob = updateData.FamilyJob;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FAMILYBADGE:
                    {
                        playerData.familyBadge = updateData.FamilyBadge;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD:
                    {
                        // Gold is one of the currency fields that sets currencyChange.
                        playerData.gold = updateData.Gold;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR:
                    {
                        // Vigor also counts as a currency change.
                        playerData.vigor = updateData.Vigor;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CRYSTAL:
                    {
                        // Crystal and the locked crystal below are read separately and summed by
                        // GetCurrenyNum for PROTO_CURRENCY_CRYSTAL_ALL.
                        playerData.crystal = updateData.Crystal;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKCRYSTAL:
                    {
                        playerData.lockCrystal = updateData.LockCrystal;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAYVIGOR:
                    {
                        // Daily vigor and the vigor count also count as currency changes.
                        playerData.dayVigor = updateData.DayVigor;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGORCOUNT:
                    {
                        playerData.vigorCount = updateData.VigorCount;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPID:
                    {
                        playerData.mapId = updateData.MapId;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FLOOR:
                    {
                        playerData.floor = updateData.Floor;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SHAREPOINT:
                    {
                        // SHAREPOINT is stored as integralNum, which GetCurrenyNum returns for
                        // PROTO_CURRENCY_SHARE_POINT.
                        playerData.integralNum = updateData.SharePoint;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_KEY_MCZS:
                    {
                        // KEY_MCZS is stored as keyMczx, which GetCurrenyNum returns for
                        // PROTO_CURRENCY_DRAW_MCZS, and it counts as a currency change.
                        playerData.keyMczx = updateData.Keymczx;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SKINID:
                    {
                        playerData.skinId = updateData.SkinId;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIPCARD:
                    playerData.vipCard = updateData.Vipcard;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DOWNLOAD:
                    {
                        playerData.downloadResAward = updateData.Download;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HEADDRESS:
                    // The headdress, weapon and base image ids are cast to uint before being
                    // stored.
                    playerData.headDress = (uint)updateData.HeadDress;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WEAPONIMAGE:
                    playerData.weaponsAnimid = (uint)updateData.WeaponImage;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BASEIMAGE:
                    {
                        playerData.animationDataID = (uint)updateData.BaseImage;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_RIDESKIN:
                    playerData.RideSkinId = updateData.RideSkin;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONEITEM:
                    {
                        // Stoneitem is stored as petResetItemNum, which GetCurrenyNum returns for
                        // PROTO_CURRENCY_ITEMSTONE.
                        playerData.petResetItemNum = updateData.Stoneitem;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ROLEHALO:
                    playerData.RoleHole = updateData.RoleHalo;
                    break;

                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_REBIRTHVIEW:
                    playerData.ReBirthView = updateData.ReBirthView;
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGICCORE:
                    {
                        // The magic core count is a currency too, for both the refresh flag and
                        // GetCurrenyNum.
                        playerData.MagicCore = updateData.MagicCore;
                        currencyChange = true;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BTSPEEDFLG:
                    {
                        // Any nonzero SpeedFlg turns SpeedUp on; only 0 turns it off.
                        playerData.SpeedUp = updateData.SpeedFlg != 0 ? true : false;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_PRIVILEGE_TIME:
                    {
                        playerData.EnjoyCardTime = updateData.PrivilegeTime;
                    }
                    break;
                case PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SUPREME_TIME:
                    {
                        playerData.PlayCardTime = updateData.SupremeTime;
                    }
                    break;
                // Unknown types are skipped without error; the PlayerData refresh below still
                // runs.
                default:
                    break;
            }

        }

        if (currencyChange)
        {
            // The Currency refresh comes before the general one and only when a currency field
            // changed.
            PlayerDataHolder.RefreshData(DataRefreshType.Currency, msg.KUid);
        }
        // Runs for every message, even one whose entries were all skipped.
        PlayerDataHolder.RefreshData(DataRefreshType.PlayerData, msg.KUid);
    }

    /// <summary>
    /// 服务器传回的一些国家地区信息
    /// </summary>
    /// <param name="data"></param>
    private void OnServerInfoCallback(byte[] data)
    {
        // Login-time server info. It sets the role's object index and registers it with
        // TeamManager, then drops any entity stored under that index. After that it stores the
        // server time, server number and adjust time, and stamps the local login time.
        var msg = NetManager.ReadMsg<Proto_SC_ServerInfo>(data);
        var objectIndex = msg.Objindex;
        var servertime = msg.Servertime;
        var serverNumber = msg.Servernumber;
        var adjustTime = msg.AdjustTime;
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).objindex = objectIndex;
        Manager<TeamManager>.Instance.AddMulitObjindex(msg.KUid, objectIndex);
        // Any entity kept in EntityContainer under the role's own object index is removed.
        EntityContainer.Remove(objectIndex);
        TimeManager.serverTime = servertime;
        PlayerDataHolder.serverNumber = serverNumber;
        TimeManager.adjustTime = adjustTime;
        // loginGameTime comes from AppManager's local timestamp, not from the server time stored
        // two lines above.
        TimeManager.loginGameTime = AppManager.GetTimeStamp();
    }

    /// <summary>
    /// 服务端主导角色逻辑位置信息，客户端通知服务端行走请求
    /// </summary>
    /// <param name="data"></param>
    private void OnWalkCallback(byte[] data)
    {
        // The server's authoritative tile position and facing for the local player.
        var msg = NetManager.ReadMsg<Proto_SC_Walk>(data);
        var x = msg.X;
        var y = msg.Y;
        // The direction goes through byte before the cast to Direction, so only its low eight bits
        // count.
        var direction = (Direction)(byte)msg.Direction;
        var entity = Manager<PlayerManager>.Instance.playerEntity;

        // Without a player entity the whole message is dropped, including the update of
        // serverLocation.
        if (entity != null)
        {
            // Both the server and the client logical location take the new tile, so they agree
            // after this message.
            var location = new UnityEngine.Vector2Int((int)x, (int)y);
            PlayerDataHolder.serverLocation = location;
            PlayerDataHolder.location = location;
            // The entity is corrected only when its tile differs, so a position that already
            // matches does not cause a correction.
            if (entity.location != location)
            {
                Manager<PlayerManager>.Instance.playerEntity.CorrectLocation(location);
            }
            // Facing is set only when it differs, with the same idea.
            if (entity.direction != direction)
            {
                Manager<PlayerManager>.Instance.playerEntity.direction = direction;
            }
        }
    }

    /// <summary>
    /// 水晶数据
    /// </summary>
    /// <param name="data"></param>
    private void OnCrystalCallback(byte[] data)
    {
        // Crystal replies go to an open CrystalPanel as the CRYSTAL event.
        var msg = NetManager.ReadMsg<Proto_SC_Crystal>(data);
        var ui = UIManager.GetUIPanel<CrystalPanel>();
        // When the panel is closed, a reply with IsBag true is dropped, and any other reply opens
        // the panel with the message.
        if (ui.eUIState == EUIState.Open)
        {
            OnEvent.Dispatch(ROLE_TYPE_EVENT.CRYSTAL, msg);
        }
        else
        {
            if (!msg.IsBag)
            {
                ui.Open(msg);
            }
        }
    }

    /// <summary>
    /// 玩家技能数据（主动技能）
    /// </summary>
    /// <param name="data"></param>
    private void OnPlayerSkillsCallback(byte[] data)
    {
        // Active-skill replies are not stored here; they go straight to listeners.
        var msg = NetManager.ReadMsg<Proto_SC_PlayerSkills>(data);
        OnEvent.Dispatch(ROLE_TYPE_EVENT.PLAYER_SKILLS, msg);
    }

    /// <summary>
    /// 血魔池数据
    /// </summary>
    /// <param name="data"></param>
    private void OnHpFpCallback(byte[] data)
    {
        // Routes by the message's Type string. Pool status stores the pool maximum and then opens
        // or feeds hpMpPoolPanel. The two item replies open or feed HpMpAddPanel. Records and
        // settings are dispatched only while their panel is open. Any other Type is dropped.
        var msg = NetManager.ReadMsg<Proto_SC_HpFp>(data);
        if (msg.Type == "血魔池状态")
        {
            var ui = UIManager.GetUIPanel<hpMpPoolPanel>();
            // HpMpPoolMax is updated only on a status reply, before the panel is opened or told.
            PlayerDataHolder.HpMpPoolMax = msg.Max;
            if (ui.eUIState != EUIState.Open)
            {
                ui.Open(msg);
            }
            else
                OnEvent.Dispatch(ROLE_TYPE_EVENT.HPFP, msg);
        }
        else if (msg.Type == "获取血池道具" || msg.Type == "获取魔池道具")
        {
            // Blood-pool and magic-pool item replies share HpMpAddPanel and the HPMPADD event.
            var ui = UIManager.GetUIPanel<HpMpAddPanel>();
            if (ui.eUIState != EUIState.Open)
            {
                ui.Open(msg);
            }
            else
                OnEvent.Dispatch(ROLE_TYPE_EVENT.HPMPADD, msg);
        }
        else if (msg.Type == "血魔池记录")
        {
            // A log reply needs the pool panel open; otherwise it is discarded.
            var ui = UIManager.GetUIPanel<hpMpPoolPanel>();
            if (ui.eUIState == EUIState.Open)
                OnEvent.Dispatch(ROLE_TYPE_EVENT.HPFP, msg);
        }
        else if (msg.Type == "血魔池设置")
        {
            // The settings reply reaches listeners only while SystemSettingPanel is open, even
            // though it uses the same HPFP event.
            var ui = UIManager.GetUIPanel<SystemSettingPanel>();
            if (ui.eUIState == EUIState.Open)
                OnEvent.Dispatch(ROLE_TYPE_EVENT.HPFP, msg);
        }
    }

    /// <summary>
    /// 设置创角色二级密码错误
    /// </summary>
    /// <param name="data"></param>
    private void OnOtherCodeCallback(byte[] data)
    {
        // The risk-control reply is forwarded whole as the OTHER_CODE event.
        var msg = NetManager.ReadMsg<Proto_SC_RiskControl>(data);
        OnEvent.Dispatch(ROLE_TYPE_EVENT.OTHER_CODE, msg);
    }

    /// <summary>
    /// 周围的人、动物、物品、地面的列表
    /// </summary>
    /// <param name="data"></param>
    private void OnNearbyCallback(byte[] data)
    {
        // The nearby list is not cached here; listeners get the decoded message.
        var msg = NetManager.ReadMsg<Proto_SC_Nearby>(data);
        OnEvent.Dispatch(ROLE_TYPE_EVENT.NEARBY, msg);
    }

    /// <summary>
    /// 玩家buff
    /// </summary>
    /// <param name="data"></param>
    private void OnPlayerBuffCallback(byte[] data)
    {
        // Upserts the buff message for the uid, then copies four fields onto the role's player
        // data. The dispatch carries only the uid, so listeners read the message back from
        // m_buffInfo.
        var msg = NetManager.ReadMsg<Proto_SC_PlayerBuff>(data);
        if (m_buffInfo.ContainsKey(msg.KUid))
        {
            m_buffInfo[msg.KUid] = msg;
        }
        else
        {
            m_buffInfo.Add(msg.KUid, msg);
        }
        // Gold, Fervertype, Fervertime and Moshi go to cardGold, cardStatus, cardTime and
        // dropMagicStoneSwitch.
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).cardGold = msg.Gold;
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).cardStatus = msg.Fervertype;
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).cardTime = msg.Fervertime;
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).dropMagicStoneSwitch = msg.Moshi;
        OnEvent.Dispatch(ROLE_TYPE_EVENT.PLAYER_BUFF, msg.KUid);
    }

    /// <summary>
    /// 查看角色属性面板回调
    /// </summary>
    /// <param name="data"></param>
    private void OnQueryCharacterCallback(byte[] data)
    {
        // The decoded Proto_PlayerInfo goes straight to PlayerDataHolder.QueryCharacterInfo.
        var msg = NetManager.ReadMsg<Proto_PlayerInfo>(data);
        PlayerDataHolder.QueryCharacterInfo(msg);
    }

    /// <summary>
    /// 附近选中对象信息
    /// </summary>
    /// <param name="data"></param>
    private void OnSelectObjCallback(byte[] data)
    {
        // A healing-result reply is dispatched as UPDATE_INJURY only while PlayerInfoPanel is
        // open. Any other type opens SelectPanel from the player-info entry point, or is
        // dispatched as SELECT_OBJ if SelectPanel is already open.
        var msg = NetManager.ReadMsg<Proto_SC_SelectObj>(data);

        if (msg.Type == "使用治疗结果")
        {
            var ui = UIManager.GetUIPanel<PlayerInfoPanel>();
            if (ui.eUIState == EUIState.Open)
                OnEvent.Dispatch(ROLE_TYPE_EVENT.UPDATE_INJURY, msg);
        }
        else
        {
            var ui = UIManager.GetUIPanel<SelectPanel>();
            if (ui.eUIState != EUIState.Open)
            {
                ui.Open(SELECTPANEL_OPEN_FROM.PLAYERINFO, msg);
            }
            else
                OnEvent.Dispatch(ROLE_TYPE_EVENT.SELECT_OBJ, msg);
        }

    }

    /// <summary>
    /// 玩家配置通知回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPlayerConfigCallback(byte[] data)
    {
        // Only the Channel field of the message is copied into the role's config.
        var msg = NetManager.ReadMsg<Proto_PlayerFlg>(data);
        PlayerDataHolder.GetConfigFromUid(msg.KUid).Channel = msg.Channel;

    }


    /// <summary>
    /// 修复到固定坐标回调
    /// </summary>
    /// <param name="data"></param>
    private void OnPlayerFixPosCallback(byte[] data)
    {
        // Applied only to the main role; a fix for any other uid is ignored.
        var msg = NetManager.ReadMsg<Proto_SC_PlayerFixPos>(data);
        if (msg.KUid == PlayerDataHolder.MainPlayerUid)
        {
            PlayerDataHolder.serverLocation = new UnityEngine.Vector2Int(msg.X, msg.Y);
            PlayerDataHolder.location = PlayerDataHolder.serverLocation;
            // Both server and client locations are set to the fixed tile before the entity is
            // moved there.
            Manager<PlayerManager>.Instance.playerEntity.CorrectLocation(PlayerDataHolder.location);
        }
    }

    /// <summary>
    /// 购买活跃度回调
    /// </summary>
    /// <param name="data"></param>
    private void OnVigorCallback(byte[] data)
    {

        // A closed buyVigorPanel is opened with the uid and the message; an open one gets the
        // BUY_VIGOR event.
        var msg = NetManager.ReadMsg<Proto_SC_Vigor>(data);
        var ui = UIManager.GetUIPanel<buyVigorPanel>();
        if (ui.eUIState != EUIState.Open)
        {
            ui.Open(msg.KUid, msg);
        }
        else
        {
            OnEvent.Dispatch(ROLE_TYPE_EVENT.BUY_VIGOR, msg);
        }
    }

    /// <summary>
    /// 打开个人银行
    /// </summary>
    /// <param name="data"></param>
    private void OnPersonalBankCallBack(byte[] data)
    {
        // Only the three update types, coins, items and pets, are cached, each as the last message
        // of that type under the role's uid. Other Type values are not cached but still reach the
        // window logic below.
        var msg = NetManager.ReadMsg<Proto_SC_Bank>(data);
        if (!string.IsNullOrEmpty(msg.Type))
        {
            // This local shadows the bankData field; it is the per-uid page dictionary, created on
            // first use by GetBankDataByUid.
            var bankData = GetBankDataByUid(msg.KUid);
            if (msg.Type == "更新魔币" || msg.Type == "更新道具" || msg.Type == "更新宠物")
            {
                bankData[msg.Type] = msg;
            }
        }
        var ui = UIManager.GetUIPanel<BankPanel>();
        // OpenWindow "Bank" opens the panel as a personal bank, or does nothing if it is already
        // open. Any other value is dispatched as BANK_MESSAGE, but only while the panel is open.
        if (msg.OpenWindow == "Bank")
        {
            if (ui.eUIState != EUIState.Open)
            {
                ui.Open(msg, BANK_TYPE.PERSONAL_BANK);
            }
        }
        else
        {
            if (ui.eUIState == EUIState.Open)
                OnEvent.Dispatch(ROLE_TYPE_EVENT.BANK_MESSAGE, msg);
        }
    }

    /// <summary>
    /// 战斗修复回调
    /// </summary>
    /// <param name="data"></param>
    private void OnRepairBattleTimeCallback(byte[] data)
    {
        // The repair count is stored for every reply. Only a "战斗修复" reply forces the battle to
        // exit and then sends the battle data.
        var msg = NetManager.ReadMsg<Proto_SC_RepairBattle>(data);
        PlayerDataHolder.GetPlayerFromUid(msg.KUid).repairBattle = msg.Times;
        if (msg.Type == "战斗修复")
        {
            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.FORCE_EXIT);
            Manager<BattleRelpayManager>.Instance.SendBattleData();
        }
    }

    /// <summary>
    /// 打开账号银行回调信息
    /// </summary>
    /// <param name="data"></param>
    private void OnAccountBankCallback(byte[] data)
    {
        // Same flow as the personal bank, but the cache is one dictionary for the whole account,
        // so the last update of each type wins whatever KUid it names.
        var msg = NetManager.ReadMsg<Proto_SC_Bank>(data);
        if (!string.IsNullOrEmpty(msg.Type))
        {
            if (msg.Type == "更新魔币" || msg.Type == "更新道具" || msg.Type == "更新宠物")
            {
                accountBankData[msg.Type] = msg;
            }
        }
        var ui = UIManager.GetUIPanel<BankPanel>();
        // The shared BankPanel is opened as an account bank here, and updates go out as the
        // ACCOUNT_BANK event.
        if (msg.OpenWindow == "Bank")
        {
            if (ui.eUIState != EUIState.Open)
            {
                ui.Open(msg, BANK_TYPE.ACCOUNT_BANK);
            }
        }
        else
        {
            if (ui.eUIState == EUIState.Open)
                OnEvent.Dispatch(ROLE_TYPE_EVENT.ACCOUNT_BANK, msg);
        }
    }

    /// <summary>
    /// Job-switch replies are forwarded only while RoleInfoPanel is open; otherwise they are
    /// dropped.
    /// </summary>
    private void OnChangeJobCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_JobSwitch>(data);
        var ui = UIManager.GetUIPanel<RoleInfoPanel>();
        if (ui.eUIState == EUIState.Open)
        {
            OnEvent.Dispatch(ROLE_TYPE_EVENT.CHANGE_JOB, msg);
        }
    }
    #endregion

    #region PUBLIC METHOD
    /// <summary>
    /// 购买活跃度信息
    /// </summary>
    public void SendOpenVigor(string uid)
    {
        // Requests vigor information for the uid; the reply arrives in OnVigorCallback, which
        // opens or feeds buyVigorPanel.
        Proto_CS_Vigor cs = new Proto_CS_Vigor();
        cs.Type = "活力信息";
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_VIGOR_FUNC, cs);
    }

    /// <summary>
    /// 对附近人、装备、玩家、道具选中操作。面板显示查看用
    /// </summary>
    /// <param name="type">选中类型|战斗邀请</param>
    /// <param name="index">指定类型的编号</param>
    /// <param name="append1">查看附近人时带这个参数：16表示隔空查看技能，0表示普通查看</param>
    /// <param name="append2">预留</param>
    public void SendSelectObj(string type, string index, string append1, string append2)
    {
        // All four strings are passed through unchanged; the reply arrives in OnSelectObjCallback.
        Proto_CS_SelectObj cs = new Proto_CS_SelectObj();
        cs.Type = type;
        cs.Index = index;
        cs.Append1 = append1;
        cs.Append2 = append2;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_SELECTOBJ_FUNC, cs);
    }

    /// <summary>
    /// 获取周围的人、动物、物品、地面的列表
    /// </summary>
    /// <param name="type">类型指定String类型,小写。（取值范围见下表）
    /// 玩家：player
    /// 宠物：pet，
    /// 物品：item与装备模块不一样（地上物品）
    /// 全部地上 flr，可以不填，默认全部地上
    /// 装备；7
    /// </param>
    /// <param name="ids">编号表示类型的编号，物品则写的是编号列表</param>
    public void SendNearby(string type, List<int> ids = null)
    {
        // With ids null the request goes out with an empty Ids list; otherwise every id is
        // appended in order.
        Proto_CS_Nearby cs = new Proto_CS_Nearby();
        cs.Type = type;
        if (ids != null)
        {
            cs.Ids.AddRange(ids);
        }

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_NEARBY_FUNC, cs);
    }

    /// <summary>
    /// 过防沉迷发送设置二级密码协议
    /// </summary>
    /// <param name="type"></param>
    public void SendOtherCode(string type, string code)
    {
        // Type and code are sent as given; the reply comes back as the OTHER_CODE event.
        Proto_CS_RiskControl cs = new Proto_CS_RiskControl();
        cs.Type = type;
        cs.Code = code;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_RISK_CONTROL, cs);
    }

    /// <summary>
    /// 血魔池协议
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="itemId">药品编号</param>
    /// <param name="num">药品数量</param>
    /// <param name="bagType">背包类型</param>
    /// <param name="uid"></param>
    public void SendHpFp(string type, int itemId, int num, int bagType, string uid)
    {
        // The item quantity goes into the Pile field, and Rate is left unset.
        Proto_CS_HpFp cs = new Proto_CS_HpFp();
        cs.Type = type;
        cs.ItemId = itemId;
        cs.BagType = bagType;
        cs.Pile = num;
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_HPFP_FUNC, cs);
    }

    /// <summary>
    /// 有关血魔池的协议
    /// </summary>
    /// <param name="type"></param>
    /// <param name="uid"></param>
    /// <param name="rate"></param>
    public void SendHpFp(string type, string uid, int rate = 0)
    {
        // The non-item form; rate defaults to 0 when the caller leaves it out.
        Proto_CS_HpFp cs = new Proto_CS_HpFp();
        cs.Type = type;
        cs.Rate = rate;
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_HPFP_FUNC, cs);
    }

    /// <summary>
    /// 打开血魔池
    /// </summary>
    public void OpenHpMpPool(string uid)
    {
        // The status reply lands in OnHpFpCallback, which stores HpMpPoolMax and opens
        // hpMpPoolPanel if it is closed.
        SendHpFp("血魔池状态", uid, 0);
    }

    /// <summary>
    /// 打开血魔池记录
    /// </summary>
    public void OpenHpMpLog(string uid)
    {
        // The log reply is shown only if hpMpPoolPanel is open when it arrives.
        Proto_CS_HpFp cs = new Proto_CS_HpFp();
        cs.Type = "血魔池记录";
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_HPFP_FUNC, cs);
    }

    /// <summary>
    /// 角色技能动作（主动技能）
    /// </summary>
    public void SendPlayerSkills(string type)
    {
        // Only the type is sent; the reply comes back as the PLAYER_SKILLS event.
        Proto_CS_PlayerSkills cs = new Proto_CS_PlayerSkills();
        cs.Type = type;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_SKILLS_FUNC, cs);
    }

    /// <summary>
    /// 请求水晶数据
    /// </summary>
    public void OpenCrystal(string uid)
    {
        // A crystal-data request with all four element amounts at 0; a reply that is not for the
        // bag then opens CrystalPanel.
        SendCrystal("水晶数据", uid);
    }

    /// <summary>
    /// 分配经验值，或者水晶数据
    /// </summary>
    public void SendCrystal(string type, string uid, int earth = 0,
        int water = 0, int fire = 0, int wind = 0)
    {
        // The elemental amounts default to 0, so a caller can set only those it wants to give.
        Proto_CS_Crystal cs = new Proto_CS_Crystal();
        cs.Type = type;
        cs.Earth = earth;
        cs.Water = water;
        cs.Fire = fire;
        cs.Wind = wind;
        cs.KUid = uid;

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_CRYSTAL_FUNC, cs);
    }

    /// <summary>
    /// The experience-item form, which sets ExpItemType instead of the element amounts.
    /// </summary>
    public void SendCrystal(string type, int expIndex, string uid)
    {
        Proto_CS_Crystal cs = new Proto_CS_Crystal();
        cs.Type = type;
        cs.ExpItemType = expIndex;
        cs.KUid = uid;

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_CRYSTAL_FUNC, cs);
    }

    /// <summary>
    /// 获取服务器信息
    /// </summary>
    /// <param name="type"></param>
    public void SendCustomer(string type)
    {
        // Sent on LSSPROTO_CUSTOMER_FUNC, an id that OnInit does not register a handler for.
        Proto_CS_Customer cs = new Proto_CS_Customer();
        cs.Type = type;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_CUSTOMER_FUNC, cs);
    }

    /// <summary>
    /// 打开客服地址
    /// </summary>
    public void OpenCustomer()
    {
        // A fixed customer request type, sent through SendCustomer.
        SendCustomer("客服地址");
    }

    /// <summary>
    /// 向服务端发行走请求
    /// </summary>
    /// <param name="x">//坐标x。坐标可以不填，服务端主导角色逻辑位置信息</param>
    /// <param name="y">//坐标y。坐标可以不填，服务端主导角色逻辑位置信息</param>
    /// <param name="direction">//方向</param>
    public void SendWalk(int x, int y, string direction)
    {
        // Walking is not sent while a battle is running, so the server sees no movement during
        // battle.
        if (BattleDataHolder.IsInBattle)
        {
            return;
        }
        Proto_CS_Walk cs = new Proto_CS_Walk();
        cs.X = x;
        cs.Y = y;
        cs.Direction = direction;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_WALK_FUNC, cs);
    }

    /// <summary>
    /// 向服务端发地图事件
    /// </summary>
    /// <param name="eventid"> 事件ID event==1走到坐标点触发事件，event==2踩到坐标点触发事件</param>
    /// <param name="seqno">事件编号</param>
    /// <param name="x">坐标x</param>
    /// <param name="y">坐标y</param>
    /// <param name="dir">方向</param>
    public void SendMapEvent(MapEventType eventid, int seqno,int x, int y, int dir)
    {
        // The MapEventType value is sent as its underlying int.
        Proto_CS_MapEvent cs = new Proto_CS_MapEvent();
        cs.Event = (int)eventid;
        cs.Seqno = seqno;
        cs.X = x;
        cs.Y = y;
        cs.Dir = dir;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MAP_EVENT_FUNC, cs);
    }

    /// <summary>
    /// 申请地图
    /// </summary>
    /// <param name="id">地图编号</param>
    /// <param name="floor">楼层</param>
    public void SendMap(int id,int floor, int x1,int y1,int x2,int y2)
    {
        // Requests the map area between the corners (x1, y1) and (x2, y2) on the given map and
        // floor.
        Proto_CS_MapInfo cs = new Proto_CS_MapInfo();
        cs.Id = id;
        cs.Floor = floor;
        cs.X1 = x1;
        cs.Y1 = y1;
        cs.X2 = x2;
        cs.Y2 = y2;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MAP_FUNC, cs);
    }

    /// <summary>
    /// 发送玩家数据请求
    /// </summary>
    /// <param name="id">1主角,2宠物</param>
    public void SendPlayerUpdate(int id)
    {
        // Nothing is sent until NetManager reports the client as logged in.
        var login = Manager<NetManager>.Instance.IsClientLogin;
        if (!login) return;
        Proto_CS_UpdatePlayer cs = new Proto_CS_UpdatePlayer();
        cs.Id = id;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, cs);
    }

    /// <summary>
    /// 配置选项  拼音项 Flg targetInfo //0精简模式 1全信息模式
    /// </summary>
    /// <param name="flg"></param>
    /// <param name="uid"></param>
    public void SendConfig(int flg, string uid)
    {
        // The flag and the uid are sent as they are; the reply is handled by OnConfigCallback.
        Proto_CS_Config cs = new Proto_CS_Config();
        cs.Flg = flg;
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_CONFIG_FUNC, cs);
    }

    /// <summary>
    /// 主动技能请求
    /// </summary>
    /// <param name="x">坐标x</param>
    /// <param name="y">坐标y</param>
    /// <param name="skillno"> 技能ID</param>
    public void SendActionSkill(int x, int y, int skillno)
    {
        // OnFrontCharListCallback also calls this, with skill 13 and the current location.
        Proto_CS_ActionSkill cs = new Proto_CS_ActionSkill();
        cs.X = x;
        cs.Y = y;
        cs.Skillno = skillno;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTION_SKILL_FUNC, cs);
    }

    /// <summary>
    /// 动作
    /// </summary>
    /// <param name="x">坐标x</param>
    /// <param name="y">坐标y</param>
    /// <param name="action">动作ID</param>
    public void SendAction(int x, int y, int action, string kuid = "")
    {
        Proto_CS_Action cs = new Proto_CS_Action();
        cs.X = x;
        cs.Y = y;
        cs.Actionno = action;
        // An empty or null kuid falls back to the main role's uid.
        cs.KUid = string.IsNullOrEmpty(kuid)?PlayerDataHolder.MainPlayerUid:kuid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACTION_FUNC, cs);
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="haveskillindex">拥有技能索引,相对于技能栏里的0-15</param>
    /// <param name="havetechindex">拥有技能的科技</param>
    /// <param name="toindex">目标对象</param>
    public void SendUseTech(int haveskillindex, int havetechindex, int toindex, string kuid)
    {
        // The caller must pass the role's uid; this method sets no default.
        Proto_CS_UseTech cs = new Proto_CS_UseTech();
        cs.Haveskillindex = haveskillindex;
        cs.Havetechindex = havetechindex;
        cs.Toindex = toindex;
        cs.KUid = kuid; //使用技能操作类型统一，是否使用使用注册表里的标识

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_USE_TECH_FUNC, cs);
    }

    /// <summary>
    /// 交换技能栏两个技能的顺序
    /// </summary>
    /// <param name="fromindex"></param>
    /// <param name="toindex"></param>
    public void SendSkillExchange(int fromindex, int toindex, string uid)
    {
        // The result is reported by OnSkillExchangeCallback as a SKILL_EXCHANGE event without a
        // payload.
        Proto_CS_SkillExchange cs = new Proto_CS_SkillExchange();
        cs.Srcindex = fromindex;
        cs.Dstindex = toindex;
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_SKILL_EXCHANGE_FUNC, cs);
    }

    /// <summary>
    /// 坐骑位置调整
    /// </summary>
    /// <param name="index"></param>
    /// <param name="KUid"></param>
    public void SendPos(int index, string KUid)
    {
        // Replies come back through OnPosCallback, which stores the new pos on the role.
        Proto_CS_Pos cs = new Proto_CS_Pos();
        cs.Pos = index;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_POS_FUNC, cs);
    }

    /// <summary>
    /// 菜单按钮功能
    /// </summary>
    /// <param name="func"></param>
    /// <param name="data"></param>
    /// <param name="Kuid"></param>
    /// <param name="callfunc"></param>
    public void SendMenu(int func, string data, string Kuid = "", string callfunc = "")
    {
        // Callbackfunc and KUid default to empty strings when the caller leaves them out.
        Proto_CS_Menu cs = new Proto_CS_Menu();
        cs.Func = func;
        cs.Data = data;
        cs.Callbackfunc = callfunc;
        cs.KUid = Kuid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MENU_FUNC, cs);
    }

    /// <summary>
    /// 重置BP
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="KUid"></param>
    public void SendResetBp(string rType, string KUid)
    {
        // The methods from here to SendChangeBPName all send Proto_CS_PlayerPoint on the same id;
        // they differ in Type and in which fields they fill. Every reply comes back through
        // OnBPCallBack as BP_EVENT.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 增加或减少BP
    /// </summary>
    /// <param name="rType"></param>
    /// <param name="vital"></param>
    /// <param name="str"></param>
    /// <param name="tgh"></param>
    /// <param name="quick"></param>
    /// <param name="magic"></param>
    /// <param name="KUid"></param>
    public void SendAddOrCutBp(string rType, int vital, int str, int tgh, int quick, int magic, string KUid)
    {
        // The five stat deltas and the role uid go out together; Type tells add from subtract.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.Vital = vital;
        cs.Str = str;
        cs.Tgh = tgh;
        cs.Quick = quick;
        cs.Magic = magic;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 重置精灵
    /// </summary>
    /// <param name="uid"></param>
    public void SendResetAttr(string rType, int rEarth, int rWater, int rFire, int rWind, string KUid)
    {
        // Carries the four element values for an element reset.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.Earth = rEarth;
        cs.Water = rWater;
        cs.Fire = rFire;
        cs.Wind = rWind;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 切换种族
    /// </summary>
    /// <param name="uid"></param>
    public void SendQieHuanBP(string rType, int rIndex, string KUid)
    {
        // Only Bpindex is set besides Type and KUid.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.Bpindex = rIndex;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 切换种族
    /// </summary>
    /// <param name="uid"></param>
    public void SendKaiTongBP(string rType, string KUid)
    {
        // Only the type and the uid are sent.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 修改名字
    /// </summary>
    /// <param name="uid"></param>
    public void SendChangeName(string rType, string rName, string KUid)
    {
        // Only Name is filled besides Type and KUid.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.Name = rName;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 重置BP点
    /// </summary>
    /// <param name="uid"></param>
    public void SendChongZhiBP(string rType, string KUid)
    {
        // Same fields as SendKaiTongBP; only the caller's Type tells the two apart.
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        cs.Type = rType;
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    public void SendGetBPName(string KUid)
    {
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        // A fixed Type string; the reply comes back through OnBPCallBack.
        cs.Type = "获取BP名字";
        cs.KUid = KUid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    /// <summary>
    /// 修改BP名字
    /// </summary>
    /// <param name="index"></param>
    /// <param name="name"></param>
    public void SendChangeBPName(string kuid, int index, string name)
    {
        Proto_CS_PlayerPoint cs = new Proto_CS_PlayerPoint();
        // A fixed Type string with the slot index and the new name.
        cs.Type = "修改BP名字";
        cs.Bpindex = index;
        cs.Name = name;
        cs.KUid = kuid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_PLAYER_POING_FUNC, cs);
    }

    private void OnBPCallBack(byte[] data)
    {
        // The whole point reply goes to listeners, which tell the cases apart by its Type.
        var msg = NetManager.ReadMsg<Proto_SC_PlayerPoint>(data);
        OnEvent.Dispatch(ROLE_TYPE_EVENT.BP_EVENT, msg);
    }

    /// <summary>
    /// 发送安全信息
    /// </summary>
    public void SendSecurityInfo(Proto_CS_Lock info)
    {
        // The caller builds the whole Proto_CS_Lock; it is sent as given.
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_LOCK_FUNC, info);
    }

    #region 技能重新排序

    private void OnSkillExchangeCallback(byte[] data)
    {
        // The dispatch carries no payload, so listeners must read the skill data from
        // PlayerDataHolder again.
        var msg = NetManager.ReadMsg<Proto_SC_SkillExchange>(data);
        OnEvent.Dispatch(ROLE_TYPE_EVENT.SKILL_EXCHANGE);
    }

    #endregion

    #region 银行
    /// <summary>
    /// 向服务器发送消息
    /// </summary>
    /// <param name="banktype"></param>
    /// <param name="uid"></param>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <param name="num"></param>
    /// <param name="indexList"></param>
    public void SendBankMessage(BANK_TYPE banktype, string uid ,string type, int index = 0, int num = 0, List<int> indexList = null)
    {
        // The optional index list is copied into the request one entry at a time; null leaves it
        // empty.
        Proto_CS_Bank cs = new Proto_CS_Bank();
        cs.Type = type;
        cs.Index = index;
        cs.Num = num;
        if (indexList != null)
        {
            for (int i = 0; i < indexList.Count; i++)
            {
                cs.IndexList.Add(indexList[i]);
            }
        }
        cs.KUid = uid;
        // PERSONAL_BANK goes out on the personal bank protocol. Any other bank type except
        // ACCOUNT_BANK sends nothing.
        switch(banktype)
        {
            case BANK_TYPE.PERSONAL_BANK:
                Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BANK_FUNC, cs);
                break;
            case BANK_TYPE.ACCOUNT_BANK:
                Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC, cs);
                break;
        }
    }
    #endregion

    public void SendChangeJob(string type, string uid, int job = -1)
    {
        Proto_CS_JobSwitch cs = new Proto_CS_JobSwitch();
        cs.Type = type;
        cs.KUid = uid;
        // Job defaults to -1 when the caller leaves it out.
        cs.Index = job;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_JOBSWITCH_FUNC, cs);
    }


    /// <summary>
    /// 本地货币资源
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetCurrenyResName(PROTO_CURRENCY type)
    {
        // Maps a currency to its sprite name. CRYSTAL and CRYSTAL_ALL share an icon, as do FAME
        // and DFAMEMAX. An unlisted type gives an empty string.
        string res = "";
        switch (type)
        {
            case PROTO_CURRENCY.PROTO_CURRENCY_GOLD:
                res = "com_img_gold";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL:
                res = "icon_shuzuan";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL:
                res = "icon_shuzuan_bind";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL:
                res = "icon_shuzuan";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CARD:
                res = "com_img_vigor";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_FAME:
                res = "icon_shengwang";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DFAMEMAX:
                res = "icon_shengwang";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT:
                res = "icon_huobi07";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DRAW_WISH_KEY:
                res = "icon_yaoshi01";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_ITEMSTONE:
                res = "com_img_shenmi";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_PETEXPBUFF:
                res = "com_img_exp";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE:
                res = "com_img_magicCore";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DRAW_MCZS:
                res = "icon_mizang";
                break;
        }

        return res;
    }

    /// <summary>
    /// 货币资源路径
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetCurrenyRes(PROTO_CURRENCY type)
    {
        // The full asset path for each currency, matching GetCurrenyResName's names. The wish key
        // comes from the ActivityWelfare atlas and the rest from common_moli; unlisted types give
        // an empty string.
        string res = "";
        switch (type)
        {
            case PROTO_CURRENCY.PROTO_CURRENCY_GOLD:
                res = "assets/res/art/ui/atlastex/common_moli/com_img_gold.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL:
                res = "assets/res/art/ui/atlastex/common_moli/icon_shuzuan.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL:
                res = "assets/res/art/ui/atlastex/common_moli/icon_shuzuan_bind.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL:
                res = "assets/res/art/ui/atlastex/common_moli/icon_shuzuan.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CARD:
                res = "assets/res/art/ui/atlastex/common_moli/com_img_vigor.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_FAME:
                res = "assets/res/art/ui/atlastex/common_moli/icon_shengwang.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DFAMEMAX:
                res = "assets/res/art/ui/atlastex/common_moli/icon_shengwang.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT:
                res = "assets/res/art/ui/atlastex/common_moli/icon_huobi07.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DRAW_WISH_KEY:
                res = "assets/res/art/ui/atlastex/ActivityWelfare/icon_yaoshi01.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_ITEMSTONE:
                res = "assets/res/art/ui/atlastex/common_moli/com_img_shenmi.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_PETEXPBUFF:
                res = "assets/res/art/ui/atlastex/common_moli/com_img_exp.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE:
                res = "assets/res/art/ui/atlastex/common_moli/com_img_magicCore.png";
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DRAW_MCZS:
                res = "assets/res/art/ui/atlastex/common_moli/icon_mizang.png";
                break;
        }

        return res;
    }

    /// <summary>
    /// 获取货币数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetCurrenyNum(string uid ,PROTO_CURRENCY type)
    {
        // Reads the role's cached currency fields as filled by OnUpdatePlayerCallback. CRYSTAL_ALL
        // adds free and locked crystal, so 30 plus 20 gives 50. DFAMEMAX, PETEXPBUFF and
        // DRAW_WISH_KEY are not in this switch and return 0.
        int value = 0;
        var playerData = PlayerDataHolder.GetPlayerFromUid(uid);
        switch (type)
        {
            case PROTO_CURRENCY.PROTO_CURRENCY_GOLD:
                value = playerData.gold;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL:
                value = playerData.crystal + playerData.lockCrystal;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL:
                value = playerData.crystal;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL:
                value = playerData.lockCrystal;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_CARD:
                value = playerData.vigor;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_FAME:
                value = playerData.fame;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT:
                value = playerData.integralNum;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_ITEMSTONE:
                value = playerData.petResetItemNum;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE:
                value = playerData.MagicCore;
                break;
            case PROTO_CURRENCY.PROTO_CURRENCY_DRAW_MCZS:
                value = playerData.keyMczx;
                break;
        }

        return value;
    }

    /// <summary>
    /// 离线战斗
    /// </summary>
    public void SendOfflineBattle(string uid)
    {
        // A fixed Type string on the offline-command id for the given uid.
        Proto_CS_OfflineCommand cs = new Proto_CS_OfflineCommand();
        cs.Type = "设置离线命令";
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_OFFLINECOMMAND_FUNC, cs);
    }

    /// <summary>
    /// 在指定位置显示货币tip
    /// </summary>
    /// <param name="type"></param>
    /// <param name="position"></param>
    public void ShowMoneyTips(string uid,PROTO_CURRENCY type, UnityEngine.Vector2 position, bool showBindCrystal = true)
    {
        // The showBindCrystal flag is passed on to MoneyTipsPanel.Open with the uid, type and
        // position.
        UIManager.GetUIPanel<MoneyTipsPanel>().Open(uid, type, position, showBindCrystal);
    }

    /// <summary>
    /// 通过uid获得该户头的个人银行数据
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public Dictionary<string, Proto_SC_Bank> GetBankDataByUid(string uid)
    {
        // Creates an empty page dictionary for an unknown uid, so the result is never null while
        // the manager is alive. The caller gets the live dictionary, and changes to it show up in
        // the cache.
        if (!bankData.ContainsKey(uid))
        {
            Dictionary<string, Proto_SC_Bank> data = new Dictionary<string, Proto_SC_Bank>();
            bankData.Add(uid, data);
        }
        return bankData[uid];
    }

    public void SendAutoBattle(string type,string uid)
    {
        // Starts, stops or asks for idle farming by Type; replies arrive in OnAutoBattleCallback.
        Proto_CS_AutoBattle cs = new Proto_CS_AutoBattle();
        cs.Type = type;
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, cs);
    }

    public void ShowOrHideOnHookWindow(bool isShow)
    {
        // Reads the current PlayerDataHolder.playerData, not a uid. The panel is shown or hidden
        // only when encounterStatus is nonzero and the panel is open. The flag is stored in every
        // case.
        if (PlayerDataHolder.playerData.encounterStatus != 0)
        {
            OnHookWindowPanel onHookPanel = UIManager.GetUIPanel<OnHookWindowPanel>();
            if(onHookPanel.eUIState == EUIState.Open)
                onHookPanel.m_Obj_Main.SetActive(isShow);
        }
        isShowOrHideOnHookWindow = isShow;
    }
    #endregion


    #region 计时报酬数据
    private void OnAutoBattleCallback(byte[] data)
    {
        // AUTO_BATTLE is dispatched after the switch for every reply, whatever its Type.
        var msg = NetManager.ReadMsg<Proto_SC_AutoBattle>(data);
        // Idle farming of the main character shows its window; the start time and the rewards are
        // kept by uid for the windows, which take the reply through AUTO_BATTLE.
        switch (msg.Type)
        {
            case "开始挂机":
                // A start overwrites the stored start time; the window opens only for the main
                // role and only if it is closed.
                OnHookStartTime[msg.KUid] = msg.StartTime;
                if (msg.KUid == PlayerDataHolder.MainPlayerUid && UIManager.GetUIPanel<OnHookWindowPanel>().eUIState != EUIState.Open)
                {
                    UIManager.GetUIPanel<OnHookWindowPanel>().Open();
                }
                break;
            case "停止挂机":
                // A stop drops both the start time and the reward list, so the getter below
                // returns null until the next reward view.
                OnHookStartTime.Remove(msg.KUid);
                m_rewardListInfo.Remove(msg.KUid);
                break;
            case "奖励查看":
                OnHookStartTime[msg.KUid] = msg.StartTime;
                // The rewards are copied into a new list, so later changes to msg.List do not
                // reach the cache.
                m_rewardListInfo[msg.KUid] = new List<Proto_AutoBattle_Reward>(msg.List);
                break;
        }
        OnEvent.Dispatch(ROLE_TYPE_EVENT.AUTO_BATTLE, msg);
    }
    public List<Proto_AutoBattle_Reward> GetRewardListInfoByUid(string uid)
    {
        // Returns the cached list itself, or null if the uid has no rewards.
        if (m_rewardListInfo.TryGetValue(uid, out List<Proto_AutoBattle_Reward> rewardList))
        {
            return rewardList;
        }
        return null;
    }    
    
    
    /// <summary>
    /// 通过uid获取计时报酬经过的时间
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public int GetOnHookRewardTimeByUid(string uid)
    {
        // Returns 0 for an unknown uid, the same value as a recorded zero.
        if (m_onHookRewardTime.TryGetValue(uid, out int time))
        {
            return time;
        }
        return 0;
    }

    public void SetOnHookRewardTimeByUid(string uid, int time)
    {
        // Upsert: an existing uid is overwritten and a new one is added.
        if (m_onHookRewardTime.ContainsKey(uid))
        {
            m_onHookRewardTime[uid] = time;
        }
        else
        {
            m_onHookRewardTime.Add(uid, time);
        }
    }
    #endregion

    #region 战斗加速
    // 战斗加速设置
    private void OnSpeedUpCallback(byte[] data)
    {
        // Only the "没有开通" reply is handled, with a purchase prompt whose confirm button runs
        // OnMessageBoxCallback. Other reply types do nothing here.
        var msg = NetManager.ReadMsg<Proto_SC_BattleSpeed>(data);
        if (msg.Type == "没有开通")
        {
            Manager<NotifyManager>.Instance.ShowMessageBox("您是否购买战斗加速权益（30天）？", "温馨提示", OnMessageBoxCallback);
        }
    }

    private void OnMessageBoxCallback()
    {
        // RechargeTip is a value type built field by field and passed to RechargeManager.
        RechargeTip tip = default(RechargeTip);
        // Both the price and the ID come from recharge config entry 26, so that entry must exist
        // in DataMap.
        tip.MoneyNum = Manager<ConfigManager>.Instance.GetTbRechargeConfig().DataMap[26].Rmb;
        tip.ID = 26;
        tip.Type = RechargeTipType.battleSpeed;
        tip.Uid = PlayerDataHolder.MainPlayerUid;
        tip.Info = "战斗加速权益（30天）";
        // The purchase request goes out for the main role's uid, which is also set in the tip.
        Manager<RechargeManager>.Instance.SendS2CGetPlats(PlayerDataHolder.MainPlayerUid, tip);
    }

    public void SendSetSpeedFlg(string type, string uid)
    {
        // The Type string and uid are sent as given; replies go through OnSpeedUpCallback.
        Proto_CS_BattleSpeed cs = new Proto_CS_BattleSpeed();
        cs.Type = type;
        cs.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_BATTLE_SPEED_FUNC, cs);
    }
    #endregion
}
