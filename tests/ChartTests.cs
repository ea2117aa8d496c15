/*
 * Each test fills A1:B4 of a new workbook through Book, adds a chart sheet or an embedded chart
 * over that range, and converts it to PDF through the Pdf helpers. The PDF is then checked with
 * command-line tools: pdfimages for the chart picture's pixel size and resolution, pdftoppm for
 * where its pixels fall, and pdfinfo plus the raw file for tagging. Expected sizes are landscape
 * letter, 792 by 612 points, less the page margins, which are given in inches. The first theory
 * shows that with no renderer on the application, the chart sheet gives no page and the embedded
 * chart no picture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SkiaSharp;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIORenderer;
using Xunit;

// Chart sheets, embedded charts and single charts, drawn by the renderer attached to the application.
public class ChartTests
{
	// A sheet with categories in A1:A4 and values in B1:B4, and a renderer attached to the application (or none).
	static IWorkbook Book(ExcelEngine engine, bool attach = true)
	{
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		IWorksheet sheet = workbook.Worksheets[0];
		string[] names = { "North", "South", "East", "West" };
		for (int i = 0; i < names.Length; i++)
		{
			sheet.Range[i + 1, 1].Text = names[i];
			// Values are (i + 1) * 10.5, so B1:B4 hold 10.5, 21, 31.5 and 42 beside the four
			// region names.
			sheet.Range[i + 1, 2].Number = (i + 1) * 10.5;
		}
		// With attach false the application keeps no renderer, which is the case the first theory
		// checks against.
		if (attach)
			((ApplicationImpl)engine.Excel).XlsIORenderer = new XlsIORenderer();
		return workbook;
	}

	// The images of a page as pdfimages lists them: pixel width, height and resolution (x-ppi, y-ppi).
	static List<double[]> Images(string path, int page)
	{
		List<double[]> list = new List<double[]>();
		foreach (string line in Pdf.Run("pdfimages", "-list -f " + page + " -l " + page + " \"" + path + "\"").Split('\n'))
		{
			string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// pdfimages -list prints a header, a dashed rule and one row per image; only rows
			// whose type column reads image are kept, which drops those two lines and any mask
			// rows. Fields 3 and 4 are pixel width and height, 12 and 13 the x-ppi and y-ppi.
			if (f.Length > 13 && f[2] == "image")
				list.Add(new[] { double.Parse(f[3]), double.Parse(f[4]), double.Parse(f[12]), double.Parse(f[13]) });
		}
		return list;
	}

	// Shown size of an image in points.
	static double ShownWidth(double[] image) => image[0] * 72 / image[2];
	/// <summary>
	/// Pixels times 72 over pixels per inch gives points: 960 pixels at 100 ppi show as 691.2 pt.
	/// </summary>
	static double ShownHeight(double[] image) => image[1] * 72 / image[3];

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ChartSheetTakesItsTabPlaceOnlyWithARenderer(bool attach)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = Book(engine, attach);
			workbook.Worksheets[0].Range["D1"].Text = "FirstSheet";
			// An embedded chart on the first sheet, which shows on page 1 as one picture only when
			// a renderer is attached.
			workbook.Worksheets[0].Charts.Add().DataRange = workbook.Worksheets[0].Range["A1:B4"];
			IChart chart = workbook.Charts.Add("Sales");
			chart.DataRange = workbook.Worksheets[0].Range["A1:B4"];
			// The sheet created after the chart sheet lands on page 3 with a renderer and on page
			// 2 without, since the chart sheet then yields no page.
			workbook.Worksheets.Create("Last").Range["A1"].Text = "LastSheet";
			string path = Pdf.Convert(workbook);
			Assert.Equal(attach ? 3 : 2, Pdf.PageCount(path));
			Assert.Contains("FirstSheet", Pdf.Text(path, 1));
			Assert.Contains("LastSheet", Pdf.Text(path, attach ? 3 : 2));
			Assert.Equal(attach ? 1 : 0, Images(path, 1).Count);
			if (attach)
			{
				// The chart sheet's page (landscape letter) is filled inside its margins.
				double[] image = Assert.Single(Images(path, 2));
				IChartPageSetup setup = chart.PageSetup;
				// Margins are in inches, so each is scaled by 72 before being taken from the 792
				// point width.
				Assert.Equal(792 - (setup.LeftMargin + setup.RightMargin) * 72, ShownWidth(image), 2.0);
				Assert.Equal(612 - (setup.TopMargin + setup.BottomMargin) * 72, ShownHeight(image), 2.0);
			}
		}
	}

	[Fact]
	public void EmbeddedChartCoversItsCells()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Book(engine).Worksheets[0];
			IChartShape chart = sheet.Charts.Add();
			chart.DataRange = sheet.Range["A1:B4"];
			// TopRow 7 and LeftColumn 3 put the chart's corner at 54 + 6 * 15 = 144 pt down and
			// 50.4 + 2 * 48 = 146.4 pt across, which the first two asserts bracket.
			chart.TopRow = 7;
			chart.LeftColumn = 3;
			((IShape)chart).Width = 320;
			((IShape)chart).Height = 200;
			string path = Pdf.Convert(sheet);
			// At 72 dpi one pixel is one point: 0.7" and 0.75" margins, 48 pt columns and 15 pt rows before the chart.
			string png = Path.ChangeExtension(path, null);
			Pdf.Run("pdftoppm", "-png -r 72 -f 1 -l 1 -singlefile \"" + path + "\" \"" + png + "\"");
			// Pixels with red below 250 count as drawn; the scan starts at y 120, below the data
			// text of rows 1 to 4, which ends at 54 + 4 * 15 = 114 pt.
			int left = int.MaxValue, top = int.MaxValue, right = 0, bottom = 0;
			using (SKBitmap page = SKBitmap.Decode(png + ".png"))
				for (int y = 120; y < page.Height; y++)
					for (int x = 0; x < page.Width; x++)
						if (page.GetPixel(x, y).Red < 250)
						{
							left = Math.Min(left, x);
							right = Math.Max(right, x);
							top = Math.Min(top, y);
							bottom = Math.Max(bottom, y);
						}
			Assert.InRange(left, 145, 148);
			Assert.InRange(top, 143, 145);
			// The 320 by 200 set above is expected to show as about 240 by 150 points, three
			// quarters of each.
			Assert.InRange(right - left, 238, 241);
			Assert.InRange(bottom - top, 148, 151);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ChartAloneIsOnePage(bool embedded)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = Book(engine);
			IChart chart = embedded ? workbook.Worksheets[0].Charts.Add() : workbook.Charts.Add();
			chart.DataRange = workbook.Worksheets[0].Range["A1:B4"];
			string path = Pdf.Save(new XlsIORenderer().ConvertToPDF(chart));
			Assert.Equal(1, Pdf.PageCount(path));
			double[] image = Assert.Single(Images(path, 1));
			// Landscape letter inside 0.7" and 0.75" margins; an embedded chart (480 x 288) keeps its shape.
			Assert.Equal(691.2, ShownWidth(image), 2.0);
			Assert.Equal(embedded ? 691.2 * 288 / 480 : 504, ShownHeight(image), 2.0);
		}
	}

	// The chart image as the converter gets it, drawn by the renderer attached to the application.
	static string Image(IChart chart)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			chart.SaveAsImage(stream);
			// Base64 text lets the images be compared as strings in a HashSet.
			return Convert.ToBase64String(stream.ToArray());
		}
	}

	[Fact]
	public void LabelsAndMarkersReachTheChartImage()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = Book(engine);
			IChartShape chart = workbook.Worksheets[0].Charts.Add();
			chart.DataRange = workbook.Worksheets[0].Range["A1:B4"];
			IChartDataLabels labels = chart.Series[0].DataPoints.DefaultDataPoint.DataLabels;
			List<string> images = new List<string> { Image(chart) };
			labels.IsValue = true;
			images.Add(Image(chart));
			labels.NumberFormat = "0.000";
			images.Add(Image(chart));
			labels.IsValue = false;
			labels.IsCategoryName = true;
			images.Add(Image(chart));
			labels.IsCategoryName = false;
			labels.IsSeriesName = true;
			images.Add(Image(chart));
			labels.IsSeriesName = false;
			chart.ChartType = ExcelChartType.Line;
			images.Add(Image(chart));
			chart.ChartType = ExcelChartType.Line_Markers;
			images.Add(Image(chart));
			// Each of the seven states differs from the one before in a single setting, and every
			// image must differ from all others, so each label option and the switch to markers
			// must change the drawn chart.
			Assert.Equal(images.Count, new HashSet<string>(images).Count);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TaggedChartIsAFigureNamedAfterTheChart(bool embedded)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = Book(engine);
			IChart chart = embedded ? workbook.Worksheets[0].Charts.Add() : workbook.Charts.Add();
			chart.DataRange = workbook.Worksheets[0].Range["A1:B4"];
			chart.Name = "Sales";
			string path = Pdf.Save(new XlsIORenderer().ConvertToPDF(chart, new XlsIORendererSettings { AutoTag = true }));
			// pdfinfo -struct prints the structure tree, which must hold a Figure element.
			Assert.Contains("Figure", Pdf.Run("pdfinfo", "-struct \"" + path + "\""));
			// ReadAllText finds this entry only if the alternate text is written as a literal
			// string outside any compressed stream.
			Assert.Contains("/Alt(Sales)", File.ReadAllText(path));
		}
	}
}
