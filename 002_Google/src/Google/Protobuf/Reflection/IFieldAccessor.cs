namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// Interface for an object which allows access to a single field in a message without
    /// having a hard reference to the actual message type.
    /// </summary>
    public interface IFieldAccessor
    {
        /// <summary>
        /// Returns the field descriptor associated with this accessor.
        /// </summary>
        FieldDescriptor Descriptor { get; }

        /// <summary>
        /// Clears the field in the specified message.
        /// </summary>
        void Clear(IMessage message);

        /// <summary>
        /// Fetches the field value. For repeated values, this will be an <see cref="IList"/> implementation.
        /// For map values, this will be an <see cref="IDictionary"/> implementation.
        /// </summary>
        /// <param name="message">The message to fetch the field value from.</param>
        /// <returns>The value of the field.</returns>
        object GetValue(IMessage message);

        /// <summary>
        /// Indicates whether a field is set or not.
        /// </summary>
        /// <param name="message">The message to test whether the field is set.</param>
        bool HasValue(IMessage message);

        /// <summary>
        /// Mutator for this field.
        /// </summary>
        /// <param name="message">The message whose field should be updated.</param>
        /// <param name="value">The value to set into the new message.</param>
        void SetValue(IMessage message, object value);
    }
}
