/*
 * Reads one layer record from a binary reader into a Layer, decodes its tagged extra-data blocks
 * into typed properties, and writes the record back with Save in the same field order the
 * constructor reads. The reading constructor takes the rectangle, the channel headers, the blend
 * fields, the mask, the blending ranges, the name and then the raw "8BIM" blocks. The blocks stay
 * in AdjustmentInfo, and a switch on each key builds objects such as Effect, EffectEx, TextLayer
 * and Descriptor. Channel and mask pixels are loaded later by Channel.LoadPixelData and
 * Mask.LoadPixelData, which size their buffers from a rectangle and PsdFile.Depth and must be
 * called with the reader at that channel's bytes. Save writes the raw blocks, never what the
 * nested effect and text classes decode, and needs ImageData set on each channel because
 * Channel.Save compresses it into Data.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;

#endregion

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// One layer record, read in file order and written back by Save in the same order. Channel
    /// pixel bytes are not part of this record. They are loaded separately through
    /// Channel.LoadPixelData and Mask.LoadPixelData.
    /// </summary>
    public class Layer
    {
        #region Fields

        /// <summary>
        /// The blend mode key is kept as a raw 4-character string. The reading constructor
        /// overwrites it with whatever four characters the record holds, and Save writes it with no
        /// length prefix, so the saved record keeps its layout only while this string stays 4
        /// characters long. The default "norm" gives a layer from the empty constructor a key of
        /// that length.
        /// </summary>
        private string _blendModeKeyStr = "norm";

        /// <summary>
        /// Child layers added through AddItem. Neither constructor fills this list, so any grouping
        /// of layers is built by callers after all records are read. The list starts empty with
        /// capacity 0 and grows on the first Add.
        /// </summary>
        private List<Layer> _children = new List<Layer>(0);

        #region Flags fields

        #region bit index values

        /// <summary>
        /// CreateMask() yields 1 and CreateMask(1) yields 2, so these select bits 0 and 1 of the
        /// flag byte.
        /// </summary>
        private static readonly int ProtectTransBit = BitVector32.CreateMask();
        private static readonly int VisibleBit = BitVector32.CreateMask(ProtectTransBit);

        #endregion
        /// <summary>
        /// Holds the whole flag byte of the record, not just the two bits that have properties.
        /// With the empty constructor it keeps its default Data of 0, which reads as visible and
        /// not transparency-protected. Save casts Data back to one byte, so only the low 8 bits can
        /// ever reach the file.
        /// </summary>
        private BitVector32 _flags;

        #endregion

        #endregion


        #region Constructors and Destructor

        /// <summary>
        /// Builds a layer with no channels, a null name and an empty rectangle, tied to psdFile.
        /// Pixel loading later reads PsdFile.Depth through this reference, so psdFile should be the
        /// file whose depth applies to this layer's channels.
        /// </summary>
        public Layer(PsdFile psdFile)
        {
            // Starts with an empty rectangle and no mask or blending-range data. Mask(layer) and
            // BlendingRanges(layer) attach themselves to a layer, and Save uses both.
            AdjustmentInfo = new List<AdjusmentLayerInfo>();
            // SortedChannels and Channels are filled together and hold the same Channel objects.
            // The sorted one lets Mask.LoadPixelData find channel -2 by key without scanning the
            // list.
            SortedChannels = new SortedList<short, Channel>();
            Channels = new List<Channel>();

            // With Rectangle.Empty both Width and Height are 0, so GetImageSize returns 0 for this
            // layer and any ImageData built from it is a zero-length array until a real rectangle
            // is set.
            Rect = Rectangle.Empty;
            PsdFile = psdFile;
        }

        /// <summary>
        /// Reads one layer record starting at the reader's current position, which must be the
        /// record's first rectangle field. It reads strictly forward except at the end, where the
        /// position is set to the end computed from the extra-data length, so the caller can read
        /// the next record right after this one. Pixel bytes are not touched here: the channels
        /// only receive their IDs and stored lengths.
        /// </summary>
        public Layer(BinaryReverseReader reverseReader, PsdFile psdFile)
        {
            // The three collections are created before any read, so a record with zero channels or
            // no extra-data blocks leaves them empty instead of null.
            this.AdjustmentInfo = new List<AdjusmentLayerInfo>();
            this.SortedChannels = new SortedList<short, Channel>();
            this.Channels = new List<Channel>();

            // Channel objects store this layer and reach the bit depth through Layer.PsdFile when
            // LoadPixelData runs, so this reference is what ties each channel's row size to the
            // file's depth.
            PsdFile = psdFile;

            // Rectangle
            Rectangle tempRect = new Rectangle();
            // The file stores top, left, bottom, right, and the last two become height and width
            // by subtraction. Example: top 10 and bottom 50 give Y = 10, Height = 40. Save writes
            // Bottom and Right, which restores the stored values.
            tempRect.Y = reverseReader.ReadInt32();
            tempRect.X = reverseReader.ReadInt32();
            // Nothing checks that bottom lies below top or right lies past left. A smaller bottom
            // gives a negative Height, and a smaller right a negative Width. Such a rectangle is
            // stored as is, and GetImageSize throws IOException for it once pixels are loaded.
            tempRect.Height = reverseReader.ReadInt32() - tempRect.Y;
            tempRect.Width = reverseReader.ReadInt32() - tempRect.X;
            Rect = tempRect;

            // Channels
            // チャンネル数。レイヤーを表わす場合この値は常に0より大きい値となります。
            // レイヤーグループなどレイヤー以外のものを表わす場合はこの限りではありません。
            int numberOfChannels = reverseReader.ReadUInt16();
            // The list is new and still empty here, so after the loop Channels holds exactly this
            // record's channels, in the order the file lists them.
            Channels.Clear();
            // ReadUInt16 returns 0 to 65535, so the count is never negative. Example: a count of 4
            // reads four 6-byte headers (an Int16 ID and an Int32 length each), 24 bytes in all. A
            // count of 0 reads none and moves straight on to the signature.
            for (int i = 0; i < numberOfChannels; i++)
            {
                // Only the channel's ID and byte length are read here. The pixel bytes are read
                // later through LoadPixelData.
                Channel channel = new Channel(reverseReader, this);
                Channels.Add(channel);
                // SortedList throws ArgumentException on a repeated key, so a record listing the
                // same channel ID twice fails to load.
                SortedChannels.Add(channel.ID, channel);
            }
            // blend mode signature - 8bimという署名固定 4BYTE
            string sig = new string(reverseReader.ReadChars(4));
            // Every layer record carries this signature before the blend mode key. Any other value
            // stops loading with IOException.
            if (sig != "8BIM")
            {
                // The exception leaves the outer stream part-way through this record, and the
                // Layer under construction is never returned; nothing here moves the reader back
                // or forward.
                throw new IOException("Layer Channelheader error");
            }

            // blend mode key - blend modeを表す文字列 4BYTE
            _blendModeKeyStr = new string(reverseReader.ReadChars(4));

            // Opacity 不透明度
            Opacity = (reverseReader.ReadByte());

            // clipping path - clippingパスの有無
            Clipping = reverseReader.ReadByte() > 0;

            // flags 各種フラグのセットを表す1バイトの値 1BYTE
            byte flg = reverseReader.ReadByte();
            // All eight bits are kept in _flags and Save writes them back unchanged. Only bit 0
            // (ProtectTrans) and bit 1 (hidden) have properties.
            _flags = new BitVector32(flg);

            // filter
            reverseReader.ReadByte();

            //Extra data
            var datalen = reverseReader.ReadUInt32();
            // Position just after the length field. The extra data ends at orpos + datalen.
            // Example: orpos 1000 and datalen 300 put the end at 1300.
            var orpos = reverseReader.BaseStream.Position;

            // mask data
            MaskData = new Mask(reverseReader, this);

            // Blending ranges may go here.
            BlendingRangesData = new BlendingRanges(reverseReader, this);
            // name
            var namepos = reverseReader.BaseStream.Position;
            // The name's start position was kept in namepos so the padding after the name can be
            // counted from where it begins. Save keeps the same start point through its own pos
            // variable.
            Name = reverseReader.ReadPascalString((short)namepos, 4);

            int fillLength = (int)((reverseReader.BaseStream.Position - namepos) % 4);
            reverseReader.ReadBytes(fillLength);
            // Clearing first leaves AdjustmentInfo with only this record's blocks, in file order,
            // which is also the order Save writes them back.
            AdjustmentInfo.Clear();
            // endpos is absolute: orpos plus the UInt32 length widened to long. If it lies beyond
            // the blocks actually present, reading carries on into the following bytes until a
            // block fails the "8BIM" check or another read throws, and the catch then jumps to
            // endpos.
            var endpos = orpos + datalen;
            // Each pass reads one "8BIM" block. Any failure jumps to the end, which ends the loop,
            // keeping the blocks already read and dropping the rest.
            while (reverseReader.BaseStream.Position < endpos)
            {
                try
                {
                    AdjustmentInfo.Add(new AdjusmentLayerInfo(reverseReader, this));
                }
                catch
                {
                    reverseReader.BaseStream.Position = endpos;
                    // Setting the position to endpos makes the loop condition false, so continue
                    // ends the loop on its next test instead of retrying the same bytes.
                    continue;
                }
            }
            // Forces the reader to the recorded end whatever the blocks consumed, so the next
            // layer record starts at the right offset.
            reverseReader.BaseStream.Position = endpos;

            // Blocks are decoded in file order, so when a key occurs twice the later block wins.
            // The raw blocks stay in AdjustmentInfo, and Save writes them back unchanged, not from
            // the properties decoded here.
            foreach (var info in AdjustmentInfo)
            {
                // Each case reads from a new reader over the block's own bytes, starting at its
                // first byte, so a parser that reads less than the whole block cannot disturb the
                // layer stream or the other blocks. These parsers run outside the try of the
                // reading loop, so an exception from any of them propagates out of the Layer
                // constructor.
                switch (info.Key)
                {
                    // Both vector mask keys hand the whole payload to the same VectorMask parser.
                    case "vmsk":
                    case "vsms":
                        VectorMaskData = new VectorMask(info.DataReader);
                        break;
                    // Both section keys store the block's first Int32 as SectionType; any further
                    // bytes in the block are left unread.
                    case "lsct":
                    case "lsdk":
                        // A C# enum cast accepts any Int32, so values outside LayerSectionType's
                        // names pass through unchecked.
                        SectionType = (LayerSectionType)(info.DataReader.ReadInt32());
                        break;
                    // Save writes Name through WritePascalString, so after a luni block the
                    // Unicode name is what the next save writes in the Pascal name field, while
                    // the luni block itself is also written back raw.
                    case "luni":
                        // The Unicode name replaces the Pascal name read earlier.
                        Name = info.DataReader.ReadUnicodeString();
                        break;
                    // The layer ID is the block's first Int32. Without an lyid block ID keeps its
                    // default of 0.
                    case "lyid":
                        ID = info.DataReader.ReadInt32();
                        break;
                    // lrFX and lfx2 fill separate properties, so a layer holding both keeps the
                    // fixed-record form in EffectData and the descriptor form in EffectExData.
                    case "lrFX":
                        EffectData = new Effect(info.DataReader);
                        break;
                    case "lfx2":
                        EffectExData = new EffectEx(info.DataReader);
                        break;
                    // The whole TySh payload goes to TextLayer, which reads a text descriptor and
                    // then a warp descriptor from it.
                    case "TySh":
                        TextLayerData = new TextLayer(info.DataReader);
                        break;
                    // NameSource comes from ReadString(4) on the block; nothing after that is
                    // read.
                    case "lnsr":
                        NameSource = info.DataReader.ReadString(4);
                        break;
                    // clbl, infx and knko are decoded the same way: ReadBoolean for the flag, then
                    // ReadPadding(0, 3). The padding read only moves the block's own reader, which
                    // is discarded after the case.
                    case "clbl":
                        BlendClipped = info.DataReader.ReadBoolean();
                        info.DataReader.ReadPadding(0, 3);
                        break;
                    case "infx":
                        BlendInterior = info.DataReader.ReadBoolean();
                        info.DataReader.ReadPadding(0, 3);
                        break;
                    case "knko":
                        Knockout = info.DataReader.ReadBoolean();
                        info.DataReader.ReadPadding(0, 3);
                        break;
                    // Any protection flag (transparency, composite, position, all) locks the layer.
                    case "lspf":
                        Locked = info.DataReader.ReadInt32() != 0;
                        break;
                    // These payloads are read and discarded, but the raw block is still written
                    // back by Save.
                    case "lclr":
                        info.DataReader.ReadBytes(8);
                        break;
                    // Unlike lclr and fxrp, whose payloads are only read past, shmd is parsed into
                    // a Meta object.
                    case "shmd":
                        MetaData = new Meta(info.DataReader);
                        break;
                    case "fxrp":
                        info.DataReader.ReadBytes(16);
                        break;
                    // GdFl and SoCo share the Descriptor parser, so FillData itself does not
                    // record which key produced it; the key is only kept in the matching
                    // AdjustmentInfo entry.
                    case "GdFl":
                    case "SoCo":
                        FillData = new Descriptor(info.DataReader);
                        break;
                    // Accepted without decoding and kept only as raw bytes.
                    case "sn2P":
                    case "lyvr":
                        break;
                    // Keys with no case are neither decoded nor dropped: their bytes stay in
                    // AdjustmentInfo and Save writes them back unchanged.
                    default:
                        break;
                }
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets a reference to the PSD file that contains this layer.
        /// </summary>
        internal PsdFile PsdFile
        {
            // Set once by each constructor and not changed afterwards, since the setter is private
            // and nothing else in this class assigns it.
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="Rectangle"/> containing the coordinates and dimensions of the current layer.
        /// </summary>
        public Rectangle Rect
        {
            get;
            // Only the reading constructor sets a non-empty rectangle. Channel.LoadPixelData and
            // Channel.Save size rows from its Width and Height, so the rectangle must be final
            // before pixels are loaded or saved.
            private set;
        }

        /// <summary>
        /// Gets a <see cref="List{Channel}"/> containing the channel data for the current layer.
        /// </summary>
        public List<Channel> Channels
        {
            // Holds channels in file order. Save writes one header per entry in this order,
            // preceded by Channels.Count cast to Int16.
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="SortedList{Int16, Channel}"/> containing the channel data for the current layer.
        /// </summary>
        public SortedList<short, Channel> SortedChannels
        {
            // Keyed by signed channel ID. The reading constructor and Channel(short, Layer) both
            // add each channel here and to Channels, so the two collections hold the same objects.
            get;
            private set;
        }

        /// <summary>
        /// The constructor assigns _blendModeKeyStr directly, not this property, so a key read from
        /// the file does not pass through the length check in the setter; Save also reads the field
        /// directly.
        /// </summary>
        public string BlendModeKey
        {
            get { return _blendModeKeyStr; }
            private set
            {
                // Keys must be exactly 4 characters, because they are written with no length
                // prefix.
                if (value.Length != 4)
                {
                    throw new ArgumentException("Key length must be 4");
                }
                _blendModeKeyStr = value;
            }
        }

        /// <summary>
        /// Raw opacity byte, 0 to 255, stored and written back exactly as read, with no scaling.
        /// </summary>
        public byte Opacity
        {
            get;
            private set;
        }

        /// <summary>
        /// True when the stored byte is nonzero. Save writes 1 or 0, so a stored value such as 2
        /// comes back as 1 after a load and save.
        /// </summary>
        public bool Clipping
        {
            get;
            private set;
        }

        #region Flags fields

        public bool Visible
        {
            // A set bit means the layer is hidden, so both the getter and the setter invert it.
            get { return !_flags[VisibleBit]; }
            private set { _flags[VisibleBit] = !value; }
        }
        /// <summary>
        /// Bit 0 of the flag byte, read and written without the inversion that Visible applies.
        /// </summary>
        public bool ProtectTrans
        {
            get { return _flags[ProtectTransBit]; }
            private set { _flags[ProtectTransBit] = value; }
        }
        #endregion


        /// <summary>
        /// Gets the name of the current layer.
        /// </summary>
        /// <value>The name of the layer.</value>
        /// <remarks>
        /// Although PSD files specification technically allows longer names, Photoshop truncates the layer name at 31 characters.
        /// </remarks>
        /// <seealso href="ftp://ftp.adobe.com/pub/adobe/photoshop/file_formats/photoshopfileformats.pdf">Adobe Photoshop File Formats
        /// Specification</seealso>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless an lnsr block is present.
        /// </summary>
        public string NameSource
        {
            get;
            private set;
        }

        /// <summary>
        /// BlendClipped, BlendInterior and Knockout keep their default false unless their blocks
        /// are present. Save does not read these properties; the raw blocks carry the values.
        /// </summary>
        public bool BlendClipped
        {
            get;
            private set;
        }

        public bool BlendInterior
        {
            get;
            private set;
        }

        public bool Knockout
        {
            get;
            private set;
        }

        /// <summary>
        /// False unless an lspf block holds a nonzero Int32.
        /// </summary>
        public bool Locked
        {
            get;
            private set;
        }

        /// <summary>
        /// Public and never set by this class: neither constructor nor AddItem assigns it, so code
        /// that builds the layer tree must set it itself.
        /// </summary>
        public Layer Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made through this property and
        /// through AddItem reach the same collection.
        /// </summary>
        public List<Layer> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Stays 0 when no lyid block is present.
        /// </summary>
        public int ID
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the enum's zero value when no lsct or lsdk block is present.
        /// </summary>
        public LayerSectionType SectionType
        {
            get;
            private set;
        }

        public LayerType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Public setter, so BlendingRanges(layer) can attach itself. Save calls
        /// BlendingRangesData.Save with no null check, so a layer built with the empty constructor
        /// needs one attached before saving.
        /// </summary>
        public BlendingRanges BlendingRangesData
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the reading constructor or by Mask(layer). Save calls MaskData.Save with no null
        /// check, so a layer built with the empty constructor needs a Mask attached before saving.
        /// </summary>
        public Mask MaskData
        {
            get;
            private set;
        }

        /// <summary>
        /// The raw tagged blocks in file order. Save writes every entry back, so the decoded
        /// properties here have no effect on the output, while adding or removing entries in this
        /// list does change it.
        /// </summary>
        public List<AdjusmentLayerInfo> AdjustmentInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless an lrFX block is present; a later lrFX block replaces the earlier object.
        /// </summary>
        public Effect EffectData
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless an lfx2 block is present.
        /// </summary>
        public EffectEx EffectExData
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless a TySh block is present.
        /// </summary>
        public TextLayer TextLayerData
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless a vmsk or vsms block is present.
        /// </summary>
        public VectorMask VectorMaskData
        {
            get;
            private set;
        }

        /// <summary>
        /// 填充图图层专用图层信息
        /// </summary>
        /// <remarks>
        /// key:GdFl = 渐变填充图层 
        /// key:SoCo = 纯色填充层
        /// </remarks>
        public Descriptor FillData
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless an shmd block is present.
        /// </summary>
        public Meta MetaData
        {
            get;
            private set;
        }

        #endregion


        #region Methods

        /// <summary>
        /// コンストラクタで分析したデータをStreamに格納
        /// </summary>
        public void Save(BinaryReverseWriter reverseWriter)
        {
            //Rect
            reverseWriter.Write(Rect.Top);
            // Same top, left, bottom, right order the constructor reads. Bottom and Right are Y +
            // Height and X + Width.
            reverseWriter.Write(Rect.Left);
            reverseWriter.Write(Rect.Bottom);
            reverseWriter.Write(Rect.Right);
            //Channel Sieze
            reverseWriter.Write((Int16)Channels.Count);
            // Length of  Channel
            foreach (var t in Channels)
            {
                // Writes each channel's ID and byte length, and rebuilds that channel's Data from
                // its ImageData.
                t.Save(reverseWriter);
            }

            //sigunature
            reverseWriter.Write("8BIM".ToCharArray());
            //blend mode key
            reverseWriter.Write(_blendModeKeyStr.ToCharArray());
            // Written as one byte, matching the single ReadByte in the constructor.
            reverseWriter.Write(Opacity);
            // Clipping is stored as one byte: 1 for true, 0 for false.
            reverseWriter.Write((Byte)(Clipping == true ? 1 : 0));
            //flags
            reverseWriter.Write((Byte)_flags.Data);
            // Zero filler byte, matching the one the constructor reads and ignores.
            reverseWriter.Write((Byte)0);
            //Extra Data
            using (new LengthWriter(reverseWriter))
            {
                // The order inside the extra-data section must mirror the constructor: mask,
                // blending ranges, name, then the raw blocks.
                MaskData.Save(reverseWriter);
                BlendingRangesData.Save(reverseWriter);
                // pos plays the role of namepos in the constructor: the padding count is measured
                // from where the name starts.
                long pos = reverseWriter.BaseStream.Position;

                reverseWriter.WritePascalString(Name);
                // Same modulo-4 measure as the constructor, so a record written here carries the
                // padding count the constructor will skip when it reads the record back.
                int fillLength = (int)((reverseWriter.BaseStream.Position - pos) % 4);
                // Padding is written as zero bytes, so whatever values the source file had in its
                // padding are not kept.
                for (int i = 0; i < fillLength; i++)
                {
                    reverseWriter.Write((byte)0);
                }
                // Blocks go out in list order, which for a loaded layer is file order.
                // AdjusmentLayerInfo.Save recomputes each block's length from its Data.
                foreach (var adjustmentInfo in AdjustmentInfo)
                {
                    adjustmentInfo.Save(reverseWriter);
                }
            }
        }

        /// <summary>
        /// No check for duplicates or for a layer already under another parent; the same layer
        /// added twice appears twice.
        /// </summary>
        public void AddItem(Layer layer)
        {
            // Parent is not set here, so the caller links it.
            _children.Add(layer);
        }

        /// <summary>
        /// Example: a visible layer named "Background" with key "norm" gives "Background Visible
        /// norm". String.Format turns a null Name into an empty string, which leaves a leading
        /// space.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1} {2}", Name, Visible ? "Visible" : "Hidden", BlendModeKey);
        }

        /// <summary>
        /// Shared bound check for six length-driven reads in this file: AdjusmentLayerInfo,
        /// BlendingRanges, Channel and Mask pixel data, unknown lrFX entries and DataEx. The
        /// parameter is long, so a UInt32 length arrives without wrapping to a negative value. It
        /// returns the checked length as int for ReadBytes.
        /// </summary>
        private static int CheckLength(BinaryReverseReader reader, long length)
        {
            // Rejects negative lengths and lengths past the end of the stream before ReadBytes
            // allocates. Example: stream length 100, position 90 and length 20 throw IOException.
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new IOException("Data length exceeds the stream");
            }
            return (int)length;
        }

        /// <summary>
        /// Used by both pixel loaders to size ImageData before any decoding happens.
        /// </summary>
        private static int GetImageSize(int height, int rowLength)
        {
            // Multiplied as long so that overflow can be detected. Example: 50000 rows of 50000
            // bytes is 2,500,000,000, above int.MaxValue, and throws. 200 rows of 600 return
            // 120000. Negative dimensions also throw.
            long size = (long)height * rowLength;
            if (height < 0 || rowLength < 0 || size > int.MaxValue)
            {
                throw new IOException("Invalid image dimensions");
            }
            // A zero height or row length gives 0, so the caller allocates an empty array.
            // Example: height 0 with row length 600 returns 0.
            return (int)size;
        }

        #endregion

        /// <summary>
        /// One tagged "8BIM" block kept as raw bytes. Layer's constructor decodes the known keys,
        /// and Save writes the bytes back as they were read.
        /// </summary>
        public class AdjusmentLayerInfo
        {
            /// <summary>
            /// Back reference stored by both constructors. Only the key constructor uses it, to
            /// register the block in the layer's list; for blocks read from a file the Layer
            /// constructor adds them itself.
            /// </summary>
            private Layer Layer
            {
                get;
                set;
            }

            /// <summary>
            /// The 4-character tag that follows "8BIM". Save writes its characters with no length,
            /// so the block layout holds only while the key is 4 characters.
            /// </summary>
            public string Key
            {
                get;
                private set;
            }
            #region Properties

            /// <summary>
            /// Payload only, without signature, key or length. Save rebuilds those three fields
            /// around it, and DataReader reads from it.
            /// </summary>
            public Byte[] Data
            {
                get;
                private set;
            }

            #endregion

            public AdjusmentLayerInfo(string key, Layer layer)
            {
                Key = key;
                Layer = layer;
                // Adds itself to the layer's list, so callers must not add it again.
                Layer.AdjustmentInfo.Add(this);
            }

            /// <summary>
            /// Reads one block: "8BIM", a 4-character key, a UInt32 length and that many bytes. A
            /// failed check throws IOException, which the Layer constructor's catch turns into the
            /// end of block reading.
            /// </summary>
            public AdjusmentLayerInfo(BinaryReverseReader reader, Layer layer)
            {
                Layer = layer;
                //This is your '8BIM' marker.
                if (new string(reader.ReadChars(4)) != "8BIM")
                {
                    throw new IOException("无法读取图片资源");
                }

                Key = new string(reader.ReadChars(4));
                // Read as UInt32 and passed to CheckLength as long, so a value above int.MaxValue
                // fails the bound check with IOException instead of becoming a negative int.
                UInt32 fileLength = reader.ReadUInt32();
                // The block length must fit in what remains of the stream.
                Data = reader.ReadBytes(CheckLength(reader, fileLength));

            }

            /// <summary>
            /// Writes the four fields in the order the reading constructor reads them. The length
            /// comes from Data.Length, so it always matches the bytes written after it.
            /// </summary>
            public void Save(BinaryReverseWriter writer)
            {
                writer.Write("8BIM".ToCharArray());
                writer.Write(Key.ToCharArray());
                writer.Write((UInt32)Data.Length);
                writer.Write(Data);
            }

            public BinaryReverseReader DataReader
            {
                // Each access builds a new reader over Data that starts at offset 0, so reads made
                // through separate accesses all begin at the first byte of the block.
                get { return new BinaryReverseReader(new MemoryStream(Data)); }
            }
        }
        /// <summary>
        /// Opaque length-prefixed block, kept as raw bytes and written back unchanged; nothing in
        /// this class interprets the bytes.
        /// </summary>
        public class BlendingRanges
        {
            public Layer Layer
            {
                get;
                private set;
            }

            public Byte[] Data
            {
                get;
                private set;
            }

            /// <summary>
            /// Attaches itself through Layer.BlendingRangesData, replacing any earlier ranges; this
            /// is how a layer from the empty constructor gets the object Save needs.
            /// </summary>
            public BlendingRanges(Layer layer)
            {
                // Empty by default, so Save writes a zero length and no data.
                Data = new byte[0];
                Layer = layer;
                Layer.BlendingRangesData = this;
            }

            /// <summary>
            /// Unlike the other constructor this one does not attach itself; the Layer constructor
            /// assigns the result. Example: a length of 40 reads 40 bytes, and Save later writes 40
            /// and the same bytes back.
            /// </summary>
            public BlendingRanges(BinaryReverseReader reader, Layer layer)
            {
                Data = new byte[0];
                Layer = layer;
                int len = reader.ReadInt32();
                // A zero or negative length reads nothing and leaves Data empty.
                if (len > 0)
                {
                    Data = reader.ReadBytes(CheckLength(reader, len));
                }
            }

            public void Save(BinaryReverseWriter writer)
            {
                // Written as UInt32 though read as Int32. Both take 4 bytes.
                writer.Write((UInt32)Data.Length);
                writer.Write(Data);
            }

        }

        /// <summary>
        /// Data holds the channel bytes as stored, including the compression code when loaded.
        /// ImageData holds the uncompressed rows.
        /// </summary>
        public class Channel
        {
            #region Properties

            /// <summary>
            /// Owning layer. LoadPixelData and CompressImageData read its Rect and PsdFile.Depth,
            /// so both must describe this channel's image when either runs.
            /// </summary>
            public Layer Layer
            {
                get;
                private set;
            }

            /// <summary>
            /// Signed ID from the header; Mask.LoadPixelData looks up -2 in SortedChannels to find
            /// the mask pixels.
            /// </summary>
            public short ID { get; private set; }

            /// <summary>
            /// Stored byte count from the header, compression code included. Only the reading
            /// constructor sets it, and Save writes a fresh count built from Data instead, so after
            /// ImageData changes the two can differ.
            /// </summary>
            public Int32 Length { get; private set; }

            /// <summary>
            /// 読み込んだ時のデータ
            /// </summary>
            public Byte[] Data { get; set; }

            /// <summary>
            /// アプリで使用するときのデータ
            /// </summary>
            public Byte[] ImageData { get; set; }

            /// <summary>
            /// Set from the first two stored bytes by LoadPixelData. CompressImageData picks the
            /// encoding from it, and SavePixelData writes it in front of Data.
            /// </summary>
            public ImageCompression ImageCompression { get; set; }

            #endregion

            #region Constructors and Destructor

            /// <summary>
            /// Creates a channel for a layer built in code. It registers itself in both of the
            /// layer's collections, so callers must not add it again.
            /// </summary>
            internal Channel(short id, Layer layer)
            {
                this.ID = id;
                this.Layer = layer;
                this.Layer.Channels.Add(this);
                // Registers in both collections. SortedList throws ArgumentException on a repeated
                // ID.
                this.Layer.SortedChannels.Add(this.ID, this);
            }

            /// <summary>
            /// Reads the 6-byte header, an Int16 ID then an Int32 length. It does not register in
            /// the layer's collections; the Layer constructor adds it to both.
            /// </summary>
            internal Channel(BinaryReverseReader reverseReader, Layer layer)
            {
                //2Byte
                this.ID = reverseReader.ReadInt16();

                //4Byte
                this.Length = reverseReader.ReadInt32();

                this.Layer = layer;
            }
            #endregion


            #region Methods

            /// <summary>
            /// Writes the header only, the ID and a length. The pixel bytes go out later through
            /// SavePixelData, which uses the Data rebuilt here, so Save must run before
            /// SavePixelData.
            /// </summary>
            internal void Save(BinaryReverseWriter reverseWriter)
            {
                reverseWriter.Write(this.ID);
                // Rebuilds Data from ImageData as a side effect. ImageData and ImageCompression
                // must be set before the layer record is saved.
                CompressImageData();
                // The extra 2 counts the 16-bit compression code that precedes the channel bytes
                // in the file. Data built above holds only the row table and rows (RLE) or the raw
                // pixels.
                reverseWriter.Write(Data.Length + 2);
            }

            /// <summary>
            /// Reads exactly Length bytes from the outer reader whatever the decoding consumes, so
            /// afterwards the reader stands just past this channel's block. The reader must be at
            /// this channel's stored bytes when called.
            /// </summary>
            internal void LoadPixelData(BinaryReverseReader reverseReader)
            {
                // Length from the channel header includes the 2-byte compression code as well as
                // the pixel bytes, so Data begins with that code.
                Data = reverseReader.ReadBytes(CheckLength(reverseReader, Length));
                // Decoding uses a separate reader over Data, so the number of bytes the RLE rows
                // actually use does not affect the outer reader's position.
                using (var dataReader = DataReader)
                {
                    // The compression code heads Data. A code that is neither Raw nor Rle matches
                    // no case below, leaving ImageData allocated and all zeros.
                    ImageCompression = (ImageCompression)dataReader.ReadInt16();

                    // Depthの値によりImageDataの配列長さが変わる。
                    int N = 0;
                    // Bytes per row: depth 1 and 8 give one byte per pixel, depth 16 gives two.
                    // Example: width 300 at depth 16 gives N = 600, and height 200 gives 120000
                    // bytes. Any other depth leaves N at 0 and ImageData empty.
                    switch (this.Layer.PsdFile.Depth) { case 1: N = Layer.Rect.Width; break; case 8: N = Layer.Rect.Width; break; case 16: N = Layer.Rect.Width * 2; break; }
                    // GetImageSize throws IOException here for a negative size or a total above
                    // int.MaxValue, before anything is allocated.
                    ImageData = new byte[GetImageSize(Layer.Rect.Height, N)];

                    switch (ImageCompression)
                    {
                        case ImageCompression.Raw:
                            dataReader.Read(ImageData, 0, ImageData.Length);
                            break;
                        case ImageCompression.Rle:

                            // One entry per row; a height of 0 gives an empty table, and the row
                            // loop below then runs zero times.
                            int[] lineLengths = new int[Layer.Rect.Height];
                            //圧縮されている行の長さを格納する配列を取得。
                            for (int i = 0; i < lineLengths.Length; i++)
                            {
                                // The per-row compressed sizes (two bytes each) are read only to
                                // move the stream to the first compressed row. Decoding relies on
                                // each row expanding to exactly N bytes.
                                lineLengths[i] = dataReader.ReadInt16();
                            }


                            for (int row = 0; row < Layer.Rect.Height; row++)
                            {
                                // Rows are laid end to end. With N = 600, row 2 starts at byte
                                // 1200.
                                int idx = row * N;
                                // Rows are decoded one after another from the same MemoryStream,
                                // so each call starts where the previous row's encoded bytes
                                // ended.
                                RleHelper.DecodedRow(dataReader.BaseStream, ImageData, idx, N);
                            }
                            break;
                    }

                }

            }

            /// <summary>
            /// Builds Data from ImageData. For Rle it writes a table of row sizes followed by the
            /// encoded rows; otherwise it copies ImageData. Data does not include the compression
            /// code, which SavePixelData writes in front.
            /// </summary>
            private void CompressImageData()
            {
                if (ImageCompression == ImageCompression.Rle)
                {
                    // The rows go to a MemoryStream so that the table at its front can be filled
                    // in by seeking back once every row's size is known.
                    MemoryStream ms = new MemoryStream();
                    BinaryReverseWriter writer = new BinaryReverseWriter(ms);
                    // pos is 0 on the new stream, so the table starts at its first byte.
                    var pos = writer.BaseStream.Position;
                    var lineLengths = new int[Layer.Rect.Height];
                    if (ImageCompression == ImageCompression.Rle)
                    {
                        // Reserves two bytes per row for the row-length table. The value written
                        // is only a placeholder and is overwritten once every row's encoded size
                        // is known. Example: height 3 reserves 6 bytes before the first encoded
                        // row.
                        for (int i = 0; i < lineLengths.Length; i++)
                            writer.Write((short)0x1234);
                    }
                    // Depthの値によりImageDataの配列長さが変わる。
                    int N = 0;
                    // Same bytes-per-row rule as LoadPixelData. Example: width 300 gives N = 300
                    // at depth 8 and 600 at depth 16.
                    switch (this.Layer.PsdFile.Depth) { case 1: N = Layer.Rect.Width; break; case 8: N = Layer.Rect.Width; break; case 16: N = Layer.Rect.Width * 2; break; }
                    for (int row = 0; row < Layer.Rect.Height; row++)
                    {
                        int idx = row * N;
                        // EncodedRow writes one row and returns its encoded size, which becomes
                        // that row's table entry. Example: rows encoding to 14 and 9 bytes give
                        // the table 14, 9, followed by 23 bytes of row data.
                        lineLengths[row] = RleHelper.EncodedRow(writer.BaseStream, ImageData, idx, N);
                    }

                    var curpos = writer.BaseStream.Position;
                    // Seeks back to the start of the table and writes the real row sizes, then
                    // returns to the end of the encoded rows.
                    writer.BaseStream.Position = pos;
                    foreach (var length in lineLengths)
                    {
                        // Each size is cast to short to fill exactly the two bytes reserved for
                        // that row.
                        writer.Write((short)length);
                    }
                    writer.BaseStream.Position = curpos;
                    ms.Close();
                    // MemoryStream.ToArray still works after Close, so the bytes survive closing
                    // the stream.
                    Data = ms.ToArray();
                    ms.Dispose();
                }
                else
                {
                    // Raw mode copies ImageData, so later edits to ImageData do not change Data.
                    Data = (byte[])ImageData.Clone();
                    return;
                }
            }

            /// <summary>
            /// Writes the compression code and then Data, 2 + Data.Length bytes in all, the same
            /// count Save put in the header. Save must run first, since it rebuilds Data.
            /// </summary>
            internal void SavePixelData(BinaryReverseWriter writer)
            {
                writer.Write((Int16)ImageCompression);
                writer.Write(Data);
            }

            #endregion
            public BinaryReverseReader DataReader
            {
                get
                {
                    // Null when no bytes are loaded, so callers must check before use.
                    if (Data != null)
                    {
                        // Each call creates a new MemoryStream over Data, so every returned reader
                        // starts at byte 0 and separate readers never share a position.
                        return new BinaryReverseReader(new MemoryStream(Data));
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Effects stored as a count of "8BIM"-tagged records with fixed layouts. Fixed-point
        /// values are reduced to their whole part, and 16-bit colour components are reduced to 8
        /// bits.
        /// </summary>
        public class Effect
        {
            /// <summary>
            /// Each field stays null unless its key occurs in the block.
            /// </summary>
            public Status CommonStatus;

            public Shadow ShadowEffect;
            public Shadow InnerShadowEffect;
            public Glow OuterGlowEffect;
            public InnerGlow InnerGlowEffect;
            public BevelEmboss BevelEmbossEffect;
            public ColorOverlay ColorOverlayEffect;

            /// <summary>
            /// First Int16 of the block, stored but not checked against any value.
            /// </summary>
            public short Version
            {
                get;
                private set;
            }
            /// <summary>
            /// Entry count, read as Int16. Zero or a negative value means the loop reads no
            /// entries.
            /// </summary>
            public short Count
            {
                get;
                private set;
            }
            /// <summary>
            /// Signature and EffectSignature keep the values of the last entry read, not a record
            /// of every entry.
            /// </summary>
            public string Signature
            {
                get;
                private set;
            }
            public string EffectSignature
            {
                get;
                private set;
            }

            /// <summary>
            /// Reads from the block's DataReader, starting at byte 0. Each known record class reads
            /// its fields one by one without using its own length field, so each must consume
            /// exactly its record for the next entry's "8BIM" check to land on the right bytes.
            /// </summary>
            internal Effect(BinaryReverseReader reverseReader)
            {
                Version = reverseReader.ReadInt16();
                Count = reverseReader.ReadInt16();
                // Count comes from the block. Each entry is "8BIM" followed by a 4-character key,
                // and a key seen twice replaces the earlier object.
                for (int index = 0; index < Count; index++)
                {
                    Signature = new string(reverseReader.ReadChars(4));
                    if (Signature != "8BIM")
                    {
                        throw new IOException("效果数据错误");
                    }
                    EffectSignature = new string(reverseReader.ReadChars(4));
                    // The key picks the record class; dsdw and isdw share the Shadow class but go
                    // to separate fields.
                    switch (EffectSignature)
                    {
                        case "cmnS":
                            CommonStatus = new Status(reverseReader);
                            break;
                        case "dsdw":
                            ShadowEffect = new Shadow(reverseReader);
                            break;
                        case "isdw":
                            InnerShadowEffect = new Shadow(reverseReader);
                            break;
                        case "oglw":
                            OuterGlowEffect = new Glow(reverseReader);
                            break;
                        case "iglw":
                            InnerGlowEffect = new InnerGlow(reverseReader);
                            break;
                        case "bevl":
                            BevelEmbossEffect = new BevelEmboss(reverseReader);
                            break;
                        case "sofi":
                            ColorOverlayEffect = new ColorOverlay(reverseReader);
                            break;
                        default:
                            // Unknown keys are skipped using their own Int32 length, bounded by
                            // CheckLength.
                            reverseReader.ReadBytes(CheckLength(reverseReader, reverseReader.ReadInt32()));
                            break;
                    }
                }
            }

            /// <summary>
            /// Common status record; Flag is true for any nonzero byte, and Version is the record's
            /// first Int32.
            /// </summary>
            public class Status
            {
                public int Version
                {
                    get;
                    private set;
                }
                public bool Flag
                {
                    get;
                    private set;
                }

                internal Status(BinaryReverseReader reverseReader)
                {
                    Version = reverseReader.ReadInt32();
                    Flag = reverseReader.ReadByte() > 0;
                    // Two bytes and then four bytes after the flag are skipped.
                    reverseReader.ReadBytes(2);
                    reverseReader.ReadBytes(4);
                }
            }
            /// <summary>
            /// Fixed-layout record shared by the dsdw and isdw entries.
            /// </summary>
            public class Shadow
            {
                /// <summary>
                /// Length and Version are the record's first two Int32 fields. Length is stored but
                /// not used to limit or skip the read.
                /// </summary>
                public int Length
                {
                    get;
                    private set;
                }
                public int Version
                {
                    get;
                    private set;
                }
                public int Size
                {
                    get;
                    private set;
                }//strength
                public int MaskEx
                {
                    get;
                    private set;
                }
                public int Angle
                {
                    get;
                    private set;
                }//shade angle
                public int Distance
                {
                    get;
                    private set;
                }//magnitude
                public short ColorMode
                {
                    get;
                    private set;
                }//value
                public Color Color
                {
                    get;
                    private set;
                }//tones
                public string Signature
                {
                    get;
                    private set;
                }
                public string BlendModeKey
                {
                    get { return _blendModeKeyStr; }
                    private set
                    {
                        if (value.Length != 4)
                        {
                            throw new ArgumentException("Key length must be 4");
                        }
                        _blendModeKeyStr = value;
                    }
                }
                private string _blendModeKeyStr = "norm";
                public bool Enable
                {
                    get;
                    private set;
                }
                public bool GlobalLight
                {
                    get;
                    private set;
                }
                public byte Opacity
                {
                    get;
                    private set;
                }
                public short NaturalColorMode
                {
                    get;
                    private set;
                }//原始颜色value
                public Color NaturalColor
                {
                    get;
                    private set;
                } //原始颜色tones

                /// <summary>
                /// Reads the record field by field: two Int32 headers, four 16.16 values, a colour
                /// block, a signature and blend key, three bytes and a second colour block.
                /// </summary>
                internal Shadow(BinaryReverseReader reverseReader)
                {
                    Length = reverseReader.ReadInt32();
                    Version = reverseReader.ReadInt32();

                    // Stored as 16.16 fixed point, and shifting right by 16 keeps the whole part.
                    // Example: 0x00050000 becomes 5. The shift is arithmetic, so negative values
                    // round down: -1.5 becomes -2.
                    Size = reverseReader.ReadInt32() >> 16;
                    MaskEx = reverseReader.ReadInt32() >> 16;
                    Angle = reverseReader.ReadInt32() >> 16;
                    Distance = reverseReader.ReadInt32() >> 16;
                    // The colour mode precedes the four UInt16 components of the first colour.
                    ColorMode = reverseReader.ReadInt16();

                    // Each component is 16 bits, and shifting right by 8 keeps the high byte.
                    // Example: 0xFF00 gives 255 and 0x8080 gives 128. The fourth UInt16 is read
                    // and dropped.
                    int red = reverseReader.ReadUInt16() >> 8;
                    int green = reverseReader.ReadUInt16() >> 8;
                    int blue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    // Alpha is given as 0, so Color carries only the red, green and blue from the
                    // file, and its A component is 0 whatever the file holds.
                    Color = Color.FromArgb(0, red, green, blue);
                    //BlendMode
                    Signature = new string(reverseReader.ReadChars(4));
                    // The setter throws ArgumentException if fewer than 4 characters come back, as
                    // at end of data.
                    BlendModeKey = new string(reverseReader.ReadChars(4));

                    // Enable and GlobalLight are true for any nonzero byte; Opacity is kept as the
                    // raw byte, 0 to 255.
                    Enable = reverseReader.ReadByte() > 0;
                    GlobalLight = reverseReader.ReadByte() > 0;
                    Opacity = reverseReader.ReadByte();

                    // A second colour block follows with the same layout: a mode, three kept
                    // components and one dropped.
                    NaturalColorMode = reverseReader.ReadInt16();

                    int natred = reverseReader.ReadUInt16() >> 8;
                    int natgreen = reverseReader.ReadUInt16() >> 8;
                    int natblue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    NaturalColor = Color.FromArgb(0, natred, natgreen, natblue);
                }
            }
            /// <summary>
            /// Glow record: Shadow's layout without Angle, Distance and the GlobalLight byte.
            /// </summary>
            public class Glow
            {
                public int Length
                {
                    get;
                    private set;
                }
                public int Version
                {
                    get;
                    private set;
                }
                public int Size
                {
                    get;
                    private set;
                }
                public int MaskEx
                {
                    get;
                    private set;
                }
                public short ColorMode
                {
                    get;
                    private set;
                }
                public Color Color
                {
                    get;
                    private set;
                }
                public string Signature
                {
                    get;
                    private set;
                }
                public string BlendModeKey
                {
                    get { return _blendModeKeyStr; }
                    private set
                    {
                        if (value.Length != 4)
                        {
                            throw new ArgumentException("Key length must be 4");
                        }
                        _blendModeKeyStr = value;
                    }
                }
                private string _blendModeKeyStr = "norm";
                public bool Enable
                {
                    get;
                    private set;
                }
                public byte Opacity
                {
                    get;
                    private set;
                }
                public short NaturalColorMode
                {
                    get;
                    private set;
                }
                public Color NaturalColor
                {
                    get;
                    private set;
                }

                internal Glow(BinaryReverseReader reverseReader)
                {
                    Length = reverseReader.ReadInt32();
                    Version = reverseReader.ReadInt32();

                    // Same right shift by 16 as Shadow keeps the whole part: 0x000A0000 becomes
                    // 10.
                    Size = reverseReader.ReadInt32() >> 16;
                    MaskEx = reverseReader.ReadInt32() >> 16;
                    ColorMode = reverseReader.ReadInt16();

                    int red = reverseReader.ReadUInt16() >> 8;
                    int green = reverseReader.ReadUInt16() >> 8;
                    int blue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    // Alpha is 0 here too, as in Shadow, so only red, green and blue come from the
                    // file.
                    Color = Color.FromArgb(0, red, green, blue);
                    //BlendMode
                    Signature = new string(reverseReader.ReadChars(4));
                    BlendModeKey = new string(reverseReader.ReadChars(4));

                    Enable = reverseReader.ReadByte() > 0;
                    Opacity = reverseReader.ReadByte();

                    NaturalColorMode = reverseReader.ReadInt16();

                    int natred = reverseReader.ReadUInt16() >> 8;
                    int natgreen = reverseReader.ReadUInt16() >> 8;
                    int natblue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    NaturalColor = Color.FromArgb(0, natred, natgreen, natblue);
                }
            }
            /// <summary>
            /// Inner glow record: Glow's layout with one extra LightType byte after Opacity.
            /// </summary>
            public class InnerGlow
            {
                public int Length
                {
                    get;
                    private set;
                }
                public int Version
                {
                    get;
                    private set;
                }
                public int Size
                {
                    get;
                    private set;
                }
                public int MaskEx
                {
                    get;
                    private set;
                }
                public short ColorMode
                {
                    get;
                    private set;
                }
                public Color Color
                {
                    get;
                    private set;
                }
                public string Signature
                {
                    get;
                    private set;
                }
                public string BlendModeKey
                {
                    get { return _blendModeKeyStr; }
                    private set
                    {
                        if (value.Length != 4)
                        {
                            throw new ArgumentException("Key length must be 4");
                        }
                        _blendModeKeyStr = value;
                    }
                }
                private string _blendModeKeyStr = "norm";
                public bool Enable
                {
                    get;
                    private set;
                }
                public byte Opacity
                {
                    get;
                    private set;
                }
                public bool LightType
                {
                    get;
                    private set;
                }
                public short NaturalColorMode
                {
                    get;
                    private set;
                }
                public Color NaturalColor
                {
                    get;
                    private set;
                }

                internal InnerGlow(BinaryReverseReader reverseReader)
                {
                    Length = reverseReader.ReadInt32();
                    Version = reverseReader.ReadInt32();

                    Size = reverseReader.ReadInt32() >> 16;
                    MaskEx = reverseReader.ReadInt32() >> 16;

                    ColorMode = reverseReader.ReadInt16();
                    int red = reverseReader.ReadUInt16() >> 8;
                    int green = reverseReader.ReadUInt16() >> 8;
                    int blue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    Color = Color.FromArgb(0, red, green, blue);

                    //BlendMode
                    Signature = new string(reverseReader.ReadChars(4));
                    BlendModeKey = new string(reverseReader.ReadChars(4));

                    Enable = reverseReader.ReadByte() > 0;
                    Opacity = reverseReader.ReadByte();
                    // True for any nonzero byte; it is the only field this record adds to Glow's
                    // layout.
                    LightType = reverseReader.ReadByte() > 0;

                    NaturalColorMode = reverseReader.ReadInt16();

                    int natred = reverseReader.ReadUInt16() >> 8;
                    int natgreen = reverseReader.ReadUInt16() >> 8;
                    int natblue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    NaturalColor = Color.FromArgb(0, natred, natgreen, natblue);
                }
            }
            /// <summary>
            /// Bevel record with separate blend fields, colours and opacities for highlight and
            /// shadow, plus a natural colour for each.
            /// </summary>
            public class BevelEmboss
            {
                public int Length { get; private set; }
                public int Version { get; private set; }
                public int Angle { get; private set; }
                public int Size { get; private set; }
                public int Softness { get; private set; }
                public string HighlightSignature { get; private set; }
                public string HighlightType { get; private set; }
                public string ShadowSignature { get; private set; }
                public string ShadowType { get; private set; }
                public short HighlightColorMode { get; private set; }
                public Color HighlightColor { get; private set; }
                public short ShadowColorMode { get; private set; }
                public Color ShadowColor { get; private set; }
                public byte Type { get; private set; }
                public byte HighlightOpacity { get; private set; }
                public byte ShadowOpacity { get; private set; }
                public bool Enable { get; private set; }
                public bool GlobalLight { get; private set; }
                public byte Direction { get; private set; }
                public short NaturalHighlightColorMode { get; private set; }
                public Color NaturalHighlightColor { get; private set; }
                public short NaturalShadowColorMode { get; private set; }
                public Color NaturalShadowColor { get; private set; }

                internal BevelEmboss(BinaryReverseReader reverseReader)
                {
                    Length = reverseReader.ReadInt32();
                    Version = reverseReader.ReadInt32();

                    // Angle, Size and Softness are 16.16 values cut to their whole parts by the
                    // arithmetic shift. Example: 0x00780000 becomes 120.
                    Angle = reverseReader.ReadInt32() >> 16;
                    Size = reverseReader.ReadInt32() >> 16;
                    Softness = reverseReader.ReadInt32() >> 16;
                    // Four 4-character fields come in a row: signature and blend type for the
                    // highlight, then for the shadow. Unlike BlendModeKey in the other records,
                    // they are stored with no length check.
                    HighlightSignature = new string(reverseReader.ReadChars(4));
                    HighlightType = new string(reverseReader.ReadChars(4));
                    ShadowSignature = new string(reverseReader.ReadChars(4));
                    ShadowType = new string(reverseReader.ReadChars(4));

                    HighlightColorMode = reverseReader.ReadInt16();
                    int red = reverseReader.ReadUInt16() >> 8;
                    int green = reverseReader.ReadUInt16() >> 8;
                    int blue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    HighlightColor = Color.FromArgb(0, red, green, blue);

                    ShadowColorMode = reverseReader.ReadInt16();
                    int red1 = reverseReader.ReadUInt16() >> 8;
                    int green1 = reverseReader.ReadUInt16() >> 8;
                    int blue1 = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    ShadowColor = Color.FromArgb(0, red1, green1, blue1);

                    // Six single bytes in fixed order: Type, two opacities, Enable, GlobalLight
                    // and Direction. Only Enable and GlobalLight are turned into bools.
                    Type = reverseReader.ReadByte();
                    HighlightOpacity = reverseReader.ReadByte();
                    ShadowOpacity = reverseReader.ReadByte();
                    Enable = reverseReader.ReadByte() > 0;
                    GlobalLight = reverseReader.ReadByte() > 0;
                    Direction = reverseReader.ReadByte();

                    // The natural highlight and shadow colour blocks close the record, each a mode
                    // and four UInt16 components.
                    NaturalHighlightColorMode = reverseReader.ReadInt16();
                    int natred = reverseReader.ReadUInt16() >> 8;
                    int natgreen = reverseReader.ReadUInt16() >> 8;
                    int natblue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    NaturalHighlightColor = Color.FromArgb(0, natred, natgreen, natblue);

                    NaturalShadowColorMode = reverseReader.ReadInt16();
                    int natred1 = reverseReader.ReadUInt16() >> 8;
                    int natgreen1 = reverseReader.ReadUInt16() >> 8;
                    int natblue1 = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    NaturalShadowColor = Color.FromArgb(0, natred1, natgreen1, natblue1);
                }
            }
            /// <summary>
            /// Colour overlay record; the signature and blend key come right after the version
            /// here, before the colour.
            /// </summary>
            public class ColorOverlay
            {
                public int Length
                {
                    get;
                    private set;
                }
                public int Version
                {
                    get;
                    private set;
                }
                public string Signature
                {
                    get;
                    private set;
                }
                public string BlendModeKey
                {
                    get { return _blendModeKeyStr; }
                    private set
                    {
                        if (value.Length != 4)
                        {
                            throw new ArgumentException("Key length must be 4");
                        }
                        _blendModeKeyStr = value;
                    }
                }
                private string _blendModeKeyStr = "norm";

                public short ColorMode
                {
                    get;
                    private set;
                }
                public Color Color
                {
                    get;
                    private set;
                }
                public byte Opacity
                {
                    get;
                    private set;
                }
                public bool Enable
                {
                    get;
                    private set;
                }
                public short NaturalColorMode
                {
                    get;
                    private set;
                }
                public Color NaturalColor
                {
                    get;
                    private set;
                }

                /// <summary>
                /// Reads versions, signature and key, the colour block, opacity and enable, then
                /// the natural colour block.
                /// </summary>
                internal ColorOverlay(BinaryReverseReader reverseReader)
                {
                    Length = reverseReader.ReadInt32();
                    Version = reverseReader.ReadInt32();
                    Signature = new string(reverseReader.ReadChars(4));
                    BlendModeKey = new string(reverseReader.ReadChars(4));

                    ColorMode = reverseReader.ReadInt16();
                    int red = reverseReader.ReadUInt16() >> 8;
                    int green = reverseReader.ReadUInt16() >> 8;
                    int blue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    Color = Color.FromArgb(0, red, green, blue);

                    Opacity = reverseReader.ReadByte();
                    Enable = reverseReader.ReadByte() > 0;

                    NaturalColorMode = reverseReader.ReadInt16();
                    int natred = reverseReader.ReadUInt16() >> 8;
                    int natgreen = reverseReader.ReadUInt16() >> 8;
                    int natblue = reverseReader.ReadUInt16() >> 8;
                    reverseReader.ReadUInt16();
                    NaturalColor = Color.FromArgb(0, natred, natgreen, natblue);

                    // Two trailing bytes close this record.
                    reverseReader.ReadBytes(2);
                }
            }
        }

        /// <summary>
        /// Effects stored as a descriptor: a name, a class ID and a count of keyed items. Items are
        /// read in stream order, and unknown keys are skipped by their type.
        /// </summary>
        public class EffectEx
        {
            /// <summary>
            /// Each is set when its key occurs and stays null otherwise; a repeated key replaces
            /// the earlier object.
            /// </summary>
            public ShadowEx ShadowExEffect;
            public ShadowEx InnerShadowExEffect;
            public GlowEx OuterGlowExEffect;
            public GlowEx InnerGlowExEffect;
            public BevelEmbossEx BevelEmbossExEffect;
            public GlossEx GlossExEffect;
            public ColorOverlayEx ColorOverlayExEffect;

            public GradOverlayEx GradOverlayExEffect;

            public PatternOverlayEx PatternOverlayExEffect;
            public StrokeEx StrokeExEffect;

            /// <summary>
            /// LayerVersion and ObjectVersion are the first two Int32 values of the lfx2 block;
            /// neither is checked.
            /// </summary>
            public int LayerVersion
            {
                get;
                private set;
            }
            public int ObjectVersion
            {
                get;
                private set;
            }
            /// <summary>
            /// ObjectName and ObjectID come from the descriptor header and, unlike the other header
            /// fields, have public setters.
            /// </summary>
            public string ObjectName { get; set; }
            public string ObjectID { get; set; }
            /// <summary>
            /// Item count of the top-level descriptor, read once before the loop.
            /// </summary>
            private int Count
            {
                get;
                set;
            }
            private int IDLength { get; set; }
            /// <summary>
            /// Key of the item being read. Sub-effect constructors given this EffectEx copy it as
            /// their id.
            /// </summary>
            private string EffectExID { get; set; }
            /// <summary>
            /// Taken from the masterFXSwitch item; false when that item is absent.
            /// </summary>
            public bool Enable { get; private set; }


            internal EffectEx(BinaryReverseReader reverseReader)
            {
                // Layout: two versions, a Unicode name, a class ID and an item count, then that
                // many keyed items.
                LayerVersion = reverseReader.ReadInt32();
                ObjectVersion = reverseReader.ReadInt32();
                ObjectName = reverseReader.ReadUnicodeString();
                ObjectID = reverseReader.ReadID();
                Count = reverseReader.ReadInt32();
                for (int index = 0; index < Count; index++)
                {
                    // EffectExID must be set before the sub-effect constructors run, because
                    // GlowEx and the others copy it as their id.
                    EffectExID = reverseReader.ReadID();
                    switch (EffectExID)
                    {
                        // The switch item is a BoolEx; only its value is kept, as Enable.
                        case "masterFXSwitch":
                            BoolEx masterFXSwitch = new BoolEx("masterFXSwitch", reverseReader);
                            this.Enable = masterFXSwitch.value;
                            break;
                        case "Scl ":
                            // Parsed only to move past its bytes. The value is not kept.
                            UnitEx Scl = new UnitEx("Scl ", reverseReader);
                            break;
                        // DrSh and IrSh use ShadowEx, whose constructor takes its id as a string
                        // argument instead of reading EffectExID.
                        case "DrSh":
                            ShadowExEffect = new ShadowEx("DrSh", reverseReader);
                            break;
                        case "IrSh":
                            InnerShadowExEffect = new ShadowEx("IrSh", reverseReader);
                            break;
                        // OrGl and IrGl both use GlowEx; the id copied from EffectExID is what
                        // tells the two results apart inside the objects themselves.
                        case "OrGl":
                            OuterGlowExEffect = new GlowEx(reverseReader, this);
                            break;
                        case "IrGl":
                            InnerGlowExEffect = new GlowEx(reverseReader, this);
                            break;
                        case "ebbl":
                            BevelEmbossExEffect = new BevelEmbossEx(reverseReader, this);
                            break;
                        case "ChFX":
                            GlossExEffect = new GlossEx(reverseReader, this);
                            break;
                        case "SoFi":
                            ColorOverlayExEffect = new ColorOverlayEx(reverseReader, this);
                            break;
                        case "patternFill":
                            PatternOverlayExEffect = new PatternOverlayEx(reverseReader, this);
                            break;
                        case "GrFl":
                            GradOverlayExEffect = new GradOverlayEx(reverseReader, this);
                            break;
                        case "FrFX":
                            StrokeExEffect = new StrokeEx(reverseReader, this);
                            break;
                        default:
                            // Unknown items are skipped by their type tag.
                            Descriptor.SkipValue(reverseReader);
                            break;
                    }
                }
            }

            /// <summary>
            /// Boolean descriptor item: a 4-byte type tag, then one value byte.
            /// </summary>
            public class BoolEx
            {
                private string _id = string.Empty;

                /// <summary>
                /// Stays "bool": the constructor skips the stored tag instead of copying it.
                /// </summary>
                private string _type = "bool";

                private bool _value = false;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public bool value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                internal BoolEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    // Skips the 4-character type tag. Any nonzero byte is true.
                    reverseReader.ReadBytes(4);
                    this.value = reverseReader.ReadByte() > 0;
                }
                /// <summary>
                /// Example: id "enab" with value true gives {id:enab,type:bool,value:True}.
                /// </summary>
                public override string ToString()
                {
                    return "{id:" + this.id + ",type:" + this.type + ",value:" + this.value.ToString() + "}";
                }

            }

            /// <summary>
            /// 32-bit integer descriptor item.
            /// </summary>
            public class IntEx
            {
                private string _id = string.Empty;

                /// <summary>
                /// Stays "long" because the constructor skips the stored tag.
                /// </summary>
                private string _type = "long";

                private Int32 _value = 0;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public Int32 value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                internal IntEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    // Skips the type tag, then reads a 32-bit value.
                    reverseReader.ReadBytes(4);
                    this.value = reverseReader.ReadInt32();
                }
                /// <summary>
                /// Example: id "Lctn" with value 2048 gives {id:Lctn,type:long,value:2048}.
                /// </summary>
                public override string ToString()
                {
                    return "{id:" + this.id + ",type:" + this.type + ",value:" + this.value.ToString() + "}";
                }

            }

            /// <summary>
            /// Double descriptor item; unlike BoolEx and IntEx it keeps the stored tag in type.
            /// </summary>
            public class DoubleEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private double _value = 0;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public double value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                internal DoubleEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    // The 4-character tag is kept as type, and the next 8 bytes are a big-endian
                    // double.
                    this.type = new string(reverseReader.ReadChars(4));
                    this.value = reverseReader.ReadDouble();

                }
                /// <summary>
                /// Returns only the number, so ColorEx.ToString, which concatenates these objects,
                /// prints bare values. Example: a value of 255 prints as "255".
                /// </summary>
                public override string ToString()
                {
                    return this.value.ToString() ?? "";
                }

            }

            /// <summary>
            /// Text descriptor item: a type tag, an Int32 length, then the text.
            /// </summary>
            public class TextEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private Int32 _length = 0;

                private string _text = string.Empty;
                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public Int32 length
                {
                    get { return _length; }
                    set { _length = value; }
                }

                public string text
                {
                    get { return _text; }
                    set { _text = value; }
                }
                internal TextEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    this.type = new string(reverseReader.ReadChars(4));
                    // The length is read first and passed to ReadUnicodeString.
                    this.length = reverseReader.ReadInt32();
                    this.text = reverseReader.ReadUnicodeString(length);
                }
                public override string ToString()
                {
                    return "{id:" + this.id + ",type:" + this.type + ",length:" + this.length.ToString() + ",text:" + this.text + "}";
                }
            }

            /// <summary>
            /// Unit descriptor item: a type tag, a unit tag kept in unitid, then a double.
            /// </summary>
            public class UnitEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _unitid = string.Empty;

                private double _value = 0;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string unitid
                {
                    get { return _unitid; }
                    set { _unitid = value; }
                }

                public double value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                /// <summary>
                /// The two tags are read outside the try, so only a failure of the double read is
                /// swallowed.
                /// </summary>
                internal UnitEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.unitid = new string(reverseReader.ReadChars(4));

                    // If the 8 bytes cannot be converted, for instance after a short read at end
                    // of data, the failure is swallowed and value stays 0.
                    try
                    {
                        this.value = reverseReader.ReadDouble();
                    }
                    catch
                    {
                    }
                }
                /// <summary>
                /// Example: id "Opct", type "T", unitid "U" and value 75 give
                /// {id:Opct,type:T,unitid:U,value:75}.
                /// </summary>
                public override string ToString()
                {
                    return "{id:" + this.id + ",type:" + this.type + ",unitid:" + this.unitid + ",value:" + this.value.ToString() + "}";
                }
            }

            /// <summary>
            /// Enumerated descriptor item: a type tag, then two IDs.
            /// </summary>
            public class EnumEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _enumid = string.Empty;

                private string _enumi = string.Empty;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string enumid
                {
                    get { return _enumid; }
                    set { _enumid = value; }
                }

                public string enumi
                {
                    get { return _enumi; }
                    set { _enumi = value; }
                }
                internal EnumEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    this.type = new string(reverseReader.ReadChars(4));
                    // Two IDs in a row: the enum type, then the enum value.
                    this.enumid = reverseReader.ReadID();
                    this.enumi = reverseReader.ReadID();
                }

                public override string ToString()
                {
                    return "{id:" + this.id + ",type:" + this.type + ",enumid:" + this.enumid + ",enumi:" + this.enumi + "}";
                }
            }

            /// <summary>
            /// Raw data descriptor item: four skipped tag bytes, an Int32 length, then that many
            /// bytes.
            /// </summary>
            public class DataEx
            {
                private string _id = string.Empty;

                /// <summary>
                /// Stays "alis" because the constructor skips the stored tag.
                /// </summary>
                private string _type = "alis";

                private Int32 _length = 0;

                private byte[] _data = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public Int32 length
                {
                    get { return _length; }
                    set { _length = value; }
                }

                public byte[] data
                {
                    get { return _data; }
                    set { _data = value; }
                }

                internal DataEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    reverseReader.ReadBytes(4);
                    this.length = reverseReader.ReadInt32();
                    // The length read above is bounded by CheckLength before the bytes are read.
                    this.data = reverseReader.ReadBytes(CheckLength(reverseReader, length));
                }
                /// <summary>
                /// data.ToString() gives the array's type name, so the output shows the length but
                /// not the bytes.
                /// </summary>
                public override string ToString()
                {
                    return "{id:" + this.id + ",type:" + this.type + ",length:" + this.length.ToString() + ",data:" + this.data.ToString() + "}";
                }
            }

            /// <summary>
            /// One CrPt element of a ListEx, keeping its Hrzn and Vrtc doubles and its Cnty
            /// boolean.
            /// </summary>
            public class CurvePointEx
            {
                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private DoubleEx _Hrzn = null;

                private DoubleEx _Vrtc = null;

                private BoolEx _Cnty = null;

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public DoubleEx Hrzn
                {
                    get { return _Hrzn; }
                    set { _Hrzn = value; }
                }

                public DoubleEx Vrtc
                {
                    get { return _Vrtc; }
                    set { _Vrtc = value; }
                }

                public BoolEx Cnty
                {
                    get { return _Cnty; }
                    set { _Cnty = value; }
                }
                internal CurvePointEx(BinaryReverseReader reverseReader, long StartPosition)
                {
                    // Rewinds to the start recorded by ListEx, which has already consumed the tag,
                    // name and class ID to pick this class. Reading them again here keeps this
                    // constructor independent of the peek.
                    reverseReader.BaseStream.Position = StartPosition;

                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    // Keys may come in any order; unknown ones go to Descriptor.SkipValue, and a
                    // key that never appears leaves its property null.
                    for (int i = 0; i < this.count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Hrzn":
                                Hrzn = new DoubleEx("Hrzn", reverseReader);
                                break;
                            case "Vrtc":
                                Vrtc = new DoubleEx("Vrtc", reverseReader);
                                break;
                            case "Cnty":
                                Cnty = new BoolEx("Cnty", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// One Clrt element of a ListEx, keeping its Clr, Type, Lctn and Mdpn items;
            /// ListEx.ToString prints only Clr.
            /// </summary>
            public class ColorCodeEx
            {
                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private ColorEx _Clr = null;

                private EnumEx _Type = null;

                private IntEx _Lctn = null;

                private IntEx _Mdpn = null;

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public ColorEx Clr
                {
                    get { return _Clr; }
                    set { _Clr = value; }
                }

                public EnumEx Type
                {
                    get { return _Type; }
                    set { _Type = value; }
                }

                public IntEx Lctn
                {
                    get { return _Lctn; }
                    set { _Lctn = value; }
                }

                public IntEx Mdpn
                {
                    get { return _Mdpn; }
                    set { _Mdpn = value; }
                }
                internal ColorCodeEx(BinaryReverseReader reverseReader, long StartPosition)
                {
                    // Rewinds to the element start for the same reason as CurvePointEx: ListEx has
                    // already read past the header to choose this class.
                    reverseReader.BaseStream.Position = StartPosition;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    // Same keyed loop as CurvePointEx, with unknown keys passed to
                    // Descriptor.SkipValue.
                    for (int j = 0; j < count; j++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Clr ":
                                Clr = new ColorEx("Clr ", reverseReader);
                                break;
                            case "Type":
                                Type = new EnumEx("Type", reverseReader);
                                break;
                            case "Lctn":
                                Lctn = new IntEx("Lctn", reverseReader);
                                break;
                            case "Mdpn":
                                Mdpn = new IntEx("Mdpn", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// One TrnS element of a ListEx, keeping its Opct, Lctn and Mdpn items.
            /// </summary>
            public class OpaqueColorCodeEx
            {
                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private UnitEx _Opct = null;

                private IntEx _Lctn = null;

                private IntEx _Mdpn = null;

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public IntEx Lctn
                {
                    get { return _Lctn; }
                    set { _Lctn = value; }
                }

                public IntEx Mdpn
                {
                    get { return _Mdpn; }
                    set { _Mdpn = value; }
                }
                internal OpaqueColorCodeEx(BinaryReverseReader reverseReader, long StartPosition)
                {
                    // Rewinds to the element start, since ListEx has already read past the header
                    // to choose this class.
                    reverseReader.BaseStream.Position = StartPosition;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int j = 0; j < count; j++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                break;
                            case "Lctn":
                                Lctn = new IntEx("Lctn", reverseReader);
                                break;
                            case "Mdpn":
                                Mdpn = new IntEx("Mdpn", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// List descriptor item. Elements are sorted into three private lists by class ID, and
            /// ToString shows only the Clrt list.
            /// </summary>
            public class ListEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private int _count = 0;

                private List<CurvePointEx> CrPtList = new List<CurvePointEx>();

                private List<ColorCodeEx> ClrtList = new List<ColorCodeEx>();

                private List<OpaqueColorCodeEx> TrnSList = new List<OpaqueColorCodeEx>();

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }
                internal ListEx(string strid, BinaryReverseReader reverseReader)
                {
                    this.id = strid;
                    this.type = new string(reverseReader.ReadChars(4));
                    // count is the number of elements that follow, read once before the loop.
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    // Only curve points, colour stops and transparency stops are collected. Other
                    // element classes are added to no list.
                    for (int i = 0; i < this.count; i++)
                    {
                        // The element's type tag, name and class ID are peeked here to choose the
                        // element class. The chosen constructor seeks back to StartPosition and
                        // reads them again, so StartPosition must be taken before the peek.
                        long StartPosition = reverseReader.BaseStream.Position;
                        reverseReader.ReadChars(4);
                        reverseReader.ReadUnicodeString();
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "CrPt":
                                CrPtList.Add(new CurvePointEx(reverseReader, StartPosition));
                                break;
                            case "Clrt":
                                ClrtList.Add(new ColorCodeEx(reverseReader, StartPosition));
                                break;
                            case "TrnS":
                                TrnSList.Add(new OpaqueColorCodeEx(reverseReader, StartPosition));
                                break;
                        }
                    }
                }
                /// <summary>
                /// Lists only the colour stops. A stop without a colour prints as "null".
                /// </summary>
                public override string ToString()
                {
                    // Example: stops whose colours print as RGB(255,0,0) and RGB(0,0,255) give
                    // "Clrt:" followed by those two strings on their own lines. An empty list
                    // gives "Clrt:" and a newline, since joining no strings yields an empty
                    // string.
                    List<string> l = new List<string>();
                    foreach (var item in ClrtList)
                    {
                        if (item.Clr != null)
                        {
                            l.Add(item.Clr.ToString());
                        }
                        else
                        {
                            l.Add("null");
                        }
                    }
                    return "Clrt:\n" + string.Join("\n", l.ToArray());
                }
            }

            /// <summary>
            /// 颜色
            /// </summary>
            /// <remarks>
            /// count用于指定值存在的数量
            /// 肯定有的值：type,name,classID
            /// 可选的值：Gry，Rd，Grn，Bl，Lmnc,A,B,Cyn,Mgnt,Ylw,Blck
            /// </remarks>
            public class ColorEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private DoubleEx _Gry = null;

                private DoubleEx _Rd = null;

                private DoubleEx _Grn = null;

                private DoubleEx _Bl = null;

                private DoubleEx _Lmnc = null;

                private DoubleEx _A = null;

                private DoubleEx _B = null;

                private DoubleEx _Cyn = null;

                private DoubleEx _Mgnt = null;

                private DoubleEx _Ylw = null;

                private DoubleEx _Blck = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public DoubleEx Gry
                {
                    get { return _Gry; }
                    set { _Gry = value; }
                }

                public DoubleEx Rd
                {
                    get { return _Rd; }
                    set { _Rd = value; }
                }

                public DoubleEx Grn
                {
                    get { return _Grn; }
                    set { _Grn = value; }
                }

                public DoubleEx Bl
                {
                    get { return _Bl; }
                    set { _Bl = value; }
                }

                public DoubleEx Lmnc
                {
                    get { return _Lmnc; }
                    set { _Lmnc = value; }
                }

                public DoubleEx A
                {
                    get { return _A; }
                    set { _A = value; }
                }

                public DoubleEx B
                {
                    get { return _B; }
                    set { _B = value; }
                }

                public DoubleEx Cyn
                {
                    get { return _Cyn; }
                    set { _Cyn = value; }
                }

                public DoubleEx Mgnt
                {
                    get { return _Mgnt; }
                    set { _Mgnt = value; }
                }

                public DoubleEx Ylw
                {
                    get { return _Ylw; }
                    set { _Ylw = value; }
                }

                public DoubleEx Blck
                {
                    get { return _Blck; }
                    set { _Blck = value; }
                }
                /// <summary>
                /// Reads a colour object: type tag, name, class ID, item count, then that many
                /// keyed items. The id given by the caller is stored as passed.
                /// </summary>
                internal ColorEx(string strId, BinaryReverseReader reverseReader)
                {
                    this.id = strId;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    // Keys may arrive in any order. Only those present are set, the rest stay
                    // null, and classID decides which ones are meaningful.
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Gry ":
                                Gry = new DoubleEx("Gry ", reverseReader);
                                break;
                            case "Rd  ":
                                Rd = new DoubleEx("Rd  ", reverseReader);
                                break;
                            case "Grn ":
                                Grn = new DoubleEx("Grn ", reverseReader);
                                break;
                            case "Bl  ":
                                Bl = new DoubleEx("Bl  ", reverseReader);
                                break;
                            case "Lmnc":
                                Lmnc = new DoubleEx("Lmnc", reverseReader);
                                break;
                            case "A   ":
                                A = new DoubleEx("A   ", reverseReader);
                                break;
                            case "B   ":
                                B = new DoubleEx("B   ", reverseReader);
                                break;
                            case "Cyn ":
                                Cyn = new DoubleEx("Cyn ", reverseReader);
                                break;
                            case "Mgnt":
                                Mgnt = new DoubleEx("Mgnt", reverseReader);
                                break;
                            case "Ylw ":
                                Ylw = new DoubleEx("Ylw ", reverseReader);
                                break;
                            case "Blck":
                                Blck = new DoubleEx("Blck", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
                /// <summary>
                /// Example: class RGBC with Rd 255, Grn 128 and Bl 0 gives "RGB(255,128,0)", each
                /// part printed by DoubleEx.ToString.
                /// </summary>
                public override string ToString()
                {
                    string ret = string.Empty;
                    // Unknown class IDs give an empty string. Missing components print as empty
                    // text.
                    switch (this.classID)
                    {
                        case "Grsc":
                            ret = "灰度(" + this.Gry?.ToString() + ")";
                            break;
                        case "RGBC":
                            ret = "RGB(" + this.Rd + "," + this.Grn + "," + this.Bl + ")";
                            break;
                        case "CMYC":
                            ret = "CMYK(" + this.Cyn?.ToString() + "," + this.Mgnt + "," + this.Ylw + "," + this.Blck + ")";
                            break;
                        case "LbCl":
                            ret = "Lab(" + this.Lmnc + "," + this.A?.ToString() + "," + this.B?.ToString() + ")";
                            break;
                    }
                    return ret;
                }

            }

            /// <summary>
            /// Gradient object keeping its Nm, GrdF, Clrs, Trns and Intr items; other keys go to
            /// Descriptor.SkipValue.
            /// </summary>
            public class GradColorEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                /// <summary>
                /// Starts at 3, but the constructor replaces it with the stored count before the
                /// loop uses it.
                /// </summary>
                private int _count = 3;

                private TextEx _Nm = null;

                private EnumEx _GrdF = null;

                private ListEx _Clrs = null;

                private ListEx _Trns = null;

                private DoubleEx _Intr = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public TextEx Nm
                {
                    get { return _Nm; }
                    set { _Nm = value; }
                }

                public EnumEx GrdF
                {
                    get { return _GrdF; }
                    set { _GrdF = value; }
                }

                public ListEx Clrs
                {
                    get { return _Clrs; }
                    set { _Clrs = value; }
                }

                public ListEx Trns
                {
                    get { return _Trns; }
                    set { _Trns = value; }
                }

                public DoubleEx Intr
                {
                    get { return _Intr; }
                    set { _Intr = value; }
                }
                internal GradColorEx(string strId, BinaryReverseReader reverseReader)
                {
                    this.id = strId;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Nm  ":
                                Nm = new TextEx("Nm  ", reverseReader);
                                break;
                            case "GrdF":
                                GrdF = new EnumEx("GrdF", reverseReader);
                                break;
                            case "Clrs":
                                Clrs = new ListEx("Clrs", reverseReader);
                                break;
                            case "Trns":
                                Trns = new ListEx("Trns", reverseReader);
                                break;
                            case "Intr":
                                Intr = new DoubleEx("Intr", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Object holding Hrzn and Vrtc unit items.
            /// </summary>
            public class DirectionEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private UnitEx _Hrzn = null;

                private UnitEx _Vrtc = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public UnitEx Hrzn
                {
                    get { return _Hrzn; }
                    set { _Hrzn = value; }
                }

                public UnitEx Vrtc
                {
                    get { return _Vrtc; }
                    set { _Vrtc = value; }
                }
                internal DirectionEx(string strId, BinaryReverseReader reverseReader)
                {
                    this.id = strId;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        if (i == 0)
                        {
                            key = reverseReader.ReadID();
                        }
                        if (i == 1)
                        {
                            key = reverseReader.ReadID();
                        }
                        switch (key)
                        {
                            case "Hrzn":
                                Hrzn = new UnitEx("Hrzn", reverseReader);
                                break;
                            case "Vrtc":
                                Vrtc = new UnitEx("Vrtc", reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Object keeping its Nm and Idnt text items; other keys go to Descriptor.SkipValue.
            /// </summary>
            public class PatternEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private TextEx _Nm = null;

                private TextEx _Idnt = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public TextEx Nm
                {
                    get { return _Nm; }
                    set { _Nm = value; }
                }

                public TextEx Idnt
                {
                    get { return _Idnt; }
                    set { _Idnt = value; }
                }
                internal PatternEx(string strId, BinaryReverseReader reverseReader)
                {
                    this.id = strId;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Nm  ":
                                Nm = new TextEx("Nm  ", reverseReader);
                                break;
                            case "Idnt":
                                Idnt = new TextEx("Idnt", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Object keeping an Nm text item and a Crv list, whose CrPt elements ListEx collects
            /// privately.
            /// </summary>
            public class ShapeEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private TextEx _Nm = null;

                private ListEx _Crv = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public TextEx Nm
                {
                    get { return _Nm; }
                    set { _Nm = value; }
                }

                public ListEx Crv
                {
                    get { return _Crv; }
                    set { _Crv = value; }
                }
                internal ShapeEx(string strId, BinaryReverseReader reverseReader)
                {
                    this.id = strId;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "Nm  ":
                                Nm = new TextEx("Nm  ", reverseReader);
                                break;
                            case "Crv ":
                                Crv = new ListEx("Crv ", reverseReader);
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }


            /// <summary>
            /// Descriptor form of the DrSh and IrSh effects. Each key with a case sets one property
            /// and, the first time it is seen, adds a label to NoteDict.
            /// </summary>
            public class ShadowEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private BoolEx _layerConceals = null;

                private BoolEx _enab = null;

                private EnumEx _Md = null;

                private ColorEx _Clr = null;

                private UnitEx _Opct = null;

                private BoolEx _uglg = null;

                private UnitEx _lagl = null;

                private UnitEx _Dstn = null;

                private UnitEx _Ckmt = null;

                private UnitEx _blur = null;

                private UnitEx _Nose = null;

                private BoolEx _AntA = null;

                private ShapeEx _TrnS = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public BoolEx layerConceals
                {
                    get { return _layerConceals; }
                    set { _layerConceals = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public ColorEx Clr
                {
                    get { return _Clr; }
                    set { _Clr = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public BoolEx uglg
                {
                    get { return _uglg; }
                    set { _uglg = value; }
                }

                public UnitEx lagl
                {
                    get { return _lagl; }
                    set { _lagl = value; }
                }

                public UnitEx Dstn
                {
                    get { return _Dstn; }
                    set { _Dstn = value; }
                }

                public UnitEx Ckmt
                {
                    get { return _Ckmt; }
                    set { _Ckmt = value; }
                }

                public UnitEx blur
                {
                    get { return _blur; }
                    set { _blur = value; }
                }

                public UnitEx Nose
                {
                    get { return _Nose; }
                    set { _Nose = value; }
                }

                public BoolEx AntA
                {
                    get { return _AntA; }
                    set { _AntA = value; }
                }

                public ShapeEx TrnS
                {
                    get { return _TrnS; }
                    set { _TrnS = value; }
                }

                /// <summary>
                /// Labels for the keys that were present, keyed by the ID with its padding spaces
                /// removed ("Md  " becomes "Md").
                /// </summary>
                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                /// <summary>
                /// id comes from the strId argument, not from EffectExID as in the other
                /// sub-effects.
                /// </summary>
                internal ShadowEx(string strId, BinaryReverseReader reverseReader)
                {
                    this.id = strId;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    // A repeated key replaces its property while NoteDict keeps the first label.
                    // Keys without a case go to Descriptor.SkipValue and leave no label.
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "layerConceals":
                                layerConceals = new BoolEx("layerConceals", reverseReader);
                                // The ContainsKey check keeps a repeated key from making
                                // Dictionary.Add throw.
                                if (!NoteDict.ContainsKey("layerConceals"))
                                {
                                    NoteDict.Add("layerConceals", "投影(内阴影)-品质：图层挖空投影标记");
                                }
                                break;
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "投影(内阴影)-启用效果标记");
                                }
                                break;
                            // Matched as "Md" with two trailing spaces; the NoteDict key is the
                            // trimmed "Md".
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "投影(内阴影)-结构：混合模式类型");
                                }
                                break;
                            case "Clr ":
                                Clr = new ColorEx("Clr ", reverseReader);
                                if (!NoteDict.ContainsKey("Clr"))
                                {
                                    NoteDict.Add("Clr", "投影(内阴影)-结构：阴影颜色");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "投影(内阴影)-结构：不透明度");
                                }
                                break;
                            case "uglg":
                                uglg = new BoolEx("uglg", reverseReader);
                                if (!NoteDict.ContainsKey("uglg"))
                                {
                                    NoteDict.Add("uglg", "投影(内阴影)-结构：使用全局光标记");
                                }
                                break;
                            case "lagl":
                                lagl = new UnitEx("lagl", reverseReader);
                                if (!NoteDict.ContainsKey("lagl"))
                                {
                                    NoteDict.Add("lagl", "投影(内阴影)-结构：光源角度");
                                }
                                break;
                            case "Dstn":
                                Dstn = new UnitEx("Dstn", reverseReader);
                                if (!NoteDict.ContainsKey("Dstn"))
                                {
                                    NoteDict.Add("Dstn", "投影(内阴影)-结构：阴影位移距离");
                                }
                                break;
                            case "Ckmt":
                                Ckmt = new UnitEx("Ckmt", reverseReader);
                                if (!NoteDict.ContainsKey("Ckmt"))
                                {
                                    NoteDict.Add("Ckmt", "投影(内阴影)-结构：图层蒙版扩展");
                                }
                                break;
                            case "blur":
                                blur = new UnitEx("blur", reverseReader);
                                if (!NoteDict.ContainsKey("blur"))
                                {
                                    NoteDict.Add("blur", "投影(内阴影)-结构：阴影大小");
                                }
                                break;
                            case "Nose":
                                Nose = new UnitEx("Nose", reverseReader);
                                if (!NoteDict.ContainsKey("Nose"))
                                {
                                    NoteDict.Add("Nose", "投影(内阴影)-品质：向阴影添加杂色值");
                                }
                                break;
                            case "AntA":
                                AntA = new BoolEx("AntA", reverseReader);
                                if (!NoteDict.ContainsKey("AntA"))
                                {
                                    NoteDict.Add("AntA", "投影(内阴影)-品质：消除锯齿标记");
                                }
                                break;
                            // Here TrnS is a ShapeEx object, while inside a ListEx the same tag
                            // names the OpaqueColorCodeEx element class.
                            case "TrnS":
                                TrnS = new ShapeEx("TrnS", reverseReader);
                                if (!NoteDict.ContainsKey("TrnS"))
                                {
                                    NoteDict.Add("TrnS", "投影(内阴影)-品质：等高线");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }

            }

            /// <summary>
            /// Descriptor form of the OrGl and IrGl effects, using the same property-and-label
            /// pattern as ShadowEx.
            /// </summary>
            public class GlowEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private BoolEx _enab = null;

                private EnumEx _Md = null;

                private ColorEx _Clr = null;

                private GradColorEx _Grad = null;

                private UnitEx _Opct = null;

                private EnumEx _GlwT = null;

                private UnitEx _Ckmt = null;

                private UnitEx _blur = null;

                private UnitEx _Nose = null;

                private UnitEx _ShdN = null;

                private BoolEx _AntA = null;

                private EnumEx _glwS = null;

                private ShapeEx _TrnS = null;

                private UnitEx _Inpr = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public ColorEx Clr
                {
                    get { return _Clr; }
                    set { _Clr = value; }
                }

                public GradColorEx Grad
                {
                    get { return _Grad; }
                    set { _Grad = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public EnumEx GlwT
                {
                    get { return _GlwT; }
                    set { _GlwT = value; }
                }

                public UnitEx Ckmt
                {
                    get { return _Ckmt; }
                    set { _Ckmt = value; }
                }

                public UnitEx blur
                {
                    get { return _blur; }
                    set { _blur = value; }
                }

                public UnitEx Nose
                {
                    get { return _Nose; }
                    set { _Nose = value; }
                }

                public UnitEx ShdN
                {
                    get { return _ShdN; }
                    set { _ShdN = value; }
                }

                public BoolEx AntA
                {
                    get { return _AntA; }
                    set { _AntA = value; }
                }

                public EnumEx glwS
                {
                    get { return _glwS; }
                    set { _glwS = value; }
                }

                public ShapeEx TrnS
                {
                    get { return _TrnS; }
                    set { _TrnS = value; }
                }

                public UnitEx Inpr
                {
                    get { return _Inpr; }
                    set { _Inpr = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                /// <summary>
                /// id is copied from effectex.EffectExID, which EffectEx sets to the current key
                /// just before the call, so it is "OrGl" or "IrGl".
                /// </summary>
                internal GlowEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "内(外)发光-启用效果标记");
                                }
                                break;
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "内(外)发光-结构：混合模式类型");
                                }
                                break;
                            case "Clr ":
                                Clr = new ColorEx("Clr ", reverseReader);
                                if (!NoteDict.ContainsKey("Clr"))
                                {
                                    NoteDict.Add("Clr", "内(外)发光-结构：发光颜色");
                                }
                                break;
                            // Grad holds a nested gradient object read by GradColorEx, including
                            // its Clrs and Trns lists.
                            case "Grad":
                                Grad = new GradColorEx("Grad", reverseReader);
                                if (!NoteDict.ContainsKey("Grad"))
                                {
                                    NoteDict.Add("Grad", "内(外)发光-结构：渐变色信息");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "内(外)发光-结构：不透明度");
                                }
                                break;
                            case "GlwT":
                                GlwT = new EnumEx("GlwT", reverseReader);
                                if (!NoteDict.ContainsKey("GlwT"))
                                {
                                    NoteDict.Add("Glwt", "内(外)发光-图素：柔化蒙版的方法");
                                }
                                break;
                            case "Ckmt":
                                Ckmt = new UnitEx("Ckmt", reverseReader);
                                if (!NoteDict.ContainsKey("Ckmt"))
                                {
                                    NoteDict.Add("Ckmt", "内(外)发光-图素：图层蒙版扩展");
                                }
                                break;
                            case "blur":
                                blur = new UnitEx("blur", reverseReader);
                                if (!NoteDict.ContainsKey("blur"))
                                {
                                    NoteDict.Add("blur", "内(外)发光-图素：发光大小");
                                }
                                break;
                            case "Nose":
                                Nose = new UnitEx("Nose", reverseReader);
                                if (!NoteDict.ContainsKey("Nose"))
                                {
                                    NoteDict.Add("Nose", "内(外)发光-结构：杂色");
                                }
                                break;
                            case "ShdN":
                                ShdN = new UnitEx("ShdN", reverseReader);
                                if (!NoteDict.ContainsKey("ShdN"))
                                {
                                    NoteDict.Add("ShdN", "内(外)发光-品质：抖动");
                                }
                                break;
                            case "AntA":
                                AntA = new BoolEx("AntA", reverseReader);
                                if (!NoteDict.ContainsKey("AntA"))
                                {
                                    NoteDict.Add("AntA", "内(外)发光-品质：消除锯齿标记");
                                }
                                break;
                            case "glwS":
                                glwS = new EnumEx("glwS", reverseReader);
                                if (!NoteDict.ContainsKey("glwS"))
                                {
                                    NoteDict.Add("glwS", "内(外)发光-图素：光源类型标记");
                                }
                                break;
                            case "TrnS":
                                TrnS = new ShapeEx("TrnS", reverseReader);
                                if (!NoteDict.ContainsKey("TrnS"))
                                {
                                    NoteDict.Add("TrnS", "内(外)发光-品质：等高线");
                                }
                                break;
                            case "Inpr":
                                Inpr = new UnitEx("Inpr", reverseReader);
                                if (!NoteDict.ContainsKey("Inpr"))
                                {
                                    NoteDict.Add("Inpr", "内(外)发光-品质：范围");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }

            }
            /// <summary>
            /// Descriptor form of the ebbl effect, with the largest key set of the sub-effects;
            /// only keys with a case are kept.
            /// </summary>
            public class BevelEmbossEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private BoolEx _antialiasGloss = null;

                private BoolEx _useShape = null;

                private BoolEx _useTexture = null;

                private UnitEx _textureDepth = null;

                private DirectionEx _phase = null;

                private BoolEx _enab = null;

                private EnumEx _hglM = null;

                private ColorEx _hglC = null;

                private UnitEx _hglO = null;

                private EnumEx _sdwM = null;

                private ColorEx _sdwC = null;

                private UnitEx _sdwO = null;

                private EnumEx _bvlT = null;

                private EnumEx _bvlS = null;

                private BoolEx _uglg = null;

                private UnitEx _lagl = null;

                private UnitEx _Lald = null;

                private UnitEx _srgR = null;

                private UnitEx _blur = null;

                private EnumEx _bvlD = null;

                private ShapeEx _TrnS = null;

                private UnitEx _Sftn = null;

                private ShapeEx _MpgS = null;

                private BoolEx _AntA = null;

                private UnitEx _Inpr = null;

                private BoolEx _InvT = null;

                private BoolEx _Algn = null;

                private UnitEx _Scl = null;

                private PatternEx _Ptrn = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public BoolEx antialiasGloss
                {
                    get { return _antialiasGloss; }
                    set { _antialiasGloss = value; }
                }

                public BoolEx useShape
                {
                    get { return _useShape; }
                    set { _useShape = value; }
                }

                public BoolEx useTexture
                {
                    get { return _useTexture; }
                    set { _useTexture = value; }
                }

                public UnitEx textureDepth
                {
                    get { return _textureDepth; }
                    set { _textureDepth = value; }
                }

                public DirectionEx phase
                {
                    get { return _phase; }
                    set { _phase = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx hglM
                {
                    get { return _hglM; }
                    set { _hglM = value; }
                }

                public ColorEx hglC
                {
                    get { return _hglC; }
                    set { _hglC = value; }
                }

                public UnitEx hglO
                {
                    get { return _hglO; }
                    set { _hglO = value; }
                }

                public EnumEx sdwM
                {
                    get { return _sdwM; }
                    set { _sdwM = value; }
                }

                public ColorEx sdwC
                {
                    get { return _sdwC; }
                    set { _sdwC = value; }
                }

                public UnitEx sdwO
                {
                    get { return _sdwO; }
                    set { _sdwO = value; }
                }

                public EnumEx bvlT
                {
                    get { return _bvlT; }
                    set { _bvlT = value; }
                }

                public EnumEx bvlS
                {
                    get { return _bvlS; }
                    set { _bvlS = value; }
                }

                public BoolEx uglg
                {
                    get { return _uglg; }
                    set { _uglg = value; }
                }

                public UnitEx lagl
                {
                    get { return _lagl; }
                    set { _lagl = value; }
                }

                public UnitEx Lald
                {
                    get { return _Lald; }
                    set { _Lald = value; }
                }

                public UnitEx srgR
                {
                    get { return _srgR; }
                    set { _srgR = value; }
                }

                public UnitEx blur
                {
                    get { return _blur; }
                    set { _blur = value; }
                }

                public EnumEx bvlD
                {
                    get { return _bvlD; }
                    set { _bvlD = value; }
                }

                public ShapeEx TrnS
                {
                    get { return _TrnS; }
                    set { _TrnS = value; }
                }

                public UnitEx Sftn
                {
                    get { return _Sftn; }
                    set { _Sftn = value; }
                }

                public ShapeEx MpgS
                {
                    get { return _MpgS; }
                    set { _MpgS = value; }
                }

                public BoolEx AntA
                {
                    get { return _AntA; }
                    set { _AntA = value; }
                }

                public UnitEx Inpr
                {
                    get { return _Inpr; }
                    set { _Inpr = value; }
                }

                public BoolEx InvT
                {
                    get { return _InvT; }
                    set { _InvT = value; }
                }

                public BoolEx Algn
                {
                    get { return _Algn; }
                    set { _Algn = value; }
                }

                public UnitEx Scl
                {
                    get { return _Scl; }
                    set { _Scl = value; }
                }

                public PatternEx Ptrn
                {
                    get { return _Ptrn; }
                    set { _Ptrn = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                /// <summary>
                /// id is "ebbl", copied from EffectExID.
                /// </summary>
                internal BevelEmbossEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "antialiasGloss":
                                antialiasGloss = new BoolEx("antialiasGloss", reverseReader);
                                if (!NoteDict.ContainsKey("antialiasGloss"))
                                {
                                    NoteDict.Add("antialiasGloss", "斜面和浮雕-阴影：光泽等高线消除锯齿标记");
                                }
                                break;
                            case "useShape":
                                useShape = new BoolEx("useShape", reverseReader);
                                if (!NoteDict.ContainsKey("useShape"))
                                {
                                    NoteDict.Add("useShape", "斜面和浮雕-等高线：等高线启用标记");
                                }
                                break;
                            case "useTexture":
                                useTexture = new BoolEx("useTexture", reverseReader);
                                if (!NoteDict.ContainsKey("useTexture"))
                                {
                                    NoteDict.Add("useTexture", "斜面和浮雕-纹理：纹理启用标记");
                                }
                                break;
                            case "textureDepth":
                                textureDepth = new UnitEx("textureDepth", reverseReader);
                                if (!NoteDict.ContainsKey("textureDepth"))
                                {
                                    NoteDict.Add("textureDepth", "斜面和浮雕-纹理：深度");
                                }
                                break;
                            // phase is read as a DirectionEx, the class that GradOverlayEx and
                            // StrokeEx also use for Ofst.
                            case "phase":
                                phase = new DirectionEx("phase", reverseReader);
                                if (!NoteDict.ContainsKey("phase"))
                                {
                                    NoteDict.Add("phase", "斜面和浮雕-纹理：方向");
                                }
                                break;
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "斜面和浮雕-启用效果标记");
                                }
                                break;
                            case "hglM":
                                hglM = new EnumEx("hglM", reverseReader);
                                if (!NoteDict.ContainsKey("hglM"))
                                {
                                    NoteDict.Add("hglM", "斜面和浮雕-阴影：高光模式");
                                }
                                break;
                            case "hglC":
                                hglC = new ColorEx("hglC", reverseReader);
                                if (!NoteDict.ContainsKey("hglC"))
                                {
                                    NoteDict.Add("hglC", "斜面和浮雕-阴影：高光颜色");
                                }
                                break;
                            case "hglO":
                                hglO = new UnitEx("hglO", reverseReader);
                                if (!NoteDict.ContainsKey("hglO"))
                                {
                                    NoteDict.Add("hglO", "斜面和浮雕-阴影：高光不透明度");
                                }
                                break;
                            case "sdwM":
                                sdwM = new EnumEx("sdwM", reverseReader);
                                if (!NoteDict.ContainsKey("sdwM"))
                                {
                                    NoteDict.Add("sdwM", "斜面和浮雕-阴影：阴影模式");
                                }
                                break;
                            case "sdwC":
                                sdwC = new ColorEx("sdwC", reverseReader);
                                if (!NoteDict.ContainsKey("sdwC"))
                                {
                                    NoteDict.Add("sdwC", "斜面和浮雕-阴影：阴影颜色");
                                }
                                break;
                            case "sdwO":
                                sdwO = new UnitEx("sdwO", reverseReader);
                                if (!NoteDict.ContainsKey("sdwO"))
                                {
                                    NoteDict.Add("sdwO", "斜面和浮雕-阴影：阴影不透色度");
                                }
                                break;
                            case "bvlT":
                                bvlT = new EnumEx("bvlT", reverseReader);
                                if (!NoteDict.ContainsKey("bvlT"))
                                {
                                    NoteDict.Add("bvlT", "斜面和浮雕-结构：斜面方法");
                                }
                                break;
                            case "bvlS":
                                bvlS = new EnumEx("bvlS", reverseReader);
                                if (!NoteDict.ContainsKey("bvlS"))
                                {
                                    NoteDict.Add("bvlS", "斜面和浮雕-结构：斜面和浮雕效果样式");
                                }
                                break;
                            case "uglg":
                                uglg = new BoolEx("uglg", reverseReader);
                                if (!NoteDict.ContainsKey("uglg"))
                                {
                                    NoteDict.Add("uglg", "斜面和浮雕-阴影：使用全局光标记");
                                }
                                break;
                            case "lagl":
                                lagl = new UnitEx("lagl", reverseReader);
                                if (!NoteDict.ContainsKey("lagl"))
                                {
                                    NoteDict.Add("lagl", "斜面和浮雕-阴影：光源角度");
                                }
                                break;
                            case "Lald":
                                Lald = new UnitEx("Lald", reverseReader);
                                if (!NoteDict.ContainsKey("Lald"))
                                {
                                    NoteDict.Add("Lald", "斜面和浮雕-阴影：光源高度");
                                }
                                break;
                            case "srgR":
                                srgR = new UnitEx("srgR", reverseReader);
                                if (!NoteDict.ContainsKey("srgR"))
                                {
                                    NoteDict.Add("srgR", "斜面和浮雕-结构：深度");
                                }
                                break;
                            case "blur":
                                blur = new UnitEx("blur", reverseReader);
                                if (!NoteDict.ContainsKey("blur"))
                                {
                                    NoteDict.Add("blur", "斜面和浮雕-结构：斜面大小");
                                }
                                break;
                            case "bvlD":
                                bvlD = new EnumEx("bvlD", reverseReader);
                                if (!NoteDict.ContainsKey("bvlD"))
                                {
                                    NoteDict.Add("bvlD", "斜面和浮雕-结构：方向");
                                }
                                break;
                            case "TrnS":
                                TrnS = new ShapeEx("TrnS", reverseReader);
                                if (!NoteDict.ContainsKey("TrnS"))
                                {
                                    NoteDict.Add("TrnS", "斜面和浮雕-阴影：光泽等高线");
                                }
                                break;
                            case "Sftn":
                                Sftn = new UnitEx("Sftn", reverseReader);
                                if (!NoteDict.ContainsKey("Sftn"))
                                {
                                    NoteDict.Add("Sftn", "斜面和浮雕-结构：斜面柔和度");
                                }
                                break;
                            case "MpgS":
                                MpgS = new ShapeEx("MpgS", reverseReader);
                                if (!NoteDict.ContainsKey("MpgS"))
                                {
                                    NoteDict.Add("MpgS", "斜面和浮雕-等高线：等高线");
                                }
                                break;
                            case "AntA":
                                AntA = new BoolEx("AntA", reverseReader);
                                if (!NoteDict.ContainsKey("AntA"))
                                {
                                    NoteDict.Add("AntA", "斜面和浮雕-等高线：消除锯齿标记");
                                }
                                break;
                            case "Inpr":
                                Inpr = new UnitEx("Inpr", reverseReader);
                                if (!NoteDict.ContainsKey("Inpr"))
                                {
                                    NoteDict.Add("Inpr", "斜面和浮雕-等高线：范围");
                                }
                                break;
                            case "InvT":
                                InvT = new BoolEx("InvT", reverseReader);
                                if (!NoteDict.ContainsKey("InvT"))
                                {
                                    NoteDict.Add("InvT", "斜面和浮雕-纹理：反相标记");
                                }
                                break;
                            case "Algn":
                                Algn = new BoolEx("Algn", reverseReader);
                                if (!NoteDict.ContainsKey("Algn"))
                                {
                                    NoteDict.Add("Algn", "斜面和浮雕-纹理：与图层链接标记");
                                }
                                break;
                            // The key is matched with its trailing space, while the NoteDict key
                            // "Scl" is trimmed.
                            case "Scl ":
                                Scl = new UnitEx("Scl ", reverseReader);
                                if (!NoteDict.ContainsKey("Scl"))
                                {
                                    NoteDict.Add("Scl", "斜面和浮雕-纹理：缩放");
                                }
                                break;
                            // Ptrn is a nested pattern object read by PatternEx.
                            case "Ptrn":
                                Ptrn = new PatternEx("Ptrn", reverseReader);
                                if (!NoteDict.ContainsKey("Ptrn"))
                                {
                                    NoteDict.Add("Ptrn", "斜面和浮雕-纹理：图案信息");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Descriptor form of the ChFX effect, with the same property-and-label pattern.
            /// </summary>
            public class GlossEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private BoolEx _enab = null;

                private EnumEx _Md = null;

                private ColorEx _Clr = null;

                private BoolEx _AntA = null;

                private BoolEx _Invr = null;

                private UnitEx _Opct = null;

                private UnitEx _lagl = null;

                private UnitEx _Dstn = null;

                private UnitEx _blur = null;

                private ShapeEx _MpgS = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public ColorEx Clr
                {
                    get { return _Clr; }
                    set { _Clr = value; }
                }

                public BoolEx AntA
                {
                    get { return _AntA; }
                    set { _AntA = value; }
                }

                public BoolEx Invr
                {
                    get { return _Invr; }
                    set { _Invr = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public UnitEx lagl
                {
                    get { return _lagl; }
                    set { _lagl = value; }
                }

                public UnitEx Dstn
                {
                    get { return _Dstn; }
                    set { _Dstn = value; }
                }

                public UnitEx blur
                {
                    get { return _blur; }
                    set { _blur = value; }
                }

                public ShapeEx MpgS
                {
                    get { return _MpgS; }
                    set { _MpgS = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                /// <summary>
                /// id is "ChFX", copied from EffectExID.
                /// </summary>
                internal GlossEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "光泽-启用效果标记");
                                }
                                break;
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "光泽-结构：光泽效果样式");
                                }
                                break;
                            case "Clr ":
                                Clr = new ColorEx("Clr ", reverseReader);
                                if (!NoteDict.ContainsKey("Clr"))
                                {
                                    NoteDict.Add("Clr", "光泽-结构：颜色");
                                }
                                break;
                            case "AntA":
                                AntA = new BoolEx("AntA", reverseReader);
                                if (!NoteDict.ContainsKey("AntA"))
                                {
                                    NoteDict.Add("AntA", "光泽-结构：消除锯齿标记");
                                }
                                break;
                            case "Invr":
                                Invr = new BoolEx("Invr", reverseReader);
                                if (!NoteDict.ContainsKey("Invr"))
                                {
                                    NoteDict.Add("Invr", "光泽-结构：反相标记");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "光泽-结构：不透明度");
                                }
                                break;
                            case "lagl":
                                lagl = new UnitEx("lagl", reverseReader);
                                if (!NoteDict.ContainsKey("lagl"))
                                {
                                    NoteDict.Add("lagl", "光泽-结构：光源角度");
                                }
                                break;
                            case "Dstn":
                                Dstn = new UnitEx("Dstn", reverseReader);
                                if (!NoteDict.ContainsKey("Dstn"))
                                {
                                    NoteDict.Add("Dstn", "光泽-结构：位移距离");
                                }
                                break;
                            case "blur":
                                blur = new UnitEx("blur", reverseReader);
                                if (!NoteDict.ContainsKey("blur"))
                                {
                                    NoteDict.Add("blur", "光泽-结构：大小");
                                }
                                break;
                            case "MpgS":
                                MpgS = new ShapeEx("MpgS", reverseReader);
                                if (!NoteDict.ContainsKey("MpgS"))
                                {
                                    NoteDict.Add("MpgS", "光泽-结构：等高线");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Descriptor form of the SoFi effect, keeping enab, Md, Opct and Clr.
            /// </summary>
            public class ColorOverlayEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private BoolEx _enab = null;

                private EnumEx _Md = null;

                private UnitEx _Opct = null;

                private ColorEx _Clr = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public ColorEx Clr
                {
                    get { return _Clr; }
                    set { _Clr = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                internal ColorOverlayEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "颜色叠加-启用效果标记");
                                }
                                break;
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "颜色叠加-颜色：颜色叠加效果样式");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "颜色叠加-颜色：不透明度");
                                }
                                break;
                            case "Clr ":
                                Clr = new ColorEx("Clr ", reverseReader);
                                if (!NoteDict.ContainsKey("Clr"))
                                {
                                    NoteDict.Add("Clr", "颜色叠加-颜色：发光颜色");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Descriptor form of the GrFl effect; Grad holds the nested gradient and Ofst a
            /// DirectionEx.
            /// </summary>
            public class GradOverlayEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private BoolEx _enab = null;

                private EnumEx _Md = null;

                private UnitEx _Opct = null;

                private PatternEx _Ptrn = null;

                private GradColorEx _Grad = null;

                private UnitEx _Angl = null;

                private EnumEx _Type = null;

                private BoolEx _Rvrs = null;

                private BoolEx _Algn = null;

                private UnitEx _Scl = null;

                private DirectionEx _Ofst = null;

                private BoolEx _Dthr = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public PatternEx Ptrn
                {
                    get { return _Ptrn; }
                    set { _Ptrn = value; }
                }

                public GradColorEx Grad
                {
                    get { return _Grad; }
                    set { _Grad = value; }
                }

                public UnitEx Angl
                {
                    get { return _Angl; }
                    set { _Angl = value; }
                }

                public EnumEx Type
                {
                    get { return _Type; }
                    set { _Type = value; }
                }

                public BoolEx Rvrs
                {
                    get { return _Rvrs; }
                    set { _Rvrs = value; }
                }

                public BoolEx Algn
                {
                    get { return _Algn; }
                    set { _Algn = value; }
                }

                public UnitEx Scl
                {
                    get { return _Scl; }
                    set { _Scl = value; }
                }

                public DirectionEx Ofst
                {
                    get { return _Ofst; }
                    set { _Ofst = value; }
                }

                public BoolEx Dthr
                {
                    get { return _Dthr; }
                    set { _Dthr = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                /// <summary>
                /// id is "GrFl", copied from EffectExID. A repeated Grad key replaces the object
                /// while the first label stays.
                /// </summary>
                internal GradOverlayEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "渐变叠加-启用效果标记");
                                }
                                break;
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "渐变叠加-渐变：渐变叠加效果样式");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "渐变叠加-渐变：不透明度");
                                }
                                break;
                            case "Grad":
                                Grad = new GradColorEx("Grad", reverseReader);
                                if (!NoteDict.ContainsKey("Grad"))
                                {
                                    NoteDict.Add("Grad", "渐变叠加-渐变：渐变信息");
                                }
                                break;
                            case "Angl":
                                Angl = new UnitEx("Angl", reverseReader);
                                if (!NoteDict.ContainsKey("Angl"))
                                {
                                    NoteDict.Add("Angl", "渐变叠加-渐变：渐变角度");
                                }
                                break;
                            case "Type":
                                Type = new EnumEx("Type", reverseReader);
                                if (!NoteDict.ContainsKey("Type"))
                                {
                                    NoteDict.Add("Type", "渐变叠加-渐变：渐变样式");
                                }
                                break;
                            case "Rvrs":
                                Rvrs = new BoolEx("Rvrs", reverseReader);
                                if (!NoteDict.ContainsKey("Rvrs"))
                                {
                                    NoteDict.Add("Rvrs", "渐变叠加-渐变：反相标记");
                                }
                                break;
                            case "Algn":
                                Algn = new BoolEx("Algn", reverseReader);
                                if (!NoteDict.ContainsKey("Algn"))
                                {
                                    NoteDict.Add("Algn", "渐变叠加-渐变：与图层对齐标记");
                                }
                                break;
                            case "Scl ":
                                Scl = new UnitEx("Scl ", reverseReader);
                                if (!NoteDict.ContainsKey("Scl"))
                                {
                                    NoteDict.Add("Scl", "渐变叠加-渐变：渐变大小（缩放）");
                                }
                                break;
                            case "Ofst":
                                Ofst = new DirectionEx("Ofst", reverseReader);
                                if (!NoteDict.ContainsKey("Ofst"))
                                {
                                    NoteDict.Add("Ofst", "渐变叠加-渐变：方向");
                                }
                                break;
                            case "Ptrn":
                                Ptrn = new PatternEx("Ptrn", reverseReader);
                                if (!NoteDict.ContainsKey("Ptrn"))
                                {
                                    NoteDict.Add("Ptrn", "渐变叠加-纹理：图案信息");
                                }
                                break;
                            case "Dthr":
                                Dthr = new BoolEx("Dthr", reverseReader);
                                if (!NoteDict.ContainsKey("Dthr"))
                                {
                                    NoteDict.Add("Dthr", "渐变叠加-未知");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Descriptor form of the patternFill effect.
            /// </summary>
            public class PatternOverlayEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private DirectionEx _phase = null;

                private BoolEx _enab = null;

                private EnumEx _Md = null;

                private UnitEx _Opct = null;

                private PatternEx _Ptrn = null;

                private UnitEx _Scl = null;

                private BoolEx _Algn = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public DirectionEx phase
                {
                    get { return _phase; }
                    set { _phase = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public PatternEx Ptrn
                {
                    get { return _Ptrn; }
                    set { _Ptrn = value; }
                }

                public UnitEx Scl
                {
                    get { return _Scl; }
                    set { _Scl = value; }
                }

                public BoolEx Algn
                {
                    get { return _Algn; }
                    set { _Algn = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                internal PatternOverlayEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "phase":
                                phase = new DirectionEx("phase", reverseReader);
                                if (!NoteDict.ContainsKey("phase"))
                                {
                                    NoteDict.Add("phase", "图案叠加-图案：方向");
                                }
                                break;
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "图案叠加-图案：启用效果标记");
                                }
                                break;
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "图案叠加-图案：图案叠加效果样式");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "图案叠加-图案：不透明度");
                                }
                                break;
                            case "Ptrn":
                                Ptrn = new PatternEx("Ptrn", reverseReader);
                                if (!NoteDict.ContainsKey("Ptrn"))
                                {
                                    NoteDict.Add("Ptrn", "图案叠加-图案：图案信息");
                                }
                                break;
                            case "Scl ":
                                Scl = new UnitEx("Scl ", reverseReader);
                                if (!NoteDict.ContainsKey("Scl"))
                                {
                                    NoteDict.Add("Scl", "图案叠加-图案：图案大小（缩放）");
                                }
                                break;
                            case "Algn":
                                Algn = new BoolEx("Algn", reverseReader);
                                if (!NoteDict.ContainsKey("Algn"))
                                {
                                    NoteDict.Add("Algn", "图案叠加-图案：与图层链接标记");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }
            /// <summary>
            /// Descriptor form of the FrFX effect. It keeps Clr, Grad and Ptrn side by side, each
            /// set only if present, so several can be non-null at once.
            /// </summary>
            public class StrokeEx
            {
                private string _id = string.Empty;

                private string _type = string.Empty;

                private string _name = string.Empty;

                private string _classID = string.Empty;

                private int _count = 0;

                private DirectionEx _phase = null;

                private BoolEx _enab = null;

                private EnumEx _Styl = null;

                private EnumEx _PntT = null;

                private EnumEx _Md = null;

                private UnitEx _Opct = null;

                private UnitEx _Sz = null;

                private ColorEx _Clr = null;

                private GradColorEx _Grad = null;

                private UnitEx _Angl = null;

                private EnumEx _Type = null;

                private BoolEx _Rvrs = null;

                private UnitEx _Scl = null;

                private BoolEx _Algn = null;

                private DirectionEx _Ofst = null;

                private PatternEx _Ptrn = null;

                private BoolEx _Lnkd = null;

                public string id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public string type
                {
                    get { return _type; }
                    set { _type = value; }
                }

                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                public string classID
                {
                    get { return _classID; }
                    set { _classID = value; }
                }

                public int count
                {
                    get { return _count; }
                    set { _count = value; }
                }

                public DirectionEx phase
                {
                    get { return _phase; }
                    set { _phase = value; }
                }

                public BoolEx enab
                {
                    get { return _enab; }
                    set { _enab = value; }
                }

                public EnumEx Styl
                {
                    get { return _Styl; }
                    set { _Styl = value; }
                }

                public EnumEx PntT
                {
                    get { return _PntT; }
                    set { _PntT = value; }
                }

                public EnumEx Md
                {
                    get { return _Md; }
                    set { _Md = value; }
                }

                public UnitEx Opct
                {
                    get { return _Opct; }
                    set { _Opct = value; }
                }

                public UnitEx Sz
                {
                    get { return _Sz; }
                    set { _Sz = value; }
                }

                public ColorEx Clr
                {
                    get { return _Clr; }
                    set { _Clr = value; }
                }

                public GradColorEx Grad
                {
                    get { return _Grad; }
                    set { _Grad = value; }
                }

                public UnitEx Angl
                {
                    get { return _Angl; }
                    set { _Angl = value; }
                }

                public EnumEx Type
                {
                    get { return _Type; }
                    set { _Type = value; }
                }

                public BoolEx Rvrs
                {
                    get { return _Rvrs; }
                    set { _Rvrs = value; }
                }

                public UnitEx Scl
                {
                    get { return _Scl; }
                    set { _Scl = value; }
                }

                public BoolEx Algn
                {
                    get { return _Algn; }
                    set { _Algn = value; }
                }

                public DirectionEx Ofst
                {
                    get { return _Ofst; }
                    set { _Ofst = value; }
                }

                public PatternEx Ptrn
                {
                    get { return _Ptrn; }
                    set { _Ptrn = value; }
                }

                public BoolEx Lnkd
                {
                    get { return _Lnkd; }
                    set { _Lnkd = value; }
                }

                public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
                /// <summary>
                /// id is "FrFX", copied from EffectExID.
                /// </summary>
                internal StrokeEx(BinaryReverseReader reverseReader, EffectEx effectex)
                {
                    this.id = effectex.EffectExID;
                    this.type = new string(reverseReader.ReadChars(4));
                    this.name = reverseReader.ReadUnicodeString();
                    this.classID = reverseReader.ReadID();
                    this.count = reverseReader.ReadInt32();
                    string key = string.Empty;
                    for (int i = 0; i < count; i++)
                    {
                        key = reverseReader.ReadID();
                        switch (key)
                        {
                            case "phase":
                                phase = new DirectionEx("phase", reverseReader);
                                if (!NoteDict.ContainsKey("phase"))
                                {
                                    NoteDict.Add("phase", "描边-颜色类型-图案：方向");
                                }
                                break;
                            case "enab":
                                enab = new BoolEx("enab", reverseReader);
                                if (!NoteDict.ContainsKey("enab"))
                                {
                                    NoteDict.Add("enab", "描边-启用效果标记");
                                }
                                break;
                            case "Styl":
                                Styl = new EnumEx("Styl", reverseReader);
                                if (!NoteDict.ContainsKey("Styl"))
                                {
                                    NoteDict.Add("Styl", "描边-结构：位置");
                                }
                                break;
                            case "PntT":
                                PntT = new EnumEx("PntT", reverseReader);
                                if (!NoteDict.ContainsKey("PntT"))
                                {
                                    NoteDict.Add("PntT", "描边-结构：颜色类型");
                                }
                                break;
                            case "Md  ":
                                Md = new EnumEx("Md  ", reverseReader);
                                if (!NoteDict.ContainsKey("Md"))
                                {
                                    NoteDict.Add("Md", "描边-结构：描边效果样式");
                                }
                                break;
                            case "Opct":
                                Opct = new UnitEx("Opct", reverseReader);
                                if (!NoteDict.ContainsKey("Opct"))
                                {
                                    NoteDict.Add("Opct", "描边-结构：不透明度");
                                }
                                break;
                            case "Sz  ":
                                Sz = new UnitEx("Sz  ", reverseReader);
                                if (!NoteDict.ContainsKey("Sz"))
                                {
                                    NoteDict.Add("Sz", "描边-结构：描边宽度（大小）");
                                }
                                break;
                            case "Clr ":
                                Clr = new ColorEx("Clr ", reverseReader);
                                if (!NoteDict.ContainsKey("Clr"))
                                {
                                    NoteDict.Add("Clr", "描边-颜色类型-颜色：颜色");
                                }
                                break;
                            case "Grad":
                                Grad = new GradColorEx("Grad", reverseReader);
                                if (!NoteDict.ContainsKey("Grad"))
                                {
                                    NoteDict.Add("Grad", "描边-颜色类型-渐变：渐变信息");
                                }
                                break;
                            case "Angl":
                                Angl = new UnitEx("Angl", reverseReader);
                                if (!NoteDict.ContainsKey("Angl"))
                                {
                                    NoteDict.Add("Angl", "描边-颜色类型-渐变：渐变角度");
                                }
                                break;
                            case "Type":
                                Type = new EnumEx("Type", reverseReader);
                                if (!NoteDict.ContainsKey("Type"))
                                {
                                    NoteDict.Add("Type", "描边-颜色类型-渐变：渐变样式");
                                }
                                break;
                            case "Rvrs":
                                Rvrs = new BoolEx("Rvrs", reverseReader);
                                if (!NoteDict.ContainsKey("Rvrs"))
                                {
                                    NoteDict.Add("Rvrs", "描边-颜色类型-渐变：反相标记");
                                }
                                break;
                            case "Scl ":
                                Scl = new UnitEx("Scl ", reverseReader);
                                if (!NoteDict.ContainsKey("Scl"))
                                {
                                    NoteDict.Add("Scl", "描边-颜色类型-渐变：渐变大小（缩放）");
                                }
                                break;
                            case "Algn":
                                Algn = new BoolEx("Algn", reverseReader);
                                if (!NoteDict.ContainsKey("Algn"))
                                {
                                    NoteDict.Add("Algn", "描边-颜色类型-渐变：与图层对齐标记");
                                }
                                break;
                            case "Ofst":
                                Ofst = new DirectionEx("Ofst", reverseReader);
                                if (!NoteDict.ContainsKey("Ofst"))
                                {
                                    NoteDict.Add("Ofst", "描边-颜色类型-渐变：方向");
                                }
                                break;
                            case "Ptrn":
                                Ptrn = new PatternEx("Ptrn", reverseReader);
                                if (!NoteDict.ContainsKey("Ptrn"))
                                {
                                    NoteDict.Add("Ptrn", "描边-颜色类型-渐变：图案信息");
                                }
                                break;
                            case "Lnkd":
                                Lnkd = new BoolEx("Lnkd", reverseReader);
                                if (!NoteDict.ContainsKey("Lnkd"))
                                {
                                    NoteDict.Add("Lnkd", "描边-颜色类型-渐变：与图层链接标记");
                                }
                                break;
                            default:
                                Descriptor.SkipValue(reverseReader);
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The layer mask record and the decoded pixels of channel -2. An empty Rect stands for "no
        /// mask" on both load and save.
        /// </summary>
        public class Mask
        {
            #region Individual flag bits

            /// <summary>
            /// Masks 1, 2 and 4 select bits 0 to 2 of the mask flag byte.
            /// </summary>
            private static readonly int PositionIsRelativeBit = BitVector32.CreateMask();
            private static readonly int DisabledBit = BitVector32.CreateMask(PositionIsRelativeBit);
            private static readonly int _invertOnBlendBit = BitVector32.CreateMask(DisabledBit);

            #endregion
            /// <summary>
            /// Whole mask flag byte. Save writes Data back as one byte, so bits without properties
            /// are kept as read.
            /// </summary>
            private BitVector32 _flags;
            #region Properties

            public Layer Layer
            {
                get;
                private set;
            }

            /// <summary>
            /// Mask rectangle, read with the same top, left, bottom, right rule as the layer's;
            /// Rectangle.Empty stands for no mask.
            /// </summary>
            public Rectangle Rect
            {
                get;
                private set;
            }

            /// <summary>
            /// Byte read right after the rectangle and written back unchanged.
            /// </summary>
            public Byte DefaultColor
            {
                get;
                private set;
            }

            /// <summary>
            /// Bits 0, 1 and 2 are read through these three properties; the other five bits stay in
            /// _flags untouched.
            /// </summary>
            public bool PositionIsRelative
            {
                get { return _flags[PositionIsRelativeBit]; }
                private set { _flags[PositionIsRelativeBit] = value; }
            }

            public bool Disabled
            {
                get { return _flags[DisabledBit]; }
                private set { _flags[DisabledBit] = value; }
            }

            public bool InvertOnBlendBit
            {
                get { return _flags[_invertOnBlendBit]; }
                private set { _flags[_invertOnBlendBit] = value; }
            }
            #endregion


            #region Constructors and Destructor

            /// <summary>
            /// Creates an empty mask and sets it as layer.MaskData, replacing any earlier mask.
            /// </summary>
            internal Mask(Layer layer)
            {
                Layer = layer;
                Layer.MaskData = this;
            }

            /// <summary>
            /// Reads the mask record from the extra data. The UInt32 size counts the bytes after
            /// the size field itself.
            /// </summary>
            internal Mask(BinaryReverseReader reader, Layer layer)
            {
                Layer = layer;
                uint maskSize = reader.ReadUInt32();
                // A zero size means no mask. Rect stays empty, so Save writes a zero length and
                // LoadPixelData reads nothing.
                if (maskSize <= 0)
                {
                    return;
                }

                // Remembered so that the reader can move to the end of the block whatever the
                // branches below consume.
                long streamPosAfterHeader = reader.BaseStream.Position;

                var tempRect = new Rectangle();
                // The rectangle is read like the layer's: top, left, bottom, right, with height
                // and width found by subtraction.
                tempRect.Y = reader.ReadInt32();
                tempRect.X = reader.ReadInt32();
                tempRect.Height = reader.ReadInt32() - tempRect.Y;
                tempRect.Width = reader.ReadInt32() - tempRect.X;
                Rect = tempRect;

                DefaultColor = reader.ReadByte();

                byte flags = reader.ReadByte();
                _flags = new BitVector32(flags);
                if (maskSize == 36)
                {
                    var parameters = new BitVector32(reader.ReadByte());
                    reader.ReadByte();
                    tempRect = new Rectangle();
                    tempRect.Y = reader.ReadInt32();
                    tempRect.X = reader.ReadInt32();
                    tempRect.Height = reader.ReadInt32() - Rect.Y;
                    tempRect.Width = reader.ReadInt32() - Rect.X;
                }

                // Skips any bytes of the block not read above. Example: header end at 500 and size
                // 20 move the reader to 520.
                reader.BaseStream.Position = streamPosAfterHeader + maskSize;
            }
            #endregion


            /// <summary>
            /// A non-empty mask is written as the rectangle, DefaultColor, the flag byte and an
            /// Int32 zero, inside a LengthWriter scope that closes when the using block ends.
            /// </summary>
            public void Save(BinaryReverseWriter writer)
            {
                // An empty Rect writes only a zero length, which the reader treats as no mask.
                if (Rect.IsEmpty)
                {
                    writer.Write((UInt32)0);
                    return;
                }
                using (var lengthwriter = new LengthWriter(writer))
                {
                    writer.Write(Rect.Top);
                    writer.Write(Rect.Left);
                    writer.Write(Rect.Bottom);
                    writer.Write(Rect.Right);
                    writer.Write(DefaultColor);
                    writer.Write((Byte)_flags.Data);
                    writer.Write((Int32)0);
                }
            }

            /// <summary>
            /// Copy of channel -2's decoded pixels, set by LoadPixelData; null until then.
            /// </summary>
            public byte[] ImageData { get; set; }
            #region ImageData

            /// <summary>
            /// The reader must stand at channel -2's stored bytes. When Rect is empty or channel -2
            /// is absent the method returns without reading, so the reader does not move.
            /// </summary>
            internal void LoadPixelData(BinaryReverseReader reader)
            {
                if (Rect.IsEmpty)
                {
                    return;
                }

                // Mask pixels come from channel -2. A layer without that channel has no mask
                // image.
                if (!Layer.SortedChannels.ContainsKey(-2))
                {
                    return;
                }
                var channel = Layer.SortedChannels[-2];
                // The bytes are stored on the channel itself, so channel.DataReader reads them and
                // the channel keeps both Data and ImageData afterwards.
                channel.Data = reader.ReadBytes(CheckLength(reader, channel.Length));
                using (var data_reader = channel.DataReader)
                {
                    channel.ImageCompression = (ImageCompression)
                                              data_reader.ReadInt16();
                    // Same bytes-per-row rule as Channel.LoadPixelData, but sized from the mask
                    // rectangle, not the layer rectangle.
                    int N = 0;
                    switch (this.Layer.PsdFile.Depth)
                    {
                        case 1: N = Rect.Width; break;
                        case 8: N = Rect.Width; break;
                        case 16: N = Rect.Width * 2; break;
                    }
                    channel.ImageData = new byte[GetImageSize(Rect.Height, N)];
                    for (int i = 0; i < channel.ImageData.Length; i++)
                        channel.ImageData[i] = 0xab;

                    ImageData = (byte[])channel.ImageData.Clone();
                    switch (channel.ImageCompression)
                    {
                        case
                           ImageCompression.Raw:
                            data_reader.Read(channel.ImageData, 0, channel.ImageData.Length);
                            break;
                        case
                           ImageCompression.Rle:
                            int[] lineLengths = new int[Rect.Height];
                            for (int i = 0; i < lineLengths.Length; i++)
                            {
                                lineLengths[i] = data_reader.ReadInt16();
                            }
                            for (int row = 0; row < Rect.Height; row++)
                            {
                                int indexInChannelImageData = row * N;
                                // Decodes row after row from one stream, as Channel.LoadPixelData
                                // does, with N taken from the mask width.
                                RleHelper.DecodedRow(data_reader.BaseStream, channel.ImageData, indexInChannelImageData, N);

                            }
                            break;
                    }
                    // Copies the decoded bytes, so ImageData and the channel's ImageData are
                    // separate arrays.
                    ImageData = (byte[])channel.ImageData.Clone();
                }
            }

            internal void SavePixelData(BinaryReverseWriter
                writer)
            {
            }
            #endregion
        }

        /// <summary>
        /// Text layer data: a text descriptor, a warp descriptor and trailing bytes, read in that
        /// order. NoteDict gives a label for each key found.
        /// </summary>
        public class TextLayer
        {
            /// <summary>
            /// First Int16 of the TySh payload, stored but not checked.
            /// </summary>
            public short Version
            {
                get;
                private set;
            }
            public int Transform
            {
                get;
                private set;
            }
            /// <summary>
            /// Int16 read after the skipped bytes, just before the text descriptor's version.
            /// </summary>
            public short TextVersion
            {
                get;
                private set;
            }
            public int DescriptorVersion
            {
                get;
                private set;
            }
            /// <summary>
            /// Int16 read between the two descriptors.
            /// </summary>
            public int WarpVersion
            {
                get;
                private set;
            }
            public string name { get; set; }
            public string classID { get; set; }

            /// <summary>
            /// Loop state shared by both descriptor passes.
            /// </summary>
            private int count { get; set; }

            private string key { get; set; }

            private string type { get; set; }

            #region Properties

            /// <summary>
            /// Set by the first pass and replaced if the warp descriptor also has a "Txt " item.
            /// </summary>
            public EffectEx.TextEx Txt { get; set; }

            public EffectEx.EnumEx textGridding { get; set; }

            public EffectEx.EnumEx Ornt { get; set; }

            public EffectEx.EnumEx AntA { get; set; }

            public EffectEx.IntEx TextIndex { get; set; }

            /// <summary>
            /// Built only from the first pass's EngineData.
            /// </summary>
            public TextStyle textStyle { get; set; }

            public EffectEx.EnumEx warpStyle { get; set; }

            public EffectEx.DoubleEx warpValue { get; set; }

            public EffectEx.DoubleEx warpPerspective { get; set; }

            public EffectEx.DoubleEx warpPerspectiveOther { get; set; }

            public EffectEx.EnumEx warpRotate { get; set; }

            private EngineData textData { get; set; }

            private EngineData warpData { get; set; }

            #endregion

            /// <summary>
            /// Labels keyed by trimmed key names. Ornt, TextIndex and EngineData add none.
            /// </summary>
            public Dictionary<string, string> NoteDict = new Dictionary<string, string>();
            /// <summary>
            /// Reads the TySh payload in one forward pass from byte 0 with no length bounds; the
            /// final 32-byte skip relies on both descriptors having been read to their exact ends.
            /// </summary>
            internal TextLayer(BinaryReverseReader reverseReader)
            {
                Version = reverseReader.ReadInt16();
                // Skips 48 bytes (six 8-byte values) that this class does not keep.
                reverseReader.ReadBytes(48);
                TextVersion = reverseReader.ReadInt16();
                DescriptorVersion = reverseReader.ReadInt32();
                name = reverseReader.ReadUnicodeString();
                classID = reverseReader.ReadID();
                count = reverseReader.ReadInt32();
                // Text descriptor keys may come in any order. "EngineData" is preceded by a
                // 4-character tag and is parsed into textStyle.
                for (int i = 0; i < count; i++)
                {
                    key = reverseReader.ReadID();
                    switch (key)
                    {
                        case "Txt ":
                            // The id passed is "TEXT", not the key; the other cases likewise pass
                            // type-like ids such as "enum" and "long".
                            Txt = new EffectEx.TextEx("TEXT", reverseReader);
                            if (!NoteDict.ContainsKey("Txt"))
                            {
                                NoteDict.Add("Txt", "文本内容");
                            }
                            break;
                        case "textGridding":
                            textGridding = new EffectEx.EnumEx("enum", reverseReader);
                            if (!NoteDict.ContainsKey("textGridding"))
                            {
                                NoteDict.Add("textGridding", "文本网络");
                            }
                            break;
                        case "Ornt":
                            Ornt = new EffectEx.EnumEx("enum", reverseReader);
                            break;
                        case "AntA":
                            AntA = new EffectEx.EnumEx("enum", reverseReader);
                            if (!NoteDict.ContainsKey("AntA"))
                            {
                                NoteDict.Add("AntA", "品质：消除锯齿的方法");
                            }
                            break;
                        case "TextIndex":
                            TextIndex = new EffectEx.IntEx("long", reverseReader);
                            break;
                        case "EngineData":
                            new string(reverseReader.ReadChars(4));
                            // EngineData reads its content from the stream, and TextStyle then
                            // walks the parsed tree. An exception from either propagates out of
                            // this constructor and out of the Layer constructor's decoding loop,
                            // which has no catch.
                            textData = new EngineData(reverseReader);
                            textStyle = new TextStyle(textData);
                            break;
                        default:
                            Descriptor.SkipValue(reverseReader);
                            break;
                    }

                }
                // The warp descriptor follows. DescriptorVersion, name and classID are overwritten
                // with its values.
                WarpVersion = reverseReader.ReadInt16();
                DescriptorVersion = reverseReader.ReadInt32();
                name = reverseReader.ReadUnicodeString();
                classID = reverseReader.ReadID();
                count = reverseReader.ReadInt32();
                // Text keys are accepted here too, but EngineData in this pass is skipped by its
                // length instead of parsed. NoteDict labels for text keys come only from the first
                // pass.
                for (int j = 0; j < count; j++)
                {
                    key = reverseReader.ReadID();
                    switch (key)
                    {
                        case "Txt ":
                            Txt = new EffectEx.TextEx("TEXT", reverseReader);
                            break;
                        case "textGridding":
                            textGridding = new EffectEx.EnumEx("enum", reverseReader);
                            break;
                        case "Ornt":
                            Ornt = new EffectEx.EnumEx("enum", reverseReader);
                            break;
                        case "AntA":
                            AntA = new EffectEx.EnumEx("enum", reverseReader);
                            break;
                        case "TextIndex":
                            TextIndex = new EffectEx.IntEx("long", reverseReader);
                            break;
                        case "EngineData":
                            new string(reverseReader.ReadChars(4));
                            // The length comes from the stream, and ReadString(length) consumes
                            // the payload without parsing it.
                            int length = reverseReader.ReadInt32();
                            reverseReader.ReadString(length);
                            break;
                        case "warpStyle":
                            warpStyle = new EffectEx.EnumEx("enum", reverseReader);
                            if (!NoteDict.ContainsKey("warpStyle"))
                            {
                                NoteDict.Add("warpStyle", "文字变形>>类型");
                            }
                            break;
                        case "warpValue":
                            warpValue = new EffectEx.DoubleEx("doub", reverseReader);
                            if (!NoteDict.ContainsKey("warpValue"))
                            {
                                NoteDict.Add("warpValue", "文字变形>>弯曲");
                            }
                            break;
                        case "warpPerspective":
                            warpPerspective = new EffectEx.DoubleEx("doub", reverseReader);
                            if (!NoteDict.ContainsKey("warpPerspective"))
                            {
                                NoteDict.Add("warpPerspective", "文字变形>>水平扭曲");
                            }
                            break;
                        case "warpPerspectiveOther":
                            warpPerspectiveOther = new EffectEx.DoubleEx("doub", reverseReader);
                            if (!NoteDict.ContainsKey("warpPerspectiveOther"))
                            {
                                NoteDict.Add("warpPerspectiveOther", "文字变形>>垂直扭曲");
                            }
                            break;
                        case "warpRotate":
                            warpRotate = new EffectEx.EnumEx("enum", reverseReader);
                            if (!NoteDict.ContainsKey("warpRotate"))
                            {
                                NoteDict.Add("warpRotate", "文字变形>>方向");
                            }
                            break;
                        default:
                            Descriptor.SkipValue(reverseReader);
                            break;
                    }

                }
                // Skips the 32 trailing bytes (four 8-byte values).
                reverseReader.ReadBytes(32);
            }
            /// <summary>
            /// Text attributes flattened into strings from the parsed engine data.
            /// </summary>
            public class TextStyle
            {
                public string Text
                {
                    get;
                    set;
                }

                public string FontName
                {
                    get;
                    set;
                }

                public string FontSize
                {
                    get;
                    set;
                }

                public string FontBold
                {
                    get;
                    set;
                }

                public string FontItalic
                {
                    get;
                    set;
                }

                public string FontColor
                {
                    get;
                    set;
                }

                public string Underline
                {
                    get;
                    set;
                }

                public string Tracking
                {
                    get;
                    set;
                }
                public string FirstLineIndent
                {
                    get;
                    set;
                }

                public string LeftIndent
                {
                    get;
                    set;
                }
                public string RightIndent
                {
                    get;
                    set;
                }
                public string SpaceBefore
                {
                    get;
                    set;
                }
                public string SpaceAfter
                {
                    get;
                    set;
                }

                /// <summary>
                /// Each per-run property joins the runs' values with ";" in run order, with no
                /// separator after the last run. Example: runs of size 12 and 24 give FontSize
                /// "12;24". A run lacking a key adds nothing, so entries line up with runs only
                /// when every run has that key. FontItalic adds "False" for a missing value and so
                /// always has one entry per run.
                /// </summary>
                internal TextStyle(EngineData data)
                {
                    // Each cast assumes the EngineDict, StyleRun and RunArray nodes have these
                    // types; a node of another type throws InvalidCastException.
                    Properties properties = (Properties)data["EngineDict"];
                    Properties properties2 = (Properties)properties["StyleRun"];
                    ArrayList runArray = (ArrayList)properties2["RunArray"];
                    // FontSet is the list that each run's Font index points into.
                    var fontSet = (ArrayList)((Properties)data["ResourceDict"])["FontSet"];

                    Properties properties3 = (Properties)properties["Editor"];
                    this.Text = properties3["Text[0]"].ToString();
                    // One pass per style run, in order. With no runs every per-run property stays
                    // null.
                    for (int i = 0; i < runArray.Count; i++)
                    {
                        Properties properties4 = (Properties)((Properties)((Properties)runArray[i])["StyleSheet"])[
                           "StyleSheetData"];
                        if (properties4.Contains("Font"))
                        {
                            // Font is an index into ResourceDict/FontSet.
                            var intxt = int.Parse(properties4["Font"].ToString());
                            // An index outside FontSet throws ArgumentOutOfRangeException from the
                            // ArrayList indexer.
                            Properties properties7 = (Properties)fontSet[intxt];
                            if (properties7.Contains("Name"))
                            {
                                // FontName starts as null, and string concatenation treats null as
                                // empty, so the first run needs no special case.
                                this.FontName = this.FontName + properties7["Name"].ToString();
                                if (i != runArray.Count - 1)
                                {
                                    this.FontName += ";";
                                }
                            }
                        }
                        if (properties4.Contains("FontSize"))
                        {
                            this.FontSize = this.FontSize + properties4["FontSize"].ToString();
                            if (i != runArray.Count - 1)
                            {
                                this.FontSize += ";";
                            }
                        }
                        if (properties4.Contains("FauxBold"))
                        {
                            this.FontBold = this.FontBold + properties4["FauxBold"].ToString();
                            if (i != runArray.Count - 1)
                            {
                                this.FontBold += ";";
                            }
                        }
                        if (properties4.Contains("FauxItalic"))
                        {
                            this.FontItalic = this.FontItalic + properties4["FauxItalic"].ToString();
                            if (i != runArray.Count - 1)
                            {
                                this.FontItalic += ";";
                            }
                        }
                        else
                        {
                            this.FontItalic = this.FontItalic + "False";
                            if (i != runArray.Count - 1)
                            {
                                this.FontItalic += ";";
                            }
                        }
                        if (properties4.Contains("Underline"))
                        {
                            this.Underline = this.Underline + properties4["Underline"].ToString();
                            if (i != runArray.Count - 1)
                            {
                                this.Underline += ";";
                            }
                        }
                        if (properties4.Contains("Tracking"))
                        {
                            this.Tracking = this.Tracking + properties4["Tracking"].ToString();
                            if (i != runArray.Count - 1)
                            {
                                this.Tracking += ";";
                            }
                        }
                        if (properties4.Contains("FillColor"))
                        {
                            Properties properties11 = (Properties)properties4["FillColor"];
                            // The four Values entries are written in stored order inside brackets,
                            // for example "[1,0.5,0,0]".
                            this.FontColor = this.FontColor + "[" + properties11["Values[0]"].ToString() + "," +
                                              properties11["Values[1]"] + "," + properties11["Values[2]"] + "," +
                                              properties11["Values[3]"] + "]";
                            if (i != runArray.Count - 1)
                            {
                                this.FontColor += ";";
                            }
                        }
                    }
                    Properties properties5 = (Properties)properties["ParagraphRun"];
                    // Only the first paragraph run is read. StartIndent and EndIndent map to
                    // LeftIndent and RightIndent.
                    Properties properties6 = (Properties)((Properties)((Properties)properties5["RunArray[0]"])[
                       "ParagraphSheet"])["Properties"];
                    // Each value is kept in its ToString form, so numbers stay as text rather than
                    // being parsed.
                    this.FirstLineIndent = properties6["FirstLineIndent"].ToString();
                    this.LeftIndent = properties6["StartIndent"].ToString();
                    this.RightIndent = properties6["EndIndent"].ToString();
                    this.SpaceBefore = properties6["SpaceBefore"].ToString();
                    this.SpaceAfter = properties6["SpaceAfter"].ToString();
                }
            }
        }
    }
}
