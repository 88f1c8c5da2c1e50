/*
 * Composes a character sprite with optional ride, accessory and halo layers and drives them as one
 * animator. Each layer is its own entity on a display object obtained from CharacterLayerCtrl.
 * While a ride is shown, the ride's animator item plays the requested action and is attached to
 * this system, the character holds IDLE in the same direction and sits on the ride's current frame
 * coordinate, the accessory follows the character's frame, and the halo follows the character's
 * position and midpoint. bShowRide, bShowAccessory and bShowHalo gate access to the optional
 * layers, and the visual setters pass their effect to the shown layers they cover. Create runs
 * init, which builds the character entity that OnAdd hands to the base as animItemSys, and
 * refreshHeight caches the pixel heights used by GetHeight and halo placement.
 */
using System;
using DG.Tweening;
using Hotfix.Core;
using UnityEngine;
using UnityEngine.UI;

public class CharacterDisplaySystem : AnimatorBaseSystem
{
    /// <summary>
    /// OnCharacterChange fires at the end of SetCharacter, OnRideChange whenever a ride is shown or
    /// removed, and OnAccessoryChange when an accessory is applied or cleared; OnDestroy drops all
    /// subscribers.
    /// </summary>
    public event Action OnCharacterChange;
    public event Action OnRideChange;
    public event Action OnAccessoryChange;

    /// <summary>
    /// Copied from the character's render system in init and shared with CharacterLayerCtrl; it
    /// decides whether offsets are integer pixels (Image) or scaled by 0.01 (SpriteRenderer), and
    /// is reset to None on destroy.
    /// </summary>
    public ERenderSysMode renderModel { get; private set; }

    private object _doColorTarget;
    /// <summary>
    /// Created on first use only as the DOTween target of DOColor, so KillDoColorTween can kill
    /// those color tweens by target without creating an object when none was started.
    /// </summary>
    private object doColorTarget
    {
        get
        {
            if (_doColorTarget == null)
            {
                _doColorTarget = new object();
            }
            return _doColorTarget;
        }
    }

    protected GameObject characterGameObject;
    protected GameObject rideGameObject;

    protected Transform parentTransform;
    private CharacterLayerCtrl characterLayerCtrl;

    private AnimationEntity characterEntity;
    private AnimationEntity rideEntity;
    private AnimationEntity accessoryEntity;
    private HaloEntity haloEntity;

    /// <summary>
    /// One-shot flag set by AutoBackToIdle and cleared by the next OnStop, which then plays idle.
    /// </summary>
    private bool m_AutoBackToIdle = false;
    private Timer rotateTimer;

    /// <summary>
    /// Pixel height of the character's top above its parent origin, written by refreshHeight and
    /// returned by GetHeight; the field below is the pixel distance from the pivot to the image
    /// middle, used for Middle attachments.
    /// </summary>
    private int characterLocalTopPixelHPos = 0;
    private int characterMidHPixelOffset = 0;

    /// <summary>
    /// Remembers the occlusion state so ride, accessory and halo layers shown later open the effect
    /// too.
    /// </summary>
    private bool isOpenOcclusion = false;

    private bool characterIsAnim = false;
    /// <summary>
    /// Filled only when SetCharacter receives an id that is not an animator; switching back to an
    /// animator resets it to Default.
    /// </summary>
    private StaticPicInfo characterPicInfo = StaticPicInfo.Default;

    private bool bShowRide = false;
    public bool ShowRide => bShowRide;
    private AnimatorItemSystem rideAnimItemSys;
    private bool bShowAccessory = false;
    private AnimatorItemSystem accessoryAnimItemSys;

    /// <summary>
    /// characterAttachDes places the character on the ride, or on its own when no ride is shown;
    /// accessoryAttachDes places the accessory on the character's frame.
    /// </summary>
    private AttachDes characterAttachDes;
    private AttachDes accessoryAttachDes;

    private HaloSystem haloSys;
    private bool bShowHalo = false;
    private AttachDes haloAttachDes;

    /// <summary>
    /// Direction saved by RotateLoop and restored as idle by StopRotateLoop, so the direction
    /// reached mid-spin is discarded.
    /// </summary>
    private Direction m_DirectionBeforeRotate;

    /// <summary>
    /// Both read the animation data of whichever layer is driving, so with a ride shown they report
    /// the ride's flags.
    /// </summary>
    public bool StartRun => GetCurAnimData().StartRun;
    public bool EndRun => GetCurAnimData().EndRun;

    /// <summary>
    /// The speed reaches the ride and accessory items whenever they exist, even while hidden, so a
    /// layer shown again plays at the current speed.
    /// </summary>
    public override float PlaySpeed
    {
        get => gPlaySpeed;
        set
        {
            base.PlaySpeed = value;
            if (accessoryAnimItemSys != null)
            {
                accessoryAnimItemSys.SetPlaySpeed(value);
            }
            if (rideAnimItemSys != null)
            {
                rideAnimItemSys.SetPlaySpeed(value);
            }
        }
    }

    /// <summary>
    /// Unlike PlaySpeed, only shown layers receive the flag; finalPlayAnimInfo and SetAccessory
    /// reapply gIsLoop when a layer becomes active.
    /// </summary>
    public override bool IsLoop
    {
        get => gIsLoop;
        set
        {
            base.IsLoop = value;
            if (bShowAccessory)
            {
                accessoryAnimItemSys.isLoop = value;
            }
            if (bShowRide)
            {
                rideAnimItemSys.isLoop = value;
            }
        }
    }

