// Stand-in for the drawing library's GDI-style graphics (Syncfusion.Drawing.SkiaSharpHelper Graphics, Matrix, GraphicsPath, Pen, brushes, image attributes), drawn through SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;

namespace Syncfusion.Drawing.SkiaSharpHelper
{
	// An affine transform with GDI conventions: x' = m11*x + m21*y + dx, y' = m12*x + m22*y + dy; Prepend applies the other matrix first.
	public class Matrix : IDisposable
	{
		internal SKMatrix M;

		public Matrix()
		{
			M = SKMatrix.Identity;
		}

		public Matrix(float m11, float m12, float m21, float m22, float dx, float dy)
		{
			M = new SKMatrix(m11, m21, dx, m12, m22, dy, 0, 0, 1);
		}

		internal Matrix(SKMatrix m)
		{
			M = m;
		}

		public float[] Elements => new[] { M.ScaleX, M.SkewY, M.SkewX, M.ScaleY, M.TransX, M.TransY };

		private void Combine(SKMatrix other, MatrixOrder order)
		{
			M = order == MatrixOrder.Append ? SKMatrix.Concat(other, M) : SKMatrix.Concat(M, other);
		}

		public void Multiply(Matrix matrix, MatrixOrder order = MatrixOrder.Prepend) => Combine(matrix.M, order);
		public void Translate(float dx, float dy, MatrixOrder order = MatrixOrder.Prepend) => Combine(SKMatrix.CreateTranslation(dx, dy), order);
		public void RotateAt(float angle, PointF point, MatrixOrder order = MatrixOrder.Prepend) => Combine(SKMatrix.CreateRotationDegrees(angle, point.X, point.Y), order);

		public Matrix Clone() => new Matrix(M);

		public void Dispose()
		{
		}
	}

	public enum FillMode
	{
		Alternate,
		Winding
	}

	// A path of figures; like GDI, consecutive Add* calls join into the open figure until CloseFigure or StartFigure.
	public class GraphicsPath : IDisposable
	{
		internal SKPath Path = new SKPath();
		private bool open;

		public GraphicsPath()
		{
		}

		private void Join(float x, float y)
		{
			if (open)
				Path.LineTo(x, y);
			else
				Path.MoveTo(x, y);
			open = true;
		}

		public void AddLine(float x1, float y1, float x2, float y2)
		{
			Join(x1, y1);
			Path.LineTo(x2, y2);
		}

		public void AddLines(PointF[] points)
		{
			if (points.Length == 0)
				return;
			Join(points[0].X, points[0].Y);
			for (int i = 1; i < points.Length; i++)
				Path.LineTo(points[i].X, points[i].Y);
		}

		public void AddPolygon(PointF[] points)
		{
			var list = new SKPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
				list[i] = new SKPoint(points[i].X, points[i].Y);
			Path.AddPoly(list, true);
			open = false;
		}

		public void Dispose()
		{
			Path.Dispose();
		}
	}

	public enum LineCap
	{
		Flat = 0,
		Square = 1,
		Round = 2
	}

	public enum LineJoin
	{
		Miter = 0,
		Bevel = 1,
		Round = 2
	}

	public class Pen : IDisposable
	{
		public Pen(Color color, float width)
		{
			Color = color;
			Width = width;
		}

		public Color Color { get; set; }
		public float Width { get; set; }
		public DashStyle DashStyle { get; set; }
		private float[] dashPattern;
		public float[] DashPattern
		{
			get => dashPattern;
			set
			{
				dashPattern = value;
				DashStyle = DashStyle.Custom;
			}
		}
		// Kept for callers; the stroke is drawn as one line of the full width.
		public float[] CompoundArray { get; set; }
		public LineCap EndCap { get; set; }
		public LineJoin LineJoin { get; set; }

