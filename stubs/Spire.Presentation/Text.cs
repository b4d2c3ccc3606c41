// A small replacement of the Spire.Presentation API, written from the calls that
// MineVo.DBUtility/XSpirePpt.cs makes, over DocumentFormat.OpenXml.
// This file: text frames, paragraphs and text ranges. What a paragraph or a run leaves unset is
// taken, in order, from the shape's list style, the placeholders it inherits from, the master's
// title/body/other text style and the presentation's default text style.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using Spire.Presentation.Drawing;
using A = DocumentFormat.OpenXml.Drawing;

namespace Spire.Presentation
{
    public interface ITextFrameProperties
    {
        /// <summary>The paragraphs' text, joined with "\r".</summary>
        string Text { get; }
        /// <summary>The whole text, formatted as its first run.</summary>
        TextRange TextRange { get; }
        IList<ParagraphProperties> Paragraphs { get; }
        /// <summary>The text direction: "horz", "vert", "vert270", "eaVert"...</summary>
        string VerticalTextType { get; }
        /// <summary>The vertical anchor: "t", "ctr", "b"...</summary>
        string AnchoringType { get; }
        float MarginLeft { get; }
        float MarginTop { get; }
        float MarginRight { get; }
        float MarginBottom { get; }
    }

    internal class TextFrame : ITextFrameProperties
    {
        internal readonly Slide Owner;
        internal readonly Shape Shape;
        internal readonly OpenXmlElement Body;

        internal TextFrame(Slide owner, Shape shape, OpenXmlElement body) { Owner = owner; Shape = shape; Body = body; }

        internal static string Join(OpenXmlElement body) => new TextFrame(null, null, body).Text;

        public IList<ParagraphProperties> Paragraphs => (Body?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
            .Where(p => p.LocalName == "p").Select(p => new ParagraphProperties(this, p)).ToList();

        public string Text => string.Join("\r", Paragraphs.Select(p => p.Text));

        public TextRange TextRange
        {
            get
            {
                var paragraphs = Paragraphs;
                var runs = paragraphs.SelectMany(p => p.TextRanges).ToList();
                var first = runs.FirstOrDefault();
                return new TextRange(this, first?.Para ?? paragraphs.FirstOrDefault(), first?.Run, Text, runs);
            }
        }

        IEnumerable<OpenXmlElement> Bodies => Shape?.Chain.Select(s => s.El.Child("txBody")) ?? new[] { Body };

        string BodyAttr(string name) => Bodies.Select(b => b.Child("bodyPr").Attr(name)).FirstOrDefault(v => v != null);

        public string VerticalTextType => BodyAttr("vert") ?? "horz";
        public string AnchoringType => BodyAttr("anchor") ?? "t";
        public float MarginLeft => Xml.Emu(BodyAttr("lIns"), 7.2f);
        public float MarginTop => Xml.Emu(BodyAttr("tIns"), 3.6f);
        public float MarginRight => Xml.Emu(BodyAttr("rIns"), 7.2f);
        public float MarginBottom => Xml.Emu(BodyAttr("bIns"), 3.6f);

        /// <summary>
        /// The level properties (a:lvlNpPr) a paragraph of level lvl falls back on: local ones are
        /// the list styles of the shape and of its placeholders, the others the master's and the
        /// presentation's.
        /// </summary>
        internal IEnumerable<OpenXmlElement> Levels(int lvl, bool local)
        {
            var name = "lvl" + (lvl + 1) + "pPr";
            if (local)
                return Bodies.Select(b => b.Child("lstStyle").Child(name)).Where(e => e != null);
            var type = Shape?.Placeholder?.Type;
            var style = type == null ? "otherStyle"
                : type == PlaceholderType.Title || type == PlaceholderType.CenteredTitle ? "titleStyle" : "bodyStyle";
            var defaults = Owner.Pres.Root.Child("defaultTextStyle");
            return new[] { Owner.Master.Root.Child("txStyles").Child(style).Child(name), defaults.Child(name), defaults.Child("defPPr") }
                .Where(e => e != null);
        }
    }

    /// <summary>One paragraph (a:p). Spacing is a percentage of a line (150 = 1.5 lines) or points.</summary>
    public class ParagraphProperties
    {
        internal readonly TextFrame Frame;
        internal readonly OpenXmlElement P;

        internal ParagraphProperties(TextFrame frame, OpenXmlElement p) { Frame = frame; P = p; }

        internal IEnumerable<OpenXmlElement> Chain(bool local)
        {
            var levels = Frame.Levels((int)Xml.Long(P.Child("pPr").Attr("lvl")), local);
            return local && P.Child("pPr") != null ? new[] { P.Child("pPr") }.Concat(levels) : levels;
        }

        IEnumerable<OpenXmlElement> All => Chain(true).Concat(Chain(false));

        string Attr(string name) => All.Select(e => e.Attr(name)).FirstOrDefault(v => v != null);

        public IList<TextRange> TextRanges => P.ChildElements.Where(r => r.LocalName == "r" || r.LocalName == "fld")
            .Select(r => new TextRange(Frame, this, r, r.Child("t")?.InnerText ?? "", null)).ToList();

        public TextRange FirstTextRange => TextRanges.FirstOrDefault() ?? new TextRange(Frame, this, null, "", null);

        /// <summary>Runs and fields; a line break gives "\v".</summary>
        public string Text => string.Concat(P.ChildElements.Select(e =>
            e.LocalName == "br" ? "\v" : e.LocalName == "r" || e.LocalName == "fld" ? e.Child("t")?.InnerText : null));

