using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;

namespace Syncfusion.Chart
{
	/// <summary>
	/// The chart being drawn: its series, plot area, axes and the worksheet that formats label values.
	/// </summary>
	internal class ChartModel
	{
		public List<ChartSeries> Series { get; } = new List<ChartSeries>();
		public WorksheetImpl Worksheet { get; set; }
		public RectangleF PlotAreaRect { get; set; }
		// Where markers and labels may be drawn: the chart inside its frame, so a label beside the last point is not cut at the plot area.
		public RectangleF LabelAreaRect { get; set; }
		public ChartAxis PrimaryXAxis { get; } = new ChartAxis { ValueType = ChartValueType.Category };
		public ChartAxis PrimaryYAxis { get; } = new ChartAxis { Vertical = true, ValueType = ChartValueType.Double };
		public string Title { get; set; }
		public bool Stacked { get; set; }
	}

	/// <summary>
	/// Labels set on single data points of a workbook series, keyed by point index.
	/// </summary>
	internal class ChartLabelConverter
	{
		public Dictionary<int, ChartDataPointImpl> individualDataLabels = new Dictionary<int, ChartDataPointImpl>();
	}

	/// <summary>
	/// One series: its points with their styles and the renderer that draws it.
	/// </summary>
	internal class ChartSeries
	{
		public ChartSeries(ChartModel chart, string name, ChartSeriesType type)
		{
			Chart = chart;
			Name = name;
			Type = type;
			Index = chart.Series.Count;
			Renderer = new ChartSeriesRenderer(chart, this);
		}
		public ChartModel Chart { get; }
		public string Name { get; set; }
		public ChartSeriesType Type { get; set; }
		public int Index { get; set; }
		public ChartPointIndexer Points { get; } = new ChartPointIndexer();
		// The style of each point, in the order of Points.
		public List<ChartStyleInfo> Styles { get; } = new List<ChartStyleInfo>();
		// Bottom of each point's bar or area when series are stacked; null otherwise.
		public double[] StackBase { get; set; }
		public ChartSeriesRenderer Renderer { get; set; }
		// The clip of markers and labels (RenderAdornment); points are placed in the chart's plot area.
		public RectangleF PlotAreaRect => Chart.LabelAreaRect;
		public ChartAxis XAxis => Chart.PrimaryXAxis;
		public ChartAxis YAxis => Chart.PrimaryYAxis;
		public Color Color { get; set; } = Color.Gray;
		public bool ShowOuterPoints { get; set; } = true;
		public bool ShowInnerPoints { get; set; }
		public bool ShowMeanMarker { get; set; } = true;
		public ExcelQuartileCalculation QuartileCalculation { get; set; }
		public ChartLabelConverter LabelConverterObject { get; set; }

		public bool IsBarLike => Type == ChartSeriesType.Column || Type == ChartSeriesType.Bar || Type == ChartSeriesType.BoxAndWhisker || Type == ChartSeriesType.Candle;
		public double BaseOf(int index) => StackBase != null && index < StackBase.Length ? StackBase[index] : 0;

		public ChartStyledPoint StyledPoint(int index) => new ChartStyledPoint(Points[index], Styles[index], index);

		// Pixel position of an x (category position) and y value; bar series run their categories upwards.
		public PointF GetPoint(double x, double y)
		{
			RectangleF plot = Chart.PlotAreaRect;
			if (Type == ChartSeriesType.Bar)
			{
				ChartAxis cat = new ChartAxis { Range = XAxis.Range, Vertical = true };
				ChartAxis val = new ChartAxis { Range = YAxis.Range };
				return new PointF(val.ValueToPixel(y, plot), cat.ValueToPixel(x, plot));
			}
			return new PointF(XAxis.ValueToPixel(x, plot), YAxis.ValueToPixel(y, plot));
		}
	}

	/// <summary>
	/// What a render pass of one series needs: the chart, the series and the graphics, and value-to-pixel mapping.
	/// </summary>
	internal class ChartRenderArgs2D
	{
		public ChartRenderArgs2D(ChartModel chart, ChartSeries series)
		{
			Series = series;
		}
		public ChartSeries Series { get; }
		public ChartGDIGraph Graph { get; set; }
		public PointF GetPoint(double x, double y) => Series.GetPoint(x, y);
	}
}
