/*
 * Checks how Excel header and footer strings come out in the PDF: replaced codes, page numbers,
 * images, hidden bands and positions. Each test builds a workbook in memory, sets PageSetup bands
 * and passes the workbook to Pdf.Convert. The returned path is then read back as text, per page,
 * or as word boxes from pdftotext -bbox through Box and Height. The numbering tests share Pages,
 * which gives a sheet a known page count and a Page &P of &N footer.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIORenderer;
using Xunit;

public class HeaderFooterTests
{
	// Gives the sheet the number of pages asked for (a page break before each) and a page-number footer.
	static IWorksheet Pages(IWorksheet sheet, int pages)
	{
		// Text goes into rows 1, 11, 21 and so on, with breaks before row 11 and row 21. With
		// pages = 3 the sheet prints as three pages.
		for (int p = 0; p < pages; p++)
		{
			sheet.Range[p * 10 + 1, 1].Text = sheet.Name + " body " + (p + 1);
			if (p > 0)
				sheet.HPageBreaks.Add(sheet.Range[p * 10 + 1, 1]);
		}
		// &P is the current page and &N the total, so each page's text shows its own number.
		sheet.PageSetup.CenterFooter = "Page &P of &N";
		return sheet;
	}

	[Theory]
	[InlineData(false, "Header Budget Report /data")]
	[InlineData(true, "Header Budget Report.xlsx /data")]
	public void CodesAreReplaced(bool withExtension, string header)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			((WorkbookImpl)workbook).FullFileName = "/data/Report.xlsx";
			IWorksheet sheet = workbook.Worksheets[0];
			sheet.Name = "Budget";
			sheet.Range["A1"].Text = "Body";
			// &A gives the sheet name Budget, so with the extension hidden the header reads Header
			// Budget Report /data.
			sheet.PageSetup.LeftHeader = "Header &A &F &Z";
			// The font, size and colour codes style Red without printing. The DoesNotContain
			// checks for & and Arial catch any code left as plain text.
			sheet.PageSetup.CenterHeader = "&\"Arial,Bold\"&14&KFF0000Red &D";
			// On the single page &P-1 gives 0 and &P+1 gives 2, which the regex checks in left,
			// centre, right order.
			sheet.PageSetup.LeftFooter = "Prev &P-1";
			sheet.PageSetup.CenterFooter = "Page &P of &N";
			sheet.PageSetup.RightFooter = "Next &P+1";
			string text = Pdf.Text(Pdf.Convert(workbook, new XlsIORendererSettings { ShowFileNameWithExtension = withExtension }));
			Assert.Contains(header, text);
			// &D must print today's date in the current culture's short date format.
			Assert.Contains("Red " + DateTime.Now.ToShortDateString(), text);
			Assert.Matches(new Regex(@"Prev 0\s+Page 1 of 1\s+Next 2"), text);
			Assert.DoesNotContain("&", text);
			Assert.DoesNotContain("Arial", text);
		}
	}

	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 5)]
	public void PagesAreNumberedAcrossSheets(bool automatic, int first)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			Pages(workbook.Worksheets[0], 3);
			Pages(workbook.Worksheets[1], 2);
			// Three pages plus two make five. With AutoFirstPageNumber off, the first sheet counts
			// from 5 and the second continues, so page 4 reads Page 8 of 5 while &N stays 5. With
			// it on, the 5 is ignored and pages read 1 to 5.
			workbook.Worksheets[0].PageSetup.AutoFirstPageNumber = automatic;
			workbook.Worksheets[0].PageSetup.FirstPageNumber = 5;
			string path = Pdf.Convert(workbook);
			Assert.Equal(5, Pdf.PageCount(path));
			for (int page = 1; page <= 5; page++)
				Assert.Contains("Page " + (first + page - 1) + " of 5", Pdf.Text(path, page));
		}
	}

	// The page fields are filled per page, so the first sheet's pages count the later sheet's too.
	[Fact]
	public void RenderBySheetFillsPageFields()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(2);
			Pages(workbook.Worksheets[0], 1);
			Pages(workbook.Worksheets[1], 2);
			// A section that begins with a page code has no font settings of its own.
			workbook.Worksheets[1].PageSetup.LeftFooter = "&P/&N";
			// Even with RenderBySheet, &N must be the total of 3 and the second sheet's pages must
			// read 2 and 3, so page 3's left footer prints 3/3.
			string path = Pdf.Convert(workbook, new XlsIORendererSettings { RenderBySheet = true });
			for (int page = 1; page <= 3; page++)
				Assert.Contains("Page " + page + " of 3", Pdf.Text(path, page));
			Assert.Contains("3/3", Pdf.Text(path, 3));
		}
	}

	[Fact]
	public void HeaderImageIsDrawn()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Body";
			// &G marks where CenterHeaderImage goes, and the word Logo before it must still print.
			sheet.PageSetup.CenterHeader = "Logo &G";
			// A 120 x 40 solid blue PNG is drawn with SkiaSharp and loaded as a Syncfusion.Drawing
			// Image.
			using (SKBitmap bitmap = new SKBitmap(120, 40))
			using (SKCanvas canvas = new SKCanvas(bitmap))
			{
				canvas.Clear(SKColors.Blue);
				using (SKImage image = SKImage.FromBitmap(bitmap))
				using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
					sheet.PageSetup.CenterHeaderImage = Image.FromStream(new MemoryStream(data.ToArray()));
			}
			string path = Pdf.Convert(sheet);
			// pdfimages -list prints two header lines, then one row per image. Three lines means
			// the header image is the only image, and its row must list 120 and 40 as width and
			// height.
			string[] images = Pdf.Run("pdfimages", "-list \"" + path + "\"").Trim().Split('\n');
			Assert.Equal(3, images.Length);
			Assert.Matches(new Regex(@"\b120\s+40\b"), images[2]);
			Assert.Contains("Logo", Pdf.Text(path));
			Assert.DoesNotContain("HeaderFooterImage", Pdf.Text(path));
		}
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void HiddenBandIsLeftOut(bool showHeader, bool showFooter)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Body";
			sheet.PageSetup.CenterHeader = "TopBand";
			sheet.PageSetup.CenterFooter = "BottomBand";
			XlsIORendererSettings settings = new XlsIORendererSettings();
			// Each case hides one band, while the other band and the body text must still print.
			settings.HeaderFooterOption.ShowHeader = showHeader;
			settings.HeaderFooterOption.ShowFooter = showFooter;
			string text = Pdf.Text(Pdf.Convert(sheet, settings));
			Assert.Equal(showHeader, text.Contains("TopBand"));
			Assert.Equal(showFooter, text.Contains("BottomBand"));
			Assert.Contains("Body", text);
		}
	}

	// Bands not aligned with the page margins start 54 points from the page edge; the body keeps
	// its margin. The header starts at the header margin, the footer ends at the footer margin.
	[Theory]
	[InlineData(true, 108)]
	[InlineData(false, 54)]
	public void BandsFollowAlignWithMargins(bool align, double left)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Body";
			sheet.PageSetup.LeftMargin = 1.5;
			sheet.PageSetup.LeftHeader = "Head";
			sheet.PageSetup.LeftFooter = "Foot";
			// LeftMargin is 1.5 in (108 pt), HeaderMargin 1 in (72 pt) and FooterMargin 0.5 in (36
			// pt). Aligned bands therefore start at x 108, and with the page taken as 792 pt tall
			// the footer's bottom sits at 756.
			sheet.PageSetup.AlignHFWithPageMargins = align;
			sheet.PageSetup.HeaderMargin = 1;
			sheet.PageSetup.FooterMargin = 0.5;
			string boxes = Pdf.Run("pdftotext", "-bbox \"" + Pdf.Convert(sheet) + "\" -");
			Assert.Equal(left, Box(boxes, "Head")[0], 0);
			Assert.Equal(left, Box(boxes, "Foot")[0], 0);
			// The body word starts at 110, just inside the 108 pt margin, whichever way the bands
			// are aligned.
			Assert.Equal(110, Box(boxes, "Body")[0], 0);
			Assert.Equal(72, Box(boxes, "Head")[1], 0);
			Assert.Equal(792 - 36, Box(boxes, "Foot")[3], 0);
			// Head and Foot must be drawn at the same text height, within half a point.
			Assert.True(Math.Abs(Height(boxes, "Head") - Height(boxes, "Foot")) < 0.5, boxes);
		}
	}

	// "&&" prints one ampersand; a later word that starts with K stays text, not a colour code.
	[Fact]
	public void EscapedAmpersandLeavesLaterWordsAsText()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Body";
			// The B after the single & is the bold code, so the printed text is R&D Keys with no
			// B.
			sheet.PageSetup.CenterHeader = "R&&D &BKeys";
			Assert.Contains("R&D Keys", Pdf.Text(Pdf.Convert(sheet)));
		}
	}

	// A super- or subscript code changes only the text after it: "Area" keeps the full size.
	[Theory]
	[InlineData("&X")]
	[InlineData("&Y")]
	public void ScriptCodeLeavesEarlierTextAlone(string code)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
			sheet.Range["A1"].Text = "Body";
			// &X is the superscript code and &Y the subscript code. Either must leave Area at
			// least 1.3 times taller than nd.
			sheet.PageSetup.CenterHeader = "Area " + code + "nd";
			string boxes = Pdf.Run("pdftotext", "-bbox \"" + Pdf.Convert(sheet) + "\" -");
			Assert.True(Height(boxes, "Area") > Height(boxes, "nd") * 1.3, boxes);
		}
	}

	// A word's box from pdftotext -bbox: xMin, yMin, xMax, yMax.
	static double[] Box(string boxes, string word)
	{
		// Only the first match counts, and the word must be the whole element text. A miss fails
		// the test and prints the full bbox output.
		Match m = Regex.Match(boxes, "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">" + word + "<");
		Assert.True(m.Success, word + "\n" + boxes);
		double[] box = new double[4];
		for (int i = 0; i < 4; i++)
			box[i] = double.Parse(m.Groups[i + 1].Value, System.Globalization.CultureInfo.InvariantCulture);
		return box;
	}

	/// <summary>
	/// The height is yMax minus yMin of the first box found for the word, in points.
	/// </summary>
	static double Height(string boxes, string word) => Box(boxes, word)[3] - Box(boxes, word)[1];
}
