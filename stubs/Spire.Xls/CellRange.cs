// Stand-in for Spire.Xls (see Workbook.cs): cell ranges, their styles, borders and conditional
// formats, read through ClosedXML.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using ClosedXML.Excel;
using Spire.Xls.Core.Spreadsheet;
using Spire.Xls.Core.Spreadsheet.Collections;

namespace Spire.Xls {
    /// <summary>A rectangle of cells. Style, text and formula describe its top-left cell.</summary>
    public class CellRange {
        readonly Worksheet sheet;
        readonly IXLRange range;

        internal CellRange(Worksheet sheet, IXLRange range) {
            this.sheet = sheet;
            this.range = range;
        }

        internal IXLCell First => range.FirstCell();
        internal IXLCell Last => range.LastCell();
        internal Workbook Book => sheet.Book;

        public int Row => range.RangeAddress.FirstAddress.RowNumber;
        public int Column => range.RangeAddress.FirstAddress.ColumnNumber;
        public int ColumnCount => range.ColumnCount();
        public int Count => range.RowCount() * range.ColumnCount();
        public int CellsCount => Count;
        public CellRange[] Rows => range.Rows().Select(r => new CellRange(sheet, r.AsRange())).ToArray();
        public CellRange[] Columns => range.Columns().Select(c => new CellRange(sheet, c.AsRange())).ToArray();
        public double ColumnWidth => sheet.Sheet.Column(Column).Width;
        public double RowHeight => sheet.Sheet.Row(Row).Height;
        public string RangeAddressLocal => Address(range);

        /// <summary>The value as stored; DisplayedText is it as the number format shows it.</summary>
        public string Text {
            get => First.Value.ToString();
            set => First.Value = value;
        }
        public string DisplayedText => First.GetFormattedString();
        public string Formula => First.HasFormula ? "=" + First.FormulaA1 : null;

        public string NumberFormat {
            get {
                var f = First.Style.NumberFormat;
                if (!string.IsNullOrEmpty(f.Format)) return f.Format;
                return BuiltInFormats.TryGetValue(f.NumberFormatId, out string code) ? code : f.NumberFormatId.ToString();
            }
        }

        /// <summary>The merged block the top-left cell lies in, or null.</summary>
        public CellRange MergeArea => First.IsMerged() ? new CellRange(sheet, First.MergedRange()) : null;
        public XLAlignmentHorizontalValues HorizontalAlignment => First.Style.Alignment.Horizontal;
        public XLAlignmentVerticalValues VerticalAlignment => First.Style.Alignment.Vertical;
        public CellStyle Style => new CellStyle(sheet, First);
        public BordersCollection Borders => new BordersCollection(this);

        /// <summary>The conditional-format rules that touch this range.</summary>
        public List<XlsConditionalFormat> ConditionalFormats => sheet.Sheet.ConditionalFormats
            .Where(cf => cf.Ranges.Any(r => r.Intersects(range))).Select(cf => new XlsConditionalFormat(Book, cf)).ToList();

        /// <summary>"B2" for one cell, "A1:C4" for more.</summary>
        internal static string Address(IXLRange r) {
            string first = r.RangeAddress.FirstAddress.ToStringRelative(), last = r.RangeAddress.LastAddress.ToStringRelative();
            return first == last ? first : first + ":" + last;
        }

