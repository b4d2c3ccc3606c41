// A small replacement of the Spire.Doc API, written from the calls that MineVo makes (003 XSpireDoc, 008),
// over DocumentFormat.OpenXml. This file: Document (loads a .docx into the object tree), sections, page setup,
// headers and footers, styles, watermark and the collections. Binary Word (.doc) files are not read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using Spire.Doc.Formatting;
using Spire.Doc.Interface;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Interface
{
    public interface IStyle
    {
        /// <summary>The English style name without spaces, each word capitalised: "heading 1" → Heading1.</summary>
        string StyleId { get; }
        StyleType StyleType { get; }
    }
}

namespace Spire.Doc.Collections
{
    public class ObjectList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Callers can only read this list. Only code in this assembly can change it, through L,
        /// while Spire.Doc's collections give callers Add, Insert and Remove.
        /// </summary>
        internal readonly List<T> L = new List<T>();
        internal ObjectList() { }
        internal ObjectList(IEnumerable<T> items) { L.AddRange(items); }
        public int Count => L.Count;
        public T this[int index] => L[index];
        public IEnumerator<T> GetEnumerator() => L.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => L.GetEnumerator();
    }

    public class DocumentObjectCollection : ObjectList<DocumentObject> { }
}

namespace Spire.Doc
{
    public abstract class DocumentObject
    {
        public abstract DocumentObjectType DocumentObjectType { get; }
        public DocumentObjectCollection ChildObjects { get; } = new DocumentObjectCollection();
        internal void Add(DocumentObject o) => ChildObjects.L.Add(o);
    }

    public class Body : DocumentObject
    {
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Body;
        public DocumentObject FirstChild => ChildObjects.Count > 0 ? ChildObjects[0] : null;
        public ObjectList<Paragraph> Paragraphs => new ObjectList<Paragraph>(ChildObjects.OfType<Paragraph>());
        public ObjectList<Table> Tables => new ObjectList<Table>(ChildObjects.OfType<Table>());
        internal Section Owner;

        /// <summary>Adds an empty paragraph at the end of a section body or header/footer built in memory.</summary>
        public Paragraph AddParagraph()
        {
            var p = new Paragraph(Owner.Doc, new W.Paragraph(new W.ParagraphProperties()), Owner);
            Add(p);
            return p;
        }
    }

    public class HeaderFooter : Body
    {
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.HeaderFooter;
    }

    public class HeadersFooters
    {
        internal readonly Dictionary<string, HeaderFooter> Parts = new Dictionary<string, HeaderFooter>();
        internal Section Owner;
        HeaderFooter P(string key) => Parts.TryGetValue(key, out var h) ? h : Parts[key] = new HeaderFooter { Owner = Owner };
        public HeaderFooter Header => P("header default");
        public HeaderFooter OddHeader => Header;
        public HeaderFooter EvenHeader => P("header even");
        public HeaderFooter FirstPageHeader => P("header first");
        public HeaderFooter Footer => P("footer default");
        public HeaderFooter EvenFooter => P("footer even");
    }

    public class Margins
    {
        public float Top { get; internal set; }
        public float Bottom { get; internal set; }
        public float Left { get; internal set; }
        public float Right { get; internal set; }
    }

    public class Column
    {
        internal Column(float width, float space) { Width = width; Space = space; }
        public float Width { get; }
        public float Space { get; }
    }

    public class PageSetup
    {
        readonly OpenXmlElement s;
        readonly Document doc;
        internal PageSetup(OpenXmlElement sectPr, Document doc) { s = sectPr; this.doc = doc; }

        float Tw(string name, string attr, float def) => X.Num(X.At(X.Ch(s, name), attr), 20, def);

