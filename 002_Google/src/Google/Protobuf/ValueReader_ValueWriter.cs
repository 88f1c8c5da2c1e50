/*
 * Delegate types that read one value from, or write one value to, a wire context.
 */
using System.Runtime.CompilerServices;

namespace Google.Protobuf
{
    internal delegate TValue ValueReader<out TValue>(ref ParseContext ctx);
    internal delegate void ValueWriter<T>(ref WriteContext ctx, T value);
}
