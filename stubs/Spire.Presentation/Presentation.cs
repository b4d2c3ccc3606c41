// A small replacement of the Spire.Presentation API, written from the calls that
// MineVo.DBUtility/XSpirePpt.cs makes, with only those types and members. It reads .pptx
// files by handing on to DocumentFormat.OpenXml; binary .ppt files are out of its reach.
// This file: the presentation, its masters, layouts and slides, and the XML helpers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Presentation.Drawing;
using Spire.Presentation.Drawing.Animation;
using Spire.Presentation.Drawing.Transition;

namespace Spire.Presentation
{
    public enum FileFormat { Pptx2010 }

    public class Presentation
    {
        PresentationDocument doc;
        internal OpenXmlElement Root;

        public IList<ISlide> Slides { get; private set; } = new ISlide[0];
        public IList<IMasterSlide> Masters { get; private set; } = new IMasterSlide[0];
        public DocumentProperty DocumentProperty { get; private set; }

        /// <summary>Reads the whole file into memory, so the file is not held open.</summary>
        public void LoadFromFile(string file, FileFormat fileFormat)
        {
            // The fileFormat argument is ignored, and the bytes are always opened as an Open XML
            // package. Spire.Presentation, by contrast, reads the file in the format it is given.
            var d = PresentationDocument.Open(new MemoryStream(File.ReadAllBytes(file)), false);
            doc?.Dispose();
            doc = d;
            var part = doc.PresentationPart;
            Root = part.RootElement;
            var byPart = new Dictionary<OpenXmlPart, Slide>();
            var masters = new List<IMasterSlide>();
            foreach (var id in Root.Child("sldMasterIdLst")?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
            {
                var master = new Slide(this, part.GetPartById(id.Attr("id", Xml.R)), null);
                masters.Add(master);
                var layouts = new List<ILayout>();
                foreach (var lid in master.Root.Child("sldLayoutIdLst")?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
                {
                    var layout = new Slide(this, master.Part.GetPartById(lid.Attr("id", Xml.R)), master);
                    byPart[layout.Part] = layout;
                    layouts.Add(layout);
                }
                master.Layouts = layouts;
            }
            var slides = new List<ISlide>();
            foreach (var id in Root.Child("sldIdLst")?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
            {
                var slidePart = (SlidePart)part.GetPartById(id.Attr("id", Xml.R));
                byPart.TryGetValue(slidePart.SlideLayoutPart, out var layout);
                slides.Add(new Slide(this, slidePart, layout) { SlideID = uint.Parse(id.Attr("id", "")) });
            }
            Masters = masters;
            Slides = slides;
            var pp = doc.PackageProperties;
            var app = doc.ExtendedFilePropertiesPart?.RootElement;
            DocumentProperty = new DocumentProperty
            {
                Title = pp.Title ?? "", Subject = pp.Subject ?? "", Author = pp.Creator ?? "", Keywords = pp.Keywords ?? "",
                Category = pp.Category ?? "", Comments = pp.Description ?? "",
                Manager = app.Child("Manager")?.InnerText ?? "", Company = app.Child("Company")?.InnerText ?? "",
            };
        }

        OpenXmlElement ShowPr => doc?.PresentationPart.PresentationPropertiesPart?.RootElement.Child("showPr");

        /// <summary>"present" (by a speaker), "browse" (in a window) or "kiosk".</summary>
        public string ShowType => ShowPr?.ChildElements.Select(e => e.LocalName).FirstOrDefault(n => n == "browse" || n == "kiosk") ?? "present";
        public bool ShowLoop => Xml.Flag(ShowPr.Attr("loop"), false);
        public bool ShowNarration => Xml.Flag(ShowPr.Attr("showNarration"), false);
        public bool ShowAnimation => Xml.Flag(ShowPr.Attr("showAnimation"), true);

        // Header and footer items are visible where slides carry their placeholders.
        bool AnySlideHas(PlaceholderType type) => Slides.Any(s => s.Shapes.Any(sh => sh.Placeholder?.Type == type));
        public bool DateTimeVisible => AnySlideHas(PlaceholderType.DateAndTime);
        public bool SlideNumberVisible => AnySlideHas(PlaceholderType.SlideNumber);
        public bool FooterVisible => AnySlideHas(PlaceholderType.Footer);

        public SlideSize SlideSize => new SlideSize
        {
            Size = new SizeF(Xml.Emu(Root.Child("sldSz").Attr("cx")), Xml.Emu(Root.Child("sldSz").Attr("cy")))
        };

        /// <summary>
        /// Each entry here is only a section's name. In Spire.Presentation, the section list holds
        /// Section objects, each with its name and its slides.
        /// </summary>
        public SectionList SectionList => new SectionList(Root.Descendants().Where(e => e.LocalName == "section").Select(e => e.Attr("name")));
    }

    public class DocumentProperty
    {
        public string Title, Subject, Author, Manager, Company, Category, Keywords, Comments;
    }

    public class SlideSize
    {
        public SizeF Size;
    }

    /// <summary>The names of the presentation's sections.</summary>
    public class SectionList : List<string>
    {
        internal SectionList(IEnumerable<string> names) : base(names) { }
    }

    public interface ISlide
    {
        uint SlideID { get; }
        ILayout Layout { get; }
        IList<IShape> Shapes { get; }
        bool ShowMasterShape { get; }
        SlideBackground SlideBackground { get; }
        SlideShowTransition SlideShowTransition { get; }
        Timeline Timeline { get; }
        Comment[] Comments { get; }
        NotesSlide NotesSlide { get; }
    }

    public interface IMasterSlide
    {
        IList<ILayout> Layouts { get; }
        IList<IShape> Shapes { get; }
        SlideBackground SlideBackground { get; }
        Theme Theme { get; }
        Timeline Timeline { get; }
    }

    public interface ILayout
    {
        string Name { get; }
        /// <summary>Whether the layout shows the master's shapes (its background graphics).</summary>
        bool ShowMasterShapes { get; }
        ISlide[] GetDependingSlides();
    }

    /// <summary>
    /// A slide, a layout or a master: Parent is the layout of a slide and the master of a layout.
    /// </summary>
    internal class Slide : ISlide, IMasterSlide, ILayout
    {
        internal readonly Presentation Pres;
        internal readonly OpenXmlPart Part;
        internal readonly OpenXmlElement Root;
        internal readonly Slide Parent;
        IList<IShape> shapes;

        internal Slide(Presentation pres, OpenXmlPart part, Slide parent)
        {
            Pres = pres; Part = part; Root = part.RootElement; Parent = parent;
        }

        internal Slide Master => Parent == null ? this : Parent.Master;
        internal OpenXmlElement ThemeRoot => ((SlideMasterPart)Master.Part).ThemePart?.RootElement;
        internal OpenXmlElement ThemeElement(string name) => ThemeRoot.Child("themeElements").Child(name);

        public uint SlideID { get; internal set; }
        public string Name => Root.Child("cSld").Attr("name") ?? "";
        public ILayout Layout => Parent;
        public IList<ILayout> Layouts { get; internal set; } = new ILayout[0];
        public bool ShowMasterShape => Xml.Flag(Root.Attr("showMasterSp"), true);
        public bool ShowMasterShapes => ShowMasterShape;
        public Theme Theme => new Theme { Name = ThemeRoot.Attr("name") };

        public IList<IShape> Shapes => shapes ?? (shapes = Root.Child("cSld").Child("spTree").ChildElements
            .Select(e => e.LocalName == "AlternateContent" ? e.Child("Choice")?.FirstChild : e)
            .Select(e => (IShape)Shape.Create(this, e)).Where(s => s != null).ToList());

        /// <summary>This slide, layout or master if it sets a background, else the one it inherits it from.</summary>
        internal Slide BackgroundOwner => Root.Child("cSld").Child("bg") != null || Parent == null ? this : Parent.BackgroundOwner;
        public SlideBackground SlideBackground => new SlideBackground(this);
        public SlideShowTransition SlideShowTransition => new SlideShowTransition(Root.Own("transition"));
        public Timeline Timeline => new Timeline(Root.Own("timing"));

        public ISlide[] GetDependingSlides() => Pres.Slides.Where(s => ((Slide)s).Parent == this).ToArray();

        /// <summary>Comments of the older list form and of the newer threaded form.</summary>
        public Comment[] Comments => Part.Parts.Select(p => p.OpenXmlPart.RootElement).Where(r => r?.LocalName == "cmLst")
            .SelectMany(r => r.ChildElements).Where(c => c.LocalName == "cm")
            .Select(c => new Comment { Text = c.Child("text")?.InnerText ?? TextFrame.Join(c.Child("txBody")) }).ToArray();

        public NotesSlide NotesSlide
        {
            get
            {
                var notes = (Part as SlidePart)?.NotesSlidePart;
                if (notes == null) return null;
                var body = notes.RootElement.Descendants().FirstOrDefault(e => e.LocalName == "sp"
                    && e.Child("nvSpPr").Child("nvPr").Child("ph").Attr("type") == "body");
                return new NotesSlide { NotesTextFrame = body == null ? null : new TextFrame(this, null, body.Child("txBody")) };
            }
        }
    }

    public class SlideBackground
    {
        readonly Slide slide;
        internal SlideBackground(Slide slide) { this.slide = slide; }

        /// <summary>
        /// The slide's own background, else its layout's, else its master's; a picture is looked up
        /// among the parts of the one that sets it.
        /// </summary>
        public FillFormat Fill
        {
            get
            {
                var owner = slide.BackgroundOwner;
                var bg = owner.Root.Child("cSld").Child("bg");
                var bgRef = bg.Child("bgRef");
                if (bgRef == null)
                    return new FillFormat(FillFormat.Find(bg.Child("bgPr")), owner, null);
                int idx = int.Parse(bgRef.Attr("idx"));
                var style = idx > 1000 ? owner.ThemeStyle("bgFillStyleLst", idx - 1000) : owner.ThemeStyle("fillStyleLst", idx);
                return new FillFormat(style, owner, Colors.Resolve(bgRef.FirstChild, owner, null));
            }
        }
    }

    public class Theme
    {
        public string Name;
    }

    public class NotesSlide
    {
        public ITextFrameProperties NotesTextFrame;
    }

    public class Comment
    {
        public string Text;
    }

    /// <summary>Reads elements and attributes by local name, whatever their namespace.</summary>
    internal static class Xml
    {
        internal const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        internal static OpenXmlElement Child(this OpenXmlElement e, string name) =>
            e?.ChildElements.FirstOrDefault(c => c.LocalName == name);

        internal static string Attr(this OpenXmlElement e, string name, string ns = null) =>
            e?.GetAttributes().Where(a => a.LocalName == name && (ns == null || a.NamespaceUri == ns)).Select(a => a.Value).FirstOrDefault();

        /// <summary>A child, also when it stands in a markup-compatibility choice (or its fallback).</summary>
        internal static OpenXmlElement Own(this OpenXmlElement e, string name)
        {
            var own = e.Child(name);
            if (own != null) return own;
            var alt = e.ChildElements.FirstOrDefault(c => c.LocalName == "AlternateContent" && (c.Child("Choice").Child(name) ?? c.Child("Fallback").Child(name)) != null);
            return alt == null ? null : alt.Child("Choice").Child(name) ?? alt.Child("Fallback").Child(name);
        }

        internal static long Long(string v, long def = 0) => v == null ? def : long.Parse(v, CultureInfo.InvariantCulture);

        /// <summary>English metric units to points.</summary>
        internal static float Emu(string v, float def = 0) => v == null ? def : Long(v) / 12700f;

        internal static bool Flag(string v, bool def) => v == null ? def : v == "1" || v == "true" || v == "on";

        internal static OpenXmlElement ThemeStyle(this Slide slide, string list, int idx)
        {
            var items = slide.ThemeElement("fmtScheme").Child(list)?.ChildElements.ToList();
            return items != null && idx >= 1 && idx <= items.Count ? items[idx - 1] : null;
        }
    }
}
