// ******************************
// Description: 角色实体
// ******************************
using System;
using UnityEngine;
using UniRx;
using Random = UnityEngine.Random;

public partial class CharacterEntity : EntityBase
{
    /// <summary>是否是玩家：是玩家的话由PlayerManager管理</summary>
    public bool isPlayer { get; set; }

    /// <summary>玩家面向全局变量，NPC所面向方向由它控制</summary>
    public Direction direction
    {
        get
        {
            // Without a display system there is no animation state to read, so the getter falls
            // back to a fixed LeftUp; the setter likewise does nothing until Init has created
            // DisplaySys.
            if (DisplaySys != null)
            {
                return DisplaySys.curAnimDirection;
            }
            return Direction.LeftUp;
        }
        set
        {
            DisplaySys?.ChangeDirection(value);
        }
    }

    /// <summary>实体动画系统，管理实体动画</summary>
    public CharacterDisplaySystem DisplaySys { get; private set; }
    /// <summary>实体走路系统，管理实体移动</summary>
    public WalkSystem walkSys { get; private set; }

    /// <summary>当前动画类型索引，查找类型表对应获取动画名称拼接而成的名称数组中的类型名称</summary>
    public int currentAction { get; private set; }

    /// <summary>实体使用显示优化表现，当实体不在屏时停止动画播放减少消耗</summary>
    public bool useOptimize { get; set; }

    /// <summary>角色速度</summary>
    public Single MoveSpeed { get; set; } = WALK_MOVESPEED;

    /// <summary>实体是否跑步</summary>
    private bool running = false;
    /// <summary>
    /// Setting Running is what recomputes MoveSpeed, so a change to the VIP card, ride skill or
    /// play-card time takes effect only on the next assignment to this property.
    /// </summary>
    public bool Running
    {
        get
        {
            return this.running;
        }
        set
        {
            this.running = value;
            // Example: running with a VIP card, RideSkinGoRun of 1 and an active play card gives 6
            // × 1.2 = 7.2, then 7.2 × 1 = 7.2, then 7.2 × 1.1 = 7.92.
            var speed = running ? RUN_MOVESPEED : WALK_MOVESPEED;
            // A non-zero vipCard multiplies the base speed by 1 + SUPREME_CARD_MULTIPLE; the
            // ride-skin factor is then applied as a plain multiplier, so a factor of 0 would stop
            // the character.
            MoveSpeed = (PlayerDataHolder.playerData.vipCard == 0) ? speed : speed * (1 + SUPREME_CARD_MULTIPLE);
            //如果骑骑骑的技能生效这里进行加成
            MoveSpeed = PlayerDataHolder.playerData.RideSkinGoRun * MoveSpeed;
            // The play-card bonus applies only while its end time is still ahead of the server
            // clock.
            bool tmp = PlayerDataHolder.playerData.PlayCardTime - TimeManager.GetServerTime() > 0;
            MoveSpeed = tmp ? MoveSpeed * (1 + PLAY_CARD_MULTIPLE) : MoveSpeed;
        }
    }

    /// <summary>角色数据</summary>
    public virtual CharacterData data
    {
        get { return m_Data; }
        protected set
        {
            // The raw value is stored before the validity check, so an invalid data object still
            // replaces the old one; only the UI and animation refresh below are skipped.
            m_Data = value;
            //判断数据无效后不进行后续逻辑
            if (!value.IsValid()) return;
            worldUI.SetName(m_Data.name);
            // Name colour has three tiers: the local player's own objindex, then team members
            // found in TeamManager's MulitObjindex, then everyone else.
            if (m_Data.objindex == PlayerDataHolder.playerData.objindex)
            {
                worldUI.SetNameColor(new Color32(50, 255, 2, 255));
            }
            else if (Manager<TeamManager>.Instance.MulitObjindex.ContainsKey(m_Data.objindex))
            {
                worldUI.SetNameColor(new Color32(0, 255, 220, 255));
            }
            else
            {
                worldUI.SetNameColor(new Color32(211, 255, 159, 255));
            }
            //设置动画数据，根据动画ID判断是否要刷新动画
            if (DisplaySys.GetCurAnimId() != m_Data.animationDataID)
            {
                string path;
                // GetAniMatConfig fills the material path and returns whether an outline is
                // needed, which is applied right after SetCharacter.
                bool blacks = EntityFactory.GetAniMatConfig(m_Data, out path);
                DisplaySys.SetCharacter(m_Data.animationDataID,
                    m_Data.weaponsAnimid,
                    m_Data.baseAnimid
                    ,path);
                DisplaySys.SetOutline(blacks);
            }
        }
    }

