/// <summary>
/// Item actions: use, discard, split, remove, appraise, repair, store, withdraw, compound.
/// </summary>
public enum ITEM_INFO_CLICK_TYPE
{
    USE,
    DISCARD,
    SPLIT,
    REMOVE,
    APPRAISAL,
    REPAIR,
    PUTIN,
    TAKEOUT,
    COMPOUND
}
