// A small replacement of the Spire.Doc API, written from the calls that MineVo makes (003 XSpireDoc, 008),
// over DocumentFormat.OpenXml. This file: the objects of the document tree (paragraphs, text runs, fields,
// pictures, shapes, text boxes, tables, notes, bookmarks, comments) and the text search results.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using Spire.Doc.Formatting;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Documents
{
    public class Paragraph : DocumentObject
    {
        internal readonly Document Doc;
        internal readonly OpenXmlElement El;
        /// <summary>The visible text of the paragraph, run by run: (run element, offset, text).</summary>
        internal readonly List<(OpenXmlElement run, int start, string text)> Segs = new List<(OpenXmlElement, int, string)>();
        readonly StringBuilder text = new StringBuilder();

        internal Paragraph(Document doc, OpenXmlElement el, Section section) { Doc = doc; El = el; ParentSection = section; }

        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Paragraph;
        public string Text => text.ToString();
        public int CharCount => text.Length;
        public Section ParentSection { get; }
        internal OpenXmlElement PPr => X.Ch(El, "pPr");
        public string StyleName => Doc.StyleName(PPr);
        public ParagraphFormat Format => Doc.ParaFormat(PPr);
        public ListFormat ListFormat => new ListFormat(Doc.ListTypeOf(PPr));

        internal void AddText(OpenXmlElement run, string s)
        {
            Segs.Add((run, text.Length, s));
            text.Append(s);
        }

        internal OpenXmlElement RunAt(int offset) =>
            Segs.FirstOrDefault(s => offset >= s.start && offset < s.start + s.text.Length).run ?? Segs.LastOrDefault().run;

        /// <summary>The first non-empty match in the paragraph text, or null.</summary>
        public TextSelection Find(Regex pattern)
        {
            var m = pattern.Match(Text);
            while (m.Success && m.Length == 0) m = m.NextMatch();
            return m.Success ? new TextSelection(this, this, m.Index, m.Index + m.Length) : null;
        }

        /// <summary>Adds a run of text at the end of a paragraph built in memory.</summary>
        public TextRange AppendText(string text)
        {
            var run = new W.Run(new W.RunProperties(), new W.Text(text) { Space = SpaceProcessingModeValues.Preserve });
            El.AppendChild(run);
            AddText(run, text);
            var range = new TextRange(this, run, text);
            Add(range);
            return range;
        }

        /// <summary>Adds a field of the given type at the end of the paragraph, in memory; its result is empty until Word updates it.</summary>
        public Field AppendField(string fieldName, FieldType fieldType)
        {
            // fieldName is ignored and nothing is added to El, so the field exists only in the
            // object tree, unlike Spire.Doc, which puts the field's marks into the paragraph; the
            // code is the type name without its first five letters, upper-cased, so FieldDate
            // gives DATE.
            var f = new Field(this, null) { FixedType = fieldType };
            f.CodeText.Append(fieldType.ToString().Substring(5).ToUpperInvariant());
            Add(f);
            return f;
        }
    }

    public class TextSelection
    {
        readonly Paragraph p;
        readonly int start, end;

        /// <summary>Characters start (inclusive) to end (exclusive) of the start paragraph; the callers select within one paragraph.</summary>
        public TextSelection(Paragraph startPara, Paragraph endPara, int startCharPos, int endCharPos)
        {
            // endPara is ignored and every offset is read in startPara, while a Spire.Doc
            // TextSelection can run from startPara into a later endPara.
            p = startPara; start = startCharPos; end = endCharPos;
        }

        public string SelectedText => p.Text.Substring(start, end - start);
        public int Count => GetAsRange().Length;

        /// <summary>The selected text as one range, formatted as the run where it starts.</summary>
        public TextRange GetAsOneRange() => new TextRange(p, p.RunAt(start), SelectedText);

        /// <summary>One range for each run the selection covers, cut to the selection.</summary>
        public TextRange[] GetAsRange() => p.Segs
            .Where(s => s.start < end && s.start + s.text.Length > start)
            .Select(s =>
            {
                // Each range here is a new object cut from the paragraph text and is not placed in
                // the paragraph, and no run is split, whereas Spire.Doc splits the runs at the
                // selection's ends so that the ranges it gives are part of the document.
                int a = Math.Max(start, s.start), b = Math.Min(end, s.start + s.text.Length);
                return new TextRange(p, s.run, p.Text.Substring(a, b - a));
            }).ToArray();
    }

    public class StructureDocumentTag : DocumentObject
    {
        internal StructureDocumentTag() { Add(SDTContent); }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.StructureDocumentTag;
        public Body SDTContent { get; } = new Body();
    }

    public class BookmarkStart : DocumentObject
    {
        internal BookmarkStart(string name, Paragraph owner) { Name = name; OwnerParagraph = owner; }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.BookmarkStart;
        public string Name { get; }
        public Paragraph OwnerParagraph { get; }
    }
}

