using UnityEngine;

/// <summary>
/// Object helpers of the hot-update part.
/// </summary>
public static class Util
{
    /// <summary>
    /// A copy of template under parent, keeping the template's local placement.
    /// </summary>
    public static GameObject Clone(GameObject template, Transform parent)
    {
        GameObject go = (GameObject)Object.Instantiate(template, parent, false);
        go.name = template.name;
        return go;
    }

    /// <summary>
    /// The position of transform in the local space of target.
    /// </summary>
    public static Vector3 GetTransformToTargetPos(Transform transform, Transform target)
    {
        return target != null ? target.InverseTransformPoint(transform.position) : transform.position;
    }
}