    /// <summary>角色Ui</summary>
    public CharacterUI characterUI => m_WorldUI != null ? m_WorldUI as CharacterUI : null;

    /// <summary>开启角色层级遮挡显示效果 注:不可用较低的消耗调用该方法</summary>
    public void OpenOcclusionShowEffect()
    {
        DisplaySys.OpenOcclusionShowEffect();
        if (characterUI != null)
        {
            characterUI.OpenOcclusionShowEffect();
        }

        // The flag lets CloseOcclusionShowEffect return early when the effect was never opened.
        isOpenOcclusionEffect = true;
    }

    /// <summary>关闭角色层级遮挡显示效果 注:不可用较低的消耗调用该方法</summary>
    public void CloseOcclusionShowEffect()
    {
        // Repeated close calls cost nothing after the first, because the flag is cleared before
        // the display and UI are touched.
        if (!isOpenOcclusionEffect) return;

        isOpenOcclusionEffect = false;
        DisplaySys.CloseOcclusionShowEffect();
        if (characterUI != null)
        {
            characterUI.CloseOcclusionShowEffect();
        }
    }
}

public partial class CharacterEntity
{

    /// <summary>实体特效管理</summary>
    protected CharacterEffectManager m_CharacterEffectManager = null;

    /// <summary>角色特效管理</summary>
    public CharacterEffectManager characterEffectManager
    {
        get
        {
            // The first child CharacterEffectManager found is cached; if none exists the field
            // stays null and the search is repeated on every access, which is why callers use ?.
            // on it.
            if (m_CharacterEffectManager == null)
            {
                m_CharacterEffectManager =
                    GetComponentInChildren<CharacterEffectManager>();
            }
            return m_CharacterEffectManager;
        }
    }

}
public partial class CharacterEntity
{
    #region 常量

    /// <summary>角色行走速度</summary>
    private const float WALK_MOVESPEED = 4f;

    /// <summary>至尊卡增加的移动速度的倍数</summary>
    private const float SUPREME_CARD_MULTIPLE = 0.2f;

    /// <summary>陪玩卡增加的移动速度的倍数</summary>
    private const float PLAY_CARD_MULTIPLE = 0.1f;

    /// <summary>角色奔跑速度</summary>
    private const float RUN_MOVESPEED = 6f;

    /// <summary>
    /// Half-width, in tiles, of the square area around the character in which auto-hook movement
    /// picks random targets.
    /// </summary>
    private const int HOOK_RECT_X_MAX = 2;

    private const int HOOK_RECT_Y_MAX = 2;

    #endregion

    #region 变量

    /// <summary>
    /// Bounds of the hook area, filled by SetHookRect and read by HookMove; they stay zero until
    /// SetHookRect is called.
    /// </summary>
    private int rect_max_x;
    private int rect_min_x;

    private int rect_max_y;
    private int rect_min_y;

    #endregion

    /// <summary>角色数据</summary>
    protected CharacterData m_Data;

    // 动画下属具体指向
    [SerializeField]
    private GameObject characterObj;

    /// <summary>
    /// Three overlay slots used by Variant (index 0 for back, 1 for up, 2 for down), so the
    /// serialized array needs at least three entries.
    /// </summary>
    [SerializeField]
    private EffectEntity[] VariantEffects;

    /// <summary>玩家--传送带特效</summary>
    private GameObject m_PlayerTransferEffect = null;
    /// <summary>玩家--传送带开关</summary>
    private bool m_PlayerTransStatus = false;
    /// <summary>玩家--设置传送带特效句柄</summary>
    private int m_PlayerTransferHandle = 0;
    /// <summary>
    /// Loaded prefab kept so OnDestroy can hand it back to ResourceManager; m_PlayerTransferEffect
    /// is the instance cloned from it.
    /// </summary>
    private GameObject transferTemplate = null;

    /// <summary>跟随系统</summary>
    private FollowSystem mFollowSystem;
    /// <summary>
    /// While true the character is driven by mFollowSystem and MoveTo calls are ignored.
    /// </summary>
    private bool isFollowModel;
    private CharacterEntity followTarget;

