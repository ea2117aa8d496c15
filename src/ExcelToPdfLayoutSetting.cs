using System;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Sets a section's paper size and orientation from the sheet's page setup and the size, in
	/// sheet points, of the content one page holds (the converter's SheetWidth and SheetHeight)
	/// for each layout option.
	/// </summary>
	internal class ExcelToPdfLayoutSetting
	{
		private readonly ExcelToPdfConverter _converter;

		internal ExcelToPdfLayoutSetting(ExcelToPdfConverter converter)
		{
			_converter = converter;
		}

		/// <summary>The whole range on one page: the page holds width x height.</summary>
		internal void FitSheetOnPage(PdfSection section, IPageSetup pageSetup, float width, float height)
		{
			SetPage(section, pageSetup);
			_converter.SheetWidth = width + ExcelToPdfConverter.ScriptFactor;
			_converter.SheetHeight = height + ExcelToPdfConverter.ScriptFactor;
		}

		/// <summary>
		/// All columns on one page width; rows continue on as many pages as needed. Every page
		/// repeats the title columns, so they count in the width.
		/// </summary>
		internal void FitAllColumnOnOnePage(PdfSection section, IPageSetup pageSetup, float width, float height)
		{
			SizeF printable = SetPage(section, pageSetup);
			float sheetWidth = width + TitleWidth(_converter.ExcelToPdfPagesetup);
			float scale = sheetWidth > printable.Width ? printable.Width / sheetWidth : 1f;
			_converter.SheetWidth = sheetWidth;
			_converter.SheetHeight = printable.Height / scale;
		}

		/// <summary>All rows on one page height; columns continue on as many pages as needed.</summary>
		internal void FitAllRowsOnOnePage(PdfSection section, IPageSetup pageSetup, float width, float height)
		{
			SizeF printable = SetPage(section, pageSetup);
			float sheetHeight = height;
			float scale = sheetHeight > printable.Height ? printable.Height / sheetHeight : 1f;
			_converter.SheetHeight = sheetHeight;
			_converter.SheetWidth = printable.Width / scale;
		}

		/// <summary>Actual size: a page holds its printable area.</summary>
		internal void NoScaling(PdfSection section, IPageSetup pageSetup, float width, float height)
		{
			SizeF printable = SetPage(section, pageSetup);
			_converter.SheetWidth = printable.Width;
			_converter.SheetHeight = printable.Height;
		}

		/// <summary>
		/// The page setup's own scaling. With a zoom the page holds its printable area (the zoom is
		/// applied to the page templates); with fit-to-pages the content is shrunk so the range
		/// takes at most FitToPagesWide x FitToPagesTall pages (0 = any number); each of the
		/// print ranges is fitted on its own.
		/// </summary>
		internal void CustomScaling(PdfSection section, IPageSetup pageSetup, float width, float height, IRange[] printAreas)
		{
			SizeF printable = SetPage(section, pageSetup);
			PageSetupBaseImpl setup = pageSetup as PageSetupBaseImpl;
			if (setup == null || !setup.IsFitToPage)
			{
				_converter.SheetWidth = printable.Width;
				_converter.SheetHeight = printable.Height;
				return;
			}
			PageSetupOption option = _converter.ExcelToPdfPagesetup;
			float sheetWidth = width + TitleWidth(option);
			float sheetHeight = height + TitleHeight(option);
			float scale = 1f;
			if (setup.FitToPagesWide > 0 && sheetWidth > 0)
				scale = Math.Min(scale, setup.FitToPagesWide * printable.Width / sheetWidth);
			if (setup.FitToPagesTall > 0 && sheetHeight > 0)
				scale = Math.Min(scale, setup.FitToPagesTall * printable.Height / sheetHeight);
			// Excel does not shrink below 10 %.
			scale = Math.Max(scale, 0.1f);
			_converter.SheetWidth = printable.Width / scale;
			_converter.SheetHeight = printable.Height / scale;
		}

		/// <summary>
		/// Paper size and orientation of the section; returns the page size less the margins.
		/// </summary>
		private SizeF SetPage(PdfSection section, IPageSetup pageSetup)
		{
			SizeF size = XlsIORendererSettings.GetExcelSheetSize(pageSetup.PaperSize, _converter.ExcelToPdfSettings);
			bool landscape = pageSetup.Orientation == ExcelPageOrientation.Landscape;
			if (landscape != size.Width > size.Height)
				size = new SizeF(size.Height, size.Width);
			section.PageSettings.Size = size;
			section.PageSettings.Orientation = landscape ? PdfPageOrientation.Landscape : PdfPageOrientation.Portrait;
			float width = size.Width - (_converter.LeftMargin + _converter.RightMargin);
			float height = size.Height - (_converter.TopMargin + _converter.BottomMargin);
			return new SizeF(Math.Max(width, 1f), Math.Max(height, 1f));
		}

		private static float TitleWidth(PageSetupOption option)
		{
			return option != null && option.HasPrintTitleColumns ? option.TitleColumnWidth : 0;
		}

		private static float TitleHeight(PageSetupOption option)
		{
			return option != null && option.HasPrintTitleRows ? option.TitleRowHeight : 0;
		}
	}
}
