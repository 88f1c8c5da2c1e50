/// <summary>
/// Event ids for spawned pooled objects, button presses, battle entry and end, and month-card
/// expiry; values are implicit, so inserting a member renumbers all later ones.
/// </summary>
public enum EnumEventType
{
    PoolObjectOnSpawned,

    /// <summary>家族按钮点击</summary>
    FamilyBtnPress,

    /// <summary>队伍按钮点击</summary>
    TeamBtnPress,

    /// <summary>宠物按钮点击</summary>
    PetBtnPress,

    /// <summary>物品按钮点击</summary>
    ItemBtnPress,

    /// <summary>便捷选项按钮点击</summary>
    ConvenientOptionsBtnPress,

    /// <summary>更多按钮点击</summary>
    MoreBtnPress,

    /// <summary>设置按钮点击</summary>
    SettingBtnPress,

    EnterBattle,
    BattleOver,

    MonthCardOver,
}
