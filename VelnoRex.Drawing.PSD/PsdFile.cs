using System;
using System.Collections.Generic;
using System.IO;

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// A Photoshop (.psd, version 1) file: header, colour mode data, image resources, and the layer
    /// records with their channel data, arranged by their section markers into LayerTree. The
    /// merged image data at the end is not read.
    /// </summary>
    public class PsdFile
    {
        public short Version { get; private set; }

        public short Channels { get; private set; }

        public int Rows { get; private set; }

        public int Columns { get; private set; }

        /// <summary>
        /// Bits per channel: 1, 8, 16 or 32.
        /// </summary>
        public int Depth { get; private set; }

        public ColorModes ColorMode { get; private set; }

        public byte[] ColorModeData { get; private set; }

        public List<ImageResource> ImageResources { get; private set; }

        /// <summary>
        /// The resolution resource (ID 1005), or null when the file has none.
        /// </summary>
        public ResolutionInfo Resolution { get; private set; }

        /// <summary>
        /// Layer records in file order, bottom layer first.
        /// </summary>
        public List<Layer> Layers { get; private set; }

        /// <summary>
        /// True when the layer count was stored negative: the first alpha channel holds the
        /// transparency of the merged image.
        /// </summary>
        public bool AbsoluteAlpha { get; private set; }

        /// <summary>
        /// Root (no record of its own) whose Children are the top-level layers and groups, top
        /// first; a group's layers are its Children. Section dividers are left out.
        /// </summary>
        public Layer LayerTree { get; private set; }

        public PsdFile()
        {
            Reset();
        }

        private void Reset()
        {
            Version = 0;
            Channels = 0;
            Rows = 0;
            Columns = 0;
            Depth = 0;
            ColorMode = ColorModes.Bitmap;
            ColorModeData = new byte[0];
            ImageResources = new List<ImageResource>();
            Resolution = null;
            Layers = new List<Layer>();
            AbsoluteAlpha = false;
            LayerTree = new Layer(this);
        }

        public void Load(string fileName)
        {
            Reset();
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReverseReader reader = new BinaryReverseReader(stream))
            {
                LoadHeader(reader);
                ColorModeData = reader.ReadBytes(Descriptor.Check(reader, reader.ReadUInt32()));
                LoadImageResources(reader);
                LoadLayerAndMaskInfo(reader);
            }
            BuildTree();
        }

        private void LoadHeader(BinaryReverseReader reader)
        {
            if (reader.ReadString(4) != "8BPS")
            {
                throw new IOException("Not a Photoshop file");
            }
            Version = reader.ReadInt16();
            if (Version != 1)
            {
                throw new IOException("Unsupported Photoshop file version " + Version);
            }
            reader.ReadBytes(6);
            Channels = reader.ReadInt16();
            Rows = reader.ReadInt32();
            Columns = reader.ReadInt32();
            Depth = reader.ReadInt16();
            ColorMode = (ColorModes)reader.ReadInt16();
        }

        private void LoadImageResources(BinaryReverseReader reader)
        {
            int length = Descriptor.Check(reader, reader.ReadUInt32());
            long end = reader.BaseStream.Position + length;
            while (reader.BaseStream.Position < end)
            {
                ImageResource res = new ImageResource(reader);
                if (res.ID == 1005)
                {
                    Resolution = new ResolutionInfo(res);
                    res = Resolution;
                }
                ImageResources.Add(res);
            }
            reader.BaseStream.Position = end;
        }

        private void LoadLayerAndMaskInfo(BinaryReverseReader reader)
        {
            int length = Descriptor.Check(reader, reader.ReadUInt32());
            long end = reader.BaseStream.Position + length;
            if (length == 0)
            {
                return;
            }
            int layersLength = Descriptor.Check(reader, reader.ReadUInt32());
            long layersEnd = reader.BaseStream.Position + layersLength;
            if (layersLength > 0)
            {
                LoadLayers(reader);
            }
            reader.BaseStream.Position = layersEnd;

            // Global layer mask info.
            if (reader.BaseStream.Position + 4 <= end)
            {
                reader.ReadBytes(Descriptor.Check(reader, reader.ReadUInt32()));
            }

            // Additional layer information. Files of 16 or 32 bits per channel keep their layers
            // here, in an 'Lr16' or 'Lr32' block. Photoshop pads each of these blocks to a
            // multiple of 4 bytes beyond its stated length.
            while (reader.BaseStream.Position + 12 <= end)
            {
                string sig = reader.ReadString(4);
                if (sig != "8BIM" && sig != "8B64")
                {
                    break;
                }
                string key = reader.ReadString(4);
                int blockLength = Descriptor.Check(reader, reader.ReadUInt32());
                long blockEnd = reader.BaseStream.Position + blockLength;
                if ((key == "Lr16" || key == "Lr32" || key == "Layr") && Layers.Count == 0)
                {
                    LoadLayers(reader);
                }
                reader.BaseStream.Position = blockEnd + (4 - blockLength % 4) % 4;
            }
            reader.BaseStream.Position = end;
        }

        private void LoadLayers(BinaryReverseReader reader)
        {
            short count = reader.ReadInt16();
            if (count < 0)
            {
                AbsoluteAlpha = true;
                count = Math.Abs(count);
            }
            for (int i = 0; i < count; i++)
            {
                Layers.Add(new Layer(reader, this));
            }
            // Channel image data follows the records, layer by layer, channel by channel.
            foreach (Layer layer in Layers)
            {
                foreach (Layer.Channel channel in layer.Channels)
                {
                    long start = reader.BaseStream.Position;
                    if (channel.ID == -2)
                    {
                        layer.MaskData.LoadPixelData(reader);
                    }
                    else if (channel.ID == -3)
                    {
                        // The real user mask is sized by a rectangle Mask does not keep: kept as stored.
                        channel.Data = reader.ReadBytes(Descriptor.Check(reader, channel.Length));
                    }
                    else
                    {
                        channel.LoadPixelData(reader);
                    }
                    reader.BaseStream.Position = start + channel.Length;
                }
            }
        }

        /// <summary>
        /// Walks the records from the top: a folder (open or closed) opens a group, the section
        /// divider below it closes it.
        /// </summary>
        private void BuildTree()
        {
            Layer parent = LayerTree;
            for (int i = Layers.Count - 1; i >= 0; i--)
            {
                Layer layer = Layers[i];
                if (layer.SectionType == LayerSectionType.SectionDivider)
                {
                    parent = parent.Parent ?? LayerTree;
                    continue;
                }
                layer.Parent = parent;
                parent.AddItem(layer);
                if (layer.SectionType == LayerSectionType.OpenFolder || layer.SectionType == LayerSectionType.ClosedFolder)
                {
                    parent = layer;
                }
            }
        }
    }

    /// <summary>
    /// One image resource block: signature, ID, Pascal name (padded to even) and data (padded to
    /// even).
    /// </summary>
    public class ImageResource
    {
        public short ID { get; private set; }

        public string Name { get; private set; }

        public byte[] Data { get; private set; }

        public ImageResource(BinaryReverseReader reader)
        {
            reader.ReadString(4);
            ID = reader.ReadInt16();
            Name = reader.ReadPascalString((short)reader.BaseStream.Position, 2);
            int size = Descriptor.Check(reader, reader.ReadUInt32());
            Data = reader.ReadBytes(size);
            if (size % 2 != 0)
            {
                reader.ReadByte();
            }
        }

        protected ImageResource(ImageResource res)
        {
            ID = res.ID;
            Name = res.Name;
            Data = res.Data;
        }

        public BinaryReverseReader DataReader
        {
            get { return new BinaryReverseReader(new MemoryStream(Data)); }
        }

        public override string ToString()
        {
            return String.Format("{0} {1}", ID, Name);
        }
    }

    /// <summary>
    /// Resolution resource (ID 1005): resolutions in pixels per inch (16.16 fixed point) and the
    /// units Photoshop shows them in.
    /// </summary>
    public class ResolutionInfo : ImageResource
    {
        public double HRes { get; private set; }

        /// <summary>
        /// 1 = pixels per inch, 2 = pixels per centimetre.
        /// </summary>
        public short HResUnit { get; private set; }

        public short WidthUnit { get; private set; }

        public double VRes { get; private set; }

        public short VResUnit { get; private set; }

        public short HeightUnit { get; private set; }

        public ResolutionInfo(ImageResource res)
            : base(res)
        {
            using (BinaryReverseReader reader = DataReader)
            {
                HRes = reader.ReadInt32() / 65536.0;
                HResUnit = reader.ReadInt16();
                WidthUnit = reader.ReadInt16();
                VRes = reader.ReadInt32() / 65536.0;
                VResUnit = reader.ReadInt16();
                HeightUnit = reader.ReadInt16();
            }
        }

        public override string ToString()
        {
            return HRes + "," + VRes;
        }
    }
}
