/*
 * Builds one worksheet in memory with a merged title, four formatted quarter amounts and a SUM
 * total, then adds a hyperlink, a PNG picture and a column chart. CreatePicture returns a rewound
 * PNG stream that Main passes to AddPicture and disposes afterwards. The renderer is attached to
 * the application before ConvertToPDF, and the PDF is written to the argument path or to
 * example.pdf.
 */
using System;
using System.IO;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIORenderer;

// Builds a small workbook, converts it and saves the PDF to the path given as the argument.
class Program
{
	static int Main(string[] args)
	{
		// Only the first argument is read; any others are ignored.
		string output = args.Length > 0 ? args[0] : "example.pdf";
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Name = "Sales";

			// A style for the header row.
			IStyle header = workbook.Styles.Add("Header");
			header.Font.Bold = true;
			header.Font.Color = ExcelKnownColors.White;
			header.Color = Color.FromArgb(255, 68, 114, 196);

			// A merged title.
			sheet.Range["A1"].Text = "Quarterly sales";
			sheet.Range["A1:C1"].Merge();
			sheet.Range["A1"].CellStyle.Font.Size = 14;
			sheet.Range["A1"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

			// Values with a number format.
			string[] quarters = { "Q1", "Q2", "Q3", "Q4" };
			double[] amounts = { 12500.5, 18200.25, 9800, 21450.75 };
			sheet.Range["A3"].Text = "Quarter";
			sheet.Range["B3"].Text = "Amount";
			sheet.Range["A3:B3"].CellStyle = header;
			for (int i = 0; i < quarters.Length; i++)
			{
				// Range[row, column] is one-based: i = 0 writes A4 and B4, and i = 3 writes A7 and
				// B7, the rows the total sums.
				sheet.Range[4 + i, 1].Text = quarters[i];
				sheet.Range[4 + i, 2].Number = amounts[i];
				sheet.Range[4 + i, 2].NumberFormat = "#,##0.00";
			}
			sheet.Range["A8"].Text = "Total";
			// For these amounts the total is 61951.5, shown as 61,951.50 by the number format.
			sheet.Range["B8"].Formula = "=SUM(B4:B7)";
			sheet.Range["B8"].NumberFormat = "#,##0.00";
			sheet.Range["A8:B8"].CellStyle.Font.Bold = true;
			sheet.Columns[0].ColumnWidth = 14;
			sheet.Columns[1].ColumnWidth = 14;

			// A hyperlink.
			IHyperLink link = sheet.HyperLinks.Add(sheet.Range["A10"]);
			link.Type = ExcelHyperLinkType.Url;
			link.Address = "https://example.com/sales";
			link.TextToDisplay = "Sales report online";

			// A picture drawn in memory.
			using (MemoryStream png = CreatePicture())
				sheet.Pictures.AddPicture(12, 1, png);

			// A chart of the amounts.
			IChartShape chart = sheet.Charts.Add();
			// The range covers the header row and the four quarters but leaves out the total in
			// row 8.
			chart.DataRange = sheet.Range["A3:B7"];
			chart.ChartType = ExcelChartType.Column_Clustered;
			chart.ChartTitle = "Amount per quarter";
			// Rows 3 to 18 and columns 4 to 8 place the chart beside the table.
			chart.TopRow = 3;
			chart.LeftColumn = 4;
			chart.BottomRow = 18;
			chart.RightColumn = 8;

			// The renderer also draws the charts: attach it to the application.
			XlsIORenderer renderer = new XlsIORenderer();
			((ApplicationImpl)engine.Excel).XlsIORenderer = renderer;
			PdfDocument pdf = renderer.ConvertToPDF(workbook);
			using (FileStream file = File.Create(output))
				pdf.Save(file);
			pdf.Close(true);
		}
		Console.WriteLine("Saved " + output);
		return 0;
	}

	// A 120 x 80 PNG: a blue frame with an orange disc.
	static MemoryStream CreatePicture()
	{
		using (SKBitmap bitmap = new SKBitmap(120, 80))
		using (SKCanvas canvas = new SKCanvas(bitmap))
		using (SKPaint paint = new SKPaint { IsAntialias = true })
		{
			canvas.Clear(SKColors.White);
			paint.Color = new SKColor(68, 114, 196);
			paint.Style = SKPaintStyle.Stroke;
			paint.StrokeWidth = 6;
			// The 6-point stroke straddles the path, so this frame spans 0 to 120 across and 0 to
			// 80 down, reaching the bitmap's edges.
			canvas.DrawRect(3, 3, 114, 74, paint);
			paint.Color = new SKColor(237, 125, 49);
			paint.Style = SKPaintStyle.Fill;
			canvas.DrawCircle(60, 40, 24, paint);
			MemoryStream stream = new MemoryStream();
			using (SKImage image = SKImage.FromBitmap(bitmap))
			using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
				data.SaveTo(stream);
			// The stream is rewound so AddPicture reads from the first byte; the caller owns and
			// disposes it.
			stream.Position = 0;
			return stream;
		}
	}
}
