/// <summary>
/// Row bookkeeping of a sub-category of a tree list: its header row (mBeginIndex) and, when
/// expanded, its child rows up to mEndIndex.
/// </summary>
public class TaskSecondTreeViewItemCountData
{
    public int mTreeItemIndex;
    public int mChildCount;
    public bool mIsExpand;
    public int mBeginIndex;
    public int mEndIndex;

    public bool IsChild(int totalIndex)
    {
        return totalIndex != mBeginIndex;
    }

    public int GetChildIndex(int totalIndex)
    {
        return totalIndex - (mBeginIndex + 1);
    }

    public void UpdateIndex()
    {
        mEndIndex = mBeginIndex + (mIsExpand ? mChildCount : 0);
    }
}
