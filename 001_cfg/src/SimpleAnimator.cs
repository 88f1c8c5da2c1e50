/*
 * Plays frame animations loaded through AnimationManager on the object's renderer, a
 * SpriteRenderer first and otherwise a UI Image. SetAnim loads an animation group, then Play or
 * PlayFirstAnim picks one clip from it and starts it. Update advances frames on a timer scaled by
 * TimeScale, and gotoFrame swaps the sprite. Group data goes back to AnimationManager when a group
 * with a different ID replaces it, on Reset and on OnDestroy. If neither renderer is found, Update
 * never advances frames.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
public class SimpleAnimator : MonoBehaviour
{
    public bool IsLoop;

    //目前播放的动画组ID，private，inspector上显示
    [SerializeField]
    [DisplayOnly]
    private uint _curAnimId;
    //指定动画组ID，ID不为0时配置，Awake的时候即进行播放
    [SerializeField]
    private uint AutoPlayAnimId;
    /// <summary>
    /// 是否播放第一个动画
    /// </summary>
    [SerializeField]
    private bool IsPlayFirstAnim;
    [SerializeField]
    private ActionType mAnimType;
    [SerializeField]
    private Direction mDirection;


    /// <summary>
    /// 当前的动画 CFG
    /// </summary>
    private AnimationGroupData curAnimData;

    /// <summary>
    /// 动画渲染系统
    /// </summary>
    private ERenderSysMode renderModel = ERenderSysMode.None;
    /// <summary>
    /// 渲染器
    /// </summary>
    private SpriteRenderer spRender;
    /// <summary>
    /// image
    /// </summary>
    private Image img;
    /// <summary>
    /// 播放的动画
    /// </summary>
    private AnimationInfo curAnimInfo;
    /// <summary>
    /// 播放暂停控制
    /// </summary>
    private bool isPlaying;
    /// <summary>
    /// 当前动画播放到的帧数
    /// </summary>
    private int curFrameIndex = 0;
    /// <summary>
    /// 当前动画播放帧id
    /// </summary>
    private uint curSpriteId;
    /// <summary>
    /// 当前动画播放帧总数
    /// </summary>
    private int curFrameCount;

    /// <summary>
    /// 最大帧数
    /// </summary>
    private int maxFrameIndex;
    /// <summary>
    /// 动画帧时间长度
    /// </summary>
    private float curFrameInterval;
    /// <summary>
    /// 动画累计时间
    /// </summary>
    private float curPassTime;
    /// <summary>
    /// 是否翻转flipx
    /// </summary>
    private bool flipx;
    private float mTimeScale = 1f;
    private static Quaternion Rotation180 = Quaternion.Euler(0, 180, 0);

    //public部分
    public uint curAnimId => curAnimData?.animId ?? 0;


    private void Awake()
    {
        //检查SpriteRenderer
        spRender = gameObject.GetComponent<SpriteRenderer>();
        // The SpriteRenderer wins when both exist; with neither, renderModel stays None.
        if (spRender == null)
        {
            //检查Image
            img = gameObject.GetComponent<Image>();
            if (img != null)
            {
                renderModel = ERenderSysMode.Image;
            }
        }
        else
        {
            renderModel = ERenderSysMode.SpriteRenderer;
        }

        // Auto play needs a non-zero ID; IsPlayFirstAnim picks the group's first clip instead of
        // the serialized action and direction.
        if (AutoPlayAnimId != 0)
        {
            SetAnim(AutoPlayAnimId);
            if (IsPlayFirstAnim)
            {
                PlayFirstAnim(IsLoop);
            }
            else
            {
                Play(mAnimType, mDirection, IsLoop);
            }
        }
    }
    /// <summary>
    /// 动画播放速度控制
    /// </summary>
    public float TimeScale
    {
        get
        {
            return mTimeScale;
        }
        set
        {
            mTimeScale = value;
            // Negative scales are clamped to 0, which freezes playback because Update then adds no
            // time.
            if (mTimeScale < 0.0f)
                mTimeScale = 0.0f;
        }

    }
    public void SetAnim(uint animId)
    {
        // Old data is recycled only when switching to a different ID. Loading also clears the
        // current clip and pauses, so Play or PlayFirstAnim must follow.
        if (curAnimData != null && curAnimData.animId != animId)
        {
            Manager<AnimationManager>.Instance.RecycleAnimationData(curAnimData);
            curAnimData = null;
        }
        curAnimInfo = null;
        isPlaying = false;
        // _curAnimId keeps the requested ID even if loading fails, while curAnimId reports the
        // loaded data's ID or 0 when none is loaded.
        _curAnimId = animId;
        //load res 
        curAnimData = Manager<AnimationManager>.Instance.GetAnimationData(_curAnimId, true);
    }
    /// <summary>
    /// 播放第一个动作动画（一般动作动画只有一种方向动画则可以适用）
    /// </summary>
    /// <param name="loop"></param>
    public void PlayFirstAnim(bool loop)
    {
        if (curAnimData == null || !curAnimData.IsValid)
            return;
        var animInfo = curAnimData.GetFirstAnimInfo();
        if (animInfo == null || !animInfo.IsValid())
            return;

        IsLoop = loop;
        play(animInfo);
        // The first clip is never mirrored.
        setFlipX(false);
    }
    public void Play(ActionType actionType, Direction direction, bool loop)
    {
        if (curAnimData == null || !curAnimData.IsValid)
            return;

        var animInfo = curAnimData.GetAnimInfo(actionType, direction);

        if (animInfo == null)
        {
            return;
        }
        if (!animInfo.IsValid())
            return;

        IsLoop = loop;
        play(animInfo);
        // Mirroring follows the direction's IsFlipX.
        setFlipX(direction.IsFlipX());
    }

    /// <summary>
    /// Stop discards the time built up toward the next frame, while Pause keeps it. Neither moves
    /// the frame index, so Resume continues from the frame on screen.
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
        curPassTime = 0f;
    }
    public void Pause()
    {
        isPlaying = false;
    }
    public void Resume()
    {
        isPlaying = true;
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        isPlaying = false;
        curAnimInfo = null;
        if (curAnimData != null)
        {
            Manager<AnimationManager>.Instance.RecycleAnimationData(curAnimData);
            curAnimData = null;
        }

        mTimeScale = 1;
        // Clearing curSpriteId makes the next gotoFrame assign a sprite for any non-zero frame ID,
        // even one matching the last sprite shown. The renderer stays hidden until then.
        curSpriteId = 0;
        if (renderModel == ERenderSysMode.SpriteRenderer)
        {
            spRender.sprite = null;
            spRender.enabled = false;
        }
        else if (renderModel == ERenderSysMode.Image)
        {
            img.sprite = null;
            img.enabled = false;
        }

    }

    private void setFlipX(bool bl)
    {
        // Unchanged values are skipped to avoid rewriting the renderer. Image mode mirrors by
        // turning the transform 180 degrees about Y.
        if (flipx == bl)
            return;
        flipx = bl;
        if (renderModel == ERenderSysMode.SpriteRenderer)
        {
            spRender.flipX = bl;
        }
        else if (renderModel == ERenderSysMode.Image)
        {
            img.transform.localRotation = flipx ? Rotation180 : Quaternion.identity;
        }
    }
    //播放动画
    private void play(AnimationInfo animInfo)
    {
        curAnimInfo = animInfo;
        curFrameCount = curAnimInfo.frameCount;
        maxFrameIndex = curFrameCount - 1;
        // Clip duration is in milliseconds and is split evenly: 600 ms over 6 frames gives 0.1 s
        // per frame.
        curFrameInterval = curAnimInfo.duration * 0.001f / curFrameCount;
        curPassTime = 0f;
        isPlaying = true;
        gotoFrame(0);
    }
    private void Update()
    {
        if (!isPlaying || renderModel == ERenderSysMode.None)
            return;
        // The leftover after subtracting the interval carries into the next frame, and at most one
        // frame advances per Update.
        curPassTime += Timer.deltaTime * mTimeScale;
        if (curPassTime >= curFrameInterval)
        {
            curPassTime -= curFrameInterval;
            gotoFrame(++curFrameIndex);
            // Non-looping clips stop once the last index is reached, leaving the last frame on
            // screen; looping clips wrap in gotoFrame.
            if (!IsLoop && curFrameIndex == maxFrameIndex)
            {
                isPlaying = false;
            }
        }
    }
    private void gotoFrame(int frameIndex)
    {
        // Wraps the index: with 6 frames, index 6 becomes 0.
        curFrameIndex = frameIndex % curFrameCount;
        var frameSpriteId = curAnimInfo.frameSprites[curFrameIndex];
        // The sprite is fetched only when the frame's ID differs from the last one, so repeated
        // IDs skip the work. Image mode also resizes to the sprite's native size, and enabling
        // undoes the hiding done by Reset.
        if (frameSpriteId != curSpriteId)
        {
            curSpriteId = frameSpriteId;
            if (renderModel == ERenderSysMode.SpriteRenderer)
            {
                spRender.enabled = true;
                spRender.sprite = curAnimData.GetSprite(curSpriteId);
            }
            else if (renderModel == ERenderSysMode.Image)
            {
                img.enabled = true;
                img.sprite = curAnimData.GetSprite(curSpriteId);
                img.SetNativeSize();
            }
        }
    }
    private void OnDestroy()
    {
        curAnimInfo = null;
        // Returns the group data so it is not held after the object is destroyed.
        if (curAnimData != null)
        {
            Manager<AnimationManager>.Instance.RecycleAnimationData(curAnimData);
            curAnimData = null;
        }
        isPlaying = false;
        spRender = null;
        img = null;

    }
}