    /// <summary>
    /// The ride drives timing while shown, so end-of-clip checks follow its frames rather than the
    /// idling character's.
    /// </summary>
    public override bool IsLastFrame
    {
        get
        {
            if (!bShowRide)
            {
                return animItemSys.IsLastFrame();
            }
            else
            {
                return rideAnimItemSys.IsLastFrame();
            }
        }
    }

    /// <summary>
    /// Hides every optional layer and closes its occlusion effect but keeps the created entities
    /// for reuse; the halo is cleared by passing -1 to its system.
    /// </summary>
    public override void ResetData()
    {
        base.ResetData();
        if (bShowRide)
        {
            rideAnimItemSys.ResetData();
            rideEntity.renderSys.CloseOcclusionShowEffect();
            rideAnimItemSys.animatorBaseSys = null;
            bShowRide = false;
        }
        if (bShowAccessory)
        {
            accessoryAnimItemSys.ResetData();
            accessoryEntity.renderSys.CloseOcclusionShowEffect();
            bShowAccessory = false;
        }
        if (bShowHalo)
        {
            haloSys.SetHalo(-1);
            haloEntity.renderSys.CloseOcclusionShowEffect();
            bShowHalo = false;
        }
    }

    /// <summary>
    /// The ride's stored duration is scaled by 0.001, so a duration of 1200 gives 1.2; without a
    /// ride the base computes it.
    /// </summary>
    public override float GetAnimDuration()
    {
        if (bShowRide)
        {
            return (float)rideAnimItemSys.curAnimInfo.duration * 0.001f;
        }
        return base.GetAnimDuration();
    }

    public override float GetActualInterval()
    {
        if (bShowRide)
        {
            return rideAnimItemSys.actualInterval;
        }
        return base.GetActualInterval();
    }

    /// <summary>
    /// Returns 0 whenever no ride is shown, even if a ride animator was created earlier.
    /// </summary>
    public uint GetCurRideAnimId()
    {
        if (!bShowRide)
            return 0;
        return rideAnimItemSys.curAnimId;
    }

    public uint GetCurAccessorAnimId()
    {
        if (!bShowAccessory)
            return 0;
        return accessoryAnimItemSys.curAnimId;
    }

    public int GetCurHaloId()
    {
        if (!bShowHalo)
        {
            return 0;
        }
        return haloSys.haloId;
    }

    /// <summary>
    /// Freezes the driving layer on frameIndex first; state changes and playback stop only when
    /// that succeeds. With a ride, the character is frozen on the same action and frame, re-seated
    /// on the ride's new frame coordinate and its height refreshed, and the accessory is frozen and
    /// re-anchored after it.
    /// </summary>
    public void PlaySingleFrame(ActionType aniType, Direction dir, int frameIndex)
    {
        AnimatorItemSystem animatorItemSys = (bShowRide ? rideAnimItemSys : animItemSys);
        bool flag = animatorItemSys.FixedToFrame(aniType, dir, frameIndex);
        if (flag)
        {
            curAnimDirection = dir;
            curAnimType = aniType;
            IsPlaying = false;
            if (bShowRide)
            {
                animItemSys.FixedToFrame(aniType, dir, frameIndex);
                updateCharacterOffset();
                refreshHeight();
            }
            if (bShowAccessory)
            {
                accessoryAnimItemSys.FixedToFrame(aniType, dir, frameIndex);
                updateAccesstoryOffset();
            }
        }
    }

    /// <summary>
    /// Same flow as PlaySingleFrame but keeps each layer's current frame index, which lets
    /// rotateDir turn the figure without advancing the animation.
    /// </summary>
    public void PlaySingleCurrentFrame(ActionType aniType, Direction dir)
    {
        AnimatorItemSystem animatorItemSys = (bShowRide ? rideAnimItemSys : animItemSys);
        bool flag = animatorItemSys.FixedToCurFrame(aniType, dir);
        if (flag)
        {
            curAnimDirection = dir;
            curAnimType = aniType;
            IsPlaying = false;
            if (bShowRide)
            {
                animItemSys.FixedToCurFrame(aniType, dir);
                updateCharacterOffset();
                refreshHeight();
            }
            if (bShowAccessory)
            {
                accessoryAnimItemSys.FixedToCurFrame(aniType, dir);
                updateAccesstoryOffset();
            }
        }
    }

    /// <summary>
    /// Receives the resolved clip from the base Play. With a ride, the ride plays the clip while
    /// the character is forced to IDLE in the same direction and re-seated on the ride's frame;
    /// otherwise the character plays it. Height is refreshed in both cases because the sprite may
    /// change, and the accessory takes the requested action (not IDLE) in the current direction.
    /// </summary>
    protected override void finalPlayAnimInfo(AnimationInfo animInfo)
    {
        if (bShowRide)
        {
            rideAnimItemSys.isLoop = gIsLoop;
            rideAnimItemSys.SetAnimationInfo(animInfo);
            rideAnimItemSys.renderSys.SetFlipX(IsFlipX);
            animItemSys.SetActionAndDirection(ActionType.IDLE, curAnimDirection);
            updateCharacterOffset();
        }
        else
        {
            animItemSys.isLoop = gIsLoop;
            animItemSys.SetAnimationInfo(animInfo);
            animItemSys.renderSys.SetFlipX(IsFlipX);
        }
        refreshHeight();
        if (bShowAccessory)
        {
            accessoryAnimItemSys.isLoop = gIsLoop;
            accessoryAnimItemSys.SetActionAndDirection(curAnimType, curAnimDirection);
            updateAccesstoryOffset();
        }
    }

