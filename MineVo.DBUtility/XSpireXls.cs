/*
 * Reads formatting and structure details out of an Excel workbook loaded with Spire.Xls and
 * returns each as text, with a Chinese description passed back through an out parameter. Open
 * loads a file into the shared Wbk workbook, and every query afterwards reads that same instance,
 * so Open must succeed before any query. Most queries find a worksheet by the name between the
 * brackets of clsText, ignoring case. They then narrow by objText, fieldName and proName through
 * nested switches that each pick one Spire property to format. An unmatched key, a missing sheet
 * or, where a try block is present, a thrown exception leaves both the value and the description
 * as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using Spire.Xls;
using Spire.Xls.Charts;
using Spire.Xls.Core;
using Spire.Xls.Core.Spreadsheet;
using Spire.Xls.Core.Spreadsheet.Charts;
using Spire.Xls.Core.Spreadsheet.Collections;
using Spire.Xls.Core.Spreadsheet.PivotTables;
using Spire.Xls.Core.Spreadsheet.Shapes;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo.DBUtility {
    /// <summary>
    /// 参考资料：http://e-iceblue.cn/Introduce/DeveloperGuide/Spire.XLS/Spire_XLS_Developer_Guide_zh-hans_folder.html
    /// </summary>
    public class XSpireXls {

        /// <summary>
        /// The single workbook every method reads. Open fills it from disk, and because the field
        /// is public and created here, callers can also reach it directly. A query made before Open
        /// runs against this freshly constructed Workbook rather than a loaded file.
        /// </summary>
        public Workbook Wbk = new Workbook();

        #region 基本方法

        public XSpireXls() {

        }

        /// <summary>
        /// Loads fileName into Wbk and reports success as a bool. Any exception from LoadFromFile,
        /// such as a missing or unreadable file, is swallowed and turned into false, so the caller
        /// learns nothing about why loading failed.
        /// </summary>
        public bool Open(string fileName) {
            
            try {
                Wbk.LoadFromFile(fileName);

            } catch (Exception e) {

                return false;
            }
            return true;
        }

        public void Close() {

        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <returns>工作表为DataTable</returns>
        public System.Data.DataTable GetExcel() {
            

            // Only the first worksheet is exported, whichever sheet the other queries target.
            // ExportDataTable is Spire's conversion of that sheet into a System.Data.DataTable.
            return Wbk.Worksheets[0].ExportDataTable();
        }
        #endregion

        #region 外部接口方法


        //获取资源
        public string GetWorkBookPro(string clsText, string objText,
            string fieldName, string proName, out string remarks) {
            // Both outputs start empty and nothing later assigns them, so every call returns an
            // empty string with empty remarks whatever arguments are passed.
            string s = string.Empty;
            string sRemarks = string.Empty;
            var properties = typeof(Workbook).GetProperties();
            foreach (var pro in properties) {

                var v = pro.GetValue(Wbk, null);

            }
            remarks = sRemarks;
            return s;
        }

        /// <summary>
        /// 获取页面设置属性
        /// </summary>
        /// <param name="clsText"></param>
        /// <param name="fieldName"></param>
        /// <param name="proName"></param>
        /// <param name="remarks"></param>
        public string GetPageSetup(string clsText, string objText, string fieldName, string proName, out string remarks) {
            // Results start empty, so an unknown objText or proName, an unknown sheet, or an
            // exception caught below returns "" for both the value and the remarks.
            string s = string.Empty;
            string sRemarks = string.Empty;

            //find the exists
            bool bFound = false;
            // Takes the text between the first '[' and the last ']'. For example, "Sheet[Summary]"
            // has '[' at 5 and ']' at 13, giving length 13-5-1=7 and "Summary". "Sheet[a[1]]"
            // gives "a[1]". Without brackets both indexes are -1, the length becomes -1 and
            // Substring throws ArgumentOutOfRangeException. This runs outside the try, so that
            // exception reaches the caller.
            string SheetName = clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1);
            // ws starts at the first sheet only so that it has a value. After the loop it is used
            // only when bFound confirms a name match, so a missing sheet never falls back to
            // another sheet.
            var ws = Wbk.Worksheets[0];
            for (int i = 0; i < Wbk.Worksheets.Count; i++) {
                ws = Wbk.Worksheets[i];
                // Both names are lower-cased before comparing, so "summary" finds a sheet named
                // "Summary". The first match in sheet order wins.
                if (ws.Name.ToLower() == SheetName.ToLower()) {
                    bFound = true;
                    break;
                }
            }


            if (bFound) {
                
                // Any exception from Spire inside the switches is swallowed by the empty catch.
                // Each case assigns s before sRemarks, so a failing case leaves both empty.
                try {
                    // objText chooses the group ("tab" or "pagesetup", in any case) and proName
                    // chooses the property. fieldName is not consulted in this method.
                    switch (objText.ToLower()) {
                        case "tab":
                            switch (proName.ToLower()) {
                                //工作表标签
                                case "color":
                                    // System.Drawing's Color.ToString gives "Color [Name]" for
                                    // named colours and "Color [A=..., R=..., G=..., B=...]" for
                                    // others, so callers receive that text rather than a hex code.
                                    Color cr = ws.TabColor;
                                    s = cr.ToString();
                                    sRemarks = "工作表标签颜色";
                                    break;
                                case "1":
                                    s = ws.Names.ToString();
                                    sRemarks = "工作表标签颜色";
                                    break;
                            }
                            break;
                        case "pagesetup":
                            switch (proName.ToLower()) {
                                case "zoom":
                                    int iZoom = ws.PageSetup.Zoom;
                                    s = iZoom.ToString();
                                    sRemarks = "页面缩放";
                                    break;
                                case "papersize":
                                    PaperSizeType paperSize = ws.PageSetup.PaperSize;
                                    s = paperSize.ToString();
                                    sRemarks = "纸张大小";
                                    break;
                                case "printquality":
                                    int iPrintQuality = ws.PageSetup.PrintQuality;
                                    s = iPrintQuality.ToString();
                                    sRemarks = "打印质量";
                                    break;
                                case "headermargin":
                                    // Header and footer margins come from the inch-valued
                                    // properties, so this value is in inches, formatted by
                                    // double.ToString under the current culture.
                                    s = ws.PageSetup.HeaderMarginInch.ToString();
                                    sRemarks = "页眉边距";
                                    break;
                                case "footermargin":
                                    s = ws.PageSetup.FooterMarginInch.ToString();
                                    sRemarks = "页脚边距";
                                    break;
                                case "centervertically":
                                    s = ws.PageSetup.CenterVertically.ToString();
                                    sRemarks = "垂直居中";
                                    break;
                                case "leftheader":
                                    // Each of the six header and footer cases checks for null
                                    // first, so an empty section returns "" instead of throwing
                                    // into the catch.
                                    if (ws.PageSetup.LeftHeader != null) {
                                        s = ws.PageSetup.LeftHeader.ToString();
                                    }
                                    sRemarks = "页眉-居左内容";
                                    break;
                                case "centerheader":
                                    if (ws.PageSetup.CenterHeader != null) {
                                        s = ws.PageSetup.CenterHeader.ToString();
                                    }
                                    sRemarks = "页眉-居中内容";
                                    break;
                                case "rightheader":
                                    if (ws.PageSetup.RightHeader != null) {
                                        s = ws.PageSetup.RightHeader.ToString();
                                    }
                                    sRemarks = "页眉-居右内容";
                                    break;
                                case "leftfooter":
                                    if (ws.PageSetup.LeftFooter != null) {
                                        s = ws.PageSetup.LeftFooter.ToString();
                                    }
                                    sRemarks = "页脚-居左内容";
                                    break;
                                case "centerfooter":
                                    if (ws.PageSetup.CenterFooter != null) {
                                        s = ws.PageSetup.CenterFooter.ToString();
                                    }
                                    sRemarks = "页脚-居中内容";
                                    break;
                                case "rightfooter":
                                    if (ws.PageSetup.RightFooter != null) {
                                        s = ws.PageSetup.RightFooter.ToString();
                                    }
                                    sRemarks = "页脚-居右内容";
                                    break;
                                case "differentoddeven":
                                    // doe takes its type from DifferentOddEven. The differentfirst
                                    // case below reuses it, which works because all sections of a
                                    // C# switch share one scope.
                                    var doe = ws.PageSetup.DifferentOddEven;
                                    s = doe.ToString();
                                    sRemarks = "页眉页脚奇偶页不同";
                                    break;
                                case "differentfirst":
                                    doe = ws.PageSetup.DifferentFirst;
                                    s = doe.ToString();
                                    sRemarks = "页眉页脚首页不同";
                                    break;
                                case "printarea":
                                    // The print area and the print title ranges are optional. When
                                    // null, s stays empty; when set, they come back as the address
                                    // text Spire stores.
                                    if (ws.PageSetup.PrintArea != null) {
                                        s = ws.PageSetup.PrintArea.ToString();

                                    }
                                    sRemarks = "打印区域";
                                    break;
                                case "printtitlerows":
                                    if (ws.PageSetup.PrintTitleRows != null) {
                                        s = ws.PageSetup.PrintTitleRows.ToString();

                                    }
                                    sRemarks = "打印标题-左端标题行";
                                    break;
                                case "printtitlecolumns":
                                    if (ws.PageSetup.PrintTitleColumns != null) {
                                        s = ws.PageSetup.PrintTitleColumns.ToString();
                                    }
                                    sRemarks = "打印标题-顶端标题行";
                                    break;
                                case "printerrors":
                                    s = ws.PageSetup.PrintErrors.ToString();
                                    sRemarks = "错误单元格打印为";
                                    break;
                                case "printcomments":
                                    s = ws.PageSetup.PrintComments.ToString();
                                    sRemarks = "打印批注";
                                    break;
                                case "order":
                                    s = ws.PageSetup.Order.ToString();
                                    sRemarks = "打印顺序";
                                    break;
                                case "centerhorizontally":
                                    s = ws.PageSetup.CenterHorizontally.ToString();
                                    sRemarks = "水平居中";
                                    break;
                                case "firstpagenumber":
                                    int iFirstPageNumber = ws.PageSetup.FirstPageNumber;
                                    s = iFirstPageNumber.ToString();
                                    sRemarks = "起始页码";
                                    break;
                                case "orientation":
                                    var pot = ws.PageSetup.Orientation;
                                    s = pot.ToString();
                                    sRemarks = "页面方向";
                                    break;
                                case "margin":
                                    // The four margins are joined with single spaces in top,
                                    // right, bottom, left order. For example, top 1, right 0.5,
                                    // bottom 1 and left 0.5 yield "1 0.5 1 0.5". Unlike the header
                                    // and footer margins, these use the plain margin properties.
                                    s = ws.PageSetup.TopMargin.ToString();
                                    s += " " + ws.PageSetup.RightMargin.ToString();
                                    s += " " + ws.PageSetup.BottomMargin.ToString();
                                    s += " " + ws.PageSetup.LeftMargin.ToString();
                                    sRemarks = "页边距（下右下左）";
                                    break;
                            }
                            break;
                    }

                } catch { }
            }

            remarks = sRemarks;
            return s;
        }

        /// <summary>
        /// 获取图表属性
        /// </summary>
        /// <param name="clsText"></param>
        /// <param name="fieldName"></param>
        /// <param name="proName"></param>
        /// <param name="remarks"></param>
        public string GetChartPro(string clsText, string objText, string fieldName, string proName, out string remarks) {
            // Unlike the page-setup query, the sheet-name parse and the sheet search sit inside
            // the try. A clsText without brackets, a sheet with no chart, or any Spire failure
            // therefore returns empty strings instead of throwing.
            string s = string.Empty;
            string sRemarks = string.Empty;

            try {
                //find the exists
                bool bFound = false;
                // Same bracket extraction as the page-setup query: the text between the first '['
                // and the last ']' of clsText becomes the sheet name.
                string SheetName = clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1);
                var ws = Wbk.Worksheets[0];
                for (int i = 0; i < Wbk.Worksheets.Count; i++) {
                    ws = Wbk.Worksheets[i];
                    if (ws.Name.ToLower() == SheetName.ToLower()) {
                        bFound = true;
                        break;
                    }
                }


                if (bFound) {
                    // fieldName picks the chart part and proName the property; objText is not
                    // read. Every branch works on ws.Charts[0], the first chart on the sheet, so
                    // no other chart on that sheet can be queried.
                    switch (fieldName.ToLower()) {
                        case "chartarea":
                            // ca is fetched before proName is examined. On a sheet without charts
                            // this line fails for every chartarea key, and the catch returns empty
                            // strings.
                            var ca = ws.Charts[0].ChartArea;
                            switch (proName.ToLower()) {
                                case "forecolor":
                                    // The fill colour is read only when the chart area reports an
                                    // interior. Otherwise the Chinese word 无 ("none") is returned,
                                    // a marker the border, shadow and soft-edge cases also use.
                                    if (ca.HasInterior) {
                                        var cr = ca.Fill.ForeColor;
                                        s = cr.ToString();
                                    }
                                    else {
                                        s = "无";
                                    }

                                    sRemarks = "图表填充色";
                                    break;
                                case "border":
                                    if (ca.HasLineProperties) {
                                        // Colour, transparency and pattern are appended with no
                                        // separator between them, so the result is the colour text
                                        // followed directly by the two other values.
                                        var cr = ca.Border.Color;
                                        s = cr.ToString();
                                        s += ca.Border.Transparency;
                                        s += ca.Border.Pattern;
                                    }
                                    else {
                                        s = "无";
                                    }

                                    sRemarks = "图表边框";
                                    break;
                                case "shadow":
                                    // The inner, outer and perspective shadow types are tested in
                                    // that order, and each non-default one overwrites s, so only
                                    // the last one set survives. If all three are default, s stays
                                    // empty and the result begins with the comma added below.
                                    if (ca.HasShadow) {
                                        if (ca.Shadow.ShadowInnerType != default(XLSXChartShadowInnerType)) {
                                            s = ca.Shadow.ShadowInnerType.ToString();
                                        }

                                        if (ca.Shadow.ShadowOuterType != default(XLSXChartShadowOuterType)) {
                                            s = ca.Shadow.ShadowOuterType.ToString();
                                        }

                                        if (ca.Shadow.ShadowPrespectiveType != default(XLSXChartPrespectiveType)) {
                                            s = ca.Shadow.ShadowPrespectiveType.ToString();

                                        }
                                        // After the type come six values, each preceded by a
                                        // comma: colour, transparency, size, blur, distance and
                                        // angle. That gives seven comma-separated fields in all,
                                        // with the type first.
                                        s += ",";
                                        s += ca.Shadow.Color;
                                        s += ",";
                                        s += ca.Shadow.Transparency;
                                        s += ",";
                                        s += ca.Shadow.Size;
                                        s += ",";
                                        s += ca.Shadow.Blur;
                                        s += ",";
                                        s += ca.Shadow.Distance;
                                        s += ",";
                                        s += ca.Shadow.Angle;
                                    }
                                    else {
                                        s = "无";
                                    }

                                    sRemarks = "图表阴影";
                                    break;
                                case "softedge":
                                    // The soft edge is read from the Shadow object and, like the
                                    // shadow case, only when HasShadow is true; otherwise the
                                    // result is 无.
                                    if (ca.HasShadow) {
                                        s = ca.Shadow.SoftEdge.ToString();
                                    }
                                    else {
                                        s = "无";
                                    }

                                    sRemarks = "柔化边缘";
                                    break;
                                case "size":
                                    // Width and height are joined by a comma, so a width of 480
                                    // and a height of 288 give "480,288".
                                    s = ca.Width.ToString();
                                    s += "," + ca.Height;
                                    sRemarks = "大小";
                                    break;
                                case "property":
                                    // Two booleans, auto-size then auto-position, returned as text
                                    // such as "True,False".
                                    s = ca.IsAutoSize.ToString();
                                    s += "," + ca.IsAutoPosition.ToString();
                                    sRemarks = "属性";
                                    break;
                            }
                            break;
                        case "charttitle":
                            switch (proName.ToLower()) {
                                case "fontname":
                                    // Title font queries read ChartTitleArea of the first chart.
                                    // Each property goes through ToString, so the boolean flags
                                    // come back as "True" or "False".
                                    s = ws.Charts[0].ChartTitleArea.FontName.ToString();
                                    sRemarks = "字体名称";
                                    break;
                                case "fontsize":
                                    s = ws.Charts[0].ChartTitleArea.Size.ToString();
                                    sRemarks = "字体大小";
                                    break;
                                case "fontitalic":
                                    s = ws.Charts[0].ChartTitleArea.IsItalic.ToString();
                                    sRemarks = "字体斜体";
                                    break;
                                case "fontbold":
                                    s = ws.Charts[0].ChartTitleArea.IsBold.ToString();
                                    sRemarks = "字体加粗";
                                    break;
                                case "fontstrikethrough":
                                    s = ws.Charts[0].ChartTitleArea.IsStrikethrough.ToString();
                                    sRemarks = "字体删除线";
                                    break;
                                case "fontstrikethroughtype":
                                    s = ws.Charts[0].ChartTitleArea.StrikethroughType.ToString();
                                    sRemarks = "字体删除线类型";
                                    break;
                                case "fontsubscript":
                                    s = ws.Charts[0].ChartTitleArea.IsSubscript.ToString();
                                    sRemarks = "字体下标";
                                    break;
                                case "fontsuperscript":
                                    s = ws.Charts[0].ChartTitleArea.IsSuperscript.ToString();
                                    sRemarks = "字体上标";
                                    break;
                                case "fontunderline":
                                    var ct = ws.Charts[0].ChartTitleArea.Underline;
                                    s = ct.ToString();
                                    sRemarks = "字体下划线";
                                    break;
                                case "textrotationangle":
                                    int iAngle = ws.Charts[0].ChartTitleArea.TextRotationAngle;
                                    s = iAngle.ToString();
                                    sRemarks = "文本旋转角度";
                                    break;
                            }
                            break;
                        case "legend":
                            switch (proName.ToLower()) {
                                case "display":
                                    // This case answers with the Chinese 是 or 否 rather than the
                                    // True/False text used elsewhere, so callers comparing values
                                    // must expect both forms.
                                    s = ws.Charts[0].HasLegend ? "是" : "否";
                                    sRemarks = "是否显示图例";
                                    break;
                                case "position":
                                    LegendPositionType lpt = ws.Charts[0].Legend.Position;
                                    s = lpt.ToString();
                                    sRemarks = "图例位置";
                                    break;
                                case "includeinlayout":
                                    s = ws.Charts[0].Legend.IncludeInLayout.ToString();
                                    sRemarks = "显示图例，但不与图表重叠";
                                    break;
                            }
                            break;
                        case "datalabel":
                            switch (proName.ToLower()) {
                                case "display":
                                    StringBuilder ss = new StringBuilder();
                                    // Produces one entry per series, in series order, read from
                                    // each series' default data point only. For example, three
                                    // series where the first two show values give
                                    // "True,True,False" once the trailing comma is handled.
                                    foreach (var serie in ws.Charts[0].Series) {
                                        // Each series object is cast to ChartSerie. If the cast
                                        // failed, the outer catch would leave both outputs empty,
                                        // because nothing is assigned to s until the loop ends.
                                        ChartSerie cs = (ChartSerie)serie;
                                        ss.AppendFormat("{0},", cs.DataPoints.DefaultDataPoint.DataLabels.HasValue.ToString());
                                    }
                                    // The builder holds a comma after every entry, including the
                                    // last. The text passes through Utils.DelLastComma before it
                                    // is returned.
                                    s = Utils.DelLastComma(ss.ToString());
                                    sRemarks = "是否显示数据标签";
                                    break;
                                case "position":

                                    StringBuilder sText = new StringBuilder();
                                    foreach (var serie in ws.Charts[0].Series) {
                                        ChartSerie cs = (ChartSerie)serie;
                                        // The same per-series walk as the display case, collecting
                                        // the data label position enum names instead.
                                        sText.AppendFormat("{0},", cs.DataPoints.DefaultDataPoint.DataLabels.Position.ToString());
                                    }
                                    s = Utils.DelLastComma(sText.ToString());
                                    sRemarks = "数据标签位置";
                                    break;
                            }
                            break;
                        // Any other fieldName, including an empty one, falls back to whole-chart
                        // properties chosen by proName.
                        default:
                            switch (proName.ToLower()) {
                                case "name":
                                    s = ws.Charts[0].Name.ToString();
                                    sRemarks = "图表名称";
                                    break;
                                case "type":
                                    s = ws.Charts[0].ChartType.ToString();
                                    sRemarks = "图表类型";
                                    break;
                                case "title":
                                    s = ws.Charts[0].ChartTitle.ToString();
                                    sRemarks = "图表标题";
                                    break;
                                case "datalabel":
                                    // Each series contributes "[HasValue,HasPercentage,Position]",
                                    // with nothing between the groups. Two series therefore give
                                    // two bracketed triples back to back, such as
                                    // "[True,False,…][False,True,…]".
                                    StringBuilder sDataLabel = new StringBuilder();
                                    foreach (var serie in ws.Charts[0].Series) {
                                        ChartSerie cs = (ChartSerie)serie;
                                        sDataLabel.Append("[");
                                        sDataLabel.Append(cs.DataPoints.DefaultDataPoint.DataLabels.HasValue);
                                        sDataLabel.Append(",");
                                        sDataLabel.Append(cs.DataPoints.DefaultDataPoint.DataLabels.HasPercentage);
                                        sDataLabel.Append(",");
                                        sDataLabel.Append(cs.DataPoints.DefaultDataPoint.DataLabels.Position);
                                        sDataLabel.Append("]");
                                    }
                                    s = sDataLabel.ToString();
                                    sRemarks = "数据标签";
                                    break;
                            }

                            break;
                    }

                }
            } catch {
            }

            remarks = sRemarks;
            return s;
        }

        /// <summary>
        /// 获取迷你图属性
        /// </summary>
        /// <param name="clsText"></param>
        /// <param name="fieldName"></param>
        /// <param name="proName"></param>
        /// <param name="remarks"></param>
        /// 
        public string GetSparklineGroupsPro(string clsText, string objText, string fieldName, string proName, out string remarks) {
            // Every answer here comes from ws.Charts[0]: with fieldName "charttitle" its title
            // font name, size or bold flag, and otherwise its chart type or title, chosen by
            // proName.
            string s = string.Empty;
            string sRemarks = string.Empty;

            // The whole lookup is inside the try, so a clsText without brackets, a sheet with no
            // chart, or any Spire error ends with empty strings.
            try {
                //find the exists
                bool bFound = false;
                string SheetName = clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1);
                var ws = Wbk.Worksheets[0];
                for (int i = 0; i < Wbk.Worksheets.Count; i++) {
                    ws = Wbk.Worksheets[i];
                    if (ws.Name.ToLower() == SheetName.ToLower()) {
                        bFound = true;
                        break;
                    }
                }


                if (bFound) {
                    string strCell = string.Empty;
                    // When objText holds brackets, the text inside them is taken as a cell
                    // address, for example "Range[B2:B9]" yields "B2:B9", and is looked up on the
                    // sheet.
                    if (objText != string.Empty && objText.ToLower().Contains("[") && objText.ToLower().Contains("[")) {
                        strCell = objText.Substring(objText.IndexOf('[') + 1, objText.LastIndexOf(']') - objText.IndexOf('[') - 1);
                        var r = ws.Range[strCell];
                    }

                    switch (fieldName.ToLower()) {
                        case "charttitle":
                            switch (proName.ToLower()) {
                                case "fontname":
                                    s = ws.Charts[0].ChartTitleArea.FontName.ToString();
                                    sRemarks = "字体名称";
                                    break;
                                case "fontsize":
                                    s = ws.Charts[0].ChartTitleArea.Size.ToString();
                                    sRemarks = "字体大小";
                                    break;
                                case "fontbold":
                                    s = ws.Charts[0].ChartTitleArea.IsBold.ToString();
                                    sRemarks = "字体加粗";
                                    break;
                            }
                            break;
                        default:
                            switch (proName.ToLower()) {
                                case "type":
                                    s = ws.Charts[0].ChartType.ToString();
                                    sRemarks = "图表类型";
                                    break;
                                case "title":
                                    s = ws.Charts[0].ChartTitle.ToString();
                                    sRemarks = "图表标题";
                                    break;
                            }
                            break;
                    }

                }

            } catch { }


            remarks = sRemarks;
            return s;
        }

        /// <summary>
        /// 获取SmartArt属性
        /// </summary>
        /// <param name="clsText"></param>
        /// <param name="fieldName"></param>
        /// <param name="proName"></param>
        /// <param name="remarks"></param>
        public string GetSmartArtPro(string clsText, string objText, string fieldName, string proName, out string remarks) {
            // Reports only whether the named sheet exists. A case-insensitive name match gives
            // "True" with the remarks 存在性 ("existence"); no match gives two empty strings.
            // objText, fieldName and proName are not read. The bracket parse is not inside a try,
            // so a clsText without brackets throws to the caller.
            string s = string.Empty;
            string sRemarks = string.Empty;

            //find the exists
            bool bFound = false;
            string SheetName = clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1);
            var ws = Wbk.Worksheets[0];
            for (int i = 0; i < Wbk.Worksheets.Count; i++) {
                // The loop compares names directly without assigning ws. The first match sets both
                // outputs and stops the search.
                if (Wbk.Worksheets[i].Name.ToLower() == SheetName.ToLower()) {
                    bFound = true;
                    s = bFound.ToString();
                    sRemarks = "存在性";
                    break;
                }
            }



            remarks = sRemarks;
            return s;
        }

        /// <summary>
        /// 获取工作表属性
        /// </summary>
        /// <param name="clsText"></param>
        /// <param name="fieldName"></param>
        /// <param name="proName"></param>
        /// <param name="remarks"></param>
        public string GetSheetPro(string clsText, string objText, string fieldName, string proName, out string remarks) {
            // No try block guards this method. A missing bracket in clsText, a bad cell address,
            // or a Spire failure in any case reaches the caller instead of producing empty strings
            // as the chart query does.
            string s = string.Empty;
            string sRemarks = string.Empty;

            //find the exists
            bool bFound = false;
            // Same bracket extraction and case-insensitive sheet search as the other queries. Here
            // they run unprotected, so a clsText without brackets throws
            // ArgumentOutOfRangeException to the caller.
            string SheetName = clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1);
            var ws = Wbk.Worksheets[0];
            for (int i = 0; i < Wbk.Worksheets.Count; i++) {
                ws = Wbk.Worksheets[i];
                if (ws.Name.ToLower() == SheetName.ToLower()) {
                    bFound = true;
                    break;
                }
            }


            if (bFound) {
                string strCell = string.Empty;
                // r stays null when objText has no bracketed address, which sends the query to the
                // sheet-level switch at the end. For example, "Range[A1:C3]" gives strCell "A1:C3"
                // and a nine-cell range. objText must not be null: a null passes the empty-string
                // test and ToLower then throws.
                CellRange r = null;
                if (objText != string.Empty && objText.ToLower().Contains("[") && objText.ToLower().Contains("[")) {
                    strCell = objText.Substring(objText.IndexOf('[') + 1, objText.LastIndexOf(']') - objText.IndexOf('[') - 1);
                    // ws.Range accepts A1-style text. strCell is also kept because the
                    // conditional-format cases compare it with each format group's Address.
                    r = ws.Range[strCell];
                }

                if (r != null) {
                    // fieldName picks the aspect (font, border, fill, formula, conditionalformats
                    // or sparklinegroups). Any other value falls to per-range properties chosen by
                    // proName.
                    switch (fieldName.ToLower()) {

                        case "font":
                            switch (proName.ToLower()) {
                                case "name":
                                    // Font queries read r.Style.Font once for the whole range,
                                    // rather than walking each cell as the fill and text cases do.
                                    s = r.Style.Font.FontName.ToString();
                                    sRemarks = "字体名称";
                                    break;
                                case "size":
                                    s = r.Style.Font.Size.ToString();
                                    sRemarks = "字体大小";
                                    break;
                                case "bold":
                                    s = r.Style.Font.IsBold.ToString();
                                    sRemarks = "是否加粗";
                                    break;
                                case "underline":
                                    var vau = r.Style.Font.Underline;
                                    s = vau.ToString();
                                    sRemarks = "下划线";
                                    break;
                                case "italic":
                                    s = r.Style.Font.IsItalic.ToString();
                                    sRemarks = "是否斜体";
                                    break;
                                case "strikethrough":
                                    s = r.Style.Font.IsStrikethrough.ToString();
                                    sRemarks = "是否删除线";
                                    break;
                                case "strikethroughtype":
                                    s = r.Style.Font.StrikethroughType.ToString();
                                    sRemarks = "是否删除线";
                                    break;
                                case "subscript":
                                    s = r.Style.Font.IsSubscript.ToString();
                                    sRemarks = "下标";
                                    break;
                                case "superscript":
                                    s = r.Style.Font.IsSuperscript.ToString();
                                    sRemarks = "上标";
                                    break;
                                case "color":
                                    // The colour text follows System.Drawing's Color.ToString
                                    // format, like the tab colour in the page-setup query.
                                    Color ct = r.Style.Font.Color;
                                    s = ct.ToString();
                                    sRemarks = "RGB颜色";
                                    break;
                            }
                            break;
                        case "border":
                            switch (proName.ToLower()) {
                                case "linestyle":
                                    // The line styles of the four outer edges are joined with
                                    // spaces in top, right, bottom, left order, giving four enum
                                    // names separated by single spaces.
                                    s = r.Borders[BordersLineType.EdgeTop].LineStyle.ToString();
                                    s += " " + r.Borders[BordersLineType.EdgeRight].LineStyle.ToString();
                                    s += " " + r.Borders[BordersLineType.EdgeBottom].LineStyle.ToString();
                                    s += " " + r.Borders[BordersLineType.EdgeLeft].LineStyle.ToString();
                                    sRemarks = "边框线型";
                                    break;
                                case "color":
                                    // r.Borders.Color reads one colour from the border collection
                                    // as a whole rather than one per edge.
                                    Color ct = r.Borders.Color;
                                    s = ct.ToString();
                                    sRemarks = "边框颜色";
                                    break;
                                case "showdiagonalline":
                                    // The diagonal-line flag is read through the top-edge entry of
                                    // the border collection.
                                    s = r.Borders[BordersLineType.EdgeTop].ShowDiagonalLine.ToString();
                                    sRemarks = "是否显示对角线";
                                    break;
                            }
                            break;
                        case "fill":
                            switch (proName.ToLower()) {
                                case "color":
                                    // Cells are visited row by row from the range's top-left cell,
                                    // so A1:B2 is read as A1, B1, A2, B2, and each slot of vaers
                                    // receives one cell's Style.Color text. The index stays in
                                    // bounds because r.Count equals the Rows.Length by
                                    // Columns.Length rectangle the loops cover.
                                    int iRow = r.Row;
                                    int iColumn = r.Column;
                                    int iRows = r.Rows.Length;
                                    int iCols = r.Columns.Length;
                                    var vaers = new string[r.Count];
                                    int i = 0;
                                    for (int rr = iRow; rr < iRow + iRows; rr++) {
                                        for (int cc = iColumn; cc < iColumn + iCols; cc++) {
                                            vaers[i++] = ws.Range[rr, cc].Style.Color.ToString();
                                        }
                                    }

                                    // A single cell returns its own fill color; ranges of two or
                                    // more cells return joined colors.
                                    if (vaers.Length > 1) {
                                        s = string.Join(",", vaers);
                                    }
                                    else {
                                        s = vaers[0];
                                    }
                                    sRemarks = "填充色";
                                    break;
                                case "fillpattern":
                                    int fpRow = r.Row;
                                    int fpColumn = r.Column;
                                    int fpRows = r.Rows.Length;
                                    int fpCols = r.Columns.Length;
                                    // The same row-major walk as the colour case, but the result
                                    // is always joined. A single cell still returns just its own
                                    // value, because string.Join of one item adds no comma.
                                    var vafia = new string[r.Count];
                                    int fr = 0;
                                    for (int rr = fpRow; rr < fpRow + fpRows; rr++) {
                                        for (int cc = fpColumn; cc < fpColumn + fpCols; cc++) {
                                            vafia[fr++] = ws.Range[rr, cc].Style.FillPattern.ToString();
                                        }
                                    }

                                    s = string.Join(",", vafia);
                                    sRemarks = "填充图案样式";
                                    break;
                                case "patterncolor":
                                    int pcRow = r.Row;
                                    int pcColumn = r.Column;
                                    int pcRows = r.Rows.Length;
                                    int pcCols = r.Columns.Length;
                                    // The same walk again, collecting each cell's Interior.Color
                                    // text in the same row-by-row order.
                                    var pc_color = new string[r.Count];
                                    int ff = 0;
                                    for (int rr = pcRow; rr < pcRow + pcRows; rr++) {
                                        for (int cc = pcColumn; cc < pcColumn + pcCols; cc++) {
                                            pc_color[ff++] = ws.Range[rr, cc].Style.Interior.Color.ToString();
                                        }
                                    }

                                    s = string.Join(",", pc_color);
                                    sRemarks = "填充图案颜色";
                                    break;
                            }
                            break;

                        case "formula":
                            // Walks the range row by row like the fill cases, pairing each cell's
                            // displayed text with whether its formula contains proName. Here
                            // proName is a search fragment, not a property name.
                            int fRow = r.Row;
                            int fColumn = r.Column;
                            int fRows = r.Rows.Length;
                            int fCols = r.Columns.Length;
                            string[] fs = new string[r.Count];
                            // iMax advances after every cell, so each slot matches one cell. A
                            // cell without a formula is marked ":false".
                            int iMax = 0;

                            for (int rr = fRow; rr < fRow + fRows; rr++) {
                                for (int cc = fColumn; cc < fColumn + fCols; cc++) {
                                    fs[iMax] = ws.Range[rr, cc].DisplayedText.ToString();
                                    if (ws.Range[rr, cc].Formula != null) {
                                        // Matching is a case-insensitive substring test. For
                                        // example, with proName "sum", a cell showing 15 with
                                        // formula "=SUM(A1:A5)" gives "15:true", while a cell
                                        // showing 7 whose formula lacks "sum" gives "7:false".
                                        if (ws.Range[rr, cc].Formula.ToString().ToLower().Contains(proName.ToLower())) {
                                            fs[iMax] += ":true";
                                        }
                                        else {
                                            fs[iMax] += ":false";
                                        }
                                    }
                                    else {
                                        fs[iMax] += ":false";
                                    }

                                    iMax ++;
                                }
                            }
                            // For a two-cell range the joined result looks like "15:true,7:false".
                            // A single cell returns its one entry without joining.
                            if (fs.Length > 1) {
                                s = string.Join(",", fs);
                            }
                            else {
                                s = fs[0];
                            }

                            sRemarks = "公式";
                            break;

                        case "conditionalformats":

                            // proName names the rule type. Five cases (cellvalue, formula,
                            // containstext, containsblanks, notcontainsblanks) search the sheet's
                            // format groups by address. topbottom and average read the range's own
                            // formats. The remaining cases set only a description and return an
                            // empty value.
                            switch (proName.ToLower()) {
                                case "cellvalue":

                                    // A group matches only when its Address text equals strCell
                                    // exactly as the caller wrote it. If several groups match,
                                    // each later one restarts s with its own address, so the last
                                    // one wins. With no match, s stays empty while the remarks are
                                    // still set.
                                    for (int i = 0; i < ws.ConditionalFormats.Count; i++) {
                                        XlsConditionalFormats conditional = ws.ConditionalFormats[i];
                                        if (conditional.Address == strCell) {
                                            s = conditional.Address.ToString();
                                            // Within the matched group, every CellValue rule
                                            // appends six labelled lines after the address:
                                            // operator (操作), first formula (公式), bold, italic,
                                            // font colour and fill colour.
                                            foreach (XlsConditionalFormat condition in conditional) {
                                                if (condition.FormatType == ConditionalFormatType.CellValue) {
                                                    s += System.Environment.NewLine + "操作：" + condition.Operator.ToString();
                                                    s += System.Environment.NewLine + "公式：" + condition.FirstFormula.ToString();
                                                    s += System.Environment.NewLine + "粗体：" + condition.IsBold.ToString();
                                                    s += System.Environment.NewLine + "斜体：" + condition.IsItalic.ToString();
                                                    s += System.Environment.NewLine + "字体颜色：" + condition.FontColor.ToString();
                                                    s += System.Environment.NewLine + "填充颜色：" + condition.BackColor.ToString();
                                                }
                                            }
                                        }

                                    }
                                    sRemarks = "条件格式：单元格值";
                                    break;
                                case "formula":
                                    for (int i = 0; i < ws.ConditionalFormats.Count; i++) {
                                        XlsConditionalFormats conditional = ws.ConditionalFormats[i];
                                        if (conditional.Address == strCell) {
                                            s = conditional.Address.ToString();
                                            foreach (XlsConditionalFormat condition in conditional) {
                                                // Formula rules add only the formula text and the
                                                // back colour, one per line and without labels.
                                                if (condition.FormatType == ConditionalFormatType.Formula) {
                                                    s += System.Environment.NewLine + condition.FirstFormula.ToString();
                                                    s += System.Environment.NewLine + condition.BackColor.ToString();
                                                }
                                            }
                                        }

                                    }
                                    sRemarks = "条件格式：公式";
                                    break;
                                case "databar":
                                    sRemarks = "条件格式：数据条";
                                    break;
                                case "iconset":
                                    sRemarks = "条件格式：图标集";
                                    break;
                                case "colorscale":
                                    sRemarks = "条件格式：色阶";
                                    break;
                                case "beginswith":
                                    sRemarks = "条件格式：以作为开头";
                                    break;
                                case "endswith":
                                    sRemarks = "条件格式：以作为结尾";
                                    break;
                                case "containstext":
                                    for (int i = 0; i < ws.ConditionalFormats.Count; i++) {
                                        XlsConditionalFormats conditional = ws.ConditionalFormats[i];
                                        if (conditional.Address == strCell) {
                                            s = conditional.Address.ToString();
                                            foreach (XlsConditionalFormat condition in conditional) {
                                                // Same labelled six-line output as the cell-value
                                                // case, applied to ContainsText rules in the matched
                                                // group.
                                                if (condition.FormatType == ConditionalFormatType.ContainsText) {
                                                    s += System.Environment.NewLine + "操作：" + condition.Operator.ToString();
                                                    s += System.Environment.NewLine + "公式：" + condition.FirstFormula.ToString();
                                                    s += System.Environment.NewLine + "粗体：" + condition.IsBold.ToString();
                                                    s += System.Environment.NewLine + "斜体：" + condition.IsItalic.ToString();
                                                    s += System.Environment.NewLine + "字体颜色：" + condition.FontColor.ToString();
                                                    s += System.Environment.NewLine + "填充颜色：" + condition.BackColor.ToString();
                                                }
                                            }
                                        }

                                    }

                                    sRemarks = "条件格式：包含文本";
                                    break;
                                case "notcontainstext":
                                    sRemarks = "条件格式：以作为开头";
                                    break;
                                case "topbottom":
                                    // Reads r.ConditionalFormats, the range's own collection,
                                    // instead of matching group addresses against strCell. Each
                                    // TopBottom rule appends its type and rank with no separator,
                                    // so rank 10 follows the type name directly. Then come the
                                    // labelled background and font colours and a closing line
                                    // break.
                                    s = string.Empty;
                                    for (int conformat = 0; conformat < r.ConditionalFormats.Count; conformat++) {
                                        if (r.ConditionalFormats[conformat].FormatType == ConditionalFormatType.TopBottom) {
                                            s += r.ConditionalFormats[conformat].TopBottom.Type.ToString();
                                            s += r.ConditionalFormats[conformat].TopBottom.Rank.ToString();
                                            s += System.Environment.NewLine + "背景颜色：" + r.ConditionalFormats[conformat].BackColor.ToString();
                                            s += System.Environment.NewLine + "字体颜色：" + r.ConditionalFormats[conformat].FontColor.ToString();
                                            s = s + System.Environment.NewLine;
                                        }
                                    }

                                    sRemarks = "前n项或后n项";
                                    break;
                                case "average":
                                    s = string.Empty;
                                    for (int conformat = 0; conformat < r.ConditionalFormats.Count; conformat++) {
                                        if (r.ConditionalFormats[conformat].FormatType == ConditionalFormatType.Average) {
                                            // Average rules are reported through their Average
                                            // settings, followed by the same color lines as the
                                            // top/bottom case.
                                            s += r.ConditionalFormats[conformat].Average.Type.ToString();
                                            s += System.Environment.NewLine + "背景颜色：" + r.ConditionalFormats[conformat].BackColor.ToString();
                                            s += System.Environment.NewLine + "字体颜色：" + r.ConditionalFormats[conformat].FontColor.ToString();
                                            s = s + System.Environment.NewLine;
                                        }
                                    }

                                    sRemarks = "条件格式：平均值";
                                    break;
                                case "containsblanks":
                                    // The same address-matched search as the cell-value case,
                                    // adding unlabelled operator, formula and back-colour lines
                                    // for each matching rule.
                                    for (int i = 0; i < ws.ConditionalFormats.Count; i++) {
                                        XlsConditionalFormats conditional = ws.ConditionalFormats[i];
                                        if (conditional.Address == strCell) {
                                            s = conditional.Address.ToString();
                                            foreach (XlsConditionalFormat condition in conditional) {
                                                // The blanks query matches rules of type
                                                // ContainsBlanks, and the non-blanks query below
                                                // matches NotContainsBlanks.
                                                if (condition.FormatType == ConditionalFormatType.ContainsBlanks) {
                                                    s += System.Environment.NewLine + condition.Operator.ToString();
                                                    s += System.Environment.NewLine + condition.FirstFormula.ToString();
                                                    s += System.Environment.NewLine + condition.BackColor.ToString();
                                                }
                                            }
                                        }

                                    }

                                    sRemarks = "条件格式：包含空格";
                                    break;
                                case "containserrors":
                                    sRemarks = "条件格式：包含错误";
                                    break;
                                case "duplicatevalues":
                                    sRemarks = "条件格式：重复值";
                                    break;
                                case "notcontainsblanks":
                                    for (int i = 0; i < ws.ConditionalFormats.Count; i++) {
                                        XlsConditionalFormats conditional = ws.ConditionalFormats[i];
                                        if (conditional.Address == strCell) {
                                            s = conditional.Address.ToString();
                                            foreach (XlsConditionalFormat condition in conditional) {
                                                if (condition.FormatType == ConditionalFormatType.NotContainsBlanks) {
                                                    s += System.Environment.NewLine + condition.Operator.ToString();
                                                    s += System.Environment.NewLine + condition.FirstFormula.ToString();
                                                    s += System.Environment.NewLine + condition.BackColor.ToString();
                                                }
                                            }
                                        }

                                    }

                                    sRemarks = "条件格式：不包含空格";
                                    break;
                                case "notcontainserrors":
                                    sRemarks = "条件格式：不包含错误";
                                    break;
                                case "timeperiod":
                                    sRemarks = "条件格式：时间段";
                                    break;
                                case "uniquevalues":
                                    sRemarks = "条件格式：唯一值";
                                    break;

                            }
                            break;
                        case "sparklinegroups":
                            // Visits every sparkline group on the sheet. For proName "type" each
                            // group overwrites s, so the last group's type is returned; a sheet
                            // with no groups returns two empty strings. A bracketed objText is
                            // still needed to reach this branch.
                            foreach (var opg in ws.SparklineGroups) {
                                SparklineGroup sparklineGroup = (SparklineGroup)opg;
                                if (proName.ToLower() == "type") {
                                    s = sparklineGroup.SparklineType.ToString();
                                    sRemarks = "图表类型";
                                }
                            }
                            break;
                        default:
                            switch (proName.ToLower()) {
                                case "name":
                                    // Scans the workbook's named ranges and keeps the last one
                                    // whose target address text equals r's. Names with no range
                                    // target are skipped by the null check. When none match, s
                                    // stays "" while the remarks are set.
                                    foreach (INamedRange iNamedRange in Wbk.NameRanges) {
                                        if ((iNamedRange.RefersToRange != null) && (iNamedRange.RefersToRange.RangeAddressLocal == r.RangeAddressLocal)) {
                                            s = iNamedRange.Name.ToString();
                                        }
                                    }
                                    sRemarks = "区域名称";
                                    break;
                                    //导出内容
                                case "text":
                                    // The same row-major walk as the fill colour case, collecting
                                    // DisplayedText, the text the cell shows. Multi-cell results
                                    // are comma-joined, so a cell whose text contains a comma
                                    // reads like two cells.
                                    int rRow = r.Row;
                                    int rColumn = r.Column;
                                    int rRows = r.Rows.Length;
                                    int rCols = r.Columns.Length;
                                    string[] sarr = new string[r.Count];
                                    int i = 0;
                                    for (int rr = rRow; rr < rRow + rRows; rr++) {
                                        for (int cc = rColumn; cc < rColumn + rCols; cc++) {
                                            sarr[i++] = ws.Range[rr, cc].DisplayedText.ToString();
                                        }
                                    }

                                    if (sarr.Length > 1) {
                                        s = string.Join(",", sarr);
                                    }
                                    else if (r.DisplayedText != null) {
                                        s = r.DisplayedText.ToString();
                                    }
                                    sRemarks = "内容";
                                    break;
                                case "numberformat":
                                    if (r.NumberFormat != null) {
                                        s = r.NumberFormat.ToString();
                                    }
                                    sRemarks = "数字格式";
                                    break;
                                case "mergecells":
                                    // Returns the cell count of the merged area around r, so a 2
                                    // by 3 merge gives "6". A null MergeArea leaves s empty.
                                    if (r.MergeArea != null) {
                                        s = r.MergeArea.CellsCount.ToString();
                                    }
                                    sRemarks = "是否为合并单元格";
                                    break;
                                case "columnwidth":
                                    // Lists one width per column of the range with a comma after
                                    // each, then applies Utils.DelLastComma. r.Columns is indexed
                                    // from 0 here, while the cell loops above use sheet row and
                                    // column numbers.
                                    int cw = r.ColumnCount;
                                    for (int c = 0; c < cw; c++) {
                                        s += r.Columns[c].ColumnWidth.ToString() + ",";
                                    }
                                    s = Utils.DelLastComma(s);
                                    sRemarks = "列宽";
                                    break;
                                case "rowheight":
                                    // Row height is read once for the range as a whole, unlike
                                    // column widths, which are listed per column.
                                    s = r.RowHeight.ToString();
                                    sRemarks = "行高";
                                    break;
                                case "locked":
                                    s = r.Style.Locked.ToString();
                                    sRemarks = "是否保护";
                                    break;
                                case "style":
                                    if (r.Style.Name != null) {
                                        s = r.Style.Name.ToString();
                                    }
                                    sRemarks = "单元格样式";
                                    break;
                                case "wraptext":
                                    s = r.Style.WrapText.ToString();
                                    sRemarks = "自动换行";
                                    break;
                                case "shrinktofit":
                                    s = r.Style.ShrinkToFit.ToString();
                                    sRemarks = "缩小字体填充";
                                    break;
                                case "readingorder":
                                    s = r.Style.ReadingOrder.ToString();
                                    sRemarks = "文字方向";
                                    break;
                                case "rotation":
                                    s = r.Style.Rotation.ToString();
                                    sRemarks = "文字旋转角度";
                                    break;
                                case "horizontalalignment":
                                    // Alignment values come back as the Spire enum names,
                                    // converted with ToString.
                                    s = r.HorizontalAlignment.ToString();
                                    sRemarks = "水平对齐方式";
                                    break;
                                case "verticalalignment":
                                    s = r.VerticalAlignment.ToString();
                                    sRemarks = "垂直对齐方式";
                                    break;
                            }

                            break;
                    }
                }
                else {
                    // Reached when objText has no bracketed address. fieldName "tab" with proName
                    // "color" returns the tab colour text with no remarks. proName "exists"
                    // returns "True", because this branch runs only after the sheet was found; a
                    // missing sheet yields "" rather than "False".
                    switch (fieldName.ToLower()) {
                        case "tab":
                            switch (proName.ToLower()) {
                                //工作表标签
                                case "color":
                                    Color cr = ws.TabColor;
                                    s = cr.ToString();
                                    break;
                            }
                            break;
                        default:
                            switch (proName.ToLower()) {
                                case "exists":
                                    s = bFound.ToString();
                                    break;
                            }

                            break;
                    }
                }


            }
            remarks = sRemarks;
            return s;
        }

        /// <summary>
        /// 获取数据透视表属性
        /// </summary>
        /// <param name="clsText">透视表所在Sheet</param>
        /// <param name="objText">透视表序号</param>
        /// <param name="fieldName">透视表字段</param>
        /// <param name="proName">属性名</param>
        /// <param name="remarks">备注</param>
        public string GetPivotTablePro(string clsText, string objText, string fieldName, string proName, out string remarks) {
            string s = string.Empty;
            string sRemarks = string.Empty;

            //find the exists
            bool bFound = false;
            // Parsed before the try, so a clsText without brackets throws to the caller.
            // Everything after the sheet search is protected.
            string SheetName = clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1);
            var ws = Wbk.Worksheets[0];
            for (int i = 0; i < Wbk.Worksheets.Count; i++) {
                ws = Wbk.Worksheets[i];
                if (ws.Name.ToLower() == SheetName.ToLower()) {
                    bFound = true;
                    break;
                }
            }



            if (bFound) {
                // Inside the try below, any failure ends in the empty catch and returns empty
                // strings. That includes a non-numeric index, an index past the sheet's pivot
                // tables, an unknown field name, or a property requested from a pivot table or
                // field that was never resolved and is still null.
                int iPtID = 0;
                PivotTable pt = null;
                PivotField field = null;
                try {
                    if (objText != string.Empty && objText.ToLower().Contains("[") && objText.ToLower().Contains("]")) {
                        // objText carries a 1-based position. "PivotTable[2]" parses to 2 and
                        // selects ws.PivotTables[1], the second pivot table on the sheet.
                        iPtID = int.Parse(objText.Substring(objText.IndexOf('[') + 1, objText.LastIndexOf(']') - objText.IndexOf('[') - 1));
                        pt = (PivotTable)ws.PivotTables[iPtID - 1];
                    }
                    string strFieldName = string.Empty;
                    // A field is looked up by name only when fieldName contains "pivotfield" with
                    // brackets; for example, "PivotField[Region]" selects the field "Region". The
                    // lookup goes through pt, so objText must also carry an index.
                    if (fieldName != string.Empty && fieldName.ToLower().Contains("pivotfield") && fieldName.ToLower().Contains("[") && fieldName.ToLower().Contains("]")) {
                        strFieldName = fieldName.Substring(fieldName.IndexOf('[') + 1, fieldName.LastIndexOf(']') - fieldName.IndexOf('[') - 1);
                        field = (PivotField)pt.PivotFields[strFieldName];

                    }
                    // name and caption read the selected field. Every other key reads the pivot
                    // table itself and works without a field.
                    switch (proName.ToLower()) {
                        case "name":
                            s = field.Name.ToString();
                            sRemarks = "名称";
                            break;
                        case "caption":
                            s = field.Caption.ToString();
                            sRemarks = "标题";
                            break;
                        case "tablestyle":
                            s = pt.CustomTableStyleName.ToString();
                            sRemarks = "透视表样式";
                            break;
                        case "rowheader":
                            s = pt.ShowRowHeaderStyle.ToString();
                            sRemarks = "透视表是否显示行标题";
                            break;
                        case "colheader":
                            // The column-header query reads the ShowColHeaderStyle flag.
                            s = pt.ShowColHeaderStyle.ToString();
                            sRemarks = "透视表是否显示列标题";
                            break;
                        case "subtotal":
                            // Returns "Top" or "Bottom" according to where subtotals sit when they
                            // are shown, and "False" when they are not shown.
                            if (pt.ShowSubtotals) {
                                if (pt.AllSubTotalTop) {
                                    s = "Top";
                                }
                                else {
                                    s = "Bottom";
                                }

                            }
                            else {
                                s = pt.ShowSubtotals.ToString();
                            }
                            sRemarks = "透视表分类汇总";
                            break;
                        case "grand":
                            // The output reads like "行总计：True，列总计：False", with Chinese labels for
                            // the row and column grand totals and a full-width comma between them.
                            s = "行总计：" + pt.IsRowGrand.ToString();
                            s += "，列总计：" + pt.IsColumnGrand.ToString();
                            sRemarks = "透视表总计";
                            break;
                        case "columnfields":
                            List<string> lcols = new List<string>();
                            // Field names are joined by commas in collection order. A pivot table
                            // with no column fields gives "".
                            foreach (PivotField cf in pt.ColumnFields) {
                                lcols.Add(cf.Name.ToString());
                            }
                            s = string.Join(",", lcols.ToArray());
                            sRemarks = "透视表列标签";
                            break;
                        case "rowfields":
                            List<string> lrows = new List<string>();
                            foreach (PivotField cf in pt.RowFields) {
                                lrows.Add(cf.Name.ToString());
                            }
                            s = string.Join(",", lrows.ToArray());
                            sRemarks = "透视表行标签";
                            break;
                        case "datafields":
                            List<string> ldfs = new List<string>();
                            foreach (var df in pt.DataFields) {
                                ldfs.Add(df.Name.ToString());
                            }
                            s = string.Join(",", ldfs.ToArray());
                            sRemarks = "透视表值字段";
                            break;
                        case "datafieldssubtotal":
                            List<string> ldfssb = new List<string>();
                            foreach (var df in pt.DataFields) {
                                // Gives one summary-function enum name per data field, in the same
                                // order as the datafields query, so the two lists line up position
                                // by position.
                                ldfssb.Add(df.Subtotal.ToString());
                            }
                            s = string.Join(",", ldfssb.ToArray());
                            sRemarks = "透视表值字段汇总方式";
                            break;
                    }

                } catch {

                }
            }
            remarks = sRemarks;
            return s;
        }

        #endregion
    }
}
