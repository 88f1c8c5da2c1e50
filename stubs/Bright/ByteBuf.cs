// Config runtime replacement (not the original library): ByteBuf reads table data written by assets/config-src/build.py.
using System;
using System.Text;

namespace Bright.Serialization
{
    /// <summary>
    /// Reads a table file: little-endian fixed-width numbers, bool as one byte, sizes as int32,
    /// strings as a size (UTF-8 byte count) followed by the bytes.
    /// </summary>
    public sealed class ByteBuf
    {
        private readonly byte[] m_bytes;
        private int m_pos;

        public ByteBuf(byte[] bytes)
        {
            m_bytes = bytes;
        }

        /// <summary>
        /// Bytes left to read.
        /// </summary>
        public int Size => m_bytes.Length - m_pos;

        private int Take(int n)
        {
            if (n < 0 || Size < n)
            {
                throw new SerializationException("read past the end of the buffer at " + m_pos);
            }
            int p = m_pos;
            m_pos += n;
            return p;
        }

        public int ReadSize() => ReadInt();

        public int ReadInt() => BitConverter.ToInt32(m_bytes, Take(4));

        public long ReadLong() => BitConverter.ToInt64(m_bytes, Take(8));

        public bool ReadBool() => m_bytes[Take(1)] != 0;

        public float ReadFloat() => BitConverter.ToSingle(m_bytes, Take(4));

        public double ReadDouble() => BitConverter.ToDouble(m_bytes, Take(8));

        public string ReadString()
        {
            int n = ReadSize();
            return Encoding.UTF8.GetString(m_bytes, Take(n), n);
        }
    }
}
