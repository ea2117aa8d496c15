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
		public static Color Transparent => new Color(0x00FFFFFFu);
		public static Color Black => new Color(0xFF000000u);
		public static Color White => new Color(0xFFFFFFFFu);
		public static Color Red => new Color(0xFFFF0000u);
		public static Color Green => new Color(0xFF008000u);
		public static Color Blue => new Color(0xFF0000FFu);
		public static Color Yellow => new Color(0xFFFFFF00u);
		public static Color Gray => new Color(0xFF808080u);
		public static Color DarkGray => new Color(0xFFA9A9A9u);
		public static Color LightGray => new Color(0xFFD3D3D3u);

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

		public float GetBrightness()
		{
			int max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B));
			return (max + min) / 510f;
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
		public static readonly Point Empty = default;
		public Point(int x, int y)
		{
			X = x;
			Y = y;
		}
		public bool IsEmpty => X == 0 && Y == 0;
		public bool Equals(Point o) => X == o.X && Y == o.Y;
		public override bool Equals(object obj) => obj is Point p && Equals(p);
		public override int GetHashCode() => HashCode.Combine(X, Y);
		public static bool operator ==(Point a, Point b) => a.Equals(b);
		public static bool operator !=(Point a, Point b) => !a.Equals(b);
		public static implicit operator PointF(Point p) => new PointF(p.X, p.Y);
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
		public static PointF operator +(PointF p, SizeF s) => new PointF(p.X + s.Width, p.Y + s.Height);
		public static PointF operator -(PointF p, SizeF s) => new PointF(p.X - s.Width, p.Y - s.Height);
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
		public bool IsEmpty => Width == 0 && Height == 0;
		public bool Equals(Size o) => Width == o.Width && Height == o.Height;
		public override bool Equals(object obj) => obj is Size s && Equals(s);
		public override int GetHashCode() => HashCode.Combine(Width, Height);
		public static bool operator ==(Size a, Size b) => a.Equals(b);
		public static bool operator !=(Size a, Size b) => !a.Equals(b);
		public static implicit operator SizeF(Size s) => new SizeF(s.Width, s.Height);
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
		public bool IsEmpty => Width == 0 && Height == 0;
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
		public static readonly Rectangle Empty = default;
		public Rectangle(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
		public Rectangle(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height)
		{
		}
		public int Left => X;
		public int Top => Y;
		public int Right => X + Width;
		public int Bottom => Y + Height;
		public Point Location
		{
			get => new Point(X, Y);
			set { X = value.X; Y = value.Y; }
		}
		public Size Size
		{
			get => new Size(Width, Height);
			set { Width = value.Width; Height = value.Height; }
		}
		public bool IsEmpty => X == 0 && Y == 0 && Width == 0 && Height == 0;
		public static Rectangle FromLTRB(int left, int top, int right, int bottom) => new Rectangle(left, top, right - left, bottom - top);
		public bool Contains(int x, int y) => x >= X && x < Right && y >= Y && y < Bottom;
		public void Offset(int dx, int dy)
		{
			X += dx;
			Y += dy;
		}
		public bool Equals(Rectangle o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;
		public override bool Equals(object obj) => obj is Rectangle r && Equals(r);
		public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
		public static bool operator ==(Rectangle a, Rectangle b) => a.Equals(b);
		public static bool operator !=(Rectangle a, Rectangle b) => !a.Equals(b);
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
		public bool Contains(float x, float y) => x >= X && x < Right && y >= Y && y < Bottom;
		public bool Contains(PointF p) => Contains(p.X, p.Y);
		public bool Contains(RectangleF r) => X <= r.X && r.Right <= Right && Y <= r.Y && r.Bottom <= Bottom;
		public bool IntersectsWith(RectangleF r) => r.X < Right && X < r.Right && r.Y < Bottom && Y < r.Bottom;
		public static RectangleF Intersect(RectangleF a, RectangleF b)
		{
			float l = Math.Max(a.X, b.X), t = Math.Max(a.Y, b.Y), r = Math.Min(a.Right, b.Right), btm = Math.Min(a.Bottom, b.Bottom);
			return r >= l && btm >= t ? FromLTRB(l, t, r, btm) : Empty;
		}
		public void Intersect(RectangleF r)
		{
			this = Intersect(this, r);
		}
		public static RectangleF Union(RectangleF a, RectangleF b) => FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
		public void Inflate(float x, float y)
		{
			X -= x;
			Y -= y;
			Width += 2 * x;
			Height += 2 * y;
		}
		public void Offset(float dx, float dy)
		{
			X += dx;
			Y += dy;
		}
		public void Offset(PointF p) => Offset(p.X, p.Y);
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