        /// <summary>
        /// PageSize, Orientation, the margins and the other page settings are read-only in this
        /// stub. Margins has internal setters and each read builds a new one, while Spire.Doc's
        /// PageSetup lets callers set these values to change the section's layout.
        /// </summary>
        public SizeF PageSize => new SizeF(Tw("pgSz", "w", 612), Tw("pgSz", "h", 792));
        public PageOrientation Orientation => X.At(X.Ch(s, "pgSz"), "orient") == "landscape" ? PageOrientation.Landscape : PageOrientation.Portrait;
        public Margins Margins => new Margins { Top = Tw("pgMar", "top", 72), Bottom = Tw("pgMar", "bottom", 72), Left = Tw("pgMar", "left", 90), Right = Tw("pgMar", "right", 90) };
        public float Gutter => Tw("pgMar", "gutter", 0);
        public float HeaderDistance => Tw("pgMar", "header", 36);
        public float FooterDistance => Tw("pgMar", "footer", 36);
        public float ClientWidth => PageSize.Width - Margins.Left - Margins.Right - Gutter;

        /// <summary>The text height over the document grid's line pitch.</summary>
        public int LinesPerPage
        {
            get
            {
                float pitch = Tw("docGrid", "linePitch", 18);
                return pitch <= 0 ? 0 : (int)Math.Floor((PageSize.Height - Math.Abs(Margins.Top) - Math.Abs(Margins.Bottom)) / pitch);
            }
        }

        public Borders Borders => new Borders(X.Ch(s, "pgBorders"));
        public PageNumberStyle PageNumberStyle => X.En(X.At(X.Ch(s, "pgNumType"), "fmt"), PageNumberStyle.Decimal);
        public int PageStartingNumber => int.TryParse(X.At(X.Ch(s, "pgNumType"), "start"), out int n) ? n : 1;

        public LineNumberingRestartMode LineNumberingRestartMode
        {
            get
            {
                var ln = X.Ch(s, "lnNumType");
                return ln == null ? LineNumberingRestartMode.None : X.En(X.At(ln, "restart"), LineNumberingRestartMode.NewPage);
            }
        }

        public bool DifferentOddAndEvenPagesHeaderFooter => doc.EvenAndOdd;
        public bool DifferentFirstPageHeaderFooter => X.OnOff(X.Ch(s, "titlePg"), false);
        public bool ColumnsLineBetween => X.OnOffText(X.At(X.Ch(s, "cols"), "sep"), false);

        internal IEnumerable<Column> Columns()
        {
            var cols = X.Ch(s, "cols");
            var own = cols?.ChildElements.Where(c => c.LocalName == "col").ToList();
            if (own != null && own.Count > 0 && !X.OnOffText(X.At(cols, "equalWidth"), false))
                return own.Select(c => new Column(X.Num(X.At(c, "w"), 20, 0), X.Num(X.At(c, "space"), 20, 0)));
            int n = Math.Max(1, (int)X.Num(X.At(cols, "num"), 1, 1));
            float space = X.Num(X.At(cols, "space"), 20, 36);
            return Enumerable.Range(0, n).Select(i => new Column((ClientWidth - space * (n - 1)) / n, space));
        }
    }

    public class Section : DocumentObject
    {
        internal OpenXmlElement SectPr;
        internal readonly Document Doc;
        internal Section(Document doc) { Doc = doc; Add(Body); Body.Owner = this; HeadersFooters.Owner = this; }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Section;
        public Body Body { get; } = new Body();
        public ObjectList<Paragraph> Paragraphs => Body.Paragraphs;
        public ObjectList<Table> Tables => Body.Tables;
        public PageSetup PageSetup => new PageSetup(SectPr, Doc);
        public ObjectList<Column> Columns => new ObjectList<Column>(PageSetup.Columns());
        public HeadersFooters HeadersFooters { get; } = new HeadersFooters();
    }

    public class BuiltinDocumentProperties
    {
        /// <summary>
        /// These setters are internal, so callers can only read the properties. Spire.Doc lets
        /// callers set Title, Author and the other built-in properties.
        /// </summary>
        public string Title { get; internal set; }
        public string Subject { get; internal set; }
        public string Author { get; internal set; }
        public string Manager { get; internal set; }
        public string Company { get; internal set; }
        public string Category { get; internal set; }
        public string Keywords { get; internal set; }
        public string Comments { get; internal set; }
    }

    public class Watermark
    {
        public WatermarkType Type { get; internal set; }
    }

