using System;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// How the sheet content is scaled onto the PDF pages.
	/// </summary>
	public enum LayoutOptions
	{
		/// <summary>Each sheet's page setup decides (fit to pages, zoom).</summary>
		Automatic,
		FitSheetOnOnePage,
		FitAllColumnsOnOnePage,
		FitAllRowsOnOnePage,
		NoScaling,
		CustomScaling
	}

	/// <summary>
	/// Whether cell gridlines are drawn.
	/// </summary>
	public enum GridLinesDisplayStyle
	{
		Visible,
		Invisible,
		/// <summary>Gridlines follow the sheet's "print gridlines" page setting.</summary>
		PageSetupSettings,
		/// <summary>Another name for PageSetupSettings: the two are one setting.</summary>
		Sheet = PageSetupSettings
	}

	/// <summary>
	/// Whether page headers and footers of the sheets are drawn.
	/// </summary>
	public class HeaderFooterOption
	{
		public bool ShowHeader { get; set; } = true;
		public bool ShowFooter { get; set; } = true;
	}

	/// <summary>
	/// Options of a workbook, worksheet or chart conversion to PDF.
	/// </summary>
	public class XlsIORendererSettings
	{
		public LayoutOptions LayoutOptions { get; set; } = LayoutOptions.Automatic;
		public GridLinesDisplayStyle DisplayGridLines { get; set; } = GridLinesDisplayStyle.Invisible;
		public HeaderFooterOption HeaderFooterOption { get; set; } = new HeaderFooterOption();
		/// <summary>Tags the PDF (structure tree) for accessibility.</summary>
		public bool AutoTag { get; set; }
		/// <summary>Right-to-left drawing; set from each worksheet during conversion.</summary>
		public bool EnableRTL { get; set; }
		public bool EmbedFonts { get; set; }
		public bool AutoDetectComplexScript { get; set; }
		/// <summary>Adds a bookmark per sheet.</summary>
		// The converter only reads this as a switch (on: one bookmark on each sheet's first page) and
		// leaves it false after a conversion; nothing in it fixes the default, so on is a choice.
		public bool ExportBookmarks { get; set; } = true;
		/// <summary>Headers/footers are finished with each sheet: &amp;P and &amp;N become page fields the PDF fills in per page.</summary>
		public bool RenderBySheet { get; set; }
		public PdfConformanceLevel PdfConformanceLevel { get; set; } = PdfConformanceLevel.None;
		/// <summary>Emits pages that hold no content.</summary>
		public bool IsConvertBlankPage { get; set; }
		/// <summary>Document the pages are added to; a new one when null.</summary>
		public PdfDocument TemplateDocument { get; set; }
		public bool ThrowWhenExcelFileIsEmpty { get; set; }
		/// <summary>&amp;F in headers/footers shows the file name with its extension.</summary>
		public bool ShowFileNameWithExtension { get; set; }
		/// <summary>Pictures keep their own resolution instead of the drawn size.</summary>
		public bool ExportQualityImage { get; set; }
		/// <summary>Copies the workbook's document properties into the PDF.</summary>
		public bool ExportDocumentProperties { get; set; }
		/// <summary>Form controls become PDF form fields.</summary>
		public bool EnableFormFields { get; set; }

		// Paper size code -> width, height (portrait) and whether the numbers are inches (else mm).
		private static readonly (int code, float width, float height, bool inches)[] s_paperSizes =
		{
			(1, 8.5f, 11f, true), (2, 8.5f, 11f, true), (3, 11f, 17f, true), (4, 17f, 11f, true),
			(5, 8.5f, 14f, true), (6, 5.5f, 8.5f, true), (7, 7.25f, 10.5f, true), (8, 297f, 420f, false),
			(9, 210f, 297f, false), (10, 210f, 297f, false), (11, 148f, 210f, false), (12, 250f, 353f, false),
			(13, 176f, 250f, false), (14, 8.5f, 13f, true), (15, 215f, 275f, false), (16, 10f, 14f, true),
			(17, 11f, 17f, true), (18, 8.5f, 11f, true), (19, 3.875f, 8.875f, true), (20, 4.125f, 9.5f, true),
			(21, 4.5f, 10.375f, true), (22, 4.75f, 11f, true), (23, 5f, 11.5f, true), (24, 17f, 22f, true),
			(25, 22f, 34f, true), (26, 34f, 44f, true), (27, 110f, 220f, false), (28, 162f, 229f, false),
			(29, 324f, 458f, false), (30, 229f, 324f, false), (31, 114f, 162f, false), (32, 114f, 229f, false),
			(33, 250f, 353f, false), (34, 176f, 250f, false), (35, 176f, 125f, false), (36, 110f, 230f, false),
			(37, 3.875f, 7.5f, true), (38, 3.625f, 6.5f, true), (39, 14.875f, 11f, true), (40, 8.5f, 12f, true),
			(41, 8.5f, 13f, true), (42, 250f, 353f, false), (43, 200f, 148f, false), (44, 9f, 11f, true),
			(45, 10f, 11f, true), (46, 15f, 11f, true), (47, 220f, 220f, false), (50, 9.275f, 12f, true),
			(51, 9.275f, 15f, true), (52, 11.69f, 18f, true), (53, 236f, 322f, false), (54, 8.275f, 11f, true),
			(55, 210f, 297f, false), (56, 9.275f, 12f, true), (57, 227f, 356f, false), (58, 305f, 487f, false),
			(59, 8.5f, 12.69f, true), (60, 210f, 330f, false), (61, 148f, 210f, false), (62, 182f, 257f, false),
			(63, 322f, 445f, false), (64, 174f, 235f, false), (65, 201f, 276f, false), (66, 420f, 594f, false),
			(67, 297f, 420f, false), (68, 322f, 445f, false), (69, 200f, 148f, false), (70, 105f, 148f, false),
		};

		/// <summary>
		/// Page size in points (portrait) of a sheet's paper size. Unknown sizes give Letter.
		/// </summary>
		public static SizeF GetExcelSheetSize(ExcelPaperSize paperSize, XlsIORendererSettings settings)
		{
			int code = (int)paperSize;
			foreach (var size in s_paperSizes)
			{
				if (size.code == code)
				{
					float factor = size.inches ? 72f : 72f / 25.4f;
					return new SizeF((float)Math.Round(size.width * factor), (float)Math.Round(size.height * factor));
				}
			}
			return new SizeF(612, 792);
		}
	}

	/// <summary>
	/// Raised once per worksheet as the conversion moves on.
	/// </summary>
	public class CurrentProgressChangedEventArgs : EventArgs
	{
		internal CurrentProgressChangedEventArgs(int noOfSheets, int activeSheetIndex, object sender)
		{
			SheetsCount = noOfSheets;
			CurrentSheetIndex = activeSheetIndex;
		}

		/// <summary>Number of worksheets being converted.</summary>
		public int SheetsCount { get; }
		/// <summary>Index of the worksheet now being drawn.</summary>
		public int CurrentSheetIndex { get; }
	}

	/// <summary>
	/// Raised before a worksheet is drawn; set Skip to leave it out of the PDF.
	/// </summary>
	public class SheetBeforeDrawnEventArgs : EventArgs
	{
		internal SheetBeforeDrawnEventArgs(int activeSheetIndex, object sender)
		{
			SheetIndex = activeSheetIndex;
		}

		public int SheetIndex { get; }
		public bool Skip { get; set; }
	}

	/// <summary>
	/// Raised after a worksheet has been drawn (or skipped).
	/// </summary>
	public class SheetAfterDrawnEventArgs : EventArgs
	{
		internal SheetAfterDrawnEventArgs(int activeSheetIndex, object sender)
		{
			SheetIndex = activeSheetIndex;
		}

		public int SheetIndex { get; }
	}

	/// <summary>
	/// Something in the workbook that the PDF does not show as the spreadsheet would.
	/// </summary>
	public class ConversionWarningEventArgs : EventArgs
	{
		internal ConversionWarningEventArgs(string description, WarningType type)
		{
			Description = description;
			Type = type;
		}

		public string Description { get; }
		public WarningType Type { get; }
	}
}
