using UnityEngine;

/// <summary>
/// Transform helpers used by the panels.
/// </summary>
public static class CommonExtensions
{
    /// <summary>
    /// Destroys every child of the transform (list contents built at run time).
    /// </summary>
    public static void RemoveChildren(this Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }
}
