// Stand-in for Spire.Xls (see Workbook.cs): the charts of a sheet, read from its drawing and chart
// parts (DrawingML) through DocumentFormat.OpenXml. Sizes and distances are in points.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Spire.Xls.Charts;
using Spire.Xls.Core.Spreadsheet.Shapes;

namespace Spire.Xls.Core.Spreadsheet.Charts {
    /// <summary>A chart placed on a sheet.</summary>
    public class Chart {
        internal static readonly XNamespace C = "http://schemas.openxmlformats.org/drawingml/2006/chart";
        internal static readonly XNamespace Xdr = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
        static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>The sheet's charts in drawing order.</summary>
        internal static List<Chart> Load(Worksheet ws) {
            var list = new List<Chart>();
            var drawing = ws.Part.DrawingsPart;
            if (drawing == null) return list;
            foreach (var anchor in Workbook.Xml(drawing).Elements()) {
                var frame = anchor.Element(Xdr + "graphicFrame");
                string id = (string)frame?.Descendants(C + "chart").FirstOrDefault()?.Attribute(R + "id");
                if (id != null) list.Add(new Chart(ws, anchor, frame, Workbook.Xml(drawing.GetPartById(id))));
            }
            return list;
        }

        /// <summary>
        /// The chart is read from its parts once, here, and its properties are get-only, whereas
        /// Spire.Xls lets a program set a chart's title, type and other properties.
        /// </summary>
        Chart(Worksheet ws, XElement anchor, XElement frame, XElement space) {
            var chart = space.Element(C + "chart");
            var plot = chart.Element(C + "plotArea");
            var title = chart.Element(C + "title");
            var legend = chart.Element(C + "legend");
            Name = (string)frame.Element(Xdr + "nvGraphicFramePr")?.Element(Xdr + "cNvPr")?.Attribute("name");
            ChartArea = new ChartArea(ws, anchor, space.Element(C + "spPr"));
            ChartTitle = string.Concat(title?.Element(C + "tx")?.Descendants().Where(e => e.Name == Workbook.A + "t" || e.Name == C + "v")
                .Select(e => e.Value) ?? new string[0]);
            ChartTitleArea = new ChartTextArea(ws.Book, title, space);
            ChartType = TypeName(plot.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith("Chart")));
            HasLegend = legend != null;
            Legend = new ChartLegend {
                Position = Positions.TryGetValue(Val(legend, "legendPos") ?? "r", out var pos) ? pos : LegendPositionType.Right,
                IncludeInLayout = !Flag(legend, "overlay")
            };
            Series = plot.Elements().SelectMany(g => g.Elements(C + "ser").Select(s => new ChartSerie(s.Element(C + "dLbls") ?? g.Element(C + "dLbls")))).ToList();
        }

        public string Name { get; }
        public string ChartTitle { get; }
        public ChartTextArea ChartTitleArea { get; }
        /// <summary>Column/Bar/Line/Area (+3D, +Markers, +Clustered/Stacked/Stacked100), Pie, Pie3D, Doughnut, Scatter..., Radar...</summary>
        public string ChartType { get; }
        public ChartArea ChartArea { get; }
        public bool HasLegend { get; }
        public ChartLegend Legend { get; }
        /// <summary>
        /// Series is a plain list here, unlike Spire.Xls, whose Series is its own series collection
        /// that can also add series.
        /// </summary>
        public List<ChartSerie> Series { get; }

        static string TypeName(XElement g) {
            if (g == null) return "";
            string kind = g.Name.LocalName.Replace("Chart", ""), d3 = kind.Contains("3D") ? "3D" : "";
            string grouping = Val(g, "grouping") ?? (kind.StartsWith("bar") ? "clustered" : "standard");
            string suffix = grouping == "stacked" ? "Stacked" : grouping == "percentStacked" ? "Stacked100" : grouping == "clustered" ? "Clustered" : "";
            switch (kind.Replace("3D", "")) {
                case "bar": return (Val(g, "barDir") == "bar" ? "Bar" : "Column") + d3 + suffix;
                case "line":
                    bool markers = g.Elements(C + "ser").Any(s => Val(s.Element(C + "marker"), "symbol") != "none");
                    return "Line" + d3 + (markers ? "Markers" : "") + suffix;
                case "area": return "Area" + d3 + suffix;
                case "pie": return "Pie" + d3;
                case "ofPie": return Val(g, "ofPieType") == "bar" ? "PieBar" : "PieOfPie";
                case "scatter": return "Scatter" + Cap(Val(g, "scatterStyle"));
                case "radar": return "Radar" + Cap(Val(g, "radarStyle")?.Replace("standard", "").Replace("marker", "markers"));
                default: return Cap(kind);
            }
        }

