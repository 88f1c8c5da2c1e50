// Engine stand-in (not Unity): SuperScrollView LoopStaggeredGridView (grid view: callback per shown index; layout as data).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class GridViewLayoutParam
    {
        public int mColumnOrRowCount = 0;
        public float mItemWidthOrHeight = 0f;
        public float mPadding1 = 0f;
        public float mPadding2 = 0f;
        public float[] mCustomColumnOrRowOffsetArray = null;

        public bool CheckParam()
        {
            if (mColumnOrRowCount <= 0) { Debug.LogError("mColumnOrRowCount shoud be > 0"); return false; }
            if (mItemWidthOrHeight <= 0f) { Debug.LogError("mItemWidthOrHeight shoud be > 0"); return false; }
            if (mCustomColumnOrRowOffsetArray != null && mCustomColumnOrRowOffsetArray.Length != mColumnOrRowCount)
            {
                Debug.LogError("mCustomColumnOrRowOffsetArray.Length != mColumnOrRowCount");
                return false;
            }
            return true;
        }
    }

    public class StaggeredGridViewInitParam
    {
        public float mDistanceForRecycle0 = 300f;
        public float mDistanceForNew0 = 200f;
        public float mDistanceForRecycle1 = 300f;
        public float mDistanceForNew1 = 200f;
        public float mItemDefaultWithPaddingSize = 20f;

        public static StaggeredGridViewInitParam CopyDefaultInitParam() { return new StaggeredGridViewInitParam(); }
    }

    public class LoopStaggeredGridView : MonoBehaviour
    {
        private ListViewCore<LoopStaggeredGridViewItem> m_Core;

        private ListViewCore<LoopStaggeredGridViewItem> Core
        {
            get
            {
                if (m_Core == null)
                    m_Core = new ListViewCore<LoopStaggeredGridViewItem>(this, i => i.ItemPrefabName, (i, name, index) =>
                    {
                        if (name != null) i.ItemPrefabName = name;
                        if (index >= 0)
                        {
                            int cols = LayoutParam != null && LayoutParam.mColumnOrRowCount > 0 ? LayoutParam.mColumnOrRowCount : 1;
                            // The index in the group is taken as index / columns (index 7 with 3
                            // columns gives 2), as if items filled columns in turn, whereas
                            // SuperScrollView puts each item into the shortest column.
                            i.ItemIndex = index; i.ItemId = index; i.ItemIndexInGroup = index / cols;
                        }
                        i.ParentListView = this;
                    });
                return m_Core;
            }
        }

        public GridViewLayoutParam LayoutParam { get; private set; }
        public ListItemArrangeType ArrangeType { get; set; }
        public bool IsVertList { get { return ArrangeType == ListItemArrangeType.TopToBottom || ArrangeType == ListItemArrangeType.BottomToTop; } }
        public ScrollRect ScrollRect { get { return Core.ScrollRect; } }
        public RectTransform ContainerTrans { get { return Core.Content as RectTransform; } }
        public int ItemTotalCount { get { return Core.Count; } }

        private void OnEnable()
        {
            if (m_Core != null && m_Core.Pending) m_Core.Refresh();
        }

        public void InitListView(int itemTotalCount, GridViewLayoutParam layoutParam, Func<LoopStaggeredGridView, int, LoopStaggeredGridViewItem> onGetItemByItemIndex, StaggeredGridViewInitParam initParam = null)
        {
            LayoutParam = layoutParam;
            Core.GetItem = index => onGetItemByItemIndex(this, index);
            Core.SetCount(itemTotalCount, true);
        }

        public LoopStaggeredGridViewItem NewListViewItem(string itemPrefabName) { return Core.New(itemPrefabName); }
        public void SetListItemCount(int itemCount, bool resetPos = true) { Core.SetCount(itemCount, resetPos); }
        public void RefreshAllShownItem() { Core.Refresh(); }
        public void RefreshItemByItemIndex(int itemIndex) { Core.RefreshOne(itemIndex); }
        /// <summary>
        /// The offset is ignored and only the shown window moves, unlike SuperScrollView, which
        /// scrolls the content to the item.
        /// </summary>
        public void MovePanelToItemIndex(int itemIndex, float offset = 0f) { Core.MoveTo(itemIndex); }
        public LoopStaggeredGridViewItem GetShownItemByItemIndex(int itemIndex) { return Core.GetShown(itemIndex); }
        public void OnItemSizeChanged(int itemIndex) { }
    }
}
