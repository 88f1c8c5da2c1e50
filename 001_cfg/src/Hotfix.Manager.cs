namespace Hotfix
{
    /// <summary>
    /// The same manager base reached through its qualified name (Hotfix.Manager&lt;T&gt;.Instance).
    /// </summary>
    public abstract class Manager<T> : global::Manager<T> where T : global::Manager<T>, new()
    {
    }
}