    private bool isOpenOcclusionEffect = false;

    // 实体actor初始化,手动
    public override void Init()
    {
        // A second Init would create a second display system and double-subscribe the events, so
        // it is logged and refused; OnDespawned resets isInit so a pooled entity can be
        // initialised again.
        if (this.isInit)
        {
            Debug.LogError(
                string.Format("{0}({1}) 被初化多次", this.gameObject.name, this.gameObject.GetInstanceID()));
            return;
        }
        base.Init();
        // The display system must exist before the data setter runs, because that setter calls
        // DisplaySys without a null check.
        DisplaySys = CharacterDisplaySystem.Create(this.characterObj);
        AddSystem(DisplaySys);
        walkSys = AddSystem<WalkSystem>();

        // These subscriptions are removed in OnDespawned, keeping pooled entities from collecting
        // duplicate handlers.
        DisplaySys.OnStarted += Animator_OnStarted;

        //管理Npc附属节点
        DisplaySys.OnCharacterChange += onDisplayChange;
        DisplaySys.OnRideChange += onDisplayChange;
        this.isInit = true;
    }

    private bool isInit = false;

    private void OnEnable()
    {
        // Only the player's name and title follow the displayNameSwitch setting: above 0 shows the
        // name, above 1 also shows the title.
        if (isPlayer)
        {
            (worldUI as CharacterUI).SetNameEnabled(GameConfig.systemConfig.displayNameSwitch > 0);
            (worldUI as CharacterUI).SetTitleVisable(GameConfig.systemConfig.displayNameSwitch > 1);
        }
    }

    //角色隐藏时停止播放特效避免视距外还有残留特效
    //特效对象池优化时要注意调用是否没关闭隐藏的特效
    private void OnDisable()
    {
        if (isPlayer)
        {
            (worldUI as CharacterUI).SetNameEnabled(false);
            (worldUI as CharacterUI).SetTitleVisable(false);
        }
        // Each variant overlay is stopped if it is playing and then hidden, so nothing stays drawn
        // while the character is inactive.
        for (int i = 0; i < VariantEffects.Length; i++)
        {
            var item = VariantEffects[i];
            if (item.gameObject.activeSelf)
            {
                item.Stop();
            }
            item.gameObject.SetActive(false);
        }
    }

    protected override void OnDestroy()
    {
        // A non-zero handle means the transfer-effect load is still pending; removing it keeps the
        // callback from running on a destroyed object.
        if (this.m_PlayerTransferHandle != 0)
        {
            ResourceManager.Instance.RemoveAssetLoadHandle(this.m_PlayerTransferHandle);
            this.m_PlayerTransferHandle = 0;
        }
        if (this.transferTemplate != null)
        {
            ResourceManager.Instance.DisposeAsset(this.transferTemplate);
            this.transferTemplate = null;
        }
        // clearOnDespawn runs before base.OnDestroy so walk, follow and occlusion state are
        // cleared while the systems are still reachable.
        clearOnDespawn();
        m_CharacterEffectManager = null;
        m_PlayerTransferEffect = null;
        isInit = false;

        for (int i = 0; i < VariantEffects.Length; i++)
        {
            var item = VariantEffects[i];
            if (item.gameObject.activeSelf)
            {
                item.Stop();
            }
            item.gameObject.SetActive(false);

        }
        VariantEffects = null;
        base.OnDestroy();
    }

    /// <summary>
    /// 自动寻路，当前位置移动到目标点，根据路径信息逐格移动，使用该方法内部自动使用行走速度参数
    /// </summary>
    /// <param name="targetLoc">目标点</param>
    /// <param name="reachCallBack">达到目标点或中断移动后的回调</param>
    /// <returns>行走ID</returns>
    public int MoveTo(Vector2Int targetLoc, Action<bool, EWalkError> reachCallBack = null)
    {
        // In follow mode the walk is refused: 0 is returned and reachCallBack is never called.
        if (isFollowModel) return 0;
        return walkSys.MoveTo(targetLoc, reachCallBack);
    }

