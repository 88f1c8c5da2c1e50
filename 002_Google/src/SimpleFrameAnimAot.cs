/*
 * Cycles an array of sprites on this object's Image, or on its SpriteRenderer when there is no
 * Image. The frame changes every frameTimeDelta seconds and the cycle loops without end. Play
 * restarts from frame 0, and Stop freezes the current frame. The flags let Awake, OnEnable and
 * OnDisable do these automatically.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFrameAnimAot : MonoBehaviour
{
    public float frameTimeDelta = 0.06f;
    public Sprite[] frameSprites;
    public bool autoPlayOnAwake = true;
    public bool autoPlayOnEnable = true;
    public bool autoStopOndisable = true;
    public bool autoNativeSize = false;

    private int totalFrameCount;
    private int curFrame;
    private bool isPlaying;
    private float curFrameDelta;
    private Image img;

    private SpriteRenderer spRender;
    private bool haveRender = false;

    private void Awake()
    {
        img = GetComponent<Image>();
        spRender = GetComponent<SpriteRenderer>();
        haveRender = img != null || spRender != null;
        if (autoPlayOnAwake)
            Play();
    } 

    private void OnEnable()
    {
        if (autoPlayOnEnable)
            Play();
    }

    private void OnDisable()
    {
        if (autoStopOndisable)
            Stop();
    }

    public void Play()
    {
        // Without sprites or a target renderer, Play leaves the playing state unchanged.
        if (frameSprites == null || frameSprites.Length == 0 || !haveRender)
        {
            return;
        }
        
        isPlaying = true;
        totalFrameCount = frameSprites.Length;
        curFrameDelta = 0;
        setFrame(0);
    }
    
    /// <summary>
    /// Length of one cycle: 10 sprites at 0.06 s give 0.6 s.
    /// </summary>
    public float GetPlayTime()
    {
        return frameTimeDelta * frameSprites.Length;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void setFrame(int frame)
    {
        // Wraps the index, so with 5 sprites, frame 5 shows sprite 0.
        curFrame = frame % totalFrameCount;
        if (img != null)
        {
            img.sprite = frameSprites[curFrame];
            if(autoNativeSize)
                img.SetNativeSize();
        }else if (spRender != null)
        {
            spRender.sprite = frameSprites[curFrame];
        }
    }

    private void Update()
    {
        if (isPlaying)
        {
            curFrameDelta += Time.deltaTime;
            if (curFrameDelta >= frameTimeDelta)
            {
                // Subtracting keeps the leftover time so frame timing does not drift. Even so, at
                // most one frame advances per Update.
                curFrameDelta -= frameTimeDelta;
                setFrame(++curFrame);
            }
        }
    }
}
