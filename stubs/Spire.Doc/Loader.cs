// A small replacement of the Spire.Doc API, written from the calls that MineVo makes (003 XSpireDoc, 008),
// over DocumentFormat.OpenXml. This file: builds the document tree from the parts of a .docx (body, sections,
// headers and footers, notes, comments, background and watermark).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using Spire.Doc.Formatting;

namespace Spire.Doc
{
    class Loader
    {
        const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>An open field: its code runs until the separate mark, its result until the end mark.</summary>
        class Open { public Field F; public bool InCode; }

        /// <summary>One flow of text (body, a header, a note, a text box): open fields and comment ranges.</summary>
        class Story
        {
            public Section Sec;
            public OpenXmlPart Part;
            public readonly Stack<Open> Fields = new Stack<Open>();
            public readonly List<Comment> Comments = new List<Comment>();
            public Story(Section sec, OpenXmlPart part) { Sec = sec; Part = part; }
        }

        readonly Document doc;
        readonly MainDocumentPart main;
        readonly Dictionary<string, Comment> comments = new Dictionary<string, Comment>();
        Dictionary<string, OpenXmlElement> footnotes, endnotes;

        internal Loader(Document doc, MainDocumentPart main) { this.doc = doc; this.main = main; }

        static IEnumerable<OpenXmlElement> Kids(OpenXmlElement e, string name) =>
            e?.ChildElements.Where(c => c.LocalName == name) ?? Enumerable.Empty<OpenXmlElement>();

        static Dictionary<string, OpenXmlElement> Notes(OpenXmlElement root, string name)
        {
            var d = new Dictionary<string, OpenXmlElement>();
            foreach (var n in Kids(root, name)) d[X.At(n, "id") ?? ""] = n;
            return d;
        }