    protected override AnimationGroupData GetCurAnimData()
    {
        // The ride's data wins while it is shown, so clip lookups and run flags follow the ride.
        return (bShowRide) ? rideAnimItemSys.curAnimData : animItemSys.curAnimData;
    }

    /// <summary>
    /// After the base update, the ride and then the accessory are advanced; a change reported by
    /// the ride also re-anchors the accessory, because displayChange carries it into the second
    /// block.
    /// </summary>
    protected override void onUpdate(float deltaTime, bool displayChange)
    {
        base.onUpdate(deltaTime, displayChange);
        if (bShowRide)
        {
            // Every layer is updated each frame; offsets are recomputed from the current frames
            // once any change is seen.
            displayChange = rideAnimItemSys.Update(deltaTime) || displayChange;
            if (displayChange)
            {
                updateCharacterOffset();
                updateHaloOffset();
            }
        }
        if (bShowAccessory)
        {
            // Update sits on the left of || so it still runs when displayChange is already true;
            // swapping the operands would skip the accessory's frame advance.
            displayChange = accessoryAnimItemSys.Update(deltaTime) || displayChange;
            if (displayChange)
            {
                updateAccesstoryOffset();
            }
        }
    }

    public bool HasThrowAction(Direction dir)
    {
        // Looks up a THROW clip for dir in the driving layer's data; null means the current
        // animation has no such clip.
        var a = GetCurAnimData().GetAnimInfo(ActionType.THROW, dir);
        return a != null;
    }

    /// <summary>
    /// 播放动作类型
    /// </summary>
    public void Play(ActionType aniType)
    {
        Play(aniType, curAnimDirection);
    }

    /// <summary>
    /// 播放动作类型
    /// </summary>
    public void Play(ActionType aniType, bool restart)
    {
        Play(aniType, curAnimDirection, restart);
    }

    /// <summary>
    /// 播放方向和动作
    /// </summary>
    public void Play(ActionType aniType, Direction dir)
    {
        // Looping is derived from the action type with IsAnimationLoop, and restart is false, so
        // replaying the running action does not force a restart.
        var isLoop = IsAnimationLoop(aniType);
        Play(aniType, dir, isLoop, false);
    }

    /// <summary>
    /// 播放方向和动作
    /// </summary>
    public void Play(ActionType aniType, Direction dir, bool restart)
    {
        var isLoop = IsAnimationLoop(aniType);
        Play(aniType, dir, isLoop, restart);
    }

    public void AutoBackToIdle()
    {
        // Arms a one-shot return to idle consumed by OnStop; it is not undone by later Play calls.
        m_AutoBackToIdle = true;
    }

    public void Rotate(bool isClockwise = true)
    {
        // Steps one direction using the Direction extension and replays the current action through
        // ChangeDirection.
        var toDir = curAnimDirection.Rotate(isClockwise);
        ChangeDirection(toDir);
    }

    public void RotateLoop(float speed = 30)
    {
        // The direction is saved before the zero check, so a speed of 0 records it but leaves any
        // running timer untouched. Speed is steps per second: 30 gives an interval of 1/30, about
        // 0.033 seconds.
        m_DirectionBeforeRotate = curAnimDirection;
        if (speed == 0)
        {
            return;
        }
        var interval = 1 / speed;
        // Stops an earlier spin first; since the direction was just saved, its restore plays idle
        // facing the current direction.
        StopRotateLoop();
        rotateTimer = Timer.Create(rotateDir, interval, -1);
        rotateTimer.Start();
    }

    private void rotateDir()
    {
        // Advances through the eight directions, wrapping with modulo 8 so 7 becomes 0, and holds
        // the current frame of the current action.
        int dirInt = (int)curAnimDirection;
        dirInt++;
        dirInt %= 8;
        PlaySingleCurrentFrame(curAnimType, (Direction)dirInt);
    }

    public void StopRotateLoop()
    {
        // Acts only while a timer exists; it plays idle facing the direction saved by RotateLoop
        // and then drops the timer.
        if (rotateTimer != null)
        {
            rotateTimer.Stop();
            PlayIdle(m_DirectionBeforeRotate);
            rotateTimer = null;
        }
    }

    protected override void OnStop()
    {
        base.OnStop();
        // Consumes the flag before PlayIdle so the idle clip's own stop does not trigger another
        // return.
        if (m_AutoBackToIdle)
        {
            m_AutoBackToIdle = false;
            PlayIdle();
        }
    }

    public void ChangeDirection(Direction dir)
    {
        // Replays the current action in the new direction, recomputing looping from the action
        // type.
        Play(curAnimType, dir);
    }

    public void ChangeDirection(Direction dir, bool restart)
    {
        Play(curAnimType, dir, restart);
    }

    public static bool IsAnimationLoop(ActionType aniType)
    {
        // Only these actions loop; any other action, such as THROW, plays once.
        if (aniType == ActionType.IDLE ||
            aniType == ActionType.IDLESLEEP ||
            aniType == ActionType.RUN ||
            aniType == ActionType.RIDERUN ||
            aniType == ActionType.CONTROL ||
            aniType == ActionType.DRAWING ||
            aniType == ActionType.FLY ||
            aniType == ActionType.FLYING ||
            aniType == ActionType.GLIDE)
        {
            return true;
        }
        return false;
    }

    private void animatorDestroy()
    {
        // Stops the rotation loop, which may still play idle through the live entities, and drops
        // references to the optional animators; the entities themselves are destroyed in
        // OnDestroy.
        StopRotateLoop();
        m_AutoBackToIdle = false;
        rideAnimItemSys = null;
        accessoryAnimItemSys = null;
        bShowRide = false;
        bShowAccessory = false;
        m_AutoBackToIdle = false;
    }

