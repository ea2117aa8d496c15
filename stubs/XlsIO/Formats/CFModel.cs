// Stand-in for the spreadsheet model's conditional formats (Syncfusion.XlsIO): rules per range with cell-value, formula, colour-scale, data-bar and icon-set kinds.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIO
{
	// Rule kinds that are evaluated; LowestHighestValue is only named by the renderer and never matches.
	public enum ExcelCFType { CellValue, Formula, ColorScale, DataBar, IconSet, Blank, NoBlank, LowestHighestValue }
	public enum ExcelComparisonOperator { None, Between, NotBetween, Equal, NotEqual, Greater, Less, GreaterOrEqual, LessOrEqual }
	public enum ConditionValueType { None, Number, LowestValue, HighestValue, Percent, Formula, Percentile, Automatic }
	public enum ConditionalFormatOperator { GreaterThanorEqualTo, GreaterThan }
	public enum DataBarDirection { context, leftToRight, rightToLeft }
	public enum DataBarAxisPosition { none, automatic, middle }
	public enum ExcelIconSetType
	{
		ThreeArrows, ThreeArrowsGray, ThreeFlags, ThreeTrafficLights1, ThreeTrafficLights2, ThreeSigns, ThreeSymbols, ThreeSymbols2,
		FourArrows, FourArrowsGray, FourRedToBlack, FourRating, FourTrafficLights, FiveArrows, FiveArrowsGray, FiveRating, FiveQuarters,
		ThreeStars, ThreeTriangles, FiveBoxes
	}

	public partial interface IConditionValue
	{
		ConditionValueType Type { get; set; }
		string Value { get; set; }
	}

	public partial interface IColorConditionValue : IConditionValue
	{
		Color FormatColorRGB { get; set; }
	}

	public partial interface IIconConditionValue : IConditionValue
	{
		ConditionalFormatOperator Operator { get; set; }
	}

	public partial interface IDataBar
	{
	}

	public partial interface IColorScale
	{
		void SetConditionCount(int count);
	}

	public partial interface IIconSet
	{
		ExcelIconSetType IconSet { get; set; }
		bool ShowIconOnly { get; set; }
	}

	public partial interface IConditionalFormat
	{
		ExcelCFType FormatType { get; set; }
		ExcelComparisonOperator Operator { get; set; }
		string FirstFormula { get; set; }
		Color BackColorRGB { get; set; }
		bool IsBold { get; set; }
		IColorScale ColorScale { get; }
		IIconSet IconSet { get; }
	}

	public partial interface IConditionalFormats : IEnumerable<IConditionalFormat>
	{
		int Count { get; }
		IConditionalFormat this[int index] { get; }
		IConditionalFormat AddCondition();
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	public partial class ConditionValue : IColorConditionValue, IIconConditionValue
	{
		public ConditionValue(ConditionValueType type, string value)
		{
			Type = type;
			Value = value;
		}
		public ConditionValueType Type { get; set; }
		public string Value { get; set; }
		public Color FormatColorRGB { get; set; }
		public ConditionalFormatOperator Operator { get; set; }
	}

	public partial class DataBarImpl : IDataBar
	{
		public IConditionValue MinPoint { get; } = new ConditionValue(ConditionValueType.Automatic, "0");
		public IConditionValue MaxPoint { get; } = new ConditionValue(ConditionValueType.Automatic, "0");
		public Color BarColor { get; set; } = Color.FromArgb(0x63, 0x8E, 0xC6);
		public bool HasGradientFill { get; set; } = true;
		public bool HasBorder { get; set; }
		public Color BorderColor { get; set; } = Color.Empty;
		public Color NegativeFillColor { get; set; } = Color.FromArgb(255, 0, 0);
		public Color NegativeBorderColor { get; set; } = Color.FromArgb(255, 0, 0);
		public Color BarAxisColor { get; set; } = Color.Black;
		public DataBarAxisPosition DataBarAxisPosition { get; set; } = DataBarAxisPosition.automatic;
		public DataBarDirection DataBarDirection { get; set; } = DataBarDirection.context;
		public bool ShowValue { get; set; } = true;
	}

	public partial class ColorScaleImpl : IColorScale
	{
		public ColorScaleImpl()
		{
			SetConditionCount(3);
		}
		public IList<IColorConditionValue> Criteria { get; } = new List<IColorConditionValue>();

		// Two points run lowest (red-ish) to highest (green); three points put the 50th percentile in between.
		public void SetConditionCount(int count)
		{
			Criteria.Clear();
			Criteria.Add(new ConditionValue(ConditionValueType.LowestValue, "0") { FormatColorRGB = Color.FromArgb(0xF8, 0x69, 0x6B) });
			if (count > 2)
				Criteria.Add(new ConditionValue(ConditionValueType.Percentile, "50") { FormatColorRGB = Color.FromArgb(0xFF, 0xEB, 0x84) });
			Criteria.Add(new ConditionValue(ConditionValueType.HighestValue, "0") { FormatColorRGB = Color.FromArgb(0x63, 0xBE, 0x7B) });
		}
	}

	public partial class IconSetImpl : IIconSet
	{
		private ExcelIconSetType _type;
		public IconSetImpl()
		{
			IconSet = ExcelIconSetType.ThreeTrafficLights1;
		}
		// Choosing a set resets the thresholds to equal percent bands (3 icons: 0, 33, 67).
		public ExcelIconSetType IconSet
		{
			get => _type;
			set
			{
				_type = value;
				IconCriteria.Clear();
				int n = CFIcons.IconCount(value);
				for (int i = 0; i < n; i++)
					IconCriteria.Add(new ConditionValue(ConditionValueType.Percent, Math.Round(100.0 * i / n).ToString(System.Globalization.CultureInfo.InvariantCulture)));
			}
		}
		public IList<IIconConditionValue> IconCriteria { get; } = new List<IIconConditionValue>();
		public bool ShowIconOnly { get; set; }
		public bool ReverseOrder { get; set; }
	}

	public partial class ConditionalFormatImpl : IConditionalFormat
	{
		private DataBarImpl _dataBar;
		private ColorScaleImpl _colorScale;
		private IconSetImpl _iconSet;
		public ExcelCFType FormatType { get; set; }
		public ExcelComparisonOperator Operator { get; set; }
		public string FirstFormula { get; set; }
		public string SecondFormula { get; set; }
		public bool StopIfTrue { get; set; }
		public Color BackColorRGB { get; set; } = Color.Empty;
		public Color FontColorRGB { get; set; } = Color.Empty;
		public bool IsBold { get; set; }
		public bool IsItalic { get; set; }
		public bool IsUnderline { get; set; }
		public bool IsStrikeThrough { get; set; }
		public ExcelLineStyle LeftBorderStyle { get; set; }
		public ExcelLineStyle RightBorderStyle { get; set; }
		public ExcelLineStyle TopBorderStyle { get; set; }
		public ExcelLineStyle BottomBorderStyle { get; set; }
		public Color BorderColorRGB { get; set; } = Color.Black;
		public IDataBar DataBar => _dataBar ??= new DataBarImpl();
		public IColorScale ColorScale => _colorScale ??= new ColorScaleImpl();
		public IIconSet IconSet => _iconSet ??= new IconSetImpl();
	}

	// The rules of one set of cells (CellsList holds their addresses, e.g. "B2:B10"). A set that is not yet on its
	// sheet reads as the rules of the sheet's sets that touch its cells, and joins the sheet on its first AddCondition.
	public partial class ConditionalFormats : IConditionalFormats
	{
		private readonly List<IConditionalFormat> _rules = new List<IConditionalFormat>();
		public ConditionalFormats(WorksheetImpl sheet, params string[] cells)
		{
			Sheet = sheet;
			CellsList = new List<string>(cells);
		}
		public WorksheetImpl Sheet { get; }
		public List<string> CellsList { get; }
		private bool IsRegistered => Sheet.ConditionalFormats.InnerList.Contains(this);
		private List<IConditionalFormat> Rules
		{
			get
			{
				if (IsRegistered)
					return _rules;
				var touching = new List<IConditionalFormat>();
				foreach (string address in CellsList)
				{
					IRange mine = Sheet.Range[address];
					foreach (ConditionalFormats set in Sheet.ConditionalFormats.InnerList)
						foreach (string other in set.CellsList)
						{
							IRange r = Sheet.Range[other];
							if (r.Row <= mine.LastRow && mine.Row <= r.LastRow && r.Column <= mine.LastColumn && mine.Column <= r.LastColumn)
							{
								foreach (IConditionalFormat cf in set._rules)
									if (!touching.Contains(cf))
										touching.Add(cf);
								break;
							}
						}
				}
				return touching;
			}
		}
		public int Count => Rules.Count;
		public IConditionalFormat this[int index] => Rules[index];
		public IConditionalFormat AddCondition()
		{
			if (!IsRegistered)
				Sheet.ConditionalFormats.InnerList.Add(this);
			var cf = new ConditionalFormatImpl();
			_rules.Add(cf);
			return cf;
		}
		public IEnumerator<IConditionalFormat> GetEnumerator() => Rules.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	// All rule sets of a worksheet, in the order they were added (earlier sets win on conflicts).
	public partial class WorksheetConditionalFormats
	{
		public List<ConditionalFormats> InnerList { get; } = new List<ConditionalFormats>();
		public int Count => InnerList.Count;
	}
}
