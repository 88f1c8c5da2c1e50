using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A tap target on a world object: the callbacks get the object when the pointer is released on it.
/// </summary>
public class MEvent3DTrigger : MonoBehaviour, IPointerUpHandler
{
    private Action<GameObject> m_OnMouseUp;

    public void AddMouseUpCallBack(Action<GameObject> callback)
    {
        m_OnMouseUp += callback;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_OnMouseUp?.Invoke(gameObject);
    }
}