    /// <summary>
    /// Instances are obtained through Create rather than constructed directly.
    /// </summary>
    protected CharacterDisplaySystem()
    {
    }

    public static CharacterDisplaySystem Create(GameObject characterGameObject)
    {
        // Reuses an instance from the class pool when one is available and builds a new one
        // otherwise; init runs in both cases.
        CharacterDisplaySystem sys = SingletonExt<ClassPool>.Instance.Pop<CharacterDisplaySystem>();
        if (sys == null)
        {
            sys = new CharacterDisplaySystem();
        }
        sys.init(characterGameObject);
        return sys;
    }

    protected virtual void init(GameObject characterGameObject)
    {
        // The parent transform is cached for GetCenterWorldPos. The layer controller receives the
        // character's render mode so the extra layers use the same mode, and the character starts
        // at the origin with a zero Head attachment that SetCharacter later fills.
        this.characterGameObject = characterGameObject;
        parentTransform = characterGameObject.transform.parent;
        characterEntity = new AnimationEntity(characterGameObject);
        renderModel = characterEntity.renderSys.renderModel;
        characterLayerCtrl = new CharacterLayerCtrl(characterGameObject, renderModel);
        characterLocalTopPixelHPos = 0;
        characterEntity.gameObjectSys.SetLocalPosition(0, 0, 0);
        characterAttachDes = new AttachDes(EAttachType.Head, 0, 0);
    }

    protected override void OnAdd()
    {
        // Must be assigned before base.OnAdd so the base code sees the character's animator item.
        animItemSys = characterEntity.animatorItemSys;
        base.OnAdd();
    }

    /// <summary>
    /// Animator ids go through a fallback chain and start in idle; other ids stop playback, clear
    /// the optional layers and load a static sprite. Offsets, height and the change event follow in
    /// both cases.
    /// </summary>
    public void SetCharacter(uint animId, uint weaponsAnimid = 0, uint baseAnimid = 0, string materialName = "")
    {
        characterIsAnim = GraphicsDefine.CheckIsAnimator(animId);
        if (characterIsAnim)
        {
            if (characterPicInfo.IsValid)
            {
                characterPicInfo = StaticPicInfo.Default;
            }
            // Fallback order: animId, then weaponsAnimid, then baseAnimid, each only if its asset
            // exists, and finally the fixed 100002. For example, a missing animId, weaponsAnimid 0
            // and an existing baseAnimid select baseAnimid.
            uint tempid = 100002;
            if (Manager<AnimationManager>.Instance.HaveAnimAsset(animId))
            {
                tempid = animId;
            }
            else if (weaponsAnimid != 0 && Manager<AnimationManager>.Instance.HaveAnimAsset(weaponsAnimid))
            {
                tempid = weaponsAnimid;
            }
            else if (baseAnimid != 0 && Manager<AnimationManager>.Instance.HaveAnimAsset(baseAnimid))
            {
                tempid = baseAnimid;
            }
            SetAnimId(tempid);
            // Called after SetAnimId because the material lookup uses the character's current
            // animation id.
            SetMaterial(materialName);
            PlayIdle();
        }
        else
        {
            Stop();
            ResetData();
            SetMaterial(materialName);
            characterPicInfo = ExternalAbManager.GetStaticPicInfo(animId);
            animItemSys.renderSys.LoadSprite(characterPicInfo.assetPath, true);
        }

        // The offset config is keyed by the requested animId rather than the fallback id, and a
        // missing entry resets both offsets to 0.
        cfg.Other.AnimationOffectConfig animationOffectConfig;
        if (Manager<cfg.ConfigManager>.Instance.GetTbAnimationOffectConfig().DataMap.TryGetValue((int)animId, out animationOffectConfig))
        {
            characterAttachDes.SetOffsetX(animationOffectConfig.OffectX);
            characterAttachDes.SetOffsetY(animationOffectConfig.OffectY);
        }
        else
        {
            characterAttachDes.SetOffsetX(0);
            characterAttachDes.SetOffsetY(0);
        }
        updateCharacterOffset();
        refreshHeight();

        OnCharacterChange?.Invoke();
    }

    public RenderSystem GetCharacterRenderSys()
    {
        return characterEntity.renderSys;
    }

    public RenderSystem GetRideRenderSystem()
    {
        // Returns null while no ride is shown, even if a ride entity was built earlier.
        if (bShowRide)
        {
            return rideEntity.renderSys;
        }
        return null;
    }