    /// <summary>A text watermark: the VML text path shape in a header.</summary>
    public class TextWatermark : Watermark
    {
        public string Text { get; internal set; }
        public string FontName { get; internal set; }
        public float FontSize { get; internal set; }
        public Color Color { get; internal set; }
        public bool Semitransparent { get; internal set; }
    }

    public class Style : IStyle
    {
        internal Style(string name, StyleType type)
        {
            StyleType = type;
            StyleId = string.Concat(name.Split(' ').Where(w => w.Length > 0).Select(w => char.ToUpperInvariant(w[0]) + w.Substring(1)));
        }
        public string StyleId { get; }
        public StyleType StyleType { get; }
    }

    public class ParagraphStyle : Style
    {
        /// <summary>
        /// This constructor is internal and Styles has no Add, so callers cannot create or register
        /// a style. Spire.Doc offers a public ParagraphStyle constructor that takes the document,
        /// and a Styles.Add for it.
        /// </summary>
        internal ParagraphStyle(string name, ParagraphFormat pf, CharacterFormat cf) : base(name, StyleType.ParagraphStyle)
        {
            ParagraphFormat = pf;
            CharacterFormat = cf;
        }
        public ParagraphFormat ParagraphFormat { get; }
        public CharacterFormat CharacterFormat { get; }
    }

    public partial class Document
    {
        WordprocessingDocument pkg;
        readonly Dictionary<string, OpenXmlElement> styles = new Dictionary<string, OpenXmlElement>();
        OpenXmlElement defPPr, defRPr, theme, numbering;
        string defPStyle;
        internal bool EvenAndOdd;

        public ObjectList<Section> Sections { get; } = new ObjectList<Section>();
        public ObjectList<IStyle> Styles { get; } = new ObjectList<IStyle>();
        public ObjectList<Field> Fields { get; } = new ObjectList<Field>();
        public ObjectList<Bookmark> Bookmarks { get; } = new ObjectList<Bookmark>();
        public ObjectList<Footnote> Footnotes { get; } = new ObjectList<Footnote>();
        public ObjectList<Footnote> Endnotes { get; } = new ObjectList<Footnote>();
        public ObjectList<Comment> Comments { get; } = new ObjectList<Comment>();
        public BuiltinDocumentProperties BuiltinDocumentProperties { get; private set; } = new BuiltinDocumentProperties();
        public Background Background { get; private set; } = new Background();
        /// <summary>
        /// The setter is private and SetWatermark is internal, so callers can only read the
        /// watermark. Spire.Doc lets callers assign a TextWatermark or PictureWatermark to
        /// Document.Watermark to add one.
        /// </summary>
        public Watermark Watermark { get; private set; } = new Watermark();

        /// <summary>Reads a .docx into memory; the file is not kept open.</summary>
        public void LoadFromFile(string fileName)
        {
            Close();
            pkg = WordprocessingDocument.Open(new MemoryStream(File.ReadAllBytes(fileName)), false);
            var main = pkg.MainDocumentPart;
            var st = main.StyleDefinitionsPart?.RootElement;
            defPPr = X.Ch(X.Ch(X.Ch(st, "docDefaults"), "pPrDefault"), "pPr");
            defRPr = X.Ch(X.Ch(X.Ch(st, "docDefaults"), "rPrDefault"), "rPr");
            theme = main.ThemePart?.RootElement;
            numbering = main.NumberingDefinitionsPart?.RootElement;
            EvenAndOdd = X.OnOff(X.Ch(main.DocumentSettingsPart?.RootElement, "evenAndOddHeaders"), false);
            // every style first, so that a style based on one written after it still inherits
            foreach (var s in st?.ChildElements.Where(e => e.LocalName == "style") ?? Enumerable.Empty<OpenXmlElement>())
                if (X.At(s, "styleId") is string sid) styles[sid] = s;
            foreach (var s in st?.ChildElements.Where(e => e.LocalName == "style") ?? Enumerable.Empty<OpenXmlElement>())
            {
                var id = X.At(s, "styleId");
                if (id == null) continue;
                var type = X.At(s, "type");
                if (type == "paragraph" && X.OnOffText(X.At(s, "default"), false)) defPStyle = id;
                var name = X.At(X.Ch(s, "name"), "val") ?? id;
                if (type == "paragraph")
                {
                    var pc = StyleChain(id, "pPr", defPPr);
                    var rc = StyleChain(id, "rPr", defRPr);
                    Styles.L.Add(new ParagraphStyle(name, new ParagraphFormat(pc), new CharacterFormat(rc, this)));
                }
                else Styles.L.Add(new Style(name, type == "character" ? StyleType.CharacterStyle : type == "table" ? StyleType.TableStyle : StyleType.ListStyle));
            }
            ReadProperties();
            new Loader(this, main).Load();
        }