namespace Spire.Doc.Fields
{
    public class TextRange : DocumentObject
    {
        internal readonly OpenXmlElement Run;
        internal TextRange(Paragraph owner, OpenXmlElement run, string text) { OwnerParagraph = owner; Run = run; Text = text; }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.TextRange;
        public string Text { get; internal set; }
        public Paragraph OwnerParagraph { get; }
        public CharacterFormat CharacterFormat => OwnerParagraph.Doc.CharFormat(Run, OwnerParagraph.PPr);
    }

    /// <summary>A field (complex, simple, or a w:hyperlink element as a HYPERLINK field); Text is its result.</summary>
    public class Field : TextRange
    {
        internal readonly StringBuilder CodeText = new StringBuilder();
        internal FieldType? FixedType;
        internal Field(Paragraph owner, OpenXmlElement run) : base(owner, run, "") { }

        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Field;
        public string Code => CodeText.ToString().Trim();
        public string FieldText => Text;

        public FieldType Type
        {
            get
            {
                if (FixedType.HasValue) return FixedType.Value;
                var word = Code.Split(' ', '\\')[0];
                return word.StartsWith("=") ? FieldType.FieldFormula : X.En("Field" + word, FieldType.FieldUnknown);
            }
        }

        /// <summary>The target of a HYPERLINK field (address or \l bookmark), else the result text.</summary>
        public string Value
        {
            get
            {
                var m = Regex.Match(Code, "^HYPERLINK\\s+(?:\\\\l\\s+)?\"([^\"]*)\"", RegexOptions.IgnoreCase);
                return m.Success ? m.Groups[1].Value : FieldText;
            }
        }
    }

    /// <summary>A drawing (wp:anchor / wp:inline) or a VML shape in a run.</summary>
    public abstract class ShapeBase : DocumentObject
    {
        internal readonly OpenXmlElement El;
        internal readonly bool Vml;
        internal readonly Document Doc;
        readonly Dictionary<string, string> css;

        internal ShapeBase(Paragraph owner, OpenXmlElement el)
        {
            OwnerParagraph = owner; Doc = owner.Doc; El = el; Vml = el.NamespaceUri == X.Vml; css = X.VmlStyle(el);
        }

        internal string Css(string key) => css.TryGetValue(key, out var v) ? v : null;
        internal OpenXmlElement SpPr => X.D(El, "spPr");
        OpenXmlElement Ln => X.Ch(SpPr, "ln");
        float Emu(string attr) => X.Num(X.At(El, attr), 12700, 0);
        float Extent(string attr) => X.Num(X.At(X.Ch(El, "extent"), attr), 12700, 0);
        OpenXmlElement Pos(string axis, string name) => X.Ch(X.Ch(El, axis), name);

