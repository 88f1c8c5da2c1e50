using UnityEngine.UI;

/// <summary>
/// SpriteLoader helpers of the hot-update part.
/// </summary>
public static class SpriteLoaderHotfixExtension
{
    /// <summary>
    /// Sizes the loader's Image to its sprite.
    /// </summary>
    public static void SetNativeSize(this SpriteLoader loader)
    {
        if (loader == null)
        {
            return;
        }
        Image image = loader.GetComponent<Image>();
        if (image != null)
        {
            image.SetNativeSize();
        }
    }
}
