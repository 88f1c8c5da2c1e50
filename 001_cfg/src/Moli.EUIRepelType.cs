namespace Moli
{
    /// <summary>
    /// Stack repel options that the recharge panels pass; carried, not acted on.
    /// </summary>
    public enum EUIRepelType
    {
        Normal = 0,
        PushHideAllOnStack = 1,
        Pops_ClosePartialOnStack = 2,
    }
}
