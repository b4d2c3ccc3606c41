/*
 * Parses parts of Photoshop's action-descriptor format and two related layer blocks. Descriptor
 * reads a fill layer's descriptor, keeps the colour and gradient items, and hands every other item
 * to SkipValue. SkipValue reads the item's 4-character type tag and walks past the value,
 * recursing through nested objects, lists and references. Meta collects keyed metadata blobs, and
 * VectorMask splits the rest of its stream into path records. Check is shared by these readers,
 * PsdFile and EngineData: it bounds a stored length by the bytes left in the stream before that
 * many bytes are read.
 */
using System.Collections.Generic;
using System.IO;

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// Fill layer settings ('SoCo' solid colour, 'GdFl' gradient): a version and a descriptor.
    /// </summary>
    public class Descriptor
    {
        public int Version { get; private set; }

        public string Name { get; private set; }

        public string ClassID { get; private set; }

        /// <summary>
        /// Colour of a solid fill ("Clr ").
        /// </summary>
        public Layer.EffectEx.ColorEx Clr { get; private set; }

        /// <summary>
        /// Gradient of a gradient fill ("Grad").
        /// </summary>
        public Layer.EffectEx.GradColorEx Grad { get; private set; }

        public Descriptor(BinaryReverseReader reader)
        {
            Version = reader.ReadInt32();
            Name = reader.ReadUnicodeString();
            ClassID = reader.ReadID();
            // Each item is a key ID followed by a typed value, read in that order. Every branch
            // below must leave the reader just past its value, or the next key is read from the
            // wrong place.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadID();
                switch (key)
                {
                    // If a key appears twice, the later value replaces the earlier one.
                    case "Clr ":
                        Clr = new Layer.EffectEx.ColorEx(key, reader);
                        break;
                    case "Grad":
                        Grad = new Layer.EffectEx.GradColorEx(key, reader);
                        break;
                    default:
                        // Any other key is skipped by its type tag. An unknown tag throws and ends
                        // the whole parse.
                        SkipValue(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Skips one typed descriptor value: its 4-character type, then the value.
        /// </summary>
        internal static void SkipValue(BinaryReverseReader reader)
        {
            SkipValue(reader, reader.ReadString(4));
        }

        private static void SkipValue(BinaryReverseReader reader, string type)
        {
            switch (type)
            {
                // An object holds a class name, a class ID and an item count, then a key and a
                // typed value for each item, each skipped recursively.
                case "Objc":
                case "GlbO":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        reader.ReadID();
                        SkipValue(reader);
                    }
                    break;
                // A list holds a count of values, and each value carries its own type tag.
                case "VlLs":
                    int items = reader.ReadInt32();
                    for (int i = 0; i < items; i++)
                    {
                        SkipValue(reader);
                    }
                    break;
                // A reference holds a count of items, each a 4-character form followed by a body
                // that depends on the form.
                case "obj ":
                    int refs = reader.ReadInt32();
                    for (int i = 0; i < refs; i++)
                    {
                        SkipReference(reader, reader.ReadString(4));
                    }
                    break;
                case "doub":
                case "comp":
                    reader.ReadBytes(8);
                    break;
                // A unit float is a 4-byte unit key and an 8-byte double, 12 bytes in all.
                case "UntF":
                    reader.ReadBytes(12);
                    break;
                // Unit floats are a unit key and a count, then 8 bytes per value. Multiplying as
                // long keeps a large count from wrapping: 300,000,000 values give 2,400,000,000
                // bytes, which Check rejects instead of seeing a negative int.
                case "UnFl":
                    reader.ReadBytes(4);
                    reader.ReadBytes(Check(reader, 8L * reader.ReadInt32()));
                    break;
                case "long":
                    reader.ReadBytes(4);
                    break;
                case "bool":
                    reader.ReadByte();
                    break;
                case "TEXT":
                    reader.ReadUnicodeString();
                    break;
                // An enumerated value is the enum type ID, then the value ID.
                case "enum":
                    reader.ReadID();
                    reader.ReadID();
                    break;
                case "type":
                case "GlbC":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    break;
                // Raw data with a 4-byte length; a negative length or one past the end throws
                // through Check.
                case "alis":
                case "tdta":
                case "Pth ":
                    reader.ReadBytes(Check(reader, reader.ReadInt32()));
                    break;
                // An unknown type leaves the size of its value unknown, so parsing cannot go on.
                default:
                    throw new IOException("Unknown descriptor type " + type);
            }
        }

        private static void SkipReference(BinaryReverseReader reader, string form)
        {
            switch (form)
            {
                case "prop":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    reader.ReadID();
                    break;
                case "Clss":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    break;
                case "Enmr":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    reader.ReadID();
                    reader.ReadID();
                    break;
                // A relative reference is a class name and class ID, then a 4-byte offset.
                case "rele":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    reader.ReadInt32();
                    break;
                case "Idnt":
                case "indx":
                    reader.ReadInt32();
                    break;
                // A name reference is a class name and class ID, then the name itself as a Unicode
                // string.
                case "name":
                    reader.ReadUnicodeString();
                    reader.ReadID();
                    reader.ReadUnicodeString();
                    break;
                default:
                    throw new IOException("Unknown reference form " + form);
            }
        }

        /// <summary>
        /// Takes a long so that unsigned 32-bit lengths from ReadUInt32 arrive without turning
        /// negative. The int cast comes only after the length is known to fit in the remaining
        /// stream: with 50 bytes left, a length of 60 throws and a length of 50 returns 50.
        /// </summary>
        internal static int Check(BinaryReverseReader reader, long length)
        {
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new IOException("Data length exceeds the stream");
            }
            return (int)length;
        }
    }

    /// <summary>
    /// Metadata items of the 'shmd' block, each a key and its data.
    /// </summary>
    public class Meta
    {
        public Dictionary<string, byte[]> Items { get; private set; }

        public Meta(BinaryReverseReader reader)
        {
            Items = new Dictionary<string, byte[]>();
            // Each item is a 4-character signature that is not kept, the 4-character key, the flag
            // bytes, a 4-byte length and that many data bytes.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                reader.ReadString(4);
                string key = reader.ReadString(4);
                // copy on sheet duplication, then three pad bytes
                reader.ReadBytes(4);
                int length = reader.ReadInt32();
                // A repeated key keeps only its last data.
                Items[key] = reader.ReadBytes(Descriptor.Check(reader, length));
            }
        }

    }

    /// <summary>
    /// Vector mask ('vmsk'/'vsms'): version, flags and the 26-byte path records.
    /// </summary>
    public class VectorMask
    {
        public int Version { get; private set; }

        public bool Invert { get; private set; }

        public bool NotLink { get; private set; }

        public bool Disable { get; private set; }

        public List<byte[]> PathRecords { get; private set; }

        public VectorMask(BinaryReverseReader reader)
        {
            Version = reader.ReadInt32();
            // Bit 0 inverts the mask, bit 1 unlinks it and bit 2 disables it; other bits are
            // ignored.
            int flags = reader.ReadInt32();
            Invert = (flags & 1) != 0;
            NotLink = (flags & 2) != 0;
            Disable = (flags & 4) != 0;
            PathRecords = new List<byte[]>();
            // Takes 26-byte records until fewer than 26 bytes remain in the stream, so the
            // reader's stream must end where the block ends. A shorter tail is left unread.
            while (reader.BaseStream.Length - reader.BaseStream.Position >= 26)
            {
                PathRecords.Add(reader.ReadBytes(26));
            }
        }
    }
}