    /// <summary>
    /// 自动寻路，当前位置移动到目标点，根据路径信息逐格移动，使用该方法内部自动使用行走速度参数
    /// </summary>
    /// <param name="targetMapPoint">目标点</param>
    /// <param name="reachCallBack">达到目标点或中断移动后的回调</param>
    /// <returns>行走ID</returns>
    public int MoveTo(MapPoint targetMapPoint, Action<bool, EWalkError> reachCallBack = null)
    {
        // Same follow-mode guard as the Vector2Int overload; no callback is made when 0 is
        // returned.
        if (isFollowModel) return 0;
        return walkSys.MoveTo(targetMapPoint, reachCallBack);
    }
}
public partial class CharacterEntity
{
    /// <summary>停止挂机</summary>
    public void StopHookMove()
    {
        // CustomCancel is not one of the errors MoveToCallback retries on, so this ends the
        // hook-move loop.
        walkSys.StopMove(false, EWalkError.CustomCancel);
        Manager<NotifyManager>.Instance.Tip("已停止挂机");
    }

    /// <summary>
    /// Builds the hook area as the character's tile plus or minus two, clamped at 0 below and at
    /// the map width or height above; call it before SetHookMove so HookMove has bounds.
    /// </summary>
    public void SetHookRect()
    {
        var curMap = MonoSingleton<MapManager>.instance.currentMapData;
        var mapX = curMap.width;
        var mapY = curMap.height;

        // Example: location.x 10 on a 50-wide map gives rect_min_x 8 and rect_max_x 12; at
        // location.x 1 the minimum clamps to 0.
        rect_max_x = location.x + HOOK_RECT_X_MAX > mapX ? mapX : location.x + HOOK_RECT_X_MAX;
        rect_min_x = location.x - HOOK_RECT_X_MAX < 0 ? 0 : location.x - HOOK_RECT_X_MAX;

        rect_max_y = location.y + HOOK_RECT_Y_MAX > mapY ? mapY : location.y + HOOK_RECT_Y_MAX;
        rect_min_y = location.y - HOOK_RECT_Y_MAX < 0 ? 0 : location.y - HOOK_RECT_Y_MAX;
    }

    /// <summary>
    /// 设置角色移动
    /// </summary>
    public void SetHookMove()
    {
        //普通用户停止移动 返回
        if (!Manager<LoginManager>.Instance.IsAdvancedVerSion) return;
        //挂机卡剩余时间返回
        if (PlayerDataHolder.playerData.EnjoyCardTime - TimeManager.GetServerTime() > 0)
        {
            return;
        }
        //挂机状态下开始挂机移动
        if (Manager<RoleManager>.Instance.OnHookStatus)
        {
            HookMove();
        }
    }

    /// <summary>
    /// Starts one leg of the hook loop; MoveToCallback calls it again when the leg ends, so the
    /// loop lasts until OnHookStatus goes false or a walk fails for another reason.
    /// </summary>
    private void HookMove()
    {
        //取消挂机终止移动
        if (!Manager<RoleManager>.Instance.OnHookStatus) return;

        Vector2Int target_location = new Vector2Int();
        // UnityEngine.Random.Range with ints excludes the upper bound, so with bounds 8 and 12 the
        // target x is one of 8, 9, 10 or 11.
        target_location.x = UnityEngine.Random.Range(rect_min_x, rect_max_x);
        target_location.y = UnityEngine.Random.Range(rect_min_y, rect_max_y);

        // Going through MoveTo means follow mode also stops the loop, since MoveTo then returns 0
        // without calling back.
        MoveTo(target_location, MoveToCallback);
    }

    private void MoveToCallback(bool succ, EWalkError type)
    {
        if (succ)
        {
            //继续移动
            HookMove();
        }
        else
        {
            //目标位置改变
            if (type == EWalkError.HaveAtTarget || type == EWalkError.TargetCannotReach)
            {
                HookMove();
            }
        }
    }

    /// <summary>
    /// Called on the followed entity: if it is itself following someone, the new member is attached
    /// to its FollowSystem, otherwise to its WalkSystem, so a chain passes movement from one link
    /// to the next.
    /// </summary>
    private void setMember(FollowSystem memberFollower)
    {
        if (isFollowModel)
        {
            mFollowSystem?.SetMember(memberFollower);
        }
        else
        {
            walkSys?.SetMember(memberFollower);
        }
    }