        static string Cap(string s) => string.IsNullOrEmpty(s) ? "" : char.ToUpper(s[0]) + s.Substring(1);

        internal static string Val(XElement parent, string name) => (string)parent?.Element(C + name)?.Attribute("val");

        /// <summary>A chart on/off element: absent is off, present without val is on.</summary>
        internal static bool Flag(XElement parent, string name) {
            var e = parent?.Element(C + name);
            string v = (string)e?.Attribute("val");
            return e != null && (v == null || v == "1" || v == "true");
        }

        static readonly Dictionary<string, LegendPositionType> Positions = new Dictionary<string, LegendPositionType> {
            { "b", LegendPositionType.Bottom }, { "t", LegendPositionType.Top }, { "l", LegendPositionType.Left },
            { "r", LegendPositionType.Right }, { "tr", LegendPositionType.Corner }
        };
    }

    /// <summary>The whole chart's box: its fill, outline, shadow, size and how it moves with the cells.</summary>
    public class ChartArea {
        internal ChartArea(Worksheet ws, XElement anchor, XElement spPr) {
            var a = Workbook.A;
            var line = spPr?.Element(a + "ln");
            var effects = spPr?.Element(a + "effectLst");
            HasInterior = spPr?.Elements().Any(e => new[] { "solidFill", "gradFill", "pattFill", "blipFill" }.Contains(e.Name.LocalName)) == true;
            Fill = new ChartFill { ForeColor = ws.Book.ToColor(spPr?.Element(a + "solidFill")) };
            HasLineProperties = line != null && line.Element(a + "noFill") == null;
            var lineColor = ws.Book.ToColor(line?.Element(a + "solidFill"));
            Border = new ChartBorder {
                Color = lineColor,
                Transparency = Math.Round(1 - (lineColor.IsEmpty ? 255 : lineColor.A) / 255.0, 2),
                Pattern = (string)line?.Element(a + "prstDash")?.Attribute("val") ?? "solid"
            };
            HasShadow = effects?.Element(a + "outerShdw") != null || effects?.Element(a + "innerShdw") != null;
            Shadow = new ChartShadow(ws.Book, effects);

            string kind = anchor.Name.LocalName, editAs = (string)anchor.Attribute("editAs") ?? "twoCell";
            IsAutoPosition = kind == "oneCellAnchor" || kind == "twoCellAnchor" && editAs != "absolute";
            IsAutoSize = kind == "twoCellAnchor" && editAs == "twoCell";
            var ext = anchor.Element(Chart.Xdr + "ext");
            if (kind == "twoCellAnchor") {
                XElement from = anchor.Element(Chart.Xdr + "from"), to = anchor.Element(Chart.Xdr + "to");
                // A column of width w characters is (w + 0.71) * 7 pixels wide, 0.75 point each.
                Width = Span(from, to, "col", "colOff", c => Math.Round((ws.Sheet.Column(c).Width + 0.710625) * 7) * 0.75);
                Height = Span(from, to, "row", "rowOff", r => ws.Sheet.Row(r).Height);
            }
            else if (ext != null) {
                Width = Math.Round((long)ext.Attribute("cx") / 12700.0, 2);
                Height = Math.Round((long)ext.Attribute("cy") / 12700.0, 2);
            }
        }

        static double Span(XElement from, XElement to, string index, string offset, Func<int, double> size) {
            int first = (int)from.Element(Chart.Xdr + index), last = (int)to.Element(Chart.Xdr + index);
            double pt = Enumerable.Range(first + 1, last - first).Sum(size);
            return Math.Round(pt - (long)from.Element(Chart.Xdr + offset) / 12700.0 + (long)to.Element(Chart.Xdr + offset) / 12700.0, 2);
        }

        public bool HasInterior { get; }
        public ChartFill Fill { get; }
        public bool HasLineProperties { get; }
        public ChartBorder Border { get; }
        public bool HasShadow { get; }
        public ChartShadow Shadow { get; }
        public double Width { get; }
        public double Height { get; }
        /// <summary>Moves with the cells under it / also sizes with them.</summary>
        public bool IsAutoPosition { get; }
        public bool IsAutoSize { get; }
    }

    /// <summary>The font of the chart title: its first run, else the title's and then the chart's default text.</summary>
    public class ChartTextArea {
        readonly Workbook book;
        readonly List<XElement> props;
        readonly XElement body;

        internal ChartTextArea(Workbook book, XElement title, XElement space) {
            var a = Workbook.A;
            var rich = title?.Element(Chart.C + "tx")?.Element(Chart.C + "rich");
            this.book = book;
            props = new[] {
                rich?.Descendants(a + "rPr").FirstOrDefault(), rich?.Descendants(a + "defRPr").FirstOrDefault(),
                title?.Element(Chart.C + "txPr")?.Descendants(a + "defRPr").FirstOrDefault(),
                space.Element(Chart.C + "txPr")?.Descendants(a + "defRPr").FirstOrDefault()
            }.Where(p => p != null).ToList();
            body = rich?.Element(a + "bodyPr") ?? title?.Element(Chart.C + "txPr")?.Element(a + "bodyPr");
        }

        string Attr(string name) => props.Select(p => (string)p.Attribute(name)).FirstOrDefault(v => v != null);
        bool On(string name) => Attr(name) == "1" || Attr(name) == "true";

        public string FontName => book.Typeface(props.Select(p => (string)p.Element(Workbook.A + "latin")?.Attribute("typeface")).FirstOrDefault(v => v != null)) ?? "";
        public double Size => int.Parse(Attr("sz") ?? "1400") / 100.0;
        public bool IsBold => On("b");
        public bool IsItalic => On("i");
        public string StrikethroughType => Attr("strike") ?? "noStrike";
        public bool IsStrikethrough => StrikethroughType != "noStrike";
        public bool IsSubscript => int.Parse(Attr("baseline") ?? "0") < 0;
        public bool IsSuperscript => int.Parse(Attr("baseline") ?? "0") > 0;
        public string Underline => Attr("u") ?? "none";
        public int TextRotationAngle => (int)((long?)body?.Attribute("rot") ?? 0) / 60000;
    }

    public class ChartLegend {
        public LegendPositionType Position { get; internal set; }
        /// <summary>The legend keeps out of the plot (it does not overlay it).</summary>
        public bool IncludeInLayout { get; internal set; }
    }
}

