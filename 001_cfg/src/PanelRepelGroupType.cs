/// <summary>
/// Repel groups named by screen area, as plain ints for customRepelGroupId.
/// </summary>
public static class PanelRepelGroupType
{
    /// <summary>
    /// The right-hand column: Right_Up, Middle_Right and Right_Bottom.
    /// </summary>
    public const int MainRight = (int)(EUIRepelGroup.Right_Up | EUIRepelGroup.Middle_Right | EUIRepelGroup.Right_Bottom);
}
