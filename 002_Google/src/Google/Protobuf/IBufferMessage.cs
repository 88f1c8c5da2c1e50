using Google.Protobuf.Reflection;

namespace Google.Protobuf
{
    /// <summary>
    /// Message that can be merged from a parse context and written to a write context.
    /// </summary>
    public interface IBufferMessage : IMessage
    {
        /// <summary>
        /// Internal implementation of merging data from given parse buffer into this message.
        /// Users should never invoke this method directly; it is intended solely for generated
        /// code, which ensures that the fast path of parsing is inlined. Callers should use
        /// <see cref="IMessage.MergeFrom(CodedInputStream)"/> instead, as that
        /// method checks whether this message is a well-known type and handles different if so.
        /// </summary>
        void InternalMergeFrom(ref ParseContext ctx);

        /// <summary>
        /// Internal implementation of writing this message to a given parse buffer.
        /// Users should never invoke this method directly; it is intended solely for generated
        /// code, which ensures that the fast path of writing is inlined. Callers should use
        /// <see cref="IMessage.WriteTo(CodedOutputStream)"/> instead, as that
        /// method checks whether this message is a well-known type and handles different if so.
        /// </summary>
        void InternalWriteTo(ref WriteContext ctx);
    }
}
