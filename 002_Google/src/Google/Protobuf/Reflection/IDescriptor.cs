namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// The base descriptor which all other descriptors are expected to implement
    /// </summary>
    public interface IDescriptor
    {
        /// <summary>
        /// Gets the unqualified name defined in the .proto file.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the fully-qualified name of this item.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the file this item was defined in.
        /// </summary>
        FileDescriptor File { get; }
    }
}
