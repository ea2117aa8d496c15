// Stand-in for the drawing library's value types (Syncfusion.Drawing): colours, points, sizes, rectangles, fonts and image formats.
using System;

namespace Syncfusion.Drawing
{
	public struct Color : IEquatable<Color>
	{
		private readonly uint argb;
		private readonly bool set;

		private Color(uint value)
		{
			argb = value;
			set = true;
		}

		public static readonly Color Empty = default;
		/// <summary>
		/// Here the named colours are plain ARGB values, so Transparent equals FromArgb(0x00FFFFFF)
		/// and its Name is hex. In System.Drawing, known colours keep their name and compare
		/// unequal to the same ARGB built by FromArgb.
		/// </summary>
		public static Color Transparent => new Color(0x00FFFFFFu);
		public static Color Black => new Color(0xFF000000u);
		public static Color White => new Color(0xFFFFFFFFu);
		public static Color Red => new Color(0xFFFF0000u);
		public static Color Gray => new Color(0xFF808080u);

		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;
		public bool IsEmpty => !set;
		// Like the usual drawing libraries: an unnamed colour is named by its ARGB value in lower-case hex without leading zeros.
		public string Name => set ? Convert.ToString((int)argb, 16) : "0";

		public int ToArgb()
		{
			return (int)argb;
		}

		public static Color FromArgb(int argb)
		{
			return new Color((uint)argb);
		}

		public static Color FromArgb(int alpha, Color baseColor)
		{
			return FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
		}

		public static Color FromArgb(int red, int green, int blue)
		{
			return FromArgb(255, red, green, blue);
		}

		public static Color FromArgb(int alpha, int red, int green, int blue)
		{
			if ((alpha | red | green | blue) < 0 || alpha > 255 || red > 255 || green > 255 || blue > 255)
				throw new ArgumentException("Colour components must be between 0 and 255.");
			return new Color((uint)alpha << 24 | (uint)red << 16 | (uint)green << 8 | (uint)blue);
		}

		public bool Equals(Color other) => argb == other.argb && set == other.set;
		public override bool Equals(object obj) => obj is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(argb, set);
		public static bool operator ==(Color a, Color b) => a.Equals(b);
		public static bool operator !=(Color a, Color b) => !a.Equals(b);
		public override string ToString() => IsEmpty ? "Color [Empty]" : $"Color [A={A}, R={R}, G={G}, B={B}]";
	}

	public struct Point : IEquatable<Point>
	{
		public int X { get; set; }
		public int Y { get; set; }
		public bool Equals(Point o) => X == o.X && Y == o.Y;
		public override bool Equals(object obj) => obj is Point p && Equals(p);
		public override int GetHashCode() => HashCode.Combine(X, Y);
		public override string ToString() => $"{{X={X},Y={Y}}}";
	}

