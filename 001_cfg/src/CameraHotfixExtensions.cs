using UnityEngine;

/// <summary>
/// Camera helpers of the hot-update part.
/// </summary>
public static class CameraHotfixExtensions
{
    /// <summary>
    /// true when the world position falls inside the camera's view.
    /// </summary>
    public static bool ContainsWorldPosition(this Camera camera, Vector3 worldPosition)
    {
        if (camera == null)
        {
            return false;
        }
        Vector3 screen = camera.WorldToScreenPoint(worldPosition);
        Rect rect = camera.pixelRect;
        return screen.x >= rect.xMin && screen.x <= rect.xMax && screen.y >= rect.yMin && screen.y <= rect.yMax;
    }
}