		internal SKPaint ToPaint(bool antialias)
		{
			var paint = new SKPaint
			{
				Style = SKPaintStyle.Stroke,
				Color = Graphics.ToSK(Color),
				StrokeWidth = Width,
				IsAntialias = antialias,
				StrokeCap = EndCap == LineCap.Round ? SKStrokeCap.Round : EndCap == LineCap.Square ? SKStrokeCap.Square : SKStrokeCap.Butt,
				StrokeJoin = LineJoin == LineJoin.Round ? SKStrokeJoin.Round : LineJoin == LineJoin.Bevel ? SKStrokeJoin.Bevel : SKStrokeJoin.Miter
			};
			// Dash lengths are multiples of the pen width, as in GDI.
			float[] pattern = DashStyle switch
			{
				DashStyle.Dash => new[] { 3f, 1f },
				DashStyle.Dot => new[] { 1f, 1f },
				DashStyle.DashDot => new[] { 3f, 1f, 1f, 1f },
				DashStyle.DashDotDot => new[] { 3f, 1f, 1f, 1f, 1f, 1f },
				DashStyle.Custom => dashPattern,
				_ => null
			};
			if (pattern != null && pattern.Length >= 2)
			{
				int n = pattern.Length % 2 == 0 ? pattern.Length : pattern.Length * 2;
				var intervals = new float[n];
				float w = Math.Max(Width, 1f);
				for (int i = 0; i < n; i++)
					intervals[i] = Math.Max(pattern[i % pattern.Length] * w, 0.01f);
				paint.PathEffect = SKPathEffect.CreateDash(intervals, 0);
			}
			return paint;
		}

		public void Dispose()
		{
		}
	}

	public abstract class Brush : IDisposable
	{
		internal abstract SKPaint ToPaint(bool antialias);

		public virtual void Dispose()
		{
		}
	}

	public class SolidBrush : Brush
	{
		public SolidBrush(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }

		internal override SKPaint ToPaint(bool antialias)
		{
			return new SKPaint { Style = SKPaintStyle.Fill, Color = Graphics.ToSK(Color), IsAntialias = antialias };
		}
	}

	// Fills with an 8x8 pixel tile: pattern pixels in the fore colour, the rest in the back colour.
	public class HatchBrush : Brush
	{
		public HatchBrush(HatchStyle hatchStyle, Color foreColor, Color backColor)
		{
			HatchStyle = hatchStyle;
			ForegroundColor = foreColor;
			BackgroundColor = backColor;
		}

		public HatchStyle HatchStyle { get; }
		public Color ForegroundColor { get; }
		public Color BackgroundColor { get; }

		private static readonly int[] Bayer = { 0, 32, 8, 40, 2, 34, 10, 42, 48, 16, 56, 24, 50, 18, 58, 26, 12, 44, 4, 36, 14, 46, 6, 38, 60, 28, 52, 20, 62, 30, 54, 22, 3, 35, 11, 43, 1, 33, 9, 41, 51, 19, 59, 27, 49, 17, 57, 25, 15, 47, 7, 39, 13, 45, 5, 37, 63, 31, 55, 23, 61, 29, 53, 21 };

		private static bool Dots(int x, int y, int percent) => Bayer[y * 8 + x] < percent * 64 / 100;

