/*
 * Turns Excel shape fill settings into PDF drawing. FillBackground skips hidden fills, then reads
 * the fill type. It paints the given path with a solid, hatch or gradient brush, or passes a
 * picture or texture image on to DrawImage. Gradient brushes are built from the stops of the
 * shape's own fill, sorted by position, and then given to a linear or radial brush builder. Their
 * style and end colours come from the fill format passed in. Pattern fills map the Excel pattern
 * onto a PDF hatch style, and CreateImage separately records a pixel-sized metafile into a stream.
 */
using System;
using System.Collections.Generic;
using Syncfusion.XlsIO;
using Syncfusion.Drawing.SkiaSharpHelper;
using Image = Syncfusion.Drawing.SkiaSharpHelper.Image;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Interactive;
using System.IO;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.XmlSerialization.Charts;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using Syncfusion.XlsIO.Implementation.Collections;
using Certificate = Syncfusion.Pdf.Security.PdfCertificate;
using System.IO.Compression;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        /// <summary>
        /// Builds a metafile that records into the given stream, with a frame sized from bounds
        /// given in points. The frame is first converted to pixels, then to device pixels at the
        /// DPI that a window-less Graphics reports. The bitmap and its Graphics only supply a
        /// device context for the metafile and are disposed before it is returned.
        /// </summary>
        internal Image CreateImage(RectangleF bounds, System.IO.MemoryStream stream)
        {

            // Points to pixels first, so the DPI scaling below can treat the values as 96-DPI
            // pixels.
            bounds.Width = Pdf_UnitConverter.ConvertToPixels(bounds.Width, PdfGraphicsUnit.Point);
            bounds.Height = Pdf_UnitConverter.ConvertToPixels(bounds.Height, PdfGraphicsUnit.Point);

            using (var drawGraphcis = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                // Rescales from 96 DPI to the reported DPI and truncates to whole pixels, e.g. 96
                // pixels at 144 DPI gives 144. Truncation can turn a tiny size into 0.
                bounds.Width = (int)(bounds.Width / 96d * drawGraphcis.DpiX);
                bounds.Height = (int)(bounds.Height / 96d * drawGraphcis.DpiY);
            }
            Image meta = null;

            // Puts a floor of 1 pixel on each side, so the bitmap and the metafile frame never get
            // a zero dimension after truncation.
            if (bounds.Width == 0)
                bounds.Width = 1;
            if (bounds.Height == 0)
                bounds.Height = 1;
            using (var bitmap = new Bitmap((int)bounds.Width, (int)bounds.Height))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
                    // The metafile is created against this device context, so GetHdc must come
                    // before the constructor and ReleaseHdc after it, while the Graphics is still
                    // alive.
                    IntPtr hdc = graphics.GetHdc();
                    Rectangle rectangle = new Rectangle(0, 0, (int)bounds.Width, (int)bounds.Height);
                    // The frame rectangle is in pixels, matching MetafileFrameUnit.Pixel, and the
                    // recording goes into the caller's stream.
                    meta = new Metafile(stream, hdc, rectangle, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
                    graphics.ReleaseHdc();
                }
            }
            return meta;
        }

        /// <summary>
        /// Fills one shape's path according to its fill format. Solid, pattern and gradient fills
        /// draw straight onto the path. Picture and texture fills resolve an image and let
        /// DrawImage place it, using the cell range and start offsets passed through unchanged.
        /// Fill types with no case here draw nothing.
        /// </summary>
        internal void FillBackground(PdfGraphics pdfGraphics, ShapeImpl shape, PdfPath path, IFill format, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY)
        {
            // A hidden fill draws nothing at all, not even for picture fills.
            if (!format.Visible)
                return;
            bool isAutoShapeWithTextureOrPictureFill = false;
            switch (format.FillType)
            {
                case ExcelFillType.SolidColor:
                    // The colour comes from the shape rather than from format. The graphics state
                    // is saved so that the transparency set next applies only to this one path.
                    PdfColor brushColor = (PdfColor)NormalizeColor(shape.GetFillColor());
                    PdfGraphicsState state = pdfGraphics.Save();
                    // Transparency is turned into opacity, e.g. 0.25 transparency draws at 0.75
                    // opacity. Restore below undoes it for later drawing.
                    pdfGraphics.SetTransparency((float)(1 - format.Transparency));
                    pdfGraphics.DrawPath(new PdfSolidBrush(brushColor), path);
                    pdfGraphics.Restore(state);
                    break;
                case ExcelFillType.Pattern:
                    // Hatch fills are drawn without any transparency setting.
                    PdfHatchBrush hatchBrush = GetPdfHatchBrush(format);
                    pdfGraphics.DrawPath(hatchBrush, path);
                    break;
                case ExcelFillType.Picture:
                    // Only an autoshape with a path makes DrawImage clip the image to that path.
                    // Every other shape passes false and is treated as rectangular.
                    if (shape is AutoShapeImpl && path != null)
                    {
                        isAutoShapeWithTextureOrPictureFill = true;
                    }
                    // GetDrawingImage may return null. RawFormat is copied only for a real image,
                    // but DrawImage is still called with whatever came back.
                    Image image = GetDrawingImage(format.Picture);
                    if (image != null)
                        image.RawFormat = format.Picture.RawFormat;
                    this.DrawImage(shape, image, pdfGraphics, firstRow, firstColumn, lastRow, lastColumn, startX, startY, isAutoShapeWithTextureOrPictureFill, path, null);
                    break;
                case ExcelFillType.Texture:
                    Image picture = null;

                    //Issue #876934: Need to draw the shape with AutoShape path when auto shape had the fill type as picture.
                    //Need to draw the shape with the path since the shape is in path format not in rectangle bounds.
                    if (shape is AutoShapeImpl && path != null)
                    {
                        isAutoShapeWithTextureOrPictureFill = true;
                    }
                    // Preset textures come from the built-in texture pictures. A user-defined
                    // texture uses format.Picture, and when that is null the picture stays null
                    // and is still passed to DrawImage.
                    if (format.Texture != ExcelTexture.User_Defined)
                        picture = GetDrawingImage(ChartSerializatorCommon.GetTexturePicture(format.Texture));
                    else if (format.Picture != null)
                        picture = GetDrawingImage(format.Picture);
                    this.DrawImage(shape, picture, pdfGraphics, firstRow, firstColumn, lastRow, lastColumn, startX, startY, isAutoShapeWithTextureOrPictureFill, path, null);
                    break;
                case ExcelFillType.Gradient:
                    // GetGradientBrush returns null when there are no stops or the type is neither
                    // linear, circular nor rectangular. The value is passed to DrawPath as is.
                    PdfBrush gradientBrush = GetGradientBrush(path, format, shape);
                    pdfGraphics.DrawPath(gradientBrush, path);
                    break;
            }
        }

        /// <summary>
        /// Builds a linear or radial gradient brush sized to the path's bounds. Colours and
        /// positions come from the shape fill's gradient stops; style and end colours come from
        /// format. Returns null when the shape's fill carries no stops, or when the final gradient
        /// type is neither linear, circle nor rect.
        /// </summary>
        private PdfBrush GetGradientBrush(PdfPath path, IFill format, ShapeImpl shape)
        {
            PdfBrush pdfBrush = null;
            RectangleF pathBounds = path.GetBounds();
            // A zero width or height is raised to 0.1 so the brush never spans a degenerate
            // rectangle, e.g. a horizontal line path.
            if (pathBounds.Width == 0)
                pathBounds.Width = 0.1f;
            if (pathBounds.Height == 0)
                pathBounds.Height = 0.1f;
            List<PdfColor> pdfColors = new List<PdfColor>();
            List<float> stopPositions = new List<float>();
            GradientStops gradientStops = null;
            // Stops are read from shape.Fill, not from format. A fill that is not a ShapeFillImpl
            // leaves them null and no brush is made.
            var fill = shape.Fill as ShapeFillImpl;
            if (fill != null)
            {
                gradientStops = fill.GradientStops;
            }
            if (gradientStops == null)
                return null;
            for (int i = 0; i < gradientStops.Count; i++)
            {
                pdfColors.Add((PdfColor)NormalizeColor(gradientStops[i].ColorObject.GetRGB(_workBook)));
                // Positions are stored in hundred-thousandths and scaled to the 0 to 1 range, e.g.
                // 50000 becomes 0.5.
                stopPositions.Add(gradientStops[i].Position / 100000f);
            }

            if (ExcelToPdfSettings.AutoTag)
            {
                // With auto-tagging on, a scaled page smaller than the template shrinks the bounds
                // by the same ratio. For example, a 300 wide scaled page on a 600 wide template
                // halves X and Width, so 100 becomes 50.
                if (_scaledPageWidth < _pdfPageTemplate.Width || _scaledPageHeight < _pdfPageTemplate.Height)
                {
                    float scaledWidth = _scaledPageWidth / _pdfPageTemplate.Width;
                    float scaledHeight = _scaledPageHeight / _pdfPageTemplate.Height;
                    pathBounds = new RectangleF(pathBounds.X * scaledWidth, pathBounds.Y * scaledHeight, pathBounds.Width * scaledWidth, pathBounds.Height * scaledHeight);
                }
            }
            PdfColorBlend gradientColorBlend = new PdfColorBlend();

            gradientColorBlend.Colors = pdfColors.ToArray();
            gradientColorBlend.Positions = stopPositions.ToArray();
            // Bubble sort by position that swaps colours in step, so each colour stays with its
            // stop. For example, positions [1, 0] with colours [red, blue] become [0, 1] with
            // [blue, red]. The sort works on the arrays, not on the stops.
            for (int i = 0; i < gradientColorBlend.Positions.Length - 1; i++)
            {
                for (int j = 0; j < gradientColorBlend.Positions.Length - i - 1; j++)
                {
                    if (gradientColorBlend.Positions[j] > gradientColorBlend.Positions[j + 1])
                    {
                        float tGradPos = gradientColorBlend.Positions[j];
                        gradientColorBlend.Positions[j] = gradientColorBlend.Positions[j + 1];
                        gradientColorBlend.Positions[j + 1] = tGradPos;
                        var tempColor = gradientColorBlend.Colors[j];
                        gradientColorBlend.Colors[j] = gradientColorBlend.Colors[j + 1];
                        gradientColorBlend.Colors[j + 1] = tempColor;
                    }
                }
            }

            // Circle and Shape types are kept. Any other type is overwritten from GradientStyle,
            // and this writes back into the shape's GradientStops object, not a copy. From_Corner
            // and From_Center become Rect, which the switch below draws with the radial brush,
            // its corner or centre taken from FillToRect.
            if (gradientStops.GradientType != GradientType.Circle && gradientStops.GradientType != GradientType.Shape)
            {
                switch (format.GradientStyle)
                {
                    case ExcelGradientStyle.Horizontal:
                    case ExcelGradientStyle.Diagonal_Down:
                    case ExcelGradientStyle.Vertical:
                    case ExcelGradientStyle.Diagonal_Up:
                        gradientStops.GradientType = GradientType.Liniar;
                        break;
                    case ExcelGradientStyle.From_Corner:
                    case ExcelGradientStyle.From_Center:
                        gradientStops.GradientType = GradientType.Rect;
                        break;
                }
            }

            // Any type reached here other than Liniar, Circle or Rect, such as Shape, leaves
            // pdfBrush null.
            switch (gradientStops.GradientType)
            {
                case GradientType.Liniar:
                    {
                        pdfBrush = GetPdfLinearGradientBrush(gradientStops, pathBounds, gradientColorBlend, format);
                    }
                    break;

                case GradientType.Circle:
                case GradientType.Rect:
                    {
                        pdfBrush = GetPdfRadialGradientBrush(gradientStops, pathBounds, gradientColorBlend, format);
                    }
                    break;
            }

            return pdfBrush;
        }

        /// <summary>
        /// Linear brush over the bounds, angled by the stops' angle and coloured by the
        /// interpolation blend.
        /// </summary>
        private PdfLinearGradientBrush GetPdfLinearGradientBrush(GradientStops gradientStops, RectangleF pathBounds, PdfColorBlend gradientColorBlend, IFill format)
        {
            // The stored angle is divided by 60000, so 5400000 gives 90.
            float angle = gradientStops != null ? gradientStops.Angle / 60000 : 0;
            // BackColor and ForeColor are only the constructor's end colours. InterpolationColors
            // then sets the full sorted blend on the brush.
            return new PdfLinearGradientBrush(pathBounds, (PdfColor)NormalizeColor(format.BackColor), (PdfColor)NormalizeColor(format.ForeColor), angle) { InterpolationColors = gradientColorBlend };
        }

        /// <summary>
        /// Radial brush whose inner circle has radius 0 and shares its centre with the outer
        /// circle. The centre is placed at a corner or the middle of the bounds, depending on which
        /// FillToRect edges are zero.
        /// </summary>
        private PdfRadialGradientBrush GetPdfRadialGradientBrush(GradientStops gradientStops, RectangleF pathBounds, PdfColorBlend gradientColorBlend, IFill format)
        {
            // The outer radius is the diagonal of the bounds, e.g. 30 x 40 gives 50. The centred
            // case halves it to 25, which reaches the corners from the middle.
            float radius = (float)Math.Sqrt(pathBounds.Width * pathBounds.Width + pathBounds.Height * pathBounds.Height);
            PdfRadialGradientBrush gBrush = null;

            // The checks run in order and the first match wins. So a FillToRect with all four
            // edges zero puts the centre at the bottom-right corner, not the top-left.
            if (gradientStops.FillToRect.Right == 0 && gradientStops.FillToRect.Bottom == 0)
                gBrush = new PdfRadialGradientBrush(new PointF(pathBounds.X + pathBounds.Width, pathBounds.Y + pathBounds.Height), 0F, new PointF(pathBounds.X + pathBounds.Width, pathBounds.Y + pathBounds.Height), radius, (PdfColor)NormalizeColor(format.BackColor), (PdfColor)NormalizeColor(format.ForeColor));
            else if (gradientStops.FillToRect.Left == 0 && gradientStops.FillToRect.Bottom == 0)
                gBrush = new PdfRadialGradientBrush(new PointF(pathBounds.X, pathBounds.Y + pathBounds.Height), 0F, new PointF(pathBounds.X, pathBounds.Y + pathBounds.Height), radius, (PdfColor)NormalizeColor(format.BackColor), (PdfColor)NormalizeColor(format.ForeColor));
            else if (gradientStops.FillToRect.Top == 0 && gradientStops.FillToRect.Right == 0)
                gBrush = new PdfRadialGradientBrush(new PointF(pathBounds.X + pathBounds.Width, pathBounds.Y), 0F, new PointF(pathBounds.X + pathBounds.Width, pathBounds.Y), radius, (PdfColor)NormalizeColor(format.BackColor), (PdfColor)NormalizeColor(format.ForeColor));
            else if (gradientStops.FillToRect.Top == 0 && gradientStops.FillToRect.Left == 0)
                gBrush = new PdfRadialGradientBrush(new PointF(pathBounds.X, pathBounds.Y), 0F, new PointF(pathBounds.X, pathBounds.Y), radius, (PdfColor)NormalizeColor(format.BackColor), (PdfColor)NormalizeColor(format.ForeColor));
            else
                gBrush = new PdfRadialGradientBrush(new PointF(pathBounds.X + pathBounds.Width / 2, pathBounds.Y + pathBounds.Height / 2), 0F, new PointF(pathBounds.X + pathBounds.Width / 2, pathBounds.Y + pathBounds.Height / 2), radius / 2, (PdfColor)NormalizeColor(format.BackColor), (PdfColor)NormalizeColor(format.ForeColor));

            // The sorted stop blend is set on the brush once its centre and radius are chosen.
            gBrush.InterpolationColors = gradientColorBlend;
            return gBrush;
        }

        /// <summary>
        /// Returns true when the font's colour matches either of two fixed values. The first is the
        /// colour's string form and the second is the FontImpl colour object's Value.
        /// </summary>
        private bool FontColorNeedsUpdation(IFont font)
        {
            // Short-circuit evaluation means the FontImpl cast runs only after the type test
            // succeeds; other IFont types rely on the first check alone.
            if ((font.Color.ToString() == "32767") || (font is FontImpl && (font as FontImpl).ColorObject.Value == 8))
                return true;

            return false;
        }

        /// <summary>
        /// Builds a hatch brush from the format's pattern. ForeColor draws the hatch lines and
        /// BackColor fills the gaps, each wrapped in PdfColor and normalized first.
        /// </summary>
        private PdfHatchBrush GetPdfHatchBrush(IFill format)
        {
            PdfHatchStyle hatchStyle = GetHatchStyle(format.Pattern);
            PdfColor foreGroundColor = (PdfColor)NormalizeColor(new PdfColor(format.ForeColor));
            PdfColor backGroundColor = (PdfColor)NormalizeColor(new PdfColor(format.BackColor));
            return new PdfHatchBrush(hatchStyle, foreGroundColor, backGroundColor);
        }

        /// <summary>
        /// Maps each listed Excel pattern one-to-one onto the PDF hatch style of the same name. Any
        /// value without a case falls back to Horizontal.
        /// </summary>
        private PdfHatchStyle GetHatchStyle(ExcelGradientPattern pattern)
        {
            PdfHatchStyle hatchStyle = PdfHatchStyle.Horizontal;
            switch (pattern)
            {
                case ExcelGradientPattern.Pat_5_Percent:
                    hatchStyle = PdfHatchStyle.Percent05;
                    break;
                case ExcelGradientPattern.Pat_10_Percent:
                    hatchStyle = PdfHatchStyle.Percent10;
                    break;
                case ExcelGradientPattern.Pat_20_Percent:
                    hatchStyle = PdfHatchStyle.Percent20;
                    break;
                case ExcelGradientPattern.Pat_25_Percent:
                    hatchStyle = PdfHatchStyle.Percent25;
                    break;
                case ExcelGradientPattern.Pat_30_Percent:
                    hatchStyle = PdfHatchStyle.Percent30;
                    break;
                case ExcelGradientPattern.Pat_40_Percent:
                    hatchStyle = PdfHatchStyle.Percent40;
                    break;
                case ExcelGradientPattern.Pat_50_Percent:
                    hatchStyle = PdfHatchStyle.Percent50;
                    break;
                case ExcelGradientPattern.Pat_60_Percent:
                    hatchStyle = PdfHatchStyle.Percent60;
                    break;
                case ExcelGradientPattern.Pat_70_Percent:
                    hatchStyle = PdfHatchStyle.Percent70;
                    break;
                case ExcelGradientPattern.Pat_75_Percent:
                    hatchStyle = PdfHatchStyle.Percent75;
                    break;
                case ExcelGradientPattern.Pat_80_Percent:
                    hatchStyle = PdfHatchStyle.Percent80;
                    break;
                case ExcelGradientPattern.Pat_90_Percent:
                    hatchStyle = PdfHatchStyle.Percent90;
                    break;
                case ExcelGradientPattern.Pat_Light_Downward_Diagonal:
                    hatchStyle = PdfHatchStyle.LightDownwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Light_Upward_Diagonal:
                    hatchStyle = PdfHatchStyle.LightUpwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Dark_Downward_Diagonal:
                    hatchStyle = PdfHatchStyle.DarkDownwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Dark_Upward_Diagonal:
                    hatchStyle = PdfHatchStyle.DarkUpwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Wide_Downward_Diagonal:
                    hatchStyle = PdfHatchStyle.WideDownwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Wide_Upward_Diagonal:
                    hatchStyle = PdfHatchStyle.WideUpwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Light_Vertical:
                    hatchStyle = PdfHatchStyle.LightVertical;
                    break;
                case ExcelGradientPattern.Pat_Light_Horizontal:
                    hatchStyle = PdfHatchStyle.LightHorizontal;
                    break;
                case ExcelGradientPattern.Pat_Narrow_Vertical:
                    hatchStyle = PdfHatchStyle.NarrowVertical;
                    break;
                case ExcelGradientPattern.Pat_Narrow_Horizontal:
                    hatchStyle = PdfHatchStyle.NarrowHorizontal;
                    break;
                case ExcelGradientPattern.Pat_Dark_Vertical:
                    hatchStyle = PdfHatchStyle.DarkVertical;
                    break;
                case ExcelGradientPattern.Pat_Dark_Horizontal:
                    hatchStyle = PdfHatchStyle.DarkHorizontal;
                    break;
                case ExcelGradientPattern.Pat_Dashed_Downward_Diagonal:
                    hatchStyle = PdfHatchStyle.DashedDownwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Dashed_Upward_Diagonal:
                    hatchStyle = PdfHatchStyle.DashedUpwardDiagonal;
                    break;
                case ExcelGradientPattern.Pat_Dashed_Vertical:
                    hatchStyle = PdfHatchStyle.DashedVertical;
                    break;
                case ExcelGradientPattern.Pat_Dashed_Horizontal:
                    hatchStyle = PdfHatchStyle.DashedHorizontal;
                    break;
                case ExcelGradientPattern.Pat_Small_Confetti:
                    hatchStyle = PdfHatchStyle.SmallConfetti;
                    break;
                case ExcelGradientPattern.Pat_Large_Confetti:
                    hatchStyle = PdfHatchStyle.LargeConfetti;
                    break;
                case ExcelGradientPattern.Pat_Zig_Zag:
                    hatchStyle = PdfHatchStyle.ZigZag;
                    break;
                case ExcelGradientPattern.Pat_Wave:
                    hatchStyle = PdfHatchStyle.Wave;
                    break;
                case ExcelGradientPattern.Pat_Diagonal_Brick:
                    hatchStyle = PdfHatchStyle.DiagonalBrick;
                    break;
                case ExcelGradientPattern.Pat_Horizontal_Brick:
                    hatchStyle = PdfHatchStyle.HorizontalBrick;
                    break;
                case ExcelGradientPattern.Pat_Weave:
                    hatchStyle = PdfHatchStyle.Weave;
                    break;
                case ExcelGradientPattern.Pat_Plaid:
                    hatchStyle = PdfHatchStyle.Plaid;
                    break;
                case ExcelGradientPattern.Pat_Divot:
                    hatchStyle = PdfHatchStyle.Divot;
                    break;
                case ExcelGradientPattern.Pat_Dotted_Grid:
                    hatchStyle = PdfHatchStyle.DottedGrid;
                    break;
                case ExcelGradientPattern.Pat_Dotted_Diamond:
                    hatchStyle = PdfHatchStyle.DottedDiamond;
                    break;
                case ExcelGradientPattern.Pat_Shingle:
                    hatchStyle = PdfHatchStyle.Shingle;
                    break;
                case ExcelGradientPattern.Pat_Trellis:
                    hatchStyle = PdfHatchStyle.Trellis;
                    break;
                case ExcelGradientPattern.Pat_Sphere:
                    hatchStyle = PdfHatchStyle.Sphere;
                    break;
                case ExcelGradientPattern.Pat_Small_Grid:
                    hatchStyle = PdfHatchStyle.SmallGrid;
                    break;
                case ExcelGradientPattern.Pat_Large_Grid:
                    hatchStyle = PdfHatchStyle.LargeGrid;
                    break;
                case ExcelGradientPattern.Pat_Small_Checker_Board:
                    hatchStyle = PdfHatchStyle.SmallCheckerBoard;
                    break;
                case ExcelGradientPattern.Pat_Large_Checker_Board:
                    hatchStyle = PdfHatchStyle.LargeCheckerBoard;
                    break;
                case ExcelGradientPattern.Pat_Outlined_Diamond:
                    hatchStyle = PdfHatchStyle.OutlinedDiamond;
                    break;
                case ExcelGradientPattern.Pat_Solid_Diamond:
                    hatchStyle = PdfHatchStyle.SolidDiamond;
                    break;
            }
            return hatchStyle;
        }
    }
}
