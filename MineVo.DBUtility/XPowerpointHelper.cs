/*
 * Reads properties of an open PowerPoint presentation through COM automation and returns each one
 * as a string. Create starts the application, Open loads one presentation into the shared Pre
 * field, and the query methods read from that field, so Create and Open must both run before any
 * query. Close and Quit then release the presentation and the application. A query names a slide
 * selector ("slides" or a text holding a 1-based page number in square brackets), an optional
 * shape or text selector, a field name and a property name, all matched case-insensitively.
 * Unmatched names and most errors caught while reading give an empty string.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using System.Collections.Generic;
namespace MineVo.DBUtility
{
    /// <summary>
    /// The class keeps its COM references in fields, so Open and Close, and Create and Quit, should
    /// be called on the same instance.
    /// </summary>
    public class XPowerpointHelper
    {
        /// <summary>
        /// Null until Create runs; Quit resets it to null so that Create can start a new instance.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Application App;
        /// <summary>
        /// Set by Open and read by every query method; Close releases it and sets it back to null.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Presentation Pre;
        object unknow = Type.Missing;
        public XPowerpointHelper()
        {

        }
        /// <summary>
        /// The null check makes repeated calls reuse the existing application instead of starting a
        /// second one.
        /// </summary>
        public void Create()
        {
            if (App != null)
                return;
            Type objClassType;                           //对象类型  
            // The COM class is looked up by a fixed CLSID, and the object Activator creates is
            // cast to the PowerPoint Application interface.
            objClassType = Type.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B"));
            App = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(objClassType);
        }
        public void Quit()
        {
            // The application is told to exit while the reference is still valid; only then is the
            // runtime wrapper released and the field cleared.
            App.Quit();
            Marshal.ReleaseComObject(App);
            App = null;
        }
        public void Open(string fileName)
        {
            // The three msoFalse flags are ReadOnly, Untitled and WithWindow, so the file is
            // opened editable, keeps its own name and shows no window.
            Pre = App.Presentations.Open(fileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
        }
        public void Close()
        {
            // Same order as Quit: close through the live reference, release the wrapper, then
            // clear the field so it is not used again.
            Pre.Close();
            Marshal.ReleaseComObject(Pre);
            Pre = null;
        }
        /// <summary>
        /// Answers one property of one slide, where clsText carries the 1-based page number inside
        /// square brackets.
        /// </summary>
        public string GetSingleSlidePro(string clsText, string fieldName, string proName)
        {
            string rstText = string.Empty;
            bool hasSlide = false;
            // The number is the text between the first '[' and the last ']', so "slide[3]" gives
            // 3. Text with no brackets or no number throws here, before the try block.
            int pageIndex = int.Parse(clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1));
            Microsoft.Office.Interop.PowerPoint.Slides slides = Pre.Slides;
            Microsoft.Office.Interop.PowerPoint.Slide curSlide = null;
            int i = 0;
            // Slides are counted from 1 while walking the collection, so a page index of 0, a
            // negative one or one past the last slide leaves hasSlide false. With 5 slides,
            // "slide[7]" finds nothing.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in slides)
            {
                i++;
                if (i == pageIndex)
                {
                    hasSlide = true;
                    curSlide = slide;
                    break;
                }
            }
            if (hasSlide)
            {
                try
                {
                    // A field name that matches no case falls to the default branch, which answers
                    // the slide-level properties "layout" and "exists".
                    switch (fieldName.ToLower())
                    {
                        case "slideshowtransition":
                            switch (proName.ToLower())
                            {
                                case "entryeffect"://切换时的动画效果
                                    rstText = curSlide.SlideShowTransition.EntryEffect.ToString();
                                    break;
                                case "soundeffect":
                                    rstText = curSlide.SlideShowTransition.SoundEffect.Name.ToString();
                                    break;
                            }
                            break;
                        case "footer":
                            switch (proName.ToLower())
                            {
                                case "text":
                                    rstText = curSlide.HeadersFooters.Footer.Text.ToString();//页脚   
                                    break;
                            }
                            break;
                        case "note":
                            // Reads the text of the notes page's second placeholder and ignores
                            // proName. If that placeholder is missing, the exception is swallowed
                            // and the result stays empty.
                            rstText = curSlide.NotesPage.Shapes.Placeholders[2].TextFrame.TextRange.Text.ToString();//备注 
                            break;
                        case "hyperlinks":
                            switch (proName.ToLower())
                            {
                                case "type":
                                    // Only the first hyperlink's type is read. On a slide with no
                                    // hyperlinks the index throws and the catch leaves an empty
                                    // string.
                                    rstText = curSlide.Hyperlinks[1].Type.ToString();
                                    break;
                                case "subaddress":
                                    // Sub-addresses are joined with no separator, so two links
                                    // with "A" and "B" give "AB".
                                    foreach (Microsoft.Office.Interop.PowerPoint.Hyperlink kw in curSlide.Hyperlinks)
                                    {
                                        rstText += kw.SubAddress.ToString();
                                    }
                                    break;
                            }
                            break;
                        default:
                            switch (proName.ToLower())
                            {
                                case "layout":
                                    rstText = curSlide.Layout.ToString();
                                    break;
                                case "exists":
                                    // Gives "True" because bool.ToString is used, which matches
                                    // the "False" from the not-found branch.
                                    rstText = true.ToString();
                                    break;
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // For a missing slide only "exists" gets an answer. Every other property returns
                // empty, so callers can tell a missing slide from an empty value only by asking
                // "exists".
                switch (proName.ToLower())
                {
                    case "exists":
                        rstText = false.ToString();
                        break;
                }
            }
            return rstText;
        }
        /// <summary>
        /// Answers presentation-wide questions. A per-slide value is returned only when it is the
        /// same on every slide.
        /// </summary>
        public string GetSlidePro(string clsText, string fieldName, string proName)
        {
            string rstText = string.Empty;
            Microsoft.Office.Interop.PowerPoint.Slides slides = Pre.Slides;
            List<string> rstArray = new List<string>();
            try
            {
                // Any clsText other than "slides" returns an empty string.
                if (clsText.ToLower() == "slides")
                {
                    switch (fieldName.ToLower())
                    {
                        #region slideShows
                        case "slideshowsettings":
                            switch (proName.ToLower())
                            {
                                case "showtype":
                                    Microsoft.Office.Interop.PowerPoint.PpSlideShowType showtype = Pre.SlideShowSettings.ShowType;
                                    rstText = showtype.ToString();
                                    break;
                            }
                            break;
                        #endregion
                        #region design
                        case "designs":
                            switch (proName.ToLower())
                            {
                                case "name":
                                    foreach (Microsoft.Office.Interop.PowerPoint.Design design in Pre.Designs)
                                    {
                                        rstArray.Add(design.Name.ToString());
                                    }
                                    // Sorting and then comparing the first and last entries tests
                                    // whether all entries are equal. ["Fade","Cut","Fade"] sorts
                                    // to ["Cut","Fade","Fade"], the ends differ, and the result
                                    // stays empty. An empty list is caught by the Count check.
                                    rstArray.Sort();
                                    if (rstArray.Count > 0 && rstArray[0] == rstArray[rstArray.Count - 1])
                                        rstText = rstArray[0];
                                    break;
                            }
                            break;
                        #endregion
                        #region slideshowtransition
                        case "slideshowtransition":
                            switch (proName.ToLower())
                            {
                                case "entryeffect"://切换时的动画效果
                                    foreach (Microsoft.Office.Interop.PowerPoint.Slide slideTr in slides)
                                    {
                                        // Same all-equal test as for design names, applied to each
                                        // slide's transition effect.
                                        rstArray.Add(slideTr.SlideShowTransition.EntryEffect.ToString());
                                    }
                                    rstArray.Sort();
                                    if (rstArray.Count > 0 && rstArray[0] == rstArray[rstArray.Count - 1])
                                        rstText = rstArray[0];
                                    break;
                                case "soundeffect":
                                    foreach (Microsoft.Office.Interop.PowerPoint.Slide slideTr in slides)
                                    {
                                        // Each slide's transition sound name is collected; a slide
                                        // whose read fails sends control to the catch, and the
                                        // result stays empty.
                                        rstArray.Add(slideTr.SlideShowTransition.SoundEffect.Name.ToString());
                                    }
                                    rstArray.Sort();
                                    if (rstArray.Count > 0 && rstArray[0] == rstArray[rstArray.Count - 1])
                                        rstText = rstArray[0];
                                    break;
                            }
                            break;
                        #endregion
                        #region footer
                        case "footer":
                            switch (proName.ToLower())
                            {
                                case "text":
                                    foreach (Microsoft.Office.Interop.PowerPoint.Slide slideTr in slides)
                                    {
                                        // Footer text must match on every slide for anything to be
                                        // returned.
                                        rstArray.Add(slideTr.HeadersFooters.Footer.Text.ToString());//页脚
                                    }
                                    rstArray.Sort();
                                    if (rstArray.Count > 0 && rstArray[0] == rstArray[rstArray.Count - 1])
                                        rstText = rstArray[0];
                                    break;
                            }
                            break;
                        #endregion                         
                        default:
                            // Any field name other than the ones above reaches this branch, so
                            // "slidenumber" works with any field name.
                            switch (proName.ToLower())
                            {
                                case "slidenumber":
                                    foreach (Microsoft.Office.Interop.PowerPoint.Slide slideTr in slides)
                                    {
                                        rstArray.Add(slideTr.SlideNumber.ToString());
                                    }
                                    // The values are strings, so the sort is textual: slides
                                    // numbered 1 to 10 give "1,10,2,3,4,5,6,7,8,9".
                                    rstArray.Sort();
                                    if (rstArray.Count > 0)
                                    {
                                        rstText = string.Join(",", rstArray);
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            
            return rstText;
        }
        /// <summary>
        /// Picks a slide by page number, then picks inside it either a shape whose whole text
        /// equals the bracketed text in objText or the shape at a 1-based position, and reads one
        /// property from it.
        /// </summary>
        public string GetSlidePro(string clsText, string objText, string fieldName, string proName)
        {
            string rstText = string.Empty;
            bool hasSlide = false;
            // Page numbers are parsed as in GetSingleSlidePro, and bad input throws the same way.
            int pageIndex = int.Parse(clsText.Substring(clsText.IndexOf('[') + 1, clsText.LastIndexOf(']') - clsText.IndexOf('[') - 1));
            Microsoft.Office.Interop.PowerPoint.Slides slides = Pre.Slides;
            Microsoft.Office.Interop.PowerPoint.Slide curSlide = null;
            int i = 0;

            foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in slides)
            {
                i++;
                if (i == pageIndex)
                {
                    hasSlide = true;
                    curSlide = slide;
                    break;
                }
            }
            if (hasSlide)
            {
                string textName = string.Empty;
                int Count = 0;
                Microsoft.Office.Interop.PowerPoint.TextRange textRg = null;
                Microsoft.Office.Interop.PowerPoint.Shape curShape = null;
                // An empty objText, or one with neither "textrange" nor "shapes" in it, selects
                // nothing and returns an empty string.
                if (objText != string.Empty)
                {
                    #region get txt,shape object
                    if (objText.ToLower().Contains("textrange"))
                    {
                        // "TextRange[Title]" gives textName "Title". The loop does not break, so
                        // if several shapes hold exactly that text, the last one wins.
                        textName = objText.Substring(objText.IndexOf('[') + 1, objText.LastIndexOf(']') - objText.IndexOf('[') - 1);
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shapetr in curSlide.Shapes)
                        {
                            // The && short-circuits, so a shape's TextFrame.TextRange is read only
                            // when the shape has a text frame that holds text.
                            if (shapetr.HasTextFrame == MsoTriState.msoTrue && shapetr.TextFrame.HasText == MsoTriState.msoTrue && shapetr.TextFrame.TextRange.Text == textName)
                            {
                                textRg = shapetr.TextFrame.TextRange;
                            }
                        }
                    }
                    else if (objText.ToLower().Contains("shapes"))
                    {
                        int i2 = 0;
                        // "Shapes[2]" selects the second shape in the order of the slide's Shapes
                        // collection; a count beyond the last shape leaves curShape null.
                        Count = int.Parse(objText.Substring(objText.IndexOf('[') + 1, objText.LastIndexOf(']') - objText.IndexOf('[') - 1));
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shapetr in curSlide.Shapes)
                        {
                            i2++;
                            if (Count == i2)
                            {
                                curShape = shapetr;
                                break;
                            }
                        }
                    }
                    #endregion
                    // No try surrounds this branch, so an interop error while reading the text
                    // range reaches the caller.
                    if (textRg != null)
                    {
                        switch (fieldName.ToLower())
                        {
                            #region textRange
                            case "font":
                                switch (proName.ToLower())
                                {
                                    case "name":
                                        rstText = textRg.Font.Name.ToString();
                                        break;

                                    case "size":
                                        // Font size is a float formatted with the current culture,
                                        // so the decimal separator can vary, as in "10.5" or
                                        // "10,5".
                                        rstText = textRg.Font.Size.ToString();
                                        break;

                                    case "bold":
                                        rstText = textRg.Font.Bold.ToString();
                                        break;
                                }
                                break;
                            #endregion
                            default:
                                switch (proName.ToLower())
                                {
                                    case "exists":
                                        // hasSlide is always true here, so this gives "True". A
                                        // text that is not found never reaches this line and
                                        // returns empty instead.
                                        rstText = hasSlide.ToString();
                                        break;
                                    case "boundheight":
                                        rstText = textRg.BoundHeight.ToString();
                                        break;
                                }
                                break;
                        }
                    }
                    // Only one of textRg and curShape can be set, because the two selector
                    // branches exclude each other.
                    if (curShape != null)
                    {
                        try
                        {
                            // A bare catch covers all shape reads, so a property that does not
                            // apply to the shape gives an empty string. An example is
                            // PlaceholderFormat on a shape that is not a placeholder.
                            switch (fieldName.ToLower())
                            {
                                #region shape
                                case "placeholderformat":
                                    switch (proName.ToLower())
                                    {
                                        case "name":
                                            rstText = curShape.PlaceholderFormat.Name.ToString();
                                            break;
                                        case "containedtype":
                                            rstText = curShape.PlaceholderFormat.ContainedType.ToString();
                                            break;
                                    }
                                    break;
                                case "animationsettings":
                                    switch (proName.ToLower())
                                    {
                                        case "entryeffect":
                                            rstText = curShape.AnimationSettings.EntryEffect.ToString();
                                            break;
                                        case "textleveleffect":
                                            rstText = curShape.AnimationSettings.TextLevelEffect.ToString();
                                            break;
                                        case "textuniteffect":
                                            rstText = curShape.AnimationSettings.TextUnitEffect.ToString();
                                            break;
                                        case "animationorder":
                                            rstText = curShape.AnimationSettings.AnimationOrder.ToString();
                                            break;
                                        case "playsettings":
                                            rstText = curShape.AnimationSettings.PlaySettings.ToString();
                                            break;
                                        case "advancemode":
                                            rstText = curShape.AnimationSettings.AdvanceMode.ToString();
                                            break;
                                    }
                                    break;                                
                                case "font":
                                    switch (proName.ToLower())
                                    {
                                        case "name":
                                            // Text properties first check for a text frame holding
                                            // text and return empty when there is none, without
                                            // relying on the catch.
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            // Font values come through TextFrame2, the Office-core
                                            // text model, while the text-range branch above reads
                                            // TextFrame.TextRange.Font.
                                            rstText = curShape.TextFrame2.TextRange.Font.Name.ToString();
                                            break;
                                        case "size":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame2.TextRange.Font.Size.ToString();
                                            break;
                                        case "bold":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame2.TextRange.Font.Bold.ToString();
                                            break;
                                        case "spacing":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame2.TextRange.Font.Spacing.ToString();
                                            break;
                                    }
                                    break;
                                case "paragraphformat":
                                    switch (proName.ToLower())
                                    {
                                        case "bullet":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame.TextRange.ParagraphFormat.Bullet.Type.ToString();
                                            // Builds "Type|Character|Style" in one string;
                                            // Character is a numeric character code and is
                                            // appended as a number.
                                            rstText += "|" + curShape.TextFrame.TextRange.ParagraphFormat.Bullet.Character;
                                            rstText += "|" + curShape.TextFrame.TextRange.ParagraphFormat.Bullet.Style.ToString();
                                            break;
                                        case "bullet.type":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame.TextRange.ParagraphFormat.Bullet.Type.ToString();
                                            break;
                                        case "bullet.style":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame.TextRange.ParagraphFormat.Bullet.Style.ToString();
                                            break;
                                        case "bullet.character":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame.TextRange.ParagraphFormat.Bullet.Character.ToString();
                                            break;
                                        case "spacewithin":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame.TextRange.ParagraphFormat.SpaceWithin.ToString();
                                            break;
                                    }
                                    break;                                
                                case "pictureformat":
                                    switch (proName.ToLower())
                                    {
                                        case "size":
                                            // Returns width times height in points, not a
                                            // picture-format value. A 200 by 100 shape gives
                                            // "20000".
                                            rstText = (curShape.Width * curShape.Height).ToString();
                                            break;
                                    }
                                    break;
                                case "shadow":
                                    switch (proName.ToLower())
                                    {
                                        case "style":
                                            rstText = curShape.Shadow.Style.ToString();
                                            break;
                                    }
                                    break;
                                case "texteffect":
                                    switch (proName.ToLower())
                                    {
                                        case "text":
                                            // TextEffect is read for any shape; if a shape does
                                            // not support it, the access throws and the catch
                                            // leaves an empty string.
                                            rstText = curShape.TextEffect.Text.ToString();
                                            break;
                                        case "presettexteffect":
                                            rstText = curShape.TextEffect.PresetTextEffect.ToString();
                                            break;
                                        case "presetshape":
                                            rstText = curShape.TextEffect.PresetShape.ToString();
                                            break;
                                    }
                                    break;
                                #endregion
                                // Any other field name falls here for the general shape
                                // properties.
                                default:
                                    switch (proName.ToLower())
                                    {
                                        case "name":
                                            rstText = curShape.Name.ToString();
                                            break;
                                        case "text":
                                            if (curShape.HasTextFrame != MsoTriState.msoTrue || curShape.TextFrame.HasText != MsoTriState.msoTrue)
                                                break;
                                            rstText = curShape.TextFrame.TextRange.Text.ToString();
                                            break;
                                        case "type":
                                            rstText = curShape.Type.ToString();
                                            break;
                                        case "left":
                                            rstText = curShape.Left.ToString();
                                            break;
                                        case "title":
                                            rstText = curShape.Title.ToString();
                                            break;
                                        case "width":
                                            rstText = curShape.Width.ToString();
                                            break;
                                        case "height":
                                            rstText = curShape.Height.ToString();
                                            break;
                                        case "top":
                                            rstText = curShape.Top.ToString();
                                            break;
                                        case "hastextframe":
                                            // HasTextFrame is a tri-state enum, so this returns
                                            // its member name, such as "msoTrue", rather than
                                            // "True".
                                            rstText = curShape.HasTextFrame.ToString();
                                            break;
                                        case "haschart":
                                            rstText = curShape.HasChart.ToString();
                                            break;
                                    }
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return rstText;
        }       
    }
}
