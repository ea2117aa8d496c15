/*
 * Covers conversion cases that need a close look at the output: the empty-workbook exception,
 * sheet names in headers, page numbers with tagging, chart sheet header switches, notes printed at
 * the sheet end, header picture size, border strokes and gridline fills. Several tests read the
 * SVG from Pdf.Svg and match stroke widths, dash arrays and path coordinates. Two tests set the
 * application's XlsIORenderer through ApplicationImpl before converting workbooks that hold a
 * chart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIORenderer;
using Xunit;

// Faults mended in place that the other tests would not show.
public class SlipTests
{
	[Fact]
	public void EmptyFileThrowsOnlyWhenNothingBeforeHadContent()
	{
		// These settings are reused by the first and last conversions below.
		XlsIORendererSettings settings = new XlsIORendererSettings { ThrowWhenExcelFileIsEmpty = true };
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook empty = engine.Excel.Workbooks.Create(1);
			// A workbook of one blank sheet must throw, with a message naming an empty document.
			Exception error = Record.Exception(() => new XlsIORenderer().ConvertToPDF(empty, settings));
			Assert.NotNull(error);
			Assert.Contains("Empty Excel Document", error.Message);
			// The first sheet has content and the second is blank, so this conversion must not
			// throw.
			IWorkbook partly = engine.Excel.Workbooks.Create(2);
			partly.Worksheets[0].Range["A1"].Text = "Content";
			Assert.Contains("Content", Pdf.Text(Pdf.Convert(partly, new XlsIORendererSettings { ThrowWhenExcelFileIsEmpty = true })));
			// Text, a chart sheet, then a blank sheet: two pages and no exception.
			((ApplicationImpl)engine.Excel).XlsIORenderer = new XlsIORenderer();
			IWorkbook charted = engine.Excel.Workbooks.Create(1);
			charted.Worksheets[0].Range["A1"].Text = "Content";
			charted.Worksheets[0].Range["B1"].Number = 3;
			// A chart sheet on A1:B1 is followed by a blank sheet; the two expected pages are the
			// data sheet and the chart.
			charted.Charts.Add("Chart").DataRange = charted.Worksheets[0].Range["A1:B1"];
			charted.Worksheets.Create("Blank");
			Assert.Equal(2, Pdf.PageCount(Pdf.Convert(charted, new XlsIORendererSettings { ThrowWhenExcelFileIsEmpty = true })));
			// The blank sheet converted on its own still throws, since nothing before it has
			// content.
			Assert.NotNull(Record.Exception(() => new XlsIORenderer().ConvertToPDF(charted.Worksheets[1], settings)));
		}
	}

	[Fact]
	public void BracesInSheetNameReachTheHeader()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Name = "Plan{1}";
			sheet.Range["A1"].Text = "Body";
			// &A is the sheet-name field; the braces must appear literally in the header.
			sheet.PageSetup.CenterHeader = "&A";
			Assert.Contains("Plan{1}", Pdf.Text(Pdf.Convert(sheet)));
		}
	}

	[Fact]
	public void TaggedPagesAreNumberedOnceEach()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			foreach (IWorksheet sheet in workbook.Worksheets)
			{
				sheet.Range["A1"].Text = "Sheet " + sheet.Name;
				sheet.Range["A100"].Text = "End";
				sheet.PageSetup.CenterFooter = "No. &P";
			}
			// NoScaling and text in A100 give each sheet more than one page. Numbering runs across
			// sheets, so page N must show "No. N", and \b stops "No. 1" from matching "No. 12".
			string path = Pdf.Convert(workbook, new XlsIORendererSettings { AutoTag = true, LayoutOptions = LayoutOptions.NoScaling });
			int pages = Pdf.PageCount(path);
			Assert.True(pages >= 4);
			for (int page = 1; page <= pages; page++)
				Assert.Matches(new Regex("No\\. " + page + "\\b"), Pdf.Text(path, page));
		}
	}

	[Fact]
	public void ChartSheetFollowsItsHeaderAndFooterSwitches()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			XlsIORenderer renderer = new XlsIORenderer();
			((ApplicationImpl)engine.Excel).XlsIORenderer = renderer;
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			workbook.Worksheets[0].Range["A1"].Number = 3;
			workbook.Worksheets[0].Range["A2"].Number = 5;
			IChart chart = workbook.Charts.Add();
			chart.DataRange = workbook.Worksheets[0].Range["A1:A2"];
			chart.PageSetup.CenterHeader = "ChartHead";
			chart.PageSetup.CenterFooter = "ChartFoot";
			XlsIORendererSettings settings = new XlsIORendererSettings();
			// Only the header is switched off, so the chart sheet's footer must still print.
			settings.HeaderFooterOption.ShowHeader = false;
			string text = Pdf.Text(Pdf.Save(renderer.ConvertToPDF(workbook, settings)));
			Assert.DoesNotContain("ChartHead", text);
			Assert.Contains("ChartFoot", text);
		}
	}

	[Fact]
	public void NotesAtSheetEndAreListedNotDrawnInPlace()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["B2"].Text = "Noted cell";
			sheet.Range["H12"].Text = "Far";
			ICommentShape note = sheet.Range["B2"].AddComment();
			note.Text = "Check this figure";
			note.IsVisible = true;
			// PrintSheetEnd lists the note after the sheet, and IsVisible could also draw it over
			// the sheet; exactly one match shows it is only listed.
			sheet.PageSetup.PrintComments = ExcelPrintLocation.PrintSheetEnd;
			string text = Pdf.Text(Pdf.Convert(sheet));
			Assert.Single(Regex.Matches(text, "Check this figure"));
		}
	}

	[Fact]
	public void HeaderPictureKeepsItsWidthAndHeight()
	{
		using (ExcelEngine engine = new ExcelEngine())
		using (SKBitmap bitmap = new SKBitmap(120, 40))
		using (SKData png = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100))
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Body";
			sheet.PageSetup.CenterHeader = "&G";
			// &G places CenterHeaderImage in the center header.
			sheet.PageSetup.CenterHeaderImage = Image.FromStream(new MemoryStream(png.ToArray()));
			// 120 x 40 pixels drawn 90 x 30 points: 96 pixels per inch both ways.
			Assert.Matches(new Regex(@"\b120\s+40\b.*\b96\s+96\b"), Pdf.Run("pdfimages", "-list \"" + Pdf.Convert(sheet) + "\""));
		}
	}

	[Fact]
	public void DoubleBorderIsTwoClosedFrames()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			// Setting the style on Borders applies it to all four edges of B2, each drawn as two
			// lines, eight in all.
			sheet.Range["B2"].CellStyle.Borders.LineStyle = ExcelLineStyle.Double;
			// Each end of the eight lines meets exactly one other line's end at a corner.
			List<string> ends = new List<string>();
			// Each line is an SVG path "M x y L x y", so it contributes two ends; sixteen ends
			// each seen twice means the inner and outer lines close into two frames.
			foreach (Match line in Regex.Matches(Pdf.Svg(Pdf.Convert(sheet)), "d=\"M ([\\d.]+ [\\d.]+) L ([\\d.]+ [\\d.]+) \""))
				ends.AddRange(new[] { line.Groups[1].Value, line.Groups[2].Value });
			Assert.Equal(16, ends.Count);
			Assert.All(ends, end => Assert.Equal(2, ends.FindAll(other => other == end).Count));
		}
	}

	[Fact]
	public void DottedInsideLinesOfAMediumOutlineAreDrawnOnce()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			IRange block = sheet.Range["B2:D4"];
			foreach (ExcelBordersIndex edge in new[] { ExcelBordersIndex.EdgeTop, ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeLeft, ExcelBordersIndex.EdgeRight })
				block.Borders[edge].LineStyle = ExcelLineStyle.Medium;
			block.Borders[ExcelBordersIndex.InsideHorizontal].LineStyle = ExcelLineStyle.Dotted;
			block.Borders[ExcelBordersIndex.InsideVertical].LineStyle = ExcelLineStyle.Dotted;
			// Twelve cell edges inside and twelve on the outline, each stroked once: a second, offset stroke fills a dotted line's gaps.
			string svg = Pdf.Svg(Pdf.Convert(sheet));
			// In the 3x3 block there are six inside horizontal and six inside vertical edges,
			// dotted at 0.9 width with a 0.9 dash. The outline has three cells per side, giving
			// twelve medium edges 1.8 wide.
			Assert.Equal(12, Regex.Matches(svg, "stroke-width:0.9;[^\"]*stroke-dasharray:0.9;").Count);
			Assert.Equal(12, Regex.Matches(svg, "stroke-width:1.8;").Count);
		}
	}

	[Fact]
	public void TaggedOverflowPageHasOneHeader()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Top";
			// Row 80 and 150 characters spreading right make more than one page, and every page
			// must carry exactly one "Head".
			sheet.Range["C80"].Text = new string('x', 150);
			sheet.PageSetup.CenterHeader = "Head";
			string path = Pdf.Convert(sheet, new XlsIORendererSettings { AutoTag = true });
			// -raw keeps text drawn twice in one place twice.
			Assert.Equal(Pdf.PageCount(path), Regex.Matches(Pdf.Run("pdftotext", "-raw \"" + path + "\" -"), "Head").Count);
		}
	}

	[Fact]
	public void PrintedGridlinesInsetFillsLikeVisibleOnes()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].CellStyle.Color = Color.FromArgb(255, 255, 0, 0);
			sheet.PageSetup.PrintGridlines = true;
			// Returns the path data of the first red-filled SVG shape for the given gridline
			// display style.
			Func<GridLinesDisplayStyle, string> fill = style => Regex.Match(Pdf.Svg(Pdf.Convert(sheet, new XlsIORendererSettings { DisplayGridLines = style })), "fill:rgb\\(100%,0%,0%\\)[^>]* d=\"([^\"]+)\"").Groups[1].Value;
			string visible = fill(GridLinesDisplayStyle.Visible);
			Assert.StartsWith("M ", visible);
			// With PrintGridlines set, PageSetupSettings prints gridlines, so A1's fill must have
			// the same path as with Visible.
			Assert.Equal(visible, fill(GridLinesDisplayStyle.PageSetupSettings));
		}
	}
}
