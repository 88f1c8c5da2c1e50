/*
 * Adds a RectTransform pivot change that shifts localPosition by the pivot delta in rect units,
 * scaled and rotated, so the rect stays put.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Moves the pivot without moving the rect on screen.
    /// </summary>
    public static void SetPivot(this RectTransform rectTransform, Vector2 pivot)
    {
        Vector2 size = rectTransform.rect.size;
        Vector2 deltaPivot = pivot - rectTransform.pivot;
        Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
        rectTransform.pivot = pivot;
        // For example, a 100x50 rect that is unscaled and unrotated, moving its pivot from
        // (0.5,0.5) to (1,1), moves by (50,25).
        rectTransform.localPosition += rectTransform.localRotation * Vector3.Scale(deltaPosition, rectTransform.localScale);
    }
}