        public Paragraph OwnerParagraph { get; }
        public float Width => Vml ? X.Len(Css("width")) : Extent("cx");
        public float Height => Vml ? X.Len(Css("height")) : Extent("cy");
        public float DistanceTop => Vml ? X.Len(Css("mso-wrap-distance-top")) : Emu("distT");
        public float DistanceBottom => Vml ? X.Len(Css("mso-wrap-distance-bottom")) : Emu("distB");
        public float DistanceLeft => Vml ? X.Len(Css("mso-wrap-distance-left")) : Emu("distL");
        public float DistanceRight => Vml ? X.Len(Css("mso-wrap-distance-right")) : Emu("distR");
        public float HorizontalPosition => Vml ? X.Len(Css("margin-left") ?? Css("left")) : X.Num(Pos("positionH", "posOffset")?.InnerText, 12700, 0);
        public float VerticalPosition => Vml ? X.Len(Css("margin-top") ?? Css("top")) : X.Num(Pos("positionV", "posOffset")?.InnerText, 12700, 0);
        public ShapeHorizontalAlignment HorizontalAlignment => X.En(Vml ? Css("mso-position-horizontal") : Pos("positionH", "align")?.InnerText, ShapeHorizontalAlignment.None);
        public ShapeVerticalAlignment VerticalAlignment => X.En(Vml ? Css("mso-position-vertical") : Pos("positionV", "align")?.InnerText, ShapeVerticalAlignment.None);
        public float Rotation => Vml ? X.Num(Css("rotation"), 1, 0) : X.Num(X.At(X.D(El, "xfrm"), "rot"), 60000, 0);
        public string AlternativeText => (Vml ? X.At(El, "alt") : X.At(X.Ch(El, "docPr"), "descr")) ?? "";

        public Color StrokeColor => Vml
            ? (X.OnOffText(X.At(El, "stroked"), true) ? X.Col(X.At(El, "strokecolor") ?? "black") : Color.Empty)
            : X.DCol(X.Ch(Ln, "solidFill"), Doc);

        public float StrokeWeight => Vml ? X.Len(X.At(El, "strokeweight") ?? "0.75pt") : Ln == null ? 0 : X.Num(X.At(Ln, "w"), 12700, 0.75f);

        public ShapeLineStyle LineStyle
        {
            get
            {
                switch (Vml ? X.At(X.Ch(El, "stroke"), "linestyle") : X.At(Ln, "cmpd"))
                {
                    case "dbl": case "thinThin": return ShapeLineStyle.Double;
                    case "thickThin": return ShapeLineStyle.ThickThin;
                    case "thinThick": return ShapeLineStyle.ThinThick;
                    case "tri": case "thickBetweenThin": return ShapeLineStyle.Triple;
                    default: return ShapeLineStyle.Single;
                }
            }
        }

        public TextWrappingStyle TextWrappingStyle
        {
            get
            {
                if (Vml)
                {
                    if (Css("position") != "absolute") return TextWrappingStyle.Inline;
                    var type = X.At(X.Ch(El, "wrap"), "type");
                    if (type != null && type != "none") return X.En(type, TextWrappingStyle.Square);
                    return X.Num(Css("z-index"), 1, 0) < 0 ? TextWrappingStyle.Behind : TextWrappingStyle.InFrontOfText;
                }
                if (El.LocalName == "inline") return TextWrappingStyle.Inline;
                var w = El.ChildElements.FirstOrDefault(c => c.LocalName.StartsWith("wrap") && c.LocalName != "wrapNone");
                if (w != null) return X.En(w.LocalName.Substring(4), TextWrappingStyle.Square);
                return X.OnOffText(X.At(El, "behindDoc"), false) ? TextWrappingStyle.Behind : TextWrappingStyle.InFrontOfText;
            }
        }
    }

