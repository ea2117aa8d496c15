// Stand-in for the spreadsheet model's enumerations (Syncfusion.XlsIO): alignment, borders, fills, page setup, warnings.
using System;

namespace Syncfusion.XlsIO
{
	public enum ExcelBordersIndex { DiagonalDown = 5, DiagonalUp = 6, EdgeLeft = 7, EdgeTop = 8, EdgeBottom = 9, EdgeRight = 10, InsideVertical = 11, InsideHorizontal = 12 }
	public enum ExcelLineStyle { None, Thin, Medium, Dashed, Dotted, Thick, Double, Hair, Medium_dashed, Dash_dot, Medium_dash_dot, Dash_dot_dot, Medium_dash_dot_dot, Slanted_dash_dot }
	public enum ExcelHAlign { HAlignGeneral, HAlignLeft, HAlignCenter, HAlignRight, HAlignFill, HAlignJustify, HAlignCenterAcrossSelection, HAlignDistributed }
	public enum ExcelVAlign { VAlignTop, VAlignCenter, VAlignBottom, VAlignJustify, VAlignDistributed }
	public enum ExcelHorizontalAlignment { Left, Center, Right, Justify, Distributed, LeftMiddle, CenterMiddle, RightMiddle }
	public enum ExcelVerticalAlignment { Top, Middle, Bottom, TopCentered, MiddleCentered, BottomCentered }
	public enum ExcelCommentHAlign { Left = 1, Center, Right, Justified, Distributed = 7 }
	public enum ExcelCommentVAlign { Top = 1, Center, Bottom, Justified, Distributed = 7 }
	public enum ExcelPattern { None, Solid, Percent50, Percent25, Percent12, Percent06, DarkHorizontal, DarkVertical, DarkDownwardDiagonal, DarkUpwardDiagonal, ForwardDiagonal, Percent70, Horizontal, Vertical, LightDownwardDiagonal, LightUpwardDiagonal, Angle, Percent60, Percent10, Percent05, Gradient }
	public enum ExcelFillType { SolidColor, Pattern, Texture, Picture, Gradient }
	public enum ExcelGradientStyle { Horizontal, Vertical, Diagonl_Up, Diagonl_Down, From_Corner, From_Center, Diagonal_Up = Diagonl_Up, Diagonal_Down = Diagonl_Down }
	public enum ExcelGradientVariants { ShadingVariants_1 = 1, ShadingVariants_2, ShadingVariants_3, ShadingVariants_4 }
	public enum ExcelGradientPattern { Pat_5_Percent = 1, Pat_10_Percent, Pat_20_Percent, Pat_25_Percent, Pat_30_Percent, Pat_40_Percent, Pat_50_Percent, Pat_60_Percent, Pat_70_Percent, Pat_75_Percent, Pat_80_Percent, Pat_90_Percent, Pat_Light_Downward_Diagonal, Pat_Light_Upward_Diagonal, Pat_Dark_Downward_Diagonal, Pat_Dark_Upward_Diagonal, Pat_Wide_Downward_Diagonal, Pat_Wide_Upward_Diagonal, Pat_Light_Vertical, Pat_Light_Horizontal, Pat_Narrow_Vertical, Pat_Narrow_Horizontal, Pat_Dark_Vertical, Pat_Dark_Horizontal, Pat_Dashed_Downward_Diagonal, Pat_Dashed_Upward_Diagonal, Pat_Dashed_Horizontal, Pat_Dashed_Vertical, Pat_Small_Confetti, Pat_Large_Confetti, Pat_Zig_Zag, Pat_Wave, Pat_Diagonal_Brick, Pat_Horizontal_Brick, Pat_Weave, Pat_Plaid, Pat_Divot, Pat_Dotted_Grid, Pat_Dotted_Diamond, Pat_Shingle, Pat_Trellis, Pat_Sphere, Pat_Small_Grid, Pat_Large_Grid, Pat_Small_Checker_Board, Pat_Large_Checker_Board, Pat_Outlined_Diamond, Pat_Solid_Diamond }
	public enum ExcelTexture { Newsprint = 1, Recycled_Paper, Parchment, Stationary, Blue_Tissue_Paper, Pink_Tissue_Paper, Purple_Mesh, Bouquet, Cork, Walnut, Oak, Medium_Wood, Denim, Woven_Mat, Papyrus, Canvas, Fish_Fossil, Sand, Green_Marble, White_Marble, Brown_Marble, Granite, Paper_Bag, Water_Droplets, User_Defined }
	public enum ExcelUnderline { None, Single, Double, SingleAccounting = 0x21, DoubleAccounting = 0x22 }
	public enum ExcelFontVertialAlignment { Baseline, Superscript, Subscript }
	public enum ExcelKnownColors
	{
		Black_2 = 0, White_2, Red_2, Green_2, Blue_2, Yellow_2, Magenta_2, Cyan_2,
		Black = 8, White, Red, Bright_green, Blue, Yellow, Pink, Turquoise, Dark_red, Green, Dark_blue, Dark_yellow, Violet, Teal, Grey_25_percent, Grey_50_percent,
		Periwinkle, Plum, Ivory, Light_turquoise, Dark_purple, Coral, Ocean_blue, Ice_blue, Dark_blue2, Pink2, Yellow2, Turquoise2, Violet2, Dark_red2, Teal2, Blue2,
		Sky_blue, Light_turquoise1, Light_green, Light_yellow, Pale_blue, Rose, Lavender, Tan, Light_blue, Aqua, Lime, Gold, Light_orange, Orange, Blue_grey, Grey_40_percent,
		Dark_teal, Sea_green, Dark_green, Olive_green, Brown, Plum2, Indigo, Grey_80_percent,
		None = 0x41, Custom0 = 0x42
	}
	public enum ExcelPageOrientation { Landscape, Portrait }
	public enum ExcelOrder { DownThenOver, OverThenDown }
	public enum ExcelPrintLocation { PrintInPlace, PrintNoComments, PrintSheetEnd }
	public enum ExcelPrintErrors { PrintErrorsDisplayed, PrintErrorsBlank, PrintErrorsDash, PrintErrorsNA }
	public enum ExcelPaperSize
	{
		PaperLetter = 1, PaperLetterSmall, PaperTabloid, PaperLedger, PaperLegal, PaperStatement, PaperExecutive, PaperA3, PaperA4, PaperA4Small, PaperA5, PaperB4, PaperB5, PaperFolio, PaperQuarto, Paper10x14, Paper11x17, PaperNote,
		PaperEnvelope9, PaperEnvelope10, PaperEnvelope11, PaperEnvelope12, PaperEnvelope14, PaperCsheet, PaperDsheet, PaperEsheet, PaperEnvelopeDL, PaperEnvelopeC5, PaperEnvelopeC3, PaperEnvelopeC4, PaperEnvelopeC6, PaperEnvelopeC65,
		PaperEnvelopeB4, PaperEnvelopeB5, PaperEnvelopeB6, PaperEnvelopeItaly, PaperEnvelopeMonarch, PaperEnvelopePersonal, PaperFanfoldUS, PaperFanfoldStdGerman, PaperFanfoldLegalGerman, PaperUser = 256
	}
	public enum ExcelHyperLinkType { None, Url, File, Unc, Workbook }
	public enum ExcelBuiltInProperty { Title = 2, Subject, Author, Keywords, Comments, Template, LastAuthor, RevisionNumber, EditTime, LastPrinted, CreationDate, LastSaveDate, PageCount, WordCount, CharCount, Thumbnail, ApplicationName, Security, Category = 0x1002, Company = 0x100F, Manager = 0x100E }
	public enum WarningType { Unsupported, NotSupported, Mismatch, FontSubstitute, Rendering, Exceptions }
	public enum MeasureUnits { Pixel, Point, Inch, MM, Centimeter, EMU }
	public enum WorksheetVisibility { Visible, Hidden, StrongHidden }
	public enum ExcelReadingOrderType { Context, LeftToRight, RightToLeft }
	public enum ExcelVersion { Excel97to2003, Excel2007, Excel2010, Excel2013, Excel2016, Xlsx }
}