		internal static bool IsSet(HatchStyle style, int x, int y)
		{
			int down = (x - y + 8) & 7, up = (x + y) & 7;
			switch (style)
			{
				case HatchStyle.Horizontal: return y == 0;
				case HatchStyle.Vertical: return x == 0;
				case HatchStyle.ForwardDiagonal: return down == 0;
				case HatchStyle.BackwardDiagonal: return up == 7;
				case HatchStyle.Cross: return x == 0 || y == 0;
				case HatchStyle.DiagonalCross: return down == 0 || up == 7;
				case HatchStyle.Percent05: return Dots(x, y, 5);
				case HatchStyle.Percent10: return Dots(x, y, 10);
				case HatchStyle.Percent20: return Dots(x, y, 20);
				case HatchStyle.Percent25: return Dots(x, y, 25);
				case HatchStyle.Percent30: return Dots(x, y, 30);
				case HatchStyle.Percent40: return Dots(x, y, 40);
				case HatchStyle.Percent50: return Dots(x, y, 50);
				case HatchStyle.Percent60: return Dots(x, y, 60);
				case HatchStyle.Percent70: return Dots(x, y, 70);
				case HatchStyle.Percent75: return Dots(x, y, 75);
				case HatchStyle.Percent80: return Dots(x, y, 80);
				case HatchStyle.Percent90: return Dots(x, y, 90);
				case HatchStyle.LightDownwardDiagonal: return (down & 3) == 0;
				case HatchStyle.LightUpwardDiagonal: return (up & 3) == 3;
				case HatchStyle.DarkDownwardDiagonal: return (down & 3) < 2;
				case HatchStyle.DarkUpwardDiagonal: return (up & 3) >= 2;
				case HatchStyle.WideDownwardDiagonal: return down < 3;
				case HatchStyle.WideUpwardDiagonal: return up > 4;
				case HatchStyle.LightVertical: return (x & 3) == 0;
				case HatchStyle.LightHorizontal: return (y & 3) == 0;
				case HatchStyle.NarrowVertical: return (x & 1) == 0;
				case HatchStyle.NarrowHorizontal: return (y & 1) == 0;
				case HatchStyle.DarkVertical: return (x & 3) < 2;
				case HatchStyle.DarkHorizontal: return (y & 3) < 2;
				case HatchStyle.DashedDownwardDiagonal: return (down & 3) == 0 && y < 4;
				case HatchStyle.DashedUpwardDiagonal: return (up & 3) == 3 && y < 4;
				case HatchStyle.DashedHorizontal: return (y == 0 && x < 4) || (y == 4 && x >= 4);
				case HatchStyle.DashedVertical: return (x == 0 && y < 4) || (x == 4 && y >= 4);
				case HatchStyle.SmallGrid: return (x & 3) == 0 || (y & 3) == 0;
				case HatchStyle.DottedGrid: return (x == 0 && (y & 1) == 0) || (y == 0 && (x & 1) == 0);
				case HatchStyle.SmallCheckerBoard: return ((x ^ y) & 1) == 0;
				case HatchStyle.LargeCheckerBoard: return ((x >> 2) ^ (y >> 2)) == 0 || ((x >> 2) & (y >> 2)) == 1;
				case HatchStyle.Trellis: return (y & 1) == 0 ? true : ((x + (y & 2)) & 3) < 2;
				case HatchStyle.DottedDiamond: return (down == 0 || up == 7) && (x & 1) == 0;
				case HatchStyle.OutlinedDiamond: return down == 0 || up == 7;
				case HatchStyle.SolidDiamond: return Math.Abs(x - 3.5) + Math.Abs(y - 3.5) <= 4;
				case HatchStyle.HorizontalBrick: return y == 0 || y == 4 || (x == 0 && y < 4) || (x == 4 && y > 4);
				case HatchStyle.DiagonalBrick: return up == 7 || (down == 0 && (x & 4) == 0);
				case HatchStyle.ZigZag: return y == (x < 4 ? x : 7 - x);
				case HatchStyle.Wave: return y == (x < 4 ? x >> 1 : (7 - x) >> 1);
				case HatchStyle.Weave: return down == 0 || (up == 7 && (x & 2) == 0);
				case HatchStyle.Plaid: return (y & 3) < 2 && (x & 1) == 0 || (x & 3) < 2 && y == 0;
				case HatchStyle.Divot: return (x == 2 && y == 1) || (x == 3 && y == 2) || (x == 2 && y == 3) || (x == 6 && y == 5) || (x == 7 && y == 6) || (x == 6 && y == 7);
				case HatchStyle.Shingle: return up == 7 && x < 4 || (down == 0 && x >= 4);
				case HatchStyle.Sphere: return Math.Abs(x - 3.5) + Math.Abs(y - 3.5) >= 3.5;
				case HatchStyle.SmallConfetti: return Bayer[y * 8 + x] % 9 == 0;
				case HatchStyle.LargeConfetti: return Bayer[y * 8 + x] % 5 == 0;
				case HatchStyle.None: return false;
				default: return Dots(x, y, 50);
			}
		}

