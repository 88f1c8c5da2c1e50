using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System;

namespace Google.Protobuf
{
    /// <summary>
    /// Basic message interface. Supports merging, serialization and parsing. This interface is defined
    /// separately from <see cref="IMessage{T}"/> to avoid a cyclic dependency on MessageParser. Most users
    /// will never need to use this directly, and should use the <see cref="IMessage{T}"/> interface instead.
    /// </summary>
    public interface IMessage
    {
        /// <summary>
        /// Merges the data from the specified coded input stream with the current message.
        /// </summary>
        /// <remarks>See the user guide for precise merge semantics.</remarks>
        void MergeFrom(CodedInputStream input);

        /// <summary>
        /// Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        void WriteTo(CodedOutputStream output);

        /// <summary>
        /// Calculates the size of this message in Protocol Buffer wire format, in bytes.
        /// </summary>
        int CalculateSize();

        /// <summary>
        /// Descriptor for this message. All instances are expected to return the same descriptor,
        /// and for generated types this will be an explicitly-implemented member, named Descriptor.
        /// </summary>
        MessageDescriptor Descriptor { get; }
    }
}
