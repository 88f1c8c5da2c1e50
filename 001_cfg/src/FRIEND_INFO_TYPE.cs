/// <summary>
/// Friend list kinds: friends, add requests and blacklist, each with an index variant.
/// </summary>
public enum FRIEND_INFO_TYPE
{
    FRIEND,
    FRIEND_INDEX,
    FRIEND_ADD,
    FRIEND_ADD_INDEX,
    FRIEND_BLACKLIST,
    FRIEND_BLACKLIST_INDEX,
}
