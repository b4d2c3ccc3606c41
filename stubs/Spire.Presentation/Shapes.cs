// A small replacement of the Spire.Presentation API, written from the calls that
// MineVo.DBUtility/XSpirePpt.cs makes, over DocumentFormat.OpenXml.
// This file: shapes, pictures, tables, placeholders and click actions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;
using Spire.Presentation.Drawing;

namespace Spire.Presentation
{
    public interface IShape
    {
        uint Id { get; }
        string Name { get; }
        bool IsPlaceholder { get; }
        Placeholder Placeholder { get; }
        float Left { get; }
        float Top { get; }
        float Width { get; }
        float Height { get; }
        float Rotation { get; }
        ShapeFrame Frame { get; }
        FillFormat Fill { get; }
        LineFormat Line { get; }
        EffectDag EffectDag { get; }
        ClickHyperlink Click { get; }
    }

    public interface IAutoShape : IShape
    {
        ITextFrameProperties TextFrame { get; }
        /// <summary>The preset geometry ("rect", "ellipse"...) or "custom".</summary>
        string ShapeType { get; }
    }

    public interface IEmbedImage : IShape { }

    public interface ITable : IShape
    {
        /// <summary>Column widths in points.</summary>
        IList<float> ColumnsList { get; }
        IList<IList<Cell>> TableRows { get; }
    }

    /// <summary>
    /// One shape of a slide, layout or master (p:sp, p:pic, p:graphicFrame, p:cxnSp, p:grpSp).
    /// Sizes and positions are in points.
    /// </summary>
    public class Shape : IShape
    {
        internal readonly Slide Owner;
        internal readonly OpenXmlElement El;
        Shape inherited;
        bool inheritedSought;

        internal Shape(Slide owner, OpenXmlElement el) { Owner = owner; El = el; }

        internal static Shape Create(Slide owner, OpenXmlElement e)
        {
            switch (e?.LocalName)
            {
                case "sp": return new TextShape(owner, e);
                case "pic": return new SlidePicture(owner, e);
                case "graphicFrame":
                    return e.Descendants().Any(d => d.LocalName == "tbl") ? new TableShape(owner, e) : new Shape(owner, e);
                case "cxnSp":
                case "grpSp":
                    return new Shape(owner, e);
                default: return null;
            }
        }

        OpenXmlElement CNvPr => El.ChildElements.First(c => c.LocalName.StartsWith("nv")).Child("cNvPr");
        internal OpenXmlElement Ph => El.ChildElements.First(c => c.LocalName.StartsWith("nv")).Child("nvPr").Child("ph");
        internal OpenXmlElement SpPr => El.Child("spPr") ?? El.Child("grpSpPr");

        /// <summary>
        /// The placeholder this one takes what it leaves unset from: on the layout for a slide, on
        /// the master for a layout; matched by index, else by kind.
        /// </summary>
        internal Shape Inherited
        {
            get
            {
                if (!inheritedSought)
                {
                    inheritedSought = true;
                    if (Ph != null && Owner.Parent != null)
                    {
                        var candidates = Owner.Parent.Shapes.Cast<Shape>().Where(s => s.Ph != null).ToList();
                        var idx = Ph.Attr("idx");
                        inherited = (idx == null ? null : candidates.FirstOrDefault(s => s.Ph.Attr("idx") == idx))
                            ?? candidates.FirstOrDefault(s => Kind(s.Ph) == Kind(Ph));
                    }
                }
                return inherited;
            }
        }

        static string Kind(OpenXmlElement ph)
        {
            var t = ph.Attr("type");
            return t == "ctrTitle" ? "title" : t == null || t == "obj" || t == "subTitle" ? "body" : t;
        }

        /// <summary>This shape, then the placeholders it inherits from.</summary>
        internal IEnumerable<Shape> Chain
        {
            get { for (var s = this; s != null; s = s.Inherited) yield return s; }
        }