        internal void Load()
        {
            footnotes = Notes(main.FootnotesPart?.RootElement, "footnote");
            endnotes = Notes(main.EndnotesPart?.RootElement, "endnote");
            var cpart = main.WordprocessingCommentsPart;
            foreach (var c in Kids(cpart?.RootElement, "comment"))
            {
                var cm = new Comment();
                Block(c, cm.Body, new Story(null, cpart));
                comments[X.At(c, "id") ?? ""] = cm;
                doc.Comments.L.Add(cm);
            }

            var root = main.Document;
            var body = X.Ch(root, "body");
            var sec = new Section(doc);
            var story = new Story(sec, main);
            foreach (var c in body?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
            {
                if (c.LocalName == "sectPr") continue;
                Item(c, sec.Body, story);
                var sp = X.Ch(X.Ch(c, "pPr"), "sectPr");
                if (c.LocalName == "p" && sp != null)
                {
                    sec.SectPr = sp;
                    doc.Sections.L.Add(sec);
                    story.Sec = sec = new Section(doc);
                }
            }
            sec.SectPr = X.Ch(body, "sectPr");
            doc.Sections.L.Add(sec);

            foreach (var s in doc.Sections)
                foreach (var r in s.SectPr?.ChildElements.Where(e => e.LocalName == "headerReference" || e.LocalName == "footerReference") ?? Enumerable.Empty<OpenXmlElement>())
                {
                    var part = main.GetPartById(X.At(r, "id", R));
                    var hf = s.HeadersFooters.Parts[(r.LocalName == "headerReference" ? "header " : "footer ") + (X.At(r, "type") ?? "default")] = new HeaderFooter();
                    Block(part.RootElement, hf, new Story(s, part));
                }

            var bg = X.Ch(root, "background");
            if (bg != null) doc.SetBackground(Background.FromVml(X.Col(X.At(bg, "color")), X.Ch(bg, "background") ?? bg, Image));
            ReadWatermark();
        }

        byte[] Image(string id)
        {
            using (var s = main.GetPartById(id).GetStream())
            using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
        }

        /// <summary>Word keeps a watermark as a VML shape in a header whose id holds "watermark" in any case
        /// (PowerPlusWaterMarkObject..., WordPictureWatermark...): a text path, or a picture.</summary>
        void ReadWatermark()
        {
            foreach (var part in main.HeaderParts)
                foreach (var shape in part.RootElement.Descendants().Where(e => (X.At(e, "id") ?? "").IndexOf("watermark", StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    var path = X.Ch(shape, "textpath");
                    if (path != null)
                    {
                        var css = X.VmlStyle(path);
                        doc.SetWatermark(new TextWatermark
                        {
                            Type = WatermarkType.TextWatermark,
                            Text = X.At(path, "string"),
                            FontName = css.TryGetValue("font-family", out var f) ? f.Trim('"', '\'') : "",
                            FontSize = css.TryGetValue("font-size", out var z) ? X.Len(z) : 0,
                            Color = X.Col(X.At(shape, "fillcolor")),
                            Semitransparent = X.Opacity(X.At(X.Ch(shape, "fill"), "opacity")) < 1
                        });
                        return;
                    }
                    if (X.Ch(shape, "imagedata") != null)
                    {
                        // A picture watermark is kept by its type only, with no image, whereas
                        // Spire.Doc gives a PictureWatermark that holds the picture.
                        doc.SetWatermark(new Watermark { Type = WatermarkType.PictureWatermark });
                        return;
                    }
                }
        }

        void Block(OpenXmlElement container, DocumentObject owner, Story st)
        {
            foreach (var c in container?.ChildElements ?? Enumerable.Empty<OpenXmlElement>()) Item(c, owner, st);
        }

        void Item(OpenXmlElement c, DocumentObject owner, Story st)
        {
            switch (c.LocalName)
            {
                case "p": owner.Add(Para(c, st)); break;
                case "tbl": owner.Add(Table(c, st)); break;
                case "sdt":
                    var sdt = new StructureDocumentTag();
                    Block(X.Ch(c, "sdtContent"), sdt.SDTContent, st);
                    owner.Add(sdt);
                    break;
                case "customXml": Block(c, owner, st); break;
            }
        }

        Table Table(OpenXmlElement el, Story st)
        {
            var t = new Table(doc, el);
            int ri = 0;
            foreach (var tr in Kids(el, "tr"))
            {
                var row = new TableRow(t, tr, ri++);
                int ci = 0;
                foreach (var tc in Kids(tr, "tc"))
                {
                    var cell = new TableCell(row, tc, ci++);
                    Block(tc, cell, st);
                    row.Add(cell);
                }
                t.Add(row);
            }
            return t;
        }

        Paragraph Para(OpenXmlElement el, Story st)
        {
            var p = new Paragraph(doc, el, st.Sec);
            foreach (var c in el.ChildElements) Inline(c, p, st);
            return p;
        }

        Field NewField(Paragraph p, OpenXmlElement run, string code)
        {
            var f = new Field(p, run);
            f.CodeText.Append(code);
            p.Add(f);
            doc.Fields.L.Add(f);
            return f;
        }

        void Inline(OpenXmlElement c, Paragraph p, Story st)
        {
            switch (c.LocalName)
            {
                case "r": Run(c, p, st); break;
                case "pPr": case "del": case "moveFrom": break;
                case "hyperlink":
                case "fldSimple":
                    string code;
                    if (c.LocalName == "fldSimple") code = X.At(c, "instr");
                    else if (X.At(c, "anchor") is string anchor) code = "HYPERLINK \\l \"" + anchor + "\"";
                    else code = "HYPERLINK \"" + st.Part.HyperlinkRelationships.FirstOrDefault(h => h.Id == X.At(c, "id", R))?.Uri.OriginalString + "\"";
                    st.Fields.Push(new Open { F = NewField(p, X.D(c, "r"), code) });
                    foreach (var g in c.ChildElements) Inline(g, p, st);
                    st.Fields.Pop();
                    break;
                case "bookmarkStart":
                    var b = new BookmarkStart(X.At(c, "name"), p);
                    p.Add(b);
                    doc.Bookmarks.L.Add(new Bookmark(b));
                    break;
                case "commentRangeStart":
                    if (comments.TryGetValue(X.At(c, "id") ?? "", out var cm)) st.Comments.Add(cm);
                    break;
                case "commentRangeEnd":
                    if (comments.TryGetValue(X.At(c, "id") ?? "", out cm)) st.Comments.Remove(cm);
                    break;
                case "AlternateContent":
                    foreach (var g in (X.Ch(c, "Choice") ?? X.Ch(c, "Fallback"))?.ChildElements ?? Enumerable.Empty<OpenXmlElement>()) Inline(g, p, st);
                    break;
                default: // ins, smartTag, customXml, sdt/sdtContent, moveTo...
                    foreach (var g in c.ChildElements) Inline(g, p, st);
                    break;
            }
        }

        /// <summary>A run: text outside fields becomes one TextRange; field marks, drawings and note references their own objects.</summary>
        void Run(OpenXmlElement r, Paragraph p, Story st)
        {
            var free = new StringBuilder();
            foreach (var c in r.ChildElements) RunItem(c, r, p, st, free);
            if (free.Length > 0) p.Add(new TextRange(p, r, free.ToString()));
        }

        void RunItem(OpenXmlElement c, OpenXmlElement r, Paragraph p, Story st, StringBuilder free)
        {
            var top = st.Fields.Count > 0 ? st.Fields.Peek() : null;
            switch (c.LocalName)
            {
                case "fldChar":
                    switch (X.At(c, "fldCharType"))
                    {
                        case "begin": st.Fields.Push(new Open { F = NewField(p, r, ""), InCode = true }); break;
                        case "separate": if (top != null) top.InCode = false; break;
                        case "end": if (top != null) st.Fields.Pop(); break;
                    }
                    break;
                case "instrText": if (top != null && top.InCode) top.F.CodeText.Append(c.InnerText); break;
                case "t": Text(c.InnerText, r, p, st, free); break;
                case "tab": Text("\t", r, p, st, free); break;
                case "br": case "cr":
                    var type = X.At(c, "type");
                    if (type == null || type == "textWrapping") Text("\v", r, p, st, free);
                    break;
                case "noBreakHyphen": Text("-", r, p, st, free); break;
                case "drawing": case "pict": Shape(c, p, st); break;
                case "AlternateContent":
                    foreach (var g in (X.Ch(c, "Choice") ?? X.Ch(c, "Fallback"))?.ChildElements ?? Enumerable.Empty<OpenXmlElement>()) RunItem(g, r, p, st, free);
                    break;
                case "footnoteReference": case "endnoteReference":
                    bool foot = c.LocalName == "footnoteReference";
                    var note = new Footnote(p, foot ? FootnoteType.Footnote : FootnoteType.Endnote);
                    if ((foot ? footnotes : endnotes).TryGetValue(X.At(c, "id") ?? "", out var ne))
                        Block(ne, note.TextBody, new Story(st.Sec, foot ? (OpenXmlPart)main.FootnotesPart : main.EndnotesPart));
                    p.Add(note);
                    (foot ? doc.Footnotes : doc.Endnotes).L.Add(note);
                    break;
            }
        }

        void Text(string s, OpenXmlElement r, Paragraph p, Story st, StringBuilder free)
        {
            if (st.Fields.Count > 0 && st.Fields.Peek().InCode) return;
            p.AddText(r, s);
            if (st.Fields.Count == 0) free.Append(s);
            foreach (var o in st.Fields) if (!o.InCode) o.F.Text += s;
            foreach (var cm in st.Comments) cm.AddText(p, r, s);
        }

        /// <summary>w:drawing (wp:anchor/inline) or w:pict (VML): a text box, a picture or another shape.</summary>
        void Shape(OpenXmlElement c, Paragraph p, Story st)
        {
            var el = c.LocalName == "drawing"
                ? c.ChildElements.FirstOrDefault(x => x.LocalName == "anchor" || x.LocalName == "inline")
                : c.ChildElements.FirstOrDefault(x => x.NamespaceUri == X.Vml && x.LocalName != "shapetype");
            if (el == null) return;
            var txbx = X.D(el, "txbxContent");
            if (txbx != null)
            {
                var tb = new TextBox(p, el);
                Block(txbx, tb, new Story(st.Sec, st.Part));
                p.Add(tb);
            }
            else if (X.D(el, "pic") != null || (el.NamespaceUri == X.Vml && X.Ch(el, "imagedata") != null)) p.Add(new DocPicture(p, el));
            else p.Add(new ShapeObject(p, el));
        }
    }
}
