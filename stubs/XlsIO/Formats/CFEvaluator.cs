// Stand-in for the spreadsheet model's conditional-format evaluation (Syncfusion.XlsIO.Implementation): decides which rules hold for each cell and builds the resulting cell format, colour-scale fill, data bar and icon.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIO.Implementation
{
	public static partial class ConditionalFormatEvaluator
	{
		private static readonly Regex CellRef = new Regex(@"^(\$?)([A-Za-z]{1,3})(\$?)(\d+)$");
		private static readonly string[] Ops = { "<>", ">=", "<=", "=", ">", "<" };

		public static SortedList<long, ExtendedFormatImpl> Apply(WorksheetImpl sheet)
		{
			// Rules per cell in priority order: earlier sets and earlier rules first.
			var hits = new Dictionary<long, List<(ConditionalFormatImpl cf, IRange area, int row, int col)>>();
			var stats = new Dictionary<(ConditionalFormatImpl, string), double[]>();
			IRange used = sheet.UsedRange;
			foreach (ConditionalFormats set in sheet.ConditionalFormats.InnerList)
				foreach (string address in set.CellsList)
				{
					IRange area = sheet.Range[address];
					if (area == null)
						continue;
					// Cells of the area past the used range are never visited, so they get no
					// conditional format here. In Excel the rule covers the whole area, so a
					// blank-cells rule also colours empty cells beyond the data.
					int lastRow = Math.Min(area.LastRow, used.LastRow), lastCol = Math.Min(area.LastColumn, used.LastColumn);
					foreach (IConditionalFormat rule in set)
					{
						var cf = (ConditionalFormatImpl)rule;
						for (int r = area.Row; r <= lastRow; r++)
							for (int c = area.Column; c <= lastCol; c++)
							{
								if (!Matches(cf, sheet, area, r, c))
									continue;
								long key = RangeImpl.GetCellIndex(c, r);
								if (!hits.TryGetValue(key, out var list))
									hits[key] = list = new List<(ConditionalFormatImpl, IRange, int, int)>();
								list.Add((cf, area, r, c));
							}
					}
				}
			var result = new Dictionary<long, ExtendedFormatImpl>();
			foreach (KeyValuePair<long, List<(ConditionalFormatImpl cf, IRange area, int row, int col)>> hit in hits)
			{
				var list = hit.Value;
				int stop = list.FindIndex(h => h.cf.StopIfTrue);
				if (stop >= 0)
					list.RemoveRange(stop + 1, list.Count - stop - 1);
				var first = list[0];
				var xf = new ExtendedFormatStandAlone(sheet.ParentWorkbook.InnerExtFormats[sheet.GetXFIndex(first.row, first.col)]);
				xf.CellValue = CellNumber(sheet, first.row, first.col) ?? 0;
				// Lowest priority first, so higher-priority rules overwrite what they also set.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					var h = list[i];
					string statKey = h.area.AddressLocal;
					if (!stats.TryGetValue((h.cf, statKey), out double[] values))
						stats[(h.cf, statKey)] = values = Numbers(sheet, h.area, used);
					ApplyRule(h.cf, xf, values, xf.CellValue);
				}
				result[hit.Key] = xf;
			}
			return new SortedList<long, ExtendedFormatImpl>(result);
		}

		private static bool Matches(ConditionalFormatImpl cf, WorksheetImpl sheet, IRange area, int row, int col)
		{
			switch (cf.FormatType)
			{
				case ExcelCFType.CellValue:
					object v = CellValue(sheet, row, col);
					object a = Operand(cf.FirstFormula, sheet, area, row, col), b = Operand(cf.SecondFormula, sheet, area, row, col);
					switch (cf.Operator)
					{
						case ExcelComparisonOperator.Between: return Compare(v, a) >= 0 && Compare(v, b) <= 0 || Compare(v, b) >= 0 && Compare(v, a) <= 0;
						case ExcelComparisonOperator.NotBetween: return !(Compare(v, a) >= 0 && Compare(v, b) <= 0 || Compare(v, b) >= 0 && Compare(v, a) <= 0);
						case ExcelComparisonOperator.Equal: return Compare(v, a) == 0;
						case ExcelComparisonOperator.NotEqual: return Compare(v, a) != 0;
						case ExcelComparisonOperator.Greater: return Compare(v, a) > 0;
						case ExcelComparisonOperator.Less: return Compare(v, a) < 0;
						case ExcelComparisonOperator.GreaterOrEqual: return Compare(v, a) >= 0;
						case ExcelComparisonOperator.LessOrEqual: return Compare(v, a) <= 0;
						default: return false;
					}
				case ExcelCFType.Formula:
					return Formula(cf.FirstFormula, sheet, area, row, col);
				case ExcelCFType.Blank:
					return CellValue(sheet, row, col) == null;
				case ExcelCFType.NoBlank:
					return CellValue(sheet, row, col) != null;
				case ExcelCFType.ColorScale:
				case ExcelCFType.DataBar:
				case ExcelCFType.IconSet:
					return CellNumber(sheet, row, col).HasValue;
				// Other rule types never match in this stub, unlike Excel. Excel also evaluates
				// top/bottom, above-average, duplicate-value, text-contains and date rules.
				default:
					return false;
			}
		}

		private static void ApplyRule(ConditionalFormatImpl cf, ExtendedFormatStandAlone xf, double[] values, double v)
		{
			switch (cf.FormatType)
			{
				case ExcelCFType.ColorScale:
					ApplyColorScale((ColorScaleImpl)cf.ColorScale, xf, values, v);
					break;
				case ExcelCFType.DataBar:
					ApplyDataBar((DataBarImpl)cf.DataBar, xf, values, v);
					break;
				case ExcelCFType.IconSet:
					ApplyIconSet((IconSetImpl)cf.IconSet, xf, values, v);
					break;
				default:
					if (!cf.BackColorRGB.IsEmpty)
					{
						xf.Color = cf.BackColorRGB;
						xf.FillPattern = ExcelPattern.Solid;
					}
					if (!cf.FontColorRGB.IsEmpty)
						xf.Font.RGBColor = cf.FontColorRGB;
					if (cf.IsBold)
						xf.Font.Bold = true;
					if (cf.IsItalic)
						xf.Font.Italic = true;
					if (cf.IsUnderline)
						xf.Font.Underline = ExcelUnderline.Single;
					if (cf.IsStrikeThrough)
						xf.Font.Strikethrough = true;
					SetBorder(xf, ExcelBordersIndex.EdgeLeft, cf.LeftBorderStyle, cf.BorderColorRGB);
					SetBorder(xf, ExcelBordersIndex.EdgeRight, cf.RightBorderStyle, cf.BorderColorRGB);
					SetBorder(xf, ExcelBordersIndex.EdgeTop, cf.TopBorderStyle, cf.BorderColorRGB);
					SetBorder(xf, ExcelBordersIndex.EdgeBottom, cf.BottomBorderStyle, cf.BorderColorRGB);
					break;
			}
		}

		private static void SetBorder(ExtendedFormatImpl xf, ExcelBordersIndex index, ExcelLineStyle style, Color color)
		{
			if (style == ExcelLineStyle.None)
				return;
			xf.Borders[index].LineStyle = style;
			xf.Borders[index].ColorRGB = color;
		}

		// Colour of the value's position between the neighbouring points, blended per channel.
		private static void ApplyColorScale(ColorScaleImpl scale, ExtendedFormatStandAlone xf, double[] values, double v)
		{
			var points = new List<(double at, Color color)>();
			for (int i = 0; i < scale.Criteria.Count; i++)
				points.Add((PointValue(scale.Criteria[i], values, i == 0, false), scale.Criteria[i].FormatColorRGB));
			Color result = points[0].color;
			if (v >= points[points.Count - 1].at)
				result = points[points.Count - 1].color;
			else
				for (int i = 0; i + 1 < points.Count; i++)
					if (v <= points[i + 1].at)
					{
						double span = points[i + 1].at - points[i].at;
						double t = span <= 0 ? 1 : Math.Clamp((v - points[i].at) / span, 0, 1);
						Color a = points[i].color, b = points[i + 1].color;
						result = Color.FromArgb(255, Mix(a.R, b.R, t), Mix(a.G, b.G, t), Mix(a.B, b.B, t));
						break;
					}
			xf.Color = result;
			xf.FillPattern = ExcelPattern.Solid;
		}

		private static int Mix(byte a, byte b, double t) => (int)Math.Round(a + (b - a) * t);

		// Bar length as a share of its side: with both signs present (automatic axis) the axis sits at
		// -min/(max-min) of the width and each side is scaled to its extreme; a middle axis splits the cell evenly.
		private static void ApplyDataBar(DataBarImpl bar, ExtendedFormatStandAlone xf, double[] values, double v)
		{
			double min = PointValue(bar.MinPoint, values, true, true), max = PointValue(bar.MaxPoint, values, false, true);
			if (max < min)
				(min, max) = (max, min);
			double percent, axis = 0;
			if (bar.DataBarAxisPosition == DataBarAxisPosition.middle)
			{
				axis = 0.5;
				double extreme = Math.Max(Math.Abs(min), Math.Abs(max));
				percent = extreme == 0 ? 0 : Math.Abs(v) / extreme;
			}
			else if (bar.DataBarAxisPosition == DataBarAxisPosition.automatic && min < 0 && max > 0)
			{
				axis = -min / (max - min);
				percent = v < 0 ? v / min : v / max;
			}
			else if (max <= 0 && min < 0)
				percent = (max - v) / (max - min);
			else
				percent = max == min ? 1 : (v - min) / (max - min);
			percent = Math.Clamp(percent, 0, 1);
			xf.HasDataBar = true;
			xf.CellValue = v;
			xf.MinValue = values.Length > 0 ? values[0] : v;
			xf.MaxValue = values.Length > 0 ? values[values.Length - 1] : v;
			xf.DataBarPercent = (float)(v < 0 ? -percent : percent);
			xf.NegativeBarPoint = axis;
			xf.IsNegativeBar = v < 0;
			xf.DataBarColor = bar.BarColor;
			xf.DataBarBorderColor = bar.BorderColor.IsEmpty ? bar.BarColor : bar.BorderColor;
			xf.HasDataBarBorder = bar.HasBorder;
			xf.HasGradientFill = bar.HasGradientFill;
			xf.DataBarDirection = bar.DataBarDirection;
			xf.NegativeFillColor = bar.NegativeFillColor;
			xf.NegativeDataBarBorderColor = bar.NegativeBorderColor;
			xf.BarAxisColor = bar.BarAxisColor;
			xf.ShowValue = bar.ShowValue;
		}

		// The icon of the highest band whose threshold the value reaches (the first criterion is the floor).
		private static void ApplyIconSet(IconSetImpl set, ExtendedFormatStandAlone xf, double[] values, double v)
		{
			int index = 0;
			for (int i = 1; i < set.IconCriteria.Count; i++)
			{
				IIconConditionValue c = set.IconCriteria[i];
				double threshold = PointValue(c, values, true, false);
				if (c.Operator == ConditionalFormatOperator.GreaterThan ? v > threshold : v >= threshold)
					index = i;
			}
			int count = CFIcons.IconCount(set.IconSet);
			if (set.ReverseOrder)
				index = count - 1 - index;
			xf.AdvancedCFIcon = CFIcons.GetIcon(set.IconSet, index);
			xf.ShowIconOnly = set.ShowIconOnly;
		}

		private static double PointValue(IConditionValue point, double[] values, bool isMin, bool dataBar)
		{
			double lo = values.Length > 0 ? values[0] : 0, hi = values.Length > 0 ? values[values.Length - 1] : 0;
			double.TryParse((point.Value ?? "0").TrimStart('='), NumberStyles.Any, CultureInfo.InvariantCulture, out double n);
			switch (point.Type)
			{
				case ConditionValueType.LowestValue: return lo;
				case ConditionValueType.HighestValue: return hi;
				case ConditionValueType.Number:
				case ConditionValueType.Formula: return n;
				case ConditionValueType.Percent: return lo + (hi - lo) * n / 100;
				case ConditionValueType.Percentile:
					if (values.Length == 0)
						return 0;
					double rank = Math.Clamp(n / 100, 0, 1) * (values.Length - 1);
					int i = (int)Math.Floor(rank);
					return i + 1 < values.Length ? values[i] + (values[i + 1] - values[i]) * (rank - i) : values[i];
				default:
					// Automatic: data bars keep zero inside the scale.
					return dataBar ? (isMin ? Math.Min(0, lo) : Math.Max(0, hi)) : (isMin ? lo : hi);
			}
		}

		// Sorted numbers of the area (limited to the used range).
		private static double[] Numbers(WorksheetImpl sheet, IRange area, IRange used)
		{
			var list = new List<double>();
			for (int r = area.Row; r <= Math.Min(area.LastRow, used.LastRow); r++)
				for (int c = area.Column; c <= Math.Min(area.LastColumn, used.LastColumn); c++)
				{
					double? n = CellNumber(sheet, r, c);
					if (n.HasValue)
						list.Add(n.Value);
				}
			list.Sort();
			return list.ToArray();
		}

		private static double? CellNumber(WorksheetImpl sheet, int row, int col) => CellValue(sheet, row, col) as double?;

		// A number, a string, or null for an empty cell; booleans count as 1/0, formulas by their stored value.
		private static object CellValue(WorksheetImpl sheet, int row, int col)
		{
			CellData cell = sheet.GetCell(row, col);
			if (cell == null || !cell.HasValue)
				return null;
			WorksheetImpl.TRangeValueType t = cell.Type;
			// This stub compares booleans as the numbers 1 and 0. Excel's comparisons rank TRUE
			// and FALSE above every number and every text.
			if ((t & (WorksheetImpl.TRangeValueType.Number | WorksheetImpl.TRangeValueType.Time)) != 0)
				return cell.Number;
			if ((t & WorksheetImpl.TRangeValueType.Boolean) != 0)
				return cell.Bool ? 1.0 : 0.0;
			if ((t & WorksheetImpl.TRangeValueType.String) != 0)
				return cell.Text ?? cell.Rich?.Text ?? string.Empty;
			return null;
		}

		// Numbers before text; text compares case-insensitively; an empty cell is 0 against numbers and "" against text.
		private static int Compare(object a, object b)
		{
			if (a is string || b is string)
			{
				if (a is double) return -1;
				if (b is double) return 1;
				return string.Compare((string)a ?? string.Empty, (string)b ?? string.Empty, StringComparison.OrdinalIgnoreCase);
			}
			return ((double?)a ?? 0).CompareTo((double?)b ?? 0);
		}

		// A rule operand: a number, a quoted string, TRUE/FALSE or a cell reference (relative parts move with the cell).
		private static object Operand(string text, WorksheetImpl sheet, IRange area, int row, int col)
		{
			if (text == null)
				return null;
			string s = text.Trim().TrimStart('=').Trim();
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
				return s.Substring(1, s.Length - 2).Replace("\"\"", "\"");
			if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out double n))
				return n;
			if (string.Equals(s, "TRUE", StringComparison.OrdinalIgnoreCase))
				return 1.0;
			if (string.Equals(s, "FALSE", StringComparison.OrdinalIgnoreCase))
				return 0.0;
			Match m = CellRef.Match(s);
			if (m.Success && RangeImpl.TryParseCell(m.Groups[2].Value + m.Groups[4].Value, out int r, out int c))
			{
				if (m.Groups[3].Value.Length == 0)
					r += row - area.Row;
				if (m.Groups[1].Value.Length == 0)
					c += col - area.Column;
				return CellValue(sheet, r, c);
			}
			return s;
		}

		// "A1>10", "=$B2=\"Yes\"", "TRUE" or a single operand that is true when non-zero.
		private static bool Formula(string formula, WorksheetImpl sheet, IRange area, int row, int col)
		{
			// The stub reads the rule as at most one comparison between two literals or
			// single-cell references. Functions, arithmetic and ranges are not evaluated, so such
			// a formula either compares odd text or ends as a non-number that gives false. Excel
			// evaluates any formula here and applies the rule when the result is true or a
			// non-zero number.
			if (formula == null)
				return false;
			string f = formula.Trim().TrimStart('=');
			bool quoted = false;
			for (int i = 0; i < f.Length; i++)
			{
				if (f[i] == '"')
					quoted = !quoted;
				if (quoted)
					continue;
				foreach (string op in Ops)
					if (string.CompareOrdinal(f, i, op, 0, op.Length) == 0)
					{
						int cmp = Compare(Operand(f.Substring(0, i), sheet, area, row, col), Operand(f.Substring(i + op.Length), sheet, area, row, col));
						switch (op)
						{
							case "<>": return cmp != 0;
							case ">=": return cmp >= 0;
							case "<=": return cmp <= 0;
							case "=": return cmp == 0;
							case ">": return cmp > 0;
							default: return cmp < 0;
						}
					}
			}
			object v = Operand(f, sheet, area, row, col);
			return v is double d ? d != 0 : false;
		}
	}
}
