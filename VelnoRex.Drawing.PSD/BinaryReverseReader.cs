using System;
using System.IO;
using System.Text;

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// Reads the big-endian numbers of a Photoshop file. Characters are single bytes.
    /// </summary>
    public class BinaryReverseReader : BinaryReader
    {
        public BinaryReverseReader(Stream stream)
            : base(stream)
        {
        }

        private byte[] ReadReversed(int count)
        {
            byte[] b = ReadBytes(count);
            if (b.Length < count)
            {
                throw new EndOfStreamException();
            }
            Array.Reverse(b);
            return b;
        }

        public override short ReadInt16()
        {
            return BitConverter.ToInt16(ReadReversed(2), 0);
        }

        public override ushort ReadUInt16()
        {
            return BitConverter.ToUInt16(ReadReversed(2), 0);
        }

        public override int ReadInt32()
        {
            return BitConverter.ToInt32(ReadReversed(4), 0);
        }

        public override uint ReadUInt32()
        {
            return BitConverter.ToUInt32(ReadReversed(4), 0);
        }

        public override long ReadInt64()
        {
            return BitConverter.ToInt64(ReadReversed(8), 0);
        }

        public override double ReadDouble()
        {
            return BitConverter.ToDouble(ReadReversed(8), 0);
        }

        public override char[] ReadChars(int count)
        {
            return ReadString(count).ToCharArray();
        }

        /// <summary>
        /// Reads count bytes as one character each.
        /// </summary>
        public string ReadString(int count)
        {
            byte[] b = ReadBytes(count);
            if (b.Length < count)
            {
                throw new EndOfStreamException();
            }
            StringBuilder sb = new StringBuilder(count);
            foreach (byte c in b)
            {
                sb.Append((char)c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A length byte and that many characters, then zero bytes up to a multiple of padMultiple
        /// counted from startPos (the position of the length byte, kept in 16 bits).
        /// </summary>
        public string ReadPascalString(short startPos, int padMultiple)
        {
            byte len = ReadByte();
            string s = Encoding.Default.GetString(ReadBytes(len));
            int read = (ushort)((short)BaseStream.Position - startPos);
            if (read % padMultiple != 0)
            {
                ReadBytes(padMultiple - read % padMultiple);
            }
            return s;
        }

        /// <summary>
        /// A 4-byte count of UTF-16 code units, then the big-endian units; a closing null is dropped.
        /// </summary>
        public string ReadUnicodeString()
        {
            return ReadUnicodeString(ReadInt32());
        }

        public string ReadUnicodeString(int count)
        {
            if (count < 0 || 2L * count > BaseStream.Length - BaseStream.Position)
            {
                throw new IOException("Unicode string exceeds the stream");
            }
            string s = Encoding.BigEndianUnicode.GetString(ReadBytes(count * 2));
            return s.TrimEnd('\0');
        }

        /// <summary>
        /// A descriptor key or class ID: a 4-byte length, and when it is 0 a 4-character key.
        /// </summary>
        public string ReadID()
        {
            int len = ReadInt32();
            if (len < 0 || len > BaseStream.Length - BaseStream.Position)
            {
                throw new IOException("ID length exceeds the stream");
            }
            return ReadString(len == 0 ? 4 : len);
        }

        /// <summary>
        /// Skips count pad bytes (written as padByte).
        /// </summary>
        public void ReadPadding(int padByte, int count)
        {
            ReadBytes(count);
        }
    }
}
