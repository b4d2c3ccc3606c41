/*
 * Builds a two-slide .pptx in a per-instance temp directory by feeding hand-written XML into parts
 * created with the Open XML SDK, then opens it with XSpirePpt and checks the strings and remarks
 * its query methods return. The parts are linked by relationship ids: the presentation points to
 * the master (rIdM), the master to the layout (rIdL), the layout back to the master and to one
 * image (rIdBg), and each slide to the layout. Several values are set only on the layout, master
 * or theme, so the assertions also test how the reader falls back from a slide to those parts.
 */
using System;
using System.IO;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using MineVo.DBUtility;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>
    /// Builds .pptx files with DocumentFormat.OpenXml and reads them through XSpirePpt the way the
    /// PowerPoint scorer (MainWindow.Results GetPpt) does.
    /// </summary>
    public class PowerPointTests : IDisposable
    {
        /// <summary>
        /// Declares the p, a and r prefixes used by every root element fed below.
        /// </summary>
        const string Ns = "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" " +
            "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
            "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";
        /// <summary>
        /// Appended only on slide 2, whose transition is wrapped in markup-compatibility
        /// AlternateContent with p14 attributes.
        /// </summary>
        const string Mc = " xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" " +
            "xmlns:p14=\"http://schemas.microsoft.com/office/powerpoint/2010/main\"";
        /// <summary>
        /// The non-visual and visual properties that every spTree needs for its root group, which
        /// takes id 1, so shapes use ids from 2.
        /// </summary>
        const string Group = "<p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own directory and its
        /// own answer.pptx.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ppt-" + Guid.NewGuid().ToString("N"));

        public PowerPointTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// The shape is a placeholder of the given type; passing an empty xfrm leaves position and
        /// size to the layout's placeholder of the same type.
        /// </summary>
        static string Placeholder(int id, string name, string type, string xfrm, string text) =>
            $"<p:sp><p:nvSpPr><p:cNvPr id=\"{id}\" name=\"{name}\"/><p:cNvSpPr/><p:nvPr><p:ph type=\"{type}\"/></p:nvPr></p:nvSpPr>" +
            $"<p:spPr>{xfrm}</p:spPr><p:txBody><a:bodyPr/><a:lstStyle/><a:p>{text}</a:p></p:txBody></p:sp>";

        /// <summary>
        /// Replaces the part's content with the UTF-8 bytes of xml, so each string must be a
        /// complete document with one root element.
        /// </summary>
        static void Feed(OpenXmlPart part, string xml) => part.FeedData(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

        /// <summary>
        /// Two slides on one "标题幻灯片" layout, whose background and title are filled with a picture.
        /// Slide 1: a bold Arial title that fades in. Slide 2: a red background, a 24 pt text box
        /// "Hello" with characters 3 pt apart and a push transition written for PowerPoint 2010.
        /// </summary>
        string MakePresentation()
        {
            var path = Path.Combine(dir, "answer.pptx");
            // Disposing the document at the end of the using writes the package, so the path is
            // returned only after the file is complete.
            using (var doc = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                doc.PackageProperties.Title = "期末汇报";
                var pres = doc.AddPresentationPart();
                var master = pres.AddNewPart<SlideMasterPart>("rIdM");
                var layout = master.AddNewPart<SlideLayoutPart>("rIdL");
                // The layout needs its own relationship back to the master, here under the same id
                // rIdM.
                layout.AddPart(master, "rIdM");
                // The image is attached to the layout, and both the layout background and the
                // layout title's blipFill refer to it as rIdBg.
                layout.AddImagePart(ImagePartType.Png, "rIdBg").FeedData(new MemoryStream(Convert.FromBase64String(
                    "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==")));
                // accent1 4472C4 feeds the master background, and the minor font Calibri is what
                // slide 2's text box falls back to.
                Feed(master.AddNewPart<ThemePart>("rIdT"),
                    "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office 主题\"><a:themeElements>" +
                    "<a:clrScheme name=\"Office\"><a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1>" +
                    "<a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1><a:accent1><a:srgbClr val=\"4472C4\"/></a:accent1></a:clrScheme>" +
                    "<a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"Calibri Light\"/></a:majorFont>" +
                    "<a:minorFont><a:latin typeface=\"Calibri\"/></a:minorFont></a:fontScheme></a:themeElements></a:theme>");
                // The master background is accent1 at lumMod 50000, that is 50 %; titleStyle sz
                // 4400 is in hundredths of a point, giving the 44 pt title size the tests read.
                Feed(master,
                    $"<p:sldMaster {Ns}><p:cSld><p:bg><p:bgPr><a:solidFill><a:schemeClr val=\"accent1\"><a:lumMod val=\"50000\"/></a:schemeClr></a:solidFill>" +
                    $"<a:effectLst/></p:bgPr></p:bg><p:spTree>{Group}" +
                    Placeholder(2, "Title Placeholder 1", "title", "<a:xfrm><a:off x=\"838200\" y=\"365125\"/><a:ext cx=\"10515600\" cy=\"1325563\"/></a:xfrm>", "") +
                    "</p:spTree></p:cSld><p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" " +
                    "accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
                    "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rIdL\"/></p:sldLayoutIdLst>" +
                    "<p:txStyles><p:titleStyle><a:lvl1pPr><a:defRPr sz=\"4400\"/></a:lvl1pPr></p:titleStyle><p:bodyStyle/><p:otherStyle/></p:txStyles></p:sldMaster>");
                // The layout's cSld name is what the layout query returns; its ctrTitle sits at x
                // 1524000 EMU, which at 12700 EMU per point is the 120 the left query returns.
                Feed(layout,
                    $"<p:sldLayout {Ns} type=\"title\"><p:cSld name=\"标题幻灯片\"><p:bg><p:bgPr><a:blipFill><a:blip r:embed=\"rIdBg\"/></a:blipFill><a:effectLst/></p:bgPr></p:bg><p:spTree>{Group}" +
                    Placeholder(2, "Title 1", "ctrTitle", "<a:xfrm><a:off x=\"1524000\" y=\"1122363\"/><a:ext cx=\"9144000\" cy=\"2387600\"/></a:xfrm>" +
                        "<a:blipFill><a:blip r:embed=\"rIdBg\"/></a:blipFill>", "") +
                    "</p:spTree></p:cSld></p:sldLayout>");

                var slide1 = pres.AddNewPart<SlidePart>("rIdS1");
                slide1.AddPart(layout, "rIdL");
                // The title has no xfrm and no size of its own. The timing tree gives shape id 2 a
                // click entrance with a fade filter lasting 500 ms.
                Feed(slide1,
                    $"<p:sld {Ns}><p:cSld><p:spTree>{Group}" +
                    Placeholder(2, "标题 1", "ctrTitle", "", "<a:r><a:rPr lang=\"zh-CN\" b=\"1\"><a:latin typeface=\"Arial\"/></a:rPr><a:t>期末汇报</a:t></a:r>") +
                    "</p:spTree></p:cSld><p:timing><p:tnLst><p:par><p:cTn id=\"1\" dur=\"indefinite\" nodeType=\"tmRoot\"><p:childTnLst>" +
                    "<p:seq concurrent=\"1\" nextAc=\"seek\"><p:cTn id=\"2\" dur=\"indefinite\" nodeType=\"mainSeq\"><p:childTnLst><p:par><p:cTn id=\"3\" fill=\"hold\"><p:childTnLst>" +
                    "<p:par><p:cTn id=\"4\" presetID=\"10\" presetClass=\"entr\" presetSubtype=\"0\" fill=\"hold\" nodeType=\"clickEffect\"><p:childTnLst>" +
                    "<p:animEffect transition=\"in\" filter=\"fade\"><p:cBhvr><p:cTn id=\"5\" dur=\"500\"/><p:tgtEl><p:spTgt spid=\"2\"/></p:tgtEl></p:cBhvr></p:animEffect>" +
                    "</p:childTnLst></p:cTn></p:par></p:childTnLst></p:cTn></p:par></p:childTnLst></p:cTn></p:seq></p:childTnLst></p:cTn></p:par></p:tnLst></p:timing></p:sld>");

                var slide2 = pres.AddNewPart<SlidePart>("rIdS2");
                slide2.AddPart(layout, "rIdL");
                // Slide 2 has its own red background and a text box, not a placeholder, of 1270000
                // by 635000 EMU, which is 100 by 50 pt. Its run sets sz 2400 (24 pt) and spc 300
                // (3 pt). Only the Choice branch of the transition carries p14:dur 2000; both
                // branches carry advTm 3000.
                Feed(slide2,
                    $"<p:sld {Ns}{Mc}><p:cSld><p:bg><p:bgPr><a:solidFill><a:srgbClr val=\"FF0000\"/></a:solidFill><a:effectLst/></p:bgPr></p:bg><p:spTree>{Group}" +
                    "<p:sp><p:nvSpPr><p:cNvPr id=\"3\" name=\"文本框 2\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr><p:spPr>" +
                    "<a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"1270000\" cy=\"635000\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></p:spPr>" +
                    "<p:txBody><a:bodyPr/><a:lstStyle/><a:p><a:r><a:rPr lang=\"en-US\" sz=\"2400\" spc=\"300\"/><a:t>Hello</a:t></a:r></a:p></p:txBody></p:sp>" +
                    "</p:spTree></p:cSld><mc:AlternateContent><mc:Choice Requires=\"p14\"><p:transition spd=\"slow\" p14:dur=\"2000\" advTm=\"3000\"><p:push dir=\"u\"/></p:transition></mc:Choice>" +
                    "<mc:Fallback><p:transition spd=\"slow\" advTm=\"3000\"><p:push dir=\"u\"/></p:transition></mc:Fallback></mc:AlternateContent></p:sld>");

                // showPr sets loop and a kiosk show type and leaves out showAnimation.
                Feed(pres.AddNewPart<PresentationPropertiesPart>("rIdP"),
                    $"<p:presentationPr {Ns}><p:showPr loop=\"1\" showNarration=\"1\"><p:kiosk/></p:showPr></p:presentationPr>");
                // Slide ids 256 and 257 list rIdS1 before rIdS2, which fixes the slides[1] and
                // slides[2] order; 12192000 by 6858000 EMU is 960 by 540 pt.
                Feed(pres,
                    $"<p:presentation {Ns}><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rIdM\"/></p:sldMasterIdLst>" +
                    "<p:sldIdLst><p:sldId id=\"256\" r:id=\"rIdS1\"/><p:sldId id=\"257\" r:id=\"rIdS2\"/></p:sldIdLst>" +
                    "<p:sldSz cx=\"12192000\" cy=\"6858000\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
            return path;
        }

        [Fact]
        public void SlidesLayoutsAndBackgroundsAreRead()
        {
            var ppt = new XSpirePpt();
            ppt.Open(MakePresentation());
            string remarks;

            Assert.Equal(2, ppt.Count);
            // Slide indexes start at 1; layout returns the name of the slide's layout.
            Assert.Equal("标题幻灯片", ppt.GetSingleSlidePro("slides[1]", "", "layout", out remarks));
            Assert.Equal("幻灯片版式", remarks);
            Assert.Equal("True", ppt.GetSingleSlidePro("slides[2]", "", "exists", out remarks));
            // An index past the last slide answers False instead of throwing.
            Assert.Equal("False", ppt.GetSingleSlidePro("slides[3]", "", "exists", out remarks));
            // The red is the slide's own srgbClr FF0000, given as alpha and RGB components.
            Assert.Equal("Color [A=255, R=255, G=0, B=0]", ppt.GetSingleSlidePro("slides[2]", "", "background", out remarks));
            // Slide 1 sets no background, so its layout's 3 x 2 picture shows, found among the layout's parts.
            Assert.Equal("{Width=3, Height=2}", ppt.GetSingleSlidePro("slides[1]", "", "background", out remarks));
            // The master's: accent 1 (4472C4) darkened by half.
            Assert.Equal("Solid" + Environment.NewLine + "Color [A=255, R=32, G=56, B=100]", ppt.GetMasterSlidePro("masters[1]", "", "background", out remarks));
            // The layout is in use, and shows the master's shapes.
            Assert.Equal("True", ppt.GetMasterSlidePro("masters[1]", "标题幻灯片", "", out remarks));
            // 12192000 / 12700 = 960 and 6858000 / 12700 = 540.
            Assert.Equal("{Width=960, Height=540}", ppt.GetSlidePro("slides", "", "size", out remarks));
        }

        [Fact]
        public void ShapeTextFontAndAnimationAreRead()
        {
            var ppt = new XSpirePpt();
            ppt.Open(MakePresentation());
            string remarks;

            // title selects the slide's title placeholder even though its type is ctrTitle.
            Assert.Equal("期末汇报", ppt.GetSlideChildPro("slides[1]", "title", "", "text", out remarks));
            Assert.Equal("形状内容", remarks);
            Assert.Equal("Arial", ppt.GetSlideChildPro("slides[1]", "title", "font", "name", out remarks));
            Assert.Equal("True", ppt.GetSlideChildPro("slides[1]", "title", "font", "bold", out remarks));
            // Size and position come from the layout and the master's title style.
            Assert.Equal("44", ppt.GetSlideChildPro("slides[1]", "title", "font", "size", out remarks));
            // 1524000 EMU / 12700 = 120 pt, taken from the layout because the slide's title has no
            // xfrm.
            Assert.Equal("120", ppt.GetSlideChildPro("slides[1]", "title", "", "left", out remarks));
            // The layout's title is filled with the layout's picture, and the slide's title takes that fill.
            Assert.Equal("{Width=3, Height=2}", ppt.GetSlideChildPro("slides[1]", "title", "", "background", out remarks));
            Assert.Equal("Fade", ppt.GetSlideChildPro("slides[1]", "title", "animationsettings", "effecttype", out remarks));
            // The fade's 500 ms is returned in seconds.
            Assert.Equal("0.5", ppt.GetSlideChildPro("slides[1]", "title", "animationsettings", "duration", out remarks));

            // A text box found by its text: no font of its own, so the theme's body font, in text colour 1.
            Assert.Equal("Calibri", ppt.GetSlideChildPro("slides[2]", "text[Hello]", "font", "name", out remarks));
            // sz 2400 hundredths of a point is 24.
            Assert.Equal("24", ppt.GetSlideChildPro("slides[2]", "text[Hello]", "font", "size", out remarks));
            // Characters 3 pt apart, read as character spacing, not the paragraph's line spacing.
            Assert.Equal("3", ppt.GetSlideChildPro("slides[2]", "text[Hello]", "font", "spacing", out remarks));
            // tx1 maps to dk1, whose lastClr is 000000.
            Assert.Equal("Color [A=255, R=0, G=0, B=0]", ppt.GetSlideChildPro("slides[2]", "text[Hello]", "font", "color", out remarks));
            // shapes[1] is the first shape in slide 2's tree, the text box; 1270000 and 635000 EMU
            // divided by 12700 give 100 and 50.
            Assert.Equal("100*50", ppt.GetSlideChildPro("slides[2]", "shapes[1]", "", "size", out remarks));
        }

        [Fact]
        public void TransitionsAreReadAndAgreedAcrossSlides()
        {
            var ppt = new XSpirePpt();
            ppt.Open(MakePresentation());
            string remarks;

            // The type comes from the push element inside the transition.
            Assert.Equal("Push", ppt.GetSingleSlidePro("slides[2]", "slideshowtransition", "type", out remarks));
            Assert.Equal("幻灯片切换方式", remarks);
            Assert.Equal("u", ppt.GetSingleSlidePro("slides[2]", "slideshowtransition", "option", out remarks));
            // 2000 exists only in the Choice branch, so the reader must take Choice over Fallback.
            Assert.Equal("2000", ppt.GetSingleSlidePro("slides[2]", "slideshowtransition", "duration", out remarks));
            // advTm gives the time, in milliseconds, before the slide advances on its own.
            Assert.Equal("3000", ppt.GetSingleSlidePro("slides[2]", "slideshowtransition", "aftertime", out remarks));
            // Slide 1 has no transition element, which reads as None.
            Assert.Equal("None", ppt.GetSingleSlidePro("slides[1]", "slideshowtransition", "type", out remarks));
            // Over all slides a value counts only when every slide has it.
            Assert.Equal("", ppt.GetSlidePro("slides", "slideshowtransition", "type", out remarks));
            // GetSlidePro with an index reads only that slide; spd is slow.
            Assert.Equal("Slow", ppt.GetSlidePro("slides[2]", "slideshowtransition", "speed", out remarks));
        }

        [Fact]
        public void DocumentAndShowSettingsAreRead()
        {
            var ppt = new XSpirePpt();
            ppt.Open(MakePresentation());
            string remarks;

            // The title comes from the package core properties, not from any slide.
            Assert.Equal("期末汇报", ppt.GetDocumentPro("document", "title", out remarks));
            // The show type is named after the element under showPr, here kiosk.
            Assert.Equal("kiosk", ppt.GetShowPro("show", "showtype", out remarks));
            Assert.Equal("True", ppt.GetShowPro("show", "showloop", out remarks));
            // The file does not write showAnimation, which then means animations are shown.
            Assert.Equal("True", ppt.GetShowPro("show", "showanimation", out remarks));
            // An unknown setting gives an empty value and empty remarks rather than an error.
            Assert.Equal("", ppt.GetShowPro("show", "nosuchsetting", out remarks));
            Assert.Equal("", remarks);
        }

        [Fact]
        public void MissingFileThrowsAndLeavesNoSlides()
        {
            var ppt = new XSpirePpt();

            Assert.Throws<FileNotFoundException>(() => ppt.Open(Path.Combine(dir, "missing.pptx")));
            // After a failed Open the reader holds no slides, so queries answer as for an empty
            // presentation.
            Assert.Equal(0, ppt.Count);
            string remarks;
            Assert.Equal("False", ppt.GetSingleSlidePro("slides[1]", "", "exists", out remarks));
        }
    }
}
