namespace UnityLogUtils
{
    /// <summary>
    /// Log helper that files alias as Debug (using Debug = UnityLogUtils.LogUtils); they call none of its members.
    /// </summary>
    public static class LogUtils
    {
    }
}
