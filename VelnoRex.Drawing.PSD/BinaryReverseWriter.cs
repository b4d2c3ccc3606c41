using System;
using System.IO;
using System.Text;

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// Writes the big-endian numbers of a Photoshop file. Characters are single bytes.
    /// </summary>
    public class BinaryReverseWriter : BinaryWriter
    {
        public BinaryReverseWriter(Stream stream)
            : base(stream)
        {
        }

        private void WriteReversed(byte[] b)
        {
            Array.Reverse(b);
            base.Write(b);
        }

        public override void Write(short value)
        {
            WriteReversed(BitConverter.GetBytes(value));
        }

        public override void Write(ushort value)
        {
            WriteReversed(BitConverter.GetBytes(value));
        }

        public override void Write(int value)
        {
            WriteReversed(BitConverter.GetBytes(value));
        }

        public override void Write(uint value)
        {
            WriteReversed(BitConverter.GetBytes(value));
        }

        public override void Write(char[] chars)
        {
            foreach (char c in chars)
            {
                base.Write((byte)c);
            }
        }

        /// <summary>
        /// A length byte and the name in the system code page (at most 255 bytes).
        /// </summary>
        public void WritePascalString(string s)
        {
            byte[] b = Encoding.Default.GetBytes(s ?? string.Empty);
            int len = Math.Min(b.Length, 255);
            base.Write((byte)len);
            base.Write(b, 0, len);
        }
    }

    /// <summary>
    /// Writes a 4-byte length placeholder and, on Dispose, the number of bytes written after it.
    /// </summary>
    public class LengthWriter : IDisposable
    {
        private readonly BinaryReverseWriter writer;
        private readonly long lengthPosition;

        public LengthWriter(BinaryReverseWriter writer)
        {
            this.writer = writer;
            lengthPosition = writer.BaseStream.Position;
            writer.Write((uint)0);
        }

        public void Dispose()
        {
            long end = writer.BaseStream.Position;
            writer.BaseStream.Position = lengthPosition;
            writer.Write((uint)(end - lengthPosition - 4));
            writer.BaseStream.Position = end;
        }
    }
}
