// Stand-in for the spreadsheet model's icon-set pictures (Syncfusion.XlsIO): each icon of a set drawn with SkiaSharp into a small PNG.
using System;
using System.Collections.Generic;
using SkiaSharp;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIO.Implementation
{
	public static partial class CFIcons
	{
		private enum K { Arrow, Circle, RimCircle, Flag, Diamond, Triangle, TriDown, Dash, Cross, Excl, Check, Rating, Quarter, Star, Box }
		private const uint Red = 0xFFE0301E, Yellow = 0xFFF5B800, Green = 0xFF3E9C35, Gray = 0xFF808080, Black = 0xFF303030, Pink = 0xFFF2A0A0, Blue = 0xFF3A73C1, Gold = 0xFFF5B800;
		private static readonly Dictionary<string, byte[]> Cache = new Dictionary<string, byte[]>();
		// Pixels; the renderer draws an icon-only cell's icon this many points wide (12 pt, as the 16 px icons of the spreadsheet application).
		public const int IconSize = 12;

		// Icons of each set from the lowest band to the highest: (kind, colour, parameter).
		private static (K k, uint c, int p)[] Icons(ExcelIconSetType t)
		{
			switch (t)
			{
				case ExcelIconSetType.ThreeArrows: return new[] { (K.Arrow, Red, 180), (K.Arrow, Yellow, 90), (K.Arrow, Green, 0) };
				case ExcelIconSetType.ThreeArrowsGray: return new[] { (K.Arrow, Gray, 180), (K.Arrow, Gray, 90), (K.Arrow, Gray, 0) };
				case ExcelIconSetType.FourArrows: return new[] { (K.Arrow, Red, 180), (K.Arrow, Yellow, 135), (K.Arrow, Yellow, 45), (K.Arrow, Green, 0) };
				case ExcelIconSetType.FourArrowsGray: return new[] { (K.Arrow, Gray, 180), (K.Arrow, Gray, 135), (K.Arrow, Gray, 45), (K.Arrow, Gray, 0) };
				case ExcelIconSetType.FiveArrows: return new[] { (K.Arrow, Red, 180), (K.Arrow, Yellow, 135), (K.Arrow, Yellow, 90), (K.Arrow, Yellow, 45), (K.Arrow, Green, 0) };
				case ExcelIconSetType.FiveArrowsGray: return new[] { (K.Arrow, Gray, 180), (K.Arrow, Gray, 135), (K.Arrow, Gray, 90), (K.Arrow, Gray, 45), (K.Arrow, Gray, 0) };
				case ExcelIconSetType.ThreeFlags: return new[] { (K.Flag, Red, 0), (K.Flag, Yellow, 0), (K.Flag, Green, 0) };
				case ExcelIconSetType.ThreeTrafficLights2: return new[] { (K.RimCircle, Red, 0), (K.RimCircle, Yellow, 0), (K.RimCircle, Green, 0) };
				case ExcelIconSetType.FourTrafficLights: return new[] { (K.Circle, Black, 0), (K.Circle, Red, 0), (K.Circle, Yellow, 0), (K.Circle, Green, 0) };
				case ExcelIconSetType.FourRedToBlack: return new[] { (K.Circle, Black, 0), (K.Circle, Gray, 0), (K.Circle, Pink, 0), (K.Circle, Red, 0) };
				case ExcelIconSetType.ThreeSigns: return new[] { (K.Diamond, Red, 0), (K.Triangle, Yellow, 0), (K.Circle, Green, 0) };
				case ExcelIconSetType.ThreeSymbols: return new[] { (K.Cross, Red, 1), (K.Excl, Yellow, 1), (K.Check, Green, 1) };
				case ExcelIconSetType.ThreeSymbols2: return new[] { (K.Cross, Red, 0), (K.Excl, Yellow, 0), (K.Check, Green, 0) };
				case ExcelIconSetType.FourRating: return new[] { (K.Rating, Blue, 1), (K.Rating, Blue, 2), (K.Rating, Blue, 3), (K.Rating, Blue, 4) };
				case ExcelIconSetType.FiveRating: return new[] { (K.Rating, Blue, 0), (K.Rating, Blue, 1), (K.Rating, Blue, 2), (K.Rating, Blue, 3), (K.Rating, Blue, 4) };
				case ExcelIconSetType.FiveQuarters: return new[] { (K.Quarter, Black, 0), (K.Quarter, Black, 1), (K.Quarter, Black, 2), (K.Quarter, Black, 3), (K.Quarter, Black, 4) };
				case ExcelIconSetType.ThreeStars: return new[] { (K.Star, Gold, 0), (K.Star, Gold, 1), (K.Star, Gold, 2) };
				case ExcelIconSetType.ThreeTriangles: return new[] { (K.TriDown, Red, 0), (K.Dash, Yellow, 0), (K.Triangle, Green, 0) };
				case ExcelIconSetType.FiveBoxes: return new[] { (K.Box, Blue, 0), (K.Box, Blue, 1), (K.Box, Blue, 2), (K.Box, Blue, 3), (K.Box, Blue, 4) };
				default: return new[] { (K.Circle, Red, 0), (K.Circle, Yellow, 0), (K.Circle, Green, 0) };
			}
		}

		public static int IconCount(ExcelIconSetType type) => Icons(type).Length;

		// PNG bytes of icon `index` (0 = lowest band) of the set.
		public static byte[] GetIconPng(ExcelIconSetType type, int index)
		{
			string key = type + ":" + index;
			lock (Cache)
			{
				if (!Cache.TryGetValue(key, out byte[] png))
				{
					var icons = Icons(type);
					png = Draw(icons[Math.Clamp(index, 0, icons.Length - 1)]);
					Cache[key] = png;
				}
				return png;
			}
		}

		public static Syncfusion.Drawing.Image GetIcon(ExcelIconSetType type, int index) => new Syncfusion.Drawing.Image(GetIconPng(type, index));

		private static byte[] Draw((K k, uint c, int p) icon)
		{
			// Drawn on a 16-unit grid scaled to the bitmap.
			const float s = 16, m = s / 2;
			using var bmp = new SKBitmap(IconSize, IconSize, SKColorType.Rgba8888, SKAlphaType.Premul);
			using var cv = new SKCanvas(bmp);
			cv.Clear(SKColors.Transparent);
			cv.Scale(IconSize / s);
			using var fill = new SKPaint { Color = new SKColor(icon.c), IsAntialias = true, Style = SKPaintStyle.Fill };
			using var stroke = new SKPaint { Color = new SKColor(icon.c), IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = 2.2f, StrokeCap = SKStrokeCap.Round };
			using var white = new SKPaint { Color = SKColors.White, IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = 2f, StrokeCap = SKStrokeCap.Round };
			using var rim = new SKPaint { Color = new SKColor(Black), IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = 1f };
			switch (icon.k)
			{
				case K.Arrow:
					cv.RotateDegrees(icon.p, m, m);
					cv.DrawPath(Poly(m, 1, s - 2, 8, 11, 8, 11, s - 1, 5, s - 1, 5, 8, 2, 8), fill);
					break;
				case K.Circle:
					cv.DrawCircle(m, m, m - 1.5f, fill);
					break;
				case K.RimCircle:
					cv.DrawCircle(m, m, m - 1.5f, fill);
					cv.DrawCircle(m, m, m - 1.5f, rim);
					break;
				case K.Flag:
					cv.DrawPath(Poly(4, 2, 14, 5.5f, 4, 9), fill);
					cv.DrawLine(4, 2, 4, s - 1, new SKPaint { Color = new SKColor(Black), StrokeWidth = 1.5f, IsAntialias = true });
					break;
				case K.Diamond:
					cv.DrawPath(Poly(m, 1, s - 1, m, m, s - 1, 1, m), fill);
					break;
				case K.Triangle:
					cv.DrawPath(Poly(m, 2, s - 1, s - 3, 1, s - 3), fill);
					break;
				case K.TriDown:
					cv.DrawPath(Poly(1, 3, s - 1, 3, m, s - 2), fill);
					break;
				case K.Dash:
					cv.DrawRect(2, m - 2, s - 4, 4, fill);
					break;
				case K.Cross:
				case K.Excl:
				case K.Check:
					var pen = stroke;
					if (icon.p == 1)
					{
						cv.DrawCircle(m, m, m - 1, fill);
						pen = white;
					}
					if (icon.k == K.Cross)
					{
						cv.DrawLine(5, 5, s - 5, s - 5, pen);
						cv.DrawLine(s - 5, 5, 5, s - 5, pen);
					}
					else if (icon.k == K.Excl)
					{
						cv.DrawLine(m, 3.5f, m, 9.5f, pen);
						cv.DrawPoint(m, 12.5f, pen);
					}
					else
						cv.DrawPath(Open(4, 8.5f, 7, 11.5f, 12.5f, 4.5f), pen);
					break;
				case K.Rating:
					for (int i = 0; i < 4; i++)
					{
						float h = 4 + i * 3.5f;
						cv.DrawRect(1.5f + i * 3.5f, s - 1 - h, 2.5f, h, i < icon.p ? fill : new SKPaint { Color = new SKColor(0xFFD0D0D0), Style = SKPaintStyle.Fill });
					}
					break;
				case K.Quarter:
					var r = new SKRect(1.5f, 1.5f, s - 1.5f, s - 1.5f);
					cv.DrawOval(r, new SKPaint { Color = SKColors.White, Style = SKPaintStyle.Fill, IsAntialias = true });
					if (icon.p > 0)
						cv.DrawArc(r, -90, 90 * icon.p, true, fill);
					cv.DrawOval(r, rim);
					break;
				case K.Star:
					var star = new SKPath();
					for (int i = 0; i < 10; i++)
					{
						double a = -Math.PI / 2 + i * Math.PI / 5;
						float rad = i % 2 == 0 ? m - 0.5f : m / 2.4f;
						float x = m + (float)(rad * Math.Cos(a)), y = m + 0.8f + (float)(rad * Math.Sin(a));
						if (i == 0) star.MoveTo(x, y); else star.LineTo(x, y);
					}
					star.Close();
					if (icon.p == 2)
						cv.DrawPath(star, fill);
					else if (icon.p == 1)
					{
						cv.Save();
						cv.ClipRect(new SKRect(0, 0, m, s));
						cv.DrawPath(star, fill);
						cv.Restore();
					}
					cv.DrawPath(star, new SKPaint { Color = new SKColor(icon.c), Style = SKPaintStyle.Stroke, StrokeWidth = 1f, IsAntialias = true });
					break;
				case K.Box:
					for (int i = 0; i < 4; i++)
					{
						float x = i % 2 == 0 ? 1.5f : 8.5f, y = i < 2 ? 1.5f : 8.5f;
						cv.DrawRect(x, y, 6, 6, i < icon.p ? fill : new SKPaint { Color = new SKColor(0xFFD0D0D0), Style = SKPaintStyle.Fill });
					}
					break;
			}
			cv.Flush();
			using var img = SKImage.FromBitmap(bmp);
			using var data = img.Encode(SKEncodedImageFormat.Png, 100);
			return data.ToArray();
		}

		private static SKPath Poly(params float[] p)
		{
			var path = Open(p);
			path.Close();
			return path;
		}

		private static SKPath Open(params float[] p)
		{
			var path = new SKPath();
			path.MoveTo(p[0], p[1]);
			for (int i = 2; i < p.Length; i += 2)
				path.LineTo(p[i], p[i + 1]);
			return path;
		}
	}
}