	public struct PointF : IEquatable<PointF>
	{
		public float X { get; set; }
		public float Y { get; set; }
		public static readonly PointF Empty = default;
		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}
		public bool IsEmpty => X == 0 && Y == 0;
		public bool Equals(PointF o) => X == o.X && Y == o.Y;
		public override bool Equals(object obj) => obj is PointF p && Equals(p);
		public override int GetHashCode() => HashCode.Combine(X, Y);
		public static bool operator ==(PointF a, PointF b) => a.Equals(b);
		public static bool operator !=(PointF a, PointF b) => !a.Equals(b);
		public override string ToString() => $"{{X={X}, Y={Y}}}";
	}

	public struct Size : IEquatable<Size>
	{
		public int Width { get; set; }
		public int Height { get; set; }
		public static readonly Size Empty = default;
		public Size(int width, int height)
		{
			Width = width;
			Height = height;
		}
		public bool Equals(Size o) => Width == o.Width && Height == o.Height;
		public override bool Equals(object obj) => obj is Size s && Equals(s);
		public override int GetHashCode() => HashCode.Combine(Width, Height);
		public override string ToString() => $"{{Width={Width}, Height={Height}}}";
	}

	public struct SizeF : IEquatable<SizeF>
	{
		public float Width { get; set; }
		public float Height { get; set; }
		public static readonly SizeF Empty = default;
		public SizeF(float width, float height)
		{
			Width = width;
			Height = height;
		}
		public bool Equals(SizeF o) => Width == o.Width && Height == o.Height;
		public override bool Equals(object obj) => obj is SizeF s && Equals(s);
		public override int GetHashCode() => HashCode.Combine(Width, Height);
		public static bool operator ==(SizeF a, SizeF b) => a.Equals(b);
		public static bool operator !=(SizeF a, SizeF b) => !a.Equals(b);
		public override string ToString() => $"{{Width={Width}, Height={Height}}}";
	}

	public struct Rectangle : IEquatable<Rectangle>
	{
		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public Rectangle(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		public int Left => X;
		public int Top => Y;
		public int Right => X + Width;
		public int Bottom => Y + Height;
		public static Rectangle FromLTRB(int left, int top, int right, int bottom) => new Rectangle(left, top, right - left, bottom - top);
		public bool Equals(Rectangle o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
		public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
		public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
		public static implicit operator RectangleF(Rectangle r) => new RectangleF(r.X, r.Y, r.Width, r.Height);
		public override string ToString() => $"{{X={X},Y={Y},Width={Width},Height={Height}}}";
	}

	public struct RectangleF : IEquatable<RectangleF>
	{
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		public static readonly RectangleF Empty = default;
		public RectangleF(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		public RectangleF(PointF location, SizeF size) : this(location.X, location.Y, size.Width, size.Height)
		{
		}
		public float Left => X;
		public float Top => Y;
		public float Right => X + Width;
		public float Bottom => Y + Height;
		public PointF Location
		{
			get => new PointF(X, Y);
			set { X = value.X; Y = value.Y; }
		}
		public SizeF Size
		{
			get => new SizeF(Width, Height);
			set { Width = value.Width; Height = value.Height; }
		}
		public bool IsEmpty => Width <= 0 || Height <= 0;
		public static RectangleF FromLTRB(float left, float top, float right, float bottom) => new RectangleF(left, top, right - left, bottom - top);
		public void Offset(float dx, float dy)
		{
			X += dx;
			Y += dy;
		}
		public bool Equals(RectangleF o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
		public override bool Equals(object obj) => obj is RectangleF r && Equals(r);
		public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
		public static bool operator ==(RectangleF a, RectangleF b) => a.Equals(b);
		public static bool operator !=(RectangleF a, RectangleF b) => !a.Equals(b);
		public override string ToString() => $"{{X={X},Y={Y},Width={Width},Height={Height}}}";
	}

	[Flags]
	public enum FontStyle
	{
		Regular = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Strikeout = 8
	}

	public enum GraphicsUnit
	{
		World,
		Display,
		Pixel,
		Point,
		Inch,
		Document,
		Millimeter
	}

	// 0 stands for "no format recorded" (src tests `RawFormat == 0`).
	public enum ImageFormat
	{
		Bmp = 1,
		Emf,
		Exif,
		Gif,
		Icon,
		Jpeg,
		MemoryBmp,
		Png,
		Tiff,
		Wmf
	}

	public class Font : IDisposable
	{
		public Font(string familyName, float emSize) : this(familyName, emSize, FontStyle.Regular)
		{
		}

		public Font(string familyName, float emSize, FontStyle style)
		{
			Name = string.IsNullOrEmpty(familyName) ? "Calibri" : familyName;
			// A family the machine's font manager does not know is reported as Microsoft Sans Serif.
			if (SkiaSharp.SKFontManager.Default.MatchFamily(Name) == null)
				Name = "Microsoft Sans Serif";
			Size = emSize;
			Style = style;
		}

		public Font(string familyName, float emSize, FontStyle style, GraphicsUnit unit) : this(familyName, emSize, style)
		{
			Unit = unit;
		}

		public string Name { get; }
		public string FontFamilyName => Name;
		public float Size { get; }
		public FontStyle Style { get; }
		public GraphicsUnit Unit { get; } = GraphicsUnit.Point;
		/// <summary>
		/// Only Pixel sizes are converted, at a fixed 96 DPI; sizes in Inch, Millimeter, Document
		/// or World units come back unchanged, whereas GDI+ fonts convert every unit to points.
		/// </summary>
		public float SizeInPoints => Unit == GraphicsUnit.Pixel ? Size * 72f / 96f : Size;
		public bool Bold => (Style & FontStyle.Bold) != 0;
		public bool Italic => (Style & FontStyle.Italic) != 0;
		public bool Underline => (Style & FontStyle.Underline) != 0;
		public bool Strikeout => (Style & FontStyle.Strikeout) != 0;

		public void Dispose()
		{
		}
	}
}
