using UnityEngine;

/// <summary>
/// Plays one sprite animation layer: the animation data of an animation id, the action and
/// direction shown (curAnimInfo), the frame and its timing. The layer that leads the timing has an
/// animatorBaseSys, which hears when a single run ends.
/// </summary>
public class AnimatorItemSystem : ECSSystem
{
    public AnimatorBaseSystem animatorBaseSys;
    public bool isLoop = true;

    public RenderSystem renderSys { get; private set; }
    public GameObjectSystem gameObjectSys { get; private set; }
    public uint curAnimId { get; private set; }
    public AnimationGroupData curAnimData { get; private set; }
    public AnimationInfo curAnimInfo { get; private set; }
    public ActionType curAction { get; private set; }
    public Direction curDirection { get; private set; }
    public int frameIndex { get; private set; }

    /// <summary>
    /// Seconds a frame shows at the current play speed; 0 while nothing plays.
    /// </summary>
    public float actualInterval { get; private set; }

    private float m_PlaySpeed = 1f;
    private float m_Elapsed;
    private bool m_Finished;

    protected override void OnAdd()
    {
        renderSys = entity.GetSystem<RenderSystem>();
        gameObjectSys = entity.GetSystem<GameObjectSystem>();
    }

    /// <summary>
    /// Takes the animation data of animId; true when it has actions to play.
    /// </summary>
    public bool SetAnimId(uint animId, bool async = false)
    {
        if (curAnimData != null && curAnimId == animId)
        {
            return curAnimData.IsValid;
        }
        ReleaseData();
        curAnimId = animId;
        curAnimData = Manager<AnimationManager>.Instance.GetAnimationData(animId, !async);
        return curAnimData != null && curAnimData.IsValid;
    }

    public void ResetData()
    {
        ReleaseData();
        curAnimId = 0;
        renderSys?.SetSprite(null);
    }

    public void SetPlaySpeed(float speed)
    {
        m_PlaySpeed = speed;
        RefreshInterval();
    }

    public void SetActionAndDirection(ActionType action, Direction dir)
    {
        curAction = action;
        curDirection = dir;
        SetAnimationInfo(curAnimData?.GetAnimInfo(action, dir));
    }

    /// <summary>
    /// Starts animInfo from its first frame.
    /// </summary>
    public void SetAnimationInfo(AnimationInfo animInfo)
    {
        curAnimInfo = animInfo;
        frameIndex = 0;
        m_Elapsed = 0;
        m_Finished = false;
        RefreshInterval();
        ShowFrame();
    }

    /// <summary>
    /// Shows one frame of the action and holds it; false when the layer has no such action.
    /// </summary>
    public bool FixedToFrame(ActionType action, Direction dir, int index)
    {
        AnimationInfo info = curAnimData?.GetAnimInfo(action, dir);
        if (info == null || !info.IsValid())
        {
            return false;
        }
        curAction = action;
        curDirection = dir;
        curAnimInfo = info;
        frameIndex = Mathf.Clamp(index, 0, info.frameCount - 1);
        m_Finished = true;
        RefreshInterval();
        ShowFrame();
        return true;
    }

    public bool FixedToCurFrame(ActionType action, Direction dir)
    {
        return FixedToFrame(action, dir, frameIndex);
    }

    public bool IsLastFrame()
    {
        return curAnimInfo == null || frameIndex >= curAnimInfo.frameCount - 1;
    }

    /// <summary>
    /// Advances the frames by deltaTime; true when the shown frame changed. A run that does not
    /// loop stops on its last frame and tells animatorBaseSys.
    /// </summary>
    public bool Update(float deltaTime)
    {
        if (m_Finished || curAnimInfo == null || !curAnimInfo.IsValid() || actualInterval <= 0)
        {
            return false;
        }
        m_Elapsed += deltaTime;
        bool changed = false;
        while (m_Elapsed >= actualInterval && !m_Finished)
        {
            m_Elapsed -= actualInterval;
            if (frameIndex < curAnimInfo.frameCount - 1)
            {
                frameIndex++;
                changed = true;
            }
            else if (isLoop)
            {
                frameIndex = 0;
                changed = true;
            }
            else
            {
                m_Finished = true;
                animatorBaseSys?.OnItemFinished();
            }
        }
        if (changed)
        {
            ShowFrame();
        }
        return changed;
    }

    /// <summary>
    /// The head point of the current frame, in pixels from the pivot (y grows downward).
    /// </summary>
    public Vector2 GetCurCoord()
    {
        if (curAnimData == null)
        {
            return Vector2.zero;
        }
        return new Vector2(0, -curAnimData.height * (1 - curAnimData.pivoty));
    }

    private void RefreshInterval()
    {
        if (curAnimInfo == null || curAnimInfo.frameCount <= 0 || m_PlaySpeed <= 0)
        {
            actualInterval = 0;
            return;
        }
        actualInterval = curAnimInfo.duration * 0.001f / curAnimInfo.frameCount / m_PlaySpeed;
    }

    private void ShowFrame()
    {
        if (renderSys == null || curAnimInfo == null || !curAnimInfo.IsValid())
        {
            return;
        }
        renderSys.SetSprite(curAnimData.GetSprite(curAnimInfo.frameSprites[frameIndex]));
    }

    private void ReleaseData()
    {
        if (curAnimData != null)
        {
            Manager<AnimationManager>.Instance.RecycleAnimationData(curAnimData);
        }
        curAnimData = null;
        curAnimInfo = null;
        frameIndex = 0;
        actualInterval = 0;
    }

    protected override void OnDestroy()
    {
        ReleaseData();
        animatorBaseSys = null;
        renderSys = null;
        gameObjectSys = null;
    }
}
