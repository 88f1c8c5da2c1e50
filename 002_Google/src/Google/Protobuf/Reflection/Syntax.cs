namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// Syntax used in a .proto file.
    /// </summary>
    public enum Syntax {
        /// <summary>
        /// Proto2
        /// </summary>
        Proto2,
        /// <summary>
        /// Proto3
        /// </summary>
        Proto3,
        /// <summary>
        /// Not set or otherwise unknown.
        /// </summary>
        Unknown,
    }
}
