namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// Colour mode of the file header.
    /// </summary>
    public enum ColorModes : short
    {
        Bitmap = 0,
        Grayscale = 1,
        Indexed = 2,
        RGB = 3,
        CMYK = 4,
        Multichannel = 7,
        Duotone = 8,
        Lab = 9
    }

    /// <summary>
    /// Compression code in front of channel image data.
    /// </summary>
    public enum ImageCompression : short
    {
        Raw = 0,
        Rle = 1,
        Zip = 2,
        ZipPrediction = 3
    }

    /// <summary>
    /// Section divider type of the 'lsct' block.
    /// </summary>
    public enum LayerSectionType
    {
        Layer = 0,
        OpenFolder = 1,
        ClosedFolder = 2,
        SectionDivider = 3
    }

    /// <summary>
    /// Kind of layer.
    /// </summary>
    public enum LayerType
    {
        Normal = 0
    }
}
