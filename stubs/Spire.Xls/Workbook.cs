// Stand-in for Spire.Xls: a small replacement of the Spire.Xls API, written from the calls that
// MineVo.DBUtility's XSpireXls makes. A workbook is read from an .xlsx file through ClosedXML, with
// DocumentFormat.OpenXml for the parts ClosedXML does not keep (charts, pivot tables, style names);
// MineVo's SpireXlsHelper writes tables into a new one.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using Spire.Xls.Core;
using Spire.Xls.Core.Spreadsheet;
using Spire.Xls.Core.Spreadsheet.Charts;
using Spire.Xls.Core.Spreadsheet.Collections;
using Spire.Xls.Core.Spreadsheet.PivotTables;

namespace Spire.Xls {
    /// <summary>An .xlsx workbook. Its public properties are all plain (no indexers), since callers read them by reflection.</summary>
    public class Workbook {
        internal static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        internal static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal XLWorkbook Book;
        internal SpreadsheetDocument Package;
        XElement theme, styles;

        public List<Worksheet> Worksheets { get; private set; } = new List<Worksheet>();
        public List<INamedRange> NameRanges { get; private set; } = new List<INamedRange>();

        /// <summary>A new workbook holds one empty sheet, so a file that did not load reads as an empty table.</summary>
        public Workbook() {
            Book = new XLWorkbook();
            Worksheets.Add(new Worksheet(this, Book.AddWorksheet("Sheet1")));
        }

        /// <summary>Reads the whole file into memory, so the file is not held open; throws if it is not an .xlsx workbook.</summary>
        public void LoadFromFile(string fileName) {
            byte[] data = File.ReadAllBytes(fileName);
            var book = new XLWorkbook(new MemoryStream(data));
            var package = SpreadsheetDocument.Open(new MemoryStream(data), false);
            Package?.Dispose();
            Book?.Dispose();
            Book = book;
            Package = package;
            theme = styles = null;
            Worksheets = book.Worksheets.Select(s => new Worksheet(this, s)).ToList();
            NameRanges = Names(book.DefinedNames);
        }

        /// <summary>Writes the workbook to an .xlsx file.</summary>
        public void SaveToFile(string fileName, ExcelVersion version) {
            Book.SaveAs(fileName);
        }

        internal List<INamedRange> Names(IXLDefinedNames names) {
            return names.Select(n => (INamedRange)new NamedRange {
                Name = n.Name,
                RefersToRange = n.Ranges.Count() == 1
                    ? new CellRange(Worksheets.First(w => w.Sheet == n.Ranges.First().Worksheet), n.Ranges.First()) : null
            }).ToList();
        }

        internal static XElement Xml(OpenXmlPart part) {
            using (var s = part.GetStream()) return XElement.Load(s);
        }

        internal XElement Styles => styles ?? (styles = Xml(Package.WorkbookPart.WorkbookStylesPart));
        XElement Theme => theme ?? (theme = Package.WorkbookPart.ThemePart == null ? new XElement("none") : Xml(Package.WorkbookPart.ThemePart));

        /// <summary>A cell colour; theme colours are taken from the workbook's theme, lightened or darkened by their tint.</summary>
        internal Color ToColor(XLColor c) {
            if (c == null || !c.HasValue) return Color.Empty;
            if (c.ColorType != XLColorType.Theme) return c.Color;
            double tint = c.ThemeTint;
            return Luminance(Book.Theme.ResolveThemeColor(c.ThemeColor).Color, 1 - Math.Abs(tint), Math.Max(tint, 0));
        }

        /// <summary>The colour with its HSL lightness L changed to L * mod + off.</summary>
        static Color Luminance(Color c, double mod, double off) {
            if (mod == 1 && off == 0) return c;
            double h = c.GetHue() / 360, s = c.GetSaturation(), l = Math.Max(0, Math.Min(1, c.GetBrightness() * mod + off));
            double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
            int Part(double x) {
                x = x < 0 ? x + 1 : x > 1 ? x - 1 : x;
                double v = x < 1 / 6.0 ? p + (q - p) * 6 * x : x < 0.5 ? q : x < 2 / 3.0 ? p + (q - p) * (2 / 3.0 - x) * 6 : p;
                return (int)Math.Round(v * 255);
            }
            return Color.FromArgb(c.A, Part(h + 1 / 3.0), Part(h), Part(h - 1 / 3.0));
        }

        /// <summary>A DrawingML colour held by e (a solidFill, a shadow ...), with its alpha and lumMod/lumOff.</summary>
        internal Color ToColor(XElement e) {
            var c = e?.Elements().FirstOrDefault(x => x.Name.LocalName.EndsWith("Clr"));
            if (c == null) return Color.Empty;
            string v = (string)c.Attribute("val");
            string hex = c.Name.LocalName == "srgbClr" ? v
                : c.Name.LocalName == "sysClr" ? (string)c.Attribute("lastClr")
                : c.Name.LocalName == "schemeClr" ? SchemeColor(v) : null;
            Color rgb = hex != null ? Color.FromArgb(int.Parse(hex, NumberStyles.HexNumber))
                : c.Name.LocalName == "prstClr" ? Color.FromName(v) : Color.Empty;
            int Mod(string name, int none) => (int?)c.Element(A + name)?.Attribute("val") ?? none;
            if (rgb.IsEmpty) return rgb;
            return Luminance(Color.FromArgb(Mod("alpha", 100000) * 255 / 100000, rgb), Mod("lumMod", 100000) / 100000.0, Mod("lumOff", 0) / 100000.0);
        }

