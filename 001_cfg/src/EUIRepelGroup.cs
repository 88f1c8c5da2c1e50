/// <summary>
/// Each group is one bit, so a screen can belong to several groups; ALL sets bits 0 to 8, giving
/// 511.
/// </summary>
[System.Flags]
public enum EUIRepelGroup
{
    // 组对应屏幕位置，组的id是按位运算因子（2的幂次）
    // 若有新组，需要按这种方式规定，setting表基于组id是否为2的幂次来自动检查
    Left_Up = 1 << 0,
    Middle_Up = 1 << 1,
    Right_Up = 1 << 2,

    Middle_Left = 1 << 3,
    Middle_Middle = 1 << 4,
    Middle_Right = 1 << 5,

    Left_Bottom = 1 << 6,
    Middle_Bottom = 1 << 7,
    Right_Bottom = 1 << 8,

    /// <summary>
    /// Extend ALL whenever a new position bit is added, or that group falls outside it.
    /// </summary>
    ALL = Left_Up | Middle_Up | Right_Up | Middle_Left | Middle_Middle | Middle_Right | Left_Bottom | Middle_Bottom | Right_Bottom,

    /// <summary>
    /// The mission sidebar sits at the middle right.
    /// </summary>
    MissionSidebarPanel = Middle_Right,

    /// <summary>
    /// A full-screen strengthen panel: every region.
    /// </summary>
    StrengthenGroup1_8 = ALL
}