    /// <summary>
    /// An id of 0 removes the ride. Otherwise the ride entity is built once and the role of the
    /// animator attached to this system moves between ride and character, followed by a restarted
    /// Play so the new driver starts cleanly. If the new id fails to show, a previously shown ride
    /// is reverted; if none was shown, nothing changes.
    /// </summary>
    public void SetRide(uint animId)
    {
        // animId is unsigned, so this branch is taken only for 0.
        if (animId <= 0)
        {
            if (!bShowRide)
            {
                return;
            }
            rideAnimItemSys.ResetData();
            rideAnimItemSys.animatorBaseSys = null;
            rideEntity.renderSys.CloseOcclusionShowEffect();
            bShowRide = false;
            // The character becomes the driver again, so Play must follow to restart its own clip.
            animItemSys.animatorBaseSys = this;
            Play(curAnimType, curAnimDirection, IsLoop, true);
            updateCharacterOffset();
            refreshHeight();
            updateHaloOffset();
            OnRideChange?.Invoke();
            return;
        }
        if (rideAnimItemSys == null)
        {
            // Built on first use on the Back layer with the character's original scale and an
            // identity rotation; the character's current material, blend color, outline and gray
            // strength are copied so the ride matches at once.
            rideGameObject = characterLayerCtrl.GetDisplayer(ECharacterLayer.Ride, ECharacterLayerDirection.Back);
            rideGameObject.transform.localScale = characterEntity.gameObjectSys.originalLocalScale;
            rideEntity = new AnimationEntity(rideGameObject);
            rideEntity.gameObjectSys.SetLocalRotation(Quaternion.identity);
            copyEffect(characterEntity.renderSys, rideEntity.renderSys);
            rideAnimItemSys = rideEntity.animatorItemSys;
            onRideCreate();
        }
        bool wasShowRide = bShowRide;
        // The result of SetAnimId decides whether the ride is shown; the previous state is kept to
        // know whether a failure must revert to the character.
        bShowRide = rideAnimItemSys.SetAnimId(animId, !syncLoadAtlas);
        if (bShowRide)
        {
            if (isOpenOcclusion)
            {
                rideEntity.renderSys.OpenOcclusionShowEffect();
            }
            rideAnimItemSys.animatorBaseSys = this;
            animItemSys.animatorBaseSys = null;
            Play(curAnimType, curAnimDirection, IsLoop, true);
            updateCharacterOffset();
            refreshHeight();
            updateHaloOffset();
            OnRideChange?.Invoke();
        }
        else if (wasShowRide)
        {
            rideAnimItemSys.ResetData();
            rideAnimItemSys.animatorBaseSys = null;
            rideEntity.renderSys.CloseOcclusionShowEffect();
            animItemSys.animatorBaseSys = this;
            Play(curAnimType, curAnimDirection, IsLoop, true);
            updateCharacterOffset();
            refreshHeight();
            updateHaloOffset();
            OnRideChange?.Invoke();
        }
    }

    /// <summary>
    /// An id of 0 clears the accessory whenever it was ever created, so OnAccessoryChange fires
    /// even if it was already hidden. Otherwise the layer side comes from the headdress config, and
    /// attachment offsets come from that config or default to Head with zero offset. If SetAnimId
    /// fails, the accessory stays hidden and no event fires.
    /// </summary>
    public void SetAccessory(uint animId)
    {
        if (animId <= 0)
        {
            if (accessoryAnimItemSys == null)
            {
                return;
            }
            accessoryAnimItemSys.ResetData();
            accessoryEntity.renderSys.CloseOcclusionShowEffect();
            bShowAccessory = false;
            OnAccessoryChange?.Invoke();
            return;
        }
        var headdressFrameConfig = Manager<cfg.ConfigManager>.Instance.GetHeaddressFrameConfig(animId);
        // Front is used when the config is missing or marks the item as front.
        ECharacterLayerDirection direction = (headdressFrameConfig == null || headdressFrameConfig.IsFront) ? ECharacterLayerDirection.Front : ECharacterLayerDirection.Back;

        if (accessoryAnimItemSys == null)
        {
            GameObject layerObj = characterLayerCtrl.GetDisplayer(ECharacterLayer.Accessory, direction);
            layerObj.transform.localScale = characterEntity.gameObjectSys.originalLocalScale;
            accessoryEntity = new AnimationEntity(layerObj);
            accessoryEntity.gameObjectSys.SetLocalRotation(Quaternion.identity);
            // The accessory gets the default material, not the character's; SetMaterial later
            // touches only the character and ride.
            accessoryEntity.renderSys.SetMaterial(Singleton<MaterialManager>.Instance.defaultMat);
            accessoryAnimItemSys = accessoryEntity.animatorItemSys;
            onAccessoryCreate();
        }
        else
        {
            // An existing layer is only re-sorted to the new side rather than rebuilt.
            characterLayerCtrl.UpdateDisplayerSort(ECharacterLayer.Accessory, direction);
        }
        bShowAccessory = accessoryAnimItemSys.SetAnimId(animId, !syncLoadAtlas);
        if (bShowAccessory)
        {
            if (isOpenOcclusion)
            {
                accessoryEntity.renderSys.OpenOcclusionShowEffect();
            }
            // Speed, loop, action and direction are copied from the current state so the accessory
            // joins in step with the character.
            accessoryAnimItemSys.SetPlaySpeed(gPlaySpeed);
            accessoryAnimItemSys.isLoop = gIsLoop;
            accessoryAnimItemSys.SetActionAndDirection(curAnimType, curAnimDirection);

            if (headdressFrameConfig != null)
            {
                accessoryAttachDes = new AttachDes((EAttachType)headdressFrameConfig.AttachType,
                headdressFrameConfig.AttachOffsetX,
                headdressFrameConfig.AttachOffsetY);
            }
            else
            {
                accessoryAttachDes = new AttachDes(EAttachType.Head, 0, 0);
            }
            updateAccesstoryOffset();
            OnAccessoryChange?.Invoke();
        }
    }

