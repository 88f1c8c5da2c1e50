// Engine stand-in (not Unity): UnityEngine.UI ScrollRect (content, viewport and normalized position as data).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        /// <summary>Unset in a prefab view, content and viewport are the children named as in Unity's default scroll view.</summary>
        public RectTransform content
        {
            get { if (m_Content == null) m_Content = Child("Viewport/Content") ?? Child("Content"); return m_Content; }
            set { m_Content = value; }
        }
        public RectTransform viewport
        {
            get { if (m_Viewport == null) m_Viewport = Child("Viewport"); return m_Viewport; }
            set { m_Viewport = value; }
        }

        private RectTransform Child(string path)
        {
            Transform t = transform.Find(path);
            if (t == null) return null;
            return t as RectTransform ?? t.gameObject.AddComponent<RectTransform>();
        }
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>
        /// Stored as plain data starting at (0, 1), and setting it never moves content, while Unity
        /// derives it from the content's position in the viewport and sets it by moving content.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set
            {
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                if (horizontalScrollbar != null) horizontalScrollbar.value = value.x;
                if (verticalScrollbar != null) verticalScrollbar.value = value.y;
                m_OnValueChanged.Invoke(value);
            }
        }
        public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); } }
        public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); } }

        public virtual void StopMovement() { velocity = Vector2.zero; }
        public virtual void Rebuild(CanvasUpdate executing) { }
        /// <summary>
        /// LateUpdate and the drag and scroll handlers are empty, so no dragging, inertia,
        /// elasticity, clamping or velocity decay happens, while Unity does all of these each
        /// frame.
        /// </summary>
        protected virtual void LateUpdate() { }
        protected virtual void SetContentAnchoredPosition(Vector2 position) { if (m_Content != null) m_Content.anchoredPosition = position; }
        protected virtual void SetNormalizedPosition(float value, int axis) { if (axis == 0) horizontalNormalizedPosition = value; else verticalNormalizedPosition = value; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
    }
}
