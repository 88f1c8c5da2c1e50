/// <summary>
/// Worn equipment slots of a role's item list (indexes 0-7, same order as the backpack's equip buttons).
/// </summary>
public enum RoleEquipType
{
    EQUIP_HEAD = 0,
    EQUIP_BODY = 1,
    EQUIP_LEFT = 2,
    EQUIP_RIGHT = 3,
    EQUIP_FOOT = 4,
    EQUIP_RING = 5,
    EQUIP_TRINKET = 6,
    EQUIP_CRYSTAL = 7,
}
