// A small replacement of the Spire.Presentation API, written from the calls that
// MineVo.DBUtility/XSpirePpt.cs makes, over DocumentFormat.OpenXml.
// This file: fills, colours, outlines, pictures and effects. Lengths are in points.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Spire.Presentation.Drawing
{
    /// <summary>
    /// Wraps a slide's DrawingML elements in read-only Spire-style views, built anew on each
    /// property get from the element, the owning Slide and, for theme styles, the colour that
    /// stands in for phClr. A fill's kind is the position of its local name among six known fill
    /// elements, so a null or unknown element reads as None. LineFormat uses the shape's own a:ln
    /// fill when there is one, else the style line's fill with the placeholder colour, and falls
    /// back the same way for width and compound kind. Colors.Resolve maps a scheme colour name
    /// through the master's clrMap to the theme's clrScheme and resolves the colour found there. It
    /// then applies the alpha, lumMod, lumOff, tint and shade children in document order, reading
    /// each val as a fraction of 100000. An embedded picture is copied from its part into memory
    /// before Image.FromStream reads it.
    /// </summary>
    public enum FillFormatType { None, Solid, Gradient, Pattern, Picture, Group }

    /// <summary>One fill element (a:noFill, a:solidFill, a:gradFill...); none stands for no fill.</summary>
    public class FillFormat
    {
        static readonly string[] kinds = { "noFill", "solidFill", "gradFill", "pattFill", "blipFill", "grpFill" };
        readonly OpenXmlElement fill;
        readonly Slide owner;
        readonly Color? placeholderColor;

        /// <summary>placeholderColor stands for "phClr" in a theme style.</summary>
        internal FillFormat(OpenXmlElement fill, Slide owner, Color? placeholderColor)
        {
            this.fill = fill; this.owner = owner; this.placeholderColor = placeholderColor;
        }

        internal static OpenXmlElement Find(OpenXmlElement container) =>
            container?.ChildElements.FirstOrDefault(c => kinds.Contains(c.LocalName));

        public FillFormatType FillType => (FillFormatType)Math.Max(0, Array.IndexOf(kinds, fill?.LocalName));
        public bool IsNoFill => FillType == FillFormatType.None;

        public ColorFormat SolidColor => new ColorFormat
        {
            Color = FillType == FillFormatType.Solid ? Colors.Resolve(fill.FirstChild, owner, placeholderColor) : Color.Empty
        };

        /// <summary>"lin", or the path kind: "circle", "rect", "shape".</summary>
        public GradientFormat Gradient => new GradientFormat { GradientStyle = fill.Child("lin") != null ? "lin" : fill.Child("path").Attr("path") ?? "" };

        /// <summary>The preset pattern: "pct5", "horz", "dkDnDiag"...</summary>
        public PatternFormat Pattern => new PatternFormat { PatternType = FillType == FillFormatType.Pattern ? fill.Attr("prst") : "" };

        public PictureFillFormat PictureFill => new PictureFillFormat(FillType == FillFormatType.Picture ? fill : null, owner);
    }

    public class ColorFormat
    {
        public Color Color;
    }

    public class GradientFormat
    {
        public string GradientStyle;
    }

    public class PatternFormat
    {
        public string PatternType;
    }

    public class PictureFillFormat
    {
        internal PictureFillFormat(OpenXmlElement blipFill, Slide owner)
        {
            Picture = new PictureData(blipFill.Child("blip").Attr("embed", Xml.R), owner);
        }

        public PictureData Picture { get; }
    }

    public class PictureData
    {
        readonly string id;
        readonly Slide owner;

        internal PictureData(string id, Slide owner) { this.id = id; this.owner = owner; }

        /// <summary>The image stored in the file, or null for none (or a linked one).</summary>
        public EmbedImageData EmbedImage => id == null ? null : new EmbedImageData(owner.Part.GetPartById(id));
    }

    public class EmbedImageData
    {
        readonly OpenXmlPart part;

        internal EmbedImageData(OpenXmlPart part) { this.part = part; }

        public Image Image
        {
            get
            {
                var data = new MemoryStream();
                using (var stream = part.GetStream()) stream.CopyTo(data);
                data.Position = 0;
                return Image.FromStream(data);
            }
        }
    }

    /// <summary>An outline (a:ln), completed by the theme line a shape's style refers to.</summary>
    public class LineFormat
    {
        readonly OpenXmlElement ln, styleLn;
        readonly Color? placeholderColor;
        readonly Slide owner;

        internal LineFormat(OpenXmlElement ln, OpenXmlElement styleLn, Color? placeholderColor, Slide owner)
        {
            this.ln = ln; this.styleLn = styleLn; this.placeholderColor = placeholderColor; this.owner = owner;
        }

        FillFormat Fill => FillFormat.Find(ln) is OpenXmlElement own ? new FillFormat(own, owner, null)
            : new FillFormat(FillFormat.Find(styleLn), owner, placeholderColor);

        public FillFormatType FillType => Fill.FillType;
        public ColorFormat SolidFillColor => Fill.SolidColor;
        public float Width => Xml.Emu(ln.Attr("w") ?? styleLn.Attr("w"));
        /// <summary>The compound line kind: "sng", "dbl", "thickThin"...</summary>
        public string Style => ln.Attr("cmpd") ?? styleLn.Attr("cmpd") ?? "sng";
    }

    /// <summary>An effect list (a:effectLst); an effect it lacks is null.</summary>
    public class EffectDag
    {
        readonly OpenXmlElement list;
        readonly Slide owner;

        internal EffectDag(OpenXmlElement list, Slide owner) { this.list = list; this.owner = owner; }

        EffectFormat Get(string name) => list.Child(name) == null ? null : new EffectFormat(list.Child(name), owner);

        public EffectFormat OuterShadowEffect => Get("outerShdw");
        public EffectFormat ReflectionEffect => Get("reflection");
        public EffectFormat SoftEdgeEffect => Get("softEdge");
        public EffectFormat GlowEffect => Get("glow");
    }

    public class EffectFormat
    {
        readonly OpenXmlElement effect;
        readonly Slide owner;

        internal EffectFormat(OpenXmlElement effect, Slide owner) { this.effect = effect; this.owner = owner; }

        public float BlurRadius => Xml.Emu(effect.Attr("blurRad"));
        public float Distance => Xml.Emu(effect.Attr("dist"));
        public float Radius => Xml.Emu(effect.Attr("rad"));
        /// <summary>Degrees.</summary>
        public float Direction => Xml.Long(effect.Attr("dir")) / 60000f;
        public ColorFormat ColorFormat => new ColorFormat { Color = Colors.Resolve(effect.FirstChild, owner, null) };
    }

    /// <summary>Turns a colour element into a System.Drawing.Color, through the master's colour map and theme.</summary>
    internal static class Colors
    {
        internal static Color Resolve(OpenXmlElement c, Slide owner, Color? placeholderColor)
        {
            Color color;
            switch (c?.LocalName)
            {
                case "srgbClr": color = Hex(c.Attr("val")); break;
                case "sysClr": color = Hex(c.Attr("lastClr") ?? "000000"); break;
                case "prstClr": color = Color.FromName(c.Attr("val")); break;
                case "schemeClr":
                    var name = c.Attr("val");
                    if (name == "phClr")
                    {
                        color = placeholderColor ?? Color.Empty;
                        break;
                    }
                    name = owner.Master.Root.Child("clrMap").Attr(name) ?? name;
                    color = Resolve(owner.ThemeElement("clrScheme").Child(name)?.FirstChild, owner, null);
                    break;
                default: return Color.Empty;
            }
            foreach (var m in c.ChildElements)
            {
                double v = Xml.Long(m.Attr("val")) / 100000.0;
                switch (m.LocalName)
                {
                    case "alpha": color = Color.FromArgb(Byte(255 * v), color); break;
                    case "lumMod": color = FromHsl(color, color.GetBrightness() * v); break;
                    case "lumOff": color = FromHsl(color, color.GetBrightness() + v); break;
                    case "tint": color = Color.FromArgb(color.A, Byte(255 - (255 - color.R) * v), Byte(255 - (255 - color.G) * v), Byte(255 - (255 - color.B) * v)); break;
                    case "shade": color = Color.FromArgb(color.A, Byte(color.R * v), Byte(color.G * v), Byte(color.B * v)); break;
                }
            }
            return color;
        }

        static Color Hex(string rgb) => Color.FromArgb(255, Color.FromArgb(int.Parse(rgb, NumberStyles.HexNumber)));

        static int Byte(double v) => (int)Math.Round(Math.Max(0, Math.Min(255, v)));

        /// <summary>The colour with the same hue and saturation at lightness l.</summary>
        static Color FromHsl(Color color, double l)
        {
            l = Math.Max(0, Math.Min(1, l));
            double h = color.GetHue() / 60, s = color.GetSaturation();
            double chroma = (1 - Math.Abs(2 * l - 1)) * s, x = chroma * (1 - Math.Abs(h % 2 - 1)), m = l - chroma / 2;
            double[] rgb;
            switch ((int)h % 6)
            {
                case 0: rgb = new[] { chroma, x, 0 }; break;
                case 1: rgb = new[] { x, chroma, 0 }; break;
                case 2: rgb = new[] { 0, chroma, x }; break;
                case 3: rgb = new[] { 0, x, chroma }; break;
                case 4: rgb = new[] { x, 0, chroma }; break;
                default: rgb = new[] { chroma, 0, x }; break;
            }
            return Color.FromArgb(color.A, Byte((rgb[0] + m) * 255), Byte((rgb[1] + m) * 255), Byte((rgb[2] + m) * 255));
        }
    }
}