    public class DocPicture : ShapeBase
    {
        internal DocPicture(Paragraph owner, OpenXmlElement el) : base(owner, el) { }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.DocPicture;
        public SizeF Size => new SizeF(Width, Height);
        /// <summary>Brightness and contrast changes in percent (a:lum).</summary>
        public float Brightness => X.Num(X.At(X.D(El, "lum"), "bright"), 1000, 0);
        public float Contrast => X.Num(X.At(X.D(El, "lum"), "contrast"), 1000, 0);
        public Color TransparentColor => Vml ? X.Col(X.At(X.Ch(El, "imagedata"), "chromakey")) : X.DCol(X.D(El, "clrFrom"), Doc);
    }

    public class ShapeObject : ShapeBase
    {
        internal ShapeObject(Paragraph owner, OpenXmlElement el) : base(owner, el) { }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.ShapeObject;
    }

    public class TextBox : ShapeBase
    {
        internal TextBox(Paragraph owner, OpenXmlElement el) : base(owner, el) { }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.TextBox;
        /// <summary>The paragraphs of the box.</summary>
        public new ObjectList<Paragraph> ChildObjects => new ObjectList<Paragraph>(base.ChildObjects.OfType<Paragraph>());
        public TextBoxFormat Format => new TextBoxFormat(this);
        public bool ShadowEnabled => Vml ? X.OnOffText(X.At(X.Ch(El, "shadow"), "on"), false) : X.D(SpPr, "outerShdw") != null;

        /// <summary>The format of the first text in the box.</summary>
        public CharacterFormat CharacterFormat
        {
            get
            {
                var p = ChildObjects.FirstOrDefault(x => x.Segs.Count > 0) ?? ChildObjects.FirstOrDefault();
                return Doc.CharFormat(p?.Segs.FirstOrDefault().run, p?.PPr);
            }
        }

        internal Background Fill() => !Vml ? Background.FromDrawing(SpPr, Doc)
            : X.OnOffText(X.At(El, "filled"), true) ? Background.FromVml(X.Col(X.At(El, "fillcolor") ?? "white"), El, id => null)
            : new Background();

        internal TextDirection Direction()
        {
            var v = Vml ? X.VmlStyle(X.Ch(El, "textbox")).TryGetValue("layout-flow", out var f) ? f : null : X.At(X.D(El, "bodyPr"), "vert");
            switch (v)
            {
                case "vertical": case "vert": case "eaVert": case "mongolianVert": case "wordArtVertRtl": return TextDirection.TopToBottom;
                case "vert270": return TextDirection.BottomToTop;
                case "wordArtVert": return TextDirection.Stacked;
                default: return TextDirection.LeftToRight;
            }
        }
    }

    public class Footnote : DocumentObject
    {
        internal Footnote(Paragraph owner, FootnoteType type) { OwnerParagraph = owner; FootnoteType = type; }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Footnote;
        public FootnoteType FootnoteType { get; }
        /// <summary>The paragraph holding the reference mark.</summary>
        public Paragraph OwnerParagraph { get; }
        public Body TextBody { get; } = new Body();
        public DocumentObject FirstChild => TextBody.FirstChild;
    }

    public class Comment : DocumentObject
    {
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Comment;
        /// <summary>The comment's own paragraphs.</summary>
        public Body Body { get; } = new Body();
        /// <summary>The commented text, one range for each paragraph it covers.</summary>
        public ObjectList<TextRange> Items { get; } = new ObjectList<TextRange>();

        internal void AddText(Paragraph p, OpenXmlElement run, string s)
        {
            var last = Items.L.LastOrDefault();
            if (last != null && last.OwnerParagraph == p) last.Text += s;
            else Items.L.Add(new TextRange(p, run, s));
        }
    }
}

namespace Spire.Doc
{
    public class Bookmark
    {
        internal Bookmark(BookmarkStart start) { BookmarkStart = start; }
        public BookmarkStart BookmarkStart { get; }
    }

