using System;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Converts a workbook, a worksheet or a chart to a PDF document.
	/// </summary>
	public class XlsIORenderer : IChartToImageConverter
	{
		/// <summary>Raised once per worksheet as the conversion moves on.</summary>
		public event EventHandler<CurrentProgressChangedEventArgs> CurrentProgressChanged;
		/// <summary>Raised before each worksheet is drawn; set Skip to leave it out.</summary>
		public event EventHandler<SheetBeforeDrawnEventArgs> SheetBeforeDrawn;
		/// <summary>Raised after each worksheet.</summary>
		public event EventHandler<SheetAfterDrawnEventArgs> SheetAfterDrawn;
		/// <summary>Raised for content the PDF cannot show as the spreadsheet would.</summary>
		public event EventHandler<ConversionWarningEventArgs> Warning;

		public PdfDocument ConvertToPDF(IWorkbook workbook)
		{
			return ConvertToPDF(workbook, null);
		}

		public PdfDocument ConvertToPDF(IWorkbook workbook, XlsIORendererSettings settings)
		{
			return Run(new ExcelToPdfConverter(workbook), settings);
		}

		public PdfDocument ConvertToPDF(IWorksheet worksheet)
		{
			return ConvertToPDF(worksheet, null);
		}

		public PdfDocument ConvertToPDF(IWorksheet worksheet, XlsIORendererSettings settings)
		{
			return Run(new ExcelToPdfConverter(worksheet), settings);
		}

		public PdfDocument ConvertToPDF(IChart chart)
		{
			return ConvertToPDF(chart, null);
		}

		public PdfDocument ConvertToPDF(IChart chart, XlsIORendererSettings settings)
		{
			return Run(new ExcelToPdfConverter(chart), settings);
		}

		/// <summary>Draws the chart as a PNG image into the stream.</summary>
		public void SaveAsImage(IChart chart, System.IO.Stream imageAsStream)
		{
			Syncfusion.ChartToImageConverter.ChartImageRenderer.Render(chart, imageAsStream);
		}

		private PdfDocument Run(ExcelToPdfConverter converter, XlsIORendererSettings settings)
		{
			// The converter's events are passed on with this renderer as the sender.
			if (CurrentProgressChanged != null)
				converter.CurrentProgressChanged += (sender, args) => CurrentProgressChanged?.Invoke(this, args);
			if (SheetBeforeDrawn != null)
				converter.SheetBeforeDrawn += (sender, args) => SheetBeforeDrawn?.Invoke(this, args);
			if (SheetAfterDrawn != null)
				converter.SheetAfterDrawn += (sender, args) => SheetAfterDrawn?.Invoke(this, args);
			if (Warning != null)
				converter.Warning += (sender, args) => Warning?.Invoke(this, args);
			try
			{
				// The converter changes the settings it is given (layout per sheet, right-to-left, bookmarks
				// left off), so a settings object used again converts differently.
				return converter.Convert(settings ?? new XlsIORendererSettings());
			}
			finally
			{
				converter.DetachWarnings();
				converter.Dispose();
			}
		}
	}
}
