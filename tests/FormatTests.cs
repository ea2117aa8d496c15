/*
 * Each test builds a small sheet with one feature (a conditional format rule, a table style or a
 * pivot table), converts it through Pdf.Convert and checks the saved page by colour and text.
 * Pixels rasterises a small region with pdftoppm, At and Cell turn a point or a cell into one
 * sampled colour, and AssertColor compares it with a small tolerance; Xml gives pdftohtml's text
 * runs with font and colour for bold and colour checks. Positions rest on the default layout: 0.7
 * inch left and 0.75 inch top margins, 48 point columns and 15 point rows, so row r spans from 54
 * + 15 * (r - 1) to 15 points further down.
 */
using System;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation.PivotTables;
using Syncfusion.XlsIORenderer;
using Xunit;

// Conditional formats, tables and pivot tables, checked on the colours and text of the saved PDF.
public class FormatTests
{
	// RGB bytes of a region of a page, given in points from the page's top-left, rendered at 4 pixels a point.
	static byte[] Pixels(string pdf, int page, double x, double y, int width = 1, int height = 1)
	{
		// A fresh name per call keeps concurrent runs from sharing one output file.
		string root = Path.Combine(Path.GetTempPath(), "formats-" + Guid.NewGuid().ToString("N"));
		// At 288 dpi a point is 4 pixels, so x and y are scaled by 4, while width and height are
		// already pixels: a width of 16 covers 4 points.
		Pdf.Run("pdftoppm", $"-r 288 -f {page} -l {page} -x {(int)(x * 4)} -y {(int)(y * 4)} -W {width} -H {height} -singlefile \"{pdf}\" \"{root}\"");
		byte[] file = File.ReadAllBytes(root + ".ppm");
		File.Delete(root + ".ppm");
		byte[] rgb = new byte[width * height * 3];
		// Without -png, pdftoppm writes a binary PPM whose header is followed by the raw RGB
		// bytes; taking the last width * height * 3 bytes skips the header whatever its length.
		Array.Copy(file, file.Length - rgb.Length, rgb, 0, rgb.Length);
		return rgb;
	}

	static Color At(string pdf, int page, double x, double y)
	{
		byte[] p = Pixels(pdf, page, x, y);
		return Color.FromArgb(255, p[0], p[1], p[2]);
	}

	// Colour near the top-left corner of a cell of default size (margins 0.7" left, 0.75" top), clear of its text.
	static Color Cell(string pdf, int page, int row, int column) => At(pdf, page, 50.4 + 48 * (column - 1) + 5, 54 + 15 * (row - 1) + 2);

	static void AssertColor(int r, int g, int b, Color actual)
	{
		// Each channel may differ by up to 2 either way from the expected value.
		Assert.True(Math.Abs(actual.R - r) <= 2 && Math.Abs(actual.G - g) <= 2 && Math.Abs(actual.B - b) <= 2, $"expected {r},{g},{b} got {actual.R},{actual.G},{actual.B}");
	}

	// Text runs with their font (bold as <b>) and colour, per page.
	static string Xml(string pdf, int page) => Pdf.Run("pdftohtml", $"-xml -i -stdout -f {page} -l {page} \"{pdf}\"");

