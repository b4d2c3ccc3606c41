// A small replacement of the Spire.Doc API, written from the calls that MineVo makes (003 XSpireDoc, 008),
// over DocumentFormat.OpenXml. This file: character, paragraph, border, table and fill formats, read from the
// Open XML property elements. Sizes are given in points: twips / 20, half-points / 2, eighths / 8, EMU / 12700.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using Spire.Doc.Documents;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Formatting
{
    /// <summary>Reading helpers over Open XML elements, by local name.</summary>
    internal static class X
    {
        internal const string Vml = "urn:schemas-microsoft-com:vml";

        internal static string At(OpenXmlElement e, string name, string ns = null)
        {
            if (e == null) return null;
            foreach (var a in e.GetAttributes())
                if (a.LocalName == name && (ns == null || a.NamespaceUri == ns)) return a.Value;
            return null;
        }

        internal static OpenXmlElement Ch(OpenXmlElement e, string name) =>
            e?.ChildElements.FirstOrDefault(c => c.LocalName == name);

        internal static OpenXmlElement D(OpenXmlElement e, string name) =>
            e?.Descendants().FirstOrDefault(c => c.LocalName == name);

        /// <summary>A border side of pBdr, tcBorders...: left/right, or start/end as newer files write them.</summary>
        internal static OpenXmlElement Side(OpenXmlElement e, string side) =>
            Ch(e, side) ?? Ch(e, side == "left" ? "start" : side == "right" ? "end" : side);

        /// <summary>A VML opacity: ".5", "50%" or "32768f" (65536ths).</summary>
        internal static float Opacity(string s) =>
            s == null ? 1 : s.EndsWith("f") ? Num(s.TrimEnd('f'), 65536, 1) : s.EndsWith("%") ? Num(s.TrimEnd('%'), 100, 1) : Num(s, 1, 1);

        internal static float Num(string s, float div, float def) =>
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v / div : def;

        /// <summary>An on/off element: absent gives def, present without w:val is on.</summary>
        internal static bool OnOff(OpenXmlElement e, bool def) => e == null ? def : OnOffText(At(e, "val"), true);

        internal static bool OnOffText(string v, bool def) =>
            v == null ? def : !(v == "0" || v == "false" || v == "off" || v == "f");

        internal static T En<T>(string v, T def) where T : struct =>
            v != null && !char.IsDigit(v[0]) && Enum.TryParse(v, true, out T r) ? r : def;

        /// <summary>A colour as hex RRGGBB (w:color, a:srgbClr), #RGB/#RRGGBB or a name (VML); auto or none gives Empty.</summary>
        internal static Color Col(string s)
        {
            if (string.IsNullOrEmpty(s)) return Color.Empty;
            s = s.Split(' ')[0].TrimStart('#');
            if (s.Length == 3 && IsHex(s)) s = new string(new[] { s[0], s[0], s[1], s[1], s[2], s[2] });
            if (s.Length == 6 && IsHex(s)) return Color.FromArgb(255, Color.FromArgb(int.Parse(s, NumberStyles.HexNumber)));
            if (s == "auto" || s == "none") return Color.Empty;
            var c = Color.FromName(s);
            return c.IsKnownColor ? c : Color.Empty;
        }

        static bool IsHex(string s) => s.All(Uri.IsHexDigit);

        /// <summary>A DrawingML colour inside e (solidFill, gs, ln...): srgbClr, schemeClr (through the theme), sysClr, prstClr.</summary>
        internal static Color DCol(OpenXmlElement e, Document doc)
        {
            var c = e?.ChildElements.FirstOrDefault(x => x.LocalName.EndsWith("Clr"));
            switch (c?.LocalName)
            {
                case "srgbClr": return Col(At(c, "val"));
                case "sysClr": return Col(At(c, "lastClr"));
                case "prstClr": return Col(At(c, "val"));
                case "schemeClr": return doc.ThemeColor(At(c, "val"));
            }
            return Color.Empty;
        }

        /// <summary>A VML length (12pt, 1in, 2cm, 10mm, 100px) in points.</summary>
        internal static float Len(string s)
        {
            if (string.IsNullOrEmpty(s)) return 0;
            s = s.Trim();
            var units = new Dictionary<string, float> { { "pt", 1 }, { "in", 72 }, { "cm", 28.3465f }, { "mm", 2.83465f }, { "px", 0.75f }, { "pc", 12 } };
            foreach (var u in units)
                if (s.EndsWith(u.Key)) return Num(s.Substring(0, s.Length - 2), 1, 0) * u.Value;
            return Num(s, 1, 0) * 0.75f;
        }

        /// <summary>The VML style attribute as a name → value map.</summary>
        internal static Dictionary<string, string> VmlStyle(OpenXmlElement e)
        {
            var d = new Dictionary<string, string>();
            foreach (var part in (At(e, "style") ?? "").Split(';'))
            {
                int i = part.IndexOf(':');
                if (i > 0) d[part.Substring(0, i).Trim()] = part.Substring(i + 1).Trim();
            }
            return d;
        }
    }

    /// <summary>Property containers (rPr, pPr...), nearest first: direct formatting, styles, document defaults.</summary>
    internal class Chain
    {
        internal readonly List<OpenXmlElement> L = new List<OpenXmlElement>();

        internal OpenXmlElement Get(string name)
        {
            foreach (var c in L) { var e = X.Ch(c, name); if (e != null) return e; }
            return null;
        }

        internal string Attr(string name, string attr)
        {
            foreach (var c in L) { var v = X.At(X.Ch(c, name), attr); if (v != null) return v; }
            return null;
        }

        internal string Val(string name) => Attr(name, "val");

        internal bool On(string name, bool def) => X.OnOff(Get(name), def);
    }

    public class Border
    {
        readonly OpenXmlElement e;
        internal Border(OpenXmlElement e) { this.e = e; }

        public BorderStyle BorderType
        {
            get
            {
                var v = X.At(e, "val");
                return v == null || v == "nil" || v == "none" ? BorderStyle.None : X.En(v, BorderStyle.Art);
            }
        }

        public Color Color => X.Col(X.At(e, "color"));
        public float LineWidth => X.Num(X.At(e, "sz"), 8, 0);
        public float Space => X.Num(X.At(e, "space"), 1, 0);
        public bool Shadow => X.OnOffText(X.At(e, "shadow"), false);
    }

    public class Borders
    {
        readonly Func<string, OpenXmlElement> side;
        internal Borders(OpenXmlElement e) : this(s => X.Side(e, s)) { }
        internal Borders(Func<string, OpenXmlElement> side) { this.side = side; }

        public Border Top => new Border(side("top"));
        public Border Bottom => new Border(side("bottom"));
        public Border Left => new Border(side("left"));
        public Border Right => new Border(side("right"));
    }

    /// <summary>The font of a character format.</summary>
    public class CharacterFont
    {
        readonly CharacterFormat f;
        internal CharacterFont(CharacterFormat f) { this.f = f; }
        public string Name => f.FontName;
        public float Size => f.FontSize;
        public bool Bold => f.Bold;
        public bool Italic => f.Italic;
    }

    public class CharacterFormat
    {
        readonly Chain c;
        readonly Document doc;
        internal CharacterFormat(Chain c, Document doc) { this.c = c; this.doc = doc; }

        string FontAttr(string name, string theme)
        {
            foreach (var e in c.L)
            {
                var f = X.Ch(e, "rFonts");
                var v = X.At(f, name);
                if (v != null) return v;
                v = X.At(f, theme);
                if (v != null) return doc.ThemeFont(v);
            }
            return null;
        }

        /// <summary>The run's own properties (rPr), which the setters write; null for style formats.</summary>
        internal OpenXmlElement Own;
        /// <summary>
        /// Own is null on a style format, and on a run without its own rPr. The cast then gives
        /// null, so the FontName, FontSize and Bold setters throw a NullReferenceException there,
        /// while Spire.Doc's setters change the style or the run.
        /// </summary>
        W.RunProperties R => (W.RunProperties)Own;

        public string FontName
        {
            get => FontAttr("ascii", "asciiTheme") ?? FontAttr("eastAsia", "eastAsiaTheme") ?? "Times New Roman";
            set => R.RunFonts = new W.RunFonts { Ascii = value, HighAnsi = value, EastAsia = value };
        }
        public string FontNameFarEast => FontAttr("eastAsia", "eastAsiaTheme") ?? FontName;
        public CharacterFont Font => new CharacterFont(this);
        public float FontSize
        {
            get => X.Num(c.Val("sz"), 2, 10);
            set => R.FontSize = new W.FontSize { Val = ((int)Math.Round(value * 2)).ToString(CultureInfo.InvariantCulture) };
        }

        public bool Bold
        {
            get => c.On("b", false);
            // Setting false only removes the run's own b element. Bold that comes from the
            // paragraph style, a character style or the document defaults still shows through the
            // getter, while in Spire.Doc, Bold = false makes the text not bold.
            set => R.Bold = value ? new W.Bold() : null;
        }
        /// <summary>
        /// Italic and every property after it in this class have no setter in this stub.
        /// Spire.Doc's CharacterFormat lets callers set italic, strikeout, underline, colour and
        /// the rest.
        /// </summary>
        public bool Italic => c.On("i", false);
        public bool IsStrikeout => c.On("strike", false);
        public bool DoubleStrike => c.On("dstrike", false);
        public bool Emboss => c.On("emboss", false);
        public bool IsShadow => c.On("shadow", false);
        public bool IsOutLine => c.On("outline", false);
        public float CharacterSpacing => X.Num(c.Val("spacing"), 20, 0);
        public short TextScale => (short)X.Num(c.Val("w"), 1, 100);
        public UnderlineStyle UnderlineStyle => X.En(c.Val("u"), UnderlineStyle.None);
        public Emphasis EmphasisMark => X.En(c.Val("em"), Emphasis.None);
        public Color TextColor => X.Col(c.Val("color"));
        public Border Border => new Border(c.Get("bdr"));

        public SubSuperScript SubSuperScript
        {
            get
            {
                var v = c.Val("vertAlign");
                return v == "superscript" ? SubSuperScript.SuperScript : v == "subscript" ? SubSuperScript.SubScript : SubSuperScript.None;
            }
        }

        /// <summary>The highlight colour, else the shading fill.</summary>
        public Color TextBackgroundColor
        {
            get
            {
                var h = X.Col(c.Val("highlight"));
                return h.IsEmpty ? X.Col(c.Attr("shd", "fill")) : h;
            }
        }
    }

    public class ParagraphFormat
    {
        readonly Chain c;
        internal ParagraphFormat(Chain c) { this.c = c; }
        /// <summary>The paragraph's own properties (pPr), which the setters write; null for style formats.</summary>
        internal OpenXmlElement Own;
        /// <summary>
        /// A null Own, on a style format or on a paragraph read without a pPr, makes the
        /// LineSpacing and HorizontalAlignment setters throw a NullReferenceException, while
        /// Spire.Doc applies them.
        /// </summary>
        W.ParagraphProperties P => (W.ParagraphProperties)Own;

        float Tw(string name, string attr) => X.Num(c.Attr(name, attr), 20, 0);

        /// <summary>
        /// The indents, the spacing before and after, the outline level, the borders and the flags
        /// below are read-only here. Spire.Doc's ParagraphFormat lets callers set them.
        /// </summary>
        public float LeftIndent => X.Num(c.Attr("ind", "left") ?? c.Attr("ind", "start"), 20, 0);
        public float RightIndent => X.Num(c.Attr("ind", "right") ?? c.Attr("ind", "end"), 20, 0);
        /// <summary>Negative for a hanging indent; from the nearest level that sets either.</summary>
        public float FirstLineIndent
        {
            get
            {
                foreach (var e in c.L)
                {
                    var ind = X.Ch(e, "ind");
                    if (X.At(ind, "hanging") is string h) return -X.Num(h, 20, 0);
                    if (X.At(ind, "firstLine") is string f) return X.Num(f, 20, 0);
                }
                return 0;
            }
        }
        public float BeforeSpacing => Tw("spacing", "before");
        public float AfterSpacing => Tw("spacing", "after");

        /// <summary>Exact or at-least spacing in points; auto spacing as 12 points a line (1.5 lines → 18). Set: auto spacing, as many lines as value / 12.</summary>
        public float LineSpacing
        {
            get
            {
                var rule = c.Attr("spacing", "lineRule");
                var line = c.Attr("spacing", "line");
                if (line == null) return 12;
                return rule == null || rule == "auto" ? X.Num(line, 240, 1) * 12 : X.Num(line, 20, 12);
            }
            set => P.SpacingBetweenLines = new W.SpacingBetweenLines { Line = ((int)Math.Round(value * 20)).ToString(CultureInfo.InvariantCulture), LineRule = W.LineSpacingRuleValues.Auto };
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                switch (c.Val("jc"))
                {
                    case "center": return HorizontalAlignment.Center;
                    case "right": case "end": return HorizontalAlignment.Right;
                    case "both": return HorizontalAlignment.Justify;
                    case "distribute": return HorizontalAlignment.Distribute;
                    default: return HorizontalAlignment.Left;
                }
            }
            set
            {
                var jc = new[] { W.JustificationValues.Left, W.JustificationValues.Center, W.JustificationValues.Right, W.JustificationValues.Both, W.JustificationValues.Distribute };
                P.Justification = new W.Justification { Val = jc[(int)value] };
            }
        }

        public OutlineLevel OutlineLevel => int.TryParse(c.Val("outlineLvl"), out int n) && n >= 0 && n < 9 ? (OutlineLevel)n : OutlineLevel.Body;
        public Color BackColor => X.Col(c.Attr("shd", "fill"));
        public Borders Borders => new Borders(c.Get("pBdr"));
        public bool SnapToGrid => c.On("snapToGrid", true);
        public bool IsWidowControl => c.On("widowControl", true);
        public bool KeepFollow => c.On("keepNext", false);
        public bool KeepLines => c.On("keepLines", false);
        public bool PageBreakBefore => c.On("pageBreakBefore", false);
        public bool IsKinSoku => c.On("kinsoku", true);
        public bool OverflowPunc => c.On("overflowPunct", true);
        public bool AutoSpaceDE => c.On("autoSpaceDE", true);
        public bool AutoSpaceDN => c.On("autoSpaceDN", true);
    }

    public class ListStyle
    {
        internal ListStyle(ListType t) { ListType = t; }
        public ListType ListType { get; }
    }

    public class ListFormat
    {
        internal ListFormat(ListType t) { ListType = t; CurrentListStyle = new ListStyle(t); }
        public ListType ListType { get; }
        public ListStyle CurrentListStyle { get; }
    }

    public class CellFormat
    {
        readonly OpenXmlElement tcPr;
        internal CellFormat(OpenXmlElement tcPr, Borders borders) { this.tcPr = tcPr; Borders = borders; }
        public Color BackColor => X.Col(X.At(X.Ch(tcPr, "shd"), "fill"));
        public Borders Borders { get; }
    }

    public class Paddings
    {
        internal Paddings(OpenXmlElement mar)
        {
            float Side(string a, string b, float def) => X.Num(X.At(X.Ch(mar, a) ?? X.Ch(mar, b), "w"), 20, def);
            Left = Side("left", "start", 5.4f); Right = Side("right", "end", 5.4f); Top = Side("top", "top", 0); Bottom = Side("bottom", "bottom", 0);
        }
        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Left={0}, Top={1}, Right={2}, Bottom={3}", Left, Top, Right, Bottom);
    }

    public class TablePositioning
    {
        readonly OpenXmlElement p;
        internal TablePositioning(OpenXmlElement p) { this.p = p; }
        public float DistanceFromTop => X.Num(X.At(p, "topFromText"), 20, 0);
        public float DistanceFromBottom => X.Num(X.At(p, "bottomFromText"), 20, 0);
        public float DistanceFromLeft => X.Num(X.At(p, "leftFromText"), 20, 0);
        public float DistanceFromRight => X.Num(X.At(p, "rightFromText"), 20, 0);
    }

    public class TableFormat
    {
        internal readonly Chain c;
        internal TableFormat(Chain c) { this.c = c; }

        public RowAlignment HorizontalAlignment
        {
            get
            {
                var v = c.Val("jc");
                return v == "center" ? RowAlignment.Center : v == "right" || v == "end" ? RowAlignment.Right : RowAlignment.Left;
            }
        }

        public LayoutType LayoutType => c.Attr("tblLayout", "type") == "fixed" ? LayoutType.Fixed : LayoutType.AutoFit;
        public Paddings Paddings => new Paddings(c.Get("tblCellMar"));
        public TablePositioning Positioning => new TablePositioning(c.Get("tblpPr"));
    }

    public class BackgroundGradient
    {
        public Color Color { get; internal set; }
        public Color Color1 { get; internal set; }
        public Color Color2 { get; internal set; }
        public float Opacity { get; internal set; } = 1;
        public GradientShadingStyle ShadingStyle { get; internal set; }
        public GradientShadingVariant ShadingVariant { get; internal set; }
        /// <summary>The bytes of the fill image (texture or picture fills), else empty.</summary>
        public byte[] ImageBytes { get; internal set; } = new byte[0];
    }

    /// <summary>A fill: the page background (VML w:background) or a text box fill (DrawingML spPr or VML).</summary>
    public class Background
    {
        /// <summary>
        /// Type and Color have internal setters and Picture has none, so callers cannot give the
        /// page a background. In Spire.Doc, setting Background.Type and then Background.Color or
        /// Background.Picture fills the page.
        /// </summary>
        public BackgroundType Type { get; internal set; }
        public Color Color { get; internal set; }
        public BackgroundGradient Gradient { get; } = new BackgroundGradient();

        /// <summary>The picture of a picture or texture fill.</summary>
        public Image Picture => Gradient.ImageBytes.Length == 0 ? null : Image.FromStream(new System.IO.MemoryStream(Gradient.ImageBytes));

        /// <summary>From a VML fill: fillcolor on the shape, a v:fill child with type, color2, angle, focus, opacity and r:id.</summary>
        internal static Background FromVml(Color color, OpenXmlElement shape, Func<string, byte[]> image)
        {
            var b = new Background { Type = BackgroundType.Color, Color = color };
            b.Gradient.Color = color;
            var fill = X.Ch(shape, "fill");
            b.Gradient.Color1 = X.Col(X.At(shape, "fillcolor"));
            if (b.Gradient.Color1.IsEmpty) b.Gradient.Color1 = color;
            b.Gradient.Color2 = X.Col(X.At(fill, "color2"));
            b.Gradient.Opacity = X.Opacity(X.At(fill, "opacity"));
            var rid = X.At(fill, "id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            if (rid != null) b.Gradient.ImageBytes = image(rid) ?? new byte[0];
            switch (X.At(fill, "type"))
            {
                case "frame": b.Type = BackgroundType.Picture; break;
                case "tile": case "pattern": b.Type = BackgroundType.Texture; break;
                case "gradient": case "gradientRadial":
                    b.Type = BackgroundType.Gradient;
                    float angle = X.Num(X.At(fill, "angle"), 1, 0);
                    b.Gradient.ShadingStyle = X.At(fill, "type") == "gradientRadial"
                        ? (X.At(fill, "focusposition") == ".5,.5" ? GradientShadingStyle.FromCenter : GradientShadingStyle.FromCorner)
                        : angle == 0 || angle == 180 || angle == -180 ? GradientShadingStyle.Horizontal
                        : angle == 90 || angle == -90 ? GradientShadingStyle.Vertical
                        : angle == -45 || angle == 135 ? GradientShadingStyle.DiagonalUp : GradientShadingStyle.DiagonalDown;
                    var focus = X.At(fill, "focus");
                    b.Gradient.ShadingVariant = focus == "100%" ? GradientShadingVariant.ShadingUp
                        : focus == "50%" ? GradientShadingVariant.ShadingMiddle
                        : focus == "-50%" ? GradientShadingVariant.ShadingOut : GradientShadingVariant.ShadingDown;
                    break;
            }
            return b;
        }

        /// <summary>From DrawingML shape properties: solidFill, gradFill (gsLst, lin or path), blipFill, pattFill, noFill.</summary>
        internal static Background FromDrawing(OpenXmlElement spPr, Document doc)
        {
            var b = new Background();
            var solid = X.Ch(spPr, "solidFill");
            var grad = X.Ch(spPr, "gradFill");
            if (solid != null) { b.Type = BackgroundType.Color; b.Color = X.DCol(solid, doc); }
            else if (grad != null)
            {
                b.Type = BackgroundType.Gradient;
                var stops = X.Ch(grad, "gsLst")?.ChildElements.ToList() ?? new List<OpenXmlElement>();
                if (stops.Count > 0)
                {
                    b.Color = b.Gradient.Color = b.Gradient.Color1 = X.DCol(stops[0], doc);
                    b.Gradient.Color2 = X.DCol(stops[stops.Count - 1], doc);
                    b.Gradient.Opacity = X.Num(X.At(X.D(stops[0], "alpha"), "val"), 100000, 1);
                }
                var path = X.At(X.Ch(grad, "path"), "path");
                int ang = (int)X.Num(X.At(X.Ch(grad, "lin"), "ang"), 60000, 0) % 180;
                b.Gradient.ShadingStyle = path == "circle" ? GradientShadingStyle.FromCenter : path != null ? GradientShadingStyle.FromCorner
                    : ang == 90 ? GradientShadingStyle.Horizontal : ang == 0 ? GradientShadingStyle.Vertical
                    : ang == 45 ? GradientShadingStyle.DiagonalDown : GradientShadingStyle.DiagonalUp;
            }
            else if (X.Ch(spPr, "blipFill") is OpenXmlElement blip)
                b.Type = X.Ch(blip, "tile") != null ? BackgroundType.Texture : BackgroundType.Picture;
            else if (X.Ch(spPr, "pattFill") != null) b.Type = BackgroundType.Texture;
            return b;
        }
    }

    public class TextBoxFormat
    {
        readonly Fields.TextBox t;
        internal TextBoxFormat(Fields.TextBox t) { this.t = t; }
        public Background FillEfects => t.Fill();
        public TextDirection LayoutFlowAlt => t.Direction();
        public Color LineColor => t.StrokeColor;
        public ShapeLineStyle LineStyle => t.LineStyle;
        public float LineWidth => t.StrokeWeight;
    }
}