    /// <summary>
    /// Freezes this character's own walking, adds a FollowSystem and registers that system on the
    /// target; StopFollow undoes these steps in reverse.
    /// </summary>
    public void StartFollow(CharacterEntity target)
    {
        if (isFollowModel) return;
        isFollowModel = true;
        walkSys.FreezeMove(true);
        this.followTarget = target;
        this.mFollowSystem = AddSystem<FollowSystem>();
        target.setMember(mFollowSystem);
    }

    public void StopFollow()
    {
        if (!isFollowModel) return;

        isFollowModel = false;
        // The target is told to drop its member before this follow system is destroyed, so it
        // never holds a destroyed system.
        this.followTarget.setMember(null);
        followTarget = null;
        walkSys.UnFreezeMove();
        this.mFollowSystem.Destroy();
        this.mFollowSystem = null;
    }

    /// <summary>禁止使用,使用移动</summary>
    public override void SetLocation(Vector2Int targetLocation)
    {
        // Setting the same tile is a no-op; otherwise any walk in progress is cancelled before the
        // jump so it cannot move the character back.
        if (location == targetLocation) return;
        walkSys.StopMove(true, EWalkError.CustomCancel);
        base.SetLocation(targetLocation);
    }
    /// <summary>直接设置位置,用于≤2格修正</summary>
    public void CorrectLocation(Vector2Int targetLocation)
    {
        // Unlike SetLocation, the correction goes through the walk system without cancelling the
        // current walk.
        if (location == targetLocation) return;
        walkSys.CorrectLocation(targetLocation);
    }
    public void LookAtLocation(Vector2Int targetLoc)
    {
        if (enabled == false)
        {
            return;
        }
        // Nothing is done when the target equals the player's stored location.
        if (PlayerDataHolder.location == targetLoc)
        {
            return;
        }
        // The difference vector from this character's tile is turned into one of the diamond
        // directions by LookAtDirection.
        Vector2Int locaDir = targetLoc - location;
        LookAtDirection(locaDir);
    }
    public void LookAtDirection(Vector2Int locaDir)
    {
        if (enabled == false)
        {
            return;
        }
        // Turning is blocked while tradeStatus is above zero.
        if (PlayerDataHolder.tradeStatus > 0)
        {
            return;
        }
        Direction toward = DirectionExtension.DiamondVector2IntToDirection(locaDir);
        // A walk message is sent only when the facing actually changes, so repeated calls with the
        // same direction send nothing.
        if (toward == direction)
        {
            return;
        }
        direction = toward;
        // The turn is reported to the server as a walk at the current tile carrying the direction
        // character from DirectionToChar.
        var h_s = DirectionExtension.DirectionToChar(direction, 1).ToString();
        Manager<RoleManager>.Instance.SendWalk(location.x, location.y, h_s);
    }
    /// <summary>更新角色数据</summary>
    public virtual void SetData(CharacterData newData)
    {
        // The status bits are carried over from the current data, so local flags such as party,
        // leader, battle or watch survive a data refresh.
        newData.status = data.status;
        data = newData;
        // Players show their title and badge, pets and player NPCs have both cleared, and other
        // types keep whatever the UI already showed.
        if (data.charEntityType == CharacterEntityType.Player)
        {
            characterUI?.ShowTitle(data.titleName, data.titleBack);
            characterUI?.ShowBadge(data.Badge);
        }
        else if (data.charEntityType == CharacterEntityType.Pet || data.charEntityType == CharacterEntityType.PlayerNpc)
        {
            characterUI?.ShowTitle("", "");
            characterUI?.ShowBadge(0);
        }
        //根据数据，如果有一些特效规则需要改变在这里调用，根据数据刷新下周围特效，用于一些固定特效 如:持盾士兵，回魂等
        characterEffectManager.RefreshPosition();
    }

    public void SetParty()
    {
        // Status helpers edit m_Data's flags with bit OR and AND-NOT directly, so they do not
        // trigger the data setter's UI or animation refresh.
        m_Data.status |= CharacterStatus.CHR_STATUS_PARTY;
    }

    public void SetLeader()
    {
        m_Data.status |= CharacterStatus.CHR_STATUS_LEADER;
    }

    public void ClearPlayerTempLeave()
    {
        m_Data.status &= ~CharacterStatus.CHAR_STATUS_TEMP_LEAVE;
    }

    public void SetTempLeave()
    {
        m_Data.status |= CharacterStatus.CHAR_STATUS_TEMP_LEAVE;
    }

    public void ClearParty()
    {
        m_Data.status &= ~CharacterStatus.CHR_STATUS_PARTY;
    }