namespace Spire.Xls.Core.Spreadsheet.Shapes {
    public class ChartFill {
        public Color ForeColor { get; internal set; }
    }

    /// <summary>
    /// Pattern is the file's prstDash value as a string here, where Spire.Xls gives a
    /// ChartLinePatternType enum value.
    /// </summary>
    public class ChartBorder {
        public Color Color { get; internal set; }
        /// <summary>0 (opaque) to 1.</summary>
        public double Transparency { get; internal set; }
        /// <summary>The dash kind: solid, dash, sysDot ...</summary>
        public string Pattern { get; internal set; }
    }

    /// <summary>The shadow and soft edge of a chart area. Transparency and Size are percents, Angle degrees.</summary>
    public class ChartShadow {
        internal ChartShadow(Workbook book, XElement effects) {
            var a = Workbook.A;
            XElement outer = effects?.Element(a + "outerShdw"), inner = effects?.Element(a + "innerShdw"), shadow = outer ?? inner;
            long Get(XElement e, string name, long none) => (long?)e?.Attribute(name) ?? none;
            Color = book.ToColor(shadow);
            Transparency = Color.IsEmpty ? 0 : (int)Math.Round(100 - Color.A * 100 / 255.0);
            Size = (int)(Get(outer, "sx", 100000) / 1000);
            Blur = Math.Round(Get(shadow, "blurRad", 0) / 12700.0, 2);
            Distance = Math.Round(Get(shadow, "dist", 0) / 12700.0, 2);
            Angle = (int)(Get(shadow, "dir", 0) / 60000);
            SoftEdge = Math.Round(Get(effects?.Element(a + "softEdge"), "rad", 0) / 12700.0, 2);
            int side = (int)Math.Round(Angle / 45.0) % 8;
            bool perspective = Get(outer, "sx", 100000) != 100000 || Get(outer, "sy", 100000) != 100000 || Get(outer, "kx", 0) != 0 || Get(outer, "ky", 0) != 0;
            if (inner != null && outer == null) ShadowInnerType = Distance == 0 ? XLSXChartShadowInnerType.InsideCenter : (XLSXChartShadowInnerType)(side + 1);
            if (outer != null && !perspective) ShadowOuterType = Distance == 0 ? XLSXChartShadowOuterType.OffsetCenter : (XLSXChartShadowOuterType)(side + 1);
            if (outer != null && perspective) {
                bool left = Math.Cos(Angle * Math.PI / 180) < 0;
                ShadowPrespectiveType = Get(outer, "sy", 100000) < 0 ? XLSXChartPrespectiveType.Below
                    : Angle > 180 ? (left ? XLSXChartPrespectiveType.UpperLeft : XLSXChartPrespectiveType.UpperRight)
                    : (left ? XLSXChartPrespectiveType.LowerLeft : XLSXChartPrespectiveType.LowerRight);
            }
        }

