using System;
using UnityEngine;

/// <summary>
/// Small helpers: calls delayed by frames or seconds (on Timer), and image scaling.
/// </summary>
public static class CommonUtils
{
    public static void DelayFrameDoAction(int frames, Action action)
    {
        Timer.AddFrameInvoke(frames, action);
    }

    /// <summary>
    /// realtime: the delay runs on unscaled time.
    /// </summary>
    public static void DelaySecondDoAction(float seconds, Action action, bool realtime = false)
    {
        Timer timer = null;
        timer = Timer.Create(() =>
        {
            timer.Destroy();
            action?.Invoke();
        }, seconds, 1, realtime);
        timer.Start();
    }

    /// <summary>
    /// A copy scaled so its longer side is maxSize; nothing is drawn here, so the copy is blank.
    /// </summary>
    public static Texture2D ScaleImg(Texture2D texture, int maxSize)
    {
        float scale = Mathf.Min(1f, (float)maxSize / Mathf.Max(1, Mathf.Max(texture.width, texture.height)));
        return new Texture2D(Mathf.Max(1, (int)(texture.width * scale)), Mathf.Max(1, (int)(texture.height * scale)));
    }
}
