/*
 * Drives a Word instance over COM to read formatting, text and layout values from one document and
 * return them as strings, for callers that query by a text selector plus lower-case field and
 * property keys. Create starts Word and must run before Open, which loads a file read-only into
 * Doc. The Get methods then read from Doc, and Close and Quit release the document and the
 * application without saving. App and Doc are the shared state behind every call, so the order is
 * Create, Open, any reads, Close, Quit. Most readers map one key to one Word object-model
 * property, return its ToString form, and give an empty string for null or unknown keys or an
 * absent target.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace MineVo.DBUtility
{
    public partial class XWordHelper
    {
        /// <summary>
        /// Word application instance set by Create. Open and Quit dereference it, so both throw a
        /// NullReferenceException if Create has not run.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application App;
        /// <summary>
        /// Document opened by Open and read by every Get method. It is public, so callers can also
        /// reach the Word object model directly while it is open. Close does not reset this field,
        /// so Open must run again before further reads.
        /// </summary>
        public Document Doc;
        /// <summary>
        /// Type.Missing, passed by ref wherever Word takes an optional COM argument. Word reads it
        /// as "use the default", so Doc.Range(ref unknow, ref unknow) spans the whole document.
        /// </summary>
        private object unknow = Type.Missing;
        /// <summary>
        /// Does no work. Create and then Open must be called before any reader.
        /// </summary>
        public XWordHelper()
        {

        }

        /// <summary>
        /// Starts a Word automation server through COM and stores it in App. Each call assigns a
        /// new instance to App.
        /// </summary>
        public void Create()
        {
            // Creates Word by its COM class id, so only the installed Word automation server is
            // needed, not a ProgID lookup.
            Type wordType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
            // The as-cast leaves App null if the created object does not expose the Word
            // Application interface, and Open would then throw.
            App = Activator.CreateInstance(wordType) as Microsoft.Office.Interop.Word.Application;
        }

        /// <summary>
        /// Final step of the Create, Open, read, Close sequence.
        /// </summary>
        public void Quit()
        {
            // false discards unsaved changes when Word exits; Create must have run first or App is
            // null.
            App.Quit(false, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Loads fileName into Doc, replacing any reference held from an earlier Open.
        /// Missing.Value and Type.Missing are the same object, so all remaining optional arguments
        /// take Word's defaults.
        /// </summary>
        public void Open(string fileName)
        {
            // The third argument opens the document read-only, so the readers below cannot change
            // the file.
            Doc = App.Documents.Open(fileName, Missing.Value, true, Type.Missing, 
                Type.Missing,Type.Missing, Type.Missing,  Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Releases the document in Word before Quit. Doc still holds its reference afterwards.
        /// </summary>
        public void Close()
        {
            // Closes without saving; Open must have run first.
            Doc.Close(false, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Collects a value from every paragraph whose local style name equals objText, one result
        /// per line. Returns empty when no paragraph matches or objField/objPro select nothing.
        /// </summary>
        public string GetStyle(string objText, string objField, string objPro)
        {
            // Results accumulate here. A newline is added only before the second and later values,
            // so a single match has no leading or trailing separator.
            string ret = string.Empty;
            // Paragraphs are visited in document order, so the result lines follow the order of
            // the matching paragraphs.
            foreach (Paragraph item in Doc.Paragraphs)
            {
                // Paragraphs without a style object are skipped rather than compared by name.
                if ((Style)item.Style == null)
                    continue;

                // The comparison is exact and case-sensitive against the style's localized name,
                // so objText must be spelled as Word shows it in the document's language.
                if (((Style)item.Style).NameLocal != objText)
                    continue;
                // objField picks which helper reads objPro from the paragraph's range. Example:
                // field "font", property "name", and two matching paragraphs in Arial give
                // "Arial", a newline, then "Arial".
                switch (objField)
                {
                    case "font":
                        if (ret != string.Empty)
                            ret += Environment.NewLine;
                        ret += GetFont(item.Range, objPro);
                        break;
                    case "paragraphformat":
                        if (ret != string.Empty)
                            ret += Environment.NewLine;
                        ret += GetParagraphFormat(item.Range, objPro);
                        break;
                    // Any other field only supports "text", which appends the paragraph text
                    // including its paragraph mark.
                    default:
                        // In this branch any objPro other than "text" appends nothing, so the
                        // result stays empty.
                        if (objPro == "text")
                        {
                            if (ret != string.Empty)
                                ret += Environment.NewLine;
                            ret += item.Range.Text;
                        }
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Finds a range by text, by "begin......end" pattern, or by paragraph selector, then reads
        /// objField/objPro from it. Returns empty when no range is found.
        /// </summary>
        public string GetRangePro(string objText,string objField,string objPro)
        {
            // ret stays empty unless a range is found and the read gives a value.
            string ret = string.Empty;
            // These are object-typed because Doc.Range takes its start and end by ref object.
            object startInt = 0, endInt = 0;
            Range range = null;
            // Records whether a usable range was found. No property is read unless it is true.
            bool ok = false;
            // For paragraph selectors the range is still null here, so ok stays false until the
            // paragraph branch below builds it.
            if (objText.ToLower().Contains("paragraphs"))
            {
                if (range != null)
                {
                    ok = true;
                }

            }
            else
            {
                // Other selectors are treated as literal text searched in the whole document;
                // Execute shrinks the range to the first match and returns whether one was found.
                range = Doc.Range(ref unknow, ref unknow);
                Microsoft.Office.Interop.Word.Find find = range.Find;
                find.Text = objText;
                // All fifteen ref arguments are Find.Execute's optional parameters, each left at
                // Word's default, so matching uses the Find object's own settings apart from Text.
                ok = find.Execute(ref unknow, ref unknow, ref unknow, ref unknow, ref unknow,
                            ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow);
            }

            // An objText containing "......" is a begin...end pattern: the range runs from the
            // start of the first match of the text before the first "......" to the end of the
            // first match of the text after the last "......". Example: "Chapter......end" spans
            // from "Chapter" through "end". When the tail is empty, the earlier whole-text search
            // result is kept.
            if (objText.Contains("......"))
            {
                // Example: "A......B......C" gives begin "A" and, below, end "C". The middle "B"
                // is ignored because begin stops at the first marker and end starts after the last
                // one.
                string begin = objText.Substring(0, objText.IndexOf("......"));
                // The offset 6 is the length of "......", so end starts just past the last marker.
                string end = objText.Substring(objText.LastIndexOf("......") + 6);
                if (end != string.Empty)
                {
                    // Two separate whole-document ranges are needed because Find.Execute narrows
                    // the range it runs on, so each search must start from its own full range.
                    Range range1 = Doc.Range(ref unknow, ref unknow);
                    Range range2 = Doc.Range(ref unknow, ref unknow);

                    Microsoft.Office.Interop.Word.Find find = range1.Find;
                    find.Text = begin;
                    // Each search scans from the document start on its own, so the match for end
                    // is not required to come after the match for begin.
                    find.Execute(ref unknow, ref unknow, ref unknow, ref unknow, ref unknow,
                        ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow);
                    // After Execute, range1 is narrowed to the match, so Start is the match
                    // position; if begin is not found the range keeps its whole-document start.
                    startInt = range1.Start;

                    Microsoft.Office.Interop.Word.Find find1 = range2.Find;
                    find1.Text = end;
                    find1.Execute(ref unknow, ref unknow, ref unknow, ref unknow, ref unknow,
                        ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow, ref unknow);
                    // After a successful search, range2.End is the position just past the matched
                    // end text, so the final range includes that text.
                    endInt = range2.End;

                    // ok is set whenever this range is built, even if either search failed, so a
                    // missing tail can yield a range that starts or ends at the document boundary.
                    range = Doc.Range(ref startInt, ref endInt);
                    if (range != null)
                    {
                        ok = true;
                    }

                }
            }

            // Paragraph selectors look like "paragraphs[3]" for one paragraph or "paragraphs[^2]"
            // for every paragraph after the second. This branch runs after the "......" handling
            // and replaces any range set there.
            if (objText.ToLower().Contains("paragraphs"))
            {

                // A '^' anywhere in objText selects the open-ended form that runs to the last
                // paragraph.
                if (objText.Contains('^'))
                {
                    // Count is the highest valid 1-based paragraph index and marks where the
                    // open-ended range stops.
                    int count = Doc.Paragraphs.Count;
                    // The number between '^' and ']' is parsed with int.Parse, so a missing ']' or
                    // non-digit text throws. Example: "paragraphs[^2]" gives index 2 and a range
                    // from paragraph 3 to the last paragraph.
                    int index = int.Parse(objText.Substring(objText.IndexOf('^') + 1, objText.IndexOf(']') - objText.IndexOf('^') - 1));

                    // Paragraphs is 1-based; index + 1 must not exceed Paragraphs.Count or the
                    // collection access fails.
                    startInt = Doc.Paragraphs[index + 1].Range.Start;
                    endInt = Doc.Paragraphs[count].Range.End;
                    // Doc.Range builds one contiguous range from those two offsets, so later reads
                    // see all the selected paragraphs together as one range.
                    range = Doc.Range(ref startInt, ref endInt);
                }
                else
                {
                    // Same parsing between '[' and ']'; "paragraphs[3]" selects the third
                    // paragraph, counted from 1.
                    int index = int.Parse(objText.Substring(objText.IndexOf('[') + 1, objText.IndexOf(']') - objText.IndexOf('[') - 1));
                    // Paragraphs is 1-based, so "paragraphs[0]" or an index above Paragraphs.Count
                    // makes the collection access fail.
                    range = Doc.Paragraphs[index].Range;
                }
                if (range != null)
                {
                    ok = true;
                }
            }
            // Without a range, no property is read and the empty string is returned. Otherwise any
            // field that does not name a .jpg is handed, with objPro and the found range, to
            // GetRange.
            if (ok)
            {
                // For a field naming a .jpg, the result is the title of the last inline shape in
                // the range, or empty if there is none.
                if (objField.Contains(".jpg"))
                {
                    foreach (InlineShape item in range.InlineShapes)
                    {
                        ret = item.Title;
                    }

                }
                else
                    ret = GetRange(range, objField, objPro);
            }
            return ret;
        }

        /// <summary>
        /// Reads one page or first-section setting by lower-case key; unknown keys give an empty
        /// string. Border keys read only the first section.
        /// </summary>
        public string GetPageSetup(string objPro)
        {
            string ret = string.Empty;
            // Keys match exactly and case-sensitively, so callers must pass lower-case names such
            // as "topmargin".
            switch (objPro)
            {
                case "papersize":
                    // Enum-valued settings such as PaperSize and Orientation give the enum member
                    // name. Margins, gutter and header or footer distances give their float value
                    // in points.
                    ret = Doc.PageSetup.PaperSize.ToString();
                    break;
                case "gutterpos":
                    ret = Doc.PageSetup.GutterPos.ToString();
                    break;
                case "linespage":
                    ret = Doc.PageSetup.LinesPage.ToString();
                    break;
                case "charsline":
                    ret = Doc.PageSetup.CharsLine.ToString();
                    break;
                case "topmargin":
                    ret = Doc.PageSetup.TopMargin.ToString();
                    break;
                case "linewidth":
                    // The border keys read the outside borders of the first section. They return
                    // the same values as GetSection's outside keys.
                    ret = Doc.Sections.First.Borders.OutsideLineWidth.ToString();
                    break;
                case "linestyle":
                    ret = Doc.Sections.First.Borders.OutsideLineStyle.ToString();
                    break;
                case "orientation":
                    ret = Doc.PageSetup.Orientation.ToString();
                    break;
                case "rightmargin":
                    ret = Doc.PageSetup.RightMargin.ToString();
                    break;
                case "gutter":
                    ret = Doc.PageSetup.Gutter.ToString();
                    break;
                case "shadow":
                    ret = Doc.Sections.First.Borders.Shadow.ToString();
                    break;
                case "headerdistance":
                    ret = Doc.PageSetup.HeaderDistance.ToString();
                    break;
                case "footerdistance":
                    ret = Doc.PageSetup.FooterDistance.ToString();
                    break;
                case "fill.forecolor.rgb":
                    // RGB is an int, so the result is the decimal form of the packed color value,
                    // not a color name.
                    ret = Doc.Background.Fill.ForeColor.RGB.ToString();
                    break;
                case "fill.backcolor.rgb":
                    ret = Doc.Background.Fill.BackColor.RGB.ToString();
                    break;
                case "bottommargin":
                    ret = Doc.PageSetup.BottomMargin.ToString();
                    break;
                case "leftmargin":
                    ret = Doc.PageSetup.LeftMargin.ToString();
                    break;
                case "oddandevenpagesheaderfooter":
                    // Both header and footer layout flags are int-typed in the interop, so the
                    // result is a number string rather than True or False. GetHeaderFooter treats
                    // 1 as set.
                    ret = Doc.PageSetup.OddAndEvenPagesHeaderFooter.ToString();
                    break;
                case "differentfirstpageheaderfooter":
                    ret = Doc.PageSetup.DifferentFirstPageHeaderFooter.ToString();
                    break;
                case "color":
                    // OutsideColor is a WdColor enum. A color with a named member prints that
                    // name, and any other value prints as a number.
                    ret = Doc.Sections.First.Borders.OutsideColor.ToString();
                    break;
                case "fill.transparency":
                    ret = Doc.Background.Fill.Transparency.ToString();
                    break;
                default:
                    ret = string.Empty;
                    break;

            }

            return ret;
        }

        /// <summary>
        /// Matches shapes by name ignoring case; if several match, the last one wins. Picture and
        /// text-frame properties are only meaningful for shapes that have them.
        /// </summary>
        public string GetShape(string objText, string objField, string objPro)
        {
            // ret holds the value from the last shape whose name matches. It stays empty when no
            // name matches or the key is unknown.
            string ret = string.Empty;
            // Document.Shapes contains only floating shapes. Inline pictures are reached through
            // GetRangePro's InlineShapes branch instead.
            foreach (Shape item in Doc.Shapes)
            {
                // Names are compared after lower-casing both sides. A null objPro skips every
                // shape, so the result is empty.
                if ((item.Name.ToLower() != objText.ToLower()) || (objPro == null))
                    continue;
                switch (objPro)
                {
                    case "name":
                        ret = item.Name.ToString();
                        break;
                    case "text":
                        ret = item.TextFrame.TextRange.Text.ToString();
                        break;
                    case "wraptype":
                        // WrapFormat.Type is a WdWrapType enum and is reported by member name.
                        ret = item.WrapFormat.Type.ToString();
                        break;
                    case "contrast":
                        ret = item.PictureFormat.Contrast.ToString();
                        break;
                    case "rotation":
                        ret = item.Rotation.ToString();
                        break;
                    case "width":
                        // Width and Height are in points.
                        ret = item.Width.ToString();
                        break;
                    case "height":
                        ret = item.Height.ToString();
                        break;
                    case "colortype":
                        ret = item.PictureFormat.ColorType.ToString();
                        break;
                    case "brightness":
                        ret = item.PictureFormat.Brightness.ToString();
                        break;
                    case "transparencycolor":
                        ret = item.PictureFormat.TransparencyColor.ToString();
                        break;
                    case "alignment":
                        // This alignment belongs to the text inside the frame, not to the shape's
                        // position on the page.
                        ret = item.TextFrame.TextRange.ParagraphFormat.Alignment.ToString();
                        break;
                    case "relativehorizontalposition":
                        // Reports, as a WdRelativeHorizontalPosition member name, what the shape's
                        // horizontal offset is measured from.
                        ret = item.RelativeHorizontalPosition.ToString();
                        break;
                    default:
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the first section's primary header or footer, returning empty when it does not
        /// exist. objText and objField do not affect the result.
        /// </summary>
        public string GetHeaderFooter(bool IsHeader, string objText, string objField, string objPro)
        {
            string ret = string.Empty;
            // ok is true only when the primary header or footer exists. Otherwise every key gives
            // an empty string.
            bool ok = false;
            Range rng = null;
            Range rng1 = null;
            PageNumbers pgnums = null;
            if (IsHeader)
            {
                // Only the first section is read, so in a document with several sections the later
                // sections' headers are never reported.
                HeaderFooter headerRng = Doc.Sections.First.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                // The first-page header object is fetched up front, but its range is read only
                // under the flag check below.
                HeaderFooter headerRng1 = Doc.Sections.First.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                // Existence is taken from the primary header alone. The first-page header's own
                // Exists is not consulted.
                ok = headerRng.Exists;
                if (ok)
                {
                    rng = headerRng.Range;
                    // The first-page range is read only when the first-page flag equals 1, so
                    // "text" then appends its text on a second line; otherwise rng1 stays null.
                    if (Doc.PageSetup.DifferentFirstPageHeaderFooter == 1)
                        rng1 = headerRng1.Range;

                    // The page-number keys read the primary header's PageNumbers.
                    pgnums = headerRng.PageNumbers;
                }
            }
            else
            {
                // Mirrors the header branch for footers: the primary footer of the first section,
                // plus the first-page footer range only when the flag is 1.
                HeaderFooter footerRng = Doc.Sections.First.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                HeaderFooter footerRng1 = Doc.Sections.First.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                ok = footerRng.Exists;
                if (ok)
                {
                    rng = footerRng.Range;
                    if (Doc.PageSetup.DifferentFirstPageHeaderFooter == 1)
                        rng1 = footerRng1.Range;

                    pgnums = footerRng.PageNumbers;
                }
            }

            if (ok)
            {
                rng.Find.Text = objText;

                // A null objPro returns empty without reading any property.
                if (objPro != null)
                {
                    switch (objPro)
                    {
                        case "text":
                            ret = rng.Text.ToString();
                            // This is the same flag test used when rng1 was assigned, so rng1 is
                            // non-null whenever it is read here. Example: primary text "Report"
                            // and first-page text "Cover" give two lines.
                            if (Doc.PageSetup.DifferentFirstPageHeaderFooter == 1)
                                ret += Environment.NewLine + rng1.Text.ToString();
                            break;
                        case "font":
                            ret = rng.Font.Name.ToString();
                            break;
                        case "size":
                            ret = rng.Font.Size.ToString();
                            break;
                        case "bold":
                            ret = rng.Font.Bold.ToString();
                            break;
                        case "numberstyle":
                            // NumberStyle is a WdPageNumberStyle enum and is reported by member
                            // name.
                            ret = pgnums.NumberStyle.ToString();
                            break;
                        case "alignment":
                            ret = rng.ParagraphFormat.Alignment.ToString();
                            break;
                        case "startingnumber":
                            // StartingNumber is read from the primary header or footer's
                            // page-number settings and is returned as a number string.
                            ret = pgnums.StartingNumber.ToString();
                            break;
                        case "chapterpageseparator":
                            ret = pgnums.ChapterPageSeparator.ToString();
                            break;
                        default:
                            break;
                    }

                }
            }
            return ret;
        }
        /// <summary>
        /// Only the "border" field is read, and only from the first section.
        /// </summary>
        public string GetSection(string objText, string objField, string objPro)
        {
            string ret = string.Empty;

            // Any other objField returns empty without touching the document.
            if (objField == "border")
            {
                // Keys are lower-case names of Borders properties of the first section. Unknown
                // keys leave the empty string.
                switch (objPro)
                {
                    case "insidelinestyle":
                        // Line styles and widths are enums reported by member name. Colors are
                        // WdColor names, or numbers for unnamed values.
                        ret = Doc.Sections.First.Borders.InsideLineStyle.ToString();
                        break;
                    case "insidecolor":
                        ret = Doc.Sections.First.Borders.InsideColor.ToString();
                        break;
                    case "insidelinewidth":
                        ret = Doc.Sections.First.Borders.InsideLineWidth.ToString();
                        break;
                    case "outsidelinestyle":
                        ret = Doc.Sections.First.Borders.OutsideLineStyle.ToString();
                        break;
                    case "outsidecolor":
                        ret = Doc.Sections.First.Borders.OutsideColor.ToString();
                        break;
                    case "outsidelinewidth":
                        ret = Doc.Sections.First.Borders.OutsideLineWidth.ToString();
                        break;
                    case "shadow":
                        ret = Doc.Sections.First.Borders.Shadow.ToString();
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads properties of the first table only; returns empty when the document has no table.
        /// </summary>
        public string GetTable(string objText, string objField, string objPro)
        {
            // Tables is 1-based, so a Count below 1 means the document has no table, and this
            // check guards the Tables[1] access below.
            if (Doc.Tables.Count < 1)
                return string.Empty;

            // The same first-table object serves every branch below.
            Microsoft.Office.Interop.Word.Table table = Doc.Tables[1];
            string ret = string.Empty;

            int i = 1;
            // A null objField returns empty.
            if (objField != null)
            {
                switch (objField)
                {
                    case "border":
                        // Border keys need objPro. A null value leaves ret empty.
                        if (objPro == null)
                            break;
                        switch (objPro)
                        {
                            // The combined keys concatenate style, width and color with no
                            // separator between them.
                            case "inside":
                                ret = table.Borders.InsideLineStyle.ToString();
                                ret += table.Borders.InsideLineWidth.ToString();
                                ret += table.Borders.InsideColor.ToString();
                                break;
                            case "insidelinestyle":
                                ret = table.Borders.InsideLineStyle.ToString();
                                break;
                            case "insidelinewidth":
                                ret = table.Borders.InsideLineWidth.ToString();
                                break;
                            case "insidecolor":
                                ret = table.Borders.InsideColor.ToString();
                                break;
                            case "outside":
                                ret = table.Borders.OutsideLineStyle.ToString();
                                ret += table.Borders.OutsideLineWidth.ToString();
                                ret += table.Borders.OutsideColor.ToString();
                                break;
                            case "outsidelinestyle":
                                ret = table.Borders.OutsideLineStyle.ToString();
                                break;
                            case "outsidelinewidth":
                                ret = table.Borders.OutsideLineWidth.ToString();
                                break;
                            case "outsidecolor":
                                ret = table.Borders.OutsideColor.ToString();
                                break;
                            case "shadow":
                                ret = table.Borders.Shadow.ToString();
                                break;
                            default:
                                break;
                        }
                        break;
                    case "column":
                        i = 1;
                        // Finds the column whose first cell text equals objPro. If none matches, i
                        // ends at Count + 1 and the result is empty.
                        while (i <= table.Columns.Count)
                        {
                            // Cells[1] is the top cell of the column and is treated as the
                            // column's heading.
                            string str = table.Columns[i].Cells[1].Range.Text;
                            // Cell text ends with two marker characters, so the last two are
                            // dropped before comparing. Example: a cell reading "Name" plus the
                            // markers compares as "Name".
                            str = str.Substring(0, str.Length - 2);
                            // The match is exact and case-sensitive after the trailing markers are
                            // trimmed.
                            if (str == objPro)
                                break;
                            i++;
                        }
                        StringBuilder s = new StringBuilder();
                        if (i <= table.Columns.Count)
                        {
                            Column c = table.Columns[i];
                            // Rows start at 1, so the heading cell itself is the first value
                            // appended.
                            for (int j = 1; j <= table.Rows.Count; j++)
                            {
                                string str = table.Columns[i].Cells[j].Range.Text;
                                str = str.Substring(0, str.Length - 2);
                                // Each row's cell in the found column is appended followed by "#",
                                // e.g. "Name#Ann#Bob#".
                                s.AppendFormat("{0}#", str);
                            }
                        }
                        ret = s.ToString();
                        break;
                    case "rows":
                        if (objPro == null)
                            break;
                        switch (objPro)
                        {
                            case "heightrule":
                                // HeightRule is a WdRowHeightRule enum read from the whole Rows
                                // collection.
                                ret = table.Rows.HeightRule.ToString();
                                break;
                            case "height":
                                // Height is in points.
                                ret = table.Rows.Height.ToString();
                                break;
                            case "bordertop":
                                // Row border keys read only the first row and join style, width
                                // and color with "#".
                                ret = table.Rows[1].Borders[WdBorderType.wdBorderTop].LineStyle.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderTop].LineWidth.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderTop].Color.ToString();
                                break;
                            case "borderbottom":
                                ret = table.Rows[1].Borders[WdBorderType.wdBorderBottom].LineStyle.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderBottom].LineWidth.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderBottom].Color.ToString();
                                break;
                            case "borderleft":
                                ret = table.Rows[1].Borders[WdBorderType.wdBorderLeft].LineStyle.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderLeft].LineWidth.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderLeft].Color.ToString();
                                break;
                            case "borderright":
                                ret = table.Rows[1].Borders[WdBorderType.wdBorderRight].LineStyle.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderRight].LineWidth.ToString();
                                ret += "#";
                                ret += table.Rows[1].Borders[WdBorderType.wdBorderRight].Color.ToString();
                                break;
                            case "texture":
                                // The shading texture of the first row's range, reported as a
                                // WdTextureIndex member name.
                                ret = table.Rows[1].Range.Shading.Texture.ToString();
                                break;
                            default:
                                break;
                        }

                        break;
                    case "font":
                        // Font keys read table.Range.Font, which covers the text of all cells.
                        switch (objPro)
                        {
                            case "name":
                                ret = table.Range.Font.Name.ToString();
                                break;
                            case "size":
                                ret = table.Range.Font.Size.ToString();
                                break;
                            case "bold":
                                ret = table.Range.Font.Bold.ToString();
                                break;
                            case "color":
                                ret = table.Range.Font.Color.ToString();
                                break;
                            default:
                                break;
                        }
                        break;
                    case "alignment":
                        // This is the paragraph alignment over the whole table range, not the
                        // table's position on the page.
                        ret = table.Range.ParagraphFormat.Alignment.ToString();
                        break;
                    case "verticalalignment":
                        // VerticalAlignment is read from the Cells collection of the table's
                        // range.
                        ret = table.Range.Cells.VerticalAlignment.ToString();
                        break;
                    case "autoformattype":
                        ret = table.AutoFormatType.ToString();
                        break;
                    case "preferredwidth":
                        // PreferredWidth is interpreted according to PreferredWidthType, so a
                        // width comparison needs both keys.
                        ret = table.PreferredWidth.ToString();
                        break;
                    case "preferredwidthtype":
                        ret = table.PreferredWidthType.ToString();
                        break;
                    case "toppadding":
                        // All four padding values are in points.
                        ret = table.TopPadding.ToString();
                        break;
                    case "bottompadding":
                        ret = table.BottomPadding.ToString();
                        break;

                    case "leftpadding":
                        ret = table.LeftPadding.ToString();
                        break;
                    case "rightpadding":
                        ret = table.RightPadding.ToString();
                        break;
                    case "allowautofit":
                        ret = table.AllowAutoFit.ToString();
                        break;
                    default:
                        break;
                }
            }

            return ret;
        }
        /// <summary>
        /// Maps a lower-case key to one Font property of the range; null or unknown keys give an
        /// empty string.
        /// </summary>
        private string GetFont(Range objRange, string objPro)
        {
            string ret = string.Empty;
            // A null objPro returns empty.
            if (objPro != null)
            {
                // Keys are lower-case Font property names. Keys for the Fill sub-object carry a
                // "fill." prefix.
                switch (objPro)
                {
                    case "name":
                        ret = objRange.Font.Name.ToString();
                        break;
                    case "size":
                        ret = objRange.Font.Size.ToString();
                        break;
                    case "bold":
                        // Bold, Italic and the other on/off Font properties are int-typed in the
                        // interop, so they return numbers rather than True or False.
                        ret = objRange.Font.Bold.ToString();
                        break;
                    case "emboss":
                        ret = objRange.Font.Emboss.ToString();
                        break;
                    case "engrave":
                        ret = objRange.Font.Engrave.ToString();
                        break;
                    case "italic":
                        ret = objRange.Font.Italic.ToString();
                        break;
                    case "shadow":
                        ret = objRange.Font.Shadow.ToString();
                        break;
                    case "spacing":
                        // Spacing is in points, and Scaling is a percentage of normal width.
                        ret = objRange.Font.Spacing.ToString();
                        break;
                    case "scaling":
                        ret = objRange.Font.Scaling.ToString();
                        break;
                    case "underline":
                        // Underline is a WdUnderline enum and is reported by member name.
                        ret = objRange.Font.Underline.ToString();
                        break;
                    case "outline":
                        ret = objRange.Font.Outline.ToString();
                        break;
                    case "emphasismark":
                        ret = objRange.Font.EmphasisMark.ToString();
                        break;
                    case "allcaps":
                        ret = objRange.Font.AllCaps.ToString();
                        break;
                    case "doublestrikethrough":
                        ret = objRange.Font.DoubleStrikeThrough.ToString();
                        break;
                    case "strikethrough":
                        ret = objRange.Font.StrikeThrough.ToString();
                        break;
                    case "subscript":
                        ret = objRange.Font.Subscript.ToString();
                        break;
                    case "superscript":
                        ret = objRange.Font.Superscript.ToString();
                        break;
                    case "color":
                        // Color is a WdColor enum. Values with no named member appear as numbers.
                        ret = objRange.Font.Color.ToString();
                        break;
                    case "fill.visible":
                        ret = objRange.Font.Fill.Visible.ToString();
                        break;
                    case "fill.type":
                        ret = objRange.Font.Fill.Type.ToString();
                        break;
                    case "fill.backcolor":
                        // Fill colors return the packed RGB int rather than an enum name.
                        ret = objRange.Font.Fill.BackColor.RGB.ToString();
                        break;
                    case "fill.forecolor":
                        ret = objRange.Font.Fill.ForeColor.RGB.ToString();
                        break;
                    case "fill.gradientangle":
                        ret = objRange.Font.Fill.GradientAngle.ToString();
                        break;
                    case "fill.gradientcolortype":
                        ret = objRange.Font.Fill.GradientColorType.ToString();
                        break;
                    case "fill.gradientdegree":
                        ret = objRange.Font.Fill.GradientDegree.ToString();
                        break;
                    case "fill.gradientstops":
                        ret = objRange.Font.Fill.GradientStops.ToString();
                        break;
                    case "fill.gradientstyle":
                        ret = objRange.Font.Fill.GradientStyle.ToString();
                        break;
                    case "fill.gradientvariant":
                        ret = objRange.Font.Fill.GradientVariant.ToString();
                        break;
                    case "fill.pattern":
                        ret = objRange.Font.Fill.Pattern.ToString();
                        break;
                    case "fill.pictureeffects":
                        ret = objRange.Font.Fill.PictureEffects.ToString();
                        break;
                    case "fill.presetgradienttype":
                        ret = objRange.Font.Fill.PresetGradientType.ToString();
                        break;
                    case "fill.presettexture":
                        ret = objRange.Font.Fill.PresetTexture.ToString();
                        break;
                    case "fill.rotatewithobject":
                        ret = objRange.Font.Fill.RotateWithObject.ToString();
                        break;
                    case "fill.texturealignment":
                        ret = objRange.Font.Fill.TextureAlignment.ToString();
                        break;
                    case "fill.texturehorizontalscale":
                        ret = objRange.Font.Fill.TextureHorizontalScale.ToString();
                        break;
                    case "fill.textureoffsetx":
                        ret = objRange.Font.Fill.TextureOffsetX.ToString();
                        break;
                    case "fill.textureoffsety":
                        ret = objRange.Font.Fill.TextureOffsetY.ToString();
                        break;
                    case "fill.texturename":
                        ret = objRange.Font.Fill.TextureName.ToString();
                        break;
                    case "fill.texturetile":
                        ret = objRange.Font.Fill.TextureTile.ToString();
                        break;
                    case "fill.texturetype":
                        ret = objRange.Font.Fill.TextureType.ToString();
                        break;
                    case "fill.textureverticalscale":
                        ret = objRange.Font.Fill.TextureVerticalScale.ToString();
                        break;
                    case "fill.transparency":
                        ret = objRange.Font.Fill.Transparency.ToString();
                        break;
                    default:
                        ret = string.Empty;
                        break;

                }
            }
            return ret;
        }
        /// <summary>
        /// Maps a lower-case key to a paragraph or text-column setting of the range; column keys
        /// read the page setup that contains the range, and index 1 is the first text column.
        /// </summary>
        private string GetParagraphFormat(Range objRange, string objPro)
        {
            string ret = string.Empty;
            // A null objPro returns empty.
            if (objPro != null)
            {
                switch (objPro)
                {
                    case "alignment":
                        ret = objRange.ParagraphFormat.Alignment.ToString();
                        break;
                    case "firstwidth":
                        // TextColumns[1] is the first text column of the page setup for the
                        // range's section. Width and SpaceAfter are in points.
                        ret = objRange.PageSetup.TextColumns[1].Width.ToString();
                        break;
                    case "firstspacing":
                        ret = objRange.PageSetup.TextColumns[1].SpaceAfter.ToString();
                        break;
                    case "textcolumns":
                        // Count is the number of text columns in the section that holds the range.
                        ret = objRange.PageSetup.TextColumns.Count.ToString();
                        break;
                    case "style":
                        // ParagraphFormat.Style comes back as an object and is cast to Style to
                        // read its localized name.
                        ret = ((Style)objRange.ParagraphFormat.Style).NameLocal.ToString();
                        break;
                    case "lineunitbefore":
                        // LineUnitBefore and LineUnitAfter give spacing in lines, and the
                        // CharacterUnit indents are in character widths.
                        ret = objRange.ParagraphFormat.LineUnitBefore.ToString();
                        break;
                    case "lineunitafter":
                        ret = objRange.ParagraphFormat.LineUnitAfter.ToString();
                        break;
                    case "characterunitfirstlineindent":
                        ret = objRange.ParagraphFormat.CharacterUnitFirstLineIndent.ToString();
                        break;
                    case "characterunitleftindent":
                        ret = objRange.ParagraphFormat.CharacterUnitLeftIndent.ToString();
                        break;
                    case "characterunitrightindent":
                        ret = objRange.ParagraphFormat.CharacterUnitRightIndent.ToString();
                        break;
                    case "linebetween":
                        // LineBetween says whether a line is drawn between text columns. It is
                        // int-typed, so it prints as a number.
                        ret = objRange.PageSetup.TextColumns.LineBetween.ToString();
                        break;
                    case "linespacing":
                        // LineSpacing is reported in points.
                        ret = objRange.ParagraphFormat.LineSpacing.ToString();
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }
    }



}