        public XLSXChartShadowOuterType ShadowOuterType { get; }
        public XLSXChartShadowInnerType ShadowInnerType { get; }
        public XLSXChartPrespectiveType ShadowPrespectiveType { get; }
        public Color Color { get; }
        public int Transparency { get; }
        public int Size { get; }
        public double Blur { get; }
        public double Distance { get; }
        public int Angle { get; }
        public double SoftEdge { get; }
    }
}

namespace Spire.Xls.Charts {
    using Spire.Xls.Core.Spreadsheet.Charts;

    /// <summary>One data series; only its default data labels are read.</summary>
    public class ChartSerie {
        internal ChartSerie(XElement dLbls) {
            bool deleted = Chart.Flag(dLbls, "delete");
            string pos = Chart.Val(dLbls, "dLblPos");
            DataPoints = new ChartDataPoints {
                DefaultDataPoint = new ChartDataPoint {
                    DataLabels = new ChartDataLabels {
                        HasValue = !deleted && Chart.Flag(dLbls, "showVal"),
                        HasPercentage = !deleted && Chart.Flag(dLbls, "showPercent"),
                        Position = pos != null && LabelPositions.ContainsKey(pos) ? LabelPositions[pos] : "Automatic"
                    }
                }
            };
        }

        public ChartDataPoints DataPoints { get; }

        static readonly Dictionary<string, string> LabelPositions = new Dictionary<string, string> {
            { "ctr", "Center" }, { "inEnd", "InsideEnd" }, { "inBase", "InsideBase" }, { "outEnd", "OutsideEnd" },
            { "bestFit", "BestFit" }, { "l", "Left" }, { "r", "Right" }, { "t", "Above" }, { "b", "Below" }
        };
    }

    public class ChartDataPoints {
        public ChartDataPoint DefaultDataPoint { get; internal set; }
    }

    public class ChartDataPoint {
        public ChartDataLabels DataLabels { get; internal set; }
    }

    public class ChartDataLabels {
        public bool HasValue { get; internal set; }
        public bool HasPercentage { get; internal set; }
        /// <summary>
        /// Position is a string here, where Spire.Xls gives a DataLabelPositionType enum value.
        /// </summary>
        public string Position { get; internal set; }
    }

    public enum LegendPositionType { Bottom, Corner, Top, Right, Left }

    /// <summary>Shadow kinds by the side the shadow falls to (clockwise from the right); None when absent.</summary>
    public enum XLSXChartShadowOuterType {
        None, OffsetRight, OffsetDiagonalBottomRight, OffsetBottom, OffsetDiagonalBottomLeft, OffsetLeft,
        OffsetDiagonalTopLeft, OffsetTop, OffsetDiagonalTopRight, OffsetCenter
    }

    public enum XLSXChartShadowInnerType {
        None, InsideRight, InsideDiagonalBottomRight, InsideBottom, InsideDiagonalBottomLeft, InsideLeft,
        InsideDiagonalTopLeft, InsideTop, InsideDiagonalTopRight, InsideCenter
    }

    public enum XLSXChartPrespectiveType { None, UpperLeft, UpperRight, Below, LowerLeft, LowerRight }
}
