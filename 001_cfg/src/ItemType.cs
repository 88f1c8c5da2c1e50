/// <summary>
/// Item type codes (Proto_ItemData.Type): the types up to ITEM_FIST are the weapons that can be enhanced.
/// </summary>
public enum ItemType
{
    ITEM_FIST = 7,
}
