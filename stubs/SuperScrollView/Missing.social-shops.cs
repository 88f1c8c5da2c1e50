// Engine stand-in (not Unity): SuperScrollView ClickEventListener (click handlers of one object).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SuperScrollView
{
    public class ClickEventListener : MonoBehaviour, IPointerClickHandler
    {
        private Action<GameObject> m_ClickedHandler;
        private Action<BaseEventData> m_ClickedHandler1;

        /// <summary>
        /// The object's listener, added when it has none.
        /// </summary>
        public static ClickEventListener Get(GameObject obj)
        {
            ClickEventListener listener = obj.GetComponent<ClickEventListener>();
            if (listener == null)
            {
                listener = obj.AddComponent<ClickEventListener>();
            }
            return listener;
        }

        public void SetClickEventHandler(Action<GameObject> handler)
        {
            m_ClickedHandler = handler;
        }

        /// <summary>
        /// A handler that also gets the click's event data (its position).
        /// </summary>
        public void SetClickEventHandler1(Action<BaseEventData> handler)
        {
            m_ClickedHandler1 = handler;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            m_ClickedHandler?.Invoke(gameObject);
            m_ClickedHandler1?.Invoke(eventData);
        }
    }
}
