/*
 * Tests build small workbooks, convert them to PDF through the Pdf helpers and read the saved file
 * back with poppler's tools or as raw bytes. They check the tagged structure tree, that every font
 * is embedded, that right-to-left text reads back in order, and which font draws CJK text the cell
 * font lacks. Each test makes its own engine and workbook and changes only the renderer setting or
 * engine state it checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SkiaSharp;
using Syncfusion.Office;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIORenderer;
using Xunit;

// Tagged PDF, embedded fonts, complex scripts and fallback fonts.
public class TaggingTests
{
	[Fact]
	public void AutoTagWritesOneElementPerSheetWithTablesParagraphsAndFigures()
	{
		using ExcelEngine engine = new ExcelEngine();
		((ApplicationImpl)engine.Excel).XlsIORenderer = new XlsIORenderer();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		IWorksheet sheet = workbook.Worksheets[0];
		sheet.Range["A1"].Text = "Name";
		sheet.Range["A2"].Text = "North";
		sheet.Range["A3"].Text = "South";
		// The list object gives A1:A3 a THead row and a TBody in the expected tree; the plain
		// block C1:D2 is tagged as a table of bare TR rows with no head or body.
		sheet.ListObjects.Create("Table1", sheet.Range["A1:A3"]);
		sheet.Range["C1"].Text = "Left";
		sheet.Range["D1"].Text = "Right";
		sheet.Range["C2"].Number = 7;
		sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 5, 1, 40, 60).Name = "Box";
		using SKBitmap bitmap = new SKBitmap(20, 20);
		bitmap.Erase(SKColors.Red);
		using MemoryStream png = new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
		sheet.Pictures.AddPicture(5, 4, png).Name = "Logo";
		IChart chart = workbook.Charts.Add();
		chart.DataRange = sheet.Range["C1:D2"];
		chart.Name = "Sales";
		string path = Pdf.Convert(workbook, new XlsIORendererSettings { AutoTag = true });
		// The tree as poppler reads it (role-mapped names, text found through the marked-content ids), without the cells' border spans.
		string tree = string.Join("\n", Pdf.Run("pdfinfo", "-struct-text \"" + path + "\"").Split('\n').Where(l => l.Trim() != "\"\"" && !l.Contains("Span")));
		// The sheet gives one Part holding both tables and two Figures for the shape and the
		// picture; the chart sheet gives a second Part holding one Figure. The trailing empty
		// string stands for the empty element left after the output's final newline, which the
		// filter keeps.
		Assert.Equal(string.Join("\n",
			"Document", "  Part",
			"    Table (block)", "      THead", "        TR", "          TH", "            P (block)", "              \"Name\"",
			"      TBody", "        TR", "          TD", "            P (block)", "              \"North\"",
			"        TR", "          TD", "            P (block)", "              \"South\"",
			"    Table (block)", "      TR", "        TD", "          P (block)", "            \"Left\"", "        TD", "          P (block)", "            \"Right\"",
			"      TR", "        TD", "          P (block)", "            \"7\"",
			"    Figure", "    Figure",
			"  Part", "    Figure", ""), tree);
		// Latin-1 maps each byte to one char, so the raw PDF syntax can be searched as text.
		string raw = File.ReadAllText(path, Encoding.Latin1);
		Assert.Contains("/RoleMap<</WorkBook/Document/WorkSheet/Part/ChartSheet/Part/Diagram/Figure>>", raw);
		// Each named shape, picture and chart must be a Figure element whose Alt text is its name.
		foreach (string name in new[] { "Box", "Logo", "Sales" })
			Assert.Matches("/S/Figure[^>]*/Alt\\(" + name + "\\)", raw);
	}

	[Fact]
	public void EmbedFontsEmbedsEveryFontOfTheText()
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = "Plain";
		workbook.Worksheets[0].Range["A2"].Text = "Bold";
		workbook.Worksheets[0].Range["A2"].CellStyle.Font.Bold = true;
		workbook.Worksheets[0].Range["A3"].Text = "Serif";
		workbook.Worksheets[0].Range["A3"].CellStyle.Font.FontName = "Times New Roman";
		string path = Pdf.Convert(workbook, new XlsIORendererSettings { EmbedFonts = true });
		// Skip(2) drops pdffonts' header line and dashed rule; the regular, bold and Times New
		// Roman text give three fonts.
		string[] fonts = Pdf.Run("pdffonts", "\"" + path + "\"").Trim().Split('\n').Skip(2).ToArray();
		Assert.Equal(3, fonts.Length);
		// Columns from the right: emb sub uni object-number generation.
		Assert.All(fonts, line => Assert.Equal("yes", line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[^5]));
		Assert.Contains("Serif", Pdf.Text(path));
	}

	[Theory]
	[InlineData("שלום עולם")]
	[InlineData("مرحبا بالعالم")]
	public void RightToLeftTextReadsBackInItsOwnOrder(string text)
	{
		using ExcelEngine engine = new ExcelEngine();
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = text;
		workbook.Worksheets[0].Range["A1"].ColumnWidth = 40;
		string path = Pdf.Convert(workbook, new XlsIORendererSettings { AutoDetectComplexScript = true });
		// Trim removes the right-to-left embedding marks pdftotext may wrap around the line, and
		// NFKC folds Arabic presentation-form glyphs back to the letters that were typed.
		Assert.Equal(text, Pdf.Text(path).Trim().Trim('\u202B', '\u202C').Normalize(NormalizationForm.FormKC));
	}

	// Without fallback fonts the converter's script rule names a font the system lacks and a system font with the glyphs
	// stands in; with them, the first listed font able to draw the text is used (the second face of a font collection here).
	[Theory]
	[InlineData(null, "WenQuanYi Zen Hei")]
	[InlineData("Missing Font, WenQuanYi Zen Hei Mono", "WenQuanYi Zen Hei Mono")]
	public void TextTheCellFontLacksIsDrawnWithAFallbackFont(string fallbackFonts, string used)
	{
		using ExcelEngine engine = new ExcelEngine();
		if (fallbackFonts != null)
			engine.Excel.FallbackFonts.Add(new FallbackFont(0x3040, 0x9FFF, fallbackFonts));
		IWorkbook workbook = engine.Excel.Workbooks.Create(1);
		workbook.Worksheets[0].Range["A1"].Text = "你好世界";
		workbook.Worksheets[0].Range["A2"].Text = "こんにちは";
		string path = Pdf.Convert(workbook);
		Assert.Equal("你好世界\nこんにちは", Pdf.Text(path).Trim());
		// pdffonts lists a subset font behind a tag ending in "+", so the font name is matched
		// right after that sign.
		Assert.Contains("+" + used + " ", Pdf.Run("pdffonts", "\"" + path + "\""));
	}
}
