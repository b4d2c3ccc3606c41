using System;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;

namespace SymeTec.API.Office
{
    /// <summary>
    /// Writes a paper into a new Word document (.docx) through Spire.Doc: InitDocx, then footers and
    /// content, then CreateDocx saves it.
    /// </summary>
    public class SpireDocHelper
    {
        private Document doc;
        private string path = string.Empty;

        /// <summary>
        /// Starts a document of one section that CreateDocx saves to path.
        /// </summary>
        public Document InitDocx(string path)
        {
            this.path = path;
            doc = new Document();
            doc.AddSection();
            return doc;
        }

        /// <summary>
        /// Puts the text, centred, into the footer of every section.
        /// </summary>
        public void AddFooters(Document docx, string text)
        {
            foreach (Section section in docx.Sections)
            {
                Paragraph para = section.HeadersFooters.Footer.AddParagraph();
                para.Format.HorizontalAlignment = HorizontalAlignment.Center;
                para.AppendText(text);
            }
        }

        /// <summary>
        /// Adds the text at the end of the document, one paragraph a line ("\r\n"); lineSpacing is in
        /// percent of single spacing, fontSize in points.
        /// </summary>
        public void InsertContent(Document docx, string text, int lineSpacing = 100, int fontSize = 12, string fontName = "宋体", HorizontalAlignment alignment = HorizontalAlignment.Left, bool bold = false)
        {
            Section section = docx.Sections[docx.Sections.Count - 1];
            foreach (string line in text.Split(new string[] { "\r\n" }, StringSplitOptions.None))
            {
                Paragraph para = section.Body.AddParagraph();
                para.Format.HorizontalAlignment = alignment;
                para.Format.LineSpacing = 12f * lineSpacing / 100;
                TextRange range = para.AppendText(line);
                range.CharacterFormat.FontName = fontName;
                range.CharacterFormat.FontSize = fontSize;
                range.CharacterFormat.Bold = bold;
            }
        }

        /// <summary>
        /// Saves the document begun by InitDocx as .docx, to fileName when one is given, else to the
        /// path InitDocx took; path returns the file written.
        /// </summary>
        public void CreateDocx(string fileName, ref string path)
        {
            path = fileName != "" ? fileName : this.path;
            doc.SaveToFile(path, FileFormat.Docx);
        }
    }
}
