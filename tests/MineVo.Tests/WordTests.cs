/*
 * Builds small .docx files from raw WordprocessingML with the OpenXml SDK and reads them back
 * through XSpireDoc, the way the question import and the scorer do. Docx assembles a package from
 * body, styles, header and footnote fragments, and P writes a one-run paragraph. Each test gets
 * its own temp folder, which Dispose removes. The scorer tests check XSpireDoc's string answers,
 * where sizes stored as half-points, twips and eighth-points come back as points.
 */
using System;
using System.Data;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using MineVo.DBUtility;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>.docx files made here with DocumentFormat.OpenXml, read through XSpireDoc as the question import and the Word scorer call it.</summary>
    public class WordTests : IDisposable
    {
        /// <summary>
        /// Namespace declarations for the w, r and v prefixes. Every part root below is parsed from
        /// a string, so each one needs them.
        /// </summary>
        const string NS = "xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:v=\"urn:schemas-microsoft-com:vml\"";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "wordtests_" + Guid.NewGuid().ToString("N"));

        public WordTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Writes a paragraph with exactly one run. xml:space="preserve" keeps leading and trailing
        /// spaces in the text, and empty pPr or rPr elements are allowed.
        /// </summary>
        static string P(string text, string rPr = "", string pPr = "") =>
            $"<w:p><w:pPr>{pPr}</w:pPr><w:r><w:rPr>{rPr}</w:rPr><w:t xml:space=\"preserve\">{text}</w:t></w:r></w:p>";

        /// <summary>
        /// Each optional part is added only when its fragment is given. The header also needs a
        /// headerReference in sectPr carrying its part's relationship id, or it is not attached to
        /// the section.
        /// </summary>
        private string Docx(string name, string body, string styles = null, string header = null, string footnote = null)
        {
            string path = Path.Combine(dir, name);
            using (var doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                string refs = "";
                if (header != null)
                {
                    var hp = main.AddNewPart<HeaderPart>();
                    hp.Header = new Header($"<w:hdr {NS}>{header}</w:hdr>");
                    refs = $"<w:headerReference w:type=\"default\" r:id=\"{main.GetIdOfPart(hp)}\"/>";
                }
                if (styles != null)
                    main.AddNewPart<StyleDefinitionsPart>().Styles = new Styles($"<w:styles {NS}>{styles}</w:styles>");
                if (footnote != null)
                    main.AddNewPart<FootnotesPart>().Footnotes = new Footnotes($"<w:footnotes {NS}><w:footnote w:id=\"1\">{P(footnote)}</w:footnote></w:footnotes>");
                // The section sets an A4 page in twips (11906 by 16838), with margins of 1440 at
                // top and bottom and 1800 at left and right, which the page-setup checks read
                // back.
                main.Document = new Document($"<w:document {NS}><w:body>{body}<w:sectPr>{refs}<w:pgSz w:w=\"11906\" w:h=\"16838\"/>" +
                    "<w:pgMar w:top=\"1440\" w:right=\"1800\" w:bottom=\"1440\" w:left=\"1800\" w:header=\"851\" w:footer=\"992\" w:gutter=\"0\"/></w:sectPr></w:body></w:document>");
                // GetDocumentPro("title") returns this package title, and disposing the document
                // at the end of using saves the file.
                doc.PackageProperties.Title = "排版练习";
            }
            return path;
        }

        [Fact]
        public void ImportReadsAQuestionBankIntoTheColumnsTheImportExpects()
        {
            // This is the layout the import parses: a section heading, a bracketed type marker, a
            // category line led by five asterisks, then numbered stems, lettered options and an
            // answer line. The first stem is split over two runs, one of them bold, to check that
            // the runs are joined.
            string body = P("一、单选题（共1题，每题3.0分）") + P("[单选题]") + P("*****计算机基础") + P("")
                + "<w:p><w:r><w:t>1.世界上第一台电子计算机</w:t></w:r><w:r><w:rPr><w:b/></w:rPr><w:t>诞生于哪一年？</w:t></w:r></w:p>"
                + P("A.1946") + P("B.1950") + P("C.1960") + P("D.1970") + P("答案：A")
                + P("[判断题]") + P("2.CPU是计算机的核心部件。") + P("答案：正确。");
            var doc = new XSpireDoc();
            doc.Open(Docx("bank.docx", body));
            // GetExcel returns one row per question, with the columns the import reads, keyed by
            // their Chinese headings.
            DataTable dt = doc.GetExcel();

            Assert.Equal(2, dt.Rows.Count);
            DataRow q = dt.Rows[0];
            // The number before the stem's full stop goes to its own column and is removed from
            // the stem, and the asterisks are removed from the category.
            Assert.Equal("1", q["序号"]);
            Assert.Equal("单选题", q["题型"]);
            Assert.Equal("计算机基础", q["分类"]);
            Assert.Equal("世界上第一台电子计算机诞生于哪一年？", q["题干"]);
            Assert.Equal("A.1946", q["选项A"]);
            Assert.Equal("D.1970", q["选项D"]);
            Assert.Equal("A", q["标准答案"]);
            Assert.Equal("解析：A。", q["详细解析"]);
            Assert.Equal("3", q["难度系数"]);
            DataRow tf = dt.Rows[1];
            Assert.Equal("判断题", tf["题型"]);
            Assert.Equal("2", tf["序号"]);
            // A true-or-false answer is stored as "1".
            Assert.Equal("1", tf["标准答案"]);
        }

        [Fact]
        public void ScorerReadsFontParagraphPageHeaderAndTableProperties()
        {
            // The default size of 21 half-points is 10.5 points. The heading style is based on
            // Normal but defined before it, which checks that basedOn is resolved regardless of
            // order.
            string styles = "<w:docDefaults><w:rPrDefault><w:rPr><w:rFonts w:ascii=\"Times New Roman\" w:eastAsia=\"宋体\"/><w:sz w:val=\"21\"/></w:rPr></w:rPrDefault></w:docDefaults>"
                // the heading comes before the Normal style it is based on; its hanging indent gives way to the paragraph's first-line indent
                + "<w:style w:type=\"paragraph\" w:styleId=\"1\"><w:name w:val=\"heading 1\"/><w:basedOn w:val=\"a\"/><w:pPr><w:spacing w:before=\"340\" w:line=\"360\" w:lineRule=\"auto\"/><w:ind w:hanging=\"420\"/><w:outlineLvl w:val=\"0\"/></w:pPr><w:rPr><w:b/></w:rPr></w:style>"
                + "<w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"a\"><w:name w:val=\"Normal\"/><w:pPr><w:jc w:val=\"both\"/></w:pPr></w:style>";
            // The top border has sz 12 in eighths of a point, which is 1.5 points. Grid widths of
            // 2000 and 3000 twips are 100 and 150 points.
            string table = "<w:tbl><w:tblPr><w:tblBorders><w:top w:val=\"double\" w:sz=\"12\" w:color=\"FF0000\"/></w:tblBorders></w:tblPr>"
                + "<w:tblGrid><w:gridCol w:w=\"2000\"/><w:gridCol w:w=\"3000\"/></w:tblGrid>"
                + "<w:tr><w:tc>" + P("姓名") + "</w:tc><w:tc>" + P("成绩") + "</w:tc></w:tr>"
                + "<w:tr><w:tc>" + P("张三") + "</w:tc><w:tc><w:tcPr><w:shd w:fill=\"FFFF00\"/></w:tcPr>" + P("单元格", "<w:b/>") + "</w:tc></w:tr></w:tbl>";
            // Worked through: sz 32 half-points gives 16 points, a left indent of 420 twips gives
            // 21, and a first-line indent of 480 gives 24.
            string body = P("标题文字", "<w:rFonts w:ascii=\"黑体\" w:eastAsia=\"黑体\"/><w:sz w:val=\"32\"/>",
                    "<w:pStyle w:val=\"1\"/><w:jc w:val=\"center\"/><w:ind w:left=\"420\" w:firstLine=\"480\"/>")
                + P("正文内容") + table + P("Summary", "<w:sz w:val=\"28\"/>");
            var word = new XSpireDoc();
            // A VML shape whose id names a picture watermark, placed in the header, is what
            // GetWaterMark reports as PictureWatermark.
            string watermark = "<w:p><w:r><w:pict><v:shape id=\"WordPictureWatermark1\" style=\"position:absolute;width:400pt;height:300pt\"><v:imagedata r:id=\"rId9\"/></v:shape></w:pict></w:r></w:p>";
            word.Open(Docx("samp1.docx", body, styles, P("页眉文字") + watermark));
            string remarks;

            // Paragraph indexes are 1-based, and the out remarks carries a label for the property
            // read.
            Assert.Equal("黑体", word.GetRangePro("paragraphs[1]", "font", "name", out remarks));
            Assert.Equal("字体名称", remarks);
            Assert.Equal("16", word.GetRangePro("paragraphs[1]", "font", "size", out remarks));
            Assert.Equal("True", word.GetRangePro("paragraphs[1]", "font", "bold", out remarks)); // from the heading style
            Assert.Equal("Center", word.GetRangePro("paragraphs[1]", "paragraphformat", "alignment", out remarks));
            // The paragraph's own first-line indent of 24 points replaces the style's hanging
            // indent.
            Assert.Equal("24", word.GetRangePro("paragraphs[1]", "paragraphformat", "firstlineindent", out remarks));
            Assert.Equal("21", word.GetRangePro("paragraphs[1]", "paragraphformat", "leftindent", out remarks));
            // The style's line value of 360, divided by 20, gives 18.
            Assert.Equal("18", word.GetRangePro("paragraphs[1]", "paragraphformat", "linespacing", out remarks));
            // text[...] selects a paragraph by a fragment of its text, and the answer is the
            // style's name, not its id.
            Assert.Equal("heading 1", word.GetRangePro("text[标题]", "style", "", out remarks));
            // the second paragraph has only the document defaults
            Assert.Equal("Times New Roman", word.GetRangePro("paragraphs[2]", "font", "name", out remarks));
            Assert.Equal("10.5", word.GetRangePro("paragraphs[2]", "font", "size", out remarks));
            Assert.Equal("14", word.GetRangePro("title[Summary]", "font", "size", out remarks));
            Assert.Equal("False", word.GetRangePro("paragraphs[2]", "font", "bold", out remarks));
            // GetStyle finds the heading by its Chinese display name. 340 twips of spacing before
            // is 17 points, and outline level 0 is reported as Level1.
            Assert.Equal("17", word.GetStyle("标题1", "paragraphformat", "beforespacing", out remarks));
            Assert.Equal("Level1", word.GetStyle("标题1", "paragraphformat", "outlinelevel", out remarks));
            // Justify comes from Normal's "both" alignment, reached through basedOn.
            Assert.Equal("Justify", word.GetStyle("标题1", "paragraphformat", "alignment", out remarks));

            // Margins come in top, right, bottom, left order: 1440 twips is 72 points and 1800 is
            // 90.
            Assert.Equal("72 90 72 90", word.GetPageSetup("margin", "", out remarks));
            Assert.Equal("页边距（上右下左）", remarks);
            // 11906 and 16838 twips divided by 20 give 595.3 by 841.9 points.
            Assert.Equal("{Width=595.3, Height=841.9}", word.GetPageSetup("papersize", "sections[1]", out remarks));
            Assert.Equal("页眉文字\n", word.GetHeaderFooter(true, "", "", "text", out remarks));
            Assert.Equal("PictureWatermark", word.GetWaterMark("", "", "type", out remarks));
            Assert.Equal("排版练习", word.GetDocumentPro("title", out remarks));

            // Cell coordinates are 0-based, row then column, so cell[1,1] is the bold,
            // yellow-filled cell in the second row.
            Assert.Equal("单元格", word.GetTable("cell[1,1]", "", "text", out remarks));
            // The font name and size come from the document defaults, and bold comes from the run.
            Assert.Equal("[Times New Roman,10.5,True]", word.GetTable("cell[1,1]", "", "font", out remarks));
            // Colours come back as ARGB hex, so FFFF00 gains an ff alpha prefix.
            Assert.Equal("颜色：ffffff00", word.GetTable("cell[1,1]", "", "fill", out remarks));
            // The answer matches the table-level top border: double, 12 eighths giving 1.5, and
            // FF0000 with the alpha prefix.
            Assert.Equal("线型：Double\n线宽：1.5\n颜色：ffff0000", word.GetTable("cell[0,1]", "", "border", out remarks));
            Assert.Equal("2", word.GetTable("rows", "", "count", out remarks));
            Assert.Equal("100,150", word.GetTable("columns", "", "width", out remarks));
            // After Close, Count is expected to report no open document.
            word.Close();
            Assert.Equal(0, word.Count);
        }

        [Fact]
        public void ScorerReadsFieldsHyperlinksNotesAndBookmarks()
        {
            // A complex HYPERLINK field built from begin, instruction, separate, result and end
            // runs. A bookmark wraps the full stop, and the reference points to footnote 1, the id
            // that Docx writes.
            string body = "<w:p><w:r><w:t xml:space=\"preserve\">访问</w:t></w:r>"
                + "<w:r><w:fldChar w:fldCharType=\"begin\"/></w:r><w:r><w:instrText xml:space=\"preserve\"> HYPERLINK \"http://127.0.0.1/\" </w:instrText></w:r>"
                + "<w:r><w:fldChar w:fldCharType=\"separate\"/></w:r><w:r><w:rPr><w:u w:val=\"single\"/></w:rPr><w:t>本站</w:t></w:r><w:r><w:fldChar w:fldCharType=\"end\"/></w:r>"
                + "<w:bookmarkStart w:id=\"0\" w:name=\"mark\"/><w:r><w:t>。</w:t></w:r><w:bookmarkEnd w:id=\"0\"/>"
                + "<w:r><w:footnoteReference w:id=\"1\"/></w:r></w:p>"
                + P("第2段");
            var word = new XSpireDoc();
            word.Open(Docx("mm1.docx", body, footnote: "脚注内容"));
            string remarks;

            // The field code and the result text come back in square brackets, the code without
            // its surrounding spaces.
            Assert.Equal("[HYPERLINK \"http://127.0.0.1/\"]", word.GetField("fieldcode", out remarks));
            Assert.Equal("[本站]", word.GetField("fieldname", out remarks));
            Assert.Equal("http://127.0.0.1/", word.GetRangePro("text[本站]", "hyperlink", "address", out remarks));
            Assert.Equal("Single", word.GetRangePro("text[本站]", "font", "underline", out remarks));
            // ownertext gives the whole paragraph holding the bookmark, with the field result
            // included.
            Assert.Equal("访问本站。", word.GetBookMark("mark", "", "ownertext", out remarks));
            Assert.Equal("脚注内容", word.GetFootNote("", "", "text", out remarks));
            Assert.Equal("5", word.GetFootNote("", "", "charcount", out remarks));
            // a range between two texts of one paragraph, formatted as its first run
            Assert.Equal("None", word.GetRangePro("paragraphs[访问......本站]", "font", "underline", out remarks));
            // Text that matches no paragraph gives an empty answer rather than an exception.
            Assert.Equal("", word.GetRangePro("text[第3段]", "font", "name", out remarks));
        }

        [Fact]
        public void OpeningAMissingFileThrowsAndLeavesNothingOpen()
        {
            var word = new XSpireDoc();
            // This test never creates the file, so Open throws, and Count shows that no document
            // was kept.
            Assert.Throws<FileNotFoundException>(() => word.Open(Path.Combine(dir, "samp1.docx")));
            Assert.Equal(0, word.Count);
        }
    }
}
