// Stand-in for the chart engine's model (Syncfusion.Chart): points, point styles, value ranges, axes and marker symbols.
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;

namespace Syncfusion.Chart
{
	public enum ChartSeriesType { Column, Bar, Line, Area, Pie, Scatter, HiLo, Candle, BoxAndWhisker }
	public enum ChartSymbolShape { None, Circle, Square, Diamond, Triangle, Cross, Star, Plus, HorizLine }
	public enum ChartTextOrientation { Center, Up, Down, Left, Right }
	public enum ChartValueType { Double, Category, DateTime }

	// A value range; Delta is its width and Median its middle.
	public struct DoubleRange
	{
		public DoubleRange(double start, double end)
		{
			Start = start;
			End = end;
		}
		public double Start { get; }
		public double End { get; }
		public double Min => Math.Min(Start, End);
		public double Max => Math.Max(Start, End);
		public double Delta => End - Start;
		public double Median => (Start + End) / 2;
	}

	// An axis: its visible range, the kind of values, and whether values grow upwards (vertical) or to the right.
	public class ChartAxis
	{
		public DoubleRange Range { get; set; } = new DoubleRange(0, 1);
		public ChartValueType ValueType { get; set; }
		public bool Vertical { get; set; }
		public double Interval { get; set; } = 1;
		public string NumberFormat { get; set; } = "General";
		// Pixel position of a value inside the plot rectangle.
		public float ValueToPixel(double value, RectangleF plot)
		{
			double f = Range.Delta == 0 ? 0.5 : (value - Range.Start) / Range.Delta;
			return Vertical ? (float)(plot.Bottom - f * plot.Height) : (float)(plot.Left + f * plot.Width);
		}
	}

	public class ChartFontInfo
	{
		public string Facename { get; set; } = "Calibri";
		public float Size { get; set; } = 9;
		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public bool Strikeout { get; set; }
		public Font GdipFont => new Font(Facename, Size, (Bold ? FontStyle.Bold : 0) | (Italic ? FontStyle.Italic : 0) | (Underline ? FontStyle.Underline : 0) | (Strikeout ? FontStyle.Strikeout : 0));
		public ChartFontInfo Clone() => (ChartFontInfo)MemberwiseClone();
	}

	public class ChartSymbolInfo
	{
		public ChartSymbolShape Shape { get; set; }
		public Color Color { get; set; } = Color.Gray;
		public Color BorderColor { get; set; } = Color.Gray;
		public SizeF Size { get; set; } = new SizeF(7, 7);
		public ChartSymbolInfo Clone() => (ChartSymbolInfo)MemberwiseClone();
	}

	// A text box joined to its point by a line; DisplayTextAndFormat takes {0} series name, {1} category or x, {2}... y values.
	public class ChartCalloutInfo
	{
		public bool Enable { get; set; }
		public string Text { get; set; } = string.Empty;
		public string DisplayTextAndFormat { get; set; } = "{2}";
		public Color Color { get; set; } = Color.White;
		public Color BorderColor { get; set; } = Color.Gray;
		public Color TextColor { get; set; } = Color.Black;
		public ChartCalloutInfo Clone() => (ChartCalloutInfo)MemberwiseClone();
	}

	// The box drawn behind a label.
	public class ChartCustomShapeInfo
	{
		public Color Color { get; set; } = Color.White;
		public Color BorderColor { get; set; } = Color.Empty;
		public float BorderWidth { get; set; } = 1;
		public ChartCustomShapeInfo Clone() => (ChartCustomShapeInfo)MemberwiseClone();
	}

	// The series' data-label settings.
	public class ChartDataLabelSetting
	{
		public bool IsValue { get; set; }
		public bool IsPercentage { get; set; }
		public bool IsSourceLinked { get; set; } = true;
		public string NumberFormat { get; set; } = "General";
		public string Seperator { get; set; } = ",";
		public ChartDataLabelSetting Clone() => (ChartDataLabelSetting)MemberwiseClone();
	}

	public class ChartStyleInfo
	{
		public ChartSymbolInfo Symbol { get; set; } = new ChartSymbolInfo();
		public ChartCalloutInfo Callout { get; set; } = new ChartCalloutInfo();
		public ChartCustomShapeInfo TextShape { get; set; } = new ChartCustomShapeInfo();
		public ChartDataLabelSetting DataLabelSetting { get; set; } = new ChartDataLabelSetting();
		public ChartFontInfo Font { get; set; } = new ChartFontInfo();
		public string Text { get; set; } = string.Empty;
		public bool DisplayText { get; set; }
		public bool DrawTextShape { get; set; }
		public ChartTextOrientation TextOrientation { get; set; } = ChartTextOrientation.Up;
		public string CategoryName { get; set; }
		public Color TextColor { get; set; } = Color.FromArgb(255, 64, 64, 64);
		// Fill of the point's bar, slice or line.
		public Color Interior { get; set; } = Color.Gray;
		public ChartStyleInfo Clone()
		{
			ChartStyleInfo s = (ChartStyleInfo)MemberwiseClone();
			s.Symbol = Symbol.Clone();
			s.Callout = Callout.Clone();
			s.TextShape = TextShape.Clone();
			s.DataLabelSetting = DataLabelSetting.Clone();
			s.Font = Font.Clone();
			return s;
		}
	}

