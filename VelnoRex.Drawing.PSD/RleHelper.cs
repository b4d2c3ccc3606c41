using System;
using System.IO;

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// PackBits rows, as the channel image data stores them: a header byte n, then n + 1 literal
    /// bytes (0..127) or one byte repeated 1 - n times (-127..-1); -128 is skipped.
    /// </summary>
    public static class RleHelper
    {
        /// <summary>
        /// Decodes one row of count bytes into dst at offset. A row cut short by the end of the
        /// data leaves the rest of the row as it was.
        /// </summary>
        public static void DecodedRow(Stream src, byte[] dst, int offset, int count)
        {
            int pos = offset;
            int end = offset + count;
            while (pos < end)
            {
                int header = src.ReadByte();
                if (header < 0)
                {
                    return;
                }
                int n = (sbyte)header;
                if (n >= 0)
                {
                    for (int i = 0; i <= n; i++)
                    {
                        int b = src.ReadByte();
                        if (b < 0)
                        {
                            return;
                        }
                        if (pos < end)
                        {
                            dst[pos++] = (byte)b;
                        }
                    }
                }
                else if (n != -128)
                {
                    int b = src.ReadByte();
                    if (b < 0)
                    {
                        return;
                    }
                    for (int i = 0; i < 1 - n && pos < end; i++)
                    {
                        dst[pos++] = (byte)b;
                    }
                }
            }
        }

        /// <summary>
        /// Encodes count bytes of src from offset into dst and returns the bytes written.
        /// </summary>
        public static int EncodedRow(Stream dst, byte[] src, int offset, int count)
        {
            long start = dst.Position;
            int pos = offset;
            int end = offset + count;
            while (pos < end)
            {
                int run = 1;
                while (pos + run < end && run < 128 && src[pos + run] == src[pos])
                {
                    run++;
                }
                if (run > 1)
                {
                    dst.WriteByte((byte)(1 - run));
                    dst.WriteByte(src[pos]);
                    pos += run;
                    continue;
                }
                int lit = 1;
                while (pos + lit < end && lit < 128
                    && !(pos + lit + 1 < end && src[pos + lit] == src[pos + lit + 1]))
                {
                    lit++;
                }
                dst.WriteByte((byte)(lit - 1));
                dst.Write(src, pos, lit);
                pos += lit;
            }
            return (int)(dst.Position - start);
        }
    }
}
