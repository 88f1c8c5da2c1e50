/// <summary>
/// Menu function ids of RoleManager.SendMenu.
/// </summary>
public static class TaskMenuType
{
    /// <summary>
    /// Card-time clock-in ("确定打卡", "全队打卡", "停止打卡").
    /// </summary>
    public const int Reclamation = 2;
}