	[Fact]
	public void CellValueRuleFillsAndBoldsOnlyMatchingCells()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Number = 4;
			sheet.Range["A2"].Number = 12;
			IConditionalFormat cf = sheet.Range["A1:A2"].ConditionalFormats.AddCondition();
			cf.FormatType = ExcelCFType.CellValue;
			cf.Operator = ExcelComparisonOperator.Greater;
			cf.FirstFormula = "10";
			cf.BackColorRGB = Color.FromArgb(255, 255, 0, 0);
			cf.IsBold = true;
			string pdf = Pdf.Convert(sheet);
			// Only A2 holds a value over 10, so only it gets the red fill; A1 with 4 must keep a
			// white background.
			AssertColor(255, 255, 255, Cell(pdf, 1, 1, 1));
			AssertColor(255, 0, 0, Cell(pdf, 1, 2, 1));
			string xml = Xml(pdf, 1);
			// pdftohtml marks bold runs with b tags, so the bold must cover 12 and not 4.
			Assert.Contains("<b>12</b>", xml);
			Assert.DoesNotContain("<b>4</b>", xml);
		}
	}

	[Fact]
	public void ColorScaleColoursEachCellByItsValue()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			for (int i = 1; i <= 3; i++)
				sheet.Range[i, 1].Number = i * 10;
			IConditionalFormat cf = sheet.Range["A1:A3"].ConditionalFormats.AddCondition();
			cf.FormatType = ExcelCFType.ColorScale;
			// Two conditions give a scale from the lowest value to the highest: 10 takes the first
			// colour, 30 the second and 20 sits halfway, e.g. red (0xF8 + 0x63) / 2 = 173.
			cf.ColorScale.SetConditionCount(2);
			string pdf = Pdf.Convert(sheet);
			AssertColor(0xF8, 0x69, 0x6B, Cell(pdf, 1, 1, 1));
			AssertColor((0xF8 + 0x63) / 2, (0x69 + 0xBE) / 2, (0x6B + 0x7B) / 2, Cell(pdf, 1, 2, 1));
			AssertColor(0x63, 0xBE, 0x7B, Cell(pdf, 1, 3, 1));
		}
	}

	[Fact]
	public void DataBarLengthFollowsValueWithNegativeBarLeftOfAxis()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Number = -5;
			sheet.Range["A2"].Number = 5;
			sheet.Range["A3"].Number = 20;
			// Widening column A gives the bars room, so samples at x 60 and 180 land within it.
			sheet.Columns[0].ColumnWidth = 30;
			sheet.Range["A1:A3"].ConditionalFormats.AddCondition().FormatType = ExcelCFType.DataBar;
			string pdf = Pdf.Convert(sheet);
			// The axis sits a fifth of the way in (-5 of a 25 span): the negative bar is red left of it.
			Color c = At(pdf, 1, 60, 61.5);
			// Samples sit mid-row: y 61.5, 76.5 and 91.5 are the centres of rows 1, 2 and 3. At x
			// 60, left of the axis, only row 1's negative bar is drawn, so row 2 stays white
			// there.
			Assert.True(c.R > 200 && c.G < 150, "negative bar");
			AssertColor(255, 255, 255, At(pdf, 1, 60, 76.5));
			// 20 reaches further than 5.
			c = At(pdf, 1, 180, 91.5);
			// Blue well above red marks the bar of 20 at x 180; the bar of 5 must stop short of
			// it, leaving row 2 white there.
			Assert.True(c.B > c.R + 40, "bar of 20");
			AssertColor(255, 255, 255, At(pdf, 1, 180, 76.5));
			// The dashed axis line crosses the three rows.
			byte[] axis = Pixels(pdf, 1, 81, 54, 16, 180);
			// The region is 16 by 180 pixels, 4 by 45 points from (81, 54), so it spans all three
			// rows; more than 100 of its 2880 pixels must be near black, a threshold rather than a
			// full column because the line is dashed.
			int dark = 0;
			for (int i = 0; i < axis.Length; i += 3)
				if (axis[i] < 80 && axis[i + 1] < 80 && axis[i + 2] < 80)
					dark++;
			Assert.True(dark > 100, "axis");
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void IconSetDrawsEachValuesBandIconAndHidesValueWhenIconOnly(bool iconOnly)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			for (int i = 1; i <= 3; i++)
				sheet.Range[i, 1].Number = i * 10;
			IConditionalFormat cf = sheet.Range["A1:A3"].ConditionalFormats.AddCondition();
			cf.FormatType = ExcelCFType.IconSet;
			cf.IconSet.IconSet = ExcelIconSetType.ThreeTrafficLights1;
			cf.IconSet.ShowIconOnly = iconOnly;
			string pdf = Pdf.Convert(sheet);
			// x 57 is near the left of column A; y 61.5 and 91.5 are the middles of rows 1 and 3.
			// 10 falls in the lowest band and must show red, 30 in the highest and must show
			// green.
			Color red = At(pdf, 1, 57, 61.5), green = At(pdf, 1, 57, 91.5);
			Assert.True(red.R > 200 && red.G < 100, "icon of 10");
			Assert.True(green.G > 130 && green.R < 100, "icon of 30");
			// The text 30 is searched for across the whole document; it must be absent exactly
			// when ShowIconOnly is set.
			Assert.Equal(!iconOnly, Pdf.Text(pdf).Contains("30"));
		}
	}

	[Theory]
	[InlineData(TableBuiltInStyle.TableStyleMedium2, 218, 227, 243, 143, 170, 220)]
	[InlineData(TableBuiltInStyle.TableStyleLight9, 255, 255, 255, 68, 114, 196)]
	public void TableStyleGivesHeaderFillAndFontBandsAndBorders(TableBuiltInStyle style, int bandR, int bandG, int bandB, int lineR, int lineG, int lineB)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Name";
			sheet.Range["B1"].Text = "Qty";
			for (int i = 2; i <= 3; i++)
			{
				sheet.Range[i, 1].Text = "Item" + i;
				sheet.Range[i, 2].Number = i;
			}
			sheet.ListObjects.Create("Table1", sheet.Range["A1:B3"]).BuiltInTableStyle = style;
			string pdf = Pdf.Convert(sheet);
			// The header fill is the same for both styles; the inline data give the second row's
			// band fill, white for the light style, and the border colour.
			AssertColor(68, 114, 196, Cell(pdf, 1, 1, 1));
			AssertColor(bandR, bandG, bandB, Cell(pdf, 1, 2, 1));
			AssertColor(255, 255, 255, Cell(pdf, 1, 3, 1));
			// (51, 76) lies just inside the table's left edge in row 2, and (70, 99.2) just below
			// its bottom edge at 99 under row 3; both must show the border colour.
			AssertColor(lineR, lineG, lineB, At(pdf, 1, 51, 76));
			AssertColor(lineR, lineG, lineB, At(pdf, 1, 70, 99.2));
			string xml = Xml(pdf, 1);
			// pdftohtml's fontspec lists family before color, so a family ending in Bold followed
			// by a white colour is the header font.
			Assert.Contains("Bold\" color=\"#ffffff\"", xml);
			Assert.Contains("<b>Name</b>", xml);
		}
	}

	[Fact]
	public void SheetAfterATableSheetKeepsItsOwnFontColour()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			foreach (IWorksheet sheet in workbook.Worksheets)
			{
				sheet.Range["A1"].Text = "Name";
				sheet.Range["A2"].Text = "Item";
			}
			workbook.Worksheets[0].ListObjects.Create("Table1", workbook.Worksheets[0].Range["A1:A2"]);
			// The table exists only on the first sheet; page 2 is the second sheet, whose text
			// must stay black with no white header font carried over.
			string xml = Xml(Pdf.Convert(workbook), 2);
			Assert.Contains("color=\"#000000\"", xml);
			Assert.DoesNotContain("#ffffff", xml);
		}
	}

	// Sales by region on the first sheet, a pivot table of it at A3 of the second, filtered by product.
	static IWorkbook SalesPivot(ExcelEngine engine)
	{
		IWorkbook workbook = engine.Excel.Workbooks.Create(2);
		IWorksheet data = workbook.Worksheets[0];
		string[] regions = { "East", "West", "East", "North", "West" };
		data.Range["A1"].Text = "Region";
		data.Range["B1"].Text = "Product";
		data.Range["C1"].Text = "Sales";
		for (int i = 0; i < regions.Length; i++)
		{
			data.Range[i + 2, 1].Text = regions[i];
			// Rows with even i are Pen and odd ones Ink; sales run 100 to 500, so East has 100 +
			// 300 = 400, North 400, West 200 + 500 = 700, 1500 in all.
			data.Range[i + 2, 2].Text = i % 2 == 0 ? "Pen" : "Ink";
			data.Range[i + 2, 3].Number = 100 * (i + 1);
		}
		IWorksheet sheet = workbook.Worksheets[1];
		IPivotTable pivot = sheet.PivotTables.Add("Pivot1", sheet.Range["A3"], workbook.PivotCaches.Add(data.Range["A1:C6"]));
		pivot.Fields["Region"].Axis = PivotAxisTypes.Row;
		// Product as a page field puts a filter above the table, shown as Product (All).
		pivot.Fields["Product"].Axis = PivotAxisTypes.Page;
		pivot.DataFields.Add(pivot.Fields["Sales"], "Sum of Sales", PivotSubtotalTypes.Sum);
		pivot.BuiltInStyle = PivotBuiltInStyles.PivotStyleMedium9;
		return workbook;
	}

	[Fact]
	public void PivotTableIsLaidOutWithRowLabelsValuesAndTotals()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			string text = Pdf.Text(Pdf.Convert(SalesPivot(engine)), 2);
			// Each \s+ lets any run of spaces or line breaks separate neighbouring cells in the
			// extracted text.
			Assert.Matches(@"Product\s+\(All\)", text);
			Assert.Matches(@"Row Labels\s+Sum of Sales", text);
			// Labels must come out in name order, East, North, West, not in the data's order, with
			// the sums worked out in SalesPivot.
			Assert.Matches(@"East\s+400\s+North\s+400\s+West\s+700\s+Grand Total\s+1500", text);
		}
	}

	[Fact]
	public void PivotTableStyleFormatsHeaderTotalAndPageFilterCells()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			string pdf = Pdf.Convert(SalesPivot(engine));
			// Column A's left edge does not move when the pivot widens its columns, so Cell still
			// samples column 1: row 1 is the page filter, row 3 the header, row 4 the first label
			// and row 7 the grand total.
			AssertColor(218, 227, 243, Cell(pdf, 2, 1, 1));
			AssertColor(68, 114, 196, Cell(pdf, 2, 3, 1));
			AssertColor(255, 255, 255, Cell(pdf, 2, 4, 1));
			AssertColor(218, 227, 243, Cell(pdf, 2, 7, 1));
			string xml = Xml(pdf, 2);
			Assert.Contains("Bold\" color=\"#ffffff\"", xml);
			Assert.Contains("<b>Product</b>", xml);
			Assert.Contains(">(All)<", xml);
			Assert.Contains("<b>Grand Total</b>", xml);
		}
	}

	[Fact]
	public void PivotTableWithCustomStyleWarnsAndIsStillLaidOut()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = SalesPivot(engine);
			((PivotTableImpl)workbook.Worksheets[1].PivotTables[0]).CustomStyleName = "MyStyle";
			XlsIORenderer renderer = new XlsIORenderer();
			string warning = null;
			// Each Warning overwrites warning, so the assert sees the last description raised
			// during conversion.
			renderer.Warning += (sender, args) => warning = args.Description;
			string pdf = Pdf.Save(renderer.ConvertToPDF(workbook));
			Assert.Contains("Custom style in the pivot Table : \"Pivot1\"", warning);
			Assert.Matches(@"Grand Total\s+1500", Pdf.Text(pdf, 2));
		}
	}

	// Cells beside a pivot table, at or below its first row, still follow an icon-only rule.
	[Fact]
	public void IconOnlyRuleBesideAPivotTableHidesTheValues()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = SalesPivot(engine);
			IWorksheet sheet = workbook.Worksheets[1];
			for (int i = 1; i <= 3; i++)
				sheet.Range[3 + i, 5].Number = 7000 + i;
			IConditionalFormat cf = sheet.Range["E4:E6"].ConditionalFormats.AddCondition();
			cf.FormatType = ExcelCFType.IconSet;
			cf.IconSet.IconSet = ExcelIconSetType.ThreeTrafficLights1;
			cf.IconSet.ShowIconOnly = true;
			string pdf = Pdf.Convert(workbook);
			// The pivot table's columns are widened to its text, so the icon of E4 sits at 276 pt.
			Color red = At(pdf, 2, 276, 105);
			// y 105 falls in row 4, which spans 99 to 114 points.
			Assert.True(red.R > 200 && red.G < 100, "icon of 7001");
			Assert.DoesNotContain("7001", Pdf.Text(pdf, 2));
		}
	}

	[Fact]
	public void LightPivotStyleOutlinesThePageFilterCells()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = SalesPivot(engine);
			workbook.Worksheets[1].PivotTables[0].BuiltInStyle = PivotBuiltInStyles.PivotStyleLight16;
			// (70, 54.3) lies just below the top edge of row 1 at 54, on the outline of the page
			// filter cell.
			AssertColor(143, 170, 220, At(Pdf.Convert(workbook), 2, 70, 54.3));
		}
	}
}
