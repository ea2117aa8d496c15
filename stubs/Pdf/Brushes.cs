// Stand-in for the PDF library's colours, pens, brushes and paths (Syncfusion.Pdf.Graphics), painted through PDFsharp.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
	public enum PdfDashStyle
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		Custom
	}

	public enum PdfLineCap
	{
		Flat,
		Round,
		Square
	}

	public enum PdfLineJoin
	{
		Miter,
		Round,
		Bevel
	}

	public enum PdfFillMode
	{
		Winding,
		Alternate
	}

	public enum PdfLinearGradientMode
	{
		BackwardDiagonal,
		ForwardDiagonal,
		Horizontal,
		Vertical
	}

	public enum PdfHatchStyle
	{
		Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal, Cross, DiagonalCross,
		Percent05, Percent10, Percent20, Percent25, Percent30, Percent40, Percent50, Percent60, Percent70, Percent75, Percent80, Percent90,
		LightDownwardDiagonal, LightUpwardDiagonal, DarkDownwardDiagonal, DarkUpwardDiagonal, WideDownwardDiagonal, WideUpwardDiagonal,
		LightVertical, LightHorizontal, NarrowVertical, NarrowHorizontal, DarkVertical, DarkHorizontal,
		DashedDownwardDiagonal, DashedUpwardDiagonal, DashedHorizontal, DashedVertical, SmallConfetti, LargeConfetti, ZigZag, Wave,
		DiagonalBrick, HorizontalBrick, Weave, Plaid, Divot, DottedGrid, DottedDiamond, Shingle, Trellis, Sphere,
		SmallGrid, SmallCheckerBoard, LargeCheckerBoard, OutlinedDiamond, SolidDiamond, LargeGrid = Cross
	}

	public struct PdfColor
	{
		private readonly Color color;

		public PdfColor(Color color)
		{
			this.color = color;
		}

		public PdfColor(byte a, byte r, byte g, byte b)
		{
			color = Color.FromArgb(a, r, g, b);
		}

		public static PdfColor Empty => default;
		public bool IsEmpty => color.IsEmpty;
		public byte A => color.IsEmpty ? (byte)255 : color.A;
		public byte R => color.R;
		public byte G => color.G;
		public byte B => color.B;

		public static implicit operator PdfColor(Color c) => new PdfColor(c);
		public static bool operator ==(PdfColor a, PdfColor b) => a.color == b.color;
		public static bool operator !=(PdfColor a, PdfColor b) => a.color != b.color;
		public override bool Equals(object obj) => obj is PdfColor c && c == this;
		public override int GetHashCode() => color.GetHashCode();
		public static implicit operator Color(PdfColor c) => c.color;

		internal XColor ToX(float alpha)
		{
			return XColor.FromArgb((int)Math.Round(A * Math.Clamp(alpha, 0f, 1f)), R, G, B);
		}

		internal static PdfColor Mix(PdfColor a, PdfColor b, float t)
		{
			return new PdfColor((byte)(a.A + (b.A - a.A) * t), (byte)(a.R + (b.R - a.R) * t), (byte)(a.G + (b.G - a.G) * t), (byte)(a.B + (b.B - a.B) * t));
		}
	}

	public class PdfPen
	{
		public PdfPen(PdfColor color, float width)
		{
			Color = color;
			Width = width;
		}

		public PdfPen(Color color) : this(new PdfColor(color), 1f)
		{
		}

		public PdfPen(Color color, float width) : this(new PdfColor(color), width)
		{
		}

		public PdfPen(PdfBrush brush) : this(brush, 1f)
		{
		}

		/// <summary>
		/// Only the brush's main colour is kept, which is the start colour of a gradient, the fore
		/// colour of a hatch, or black for a null brush. In the PDF library, a pen built from a
		/// brush keeps that brush and strokes with it, so gradient and hatch outlines come out as
		/// one flat colour here.
		/// </summary>
		public PdfPen(PdfBrush brush, float width) : this(brush?.MainColor ?? new PdfColor(Syncfusion.Drawing.Color.Black), width)
		{
		}

		public PdfColor Color { get; set; }
		public float Width { get; set; }
		public PdfDashStyle DashStyle { get; set; }
		public float[] DashPattern
		{
			get => dashPattern;
			set
			{
				dashPattern = value;
				DashStyle = PdfDashStyle.Custom;
			}
		}
		public PdfLineCap LineCap { get; set; }
		public PdfLineJoin LineJoin { get; set; }
		public float[] CompoundArray { get; set; }

		private float[] dashPattern;

		internal XPen ToX(float alpha, float width)
		{
			var p = new XPen(Color.ToX(alpha), width);
			p.LineCap = LineCap == PdfLineCap.Round ? XLineCap.Round : LineCap == PdfLineCap.Square ? XLineCap.Square : XLineCap.Flat;
			p.LineJoin = LineJoin == PdfLineJoin.Round ? XLineJoin.Round : LineJoin == PdfLineJoin.Bevel ? XLineJoin.Bevel : XLineJoin.Miter;
			switch (DashStyle)
			{
				case PdfDashStyle.Dash:
					p.DashStyle = XDashStyle.Dash;
					break;
				case PdfDashStyle.Dot:
					p.DashStyle = XDashStyle.Dot;
					break;
				case PdfDashStyle.DashDot:
					p.DashStyle = XDashStyle.DashDot;
					break;
				case PdfDashStyle.DashDotDot:
					p.DashStyle = XDashStyle.DashDotDot;
					break;
				case PdfDashStyle.Custom:
					if (dashPattern != null && dashPattern.Length > 0)
						p.DashPattern = Array.ConvertAll(dashPattern, d => (double)Math.Max(d, 0.01f));
					break;
			}
			return p;
		}

		// Compound lines (double and triple borders): the bands of the pen as (offset from the centre, width).
		internal List<(float offset, float width)> Bands()
		{
			var list = new List<(float, float)>();
			if (CompoundArray == null || CompoundArray.Length < 2)
			{
				list.Add((0, Width));
				return list;
			}
			for (int i = 0; i + 1 < CompoundArray.Length; i += 2)
			{
				float a = CompoundArray[i] * Width, b = CompoundArray[i + 1] * Width;
				list.Add(((a + b) / 2 - Width / 2, Math.Max(b - a, 0.01f)));
			}
			return list;
		}
	}

	public abstract class PdfBrush
	{
		internal abstract PdfColor MainColor { get; }

		// Fills the path under the current clip; gradients and hatches clip to the path themselves.
		internal abstract void Fill(Ctx c, XGraphicsPath path, XRect bounds);
	}

	public class PdfSolidBrush : PdfBrush
	{
		public PdfSolidBrush(PdfColor color)
		{
			Color = color;
		}

		public PdfSolidBrush(Color color) : this(new PdfColor(color))
		{
		}

		public PdfColor Color { get; set; }
		internal override PdfColor MainColor => Color;

		internal override void Fill(Ctx c, XGraphicsPath path, XRect bounds)
		{
			if (!Color.IsEmpty && Color.A > 0)
				c.G.DrawPath(new XSolidBrush(Color.ToX(c.Alpha)), path);
		}
	}

	public static class PdfBrushes
	{
		public static PdfBrush Black => new PdfSolidBrush(Color.Black);
		public static PdfBrush Transparent => new PdfSolidBrush(Color.Transparent);
	}

	public class PdfColorBlend
	{
		public PdfColorBlend()
		{
		}

		public PdfColor[] Colors { get; set; }
		public float[] Positions { get; set; }
	}

	public abstract class PdfGradientBrush : PdfBrush
	{
		public PdfColorBlend InterpolationColors { get; set; }
		internal PdfColor start, end;
		internal override PdfColor MainColor => start;

		internal (PdfColor[] colors, float[] pos) Stops()
		{
			var b = InterpolationColors;
			if (b?.Colors != null && b.Positions != null && b.Colors.Length > 1 && b.Positions.Length == b.Colors.Length)
				return (b.Colors, b.Positions);
			return (new[] { start, end }, new[] { 0f, 1f });
		}
	}

	public class PdfLinearGradientBrush : PdfGradientBrush
	{
		private XPoint p0, p1;

		public PdfLinearGradientBrush(RectangleF rect, PdfColor color1, PdfColor color2, PdfLinearGradientMode mode)
		{
			start = color1;
			end = color2;
			float angle = mode == PdfLinearGradientMode.Horizontal ? 0 : mode == PdfLinearGradientMode.Vertical ? 90 : mode == PdfLinearGradientMode.ForwardDiagonal ? 45 : 135;
			Axis(rect, angle);
		}

		public PdfLinearGradientBrush(RectangleF rect, PdfColor color1, PdfColor color2, float angle)
		{
			start = color1;
			end = color2;
			Axis(rect, angle);
		}

		// The gradient runs along the angle (degrees, clockwise) across the whole rectangle.
		private void Axis(RectangleF r, float angle)
		{
			double a = angle * Math.PI / 180, dx = Math.Cos(a), dy = Math.Sin(a);
			double cx = r.X + r.Width / 2.0, cy = r.Y + r.Height / 2.0;
			double half = (Math.Abs(dx) * r.Width + Math.Abs(dy) * r.Height) / 2;
			p0 = new XPoint(cx - dx * half, cy - dy * half);
			p1 = new XPoint(cx + dx * half, cy + dy * half);
		}

		internal override void Fill(Ctx c, XGraphicsPath path, XRect bounds)
		{
			var (colors, pos) = Stops();
			var st = c.G.Save();
			c.G.IntersectClip(path);
			double dx = p1.X - p0.X, dy = p1.Y - p0.Y, len = Math.Sqrt(dx * dx + dy * dy);
			if (len < 1e-6)
			{
				c.G.DrawPath(new XSolidBrush(colors[colors.Length - 1].ToX(c.Alpha)), path);
				c.G.Restore(st);
				return;
			}
			double big = 4 * (bounds.Width + bounds.Height + len) + 10;
			double nx = -dy / len * big, ny = dx / len * big, ux = dx / len * big, uy = dy / len * big;
			XPoint At(double t) => new XPoint(p0.X + dx * t, p0.Y + dy * t);
			void Strip(XPoint a, XPoint b, XBrush brush)
			{
				c.G.DrawPolygon(brush, new[] { new XPoint(a.X + nx, a.Y + ny), new XPoint(b.X + nx, b.Y + ny), new XPoint(b.X - nx, b.Y - ny), new XPoint(a.X - nx, a.Y - ny) }, XFillMode.Winding);
			}
			var first = At(pos[0]);
			var last = At(pos[pos.Length - 1]);
			Strip(new XPoint(first.X - ux, first.Y - uy), first, new XSolidBrush(colors[0].ToX(c.Alpha)));
			Strip(last, new XPoint(last.X + ux, last.Y + uy), new XSolidBrush(colors[colors.Length - 1].ToX(c.Alpha)));
			for (int i = 0; i + 1 < pos.Length; i++)
			{
				var a = At(pos[i]);
				var b = At(pos[i + 1]);
				if (Math.Abs(pos[i + 1] - pos[i]) < 1e-6)
					continue;
				Strip(a, b, new XLinearGradientBrush(a, b, colors[i].ToX(c.Alpha), colors[i + 1].ToX(c.Alpha)));
			}
			c.G.Restore(st);
		}
	}

	public class PdfRadialGradientBrush : PdfGradientBrush
	{
		private readonly PointF c0, c1;
		private readonly float r0, r1;

		public PdfRadialGradientBrush(PointF centreStart, float radiusStart, PointF centreEnd, float radiusEnd, PdfColor colorStart, PdfColor colorEnd)
		{
			c0 = centreStart;
			c1 = centreEnd;
			r0 = radiusStart;
			r1 = radiusEnd;
			start = colorStart;
			end = colorEnd;
		}

		// Concentric discs from the outside in, each in the colour the stops give at its radius.
		internal override void Fill(Ctx c, XGraphicsPath path, XRect bounds)
		{
			var (colors, pos) = Stops();
			var st = c.G.Save();
			c.G.IntersectClip(path);
			c.G.DrawPath(new XSolidBrush(colors[colors.Length - 1].ToX(c.Alpha)), path);
			// Sixty-five solid discs, for t from 1 down to 0, stand in for the smooth radial
			// shading that the PDF library writes, so visible colour bands can appear over large
			// radii.
			const int steps = 64;
			for (int k = steps; k >= 0; k--)
			{
				float t = k / (float)steps;
				int i = 0;
				while (i + 2 < pos.Length && t > pos[i + 1])
					i++;
				float span = pos[i + 1] - pos[i];
				var col = PdfColor.Mix(colors[i], colors[i + 1], span > 0 ? Math.Clamp((t - pos[i]) / span, 0, 1) : 1);
				double x = c0.X + (c1.X - c0.X) * t, y = c0.Y + (c1.Y - c0.Y) * t, r = r0 + (r1 - r0) * t;
				if (r > 0)
					c.G.DrawEllipse(new XSolidBrush(col.ToX(c.Alpha)), x - r, y - r, 2 * r, 2 * r);
			}
			c.G.Restore(st);
		}
	}

	public class PdfHatchBrush : PdfBrush
	{
		public PdfHatchBrush(PdfHatchStyle hatchStyle, PdfColor foreColor, PdfColor backColor)
		{
			HatchStyle = hatchStyle;
			ForeColor = foreColor;
			BackColor = backColor;
		}

		public PdfHatchStyle HatchStyle { get; }
		public PdfColor ForeColor { get; }
		public PdfColor BackColor { get; }
		internal override PdfColor MainColor => ForeColor;

		internal override void Fill(Ctx c, XGraphicsPath path, XRect bounds)
		{
			var st = c.G.Save();
			c.G.IntersectClip(path);
			if (!BackColor.IsEmpty)
				c.G.DrawPath(new XSolidBrush(BackColor.ToX(c.Alpha)), path);
			string name = HatchStyle.ToString();
			if (name.StartsWith("Percent"))
			{
				// Dot screens: a pixel grid (at 96 per inch) with the given share of dots set; large areas get the mixed colour.
				float share = int.Parse(name.Substring(7)) / 100f;
				double step = 0.75 * Math.Max(1, Math.Round(1 / Math.Sqrt(share))), dotSize = Math.Min(0.75, step * Math.Sqrt(share) * 1.2);
				// Past 6000 dots, this stub swaps the dot screen for one solid fill of the back
				// colour (white when empty) mixed toward the fore colour by the share. For
				// example, Percent25 gives step 1.5, dot size 0.75 and a 25% blend. A hatch
				// pattern would show its dots at any size.
				if (bounds.Width * bounds.Height / (step * step) > 6000)
					c.G.DrawPath(new XSolidBrush(PdfColor.Mix(BackColor.IsEmpty ? new PdfColor(Syncfusion.Drawing.Color.White) : BackColor, ForeColor, share).ToX(c.Alpha)), path);
				else
				{
					var dot = new XSolidBrush(ForeColor.ToX(c.Alpha));
					for (double y = bounds.Top; y < bounds.Bottom; y += step)
						for (double x = bounds.Left + ((int)((y - bounds.Top) / step) % 2) * step / 2; x < bounds.Right; x += step)
							c.G.DrawRectangle(dot, x, y, dotSize, dotSize);
				}
			}
			else
			{
				bool dark = name.StartsWith("Dark"), wide = name.StartsWith("Wide"), light = name.StartsWith("Light"), narrow = name.StartsWith("Narrow");
				double step = narrow ? 1.5 : light ? 3 : 6, width = dark || wide ? 1.5 : 0.6;
				var pen = new XPen(ForeColor.ToX(c.Alpha), width);
				if (name.StartsWith("Dashed") || name.StartsWith("Dotted"))
					pen.DashStyle = name.StartsWith("Dotted") ? XDashStyle.Dot : XDashStyle.Dash;
				var angles = new List<int>();
				// Each style becomes straight lines at 0, 45, 90 or 135 degrees instead of its own
				// tile. Weave, Sphere, ZigZag, Wave, Shingle or SolidDiamond therefore look only
				// roughly like their hatch patterns, and styles matched by no test below draw just
				// the back colour.
				if (name.Contains("Horizontal") || name.Contains("Grid") || name == "Cross" || name.Contains("Brick") || name == "Plaid" || name.Contains("CheckerBoard"))
					angles.Add(0);
				if (name.Contains("Vertical") || name.Contains("Grid") || name == "Cross" || name == "Plaid" || name.Contains("CheckerBoard"))
					angles.Add(90);
				if (name.Contains("Downward") || name == "ForwardDiagonal" || name.Contains("DiagonalCross") || name.Contains("Diamond") || name == "Weave" || name == "Trellis" || name == "Shingle" || name == "ZigZag" || name == "Wave" || name.Contains("Confetti") || name == "Divot" || name == "Sphere" || name == "DiagonalBrick")
					angles.Add(45);
				if (name.Contains("Upward") || name == "BackwardDiagonal" || name.Contains("DiagonalCross") || name.Contains("Diamond") || name == "Weave" || name == "Trellis" || name.Contains("Confetti") || name == "Sphere")
					angles.Add(135);
				double span = bounds.Width + bounds.Height;
				foreach (int a in angles)
				{
					for (double k = -span; k <= span; k += step)
					{
						if (a == 0)
							c.G.DrawLine(pen, bounds.Left, bounds.Top + k, bounds.Right, bounds.Top + k);
						else if (a == 90)
							c.G.DrawLine(pen, bounds.Left + k, bounds.Top, bounds.Left + k, bounds.Bottom);
						else if (a == 45)
							c.G.DrawLine(pen, bounds.Left + k, bounds.Top, bounds.Left + k + span, bounds.Top + span);
						else
							c.G.DrawLine(pen, bounds.Left + k, bounds.Top, bounds.Left + k - span, bounds.Top + span);
					}
				}
			}
			c.G.Restore(st);
		}
	}

	public class PdfPath
	{
		// Points and point types as in the usual drawing libraries: 0 start, 1 line, 3 Bézier, 0x80 closes the figure.
		private readonly List<PointF> points = new List<PointF>();
		private readonly List<byte> types = new List<byte>();
		private bool newFigure = true;

		public PdfPath()
		{
		}

		public PdfFillMode FillMode { get; set; } = PdfFillMode.Alternate;
		public PointF[] PathPoints => points.ToArray();
		public int PointCount => points.Count;

		private void Add(PointF p, byte type)
		{
			if (newFigure)
			{
				type = 0;
				newFigure = false;
			}
			points.Add(p);
			types.Add(type);
		}

		private void LineTo(PointF p)
		{
			if (!newFigure && points.Count > 0 && points[points.Count - 1] == p)
				return;
			Add(p, 1);
		}

		public void StartFigure()
		{
			newFigure = true;
		}

		public void CloseFigure()
		{
			if (types.Count > 0)
				types[types.Count - 1] |= 0x80;
			newFigure = true;
		}

		public void AddLine(PointF point1, PointF point2)
		{
			LineTo(point1);
			LineTo(point2);
		}

		public void AddLine(float x1, float y1, float x2, float y2)
		{
			AddLine(new PointF(x1, y1), new PointF(x2, y2));
		}

		public void AddLines(PointF[] linePoints)
		{
			foreach (var p in linePoints)
				LineTo(p);
		}

		public void AddPolygon(PointF[] polygonPoints)
		{
			StartFigure();
			AddLines(polygonPoints);
			CloseFigure();
		}

		public void AddRectangle(RectangleF rect)
		{
			AddPolygon(new[] { new PointF(rect.X, rect.Y), new PointF(rect.Right, rect.Y), new PointF(rect.Right, rect.Bottom), new PointF(rect.X, rect.Bottom) });
		}

		public void AddEllipse(RectangleF rect)
		{
			StartFigure();
			AddArc(rect, 0, 360);
			CloseFigure();
		}

		public void AddBeziers(PointF[] bezierPoints)
		{
			if (bezierPoints.Length == 0)
				return;
			LineTo(bezierPoints[0]);
			for (int i = 1; i < bezierPoints.Length; i++)
				Add(bezierPoints[i], 3);
		}

		public void AddArc(RectangleF rect, float startAngle, float sweepAngle)
		{
			double rx = rect.Width / 2.0, ry = rect.Height / 2.0, cx = rect.X + rx, cy = rect.Y + ry;
			int n = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweepAngle) / 90 - 1e-9));
			double step = sweepAngle / n * Math.PI / 180, a = startAngle * Math.PI / 180;
			PointF P(double t) => new PointF((float)(cx + rx * Math.Cos(t)), (float)(cy + ry * Math.Sin(t)));
			LineTo(P(a));
			double k = 4.0 / 3 * Math.Tan(step / 4);
			for (int i = 0; i < n; i++, a += step)
			{
				double b = a + step;
				var p0 = P(a);
				var p3 = P(b);
				Add(new PointF((float)(p0.X - k * rx * Math.Sin(a)), (float)(p0.Y + k * ry * Math.Cos(a))), 3);
				Add(new PointF((float)(p3.X + k * rx * Math.Sin(b)), (float)(p3.Y - k * ry * Math.Cos(b))), 3);
				Add(p3, 3);
			}
		}

		public RectangleF GetBounds()
		{
			if (points.Count == 0)
				return RectangleF.Empty;
			float l = float.MaxValue, t = float.MaxValue, r = float.MinValue, b = float.MinValue;
			foreach (var p in points)
			{
				l = Math.Min(l, p.X);
				t = Math.Min(t, p.Y);
				r = Math.Max(r, p.X);
				b = Math.Max(b, p.Y);
			}
			return new RectangleF(l, t, r - l, b - t);
		}

		// One path for filling and clipping: an open figure is closed before the next one starts, as a fill
		// closes it anyway (PDFsharp would join the next figure onto it with a line).
		internal XGraphicsPath ToX()
		{
			return ToX(0, points.Count, true);
		}

		// One path per figure for stroking, so open figures stay open and apart.
		internal List<XGraphicsPath> ToXFigures()
		{
			var list = new List<XGraphicsPath>();
			for (int start = 0; start < points.Count;)
			{
				int end = start + 1;
				while (end < points.Count && (types[end] & 0x7) != 0)
					end++;
				list.Add(ToX(start, end, false));
				start = end;
			}
			return list;
		}

		private XGraphicsPath ToX(int from, int to, bool closeOpen)
		{
			var x = new XGraphicsPath { FillMode = FillMode == PdfFillMode.Winding ? XFillMode.Winding : XFillMode.Alternate };
			PointF cur = PointF.Empty;
			bool open = false;
			for (int i = from; i < to; i++)
			{
				byte t = (byte)(types[i] & 0x7);
				if (t == 0)
				{
					if (open && closeOpen)
						x.CloseFigure();
					x.StartFigure();
					cur = points[i];
					if (i + 1 >= to || (types[i + 1] & 0x7) == 0)
						x.AddLine(cur.X, cur.Y, cur.X, cur.Y);
				}
				else if (t == 3 && i + 2 < to)
				{
					x.AddBezier(cur.X, cur.Y, points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
					i += 2;
					cur = points[i];
				}
				else
				{
					x.AddLine(cur.X, cur.Y, points[i].X, points[i].Y);
					cur = points[i];
				}
				open = true;
				if ((types[i] & 0x80) != 0)
				{
					x.CloseFigure();
					open = false;
				}
			}
			return x;
		}
	}
}