    public void ClearLeader()
    {
        m_Data.status &= ~CharacterStatus.CHR_STATUS_LEADER;
    }

    public bool IsLeader()
    {
        return m_Data.IsLeader();
    }

    public bool IsParty()
    {
        return m_Data.IsParty();
    }

    public bool IsNPC()
    {
        return m_Data.IsNPC();
    }

    private void SetStatus(CharacterStatus st)
    {
        this.m_Data.status |= st;
    }

    private void ClearStatus(CharacterStatus st)
    {
        this.m_Data.status &= ~st;
    }

    /// <summary>旋转方向数据，左上角色需转换，根据旋转方向获取下一个方向</summary>
    public void Rotate(bool isClockwise = true)
    {
        // Direction goes through the direction setter, so the display system turns the character
        // at once.
        direction = DirectionExtension.Rotate(direction, isClockwise);
    }

    /// <summary>设置角色名称颜色</summary>
    public void SetNameColor(int color)
    {
        worldUI.SetNameColor(ColorFactory.GetFontColor(color));
    }

    /// <summary>更改角色动画动作</summary>
    //服务器发送角色动作消息后客户端进行反馈
    public void ChangeAction(int action, Direction dir, int effect, int effectArg0, int effectArg1)
    {
        //如果是摆摊角色直接返回
        if (data.IsVender())
        {
            // Vendor characters ignore every action code, and currentAction is left unchanged for
            // them.
            return;
        }
        // currentAction is stored before the switch, so a code with no case here is still recorded
        // while nothing is played.
        currentAction = action;
        switch (action)
        {
            //角色待机动画
            case 0:
                {
                    DisplaySys.PlayIdle();
                    break;
                }

            //角色走路动画
            case 1:
                {
                    // Codes 1 and 33 assign Running, which recomputes MoveSpeed; the other
                    // movement codes only change the animation.
                    Running = false;
                    DisplaySys.Play(ActionType.Walk);
                    break;
                }
            case 30:
                {
                    // Codes 30, 31 and 50 take the server-given direction; 50 changes the facing
                    // without playing anything.
                    direction = dir;
                    //角色走路动画包一层方法应对各种播放状态
                    DisplaySys.Play(ActionType.Walk, true);
                    break;
                }
            case 31:
                {
                    direction = dir;
                    //角色待机动画
                    DisplaySys.Play(ActionType.Idle, true);
                    break;
                }
            case 50:
                {
                    direction = dir;
                    break;
                }
            case 2:
                {
                    DisplaySys.Play(ActionType.Combat, true);
                    break;
                }
            case 3:
                {
                    DisplaySys.Play(ActionType.Run, true);
                    break;
                }
            case 33:
                {
                    Running = true;
                    this.DisplaySys.Play(ActionType.Run);
                    break;
                }
            case 4:
                {
                    DisplaySys.Play(ActionType.Work, true);
                    break;
                }
            case 5:
                {
                    DisplaySys.Play(ActionType.Dead, true);
                    break;
                }
            case 6:
                {
                    DisplaySys.Play(ActionType.Magic, true);
                    break;
                }
            case 7:
                {
                    DisplaySys.Play(ActionType.Attack, true);
                    break;
                }
            case 8:
                {
                    DisplaySys.Play(ActionType.Defence, true);
                    break;
                }
            case 9:
                {
                    DisplaySys.Play(ActionType.Monological, true);
                    break;
                }
            case 10:
                {
                    DisplaySys.Play(ActionType.Dual, true);
                    break;
                }
            case 11:
                {
                    DisplaySys.Play(ActionType.Lean, true);
                    break;
                }
            case 12:
                {
                    DisplaySys.Play(ActionType.Hide, true);
                    break;
                }
            case 13:
                {
                    DisplaySys.Play(ActionType.Summon, true);
                    break;
                }
            case 14:
                {
                    DisplaySys.Play(ActionType.Sit, true);
                    break;
                }
            case 15:
                {
                    DisplaySys.Play(ActionType.Stunned, true);
                    break;
                }
            case 16:
                {
                    DisplaySys.Play(ActionType.Bomb, true);
                    break;
                }
            case 17:
                {
                    DisplaySys.Play(ActionType.Bored, true);
                    break;
                }
            case 18:
                {
                    DisplaySys.Play(ActionType.Propose, true);
                    break;
                }
            case 19:
                {
                    DisplaySys.Play(ActionType.Greet, true);
                    break;
                }
            //角色战斗相关动画，根据效果ID播放角色受击特效/战斗换装/战斗自动匹配动画
            case 40:

                // For 40 and 44 a non-negative effect sets the battle status bit and a negative
                // one clears it; 40 also switches to the idle animation and the given direction.
                characterEffectManager?.DoEffect(CharacterEffectType.Battle, effect, effectArg0, effectArg1);
                if (effect >= 0)
                {
                    SetStatus(CharacterStatus.CHR_STATUS_BATTLE);
                    DisplaySys.Play(ActionType.Idle, true);
                    direction = dir;
                }
                else
                {
                    ClearStatus(CharacterStatus.CHR_STATUS_BATTLE);
                }
                break;
            case 41:
                characterEffectManager?.DoEffect(CharacterEffectType.Leader, effect);
                direction = dir;
                break;
            case 42:
                // Watch mode follows the same sign rule, with its own status bit.
                characterEffectManager?.DoEffect(CharacterEffectType.Watch, effect);
                if (effect >= 0)
                {
                    SetStatus(CharacterStatus.CHR_STATUS_WATCH);
                    direction = dir;
                }
                else
                {
                    ClearStatus(CharacterStatus.CHR_STATUS_WATCH);
                }
                break;
            case 44:
                characterEffectManager?.DoEffect(CharacterEffectType.Dual, effect);
                if (effect >= 0)
                {
                    SetStatus(CharacterStatus.CHR_STATUS_BATTLE);
                }
                else
                {
                    ClearStatus(CharacterStatus.CHR_STATUS_BATTLE);
                }
                break;
            case 45:
                characterEffectManager?.DoEffect(CharacterEffectType.Injury, effect);
                break;

            //替换角色动画
            case 60:
                // For code 60 the effect value is used as the new animation ID, cast to uint.
                DisplaySys.SetCharacter((uint)effect);
                break;
            case 90:
                this.characterEffectManager?.DoEffect(CharacterEffectType.GuardEffect, effect);
                break;
        }
    }

