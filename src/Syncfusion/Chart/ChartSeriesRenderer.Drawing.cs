using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;

namespace Syncfusion.Chart
{
	internal partial class ChartSeriesRenderer
	{
		// A value as the workbook shows it in the given number format (General when none).
		internal string FormatValue(double value, string numberFormat)
		{
			return ApplyNumberFormat(value, string.IsNullOrEmpty(numberFormat) ? "General" : numberFormat);
		}

		// The pie: the largest circle in the middle of the plot area.
		internal RectangleF GetPieRect()
		{
			RectangleF plot = m_chart.PlotAreaRect;
			float d = Math.Min(plot.Width, plot.Height);
			return new RectangleF(plot.X + (plot.Width - d) / 2, plot.Y + (plot.Height - d) / 2, d, d);
		}

		// Slices run clockwise from twelve o'clock; negative values count as their size.
		internal void GetSlice(int index, out float start, out float sweep)
		{
			double total = 0, before = 0;
			for (int i = 0; i < m_series.Points.Count; i++)
			{
				double v = Math.Abs(m_series.Points[i].YValues[0]);
				total += v;
				if (i < index)
					before += v;
			}
			start = (float)(-90 + (total > 0 ? before / total * 360 : 0));
			sweep = (float)(total > 0 ? Math.Abs(m_series.Points[index].YValues[0]) / total * 360 : 0);
		}

		/// <summary>
		/// Draws the series itself: bars for bar-like series, a line, a filled area, pie slices, or nothing but markers for scatter.
		/// </summary>
		internal void RenderSeries(Graphics g)
		{
			int count = m_series.Points.Count;
			if (count == 0)
				return;
			if (m_series.Type == ChartSeriesType.Pie)
			{
				RectangleF pie = GetPieRect();
				using Pen white = new Pen(Color.White, 1.5f);
				for (int i = 0; i < count; i++)
				{
					GetSlice(i, out float start, out float sweep);
					using SolidBrush brush = new SolidBrush(m_series.Styles[i].Interior);
					g.FillPie(brush, pie, start, sweep);
					g.DrawPie(white, pie, start, sweep);
				}
				return;
			}
			PointF[] line = new PointF[count];
			for (int i = 0; i < count; i++)
				line[i] = GetSymbolPoint(m_series.StyledPoint(i));
			using Pen pen = new Pen(m_series.Color, 2.25f) { LineJoin = LineJoin.Round };
			switch (m_series.Type)
			{
				case ChartSeriesType.Line:
					if (count > 1)
						g.DrawLines(pen, line);
					break;
				case ChartSeriesType.Area:
					List<PointF> area = new List<PointF>(line);
					for (int i = count - 1; i >= 0; i--)
						area.Add(m_series.GetPoint(m_series.Points[i].X, m_series.BaseOf(i)));
					using (SolidBrush brush = new SolidBrush(m_series.Color))
						g.FillPolygon(brush, area.ToArray());
					break;
				case ChartSeriesType.Scatter:
					break;
				case ChartSeriesType.HiLo:
				case ChartSeriesType.Candle:
					// The last series draws each point's line from the lowest to the highest value of all series.
					if (m_series != m_chart.Series[m_chart.Series.Count - 1])
						break;
					using (Pen stock = new Pen(Color.FromArgb(255, 64, 64, 64), 1.5f))
						for (int i = 0; i < count; i++)
						{
							double low = double.MaxValue, high = double.MinValue;
							foreach (ChartSeries s in m_chart.Series)
								if (i < s.Points.Count)
								{
									low = Math.Min(low, s.Points[i].YValues[0]);
									high = Math.Max(high, s.Points[i].YValues[0]);
								}
							g.DrawLine(stock, m_series.GetPoint(i, low), m_series.GetPoint(i, high));
						}
					break;
				case ChartSeriesType.BoxAndWhisker:
					for (int i = 0; i < count; i++)
						DrawBox(g, m_series.StyledPoint(i), pen);
					break;
				default:
					DoubleRange slot = GetSideBySideInfo();
					for (int i = 0; i < count; i++)
					{
						ChartPoint p = m_series.Points[i];
						double bottom = m_series.BaseOf(i);
						PointF a = m_series.GetPoint(p.X + slot.Start, bottom), b = m_series.GetPoint(p.X + slot.End, bottom + p.YValues[0]);
						RectangleF bar = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
						using SolidBrush brush = new SolidBrush(m_series.Styles[i].Interior);
						g.FillRectangle(brush, bar);
					}
					break;
			}
		}

		// A box from the first to the third quartile with the median, whiskers to the last values inside 1.5 box heights, outliers as rings.
		private void DrawBox(Graphics g, ChartStyledPoint point, Pen pen)
		{
			double[] values = (double[])point.YValues.Clone();
			Array.Sort(values);
			Func<double, double> quartile = p => m_series.QuartileCalculation == Syncfusion.XlsIO.ExcelQuartileCalculation.InclusiveMedian ? GetInclusiveQuartileValue(values, values.Length, p) : GetExclusiveQuartileValue(values, values.Length, p);
			double q1 = quartile(0.25), q2 = quartile(0.5), q3 = quartile(0.75);
			List<double> outliers = new List<double>();
			GetMinMaxandOutlier(q1, q3, values, out double min, out double max, outliers);
			DoubleRange slot = GetSideBySideInfo();
			double left = point.X + slot.Start, right = point.X + slot.End, mid = point.X + slot.Median, cap = slot.Delta * 0.125;
			PointF a = m_series.GetPoint(left, q3), b = m_series.GetPoint(right, q1);
			using (SolidBrush brush = new SolidBrush(point.Style.Interior))
				g.FillRectangle(brush, RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y));
			using Pen thin = new Pen(Color.FromArgb(255, 64, 64, 64), 1);
			g.DrawLine(thin, m_series.GetPoint(left, q2), m_series.GetPoint(right, q2));
			g.DrawLine(thin, m_series.GetPoint(mid, q3), m_series.GetPoint(mid, max));
			g.DrawLine(thin, m_series.GetPoint(mid, q1), m_series.GetPoint(mid, min));
			g.DrawLine(thin, m_series.GetPoint(mid - cap, max), m_series.GetPoint(mid + cap, max));
			g.DrawLine(thin, m_series.GetPoint(mid - cap, min), m_series.GetPoint(mid + cap, min));
			foreach (double v in outliers)
			{
				PointF o = m_series.GetPoint(mid, v);
				g.DrawEllipse(thin, o.X - 2.5f, o.Y - 2.5f, 5, 5);
			}
		}

		/// <summary>
		/// Markers, labels and callouts of every point, clipped to the label area (the chart inside its frame).
		/// </summary>
		internal void RenderAdornments(Graphics g)
		{
			idxCount = 0;
			g.SetClip(m_series.PlotAreaRect);
			for (int i = 0; i < m_series.Points.Count; i++)
				RenderAdornment(g, m_series.StyledPoint(i));
			g.ResetClip();
		}
	}
}
