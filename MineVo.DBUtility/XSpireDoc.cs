/*
 * Wraps one Spire.Doc Document, loaded by Open, and answers queries about it. Each public Get
 * method takes short text expressions such as sections[n], paragraphs[n], title[...], text[...] or
 * cell[i,j] that name a location, plus a property key. It finds the matching document part and
 * returns the property value as a string, with a short Chinese label for the property through the
 * out parameter remarks. Text-range queries go from GetRangePro to GetRange and then on to
 * GetFont, GetParagraphFormat and GetCharacterFormat; pictures, shapes, text boxes, tables,
 * headers, footers, notes, watermarks and bookmarks each have their own walker over the section
 * tree. Every query reads the shared Doc field, so Open must run first, and GetExcel is separate:
 * it turns a question bank laid out as paragraphs into a DataTable.
 */
using DocumentFormat.OpenXml;
using Spire.Doc;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using Spire.Doc.Formatting;
using Spire.Doc.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Text.RegularExpressions;
using SymeTec.Common;

namespace MineVo.DBUtility
{
    /// <summary>
    /// Spire Doc 文档操作
    /// </summary>
    public class XSpireDoc
    {

        /// <summary>
        /// The one document that every query reads. It starts as an empty Document and is filled in
        /// place by Open, so each method sees whatever file was loaded last.
        /// </summary>
        public Document Doc = new Document(); //Doc文档
        /// <summary>
        /// Incremented by Open and decremented by Close. Nothing in this class reads it, so it only
        /// tracks how many opens are still unmatched by a close.
        /// </summary>
        public int Count;