    /// <summary>变身　这里isPlayer限制了人物才能变身</summary>
    public void Variant(uint backId, uint upId, uint downId)
    {
        // Each slot is handled alone: an ID below 100000 stops and hides it, anything higher shows
        // it with a looping, non-despawning animation; for example backId 5 hides slot 0 while
        // upId 200000 shows slot 1.
        if (backId < 100000)
        {
            var item = VariantEffects[0];
            if (item.gameObject.activeSelf)
            {
                item.Stop();
            }
            item.gameObject.SetActive(false);
        }
        else
        {
            var item = VariantEffects[0];
            item.gameObject.SetActive(true);
            // OnSpawned runs before the animation is set, so a slot reused after hiding starts
            // fresh.
            item.OnSpawned();
            item.SetAnimationDataID(backId).SetLoop(true).SetAutoDespawn(false).SetAutoPlay(true);
        }

        if (upId < 100000)
        {
            var item = VariantEffects[1];
            if (item.gameObject.activeSelf)
            {
                item.Stop();
            }
            item.gameObject.SetActive(false);
        }
        else
        {
            var item = VariantEffects[1];
            item.gameObject.SetActive(true);
            item.OnSpawned();
            item.SetAnimationDataID(upId).SetLoop(true).SetAutoDespawn(false).SetAutoPlay(true);
        }

        if (downId < 100000)
        {
            var item = VariantEffects[2];
            if (item.gameObject.activeSelf)
            {
                item.Stop();
            }
            item.gameObject.SetActive(false);
        }
        else
        {
            var item = VariantEffects[2];
            item.gameObject.SetActive(true);
            item.OnSpawned();
            item.SetAnimationDataID(downId).SetLoop(true).SetAutoDespawn(false).SetAutoPlay(true);
        }

    }

    public override string GetDescription()
    {
        // Players and vendors get no hover description; others show their name and level on two
        // lines.
        if (isPlayer || m_Data.IsVender())
        {
            return string.Empty;
        }
        return string.Format("{0}\n{1}级", m_Data.name, m_Data.level);
    }

    public override Color GetDescriptionColor()
    {
        return new Color32(255, 240, 143, 255);
    }

