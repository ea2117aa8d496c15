// Stand-in for the spreadsheet model's charts (Syncfusion.XlsIO IChart, Syncfusion.XlsIO.Implementation.Charts): chart sheets and embedded charts
// with their type, title, series (values and categories read from ranges), data labels and markers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Interfaces;

namespace Syncfusion.XlsIO
{
	// Draws a chart into an image stream (PNG). The model calls it from SaveAsImage when one is attached to the application.
	public partial interface IChartToImageConverter
	{
		void SaveAsImage(IChart chart, System.IO.Stream imageAsStream);
	}

	public partial interface IChart : IParentApplication
	{
		string Name { get; set; }
		ExcelChartType ChartType { get; set; }
		// Fills the series from a block of cells: first row/column are series names or categories when they hold text.
		IRange DataRange { get; set; }
		IChartSeries Series { get; }
		string ChartTitle { get; set; }
		double Width { get; set; }
		double Height { get; set; }
		IChartPageSetup PageSetup { get; }
		IWorkbook InnerWorkbook { get; }
		void SaveAsImage(Stream imageAsStream);
	}

	public partial interface IChartShape : IChart, IShape
	{
	}

	public partial interface IChartPageSetup : IPageSetupBase
	{
	}

	public partial interface IChartSeries : IEnumerable<IChartSerie>
	{
		IChartSerie this[int index] { get; }
	}

	public partial interface IChartSerie
	{
		IChartDataPoints DataPoints { get; }
	}

	public partial interface IChartDataPoints : IEnumerable<IChartDataPoint>
	{
		IChartDataPoint DefaultDataPoint { get; }
	}

	public partial interface IChartDataPoint
	{
		IChartDataLabels DataLabels { get; }
	}

	public partial interface IChartDataLabels
	{
		bool IsValue { get; set; }
		bool IsCategoryName { get; set; }
		bool IsSeriesName { get; set; }
		string NumberFormat { get; set; }
	}

	public partial interface IChartShapes : IEnumerable<IChartShape>
	{
		int Count { get; }
		IChartShape Add();
	}

	public partial interface ICharts : IEnumerable<IChart>
	{
		int Count { get; }
		IChart this[int index] { get; }
		IChart Add();
		IChart Add(string name);
	}
}

namespace Syncfusion.XlsIO.Implementation.Charts
{
	public partial class ChartBorderImpl
	{
		public bool IsAutoLineColor { get; set; } = true;
		public Color LineColor { get; set; } = Color.FromArgb(255, 0, 0, 0);
		// Line transparency 0..1.
		public double Transparency { get; set; }
		// Line width in EMU as text, null for the default width.
		public string LineWeightString { get; set; }
	}

	public partial class ChartInteriorImpl
	{
		public Color ForegroundColor { get; set; } = Color.FromArgb(255, 0, 0, 0);
	}

	public partial class ChartFrameFormatImpl
	{
		public ChartInteriorImpl Interior { get; } = new ChartInteriorImpl();
		public ChartBorderImpl Border { get; } = new ChartBorderImpl();
	}

	// What a data label shows. Settings of the default data point apply to every point without its own.
	public partial class ChartDataLabelsImpl : IChartDataLabels
	{
		readonly ChartDataPointImpl m_point;
		FontImpl m_font;
		public ChartDataLabelsImpl(ChartDataPointImpl point)
		{
			m_point = point;
		}
		ChartDataLabelsImpl Base => m_point.IsDefault ? null : m_point.Serie.DataPointsImpl.Default.DataLabelsImpl;
		bool? m_value, m_category, m_series, m_percent;
		public bool IsValue { get => m_value ?? Base?.IsValue ?? false; set => m_value = value; }
		public bool IsCategoryName { get => m_category ?? Base?.IsCategoryName ?? false; set => m_category = value; }
		public bool IsSeriesName { get => m_series ?? Base?.IsSeriesName ?? false; set => m_series = value; }
		public bool IsPercentage { get => m_percent ?? Base?.IsPercentage ?? false; set => m_percent = value; }
		public bool IsDelete { get; set; }
		string m_format, m_delimiter;
		ExcelDataLabelPosition? m_position;
		public string NumberFormat { get => m_format ?? Base?.NumberFormat ?? "General"; set => m_format = value; }
		public string Delimiter { get => m_delimiter ?? Base?.Delimiter; set => m_delimiter = value; }
		public ExcelDataLabelPosition Position { get => m_position ?? Base?.Position ?? ExcelDataLabelPosition.Automatic; set => m_position = value; }
		public bool IsSourceLinked { get; set; } = true;
		public ChartFrameFormatImpl FrameFormat { get; } = new ChartFrameFormatImpl();
		public FontImpl Font => m_font ??= Base?.Font ?? new FontImpl(m_point.Serie.Chart.Application, m_point.Serie.Chart) { Size = 9 };
	}

