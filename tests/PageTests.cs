using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIORenderer;
using Xunit;

// Page layout: paper size, margins, layout options, print areas, breaks, titles, order, centring, split text, blank pages.
public class PageTests
{
	// Width and height in points of page n of the saved file.
	static float[] PageSize(string path, int page)
	{
		Match m = Regex.Match(Pdf.Run("pdfinfo", "-f " + page + " -l " + page + " \"" + path + "\""), @"Page\s+" + page + @" size:\s+([\d.]+) x ([\d.]+)");
		Assert.True(m.Success);
		return new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) };
	}

	// Left and top of a word on page 1, in points.
	static float[] WordPosition(string path, string word)
	{
		string xml = Pdf.Run("pdftotext", "-bbox -f 1 -l 1 \"" + path + "\" -");
		Match m = Regex.Match(xml, "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\"[^>]*>" + word + "<");
		Assert.True(m.Success, xml);
		return new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) };
	}

	// A sheet whose cells say "R{row}C{column}".
	static IWorksheet Filled(IWorkbook workbook, int rows, int columns)
	{
		IWorksheet sheet = workbook.Worksheets[0];
		for (int r = 1; r <= rows; r++)
			for (int c = 1; c <= columns; c++)
				sheet.Range[r, c].Text = "R" + r + "C" + c;
		return sheet;
	}

	[Theory]
	[InlineData(ExcelPaperSize.PaperA4, ExcelPageOrientation.Portrait, 595, 842)]
	[InlineData(ExcelPaperSize.PaperLetter, ExcelPageOrientation.Landscape, 792, 612)]
	public void PaperSizeAndOrientationGiveThePageSize(ExcelPaperSize paper, ExcelPageOrientation orientation, float width, float height)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Range["A1"].Text = "Paper";
			sheet.PageSetup.PaperSize = paper;
			sheet.PageSetup.Orientation = orientation;
			float[] size = PageSize(Pdf.Convert(workbook), 1);
			Assert.Equal(width, size[0], 0);
			Assert.Equal(height, size[1], 0);
		}
	}

	// A chart sheet takes its own page setup: the second page is A4 landscape.
	[Fact]
	public void ChartSheetPageTakesItsPaperSizeAndOrientation()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Range["A1"].Text = "Item";
			sheet.Range["B1"].Text = "Value";
			sheet.Range["A2"].Text = "a";
			sheet.Range["B2"].Number = 3;
			IChart chart = workbook.Charts.Add();
			chart.DataRange = sheet.Range["A1:B2"];
			chart.ChartType = ExcelChartType.Column_Clustered;
			chart.PageSetup.PaperSize = ExcelPaperSize.PaperA4;
			chart.PageSetup.Orientation = ExcelPageOrientation.Landscape;
			XlsIORenderer renderer = new XlsIORenderer();
			((ApplicationImpl)engine.Excel).XlsIORenderer = renderer;
			string path = Pdf.Save(renderer.ConvertToPDF(workbook));
			Assert.Equal(2, Pdf.PageCount(path));
			float[] size = PageSize(path, 2);
			Assert.Equal(842, size[0], 0);
			Assert.Equal(595, size[1], 0);
		}
	}

	[Fact]
	public void MarginsMoveTheContent()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Range["A1"].Text = "Margin";
			sheet.PageSetup.LeftMargin = 2;
			sheet.PageSetup.TopMargin = 3;
			float[] position = WordPosition(Pdf.Convert(workbook), "Margin");
			Assert.InRange(position[0], 144, 150);
			Assert.InRange(position[1], 216, 222);
		}
	}

	// A row is 15 points, a column 48: 60 rows x 20 columns are about 900 x 960 points, more than
	// one Letter page (512 x 684 inside the margins) each way.
	[Theory]
	[InlineData(LayoutOptions.FitSheetOnOnePage, 60, 1)]
	[InlineData(LayoutOptions.FitAllColumnsOnOnePage, 120, 2)]
	[InlineData(LayoutOptions.FitAllRowsOnOnePage, 60, 2)]
	[InlineData(LayoutOptions.NoScaling, 60, 4)]
	public void LayoutOptionsGiveThePageCount(LayoutOptions layout, int rows, int pages)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			Filled(workbook, rows, 20);
			string path = Pdf.Convert(workbook, new XlsIORendererSettings { LayoutOptions = layout });
			Assert.Equal(pages, Pdf.PageCount(path));
			Assert.Contains("R" + rows + "C20", Pdf.Text(path, pages));
		}
	}

	// Automatic takes each sheet's page setup: the first sheet fits on one page, the second is not scaled.
	[Fact]
	public void AutomaticLayoutFollowsEachSheetsPageSetup()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			for (int i = 0; i < 2; i++)
				for (int r = 1; r <= 60; r++)
					for (int c = 1; c <= 20; c++)
						workbook.Worksheets[i].Range[r, c].Text = "S" + i + "R" + r + "C" + c;
			workbook.Worksheets[0].PageSetup.IsFitToPage = true;
			string path = Pdf.Convert(workbook);
			Assert.Equal(5, Pdf.PageCount(path));
			Assert.Contains("S0R60C20", Pdf.Text(path, 1));
			Assert.Contains("S1R1C1", Pdf.Text(path, 2));
		}
	}

	// Zoom 50 % puts the 60 x 20 sheet on one page; fit to 1 page wide by 2 tall puts 120 rows on
	// two; fit to any number wide by 2 tall shrinks 200 x 40 to two pages tall, two wide.
	[Theory]
	[InlineData(60, 20, 50, false, 1, 1)]
	[InlineData(120, 20, 100, true, 1, 2)]
	[InlineData(200, 40, 100, true, 0, 4)]
	public void CustomScalingUsesZoomOrFitToPages(int rows, int columns, int zoom, bool fitToPage, int wide, int pages)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, rows, columns);
			sheet.PageSetup.Zoom = zoom;
			sheet.PageSetup.IsFitToPage = fitToPage;
			sheet.PageSetup.FitToPagesWide = wide;
			sheet.PageSetup.FitToPagesTall = 2;
			string path = Pdf.Convert(workbook, new XlsIORendererSettings { LayoutOptions = LayoutOptions.CustomScaling });
			Assert.Equal(pages, Pdf.PageCount(path));
			Assert.Contains("R" + rows + "C" + columns, Pdf.Text(path, pages));
			Assert.Contains("R1C1 ", Pdf.Text(path, 1));
		}
	}

	[Theory]
	[InlineData("B2:C3")]
	[InlineData("Sheet1!$B$2:$C$3")]
	public void OnlyThePrintAreaIsPrinted(string printArea)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, 6, 6);
			sheet.PageSetup.PrintArea = printArea;
			string text = Pdf.Text(Pdf.Convert(workbook));
			Assert.Contains("R2C2", text);
			Assert.Contains("R3C3", text);
			Assert.DoesNotContain("R1C1", text);
			Assert.DoesNotContain("R4C4", text);
		}
	}

	[Fact]
	public void EachPrintAreaStartsOnItsOwnPage()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, 6, 6);
			sheet.PageSetup.PrintArea = "A1:B2,D5:E6";
			string path = Pdf.Convert(workbook);
			Assert.Equal(2, Pdf.PageCount(path));
			Assert.Contains("R2C2", Pdf.Text(path, 1));
			Assert.DoesNotContain("R5C4", Pdf.Text(path, 1));
			Assert.Contains("R5C4", Pdf.Text(path, 2));
			Assert.DoesNotContain("R3C3", Pdf.Text(path));
		}
	}

	// Breaks above row 4 and left of column C give four pages, in the sheet's page order.
	[Theory]
	[InlineData(ExcelOrder.DownThenOver, "R3C2 R6C2 R3C4 R6C4")]
	[InlineData(ExcelOrder.OverThenDown, "R3C2 R3C4 R6C2 R6C4")]
	public void ManualPageBreaksStartNewPages(ExcelOrder order, string lastCells)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, 6, 4);
			sheet.HPageBreaks.Add(sheet.Range["A4"]);
			sheet.VPageBreaks.Add(sheet.Range["C1"]);
			sheet.PageSetup.Order = order;
			string path = Pdf.Convert(workbook);
			Assert.Equal(4, Pdf.PageCount(path));
			string[] expected = lastCells.Split(' ');
			for (int page = 1; page <= 4; page++)
			{
				string text = Pdf.Text(path, page);
				Assert.Contains(expected[page - 1], text);
				// Each page holds 3 rows x 2 columns.
				Assert.Equal(6, text.Split(new[] { ' ', '\n', '\f' }, StringSplitOptions.RemoveEmptyEntries).Length);
			}
		}
	}

	[Fact]
	public void PrintTitlesRepeatOnEveryPage()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, 60, 20);
			sheet.PageSetup.PrintTitleRows = "$1:$1";
			sheet.PageSetup.PrintTitleColumns = "$A:$A";
			string path = Pdf.Convert(workbook);
			int pages = Pdf.PageCount(path);
			Assert.True(pages >= 4);
			for (int page = 2; page <= pages; page++)
			{
				string text = Pdf.Text(path, page);
				Assert.Contains("R1C", text);
				Assert.Contains("C1 ", text + " ");
			}
			Assert.Contains("R60C20", Pdf.Text(path, pages));
		}
	}

	// A print area below the title rows gets them on its first page too.
	[Fact]
	public void PrintTitlesHeadAPrintAreaThatLeavesThemOut()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, 20, 3);
			sheet.PageSetup.PrintArea = "A10:C20";
			sheet.PageSetup.PrintTitleRows = "$1:$1";
			string text = Pdf.Text(Pdf.Convert(workbook), 1);
			Assert.Contains("R1C1", text);
			Assert.Contains("R10C1", text);
			Assert.DoesNotContain("R2C1", text);
		}
	}

	// The 60 x 20 sheet spans two row strips and two column strips.
	[Theory]
	[InlineData(ExcelOrder.DownThenOver, "R60C1", "R1C20")]
	[InlineData(ExcelOrder.OverThenDown, "R1C20", "R60C1")]
	public void PageOrderGivesThePageSequence(ExcelOrder order, string second, string third)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = Filled(workbook, 60, 20);
			sheet.PageSetup.Order = order;
			string path = Pdf.Convert(workbook);
			Assert.Equal(4, Pdf.PageCount(path));
			Assert.Contains("R1C1", Pdf.Text(path, 1));
			Assert.Contains(second, Pdf.Text(path, 2));
			Assert.Contains(third, Pdf.Text(path, 3));
			Assert.Contains("R60C20", Pdf.Text(path, 4));
		}
	}

	// One cell (48 x 15 points) on a Letter page of 612 x 792.
	[Theory]
	[InlineData(true, false, 282, 54)]
	[InlineData(false, true, 50, 388)]
	public void CentringPlacesTheContentInTheMiddle(bool horizontally, bool vertically, float left, float top)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Range["A1"].Text = "Middle";
			sheet.PageSetup.CenterHorizontally = horizontally;
			sheet.PageSetup.CenterVertically = vertically;
			float[] position = WordPosition(Pdf.Convert(workbook), "Middle");
			Assert.InRange(position[0], left - 6, left + 6);
			Assert.InRange(position[1], top - 6, top + 6);
		}
	}

	// Text in the last column of the first page runs on into the second: a page of the sheet when
	// a later cell makes one, else a page added for it.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TextPastThePageEdgeContinuesOnTheNextPage(bool farCell)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Range["J1"].Text = "Start of a long text that runs well past the right edge of the page into the next one ENDWORD";
			if (farCell)
				sheet.Range["T3"].Text = "Far";
			string path = Pdf.Convert(workbook);
			Assert.Equal(2, Pdf.PageCount(path));
			Assert.Contains("Start", Pdf.Text(path, 1));
			Assert.Contains("ENDWORD", Pdf.Text(path, 2));
			Assert.DoesNotContain("ENDWORD", Pdf.Text(path, 1));
		}
	}

	// Rows 1 and 120 are filled: the blank row strip between them gives a page only when asked
	// for, or when a cell of it has a fill.
	[Theory]
	[InlineData(false, false, 2)]
	[InlineData(true, false, 3)]
	[InlineData(false, true, 3)]
	public void BlankPagesAreLeftOutUnlessAskedFor(bool convertBlank, bool fill, int pages)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Range["A1"].Text = "Top";
			sheet.Range["A120"].Text = "Bottom";
			if (fill)
				sheet.Range["C60"].CellStyle.Color = Syncfusion.Drawing.Color.Red;
			string path = Pdf.Convert(workbook, new XlsIORendererSettings { IsConvertBlankPage = convertBlank });
			Assert.Equal(pages, Pdf.PageCount(path));
			Assert.Contains("Bottom", Pdf.Text(path, pages));
		}
	}
}