        /// <summary>Releases the loaded document; the object can load another file.</summary>
        public void Close()
        {
            pkg?.Dispose();
            pkg = null;
            styles.Clear();
            defPStyle = null;
            foreach (var l in new IList[] { Sections.L, Styles.L, Fields.L, Bookmarks.L, Footnotes.L, Endnotes.L, Comments.L }) l.Clear();
            BuiltinDocumentProperties = new BuiltinDocumentProperties();
            Background = new Background();
            Watermark = new Watermark();
        }

        void ReadProperties()
        {
            var p = pkg.PackageProperties;
            var ext = pkg.ExtendedFilePropertiesPart?.RootElement;
            BuiltinDocumentProperties = new BuiltinDocumentProperties
            {
                Title = p.Title, Subject = p.Subject, Author = p.Creator, Keywords = p.Keywords, Comments = p.Description, Category = p.Category,
                Company = X.Ch(ext, "Company")?.InnerText, Manager = X.Ch(ext, "Manager")?.InnerText
            };
        }

        /// <summary>The page count Word saved in the extended properties, else one more than the page and section breaks.</summary>
        public int GetPageCount()
        {
            // Spire.Doc lays the document out to count its pages. This stub never paginates.
            // Without a saved Pages value above zero, text that runs over a page adds nothing to
            // the count, and with no document loaded the result is 0.
            if (int.TryParse(X.Ch(pkg?.ExtendedFilePropertiesPart?.RootElement, "Pages")?.InnerText, out int n) && n > 0) return n;
            var body = pkg?.MainDocumentPart?.Document?.Body;
            if (body == null) return 0;
            return 1 + body.Descendants().Count(e =>
                (e.LocalName == "br" && X.At(e, "type") == "page")
                || (e.LocalName == "pageBreakBefore" && X.OnOff(e, true))
                || (e.LocalName == "sectPr" && e.Parent?.LocalName == "pPr" && X.At(X.Ch(e, "type"), "val") != "continuous"));
        }

        public TextSelection FindString(string given, bool caseSensitive, bool wholeWord) =>
            FindAllString(given, caseSensitive, wholeWord)?[0];

