/*
 * Internal contract for a stored extension value that can parse, write, merge, size, compare and
 * deep-clone itself.
 */
namespace Google.Protobuf
{
    internal interface IExtensionValue : System.IEquatable<IExtensionValue>, IDeepCloneable<IExtensionValue>
    {
        void MergeFrom(ref ParseContext ctx);
        void MergeFrom(IExtensionValue value);
        void WriteTo(ref WriteContext ctx);
        int CalculateSize();
        bool IsInitialized();
        object GetValue();
    }
}
