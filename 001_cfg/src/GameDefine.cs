using UnityEngine;
using Game.Characters;
using Moli;
using ArrayExtension;


/// <summary>
/// Values are implicit from zero, so reordering changes the stored number of each type.
/// </summary>
public enum EntityType
{
    /// <summary>
    /// 角色
    /// </summary>
    Character,
    /// <summary>
    /// 物品
    /// </summary>
    Item,
    /// <summary>
    /// 宠物
    /// </summary>
    Pet,
    /// <summary>
    /// 摊贩
    /// </summary>
    Vender,
    /// <summary>
    /// BUS（土包用）
    /// </summary>
    Bus
}

/// <summary>
/// AllEnd is 3 and is reached only once both the player and pet bits are set.
/// </summary>
public enum FightProcessFlag
{
    None = 0,
    PlayerActionEnd = 1,
    PetActionEnd = 2,
    AllEnd = PlayerActionEnd | PetActionEnd,
}