        /// <summary>"l", "ctr", "r", "just", "dist"...</summary>
        public string Alignment => Attr("algn") ?? "l";
        public float Indent => Xml.Emu(Attr("indent"));
        public float LineSpacing => Spacing("lnSpc", 100);
        public float SpaceBefore => Spacing("spcBef", 0);
        public float SpaceAfter => Spacing("spcAft", 0);

        float Spacing(string name, float none)
        {
            var value = All.Select(e => e.Child(name)).FirstOrDefault(e => e != null)?.FirstChild;
            if (value == null) return none;
            return Xml.Long(value.Attr("val")) / (value.LocalName == "spcPct" ? 1000f : 100f);
        }

        static readonly string[] bullets = { "buNone", "buChar", "buAutoNum", "buBlip" };
        static readonly string[] bulletTypes = { "None", "Symbol", "Numbered", "Picture" };

        OpenXmlElement Bullet => All.SelectMany(e => e.ChildElements).FirstOrDefault(c => bullets.Contains(c.LocalName));

        /// <summary>"None", "Symbol", "Numbered" or "Picture".</summary>
        public string BulletType => bulletTypes[System.Math.Max(0, System.Array.IndexOf(bullets, Bullet?.LocalName))];

        /// <summary>The numbering scheme ("arabicPeriod"...) or the bullet character.</summary>
        public string BulletStyle => Bullet.Attr("type") ?? Bullet.Attr("char") ?? "";
    }

    /// <summary>
    /// A run of text (a:r or a:fld), or the whole text of a frame formatted as its first run.
    /// Sizes are in points.
    /// </summary>
    public class TextRange
    {
        readonly TextFrame frame;
        internal readonly ParagraphProperties Para;
        internal readonly OpenXmlElement Run;
        readonly IList<TextRange> runs;

        internal TextRange(TextFrame frame, ParagraphProperties para, OpenXmlElement run, string text, IList<TextRange> runs)
        {
            this.frame = frame; Para = para; Run = run; Text = text; this.runs = runs;
        }

        public string Text { get; }

        Slide Owner => frame.Owner;
        OpenXmlElement RPr => Run != null ? Run.Child("rPr") : Para?.P.Child("endParaRPr");

        IEnumerable<OpenXmlElement> Defaults(bool local) =>
            (Para?.Chain(local) ?? frame.Levels(0, local)).Select(e => e.Child("defRPr")).Where(e => e != null);

        IEnumerable<OpenXmlElement> Own => RPr == null ? Enumerable.Empty<OpenXmlElement>() : new[] { RPr };
        IEnumerable<OpenXmlElement> All => Own.Concat(Defaults(true)).Concat(Defaults(false));

        string Attr(string name) => All.Select(e => e.Attr(name)).FirstOrDefault(v => v != null);
        OpenXmlElement Find(string child) => All.Select(e => e.Child(child)).FirstOrDefault(e => e != null);

        public float FontHeight => Xml.Long(Attr("sz"), 1800) / 100f;
        /// <summary>The smallest size among the runs the range covers.</summary>
        public float FontMinSize => runs == null || runs.Count == 0 ? FontHeight : runs.Min(r => r.FontHeight);
        public bool IsBold => Xml.Flag(Attr("b"), false);
        public bool IsItalic => Xml.Flag(Attr("i"), false);
        public float LineSpacing => Para?.LineSpacing ?? 100;
        /// <summary>The space added between characters (spc, in hundredths of a point), in points.</summary>
        public float CharacterSpacing => Xml.Long(Attr("spc")) / 100f;

        /// <summary>The run's own Latin font, or null.</summary>
        public TextFont LatinFont => RPr.Child("latin") == null ? null : new TextFont { FontName = FontName(RPr.Child("latin")) };

        /// <summary>The Latin font the run takes when it sets none.</summary>
        public TextFont DefaultLatinFont => new TextFont
        {
            FontName = FontName(Defaults(true).Concat(Defaults(false)).Select(e => e.Child("latin")).FirstOrDefault(e => e != null))
        };

        /// <summary>A theme font (+mj-lt, +mn-lt) is resolved to its name.</summary>
        string FontName(OpenXmlElement latin)
        {
            var face = latin.Attr("typeface") ?? "+mn-lt";
            if (face != "+mj-lt" && face != "+mn-lt") return face;
            return Owner.ThemeElement("fontScheme").Child(face == "+mj-lt" ? "majorFont" : "minorFont").Child("latin").Attr("typeface");
        }

        /// <summary>The fill the text is drawn with: its own, else the shape style's font colour, else the text styles', else text colour 1.</summary>
        public FillFormat DisplayFill
        {
            get
            {
                var fill = Own.Concat(Defaults(true)).Select(FillFormat.Find).FirstOrDefault(f => f != null);
                var fontRef = frame.Shape?.El.Child("style").Child("fontRef");
                if (fill == null && fontRef?.FirstChild != null)
                    fill = new A.SolidFill(fontRef.FirstChild.CloneNode(true));
                fill = fill ?? Defaults(false).Select(FillFormat.Find).FirstOrDefault(f => f != null)
                    ?? new A.SolidFill(new A.SchemeColor { Val = A.SchemeColorValues.Text1 });
                return new FillFormat(fill, Owner, null);
            }
        }

        public LineFormat TextLineFormat => new LineFormat(Find("ln"), null, null, Owner);
        public EffectDag EffectDag => new EffectDag(Find("effectLst"), Owner);
        public ClickHyperlink ClickAction => ClickHyperlink.From(RPr.Child("hlinkClick"), Owner);
    }

    public class TextFont
    {
        public string FontName;
    }
}
