// Engine stand-in (not Unity): UnityEngine.EventSystems EventSystem (selection as data; headless, no pointer is ever over the UI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_CurrentSelected;

        /// <summary>The enabled EventSystem of the scene, or null when there is none (as in Unity).</summary>
        public static EventSystem current { get { return s_Current; } set { s_Current = value; } }

        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public bool isFocused { get { return true; } }

        protected override void OnEnable() { if (s_Current == null) s_Current = this; }
        protected override void OnDisable() { if (s_Current == this) s_Current = null; }

        private bool m_Selecting;

        public bool alreadySelecting { get { return m_Selecting; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        /// <summary>Moves the selection, sending OnDeselect to the old object and OnSelect to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_Selecting || m_CurrentSelected == selected) return;
            m_Selecting = true;
            GameObject old = m_CurrentSelected;
            m_CurrentSelected = selected;
            if (old != null) foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(pointer);
            if (selected != null) foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(pointer);
            m_Selecting = false;
        }
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }
}
