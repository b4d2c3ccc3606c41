// A small replacement of the Spire.Doc API, written from the calls that MineVo makes (003 XSpireDoc, 008),
// over DocumentFormat.OpenXml. This file: a new document built in memory (sections, paragraphs, text runs,
// headers and footers) written out as a .docx, as SymeTec.API.Office.SpireDocHelper exports a paper.
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Documents;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    public enum FileFormat { Docx }

    public partial class Document
    {
        /// <summary>Adds an empty section (page setup as Word's defaults) at the end.</summary>
        public Section AddSection()
        {
            var section = new Section(this) { SectPr = new W.SectionProperties() };
            Sections.L.Add(section);
            return section;
        }

        /// <summary>Writes the paragraphs of each section, with its headers and footers, to a new .docx file.</summary>
        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            using (var package = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
            {
                var main = package.AddMainDocumentPart();
                var body = new W.Body();
                for (int i = 0; i < Sections.Count; i++)
                {
                    var section = Sections[i];
                    foreach (var p in section.Body.ChildObjects.OfType<Paragraph>()) body.Append(p.El.CloneNode(true));
                    var sectPr = (section.SectPr ?? new W.SectionProperties()).CloneNode(true);
                    foreach (var hf in section.HeadersFooters.Parts.Where(h => h.Value.ChildObjects.Count > 0))
                    {
                        string[] key = hf.Key.Split(' ');
                        var type = key[1] == "even" ? W.HeaderFooterValues.Even : key[1] == "first" ? W.HeaderFooterValues.First : W.HeaderFooterValues.Default;
                        var paras = hf.Value.ChildObjects.OfType<Paragraph>().Select(p => p.El.CloneNode(true));
                        if (key[0] == "header")
                        {
                            var part = main.AddNewPart<HeaderPart>();
                            part.Header = new W.Header(paras);
                            sectPr.PrependChild(new W.HeaderReference { Type = type, Id = main.GetIdOfPart(part) });
                        }
                        else
                        {
                            var part = main.AddNewPart<FooterPart>();
                            part.Footer = new W.Footer(paras);
                            sectPr.PrependChild(new W.FooterReference { Type = type, Id = main.GetIdOfPart(part) });
                        }
                    }
                    if (i < Sections.Count - 1) body.Append(new W.Paragraph(new W.ParagraphProperties(sectPr)));
                    else body.Append(sectPr);
                }
                main.Document = new W.Document(body);
            }
        }
    }
}
