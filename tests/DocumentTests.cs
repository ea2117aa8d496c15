/*
 * Tests document-level output of XlsIORenderer by converting small workbooks and inspecting the
 * saved PDF. The PDF is read either as raw Latin-1 text searched with regular expressions, or
 * through the PDF command-line tools that Pdf.Run invokes. Each test builds its workbook in its
 * own ExcelEngine and converts once, with chosen XlsIORendererSettings or with a renderer that has
 * event handlers attached. It then checks annotation rectangles, outlines, document information,
 * page order, event order, warnings, conformance metadata and font embedding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIORenderer;
using Xunit;

// Document level: links, bookmarks, document information, template document, events, warnings, PDF/A.
public class DocumentTests
{
	// The rectangle (left, top, width, height, in PDF points) of the link annotation whose action holds the text.
	static void AssertLink(string path, string action, float left, float top, float width, float height)
	{
		// Latin-1 maps every byte to one char, so binary streams do not break the read; the lazy
		// [^\n]*? keeps the match on one line, so the rectangle and the action must be written on
		// the same line of the file.
		Match m = Regex.Match(File.ReadAllText(path, Encoding.Latin1), @"/Rect\[([^\]]*)\][^\n]*?" + Regex.Escape(action));
		Assert.True(m.Success, action);
		// A PDF rectangle is lower-left x, lower-left y, upper-right x, upper-right y in points
		// from the bottom-left corner, so top is r[3], width r[2]-r[0] and height r[3]-r[1].
		float[] r = Array.ConvertAll(m.Groups[1].Value.Split(' '), s => float.Parse(s, CultureInfo.InvariantCulture));
		// Position may differ by half a point and size by one point.
		Assert.Equal(left, r[0], 0.5f);
		Assert.Equal(top, r[3], 0.5f);
		Assert.Equal(width, r[2] - r[0], 1f);
		Assert.Equal(height, r[3] - r[1], 1f);
	}

	[Fact]
	public void HyperlinksBecomeLinkAnnotationsOverTheirCellsAndShapes()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		IWorksheet sheet = workbook.Worksheets[0];
		// A1 to A3 cover a web link, a file link and a HYPERLINK formula, one row each, which the
		// assertions expect as /URI and /Launch actions.
		sheet.HyperLinks.Add(sheet.Range["A1"], ExcelHyperLinkType.Url, "https://example.com/report", null).TextToDisplay = "Report";
		sheet.HyperLinks.Add(sheet.Range["A2"], ExcelHyperLinkType.File, "/tmp/data.txt", null).TextToDisplay = "Data";
		sheet.Range["A3"].Formula = "=HYPERLINK(\"http://example.com/f\",\"Go there\")";
		// The assertion below expects this shape at row 5, column 2, 90 by 45 points: 120 by 60
		// pixels at three quarters of a point each.
		sheet.HyperLinks.Add(sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 5, 2, 60, 120)).Address = "https://example.com/shape";
		using SKBitmap bitmap = new SKBitmap(40, 30);
		bitmap.Erase(SKColors.Red);
		using MemoryStream png = new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
		// Expected at column 5: 50.4 + 4*48 = 242.4 pt left, 678 pt top, and 40 by 30 pixels
		// become 30 by 22.5 points.
		sheet.HyperLinks.Add(sheet.Pictures.AddPicture(5, 5, png)).Address = "https://example.com/picture";
		// Links into the workbook are not converted.
		sheet.HyperLinks.Add(sheet.Range["A4"], ExcelHyperLinkType.Workbook, "Sheet1!B9", null).TextToDisplay = "Inside";
		sheet.HyperLinks.Add(sheet.Shapes.AddAutoShape(AutoShapeType.Oval, 5, 7, 30, 30)).Address = "Sheet1!B9";
		string path = Pdf.Convert(workbook);
		// Columns 48 pt wide from the 50.4 pt margin, rows 15 pt high from 738 pt down.
		AssertLink(path, "/URI(https://example.com/report)", 50.4f, 738, 48, 15);
		AssertLink(path, "/S/Launch/F<</Type/Filespec/F(/tmp/data.txt)", 50.4f, 723, 48, 15);
		AssertLink(path, "/URI(http://example.com/f)", 50.4f, 708, 48, 15);
		AssertLink(path, "/URI(https://example.com/shape)", 98.4f, 678, 90, 45);
		AssertLink(path, "/URI(https://example.com/picture)", 242.4f, 678, 30, 22.5f);
		// Five link annotations: three cells, the rectangle and the picture; the A4 link and the
		// oval add none.
		Assert.Equal(5, Regex.Matches(File.ReadAllText(path, Encoding.Latin1), "/Subtype/Link").Count);
		// The HYPERLINK formula's display text is drawn in its cell.
		Assert.Contains("Go there", Pdf.Text(path));
	}

	/// <summary>
	/// With export on, the outline lists each sheet by name at its first page. Alpha's text in A200
	/// gives it two pages, so Beta starts on page 3 and Gamma on page 4. With export off there is
	/// no outline element and no /Outlines entry.
	/// </summary>
	[Theory]
	[InlineData(true, "<item page=\"1\">Alpha</item>\n<item page=\"3\">Beta</item>\n<item page=\"4\">Gamma</item>")]
	[InlineData(false, null)]
	public void BookmarksOpenTheFirstPageOfEachSheet(bool export, string outline)
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(3);
		string[] names = { "Alpha", "Beta", "Gamma" };
		for (int i = 0; i < 3; i++)
		{
			workbook.Worksheets[i].Name = names[i];
			workbook.Worksheets[i].Range["A1"].Text = names[i];
		}
		workbook.Worksheets[0].Range["A200"].Text = "second page";
		string path = Pdf.Convert(workbook, new XlsIORendererSettings { ExportBookmarks = export });
		// pdftohtml -xml writes the outline as item elements carrying page numbers; Singleline
		// lets .*? cross line breaks.
		Match m = Regex.Match(Pdf.Run("pdftohtml", "-xml -i -stdout \"" + path + "\""), "<outline>\n(.*?)\n</outline>", RegexOptions.Singleline);
		Assert.Equal(outline, m.Success ? m.Groups[1].Value : null);
		Assert.Equal(export, File.ReadAllText(path, Encoding.Latin1).Contains("/Outlines"));
	}

	[Fact]
	public void DocumentPropertiesGoToTheDocumentInformation()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = "a";
		IBuiltInDocumentProperties p = workbook.BuiltInDocumentProperties;
		p.Author = "Ann Author";
		p.Title = "The Title";
		p.Subject = "The Subject";
		p.Keywords = "k1 k2";
		p.ApplicationName = "MyApp";
		p.Company = "MyCompany";
		p.CreationDate = new DateTime(2020, 5, 6, 7, 8, 9);
		// Only with ExportDocumentProperties set are the built-in properties expected in the
		// document information that pdfinfo prints.
		string info = Pdf.Run("pdfinfo", "\"" + Pdf.Convert(workbook, new XlsIORendererSettings { ExportDocumentProperties = true }) + "\"");
		// Each entry is a regex; " +" allows pdfinfo's padding after the label. ApplicationName is
		// expected as Creator and Company within Producer.
		foreach (string line in new[] { "Title: +The Title\n", "Subject: +The Subject\n", "Keywords: +k1 k2\n", "Author: +Ann Author\n", "Creator: +MyApp\n", "Producer: .*MyCompany", "CreationDate: +Wed May +6 07:08:09 2020" })
			Assert.Matches(line, info);
	}

	[Fact]
	public void TemplateDocumentKeepsItsPageBeforeTheWorkbookPages()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = "FromWorkbook";
		// The template's single page must stay page 1, with the workbook's page after it.
		PdfDocument template = new PdfDocument();
		template.Pages.Add().Graphics.DrawString("TemplatePage", new PdfTrueTypeFont(new Font("Arial", 12), true), PdfBrushes.Black, new PointF(10, 10));
		string path = Pdf.Convert(workbook, new XlsIORendererSettings { TemplateDocument = template });
		Assert.Equal(2, Pdf.PageCount(path));
		Assert.Contains("TemplatePage", Pdf.Text(path, 1));
		Assert.Contains("FromWorkbook", Pdf.Text(path, 2));
	}

	[Fact]
	public void EventsFollowEachWorksheetAndSkipLeavesItOut()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(3);
		for (int i = 0; i < 3; i++)
			workbook.Worksheets[i].Range["A1"].Text = "SheetText" + i;
		List<string> log = new List<string>();
		XlsIORenderer renderer = new XlsIORenderer();
		// Progress and after-drawn events write to the log; SheetBeforeDrawn sets Skip only for
		// the sheet at index 1.
		renderer.CurrentProgressChanged += (s, e) => log.Add("progress " + e.CurrentSheetIndex + "/" + e.SheetsCount);
		renderer.SheetBeforeDrawn += (s, e) => e.Skip = e.SheetIndex == 1;
		renderer.SheetAfterDrawn += (s, e) => log.Add("after " + e.SheetIndex);
		string path = Pdf.Save(renderer.ConvertToPDF(workbook));
		// The skipped sheet raises neither a progress nor an after-drawn event, while SheetsCount
		// stays 3 and the indexes keep their workbook positions.
		Assert.Equal(new[] { "progress 0/3", "after 0", "progress 2/3", "after 2" }, log);
		string text = Pdf.Text(path);
		Assert.Contains("SheetText2", text);
		Assert.DoesNotContain("SheetText1", text);
	}

	[Fact]
	public void WarningTellsOfDifferentOddAndEvenHeaders()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = "a";
		// This setting alone must raise exactly one Mismatch warning that mentions odd and even
		// pages.
		workbook.Worksheets[0].PageSetup.DifferentOddAndEvenPagesHF = true;
		List<ConversionWarningEventArgs> warnings = new List<ConversionWarningEventArgs>();
		XlsIORenderer renderer = new XlsIORenderer();
		renderer.Warning += (s, e) => warnings.Add(e);
		Pdf.Save(renderer.ConvertToPDF(workbook));
		ConversionWarningEventArgs warning = Assert.Single(warnings);
		Assert.Equal(WarningType.Mismatch, warning.Type);
		Assert.Contains("odd and even", warning.Description);
	}

	// A font the system lacks is reported as substituted with Microsoft Sans Serif; an installed one is not reported.
	[Fact]
	public void WarningNamesTheFontThatStandsInForAMissingOne()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
		sheet.Range["A1"].Text = "Missing";
		sheet.Range["A1"].CellStyle.Font.FontName = "NoSuchFont Pro";
		sheet.Range["A2"].Text = "Installed";
		sheet.Range["A2"].CellStyle.Font.FontName = "Liberation Serif";
		List<ConversionWarningEventArgs> warnings = new List<ConversionWarningEventArgs>();
		XlsIORenderer renderer = new XlsIORenderer();
		renderer.Warning += (s, e) => warnings.Add(e);
		// The warning is raised during conversion, so the result need not be saved.
		renderer.ConvertToPDF(sheet);
		ConversionWarningEventArgs warning = Assert.Single(warnings);
		Assert.Equal(WarningType.FontSubstitute, warning.Type);
		Assert.StartsWith("\"NoSuchFont Pro\"", warning.Description);
		Assert.EndsWith("font : \"Microsoft Sans Serif\"", warning.Description);
	}

	[Fact]
	public void PdfA1bIsDeclaredWithEmbeddedFonts()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = "Archived";
		// PDF/A-1b requires XMP metadata declaring part 1 and conformance B, and requires every
		// font to be embedded.
		string path = Pdf.Convert(workbook, new XlsIORendererSettings { PdfConformanceLevel = PdfConformanceLevel.Pdf_A1B });
		string meta = Pdf.Run("pdfinfo", "-meta \"" + path + "\"");
		Assert.Contains("<pdfaid:part>1</pdfaid:part>", meta);
		Assert.Contains("<pdfaid:conformance>B</pdfaid:conformance>", meta);
		// pdffonts prints two header lines, then one row per font.
		string[] fonts = Pdf.Run("pdffonts", "\"" + path + "\"").Trim().Split('\n');
		Assert.True(fonts.Length > 2);
		for (int i = 2; i < fonts.Length; i++)
		{
			// Font names and types can contain spaces, so the emb column is found fifth from the
			// end, before sub, uni and the two parts of the object ID.
			string[] columns = fonts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal("yes", columns[columns.Length - 5]);
		}
		Assert.Contains("Archived", Pdf.Text(path));
	}
}
