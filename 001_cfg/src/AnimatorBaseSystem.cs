/*
 * Plays an entity's animation through the AnimatorItemSystem on the same entity. OnAdd finds that
 * item, links it back to this system and gives it the speed, so Play and the other members that
 * use the item need OnAdd first. Play stores the action, direction, loop and flip, restarts the
 * item on that action and raises OnStarted. Tick passes time to the item while playing and not
 * paused. When a run that does not loop ends, the item calls OnItemFinished, which clears
 * IsPlaying and raises OnStopped.
 */
using System;

/// <summary>
/// Plays an entity's animation: the action and direction, looping, speed, pause, and the idle
/// animation. The frames are run by its AnimatorItemSystem (animItemSys), which it ticks.
/// </summary>
public class AnimatorBaseSystem : ECSSystem
{
    /// <summary>
    /// Raised each time an action starts playing.
    /// </summary>
    public event Action OnStarted;

    /// <summary>
    /// Raised when an action that does not loop has played once.
    /// </summary>
    public event Action OnStopped;

    protected AnimatorItemSystem animItemSys;
    /// <summary>
    /// Kept here so a speed set before OnAdd still reaches the item, because OnAdd passes it on.
    /// </summary>
    protected float gPlaySpeed = 1f;
    protected bool gIsLoop = true;

    /// <summary>
    /// true loads animation art at once instead of in the background.
    /// </summary>
    public bool syncLoadAtlas;

    public Direction curAnimDirection { get; protected set; } = Direction.Down;
    public ActionType curAnimType { get; protected set; } = ActionType.IDLE;
    public bool IsPlaying { get; protected set; }
    public bool IsPaused { get; private set; }
    public bool IsFlipX { get; protected set; }

    public virtual float PlaySpeed
    {
        get { return gPlaySpeed; }
        set
        {
            gPlaySpeed = value;
            // The null check lets the speed be set before OnAdd has found the item.
            animItemSys?.SetPlaySpeed(value);
        }
    }

    public virtual bool IsLoop
    {
        get { return gIsLoop; }
        set
        {
            gIsLoop = value;
            if (animItemSys != null)
            {
                animItemSys.isLoop = value;
            }
        }
    }

    public virtual bool IsLastFrame
    {
        // Also true when no action is shown, since the item then has no AnimationInfo.
        get { return animItemSys.IsLastFrame(); }
    }

    protected override void OnAdd()
    {
        if (animItemSys == null)
        {
            animItemSys = entity.GetSystem<AnimatorItemSystem>();
        }
        // The back-link is how the item reports a finished run through OnItemFinished.
        animItemSys.animatorBaseSys = this;
        animItemSys.SetPlaySpeed(gPlaySpeed);
    }

    public uint GetCurAnimId()
    {
        return animItemSys.curAnimId;
    }

    public bool SetAnimId(uint animId)
    {
        // With syncLoadAtlas false the item is asked to load asynchronously.
        return animItemSys.SetAnimId(animId, !syncLoadAtlas);
    }

    public virtual void ResetData()
    {
        IsPlaying = false;
        animItemSys.ResetData();
    }

    public void PlayIdle()
    {
        Play(ActionType.IDLE, curAnimDirection, true, false);
    }

    public void PlayIdle(Direction dir)
    {
        Play(ActionType.IDLE, dir, true, false);
    }

    /// <summary>
    /// Plays action in direction dir; the same action already playing goes on unless restart.
    /// </summary>
    public void Play(ActionType action, Direction dir, bool isLoop, bool restart)
    {
        // A second Play(IDLE, Down, true, false) while the same action plays returns here without
        // restarting; a different loop flag restarts it.
        if (!restart && IsPlaying && action == curAnimType && dir == curAnimDirection && isLoop == gIsLoop)
        {
            return;
        }
        curAnimType = action;
        curAnimDirection = dir;
        IsFlipX = dir.IsFlipX();
        gIsLoop = isLoop;
        IsPlaying = true;
        // With no animation data the item gets a null action. It then shows nothing and never
        // advances, while IsPlaying stays true.
        AnimationGroupData data = GetCurAnimData();
        finalPlayAnimInfo(data?.GetAnimInfo(action, dir));
        OnStarted?.Invoke();
    }

    public void Stop()
    {
        if (!IsPlaying)
        {
            return;
        }
        // The item keeps its last frame; Update simply stops passing it time.
        IsPlaying = false;
        OnStop();
    }

    public void Pause()
    {
        // Pausing leaves IsPlaying set, so Resume goes on from the same frame and elapsed time.
        IsPaused = true;
    }

    public void Resume()
    {
        IsPaused = false;
    }

    internal void OnItemFinished()
    {
        IsPlaying = false;
        OnStop();
    }

    protected virtual void OnStop()
    {
        OnStopped?.Invoke();
    }

    protected virtual void finalPlayAnimInfo(AnimationInfo animInfo)
    {
        // Loop mode is set before the restart so that this run follows it.
        animItemSys.isLoop = gIsLoop;
        animItemSys.SetAnimationInfo(animInfo);
        animItemSys.renderSys?.SetFlipX(IsFlipX);
    }

    protected virtual AnimationGroupData GetCurAnimData()
    {
        return animItemSys.curAnimData;
    }

    public virtual float GetAnimDuration()
    {
        AnimationInfo info = animItemSys.curAnimInfo;
        // Turns milliseconds into seconds at normal speed, whatever PlaySpeed is: a 100 ms action
        // gives 0.1.
        return info == null ? 0 : info.duration * 0.001f;
    }

    public virtual float GetActualInterval()
    {
        return animItemSys.actualInterval;
    }

    public virtual int GetHeight()
    {
        return animItemSys.curAnimData != null ? animItemSys.curAnimData.height : 0;
    }

    public virtual int GetWidth()
    {
        return animItemSys.curAnimData != null ? animItemSys.curAnimData.width : 0;
    }

    public override void Tick(float deltaTime)
    {
        Update(deltaTime);
    }

    /// <summary>
    /// Runs the frames by deltaTime while playing and not paused.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (!IsPlaying || IsPaused || animItemSys == null)
        {
            return;
        }
        bool displayChange = animItemSys.Update(deltaTime);
        onUpdate(deltaTime, displayChange);
    }

    protected virtual void onUpdate(float deltaTime, bool displayChange)
    {
    }

    protected override void OnDestroy()
    {
        OnStarted = null;
        OnStopped = null;
        IsPlaying = false;
        IsPaused = false;
        // The link is cleared only if the item still points here, so a system that has since taken
        // the item keeps its link.
        if (animItemSys != null && animItemSys.animatorBaseSys == this)
        {
            animItemSys.animatorBaseSys = null;
        }
        animItemSys = null;
    }
}