    public class Table : DocumentObject
    {
        internal readonly OpenXmlElement El;
        internal readonly Document Doc;
        internal Table(Document doc, OpenXmlElement el) { Doc = doc; El = el; }

        OpenXmlElement TblPr => X.Ch(El, "tblPr");
        internal List<float> Grid => X.Ch(El, "tblGrid")?.ChildElements.Where(c => c.LocalName == "gridCol")
            .Select(c => X.Num(X.At(c, "w"), 20, 0)).ToList() ?? new List<float>();

        public override DocumentObjectType DocumentObjectType => DocumentObjectType.Table;
        public ObjectList<TableRow> Rows => new ObjectList<TableRow>(ChildObjects.OfType<TableRow>());
        public TableRow FirstRow => Rows.FirstOrDefault();
        /// <summary>Row and cell, both from 0.</summary>
        public TableCell this[int row, int cell] => Rows[row].Cells[cell];
        public TableFormat TableFormat => Doc.TableFormat(TblPr);
        public string TableStyleName => Doc.StyleNameOf(X.At(X.Ch(TblPr, "tblStyle"), "val"));

        /// <summary>The preferred width when given in twips, else the sum of the grid columns.</summary>
        public float Width
        {
            get
            {
                var w = X.Ch(TblPr, "tblW");
                return X.At(w, "type") == "dxa" ? X.Num(X.At(w, "w"), 20, 0) : Grid.Sum();
            }
        }

        public float DefaultColumnWidth => Grid.FirstOrDefault();
        public float DefaultRowHeight => FirstRow?.Height ?? 0;

        /// <summary>A table border side (top, insideH...), from the table or its style.</summary>
        internal OpenXmlElement Border(string side)
        {
            foreach (var c in TableFormat.c.L)
            {
                var b = X.Side(X.Ch(c, "tblBorders"), side);
                if (b != null) return b;
            }
            return null;
        }
    }

    public class TableRow : DocumentObject
    {
        internal readonly OpenXmlElement El;
        internal readonly Table Table;
        internal readonly int Index;
        internal TableRow(Table table, OpenXmlElement el, int index) { Table = table; El = el; Index = index; }
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.TableRow;
        public ObjectList<TableCell> Cells => new ObjectList<TableCell>(ChildObjects.OfType<TableCell>());
        /// <summary>The set row height; 0 when the height is automatic.</summary>
        public float Height => X.Num(X.At(X.Ch(X.Ch(El, "trPr"), "trHeight"), "val"), 20, 0);
    }

    public class TableCell : Body
    {
        internal readonly OpenXmlElement El;
        internal readonly TableRow Row;
        internal readonly int Index;
        internal TableCell(TableRow row, OpenXmlElement el, int index) { Row = row; El = el; Index = index; }
        OpenXmlElement TcPr => X.Ch(El, "tcPr");
        public override DocumentObjectType DocumentObjectType => DocumentObjectType.TableCell;
        public CellFormat CellFormat => new CellFormat(TcPr, new Borders(Border));

        /// <summary>The cell's own border, else the table's outer or inside border for its place.</summary>
        OpenXmlElement Border(string side)
        {
            var own = X.Side(X.Ch(TcPr, "tcBorders"), side);
            if (own != null) return own;
            bool edge = side == "top" ? Row.Index == 0 : side == "bottom" ? Row.Index == Row.Table.Rows.Count - 1
                : side == "left" ? Index == 0 : Index == Row.Cells.Count - 1;
            return Row.Table.Border(edge ? side : side == "top" || side == "bottom" ? "insideH" : "insideV");
        }

        /// <summary>The cell width when given in twips, else its grid column's.</summary>
        public float GetCellWidth()
        {
            var w = X.Ch(TcPr, "tcW");
            if (X.At(w, "type") == "dxa") return X.Num(X.At(w, "w"), 20, 0);
            var grid = Row.Table.Grid;
            return Index < grid.Count ? grid[Index] : 0;
        }
    }
}
