// Engine stand-in (not Unity): SuperScrollView LoopListView2 (list view: callback per shown index, snapping as data).
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SuperScrollView
{
    public enum ItemCornerEnum { LeftBottom = 0, LeftTop = 1, RightTop = 2, RightBottom = 3 }

    public enum ListItemArrangeType { TopToBottom = 0, BottomToTop = 1, LeftToRight = 2, RightToLeft = 3 }

    public class LoopListViewInitParam
    {
        public float mDistanceForRecycle0 = 300f;
        public float mDistanceForNew0 = 200f;
        public float mDistanceForRecycle1 = 300f;
        public float mDistanceForNew1 = 200f;
        public float mSmoothDumpRate = 0.3f;
        public float mSnapFinishThreshold = 0.01f;
        public float mSnapVecThreshold = 145f;
        public float mItemDefaultWithPaddingSize = 20f;

        public static LoopListViewInitParam CopyDefaultInitParam() { return new LoopListViewInitParam(); }
    }

    public class LoopListView2 : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private ListViewCore<LoopListViewItem2> m_Core;
        private int m_CurSnapNearestItemIndex = -1;

        public Action mOnBeginDragAction;
        public Action mOnDragingAction;
        public Action mOnEndDragAction;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapItemFinished;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;

        private ListViewCore<LoopListViewItem2> Core
        {
            get
            {
                if (m_Core == null)
                    m_Core = new ListViewCore<LoopListViewItem2>(this, i => i.ItemPrefabName, (i, name, index) =>
                    {
                        if (name != null) i.ItemPrefabName = name;
                        if (index >= 0) { i.ItemIndex = index; i.ItemId = index; }
                        i.ParentListView = this;
                    });
                return m_Core;
            }
        }

        public ListItemArrangeType ArrangeType { get; set; }
        public bool IsVertList { get { return ArrangeType == ListItemArrangeType.TopToBottom || ArrangeType == ListItemArrangeType.BottomToTop; } }
        public bool ItemSnapEnable { get; set; }
        public bool SupportScrollBar { get; set; } = true;
        public ScrollRect ScrollRect { get { return Core.ScrollRect; } }
        public RectTransform ContainerTrans { get { return Core.Content as RectTransform; } }
        public int ItemTotalCount { get { return Core.Count; } }
        public int ShownItemCount { get { return Core.Shown.Count; } }
        public int CurSnapNearestItemIndex { get { return m_CurSnapNearestItemIndex; } }
        public bool IsDraging { get; private set; }

        private void OnEnable()
        {
            if (m_Core != null && m_Core.Pending) m_Core.Refresh();
        }

        /// <summary>
        /// The init parameter is ignored here, while SuperScrollView uses its recycle and create
        /// distances and snapping values.
        /// </summary>
        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam initParam = null)
        {
            Core.GetItem = index => onGetItemByIndex(this, index);
            Core.SetCount(itemTotalCount, true);
            if (m_CurSnapNearestItemIndex < 0 && itemTotalCount > 0) m_CurSnapNearestItemIndex = 0;
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName) { return Core.New(itemPrefabName); }
        public void SetListItemCount(int itemCount, bool resetPos = true) { Core.SetCount(itemCount, resetPos); }
        public void RefreshAllShownItem() { Core.Refresh(); }
        public void RefreshItemByItemIndex(int itemIndex) { Core.RefreshOne(itemIndex); }
        /// <summary>
        /// The offset is ignored here, and the shown window just starts at the index (clamped so up
        /// to 100 items fit), whereas SuperScrollView scrolls the content so the item sits at that
        /// offset in the viewport.
        /// </summary>
        public void MovePanelToItemIndex(int itemIndex, float offset = 0f) { Core.MoveTo(itemIndex); }
        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex) { return Core.GetShown(itemIndex); }
        public LoopListViewItem2 GetShownItemByIndex(int index)
        {
            int n = 0;
            foreach (LoopListViewItem2 it in Core.Shown.Values) if (n++ == index) return it;
            return null;
        }
        /// <summary>
        /// Always the zero vector in this stub, whereas SuperScrollView returns the corner's
        /// position in viewport space.
        /// </summary>
        public Vector3 GetItemCornerPosInViewPort(LoopListViewItem2 item, ItemCornerEnum corner = ItemCornerEnum.LeftBottom) { return Vector3.zero; }
        /// <summary>
        /// Empty here, whereas SuperScrollView lays the items out again after one changes size.
        /// </summary>
        public void OnItemSizeChanged(int itemIndex) { }
        public void ClearSnapData() { }
        public void FinishSnapImmediately() { }

        /// <summary>Snaps at once: the target becomes the nearest item, and both snap callbacks fire.</summary>
        public void SetSnapTargetItemIndex(int itemIndex, float moveMaxAbsVec = -1f)
        {
            if (Core.Count == 0) return;
            itemIndex = Math.Max(0, Math.Min(itemIndex, Core.Count - 1));
            if (Core.GetShown(itemIndex) == null) Core.MoveTo(itemIndex);
            LoopListViewItem2 item = Core.GetShown(itemIndex);
            if (m_CurSnapNearestItemIndex != itemIndex)
            {
                m_CurSnapNearestItemIndex = itemIndex;
                if (mOnSnapNearestChanged != null) mOnSnapNearestChanged(this, item);
            }
            if (mOnSnapItemFinished != null) mOnSnapItemFinished(this, item);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { IsDraging = true; if (mOnBeginDragAction != null) mOnBeginDragAction(); }
        public virtual void OnDrag(PointerEventData eventData) { if (mOnDragingAction != null) mOnDragingAction(); }
        public virtual void OnEndDrag(PointerEventData eventData) { IsDraging = false; if (mOnEndDragAction != null) mOnEndDragAction(); }
    }
}
