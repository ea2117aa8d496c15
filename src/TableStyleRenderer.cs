/*
 * Applies a sheet's built-in table styles to its cells in place before the sheet is drawn. GetSpec
 * derives one style's colours from the style name and the workbook theme. ApplyStyles then walks
 * each table cell by cell to set fills, bold fonts and any borders the cell lacks. Font colours
 * are not written to cells; AddFontColor collects them per run of plain-coloured cells and returns
 * them through the out map. The border colours actually written come back keyed by cell index.
 * Patterned fills and existing borders set on a cell are always left as they are.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Applies the built-in styles of a sheet's tables (list objects) to their cells before the
	/// sheet is drawn: header, total row and banded fills and bold fonts go into the cells'
	/// formats; border lines too, with their colours also returned per cell edge, and font colours
	/// are returned per range.
	/// </summary>
	internal class TableStyleRenderer
	{
		/// <summary>
		/// May be null, in which case ApplyStyles returns two empty maps.
		/// </summary>
		private readonly IEnumerable<IListObject> _tables;

		internal TableStyleRenderer(IEnumerable<IListObject> tables)
		{
			_tables = tables;
		}

		#region Style description
		/// <summary>
		/// Colours of one built-in style. Color.Empty means "not set" for every member.
		/// </summary>
		private class TableStyleSpec
		{
			/// <summary>
			/// Header and total rows each get a fill, a font colour and a rule: HeaderBottom under
			/// the header, TotalTop over the total row. BodyFill covers data rows, and RowBand
			/// covers striped rows and columns.
			/// </summary>
			internal Color HeaderFill, HeaderFont, HeaderBottom, BodyFill, RowBand, BodyFont, TotalFill, TotalFont, TotalTop;
			internal Color Outline, InnerHorizontal, InnerVertical, BandBorder;
			/// <summary>
			/// When set, the outline is drawn on the top and bottom edges only, with no sides.
			/// </summary>
			internal bool OutlineTopBottomOnly;
			internal ExcelLineStyle HeaderBottomStyle = ExcelLineStyle.Thin;
		}

		private static readonly Color White = Color.FromArgb(255, 255, 255, 255);
		private static readonly Color Black = Color.FromArgb(255, 0, 0, 0);

		/// <summary>
		/// Builds the colours of a built-in style from the workbook theme. Each family of seven
		/// styles runs over no accent (black and greys) and the six accents.
		/// </summary>
		private static TableStyleSpec GetSpec(TableBuiltInStyle style, WorkbookImpl book)
		{
			string name = style.ToString();
			string family = name.StartsWith("TableStyleLight", StringComparison.Ordinal) ? "Light" : name.StartsWith("TableStyleMedium", StringComparison.Ordinal) ? "Medium" : "Dark";
			// The number follows the family prefix. For example, TableStyleMedium9 gives family
			// Medium and number 9.
			int number = int.Parse(name.Substring(("TableStyle" + family).Length), System.Globalization.CultureInfo.InvariantCulture);
			// Within a family, each group of seven runs accent 0 to 6. Number 9 gives group 1 and
			// accent 1, and number 1 gives group 0 and accent 0.
			int group = (number - 1) / 7;
			int accent = (number - 1) % 7;
			if (family == "Dark" && group == 1)
				accent = (number - 8) * 2 - 1;
			// Accents 1 to 6 read theme colours 4 to 9. Accent 0 or below is black.
			Color accentColor = accent <= 0 ? Black : Theme(book, 3 + accent);
			// Band tint used by several families. It is slightly lighter for the black member.
			double light = accent <= 0 ? 0.85 : 0.8;
			TableStyleSpec spec = new TableStyleSpec();
			spec.BodyFont = Black;
			spec.HeaderFont = Black;
			spec.TotalTop = accentColor;
			// The key joins family and group, such as "Medium1". Any key not listed, such as
			// "Dark1", takes the default case.
			switch (family + group)
			{
				case "Light0":
					// The black member keeps black text. Coloured members use the accent with a
					// -0.25 tint.
					spec.BodyFont = spec.HeaderFont = accent <= 0 ? Black : WorkbookImpl.ApplyTint(accentColor, -0.25);
					spec.HeaderBottom = accentColor;
					spec.Outline = accentColor;
					spec.OutlineTopBottomOnly = true;
					spec.RowBand = WorkbookImpl.ApplyTint(accentColor, light);
					break;
				case "Light1":
					spec.HeaderFill = accentColor;
					spec.HeaderFont = White;
					spec.Outline = accentColor;
					spec.BandBorder = accentColor;
					break;
				case "Light2":
					spec.Outline = spec.InnerHorizontal = spec.InnerVertical = spec.HeaderBottom = accentColor;
					spec.RowBand = WorkbookImpl.ApplyTint(accentColor, light);
					break;
				case "Medium0":
					spec.HeaderFill = accentColor;
					spec.HeaderFont = White;
					spec.Outline = spec.InnerHorizontal = WorkbookImpl.ApplyTint(accentColor, 0.4);
					spec.RowBand = WorkbookImpl.ApplyTint(accentColor, light);
					break;
				case "Medium1":
					spec.HeaderFill = accentColor;
					spec.HeaderFont = White;
					spec.HeaderBottom = White;
					spec.HeaderBottomStyle = ExcelLineStyle.Medium;
					spec.BodyFill = WorkbookImpl.ApplyTint(accentColor, light);
					// The stripe tint is darker than the body tint, so bands show against a filled
					// body.
					spec.RowBand = WorkbookImpl.ApplyTint(accentColor, accent <= 0 ? 0.65 : 0.6);
					spec.InnerHorizontal = spec.InnerVertical = White;
					spec.TotalFill = accentColor;
					spec.TotalFont = White;
					spec.TotalTop = White;
					break;
				case "Medium2":
					spec.HeaderFill = accentColor;
					spec.HeaderFont = White;
					spec.HeaderBottom = Black;
					spec.HeaderBottomStyle = ExcelLineStyle.Medium;
					spec.Outline = Black;
					spec.RowBand = WorkbookImpl.ApplyTint(Black, 0.85);
					spec.TotalTop = Black;
					break;
				case "Medium3":
					spec.Outline = spec.InnerHorizontal = spec.InnerVertical = WorkbookImpl.ApplyTint(accentColor, 0.4);
					spec.HeaderFill = spec.BodyFill = WorkbookImpl.ApplyTint(accentColor, light);
					spec.RowBand = WorkbookImpl.ApplyTint(accentColor, accent <= 0 ? 0.65 : 0.6);
					break;
				case "Dark0":
					spec.HeaderFill = Black;
					spec.HeaderFont = White;
					spec.HeaderBottom = White;
					spec.HeaderBottomStyle = ExcelLineStyle.Medium;
					spec.BodyFill = accent <= 0 ? WorkbookImpl.ApplyTint(Black, 0.45) : WorkbookImpl.ApplyTint(accentColor, -0.5);
					spec.RowBand = accent <= 0 ? WorkbookImpl.ApplyTint(Black, 0.25) : WorkbookImpl.ApplyTint(accentColor, -0.25);
					spec.BodyFont = White;
					spec.TotalFill = spec.BodyFill;
					spec.TotalFont = White;
					spec.TotalTop = White;
					break;
				default:
					spec.HeaderFill = Black;
					spec.HeaderFont = White;
					spec.BodyFill = WorkbookImpl.ApplyTint(accentColor, light);
					spec.RowBand = WorkbookImpl.ApplyTint(accentColor, accent <= 0 ? 0.65 : 0.6);
					spec.TotalTop = Black;
					break;
			}
			// A style with no total-row font colour uses the body font colour.
			if (spec.TotalFont.IsEmpty)
				spec.TotalFont = spec.BodyFont;
			return spec;
		}

		/// <summary>
		/// Without a workbook, or with an empty theme colour, the result is black. The alpha is
		/// always forced to 255.
		/// </summary>
		private static Color Theme(WorkbookImpl book, int index)
		{
			Color color = book != null ? book.GetThemeColor(index) : Color.Empty;
			return color.IsEmpty ? Black : Color.FromArgb(255, color.R, color.G, color.B);
		}
		#endregion

		/// <summary>
		/// Styles every table of the sheet. Returns the border colours per cell (keyed by
		/// RangeImpl.GetCellIndex) and gives the font colour of the styled row runs whose cells
		/// keep the automatic (black) font colour.
		/// </summary>
		internal Dictionary<long, Dictionary<ExcelBordersIndex, Color>> ApplyStyles(IWorksheet sheet, out Dictionary<IRange, Color> fontColors)
		{
			// Keyed by RangeImpl.GetCellIndex(column, row). Only cells that got at least one new
			// border edge appear.
			Dictionary<long, Dictionary<ExcelBordersIndex, Color>> borders = new Dictionary<long, Dictionary<ExcelBordersIndex, Color>>();
			fontColors = new Dictionary<IRange, Color>();
			if (_tables == null)
				return borders;
			WorkbookImpl book = sheet.Workbook as WorkbookImpl;
			foreach (IListObject table in _tables)
			{
				IRange location = table.Location;
				// Tables without a location or without a built-in style are skipped.
				if (location == null || table.BuiltInTableStyle == TableBuiltInStyle.None)
					continue;
				TableStyleSpec spec = GetSpec(table.BuiltInTableStyle, book);
				int firstRow = location.Row, lastRow = location.LastRow, firstColumn = location.Column, lastColumn = location.LastColumn;
				// A hidden header or total row is marked -1, which no row index matches.
				int headerRow = table.ShowHeaderRow ? firstRow : -1;
				int totalRow = table.ShowTotals ? lastRow : -1;
				// First data row, which is where stripe counting starts.
				int firstData = table.ShowHeaderRow ? firstRow + 1 : firstRow;
				for (int row = firstRow; row <= lastRow; row++)
					AddFontColor(sheet, fontColors, row, firstColumn, lastColumn, row == headerRow ? spec.HeaderFont : row == totalRow ? spec.TotalFont : spec.BodyFont);
				for (int row = firstRow; row <= lastRow; row++)
				{
					bool isHeader = row == headerRow, isTotal = row == totalRow;
					// Stripes count from the first data row and never fall on the header or total
					// row. For example, with a header at row 2, rows 3, 5 and 7 get the band.
					bool rowBand = !isHeader && !isTotal && table.ShowTableStyleRowStripes && (row - firstData) % 2 == 0;
					for (int column = firstColumn; column <= lastColumn; column++)
					{
						IRange cell = sheet.Range[row, column];
						bool columnBand = !isHeader && !isTotal && table.ShowTableStyleColumnStripes && (column - firstColumn) % 2 == 0;
						// Header and total rows use their own fill, which may be empty. Other rows
						// use the band when a stripe applies and the spec has a band, and the body
						// fill otherwise.
						Color fill = isHeader ? spec.HeaderFill : isTotal ? spec.TotalFill : (rowBand || columnBand) && !spec.RowBand.IsEmpty ? spec.RowBand : spec.BodyFill;
						bool bold = isHeader || isTotal || (table.ShowFirstColumn && column == firstColumn) || (table.ShowLastColumn && column == lastColumn);
						IStyle style = cell.CellStyle;
						// A cell with its own fill pattern keeps it.
						if (!fill.IsEmpty && style.FillPattern == ExcelPattern.None)
							style.Color = fill;
						if (bold && !style.Font.Bold)
							style.Font.Bold = true;

						// A later SetEdge on the same edge replaces an earlier one. The calls run
						// in a fixed order, with outline first, then inner lines, band borders,
						// the header rule and the total rule, so later ones win.
						Dictionary<ExcelBordersIndex, Color> edges = new Dictionary<ExcelBordersIndex, Color>();
						Dictionary<ExcelBordersIndex, ExcelLineStyle> lines = new Dictionary<ExcelBordersIndex, ExcelLineStyle>();
						if (!spec.Outline.IsEmpty)
						{
							if (row == firstRow)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeTop, spec.Outline, ExcelLineStyle.Thin);
							if (row == lastRow)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeBottom, spec.Outline, ExcelLineStyle.Thin);
							if (column == firstColumn && !spec.OutlineTopBottomOnly)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeLeft, spec.Outline, ExcelLineStyle.Thin);
							if (column == lastColumn && !spec.OutlineTopBottomOnly)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeRight, spec.Outline, ExcelLineStyle.Thin);
						}
						if (!spec.InnerHorizontal.IsEmpty)
						{
							// Inner lines are set on both sides of every inner boundary, so
							// neighbouring cells agree on the shared edge.
							if (row < lastRow)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeBottom, spec.InnerHorizontal, ExcelLineStyle.Thin);
							if (row > firstRow)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeTop, spec.InnerHorizontal, ExcelLineStyle.Thin);
						}
						if (!spec.InnerVertical.IsEmpty)
						{
							if (column < lastColumn)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeRight, spec.InnerVertical, ExcelLineStyle.Thin);
							if (column > firstColumn)
								SetEdge(edges, lines, ExcelBordersIndex.EdgeLeft, spec.InnerVertical, ExcelLineStyle.Thin);
						}
						if (!spec.BandBorder.IsEmpty && rowBand)
						{
							SetEdge(edges, lines, ExcelBordersIndex.EdgeTop, spec.BandBorder, ExcelLineStyle.Thin);
							SetEdge(edges, lines, ExcelBordersIndex.EdgeBottom, spec.BandBorder, ExcelLineStyle.Thin);
						}
						if (isHeader && !spec.HeaderBottom.IsEmpty)
							SetEdge(edges, lines, ExcelBordersIndex.EdgeBottom, spec.HeaderBottom, spec.HeaderBottomStyle);
						// The top of the first data row repeats the header rule. The check
						// headerRow > 0 excludes the -1 used for a hidden header.
						if (row == firstData && headerRow > 0 && !spec.HeaderBottom.IsEmpty)
							SetEdge(edges, lines, ExcelBordersIndex.EdgeTop, spec.HeaderBottom, spec.HeaderBottomStyle);
						if (isTotal && !spec.TotalTop.IsEmpty)
							SetEdge(edges, lines, ExcelBordersIndex.EdgeTop, spec.TotalTop, ExcelLineStyle.Double);
						// The row above the total row carries the same double rule on its bottom
						// edge.
						if (row == totalRow - 1 && !spec.TotalTop.IsEmpty)
							SetEdge(edges, lines, ExcelBordersIndex.EdgeBottom, spec.TotalTop, ExcelLineStyle.Double);
						if (edges.Count == 0)
							continue;
						// A border the user set on the cell keeps its own line and colour.
						Dictionary<ExcelBordersIndex, Color> applied = new Dictionary<ExcelBordersIndex, Color>();
						foreach (KeyValuePair<ExcelBordersIndex, Color> edge in edges)
						{
							IBorder border = style.Borders[edge.Key];
							// A border the cell already has keeps its own line and colour, so only
							// empty edges are written.
							if (border.LineStyle != ExcelLineStyle.None)
								continue;
							border.LineStyle = lines[edge.Key];
							border.ColorRGB = edge.Value;
							applied[edge.Key] = edge.Value;
						}
						if (applied.Count > 0)
							borders[RangeImpl.GetCellIndex(column, row)] = applied;
					}
				}
			}
			return borders;
		}

		/// <summary>
		/// Gives the style's font colour to the runs of cells in the row whose font has no colour of
		/// its own (black). Black needs no entry, so only coloured styles add ranges.
		/// </summary>
		private static void AddFontColor(IWorksheet sheet, Dictionary<IRange, Color> fontColors, int row, int firstColumn, int lastColumn, Color color)
		{
			// Black or empty colours return with no entry.
			if (color.IsEmpty || (color.R == 0 && color.G == 0 && color.B == 0))
				return;
			int start = -1;
			// The extra pass at lastColumn + 1 always counts as not plain, which closes a run
			// still open at the end. For example, over columns 1 to 4 with column 3 red, this
			// gives runs 1 to 2 and 4 to 4.
			for (int column = firstColumn; column <= lastColumn + 1; column++)
			{
				bool plain = false;
				if (column <= lastColumn)
				{
					Color own = sheet.Range[row, column].CellStyle.Font.RGBColor;
					plain = own.R == 0 && own.G == 0 && own.B == 0;
				}
				if (plain && start < 0)
					start = column;
				else if (!plain && start >= 0)
				{
					fontColors[sheet.Range[row, start, row, column - 1]] = color;
					start = -1;
				}
			}
		}

		/// <summary>
		/// Keeps the colour map and the line-style map keyed on the same edges.
		/// </summary>
		private static void SetEdge(Dictionary<ExcelBordersIndex, Color> edges, Dictionary<ExcelBordersIndex, ExcelLineStyle> lines, ExcelBordersIndex index, Color color, ExcelLineStyle line)
		{
			edges[index] = color;
			lines[index] = line;
		}
	}
}