        string SchemeColor(string name) {
            var map = new Dictionary<string, string> { { "bg1", "lt1" }, { "tx1", "dk1" }, { "bg2", "lt2" }, { "tx2", "dk2" } };
            var c = Theme.Descendants(A + "clrScheme").FirstOrDefault()?.Element(A + (map.ContainsKey(name) ? map[name] : name))?.Elements().FirstOrDefault();
            return (string)c?.Attribute("lastClr") ?? (string)c?.Attribute("val");
        }

        /// <summary>A DrawingML typeface; "+mn-lt", "+mj-ea" ... are the theme's minor/major fonts.</summary>
        internal string Typeface(string face) {
            if (face == null || !face.StartsWith("+")) return face;
            var font = Theme.Descendants(A + (face.StartsWith("+mj") ? "majorFont" : "minorFont")).FirstOrDefault();
            string script = face.EndsWith("ea") ? "ea" : face.EndsWith("cs") ? "cs" : "latin";
            return (string)font?.Element(A + script)?.Attribute("typeface") ?? face;
        }
    }

    /// <summary>One worksheet of the loaded workbook.</summary>
    public class Worksheet {
        internal readonly Workbook Book;
        internal readonly IXLWorksheet Sheet;
        List<Chart> charts;
        XElement xml;

        internal Worksheet(Workbook book, IXLWorksheet sheet) {
            Book = book;
            Sheet = sheet;
            Range = new Ranges(this);
        }

        public string Name {
            get => Sheet.Name;
            set => Sheet.Name = value;
        }
        public Color TabColor => Book.ToColor(Sheet.TabColor);
        public List<INamedRange> Names => Book.Names(Sheet.DefinedNames);
        public PageSetup PageSetup => new PageSetup(Sheet.PageSetup);
        public Ranges Range { get; }
        public List<Chart> Charts => charts ?? (charts = Chart.Load(this));
        public List<SparklineGroup> SparklineGroups => Sheet.SparklineGroups.Select(g => new SparklineGroup { SparklineType = g.Type }).ToList();
        public List<PivotTable> PivotTables => Part.PivotTableParts.Select(p => new PivotTable(Workbook.Xml(p), Workbook.Xml(p.PivotTableCacheDefinitionPart))).ToList();

        /// <summary>The conditional formats, one group for each set of cells that share rules.</summary>
        public List<XlsConditionalFormats> ConditionalFormats {
            get {
                var groups = new List<XlsConditionalFormats>();
                foreach (var cf in Sheet.ConditionalFormats) {
                    string address = string.Join(",", cf.Ranges.Select(r => CellRange.Address(r)));
                    var group = groups.FirstOrDefault(g => g.Address == address);
                    if (group == null) groups.Add(group = new XlsConditionalFormats { Address = address });
                    group.Add(new XlsConditionalFormat(Book, cf));
                }
                return groups;
            }
        }

        /// <summary>The used cells as a table: the first row gives the column names, each cell its displayed text.</summary>
        public DataTable ExportDataTable() {
            var table = new DataTable(Name);
            var used = Sheet.RangeUsed();
            if (used == null) return table;
            int columns = used.ColumnCount();
            for (int c = 1; c <= columns; c++) table.Columns.Add(used.Cell(1, c).GetFormattedString());
            for (int r = 2; r <= used.RowCount(); r++)
                table.Rows.Add(Enumerable.Range(1, columns).Select(c => (object)used.Cell(r, c).GetFormattedString()).ToArray());
            return table;
        }

        /// <summary>Writes the table from the given cell on (1-based): the column names first when columnHeaders, then one row a record.</summary>
        public void InsertDataTable(DataTable dataTable, bool columnHeaders, int firstRow, int firstColumn) {
            int r = firstRow;
            if (columnHeaders) {
                for (int c = 0; c < dataTable.Columns.Count; c++) Sheet.Cell(r, firstColumn + c).Value = dataTable.Columns[c].ColumnName;
                r++;
            }
            foreach (DataRow row in dataTable.Rows) {
                for (int c = 0; c < dataTable.Columns.Count; c++)
                    Sheet.Cell(r, firstColumn + c).Value = row[c] == DBNull.Value ? Blank.Value : XLCellValue.FromObject(row[c], CultureInfo.InvariantCulture);
                r++;
            }
        }

        internal WorksheetPart Part {
            get {
                var wbp = Book.Package.WorkbookPart;
                var sheet = wbp.Workbook.Sheets.Elements<DocumentFormat.OpenXml.Spreadsheet.Sheet>().First(s => s.Name == Name);
                return (WorksheetPart)wbp.GetPartById(sheet.Id);
            }
        }