        OpenXmlElement Xfrm => Chain.Select(s => (s.SpPr ?? s.El).Child("xfrm")).FirstOrDefault(x => x != null);

        public uint Id => uint.Parse(CNvPr.Attr("id"));
        public string Name => CNvPr.Attr("name") ?? "";
        public bool IsPlaceholder => Ph != null;
        public Placeholder Placeholder => Ph == null ? null : new Placeholder { Type = Placeholder.Of(Ph.Attr("type")) };
        public float Left => Xml.Emu(Xfrm.Child("off").Attr("x"));
        public float Top => Xml.Emu(Xfrm.Child("off").Attr("y"));
        public float Width => Xml.Emu(Xfrm.Child("ext").Attr("cx"));
        public float Height => Xml.Emu(Xfrm.Child("ext").Attr("cy"));
        /// <summary>Degrees clockwise.</summary>
        public float Rotation => Xml.Long(Xfrm.Attr("rot")) / 60000f;
        public ShapeFrame Frame => new ShapeFrame { Rectangle = new RectangleF(Left, Top, Width, Height) };

        /// <summary>
        /// Its own fill, else its placeholder's (a picture then among the parts of that one's slide),
        /// else the theme fill its style refers to.
        /// </summary>
        public FillFormat Fill
        {
            get
            {
                var from = Chain.FirstOrDefault(s => FillFormat.Find(s.SpPr) != null);
                var own = FillFormat.Find(from?.SpPr);
                var fillRef = El.Child("style").Child("fillRef");
                if (own != null || fillRef == null)
                    return new FillFormat(own, from?.Owner ?? Owner, null);
                return new FillFormat(Owner.ThemeStyle("fillStyleLst", (int)Xml.Long(fillRef.Attr("idx"))), Owner, Colors.Resolve(fillRef.FirstChild, Owner, null));
            }
        }

        /// <summary>Its own outline, completed by the theme line its style refers to.</summary>
        public LineFormat Line
        {
            get
            {
                var lnRef = El.Child("style").Child("lnRef");
                return new LineFormat(SpPr.Child("ln"), lnRef == null ? null : Owner.ThemeStyle("lnStyleLst", (int)Xml.Long(lnRef.Attr("idx"))),
                    lnRef == null ? (Color?)null : Colors.Resolve(lnRef.FirstChild, Owner, null), Owner);
            }
        }

        public EffectDag EffectDag => new EffectDag(SpPr.Child("effectLst"), Owner);
        public ClickHyperlink Click => ClickHyperlink.From(CNvPr.Child("hlinkClick"), Owner);
    }

    /// <summary>A p:sp shape, which holds text.</summary>
    internal class TextShape : Shape, IAutoShape
    {
        internal TextShape(Slide owner, OpenXmlElement el) : base(owner, el) { }

        public ITextFrameProperties TextFrame => new TextFrame(Owner, this, El.Child("txBody"));

        public string ShapeType => Chain.Select(s => s.SpPr.Child("prstGeom").Attr("prst") ?? (s.SpPr.Child("custGeom") != null ? "custom" : null))
            .FirstOrDefault(g => g != null) ?? "rect";
    }

    public class SlidePicture : Shape, IEmbedImage
    {
        internal SlidePicture(Slide owner, OpenXmlElement el) : base(owner, el) { }

        public PictureFillFormat PictureFill => new PictureFillFormat(El.Child("blipFill"), Owner);
    }

    internal class TableShape : Shape, ITable
    {
        internal TableShape(Slide owner, OpenXmlElement el) : base(owner, el) { }

        OpenXmlElement Tbl => El.Descendants().First(d => d.LocalName == "tbl");

        public IList<float> ColumnsList => Tbl.Child("tblGrid").ChildElements.Select(c => Xml.Emu(c.Attr("w"))).ToList();

        public IList<IList<Cell>> TableRows => Tbl.ChildElements.Where(r => r.LocalName == "tr")
            .Select(r => (IList<Cell>)r.ChildElements.Where(c => c.LocalName == "tc").Select(c => new Cell(Owner, c)).ToList()).ToList();
    }

