/*
 * Cycles an array of sprites at a fixed interval and hands each one to a caller-supplied callback
 * instead of drawing it. Play starts from frame 0, Update advances and wraps indefinitely, and
 * Stop or destruction ends playback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SimpleFrameAnim : MonoBehaviour
{
    public Sprite[] frameSprites;
    public float frameTimeDelta = 0.06f;
    /// <summary>
    /// 自动调整NativeSize
    /// </summary>
    bool autoNativeSize = false;

    private int totalFrameCount;
    /// <summary>
    /// 当前帧
    /// </summary>
    private int curFrame;
    /// <summary>
    /// 是否正在播放
    /// </summary>
    private bool isPlaying = false;
    private float curFrameDelta = 0;
    /// <summary>
    /// 精灵切换时事件
    /// </summary>
    Action<Sprite> onSpriteChange;

    public void Play(Action<Sprite> onSpriteChange)
    {
        // Nothing starts without a callback and at least one sprite.
        if (onSpriteChange == null)
        {
            return;
        }
        if (frameSprites == null || frameSprites.Length == 0)
            return;

        this.onSpriteChange = onSpriteChange;
        this.isPlaying = true;
        totalFrameCount = frameSprites.Length;
        curFrameDelta = 0;
        setFrame(0);
    }
    public float GetPlayTime()
    {
        // Length of one cycle: 10 sprites at 0.06 s gives 0.6 s.
        return frameTimeDelta * frameSprites.Length;
    }
    public void Stop()
    {
        isPlaying = false;
        onSpriteChange = null;
    }
    private void setFrame(int frame)
    {
        // The modulo keeps playback looping back to the first sprite.
        curFrame = frame % totalFrameCount;
        onSpriteChange.Invoke(frameSprites[curFrame]);
    }
    void Update()
    {
        if (isPlaying)
        {
            curFrameDelta += Time.deltaTime;
            if (curFrameDelta >= frameTimeDelta)
            {
                // The remainder carries over, and only one frame advances per Update.
                curFrameDelta -= frameTimeDelta;
                setFrame(++curFrame);
            }
        }
    }

    void OnDestroy()
    {
        Stop();
        frameSprites = null;
    }
}
