using System.Collections.Generic;

/// <summary>
/// Row bookkeeping of a category of a tree list: its header row (mBeginIndex) and, when expanded,
/// the rows of its children up to mEndIndex. The children are plain rows (mChildCount), or
/// sub-categories with rows of their own (mSecondTreeList), laid out one after another.
/// </summary>
public class TaskTreeViewItemCountData
{
    public int mTreeItemIndex;
    public int mChildCount;
    public bool mIsExpand;
    public int mBeginIndex;
    public int mEndIndex;
    public List<TaskSecondTreeViewItemCountData> mSecondTreeList = new List<TaskSecondTreeViewItemCountData>();

    public bool IsChild(int totalIndex)
    {
        return totalIndex != mBeginIndex;
    }

    public int GetChildIndex(int totalIndex)
    {
        return totalIndex - (mBeginIndex + 1);
    }

    /// <summary>
    /// Lays out the child rows after the header. Sub-categories of a collapsed category all sit on
    /// its header row.
    /// </summary>
    public void UpdateAllTreeItemDataIndex()
    {
        if (mSecondTreeList.Count == 0)
        {
            mEndIndex = mBeginIndex + (mIsExpand ? mChildCount : 0);
            return;
        }
        int last = mBeginIndex;
        foreach (TaskSecondTreeViewItemCountData child in mSecondTreeList)
        {
            if (mIsExpand)
            {
                child.mBeginIndex = last + 1;
                child.UpdateIndex();
            }
            else
            {
                child.mBeginIndex = mBeginIndex;
                child.mEndIndex = mBeginIndex;
            }
            last = child.mEndIndex;
        }
        mEndIndex = mIsExpand ? last : mBeginIndex;
    }

    /// <summary>
    /// The sub-category whose rows hold totalIndex; null for none.
    /// </summary>
    public TaskSecondTreeViewItemCountData QuerySecondTreeItemByTotalIndex(int totalIndex)
    {
        if (!mIsExpand)
        {
            return null;
        }
        foreach (TaskSecondTreeViewItemCountData child in mSecondTreeList)
        {
            if (child.mBeginIndex <= totalIndex && child.mEndIndex >= totalIndex)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Opens or closes sub-category childIndex; the other sub-categories close.
    /// </summary>
    public void OnExpandClicked(int childIndex)
    {
        for (int i = 0; i < mSecondTreeList.Count; i++)
        {
            mSecondTreeList[i].mIsExpand = i == childIndex && !mSecondTreeList[i].mIsExpand;
        }
    }
}
