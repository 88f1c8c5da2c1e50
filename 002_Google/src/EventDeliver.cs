using UnityEngine;

/// <summary>
/// 事件传递: an object that hides itself when a SmoothMoveImage sees a release that no listener
/// took.
/// </summary>
public class EventDeliver : MonoBehaviour
{
    public delegate void OnRemoveHandler(EventDeliver eventDeliver);

    /// <summary>
    /// 销毁时通知.
    /// </summary>
    public event OnRemoveHandler OnRemove;

    public void HideMe()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        OnRemove?.Invoke(this);
    }
}
