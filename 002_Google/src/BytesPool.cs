/*
 * Keeps returned byte arrays in one stack per exact length, all behind a single lock on the
 * dictionary. Rent pops a matching array, or allocates a new one outside the lock; Return pushes,
 * creating the stack on first use.
 */
using System.Collections.Generic;

/// <summary>
/// 字节数组池, by array size; thread-safe.
/// </summary>
public static class BytesPool
{
    private static readonly Dictionary<int, Stack<byte[]>> m_Pool = new Dictionary<int, Stack<byte[]>>();

    public static byte[] Rent(int size)
    {
        lock (m_Pool)
        {
            Stack<byte[]> stack;
            if (m_Pool.TryGetValue(size, out stack) && stack.Count > 0)
            {
                // Arrays come back with the contents they had when returned; they are not zeroed.
                return stack.Pop();
            }
        }
        return new byte[size];
    }

    public static void Return(byte[] bytes)
    {
        // A null array is ignored rather than pooled.
        if (bytes == null)
        {
            return;
        }
        lock (m_Pool)
        {
            Stack<byte[]> stack;
            if (!m_Pool.TryGetValue(bytes.Length, out stack))
            {
                stack = new Stack<byte[]>();
                m_Pool.Add(bytes.Length, stack);
            }
            stack.Push(bytes);
        }
    }

    /// <summary>
    /// Drops the pooled arrays of that size.
    /// </summary>
    public static void ClearPoolBySize(int size)
    {
        lock (m_Pool)
        {
            m_Pool.Remove(size);
        }
    }
}