    public void SetHalo(int haloId)
    {
        // Non-positive ids clear a created halo by passing the id to the halo system.
        if (haloId <= 0)
        {
            if (haloSys == null)
            {
                return;
            }
            haloSys.SetHalo(haloId);
            haloEntity.renderSys.CloseOcclusionShowEffect();
            bShowHalo = false;
            return;
        }

        // Without a config entry the halo goes behind the character at the Root with zero offset.
        ECharacterLayerDirection layerDirection = ECharacterLayerDirection.Back;
        var haloCfg = Manager<cfg.ConfigManager>.Instance.GetTbHaloConfig().GetOrDefault(haloId);
        if (haloCfg != null)
        {
            layerDirection = (haloCfg.IsFront) ? ECharacterLayerDirection.Front : ECharacterLayerDirection.Back;
            haloAttachDes = new AttachDes((EAttachType)haloCfg.AttachType,
                haloCfg.AttachOffsetX,
                haloCfg.AttachOffsetY);
        }
        else
        {
            haloAttachDes = new AttachDes(EAttachType.Root, 0, 0);
        }
        if (haloSys == null)
        {
            GameObject layerObj = characterLayerCtrl.GetDisplayer(ECharacterLayer.Halo, layerDirection);
            layerObj.transform.localScale = characterEntity.gameObjectSys.originalLocalScale;
            haloEntity = new HaloEntity(layerObj);
            haloEntity.gameObjectSys.SetLocalRotation(Quaternion.identity);
            haloEntity.renderSys.SetMaterial(Singleton<MaterialManager>.Instance.defaultMat);
            haloSys = haloEntity.haloSys;
        }
        else
        {
            characterLayerCtrl.UpdateDisplayerSort(ECharacterLayer.Halo, layerDirection);
        }
        // The halo is marked shown without checking the result of SetHalo, and its offset is
        // computed after the id is applied.
        bShowHalo = true;
        haloSys.SetHalo(haloId);
        updateHaloOffset();
        if (isOpenOcclusion)
        {
            haloEntity.renderSys.OpenOcclusionShowEffect();
        }
    }

    public void SetOutline(bool isOutline)
    {
        // Outline strength is 1 or 0 and reaches the character and a shown ride.
        float strength = isOutline ? 1 : 0;
        characterEntity.renderSys.SetEffectStrength(strength);
        if (bShowRide)
        {
            rideEntity.renderSys.SetEffectStrength(strength);
        }
    }

    public void SetStony(bool isStony)
    {
        float strength = isStony ? 1 : 0;
        characterEntity.renderSys.SetGrayStrength(strength);
        if (bShowRide)
        {
            rideEntity.renderSys.SetGrayStrength(strength);
        }
        if (bShowAccessory)
        {
            accessoryEntity.renderSys.SetGrayStrength(strength);
        }
    }

    public void SetPoison(bool isPoison)
    {
        // Poison blends purple; clearing blends white on the character, shown ride and shown
        // accessory.
        Color col = isPoison ? GlobalDefineHotfix.ColorPurple : GlobalDefineHotfix.ColorWhite;
        characterEntity.renderSys.SetBlendColor(col);
        if (bShowRide)
        {
            rideEntity.renderSys.SetBlendColor(col);
        }
        if (bShowAccessory)
        {
            accessoryEntity.renderSys.SetBlendColor(col);
        }
    }

    public void OpenOcclusionShowEffect()
    {
        // Image mode skips the effect entirely and does not record the flag, so later layers will
        // not open it either.
        if (renderModel == ERenderSysMode.Image)
        {
            return;
        }
        // Recorded before applying so SetRide, SetAccessory and SetHalo open the effect on layers
        // shown later.
        isOpenOcclusion = true;
        characterEntity.renderSys.OpenOcclusionShowEffect();
        if (bShowAccessory)
        {
            accessoryEntity.renderSys.OpenOcclusionShowEffect();
        }

        if (bShowRide)
        {
            rideEntity.renderSys.OpenOcclusionShowEffect();
        }

        if (bShowHalo)
        {
            haloEntity.renderSys.OpenOcclusionShowEffect();
        }
    }

    public void CloseOcclusionShowEffect()
    {
        if (renderModel == ERenderSysMode.Image)
        {
            return;
        }
        isOpenOcclusion = false;
        characterEntity.renderSys.CloseOcclusionShowEffect();
        if (bShowAccessory)
        {
            accessoryEntity.renderSys.CloseOcclusionShowEffect();
        }
        if (bShowRide)
        {
            rideEntity.renderSys.CloseOcclusionShowEffect();
        }
        if (bShowHalo)
        {
            haloEntity.renderSys.CloseOcclusionShowEffect();
        }
    }

    public void SetMaterial(Material mat)
    {
        // Applies to the character and a shown ride only.
        characterEntity.renderSys.SetMaterial(mat);
        if (bShowRide)
        {
            rideEntity.renderSys.SetMaterial(mat);
        }
    }

    public void SetMaterial(string materialName)
    {
        // An empty name or "sprites_default" in any letter case is replaced by
        // "Role_Sprites_Default" before lookup.
        if (string.IsNullOrEmpty(materialName) || materialName.ToLower() == "sprites_default")
        {
            materialName = "Role_Sprites_Default";
        }
        SetMaterial(Singleton<MaterialManager>.Instance.GetMaterial(characterEntity.animatorItemSys.curAnimId, materialName));
    }

    public void SetRenderColor(Color col)
    {
        characterEntity.renderSys.SetRenderColor(col);
        if (bShowRide)
        {
            rideEntity.renderSys.SetRenderColor(col);
        }
        if (bShowAccessory)
        {
            accessoryEntity.renderSys.SetRenderColor(col);
        }
    }

    public void SetAlpha(float alpha)
    {
        animItemSys.renderSys.SetAlpha(alpha);
        if (bShowRide)
        {
            rideAnimItemSys.renderSys.SetAlpha(alpha);
        }
        if (bShowAccessory)
        {
            accessoryAnimItemSys.renderSys.SetAlpha(alpha);
        }
    }

    public override int GetHeight()
    {
        // Cached by refreshHeight; it stays stale until refreshHeight runs again after a sprite or
        // position change.
        return characterLocalTopPixelHPos;
    }