		internal override SKPaint ToPaint(bool antialias)
		{
			var tile = new SKBitmap(new SKImageInfo(8, 8, SKColorType.Bgra8888, SKAlphaType.Premul));
			SKColor fore = Graphics.ToSK(ForegroundColor), back = Graphics.ToSK(BackgroundColor);
			for (int y = 0; y < 8; y++)
			{
				for (int x = 0; x < 8; x++)
					tile.SetPixel(x, y, IsSet(HatchStyle, x, y) ? fore : back);
			}
			return new SKPaint { Style = SKPaintStyle.Fill, Shader = tile.ToShader(SKShaderTileMode.Repeat, SKShaderTileMode.Repeat), IsAntialias = antialias };
		}
	}

	public static class Brushes
	{
		public static Brush White => new SolidBrush(Color.White);
	}

	// A GDI 5x5 colour matrix: a colour is the row vector [r g b a 1] (0..1) multiplied by it.
	public class ColorMatrix
	{
		private readonly float[,] m = new float[5, 5];

		public ColorMatrix()
		{
			for (int i = 0; i < 5; i++)
				m[i, i] = 1f;
		}

		public float Matrix33 { get => m[3, 3]; set => m[3, 3] = value; }

		// SkiaSharp's 4x5 row-major matrix works on column vectors with the translation in 0..1 like GDI, so it is the GDI matrix transposed.
		internal SKColorFilter ToColorFilter()
		{
			var f = new float[20];
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
					f[row * 5 + col] = m[col, row];
				f[row * 5 + 4] = m[4, row];
			}
			return SKColorFilter.CreateColorMatrix(f);
		}
	}

	public class ColorMap
	{
		public Color OldColor { get; set; }
		public Color NewColor { get; set; }
	}

	// Recolouring applied when an image is drawn: first the remap table (exact ARGB matches), then the colour matrix.
	public class ImageAttributes : IDisposable
	{
		internal ColorMatrix Matrix;
		internal ColorMap[] RemapTable;

		/// <summary>
		/// The mode and type arguments are ignored, so the matrix recolours every pixel. In GDI+,
		/// SkipGrays leaves gray pixels unchanged, and the type limits the matrix to bitmaps,
		/// brushes, pens or text.
		/// </summary>
		public void SetColorMatrix(ColorMatrix newColorMatrix, ColorMatrixFlag mode = ColorMatrixFlag.Default, ColorAdjustType type = ColorAdjustType.Default)
		{
			Matrix = newColorMatrix;
		}

		public void SetRemapTable(ColorMap[] map, ColorAdjustType type = ColorAdjustType.Default)
		{
			RemapTable = map;
		}

		internal SKBitmap Remap(SKBitmap source)
		{
			if (RemapTable == null || RemapTable.Length == 0)
				return source;
			var copy = source.Copy();
			for (int y = 0; y < copy.Height; y++)
			{
				for (int x = 0; x < copy.Width; x++)
				{
					SKColor c = copy.GetPixel(x, y);
					foreach (ColorMap map in RemapTable)
					{
						if (c.Alpha == map.OldColor.A && c.Red == map.OldColor.R && c.Green == map.OldColor.G && c.Blue == map.OldColor.B)
						{
							copy.SetPixel(x, y, Graphics.ToSK(map.NewColor));
							break;
						}
					}
				}
			}
			return copy;
		}

		public void Dispose()
		{
		}
	}

	public enum StringAlignment
	{
		Near,
		Center,
		Far
	}

	public sealed class GraphicsState
	{
		internal SKMatrix World;
		internal SKPath Clip;
		internal GraphicsUnit PageUnit;
		internal float PageScale;
	}

	// Drawing onto an Image through an SKSurface over the image's own pixels. Transform, page unit and clip are kept here
	// and applied to each drawing call, so Save/Restore and SetClip/ResetClip behave as in GDI (the clip is kept in device pixels).
	public class Graphics : IDisposable
	{
		private readonly Image target;
		private SKSurface surface;
		private SKMatrix world = SKMatrix.Identity;
		private SKPath clip;
		private static readonly Dictionary<(string, bool, bool), SKTypeface> Typefaces = new Dictionary<(string, bool, bool), SKTypeface>();

		private Graphics(Image image)
		{
			target = image;
			SKBitmap bmp = image.SkBitmap;
			surface = SKSurface.Create(bmp.Info, bmp.GetPixels(), bmp.RowBytes);
		}

		public static Graphics FromImage(Image image)
		{
			return new Graphics(image);
		}

		// No window system here: a 1x1 raster at 96 DPI stands for the screen.
		public static Graphics FromHwnd(IntPtr hwnd)
		{
			return new Graphics(new Bitmap(1, 1));
		}

		public SKSurface SkSurface => surface;
		public float DpiX => target.HorizontalResolution;
		public float DpiY => target.VerticalResolution;
		public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;
		public InterpolationMode InterpolationMode { get; set; } = InterpolationMode.Bilinear;
		public PixelOffsetMode PixelOffsetMode { get; set; }
		public CompositingQuality CompositingQuality { get; set; }
		public CompositingMode CompositingMode { get; set; }
		public GraphicsUnit PageUnit { get; set; } = GraphicsUnit.Pixel;
		public float PageScale { get; set; } = 1f;

		private bool Antialias => SmoothingMode != SmoothingMode.None && SmoothingMode != SmoothingMode.HighSpeed;

		private float UnitScale => PageScale * PageUnit switch
		{
			GraphicsUnit.Point => DpiX / 72f,
			GraphicsUnit.Inch => DpiX,
			GraphicsUnit.Millimeter => DpiX / 25.4f,
			GraphicsUnit.Document => DpiX / 300f,
			_ => 1f
		};

		private SKMatrix Total => SKMatrix.Concat(SKMatrix.CreateScale(UnitScale, UnitScale), world);

		internal static SKColor ToSK(Color c) => new SKColor(c.R, c.G, c.B, c.A);
		private static SKRect ToSK(RectangleF r) => new SKRect(r.Left, r.Top, r.Right, r.Bottom);

		private void Paint(Action<SKCanvas> draw)
		{
			SKCanvas canvas = surface.Canvas;
			canvas.Save();
			if (clip != null)
				canvas.ClipPath(clip, SKClipOperation.Intersect, Antialias);
			canvas.SetMatrix(Total);
			draw(canvas);
			canvas.Restore();
			target.Dirty = true;
		}

		private void Stroke(Pen pen, Action<SKCanvas, SKPaint> draw)
		{
			using SKPaint paint = pen.ToPaint(Antialias);
			Paint(c => draw(c, paint));
		}

		private void Fill(Brush brush, Action<SKCanvas, SKPaint> draw)
		{
			using SKPaint paint = brush.ToPaint(Antialias);
			if (CompositingMode == CompositingMode.SourceCopy)
				paint.BlendMode = SKBlendMode.Src;
			Paint(c => draw(c, paint));
		}

		public void Clear(Color color)
		{
			SKCanvas canvas = surface.Canvas;
			canvas.Save();
			if (clip != null)
				canvas.ClipPath(clip, SKClipOperation.Intersect, false);
			canvas.Clear(ToSK(color));
			canvas.Restore();
			target.Dirty = true;
		}

		public void ScaleTransform(float sx, float sy, MatrixOrder order = MatrixOrder.Prepend) => world = Combine(SKMatrix.CreateScale(sx, sy), order);

		private SKMatrix Combine(SKMatrix m, MatrixOrder order) => order == MatrixOrder.Append ? SKMatrix.Concat(m, world) : SKMatrix.Concat(world, m);

		public GraphicsState Save()
		{
			return new GraphicsState { World = world, Clip = clip == null ? null : new SKPath(clip), PageUnit = PageUnit, PageScale = PageScale };
		}

		public void Restore(GraphicsState state)
		{
			world = state.World;
			clip = state.Clip == null ? null : new SKPath(state.Clip);
			PageUnit = state.PageUnit;
			PageScale = state.PageScale;
		}

		private SKPath DevicePath(SKPath path)
		{
			var device = new SKPath(path);
			device.Transform(Total);
			return device;
		}

		public void SetClip(RectangleF rect)
		{
			using var path = new SKPath();
			path.AddRect(ToSK(rect));
			clip = DevicePath(path);
		}

		public void ResetClip()
		{
			clip = null;
		}

		/// <summary>
		/// No device context exists here, so the handle is always zero; GDI+ returns a usable HDC
		/// that stays valid until ReleaseHdc.
		/// </summary>
		public IntPtr GetHdc() => IntPtr.Zero;

		public void ReleaseHdc()
		{
		}

		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2) => Stroke(pen, (c, p) => c.DrawLine(x1, y1, x2, y2, p));
		public void DrawLine(Pen pen, PointF p1, PointF p2) => DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);

		public void DrawLines(Pen pen, PointF[] points)
		{
			var path = new GraphicsPath();
			path.AddLines(points);
			DrawPath(pen, path);
		}

		public void DrawRectangle(Pen pen, RectangleF rect) => Stroke(pen, (c, p) => c.DrawRect(ToSK(rect), p));
		public void DrawRectangle(Pen pen, float x, float y, float width, float height) => DrawRectangle(pen, new RectangleF(x, y, width, height));
		public void FillRectangle(Brush brush, RectangleF rect) => Fill(brush, (c, p) => c.DrawRect(ToSK(rect), p));
		public void FillRectangle(Brush brush, float x, float y, float width, float height) => FillRectangle(brush, new RectangleF(x, y, width, height));
		public void DrawEllipse(Pen pen, RectangleF rect) => Stroke(pen, (c, p) => c.DrawOval(ToSK(rect), p));
		public void DrawEllipse(Pen pen, float x, float y, float width, float height) => DrawEllipse(pen, new RectangleF(x, y, width, height));
		public void FillEllipse(Brush brush, RectangleF rect) => Fill(brush, (c, p) => c.DrawOval(ToSK(rect), p));
		public void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle) => Stroke(pen, (c, p) => c.DrawArc(ToSK(rect), startAngle, sweepAngle, true, p));
		public void FillPie(Brush brush, RectangleF rect, float startAngle, float sweepAngle) => Fill(brush, (c, p) => c.DrawArc(ToSK(rect), startAngle, sweepAngle, true, p));
		public void DrawPath(Pen pen, GraphicsPath path) => Stroke(pen, (c, p) => c.DrawPath(path.Path, p));
		public void FillPath(Brush brush, GraphicsPath path) => Fill(brush, (c, p) => c.DrawPath(path.Path, p));

		public void DrawPolygon(Pen pen, PointF[] points)
		{
			var path = new GraphicsPath();
			path.AddPolygon(points);
			DrawPath(pen, path);
		}

		public void FillPolygon(Brush brush, PointF[] points)
		{
			var path = new GraphicsPath();
			path.AddPolygon(points);
			FillPath(brush, path);
		}

		private SKSamplingOptions Sampling => InterpolationMode switch
		{
			InterpolationMode.NearestNeighbor => new SKSamplingOptions(SKFilterMode.Nearest),
			InterpolationMode.HighQualityBicubic or InterpolationMode.Bicubic or InterpolationMode.High => new SKSamplingOptions(SKCubicResampler.Mitchell),
			_ => new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)
		};

		// Draws the source rectangle of an image (in its pixels) into the destination rectangle, recoloured by the attributes.
		public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr = null)
		{
			SKBitmap source = imageAttr != null ? imageAttr.Remap(image.SkBitmap) : image.SkBitmap;
			using SKImage skImage = SKImage.FromBitmap(source);
			using var paint = new SKPaint { IsAntialias = Antialias };
			if (imageAttr?.Matrix != null)
				paint.ColorFilter = imageAttr.Matrix.ToColorFilter();
			if (CompositingMode == CompositingMode.SourceCopy)
				paint.BlendMode = SKBlendMode.Src;
			SKSamplingOptions sampling = Sampling;
			Paint(c => c.DrawImage(skImage, ToSK(srcRect), ToSK(destRect), sampling, paint));
			if (!ReferenceEquals(source, image.SkBitmap))
				source.Dispose();
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttr) => DrawImage(image, destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit, imageAttr);
		public void DrawImage(Image image, RectangleF destRect) => DrawImage(image, destRect, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);

		// Workbook pictures are decoded first.
		public void DrawImage(Syncfusion.Drawing.Image image, RectangleF destRect)
		{
			using Image decoded = Image.FromImage(image);
			DrawImage(decoded, destRect);
		}

		internal static SKFont ToSKFont(Font font, float pixelsPerUnit)
		{
			SKTypeface typeface;
			lock (Typefaces)
			{
				var key = (font.Name, font.Bold, font.Italic);
				if (!Typefaces.TryGetValue(key, out typeface))
				{
					typeface = SKTypeface.FromFamilyName(font.Name, font.Bold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, font.Italic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright) ?? SKTypeface.Default;
					Typefaces[key] = typeface;
				}
			}
			float px = font.Unit == GraphicsUnit.Pixel ? font.Size : font.Size * 96f / 72f;
			return new SKFont(typeface, px / pixelsPerUnit) { Edging = SKFontEdging.Antialias, Subpixel = true };
		}

		/// <summary>
		/// The width is the tight advance of the longest line, with no extra padding; GDI+
		/// MeasureString with its default format adds some slack around the text.
		/// </summary>
		public SizeF MeasureString(string text, Font font)
		{
			using SKFont skFont = ToSKFont(font, UnitScale);
			float width = 0;
			string[] lines = (text ?? string.Empty).Split('\n');
			foreach (string line in lines)
				width = Math.Max(width, skFont.MeasureText(line.TrimEnd('\r')));
			return new SizeF(width, skFont.Spacing * lines.Length);
		}

		// Text is laid out from the top-left corner, one line per '\n', with underline and strikeout drawn as lines.
		public void DrawString(string text, Font font, Brush brush, float x, float y)
		{
			if (string.IsNullOrEmpty(text))
				return;
			using SKFont skFont = ToSKFont(font, UnitScale);
			SKFontMetrics metrics = skFont.Metrics;
			Fill(brush, (c, p) =>
			{
				float baseline = y - metrics.Ascent;
				foreach (string raw in text.Split('\n'))
				{
					string line = raw.TrimEnd('\r');
					c.DrawText(line, x, baseline, skFont, p);
					float w = skFont.MeasureText(line), thickness = Math.Max(skFont.Size / 14f, 0.5f);
					if (font.Underline)
						c.DrawRect(x, baseline + (metrics.UnderlinePosition ?? thickness * 2), w, metrics.UnderlineThickness ?? thickness, p);
					if (font.Strikeout)
						c.DrawRect(x, baseline + (metrics.StrikeoutPosition ?? metrics.XHeight / -2f), w, metrics.StrikeoutThickness ?? thickness, p);
					baseline += skFont.Spacing;
				}
			});
		}

		public void Dispose()
		{
			if (surface == null)
				return;
			surface.Canvas.Flush();
			surface.Dispose();
			surface = null;
		}
	}

	public static class Extension
	{
		// The font file of a system font that has the first character of the text that the named font lacks; null when the named font covers it all.
		public static Stream GetUnicodeFontStream(string text, string fontName)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			using SKTypeface named = SKTypeface.FromFamilyName(fontName);
			for (int i = 0; i < text.Length; i += char.IsSurrogatePair(text, i) ? 2 : 1)
			{
				int codepoint = char.ConvertToUtf32(text, i);
				if (char.IsWhiteSpace(text, i) || (named != null && named.ContainsGlyph(codepoint)))
					continue;
				using SKTypeface fallback = SKFontManager.Default.MatchCharacter(fontName, codepoint);
				if (fallback == null)
					return null;
				using SKStreamAsset asset = fallback.OpenStream(out int index);
				if (asset == null || !asset.HasLength)
					return null;
				var bytes = new byte[asset.Length];
				asset.Read(bytes, bytes.Length);
				return new MemoryStream(Syncfusion.Pdf.Graphics.FontResolver.Single(bytes, index));
			}
			return null;
		}
	}
}
