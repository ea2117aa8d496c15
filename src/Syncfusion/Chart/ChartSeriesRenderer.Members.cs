using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.Chart
{
	/// <summary>
	/// Draws one series of a chart: its bars, lines or slices, then its markers and labels (RenderAdornment).
	/// </summary>
	internal partial class ChartSeriesRenderer
	{
		private readonly ChartModel m_chart;
		private readonly ChartSeries m_series;
		// Running index of box-and-whisker label slots over the boxes drawn so far.
		private int idxCount;

		public ChartSeriesRenderer(ChartModel chart, ChartSeries series)
		{
			m_chart = chart;
			m_series = series;
		}

		public ChartModel Chart => m_chart;
		// Label values are formatted in cell A1 of this worksheet.
		public WorksheetImpl Worksheet => m_chart.Worksheet;
		public ChartAxis XAxis => m_series.XAxis;
		public ChartAxis YAxis => m_series.YAxis;

		/// <summary>
		/// The slot of this series inside a category one unit wide: bar-like series of the same type sit side by side
		/// with a gap of 150% of a bar between categories; stacked series share one slot; other series sit on the category.
		/// </summary>
		internal DoubleRange GetSideBySideInfo()
		{
			if (!m_series.IsBarLike)
				return new DoubleRange(0, 0);
			List<ChartSeries> group = m_chart.Series.FindAll(s => s.Type == m_series.Type);
			int count = m_chart.Stacked ? 1 : group.Count, position = m_chart.Stacked ? 0 : group.IndexOf(m_series);
			double width = 1 / (count + 1.5), start = -count * width / 2 + position * width;
			return new DoubleRange(start, start + width);
		}

		/// <summary>
		/// Where a point's marker and label sit: the end of its bar, the point of its line, the middle of its slice.
		/// </summary>
		internal PointF GetSymbolPoint(ChartStyledPoint point)
		{
			if (m_series.Type == ChartSeriesType.Pie)
			{
				RectangleF pie = GetPieRect();
				GetSlice(point.Index, out float start, out float sweep);
				double angle = (start + sweep / 2) * Math.PI / 180, radius = pie.Width / 2 * 0.7;
				return new PointF(pie.X + pie.Width / 2 + (float)(Math.Cos(angle) * radius), pie.Y + pie.Height / 2 + (float)(Math.Sin(angle) * radius));
			}
			double y = point.YValues.Length > 0 ? point.YValues[0] : 0;
			return m_series.GetPoint(point.X + GetSideBySideInfo().Median, m_series.BaseOf(point.Index) + y);
		}

		/// <summary>
		/// Positions of the same point in every series of a stock chart, in series order (a volume series first).
		/// </summary>
		internal List<PointF> GetSymbolPointStockChart(ChartStyledPoint point)
		{
			List<PointF> list = new List<PointF>();
			double x = point.X + GetSideBySideInfo().Median;
			foreach (ChartSeries s in m_chart.Series)
				list.Add(point.Index < s.Points.Count ? s.GetPoint(x, s.Points[point.Index].YValues[0]) : PointF.Empty);
			return list;
		}

		// One array of styled points per price series, keyed 0..n-1; the volume series is left out.
		private static Dictionary<int, ChartStyledPoint[]> StockPoints(List<ChartSeries> series, int skip)
		{
			Dictionary<int, ChartStyledPoint[]> pointsBySeries = new Dictionary<int, ChartStyledPoint[]>();
			for (int i = skip; i < series.Count; i++)
			{
				ChartStyledPoint[] points = new ChartStyledPoint[series[i].Points.Count];
				for (int j = 0; j < points.Length; j++)
					points[j] = series[i].StyledPoint(j);
				pointsBySeries[i - skip] = points;
			}
			return pointsBySeries;
		}

		internal Dictionary<int, ChartStyledPoint[]> CalculateSpaceStockHiLoChart(List<ChartSeries> series, ChartModel chart)
		{
			return StockPoints(series, 0);
		}

		// Candle charts of three series, or of four whose first has Index -1, start with a volume series.
		internal Dictionary<int, ChartStyledPoint[]> CalculateSpaceStockOpenHiLoChart(List<ChartSeries> series, ChartModel chart)
		{
			bool volume = series.Count == 3 || (series.Count == 4 && series[0].Index == -1);
			return StockPoints(series, volume ? 1 : 0);
		}

		/// <summary>
		/// Draws the point's label text beside the position, on the side its text orientation names, over its text box when it has one.
		/// </summary>
		internal void DrawText(Graphics g, ChartStyledPoint point, PointF position)
		{
			ChartStyleInfo style = point.Style;
			if (string.IsNullOrEmpty(style.Text))
				return;
			using Font font = style.Font.GdipFont;
			SizeF size = g.MeasureString(style.Text, font);
			bool symbol = style.Symbol.Shape != ChartSymbolShape.None;
			float gapY = (symbol ? style.Symbol.Size.Height / 2 : 0) + 3, gapX = (symbol ? style.Symbol.Size.Width / 2 : 0) + 4;
			float x = position.X - size.Width / 2, y = position.Y - size.Height / 2;
			switch (style.TextOrientation)
			{
				case ChartTextOrientation.Up:
					y = position.Y - gapY - size.Height;
					break;
				case ChartTextOrientation.Down:
					y = position.Y + gapY;
					break;
				case ChartTextOrientation.Left:
					x = position.X - gapX - size.Width;
					break;
				case ChartTextOrientation.Right:
					x = position.X + gapX;
					break;
			}
			if (style.DrawTextShape)
			{
				RectangleF box = new RectangleF(x - 2, y - 1, size.Width + 4, size.Height + 2);
				using (SolidBrush fill = new SolidBrush(style.TextShape.Color))
					g.FillRectangle(fill, box);
				if (!style.TextShape.BorderColor.IsEmpty)
					using (Pen pen = new Pen(style.TextShape.BorderColor, style.TextShape.BorderWidth))
						g.DrawRectangle(pen, box);
			}
			using SolidBrush brush = new SolidBrush(style.TextColor);
			g.DrawString(style.Text, font, brush, x, y);
		}

		// Stock labels: each series' point at its own position.
		internal void DrawText(Graphics g, List<ChartStyledPoint> points, List<PointF> positions)
		{
			for (int i = 0; i < points.Count && i < positions.Count; i++)
				if (points[i] != null && points[i].Style.DisplayText && !positions[i].IsEmpty)
					DrawText(g, points[i], positions[i]);
		}

		/// <summary>
		/// Draws the callout: a box above and right of the point holding the callout text, joined to the point by a line.
		/// </summary>
		internal void DrawCalloutShapeText(Graphics g, ChartStyledPoint point, PointF position)
		{
			ChartCalloutInfo callout = point.Style.Callout;
			if (string.IsNullOrEmpty(callout.Text))
				return;
			using Font font = point.Style.Font.GdipFont;
			SizeF size = g.MeasureString(callout.Text, font);
			RectangleF box = new RectangleF(position.X + 12, position.Y - 18 - size.Height, size.Width + 8, size.Height + 4);
			using Pen pen = new Pen(callout.BorderColor, 1);
			using SolidBrush fill = new SolidBrush(callout.Color), textBrush = new SolidBrush(callout.TextColor);
			g.DrawLine(pen, position, new PointF(box.Left, box.Bottom));
			g.FillRectangle(fill, box);
			g.DrawRectangle(pen, box);
			g.DrawString(callout.Text, font, textBrush, box.X + 4, box.Y + 2);
		}

		/// <summary>
		/// Sets the label side from the workbook label position; the outside end of a bar is above a column, right of a
		/// horizontal bar, and the automatic place of a line label is right of the point (inside the end of a stacked bar).
		/// </summary>
		internal void SetDataLabelTextOrientation(ChartStyledPoint point, ExcelDataLabelPosition position)
		{
			bool bar = m_series.Type == ChartSeriesType.Bar, column = m_series.IsBarLike && !bar;
			bool negative = point.YValues.Length > 0 && point.YValues[0] < 0;
			ChartTextOrientation orientation;
			switch (position)
			{
				case ExcelDataLabelPosition.Above: orientation = ChartTextOrientation.Up; break;
				case ExcelDataLabelPosition.Below: orientation = ChartTextOrientation.Down; break;
				case ExcelDataLabelPosition.Left: orientation = ChartTextOrientation.Left; break;
				case ExcelDataLabelPosition.Right: orientation = ChartTextOrientation.Right; break;
				case ExcelDataLabelPosition.Center:
				case ExcelDataLabelPosition.OutsideBase: orientation = ChartTextOrientation.Center; break;
				case ExcelDataLabelPosition.Inside:
				case ExcelDataLabelPosition.Automatic when m_chart.Stacked && m_series.IsBarLike:
					orientation = bar ? (negative ? ChartTextOrientation.Right : ChartTextOrientation.Left) : column ? (negative ? ChartTextOrientation.Up : ChartTextOrientation.Down) : ChartTextOrientation.Center;
					break;
				default:
					if (m_series.Type == ChartSeriesType.Pie)
						orientation = position == ExcelDataLabelPosition.Outside ? ChartTextOrientation.Up : ChartTextOrientation.Center;
					else if (bar)
						orientation = negative ? ChartTextOrientation.Left : ChartTextOrientation.Right;
					else if (column)
						orientation = negative ? ChartTextOrientation.Down : ChartTextOrientation.Up;
					else
						orientation = ChartTextOrientation.Right;
					break;
			}
			point.Style.TextOrientation = orientation;
		}
	}
}
