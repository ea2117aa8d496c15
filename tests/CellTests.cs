/*
 * xUnit tests for the sheet-to-PDF output. Each case builds one sheet in a fresh workbook and
 * converts it through Pdf.Convert. The output is then checked in one of three ways: raw drawing
 * operators in the inflated streams (Content), word boxes from pdftotext (Boxes and Box), or
 * dark-pixel counts from a rasterised crop (Ink). Positions are in points from the top-left of
 * page 1. Assertions mostly compare words with each other rather than with fixed page coordinates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using Xunit;

// Cells: values and number formats, fonts, fills, borders, alignment, merges, overflow, rich text,
// right-to-left sheets and gridlines, checked on the saved PDF.
public class CellTests
{
	/// <summary>
	/// Pure channel colours appear in PDF colour operators as plain "1 0 0", "0 1 0" and "0 0 1",
	/// which the tests match as text.
	/// </summary>
	static readonly Color Red = Color.FromArgb(255, 255, 0, 0), Green = Color.FromArgb(255, 0, 255, 0), Blue = Color.FromArgb(255, 0, 0, 255);

	/// <summary>
	/// Returns the path of the written PDF. The engine and workbook are disposed once the
	/// conversion returns.
	/// </summary>
	static string Convert(Action<IWorksheet> build, XlsIORendererSettings settings = null)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorkbook workbook = engine.Excel.Workbooks.Create(1);
			build(workbook.Worksheets[0]);
			return Pdf.Convert(workbook, settings);
		}
	}

	[Fact]
	public void ValuesShowTheirFormattedText()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["A1"].ColumnWidth = 16;
			sheet.Range["A1"].Text = "Plain words";
			// Each pair is a value and its number format, written from row 2 down, below the plain
			// text in A1.
			object[][] cells = { new object[] { 42.0, "General" }, new object[] { 3.14159, "0.00" }, new object[] { 1234567.0, "#,##0" }, new object[] { 0.25, "0%" },
				new object[] { 1234.5, "$#,##0.00" }, new object[] { 45360.0, "dd-mm-yyyy" }, new object[] { -5.5, "0.00;[Red]-0.00" } };
			for (int i = 0; i < cells.Length; i++)
			{
				sheet.Range[i + 2, 1].Number = (double)cells[i][0];
				sheet.Range[i + 2, 1].NumberFormat = (string)cells[i][1];
			}
		});
		string text = Pdf.Text(path);
		// Each listed string must appear somewhere in the page text.
		foreach (string shown in new[] { "Plain words", "42", "3.14", "1,234,567", "25%", "$1,234.50", "09-03-2024", "-5.50" })
			Assert.Contains(shown, text);
		// [Red] in the format colours the negative number.
		Assert.Contains("1 0 0 rg", Content(path));
	}

	/// <summary>
	/// A fixed format that cannot fit its column shows "####". General falls back to scientific
	/// notation instead of being cut.
	/// </summary>
	[Theory]
	[InlineData(123456789.0, "0.00", 4, "####")]
	[InlineData(1234567890123456.0, "General", 11, "1.23457E+15")]
	public void NumberTooWideForItsColumnIsNeverCut(double number, string format, double width, string shown)
	{
		string text = Pdf.Text(Convert(sheet =>
		{
			sheet.Range["B2"].Number = number;
			sheet.Range["B2"].NumberFormat = format;
			sheet.Range["B2"].ColumnWidth = width;
		}));
		// The page text must be exactly the shown string, with nothing cut off or spilled.
		Assert.Equal(shown, text.Trim());
	}

	[Fact]
	public void FontsShowNameSizeStyleColourAndScript()
	{
		string path = Convert(sheet =>
		{
			string[] words = { "Serif", "Bold", "Italic", "Under", "Strike", "Red", "Super", "Sub" };
			for (int i = 0; i < words.Length; i++)
				sheet.Range[i + 1, 1].Text = words[i];
			IFont font = sheet.Range["A1"].CellStyle.Font;
			font.FontName = "Times New Roman";
			font.Size = 16;
			sheet.Range["A2"].CellStyle.Font.Bold = true;
			sheet.Range["A3"].CellStyle.Font.Italic = true;
			sheet.Range["A4"].CellStyle.Font.Underline = ExcelUnderline.Single;
			sheet.Range["A5"].CellStyle.Font.Strikethrough = true;
			sheet.Range["A6"].CellStyle.Font.RGBColor = Red;
			sheet.Range["A7"].CellStyle.Font.Superscript = true;
			sheet.Range["A8"].CellStyle.Font.Subscript = true;
		});
		// Lists the PDF's fonts. The assertions expect substitute families carrying the bold and
		// italic style names.
		string fonts = Pdf.Run("pdffonts", "\"" + path + "\"");
		Assert.Contains("Liberation Serif ", fonts);
		Assert.Contains("Carlito,Bold ", fonts);
		Assert.Contains("Carlito,Italic ", fonts);
		string content = Content(path);
		Assert.Contains("16 Tf", content);
		// Exactly two rectangle fills ("re" then "f") are expected in the whole content.
		Assert.Equal(2, Regex.Matches(content, " re\\s+f\\s").Count);
		Assert.Contains("1 0 0 rg", content);
		// Heights are yMax - yMin. A superscript must be 50% to 80% as tall as normal text.
		double normal = Box(path, "Red")[3] - Box(path, "Red")[1], super = Box(path, "Super")[3] - Box(path, "Super")[1];
		Assert.InRange(super / normal, 0.5, 0.8);
		Assert.True(Box(path, "Sub")[3] - Box(path, "Sub")[1] < normal);
	}

	[Theory]
	[InlineData(ExcelPattern.Solid, "1 0 0 rg")]
	[InlineData(ExcelPattern.DarkHorizontal, "/Subtype/Image")]
	[InlineData(ExcelPattern.Gradient, "/ShadingType 2")]
	public void FillsPaintTheCell(ExcelPattern pattern, string drawn)
	{
		// The same cell gets solid, pattern and gradient settings, and the pattern under test
		// decides which of them shows.
		string content = Content(Convert(sheet =>
		{
			IStyle style = sheet.Range["B2"].CellStyle;
			style.FillPattern = pattern;
			style.Color = Red;
			style.PatternColor = Blue;
			style.Gradient.ForeColor = Green;
			style.Gradient.BackColor = Blue;
			style.Gradient.GradientStyle = ExcelGradientStyle.Vertical;
		}));
		Assert.Contains(drawn, content);
		// The gradient runs between its two colours.
		if (pattern == ExcelPattern.Gradient)
			Assert.Matches("/C0\\[(0 0 1|0 1 0)\\]/C1\\[(0 1 0|0 0 1)\\]", content);
	}

	[Theory]
	[InlineData(ExcelLineStyle.Thin, "0.9 w", "[]0 d")]
	[InlineData(ExcelLineStyle.Medium, "1.8 w", "[]0 d")]
	[InlineData(ExcelLineStyle.Thick, "3 w", "[]0 d")]
	[InlineData(ExcelLineStyle.Double, "1 w", "[]0 d")]
	[InlineData(ExcelLineStyle.Dashed, "0.9 w", "[2.7 0.9]0 d")]
	[InlineData(ExcelLineStyle.Dotted, "0.9 w", "[0.9]0 d")]
	public void BorderStylesDrawTheirLine(ExcelLineStyle style, string width, string dash)
	{
		string content = Content(Convert(sheet =>
		{
			sheet.Range["B2"].CellStyle.Borders.LineStyle = style;
			sheet.Range["B2"].CellStyle.Borders.ColorRGB = Blue;
		}));
		// Line widths and dash arrays are matched with the newline that ends the operator, so "0.9
		// w" does not match inside a longer number.
		Assert.Contains(width + "\n", content);
		Assert.Contains(dash + "\n", content);
		Assert.Contains("0 0 1 RG", content);
		// A double line is two lines on each edge.
		if (style == ExcelLineStyle.Double)
			Assert.Equal(8, Regex.Matches(content, "\nS\n").Count);
	}

	[Fact]
	public void EachBorderEdgeHasItsOwnColour()
	{
		string content = Content(Convert(sheet =>
		{
			IBorders borders = sheet.Range["B2"].CellStyle.Borders;
			borders.LineStyle = ExcelLineStyle.Medium;
			borders[ExcelBordersIndex.EdgeTop].ColorRGB = Red;
			borders[ExcelBordersIndex.EdgeBottom].ColorRGB = Green;
			borders[ExcelBordersIndex.EdgeLeft].ColorRGB = Blue;
			borders[ExcelBordersIndex.EdgeRight].ColorRGB = Color.FromArgb(255, 255, 0, 255);
		}));
		// Every edge colour is stroked exactly once.
		foreach (string colour in new[] { "1 0 0 RG", "0 1 0 RG", "0 0 1 RG", "1 0 1 RG" })
			Assert.Single(Regex.Matches(content, colour));
	}

	// Two cells sharing an edge: the thicker border is the one seen, whichever cell holds it.
	[Theory]
	[InlineData("C2", ExcelBordersIndex.EdgeRight, ExcelBordersIndex.EdgeLeft, true)]
	[InlineData("C2", ExcelBordersIndex.EdgeRight, ExcelBordersIndex.EdgeLeft, false)]
	[InlineData("B3", ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeTop, true)]
	[InlineData("B3", ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeTop, false)]
	public void SharedEdgeShowsTheBorderOfHigherPriority(string neighbour, ExcelBordersIndex edge, ExcelBordersIndex neighbourEdge, bool firstThick)
	{
		string content = Content(Convert(sheet =>
		{
			IBorder first = sheet.Range["B2"].CellStyle.Borders[edge];
			IBorder second = sheet.Range[neighbour].CellStyle.Borders[neighbourEdge];
			(firstThick ? first : second).LineStyle = ExcelLineStyle.Thick;
			(firstThick ? first : second).ColorRGB = Red;
			(firstThick ? second : first).LineStyle = ExcelLineStyle.Thin;
			(firstThick ? second : first).ColorRGB = Blue;
		}));
		// The colour stroked last is the one seen on the shared edge, so the thick red line must
		// come after the thin blue one in either arrangement.
		Assert.True(content.LastIndexOf("1 0 0 RG", StringComparison.Ordinal) > content.LastIndexOf("0 0 1 RG", StringComparison.Ordinal));
	}

	[Fact]
	public void HorizontalAlignmentPlacesTextAcrossTheCell()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["A1"].ColumnWidth = 30;
			string[] words = { "Left", "Centre", "Right", "Across", "ab", "Justified words spread over the whole width of the cell once they wrap onto lines" };
			ExcelHAlign[] aligns = { ExcelHAlign.HAlignLeft, ExcelHAlign.HAlignCenter, ExcelHAlign.HAlignRight, ExcelHAlign.HAlignCenterAcrossSelection, ExcelHAlign.HAlignFill, ExcelHAlign.HAlignJustify };
			for (int i = 0; i < words.Length; i++)
			{
				sheet.Range[i + 1, 1].Text = words[i];
				sheet.Range[i + 1, 1, i + 1, 3].HorizontalAlignment = aligns[i];
			}
			sheet.Range["A6"].RowHeight = 45;
			sheet.Range["D8"].Text = "Edge";
		});
		double[] left = Box(path, "Left"), centre = Box(path, "Centre"), right = Box(path, "Right"), across = Box(path, "Across"), edge = Box(path, "Edge");
		// Centred text sits midway between the start of the left-aligned word and the end of the
		// right-aligned word, within 1 point.
		Assert.InRange((centre[0] + centre[2]) / 2, (left[0] + right[2]) / 2 - 1, (left[0] + right[2]) / 2 + 1);
		// Centred over A:C, whose right edge is where column D starts.
		Assert.InRange((across[0] + across[2]) / 2, (left[0] + edge[0]) / 2 - 3, (left[0] + edge[0]) / 2 - 1);
		// Fill repeats the short text across the cell's width, giving at least ten copies in a
		// row.
		Assert.Matches("(ab){10,}", Pdf.Text(path));
		// The first line of justified text reaches both sides of the cell.
		double[] first = Box(path, "Justified");
		Assert.InRange(first[0], left[0] - 2, left[0] + 0.5);
		// Some word on the same baseline as the first one ends within 2 points of the
		// right-aligned word's end.
		Assert.Contains(Boxes(path), b => b.Value[1] == first[1] && Math.Abs(b.Value[2] - right[2]) < 2);
	}

	[Fact]
	public void VerticalAlignmentIndentWrapAndShrinkToFit()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["A1"].RowHeight = 45;
			sheet.Range["A4"].RowHeight = 45;
			sheet.Range["B1"].Text = "Top";
			sheet.Range["B1"].VerticalAlignment = ExcelVAlign.VAlignTop;
			sheet.Range["C1"].Text = "Middle";
			sheet.Range["C1"].VerticalAlignment = ExcelVAlign.VAlignCenter;
			sheet.Range["D1"].Text = "Bottom";
			sheet.Range["A2"].Text = "Plain";
			sheet.Range["A3"].Text = "Indented";
			sheet.Range["A3"].CellStyle.IndentLevel = 2;
			sheet.Range["A4"].Text = "Wrapped onto several lines";
			sheet.Range["A4"].WrapText = true;
			sheet.Range["A5"].Text = "Shrunk to fit its cell";
			sheet.Range["A5"].CellStyle.ShrinkToFit = true;
		});
		double[] top = Box(path, "Top"), middle = Box(path, "Middle"), bottom = Box(path, "Bottom"), plain = Box(path, "Plain");
		// y grows downward, so top, middle and bottom must appear in that order.
		Assert.True(top[1] < middle[1] && middle[1] < bottom[1]);
		// The middle word's doubled vertical centre equals the top word's top plus the bottom
		// word's bottom, within 2 points.
		Assert.InRange(middle[1] + middle[3], top[1] + bottom[3] - 2, top[1] + bottom[3] + 2);
		// Indent level 2 shifts the text 10 to 16 points right of unindented text.
		Assert.InRange(Box(path, "Indented")[0] - plain[0], 10, 16);
		double[] wrapped = Box(path, "Wrapped"), lines = Box(path, "lines");
		// The second wrapped line starts below the first and ends within about one column width of
		// the left edge.
		Assert.True(lines[1] > wrapped[3] - 1 && lines[2] < plain[0] + 46);
		double[] shrunk = Box(path, "cell");
		// Shrunk text stays inside its column and is shorter than normal text.
		Assert.True(shrunk[2] < plain[0] + 48 && shrunk[3] - shrunk[1] < plain[3] - plain[1]);
	}

	[Theory]
	[InlineData(45, "0.7071068 0.7071068 -0.7071068 0.7071068 ")]
	[InlineData(90, "0 1 -1 0 ")]
	[InlineData(255, null)]
	public void RotatedAndStackedText(int rotation, string turn)
	{
		string path = Convert(sheet =>
		{
			sheet.Range["B2"].Text = "Stack";
			sheet.Range["B2"].CellStyle.Rotation = rotation;
			sheet.Range["B2"].RowHeight = 80;
		});
		if (turn != null)
			Assert.Matches(Regex.Escape(turn) + "[-\\d.]+ [-\\d.]+ cm", Content(path));
		else
		{
			// Stacked: one letter under the other.
			double[] s = Box(path, "S"), k = Box(path, "k");
			// Stacked letters share an x position, and the last letter is more than 40 points
			// below the first.
			Assert.True(k[1] > s[3] + 40 && Math.Abs(k[0] - s[0]) < 3);
		}
	}

	[Fact]
	public void MergedBlockDrawsItsTextOnceCentredWithFillAndOuterBorder()
	{
		string path = Convert(sheet =>
		{
			IRange block = sheet.Range["B2:D4"];
			sheet.Range["B2"].Text = "Merged";
			block.Merge();
			block.CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
			block.CellStyle.Color = Red;
			foreach (ExcelBordersIndex edge in new[] { ExcelBordersIndex.EdgeTop, ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeLeft, ExcelBordersIndex.EdgeRight })
				block.CellStyle.Borders[edge].LineStyle = ExcelLineStyle.Medium;
			sheet.Range["B6"].Text = "L";
			sheet.Range["D6"].Text = "R";
			sheet.Range["D6"].HorizontalAlignment = ExcelHAlign.HAlignRight;
		});
		// A merged block draws its text once, not once per cell.
		Assert.Single(Regex.Matches(Pdf.Text(path), "Merged"));
		double[] merged = Box(path, "Merged"), l = Box(path, "L"), r = Box(path, "R");
		// Centred over B to D, between the start of "L" in B6 and the end of the right-aligned "R"
		// in D6.
		Assert.InRange((merged[0] + merged[2]) / 2, (l[0] + r[2]) / 2 - 1, (l[0] + r[2]) / 2 + 1);
		// One fill and one medium outline, both over the whole block of three columns.
		string content = Content(path);
		// Captures the red fill's closed path and its first two x coordinates.
		Match fill = Regex.Match(content, "1 0 0 rg\\s+(?:/GS\\d+ gs\\s+)?(([\\d.]+) [\\d.]+ m\\s+([\\d.]+) [\\d.]+ l\\s+[\\d.]+ [\\d.]+ l\\s+[\\d.]+ [\\d.]+ l)");
		// The fill spans the full three-column width of the block.
		Assert.Equal(144, double.Parse(fill.Groups[3].Value, CultureInfo.InvariantCulture) - double.Parse(fill.Groups[2].Value, CultureInfo.InvariantCulture));
		// A 1.8-point stroke later redraws the same path and closes it, so one outline covers the
		// whole block.
		Assert.Matches("1.8 w[\\s\\S]*?" + Regex.Escape(fill.Groups[1].Value) + "\\s+h\\s+S", content);
	}

	// The outline set through a merged range: its right edge is kept on the last column, its bottom on the last row.
	[Fact]
	public void MergedBlockShowsEachEdgeSetOnItsRange()
	{
		string path = Convert(sheet =>
		{
			IRange block = sheet.Range["B2:D4"];
			block.Merge();
			block.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thick;
			block.Borders[ExcelBordersIndex.EdgeTop].ColorRGB = Red;
			block.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;
			block.Borders[ExcelBordersIndex.EdgeLeft].ColorRGB = Blue;
			block.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Dashed;
			block.Borders[ExcelBordersIndex.EdgeRight].ColorRGB = Green;
			block.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Double;
			block.Borders[ExcelBordersIndex.EdgeBottom].ColorRGB = Color.FromArgb(255, 255, 0, 255);
		});
		// Each edge in its own width, dash and colour, as poppler draws the page.
		string svg = Pdf.Svg(path);
		Assert.Matches("stroke-width:3;[^\"]*stroke:rgb\\(100%,0%,0%\\)", svg);
		Assert.Matches("stroke-width:1.8;[^\"]*stroke:rgb\\(0%,0%,100%\\)", svg);
		Assert.Matches("stroke-width:0.9;[^\"]*stroke:rgb\\(0%,100%,0%\\);[^\"]*stroke-dasharray:2.7,0.9;", svg);
		// The double bottom edge shows as two 1-point magenta lines.
		Assert.Equal(2, Regex.Matches(svg, "stroke-width:1;[^\"]*stroke:rgb\\(100%,0%,100%\\)").Count);
	}

	// A long text runs on over empty cells to its right; a filled neighbour cuts it at the cell edge.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LongTextOverflowsOnlyIntoEmptyNeighbours(bool neighbourFilled)
	{
		string path = Convert(sheet =>
		{
			sheet.Range["A1"].Text = "A long text that runs on over the next columns";
			sheet.Range["B3"].Text = "Mark";
			if (neighbourFilled)
				sheet.Range["B1"].Text = ".";
		});
		double[] text = Box(path, "long"), mark = Box(path, "Mark");
		// Column C starts about 46 points right of the text in column B.
		Assert.Equal(!neighbourFilled, Ink(path, mark[0] + 52, text[1], 40, text[3] - text[1]) > 0);
	}

	[Fact]
	public void RichTextShowsEachRunInItsFont()
	{
		string path = Convert(sheet =>
		{
			IRange cell = sheet.Range["A1"];
			cell.Text = "RedBold BlueItalic";
			IFont bold = sheet.Workbook.CreateFont();
			bold.Bold = true;
			bold.RGBColor = Red;
			IFont italic = sheet.Workbook.CreateFont();
			italic.Italic = true;
			italic.RGBColor = Blue;
			italic.FontName = "Times New Roman";
			cell.RichText.SetFont(0, 6, bold);
			cell.RichText.SetFont(7, 17, italic);
		});
		Assert.Contains("RedBold BlueItalic", Pdf.Text(path));
		string fonts = Pdf.Run("pdffonts", "\"" + path + "\"");
		Assert.Contains("Carlito,Bold ", fonts);
		Assert.Contains("Liberation Serif,Italic ", fonts);
		// The red operator comes before the first shown string and the blue one before a later
		// string, all within the same text block.
		Assert.Matches("1 0 0 rg[^Q]*> Tj[^Q]*0 0 1 rg[^Q]*> Tj", Content(path));
	}

	[Fact]
	public void RightToLeftSheetRunsColumnsFromTheRightEdge()
	{
		string path = Convert(sheet =>
		{
			sheet.IsRightToLeft = true;
			sheet.Range["A1"].Text = "First";
			sheet.Range["B1"].Text = "Second";
		});
		double[] first = Box(path, "First"), second = Box(path, "Second");
		// The first column lies to the right of the second, and its text starts beyond 500 points.
		Assert.True(second[2] < first[0] && first[0] > 500, first[0] + " " + second[2]);
	}

	// Hebrew and Arabic text in a General cell is right aligned, ending at the cell's right edge.
	[Fact]
	public void HebrewTextEndsAtTheRightEdgeOfItsCell()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["B2"].Text = "שלום";
			sheet.Range["C3"].Text = "Next";
		});
		// The one word that is not "Next" is the B2 text. It must end 1 to 5 points before "Next",
		// where column C starts.
		double[] hebrew = Boxes(path).Find(w => w.Key != "Next").Value, next = Box(path, "Next");
		Assert.InRange(hebrew[2], next[0] - 5, next[0] - 1);
	}

	// Hebrew rich text reads from the right: its first run ends at the cell's right edge, in a font that has the letters.
	[Fact]
	public void HebrewRichTextRunsFromTheRightEdge()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["B2"].Text = "שלום עולם";
			IFont red = sheet.Workbook.CreateFont();
			red.RGBColor = Red;
			sheet.Range["B2"].RichText.SetFont(0, 3, red);
			sheet.Range["B2"].ColumnWidth = 20;
			sheet.Range["C3"].Text = "Next";
		});
		// The two words are told apart by a letter each contains.
		double[] first = Boxes(path).Find(w => w.Key.Contains('ש')).Value, second = Boxes(path).Find(w => w.Key.Contains('ע')).Value, next = Box(path, "Next");
		Assert.InRange(first[2], next[0] - 5, next[0] - 1);
		// The second word lies left of the first.
		Assert.True(second[2] < first[0]);
	}

	// Right-to-left text is drawn in visual order: Arabic letters joined, numbers and Latin words kept reading left to right.
	[Fact]
	public void RightToLeftTextIsShapedAndKeepsNumbersInOrder()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["A1"].ColumnWidth = 30;
			sheet.Range["A1"].Text = "مرحبا";
			sheet.Range["A2"].Text = "שלום 3.14";
		});
		Assert.Contains("\uFEE3\uFEAE\uFEA3\uFE92\uFE8E", Pdf.Text(path));
		// The number stays to the left of the word before it, with its digits in reading order.
		Assert.True(Box(path, "3.14")[2] < Boxes(path).Find(w => w.Key.Contains('ש')).Value[0]);
	}

	[Theory]
	[InlineData(GridLinesDisplayStyle.Visible, false, true)]
	[InlineData(GridLinesDisplayStyle.Invisible, true, false)]
	[InlineData(GridLinesDisplayStyle.PageSetupSettings, true, true)]
	[InlineData(GridLinesDisplayStyle.PageSetupSettings, false, false)]
	public void GridlinesFollowTheSetting(GridLinesDisplayStyle display, bool printGridlines, bool drawn)
	{
		// The gridline choice comes from the renderer settings, and PageSetupSettings defers to
		// PrintGridlines.
		string content = Content(Convert(sheet =>
		{
			sheet.Range["A1"].Text = "Grid";
			sheet.Range["C3"].Text = "End";
			sheet.PageSetup.PrintGridlines = printGridlines;
		}, new XlsIORendererSettings { DisplayGridLines = display }));
		// Four lines across and four down around the three by three cells.
		int lines = Regex.Matches(content, "\nS\n").Count;
		// Counts stroke operators. A page with gridlines needs at least 8 strokes, and a page
		// without them must have none.
		Assert.True(drawn ? lines >= 8 : lines == 0, lines.ToString());
	}

	// Below a title row, the gridline inside a merged cell is left out on the merged row itself.
	[Fact]
	public void GridlinesBelowPrintTitlesSkipTheInsideOfAMergedCell()
	{
		string path = Convert(sheet =>
		{
			sheet.Range["A1"].Text = "Title";
			sheet.Range["C20"].Text = "End";
			sheet.Range["B12:C12"].Merge();
			sheet.PageSetup.PrintArea = "A10:C20";
			sheet.PageSetup.PrintTitleRows = "$1:$1";
		}, new XlsIORendererSettings { DisplayGridLines = GridLinesDisplayStyle.Visible });
		// Row 1 at 54 pt, then row 10 from 69 pt; B and C meet at 146.4 pt.
		Assert.Equal(0, Ink(path, 145, 101, 3, 10));
		Assert.True(Ink(path, 145, 86, 3, 10) > 0);
	}

	// The file with every Flate stream inflated in place, to look for drawing operators in.
	static string Content(string path)
	{
		// Latin-1 maps each byte to one character, so string indices match byte offsets for
		// slicing the streams.
		byte[] bytes = File.ReadAllBytes(path);
		string raw = Encoding.Latin1.GetString(bytes);
		StringBuilder all = new StringBuilder();
		int at = 0;
		// The lookbehind skips the "stream" inside "endstream".
		foreach (Match m in Regex.Matches(raw, "(?<!end)stream\r?\n"))
		{
			int end = raw.IndexOf("endstream", m.Index + m.Length, StringComparison.Ordinal);
			// The raw stretch up to endstream, compressed bytes included, is kept beside the
			// inflated text.
			all.Append(raw, at, end - at);
			try
			{
				// A stream that is not zlib data throws, and only its raw bytes remain in the
				// result.
				using (ZLibStream z = new ZLibStream(new MemoryStream(bytes, m.Index + m.Length, end - m.Index - m.Length), CompressionMode.Decompress))
				using (StreamReader reader = new StreamReader(z, Encoding.Latin1))
					all.Append('\n').Append(reader.ReadToEnd()).Append('\n');
			}
			catch (InvalidDataException)
			{
			}
			at = end;
		}
		return all.Append(raw, at, raw.Length - at).ToString();
	}

	// The words of page 1 with their boxes (xMin, yMin, xMax, yMax in points from the top left).
	static List<KeyValuePair<string, double[]>> Boxes(string path)
	{
		List<KeyValuePair<string, double[]>> words = new List<KeyValuePair<string, double[]>>();
		// Parses the -bbox HTML output. Groups 1 to 4 are the box corners, and group 5 is the
		// word.
		foreach (Match m in Regex.Matches(Pdf.Run("pdftotext", "-f 1 -l 1 -bbox \"" + path + "\" -"), "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">([^<]*)<"))
			words.Add(new KeyValuePair<string, double[]>(m.Groups[5].Value, Array.ConvertAll(new[] { 1, 2, 3, 4 }, i => double.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture))));
		return words;
	}

	static double[] Box(string path, string word)
	{
		KeyValuePair<string, double[]> found = Boxes(path).Find(w => w.Key == word);
		// Fails the test with the missing word as its message.
		Assert.True(found.Value != null, word);
		return found.Value;
	}

	// Dark pixels of page 1 rendered at 72 dpi inside a rectangle given in points from the top left.
	static int Ink(string path, double x, double y, double width, double height)
	{
		string root = Path.Combine(Path.GetTempPath(), "cells-ink-" + Guid.NewGuid().ToString("N"));
		// At 72 dpi one pixel is one point, so the crop rectangle in points maps directly to
		// pixels in a single grayscale PGM file.
		Pdf.Run("pdftoppm", string.Format(CultureInfo.InvariantCulture, "-f 1 -l 1 -r 72 -gray -singlefile -x {0} -y {1} -W {2} -H {3} \"{4}\" \"{5}\"", (int)x, (int)y, (int)width, (int)height, path, root));
		byte[] pgm = File.ReadAllBytes(root + ".pgm");
		File.Delete(root + ".pgm");
		int start = 0;
		// Skips the three header lines of the binary PGM (magic, size and maximum value) to reach
		// the pixel bytes.
		for (int lines = 0; lines < 3; start++)
			if (pgm[start] == '\n')
				lines++;
		int dark = 0;
		for (int i = start; i < pgm.Length; i++)
			if (pgm[i] < 128)
				dark++;
		return dark;
	}
}
