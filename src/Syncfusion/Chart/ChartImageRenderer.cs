/*
 * Draws a workbook chart into a PNG stream in two phases. Build turns each workbook series into a
 * model series with one style per point, and SetLabel gives each style its label text. Stack then
 * offsets stacked values and fixes the value-axis range and interval. Draw works on a Graphics
 * scaled by Scale: it lays out the frame, title, legend, ticks and category names, then lets every
 * series renderer paint its shapes before any labels. Build must finish before Draw, because Draw
 * reads the axis range, the styles and the label orientations that Build stored in the model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Chart;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;

namespace Syncfusion.ChartToImageConverter
{
	/// <summary>
	/// Turns a workbook chart into a PNG: builds the chart model from the workbook chart, lays out title, legend, axes and
	/// plot area, and lets each series renderer draw its shapes and then its markers and labels.
	/// </summary>
	internal static class ChartImageRenderer
	{
		// Pixels per chart unit in the image, for a sharp picture when the PDF scales it.
		private const float Scale = 2;
		/// <summary>
		/// Text colour for the title, ticks, category names and legend, and for auto-coloured
		/// labels that are not on a pie.
		/// </summary>
		private static readonly Color TextGray = Color.FromArgb(255, 89, 89, 89);
		/// <summary>
		/// Colour of the outer frame and of the gridlines.
		/// </summary>
		private static readonly Color LineGray = Color.FromArgb(255, 217, 217, 217);

		/// <summary>
		/// Draws the chart (a chart sheet or an embedded chart) into the stream as PNG; the size is the chart's size in
		/// pixels, or 960 x 660 when it has none.
		/// </summary>
		public static void Render(IChart chart, Stream stream)
		{
			// Takes a chart object or a chart shape that wraps one. Any other IChart gives no
			// image and leaves the stream untouched.
			ChartImpl impl = chart as ChartImpl ?? (chart as ChartShapeImpl)?.ChartObject;
			if (impl == null)
				return;
			// Each dimension under 40 falls back to its own default. For example, a 300 x 20 chart
			// renders at 300 x 660, which gives a bitmap of 600 x 1320 pixels after Scale.
			int width = chart.Width >= 40 ? (int)Math.Round(chart.Width) : 960, height = chart.Height >= 40 ? (int)Math.Round(chart.Height) : 660;
			ChartModel model = Build(impl);
			using Bitmap bitmap = new Bitmap((int)(width * Scale), (int)(height * Scale));
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				// The scale is set after Clear, so Draw works in chart units and every stroke and
				// glyph is doubled in the bitmap.
				g.ScaleTransform(Scale, Scale);
				Draw(g, model, impl, width, height);
			}
			bitmap.Save(stream, ImageFormat.Png);
		}

		/// <summary>
		/// Maps workbook chart types onto the few renderer types. Stacking and 100% are read from
		/// the type name in Build, not here. Any type not listed is drawn as a column.
		/// </summary>
		private static ChartSeriesType SeriesType(ExcelChartType type)
		{
			switch (type)
			{
				case ExcelChartType.Column_Clustered:
				case ExcelChartType.Column_Stacked:
				case ExcelChartType.Column_Stacked_100:
					return ChartSeriesType.Column;
				case ExcelChartType.Bar_Clustered:
				case ExcelChartType.Bar_Stacked:
				case ExcelChartType.Bar_Stacked_100:
					return ChartSeriesType.Bar;
				case ExcelChartType.Line:
				case ExcelChartType.Line_Stacked:
				case ExcelChartType.Line_Markers:
				case ExcelChartType.Scatter_Line:
				case ExcelChartType.Scatter_Line_Markers:
					return ChartSeriesType.Line;
				case ExcelChartType.Area:
				case ExcelChartType.Area_Stacked:
					return ChartSeriesType.Area;
				case ExcelChartType.Pie:
				case ExcelChartType.Pie_Exploded:
				case ExcelChartType.Doughnut:
					return ChartSeriesType.Pie;
				case ExcelChartType.Scatter_Markers:
				case ExcelChartType.Bubble:
					return ChartSeriesType.Scatter;
				default:
					return ChartSeriesType.Column;
			}
		}

		// Automatic markers take the series index through diamond, square, triangle, x, star, circle, plus.
		private static ChartSymbolShape Symbol(ExcelChartMarkerType marker, int index)
		{
			// Explicit marker types map one to one. A marker type not listed here gives a
			// horizontal line.
			switch (marker)
			{
				case ExcelChartMarkerType.None: return ChartSymbolShape.None;
				case ExcelChartMarkerType.Square: return ChartSymbolShape.Square;
				case ExcelChartMarkerType.Diamond: return ChartSymbolShape.Diamond;
				case ExcelChartMarkerType.Triangle: return ChartSymbolShape.Triangle;
				case ExcelChartMarkerType.X: return ChartSymbolShape.Cross;
				case ExcelChartMarkerType.Star: return ChartSymbolShape.Star;
				case ExcelChartMarkerType.Circle: return ChartSymbolShape.Circle;
				case ExcelChartMarkerType.PlusSign: return ChartSymbolShape.Plus;
				case ExcelChartMarkerType.Automatic:
					ChartSymbolShape[] cycle = { ChartSymbolShape.Diamond, ChartSymbolShape.Square, ChartSymbolShape.Triangle, ChartSymbolShape.Cross, ChartSymbolShape.Star, ChartSymbolShape.Circle, ChartSymbolShape.Plus };
					// The modulo keeps any non-negative index inside the cycle. For example,
					// series index 9 gives 9 % 7 = 2, which is a triangle.
					return cycle[index % cycle.Length];
				default: return ChartSymbolShape.HorizLine;
			}
		}

		/// <summary>
		/// Series are added in workbook order, and for each point a ChartPoint and a ChartStyleInfo
		/// are added in step. This keeps Styles[i] paired with Points[i], which Draw relies on for
		/// pie legend swatches and for last-point labels.
		/// </summary>
		private static ChartModel Build(ChartImpl chart)
		{
			WorkbookImpl book = chart.InnerWorkbookImpl;
			// Label values are formatted in a worksheet of the workbook that is not in its sheet list, so no cell of the
			// workbook is overwritten.
			ChartModel model = new ChartModel { Worksheet = new WorksheetImpl(book.Application, book, "ChartLabelFormat") };
			// Without a title the model title is null, and Draw then skips the title block.
			model.Title = chart.HasTitle ? chart.ChartTitle : null;
			bool percent = false;
			foreach (IChartSerie item in chart.Series)
			{
				ChartSerieImpl serie = (ChartSerieImpl)item;
				ExcelChartType excelType = serie.SerieType;
				ChartSeriesType type = SeriesType(excelType);
				// A pie is kept only as the first series. A pie met later ends the loop, so that
				// series and every series after it are left out.
				if (type == ChartSeriesType.Pie && model.Series.Count > 0)
					break;
				string typeName = excelType.ToString();
				// Both flags only ever turn on. One stacked series makes the whole model stacked,
				// and Column_Stacked_100 sets both flags.
				model.Stacked |= typeName.Contains("Stacked");
				percent |= typeName.EndsWith("_100");
				ChartSeries series = new ChartSeries(model, serie.Name, type) { Color = serie.GetColor() };
				model.Series.Add(series);
				series.LabelConverterObject = new ChartLabelConverter();
				// Points that carry their own settings are indexed by point index, so their labels
				// override the series defaults below.
				foreach (ChartDataPointImpl p in serie.DataPointsImpl)
					series.LabelConverterObject.individualDataLabels[p.Index] = p;
				ChartDataLabelsImpl defaults = serie.DataPointsImpl.Default.DataLabelsImpl;
				double[] values = serie.GetValues();
				string[] categories = serie.GetCategories();
				// The first value cell's number format serves every point of a source-linked
				// label. When there are no value cells, General is used.
				string sourceFormat = serie.Values != null && serie.Values.Cells.Length > 0 ? serie.Values.Cells[0].NumberFormat : "General";
				double total = 0;
				// Sum of absolute values, used for percentage labels. For example, values 3 and -1
				// give a total of 4, so the first label shows 75%.
				foreach (double v in values)
					total += Math.Abs(v);
				series.Points.isCategory = true;
				for (int i = 0; i < values.Length; i++)
				{
					ChartPoint point = new ChartPoint(i, values[i]) { Category = i < categories.Length ? categories[i] : null };
					series.Points.Add(point);
					ChartStyleInfo style = new ChartStyleInfo { Interior = series.Color };
					if (type == ChartSeriesType.Pie)
						style.Interior = WorkbookImpl.ApplyTint(book.GetThemeColor(4 + i % 6), -0.25 * (i / 6 % 3));
					else if (serie.HasMarker && (type == ChartSeriesType.Line || type == ChartSeriesType.Scatter))
					{
						style.Symbol.Shape = Symbol(serie.MarkerStyle, serie.Index);
						style.Symbol.Color = style.Symbol.BorderColor = series.Color;
					}
					// A scatter point always gets a marker. If the shape is still None, the
					// automatic cycle picks one by series index.
					if (type == ChartSeriesType.Scatter && style.Symbol.Shape == ChartSymbolShape.None)
					{
						style.Symbol.Shape = Symbol(ExcelChartMarkerType.Automatic, serie.Index);
						style.Symbol.Color = style.Symbol.BorderColor = series.Color;
					}
					// The label setting always holds the series defaults, and a missing delimiter
					// becomes a comma. The label text itself may come from a point's own settings
					// on the next line.
					style.DataLabelSetting = new ChartDataLabelSetting { IsValue = defaults.IsValue, IsPercentage = defaults.IsPercentage, IsSourceLinked = defaults.IsSourceLinked, NumberFormat = defaults.NumberFormat, Seperator = defaults.Delimiter ?? "," };
					ChartDataLabelsImpl labels = series.LabelConverterObject.individualDataLabels.TryGetValue(i, out ChartDataPointImpl own) ? own.DataLabelsImpl : defaults;
					series.Styles.Add(style);
					// SetLabel runs after the style is added, so the styled point it gets sees
					// this style.
					SetLabel(series, series.StyledPoint(i), labels, sourceFormat, total);
				}
			}
			Stack(model, percent);
			return model;
		}

		// Label text from the workbook label settings: series name, category, value, percentage, joined by the delimiter.
		private static void SetLabel(ChartSeries series, ChartStyledPoint point, ChartDataLabelsImpl labels, string sourceFormat, double total)
		{
			// A deleted label, or one that shows none of the four parts, sets nothing, so the
			// point keeps no text.
			if (labels.IsDelete || !(labels.IsValue || labels.IsCategoryName || labels.IsSeriesName || labels.IsPercentage))
				return;
			ChartStyleInfo style = point.Style;
			// Parts are joined with the delimiter plus a space. For example, series "S", category
			// "Q1" and value 5 with the default delimiter give "S, Q1, 5".
			string delimiter = (labels.Delimiter ?? ",") + " ";
			List<string> parts = new List<string>();
			double value = point.YValues[0];
			// A source-linked label whose format is missing or General uses the value cells'
			// format. Every other label uses its own format.
			string format = labels.IsSourceLinked && (labels.NumberFormat == null || labels.NumberFormat.ToLower() == "general") ? sourceFormat : labels.NumberFormat;
			if (labels.IsSeriesName)
				parts.Add(series.Name);
			if (labels.IsCategoryName && point.Category != null)
				parts.Add(point.Category);
			if (labels.IsValue)
				parts.Add(series.Renderer.FormatValue(value, format));
			// The percentage is the absolute value over the series total. A zero total adds no
			// percentage part instead of dividing by zero.
			if (labels.IsPercentage && total > 0)
				parts.Add(series.Renderer.FormatValue(Math.Abs(value) / total, "0%"));
			style.Text = string.Join(delimiter, parts);
			// An empty join leaves DisplayText false. This happens, for example, when a label
			// shows only the category name and the point has none.
			style.DisplayText = style.Text.Length > 0;
			FontImpl font = labels.Font;
			style.Font = new ChartFontInfo { Facename = font.FontName, Size = (float)font.Size, Bold = font.Bold, Italic = font.Italic, Underline = font.Underline != ExcelUnderline.None, Strikeout = font.Strikethrough };
			// An automatic font colour becomes white on pie slices and gray elsewhere.
			style.TextColor = font.IsAutoColor ? (series.Type == ChartSeriesType.Pie ? Color.White : TextGray) : Color.FromArgb(255, font.RGBColor.R, font.RGBColor.G, font.RGBColor.B);
			Color fill = labels.FrameFormat.Interior.ForegroundColor;
			// An opaque black foreground counts as no fill. Any other colour draws a box behind
			// the text in that colour, at full alpha.
			if (fill != Color.FromArgb(255, 0, 0, 0))
			{
				style.DrawTextShape = true;
				style.TextShape.Color = Color.FromArgb(255, fill.R, fill.G, fill.B);
			}
			ChartBorderImpl border = labels.FrameFormat.Border;
			// An explicit border colour also turns on the box and outlines it, even when there is
			// no fill.
			if (!border.IsAutoLineColor)
			{
				style.DrawTextShape = true;
				style.TextShape.BorderColor = border.LineColor;
			}
			// Passes the workbook label position to the renderer. Draw later reads a Right
			// orientation from the style to narrow the plot.
			series.Renderer.SetDataLabelTextOrientation(point, labels.Position);
		}

		// Stacked series start where the earlier ones end (positives and negatives apart); 100% stacks plot shares of the
		// category total. Then the value axis gets a rounded range that holds every bar and 0.
		private static void Stack(ChartModel model, bool percent)
		{
			// Length of the longest series, which sets the number of categories and of x slots.
			int count = 0;
			foreach (ChartSeries s in model.Series)
				count = Math.Max(count, s.Points.Count);
			if (model.Stacked)
			{
				double[] up = new double[count], down = new double[count], totals = new double[count];
				foreach (ChartSeries s in model.Series)
					for (int i = 0; i < s.Points.Count; i++)
						totals[i] += Math.Abs(s.Points[i].YValues[0]);
				foreach (ChartSeries s in model.Series)
				{
					s.StackBase = new double[s.Points.Count];
					for (int i = 0; i < s.Points.Count; i++)
					{
						double v = s.Points[i].YValues[0];
						if (percent)
							s.Points[i].YValues = new[] { v = totals[i] > 0 ? v / totals[i] * 100 : 0 };
						// Positives stack on the running positive sum and negatives on the running
						// negative sum. For example, values 3, -2 and 4 in one category get bases
						// 0, 0 and 3.
						s.StackBase[i] = v >= 0 ? up[i] : down[i];
						if (v >= 0)
							up[i] += v;
						else
							down[i] += v;
					}
				}
			}
			// Both ends start at 0, so the value range always contains zero.
			double min = 0, max = 0;
			foreach (ChartSeries s in model.Series)
				for (int i = 0; i < s.Points.Count; i++)
					foreach (double v in s.Points[i].YValues)
					{
						// Each value is measured at BaseOf(i) plus itself, so the ends cover the
						// tops of stacked segments.
						min = Math.Min(min, s.BaseOf(i) + v);
						max = Math.Max(max, s.BaseOf(i) + v);
					}
			// A flat range, such as all values zero, becomes 0 to 1 so the step below stays
			// finite.
			if (max == min)
				max = min + 1;
			// The step is the smallest of 1, 2, 5 or 10 times a power of ten that reaches a sixth
			// of the span. A span of 0 to 37 gives raw 6.17, magnitude 1 and step 10. A span of 0
			// to 11 gives raw 1.83 and step 2.
			double raw = (max - min) / 6, magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw))), step = magnitude;
			foreach (double f in new double[] { 1, 2, 5, 10 })
				if ((step = f * magnitude) >= raw)
					break;
			// Both ends snap outward to multiples of the step, so 0 to 37 becomes 0 to 40. A
			// maximum of exactly 40 also gives 40, and the 5% rule below then adds one step,
			// making it 50.
			double low = Math.Floor(min / step) * step, high = Math.Ceiling(max / step) * step;
			// Room above the highest bar for its label: one more step when the top is within 5% of the span.
			if (high - max < (max - min) * 0.05 && max > 0)
				high += step;
			// For 100% stacks the axis is clamped to plus or minus 100, with step 10, whatever the
			// rounding gave.
			if (percent && model.Stacked)
			{
				low = Math.Max(low, -100);
				high = Math.Min(high, 100);
				step = 10;
			}
			model.PrimaryYAxis.Range = new DoubleRange(low, high);
			model.PrimaryYAxis.Interval = step;
			// The percent sign is a quoted literal, because the stacked values are already
			// multiplied by 100.
			model.PrimaryYAxis.NumberFormat = percent && model.Stacked ? "0\"%\"" : "General";
			// Categories sit at whole x values with half a slot on each side. For example, 4
			// points give -0.5 to 3.5, and no points still gives one slot.
			model.PrimaryXAxis.Range = new DoubleRange(-0.5, Math.Max(count, 1) - 0.5);
		}

		/// <summary>
		/// Layout works from both ends. top moves down past the title, bottom moves up past the
		/// legend and the category row, and the plot takes what remains. All series shapes are
		/// drawn before any labels, so no later series covers an earlier label.
		/// </summary>
		private static void Draw(Graphics g, ChartModel model, ChartImpl chart, float width, float height)
		{
			using (Pen frame = new Pen(LineGray, 1))
				g.DrawRectangle(frame, 0.5f, 0.5f, width - 1, height - 1);
			// Set before any renderer runs.
			model.LabelAreaRect = new RectangleF(1, 1, width - 2, height - 2);
			using SolidBrush textBrush = new SolidBrush(TextGray);
			float top = 10, bottom = height - 10;
			if (!string.IsNullOrEmpty(model.Title))
			{
				FontImpl f = chart.ChartTitleFont;
				using Font titleFont = new Font(f.FontName, (float)f.Size, f.Bold ? FontStyle.Bold : FontStyle.Regular);
				SizeF size = g.MeasureString(model.Title, titleFont);
				using SolidBrush brush = new SolidBrush(f.IsAutoColor ? TextGray : f.RGBColor);
				g.DrawString(model.Title, titleFont, brush, (width - size.Width) / 2, top);
				// Leaves 6 units between the title and what follows.
				top += size.Height + 6;
			}
			// Without series, only the frame and the title are drawn.
			if (model.Series.Count == 0)
				return;
			using Font font = new Font("Calibri", 9);
			// Height of one line in the 9-point font that is shared by the legend, ticks and
			// category names.
			float lineHeight = g.MeasureString("0", font).Height;
			if (chart.HasLegend)
			{
				// One row of entries at the bottom: a colour swatch and the series name (the category names for a pie).
				ChartSeries first = model.Series[0];
				bool pie = first.Type == ChartSeriesType.Pie;
				List<(string, Color)> entries = new List<(string, Color)>();
				if (pie)
					for (int i = 0; i < first.Points.Count; i++)
						entries.Add((first.Points[i].Category, first.Styles[i].Interior));
				else
					foreach (ChartSeries s in model.Series)
						entries.Add((s.Name, s.Color));
				float total = 0;
				foreach ((string name, Color c) in entries)
					total += 12 + g.MeasureString(name, font).Width + 14;
				float x = Math.Max(10, (width - total) / 2), y = bottom - lineHeight;
				foreach ((string name, Color c) in entries)
				{
					using (SolidBrush swatch = new SolidBrush(c))
						g.FillRectangle(swatch, x, y + lineHeight / 2 - 4, 8, 8);
					g.DrawString(name, font, textBrush, x + 12, y);
					x += 12 + g.MeasureString(name, font).Width + 14;
				}
				// The plot ends 8 units above the legend row.
				bottom = y - 8;
			}
			ChartSeries main = model.Series[0];
			if (main.Type == ChartSeriesType.Pie)
			{
				// A pie has no axes and takes the whole remaining area, inside fixed margins.
				model.PlotAreaRect = RectangleF.FromLTRB(20, top + 6, width - 20, bottom - 6);
				main.Renderer.RenderSeries(g);
				main.Renderer.RenderAdornments(g);
				return;
			}
			bool bar = main.Type == ChartSeriesType.Bar;
			ChartAxis valueAxis = model.PrimaryYAxis;
			List<(double, string)> ticks = new List<(double, string)>();
			float valueWidth = 0;
			// The end gets a thousandth of an interval of slack. This stops accumulated floating
			// error from dropping the last tick.
			for (double v = valueAxis.Range.Start; v <= valueAxis.Range.End + valueAxis.Interval / 1000; v += valueAxis.Interval)
			{
				// Rounding to 10 decimals strips the error left by repeated addition, so a tick
				// such as 0.30000000000000004 is formatted as 0.3.
				string text = main.Renderer.FormatValue(Math.Round(v, 10), valueAxis.NumberFormat);
				ticks.Add((v, text));
				valueWidth = Math.Max(valueWidth, g.MeasureString(text, font).Width);
			}
			// With Stack's x range of -0.5 to count - 0.5, this gives the number of category
			// slots.
			int count = (int)Math.Round(model.PrimaryXAxis.Range.Delta);
			string[] categories = new string[count];
			float categoryWidth = 0;
			for (int i = 0; i < count; i++)
			{
				foreach (ChartSeries s in model.Series)
					if (i < s.Points.Count && categories[i] == null)
						categories[i] = s.Points[i].Category ?? (i + 1).ToString();
				categoryWidth = Math.Max(categoryWidth, g.MeasureString(categories[i], font).Width);
			}
			// Bars swap the axes, so the left margin fits the widest category name for bars and
			// the widest tick label otherwise.
			float left = 10 + (bar ? categoryWidth : valueWidth) + 6, right = width - 16;
			// A label right of the last point of a line (or scatter) series must end inside the chart: the plot narrows.
			foreach (ChartSeries s in model.Series)
			{
				ChartStyleInfo style = s.Points.Count > 0 && !s.IsBarLike ? s.Styles[s.Points.Count - 1] : null;
				if (style == null || !style.DisplayText || style.TextOrientation != ChartTextOrientation.Right)
					continue;
				using Font labelFont = style.Font.GdipFont;
				// Room needed right of the last point: the label width, a 4-unit gap, and half the
				// marker width when there is a marker.
				float need = g.MeasureString(style.Text, labelFont).Width + 4 + (style.Symbol.Shape != ChartSymbolShape.None ? style.Symbol.Size.Width / 2 : 0);
				// At most half the plot width is given up.
				right = Math.Max(Math.Min(right, left + (width - 4 - need - left) * count / (count - 0.5f)), (left + width - 16) / 2);
			}
			// Reserves one text row under the plot, for category names, or for value ticks on
			// bars.
			bottom -= lineHeight + 4;
			// The top is lowered by half a line plus 4, so the label of the highest tick, centred
			// on its gridline, stays inside the chart.
			RectangleF plot = RectangleF.FromLTRB(left, top + lineHeight / 2 + 4, right, bottom);
			model.PlotAreaRect = plot;
			using (Pen grid = new Pen(LineGray, 1))
			{
				foreach ((double v, string text) in ticks)
				{
					// Bars read the tick's X and draw vertical gridlines. Every other type reads
					// its Y and draws horizontal ones.
					PointF p = main.GetPoint(model.PrimaryXAxis.Range.Start, v);
					SizeF size = g.MeasureString(text, font);
					if (bar)
					{
						g.DrawLine(grid, p.X, plot.Top, p.X, plot.Bottom);
						g.DrawString(text, font, textBrush, p.X - size.Width / 2, plot.Bottom + 3);
					}
					else
					{
						g.DrawLine(grid, plot.Left, p.Y, plot.Right, p.Y);
						g.DrawString(text, font, textBrush, plot.Left - 5 - size.Width, p.Y - size.Height / 2);
					}
				}
				// The baseline sits at zero, clamped into the axis range. For example, a range of
				// 20 to 80 puts it at 20.
				double zero = Math.Min(Math.Max(0, valueAxis.Range.Start), valueAxis.Range.End);
				using Pen axis = new Pen(Color.FromArgb(255, 191, 191, 191), 1);
				g.DrawLine(axis, main.GetPoint(model.PrimaryXAxis.Range.Start, zero), main.GetPoint(model.PrimaryXAxis.Range.End, zero));
			}
			// Category names under (beside, for bars) their slot; when they are wider than a slot only every n-th is shown.
			float slot = count > 0 ? (bar ? plot.Height : plot.Width) / count : 1;
			// Shows every n-th name when names do not fit their slot. For example, names 70 wide
			// over 30-unit slots give ceil(76 / 30) = 3, so every third name is drawn. For bars
			// the row height is compared instead.
			int every = bar ? Math.Max(1, (int)Math.Ceiling((lineHeight + 2) / slot)) : Math.Max(1, (int)Math.Ceiling((categoryWidth + 6) / slot));
			for (int i = 0; i < count; i += every)
			{
				PointF p = main.GetPoint(i, valueAxis.Range.Start);
				SizeF size = g.MeasureString(categories[i], font);
				if (bar)
					g.DrawString(categories[i], font, textBrush, plot.Left - 5 - size.Width, p.Y - size.Height / 2);
				else
					g.DrawString(categories[i], font, textBrush, p.X - size.Width / 2, plot.Bottom + 3);
			}
			// Every series' shapes are drawn before any series' labels.
			foreach (ChartSeries s in model.Series)
				s.Renderer.RenderSeries(g);
			foreach (ChartSeries s in model.Series)
				s.Renderer.RenderAdornments(g);
		}
	}
}