    public override int GetWidth()
    {
        // Width follows the driving layer: the ride while shown, otherwise the static picture or
        // the character animation.
        if (bShowRide)
        {
            return rideAnimItemSys.curAnimData.width;
        }
        if (!characterIsAnim)
        {
            return characterPicInfo.width;
        }
        else
        {
            return animItemSys.curAnimData.width;
        }
    }

    public Vector3 GetCenterWorldPos()
    {
        Vector3 pos = parentTransform.position;
        // Raises the parent's world position by GetHeight times 0.005, which is half the pixel
        // height in the 0.01 scale used elsewhere; a height of 200 gives +1.0.
        pos.y += GetHeight() * 0.005f;
        return pos;
    }

    public void KillDoColorTween()
    {
        if (_doColorTarget != null)
        {
            // Checks the backing field so no target object is created just to kill nothing.
            DOTween.Kill(_doColorTarget);
        }
    }

    public Tweener DOColor(Color col, float duration)
    {
        // Tweens from the character's current render color to col and applies each step through
        // SetRenderColor, so the shown ride and accessory follow. The tween auto-kills on
        // completion and is tagged with the shared target for KillDoColorTween.
        return DOTween
            .To(
                characterEntity.renderSys.GetRenderColor,
                SetRenderColor,
                col,
                duration)
            .SetAutoKill()
            .SetTarget(doColorTarget);
    }

    /// <summary>
    /// Hooks for derived classes, called once right after the ride or accessory entity is first
    /// built.
    /// </summary>
    protected virtual void onRideCreate() { }

    protected virtual void onAccessoryCreate() { }

    private void updateCharacterOffset()
    {
        // With a ride, the character is anchored to the ride's current frame through updateOffset;
        // otherwise it sits at its own offsets, as integer pixels in Image mode and as the float
        // variants in other modes.
        if (bShowRide)
        {
            updateOffset(rideEntity.animatorItemSys, characterEntity.animatorItemSys, characterAttachDes);
        }
        else
        {
            if (renderModel == ERenderSysMode.Image)
            {
                characterEntity.gameObjectSys.SetLocalPosition(characterAttachDes.offsetX, characterAttachDes.offsetY, 0);
            }
            else
            {
                characterEntity.gameObjectSys.SetLocalPosition(characterAttachDes.offsetXf, characterAttachDes.offsetYf, 0);
            }
        }
    }

    private void updateAccesstoryOffset()
    {
        // The accessory anchors on the character's current frame, so it must run after the
        // character has been positioned.
        updateOffset(characterEntity.animatorItemSys, accessoryEntity.animatorItemSys, accessoryAttachDes);
    }

    private void updateHaloOffset()
    {
        // A hidden halo is left where it is.
        if (!bShowHalo)
        {
            return;
        }
        float finalOffsetX = 0, finalOffsetY = 0;
        float offsetScal = (renderModel == ERenderSysMode.Image) ? 1 : 0.01f;
        // SpriteRenderer uses the float offsets with a 0.01 scale; the other modes use integer
        // pixel offsets with scale 1.
        if (renderModel == ERenderSysMode.SpriteRenderer)
        {
            offsetScal = 0.01f;
            finalOffsetX = haloAttachDes.offsetXf;
            finalOffsetY = haloAttachDes.offsetYf;
        }
        else
        {
            offsetScal = 1;
            finalOffsetX = haloAttachDes.offsetX;
            finalOffsetY = haloAttachDes.offsetY;
        }

        // CharacterRoot follows the character's local position, and Middle also adds the midpoint
        // height scaled into layer units, so a midpoint of 40 pixels becomes 0.4 in
        // SpriteRenderer. Any other type uses the bare offsets.
        if (haloAttachDes.type == EAttachType.CharacterRoot)
        {
            var anchoredPos = characterEntity.gameObjectSys.transform.localPosition;
            finalOffsetX += anchoredPos.x;
            finalOffsetY += anchoredPos.y;
        }
        else if (haloAttachDes.type == EAttachType.Middle)
        {
            var anchoredPos = characterEntity.gameObjectSys.transform.localPosition;
            finalOffsetX += anchoredPos.x;
            finalOffsetY += anchoredPos.y + characterMidHPixelOffset * offsetScal;
        }

        this.haloEntity.gameObjectSys.Set2DLocalPosition(finalOffsetX, finalOffsetY);
    }

    private void copyEffect(RenderSystem fromRenderSys, RenderSystem toRenderSys)
    {
        // Applied only when the ride is first built; later effect changes reach the ride through
        // the individual setters.
        toRenderSys.SetMaterial(fromRenderSys.GetMaterial());
        toRenderSys.SetBlendColor(fromRenderSys.blendColor);
        toRenderSys.SetEffectStrength(fromRenderSys.effectStrength);
        toRenderSys.SetGrayStrength(fromRenderSys.grayStrength);
    }

