/// <summary>
/// Where a part of a character's item list starts (PlayerDataHolder item slots).
/// </summary>
public enum BagType
{
    /// <summary>
    /// The pack after the equipment slots, where activity keys and tickets are kept.
    /// </summary>
    ACTIVITY = CharacterDefine.PACK_ITEM_START_INDEX,
}
