using UnityEngine;

/// <summary>
/// rectTransform() on any component: its RectTransform.
/// </summary>
public static class RectTransformExtension
{
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
