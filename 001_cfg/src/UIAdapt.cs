/*
 * Fits UI to the device screen by keeping one RectTransform inset away from notches and stretching
 * a background to cover the canvas. Awake stretches the notch rect over its parent, records the
 * background's starting size, applies both adjustments and subscribes to AppManager events, which
 * OnDestroy removes.
 */
using UnityEngine;

/// <summary>
/// UI适应脚本
/// </summary>
public class UIAdapt : MonoBehaviour
{
    /// <summary>
    /// 是否适应全面屏
    /// </summary>
    [SerializeField]
    private bool isAdaptNotch = true;

    /// <summary>
    /// 适应全面屏RectTransform
    /// </summary>
    [SerializeField]
    private RectTransform adaptNotchRectTransform;

    /// <summary>
    /// 是否全屏填充
    /// </summary>
    [SerializeField]
    private bool isFullScreen;

    /// <summary>
    /// 全屏背景RectTransform
    /// </summary>
    [SerializeField]
    private RectTransform fullScreenBackground;
    /// <summary>
    /// 全屏背景初始宽度
    /// </summary>
    [SerializeField]
    private float fullScreenBackgroundWidth;
    /// <summary>
    /// 全屏背景初始高度
    /// </summary>
    [SerializeField]
    private float fullScreenBackgroundHeight;

    /// <summary>
    /// 是否自动适应刘海
    /// </summary>
    public bool IsAdaptNotch => isAdaptNotch;

    /// <summary>
    /// 是否全屏填充
    /// </summary>
    public bool IsFullScreen => isFullScreen;

    private void Awake()
    {
        // Anchors fill the parent with zero offsets, so the offsets set later in adaptNotch act as
        // insets from the parent's edges.
        if (isAdaptNotch && adaptNotchRectTransform != null)
        {
            adaptNotchRectTransform.anchorMin = Vector2.zero;
            adaptNotchRectTransform.anchorMax = Vector2.one;
            adaptNotchRectTransform.pivot = new Vector2(0.5f, 0.5f);
            adaptNotchRectTransform.offsetMin = Vector2.zero;
            adaptNotchRectTransform.offsetMax = Vector2.zero;
            adaptNotchRectTransform.localScale = Vector3.one;
            adaptNotchRectTransform.localRotation = Quaternion.identity;
        }
        if (fullScreenBackground != null)
        {
            // This overwrites any serialized size with the current one; adaptBackground scales
            // from this base size and restores it.
            fullScreenBackgroundWidth = fullScreenBackground.sizeDelta.x;
            fullScreenBackgroundHeight = fullScreenBackground.sizeDelta.y;
        }
        adaptNotch();
        adaptBackground();

        // Notch and orientation changes are handled; the background is resized on orientation changes.
        AppManager.OnNotchAreaChanged += adaptNotch;
        AppManager.OnOrientationChanged += refreshAdapt;
    }

    /// <summary>
    /// 刷新适应
    /// </summary>
    private void refreshAdapt()
    {
        adaptNotch();
        adaptBackground();
    }

    /// <summary>
    /// 适应刘海
    /// </summary>
    private void adaptNotch()
    {
        if (!isAdaptNotch || adaptNotchRectTransform == null)
        {
            return;
        }
        // Notch sizes are scaled by CanvasRateWithScreen into canvas units. In LandscapeLeft the
        // top notch insets the left side and the bottom notch the right; LandscapeRight swaps
        // them, and the portrait cases use vertical insets. Other orientations leave the offsets
        // unchanged.
        float left = 0f + AppManager.TopNotchSize * UIManager.CanvasRateWithScreen;
        float right = 0f + AppManager.BottomNotchSize * UIManager.CanvasRateWithScreen;
        switch (AppManager.CurOrientation)
        {
            case ScreenOrientation.LandscapeLeft:
                adaptNotchRectTransform.offsetMin = new Vector2(left, 0);
                adaptNotchRectTransform.offsetMax = new Vector2(-right, 0);
                break;
            case ScreenOrientation.LandscapeRight:
                adaptNotchRectTransform.offsetMin = new Vector2(right, 0);
                adaptNotchRectTransform.offsetMax = new Vector2(-left, 0);
                break;
            case ScreenOrientation.Portrait:
                adaptNotchRectTransform.offsetMin = new Vector2(0, right);
                adaptNotchRectTransform.offsetMax = new Vector2(0, -left);
                break;
            case ScreenOrientation.PortraitUpsideDown:
                adaptNotchRectTransform.offsetMin = new Vector2(0, left);
                adaptNotchRectTransform.offsetMax = new Vector2(0, -right);
                break;
        }
    }

    /// <summary>
    /// 适应背景图
    /// </summary>
    private void adaptBackground()
    {
        if (!isFullScreen || fullScreenBackground == null)
        {
            return;
        }
        var width = UIManager.CanvasWidth;
        var height = UIManager.CanvasHeight;
        // When the canvas fits within the base size, the base size is kept, so the background
        // never shrinks below it.
        if (width <= fullScreenBackgroundWidth && height <= fullScreenBackgroundHeight)
        {
            fullScreenBackground.sizeDelta = new Vector2(fullScreenBackgroundWidth, fullScreenBackgroundHeight);
            return;
        }
        //背景比例
        float backRate = fullScreenBackgroundWidth / fullScreenBackgroundHeight;
        float newWidth = 0;
        float newHeight = 0;
        //适应宽度
        if (width / height > backRate)
        {
            newWidth = width;
            newHeight = width * fullScreenBackgroundHeight / fullScreenBackgroundWidth;
        //适应高度
        }
        else
        {
            newHeight = height;
            newWidth = height * backRate;
        }

        fullScreenBackground.sizeDelta = new Vector2(newWidth, newHeight);
    }

    void OnDestroy()
    {
        adaptNotchRectTransform = null;
        fullScreenBackground = null;
        // The events are static, so they must be removed here or AppManager would keep calling
        // into a destroyed component.
        AppManager.OnNotchAreaChanged -= adaptNotch;
        AppManager.OnOrientationChanged -= refreshAdapt;
    }


}