        // Number formats that a file names by id only (ECMA-376 part 1, 18.8.30).
        static readonly Dictionary<int, string> BuiltInFormats = new Dictionary<int, string> {
            { 0, "General" }, { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" },
            { 11, "0.00E+00" }, { 12, "# ?/?" }, { 13, "# ??/??" }, { 14, "mm-dd-yy" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" },
            { 17, "mmm-yy" }, { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" }, { 20, "h:mm" }, { 21, "h:mm:ss" },
            { 22, "m/d/yy h:mm" }, { 37, "#,##0 ;(#,##0)" }, { 38, "#,##0 ;[Red](#,##0)" }, { 39, "#,##0.00;(#,##0.00)" },
            { 40, "#,##0.00;[Red](#,##0.00)" }, { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mmss.0" }, { 48, "##0.0E+0" }, { 49, "@" }
        };
    }

    public enum BordersLineType { EdgeLeft, EdgeTop, EdgeBottom, EdgeRight }

    /// <summary>Kinds of conditional-format rule, in the order of ClosedXML's XLConditionalFormatType.</summary>
    public enum ConditionalFormatType {
        Formula, CellValue, ColorScale, DataBar, IconSet, TopBottom, UniqueValues, DuplicateValues, ContainsText,
        NotContainsText, BeginsWith, EndsWith, ContainsBlanks, NotContainsBlanks, ContainsErrors, NotContainsErrors,
        TimePeriod, Average
    }
}

namespace Spire.Xls.Core.Spreadsheet {
    /// <summary>The format of a cell.</summary>
    public class CellStyle {
        readonly Worksheet sheet;
        readonly IXLCell cell;

        internal CellStyle(Worksheet sheet, IXLCell cell) {
            this.sheet = sheet;
            this.cell = cell;
        }

        IXLStyle S => cell.Style;
        public CellFont Font => new CellFont(sheet.Book, S.Font);
        public bool Locked => S.Protection.Locked;
        public string Name => sheet.StyleName(cell);
        public XLAlignmentReadingOrderValues ReadingOrder => S.Alignment.ReadingOrder;
        public int Rotation => S.Alignment.TextRotation;
        public bool ShrinkToFit => S.Alignment.ShrinkToFit;
        public bool WrapText => S.Alignment.WrapText;
        /// <summary>Fill colour; Interior.Color is the colour of the fill pattern.</summary>
        public Color Color => sheet.Book.ToColor(S.Fill.BackgroundColor);
        public XLFillPatternValues FillPattern => S.Fill.PatternType;
        public CellInterior Interior => new CellInterior { Color = sheet.Book.ToColor(S.Fill.PatternColor) };
    }

    public class CellInterior {
        public Color Color { get; internal set; }
    }

    public class CellFont {
        readonly Workbook book;
        readonly IXLFont f;

        internal CellFont(Workbook book, IXLFont f) {
            this.book = book;
            this.f = f;
        }

        public string FontName => f.FontName;
        public double Size => f.FontSize;
        public Color Color => book.ToColor(f.FontColor);
        public bool IsBold => f.Bold;
        public bool IsItalic => f.Italic;
        public bool IsStrikethrough => f.Strikethrough;
        public string StrikethroughType => f.Strikethrough ? "sngStrike" : "noStrike";
        public bool IsSubscript => f.VerticalAlignment == XLFontVerticalTextAlignmentValues.Subscript;
        public bool IsSuperscript => f.VerticalAlignment == XLFontVerticalTextAlignmentValues.Superscript;
        public XLFontUnderlineValues Underline => f.Underline;
    }

    public class CellBorder {
        public XLBorderStyleValues LineStyle { get; internal set; }
        public bool ShowDiagonalLine { get; internal set; }
    }

    /// <summary>One conditional-format rule and the format it applies.</summary>
    public class XlsConditionalFormat {
        readonly Workbook book;
        readonly IXLConditionalFormat cf;

        internal XlsConditionalFormat(Workbook book, IXLConditionalFormat cf) {
            this.book = book;
            this.cf = cf;
        }

        public ConditionalFormatType FormatType => (ConditionalFormatType)cf.ConditionalFormatType;
        public XLCFOperator Operator => cf.Operator;
        public string FirstFormula => cf.Values.TryGetValue(1, out XLFormula f) ? f.Value : "";
        public bool IsBold => cf.Style.Font.Bold;
        public bool IsItalic => cf.Style.Font.Italic;
        public Color FontColor => book.ToColor(cf.Style.Font.FontColor);
        public Color BackColor => book.ToColor(cf.Style.Fill.BackgroundColor);
        public TopBottom TopBottom => new TopBottom {
            Type = (cf.Bottom ? "Bottom" : "Top") + (cf.Percent ? "Percent" : ""),
            Rank = int.TryParse(FirstFormula, out int rank) ? rank : 0
        };

        /// <summary>
        /// The "above/below average" setting of a rule. ClosedXML keeps none of it, so it is read from the
        /// sheet's n-th average rule (cfRule type="aboveAverage"), n being this rule's place among the
        /// sheet's average rules as ClosedXML loaded them, in file order.
        /// </summary>
        public Average Average {
            get {
                var sheet = book.Worksheets.First(w => w.Sheet == cf.Ranges.First().Worksheet);
                int n = sheet.Sheet.ConditionalFormats.Where(c => c.ConditionalFormatType == XLConditionalFormatType.AboveAverage)
                    .ToList().IndexOf(cf);
                var rule = sheet.Root.Elements(Workbook.S + "conditionalFormatting").Elements(Workbook.S + "cfRule")
                    .Where(e => (string)e.Attribute("type") == "aboveAverage").ElementAtOrDefault(n);
                string above = PivotTables.PivotTable.Flag(rule, "aboveAverage", true) ? "Above" : "Below";
                string equal = PivotTables.PivotTable.Flag(rule, "equalAverage", false) ? "Equal" : "";
                int stdDev = (int?)rule?.Attribute("stdDev") ?? 0;
                return new Average { Type = stdDev > 0 ? above + "StdDev" : equal + above };
            }
        }
    }

    /// <summary>The "above/below average" setting of a rule: Above, Below, EqualAbove, EqualBelow,
    /// AboveStdDev or BelowStdDev.</summary>
    public class Average {
        public string Type { get; internal set; }
    }

    /// <summary>The "top/bottom n (percent)" setting of a rule.</summary>
    public class TopBottom {
        public string Type { get; internal set; }
        public int Rank { get; internal set; }
    }

    public class SparklineGroup {
        public XLSparklineType SparklineType { get; internal set; }
    }
}

namespace Spire.Xls.Core.Spreadsheet.Collections {
    /// <summary>The rules that share one set of cells (Address).</summary>
    public class XlsConditionalFormats : List<XlsConditionalFormat> {
        public string Address { get; internal set; }
    }

    /// <summary>Borders of a range: the top and left edges of its first cell, the bottom and right of its last.</summary>
    public class BordersCollection {
        readonly CellRange r;
        internal BordersCollection(CellRange r) { this.r = r; }

        IXLBorder First => r.First.Style.Border;
        IXLBorder Last => r.Last.Style.Border;

        public CellBorder this[BordersLineType edge] => new CellBorder {
            LineStyle = edge == BordersLineType.EdgeTop ? First.TopBorder : edge == BordersLineType.EdgeLeft ? First.LeftBorder
                : edge == BordersLineType.EdgeBottom ? Last.BottomBorder : Last.RightBorder,
            ShowDiagonalLine = First.DiagonalBorder != XLBorderStyleValues.None && (First.DiagonalUp || First.DiagonalDown)
        };

        /// <summary>The colour of the first edge that has a line (top, right, bottom, left).</summary>
        public Color Color {
            get {
                var edges = new[] {
                    (First.TopBorder, First.TopBorderColor), (Last.RightBorder, Last.RightBorderColor),
                    (Last.BottomBorder, Last.BottomBorderColor), (First.LeftBorder, First.LeftBorderColor)
                };
                return r.Book.ToColor(edges.FirstOrDefault(e => e.Item1 != XLBorderStyleValues.None).Item2);
            }
        }
    }
}