        /// <summary>
        /// Does nothing, because Doc is already created by its field initializer. Callers must
        /// still call Open before any query, or every query reads an empty document.
        /// </summary>
        public XSpireDoc()
        {

        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileName"></param>
        public void Open(string fileName)
        {
            // Loads into the existing Document instance and does not reassign the field, so any
            // reference to Doc taken before this call sees the loaded content.
            Doc.LoadFromFile(fileName);
            Count++;
        }

        /// <summary>
        /// 文件关闭
        /// </summary>
        public void Close()
        {
            // Closes the shared document. Queries made after this point read whatever state the
            // library leaves in Doc.
            Doc.Close();
            Count--;
        }

        /// <summary>
        /// 获取Excel数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetExcel()
        {
            // Reads the first section paragraph by paragraph as a question bank and returns one
            // row per complete question. i is the fallback question number, used when a stem
            // carries no number of its own. It restarts at 1 after each question-type marker.
            int i = 1;
            // k is the number of content paragraphs that make up one question cycle: stem,
            // options, then answer. It starts at 7 and becomes 6 for good as soon as a heading
            // line is seen. True/false questions use k - 4, so their cycle is 3 or 2 paragraphs
            // long.
            int k = 7;
            // The table is new, so each Contains check below is false and all thirteen string
            // columns are always created, in this order.
            DataTable dt = new DataTable();
            if (!dt.Columns.Contains("序号")) { dt.Columns.Add("序号", typeof(String)); }
            if (!dt.Columns.Contains("分类")) { dt.Columns.Add("分类", typeof(String)); }
            if (!dt.Columns.Contains("题型")) { dt.Columns.Add("题型", typeof(String)); }
            if (!dt.Columns.Contains("题干")) { dt.Columns.Add("题干", typeof(String)); }
            if (!dt.Columns.Contains("选项A")) { dt.Columns.Add("选项A", typeof(String)); }
            if (!dt.Columns.Contains("选项B")) { dt.Columns.Add("选项B", typeof(String)); }
            if (!dt.Columns.Contains("选项C")) { dt.Columns.Add("选项C", typeof(String)); }
            if (!dt.Columns.Contains("选项D")) { dt.Columns.Add("选项D", typeof(String)); }
            if (!dt.Columns.Contains("选项E")) { dt.Columns.Add("选项E", typeof(String)); }
            if (!dt.Columns.Contains("选项F")) { dt.Columns.Add("选项F", typeof(String)); }
            if (!dt.Columns.Contains("标准答案")) { dt.Columns.Add("标准答案", typeof(String)); }
            if (!dt.Columns.Contains("详细解析")) { dt.Columns.Add("详细解析", typeof(String)); }
            if (!dt.Columns.Contains("难度系数")) { dt.Columns.Add("难度系数", typeof(String)); }
            // Only the first section is read. Paragraphs in later sections never reach the table.
            Section sec1 = this.Doc.Sections[0];
            // t counts the content paragraphs since the last question-type marker, and its
            // remainder modulo the cycle length tells which part of a question the current
            // paragraph is. p1 holds the current question type and p0 the current category; both
            // carry over from paragraph to paragraph until a marker or category line replaces
            // them. dr is the row being filled.
            int t = 0;
            string p1 = string.Empty;
            string p0 = string.Empty;
            DataRow dr = null;
            foreach (Paragraph par in sec1.Paragraphs)
            {
                // The pattern matches any text, so the selection is the paragraph's whole text.
                // Empty paragraphs give no selection, or an empty one, and are skipped without
                // advancing t.
                TextSelection textSelection = par.Find(new Regex(@"[\s\S]*"));
                if (textSelection != null && textSelection.SelectedText != "")
                {
                    string pstr = textSelection.GetAsOneRange().Text;
                    // Heading lines, including lines made only of whitespace, add nothing to the
                    // table. They switch the cycle to 6 paragraphs, and that change holds for the
                    // rest of the document.
                    if (pstr.Contains("题号") || pstr.Contains("3.0分") || pstr.Trim() == "")  //大标题
                    {
                        k = 6;
                    }
                    else if (pstr.Contains("[单选题]"))
                    {
                        // A type marker starts a new run: the position counter and the fallback
                        // number both restart, so the next content paragraph gets t = 1 and is
                        // taken as a stem.
                        p1 = "单选题"; t = 0; i = 1;
                    }
                    else if (pstr.Contains("[多选题]"))
                    {
                        p1 = "多选题"; t = 0; i = 1;
                    }
                    else if (pstr.Contains("[判断题]"))
                    {
                        p1 = "判断题"; t = 0; i = 1;
                    }
                    else if (pstr.Contains("*****") && pstr.Substring(0, 5) == "*****")
                    {
                        // A line that begins with five asterisks sets the category written to
                        // every later row. All asterisk runs in the line are removed, so
                        // "*****Math*****" gives "Math". The Contains test runs first, so
                        // Substring(0, 5) is only reached for lines of at least five characters.
                        p0 = pstr.Replace("*****", "");
                    }
                    else
                    {
                        // Any other paragraph belongs to a question. Example with k = 6 for a
                        // choice question: t = 1 is the stem, 2 to 5 are options A to D, and 6 is
                        // the answer, where 6 % 6 == 0 closes the row. Then t = 7 gives 7 % 6 == 1
                        // and opens the next row.
                        t += 1;
                        if (p1 == "判断题")
                        {
                            // True/false questions use the shorter cycle k - 4. With k = 6 that is
                            // 2, so an odd t opens a row with the stem and an even t closes it
                            // with the answer.
                            if (t % (k - 4) == 1) { dr = dt.NewRow(); }
                        }
                        else
                        {
                            // A new row is created only at the first position of a cycle. All
                            // later paragraphs of the same cycle write into that same dr.
                            if (t % k == 1) { dr = dt.NewRow(); }
                        }
                        // Answer lines are recognised by their content, not by their position, so
                        // an answer line is stored wherever it falls in the cycle.
                        if (pstr.Contains("答案"))
                        {
                            if (p1 == "判断题")
                            {
                                // Strips the answer prefix in either the full-width or the ASCII
                                // colon form and removes any full stops. It then maps 正确 to 1 and
                                // 错误 to 0, so "答案：正确。" becomes "1".
                                dr["标准答案"] = pstr.Replace("答案：", "").Replace("答案:", "").Replace("。", "").Replace(".", "").Replace("正确", "1").Replace("错误", "0");
                            }
                            else
                            {
                                // Choice answers keep their letters, so "答案：AB。" becomes "AB".
                                dr["标准答案"] = pstr.Replace("答案：", "").Replace("答案:", "").Replace("。", "").Replace(".", "");
                            }
                        }
                        else if (pstr.Contains("解析"))
                        {
                            // An explanation line is stored whole, its label included.
                            dr["详细解析"] = pstr;
                        }
                        else
                        {
                            // An option is accepted only when its position in the cycle matches
                            // its letter and its text starts with the bare letter or with the
                            // letter in parentheses. For example, at t % k == 2 a line "(A) 12"
                            // fills 选项A. A line that fails both tests goes on to the stem handling
                            // below.
                            if (t % k == 2 && (pstr.Substring(0, 1) == "A" || pstr.Substring(0, 3) == "(A)")) { dr["选项A"] = pstr; }
                            else if (t % k == 3 && (pstr.Substring(0, 1) == "B" || pstr.Substring(0, 3) == "(B)")) { dr["选项B"] = pstr; }
                            else if (t % k == 4 && (pstr.Substring(0, 1) == "C" || pstr.Substring(0, 3) == "(C)")) { dr["选项C"] = pstr; }
                            else if (t % k == 5 && (pstr.Substring(0, 1) == "D" || pstr.Substring(0, 3) == "(D)")) { dr["选项D"] = pstr; }
                            else if (t % k == 6 && (pstr.Substring(0, 1) == "E" || pstr.Substring(0, 3) == "(E)")) { dr["选项E"] = pstr; }
                            else if (t % k == 7 && (pstr.Substring(0, 1) == "F" || pstr.Substring(0, 3) == "(F)")) { dr["选项F"] = pstr; }
                            else
                            {
                                // A leftover line is the stem only when it sits at the first
                                // position of the cycle. Leftover lines at other positions, being
                                // neither option, answer nor explanation, are dropped.
                                if (p1 == "判断题")
                                {
                                    if (t % (k - 4) == 1)
                                    {
                                        dr["题型"] = p1;
                                        // The stem is everything after the first period. With
                                        // "12.What is two plus two" the stem is "What is two plus
                                        // two", and the text left after removing the stem and the
                                        // periods is the number "12". With no period, IndexOf
                                        // gives -1, so the stem is the whole line, the number
                                        // comes out empty and the fallback counter is used.
                                        string s = pstr.Substring(pstr.IndexOf(".") + 1, pstr.Length - pstr.IndexOf(".") - 1);
                                        dr["题干"] = s;
                                        dr["序号"] = pstr.Replace(s, "").Replace(".", "");
                                        if (dr["序号"].ToString().Trim() == "")
                                        {
                                            // The fallback number is post-incremented, so the
                                            // first unnumbered stem after a type marker gets "1",
                                            // the next "2", and so on.
                                            dr["序号"] = (i++).ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // Choice questions use the full cycle, so their stem is
                                    // recognised at t % k == 1.
                                    if (t % k == 1)
                                    {
                                        dr["题型"] = p1;
                                        // The same split as for true/false stems: text after the
                                        // first period is the stem, and what remains without
                                        // periods is the number.
                                        string s = pstr.Substring(pstr.IndexOf(".") + 1, pstr.Length - pstr.IndexOf(".") - 1);
                                        dr["题干"] = s;
                                        dr["序号"] = pstr.Replace(s, "").Replace(".", "");
                                        if (dr["序号"].ToString().Trim() == "")
                                        {
                                            dr["序号"] = (i++).ToString();
                                        }
                                    }
                                }
                            }
                        }

                        // Every content paragraph rewrites the difficulty and the category on the
                        // current row, so a row ends up with the category in force when its last
                        // paragraph was read.
                        dr["难度系数"] = 3;
                        dr["分类"] = p0;

                        if (p1 == "判断题")
                        {
                            // The row is appended only when its cycle closes. A question whose
                            // last paragraph is missing at the end of the section is never added.
                            if (t % (k - 4) == 0)
                            {
                                // An unset cell reads back as DBNull, whose ToString is empty, so
                                // a missing explanation is built from the answer. For example,
                                // answer "B" gives "解析：B。".
                                if (dr["详细解析"].ToString() == "")
                                {
                                    dr["详细解析"] = "解析：" + dr["标准答案"].ToString() + "。";
                                }
                                dt.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            // Choice rows close at t % k == 0, which is the sixth content
                            // paragraph of a run when k is 6.
                            if (t % k == 0)
                            {
                                if (dr["详细解析"].ToString() == "")
                                {
                                    dr["详细解析"] = "解析：" + dr["标准答案"].ToString() + "。";
                                }
                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }
            }
            // The table holds only completed questions. All columns are strings; the difficulty is
            // written from the integer 3, so it reads back as "3".
            return dt;
        }

        /// <summary>
        /// 获取文档属性
        /// </summary>
        /// <returns></returns>
        public string GetDocumentPro(string proName, out string remarks)
        {
            // Returns one built-in property of the loaded document, chosen by proName without
            // regard to case, so "Author" and "AUTHOR" both work. The property's Chinese label
            // comes back through remarks. A null property gives an empty result but still sets the
            // label; an unknown name leaves both empty.
            string result = string.Empty;
            string pro = string.Empty;

            // proName must not be null, because ToLower is called on it directly.
            switch (proName.ToLower())
            {
                case "title":
                    if (Doc.BuiltinDocumentProperties.Title != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Title.ToString();
                    }
                    pro = "标题";
                    break;
                case "subject":
                    if (Doc.BuiltinDocumentProperties.Subject != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Subject.ToString();
                    }
                    pro = "主题";
                    break;
                case "author":
                    if (Doc.BuiltinDocumentProperties.Author != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Author.ToString();
                    }
                    pro = "作者";
                    break;
                case "manager":
                    if (Doc.BuiltinDocumentProperties.Manager != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Manager.ToString();
                    }
                    pro = "管理者";
                    break;
                case "company":
                    if (Doc.BuiltinDocumentProperties.Company != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Company.ToString();
                    }
                    pro = "公司";
                    break;
                case "category":
                    if (Doc.BuiltinDocumentProperties.Category != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Category.ToString();
                    }
                    pro = "类别";
                    break;
                case "keywords":
                    if (Doc.BuiltinDocumentProperties.Keywords != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Keywords.ToString();
                    }
                    pro = "标记";
                    break;
                case "comments":
                    if (Doc.BuiltinDocumentProperties.Comments != null)
                    {
                        result = Doc.BuiltinDocumentProperties.Comments.ToString();
                    }
                    pro = "备注";
                    break;
            }
            // The label is assigned after the switch, so it is always set, even when the result
            // stays empty.
            remarks = pro;
            return result;
        }

        /// <summary>
        /// 获取页面设置
        /// </summary>
        /// <returns></returns>
        public string GetPageSetup(string objPro, string objText, out string remarks)
        {
            // Resolves the target section from objText, then reads one page-setup property named
            // by objPro. When objText contains "sections" it must carry a bracketed 1-based index
            // or "end", such as "sections[2]" or "sections[end]". Any other objText uses the first
            // section.
            Section sec = null;
            int n = 0; int s = 0;
            if (objText.Contains("sections"))
            {
                // Takes the text between the first '[' and the first ']'. objText must contain
                // both in that order, or Substring throws.
                string sList = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                if (sList.ToLower() == "end")
                {
                    // For "end" the last section is used. A document with no sections leaves sec
                    // null, and both the result and the label stay empty.
                    s = Doc.Sections.Count;
                    if (s > 0)
                    {
                        sec = Doc.Sections[s - 1];
                    }
                }
                else if (int.TryParse(sList, out int res))
                {
                    // Counts sections from 1 without stopping early, so an index of 2 picks the
                    // second section. An index of 0, a negative one or one past the last section
                    // matches nothing and leaves sec null.
                    s = int.Parse(sList);
                    foreach (Section sec1 in Doc.Sections)
                    {
                        n += 1;
                        if (n == s)
                        {
                            sec = sec1;
                        }
                    }
                }
                else
                {
                    sec = null;//如果是其他情况，就跳过not found or exception
                }

            }
            else
            {
                // Without a section expression the first section is used, which requires the
                // document to have at least one.
                sec = Doc.Sections[0];
            }
            string reslt = string.Empty;
            string pro = string.Empty;
            // When no section was resolved, the result and the label both stay empty.
            if (sec != null)
            {
                StringBuilder strBder = new StringBuilder();
                // Keys are matched exactly, with case, unlike GetDocumentPro, so callers must pass
                // them in lower case.
                switch (objPro)
                {
                    case "background":
                        // The background belongs to the whole document, so the chosen section
                        // plays no part here. A picture gives its size, a texture the byte length
                        // of the gradient image data, and a colour its Color text. Any other
                        // background type leaves both the result and the label empty.
                        switch (Doc.Background.Type)
                        {
                            case BackgroundType.Picture:
                                reslt = Doc.Background.Picture.Size.ToString();
                                pro = "页面背景图片";
                                break;
                            case BackgroundType.Texture:
                                reslt = Doc.Background.Gradient.ImageBytes.Length.ToString();
                                pro = "页面背景纹理";
                                break;
                            case BackgroundType.Color:
                                reslt = Doc.Background.Color.ToString();
                                pro = "页面背景色";
                                break;
                        }
                        break;
                    case "leftmargin":
                        // Lengths come back exactly as Spire.Doc reports them. float.ToString uses
                        // the current culture, so the decimal separator depends on the machine.
                        reslt = sec.PageSetup.Margins.Left.ToString();
                        pro = "页边距-左";
                        break;
                    case "pagecount":
                        // The page count is for the whole document, not just the chosen section.
                        n = Doc.GetPageCount();
                        reslt = n.ToString();
                        pro = "文档页数";
                        break;
                    case "papersize":
                        SizeF pzise = sec.PageSetup.PageSize;
                        reslt = pzise.ToString();
                        pro = "纸张大小";
                        break;
                    case "linespage":
                        n = sec.PageSetup.LinesPerPage;
                        reslt = n.ToString();
                        pro = "每页行数";
                        break;
                    case "charsline":
                        reslt = sec.PageSetup.ClientWidth.ToString();
                        pro = "每行字符数";
                        break;
                    case "topmargin":
                        reslt = sec.PageSetup.Margins.Top.ToString();
                        pro = "页边距-上";
                        break;
                    case "linewidth":
                        // Page-border queries read only the top border, which stands for the whole
                        // page border here.
                        reslt = sec.PageSetup.Borders.Top.LineWidth.ToString();
                        pro = "页面边框线宽";
                        break;
                    case "linestyle":
                        reslt = sec.PageSetup.Borders.Top.BorderType.ToString();
                        pro = "页面边框样式";
                        break;
                    case "orientation":
                        PageOrientation orientation = sec.PageSetup.Orientation;
                        reslt = orientation.ToString();
                        pro = "纸张方向";
                        break;
                    case "rightmargin":
                        reslt = sec.PageSetup.Margins.Right.ToString();
                        pro = "页边距-右";
                        break;
                    case "gutter":
                        reslt = sec.PageSetup.Gutter.ToString();
                        pro = "装订线位置预留空间";
                        break;
                    case "margin":
                        // Joins the four margins in top, right, bottom, left order with single
                        // spaces, for example "72 90 72 90".
                        reslt = sec.PageSetup.Margins.Top.ToString();
                        reslt += " " + sec.PageSetup.Margins.Right.ToString();
                        reslt += " " + sec.PageSetup.Margins.Bottom.ToString();
                        reslt += " " + sec.PageSetup.Margins.Left.ToString();
                        pro = "页边距（上右下左）";
                        break;
                    case "border":
                        // Builds "线型:type,线宽:width,颜色:name" from the top border, adds a newline
                        // and then passes the text through DelLastChar with that newline.
                        strBder.AppendFormat("线型:{0},线宽:{1},颜色:{2}", sec.PageSetup.Borders.Top.BorderType.ToString(), sec.PageSetup.Borders.Top.LineWidth.ToString(), sec.PageSetup.Borders.Top.Color.Name.ToString());
                        strBder.Append("\n");
                        reslt = strBder.ToString().DelLastChar("\n");
                        pro = "页面边框";
                        break;
                    case "shadow":
                        //Show shadowed border.
                        bool shdb = sec.PageSetup.Borders.Top.Shadow;
                        reslt = shdb.ToString();
                        pro = "页面边框阴影";
                        break;
                    case "headerdistance":
                        //The distance between the page top and the header.
                        reslt = sec.PageSetup.HeaderDistance.ToString();
                        pro = "页面顶端到页眉的距离";
                        break;
                    case "footerdistance":
                        //The distance between the page bottom and the footer.
                        reslt = sec.PageSetup.FooterDistance.ToString();
                        pro = "页脚到页面底端的距离";
                        break;
                    case "pagenumberstyle":
                        //Gets the page number style of the section.
                        reslt = sec.PageSetup.PageNumberStyle.ToString();
                        pro = "页码样式";
                        break;
                    case "firstpagenumber":
                        //Gets the first page number in the section.
                        n = sec.PageSetup.PageStartingNumber;
                        reslt = n.ToString();
                        pro = "起始页码";
                        break;
                    case "linenumberingrestartmode":
                        //Gets the line numbering restart mode. Having three options of NewPage|NewSection|Continuous.
                        LineNumberingRestartMode lmndRestart = sec.PageSetup.LineNumberingRestartMode;
                        reslt = lmndRestart.ToString();
                        pro = "每页行数";
                        break;
                    case "bottommargin":
                        //Gets or sets the size in points of the section's bottom margin.
                        reslt = sec.PageSetup.Margins.Bottom.ToString();
                        pro = "页边距-下";
                        break;
                    case "oddandevenpagesheaderfooter":
                        //Gets or sets whether odd and even pages have different headers and footers.
                        bool odndeven = sec.PageSetup.DifferentOddAndEvenPagesHeaderFooter;
                        // The result is the raw flag, True or False, from the section's page
                        // setup.
                        reslt = odndeven.ToString();
                        pro = "奇偶页页眉和页脚是否相同";
                        break;
                    case "differentfirstpageheaderfooter":
                        //Gets or sets whether the first page uses a different header/footer.
                        bool first = sec.PageSetup.DifferentFirstPageHeaderFooter;
                        reslt = first.ToString();
                        pro = "第一页是否使用不同的页眉或页脚";
                        break;
                    case "color":
                        //GetSets the page border color.
                        Color color = sec.PageSetup.Borders.Top.Color;
                        reslt = color.ToString();
                        pro = "页面边框颜色";
                        break;
                    case "pagesize":
                        // Reports the same value as "papersize": both give the section's page
                        // size.
                        SizeF psize = sec.PageSetup.PageSize;
                        reslt = psize.ToString();
                        pro = "总页数";
                        break;
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取目录
        /// </summary>
        /// <returns></returns>
        public string GetContents(string objText,  string objField, string objPro, out string remarks)
        {
            // Reads the table of contents held in a structured document tag that is the first
            // child of a section body. objPro, compared without case, picks which property is
            // reported.
            StringBuilder strStyle = new StringBuilder();
            string reslt = string.Empty;
            string pro = string.Empty;
            Spire.Doc.Documents.StructureDocumentTag sdt = null;
            // Every section is checked and the loop does not stop at the first hit, so the last
            // section whose body starts with a tag supplies the contents. Sections whose bodies
            // start with anything else contribute nothing.
            foreach (Section sec in Doc.Sections)
            {
                if (sec.Body.FirstChild.DocumentObjectType == DocumentObjectType.StructureDocumentTag)
                {
                    sdt = (Spire.Doc.Documents.StructureDocumentTag)sec.Body.FirstChild;
                }
            }
            // Without such a tag, the result and the label are both empty.
            if (sdt != null)
            {
                switch (objPro.ToLower())//Level, HasHyperlink,HasPage
                {
                    case "level":
                        List<string> levels = new List<string>();
                        foreach (Paragraph para in sdt.SDTContent.Paragraphs)
                        {
                            // Counts the distinct paragraph style names that contain "目录". A
                            // contents list using three such styles gives "3"; paragraphs in other
                            // styles are ignored.
                            if (!levels.Contains(para.StyleName) && para.StyleName.Contains("目录"))
                            {
                                levels.Add(para.StyleName);
                            }
                        }
                        reslt = levels.Count.ToString();
                        pro = "目录显示级数";
                        break;
                    case "hashyperlink":
                        // Only the paragraph at index 1, the second in the tag, is inspected. The
                        // answer is the string "True" as soon as one of its fields has a code
                        // containing HYPERLINK, and otherwise "False".
                        reslt = "False";
                        foreach (DocumentObject docObj in sdt.SDTContent.Paragraphs[1].ChildObjects)
                        {
                            if (docObj.DocumentObjectType == DocumentObjectType.Field)
                            {
                                Field field = (Field)docObj;
                                if (field.Code.Contains("HYPERLINK"))
                                {
                                    reslt = "True"; break;
                                }
                            }
                        }
                        pro = "目录是否使用超级链接";
                        break;
                    case "haspage":
                        reslt = "False"; ;
                        // Runs the same scan over the same second paragraph, this time looking for
                        // a PAGEREF field code.
                        foreach (DocumentObject docObj in sdt.SDTContent.Paragraphs[1].ChildObjects)
                        {
                            if (docObj.DocumentObjectType == DocumentObjectType.Field)
                            {
                                Field field = (Field)docObj;
                                if (field.Code.Contains("PAGEREF"))
                                {
                                    reslt = "True"; break;
                                }
                            }
                        }
                        pro = "目录是否使用页码";
                        break;
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取段落样式
        /// </summary>
        /// <returns></returns>
        public string GetStyle(string objText, string objField, string objPro, out string remarks)
        {
            // Finds a style by name and reads one property of it. objText may be one of the
            // Chinese display names mapped below to style IDs, or a style ID given directly.
            StringBuilder strStyle = new StringBuilder();
            string reslt = string.Empty;
            string pro = string.Empty;
            Dictionary<string, string> Styles = new Dictionary<string, string>();
            string style_one = string.Empty;
            // Maps display names to style IDs. Lookups in this dictionary are exact and
            // case-sensitive.
            Styles.Add("正文", "Normal");
            Styles.Add("标题1", "Heading1");
            Styles.Add("标题2", "Heading2");
            Styles.Add("标题3", "Heading3");
            Styles.Add("标题4", "Heading4");
            Styles.Add("尾注文本", "EndnoteText");
            Styles.Add("脚注文本", "FootnoteText");
            Styles.Add("默认段落字体", "DefaultParagraphFont");
            Styles.Add("尾注引用", "EndnoteReference");
            Styles.Add("脚注引用", "FootnoteReference");
            Styles.Add("题注", "Caption");
            Styles.Add("页眉", "Header");
            Styles.Add("页脚", "Footer");
            Styles.Add("普通网站", "Normal(Web)");

            for (int j = 0; j < Doc.Styles.Count; j++)
            {
                var st = Doc.Styles[j];
                try
                {
                    // An unknown name throws KeyNotFoundException, which is caught so that the
                    // name itself is tried as the ID. Thus "标题1" becomes "Heading1", while
                    // "MyStyle" stays "MyStyle". The lookup repeats for every style in the loop
                    // and gives the same value each time.
                    style_one = Styles[objText];
                }
                catch { style_one = objText; }
                // The comparison uses each style's StyleId, not its display name.
                if (st.StyleId == style_one)//判断样式名ID
                {
                    IStyle istyle = Doc.Styles[j];
                    // Only paragraph styles are read. A matching character style or other style
                    // stops the search with an empty result, because the break below runs either
                    // way.
                    if (istyle.StyleType == StyleType.ParagraphStyle)
                    {
                        ParagraphStyle fs = (ParagraphStyle)istyle;
                        ParagraphFormat pmt = fs.ParagraphFormat;
                        CharacterFormat cmt = fs.CharacterFormat;
                        // objField is compared without case. It sends the style's paragraph format
                        // to the ParagraphFormat overload or its character format to
                        // GetCharacterFormat; any other field gives an empty result.
                        switch (objField.ToLower())
                        {
                            case "paragraphformat":
                                reslt = GetParagraphFormat(pmt, objPro, out pro);
                                break;
                            case "characterformat":
                                reslt = GetCharacterFormat(cmt, objPro, out pro);
                                break;
                        }

                    }
                    break;
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取域
        /// </summary>
        /// <returns></returns>
        public string GetField(string objPro, out string remarks)
        {
            // Lists every field in the document as bracketed text, so two fields give "[a][b]".
            // "fieldname" uses each field's displayed text and "fieldcode" its code. Keys are
            // matched with case, and a document with no fields gives an empty string with the
            // label still set.
            StringBuilder strField = new StringBuilder();
            string reslt = string.Empty;
            string pro = string.Empty;
            switch (objPro)
            {
                case "fieldname":
                    foreach (Field field in Doc.Fields)
                    {
                        strField.AppendFormat("[{0}]", field.Text.ToString());
                    }
                    reslt = strField.ToString();
                    pro = "域名称";
                    break;
                case "fieldcode":
                    foreach (Field field in Doc.Fields)
                    {
                        strField.AppendFormat("[{0}]", field.Code.ToString());
                    }
                    reslt = strField.ToString();
                    pro = "域代码";
                    break;
                // Any other key gives an empty result and an empty label.
                default:
                    reslt = string.Empty;
                    break;
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取Range属性
        /// </summary>
        /// <param name="objText">评分点表达式</param>
        /// <param name="objField">对象名称</param>
        /// <param name="objPro">对象属性</param>
        /// <returns></returns>
        public string GetRangePro(string objText, string objField, string objPro, out string remarks)
        {
            // Finds a text range from the expression objText and reads objField and objPro from it
            // through GetRange. The forms are tried in a fixed order: a "......" span, then
            // anything containing "paragraphs", then "title", then "text", and finally the
            // expression itself as literal search text. These are substring tests on the whole
            // expression, so a literal phrase that contains "title" or "text" is read as one of
            // those forms.
            string reslt = string.Empty;
            try
            {
                string pro = string.Empty; ;
                TextRange objRange = null;
                bool IsRange = false;
                // The lower-cased copy is used only to decide which form applies. Brackets and
                // numbers are always cut from objText itself, with its case kept.
                string lowerText = objText.ToLower();
                if (!lowerText.Contains("paragraphs"))
                {
                    // When the expression does not name paragraphs, its whole text is searched up
                    // front, with case ignored and whole-word matching. The first match is used
                    // only by the literal fallback at the end, because every other branch below
                    // either returns first or replaces objRange.
                    TextSelection objTextS = Doc.FindString(objText, false, true);
                    if (objTextS != null)
                    {
                        objRange = objTextS.GetAsOneRange();
                    }
                }
                if (objText.Contains("......"))//应用范围内的评分点内容
                {
                    // Removes every "paragraphs[" prefix, ignoring case, and every ']', so
                    // "paragraphs[Dear......Sincerely]" becomes "Dear......Sincerely".
                    string rgeText = Regex.Replace(objText, @"paragraphs\[", "", RegexOptions.IgnoreCase).Replace("]", "");

                    // Both parts keep the case written in the expression.
                    string startStr = rgeText.Substring(0, rgeText.IndexOf("......"));
                    // The end text starts six characters after the last "......", which is the
                    // length of the marker. An expression that ends with the marker gives an empty
                    // end text.
                    string endStr = rgeText.Substring(rgeText.LastIndexOf("......") + 6);
                    // With an end text, the range runs from the start text to the end of the end
                    // text, and both must sit in one paragraph.
                    if (endStr != string.Empty)
                    {
                        foreach (Section sec in Doc.Sections)
                        {
                            foreach (Paragraph para in sec.Paragraphs)
                            {
                                TextSelection selection = para.Find(new Regex(@"[\s\S]*"));
                                if (selection != null && selection.SelectedText != "")
                                {
                                    objRange = selection.GetAsOneRange();
                                    // Both positions are the first occurrences in the paragraph
                                    // text. For example, in "Say Hello big world" with start text
                                    // "Hello" and end text "world", start is 4 and end is 14, so
                                    // the selection gets positions 4 and 19, the end of "world".
                                    int start = objRange.Text.IndexOf(startStr);
                                    int end = objRange.Text.IndexOf(endStr);
                                    if (start > -1 && end > -1)
                                    {
                                        TextSelection newIndex = new TextSelection(para, para, start, end + endStr.Length);
                                        if (newIndex != null)
                                        {
                                            objRange = newIndex.GetAsOneRange();
                                            reslt = GetRange(objRange, objField, objPro, out remarks);
                                            pro = remarks;
                                            // The break leaves only the paragraph loop. The
                                            // section loop goes on, so a matching paragraph in a
                                            // later section is read too, and its result replaces
                                            // this one.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        TextSelection objStart = null;
                        // With nothing after the marker, as in "Dear......", only the start text
                        // is searched, and its first match anywhere in the document is read.
                        objStart = Doc.FindString(startStr, false, true);
                        if (objStart != null)
                        {
                            objRange = objStart.GetAsOneRange();
                            reslt = GetRange(objRange, objField, objPro, out remarks);
                            pro = remarks;
                        }
                    }
                    // The span form always returns here. When no paragraph holds both texts, the
                    // result is empty.
                    remarks = pro;
                    return reslt;
                }
                if (lowerText.Contains("paragraphs"))
                {
                    if (objText.Contains("^"))
                    {
                        int n = 0;
                        // Parses the number between '^' and the first ']', so "paragraphs[^2]"
                        // gives 2. The number must parse, or the outer catch reports the error.
                        int i2 = int.Parse(objText.Substring(objText.IndexOf('^') + 1, objText.IndexOf(']') - objText.IndexOf('^') - 1));
                        foreach (Section wordsec in Doc.Sections)
                        {
                            foreach (Paragraph wordpar in wordsec.Paragraphs)
                            {
                                n += 1;
                                // Paragraphs are numbered from 1 across all sections in document
                                // order. Every paragraph except number i2 is read, and the values
                                // are joined with "#", as in "a#b#c". Empty paragraphs still count
                                // towards the numbering but add no value.
                                if (i2 != n)
                                {
                                    TextSelection textSelection = wordpar.Find(new Regex(@"[\s\S]*"));
                                    if (textSelection != null && textSelection.Count > 0)
                                    {
                                        objRange = textSelection.GetAsOneRange();
                                        if (objRange != null)
                                        {
                                            if (reslt == string.Empty)
                                            {
                                                reslt += GetRange(objRange, objField, objPro, out remarks);
                                            }
                                            else
                                            {
                                                reslt += "#" + GetRange(objRange, objField, objPro, out remarks);
                                            }
                                            pro = remarks;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (objText.Contains("*"))
                    {
                        // The "*" form reads every paragraph that has text and joins the values
                        // with "#" in the same way.
                        foreach (Section wordsec in Doc.Sections)
                        {
                            foreach (Paragraph wordpar in wordsec.Paragraphs)
                            {
                                TextSelection textSelection = null;
                                textSelection = wordpar.Find(new Regex(@"[\s\S]*"));
                                if (textSelection != null && textSelection.Count > 0)
                                {
                                    objRange = textSelection.GetAsOneRange();
                                    if (objRange != null)
                                    {
                                        if (reslt == string.Empty)
                                        {
                                            reslt += GetRange(objRange, objField, objPro, out remarks);
                                        }
                                        else
                                        {
                                            reslt += "#" + GetRange(objRange, objField, objPro, out remarks);
                                        }
                                        pro = remarks;
                                    }
                                }
                            }
                        }
                    }
                    else//提取指定段落内容
                    {
                        int n = 0;
                        int no = 0;
                        // Takes the bracket contents. "end" means the last paragraph, counted by
                        // ParagraphCount; anything else must parse as an integer, or the outer
                        // catch reports the error.
                        string rgeText = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                        if (rgeText.ToLower() == "end")
                        {
                            no = ParagraphCount();
                        }
                        else
                        {
                            no = int.Parse(rgeText);
                        }
                        foreach (Section sec in Doc.Sections)
                        {
                            foreach (Paragraph para in sec.Paragraphs)
                            {
                                n += 1;
                                // Uses the same numbering as the "^" form, so "paragraphs[3]"
                                // reads the third paragraph of the document even when it falls in
                                // a later section.
                                if (no == n)
                                {
                                    TextSelection selection = null;
                                    //由于不清楚段落内容是什么样的，这里选取的Range就是段落文本（也可以定位到需要的关键字符）

                                    selection = para.Find(new Regex(@"[\s\S]*"));
                                    if (selection != null && selection.Count > 0)
                                    {
                                        //根据选取到的文本，获得文本的TextRange
                                        objRange = selection.GetAsOneRange();
                                        if (objRange != null)
                                        {
                                            //根据返回结果进行处理
                                            if (reslt == string.Empty)
                                            {
                                                reslt += GetRange(objRange, objField, objPro, out remarks);
                                            }
                                            else
                                            {
                                                reslt += "\n" + GetRange(objRange, objField, objPro, out remarks);
                                            }
                                            pro = remarks;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    remarks = pro;
                    return reslt;
                }
                if (lowerText.Contains("title"))
                {
                    // n2 counts the paragraphs whose whole text equals the title. A titleNo of 0
                    // means every match is read, and the matches are joined with newlines.
                    int n2 = 0;
                    string titleName = string.Empty;
                    int titleNo = 0;

                    // Accepts "title[Name]" or "title[Name][2]". The second form reads only the
                    // second paragraph whose text is exactly Name.
                    if (!objText.Contains("]["))
                    {
                        titleName = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                    }
                    else
                    {
                        titleName = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf("][") - objText.IndexOf('[') - 1);
                        // The occurrence number sits between "][" and the last ']' and must parse
                        // as an integer.
                        titleNo = int.Parse(objText.Substring(objText.IndexOf("][") + 2, objText.LastIndexOf(']') - objText.IndexOf("][") - 2));
                    }
                    foreach (Section wordsec in Doc.Sections)
                    {
                        foreach (Paragraph wordpar in wordsec.Paragraphs)
                        {
                            TextSelection textSelection = null;
                            textSelection = wordpar.Find(new Regex(@"[\s\S]*"));
                            if (textSelection != null && textSelection.Count > 0)
                            {
                                objRange = textSelection.GetAsOneRange();
                                // Both the paragraph text and the name are lowercased, so the
                                // match ignores case.
                                if (objRange != null && objRange.Text.ToLower() == titleName.ToLower())
                                {
                                    n2 = n2 + 1;
                                    if (titleNo == 0 || n2 == titleNo)//查找N个相同的标题关键字符并返回结果
                                    {
                                        if (reslt == string.Empty)
                                        {
                                            reslt += GetRange(objRange, objField, objPro, out remarks);
                                        }
                                        else
                                        {
                                            reslt += "\n" + GetRange(objRange, objField, objPro, out remarks);
                                        }
                                        pro = remarks;
                                    }
                                }
                            }
                        }
                    }
                    remarks = pro;
                    return reslt;
                }
                if (lowerText.Contains("text"))
                {
                    string textName = string.Empty;
                    int textNo = 0;
                    if (!objText.Contains("]["))
                    {
                        // Accepts "text[word]" or "text[word][3]". Here the bracket text is
                        // searched for anywhere, not matched against whole paragraphs.
                        textName = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                    }
                    else
                    {
                        textName = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf("][") - objText.IndexOf('[') - 1);
                        textNo = int.Parse(objText.Substring(objText.IndexOf("][") + 2, objText.LastIndexOf(']') - objText.IndexOf("][") - 2));
                    }
                    TextSelection[] results = null;
                    // FindAllString returns every match in the document. Case sensitivity and
                    // whole-word matching are both off, so a word inside a longer word also
                    // counts.
                    results = Doc.FindAllString(textName, false, false);
                    // With a textNo of 0 the first match is read; with a textNo of k the k-th, so
                    // "[3]" reads results[2]. Fewer matches than requested leaves the result
                    // empty.
                    if (results != null && results.Length >= textNo)
                    {
                        if (textNo > 0)
                        {
                            objRange = results[textNo - 1].GetAsOneRange();
                        }
                        else
                        {
                            objRange = results[0].GetAsOneRange();
                        }
                        reslt = GetRange(objRange, objField, objPro, out pro);
                    }
                    remarks = pro;
                    return reslt;
                }
                // This is the literal fallback, reached only by expressions without "......",
                // "paragraphs", "title" or "text".
                if (objRange != null)
                {
                    IsRange = true;
                }
                // When the field name contains ".jpg", the range is not read and the result stays
                // empty.
                if (IsRange && !objField.Contains(".jpg"))
                {
                    reslt = GetRange(objRange, objField, objPro, out remarks);
                    pro = remarks;
                }
                remarks = pro;
                return reslt;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing bracket or a number that does not parse,
                // becomes an error label. Whatever result was built before the failure is still
                // returned.
                remarks = "评分点错误：" + ex.Message;
                return reslt;
            }
        }

        /// <summary>
        /// Range
        /// </summary>
        ///  <param name="objRange">对象Range</param>
        /// <param name="objField">对象属性</param>
        /// <param name="objPro">对象属性</param>
        /// <returns></returns>
        public string GetRange(TextRange objRange, string objField, string objPro, out string remarks)
        {
            {

                // Reads one property of a range, chosen by objField and, for most fields, objPro;
                // both are matched exactly, with case. Some fields look beyond the range:
                // "footnotes" reads the document's first footnote, and "comments" searches every
                // comment in the document.
                string reslt = string.Empty;
                string pro = string.Empty;
                try
                {
                    switch (objField)
                    {
                        case "style":
                            // "style" gives the owning paragraph's style name, not a character
                            // style on the range.
                            reslt = objRange.OwnerParagraph.StyleName.ToString();
                            pro = "样式名称";
                            break;
                        case "font":
                            reslt = GetFont(objRange, objPro, out remarks);
                            pro = remarks;
                            break;
                        case "paragraphformat":
                            // Paragraph keys see the whole paragraph that holds the range, so
                            // section-level keys such as column counts work here too.
                            reslt = GetParagraphFormat(objRange.OwnerParagraph, objPro, out remarks);
                            pro = remarks;
                            break;
                        case "characterformat":
                            // Character-format keys go to GetCharacterFormat with the range's own
                            // format.
                            reslt = GetCharacterFormat(objRange.CharacterFormat, objPro, out remarks);
                            pro = remarks;
                            break;
                        case "border":
                            // Reads the character border drawn around the range text. Unknown keys
                            // leave both the result and the label empty.
                            switch (objPro)
                            {
                                case "color":
                                    Color cfont = objRange.CharacterFormat.Border.Color;
                                    reslt = cfont.ToString();
                                    pro = "边框类型";
                                    break;
                                case "type":
                                    BorderStyle ntytpe = objRange.CharacterFormat.Border.BorderType;
                                    reslt = ntytpe.ToString();
                                    pro = "边框线条类型";
                                    break;
                                case "linewidth":
                                    float linewidth = objRange.CharacterFormat.Border.LineWidth;
                                    reslt = linewidth.ToString();
                                    pro = "边框线宽";
                                    break;
                                case "space":
                                    float space = objRange.CharacterFormat.Border.Space;
                                    reslt = space.ToString();
                                    pro = "边框内边距";
                                    break;
                                case "shadow":
                                    bool shadow = objRange.CharacterFormat.Border.Shadow;
                                    reslt = shadow.ToString();
                                    pro = "边框阴影";
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "footnotes":
                            // Only the first paragraph of the first footnote is read, whatever the
                            // range. With no footnotes, the result and the label stay empty.
                            if (Doc.Footnotes.Count > 0)
                            {
                                switch (objPro)
                                {
                                    case "text":
                                        reslt = (Doc.Footnotes[0].TextBody.FirstChild as Paragraph).Text.ToString();
                                        pro = "脚注内容";
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case "hyperlink":
                            // Looks in the range's own paragraph for a hyperlink field whose
                            // displayed text equals the range text exactly; with objPro "address"
                            // its Value is returned.
                            foreach (DocumentObject child in objRange.OwnerParagraph.ChildObjects)
                            {
                                switch (child.DocumentObjectType)
                                {
                                    case DocumentObjectType.Field:
                                        Field field = child as Field;
                                        if (field.Type == FieldType.FieldHyperlink && field.FieldText == objRange.Text)
                                        {
                                            switch (objPro)
                                            {
                                                case "address":
                                                    reslt = field.Value.ToString();
                                                    pro = "超链接的地址字符串";
                                                    break;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // The label is set to "超链接" after the scan for every objPro, replacing
                            // the more specific label set inside the loop.
                            pro = "超链接";
                            break;
                        case "comments":
                            // Here objPro is the commented text, not a property name. A comment
                            // whose item text equals objPro yields its body text. When the body
                            // has several paragraphs the last one wins, and a later matching
                            // comment replaces an earlier one.
                            foreach (Comment comment in Doc.Comments)
                            {
                                for (int j = 0; j < comment.Items.Count; j++)
                                {
                                    if (comment.Items[j].DocumentObjectType == DocumentObjectType.TextRange)
                                    {
                                        if (comment.Items[j].Text == objPro)
                                        {
                                            for (int k = 0; k < comment.Body.ChildObjects.Count; k++)
                                            {
                                                if (comment.Body.ChildObjects[k].DocumentObjectType == DocumentObjectType.Paragraph)
                                                {
                                                    reslt = ((Paragraph)comment.Body.ChildObjects[k]).Text;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            pro = "批注";
                            break;
                        default:
                            break;
                    }
                }
                catch
                {

                }
                // Exceptions in every branch are swallowed, so a failed read returns whatever
                // result and label were set before it, often both empty.
                remarks = pro;
                return reslt;
            }
        }

        /// <summary>
        /// 获取Font
        /// </summary>
        /// <returns></returns>
        private string GetFont(TextRange objRange, string objPro, out string remarks)
        {
            // Reads one font property of the range. Keys are case-sensitive, and an unknown key
            // gives an empty result and label.
            string reslt = string.Empty;
            string pro = string.Empty;
            switch (objPro)
            {
                case "name":
                    // The name, bold and italic values come from the format's Font object, while
                    // size and the other keys read the character format itself.
                    reslt = objRange.CharacterFormat.Font.Name.ToString();
                    pro = "字体名称";
                    break;
                case "bold":
                    bool bold = objRange.CharacterFormat.Font.Bold;
                    reslt = bold.ToString();
                    pro = "字体加粗";
                    break;
                case "size":
                    float size = objRange.CharacterFormat.FontSize;
                    reslt = size.ToString();
                    pro = "字体大小";
                    break;
                case "emboss":
                    bool emboss = objRange.CharacterFormat.Emboss;
                    reslt = emboss.ToString();
                    pro = "字体纹理";
                    break;
                case "italic":
                    bool talic = objRange.CharacterFormat.Font.Italic;
                    reslt = talic.ToString();
                    pro = "字体倾斜";
                    break;
                case "shadow":
                    bool isshadow = objRange.CharacterFormat.IsShadow;
                    reslt = isshadow.ToString();
                    pro = "字体阴影";
                    break;
                case "strike":
                    bool strike = objRange.CharacterFormat.IsStrikeout;
                    reslt = strike.ToString();
                    pro = "删除线";
                    pro = "";
                    break;
                case "spacing":
                    float spacing = objRange.CharacterFormat.CharacterSpacing;
                    reslt = spacing.ToString();
                    pro = "字体间距加宽或紧缩值";
                    break;
                case "scaling":
                    // TextScale is an Int16 and is formatted as a plain integer.
                    Int16 textsale = objRange.CharacterFormat.TextScale;
                    reslt = textsale.ToString();
                    pro = "字体缩放";
                    break;
                case "outline":
                    bool outline = objRange.CharacterFormat.IsOutLine;
                    reslt = outline.ToString();
                    pro = "字体轮廓";
                    break;
                case "underline":
                    reslt = objRange.CharacterFormat.UnderlineStyle.ToString();
                    pro = "字体下划线类型";
                    break;
                case "backcolor":
                    // Colours are returned as ARGB integers. Pure red, for instance, is
                    // 0xFFFF0000, which prints as -65536 once taken as a signed int.
                    int ncolor = objRange.CharacterFormat.TextBackgroundColor.ToArgb();
                    reslt = ncolor.ToString();
                    pro = "填充的背景色";
                    break;
                case "forecolor":
                    int fcolor = objRange.CharacterFormat.TextColor.ToArgb();
                    reslt = fcolor.ToString();
                    pro = "填充的前景色";
                    break;
                case "emphasis":
                    Emphasis emphasis = objRange.CharacterFormat.EmphasisMark;
                    reslt = emphasis.ToString();
                    pro = "字体着重号";
                    break;
                case "doublestrike":
                    bool twosold = objRange.CharacterFormat.DoubleStrike;
                    reslt = twosold.ToString();
                    pro = "双删除线";
                    break;
                case "subsuperscript":
                    SubSuperScript subsuper = objRange.CharacterFormat.SubSuperScript;
                    reslt = subsuper.ToString();
                    // After reading the range's own value, the code scans every text run in the
                    // first section. It overwrites the result with the marker and text of each
                    // superscript or subscript run it meets, so the last such run in that section
                    // decides the answer. Only when there is none does the range's own enum name
                    // remain.
                    foreach (Paragraph para in this.Doc.Sections[0].Paragraphs)
                    {
                        foreach (DocumentObject range in para.ChildObjects)
                        {
                            if (range is TextRange)
                            {
                                TextRange textR = (TextRange)range;
                                if (textR.CharacterFormat.SubSuperScript == SubSuperScript.SuperScript)
                                {
                                    reslt = "上标" + textR.Text;
                                }
                                if (textR.CharacterFormat.SubSuperScript == SubSuperScript.SubScript)
                                {
                                    reslt = "下标" + textR.Text;
                                }
                            }
                        }
                    }
                    pro = "上标或下标";
                    break;
                case "color":
                    // "color" returns the Color's ToString form, while "forecolor" returns the
                    // ARGB integer of the same property.
                    Color cfont = objRange.CharacterFormat.TextColor;
                    reslt = cfont.ToString();
                    pro = "字体颜色";
                    break;
                default:
                    break;
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取段落属性
        /// </summary>
        /// <returns></returns>
        private string GetParagraphFormat(Paragraph objPara, string objPro, out string remarks)
        {
            // Handles keys that need the paragraph or its section, comparing objPro in lower case.
            // Column keys describe the section that owns the paragraph, so every paragraph in a
            // section gives the same answer.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strPara = new StringBuilder();
            ParagraphFormat paraFormat = objPara.Format;
            switch (objPro.ToLower())
            {
                case "stylename":
                    reslt = objPara.StyleName.ToString();
                    pro = "段落样式名称";
                    break;
                case "textcolumns":
                    // Counts the section's column entries.
                    int cols = objPara.ParentSection.Columns.Count;
                    reslt = cols.ToString();
                    pro = "分栏数";
                    break;
                case "linebetween":
                    bool linebe = objPara.ParentSection.PageSetup.ColumnsLineBetween;
                    reslt = linebe.ToString();
                    pro = "栏间是否加分隔线";
                    break;
                case "columnwidth":
                    // Each column width is followed by a comma, giving "200,200," for two columns,
                    // and the text is then passed through DelLastChar with ",".
                    foreach (Column col in objPara.ParentSection.Columns)
                    {
                        reslt += col.Width.ToString();
                        reslt += ",";
                    }
                    reslt = reslt.DelLastChar(",");
                    pro = "栏宽";
                    break;
                case "liststyle":
                    //Gets the paragraph bulleted, numbered 
                    if (objPara.ListFormat.ListType != ListType.NoList)
                    {
                        ListType lststyle = objPara.ListFormat.CurrentListStyle.ListType;
                        reslt = lststyle.ToString();
                    }
                    pro = "段落列表样式";
                    break;
                case "firstwidth":
                    // Columns[0] assumes the section has at least one column entry.
                    float firstwidth = objPara.ParentSection.Columns[0].Width;
                    reslt = firstwidth.ToString();
                    pro = "第一栏宽";
                    break;
                case "spacebetween":
                    foreach (Column col in objPara.ParentSection.Columns)
                    {
                        // Column spacings are listed in the same comma-separated form as the
                        // widths above.
                        reslt += col.Space.ToString();
                        reslt += ",";
                    }
                    reslt = reslt.DelLastChar(",");
                    pro = "栏间距";
                    break;
                default:
                    // Other keys go to the ParagraphFormat overload with objPro as received, not
                    // lower-cased. That overload matches case-sensitively on lower-case keys.
                    reslt = GetParagraphFormat(paraFormat, objPro, out pro);
                    break;
            }

            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 段落格式
        /// </summary>
        /// <param name="paraFormat"></param>
        /// <param name="objPro"></param>
        /// <param name="remarks"></param>
        /// <returns></returns>
        private string GetParagraphFormat(ParagraphFormat paraFormat, string objPro, out string remarks)
        {
            // Reads one property of a paragraph format. Keys are matched exactly, and some keys
            // have two spellings that read the same property. Unknown keys give an empty result
            // and an empty label.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strPara = new StringBuilder();
            switch (objPro)
            {
                case "outlinelevel":
                    reslt = paraFormat.OutlineLevel.ToString();
                    //段落格式“大纲级别”
                    pro = "大纲级别";
                    break;

                case "border":
                    // Border keys produce three lines: line type, width and colour name. "border"
                    // reads the top border, the same one as "bordertop".
                    strPara.AppendFormat("线型：{0}\n", paraFormat.Borders.Top.BorderType.ToString());
                    strPara.AppendFormat("线宽：{0}\n", paraFormat.Borders.Top.LineWidth.ToString());
                    strPara.AppendFormat("颜色：{0}", paraFormat.Borders.Top.Color.Name.ToString());
                    reslt = strPara.ToString();
                    pro = "段落边框";
                    break;
                case "bordertop":
                    strPara.AppendFormat("线型：{0}\n", paraFormat.Borders.Top.BorderType.ToString());
                    strPara.AppendFormat("线宽：{0}\n", paraFormat.Borders.Top.LineWidth.ToString());
                    strPara.AppendFormat("颜色：{0}", paraFormat.Borders.Top.Color.Name.ToString());
                    reslt = strPara.ToString();
                    pro = "段落边框（上）";
                    break;
                case "borderbottom":
                    strPara.AppendFormat("线型：{0}\n", paraFormat.Borders.Bottom.BorderType.ToString());
                    strPara.AppendFormat("线宽：{0}\n", paraFormat.Borders.Bottom.LineWidth.ToString());
                    strPara.AppendFormat("颜色：{0}", paraFormat.Borders.Bottom.Color.Name.ToString());
                    reslt = strPara.ToString();
                    pro = "段落边框（下）";
                    break;
                case "borderleft":
                    strPara.AppendFormat("线型：{0}\n", paraFormat.Borders.Left.BorderType.ToString());
                    strPara.AppendFormat("线宽：{0}\n", paraFormat.Borders.Left.LineWidth.ToString());
                    strPara.AppendFormat("颜色：{0}", paraFormat.Borders.Left.Color.Name.ToString());
                    reslt = strPara.ToString();
                    pro = "段落边框（左）";
                    break;
                case "borderright":
                    strPara.AppendFormat("线型：{0}\n", paraFormat.Borders.Right.BorderType.ToString());
                    strPara.AppendFormat("线宽：{0}\n", paraFormat.Borders.Right.LineWidth.ToString());
                    strPara.AppendFormat("颜色：{0}", paraFormat.Borders.Right.Color.Name.ToString());
                    reslt = strPara.ToString();
                    pro = "段落边框（右）";
                    break;
                case "fill":
                    // "fill" uses the colour's Name, while "backcolor" below uses the Color's full
                    // ToString form of the same property.
                    strPara.AppendFormat("颜色：{0}", paraFormat.BackColor.Name.ToString());
                    reslt = strPara.ToString();
                    pro = "段落填充颜色";
                    break;
                case "firstlineindent":
                    reslt = paraFormat.FirstLineIndent.ToString();
                    pro = "首行缩进字符数";
                    break;
                case "leftindent":
                    reslt = paraFormat.LeftIndent.ToString();
                    pro = "左缩进字符数";
                    break;
                case "rightindent":
                    reslt = paraFormat.RightIndent.ToString();
                    pro = "右缩进字符数";
                    break;
                case "lineunitbefore":
                // lineunitbefore and beforespacing both return BeforeSpacing. The after-spacing,
                // keep-with-next and keep-together pairs below work the same way.
                case "beforespacing":
                    reslt = paraFormat.BeforeSpacing.ToString();
                    pro = "段前行数";
                    break;
                case "afterspacing":
                case "lineunitafter":
                    reslt = paraFormat.AfterSpacing.ToString();
                    pro = "段后行数";
                    break;
                case "snaptogrid":
                    reslt = paraFormat.SnapToGrid.ToString();
                    pro = "是否对齐网格";
                    break;
                case "linespacing":
                    reslt = paraFormat.LineSpacing.ToString();
                    pro = "行间距";
                    break;
                case "alignment":
                    reslt = paraFormat.HorizontalAlignment.ToString();
                    pro = "段落对齐方式";
                    break;
                case "backcolor":
                    reslt = paraFormat.BackColor.ToString();
                    pro = "底纹填充色";
                    break;
                case "widowcontrol":
                    reslt = paraFormat.IsWidowControl.ToString();
                    pro = "分页：孤行控制";
                    break;
                case "keepwithnext":
                case "keepfollow":
                    reslt = paraFormat.KeepFollow.ToString();
                    pro = "分页：与下段同页";
                    break;
                case "keeptogether":
                case "keeplines":
                    reslt = paraFormat.KeepLines.ToString();
                    pro = "分页：段中不分页";
                    break;
                case "pagebreakbefore":
                    reslt = paraFormat.PageBreakBefore.ToString();
                    pro = "分页：段前分页";
                    break;
                case "iskinsoku":
                    reslt = paraFormat.IsKinSoku.ToString();
                    pro = "换行：控制日文/中文换行规则";
                    break;
                case "overflowpunc":
                    reslt = paraFormat.OverflowPunc.ToString();
                    pro = "换行：允许标点溢出边界";
                    break;
                case "autospacede":
                    reslt = paraFormat.AutoSpaceDE.ToString();
                    pro = "字符间距：自动调整中文和西文的间距";
                    break;
                case "autospacedn":
                    reslt = paraFormat.AutoSpaceDN.ToString();
                    pro = "字符间距：自动调整中文和数字的间距";
                    break;
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取字符格式
        /// </summary>
        /// <returns></returns>
        private string GetCharacterFormat(CharacterFormat characterFormat, string objPro, out string remarks)
        {
            // Reads one character-format property. Unknown keys give an empty result and an empty
            // label.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strChar = new StringBuilder();
            switch (objPro)
            {
                case "border":
                    // The character border is written on one line, with its parts separated by
                    // commas.
                    strChar.AppendFormat("线型:{0},", characterFormat.Border.BorderType.ToString());
                    strChar.AppendFormat("线宽:{0},", characterFormat.Border.LineWidth.ToString());
                    strChar.AppendFormat("颜色:{0}", characterFormat.Border.Color.Name.ToString());
                    reslt = strChar.ToString();
                    pro = "文本边框";
                    break;
                case "fill":
                    strChar.AppendFormat("颜色:{0}", characterFormat.TextBackgroundColor.Name.ToString());
                    reslt = strChar.ToString();
                    pro = "文本背景填充颜色";
                    break;
                case "font":
                    // "font" gives two lines. The first comes from the format's own far-east font
                    // name, size, bold and italic; the second from its Font object, so the two can
                    // be compared when they differ.
                    strChar.AppendFormat("字体:{0},", characterFormat.FontNameFarEast.ToString());
                    strChar.AppendFormat("大小:{0},", characterFormat.FontSize.ToString());
                    strChar.AppendFormat("加粗:{0},", characterFormat.Bold.ToString());
                    strChar.AppendFormat("倾斜:{0}", characterFormat.Italic.ToString());
                    strChar.Append("\n");
                    strChar.AppendFormat("字体:{0},", characterFormat.Font.Name.ToString());
                    strChar.AppendFormat("大小:{0},", characterFormat.Font.Size.ToString());
                    strChar.AppendFormat("加粗:{0},", characterFormat.Font.Bold.ToString());
                    strChar.AppendFormat("倾斜:{0}", characterFormat.Font.Italic.ToString());
                    reslt = strChar.ToString();
                    pro = "文本字体";
                    break;
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取页眉/页脚
        /// </summary>
        /// <returns></returns>
        public string GetHeaderFooter(bool IsHeader, string objText, string objField, string objPro, out string remarks)
        {
            // Collects header text (when IsHeader is true) or footer text from every section and
            // reports one property of it. objRange ends up as the last text run, or text-box text,
            // found in any section's primary header or footer. objRange1 ends up as the last one
            // found in a first-page or even-page variant.
            string reslt = string.Empty;
            string pro = string.Empty;
            TextRange objRange = null;
            TextRange objRange1 = null;
            StringBuilder strTitle = new StringBuilder();
            if (IsHeader)//页眉内容
            {
                foreach (Section para in Doc.Sections)
                {
                    HeaderFooter hf1 = para.HeadersFooters.Header;
                    HeaderFooter hvf = para.HeadersFooters.EvenHeader;
                    HeaderFooter hff = para.HeadersFooters.FirstPageHeader;
                    // Sections whose primary header is missing or empty are skipped entirely,
                    // including their first-page and even-page headers.
                    if (hf1 != null && hf1.Paragraphs.Count > 0)
                    {
                        //获取首页的页眉内容
                        if (para.PageSetup.DifferentFirstPageHeaderFooter)
                        {
                            TextSelection objTextS = null;
                            // The first-page header is walked only when the section asks for a
                            // different first page.
                            foreach (Paragraph pt in hff.Paragraphs)
                            {
                                for (int k = 0; k < pt.ChildObjects.Count; k++)
                                {
                                    switch (pt.ChildObjects[k].DocumentObjectType)
                                    {
                                        case DocumentObjectType.Field:
                                            Field field = (Field)pt.ChildObjects[k];
                                            // Field and text children are appended to strTitle as
                                            // "[text]". Each case of the switch at the end clears
                                            // this builder before writing its own output.
                                            strTitle.AppendFormat("[{0}]", field.FieldText);
                                            break;
                                        case DocumentObjectType.TextRange:
                                            objRange1 = (TextRange)pt.ChildObjects[k];
                                            strTitle.AppendFormat("[{0}]", objRange1.Text);
                                            break;
                                        case DocumentObjectType.TextBox:
                                            // The text box is taken from the child at the loop
                                            // index, as for the primary header.
                                            objTextS = ((TextBox)pt.ChildObjects[k]).ChildObjects[0].Find(new Regex(@"[\s\S]*"));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // A text box found in the first-page header replaces the last plain
                            // text run as the range kept in objRange1.
                            if (objTextS != null)
                            {
                                objRange1 = objTextS.GetAsOneRange();
                            }
                        }
                        //获取页眉内容
                        TextSelection objTextS1 = null;
                        foreach (Paragraph pt in hf1.Paragraphs)
                        {
                            for (int k = 0; k < pt.ChildObjects.Count; k++)
                            {
                                switch (pt.ChildObjects[k].DocumentObjectType)
                                {
                                    case DocumentObjectType.Field:
                                        Field field = (Field)pt.ChildObjects[k];
                                        strTitle.AppendFormat("[{0}]", field.FieldText);
                                        break;
                                    case DocumentObjectType.TextRange:
                                        objRange = (TextRange)pt.ChildObjects[k];
                                        strTitle.AppendFormat("[{0}]", objRange.Text);
                                        break;
                                    case DocumentObjectType.TextBox:
                                        objTextS1 = ((TextBox)pt.ChildObjects[k]).ChildObjects[0].Find(new Regex(@"[\s\S]*"));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        if (objTextS1 != null)
                        {
                            // In the primary header, a text box likewise wins over plain runs for
                            // objRange.
                            objRange = objTextS1.GetAsOneRange();
                        }
                        //获取页眉偶数页内容
                        if (para.PageSetup.DifferentOddAndEvenPagesHeaderFooter)
                        {
                            TextSelection objTextS2 = null;
                            foreach (Paragraph pt in hvf.Paragraphs)
                            {
                                for (int k = 0; k < pt.ChildObjects.Count; k++)
                                {
                                    switch (pt.ChildObjects[k].DocumentObjectType)
                                    {
                                        case DocumentObjectType.Field:
                                            Field field = (Field)pt.ChildObjects[k];
                                            strTitle.AppendFormat("[{0}]", field.FieldText);
                                            break;
                                        case DocumentObjectType.TextRange:
                                            objRange1 = (TextRange)pt.ChildObjects[k];
                                            strTitle.AppendFormat("[{0}]", objRange1.Text);
                                            break;
                                        case DocumentObjectType.TextBox:
                                            objTextS2 = ((TextBox)pt.ChildObjects[k]).ChildObjects[0].Find(new Regex(@"[\s\S]*"));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            if (objTextS2 != null)
                            {
                                objRange1 = objTextS2.GetAsOneRange();
                            }
                        }
                    }
                }
                // The header path adds one newline after all sections; the footer path adds one
                // per section.
                strTitle.Append("\n");
            }
            else//页脚内容
            {
                foreach (Section para in Doc.Sections)
                {
                    HeaderFooter hf1 = para.HeadersFooters.Footer;
                    HeaderFooter hvf = para.HeadersFooters.EvenFooter;
                    // Footers follow the same walk as headers, without a first-page variant.
                    if (hf1 != null && hf1.Paragraphs.Count > 0)
                    {
                        //获取页脚内容
                        TextSelection objTextS1 = null;
                        foreach (Paragraph pt in hf1.Paragraphs)
                        {
                            for (int k = 0; k < pt.ChildObjects.Count; k++)
                            {
                                switch (pt.ChildObjects[k].DocumentObjectType)
                                {
                                    case DocumentObjectType.Field:
                                        Field field = (Field)pt.ChildObjects[k];
                                        strTitle.AppendFormat("[{0}]", field.FieldText);
                                        break;
                                    case DocumentObjectType.TextRange:
                                        objRange = (TextRange)pt.ChildObjects[k];
                                        strTitle.AppendFormat("[{0}]", objRange.Text);
                                        break;
                                    case DocumentObjectType.TextBox:
                                        objTextS1 = ((TextBox)pt.ChildObjects[k]).ChildObjects[0].Find(new Regex(@"[\s\S]*"));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        if (objTextS1 != null)
                        {
                            objRange = objTextS1.GetAsOneRange();
                        }
                        //获取页脚偶数页内容
                        if (para.PageSetup.DifferentOddAndEvenPagesHeaderFooter)
                        {
                            TextSelection objTextS2 = null;
                            foreach (Paragraph pt in hvf.Paragraphs)
                            {
                                for (int k = 0; k < pt.ChildObjects.Count; k++)
                                {
                                    switch (pt.ChildObjects[k].DocumentObjectType)
                                    {
                                        case DocumentObjectType.Field:
                                            Field field = (Field)pt.ChildObjects[k];
                                            strTitle.AppendFormat("[{0}]", field.FieldText);
                                            break;
                                        case DocumentObjectType.TextRange:
                                            objRange1 = (TextRange)pt.ChildObjects[k];
                                            strTitle.AppendFormat("[{0}]", objRange1.Text);
                                            break;
                                        case DocumentObjectType.TextBox:
                                            objTextS2 = ((TextBox)pt.ChildObjects[k]).ChildObjects[0].Find(new Regex(@"[\s\S]*"));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            if (objTextS2 != null)
                            {
                                objRange1 = objTextS2.GetAsOneRange();
                            }
                        }
                        // Each footer query appends a page-number field to the first paragraph of
                        // every non-empty primary footer. This changes the loaded document itself,
                        // and repeated calls add further fields.
                        hf1.Paragraphs[0].AppendField("page number", FieldType.FieldPage);
                    }
                    strTitle.Append("\n");
                }
            }


            // Nothing is returned unless some primary header or footer yielded a range.
            if (objRange != null)
            {
                switch (objPro.ToLower())
                {
                    case "text":
                        strTitle.Clear();//清除重复页眉内容
                        foreach (Section para in Doc.Sections)
                        {
                            // The same objRange text, the last one found, is written once per
                            // section, so two sections give "Title\nTitle\n".
                            strTitle.AppendFormat("{0}", objRange.Text.ToString());
                            if (para.PageSetup.DifferentOddAndEvenPagesHeaderFooter)//处理首页奇偶页的情况
                            {
                                // A section with different odd and even pages clears everything
                                // written so far. When an even range exists, it then writes an
                                // odd/even pair, so the output restarts at each such section.
                                strTitle.Clear();//清除重复页眉内容
                                if (objRange1 != null)
                                {
                                    strTitle.AppendFormat("奇页：{0}；偶页：{1}", objRange.Text.ToString(), objRange1.Text.ToString());
                                }
                            }
                            strTitle.AppendFormat("\n");
                        }
                        reslt = strTitle.ToString();
                        pro = "页眉页脚文本内容";
                        break;
                    case "alignment":
                        strTitle.Clear();//清除重复页眉内容
                        foreach (Section sec2 in Doc.Sections)
                        {
                            // Alignment is read from the paragraph that owns each range, using the
                            // same per-section and odd/even rules as the text case.
                            strTitle.AppendFormat("{0}", objRange.OwnerParagraph.Format.HorizontalAlignment.ToString());
                            if (sec2.PageSetup.DifferentOddAndEvenPagesHeaderFooter)//处理首页奇偶页的情况
                            {
                                strTitle.Clear();//清除重复页眉内容
                                if (objRange1 != null)
                                {
                                    strTitle.AppendFormat("奇页：{0}；偶页：{1}", objRange.OwnerParagraph.Format.HorizontalAlignment.ToString(), objRange1.OwnerParagraph.Format.HorizontalAlignment.ToString());
                                }
                            }
                            strTitle.AppendFormat("\n");
                        }
                        reslt = strTitle.ToString();
                        pro = "页眉页脚水平排列方式";
                        break;
                    case "font":
                        strTitle.Clear();//清除重复页眉内容
                        // Font details are reported only for objRange, the primary range: name,
                        // size, bold and colour.
                        strTitle.AppendFormat("名称：{0},大小：{1},粗体：{2},颜色：{3}", objRange.CharacterFormat.Font.Name.ToString(), objRange.CharacterFormat.FontSize.ToString(), objRange.CharacterFormat.Font.Bold.ToString(), objRange.CharacterFormat.TextColor.ToString());
                        reslt = strTitle.ToString();
                        pro = "页眉页脚字体";
                        break;
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 得到所有Object递归LIST
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="list"></param>
        private void GetAllObject(DocumentObjectCollection collection, List<DocumentObject> list)
        {
            // Adds each object before recursing into its children, giving a depth-first pre-order
            // list such as a body, then its paragraph, then that paragraph's picture. list is
            // shared across the recursive calls and only ever appended to.
            foreach (DocumentObject item in collection)
            {
                list.Add(item);
                GetAllObject(item.ChildObjects, list);
            }
        }

        /// <summary>
        /// 获取形状对象属性
        /// </summary>
        /// <returns></returns>
        public string GetShape(string objText, string objField, string objPro, out string remarks)
        {
            // Reads a property of a picture or a shape. When objText contains "sections" (case
            // ignored), the search is limited to the 1-based section given in brackets; otherwise
            // all sections are searched.
            string reslt = string.Empty;
            string pro = string.Empty;
            List<DocPicture> picArr = new List<DocPicture>();
            List<ShapeObject> shapArr = new List<ShapeObject>();
            int n = 0;
            Section sec = null;
            sec = Doc.Sections[0];
            List<DocumentObject> lstObject = new List<DocumentObject>();
            //获取指定章的所有形状
            if (objText.ToLower().Contains("sections"))
            {
                n = int.Parse(objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1));
                // A section number past the end returns an empty result and label at once.
                if (n <= Doc.Sections.Count)
                {
                    sec = Doc.Sections[n - 1];
                    GetAllObject(sec.ChildObjects, lstObject);
                }
                else
                {
                    remarks = pro;
                    return reslt; ;
                }
            }
            else//获取所有章的所有形状
            {
                foreach (Section sec1 in Doc.Sections)
                {
                    GetAllObject(sec1.ChildObjects, lstObject);
                }
            }
            // Every picture and shape is read in document order, and each read overwrites the
            // result. The value returned is therefore that of the last picture or shape in the
            // searched range.
            foreach (DocumentObject child in lstObject)
            {
                if (child.DocumentObjectType == DocumentObjectType.DocPicture)
                {
                    DocPicture docpicture = child as DocPicture;
                    reslt = GetDocPicture(docpicture, objField, objPro, out pro);
                }
                else if (child.DocumentObjectType == DocumentObjectType.ShapeObject)
                {
                    ShapeObject shapobject = child as ShapeObject;
                    reslt = GetShapeObject(shapobject, objField, objPro, out pro);
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取图片属性
        /// </summary>
        /// <returns></returns>
        private string GetDocPicture(DocPicture pictureObj, string objField, string objPro, out string remarks)
        {
            // With objField "paragraphformat", reads the format of the paragraph that holds the
            // picture. Otherwise objPro picks a picture property. Keys are case-sensitive.
            string reslt = string.Empty;
            string pro = string.Empty;
            List<TextBox> txtArr = new List<TextBox>();
            if (objField == "paragraphformat")
            {
                reslt = GetParagraphFormat(pictureObj.OwnerParagraph.Format, objPro, out pro);
            }
            else
            {
                switch (objPro)
                {
                    case "alternativetext":
                        reslt = pictureObj.AlternativeText.ToString();
                        pro = "图片可选文字";
                        break;
                    case "size":
                        reslt = pictureObj.Size.ToString();
                        pro = "图片大小";
                        break;
                    case "width":
                        reslt = pictureObj.Width.ToString();
                        pro = "图片宽度";
                        break;
                    case "height":
                        reslt = pictureObj.Height.ToString();
                        pro = "图片高度";
                        break;
                    case "border":
                        // The border is written as "线型:style;线宽:weight;颜色:colour" from the
                        // picture's line style and stroke.
                        reslt = "线型:" + pictureObj.LineStyle.ToString();
                        reslt = reslt + ";线宽:" + pictureObj.StrokeWeight.ToString();
                        reslt = reslt + ";颜色:" + pictureObj.StrokeColor.ToString();
                        pro = "图片边框";
                        break;
                    case "wraptype":
                        reslt = pictureObj.TextWrappingStyle.ToString();
                        pro = "图片环绕方式";
                        break;
                    case "contrast":
                        reslt = pictureObj.Contrast.ToString();
                        pro = "图片对比度";
                        break;
                    case "brightness":
                        reslt = pictureObj.Brightness.ToString();
                        pro = "图片亮度";
                        break;
                    case "transparencycolor":
                        reslt = pictureObj.TransparentColor.ToString();
                        pro = "图片透明色";
                        break;
                    case "rotation":
                        reslt = pictureObj.Rotation.ToString();
                        pro = "图片绕z轴旋转的度数";
                        break;
                    case "alignment":
                        reslt = pictureObj.HorizontalAlignment.ToString();
                        // "alignment" combines horizontal and vertical alignment as
                        // "horizontal,vertical".
                        reslt = reslt + "," + pictureObj.VerticalAlignment.ToString();
                        pro = "图片水平对齐方式";
                        break;
                    case "halignment":
                        reslt = pictureObj.HorizontalAlignment.ToString();
                        pro = "图片水平对齐方式";
                        break;
                    case "valignment":
                        reslt = pictureObj.VerticalAlignment.ToString();
                        pro = "图片垂直对齐方式";
                        break;
                    case "location":
                        // "location" lists the four distance values in top, right, bottom, left
                        // order, separated by commas.
                        reslt = pictureObj.DistanceTop.ToString();
                        reslt = reslt + "," + pictureObj.DistanceRight.ToString();
                        reslt = reslt + "," + pictureObj.DistanceBottom.ToString();
                        reslt = reslt + "," + pictureObj.DistanceLeft.ToString();
                        pro = "图片的位置";
                        break;
                    case "horizontalposition":
                        reslt = pictureObj.HorizontalPosition.ToString();
                        pro = "形状的相对水平位置";
                        break;
                    case "verticalposition":
                        reslt = pictureObj.VerticalPosition.ToString();
                        pro = "形状的相对垂直位置";
                        break;
                    case "style":
                        // "style" joins the stroke colour and the stroke weight with "#".
                        reslt = pictureObj.StrokeColor.ToString() + "#" + pictureObj.StrokeWeight.ToString();
                        pro = "图片样式";
                        break;
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取形状对象属性
        /// </summary>
        /// <returns></returns>
        private string GetShapeObject(ShapeObject shapeObj, string objField, string objPro, out string remarks)
        {
            // Reads one property of a shape. "size" is "(width,height)", and "location" is
            // "(left,top)", built from the shape's left and top distances.
            string reslt = string.Empty;
            string pro = string.Empty;
            List<TextBox> txtArr = new List<TextBox>();
            switch (objPro)
            {
                case "size":
                    reslt = "(" + shapeObj.Width.ToString();
                    reslt = reslt + "," + shapeObj.Height.ToString() + ")";
                    pro = "形状大小";
                    break;
                case "width":
                    reslt = shapeObj.Width.ToString();
                    pro = "形状宽度";
                    break;
                case "height":
                    reslt = shapeObj.Height.ToString();
                    pro = "形状高度";
                    break;
                case "strokeweight":
                    reslt = shapeObj.StrokeWeight.ToString();
                    pro = "形状（线宽）";
                    break;
                case "strokecolor":
                    reslt = shapeObj.StrokeColor.ToString();
                    pro = "形状颜色";
                    break;
                case "linestyle":
                    reslt = shapeObj.LineStyle.ToString();
                    pro = "形状（线型）";
                    break;
                case "location":
                    reslt = "(" + shapeObj.DistanceLeft.ToString();
                    reslt = reslt + "," + shapeObj.DistanceTop.ToString() + ")";
                    pro = "形状位置";
                    break;
                case "alignment":
                    // "alignment" reports the two position values, horizontal then vertical,
                    // separated by a comma.
                    reslt = shapeObj.HorizontalPosition.ToString();
                    reslt = reslt + "," + shapeObj.VerticalPosition.ToString();
                    pro = "形状对齐方式";
                    break;
                case "horizontalposition":
                    reslt = shapeObj.HorizontalPosition.ToString();
                    pro = "形状的相对水平位置";
                    break;
                case "verticalposition":
                    reslt = shapeObj.VerticalPosition.ToString();
                    pro = "形状的相对垂直位置";
                    break;
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取文本框属性
        /// </summary>
        /// <returns></returns>
        public string GetTextBox(string objText, string objField, string objPro, out string remarks)
        {
            // Finds the first text box whose text contains objText and reads a property of it.
            // Only text boxes that are direct children of body paragraphs are searched.
            string reslt = string.Empty;
            string pro = string.Empty;
            List<TextBox> txtArr = new List<TextBox>();
            //获取所有文本框对象
            foreach (Section sec in Doc.Sections)
            {
                foreach (Paragraph para in sec.Paragraphs)
                {
                    List<Object> lstObject = new List<Object>();
                    foreach (DocumentObject o in para.ChildObjects)
                    {
                        if (o.DocumentObjectType == DocumentObjectType.TextBox)
                        {
                            TextBox textBox = o as TextBox;
                            foreach (DocumentObject child in textBox.ChildObjects)
                            {
                                if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                                {
                                    // A paragraph in the box matches when its text contains
                                    // objText, so an empty objText matches any paragraph and picks
                                    // the first box that has one. A box with several matching
                                    // paragraphs is added once per match.
                                    if ((child as Paragraph).Text == objText || (child as Paragraph).Text.Contains(objText))
                                    {
                                        txtArr.Add(textBox);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only txtArr[0], the first match in document order, is read below. No match gives an
            // empty result and an empty label.
            if (txtArr.Count > 0)
            {
                StringBuilder strText = new StringBuilder();
                switch (objField)
                {
                    case "paragraphformat":
                        // Reads the same key from every paragraph in the box, joins the values
                        // with commas and then passes the text through DelLastComma.
                        foreach (DocumentObject child in txtArr[0].ChildObjects)
                        {
                            if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                            {
                                Paragraph para = (Paragraph)child;
                                string p = GetParagraphFormat(para, objPro, out pro);
                                strText.AppendFormat("{0},", p);
                            }
                        }
                        reslt = strText.ToString().DelLastComma();
                        break;
                    case "characterformat":
                        foreach (DocumentObject child in txtArr[0].ChildObjects)
                        {
                            if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                            {
                                TextSelection tSelection = ((Paragraph)child).Find(new Regex(@"[\s\S]*"));
                                if (tSelection != null && tSelection.SelectedText != "")
                                {
                                    TextRange textR = tSelection.GetAsOneRange();
                                    reslt = GetCharacterFormat(textR.CharacterFormat, objPro, out pro);
                                    strText.AppendFormat("{0},", reslt);
                                }
                            }
                            // A newline is appended after every child of the box, paragraph or
                            // not, so the output has one line per child.
                            strText.Append("\n");
                        }
                        reslt = strText.ToString().DelLastComma();
                        break;
                    default:
                        switch (objPro)
                        {
                            case "size":
                                strText.Clear();
                                strText.AppendFormat("宽：{0}，高：{1}", txtArr[0].Width.ToString(), txtArr[0].Height.ToString());
                                reslt = strText.ToString();
                                pro = "文本框大小";
                                break;
                            case "width":
                                reslt = txtArr[0].Width.ToString();
                                pro = "文本框宽度";
                                break;
                            case "height":
                                reslt = txtArr[0].Height.ToString();
                                pro = "文本框高度";
                                break;
                            case "direction":
                                // "direction" reports LayoutFlowAlt from the box's format.
                                TextDirection decis = txtArr[0].Format.LayoutFlowAlt;
                                reslt = decis.ToString();
                                pro = "文本框文字方向";
                                break;
                            case "alternativetext":
                                reslt = txtArr[0].AlternativeText.ToString();
                                pro = "文本框可选文字说明";
                                break;
                            case "border":
                                strText.Clear();
                                // The border is three lines: line style, line width and line
                                // colour of the box's outline.
                                strText.AppendFormat("线型：{0}\n线宽：{1}\n颜色：{2}", txtArr[0].Format.LineStyle.ToString(), txtArr[0].Format.LineWidth.ToString(), txtArr[0].Format.LineColor.ToString());
                                reslt = strText.ToString();
                                pro = "文本框大小";
                                break;
                            case "textshadow":
                                //Gets and sets the shadow format of text.
                                strText.Clear();
                                strText.AppendFormat("{0}", txtArr[0].CharacterFormat.IsShadow.ToString());
                                reslt = strText.ToString();
                                pro = "文本框文本阴影";
                                break;
                            case "shadow":
                                //Gets and sets whether to show shadow format.
                                strText.Clear();
                                strText.AppendFormat("阴影：{0}", txtArr[0].ShadowEnabled.ToString());
                                reslt = strText.ToString();
                                pro = "文本框阴影";
                                break;
                            case "fill":
                                strText.Clear();
                                // Only colour and gradient fills are described. Other fill types
                                // give an empty result, with the label still set.
                                switch (txtArr[0].Format.FillEfects.Type)
                                {
                                    case BackgroundType.Color:
                                        strText.AppendFormat("类型：{0}\n", txtArr[0].Format.FillEfects.Type.ToString());
                                        strText.AppendFormat("颜色：{0}", txtArr[0].Format.FillEfects.Color.ToString());
                                        break;
                                    case BackgroundType.Gradient:
                                        strText.AppendFormat("类型：{0}\n", txtArr[0].Format.FillEfects.Type.ToString());
                                        strText.AppendFormat("渐变样式：{0}\n", txtArr[0].Format.FillEfects.Gradient.ShadingStyle.ToString());
                                        strText.AppendFormat("透明度：{0}", txtArr[0].Format.FillEfects.Gradient.Opacity.ToString());
                                        break;
                                }
                                reslt = strText.ToString();
                                pro = "文本框填充";
                                break;
                            case "wraptype":
                                reslt = txtArr[0].TextWrappingStyle.ToString();
                                pro = "文本框环绕方式";
                                break;
                            case "location":
                                // "location" lists the four distance values in top, right, bottom,
                                // left order.
                                strText.AppendFormat("{0},{1},{2},{3}", txtArr[0].DistanceTop.ToString(), txtArr[0].DistanceRight.ToString(), txtArr[0].DistanceBottom.ToString(), txtArr[0].DistanceLeft.ToString());
                                reslt = strText.ToString();
                                pro = "文本框位置";
                                break;
                            case "rotation":
                                reslt = txtArr[0].Rotation.ToString();
                                pro = "文本框绕z轴旋转的度数";
                                break;
                            case "horizontalposition":
                                reslt = txtArr[0].HorizontalPosition.ToString();
                                pro = "文本框的相对水平位置";
                                break;
                            case "verticalposition":
                                reslt = txtArr[0].VerticalPosition.ToString();
                                pro = "文本框的相对垂直位置";
                                break;
                            case "style":
                                reslt = txtArr[0].StrokeColor.ToString() + "#" + txtArr[0].StrokeWeight.ToString();
                                pro = "文本框样式";
                                break;
                            case "font":
                                foreach (DocumentObject child in txtArr[0].ChildObjects)
                                {
                                    if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                                    {
                                        TextSelection tSelection = ((Paragraph)child).Find(new Regex(@"[\s\S]*"));
                                        // An empty paragraph in the box may give no selection
                                        // here, and it is then skipped.
                                        if (tSelection != null && tSelection.SelectedText != "")
                                        {
                                            // GetAsRange splits the selection into its runs, so
                                            // each differently formatted run gets its own
                                            // bracketed entry with font name, size and colour.
                                            TextRange[] ranges = tSelection.GetAsRange();
                                            for (int j = 0; j < ranges.Length; j++)
                                            {
                                                strText.Append("[");
                                                strText.AppendFormat("字体：{0}", ranges[j].CharacterFormat.Font.Name.ToString());
                                                strText.AppendFormat("，字号：{0}", ranges[j].CharacterFormat.Font.Size.ToString());
                                                strText.AppendFormat("，颜色：{0}", ranges[j].CharacterFormat.TextColor.ToString());
                                                strText.Append("]");
                                            }
                                        }
                                    }
                                }
                                reslt = strText.ToString();
                                pro = "文本框字体";
                                break;
                            case "fontname":
                                foreach (DocumentObject child in txtArr[0].ChildObjects)
                                {
                                    if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                                    {
                                        TextSelection tSelection = ((Paragraph)child).Find(new Regex(@"[\s\S]*"));
                                        if (tSelection != null && tSelection.SelectedText != "")
                                        {
                                            TextRange[] ranges = tSelection.GetAsRange();
                                            for (int j = 0; j < ranges.Length; j++)
                                            {
                                                strText.Append("[");
                                                // "fontname" uses the far-east font name, whereas
                                                // "font" uses Font.Name.
                                                strText.AppendFormat("字体：{0}", ranges[j].CharacterFormat.FontNameFarEast.ToString());
                                                strText.Append("]");
                                            }
                                        }
                                    }
                                }
                                reslt = strText.ToString();
                                pro = "文本框字体名称";
                                break;
                            case "fontsize":
                                foreach (DocumentObject child in txtArr[0].ChildObjects)
                                {
                                    if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                                    {
                                        TextSelection tSelection = ((Paragraph)child).Find(new Regex(@"[\s\S]*"));
                                        if (tSelection != null && tSelection.SelectedText != "")
                                        {
                                            TextRange[] ranges = tSelection.GetAsRange();
                                            for (int j = 0; j < ranges.Length; j++)
                                            {
                                                strText.Append("[");
                                                // Sizes come from each run's Font object, one
                                                // bracketed entry per run.
                                                strText.AppendFormat("字体：{0}", ranges[j].CharacterFormat.Font.Size.ToString());
                                                strText.Append("]");
                                            }
                                        }
                                    }
                                }
                                reslt = strText.ToString();
                                pro = "文本框字体大小";
                                break;
                            case "fontcolor":
                                foreach (DocumentObject child in txtArr[0].ChildObjects)
                                {
                                    if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                                    {
                                        TextSelection tSelection = ((Paragraph)child).Find(new Regex(@"[\s\S]*"));
                                        if (tSelection != null && tSelection.SelectedText != "")
                                        {
                                            TextRange[] ranges = tSelection.GetAsRange();
                                            for (int j = 0; j < ranges.Length; j++)
                                            {
                                                strText.Append("[");
                                                strText.AppendFormat("颜色：{0}", ranges[j].CharacterFormat.TextColor.ToString());
                                                strText.Append("]");
                                            }
                                        }
                                    }
                                }
                                reslt = strText.ToString();
                                pro = "文本框字体颜色";
                                break;
                            case "alignment":
                                foreach (DocumentObject child in txtArr[0].ChildObjects)
                                {
                                    if (child.DocumentObjectType == DocumentObjectType.Paragraph)
                                    {
                                        // The alignments of all paragraphs in the box are
                                        // concatenated with no separator.
                                        strText.AppendFormat("{0}", ((Paragraph)child).Format.HorizontalAlignment.ToString());
                                    }
                                }
                                reslt = strText.ToString();
                                pro = "文本框段落对齐方式";
                                break;
                            case "textalignment":
                                // "textalignment" reports the box's own horizontal and vertical
                                // alignment, not that of its paragraphs.
                                strText.AppendFormat("水平：{0}", txtArr[0].HorizontalAlignment.ToString());
                                strText.AppendFormat("，垂直：{0}", txtArr[0].VerticalAlignment.ToString());
                                reslt = strText.ToString();
                                pro = "文本框文本对齐方式";
                                break;
                        }
                        break;
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取背景形状对象属性
        /// </summary>
        /// <returns></returns>
        public string GetBackgound(string objText, string objField, string objPro, out string remarks)
        {
            // Reads a property of the document background, chosen by objPro with case. The section
            // and object expressions play no part here.
            string reslt = string.Empty;
            string pro = string.Empty;
            switch (objPro)
            {
                case "type":
                    reslt = Doc.Background.Type.ToString();
                    pro = "背景类型";
                    break;
                case "color":
                    reslt = Doc.Background.Color.ToString();
                    pro = "背景颜色";
                    break;
                case "picture":
                    if (Doc.Background.Type == BackgroundType.Picture)//图片填充
                    {
                        // "picture" gives the picture size only when the background is a picture;
                        // other background types leave the result empty.
                        reslt = Doc.Background.Picture.Size.ToString();
                    }
                    pro = "背景图片";
                    break;
                case "gradient":
                    reslt = Doc.Background.Type.ToString();
                    // "gradient" lists the type, the three colours, the opacity, the shading style
                    // and the variant on separate lines joined with Environment.NewLine.
                    reslt = reslt + Environment.NewLine + Doc.Background.Gradient.Color.ToString();
                    reslt = reslt + Environment.NewLine + Doc.Background.Gradient.Color1.ToString();
                    reslt = reslt + Environment.NewLine + Doc.Background.Gradient.Color2.ToString();
                    reslt = reslt + Environment.NewLine + Doc.Background.Gradient.Opacity.ToString();
                    reslt = reslt + Environment.NewLine + Doc.Background.Gradient.ShadingStyle.ToString();
                    reslt = reslt + Environment.NewLine + Doc.Background.Gradient.ShadingVariant.ToString();
                    pro = "背景渐变色";
                    break;
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取水印对象属性
        /// </summary>
        /// <returns></returns>
        public string GetWaterMark(string objObject, string objField, string objPro, out string remarks)
        {
            // Reads watermark details. When objObject is "picture" (case ignored), it looks for
            // pictures in each section's odd-page header and reads the last one found through
            // GetDocPicture. Any other value reads the document's Watermark, where text properties
            // are filled only for a text watermark.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strText = new StringBuilder();
            try
            {
                if (objObject.ToLower() == "picture")
                {
                    foreach (Section section in Doc.Sections)
                    {
                        foreach (Paragraph para in section.HeadersFooters.OddHeader.Paragraphs)
                        {
                            foreach (DocumentObject o in para.ChildObjects)
                            {
                                if (o.DocumentObjectType == DocumentObjectType.DocPicture)
                                {
                                    DocPicture docpicture = o as DocPicture;
                                    reslt = GetDocPicture(docpicture, objField, objPro, out pro);
                                }
                            }
                        }
                    }
                }
                else
                {
                    switch (objPro)
                    {
                        case "type":
                            // The watermark type is reported whatever kind of watermark the
                            // document has.
                            reslt = Doc.Watermark.Type.ToString();
                            pro = "水印类型";
                            break;
                        case "text":
                            if (Doc.Watermark.Type == WatermarkType.TextWatermark)
                            {
                                reslt = (Doc.Watermark as TextWatermark).Text.ToString();
                            }
                            pro = "文本水印文本";
                            break;
                        case "fontname":
                            if (Doc.Watermark.Type == WatermarkType.TextWatermark)
                            {
                                TextWatermark tw = Doc.Watermark as TextWatermark;
                                strText.AppendFormat("{0}", tw.FontName);
                                reslt = strText.ToString();
                            }
                            pro = "文本水印字体名称";
                            break;
                        case "fontsize":
                            if (Doc.Watermark.Type == WatermarkType.TextWatermark)
                            {
                                TextWatermark tw = Doc.Watermark as TextWatermark;
                                strText.AppendFormat("{0}", tw.FontSize.ToString());
                                reslt = strText.ToString();
                            }
                            pro = "文本水印字体大小";
                            break;
                        case "color":
                            if (Doc.Watermark.Type == WatermarkType.TextWatermark)
                            {
                                TextWatermark tw = Doc.Watermark as TextWatermark;
                                strText.AppendFormat("{0}", tw.Color.Name.ToString());
                                reslt = strText.ToString();
                            }
                            pro = "文本水印字体颜色";
                            break;
                        case "transparent":
                            if (Doc.Watermark.Type == WatermarkType.TextWatermark)
                            {
                                TextWatermark tw = Doc.Watermark as TextWatermark;
                                strText.AppendFormat("{0}", tw.Semitransparent.ToString());
                                reslt = strText.ToString();
                            }
                            pro = "文本水印透明度";
                            break;
                    }
                }
            }
            catch
            {

            }
            // Exceptions are swallowed, so a failure returns whatever result and label were set
            // before it.
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取书签对象属性
        /// </summary>
        /// <returns></returns>
        public string GetBookMark(string objObject, string objField, string objPro, out string remarks)
        {
            // Returns the text of the paragraph that holds the start of the bookmark named
            // objObject. The name match is exact, and when several bookmarks match, the last one
            // wins. Only the "ownertext" key, compared without case, is handled.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strText = new StringBuilder();
            try
            {
                switch (objPro.ToLower())
                {
                    case "ownertext":
                        try
                        {
                            foreach (Bookmark bookmark in Doc.Bookmarks)
                            {
                                if (bookmark.BookmarkStart.Name == objObject)
                                {
                                    reslt = bookmark.BookmarkStart.OwnerParagraph.Text;
                                }
                            }
                        }
                        catch
                        {

                        }
                        pro = "书签所属文本";
                        break;
                }
            }
            catch
            {

            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取脚注对象属性
        /// </summary>
        /// <returns></returns>
        public string GetFootNote(string objObject, string objField, string objPro, out string remarks)
        {
            // Lists every footnote, one line per note. "text" gives each note's first paragraph;
            // "charcount" gives the character count of the paragraph holding the note's reference.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strText = new StringBuilder();
            try
            {
                switch (objPro.ToLower())
                {
                    case "text":
                        foreach (Footnote note in Doc.Footnotes)
                        {
                            // The type check keeps only footnotes.
                            if (note.FootnoteType == Spire.Doc.FootnoteType.Footnote)
                            {
                                strText.Append((note.FirstChild as Paragraph).Text.ToString());
                                strText.Append("\n");
                            }
                        }
                        // Each entry ends with a newline, and the text is then passed through
                        // DelLastChar with "\n".
                        reslt = strText.ToString().DelLastChar("\n");
                        pro = "脚注文本";
                        break;
                    case "charcount":
                        foreach (Footnote note in Doc.Footnotes)
                        {
                            if (note.FootnoteType == Spire.Doc.FootnoteType.Footnote)
                            {
                                strText.Append(note.OwnerParagraph.CharCount.ToString());
                                strText.Append("\n");
                            }
                        }
                        reslt = strText.ToString().DelLastChar("\n");
                        pro = "脚注所属段落字符数";
                        break;
                }
            }
            catch
            {

            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取尾注对象属性
        /// </summary>
        /// <returns></returns>
        public string GetEndNote(string objObject, string objField, string objPro, out string remarks)
        {
            // Works like GetFootNote, but over the document's endnotes, keeping only endnote
            // entries.
            string reslt = string.Empty;
            string pro = string.Empty;
            StringBuilder strText = new StringBuilder();
            try
            {
                switch (objPro.ToLower())
                {
                    case "text":
                        foreach (Footnote note in Doc.Endnotes)
                        {
                            if (note.FootnoteType == Spire.Doc.FootnoteType.Endnote)
                            {
                                strText.Append((note.FirstChild as Paragraph).Text.ToString());
                                strText.Append("\n");
                            }
                        }
                        reslt = strText.ToString().DelLastChar("\n");
                        pro = "尾注文本";
                        break;
                    case "charcount":
                        foreach (Footnote note in Doc.Endnotes)
                        {
                            if (note.FootnoteType == Spire.Doc.FootnoteType.Endnote)
                            {
                                strText.Append(note.OwnerParagraph.CharCount.ToString());
                                strText.Append("\n");
                            }
                        }
                        reslt = strText.ToString().DelLastChar("\n");
                        pro = "尾注所属段落字符数";
                        break;
                }
            }
            catch
            {

            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取表格属性
        /// </summary>
        /// <returns></returns>
        public string GetTable(string objText, string objField, string objPro, out string remarks)
        {
            // Reads a property of the first table in the document. Tables from all sections are
            // gathered, but only tArr[0] is used, so objText chooses a part of that table, not
            // which table.
            string reslt = string.Empty;
            string pro = string.Empty;
            Table objTable = null;
            List<Table> tArr = new List<Table>();
            foreach (Section sec in Doc.Sections)
            {
                foreach (Spire.Doc.Table table in sec.Tables)
                {
                    tArr.Add(table);
                }
            }
            if (tArr.Count > 0)
            {
                objTable = tArr[0];
                StringBuilder strTable = new StringBuilder();
                // Expressions are tested in order: "rows", then "columns", then the cell, row and
                // whole-table forms. All of these tests ignore case.
                if (objText.ToLower().Contains("rows"))
                {
                    switch (objPro)
                    {
                        case "height":
                            foreach (TableRow row in objTable.Rows)
                            {
                                // Row heights are each followed by a semicolon, as in "20;20;15;",
                                // and the text is then passed through DelLastChar with ";".
                                strTable.Append(row.Height.ToString());
                                strTable.Append(";");
                            }
                            reslt = strTable.ToString().DelLastChar(";");
                            pro = "表格行高";
                            break;
                        case "count":
                            int rows = objTable.Rows.Count;
                            reslt = rows.ToString();
                            pro = "表格行数";
                            break;
                    }
                }
                else if (objText.ToLower().Contains("columns"))
                {
                    int no = 0;
                    if (objText.Contains("[") && objText.Contains("]"))
                    {
                        // An optional 1-based column number in brackets, such as "columns[2]".
                        // Without brackets, no stays 0 and every width is listed.
                        no = int.Parse(objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1));
                    }
                    switch (objPro)
                    {
                        case "width":
                            TableCell cell = null;
                            // Widths come from the cells of the first row only.
                            for (int i = 0; i < objTable.FirstRow.Cells.Count; i++)
                            {
                                cell = objTable.FirstRow.Cells[i];
                                if (no > 0)
                                {
                                    if ((i + 1) == no)
                                    {
                                        strTable.Append(cell.GetCellWidth().ToString());
                                        break;
                                    }
                                }
                                else
                                {
                                    strTable.AppendFormat("{0},", cell.GetCellWidth().ToString());
                                }
                            }
                            reslt = strTable.ToString().DelLastComma();
                            pro = "表格列宽";
                            break;
                        case "count":
                            // The column count is the number of child objects in the first row.
                            int cols = objTable.Rows[0].ChildObjects.Count;
                            reslt = cols.ToString();
                            pro = "表格列数";
                            break;
                    }
                }
                else
                {
                    switch (objPro)
                    {
                        case "width":
                            reslt = objTable.Width.ToString();
                            pro = "表格宽度";
                            break;
                        case "style":
                            reslt = objTable.TableStyleName.ToString();
                            pro = "表格样式";
                            break;
                        case "text":
                            strTable.Clear();
                            // A non-empty objText with "cell[i,j]" reads one cell; an empty
                            // objText reads the whole table.
                            if (objText.ToLower() != string.Empty)
                            {
                                if (objText.ToLower().Contains("cell"))
                                {
                                    string str = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                                    string[] nums = str.Split(',');
                                    // Both parts must be all digits. i and j are passed unchanged
                                    // to the table indexer as row and cell.
                                    if (Regex.IsMatch(nums[0], @"^\d+$") && Regex.IsMatch(nums[1], @"^\d+$"))
                                    {
                                        int i2 = int.Parse(nums[0]);
                                        int j = int.Parse(nums[1]);
                                        // Only the first paragraph of the cell is read.
                                        strTable.AppendFormat("{0}", objTable[i2, j].Paragraphs[0].Text.ToString());
                                    }
                                }
                            }
                            else
                            {
                                // Cell texts within a row are concatenated with no separator, and
                                // a newline follows each child of the table, so a two-by-two table
                                // gives "ab\ncd\n".
                                foreach (DocumentObject obj in objTable.ChildObjects)
                                {
                                    if (obj.DocumentObjectType == DocumentObjectType.TableRow)
                                    {
                                        foreach (TableCell cell1 in ((TableRow)obj).Cells)
                                        {
                                            strTable.AppendFormat("{0}", cell1.Paragraphs[0].Text.ToString());
                                        }
                                    }
                                    strTable.Append("\n");
                                }
                            }
                            reslt = strTable.ToString();
                            pro = "表格单元格内容";
                            break;
                        case "border":
                            strTable.Clear();
                            if (objText.ToLower() != string.Empty)
                            {
                                if (objText.ToLower().Contains("cell"))
                                {
                                    string str = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                                    string[] nums = str.Split(',');
                                    if (Regex.IsMatch(nums[0], @"^\d+$") && Regex.IsMatch(nums[1], @"^\d+$"))
                                    {
                                        int i2 = int.Parse(nums[0]);
                                        int j = int.Parse(nums[1]);
                                        // Cell borders report the top border only, as three lines.
                                        strTable.AppendFormat("线型：{0}\n", objTable[i2, j].CellFormat.Borders.Top.BorderType.ToString());
                                        strTable.AppendFormat("线宽：{0}\n", objTable[i2, j].CellFormat.Borders.Top.LineWidth.ToString());
                                        strTable.AppendFormat("颜色：{0}", objTable[i2, j].CellFormat.Borders.Top.Color.Name.ToString());
                                    }
                                }
                            }
                            else
                            {
                                foreach (DocumentObject o in objTable.ChildObjects)
                                {
                                    if (o.DocumentObjectType == DocumentObjectType.TableRow)
                                    {
                                        foreach (TableCell cell1 in ((TableRow)o).Cells)
                                        {
                                            strTable.AppendFormat("线型：{0}\n", cell1.CellFormat.Borders.Top.BorderType.ToString());
                                            strTable.AppendFormat("线宽：{0}\n", cell1.CellFormat.Borders.Top.LineWidth.ToString());
                                            strTable.AppendFormat("颜色：{0}", cell1.CellFormat.Borders.Top.Color.Name.ToString());
                                        }
                                    }
                                    strTable.Append("\n");
                                }
                            }
                            reslt = strTable.ToString();
                            pro = "表格边框";
                            break;
                        case "fill":
                            strTable.Clear();
                            if (objText.ToLower() != string.Empty)
                            {
                                if (objText.ToLower().Contains("cell"))
                                {
                                    string str = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                                    string[] nums = str.Split(',');
                                    if (Regex.IsMatch(nums[0], @"^\d+$") && Regex.IsMatch(nums[1], @"^\d+$"))
                                    {
                                        int i2 = int.Parse(nums[0]);
                                        int j = int.Parse(nums[1]);
                                        strTable.AppendFormat("颜色：{0}", objTable[i2, j].CellFormat.BackColor.Name.ToString());
                                    }
                                }
                                else if (objText.ToLower().Contains("row"))
                                {
                                    // A "row[k]" form takes a 1-based row number, hence Rows[k -
                                    // 1]. Cell forms pass their numbers unchanged.
                                    string strColor = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                                    if (Regex.IsMatch(strColor, @"^\d+$"))
                                    {
                                        int k = int.Parse(strColor);
                                        foreach (TableCell cell in objTable.Rows[k - 1].Cells)
                                        {
                                            strTable.AppendFormat("颜色：{0}", cell.CellFormat.BackColor.Name.ToString());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (DocumentObject obj in objTable.ChildObjects)
                                {
                                    if (obj.DocumentObjectType == DocumentObjectType.TableRow)
                                    {
                                        foreach (TableCell cell in ((TableRow)obj).Cells)
                                        {
                                            // The whole-table fill uses the Color's ToString form
                                            // in brackets, while the cell and row forms use the
                                            // colour name.
                                            strTable.AppendFormat("[{0}]", cell.CellFormat.BackColor.ToString());
                                        }
                                    }
                                    strTable.Append("\n");
                                }
                            }
                            reslt = strTable.ToString();
                            pro = "表格填充颜色";
                            break;
                        case "font":
                            strTable.Clear();
                            if (objText.ToLower() != string.Empty)
                            {
                                if (objText.ToLower().Contains("cell"))
                                {
                                    string str = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                                    string[] nums = str.Split(',');
                                    if (Regex.IsMatch(nums[0], @"^\d+$") && Regex.IsMatch(nums[1], @"^\d+$"))
                                    {
                                        int i2 = int.Parse(nums[0]);
                                        int j = int.Parse(nums[1]);
                                        // The font comes from the selection over the cell's first
                                        // paragraph. An empty first paragraph gives no selection
                                        // there, and then no entry.
                                        TextSelection cellSelection = objTable[i2, j].Paragraphs[0].Find(new Regex(@"[\s\S]*"));
                                        if (cellSelection != null)
                                        {
                                            TextRange cellRange = cellSelection.GetAsOneRange();
                                            strTable.AppendFormat("[{0},{1},{2}]", cellRange.CharacterFormat.Font.Name.ToString(), cellRange.CharacterFormat.Font.Size.ToString(), cellRange.CharacterFormat.Font.Bold.ToString());
                                        }
                                    }
                                }
                                else if (objText.ToLower().Contains("row"))
                                {
                                    string strRow = objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1);
                                    if (Regex.IsMatch(strRow, @"^\d+$"))
                                    {
                                        int no = int.Parse(strRow);
                                        foreach (object obj in objTable.Rows[no - 1].Cells)
                                        {
                                            foreach (object objt in ((TableCell)obj).Paragraphs)
                                            {
                                                foreach (DocumentObject o in ((Paragraph)objt).ChildObjects)
                                                {
                                                    if (o.DocumentObjectType == DocumentObjectType.TextRange)
                                                    {
                                                        // The row form reports every text run in every
                                                        // paragraph of each cell in the row, as bracketed
                                                        // name, size, bold entries.
                                                        strTable.AppendFormat("[{0},{1},{2}]", ((TextRange)o).CharacterFormat.Font.Name.ToString(), ((TextRange)o).CharacterFormat.Font.Size.ToString(), ((TextRange)o).CharacterFormat.Font.Bold.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (DocumentObject obj in objTable.ChildObjects)
                                {
                                    if (obj.DocumentObjectType == DocumentObjectType.TableRow)
                                    {
                                        foreach (TableCell cell in ((TableRow)obj).Cells)
                                        {
                                            TextSelection cellSelection = cell.Paragraphs[0].Find(new Regex(@"[\s\S]*"));
                                            if (cellSelection != null)
                                            {
                                                TextRange range = cellSelection.GetAsOneRange();
                                                // The whole-table form reports the first paragraph
                                                // of each cell, one bracketed name, size, bold entry
                                                // per cell, with one line per table child.
                                                strTable.AppendFormat("[{0},{1},{2}]", range.CharacterFormat.Font.Name.ToString(), range.CharacterFormat.Font.Size.ToString(), range.CharacterFormat.Font.Bold.ToString());
                                            }
                                        }
                                    }
                                    strTable.Append("\n");
                                }
                            }
                            reslt = strTable.ToString();
                            pro = "表格字体";
                            break;
                        case "alignment":
                            RowAlignment rowalign = objTable.TableFormat.HorizontalAlignment;
                            reslt = rowalign.ToString();
                            pro = "表格排列方式";
                            break;
                        case "layouttype":
                            LayoutType layout = objTable.TableFormat.LayoutType;
                            reslt = layout.ToString();
                            pro = "表格环绕方式";
                            break;
                        case "padding":
                            reslt = objTable.TableFormat.Paddings.ToString();
                            pro = "表格环绕方式";
                            break;
                        case "location":
                            // "location" lists the floating-table distances in top, right, bottom,
                            // left order.
                            strTable.AppendFormat("{0},{1},{2},{3}", objTable.TableFormat.Positioning.DistanceFromTop.ToString(), objTable.TableFormat.Positioning.DistanceFromRight.ToString(), objTable.TableFormat.Positioning.DistanceFromBottom.ToString(), objTable.TableFormat.Positioning.DistanceFromLeft.ToString());
                            reslt = strTable.ToString();
                            pro = "表格位置";
                            break;
                        case "defaultcolumnwidth":
                            reslt = objTable.DefaultColumnWidth.ToString();
                            pro = "表格默认列宽";
                            break;
                        case "defaultrowheight":
                            reslt = objTable.DefaultRowHeight.ToString();
                            pro = "表格默认行高";
                            break;
                    }
                }
            }
            remarks = pro;
            return reslt;
        }

        /// <summary>
        /// 获取文档中段落总数量
        /// </summary>
        /// <returns></returns>
        private int ParagraphCount()
        {
            // Adds up the paragraphs of all sections. GetRangePro uses this total as the number of
            // the last paragraph for "paragraphs[end]", and it counts the same paragraphs that the
            // numbering loops there walk.
            int num = 0;
            foreach (Section sec in Doc.Sections)
            {
                num += sec.Paragraphs.Count;
            }
            return num;
        }
    }
}
