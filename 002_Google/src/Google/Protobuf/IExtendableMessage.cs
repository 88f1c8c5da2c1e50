using Google.Protobuf.Collections;

namespace Google.Protobuf
{
    /// <summary>
    /// Interface implemented by all extendable messages by the generated code. 
    /// </summary>
    /// <typeparam name="T">The message type.</typeparam>
    public interface IExtendableMessage<T> : IMessage<T> where T : IExtendableMessage<T>
    {
        /// <summary>
        /// Gets the value of a single-valued extension.
        /// </summary>
        /// <typeparam name="TValue">The extension value's type.</typeparam>
        /// <param name="extension">The extension identifier.</param>
        /// <returns>Gets the value of the extension</returns>
        TValue GetExtension<TValue>(Extension<T, TValue> extension);

        /// <summary>
        /// Gets the value of a repeated extension.
        /// </summary>
        /// <typeparam name="TValue">The element type of the repeated extension.</typeparam>
        /// <param name="extension">The extension identifier.</param>
        /// <returns>The repeated extension for editing</returns>
        RepeatedField<TValue> GetExtension<TValue>(RepeatedExtension<T, TValue> extension);

        /// <summary>
        /// Gets the value of a repeated extension, returning null if it is unset.
        /// Note that this means that a value will never be returned with zero elements.
        /// </summary>
        /// <typeparam name="TValue">The element type of the repeated extension.</typeparam>
        /// <param name="extension">The extension identifier.</param>
        /// <returns>The value of the extension if it is set; null otherwise.</returns>
        RepeatedField<TValue> GetOrInitializeExtension<TValue>(RepeatedExtension<T, TValue> extension);

        /// <summary>
        /// Sets an extension.
        /// </summary>
        /// <typeparam name="TValue">The extension value's type.</typeparam>
        /// <param name="extension">The extension identifier.</param>
        /// <param name="value">The new value of the extension</param>
        void SetExtension<TValue>(Extension<T, TValue> extension, TValue value);

        /// <summary>
        /// Returns true if the specified extension exists. For repeated extensions, this means that
        /// there is at least one value.
        /// </summary>
        /// <typeparam name="TValue">The extension type.</typeparam>
        /// <param name="extension">The extension to check for.</param>
        /// <returns><c>true</c> if the specified extension exists; <c>false</c> otherwise.</returns>
        bool HasExtension<TValue>(Extension<T, TValue> extension);

        /// <summary>
        /// Clears the value of a singular extension.
        /// </summary>
        /// <typeparam name="TValue">The extension value type.</typeparam>
        /// <param name="extension">The extension identifier.</param>
        void ClearExtension<TValue>(Extension<T, TValue> extension);

        /// <summary>
        /// Clears the value of a repeated extension.
        /// </summary>
        /// <typeparam name="TValue">The extension value type.</typeparam>
        /// <param name="extension">The extension identifier.</param>
        void ClearExtension<TValue>(RepeatedExtension<T, TValue> extension);
    }
}
