/*
 * Tests how pictures, shapes, text boxes, groups, form controls and comments are drawn into the
 * PDF, mostly by rasterising page 1 and sampling pixel colours at cell positions. Picture builds
 * two-colour PNG or JPEG streams with SkiaSharp, and Bytes turns the Base64 constants into
 * streams; both feed AddPicture. Page runs pdftoppm at 72 dpi, so the point positions from X and Y
 * are also pixel indices for AssertColor. Other checks read the text layer through Pdf.Text and
 * word boxes through pdftotext -bbox. Image, font, link and form data come from pdfimages,
 * pdffonts, pdfinfo and the raw file bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIORenderer;
using Xunit;

// Drawing objects (pictures, auto shapes, text boxes, groups, form controls, comments) checked on the saved PDF.
// Cells of default size sit at 50.4 + 48 * (column - 1), 54 + 15 * (row - 1) points on page 1.
public class ObjectTests
{
	/// <summary>
	/// Small image files kept as Base64 text, which Bytes turns into a stream for AddPicture.
	/// </summary>
	const string RedGif = "R0lGODlhAgACAIAAAP8AAAAAACwAAAAAAgACAAACBARBEAUAOw==";
	const string RedBmp = "Qk1GAAAAAAAAADYAAAAoAAAAAgAAAAIAAAABABgAAAAAABAAAAATCwAAEwsAAAAAAAAAAAAAAAD/AAD/AAAAAP8AAP8AAA==";
	const string Emf = "AQAAAFgAAAAAAAAAAAAAAB8AAAATAAAAAAAAAAAAAADoAwAAWAIAACBFTUYAAAEAbAAAAAIAAAAAAAAAAAAAAAAAAAAAAAAAAAQAAAADAABAAQAA8AAAAA4AAAAUAAAAAAAAABAAAAAUAAAA";
	const string Wmf = "183GmgAAAAAAAMADgAKgBQAAAADxUwEACQAAAwwAAAAAAAMAAAAAAAMAAAAAAA==";
	const string Tiff = "SUkqABQAAAD/AAAA/wAAAP///wAJAAABAwABAAAAAgAAAAEBAwABAAAAAgAAAAIBAwABAAAACAAAAAMBAwABAAAAAQAAAAYBAwABAAAAAgAAABEBBAABAAAACAAAABUBAwABAAAAAwAAABYBAwABAAAAAgAAABcBBAABAAAADAAAAAAAAAA=";

	/// <summary>
	/// For example, X(2) is 98.4 and Y(2) is 69, the top-left corner of B2.
	/// </summary>
	static double X(int column) => 50.4 + 48 * (column - 1);
	static double Y(int row) => 54 + 15 * (row - 1);

	// A picture whose left half is one colour and right half another.
	static MemoryStream Picture(SKColor left, SKColor right, int width = 40, int height = 30, SKEncodedImageFormat format = SKEncodedImageFormat.Png)
	{
		using (SKBitmap bitmap = new SKBitmap(width, height))
		using (SKCanvas canvas = new SKCanvas(bitmap))
		using (SKPaint paint = new SKPaint { Color = right })
		{
			canvas.Clear(left);
			// DrawRect takes left, top, width and height. For an odd width of 41 the right half
			// starts at 20 and is 21 wide, so it reaches the last column.
			canvas.DrawRect(width / 2, 0, width - width / 2, height, paint);
			using (SKImage image = SKImage.FromBitmap(bitmap))
			using (SKData data = image.Encode(format, 100))
				return new MemoryStream(data.ToArray());
		}
	}

	static MemoryStream Bytes(string base64) => new MemoryStream(Convert.FromBase64String(base64));

	// Page 1 rendered at 72 dpi, so a pixel is a point.
	static SKBitmap Page(string pdf)
	{
		// A GUID keeps each call's output file apart, and -singlefile makes pdftoppm write exactly
		// root.png.
		string root = Path.Combine(Path.GetTempPath(), "objects-" + Guid.NewGuid().ToString("N"));
		Pdf.Run("pdftoppm", "-png -r 72 -f 1 -l 1 -singlefile \"" + pdf + "\" \"" + root + "\"");
		SKBitmap page = SKBitmap.Decode(root + ".png");
		// The bitmap is already decoded into memory, so the PNG file can be deleted.
		File.Delete(root + ".png");
		return page;
	}

	static void AssertColor(SKBitmap page, double x, double y, int r, int g, int b)
	{
		// Casting truncates, so X(2) + 3 = 101.4 samples pixel column 101.
		SKColor c = page.GetPixel((int)x, (int)y);
		// Each channel may be off by up to 40 from the expected value.
		Assert.True(Math.Abs(c.Red - r) <= 40 && Math.Abs(c.Green - g) <= 40 && Math.Abs(c.Blue - b) <= 40, $"at {x},{y}: expected {r},{g},{b} got {c.Red},{c.Green},{c.Blue}");
	}

	static IWorksheet Sheet(ExcelEngine engine)
	{
		IWorksheet sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
		// Every test sheet has text in A1; MetafileAndTiffPicturesConvertBesideOthers checks that
		// this word survives.
		sheet.Range["A1"].Text = "Top";
		return sheet;
	}

	[Theory]
	[InlineData("png")]
	[InlineData("jpeg")]
	[InlineData("gif")]
	[InlineData("bmp")]
	public void PictureOfEachFormatCoversItsCells(string format)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			// GIF and BMP come from the constants; PNG and JPEG come from Picture with both halves
			// red.
			Stream stream = format == "gif" ? Bytes(RedGif) : format == "bmp" ? Bytes(RedBmp)
				: Picture(SKColors.Red, SKColors.Red, format: format == "png" ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg);
			// AddPicture takes top row, left column, bottom row and right column. The samples
			// expect the picture from B2 to the top of row 6 and the left of column D, that is x
			// 98.4 to 194.4 and y 69 to 129.
			sheet.Pictures.AddPicture(2, 2, 6, 4, stream);
			SKBitmap page = Page(Pdf.Convert(sheet));
			AssertColor(page, X(2) + 3, Y(2) + 3, 255, 0, 0);
			AssertColor(page, X(4) - 3, Y(6) - 3, 255, 0, 0);
			// Just right of the picture and just below it, the page must still be white.
			AssertColor(page, X(4) + 3, Y(4), 255, 255, 255);
			AssertColor(page, X(3), Y(6) + 3, 255, 255, 255);
		}
	}

	[Fact]
	public void PictureCropFlipGreyTransparencyAndLink()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			// Crop takes the left half of a picture larger than its cells; the flip swaps its halves.
			BitmapShapeImpl cropped = (BitmapShapeImpl)sheet.Pictures.AddPicture(2, 2, 6, 4, Picture(SKColors.Red, SKColors.Lime, 400, 300));
			// 50000 crops half the width. The lime at X(2) + 5 shows the red left half is gone and
			// the rest spans the cells.
			cropped.CropLeftOffset = 50000;
			BitmapShapeImpl flipped = (BitmapShapeImpl)sheet.Pictures.AddPicture(2, 5, 6, 7, Picture(SKColors.Red, SKColors.Lime));
			// Flipping puts lime on the left, so X(5) + 5 is lime and X(7) - 5 is red.
			flipped.FlipHorizontal = true;
			((BitmapShapeImpl)sheet.Pictures.AddPicture(8, 2, 12, 4, Picture(SKColors.Red, SKColors.Red))).GrayScale = true;
			// The colour at pixel (1, 1) becomes transparent.
			((BitmapShapeImpl)sheet.Pictures.AddPicture(8, 5, 12, 7, Picture(SKColors.Red, SKColors.Lime))).SetColorChange(Color.FromArgb(255, 255, 0, 0), Color.FromArgb(0, 255, 255, 255));
			// The link is added on J20 and then assigned to the blue picture at rows 14 to 16, and
			// pdfinfo -url must list its address.
			IHyperLink link = sheet.HyperLinks.Add(sheet.Range["J20"]);
			link.Type = ExcelHyperLinkType.Url;
			link.Address = "https://example.com/picture";
			((BitmapShapeImpl)sheet.Pictures.AddPicture(14, 2, 16, 4, Picture(SKColors.Blue, SKColors.Blue))).Hyperlink = link;
			// At half opacity red on white is drawn pink.
			((BitmapShapeImpl)sheet.Pictures.AddPicture(14, 5, 16, 7, Picture(SKColors.Red, SKColors.Red))).Amount = 50000;
			string path = Pdf.Convert(sheet);
			SKBitmap page = Page(path);
			AssertColor(page, X(2) + 5, Y(4), 0, 255, 0);
			AssertColor(page, X(5) + 5, Y(4), 0, 255, 0);
			AssertColor(page, X(7) - 5, Y(4), 255, 0, 0);
			// The greyed red is expected near 76, about 0.299 × 255, the red weight of the common
			// luma formula.
			AssertColor(page, X(3), Y(10), 76, 76, 76);
			// Where the red half became transparent the white page shows through, while the lime
			// half stays.
			AssertColor(page, X(5) + 5, Y(10), 255, 255, 255);
			AssertColor(page, X(7) - 5, Y(10), 0, 255, 0);
			AssertColor(page, X(6), Y(15), 255, 128, 128);
			Assert.Contains("https://example.com/picture", Pdf.Run("pdfinfo", "-url \"" + path + "\""));
		}
	}

	[Theory]
	[InlineData(false, "jpeg")]
	[InlineData(true, "image")]
	public void ExportQualityImageReencodesJpegPictures(bool quality, string encoding)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			sheet.Pictures.AddPicture(2, 2, 6, 4, Picture(SKColors.Red, SKColors.Blue, format: SKEncodedImageFormat.Jpeg));
			string path = Pdf.Convert(sheet, new XlsIORendererSettings { ExportQualityImage = quality });
			// The output has two header lines and one image row. Column 8 of that row is the
			// encoding: jpeg when the JPEG is kept, image when it is stored as other image data.
			string[] lines = Pdf.Run("pdfimages", "-list \"" + path + "\"").Trim().Split('\n');
			Assert.Equal(3, lines.Length);
			Assert.Equal(encoding, Regex.Split(lines[2].Trim(), "\\s+")[8]);
		}
	}

	[Fact]
	public void MetafileAndTiffPicturesConvertBesideOthers()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			sheet.Pictures.AddPicture(2, 2, 6, 4, Bytes(Emf));
			sheet.Pictures.AddPicture(2, 5, 6, 7, Bytes(Wmf));
			sheet.Pictures.AddPicture(8, 2, 12, 4, Bytes(Tiff));
			((BitmapShapeImpl)sheet.Pictures.AddPicture(8, 5, 12, 7, Bytes(Emf))).GrayScale = true;
			sheet.Pictures.AddPicture(14, 2, 18, 4, Picture(SKColors.Red, SKColors.Red));
			string path = Pdf.Convert(sheet);
			Assert.Contains("Top", Pdf.Text(path));
			// X(3), Y(16) lies inside the red PNG that covers rows 14 to 18.
			AssertColor(Page(path), X(3), Y(16), 255, 0, 0);
			// The 2 x 2 TIFF (red, lime / blue, white) is drawn once, over its cells.
			Assert.Equal(4, Pdf.Run("pdfimages", "-list \"" + path + "\"").Trim().Split('\n').Length);
			// X(2) + 1, Y(8) + 1 is the TIFF's top-left corner.
			AssertColor(Page(path), X(2) + 1, Y(8) + 1, 255, 0, 0);
		}
	}

	[Fact]
	public void AutoShapesDrawTheirOutlineFillFlipAndRotation()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			// AddAutoShape takes top row, left column, height and width in pixels. 80 x 128 px is
			// 60 x 96 pt, which is four default rows by two columns, so X(3), Y(4) is the oval's
			// centre and the box corner stays white.
			sheet.Shapes.AddAutoShape(AutoShapeType.Oval, 2, 2, 80, 128).Fill.ForeColor = Color.FromArgb(255, 255, 0, 0);
			AutoShapeImpl triangle = (AutoShapeImpl)sheet.Shapes.AddAutoShape(AutoShapeType.RightTriangle, 2, 6, 80, 128);
			// After the flip the filled corner is bottom-right: X(8) - 4, Y(6) - 4 has the fill
			// 68, 114, 196, a colour the test never sets, while the bottom-left corner stays
			// white.
			triangle.ShapeExt.FlipHorizontal = true;
			IShape gradient = sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 9, 2, 80, 128);
			// The gradient runs from the fore colour at the top to the back colour at the bottom,
			// as the samples at rows 9 and 13 check.
			gradient.Fill.TwoColorGradient(ExcelGradientStyle.Horizontal, ExcelGradientVariants.ShadingVariants_1);
			gradient.Fill.ForeColor = Color.FromArgb(255, 255, 0, 0);
			gradient.Fill.BackColor = Color.FromArgb(255, 0, 0, 255);
			IShape square = sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 9, 6, 80, 80);
			square.Fill.ForeColor = Color.FromArgb(255, 0, 128, 0);
			// The square spans 60 pt from X(6) and Y(9), with its centre at X(6) + 30, Y(9) + 30.
			// The green sample is 38 pt above that centre, outside the unturned square, and the
			// box's top-left corner is now empty.
			square.ShapeRotation = 45;
			IShape line = sheet.Shapes.AddAutoShape(AutoShapeType.StraightConnector, 16, 2, 80, 128);
			line.Line.ForeColor = Color.FromArgb(255, 0, 0, 255);
			// The 4 pt blue connector crosses its 60 x 96 pt box through the centre X(3), Y(18),
			// and the bottom-left corner stays white.
			line.Line.Weight = 4;
			// A from-centre gradient read as the rectangular type still gets a brush.
			IShape centre = sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 22, 2, 80, 128);
			centre.Fill.TwoColorGradient(ExcelGradientStyle.From_Center, ExcelGradientVariants.ShadingVariants_1);
			GradientStops stops = ((ShapeFillImpl)centre.Fill).GradientStops;
			stops.GradientType = GradientType.Rect;
			((ShapeFillImpl)centre.Fill).GradientStops = stops;
			// Custom geometry (EMU from the shape's corner): from the top middle, a half circle of radius 24 pt round to the
			// right, so the arc's circle is centred 24 pt below where it starts.
			AutoShapeImpl custom = (AutoShapeImpl)sheet.Shapes.AddAutoShape(AutoShapeType.Unknown, 22, 6, 96, 128);
			custom.Fill.ForeColor = Color.FromArgb(255, 255, 0, 0);
			Path2D arc = new Path2D(0, 0);
			// 609600 EMU is 48 pt, half the 96 pt width, and 304800 EMU is the 24 pt radius, at
			// 12700 EMU per point.
			arc.PathElements.AddRange(new double[] { 2, 1, 609600, 0, 4, 2, 304800, 304800, 16200000, 10800000, 1, 0 });
			custom.ShapeExt.IsCustomGeometry = true;
			custom.ShapeExt.Path2DList = new List<Path2D> { arc };
			SKBitmap page = Page(Pdf.Convert(sheet));
			AssertColor(page, X(3), Y(4), 255, 0, 0);
			AssertColor(page, X(2) + 4, Y(2) + 4, 255, 255, 255);
			AssertColor(page, X(8) - 4, Y(6) - 4, 68, 114, 196);
			AssertColor(page, X(6) + 4, Y(6) - 4, 255, 255, 255);
			AssertColor(page, X(3), Y(9) + 3, 255, 0, 0);
			AssertColor(page, X(3), Y(13) - 3, 0, 0, 255);
			// The 60 pt square turned by 45 degrees reaches 42 pt from its centre along the axes, not its corners.
			AssertColor(page, X(6) + 30, Y(9) - 8, 0, 128, 0);
			AssertColor(page, X(6) + 3, Y(9) + 3, 255, 255, 255);
			AssertColor(page, X(3), Y(18), 0, 0, 255);
			AssertColor(page, X(2) + 4, Y(20) - 4, 255, 255, 255);
			SKColor gradientCentre = page.GetPixel((int)X(3), (int)Y(24));
			// The centre only has to be coloured: a channel sum under 600 rules out white.
			Assert.True(gradientCentre.Red + gradientCentre.Green + gradientCentre.Blue < 600, gradientCentre.ToString());
			// The shape is 72 pt tall from row 22, column F. The half disc spans x 48 to 72 at the
			// circle's centre height of 24, so x 62 is red and x 30 is white.
			AssertColor(page, X(6) + 62, Y(22) + 24, 255, 0, 0);
			AssertColor(page, X(6) + 30, Y(22) + 24, 255, 255, 255);
		}
	}

	[Fact]
	public void ShapeAndTextBoxTextIsLaidOut()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 2, 2, 40, 128).TextFrame.TextRange.Text = "ShapeWords";
			// The box is 96 pt wide from column F, so it ends at X(8), and RightSide must end
			// within 12 pt of that edge.
			ITextBoxShape right = sheet.TextBoxes.AddTextBox(2, 6, 40, 128);
			right.Text = "RightSide";
			right.HAlignment = ExcelCommentHAlign.Right;
			IFont bold = sheet.Workbook.CreateFont();
			bold.Bold = true;
			ITextBoxShape wrapped = sheet.TextBoxes.AddTextBox(6, 2, 80, 128);
			wrapped.Text = "Boldface first then several more words here";
			// The opening word gets the bold font, which pdffonts must then list as a bold face.
			wrapped.RichText.SetFont(0, 7, bold);
			TextBoxShapeImpl vertical = (TextBoxShapeImpl)sheet.TextBoxes.AddTextBox(6, 6, 100, 40);
			vertical.Text = "Upright";
			// Turned 90 degrees in a 30 pt wide, 75 pt tall box, the word's box must be taller
			// than it is wide.
			vertical.TextRotation = 90;
			sheet.Range["H30"].Text = "LinkedValue";
			// The box shows H30's value, so LinkedValue appears twice: once in the cell and once
			// in the box.
			sheet.TextBoxes.AddTextBox(14, 2, 40, 128).TextLink = "=Sheet1!H30";
			sheet.Shapes.AddAutoShape(AutoShapeType.VerticalScroll, 18, 2, 80, 128).TextFrame.TextRange.Text = "ScrollWords";
			string path = Pdf.Convert(sheet);
			string text = Pdf.Text(path);
			Assert.Contains("ShapeWords", text);
			Assert.Contains("ScrollWords", text);
			Assert.Equal(2, Regex.Matches(text, "LinkedValue").Count);
			// The local Box reads only page 1 and parses like HeaderFooterTests.Box, but its
			// failure message names only the word.
			string boxes = Pdf.Run("pdftotext", "-f 1 -l 1 -bbox \"" + path + "\" -");
			double[] Box(string word)
			{
				Match m = Regex.Match(boxes, "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">" + word + "<");
				Assert.True(m.Success, word);
				return Array.ConvertAll(new[] { 1, 2, 3, 4 }, i => double.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture));
			}
			Assert.InRange(Box("RightSide")[2], X(8) - 12, X(8));
			// A wrapped word sits on a later line, so its yMin must be more than 8 pt larger.
			Assert.True(Box("several")[1] > Box("Boldface")[1] + 8, "wrapped onto a later line");
			double[] up = Box("Upright");
			Assert.True(up[3] - up[1] > up[2] - up[0], "vertical text runs down the box");
			Assert.Contains("Bold", Pdf.Run("pdffonts", "\"" + path + "\""));
		}
	}

	// A page that starts at column A but below row 1, under a title row: tagged or not, the shape and the picture keep
	// their place and the shape that reaches up past the page's first row stays under the title row.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ObjectsKeepTheirPlaceUnderPrintTitles(bool autoTag)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			sheet.Range["B1"].CellStyle.Color = Color.FromArgb(255, 0, 255, 0);
			sheet.Range["A40"].Text = "End";
			// With print area A10:F40 and row 1 repeated, page 1 shows row 1 and then rows 10 to
			// 40.
			sheet.PageSetup.PrintArea = "A10:F40";
			sheet.PageSetup.PrintTitleRows = "$1:$1";
			// 200 px is 150 pt, ten rows from row 5, so the rectangle covers rows 5 to 14. Only
			// rows 10 to 14 print, red ends after row 14, and B1's green must not be painted over.
			sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 5, 2, 200, 64).Fill.ForeColor = Color.FromArgb(255, 255, 0, 0);
			// The picture covers rows 12 and 13 in column D, so row 14 below it is white.
			sheet.Pictures.AddPicture(12, 4, 14, 5, Picture(SKColors.Blue, SKColors.Blue));
			SKBitmap page = Page(Pdf.Convert(sheet, new XlsIORendererSettings { AutoTag = autoTag }));
			// Row 1 at 54 pt, then row 10 from 69 pt.
			double Row(int row) => 69 + 15 * (row - 10);
			AssertColor(page, X(2) + 24, Y(1) + 7, 0, 255, 0);
			AssertColor(page, X(2) + 24, Row(14) + 7, 255, 0, 0);
			AssertColor(page, X(2) + 24, Row(15) + 7, 255, 255, 255);
			AssertColor(page, X(4) + 24, Row(13) + 7, 0, 0, 255);
			AssertColor(page, X(4) + 24, Row(14) + 7, 255, 255, 255);
		}
	}

	[Fact]
	public void GroupMembersAreDrawnInPlace()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			IShape a = sheet.Shapes.AddAutoShape(AutoShapeType.Rectangle, 2, 2, 40, 64);
			a.Fill.ForeColor = Color.FromArgb(255, 255, 0, 0);
			IShape b = sheet.Pictures.AddPicture(8, 5, 11, 7, Picture(SKColors.Blue, SKColors.Blue));
			// After grouping, the red rectangle at B2 and the blue picture at E8 must still appear
			// where they were added, with white between them.
			sheet.Shapes.Group(new[] { a, b });
			SKBitmap page = Page(Pdf.Convert(sheet));
			AssertColor(page, X(2) + 24, Y(3), 255, 0, 0);
			AssertColor(page, X(5) + 24, Y(9), 0, 0, 255);
			AssertColor(page, X(4), Y(6), 255, 255, 255);
		}
	}

	static IWorksheet FormControls(ExcelEngine engine)
	{
		// Builds one of each control on the first sheet, with the combo box's items on the second.
		// The tests expect SelectedIndex 2 to show Banana and not Apple, so the index counts from
		// 1.
		IWorkbook workbook = engine.Excel.Workbooks.Create(2);
		IWorksheet sheet = workbook.Worksheets[0], list = workbook.Worksheets[1];
		list.Range["A1"].Text = "Apple";
		list.Range["A2"].Text = "Banana";
		list.Range["A3"].Text = "Cherry";
		// A height of 20 px is 15 pt, so the controls sit one row each at rows 2, 4, 6 and 8.
		ICheckBoxShape check = sheet.CheckBoxes.AddCheckBox(2, 2, 20, 100);
		check.Text = "CheckMe";
		check.CheckState = ExcelCheckState.Checked;
		sheet.OptionButtons.AddOptionButton(4, 2, 20, 100).Text = "OptionMe";
		IComboBoxShape combo = sheet.ComboBoxes.AddComboBox(6, 2, 20, 100);
		combo.ListFillRange = list.Range["A1:A3"];
		combo.SelectedIndex = 2;
		sheet.TextBoxes.AddTextBox(8, 2, 30, 100).Text = "FieldText";
		return sheet;
	}

	[Fact]
	public void FormControlsAreDrawnWithTheirState()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			string path = Pdf.Convert(FormControls(engine));
			string text = Pdf.Text(path, 1);
			foreach (string word in new[] { "CheckMe", "OptionMe", "Banana", "FieldText" })
				Assert.Contains(word, text);
			Assert.DoesNotContain("Apple", text);
			// With form fields off, pdfinfo must report no form, so the controls exist only as
			// drawn page content.
			Assert.Matches("Form:\\s+none", Pdf.Run("pdfinfo", "\"" + path + "\""));
			// The check mark is ink inside the box left of the caption.
			SKBitmap page = Page(path);
			int ink = 0;
			// Counts dark pixels in the first 14 pt of rows 2 and 3 in column B, and more than 10
			// are required.
			for (int x = (int)X(2); x < X(2) + 14; x++)
				for (int y = (int)Y(2); y < Y(4); y++)
					ink += page.GetPixel(x, y).Red < 128 ? 1 : 0;
			Assert.True(ink > 10, "check box drawn");
		}
	}

	[Fact]
	public void EnableFormFieldsMakesAcroFormFields()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			string path = Pdf.Convert(FormControls(engine), new XlsIORendererSettings { EnableFormFields = true });
			Assert.Matches("Form:\\s+AcroForm", Pdf.Run("pdfinfo", "\"" + path + "\""));
			// Latin-1 maps each byte to one character, so the binary PDF can be searched with
			// regular expressions.
			string raw = Encoding.Latin1.GetString(File.ReadAllBytes(path));
			// There must be two button fields for the check box and option button, a choice field
			// for the combo box, a text field for the text box, and /V /Yes for the checked box.
			Assert.Equal(2, Regex.Matches(raw, "/FT\\s*/Btn").Count);
			Assert.Matches("/FT\\s*/Ch", raw);
			Assert.Matches("/FT\\s*/Tx", raw);
			Assert.Matches("/V\\s*/Yes", raw);
			// The combo box items come from the list-fill range (UTF-16 hex strings).
			Assert.Contains("FEFF004300680065007200720079", raw);
		}
	}

	[Theory]
	[InlineData(ExcelPrintLocation.PrintInPlace)]
	[InlineData(ExcelPrintLocation.PrintSheetEnd)]
	public void CommentsPrintInPlaceOrAtSheetEnd(ExcelPrintLocation location)
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			ICommentShape note = sheet.Range["B2"].AddComment();
			note.Text = "NoteText";
			// The note is made visible only when printing in place, where it must show on the
			// page.
			note.IsVisible = location == ExcelPrintLocation.PrintInPlace;
			// A threaded comment on D6 with one reply, which the sheet-end listing must show in
			// order.
			sheet.ThreadedComments.Add(sheet.Range["D6"], "Bob", "ThreadStart").AddReply("ReplyOne", "Carl");
			sheet.PageSetup.PrintComments = location;
			string path = Pdf.Convert(sheet);
			if (location == ExcelPrintLocation.PrintInPlace)
			{
				Assert.Equal(1, Pdf.PageCount(path));
				Assert.Contains("NoteText", Pdf.Text(path, 1));
				// The box right of the cell and the leader line from it to the cell's corner.
				SKBitmap page = Page(path);
				int ink = 0;
				// Column C over rows 1 and 2, beside B2, must hold more than 20 dark pixels.
				for (int x = (int)X(3); x < X(4); x++)
					for (int y = (int)Y(1); y < Y(3); y++)
						ink += page.GetPixel(x, y).Red < 128 ? 1 : 0;
				Assert.True(ink > 20, "leader line and box drawn");
				return;
			}
			// At the sheet end, the notes take a second page that lists each cell with its note,
			// comment and reply.
			Assert.Equal(2, Pdf.PageCount(path));
			Assert.DoesNotContain("NoteText", Pdf.Text(path, 1));
			string end = Pdf.Text(path, 2);
			Assert.Matches("Cell:\\s+B2\\s+Note:\\s+NoteText", end);
			Assert.Matches("Cell:\\s+D6\\s+Comment:\\s+Bob\\s+ThreadStart", end);
			Assert.Matches("Reply:\\s+Carl\\s+ReplyOne", end);
		}
	}

	[Fact]
	public void BlackAndWhiteWhitensFillsAndGreysPictures()
	{
		using (ExcelEngine engine = new ExcelEngine())
		{
			IWorksheet sheet = Sheet(engine);
			sheet.Range["A2"].Text = "Coloured";
			// A2 gets red text on a yellow fill, the oval a red fill with a blue line, and the
			// picture is solid red.
			sheet.Range["A2"].CellStyle.Font.Color = ExcelKnownColors.Red;
			sheet.Range["A2"].CellStyle.Color = Color.FromArgb(255, 255, 255, 0);
			IShape oval = sheet.Shapes.AddAutoShape(AutoShapeType.Oval, 4, 2, 80, 128);
			oval.Fill.ForeColor = Color.FromArgb(255, 255, 0, 0);
			oval.Line.ForeColor = Color.FromArgb(255, 0, 0, 255);
			sheet.Pictures.AddPicture(4, 6, 8, 8, Picture(SKColors.Red, SKColors.Red));
			sheet.PageSetup.BlackAndWhite = true;
			SKBitmap page = Page(Pdf.Convert(sheet));
			// In black and white, the A2 fill and the oval's centre must come out white, while the
			// picture turns grey near 85.
			AssertColor(page, X(1) + 40, Y(2) + 2, 255, 255, 255);
			AssertColor(page, X(3), Y(6), 255, 255, 255);
			AssertColor(page, X(7), Y(6), 85, 85, 85);
			// Every pixel on the page must be near grey, with red within 30 of both green and
			// blue.
			for (int x = 0; x < page.Width; x++)
				for (int y = 0; y < page.Height; y++)
				{
					SKColor c = page.GetPixel(x, y);
					Assert.True(Math.Abs(c.Red - c.Green) < 30 && Math.Abs(c.Red - c.Blue) < 30, $"colour at {x},{y}");
				}
		}
	}
}
