/// <summary>
/// Slot indexes of a role's item list: worn slots 0-7, the bag from ARTI_BAG_START on.
/// </summary>
public enum EQUIP_HERO_SLOT_TYPE
{
    EQUIP_HEAD = 0,
    EQUIP_BODY = 1,
    EQUIP_WEAPON = 2,
    EQUIP_WEAPON2 = 3,
    EQUIP_FOOT = 4,
    EQUIP_RING = 5,
    EQUIP_TRINKET = 6,
    EQUIP_CRYSTAL = 7,
    ARTI_BAG_START = 8,
}
