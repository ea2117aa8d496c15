using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Formats of the page-filter (report filter) cells of a pivot table, two rows above the
	/// table, for its built-in style: the label in the first column and the value beside it.
	/// </summary>
	internal class PivotTableStyleRenderer
	{
		private static readonly Color White = Color.FromArgb(255, 255, 255, 255);
		private static readonly Color Black = Color.FromArgb(255, 0, 0, 0);
		private static readonly ConditionalWeakTable<WorkbookImpl, Dictionary<string, ExtendedFormatImpl>> s_formats = new ConditionalWeakTable<WorkbookImpl, Dictionary<string, ExtendedFormatImpl>>();
		private readonly WorkbookImpl _book;

		internal PivotTableStyleRenderer(IWorksheet sheet)
		{
			_book = sheet.Workbook as WorkbookImpl;
		}

		/// <summary>
		/// Format of the page-filter label cell.
		/// </summary>
		internal ExtendedFormatImpl GetPageFilterLabel(PivotBuiltInStyles style)
		{
			return GetPageFilterFormat(style, true);
		}

		/// <summary>
		/// Format of the page-filter value cell.
		/// </summary>
		internal ExtendedFormatImpl GetPageFilterValue(PivotBuiltInStyles style)
		{
			return GetPageFilterFormat(style, false);
		}

		/// <summary>
		/// Light styles outline both filter cells in a light tint of the style's colour; medium
		/// styles fill them with a light tint and make the label bold; dark styles fill the label
		/// with the colour itself in white bold and the value with a light tint. Each family of
		/// seven styles runs over no accent (greys) and the six theme accents.
		/// </summary>
		private ExtendedFormatImpl GetPageFilterFormat(PivotBuiltInStyles style, bool isLabel)
		{
			// Each format joins the workbook once, so it has an index of its own: the converter looks
			// a drawn cell's borders up by format index.
			Dictionary<string, ExtendedFormatImpl> formats = s_formats.GetOrCreateValue(_book);
			string key = style + "|" + isLabel;
			if (!formats.TryGetValue(key, out ExtendedFormatImpl format))
			{
				formats[key] = format = CreatePageFilterFormat(style, isLabel);
				_book.InnerExtFormats.Add(format);
			}
			return format;
		}

		private ExtendedFormatImpl CreatePageFilterFormat(PivotBuiltInStyles style, bool isLabel)
		{
			ExtendedFormatImpl format = new ExtendedFormatImpl(_book);
			format.Font.FontName = _book.StandardFont;
			format.Font.Size = _book.StandardFontSize;
			if (style == PivotBuiltInStyles.None)
				return format;
			string name = style.ToString();
			string family = name.StartsWith("PivotStyleLight", StringComparison.Ordinal) ? "Light" : name.StartsWith("PivotStyleMedium", StringComparison.Ordinal) ? "Medium" : "Dark";
			int number = int.Parse(name.Substring(("PivotStyle" + family).Length), System.Globalization.CultureInfo.InvariantCulture);
			int accent = (number - 1) % 7;
			Color color = Black;
			if (accent > 0)
			{
				Color theme = _book.GetThemeColor(3 + accent);
				if (!theme.IsEmpty)
					color = Color.FromArgb(255, theme.R, theme.G, theme.B);
			}
			double light = accent == 0 ? 0.85 : 0.8;
			switch (family)
			{
				case "Light":
					Color line = WorkbookImpl.ApplyTint(color, 0.4);
					foreach (ExcelBordersIndex edge in new[] { ExcelBordersIndex.EdgeTop, ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeLeft, ExcelBordersIndex.EdgeRight })
					{
						format.Borders[edge].LineStyle = ExcelLineStyle.Thin;
						format.Borders[edge].ColorRGB = line;
					}
					break;
				case "Medium":
					format.Color = WorkbookImpl.ApplyTint(color, light);
					format.Font.Bold = isLabel;
					break;
				default:
					if (isLabel)
					{
						format.Color = accent == 0 ? WorkbookImpl.ApplyTint(Black, 0.25) : color;
						format.Font.RGBColor = White;
						format.Font.Bold = true;
					}
					else
						format.Color = WorkbookImpl.ApplyTint(color, light);
					break;
			}
			return format;
		}
	}
}
