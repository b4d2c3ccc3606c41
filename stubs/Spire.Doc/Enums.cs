// A small replacement of the Spire.Doc API, written from the calls that MineVo makes (003 XSpireDoc, 008),
// over DocumentFormat.OpenXml. This file: the enumerations those calls read. Values named after the
// Open XML attribute values they come from are parsed by name (case-insensitive).
namespace Spire.Doc
{
    public enum FootnoteType { Footnote, Endnote }
}

namespace Spire.Doc.Documents
{
    public enum DocumentObjectType
    {
        Section, Body, HeaderFooter, Paragraph, Table, TableRow, TableCell, TextRange, Field, TextBox,
        DocPicture, ShapeObject, StructureDocumentTag, BookmarkStart, Footnote, Comment
    }

    public enum BackgroundType { NoBackground, Color, Gradient, Picture, Texture }

    /// <summary>Border line styles, named as in w:val of a border element; Art stands for the picture borders.</summary>
    public enum BorderStyle
    {
        None, Single, Thick, Double, Dotted, Dashed, DotDash, DotDotDash, Triple, ThinThickSmallGap, ThickThinSmallGap,
        ThinThickThinSmallGap, ThinThickMediumGap, ThickThinMediumGap, ThinThickThinMediumGap, ThinThickLargeGap,
        ThickThinLargeGap, ThinThickThinLargeGap, Wave, DoubleWave, DashSmallGap, DashDotStroked, ThreeDEmboss,
        ThreeDEngrave, Outset, Inset, Art
    }

    /// <summary>Emphasis marks, named as in w:em.</summary>
    public enum Emphasis { None, Dot, Comma, Circle, UnderDot }

    public enum FieldType
    {
        FieldUnknown, FieldHyperlink, FieldPage, FieldNumPages, FieldSectionPages, FieldPageRef, FieldRef, FieldTOC,
        FieldTOA, FieldIndex, FieldDate, FieldTime, FieldCreateDate, FieldSaveDate, FieldPrintDate, FieldMergeField,
        FieldSeq, FieldIf, FieldFormula, FieldAuthor, FieldTitle, FieldFileName, FieldNumWords, FieldSymbol,
        FieldIncludePicture, FieldDocProperty, FieldNoteRef, FieldQuote, FieldEq
    }

    public enum HorizontalAlignment { Left, Center, Right, Justify, Distribute }

    public enum LayoutType { AutoFit, Fixed }

    public enum LineNumberingRestartMode { None, NewPage, NewSection, Continuous }

    public enum ListType { NoList, Numbered, Bulleted }

    public enum OutlineLevel { Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, Body }

    public enum PageOrientation { Portrait, Landscape }

    /// <summary>Page number formats, named as in w:pgNumType/@w:fmt.</summary>
    public enum PageNumberStyle
    {
        Decimal, UpperRoman, LowerRoman, UpperLetter, LowerLetter, Ordinal, CardinalText, OrdinalText, DecimalZero,
        DecimalEnclosedCircle, DecimalEnclosedCircleChinese, DecimalFullWidth, DecimalHalfWidth, NumberInDash,
        ChineseCounting, ChineseCountingThousand, ChineseLegalSimplified, IdeographTraditional, IdeographZodiac,
        IdeographDigital, IdeographEnclosedCircle, TaiwaneseCounting, JapaneseCounting, Bullet, None
    }

    public enum RowAlignment { Left, Center, Right }

    public enum StyleType { ParagraphStyle, CharacterStyle, TableStyle, ListStyle }

    public enum SubSuperScript { None, SuperScript, SubScript }

    /// <summary>Text flow of a text box: LeftToRight is horizontal text.</summary>
    public enum TextDirection { LeftToRight, TopToBottom, BottomToTop, Stacked }

    /// <summary>Underline styles, named as in w:u.</summary>
    public enum UnderlineStyle
    {
        None, Single, Words, Double, Thick, Dotted, DottedHeavy, Dash, DashedHeavy, DashLong, DashLongHeavy, DotDash,
        DashDotHeavy, DotDotDash, DashDotDotHeavy, Wave, WavyHeavy, WavyDouble
    }

    public enum WatermarkType { NoWatermark, PictureWatermark, TextWatermark }

    public enum ShapeHorizontalAlignment { None, Left, Center, Right, Inside, Outside }

    public enum ShapeVerticalAlignment { None, Top, Center, Bottom, Inside, Outside }

    public enum TextWrappingStyle { Inline, TopAndBottom, Square, InFrontOfText, Behind, Tight, Through }

    public enum ShapeLineStyle { Single, Double, ThickThin, ThinThick, Triple }

    public enum GradientShadingStyle { Horizontal, Vertical, DiagonalUp, DiagonalDown, FromCorner, FromCenter }

    public enum GradientShadingVariant { ShadingDown, ShadingUp, ShadingMiddle, ShadingOut }
}
