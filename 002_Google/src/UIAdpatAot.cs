using UnityEngine;

/// <summary>
/// 启动界面的适配基类 (the launcher's twin of the hot-update UIAdapt). The launcher's panels
/// need no notch or background adaption, so the hooks are empty for subclasses to extend.
/// </summary>
public class UIAdpatAot : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