        /// <summary>The sheet's XML (the worksheet element).</summary>
        internal XElement Root => xml ?? (xml = Workbook.Xml(Part));

        /// <summary>The name of the cell style (Normal, Good, Heading 1 ...) the cell is formatted with.</summary>
        internal string StyleName(IXLCell cell) {
            string address = cell.Address.ToString();
            var c = Root.Descendants(Workbook.S + "c").FirstOrDefault(e => (string)e.Attribute("r") == address);
            var xf = Book.Styles.Element(Workbook.S + "cellXfs").Elements().ElementAt((int?)c?.Attribute("s") ?? 0);
            string xfId = (string)xf.Attribute("xfId") ?? "0";
            return (string)Book.Styles.Element(Workbook.S + "cellStyles")?.Elements()
                .FirstOrDefault(e => (string)e.Attribute("xfId") == xfId)?.Attribute("name");
        }
    }

    /// <summary>Cells of a sheet by address ("B2", "A1:C4") or by row and column (1-based).</summary>
    public class Ranges {
        readonly Worksheet sheet;
        internal Ranges(Worksheet sheet) { this.sheet = sheet; }
        public CellRange this[string address] => new CellRange(sheet, sheet.Sheet.Range(address));
        public CellRange this[int row, int column] => new CellRange(sheet, sheet.Sheet.Cell(row, column).AsRange());
    }

    /// <summary>Page setup of a sheet; margins are in inches.</summary>
    public class PageSetup {
        readonly IXLPageSetup p;
        internal PageSetup(IXLPageSetup p) { this.p = p; }

        public int Zoom => p.Scale;
        public PaperSizeType PaperSize => (PaperSizeType)p.PaperSize;
        public int PrintQuality => p.HorizontalDpi;
        public double HeaderMarginInch => p.Margins.Header;
        public double FooterMarginInch => p.Margins.Footer;
        public double TopMargin => p.Margins.Top;
        public double RightMargin => p.Margins.Right;
        public double BottomMargin => p.Margins.Bottom;
        public double LeftMargin => p.Margins.Left;
        public bool CenterVertically => p.CenterVertically;
        public bool CenterHorizontally => p.CenterHorizontally;
        public string LeftHeader => p.Header.Left.GetText(XLHFOccurrence.OddPages);
        public string CenterHeader => p.Header.Center.GetText(XLHFOccurrence.OddPages);
        public string RightHeader => p.Header.Right.GetText(XLHFOccurrence.OddPages);
        public string LeftFooter => p.Footer.Left.GetText(XLHFOccurrence.OddPages);
        public string CenterFooter => p.Footer.Center.GetText(XLHFOccurrence.OddPages);
        public string RightFooter => p.Footer.Right.GetText(XLHFOccurrence.OddPages);
        public bool DifferentOddEven => p.DifferentOddEvenPagesOnHF;
        public bool DifferentFirst => p.DifferentFirstPageOnHF;
        public string PrintArea => p.PrintAreas.Any() ? string.Join(",", p.PrintAreas.Select(a => a.RangeAddress.ToString())) : null;
        public string PrintTitleRows => p.FirstRowToRepeatAtTop > 0 ? $"${p.FirstRowToRepeatAtTop}:${p.LastRowToRepeatAtTop}" : null;
        public string PrintTitleColumns => p.FirstColumnToRepeatAtLeft > 0
            ? $"${XLHelper.GetColumnLetterFromNumber(p.FirstColumnToRepeatAtLeft)}:${XLHelper.GetColumnLetterFromNumber(p.LastColumnToRepeatAtLeft)}" : null;
        public XLPrintErrorValues PrintErrors => p.PrintErrorValue;
        public XLShowCommentsValues PrintComments => p.ShowComments;
        public XLPageOrderValues Order => p.PageOrder;
        public int FirstPageNumber => p.FirstPageNumber ?? 1;
        public PageOrientationType Orientation => p.PageOrientation == XLPageOrientation.Landscape ? PageOrientationType.Landscape : PageOrientationType.Portrait;
    }

    public enum PageOrientationType { Portrait, Landscape }

    public enum ExcelVersion { Version2010 }

    /// <summary>Paper sizes by their number in the file; sizes not named here show as that number.</summary>
    public enum PaperSizeType {
        PaperLetter = 1, PaperLetterSmall, PaperTabloid, PaperLedger, PaperLegal, PaperStatement, PaperExecutive,
        PaperA3, PaperA4, PaperA4Small, PaperA5, PaperB4, PaperB5
    }
}

namespace Spire.Xls.Core {
    /// <summary>A defined name; RefersToRange is null when it does not stand for one range.</summary>
    public interface INamedRange {
        string Name { get; }
        CellRange RefersToRange { get; }
    }

    class NamedRange : INamedRange {
        public string Name { get; set; }
        public CellRange RefersToRange { get; set; }
    }
}
