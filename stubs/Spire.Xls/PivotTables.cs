// Stand-in for Spire.Xls (see Workbook.cs): pivot tables, read from a sheet's pivot table parts and
// their caches through DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Spire.Xls.Core.Spreadsheet.PivotTables {
    public class PivotTable {
        static readonly XNamespace S = Workbook.S;
        readonly XElement def, style;
        readonly List<PivotField> fields;

        internal PivotTable(XElement def, XElement cache) {
            this.def = def;
            style = def.Element(S + "pivotTableStyleInfo");
            var names = cache.Element(S + "cacheFields").Elements(S + "cacheField").Select(f => (string)f.Attribute("name")).ToList();
            fields = def.Element(S + "pivotFields").Elements(S + "pivotField").Select((f, i) => new PivotField(names[i], f)).ToList();
            PivotFields = fields.ToDictionary(f => f.Name);
        }

        /// <summary>All fields of the source, by name.</summary>
        public Dictionary<string, PivotField> PivotFields { get; }
        public List<PivotField> RowFields => Axis("rowFields");
        public List<PivotField> ColumnFields => Axis("colFields");
        public List<PivotDataField> DataFields => def.Element(S + "dataFields")?.Elements(S + "dataField").Select(d => new PivotDataField(d, fields)).ToList()
            ?? new List<PivotDataField>();
        public string CustomTableStyleName => (string)style?.Attribute("name") ?? "";
        public bool ShowRowHeaderStyle => Flag(style, "showRowHeaders", false);
        public bool ShowColHeaderStyle => Flag(style, "showColHeaders", false);
        public bool IsRowGrand => Flag(def, "rowGrandTotals", true);
        public bool IsColumnGrand => Flag(def, "colGrandTotals", true);
        /// <summary>Subtotals are on when a row or column field shows them; Top when all of those put them at the top.</summary>
        public bool ShowSubtotals => RowFields.Concat(ColumnFields).Any(f => Flag(f.Xml, "defaultSubtotal", true));
        public bool AllSubTotalTop => RowFields.Concat(ColumnFields).All(f => Flag(f.Xml, "subtotalTop", true));

        // Field -2 on an axis stands for the values themselves and is left out.
        List<PivotField> Axis(string name) => def.Element(S + name)?.Elements(S + "field").Select(f => (int)f.Attribute("x"))
            .Where(x => x >= 0).Select(x => fields[x]).ToList() ?? new List<PivotField>();

        internal static bool Flag(XElement e, string name, bool none) {
            string v = (string)e?.Attribute(name);
            return v == null ? none : v == "1" || v == "true";
        }
    }

    /// <summary>A source field: Name as in the source, Caption as shown in the table.</summary>
    public class PivotField {
        internal readonly XElement Xml;

        internal PivotField(string name, XElement xml) {
            Name = name;
            Xml = xml;
        }

        public string Name { get; }
        public string Caption => (string)Xml.Attribute("name") ?? Name;
    }

    /// <summary>A value field: its caption ("Sum of ...") and how it sums up (Sum, Count, Average ...).</summary>
    public class PivotDataField {
        internal PivotDataField(XElement d, List<PivotField> fields) {
            Name = (string)d.Attribute("name") ?? fields[(int)d.Attribute("fld")].Name;
            string subtotal = (string)d.Attribute("subtotal") ?? "sum";
            Subtotal = char.ToUpper(subtotal[0]) + subtotal.Substring(1);
        }

        public string Name { get; }
        public string Subtotal { get; }
    }
}
