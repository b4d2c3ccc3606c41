/*
 * Loads one PowerPoint file through Spire.Presentation and answers single text queries about it:
 * document properties, show settings, slide masters, slides, and the shapes, tables and images on
 * them. A caller runs Open first. Then it calls a getter with selector strings: clsText picks a
 * slide or master by a bracketed 1-based index, objText picks a child shape by placeholder type,
 * position, text or name, and fieldName and proName pick the property. Each public getter returns
 * the value as a string and passes a Chinese label back through its out parameter, with empty
 * strings for unmatched queries. Child lookups hand tables to GetTablePro and images to
 * GetImagePro, and placeholders are found through LocateShape and LocateMasterShape. All getters
 * read the one shared Presentation field, so their answers depend on which file Open loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Spire.Presentation;
using AutoShape = Spire.Presentation.IAutoShape;
using System.Drawing.Text;
namespace MineVo.DBUtility
{
    /// <summary>
    /// Wraps one loaded presentation and answers single property queries; every getter returns the
    /// value as text and a Chinese label through the out parameter, and returns an empty string
    /// with an empty label when the query is not recognised.
    /// </summary>
    public class XSpirePpt
    {
        /// <summary>
        /// One Presentation object is created with the instance and reused, so every getter reads
        /// whatever the last Open call loaded.
        /// </summary>
        private Spire.Presentation.Presentation Pre = new Spire.Presentation.Presentation();

        /// <summary>
        /// Number of slides in the loaded file; stays 0 until Open has run.
        /// </summary>
        public int Count;

        /// <summary>
        /// The constructor does no work because the Presentation is built by the field initializer.
        /// A new instance therefore holds an empty presentation and a Count of 0 until Open is
        /// called.
        /// </summary>
        public XSpirePpt()
        {

        }

        /// <summary>
        /// Loads the file as the 2010 pptx format and caches the slide count; call it before any
        /// getter, since the getters read Pre directly.
        /// </summary>
        public void Open(string fileName)
        {
            // The format argument is fixed to Pptx2010 and does not depend on the file name's
            // extension. Any failure to read the file surfaces here as an exception from
            // LoadFromFile, before Count is touched.
            Pre.LoadFromFile(fileName, FileFormat.Pptx2010);
            // Pre is assigned in the field initializer and never reassigned, so this test always
            // passes; a load failure surfaces as an exception from LoadFromFile instead.
            if (Pre != null)
            {
                // Count is refreshed only on this line. It is not updated if LoadFromFile throws,
                // so after a failed Open it still holds the count from the previous successful
                // load, or 0.
                Count = Pre.Slides.Count;
            }
        }

        /// <summary>
        /// Does nothing; the Presentation object stays alive for the lifetime of this instance.
        /// </summary>
        public void Close()
        {

        }

        #region 获取文档信息

        /// <summary>
        /// clsText is not read. proName is matched without regard to case, and an unknown name
        /// gives an empty value and an empty label.
        /// </summary>
        public string GetDocumentPro(string clsText, string proName, out string remarks)
        {
            // Both outputs start empty, and the switch has no default branch. A proName that
            // matches none of the cases therefore leaves both strings empty.
            string txt = string.Empty;
            string cpro = string.Empty;
            // ToLower throws on a null proName, so callers must always pass a name.
            switch (proName.ToLower())
            {
                // ToString on a property that is null throws, so a document without that field
                // fails here rather than returning an empty string.
                case "title": { txt = Pre.DocumentProperty.Title.ToString(); cpro = "标题"; } break;
                // Each case sets the value and its label together, so a recognised name that reads
                // without error returns a non-empty label. This method has no try block, so an
                // exception inside a case reaches the caller.
                case "subject": { txt = Pre.DocumentProperty.Subject.ToString(); cpro = "主题"; } break;
                case "author": { txt = Pre.DocumentProperty.Author.ToString(); cpro = "作者"; } break;
                case "manager": { txt = Pre.DocumentProperty.Manager.ToString(); cpro = "管理者"; } break;
                case "company": { txt = Pre.DocumentProperty.Company.ToString(); cpro = "公司"; } break;
                case "category": { txt = Pre.DocumentProperty.Category.ToString(); cpro = "类别"; } break;
                case "keywords": { txt = Pre.DocumentProperty.Keywords.ToString(); cpro = "标记"; } break;
                case "comments": { txt = Pre.DocumentProperty.Comments.ToString(); cpro = "备注"; } break;
            }

            // The out parameter is assigned only after the switch. It therefore receives the label
            // of the case that ran, or an empty string when no case matched.
            remarks = cpro;
            return txt;
        }



        /// <summary>
        /// clsText is not read. The three visibility entries report the presentation-wide flags,
        /// which the labels mark as master settings.
        /// </summary>
        public string GetShowPro(string clsText, string proName, out string remarks)
        {
            // This method follows the same shape as GetDocumentPro. proName is lowercased for
            // matching, so a null name throws, and an unknown name returns empty value and label.
            string txt = string.Empty;
            string cpro = string.Empty;
            switch (proName.ToLower())
            {
                // Enum-valued properties come back as their member names through ToString. Flags
                // such as ShowLoop come back as "True" or "False".
                case "showtype": { txt = Pre.ShowType.ToString(); cpro = "放映类型"; } break;
                case "shownarration": { txt = Pre.ShowNarration.ToString(); cpro = "放映时是否播放旁白"; } break;
                case "showloop": { txt = Pre.ShowLoop.ToString(); cpro = "是否循环播放"; } break;
                case "showanimation": { txt = Pre.ShowAnimation.ToString(); cpro = "放映时是否加动画"; } break;
                case "datetimevisible": { txt = Pre.DateTimeVisible.ToString(); cpro = "是否显示日期（母版）"; } break;
                case "slidenumbervisible": { txt = Pre.SlideNumberVisible.ToString(); cpro = "是否显示幻灯片编号（母版）"; } break;
                case "footervisible": { txt = Pre.FooterVisible.ToString(); cpro = "是否显示页脚（母版）"; } break;
            }

            remarks = cpro;
            return txt;
        }

        #endregion


        /// <summary>
        /// clsText has the form "x[n]" or "x[n][layout]", where n is the 1-based master index. For
        /// example "Masters[2][标题幻灯片]" gives slideIndex 2 and layoutName "标题幻灯片".
        /// </summary>
        public string GetMasterSlidePro(string clsText, string fieldName, string proName, out string remarks)
        {
            // The outputs start empty and slideIndex starts at 0. If no branch below assigned a
            // value and the bounds test were reached with 0, the lookup would use index -1; both
            // parse branches do assign slideIndex before that point.
            string txt = string.Empty;
            string cpro = string.Empty;
            int slideIndex = 0;
            string layoutName = string.Empty;
            // Lowercasing does not change the brackets, so this test behaves the same as one on
            // the raw text. "Masters[1]" takes the else branch, and "Masters[1][x]" takes this
            // one.
            if (clsText.ToLower().Contains("]["))
            {
                // With two bracket pairs the number lies between the first "[" and the last "][".
                // For "M[2][A]" that is Substring(2, 1) = "2".
                slideIndex = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("][") - clsText.IndexOf("[") - 1));
                // The layout name is parsed but not read later in this method; the layout lookup
                // below matches on fieldName.
                layoutName = clsText.Substring(clsText.IndexOf("][") + 2, clsText.LastIndexOf("]") - clsText.IndexOf("][") - 2);
            }
            else
            {
                // With a single pair the whole bracket content must parse as an int, otherwise
                // int.Parse throws before the try block is reached.
                slideIndex = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("]") - clsText.IndexOf("[") - 1));
            }

            // slide stays null when the index is larger than the number of masters. That null
            // drives the else branch at the end, which can only answer the "exists" query.
            IMasterSlide slide = null;
            // Only the upper bound is checked. An index of 0 or below makes Masters[slideIndex -
            // 1] go out of range, and that throw is outside the try.
            if (slideIndex <= Pre.Masters.Count)
            {
                // The collection is 0-based and the selector is 1-based, so "Masters[1]" reads
                // Masters[0]. With three masters, "Masters[3]" reads Masters[2] and "Masters[4]"
                // leaves slide null.
                slide = Pre.Masters[slideIndex - 1];
            }

            if (slide != null)
            {
                // The try block covers only the property reads. The int.Parse calls and the
                // Masters indexer above sit outside it, so their exceptions reach the caller.
                try
                {
                    // fieldName chooses between a layout query, a footer query, or a property of
                    // the master itself, which is selected by proName.
                    switch (fieldName.ToLower())
                    {
                        // The Chinese literal is compared against the lowercased fieldName;
                        // lowercasing leaves CJK characters unchanged, so the match still works.
                        case "标题幻灯片":
                            #region 标题幻灯片
                            // The layout is looked up on the chosen master by its display name.
                            // This branch is reached only when fieldName is the literal
                            // title-slide name, so that literal is also the name searched for.
                            ILayout currentLayout = null;
                            for (int i = 0; i < slide.Layouts.Count; i++)
                            {
                                // No break here, so when several layouts share the name the last
                                // one wins.
                                if (slide.Layouts[i].Name == fieldName)
                                {
                                    currentLayout = slide.Layouts[i];
                                }
                            }

                            // If no layout has the name, currentLayout stays null and this throws;
                            // the catch below swallows it and an empty string is returned.
                            if (currentLayout.GetDependingSlides().Length != 0)//如果该"标题幻灯片"被使用过
                            {
                                // Reads the layout's own flag for showing the master's shapes.
                                txt = currentLayout.ShowMasterShapes.ToString();
                            }
                            #endregion
                            // This branch never assigns cpro. So even when the flag is read,
                            // remarks comes back empty for this query.
                            break;
                        // fieldName was lowercased by the switch, so "Footer" and "FOOTER" also
                        // select this branch.
                        case "footer":
                            #region 页脚
                            // The only property supported on a master footer is "text". Any other
                            // proName leaves txt empty, but the label below is still assigned.
                            if (proName.ToLower() == "text")
                            {
                                // Returns the text of the first footer placeholder on the master.
                                AutoShape footerShape = LocateMasterShape(slide, PlaceholderType.Footer) as AutoShape;
                                if (footerShape != null)
                                {
                                    // TextFrame.Text gives the whole text of the placeholder. It
                                    // is not split by paragraph.
                                    txt = footerShape.TextFrame.Text;
                                }
                            }
                            // The label is set whether or not a footer placeholder was found. So
                            // remarks can be non-empty while the returned value is empty.
                            cpro = "幻灯片母版页脚";
                            #endregion
                            break;
                        // Any fieldName other than the title-slide name and "footer" falls through
                        // to here, and the query is chosen by proName alone.
                        default:
                            switch (proName.ToLower())
                            {
                                case "exists":
                                    #region
                                    // Reaching this point means the index resolved to a master, so
                                    // existence is reported as "True".
                                    txt = true.ToString();
                                    // The "exists" answer is labelled here. The matching "False"
                                    // answer in the else branch below leaves cpro empty.
                                    cpro = "是否存在";
                                    break;
                                #endregion
                                case "background":
                                    #region
                                    // The first line always holds the fill type. The second line
                                    // depends on it: colour, gradient style, picture size, pattern
                                    // type, or the no-fill flag.
                                    txt = slide.SlideBackground.Fill.FillType.ToString() + Environment.NewLine;
                                    // A solid fill gives two lines: "Solid", then the
                                    // System.Drawing.Color text of the colour. For a named colour
                                    // the second line reads like "Color [Red]".
                                    if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Solid)
                                    {
                                        txt += slide.SlideBackground.Fill.SolidColor.Color.ToString();
                                    }
                                    else if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Gradient)
                                    {
                                        txt += slide.SlideBackground.Fill.Gradient.GradientStyle.ToString();
                                    }
                                    else if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Picture)
                                    {
                                        // Assumes an embedded image exists; if it is missing, the
                                        // catch below swallows the error and txt stays empty.
                                        txt += slide.SlideBackground.Fill.PictureFill.Picture.EmbedImage.Image.Size.ToString();
                                    }
                                    else if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Pattern)
                                    {
                                        txt += slide.SlideBackground.Fill.Pattern.PatternType.ToString();
                                    }
                                    else
                                    {
                                        // This branch catches every fill type not tested above and
                                        // appends only the IsNoFill flag, as "True" or "False".
                                        txt += slide.SlideBackground.Fill.IsNoFill.ToString();
                                    }
                                    cpro = "幻灯片母版背景";
                                    #endregion
                                    break;
                            }
                            // This break ends the outer fieldName switch. The inner proName switch
                            // has no default, so an unknown proName leaves txt and cpro empty.
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                // A master that cannot be resolved answers only the "exists" query, with "False";
                // every other query gets an empty string.
                if (proName.ToLower() == "exists")
                {
                    // Only proName "exists" is answered when the index is past the end. cpro is
                    // not set here, so remarks is empty alongside "False".
                    txt = false.ToString();
                }
            }

            // remarks is assigned once, at the end. If an exception inside the try was swallowed,
            // it carries whatever label had been set before the failure.
            remarks = cpro;
            return txt;
        }

        /// <summary>
        /// Reads a child shape of a master. clsText picks the master by its 1-based index and, when
        /// written "[n][layout]", also a layout by name. objText picks the shape; fieldName and
        /// proName pick the property to read.
        /// </summary>
        public string GetMasterSlideChildPro(string clsText, string objText, string fieldName, string proName, out string remarks)
        {
            // This method shares the master-index parsing of GetMasterSlidePro. It adds a layout
            // lookup and child-shape location, and has no try/catch around its property reads.
            string txt = string.Empty;
            string cpro = string.Empty;
            IMasterSlide master = null;
            int slideIndex = 0;
            string layoutName = string.Empty;
            if (clsText.ToLower().Contains("]["))
            {
                // With "[n][layout]", the part between the last "][" and the last "]" becomes
                // layoutName. For "Masters[1][Blank]" that is Substring(11, 5) = "Blank".
                slideIndex = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("][") - clsText.IndexOf("[") - 1));
                layoutName = clsText.Substring(clsText.IndexOf("][") + 2, clsText.LastIndexOf("]") - clsText.IndexOf("][") - 2);
            }
            else
            {
                // With the single-bracket form, layoutName keeps its initial empty value for the
                // layout search below.
                slideIndex = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("]") - clsText.IndexOf("[") - 1));
            }

            // layout is set only by an exact name match below. A non-null layout stops every shape
            // lookup that follows.
            ILayout layout = null;
            // Only the upper bound is checked. An index below 1 throws, and this method has no
            // catch at all.
            if (slideIndex <= Pre.Masters.Count)
            {
                // master is assigned only inside the bounds test. An index past the end leaves it
                // null, and the method then returns empty strings without any "exists" handling.
                master = Pre.Masters[slideIndex - 1];
                // Every layout of the master is compared with layoutName, even in the
                // single-bracket form. The comparison is exact and case-sensitive.
                for (int i = 0; i < master.Layouts.Count; i++)
                {
                    // Exact name match with no break, so the last layout whose name matches is the
                    // one kept.
                    if (master.Layouts[i].Name == layoutName)
                    {
                        layout = master.Layouts[i];
                    }
                }
            }

            // With a null master nothing is located, and both outputs stay at their initial empty
            // values.
            if (master != null)
            {
                // proValue collects the answer. It is copied into txt only at the end of this
                // block, except on the image path, which returns early.
                string proValue = string.Empty;
                IShape shape = null;
                // Shapes are located only when no layout was matched. If a layout name did match,
                // shape stays null and the method returns empty strings.
                if (layout == null)
                {
                    // objText is lowercased before comparing, so "Title" and "TITLE" both select
                    // the title placeholder.
                    if (objText.ToLower() == "title")
                    {
                        // LocateMasterShape returns the first shape in the master's collection
                        // whose placeholder type matches, or null if there is none.
                        shape = LocateMasterShape(master, PlaceholderType.Title);
                    }
                    else if (objText.ToLower() == "subtitle")
                    {
                        shape = LocateMasterShape(master, PlaceholderType.SubTitle);
                    }
                    else if (objText.ToLower().Contains("shapes["))
                    {

                        // objText is "shapes[k]" with k 1-based. Only the upper bound is checked,
                        // so k of 0 or below throws.
                        int shapeIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        // With four shapes, "shapes[4]" reads Shapes[3], while "shapes[5]" leaves
                        // shape null and gives an empty result.
                        if (shapeIndex <= master.Shapes.Count)
                        {
                            shape = master.Shapes[shapeIndex - 1];
                        }
                    }
                    else if (objText.ToLower().Contains("text["))
                    {
                        string t1 = string.Empty;
                        // LastIndexOf("]") keeps inner brackets in the search text. For
                        // "text[a[b]]" the start is 5 and the length is 9 - 4 - 1 = 4, so tval is
                        // "a[b]".
                        string tval = objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1);
                        for (int i = 0; i < master.Shapes.Count; i++)
                        {
                            // Any shape whose name contains "图片" is skipped as a picture. Every
                            // other shape is cast to AutoShape, and the cast gives null for
                            // non-text shapes, which then throws.
                            if (!master.Shapes[i].Name.Contains("图片"))
                            {
                                // The whole text of the shape's text range is compared, not single
                                // paragraphs as in GetSlideChildPro.
                                t1 = (master.Shapes[i] as AutoShape).TextFrame.TextRange.Text.ToString();
                                // An exact match takes priority because it is tested first. Either
                                // kind of match ends the scan at the first shape that satisfies
                                // it.
                                if (t1 == tval)
                                {
                                    shape = master.Shapes[i];
                                    break;
                                }
                                else if (tval.Contains("...") && t1.Contains(tval.Substring(0, tval.IndexOf("...") - 1)))
                                {
                                    // The prefix is cut one character before the dots. For
                                    // "Hello..." IndexOf("...") is 5, so Substring(0, 4) = "Hell",
                                    // and a shape whose text contains "Hell" matches.
                                    shape = master.Shapes[i];
                                    break;
                                }
                            }
                        }
                    }
                    else if (objText.ToLower().Contains("lines["))
                    {
                        // The StringBuilder here is never used.
                        System.Text.StringBuilder sb = new StringBuilder();
                        // lines[k] is 1-based, like the other selectors. A k that no connector
                        // reaches leaves shape null, and the result is empty.
                        int slineIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        // Lines are counted in shape order among shapes whose names contain
                        // "直接连接符", so "lines[2]" means the second such connector.
                        int tb = 0;//直接连接符个数
                        for (int i = 0; i < master.Shapes.Count; i++)
                        {
                            if (master.Shapes[i].Name.Contains("直接连接符"))
                            {
                                ++tb;
                                if (slineIndex == tb)
                                {
                                    // Only connectors are counted, so "lines[2]" can select a
                                    // shape that sits anywhere in the collection, as long as it is
                                    // the second connector found.
                                    shape = master.Shapes[i];
                                    break;
                                }
                            }
                        }
                    }
                    else if (objText.ToLower().Contains("images["))
                    {
                        System.Text.StringBuilder sb = new StringBuilder();
                        // The image index is parsed the same way as the other selectors. A
                        // non-numeric value makes int.Parse throw, and this method has no catch.
                        int simageIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        // Pictures are counted in shape order: shapes named with "图片", plus
                        // picture placeholders that hold an embedded image. Both kinds share one
                        // 1-based counter.
                        int ti = 0;//图片个数
                        for (int i = 0; i < master.Shapes.Count; i++)
                        {
                            if (master.Shapes[i].Name.Contains("图片"))
                            {
                                // Named pictures and filled picture placeholders share the counter
                                // ti. With shapes [named picture, text, filled placeholder],
                                // "images[2]" selects the placeholder.
                                ++ti;
                                if (simageIndex != ti)
                                {
                                    continue;
                                }
                                else
                                {
                                    // The first shape that reaches the requested count is taken,
                                    // and the loop stops.
                                    shape = master.Shapes[i];
                                    break;
                                }
                            }
                            else
                            {
                                if (master.Shapes[i].Placeholder != null && master.Shapes[i].Placeholder.Type == PlaceholderType.Picture)
                                {
                                    try
                                    {
                                        // A placeholder that is not a SlidePicture gives null
                                        // here, and the catch treats that as "not a picture", so
                                        // it is not counted.
                                        if ((master.Shapes[i] as SlidePicture).PictureFill.Picture.EmbedImage != null)
                                        {
                                            // A placeholder is counted only when its embedded
                                            // image is present, so empty picture placeholders do
                                            // not shift later indexes.
                                            ++ti;
                                            if (simageIndex == ti)
                                            {
                                                shape = master.Shapes[i];
                                                break;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        // Image queries are handed to GetImagePro and return at once, skipping the
                        // fieldName switch below.
                        if (shape != null)
                        {
                            // fieldName plays no part in image queries. Only the lowercased
                            // proName is forwarded, and GetImagePro also sets the label through
                            // cpro.
                            proValue = GetImagePro(shape, proName.ToLower(), out cpro);
                        }

                        remarks = cpro;
                        // This early return skips the final copy into txt, so proValue is returned
                        // directly, empty if no picture was found.
                        return proValue;
                    }
                }

                // When no shape was located, proValue stays empty and the label stays unset. The
                // copy into txt below still runs.
                if (shape != null)
                {
                    // fieldName picks the property group: paragraph layout, font, picture frame,
                    // animation, or a plain shape property chosen by proName.
                    switch (fieldName.ToLower())
                    {
                        case "paragraphs":
                            #region Paragraphs
                            // The as-cast gives null for non-AutoShape shapes, so .TextFrame
                            // throws before the null check; this method has no catch around it.
                            ITextFrameProperties frame = (shape as AutoShape).TextFrame;
                            if (frame != null)
                            {
                                // One StringBuilder collects one bracketed entry per paragraph. A
                                // frame with no paragraphs gives an empty string.
                                System.Text.StringBuilder sb = new StringBuilder();
                                switch (proName.ToLower())
                                {
                                    case "space":
                                        #region Space
                                        // Paragraphs are read in frame order, so the first bracket
                                        // belongs to the first paragraph.
                                        for (int i = 0; i < frame.Paragraphs.Count; i++)
                                        {
                                            ParagraphProperties para = frame.Paragraphs[i];
                                            // One "[before,after]" pair per paragraph, in order.
                                            // For two paragraphs the result looks like
                                            // "[0,6][0,0]".
                                            sb.AppendFormat("[{0},{1}]", para.SpaceBefore.ToString(), para.SpaceAfter.ToString());
                                        }
                                        proValue = sb.ToString();
                                        cpro = "段前和段后间距";
                                        #endregion
                                        break;
                                    // "linespacing" writes one "[value]" per paragraph. Two
                                    // paragraphs give a result shaped like "[x][y]".
                                    case "linespacing":
                                        #region LineSpacing
                                        for (int i = 0; i < frame.Paragraphs.Count; i++)
                                        {
                                            ParagraphProperties para = frame.Paragraphs[i];
                                            sb.AppendFormat("[{0}]", para.LineSpacing.ToString());
                                        }
                                        proValue = sb.ToString();
                                        cpro = "行间距";
                                        #endregion
                                        break;
                                }
                            }
                            #endregion
                            break;
                        case "font":
                            #region font
                            // The text range of the whole frame is read, so font values describe
                            // that range rather than any single paragraph.
                            TextRange ft = (shape as AutoShape).TextFrame.TextRange;
                            if (ft != null)
                            {
                                switch (proName.ToLower())
                                {
                                    case "size":
                                        // FontHeight is reported as the size, as in the slide
                                        // version.
                                        proValue = ft.FontHeight.ToString();
                                        cpro = "字体大小";
                                        break;
                                    case "bold":
                                        proValue = ft.IsBold.ToString();
                                        cpro = "字体加粗";
                                        break;
                                    case "name":
                                        // This version has no DefaultLatinFont fallback. A range
                                        // without its own Latin font returns an empty name with
                                        // the label still set.
                                        if (ft.LatinFont != null)
                                        {
                                            proValue = ft.LatinFont.FontName.ToString();
                                        }

                                        cpro = "字体名称";
                                        break;
                                    case "spacing":
                                        // Reports CharacterSpacing of the text range under the
                                        // character-spacing label.
                                        proValue = ft.CharacterSpacing.ToString();
                                        cpro = "字间距";
                                        break;
                                }
                            }
                            #endregion
                            break;
                        case "pictureformat":
                            #region PictureFormat
                            // "rectangle" is the only property in this group. No label is
                            // assigned, so remarks is empty even when a value is returned.
                            if (proName.ToLower() == "rectangle")
                            {
                                // The frame rectangle is read through a SlidePicture cast. Its
                                // ToString carries position and size together.
                                proValue = (shape as SlidePicture).Frame.Rectangle.ToString();
                            }
                            #endregion
                            break;
                        case "animationsettings":
                            #region AnimationSettings
                            #region 进入动画
                            if (proName.ToLower() == "entryeffect")
                            {
                                // Every main-sequence effect whose target Id matches the shape is
                                // collected, in timeline order, and joined with "#". For example
                                // "Fade#Fly".
                                foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in master.Timeline.MainSequence)
                                {
                                    // Effects are matched by shape Id against the master's own
                                    // timeline, not any slide's.
                                    if (effect.ShapeTarget.Id == shape.Id)
                                    {
                                        Spire.Presentation.Drawing.Animation.AnimationEffectType type = effect.AnimationEffectType;
                                        if (proValue == string.Empty)
                                        {
                                            proValue = type.ToString();
                                        }
                                        else
                                        {
                                            proValue = proValue + "#" + type.ToString();
                                        }
                                    }
                                }
                                // The label is set even when no effect targets the shape, so an
                                // empty value can come with this label.
                                cpro = "进入动画效果";
                            }
                            #endregion
                            #endregion
                            break;
                        default:
                            switch (proName.ToLower())
                            {
                                // This group is reached for any fieldName other than the four
                                // above, and proName picks a single shape property.
                                case "hyperlink":
                                    #region
                                    // The click action is read from the shape itself, so any shape
                                    // kind is accepted.
                                    if (shape.Click != null && shape.Click.ActionType == HyperlinkActionType.HyperlinkSlide)
                                    {
                                        // Only links to another slide are reported, as that
                                        // slide's SlideID. Other action types leave the value
                                        // empty with the label set.
                                        proValue = shape.Click.TargetSlide.SlideID.ToString();
                                    }

                                    cpro = "超级链接";
                                    break;
                                #endregion
                                case "shapetype":
                                    #region
                                    // ShapeType is read through the AutoShape cast, so it applies
                                    // to auto shapes and not to pictures or tables.
                                    proValue = (shape as AutoShape).ShapeType.ToString();
                                    cpro = "形状类型";
                                    break;
                                #endregion
                                case "linewidth":
                                    #region
                                    // Line.Width is read from the IShape interface, so this works
                                    // for any located shape kind, including connectors found
                                    // through "lines[k]".
                                    proValue = shape.Line.Width.ToString();
                                    cpro = "直线粗细";
                                    break;
                                #endregion
                                case "linecolor":
                                    #region
                                    // The colour is taken from SolidFillColor whatever the line's
                                    // fill type is.
                                    proValue = shape.Line.SolidFillColor.Color.ToString();
                                    cpro = "直线颜色";
                                    break;
                                #endregion
                                case "text":
                                    #region
                                    // This reads the text of the whole range. Unlike the
                                    // "text[...]" search, it is not split by paragraph.
                                    proValue = (shape as AutoShape).TextFrame.TextRange.Text.ToString();
                                    cpro = "形状文本";
                                    break;
                                #endregion
                                case "left":
                                    #region
                                    // Left, Width, Height and Top are read from IShape, so these
                                    // queries need no cast.
                                    proValue = shape.Left.ToString();
                                    cpro = "形状左距";
                                    break;
                                #endregion
                                case "verticaltexttype":
                                    #region
                                    proValue = (shape as AutoShape).TextFrame.VerticalTextType.ToString();
                                    cpro = "文字方向";
                                    break;
                                #endregion
                                case "width":
                                    #region
                                    proValue = shape.Width.ToString();
                                    cpro = "形状宽度";
                                    break;
                                #endregion
                                case "height":
                                    #region
                                    proValue = shape.Height.ToString();
                                    cpro = "形状高度";
                                    break;
                                #endregion
                                case "top":
                                    #region
                                    proValue = shape.Top.ToString();
                                    cpro = "形状上边距";
                                    break;
                                #endregion
                                case "lineheight":
                                    #region
                                    // The "lineheight" query reads LineSpacing from the whole text
                                    // range, not from each paragraph.
                                    proValue = (shape as AutoShape).TextFrame.TextRange.LineSpacing.ToString();
                                    cpro = "行高";
                                    break;
                                #endregion
                            }
                            break;
                    }
                }
                // txt takes the collected value only when the master was resolved. Otherwise it
                // keeps its empty start value.
                txt = proValue;
            }
            remarks = cpro;
            return txt;
        }

        /// <summary>
        /// Reads a property of one slide chosen by a 1-based index in "x[n]". Unlike GetSlidePro,
        /// it also covers notes, comments, layout name and the "exists" query.
        /// </summary>
        public string GetSingleSlidePro(string clsText, string fieldName, string proName, out string remarks)
        {
            // listStr is used only by the "comment" query, which gathers every comment text before
            // joining them.
            List<string> listStr = new List<string>();
            string txt = string.Empty;
            string cpro = string.Empty;
            // int.Parse and the index below run outside the try, so malformed text or an index
            // below 1 throws to the caller.
            int index = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("]") - clsText.IndexOf("[") - 1));
            // slide stays null when the index is past the end. The else branch then answers only
            // "exists", with "False".
            ISlide slide = null;
            if (index <= Pre.Slides.Count)
            {
                // The 1-based index becomes 0-based here, so "Slides[1]" reads the first slide.
                slide = Pre.Slides[index - 1];
            }

            if (slide != null)
            {
                // Any failure while reading the property is swallowed, leaving txt as it was,
                // usually empty, and cpro possibly unset.
                try
                {
                    // fieldName is lowercased, so the transition, footer and note groups match
                    // case-insensitively. Any other name falls to the proName switch.
                    switch (fieldName.ToLower())
                    {
                        case "slideshowtransition":
                            #region 被操作的幻灯片览转场效果
                            switch (proName.ToLower())
                            {
                                case "type":
                                    // Each transition case reads one property of this slide alone.
                                    // Nothing is compared across slides here, unlike the
                                    // list-based GetSlidePro.
                                    Spire.Presentation.Drawing.Transition.TransitionType ty = slide.SlideShowTransition.Type;
                                    txt = ty.ToString();
                                    cpro = "幻灯片切换方式";
                                    break;
                                case "option":
                                    // If the transition has no Option object, ToString throws. The
                                    // catch then leaves txt empty and cpro unset.
                                    txt = slide.SlideShowTransition.Option.ToString();
                                    cpro = "幻灯片切换效果选项";
                                    break;
                                case "soundeffect":
                                    Spire.Presentation.Drawing.Transition.TransitionSoundMode st = slide.SlideShowTransition.SoundMode;
                                    txt = st.ToString();
                                    cpro = "幻灯片切换声音效果";
                                    break;
                                case "duration":
                                    // Duration and AdvanceAfterTime are unsigned integers, written
                                    // out in plain decimal.
                                    uint type1 = slide.SlideShowTransition.Duration;
                                    txt = type1.ToString();
                                    cpro = "幻灯片切换播放速度";
                                    break;
                                case "aftertime":
                                    uint type2 = slide.SlideShowTransition.AdvanceAfterTime;
                                    txt = type2.ToString();
                                    cpro = "幻灯片自动换片间隔";
                                    break;
                                case "speed":
                                    Spire.Presentation.Drawing.Transition.TransitionSpeed sp = slide.SlideShowTransition.Speed;
                                    txt = sp.ToString();
                                    cpro = "幻灯片切换速度";
                                    break;
                                case "loop":
                                    // Loop and AdvanceOnClick are booleans, so they come back as
                                    // "True" or "False".
                                    bool bol1 = slide.SlideShowTransition.Loop;
                                    txt = bol1.ToString();
                                    cpro = "播放下一段声音前一直循环";
                                    break;
                                case "advanceonclick":
                                    bool bol2 = slide.SlideShowTransition.AdvanceOnClick;
                                    txt = bol2.ToString();
                                    cpro = "单击鼠标时换片";
                                    break;
                            }
                            #endregion
                            break;
                        case "footer":
                            #region 页脚
                            // Only the first footer placeholder is read, since LocateShape returns
                            // the first match. txt is always empty at this point, so the "#"
                            // branch never runs.
                            if (proName.ToLower() == "text")
                            {
                                // A slide without a footer placeholder gives a null here. txt
                                // stays empty, but the label below is still set.
                                AutoShape shapeHF = LocateShape(slide, PlaceholderType.Footer) as AutoShape;
                                if (shapeHF != null)
                                {
                                    if (txt == string.Empty)
                                    {
                                        txt = shapeHF.TextFrame.Text;
                                    }
                                    else
                                    {
                                        txt = txt + "#" + shapeHF.TextFrame.Text;
                                    }
                                }
                                cpro = "页脚文本";
                            }
                            #endregion
                            break;
                        case "note":
                            #region 备注
                            // A slide without notes skips this branch, leaving both value and
                            // label empty. A proName other than "text" is skipped too.
                            if (slide.NotesSlide != null && proName.ToLower() == "text")
                            {
                                // Throws when the notes slide has no notes text frame; the catch
                                // then leaves txt empty.
                                txt = slide.NotesSlide.NotesTextFrame.Text.ToString();
                                cpro = "备注文本";
                            }
                            #endregion
                            break;
                        default:
                            switch (proName.ToLower())
                            {
                                case "layout":
                                    #region
                                    // Layout.Name gives the display name of the slide's layout,
                                    // which is compared with the title-slide literal elsewhere in
                                    // this class.
                                    txt = slide.Layout.Name.ToString();
                                    cpro = "幻灯片版式";
                                    break;
                                #endregion
                                case "exists":
                                    #region
                                    // Reaching this case means the index resolved to a slide, so
                                    // existence is "True" and its label is set.
                                    txt = true.ToString();
                                    cpro = "幻灯片是否存在";
                                    break;
                                #endregion
                                case "background":
                                    #region
                                    // Unlike the master version, only the detail value is
                                    // returned, and anything other than the four fill kinds gives
                                    // an empty string.
                                    if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Solid)
                                    {
                                        // Solid fills give the colour's ToString, for example
                                        // "Color [Red]" for a named colour.
                                        txt = slide.SlideBackground.Fill.SolidColor.Color.ToString();
                                    }
                                    else if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Gradient)
                                    {
                                        txt = slide.SlideBackground.Fill.Gradient.GradientStyle.ToString();
                                    }
                                    else if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Picture)
                                    {
                                        txt = slide.SlideBackground.Fill.PictureFill.Picture.EmbedImage.Image.Size.ToString();
                                    }
                                    else if (slide.SlideBackground.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Pattern)
                                    {
                                        txt = slide.SlideBackground.Fill.Pattern.PatternType.ToString();
                                    }
                                    else
                                    {
                                        txt = string.Empty;
                                    }
                                    cpro = "幻灯片背景";
                                    break;
                                #endregion
                                case "comment":
                                    #region 批注
                                    // Comments is an array, so Length gives the count. A slide
                                    // with no comments skips the loop.
                                    for (int i = 0; i < slide.Comments.Length; i++)
                                    {
                                        // Comment texts are sorted ordinally, so the result does
                                        // not depend on the order they were added, and they are
                                        // joined with CRLF. No comments gives an empty string.
                                        listStr.Add(slide.Comments[i].Text);
                                    }
                                    listStr.Sort();
                                    if (listStr.Count > 0)
                                        txt = String.Join("\r\n", listStr);

                                    // The label is set even when there are no comments and the
                                    // value is empty.
                                    cpro = "批注";
                                    break;
                                    #endregion
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                if (proName.ToLower() == "exists")
                {
                    // Only the "exists" query is answered for a missing slide. The label stays
                    // empty.
                    txt = false.ToString();
                }
            }

            // remarks carries whatever label was assigned before any swallowed exception, so it
            // may be empty.
            remarks = cpro;
            return txt;
        }

        /// <summary>
        /// Builds the target slide list from clsText. "slides" means all slides; "slides[n]" means
        /// slide n, 1-based. Any other value leaves the list empty and every per-slide query comes
        /// back empty.
        /// </summary>
        public string GetSlidePro(string clsText, string fieldName, string proName, out string remarks)
        {
            // This public overload only builds the slide list. Every value is read by the private
            // overload of the same name.
            string txt = string.Empty;
            string cpro = string.Empty;
            List<ISlide> slideCollection = new List<ISlide>();
            // The comparison is case-insensitive and exact, so "Slides" means every slide, while
            // "slides[2]" takes the indexed branch.
            if (clsText.ToLower() == "slides")
            {
                // Slides are added in presentation order. That order is the order of the
                // "#"-joined results for the showmastershape and footer queries.
                foreach (ISlide slide in Pre.Slides)
                {
                    slideCollection.Add(slide);
                }
            }
            else if (clsText.ToLower().Contains("slides["))
            {
                // The index is parsed outside any try, so non-numeric text throws to the caller
                // rather than returning empty.
                int slideIndex = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("]") - clsText.IndexOf("[") - 1));
                ISlide slide = null;
                // An index past the end leaves the list empty rather than throwing; an index below
                // 1 throws from the indexer.
                if (slideIndex <= Pre.Slides.Count)
                {
                    slide = Pre.Slides[slideIndex - 1];
                    // At most one slide is added on this path, so cross-slide agreement checks are
                    // trivially met.
                    slideCollection.Add(slide);
                }
            }

            // This call resolves to the private overload because its first argument is a
            // List<ISlide>, not a string.
            return GetSlidePro(slideCollection, fieldName, proName, out remarks);
        }

        /// <summary>
        /// Answers a query over a set of slides. Per-slide values are either joined with "#" or ","
        /// or, for transitions, collapsed into one value when all slides agree.
        /// </summary>
        private string GetSlidePro(List<ISlide> slideCollection, string fieldName, string proName, out string remarks)
        {
            // proValue and cpro start empty. The switch has no default output, so unknown queries
            // return both empty.
            string proValue = string.Empty;
            string cpro = string.Empty;
            List<string> listStr = new List<string>();
            // The try wraps the whole query. On an exception, proValue keeps whatever was built so
            // far, which may be a partial "#"-joined list.
            try
            {
                switch (fieldName.ToLower())
                {
                    // This case is selected only when fieldName is the title-slide literal itself,
                    // which is then also the layout name matched below.
                    case "标题幻灯片":
                        #region MasterSlides
                        // The label stays empty for this query. Only slides whose layout name
                        // equals fieldName contribute, joined with "#" in slide order.
                        if (proName.ToLower() == "showmastershape")
                        {
                            foreach (ISlide slide in slideCollection)
                            {

                                // The match is exact and case-sensitive against the same literal
                                // that selected this branch.
                                if (slide.Layout.Name == fieldName)
                                {
                                    if (proValue == string.Empty)
                                    {
                                        // ShowMasterShape is a boolean, so each entry is "True" or
                                        // "False". Two matching slides might give "True#False".
                                        proValue = slide.ShowMasterShape.ToString();
                                    }
                                    else
                                    {
                                        proValue = proValue + "#" + slide.ShowMasterShape.ToString();
                                    }
                                }
                            }
                        }
                        #endregion
                        break;
                    // The "designs" query reads masters rather than slides, so clsText has no
                    // effect on its value.
                    case "designs":
                        #region Designs
                        // Ignores the slide list and lists the theme name of every master, joined
                        // with "#".
                        if (proName.ToLower() == "name") //设计(特指主题)名称
                        {
                            foreach (IMasterSlide master in Pre.Masters)
                            {
                                if (proValue == string.Empty)
                                {
                                    // With two masters whose themes differ the result looks like
                                    // "ThemeA#ThemeB". With one master it is just that theme's
                                    // name.
                                    proValue = master.Theme.Name;
                                }
                                else
                                {
                                    proValue = proValue + "#" + master.Theme.Name;
                                }
                            }
                            cpro = "幻灯片主题";
                        }
                        #endregion
                        break;
                    case "footer":
                        #region 页脚
                        // Only "text" is supported for footers. Slides without a footer
                        // placeholder add nothing, so they leave no empty slot between "#"
                        // separators.
                        if (proName.ToLower() == "text")
                        {
                            foreach (ISlide slide in slideCollection)
                            {
                                AutoShape shape = LocateShape(slide, PlaceholderType.Footer) as AutoShape;
                                if (shape != null)
                                {
                                    if (proValue == string.Empty)
                                    {
                                        // The first footer text starts the list and later ones are
                                        // appended after "#", in slide order.
                                        proValue = shape.TextFrame.Text;
                                    }
                                    else
                                    {
                                        proValue = proValue + "#" + shape.TextFrame.Text;
                                    }
                                }
                            }
                            // The label is set even when no slide has a footer, so an empty value
                            // can come with this label.
                            cpro = "页脚文本";
                        }
                        #endregion
                        break;
                    case "slideshowtransition":
                        #region 被操作的幻灯片览转场效果
                        // Every transition query below uses the same rule: gather one string per
                        // slide, sort, and return the first entry only if it equals the last.
                        switch (proName.ToLower())
                        {
                            case "type":
                                // After sorting, the first and last entries are equal only if all
                                // entries are equal. So the value is returned only when every
                                // slide agrees; for example ["Fade","Fade"] gives "Fade", while
                                // ["Cut","Fade"] gives an empty string.
                                foreach (ISlide slide in slideCollection)
                                {
                                    // Type is an enum, so entries are member names such as "Fade".
                                    // These are the strings that get compared.
                                    listStr.Add(slide.SlideShowTransition.Type.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "幻灯片切换方式";
                                break;
                            // For "option", slides without an Option object are left out before
                            // the agreement test. If none has one, the value is empty.
                            case "option":
                                foreach (ISlide slide in slideCollection)
                                {
                                    // Slides without an option are left out, so agreement is
                                    // judged only among slides that have one.
                                    if (slide.SlideShowTransition.Option != null)
                                    {
                                        listStr.Add(slide.SlideShowTransition.Option.ToString());
                                    }
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "幻灯片切换效果选项";
                                break;
                            // The query name here is "soundmode". GetSingleSlidePro reads the same
                            // SoundMode property under "soundeffect".
                            case "soundmode":
                                foreach (ISlide slide in slideCollection)
                                {
                                    listStr.Add(slide.SlideShowTransition.SoundMode.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "幻灯片切换声音效果";
                                break;
                            case "duration":
                                foreach (ISlide slide in slideCollection)
                                {
                                    // The sort is on strings, but only equality of the first and
                                    // last entries is tested, so ordinal order does not change the
                                    // result.
                                    listStr.Add(slide.SlideShowTransition.Duration.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "幻灯片切换效果播放速度";
                                break;
                            // AdvanceAfterTime is gathered per slide and returned only when every
                            // chosen slide has the same interval.
                            case "aftertime":
                                foreach (ISlide slide in slideCollection)
                                {
                                    listStr.Add(slide.SlideShowTransition.AdvanceAfterTime.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "幻灯片自动换片间隔";
                                break;
                            // Speed follows the same agreement rule. With an empty slide list,
                            // nothing is returned, but the label is still set.
                            case "speed":
                                foreach (ISlide slide in slideCollection)
                                {
                                    listStr.Add(slide.SlideShowTransition.Speed.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "幻灯片切换速度";
                                break;
                            // Booleans compare as "True" and "False", so mixed settings such as
                            // ["False","True"] give an empty value.
                            case "loop":
                                foreach (ISlide slide in slideCollection)
                                {
                                    listStr.Add(slide.SlideShowTransition.Loop.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "播放下一段声音前一直循环";
                                break;
                            // AdvanceOnClick uses the same first-equals-last test after sorting.
                            case "advanceonclick":
                                foreach (ISlide slide in slideCollection)
                                {
                                    listStr.Add(slide.SlideShowTransition.AdvanceOnClick.ToString());
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    if (listStr[0] == listStr[listStr.Count - 1])
                                    {
                                        proValue = listStr[0];
                                    }
                                }
                                cpro = "单击鼠标时换片";
                                break;
                        }
                        #endregion
                        break;
                    default:
                        // Any other fieldName reaches this switch, which picks by proName among
                        // date placeholders, slide numbers and slide size.
                        switch (proName.ToLower())
                        {
                            // Date texts are gathered from every chosen slide's DateAndTime
                            // placeholders, then sorted and joined.
                            case "dateandtime":
                                #region 日期占位符
                                foreach (ISlide slide in slideCollection)
                                {
                                    foreach (IShape shape in slide.Shapes)
                                    {
                                        // IsPlaceholder is checked first, so Placeholder is read
                                        // only on placeholder shapes. Texts from all slides are
                                        // sorted and joined with ",".
                                        if (shape.IsPlaceholder && shape.Placeholder.Type == PlaceholderType.DateAndTime)
                                        {
                                            // A DateAndTime placeholder that is not an AutoShape
                                            // would throw here. The catch then returns what was
                                            // set before, which is still empty at this point.
                                            listStr.Add((shape as AutoShape).TextFrame.TextRange.Text);
                                        }
                                    }
                                }
                                // Sorting makes the result independent of slide order. Dates "3/2"
                                // and "1/5" come back as "1/5,3/2".
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    // Entries are joined with "," here, unlike the "#" used for
                                    // footers and master shapes.
                                    proValue = String.Join(",", listStr);
                                }

                                cpro = "日期占位符";
                                #endregion
                                break;
                            // Slide-number shapes are gathered across all chosen slides and sorted
                            // as strings before joining with ",".
                            case "slidenumber":
                                #region 幻灯片编号
                                foreach (ISlide slide in slideCollection)
                                {
                                    foreach (IShape shape in slide.Shapes)
                                    {
                                        // Slide-number shapes are found by "编号" in the name, not
                                        // by placeholder type; a matching shape that is not an
                                        // AutoShape throws, and the catch returns what was set
                                        // before.
                                        if (shape.Name.Contains("编号"))
                                        {
                                            // The whole text of each matching shape is taken. On
                                            // its own slide that is usually its rendered number.
                                            listStr.Add((shape as AutoShape).TextFrame.TextRange.Text);
                                        }
                                    }
                                }
                                listStr.Sort();
                                if (listStr.Count > 0)
                                {
                                    proValue = String.Join(",", listStr);
                                }

                                cpro = "幻灯片编号";
                                #endregion
                                break;
                            case "size":
                                #region 大小
                                // Reports the presentation-wide slide size, whatever slides were
                                // chosen.
                                proValue = Pre.SlideSize.Size.ToString();
                                // The label is set without regard to which slides were chosen,
                                // because the size is presentation-wide.
                                cpro = "幻灯片大小";
                                #endregion
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
            }
            // remarks takes the label set before any swallowed exception, so a failed query may
            // still return a label.
            remarks = cpro;
            return proValue;
        }

        /// <summary>
        /// Reads a property of a child element on one slide. clsText gives the 1-based slide index;
        /// objText names the element (title, subtitle, shapes[k], text[...], lines[k], tables[k],
        /// images[k], name[...]). For title and text lookups, a text range is also kept for font
        /// queries.
        /// </summary>
        public string GetSlideChildPro(string clsText, string objText, string fieldName, string proName, out string remarks)
        {
            // This method locates one child shape on one slide and reads a property from it.
            // Table, image and name lookups return early through their helpers.
            string txt = string.Empty;
            string cpro = string.Empty;
            // Parsing and indexing happen outside any try, so bad text or an index below 1 throws
            // to the caller.
            int slideIndex = int.Parse(clsText.Substring(clsText.IndexOf("[") + 1, clsText.LastIndexOf("]") - clsText.IndexOf("[") - 1));
            // textRange is set only by the title, centeredtitle, subtitle, shapes and text
            // lookups. Lines and other paths leave it null, so their font and hyperlink queries
            // return empty.
            ISlide slide = null;
            TextRange textRange = null;
            if (slideIndex <= Pre.Slides.Count)
            {
                // The 1-based index becomes 0-based, so "Slides[2]" reads Slides[1]. A larger
                // index leaves slide null and the result empty.
                slide = Pre.Slides[slideIndex - 1];
            }

            // A missing slide returns empty value and label. This method has no "exists" fallback.
            if (slide != null)
            {
                // proValue holds the answer for the non-early-return paths and is copied into txt
                // after the property switch.
                string proValue = string.Empty;
                IShape shape = null;
                #region 定位幻灯片的子元素
                // An empty objText skips every lookup, leaving shape null. Both outputs then come
                // back empty.
                if (objText != string.Empty)
                {
                    //子元素是一种特殊的幻灯片元素（如标题、文本框、形状、图片等等）
                    if (objText.ToLower() == "title")
                    {
                        // Falls back to the centred title placeholder, since title slides use that
                        // type in place of Title.
                        shape = LocateShape(slide, PlaceholderType.Title);//定位标题
                        if (shape == null)
                        {
                            // The CenteredTitle placeholder is tried only when no Title
                            // placeholder was found on the slide.
                            shape = LocateShape(slide, PlaceholderType.CenteredTitle);//定位标题
                        }
                        if (shape != null)
                        {
                            // Throws if the placeholder is not an AutoShape; there is no catch at
                            // this level.
                            textRange = (shape as AutoShape).TextFrame.TextRange;
                        }
                    }
                    else if (objText.ToLower() == "centeredtitle")
                    {
                        // "centeredtitle" asks for the centred title directly, with no fallback to
                        // the plain title type.
                        shape = LocateShape(slide, PlaceholderType.CenteredTitle);//定位标题
                        if (shape != null)
                        {
                            textRange = (shape as AutoShape).TextFrame.TextRange;
                        }
                    }
                    else if (objText.ToLower() == "subtitle")
                    {
                        // A subtitle placeholder that is not an AutoShape makes the cast below
                        // give null, and the TextFrame access throws to the caller.
                        shape = LocateShape(slide, PlaceholderType.SubTitle);
                        if (shape != null)
                        {
                            textRange = (shape as AutoShape).TextFrame.TextRange;
                        }
                    }
                    else if (objText.ToLower().Contains("shapes["))
                    {
                        // shapes[k] counts every shape in the slide's collection, whatever its
                        // kind, starting at 1.
                        int shapeIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        if (shapeIndex <= slide.Shapes.Count)
                        {
                            // "shapes[1]" reads Shapes[0]. An index past the end leaves shape
                            // null, and the later switch is skipped.
                            shape = slide.Shapes[shapeIndex - 1];
                        }
                        // Shapes without a text frame, such as pictures, make this throw; the
                        // catch leaves textRange null so that non-font queries still work.
                        try
                        {
                            if (shape != null)
                            {
                                textRange = (shape as AutoShape).TextFrame.TextRange;
                            }
                        }
                        catch
                        {

                        }
                    }
                    else if (objText.ToLower().Contains("text["))
                    {
                        string t1 = string.Empty;
                        // As in the master method, inner brackets stay in the search text, because
                        // the end is found with LastIndexOf("]").
                        string tval = objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1);
                        // Every shape on the slide is tested, and the name filter below limits
                        // which ones are searched.
                        for (int i = 0; i < slide.Shapes.Count; i++)
                        {
                            // Only shapes whose names contain "标题", "内容" or "文本框" are searched.
                            if (slide.Shapes[i].Name.Contains("标题") || slide.Shapes[i].Name.Contains("内容") || slide.Shapes[i].Name.Contains("文本框"))
                            {
                                // Paragraphs are tested one by one. A shape whose name passes the
                                // filter but is not an AutoShape makes the cast give null, and
                                // this line throws.
                                for (int j = 0; j < (slide.Shapes[i] as AutoShape).TextFrame.Paragraphs.Count; j++)
                                {
                                    t1 = (slide.Shapes[i] as AutoShape).TextFrame.Paragraphs[j].Text;
                                    // Only the paragraph text is trimmed. So "  Hello " matches
                                    // "Hello", but " Hello" as the search text would not match
                                    // "Hello".
                                    if (t1.Trim() == tval)
                                    {
                                        shape = slide.Shapes[i];
                                        // An exact paragraph match keeps the first run of that
                                        // paragraph as the text range for font and hyperlink
                                        // queries.
                                        textRange = (slide.Shapes[i] as AutoShape).TextFrame.Paragraphs[j].FirstTextRange;
                                        // This break leaves only the paragraph loop, so later
                                        // shapes are still scanned and a later match overwrites
                                        // shape and textRange.
                                        break;
                                    }
                                    else if (t1.Contains(tval))
                                    {
                                        // A contains-match selects the shape, and the text range
                                        // becomes the run whose text equals tval exactly. If no
                                        // run matches, textRange keeps its earlier value.
                                        shape = slide.Shapes[i];
                                        foreach (TextRange tr in (slide.Shapes[i] as AutoShape).TextFrame.Paragraphs[j].TextRanges)
                                        {
                                            if (tr.Text == tval)
                                            {
                                                textRange = tr;
                                                break;
                                            }
                                        }
                                        // This break ends only the paragraph loop. The outer loop
                                        // moves on to the next shape.
                                        break;
                                    }
                                    else if (tval.Contains("...") && t1.Contains(tval.Substring(0, tval.IndexOf("...") - 1)))
                                    {
                                        // A prefix match sets the shape but not textRange. Font
                                        // queries then use whatever range an earlier match left,
                                        // or none.
                                        shape = slide.Shapes[i];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (objText.ToLower().Contains("lines["))
                    {
                        System.Text.StringBuilder sb = new StringBuilder();
                        // lines[k] is 1-based. Connectors are counted in collection order by name,
                        // as in the master version.
                        int lineIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        int ti = 0;//直接连接符个数
                        for (int i = 0; i < slide.Shapes.Count; i++)
                        {
                            if (slide.Shapes[i].Name.Contains("直接连接符"))
                            {
                                ++ti;
                                if (lineIndex == ti)
                                {
                                    // The k-th connector found is selected and the scan stops.
                                    shape = slide.Shapes[i];
                                    break;
                                }
                            }
                        }
                    }
                    else if (objText.ToLower().Contains("tables["))
                    {
                        System.Text.StringBuilder sb = new StringBuilder();
                        // tables[k] is parsed the same way. A k beyond the number of matching
                        // shapes leaves shape null, and the result is empty.
                        int tabIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        int ti = 0;//表格个数
                        for (int i = 0; i < slide.Shapes.Count; i++)
                        {
                            // Tables are counted in shape order by "表格" in the shape name;
                            // "tables[k]" is 1-based.
                            if (slide.Shapes[i].Name.Contains("表格"))
                            {
                                ++ti;
                                if (tabIndex == ti)
                                {
                                    // The first shape that reaches the requested table count is
                                    // selected.
                                    shape = slide.Shapes[i];
                                    break;
                                }
                            }
                        }
                        if (shape != null)
                        {
                            // A matched shape that is not an ITable is passed on as null.
                            // GetTablePro then throws on any property other than the length-4 and
                            // length-6 cases that do not match.
                            proValue = GetTablePro(shape as ITable, proName.ToLower(), out cpro);
                        }

                        remarks = cpro;
                        // The early return skips the fieldName switch, so only proName matters for
                        // tables.
                        return proValue;
                    }
                    else if (objText.ToLower().Contains("images["))
                    {
                        System.Text.StringBuilder sb = new StringBuilder();
                        // images[k] counts named pictures and filled picture placeholders
                        // together, with the same rule as the master method.
                        int imageIndex = int.Parse(objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1));
                        int ti = 0;//图片个数
                        for (int i = 0; i < slide.Shapes.Count; i++)
                        {
                            if (slide.Shapes[i].Name.Contains("图片"))
                            {
                                ++ti;
                                if (imageIndex != ti)
                                {
                                    continue;
                                }
                                else
                                {
                                    // A named picture at the requested count is taken directly,
                                    // without checking its embedded image.
                                    shape = slide.Shapes[i];
                                    break;
                                }
                            }
                            else
                            {
                                if (slide.Shapes[i].Placeholder != null && slide.Shapes[i].Placeholder.Type == PlaceholderType.Picture)
                                {
                                    try
                                    {
                                        // A picture placeholder whose cast gives null throws here,
                                        // and the catch skips it without counting.
                                        if ((slide.Shapes[i] as SlidePicture).PictureFill.Picture.EmbedImage != null)
                                        {
                                            ++ti;
                                            if (imageIndex == ti)
                                            {
                                                // The filled placeholder that brings the counter to
                                                // the requested index is selected.
                                                shape = slide.Shapes[i];
                                                break;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        if (shape != null)
                        {
                            // GetImagePro receives the lowercased proName and fills cpro with its
                            // own label.
                            proValue = GetImagePro(shape, proName.ToLower(), out cpro);
                        }

                        remarks = cpro;
                        return proValue;
                    }
                    else if (objText.ToLower().Contains("name["))
                    {
                        // The text inside name[...] is taken from objText as given, not
                        // lowercased, so the name match is case-sensitive.
                        System.Text.StringBuilder sb = new StringBuilder();
                        // Picks the last shape whose name contains the given text, since the loop
                        // has no break, and always reads it as an image.
                        string imageName = objText.Substring(objText.IndexOf("[") + 1, objText.LastIndexOf("]") - objText.IndexOf("[") - 1);
                        for (int i = 0; i < slide.Shapes.Count; i++)
                        {
                            // Contains matches partial names, so "name[1]" could match shapes
                            // named "Picture 1" and "Picture 10". The later one wins.
                            if (slide.Shapes[i].Name.Contains(imageName))
                            {
                                shape = slide.Shapes[i];
                            }
                        }
                        if (shape != null)
                        {
                            // The shape found by name is read as an image whatever its kind, so
                            // GetImagePro's picture-only reads may throw for other shapes.
                            proValue = GetImagePro(shape, proName.ToLower(), out cpro);
                        }

                        remarks = cpro;
                        return proValue;
                    }
                }
                #endregion
                // Without a located shape, proValue stays empty and the label stays unset. txt
                // still takes the empty value below.
                if (shape != null)
                {
                    // fieldName selects the property group, and proName selects the property
                    // inside it.
                    switch (fieldName.ToLower())
                    {
                        case "paragraphs":
                            #region Paragraphs正文
                            // Any failure, including non-text shapes, is swallowed and leaves
                            // proValue empty.
                            try
                            {
                                // This reads the whole frame, so paragraph queries cover every
                                // paragraph of the shape. This holds even when a text search
                                // matched only one of them.
                                ITextFrameProperties frame = (shape as AutoShape).TextFrame;
                                if (frame != null)
                                {
                                    System.Text.StringBuilder sb = new StringBuilder();
                                    switch (proName.ToLower())
                                    {
                                        case "space":
                                            #region Space
                                            // Each paragraph adds "[before,after]" in frame order,
                                            // so three paragraphs give three bracket pairs in a
                                            // row.
                                            for (int i = 0; i < frame.Paragraphs.Count; i++)
                                            {
                                                ParagraphProperties para = frame.Paragraphs[i];
                                                sb.AppendFormat("[{0},{1}]", para.SpaceBefore.ToString(), para.SpaceAfter.ToString());
                                            }
                                            // The label for space queries is set only after the
                                            // loop ends. If the loop throws, remarks stays empty.
                                            proValue = sb.ToString();
                                            cpro = "段前段后间距";
                                            #endregion
                                            break;
                                        case "linespacing":
                                            #region LineSpacing
                                            for (int i = 0; i < frame.Paragraphs.Count; i++)
                                            {
                                                ParagraphProperties para = frame.Paragraphs[i];
                                                sb.AppendFormat("[{0}]", para.LineSpacing.ToString());
                                            }
                                            proValue = sb.ToString();
                                            cpro = "行间距";
                                            #endregion
                                            break;
                                        case "liststyle":
                                            #region 项目符号类型
                                            for (int i = 0; i < frame.Paragraphs.Count; i++)
                                            {
                                                ParagraphProperties para = frame.Paragraphs[i];
                                                // Each entry pairs the bullet type with the bullet
                                                // style. A plain paragraph shows the "no bullet"
                                                // member names of both enums.
                                                sb.AppendFormat("[{0},{1}]", para.BulletType.ToString(), para.BulletStyle.ToString());
                                                // A newline goes between paragraphs only, not after
                                                // the last one, so three paragraphs give three
                                                // lines.
                                                if (i + 1 < frame.Paragraphs.Count)
                                                {
                                                    sb.Append(Environment.NewLine);
                                                }
                                            }
                                            proValue = sb.ToString();
                                            cpro = "项目符号样式";
                                            #endregion
                                            break;
                                        case "alignment":
                                            #region
                                            for (int i = 0; i < frame.Paragraphs.Count; i++)
                                            {
                                                ParagraphProperties para = frame.Paragraphs[i];
                                                // Alignment is an enum, so each paragraph gives its
                                                // member name in brackets.
                                                sb.AppendFormat("[{0}]", para.Alignment.ToString());
                                            }
                                            proValue = sb.ToString();
                                            cpro = "段落水平对齐方式";
                                            #endregion
                                            break;
                                        case "indent":
                                            #region
                                            for (int i = 0; i < frame.Paragraphs.Count; i++)
                                            {
                                                ParagraphProperties para = frame.Paragraphs[i];
                                                // Indent comes back per paragraph as a bracketed
                                                // number, in frame order.
                                                sb.AppendFormat("[{0}]", para.Indent.ToString());
                                            }
                                            proValue = sb.ToString();
                                            cpro = "段落首行缩进";
                                            #endregion
                                            break;
                                    }
                                }
                            }
                            catch { }
                            #endregion
                            break;
                        case "font":
                            #region font字体
                            // Without a text range, every font query returns an empty value and an
                            // empty label.
                            if (textRange != null)
                            {
                                switch (proName.ToLower())
                                {
                                    case "name":
                                        // Falls back to the default Latin font when the range sets
                                        // none of its own; if both are null, the name stays empty.
                                        if (textRange.LatinFont != null)
                                        {
                                            proValue = textRange.LatinFont.FontName.ToString();
                                        }
                                        else if (textRange.DefaultLatinFont != null)
                                        {
                                            proValue = textRange.DefaultLatinFont.FontName.ToString();
                                        }
                                        cpro = "字体名称";
                                        break;
                                    case "size":
                                        // FontHeight of the located range is reported as the font
                                        // size.
                                        proValue = textRange.FontHeight.ToString();
                                        cpro = "字体大小";
                                        break;
                                    case "bold":
                                        // IsBold and IsItalic are read from the range and written
                                        // out through their ToString.
                                        var b1 = textRange.IsBold;
                                        proValue = b1.ToString();
                                        cpro = "字体加粗";
                                        break;
                                    case "italic":
                                        var b2 = textRange.IsItalic;
                                        proValue = b2.ToString();
                                        cpro = "字体斜体";
                                        break;
                                    case "spacing":
                                        // As in the master method, CharacterSpacing is reported
                                        // under the character-spacing label.
                                        proValue = textRange.CharacterSpacing.ToString();
                                        cpro = "字间距";
                                        break;
                                    case "color":
                                        // The colour is taken from DisplayFill's SolidColor
                                        // whatever that fill's type is.
                                        var s1 = textRange.DisplayFill.SolidColor.Color;
                                        proValue = s1.ToString();
                                        cpro = "字体颜色";
                                        break;
                                    case "border":
                                        // TextLineFormat describes the outline drawn around the
                                        // characters, not a border around the shape.
                                        var f1 = textRange.TextLineFormat.FillType;
                                        // Three CRLF-separated lines: outline fill type, then
                                        // width, then line style.
                                        proValue = f1.ToString() + "\r\n";
                                        var d1 = textRange.TextLineFormat.Width;
                                        proValue = proValue + d1.ToString() + "\r\n";
                                        var l1 = textRange.TextLineFormat.Style;
                                        proValue = proValue + l1.ToString();
                                        cpro = "文本轮廓";
                                        break;
                                }
                            }
                            #endregion
                            break;
                        case "pictureformat":
                            #region PictureFormat
                            // "rectangle" is the only picture-format property. Its value joins
                            // position and size in the rectangle's ToString.
                            if (proName.ToLower() == "rectangle")
                            {
                                proValue = (shape as SlidePicture).Frame.Rectangle.ToString();
                                // Unlike the master version, this branch sets a label for the
                                // rectangle query.
                                cpro = "框架的坐标";
                            }
                            #endregion
                            break;
                        case "animationsettings":
                            #region AnimationSettings
                            // Every animation query scans the slide's main sequence and matches
                            // effects by shape Id.
                            switch (proName.ToLower())
                            {
                                case "effecttype":
                                    #region
                                    // Effects are visited in timeline order, so the first
                                    // "#"-separated entry is the earliest effect on this shape.
                                    foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in slide.Timeline.MainSequence)
                                    {
                                        // For each animation query, every main-sequence effect
                                        // aimed at this shape contributes, joined with "#" in
                                        // timeline order.
                                        if (effect.ShapeTarget.Id == shape.Id)
                                        {
                                            Spire.Presentation.Drawing.Animation.AnimationEffectType type = effect.AnimationEffectType;
                                            if (proValue == string.Empty)
                                            {
                                                proValue = type.ToString();
                                            }
                                            else
                                            {
                                                proValue = proValue + "#" + type.ToString();
                                            }
                                        }
                                    }
                                    cpro = "动画效果类型";
                                    #endregion
                                    break;
                                case "subtype":
                                    #region
                                    // Subtype entries follow the same order as effecttype, so the
                                    // n-th entries of the two results describe the same effect.
                                    foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in slide.Timeline.MainSequence)
                                    {
                                        if (effect.ShapeTarget.Id == shape.Id)
                                        {
                                            if (proValue == string.Empty)
                                            {
                                                proValue = effect.Subtype.ToString();
                                            }
                                            else
                                            {
                                                proValue = proValue + "#" + effect.Subtype.ToString();
                                            }
                                        }
                                    }
                                    cpro = "动画效果子类型";
                                    #endregion
                                    break;
                                case "duration":
                                    #region
                                    foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in slide.Timeline.MainSequence)
                                    {
                                        if (effect.ShapeTarget.Id == shape.Id)
                                        {
                                            if (proValue == string.Empty)
                                            {
                                                // Each matching effect's Timing.Duration is
                                                // appended, and two effects give a value like
                                                // "0.5#1".
                                                proValue = effect.Timing.Duration.ToString();
                                            }
                                            else
                                            {
                                                proValue = proValue + "#" + effect.Timing.Duration.ToString();
                                            }
                                        }
                                    }
                                    cpro = "动画持续时间";
                                    #endregion
                                    break;
                                case "repeatcount":
                                    #region
                                    foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in slide.Timeline.MainSequence)
                                    {
                                        if (effect.ShapeTarget.Id == shape.Id)
                                        {
                                            if (proValue == string.Empty)
                                            {
                                                // RepeatCount follows the same "#"-joined pattern. A
                                                // shape with no effects gives an empty value with
                                                // the label set.
                                                proValue = effect.Timing.RepeatCount.ToString();
                                            }
                                            else
                                            {
                                                proValue = proValue + "#" + effect.Timing.RepeatCount.ToString();
                                            }
                                        }
                                    }
                                    cpro = "动画重复次数";
                                    #endregion
                                    break;
                                case "iteratetype":
                                    #region
                                    foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in slide.Timeline.MainSequence)
                                    {
                                        if (effect.ShapeTarget.Id == shape.Id)
                                        {
                                            if (proValue == string.Empty)
                                            {
                                                // IterateType tells how an effect steps through
                                                // text, and one entry is added per matching effect.
                                                proValue = effect.IterateType.ToString();
                                            }
                                            else
                                            {
                                                proValue = proValue + "#" + effect.IterateType.ToString();
                                            }
                                        }
                                    }
                                    cpro = "动画文本效果";
                                    #endregion
                                    break;
                                case "iteratetimevalue":
                                    #region
                                    foreach (Spire.Presentation.Drawing.Animation.AnimationEffect effect in slide.Timeline.MainSequence)
                                    {
                                        if (effect.ShapeTarget.Id == shape.Id)
                                        {
                                            if (proValue == string.Empty)
                                            {
                                                // IterateTimeValue gives one value per matching
                                                // effect, joined with "#".
                                                proValue = effect.IterateTimeValue.ToString();
                                            }
                                            else
                                            {
                                                proValue = proValue + "#" + effect.IterateTimeValue.ToString();
                                            }
                                        }
                                    }
                                    cpro = "动画文本字符之间延迟时间";
                                    #endregion
                                    break;
                            }
                            #endregion
                            break;
                        default:
                            // Any other fieldName reaches this switch, where proName alone names a
                            // geometry, text, effect or line property.
                            switch (proName.ToLower())
                            {
                                case "size":
                                    #region size
                                    // Frame size written as "width*height"; for example a 720 by
                                    // 540 frame gives "720*540".
                                    proValue = shape.Frame.Width.ToString() + "*" + shape.Frame.Height.ToString();
                                    cpro = "形状大小";
                                    #endregion
                                    break;
                                case "text":
                                    #region
                                    // The whole text range of the shape is returned here, even if
                                    // a text search matched only one paragraph.
                                    proValue = (shape as AutoShape).TextFrame.TextRange.Text.ToString();
                                    cpro = "形状内容";
                                    break;
                                #endregion
                                case "left":
                                    #region
                                    // Left, Width, Height and Top come straight from IShape, so
                                    // they work for any located shape kind.
                                    proValue = shape.Left.ToString();
                                    cpro = "形状左距";
                                    break;
                                #endregion
                                case "padding":
                                    #region
                                    // The as-cast result is not null-checked, so for a
                                    // non-AutoShape this throws before the TextFrame test. The
                                    // margins are listed top, right, bottom, left, one per line.
                                    if ((shape as AutoShape).TextFrame != null)
                                    {
                                        // Each margin is prefixed with a Chinese caption, and the
                                        // four margins are joined with CRLF.
                                        proValue = "上边距：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.MarginTop + "\r\n";
                                        proValue = proValue + "右边距：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.MarginRight + "\r\n";
                                        proValue = proValue + "下边距：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.MarginBottom + "\r\n";
                                        proValue = proValue + "左边距：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.MarginLeft;
                                    }
                                    // This label is the same as the reflection query's, not a
                                    // margin label.
                                    cpro = "倒影效果";
                                    #endregion
                                    break;
                                case "reflect":
                                    #region
                                    // The reflection is read from the text range's effects, not
                                    // the shape's. If the range has none, the value is empty.
                                    if ((shape as AutoShape).TextFrame.TextRange.EffectDag.ReflectionEffect != null)
                                    {
                                        proValue = "模糊：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.ReflectionEffect.BlurRadius + "\r\n";
                                        proValue = proValue + "距离：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.ReflectionEffect.Distance;
                                    }

                                    cpro = "倒影效果";
                                    break;
                                #endregion
                                case "shadoweffect":
                                    #region
                                    // Shape-level outer shadow, read from the AutoShape's own
                                    // effect list. Four captioned lines are written: colour,
                                    // distance, blur, angle.
                                    if ((shape as AutoShape).EffectDag.OuterShadowEffect != null)
                                    {
                                        proValue = "颜色：";
                                        proValue = proValue + (shape as AutoShape).EffectDag.OuterShadowEffect.ColorFormat.Color + "\r\n";
                                        proValue = proValue + "距离：";
                                        proValue = proValue + (shape as AutoShape).EffectDag.OuterShadowEffect.Distance + "\r\n";
                                        proValue = proValue + "模糊：";
                                        proValue = proValue + (shape as AutoShape).EffectDag.OuterShadowEffect.BlurRadius + "\r\n";
                                        proValue = proValue + "角度：";
                                        proValue = proValue + (shape as AutoShape).EffectDag.OuterShadowEffect.Direction;
                                    }
                                    cpro = "形状阴影效果";
                                    #endregion
                                    break;
                                case "textshadoweffect":
                                    #region
                                    // Text-level outer shadow, read from the text range's effects.
                                    // It uses the same four captioned lines as the shape shadow.
                                    if ((shape as AutoShape).TextFrame.TextRange.EffectDag.OuterShadowEffect != null)
                                    {
                                        proValue = "颜色：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.OuterShadowEffect.ColorFormat.Color + "\r\n";
                                        proValue = proValue + "距离：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.OuterShadowEffect.Distance + "\r\n";
                                        proValue = proValue + "模糊：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.OuterShadowEffect.BlurRadius + "\r\n";
                                        proValue = proValue + "角度：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.OuterShadowEffect.Direction;
                                    }
                                    cpro = "文本阴影效果";
                                    #endregion
                                    break;
                                case "gloweffect":
                                    #region
                                    // The glow is read from the text range. It gives a captioned
                                    // colour line, then a captioned radius.
                                    if ((shape as AutoShape).TextFrame.TextRange.EffectDag.GlowEffect != null)
                                    {
                                        proValue = "颜色：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.GlowEffect.ColorFormat.Color + "\r\n";
                                        proValue = proValue + "大小：";
                                        proValue = proValue + (shape as AutoShape).TextFrame.TextRange.EffectDag.GlowEffect.Radius;
                                    }
                                    cpro = "文本发光效果";
                                    #endregion
                                    break;
                                case "hyperlink":
                                    #region
                                    // The hyperlink is read from the located text range, not from
                                    // the shape, so it is only reported for text shapes that were
                                    // found through a title or text lookup.
                                    if (shape.Name.Contains("内容") || shape.Name.Contains("标题") || shape.Name.Contains("文本框"))
                                    {
                                        // Only links to another slide are reported, as that
                                        // slide's SlideID. Any other action leaves the value
                                        // empty.
                                        if (textRange != null && textRange.ClickAction != null && textRange.ClickAction.ActionType == HyperlinkActionType.HyperlinkSlide)
                                        {
                                            proValue = textRange.ClickAction.TargetSlide.SlideID.ToString();
                                        }
                                    }
                                    cpro = "超级链接";
                                    #endregion
                                    break;
                                case "shapetype":
                                    #region
                                    // ShapeType is read through the AutoShape cast, so tables and
                                    // pictures reached through shapes[k] throw here.
                                    proValue = (shape as AutoShape).ShapeType.ToString();
                                    cpro = "形状类型";
                                    #endregion
                                    break;
                                case "verticaltexttype":
                                    #region
                                    // VerticalTextType tells the text direction of the frame. Its
                                    // enum member name is returned.
                                    proValue = (shape as AutoShape).TextFrame.VerticalTextType.ToString();
                                    cpro = "文字方向";
                                    #endregion
                                    break;
                                case "valignment":
                                    #region 垂直对齐
                                    // AnchoringType is the frame's vertical anchoring, returned
                                    // under the vertical-alignment label.
                                    proValue = (shape as AutoShape).TextFrame.AnchoringType.ToString();
                                    cpro = "垂直对齐方式";
                                    #endregion
                                    break;
                                case "width":
                                    #region
                                    proValue = shape.Width.ToString();
                                    cpro = "形状宽度";
                                    #endregion
                                    break;
                                case "height":
                                    #region
                                    proValue = shape.Height.ToString();
                                    cpro = "形状高度";
                                    #endregion
                                    break;
                                case "linewidth":
                                    #region
                                    // The line width comes from IShape.Line, with no cast needed.
                                    var line1 = shape.Line.Width;
                                    proValue = line1.ToString();
                                    cpro = "直线粗细";
                                    #endregion
                                    break;
                                case "linecolor":
                                    #region
                                    // SolidFillColor is read whatever the line's fill type is.
                                    var line2 = shape.Line.SolidFillColor.Color;
                                    proValue = line2.ToString();
                                    cpro = "直线颜色";
                                    #endregion
                                    break;
                                case "top":
                                    #region
                                    proValue = shape.Top.ToString();
                                    cpro = "形状上边距";
                                    #endregion
                                    break;
                                case "linespacing":
                                    #region
                                    // LineSpacing of the whole text range is reported under the
                                    // text-box line-height label.
                                    proValue = (shape as AutoShape).TextFrame.TextRange.LineSpacing.ToString();
                                    cpro = "文本框内文本行高";
                                    #endregion
                                    break;
                                case "background":
                                    #region
                                    // Each fill type maps to one detail value, as in the slide
                                    // background query. Any other type gives an empty string.
                                    if (shape.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Solid)
                                    {
                                        var c1 = shape.Fill.SolidColor.Color;
                                        proValue = c1.ToString();
                                    }
                                    else if (shape.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Gradient)
                                    {
                                        proValue = shape.Fill.Gradient.GradientStyle.ToString();
                                    }
                                    else if (shape.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Picture)
                                    {
                                        // Assumes an embedded image is present; if not, this
                                        // throws, and this method has no catch.
                                        proValue = shape.Fill.PictureFill.Picture.EmbedImage.Image.Size.ToString();
                                    }
                                    else if (shape.Fill.FillType == Spire.Presentation.Drawing.FillFormatType.Pattern)
                                    {
                                        proValue = shape.Fill.Pattern.PatternType.ToString();
                                    }
                                    else
                                    {
                                        // For fill types other than the four above, the value
                                        // stays empty but the label below is still set.
                                        proValue = string.Empty;
                                    }
                                    cpro = "形状背景";
                                    #endregion
                                    break;
                                case "border":
                                    #region
                                    // Three captioned CRLF-separated lines are built: line fill
                                    // type, width, colour. All are read through the AutoShape
                                    // cast.
                                    var fi1 = (shape as AutoShape).Line.FillType;
                                    proValue = "线型：" + fi1.ToString() + "\r\n";
                                    var d1 = (shape as AutoShape).Line.Width;
                                    proValue = proValue + "线宽：" + d1.ToString() + "\r\n";
                                    var s1 = (shape as AutoShape).Line.SolidFillColor.Color;
                                    proValue = proValue + "颜色：" + s1.ToString();
                                    cpro = "形状边框";
                                    #endregion
                                    break;
                            }
                            break;
                    }
                }
                // txt takes the value only when the slide was resolved. The early-return paths
                // above bypass this line.
                txt = proValue;
            }

            // remarks carries the last label assigned, which may be empty when the query matched
            // nothing.
            remarks = cpro;
            return txt;
        }

        #region
        /// <summary>
        /// Returns the first shape on the master that has a placeholder of the given type, or null
        /// if there is none.
        /// </summary>
        private IShape LocateMasterShape(IMasterSlide slide, PlaceholderType type)
        {
            // Shapes are scanned in collection order, and the scan stops at the first matching
            // placeholder.
            foreach (IShape shape in slide.Shapes)
            {
                // Shapes that are not placeholders are skipped by the null check before their type
                // is read.
                if (shape.Placeholder != null && shape.Placeholder.Type == type)
                    return shape as IShape;
            }

            // A null return tells the caller the master has no placeholder of that type.
            return null;
        }

        /// <summary>
        /// Returns the first shape on the slide that has a placeholder of the given type, or null;
        /// later placeholders of the same type are never seen.
        /// </summary>
        private IShape LocateShape(ISlide slide, PlaceholderType type)
        {
            // This is the slide counterpart of LocateMasterShape, scanning the slide's shapes in
            // collection order.
            foreach (IShape shape in slide.Shapes)
            {
                // The null check keeps non-placeholder shapes from being read for a type.
                if (shape.Placeholder != null && shape.Placeholder.Type == type)
                    return shape as IShape;
            }

            // Callers such as the title lookup treat null as "not found" and may try another type.
            return null;
        }

        /// <summary>
        /// pro arrives lowercased. Height and size are handled by a switch on the length; the
        /// second switch handles the other names. A null table throws on any matching property.
        /// </summary>
        private string GetTablePro(ITable tb, string pro, out string remarks)
        {
            // Both outputs start empty, so a property name that matches no case returns empty
            // value and label.
            string txt = string.Empty;
            string cpro = string.Empty;

            // Callers pass proName.ToLower(), which never yields null. An empty name matches no
            // case.
            if (pro != null)
            {
                int proLen = pro.Length;

                // The length switch only filters. For "height" (length 6) and "size" (length 4)
                // the text is matched again inside each case.
                switch (proLen)
                {
                    case 6:
                        #region 6 height[0]
                        switch (pro)
                        {
                            case "height":
                                {
                                    // Height is read from the table object. A null table throws
                                    // here, and the exception reaches the caller.
                                    txt = tb.Height.ToString();
                                    cpro = "表格高度";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 4:
                        #region size
                        switch (pro)
                        {
                            case "size":
                                {
                                    // Width and height are written on two captioned lines, width
                                    // first.
                                    txt = "宽度：" + tb.Width.ToString() + "\r\n";
                                    txt = txt + "高度：" + tb.Height.ToString();
                                    cpro = "表格大小";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    default:
                        break;
                }
                // This second switch runs after the length switch for every name. Since "height"
                // and "size" do not appear in it, each name is handled by only one switch.
                switch (pro)
                {
                    case "width":
                        // Width comes straight from the table object as a number.
                        txt = tb.Width.ToString();
                        cpro = "表格宽度";
                        break;
                    case "cells":
                        // Row and column counts on two lines, for example "行数：3" and "列数：4".
                        txt = "行数：" + tb.TableRows.Count + "\r\n";
                        // The row count comes from TableRows and the column count from
                        // ColumnsList.
                        txt = txt + "列数：" + tb.ColumnsList.Count;
                        cpro = "表格规格";
                        break;
                    case "fontname":
                        {
                            var sb = new StringBuilder();
                            // Cells are visited row by row, left to right, with one bracketed
                            // entry per cell.
                            for (int i = 0; i < tb.TableRows.Count; i++)
                            {
                                for (int j = 0; j < tb.ColumnsList.Count; j++)
                                {
                                    // Each cell gives "[font]", with the default Latin font used
                                    // when the run sets none. Cells run left to right, and rows
                                    // are separated by a newline with none after the last row.
                                    if (tb.TableRows[i][j].TextFrame.TextRange.LatinFont == null)
                                    {
                                        // When the run has no Latin font of its own, the default
                                        // Latin font's name is used.
                                        sb.AppendFormat("[{0}]", tb.TableRows[i][j].TextFrame.TextRange.DefaultLatinFont.FontName.ToString());
                                    }
                                    else
                                    {
                                        sb.AppendFormat("[{0}]", tb.TableRows[i][j].TextFrame.TextRange.LatinFont.FontName.ToString());
                                    }
                                }
                                // A newline follows every row except the last, so a 2-by-3 table
                                // gives two lines of three brackets.
                                if (i != tb.TableRows.Count - 1)
                                {
                                    sb.Append(Environment.NewLine);
                                }

                            }
                            txt = sb.ToString();
                            cpro = "表格字体名称";
                        }
                        break;
                    case "fontsize":
                        {
                            var sb = new StringBuilder();
                            for (int i = 0; i < tb.TableRows.Count; i++)
                            {
                                for (int j = 0; j < tb.ColumnsList.Count; j++)
                                {
                                    // Each cell contributes "[height]" from its text range, in the
                                    // same row layout as the font-name query.
                                    sb.AppendFormat("[{0}]", tb.TableRows[i][j].TextFrame.TextRange.FontHeight.ToString());
                                }
                                if (i != tb.TableRows.Count - 1)
                                {
                                    sb.Append(Environment.NewLine);
                                }

                            }
                            txt = sb.ToString();
                            cpro = "表格字体大小";
                        }
                        break;
                    case "color":
                        // sb1 gets its own name because this case shares the switch scope with the
                        // other cases' block-scoped builders.
                        var sb1 = new StringBuilder();
                        for (int i = 0; i < tb.TableRows.Count; i++)
                        {
                            for (int j = 0; j < tb.ColumnsList.Count; j++)
                            {
                                // Each cell gives "[top,right,bottom,left]" border colours, in
                                // that order.
                                sb1.AppendFormat("[{0},{1},{2},{3}]", tb.TableRows[i][j].BorderTopDisplayColor.ToString(),
                                    tb.TableRows[i][j].BorderRightDisplayColor.ToString(), tb.TableRows[i][j].BorderBottomDisplayColor.ToString(),
                                    tb.TableRows[i][j].BorderLeftDisplayColor.ToString());
                            }
                            // Rows are separated by newlines with none after the last, matching
                            // the font queries.
                            if (i != tb.TableRows.Count - 1)
                            {
                                sb1.Append(Environment.NewLine);
                            }

                        }
                        // An empty table gives an empty string, with the label still set.
                        txt = sb1.ToString();
                        cpro = "表格边框颜色";
                        break;
                }
            }

            // remarks is assigned once, at the end, so an exception inside a case skips it and
            // reaches the caller.
            remarks = cpro;
            return txt;
        }

        /// <summary>
        /// pro arrives lowercased. It is matched first on its length, then on its text, so adding a
        /// property means adding it under the case for its length.
        /// </summary>
        private string GetImagePro(IShape shape, string pro, out string remarks)
        {
            // Both outputs start empty. Unmatched names, and names whose length has no case,
            // return empty value and label.
            string txt = string.Empty;
            string cpro = string.Empty;
            // Callers pass a lowercased string, so this check only guards direct calls.
            if (pro != null)
            {
                int proLen = pro.Length;
                // The case labels are string lengths: 3 is "top", 4 is "size" or "left", 5 is
                // "width", 6 is "height", and so on.
                switch (proLen)
                {
                    // Length 4 covers two names, which the inner switch then tells apart.
                    case 4:
                        #region 4 size[1] left[3]
                        switch (pro)
                        {
                            case "size":
                                {
                                    // Reports the pixel size of the embedded bitmap, not the size
                                    // on the slide, and throws for shapes that are not
                                    // SlidePicture.
                                    txt = (shape as SlidePicture).PictureFill.Picture.EmbedImage.Image.Size.ToString();
                                    cpro = "图片大小";
                                }
                                break;
                            case "left":
                                {
                                    // Shapes named with "图片" are read as SlidePicture. Picture
                                    // placeholders, which are counted without that name, take the
                                    // generic IShape path.
                                    if (shape.Name.Contains("图片"))
                                    {
                                        // The SlidePicture cast gives null for a named shape of
                                        // another kind, and Left then throws.
                                        txt = (shape as SlidePicture).Left.ToString();
                                    }
                                    else
                                    {
                                        // Unnamed shapes, such as picture placeholders counted
                                        // through their embedded image, are read through IShape.
                                        txt = shape.Left.ToString();
                                    }
                                    cpro = "图片相对于左上角垂直位置";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 5:
                        #region 5 width[0]
                        switch (pro)
                        {
                            // For "width", the unit depends on the branch, as the comment inside
                            // the branch explains.
                            case "width":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        // Named pictures report the bitmap width in pixels, while
                                        // the other branch reports the shape width on the slide,
                                        // so the two are not in the same unit.
                                        txt = (shape as SlidePicture).PictureFill.Picture.EmbedImage.Image.Width.ToString();
                                    }
                                    else
                                    {
                                        // Unnamed shapes report their on-slide width through
                                        // IShape.
                                        txt = shape.Width.ToString();
                                    }
                                    cpro = "图片宽度";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 6:
                        #region 6 height[0]
                        switch (pro)
                        {
                            case "height":
                                {
                                    // Height follows the same rule as width: bitmap pixels for
                                    // named pictures, shape height otherwise.
                                    if (shape.Name.Contains("图片"))
                                    {
                                        txt = (shape as SlidePicture).PictureFill.Picture.EmbedImage.Image.Height.ToString();
                                    }
                                    else
                                    {
                                        txt = shape.Height.ToString();
                                    }
                                    cpro = "图片高度";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 3:
                        #region 3 top[1]
                        switch (pro)
                        {
                            // Top follows the same name test as left, reading through SlidePicture
                            // or IShape.
                            case "top":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        txt = (shape as SlidePicture).Top.ToString();
                                    }
                                    else
                                    {
                                        txt = shape.Top.ToString();
                                    }
                                    cpro = "图片相对于左上角垂直位置";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 8:
                        #region 8 rotation[0]
                        switch (pro)
                        {
                            // Rotation is read from SlidePicture for named pictures and from
                            // IShape for the rest.
                            case "rotation":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        txt = (shape as SlidePicture).Rotation.ToString();
                                    }
                                    else
                                    {
                                        txt = shape.Rotation.ToString();
                                    }
                                    cpro = "图片相对于左上角垂直位置";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 12:
                        #region 12 shadoweffect
                        switch (pro)
                        {
                            // Length 12 is "shadoweffect". The shadow is read from the picture's
                            // effect list, or the shape's for unnamed shapes.
                            case "shadoweffect":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        if ((shape as SlidePicture).EffectDag.OuterShadowEffect != null)
                                        {
                                            // Four captioned CRLF-separated lines are written:
                                            // colour, distance, blur radius, direction.
                                            txt = "颜色：" + (shape as SlidePicture).EffectDag.OuterShadowEffect.ColorFormat.Color + "\r\n";
                                            txt = txt + "距离：" + (shape as SlidePicture).EffectDag.OuterShadowEffect.Distance + "\r\n";
                                            txt = txt + "模糊：" + (shape as SlidePicture).EffectDag.OuterShadowEffect.BlurRadius + "\r\n";
                                            txt = txt + "角度：" + (shape as SlidePicture).EffectDag.OuterShadowEffect.Direction;
                                        }
                                    }
                                    else
                                    {
                                        // Without an outer shadow, this leaves txt empty, but the
                                        // label is still set.
                                        if (shape.EffectDag.OuterShadowEffect != null)
                                        {
                                            txt = "颜色：" + shape.EffectDag.OuterShadowEffect.ColorFormat.Color + "\r\n";
                                            txt = txt + "距离：" + shape.EffectDag.OuterShadowEffect.Distance + "\r\n";
                                            txt = txt + "模糊：" + shape.EffectDag.OuterShadowEffect.BlurRadius + "\r\n";
                                            txt = txt + "角度：" + shape.EffectDag.OuterShadowEffect.Direction;
                                        }
                                    }
                                    cpro = "图片阴影效果";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 14:
                        #region 14 softedgeeffect[7]
                        switch (pro)
                        {
                            // Length 14 is "softedgeeffect". The soft-edge radius is reported when
                            // that effect exists.
                            case "softedgeeffect":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        if ((shape as SlidePicture).EffectDag.SoftEdgeEffect != null)
                                        {
                                            // Only the radius is returned, as a bare number
                                            // without a caption.
                                            txt = (shape as SlidePicture).EffectDag.SoftEdgeEffect.Radius.ToString();
                                        }
                                    }
                                    else
                                    {
                                        if (shape.EffectDag.SoftEdgeEffect != null)
                                        {
                                            // The unnamed-shape branch reads the same radius
                                            // through IShape's effects.
                                            txt = shape.EffectDag.SoftEdgeEffect.Radius.ToString();
                                        }
                                    }
                                    cpro = "图片柔化边缘";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 16:
                        #region 16 reflectioneffect[7]
                        switch (pro)
                        {
                            // Length 16 is "reflectioneffect". Blur and distance are read from the
                            // reflection when one is present.
                            case "reflectioneffect":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        if ((shape as SlidePicture).EffectDag.ReflectionEffect != null)
                                        {
                                            // Named pictures give two captioned lines, blur then
                                            // distance.
                                            txt = "模糊：" + (shape as SlidePicture).EffectDag.ReflectionEffect.BlurRadius + "\r\n";
                                            txt = txt + "距离：" + (shape as SlidePicture).EffectDag.ReflectionEffect.Distance;
                                        }
                                    }
                                    else
                                    {
                                        if (shape.EffectDag.ReflectionEffect != null)
                                        {
                                            // Unlike the picture branch, the values are given
                                            // without labels: blur, then distance, one per line.
                                            txt = shape.EffectDag.ReflectionEffect.BlurRadius + "\r\n";
                                            txt = txt + shape.EffectDag.ReflectionEffect.Distance;
                                        }
                                    }
                                    cpro = "图片倒影效果";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    case 9:
                        #region 9 hyperlink[7]
                        switch (pro)
                        {
                            // Length 9 is "hyperlink". Named pictures and other shapes read the
                            // click action differently.
                            case "hyperlink":
                                {
                                    if (shape.Name.Contains("图片"))
                                    {
                                        // Named pictures read the click through an IEmbedImage
                                        // cast and report only links to another slide.
                                        if ((shape as IEmbedImage).Click != null && (shape as IEmbedImage).Click.ActionType == HyperlinkActionType.HyperlinkSlide)
                                        {
                                            txt = (shape as IEmbedImage).Click.TargetSlide.SlideID.ToString();
                                        }
                                    }
                                    else
                                    {
                                        // Non-picture shapes report the click action's text, while
                                        // named pictures report the target slide ID; no click
                                        // action gives an empty string.
                                        if (shape.Click != null)
                                        {
                                            // The action's ToString is returned here, whatever the
                                            // action type.
                                            txt = shape.Click.Action.ToString();
                                        }
                                    }
                                    cpro = "图片超级链接";
                                }
                                break;
                            default: break;
                        }
                        #endregion
                        break;
                    // Lengths with no case, such as 7, fall through here and leave both outputs
                    // empty.
                    default:
                        break;
                }
            }
            // remarks receives the label set by the matched case, or an empty string when nothing
            // matched.
            remarks = cpro;
            return txt;
        }
        #endregion
    }
}
