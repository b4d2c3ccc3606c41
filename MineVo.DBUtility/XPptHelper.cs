/*
 * Opens a presentation package read-only with the Open XML SDK and walks its slide ID list in
 * order. Each ID is resolved to its SlidePart through the relationship ID, and a slide number is
 * computed for it. The document is disposed as soon as Open returns.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
namespace MineVo.DBUtility
{
    public class XPptHelper
    {
        PresentationDocument preDoc = null;
        public XPptHelper()
        {

        }
        public void Open(string filePath)
        {
            // The false argument opens the package read-only. The using block disposes preDoc at
            // the end of Open, so later calls cannot use it.
            using (preDoc = PresentationDocument.Open(filePath, false))
            {
                var presentation = preDoc.PresentationPart.Presentation;

                //遍历slides
                foreach (var slideId in presentation.SlideIdList.ChildElements.OfType<DocumentFormat.OpenXml.Presentation.SlideId>())
                {
                    // The relationship ID maps to a part; the "as" cast yields null for parts that
                    // are not slides, and those are skipped.
                    var slidePart = preDoc.PresentationPart.GetPartById(slideId.RelationshipId) as SlidePart;

                    if (slidePart != null && slidePart.Slide != null)
                    {
                        // Uses FirstSlideNum when set, or else this slide's zero-based position,
                        // so the third slide gives 2.
                        int firstSlideNumber = presentation.FirstSlideNum == null ? presentation.SlideIdList.ToList().IndexOf(slideId) : presentation.FirstSlideNum.Value;
                        var slide = slidePart.Slide;
                    }
                }
            }
        }
        public void Close()
        {
        }
    }
}