        /// <summary>Every match inside single paragraphs (body, tables, text boxes) in document order; null when none.</summary>
        public TextSelection[] FindAllString(string given, bool caseSensitive, bool wholeWord)
        {
            var pattern = Regex.Escape(given);
            if (wholeWord) pattern = @"(?<![A-Za-z0-9_])" + pattern + @"(?![A-Za-z0-9_])";
            var re = new Regex(pattern, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            var found = new List<TextSelection>();
            foreach (var s in Sections)
                foreach (var p in Paras(s.Body))
                    foreach (Match m in re.Matches(p.Text))
                        found.Add(new TextSelection(p, p, m.Index, m.Index + m.Length));
            return found.Count == 0 ? null : found.ToArray();
        }

        static IEnumerable<Paragraph> Paras(DocumentObject o)
        {
            if (o is Paragraph p) yield return p;
            foreach (var c in o.ChildObjects)
                foreach (var q in Paras(c)) yield return q;
        }

        // ---- format resolution ----

        Chain StyleChain(string id, string prop, OpenXmlElement defaults, Chain c = null)
        {
            c = c ?? new Chain();
            for (int n = 0; id != null && n < 20 && styles.TryGetValue(id, out var s); n++)
            {
                var e = X.Ch(s, prop);
                if (e != null) c.L.Add(e);
                id = X.At(X.Ch(s, "basedOn"), "val");
            }
            if (defaults != null) c.L.Add(defaults);
            return c;
        }

        internal string PStyle(OpenXmlElement pPr) => X.At(X.Ch(pPr, "pStyle"), "val") ?? defPStyle;

        internal string StyleName(OpenXmlElement pPr)
        {
            var id = PStyle(pPr);
            return id != null && styles.TryGetValue(id, out var s) ? X.At(X.Ch(s, "name"), "val") ?? id : "Normal";
        }

        internal ParagraphFormat ParaFormat(OpenXmlElement pPr)
        {
            var c = new Chain();
            if (pPr != null) c.L.Add(pPr);
            return new ParagraphFormat(StyleChain(PStyle(pPr), "pPr", defPPr, c)) { Own = pPr };
        }

        internal CharacterFormat CharFormat(OpenXmlElement run, OpenXmlElement pPr)
        {
            var c = new Chain();
            var rPr = X.Ch(run, "rPr");
            if (rPr != null) c.L.Add(rPr);
            StyleChain(X.At(X.Ch(rPr, "rStyle"), "val"), "rPr", null, c);
            return new CharacterFormat(StyleChain(PStyle(pPr), "rPr", defRPr, c), this) { Own = rPr };
        }

        internal TableFormat TableFormat(OpenXmlElement tblPr) =>
            new TableFormat(StyleChain(X.At(X.Ch(tblPr, "tblStyle"), "val"), "tblPr", null, new Chain { L = { tblPr } }));

        internal string StyleNameOf(string id) =>
            id != null && styles.TryGetValue(id, out var s) ? X.At(X.Ch(s, "name"), "val") ?? id : "";

        /// <summary>numPr of the paragraph or its style → numbering level format: bullet or numbered.</summary>
        internal ListType ListTypeOf(OpenXmlElement pPr)
        {
            var c = new Chain();
            if (pPr != null) c.L.Add(pPr);
            StyleChain(PStyle(pPr), "pPr", null, c);
            var numPr = c.Get("numPr");
            var numId = X.At(X.Ch(numPr, "numId"), "val");
            var ilvl = X.At(X.Ch(numPr, "ilvl"), "val") ?? "0";
            if (numId == null || numId == "0" || numbering == null) return ListType.NoList;
            var num = numbering.ChildElements.FirstOrDefault(e => e.LocalName == "num" && X.At(e, "numId") == numId);
            var absId = X.At(X.Ch(num, "abstractNumId"), "val");
            var abs = numbering.ChildElements.FirstOrDefault(e => e.LocalName == "abstractNum" && X.At(e, "abstractNumId") == absId);
            var lvl = abs?.ChildElements.FirstOrDefault(e => e.LocalName == "lvl" && X.At(e, "ilvl") == ilvl);
            if (num == null) return ListType.NoList;
            return X.At(X.Ch(lvl, "numFmt"), "val") == "bullet" ? ListType.Bulleted : ListType.Numbered;
        }

        /// <summary>A theme font name (minorHAnsi, majorEastAsia...): the latin face, or the East Asian one (Simplified Chinese script if the ea face is empty).</summary>
        internal string ThemeFont(string themeName)
        {
            var scheme = X.D(theme, "fontScheme");
            var font = X.Ch(scheme, themeName.StartsWith("major") ? "majorFont" : "minorFont");
            if (themeName.EndsWith("EastAsia"))
            {
                var ea = X.At(X.Ch(font, "ea"), "typeface");
                return string.IsNullOrEmpty(ea) ? X.At(font?.ChildElements.FirstOrDefault(e => e.LocalName == "font" && X.At(e, "script") == "Hans"), "typeface") : ea;
            }
            return X.At(X.Ch(font, "latin"), "typeface");
        }

        internal Color ThemeColor(string name)
        {
            var map = new Dictionary<string, string> { { "bg1", "lt1" }, { "tx1", "dk1" }, { "bg2", "lt2" }, { "tx2", "dk2" } };
            var c = X.Ch(X.D(theme, "clrScheme"), map.TryGetValue(name ?? "", out var m) ? m : name);
            return X.DCol(c, this);
        }

        internal void SetWatermark(Watermark w) => Watermark = w;
        internal void SetBackground(Background b) => Background = b;
    }
}