    /// <summary>角色动画播放开始，确定一些动画播放后的操作</summary>
    private void Animator_OnStarted()
    {
        //确定固定特效位置,模型修改时刷新位置
        characterEffectManager?.RefreshPosition();

        //优化后隐藏的角色将停止运算
        if (useOptimize && !MonoSingleton<CameraManager>.instance.MainCamera.ContainsWorldPosition(m_SelfTrans.position))
        {
            DisplaySys.Pause();
        }
    }

    private void onDisplayChange()
    {
        // This one animation ID uses a fixed name height; all others place the UI at the model
        // height scaled by 0.01, so a height of 120 puts it at y 1.2.
        if (DisplaySys.GetCurAnimId() == 110925)
        {
            worldUI.transform.localPosition = new Vector3(0, 1.5f);
        }
        else
        {
            worldUI.transform.localPosition = new Vector3(0, DisplaySys.GetHeight() * 0.01f, -0.003f);
        }
    }

    /// <summary>回收时清理相应状态，用于等待再次初始化状态</summary>
    public override void OnDespawned()
    {
        // State is cleared before the base class handles the despawn, while the walk and display
        // systems are still referenced.
        clearOnDespawn();
        base.OnDespawned();
        if (DisplaySys != null)
        {
            DisplaySys.OnStarted -= Animator_OnStarted;
            DisplaySys.OnCharacterChange -= onDisplayChange;
            DisplaySys.OnRideChange -= onDisplayChange;
        }
        isInit = false;
    }
    private void clearOnDespawn()
    {
        // Only an entity whose valid state is ENTITY_VALID_DISPLAY is reset; in any other state
        // this returns at once.
        if (valid != ObjectValidType.ENTITY_VALID_DISPLAY)
        {
            return;
        }
        isPlayer = false;
        // Occlusion, follow and walk are shut down before walkSys and DisplaySys are nulled,
        // because each of these calls uses those systems.
        CloseOcclusionShowEffect();
        StopFollow();
        walkSys.StopMove(true, EWalkError.CustomCancel);
        walkSys = null;
        DisplaySys = null;

        MoveSpeed = WALK_MOVESPEED;
        currentAction = 0;
        useOptimize = false;
        m_PlayerTransStatus = false;
        if (m_PlayerTransferEffect != null)
        {
            this.m_PlayerTransferEffect.SetActive(false);
        }
        characterEffectManager?.HideAllEffect();
        // The data is reset to CharacterData.invalid so a reused entity keeps nothing from its
        // previous owner until new data is set.
        m_Data = CharacterData.invalid;
    }

    /// <summary>可见时恢复动画播放</summary>
    protected virtual void OnBecameVisible()
    {
        // Unity calls these when the renderer enters or leaves a camera view; pausing happens only
        // when useOptimize is on.
        if (useOptimize)
        {
            DisplaySys.Resume();
        }
    }

    /// <summary>不可见时终止动画播放</summary>
    protected virtual void OnBecameInvisible()
    {
        if (useOptimize)
        {
            DisplaySys.Pause();
        }
    }

    /// <summary>设置传送带特效</summary>
    public void ShowTransferEffect(bool flg)
    {
        // The wanted state is saved first so the load callback can apply it; a toggle made while
        // the prefab is still loading is the one that wins.
        this.m_PlayerTransStatus = flg;
        if (this.m_PlayerTransferEffect == null)
        {
            this.m_PlayerTransferHandle =
                ResourceManager.Instance.LoadAssetAsync("assets/res/prefabs/common/transfereffect.prefab",
                    typeof(GameObject),
                    OnPlayerTransferEffectCallback);
        }
        else
        {
            this.m_PlayerTransferEffect.SetActive(this.m_PlayerTransStatus);
        }
    }

    private void OnPlayerTransferEffectCallback(UnityEngine.Object _obj)
    {
        // The handle is cleared first so OnDestroy does not try to remove a load that has already
        // finished.
        this.m_PlayerTransferHandle = 0;
        if (_obj != null)
        {
            this.transferTemplate = _obj as GameObject;
            // The template is kept for disposal and a clone is made under this transform, so the
            // effect moves with the character.
            this.m_PlayerTransferEffect = Util.Clone(this.transferTemplate, this.transform);
            this.m_PlayerTransferEffect.SetActive(this.m_PlayerTransStatus);
        }
    }
}
