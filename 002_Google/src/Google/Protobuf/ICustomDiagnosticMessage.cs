namespace Google.Protobuf
{
    /// <summary>
    /// Provides a means for messages to provide alternative
    /// formatting for diagnostics purposes (e.g. logging or
    /// debugging).
    /// Messages can implement this interface to override the
    /// default formatting, which is simply the output of
    /// the formatter.
    /// </summary>
    public interface ICustomDiagnosticMessage : IMessage
    {
        /// <summary>
        /// Provides a means for messages to provide alternative
        /// formatting for diagnostics purposes (e.g. logging or
        /// debugging).
        /// </summary>
        string ToDiagnosticString();
    }
}
