using UnityEngine;

/// <summary>
/// 高斯模糊: the main camera's blur effect, switched by CameraManager.
/// </summary>
public class GaussBlur : MonoBehaviour
{
    /// <summary>
    /// 是否开启模糊.
    /// </summary>
    public bool IsBlurOpen { get; set; }
}
