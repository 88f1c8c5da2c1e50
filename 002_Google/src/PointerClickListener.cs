using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击监听: click, double click, drag and enter callbacks of a UI object, and a free int tag
/// (SignInt).
/// </summary>
public class PointerClickListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VoidDragDelegate(GameObject go, PointerEventData eventData);
    public delegate void OnRemoveHandler(PointerClickListener listener);

    private const float DoubleClickTime = 0.3f;

    /// <summary>
    /// 销毁时通知.
    /// </summary>
    public event OnRemoveHandler OnRemove;

    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public VoidDragDelegate onBeginDrag;
    public VoidDragDelegate onDrag;
    public VoidDragDelegate onEndDrag;
    public VoidDragDelegate onEnter;

    public int SignInt;

    /// <summary>
    /// false: this object takes no clicks itself; a SmoothMoveImage holding it delivers them.
    /// </summary>
    public bool RaycastTarget = true;

    private float m_LastClickTime = -1f;

    /// <summary>
    /// 是否被按下 (from pointer down to pointer up).
    /// </summary>
    public bool Clicked { get; private set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!RaycastTarget)
        {
            return;
        }
        onClick?.Invoke(gameObject);
        if (m_LastClickTime >= 0 && Time.time - m_LastClickTime < DoubleClickTime)
        {
            m_LastClickTime = -1f;
            onDoubleClick?.Invoke(gameObject);
        }
        else
        {
            m_LastClickTime = Time.time;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Clicked = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Clicked = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        onBeginDrag?.Invoke(gameObject, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDrag?.Invoke(gameObject, eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDrag?.Invoke(gameObject, eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        onEnter?.Invoke(gameObject, eventData);
    }

    private void OnDestroy()
    {
        OnRemove?.Invoke(this);
    }
}
