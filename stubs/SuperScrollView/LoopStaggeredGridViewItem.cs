// Engine stand-in (not Unity): SuperScrollView LoopStaggeredGridViewItem (an item of LoopStaggeredGridView with its user data).
using UnityEngine;

namespace SuperScrollView
{
    public class LoopStaggeredGridViewItem : MonoBehaviour
    {
        public object UserObjectData { get; set; }
        public int UserIntData1 { get; set; }
        public int UserIntData2 { get; set; }
        public string UserStringData1 { get; set; }
        public string UserStringData2 { get; set; }
        public float ExtraPadding { get; set; }
        public float DistanceWithViewPortSnapCenter { get; set; }
        public float StartPosOffset { get; set; }
        public int ItemIndexInGroup { get; set; } = -1;
        public int ItemCreatedCheckFrameCount { get; set; }
        public float Padding { get; set; }
        public bool IsInitHandlerCalled { get; set; }
        public string ItemPrefabName { get; set; }
        public int ItemIndex { get; set; } = -1;
        public int ItemId { get; set; } = -1;
        public LoopStaggeredGridView ParentListView { get; set; }
        public RectTransform CachedRectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Always the rect height here, even for a horizontal grid, where SuperScrollView uses the
        /// width.
        /// </summary>
        public float ItemSize { get { RectTransform rt = CachedRectTransform; return rt == null ? 0f : rt.rect.height; } }
        public float ItemSizeWithPadding { get { return ItemSize + Padding; } }
        public float TopY { get { RectTransform rt = CachedRectTransform; return rt == null ? 0f : rt.anchoredPosition.y; } }
        public float BottomY { get { return TopY - ItemSize; } }
        public float LeftX { get { RectTransform rt = CachedRectTransform; return rt == null ? 0f : rt.anchoredPosition.x; } }
        public float RightX { get { RectTransform rt = CachedRectTransform; return rt == null ? 0f : LeftX + rt.rect.width; } }
    }
}