	public class ChartPoint
	{
		public ChartPoint(double x, double y) : this(x, new[] { y })
		{
		}
		public ChartPoint(double x, double[] yValues)
		{
			X = x;
			YValues = yValues;
		}
		public double X { get; set; }
		public double[] YValues { get; set; }
		public string Category { get; set; }
		public DateTime DateX => DateTime.FromOADate(X);
	}

	// The points of a series; isCategory tells that X is a category index and Category its text.
	public class ChartPointIndexer : List<ChartPoint>
	{
		public bool isCategory;
	}

	// A point as drawn: its values with its own style.
	public class ChartStyledPoint
	{
		public ChartStyledPoint(ChartPoint point, ChartStyleInfo style, int index)
		{
			X = point.X;
			YValues = point.YValues;
			Category = point.Category;
			Style = style;
			Index = index;
		}
		public double X { get; set; }
		public double[] YValues { get; set; }
		public string Category { get; set; }
		public int Index { get; set; }
		public ChartStyleInfo Style { get; set; }
		public ChartStyledPoint DeepClone()
		{
			ChartStyledPoint p = (ChartStyledPoint)MemberwiseClone();
			p.YValues = (double[])YValues.Clone();
			p.Style = Style.Clone();
			return p;
		}
	}

	// The graphics a render pass draws into.
	public class ChartGDIGraph
	{
		public ChartGDIGraph(Graphics graphics)
		{
			Graphics = graphics;
		}
		public Graphics Graphics { get; }
	}

	public static class RenderingHelper
	{
		// Draws the style's marker symbol centred on the point; outlineOnly leaves the inside unfilled.
		public static void DrawPointSymbol(Graphics g, ChartStyleInfo style, PointF pt, bool outlineOnly)
		{
			ChartSymbolInfo s = style.Symbol;
			float w = s.Size.Width / 2, h = s.Size.Height / 2, x = pt.X, y = pt.Y;
			RectangleF r = new RectangleF(x - w, y - h, 2 * w, 2 * h);
			using Pen pen = new Pen(s.BorderColor, 1.25f);
			using SolidBrush brush = new SolidBrush(s.Color);
			PointF[] poly = null;
			switch (s.Shape)
			{
				case ChartSymbolShape.None:
					return;
				case ChartSymbolShape.Circle:
					if (!outlineOnly)
						g.FillEllipse(brush, r);
					g.DrawEllipse(pen, r);
					return;
				case ChartSymbolShape.Square:
					if (!outlineOnly)
						g.FillRectangle(brush, r);
					g.DrawRectangle(pen, r);
					return;
				case ChartSymbolShape.Diamond:
					poly = new[] { new PointF(x, y - h), new PointF(x + w, y), new PointF(x, y + h), new PointF(x - w, y) };
					break;
				case ChartSymbolShape.Triangle:
					poly = new[] { new PointF(x, y - h), new PointF(x + w, y + h), new PointF(x - w, y + h) };
					break;
				case ChartSymbolShape.Star:
					poly = new PointF[10];
					for (int i = 0; i < 10; i++)
					{
						double a = Math.PI * (i / 5.0 - 0.5), f = i % 2 == 0 ? 1 : 0.45;
						poly[i] = new PointF(x + (float)(Math.Cos(a) * w * f), y + (float)(Math.Sin(a) * h * f));
					}
					break;
				case ChartSymbolShape.Cross:
					g.DrawLine(pen, x - w, y - h, x + w, y + h);
					g.DrawLine(pen, x - w, y + h, x + w, y - h);
					return;
				case ChartSymbolShape.Plus:
					g.DrawLine(pen, x - w, y, x + w, y);
					g.DrawLine(pen, x, y - h, x, y + h);
					return;
				case ChartSymbolShape.HorizLine:
					g.DrawLine(pen, x - w, y, x + w, y);
					return;
			}
			if (!outlineOnly)
				g.FillPolygon(brush, poly);
			g.DrawPolygon(pen, poly);
		}
	}
}