    public class Cell
    {
        readonly Slide owner;
        readonly OpenXmlElement tc;

        internal Cell(Slide owner, OpenXmlElement tc) { this.owner = owner; this.tc = tc; }

        public ITextFrameProperties TextFrame => new TextFrame(owner, null, tc.Child("txBody"));

        /// <summary>The colour the cell's own border line sets, or Color.Empty.</summary>
        Color Border(string line)
        {
            var fill = FillFormat.Find(tc.Child("tcPr").Child(line));
            return fill?.LocalName == "solidFill" ? Colors.Resolve(fill.FirstChild, owner, null) : Color.Empty;
        }

        public Color BorderTopDisplayColor => Border("lnT");
        public Color BorderRightDisplayColor => Border("lnR");
        public Color BorderBottomDisplayColor => Border("lnB");
        public Color BorderLeftDisplayColor => Border("lnL");
    }

    public class ShapeFrame
    {
        public RectangleF Rectangle;
        public float Width => Rectangle.Width;
        public float Height => Rectangle.Height;
    }

    public enum PlaceholderType
    {
        Title, Body, CenteredTitle, SubTitle, DateAndTime, SlideNumber, Footer, Header, Object,
        Chart, Table, ClipArt, Diagram, Media, SlideImage, Picture
    }

    public class Placeholder
    {
        static readonly string[] tokens =
        {
            "title", "body", "ctrTitle", "subTitle", "dt", "sldNum", "ftr", "hdr", "obj",
            "chart", "tbl", "clipArt", "dgm", "media", "sldImg", "pic"
        };

        public PlaceholderType Type;

        /// <summary>A placeholder without a type is an object placeholder.</summary>
        internal static PlaceholderType Of(string type)
        {
            int i = Array.IndexOf(tokens, type);
            return i < 0 ? PlaceholderType.Object : (PlaceholderType)i;
        }
    }

    public enum HyperlinkActionType
    {
        None, Hyperlink, HyperlinkSlide, FirstSlide, LastSlide, NextSlide, PreviousSlide, EndShow, LastViewedSlide, Other
    }

    /// <summary>What a click on a shape or a text run does.</summary>
    public class ClickHyperlink
    {
        public HyperlinkActionType ActionType;
        /// <summary>The action ("ppaction://...") or, for a web link, its address.</summary>
        public string Action;
        public ISlide TargetSlide;

        static readonly string[] jumps = { "firstslide", "lastslide", "nextslide", "previousslide", "endshow", "lastslideviewed" };

        internal static ClickHyperlink From(OpenXmlElement link, Slide owner)
        {
            if (link == null) return null;
            var action = link.Attr("action") ?? "";
            var rid = link.Attr("id", Xml.R) ?? "";
            var click = new ClickHyperlink { Action = action, ActionType = HyperlinkActionType.Other };
            const string jump = "ppaction://hlinkshowjump?jump=";
            if (action.StartsWith("ppaction://hlinksldjump"))
            {
                click.ActionType = HyperlinkActionType.HyperlinkSlide;
                var part = owner.Part.GetPartById(rid);
                click.TargetSlide = owner.Pres.Slides.FirstOrDefault(s => ((Slide)s).Part == part);
            }
            else if (action.StartsWith(jump) && Array.IndexOf(jumps, action.Substring(jump.Length)) >= 0)
            {
                click.ActionType = HyperlinkActionType.FirstSlide + Array.IndexOf(jumps, action.Substring(jump.Length));
            }
            else if (action == "")
            {
                var address = owner.Part.HyperlinkRelationships.FirstOrDefault(r => r.Id == rid)?.Uri.OriginalString;
                click.ActionType = address == null ? HyperlinkActionType.None : HyperlinkActionType.Hyperlink;
                click.Action = address ?? "";
            }
            return click;
        }
    }
}