	public partial class ChartDataPointImpl : IChartDataPoint
	{
		public ChartDataPointImpl(ChartSerieImpl serie, int index)
		{
			Serie = serie;
			Index = index;
			DataLabelsImpl = new ChartDataLabelsImpl(this);
		}
		public ChartSerieImpl Serie { get; }
		// -1 for the default data point.
		public int Index { get; }
		public bool IsDefault => Index < 0;
		public ChartDataLabelsImpl DataLabelsImpl { get; }
		public IChartDataLabels DataLabels => DataLabelsImpl;
	}

	public partial class ChartDataPointsCollection : IChartDataPoints
	{
		readonly SortedDictionary<int, ChartDataPointImpl> m_points = new SortedDictionary<int, ChartDataPointImpl>();
		public ChartDataPointsCollection(ChartSerieImpl serie)
		{
			Default = new ChartDataPointImpl(serie, -1);
		}
		public ChartDataPointImpl Default { get; }
		public IChartDataPoint DefaultDataPoint => Default;
		public IEnumerator<IChartDataPoint> GetEnumerator()
		{
			foreach (ChartDataPointImpl p in m_points.Values)
				yield return p;
		}
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class ChartSerieImpl : IChartSerie
	{
		string m_name;
		ExcelChartMarkerType? m_marker;
		public ChartSerieImpl(ChartImpl chart, int index)
		{
			Chart = chart;
			Index = index;
			DataPointsImpl = new ChartDataPointsCollection(this);
		}
		public ChartImpl Chart { get; }
		public int Index { get; internal set; }
		public string Name
		{
			get => m_name ?? (NameRange != null ? NameRange.DisplayText : "Series" + (Index + 1));
			set => m_name = value;
		}
		public IRange NameRange { get; set; }
		public IRange Values { get; set; }
		public IRange CategoryLabels { get; set; }
		public object[] EnteredDirectlyValues { get; set; }
		public object[] EnteredDirectlyCategoryLabels { get; set; }
		ExcelChartType? m_type;
		public ExcelChartType SerieType
		{
			get => m_type ?? Chart.ChartType;
			set => m_type = value;
		}
		public ChartDataPointsCollection DataPointsImpl { get; }
		public IChartDataPoints DataPoints => DataPointsImpl;
		public ExcelChartMarkerType MarkerStyle
		{
			get => m_marker ?? (SerieType == ExcelChartType.Line_Markers || SerieType == ExcelChartType.Scatter_Markers || SerieType == ExcelChartType.Scatter_Line_Markers || SerieType == ExcelChartType.Radar_Markers ? ExcelChartMarkerType.Automatic : ExcelChartMarkerType.None);
			set => m_marker = value;
		}
		public bool HasMarker => MarkerStyle != ExcelChartMarkerType.None;
		public Color Color { get; set; } = Color.Empty;
		public Color GetColor()
		{
			if (!Color.IsEmpty)
				return Color;
			Color accent = Chart.InnerWorkbookImpl != null ? Chart.InnerWorkbookImpl.GetThemeColor(4 + Index % 6) : Color.FromArgb(255, 68, 114, 196);
			// Series beyond the six accents use darker shades of them.
			return WorkbookImpl.ApplyTint(accent, -0.25 * (Index / 6 % 3));
		}

		static IRange[] Cells(IRange range) => range != null ? range.Cells : new IRange[0];
		// Point values: numbers of the value cells (a formula cell counts with its stored value; text and blanks give 0).
		public double[] GetValues()
		{
			List<double> list = new List<double>();
			if (EnteredDirectlyValues != null)
				foreach (object o in EnteredDirectlyValues)
					list.Add(o is IConvertible ? Convert.ToDouble(o, System.Globalization.CultureInfo.InvariantCulture) : 0);
			else
				foreach (IRange cell in Cells(Values))
				{
					double d;
					list.Add(cell.HasNumber ? cell.Number : cell.HasFormulaNumberValue ? cell.FormulaNumberValue
						: double.TryParse(cell.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0);
				}
			return list.ToArray();
		}
		// Category texts as displayed; 1, 2, 3 ... when there are no category cells.
		public string[] GetCategories()
		{
			List<string> list = new List<string>();
			if (EnteredDirectlyCategoryLabels != null)
				foreach (object o in EnteredDirectlyCategoryLabels)
					list.Add(Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture));
			else
				foreach (IRange cell in Cells(CategoryLabels))
					list.Add(cell.DisplayText);
			if (list.Count == 0)
				for (int i = 0, n = GetValues().Length; i < n; i++)
					list.Add((i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
			return list.ToArray();
		}
	}

	public partial class ChartSeriesCollection : IChartSeries
	{
		readonly ChartImpl m_chart;
		internal readonly List<ChartSerieImpl> m_list = new List<ChartSerieImpl>();
		public ChartSeriesCollection(ChartImpl chart)
		{
			m_chart = chart;
		}
		public int Count => m_list.Count;
		public IChartSerie this[int index] => m_list[index];
		public IChartSerie Add() => Add(null);
		public IChartSerie Add(string name)
		{
			ChartSerieImpl serie = new ChartSerieImpl(m_chart, m_list.Count);
			if (name != null)
				serie.Name = name;
			m_list.Add(serie);
			return serie;
		}
		public void Clear() => m_list.Clear();
		public IEnumerator<IChartSerie> GetEnumerator() => m_list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => m_list.GetEnumerator();
	}

	// A chart: the content of a chart sheet, or of a chart shape on a worksheet (then Parent is the ChartShapeImpl).
	public partial class ChartImpl : WorksheetBaseImpl, IChart
	{
		IRange m_dataRange;
		bool m_seriesInRows;
		string m_title;
		ChartPageSetupImpl m_pageSetup;

		public ChartImpl(IApplication application, object parent, WorkbookImpl book, string name) : base(application, parent)
		{
			InnerWorkbookImpl = book;
			Name = name;
			SeriesImpl = new ChartSeriesCollection(this);
		}
		public WorkbookImpl InnerWorkbookImpl { get; }
		public IWorkbook InnerWorkbook => InnerWorkbookImpl;
		// An embedded chart goes by its shape's name.
		public new string Name { get => base.Name ?? (Parent as ShapeImpl)?.Name; set => base.Name = value; }
		// The parent of an embedded chart is its shape, so the workbook is kept here.
		public new WorkbookImpl Workbook => InnerWorkbookImpl;
		public ExcelChartType ChartType { get; set; } = ExcelChartType.Column_Clustered;
		public ChartSeriesCollection SeriesImpl { get; }
		public IChartSeries Series => SeriesImpl;
		public bool HasLegend { get; set; } = true;
		public bool HasTitle { get; set; }
		public string ChartTitle
		{
			get => m_title ?? (HasTitle && SeriesImpl.Count == 1 ? SeriesImpl.m_list[0].Name : null);
			set
			{
				m_title = value;
				HasTitle = !string.IsNullOrEmpty(value);
			}
		}
		public FontImpl ChartTitleFont => m_titleFont ??= new FontImpl(Application, this) { Size = 14 };
		FontImpl m_titleFont;
		public double Width { get; set; }
		public double Height { get; set; }
		public ChartPageSetupImpl ChartPageSetup => m_pageSetup ??= new ChartPageSetupImpl(Application, this);
		public IChartPageSetup PageSetup => ChartPageSetup;
		public PageSetupBaseImpl PageSetupBase => ChartPageSetup;

		public IRange DataRange
		{
			get => m_dataRange;
			set
			{
				m_dataRange = value;
				BuildSeries();
			}
		}

		static bool IsText(IRange cell) => cell.HasString || (cell.HasFormula && !cell.HasFormulaNumberValue && !string.IsNullOrEmpty(cell.FormulaStringValue));

		// One series per column (or row). The first column (row) holds categories when its cells below the corner hold text;
		// the first row (column) holds series names when it holds text.
		void BuildSeries()
		{
			SeriesImpl.Clear();
			IRange r = m_dataRange;
			if (r == null)
				return;
			IWorksheet sheet = r.Worksheet;
			bool rows = m_seriesInRows;
			int firstSeries = rows ? r.Row : r.Column, lastSeries = rows ? r.LastRow : r.LastColumn;
			int firstPoint = rows ? r.Column : r.Row, lastPoint = rows ? r.LastColumn : r.LastRow;
			Func<int, int, IRange> cell = (serie, point) => rows ? sheet.Range[serie, point] : sheet.Range[point, serie];
			bool categoryLine = false, nameLine = false;
			for (int p = firstPoint + 1; p <= lastPoint && !categoryLine && lastSeries > firstSeries; p++)
				categoryLine = IsText(cell(firstSeries, p));
			for (int s = categoryLine ? firstSeries + 1 : firstSeries; s <= lastSeries && !nameLine && lastPoint > firstPoint; s++)
				nameLine = IsText(cell(s, firstPoint));
			int valueStart = nameLine ? firstPoint + 1 : firstPoint;
			for (int s = categoryLine ? firstSeries + 1 : firstSeries; s <= lastSeries; s++)
			{
				ChartSerieImpl serie = (ChartSerieImpl)SeriesImpl.Add();
				serie.Values = rows ? sheet.Range[s, valueStart, s, lastPoint] : sheet.Range[valueStart, s, lastPoint, s];
				if (nameLine)
					serie.NameRange = cell(s, firstPoint);
				if (categoryLine)
					serie.CategoryLabels = rows ? sheet.Range[firstSeries, valueStart, firstSeries, lastPoint] : sheet.Range[valueStart, firstSeries, lastPoint, firstSeries];
			}
		}

		// Hands the chart to the attached renderer; writes nothing when there is none.
		public void SaveAsImage(Stream imageAsStream)
		{
			IChartToImageConverter renderer = InnerWorkbookImpl?.AppImplementation.XlsIORenderer;
			if (renderer != null)
				renderer.SaveAsImage(Parent as IChart ?? this, imageAsStream);
		}
	}

	public partial class ChartPageSetupImpl : PageSetupBaseImpl, IChartPageSetup
	{
		public ChartPageSetupImpl(IApplication application, object parent) : base(application, parent)
		{
			Orientation = ExcelPageOrientation.Landscape;
		}
	}

	// Chart sheets of a workbook, in the order they were added.
	public partial class ChartsCollection : ICharts
	{
		readonly WorkbookImpl m_book;
		internal readonly List<ChartImpl> m_list = new List<ChartImpl>();
		public ChartsCollection(WorkbookImpl book)
		{
			m_book = book;
		}
		public int Count => m_list.Count;
		public IChart this[int index] => m_list[index];
		public IChart this[string name] => m_list.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		public IChart Add()
		{
			int n = m_list.Count + 1;
			while (this["Chart" + n] != null || m_book.Worksheets["Chart" + n] != null)
				n++;
			return Add("Chart" + n);
		}
		public IChart Add(string name)
		{
			ChartImpl chart = new ChartImpl(m_book.Application, m_book, m_book, name);
			chart.TabIndex = m_book.NextTabIndex();
			m_list.Add(chart);
			return chart;
		}
		public IEnumerator<IChart> GetEnumerator() => m_list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => m_list.GetEnumerator();
	}
}

namespace Syncfusion.XlsIO.Implementation.Shapes
{
	// A chart placed on a worksheet. It is a shape for position and size and forwards the chart members to its ChartImpl.
	public partial class ChartShapeImpl : ShapeImpl, IChartShape
	{
		public ChartShapeImpl(IApplication application, object parent) : base(application, parent)
		{
			ChartObject = new ChartImpl(application, this, (m_sheet as WorksheetImpl)?.ParentWorkbook, null);
			Line.Visible = false;
		}
		public ChartImpl ChartObject { get; }
		public override ExcelShapeType ShapeType => ExcelShapeType.Chart;
		public ApplicationImpl AppImplementation => (ApplicationImpl)Application;
		public ExcelChartType ChartType { get => ChartObject.ChartType; set => ChartObject.ChartType = value; }
		public IRange DataRange { get => ChartObject.DataRange; set => ChartObject.DataRange = value; }
		public IChartSeries Series => ChartObject.Series;
		public string ChartTitle { get => ChartObject.ChartTitle; set => ChartObject.ChartTitle = value; }
		double IChart.Width { get => WidthDouble; set => WidthDouble = value; }
		double IChart.Height { get => HeightDouble; set => HeightDouble = value; }
		public IChartPageSetup PageSetup => ChartObject.PageSetup;
		public IWorkbook InnerWorkbook => ChartObject.InnerWorkbook;
		public void SaveAsImage(Stream imageAsStream)
		{
			ChartObject.Width = WidthDouble;
			ChartObject.Height = HeightDouble;
			AppImplementation.XlsIORenderer?.SaveAsImage(this, imageAsStream);
		}
	}

	// The embedded charts of a worksheet: a view over its shapes.
	public partial class ChartShapesCollection : IChartShapes
	{
		readonly ShapesCollection m_shapes;
		public ChartShapesCollection(ShapesCollection shapes)
		{
			m_shapes = shapes;
		}
		List<IChartShape> Items => new List<IChartShape>(m_shapes.OfType<IChartShape>());
		public int Count => Items.Count;
		// A new chart of 480 x 288 pixels at B2; set TopRow/LeftColumn/BottomRow/RightColumn or the size to move it.
		public IChartShape Add()
		{
			ChartShapeImpl chart = new ChartShapeImpl(m_shapes.Application, m_shapes);
			chart.PlaceAt(2, 2, 288, 480);
			return m_shapes.Add(chart, "Chart");
		}
		public IEnumerator<IChartShape> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