    /// <summary>
    /// Positions offsetAnim relative to baseAnim's current frame. Head uses the base frame's
    /// coordinate with y negated, Middle uses the cached midpoint on y only, and other types use
    /// zero; flipping mirrors x, and Root ignores the base's own position. For example, a Head
    /// coordinate of (10, 50) while flipped in SpriteRenderer gives x = -0.1 + base.x + offsetXf
    /// and y = -0.5 + base.y + offsetYf.
    /// </summary>
    private void updateOffset(AnimatorItemSystem baseAnim, AnimatorItemSystem offsetAnim, AttachDes attachDes)
    {
        Vector2 baseCoord = Vector2.zero;
        if (attachDes.type == EAttachType.Head)
        {
            baseCoord = baseAnim.GetCurCoord();
            baseCoord.y = 0 - baseCoord.y;
        }
        else if (attachDes.type == EAttachType.Middle)
        {
            baseCoord.y = characterMidHPixelOffset;
        }

        int flipXScale = IsFlipX ? -1 : 1;

        Vector3 baseOffsetPos = (attachDes.type == EAttachType.Root) ?
            Vector3.zero :
            baseAnim.gameObjectSys.transform.localPosition;
        // Starting from the current position keeps its z; render modes other than the two handled
        // leave the position unchanged.
        Vector3 finalOffsetPos = offsetAnim.gameObjectSys.transform.localPosition;

        switch (offsetAnim.renderSys.renderModel)
        {
            case ERenderSysMode.SpriteRenderer:
                {
                    finalOffsetPos.x = baseCoord.x * 0.01f * flipXScale + baseOffsetPos.x + attachDes.offsetXf;
                    finalOffsetPos.y = baseCoord.y * 0.01f + baseOffsetPos.y + attachDes.offsetYf;
                    offsetAnim.gameObjectSys.SetLocalPosition(finalOffsetPos);
                }
                break;
            case ERenderSysMode.Image:
                {
                    finalOffsetPos.x = baseCoord.x * flipXScale + baseOffsetPos.x + attachDes.offsetX;
                    finalOffsetPos.y = baseCoord.y + baseOffsetPos.y + attachDes.offsetY;
                    offsetAnim.gameObjectSys.SetAnchoredPosition(finalOffsetPos.x, finalOffsetPos.y);
                }
                break;
        }
    }

    /// <summary>
    /// Uses the current sprite's rect and pivot when one is loaded, otherwise the animation data's
    /// height and fractional pivot, and the picture info for static characters. Local y is
    /// converted to pixels (×100) in SpriteRenderer. For example, height 120, pivot 20 and local y
    /// 0.3 give a top of 120 - 20 + 30 = 130 and a midpoint of 60 - 20 = 40. The halo is then
    /// re-placed.
    /// </summary>
    private void refreshHeight()
    {
        int picHeight = 0;
        int pivotHeight = 0;
        if (characterIsAnim)
        {
            Sprite sprite = characterEntity.renderSys.GetSprite();
            if (sprite == null)
            {
                picHeight = animItemSys.curAnimData.height;
                pivotHeight = (int)(animItemSys.curAnimData.pivoty * animItemSys.curAnimData.height);
            }
            else
            {
                picHeight = (int)sprite.rect.height;
                pivotHeight = (int)sprite.pivot.y;
            }
        }
        else
        {
            picHeight = characterPicInfo.height;
            pivotHeight = (int)(characterPicInfo.pivoty * picHeight);
        }
        float localPosY = characterEntity.gameObjectSys.transform.localPosition.y;
        if (renderModel == ERenderSysMode.SpriteRenderer)
        {
            localPosY *= 100;
        }
        characterLocalTopPixelHPos = (int)(picHeight - pivotHeight + localPosY);
        characterMidHPixelOffset = (int)(picHeight * 0.5f - pivotHeight);
        updateHaloOffset();
    }

    protected override void OnDestroy()
    {
        // Occlusion is closed and the rotation loop stopped while the entities still exist.
        // Subscribers are dropped so they do not carry over into an instance reused through
        // Create, and base.OnDestroy runs last.
        CloseOcclusionShowEffect();
        animatorDestroy();
        OnCharacterChange = null;
        OnRideChange = null;
        OnAccessoryChange = null;
        renderModel = ERenderSysMode.None;
        _doColorTarget = null;
        parentTransform = null;
        characterGameObject = null;
        rideGameObject = null;
        characterLayerCtrl.Destroy();
        characterLayerCtrl = null;
        characterEntity?.Destroy();
        characterEntity = null;
        rideEntity?.Destroy();
        rideEntity = null;
        accessoryEntity?.Destroy();
        accessoryEntity = null;
        bShowHalo = false;
        haloSys = null;
        haloEntity?.Destroy();
        haloEntity = null;
        characterLocalTopPixelHPos = 0;
        isOpenOcclusion = false;
        characterIsAnim = false;
        if (characterPicInfo.IsValid)
        {
            characterPicInfo = StaticPicInfo.Default;
        }
        base.OnDestroy();
    }
}

/// <summary>
/// Bundles a GameObjectSystem and a RenderSystem created with the entity, and adds an
/// AnimatorItemSystem on first access to animatorItemSys.
/// </summary>
class AnimationEntity : ECSEntity
{
    public GameObjectSystem gameObjectSys;
    public RenderSystem renderSys;

    private AnimatorItemSystem _animatorItemSys;
    public AnimatorItemSystem animatorItemSys
    {
        get
        {
            if (_animatorItemSys == null)
            {
                _animatorItemSys = this.AddSystem<AnimatorItemSystem>();
            }
            return _animatorItemSys;
        }
    }

    public AnimationEntity(GameObject gameObject)
    {
        gameObjectSys = GameObjectSystem.Create(gameObject);
        // The game object system is registered before the render system is added.
        this.AddSystem(gameObjectSys);
        renderSys = this.AddSystem<RenderSystem>();
    }

    protected override void OnDestroy()
    {
        // References are dropped after the base destroys the systems, so the lazy getter would add
        // a fresh animator if read afterwards.
        base.OnDestroy();
        gameObjectSys = null;
        renderSys = null;
        _animatorItemSys = null;
    }
}
