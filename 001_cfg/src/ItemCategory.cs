/*
 * Item category ids and an item field marker. ItemCategory values are implicit, so each member's
 * number is its position counted from SWORD at zero; inserting or reordering members shifts every
 * later number.
 */
using ArrayExtension;

public enum ItemCategory
{
    SWORD,
    AXE,
    SPEAR,
    STAFF,
    BOW,
    KNIFE,
    BOOMERANG,
    SHIELD,
    HELM,
    HAT,
    ARMOUR,
    CLOTHES,
    ROBE,
    BOOTS,
    SHOES,
    BRACELET,
    MUSIC,
    NECKLACE,
    RING,
    BELT,
    EARRING,
    AMULET,
    CRYSTAL,
    DISH,
    FURNITURE,
    MATERIAL,
    OTHER,
    BOX,
    KEY,
    ORE,
    LUMBER,
    CLOTH,
    MEAT,
    FISH,
    VEGETABLE,
    FOODINGREDIENT,
    HERB,
    MEDICINALPLANTS,
    JEWEL,
    MATERIAL_B,
    SEALEDCARD,
    ETC_CARD,
    FOOD,
    DRUG,
    BOOK,
    MAP,
    PILOT,
    LOTTERY,
    STAMP,
    REMAKEMATERIAL,
    ALBUM,
    BOMB,
    FECES,
    SNACK,
    MISC,
    HEADGEAR,
}

/// <summary>
/// Explicit values: NotUse is zero, Map is one.
/// </summary>
public enum ItemField
{
    NotUse = 0,
    Map = 1,
}
