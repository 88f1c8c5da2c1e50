namespace Google.Protobuf
{
    /// <summary>
    /// Indication that a message or other type supports cloning, i.e. creating
    /// a new message which represents a deep copy.
    /// </summary>
    /// <typeparam name="T">The type supporting cloning. Commonly implementing types use
    /// curiously recurring template pattern.</typeparam>
    public interface IDeepCloneable<T>
    {
        /// <summary>
        /// Creates a deep clone of this object.
        /// </summary>
        T Clone();
    }
}
