/*
 * Packs the bytes into 32-bit words, appends the plain length as a last word and runs the XXTEA
 * rounds in place with a key derived per call from key and timestamp. Decrypt needs the same key
 * and timestamp, undoes the rounds and uses that last word to cut the output back to the plain
 * length.
 */
using System;
using System.Text;

/// <summary>
/// XXTEA (corrected block TEA) over the packet body. The 128-bit key is the first 16 bytes of the
/// UTF-8 key (zero-padded) with the timestamp's 8 little-endian bytes XORed over its first half.
/// The plain length is kept in a last 32-bit word, so any length round-trips.
/// </summary>
public class XXTEA : EncryptionAlgorithm
{
    /// <summary>
    /// Added to sum once per round in EncryptBlock; DecryptBlock starts sum at rounds times this
    /// value and subtracts it back to zero.
    /// </summary>
    private const uint DELTA = 0x9E3779B9;

    public override byte[] Encrypt(byte[] plaintext, string key, long timestamp)
    {
        // Data words rounded up plus one length word, at least two words. For example, 5 bytes
        // give 2 + 1 = 3 words, 12 bytes out; an empty array gives 2 words, 8 bytes.
        int n = Math.Max(2, (plaintext.Length + 3) / 4 + 1);
        uint[] v = new uint[n];
        Buffer.BlockCopy(plaintext, 0, v, 0, plaintext.Length);
        v[n - 1] = (uint)plaintext.Length;
        EncryptBlock(v, MakeKey(key, timestamp));
        byte[] result = new byte[n * 4];
        Buffer.BlockCopy(v, 0, result, 0, result.Length);
        return result;
    }

    public override byte[] Decrypt(byte[] ciphertext, int offset, int cnt, string key, long timestamp)
    {
        // Encrypt always yields whole words and at least two, so any other length cannot be its
        // output.
        if (cnt % 4 != 0 || cnt < 8)
        {
            throw new ArgumentException("bad XXTEA block length " + cnt);
        }
        uint[] v = new uint[cnt / 4];
        Buffer.BlockCopy(ciphertext, offset, v, 0, cnt);
        DecryptBlock(v, MakeKey(key, timestamp));
        uint length = v[v.Length - 1];
        // The length word can name at most the cnt - 4 data bytes before it; a larger value cannot
        // come from Encrypt.
        if (length > cnt - 4)
        {
            throw new ArgumentException("bad XXTEA length " + length);
        }
        byte[] result = new byte[length];
        Buffer.BlockCopy(v, 0, result, 0, (int)length);
        return result;
    }

    private static uint[] MakeKey(string key, long timestamp)
    {
        byte[] bytes = new byte[16];
        byte[] text = Encoding.UTF8.GetBytes(key ?? "");
        Array.Copy(text, bytes, Math.Min(16, text.Length));
        for (int i = 0; i < 8; i++)
        {
            // Byte i of the key is XORed with bits 8i to 8i+7 of the timestamp, so each timestamp
            // gives a different key.
            bytes[i] ^= (byte)(timestamp >> (8 * i));
        }
        uint[] k = new uint[4];
        Buffer.BlockCopy(bytes, 0, k, 0, 16);
        return k;
    }

    private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] k)
    {
        return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
    }

    private static void EncryptBlock(uint[] v, uint[] k)
    {
        int n = v.Length;
        uint z = v[n - 1], y, sum = 0;
        // Fewer rounds for longer blocks: 2 words give 6 + 26 = 32 rounds, 3 words give 6 + 17 =
        // 23.
        for (int q = 6 + 52 / n; q > 0; q--)
        {
            sum += DELTA;
            // e and p & 3 together choose which of the 4 key words mixes into each word.
            uint e = (sum >> 2) & 3;
            int p;
            for (p = 0; p < n - 1; p++)
            {
                y = v[p + 1];
                z = v[p] += Mx(sum, y, z, p, e, k);
            }
            y = v[0];
            z = v[n - 1] += Mx(sum, y, z, p, e, k);
        }
    }

    private static void DecryptBlock(uint[] v, uint[] k)
    {
        int n = v.Length;
        // sum wraps as a uint but is the same value EncryptBlock reached after its last round, so
        // counting down by DELTA ends at zero after the same number of rounds.
        uint z, y = v[0], sum = (uint)(6 + 52 / n) * DELTA;
        while (sum != 0)
        {
            uint e = (sum >> 2) & 3;
            int p;
            for (p = n - 1; p > 0; p--)
            {
                z = v[p - 1];
                y = v[p] -= Mx(sum, y, z, p, e, k);
            }
            z = v[n - 1];
            y = v[0] -= Mx(sum, y, z, p, e, k);
            sum -= DELTA;
        }
    }
}
