/// <summary>
/// UI清理组，标记在ui row中，在开启时关闭同项系统UI
/// </summary>
public enum EUIQueueGroup
{
    /// <summary>
    /// Only None exists, so no screen is closed by queue group yet.
    /// </summary>
    None = 0,
}
