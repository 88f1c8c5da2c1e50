#pragma warning disable


/// <summary>
/// 定义player和pet的animaiton表中
/// 不能象配置的动画数据一样
/// 对于一些动作的编号定下来
/// 给编程使用
/// </summary>
public static class AnimationDataIDDefine
{
    //石斧
    public const int BOOMERANG = 103000; // 回旋镖
    /// <summary>
    /// Fixed animation ids that code uses directly, unlike ids from the configurable animation
    /// tables.
    /// </summary>
    public const int AXE = 100504; // 斧头 
    public const int AXE_SHADOW = 100505; // 斧头阴影 
    /// <summary>
    /// Next id after AXE_SHADOW.
    /// </summary>
    public const int STONE_BREAK = 100506; // 锁住胖子的石头碎片 
    // 道具或技能动画编号
    public const int EFFECT_USE_SKILL = 100600;

}
