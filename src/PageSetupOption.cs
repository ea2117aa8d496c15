using System;
using System.Collections.Generic;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// The print settings of one worksheet the layout needs: print areas, repeated title rows and
	/// columns, and manual page breaks.
	/// </summary>
	internal class PageSetupOption
	{
		private readonly WorksheetImpl _sheet;
		private readonly ExcelToPdfConverter _converter;
		// Rows and columns that start a new page (manual breaks), ascending.
		private readonly List<int> _rowBreaks = new List<int>();
		private readonly List<int> _columnBreaks = new List<int>();

		/// <summary>
		/// Options of a chart sheet: no print area, titles or breaks.
		/// </summary>
		internal PageSetupOption()
		{
			RowIndexes = new List<int>();
			ColumnIndexes = new List<int>();
		}

		internal PageSetupOption(WorksheetImpl sheet, IRange usedRange, ExcelToPdfConverter converter) : this()
		{
			_sheet = sheet;
			_converter = converter;
			IPageSetup pageSetup = sheet.PageSetup;
			int lastRow = usedRange != null ? Math.Max(usedRange.LastRow, 1) : 1;
			int lastColumn = usedRange != null ? Math.Max(usedRange.LastColumn, 1) : 1;

			string printArea = pageSetup.PrintArea;
			if (!string.IsNullOrEmpty(printArea) && !printArea.Contains("#REF"))
			{
				List<IRange> areas = new List<IRange>();
				foreach (string part in printArea.Split(','))
				{
					int[] bounds = ParseReference(part, lastRow, lastColumn);
					if (bounds != null)
						areas.Add(sheet.Range[bounds[0], bounds[1], bounds[2], bounds[3]]);
				}
				if (areas.Count > 0)
				{
					PrintAreas = areas.ToArray();
					HasPrintArea = true;
				}
			}

			int[] titleRows = ParseReference(pageSetup.PrintTitleRows, lastRow, lastColumn);
			if (titleRows != null)
			{
				HasPrintTitleRows = true;
				PrintTitleFirstRow = titleRows[0];
				PrintTitleLastRow = titleRows[2];
				double pixels = 0;
				for (int row = PrintTitleFirstRow; row <= PrintTitleLastRow; row++)
					pixels += sheet.GetRowHeightInPixelsWithDoubleValue(row);
				TitleRowHeight = ToPoints((float)pixels);
			}
			int[] titleColumns = ParseReference(pageSetup.PrintTitleColumns, lastRow, lastColumn);
			if (titleColumns != null)
			{
				HasPrintTitleColumns = true;
				PrintTitleFirstColumn = titleColumns[1];
				PrintTitleLastColumn = titleColumns[3];
				double pixels = 0;
				for (int column = PrintTitleFirstColumn; column <= PrintTitleLastColumn; column++)
					pixels += sheet.GetColumnWidthInPixelsWithDoubleValue(column);
				TitleColumnWidth = ToPoints((float)pixels);
			}

			for (int i = 0; i < sheet.HPageBreaks.Count; i++)
			{
				int row = sheet.HPageBreaks[i].Location.Row;
				if (row > 1 && !_rowBreaks.Contains(row))
					_rowBreaks.Add(row);
			}
			for (int i = 0; i < sheet.VPageBreaks.Count; i++)
			{
				int column = sheet.VPageBreaks[i].Location.Column;
				if (column > 1 && !_columnBreaks.Contains(column))
					_columnBreaks.Add(column);
			}
			_rowBreaks.Sort();
			_columnBreaks.Sort();
			HasHorizontalBreak = _rowBreaks.Count > 0;
			HasVerticalBreak = _columnBreaks.Count > 0;
		}

		internal WorksheetImpl Sheet { get { return _sheet; } }

		internal bool HasPrintArea { get; private set; }
		internal IRange[] PrintAreas { get; private set; }
		internal bool HasHorizontalBreak { get; private set; }
		internal bool HasVerticalBreak { get; private set; }

		internal bool HasPrintTitleRows { get; private set; }
		internal bool HasPrintTitleColumns { get; private set; }
		internal int PrintTitleFirstRow { get; private set; }
		internal int PrintTitleLastRow { get; private set; }
		internal int PrintTitleFirstColumn { get; private set; }
		internal int PrintTitleLastColumn { get; private set; }
		/// <summary>Height in points of the repeated title rows.</summary>
		internal float TitleRowHeight { get; private set; }
		/// <summary>Width in points of the repeated title columns.</summary>
		internal float TitleColumnWidth { get; private set; }
		/// <summary>Positions (1-based) of the row strips of a range that repeat the title rows.</summary>
		internal List<int> RowIndexes { get; private set; }
		/// <summary>Positions (1-based) of the column strips of a range that repeat the title columns.</summary>
		internal List<int> ColumnIndexes { get; private set; }

		/// <summary>
		/// Cuts the ranges at the manual page breaks that lie inside them, in the sheet's page
		/// order. Fit-to-one-page layouts ignore the breaks in the fitted direction, and a sheet
		/// scaled by its own fit-to-pages setting ignores them all, as Excel does.
		/// </summary>
		internal IRange[] GetBreakRanges(LayoutOptions layoutOptions, IRange[] ranges)
		{
			PageSetupBaseImpl setup = _sheet != null ? _sheet.PageSetup as PageSetupBaseImpl : null;
			if (setup != null && setup.IsFitToPage && layoutOptions != LayoutOptions.NoScaling)
				return ranges;
			bool useRowBreaks = HasHorizontalBreak && layoutOptions != LayoutOptions.FitSheetOnOnePage && layoutOptions != LayoutOptions.FitAllRowsOnOnePage;
			bool useColumnBreaks = HasVerticalBreak && layoutOptions != LayoutOptions.FitSheetOnOnePage && layoutOptions != LayoutOptions.FitAllColumnsOnOnePage;
			if (_sheet == null || (!useRowBreaks && !useColumnBreaks))
				return ranges;
			bool downThenOver = _sheet.PageSetup.Order == ExcelOrder.DownThenOver;
			List<IRange> result = new List<IRange>();
			foreach (IRange range in ranges)
			{
				List<int[]> rowParts = Split(range.Row, range.LastRow, useRowBreaks ? _rowBreaks : null);
				List<int[]> columnParts = Split(range.Column, range.LastColumn, useColumnBreaks ? _columnBreaks : null);
				int outer = downThenOver ? columnParts.Count : rowParts.Count;
				int inner = downThenOver ? rowParts.Count : columnParts.Count;
				for (int i = 0; i < outer; i++)
				{
					for (int j = 0; j < inner; j++)
					{
						int[] rows = downThenOver ? rowParts[j] : rowParts[i];
						int[] columns = downThenOver ? columnParts[i] : columnParts[j];
						result.Add(_sheet.Range[rows[0], columns[0], rows[1], columns[1]]);
					}
				}
			}
			return result.ToArray();
		}

		private static List<int[]> Split(int first, int last, List<int> breaks)
		{
			List<int[]> parts = new List<int[]>();
			int start = first;
			if (breaks != null)
			{
				foreach (int index in breaks)
				{
					if (index > start && index <= last)
					{
						parts.Add(new[] { start, index - 1 });
						start = index;
					}
				}
			}
			parts.Add(new[] { start, last });
			return parts;
		}

		internal float ToPoints(float pixels)
		{
			if (_converter != null && _converter.Pdf_UnitConverter != null)
				return _converter.Pdf_UnitConverter.ConvertFromPixels(pixels, PdfGraphicsUnit.Point);
			return pixels * 0.75f;
		}

		/// <summary>
		/// Reads "A1:D20", "$1:$3", "$A:$B" or "A1" (a sheet name before '!' is dropped) into
		/// {firstRow, firstColumn, lastRow, lastColumn}; whole rows or columns run to the used
		/// range's end. Null when the text is no reference.
		/// </summary>
		internal static int[] ParseReference(string reference, int lastRow, int lastColumn)
		{
			if (string.IsNullOrWhiteSpace(reference))
				return null;
			string text = reference.Trim().TrimStart('=');
			int bang = text.LastIndexOf('!');
			if (bang >= 0)
				text = text.Substring(bang + 1);
			text = text.Replace("$", string.Empty);
			string[] ends = text.Split(':');
			if (ends.Length > 2)
				return null;
			int[] first = ParseCell(ends[0]);
			int[] second = ends.Length == 2 ? ParseCell(ends[1]) : first;
			if (first == null || second == null)
				return null;
			int row1 = first[0], column1 = first[1], row2 = second[0], column2 = second[1];
			if (row1 == 0 && row2 == 0)
			{
				row1 = 1;
				row2 = lastRow;
			}
			if (column1 == 0 && column2 == 0)
			{
				column1 = 1;
				column2 = lastColumn;
			}
			if (row1 == 0 || row2 == 0 || column1 == 0 || column2 == 0)
				return null;
			return new[] { Math.Min(row1, row2), Math.Min(column1, column2), Math.Max(row1, row2), Math.Max(column1, column2) };
		}

		// "AB12" -> {12, 28}; a missing part is 0.
		private static int[] ParseCell(string cell)
		{
			cell = cell.Trim();
			int i = 0, column = 0, row = 0;
			while (i < cell.Length && char.IsLetter(cell[i]))
			{
				column = column * 26 + (char.ToUpperInvariant(cell[i]) - 'A' + 1);
				i++;
			}
			while (i < cell.Length && char.IsDigit(cell[i]))
			{
				row = row * 10 + (cell[i] - '0');
				i++;
			}
			if (i != cell.Length || cell.Length == 0 || column > WorkbookImpl.DEF_MAX_COLUMNS || row > WorkbookImpl.DEF_MAX_ROWS)
				return null;
			return new[] { row, column };
		}
	}
}
