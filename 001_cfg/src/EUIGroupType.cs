/// <summary>
/// UI groups that GMStorePanel passes as repel types.
/// </summary>
public enum EUIGroupType
{
    None = 0,
    BaseUI = 1,
}
