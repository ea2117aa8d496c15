// Stand-in for the spreadsheet model's worksheet (Syncfusion.XlsIO IWorksheet, Syncfusion.XlsIO.Implementation WorksheetImpl), its rows, columns and merged areas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Parser.Biff_Records;

namespace Syncfusion.XlsIO
{
	public partial interface IWorksheet : IParentApplication
	{
		string Name { get; set; }
		int Index { get; }
		int TabIndex { get; }
		IWorkbook Workbook { get; }
		bool IsRightToLeft { get; set; }
		bool IsGridLinesVisible { get; set; }
		IPageSetup PageSetup { get; }
		IRange Range { get; }
		IRange this[int row, int column] { get; }
		IRange this[int row, int column, int lastRow, int lastColumn] { get; }
		IRange UsedRange { get; }
		IRange[] Rows { get; }
		IRange[] Columns { get; }
		IHyperLinks HyperLinks { get; }
		ICommentsCollection Comments { get; }
		IThreadedComments ThreadedComments { get; }
		ISparklineGroups SparklineGroups { get; }
		Syncfusion.XlsIO.Calculate.CalcEngine CalcEngine { get; }
		void EnableSheetCalculations();
		void DisableSheetCalculations();
		bool IsRowVisible(int rowIndex);
		bool IsColumnVisible(int columnIndex);
	}

	public partial interface IInternalWorksheet
	{
		RowStorage GetOrCreateRow(int rowIndex, bool bCreate);
	}

	public partial interface ISparklineGroups
	{
		int Count { get; }
	}
}

namespace Syncfusion.XlsIO.Parser.Biff_Records
{
	public partial class MergeCellsRecord
	{
		// Zero-based inclusive bounds of one merged area.
		public partial class MergedRegion
		{
			public MergedRegion(int rowFrom, int rowTo, int colFrom, int colTo)
			{
				RowFrom = rowFrom;
				RowTo = rowTo;
				ColumnFrom = colFrom;
				ColumnTo = colTo;
			}
			public int RowFrom { get; set; }
			public int RowTo { get; set; }
			public int ColumnFrom { get; set; }
			public int ColumnTo { get; set; }
			public bool Contains(int row, int col) => row >= RowFrom && row <= RowTo && col >= ColumnFrom && col <= ColumnTo;
		}
	}
}

namespace Syncfusion.XlsIO.Implementation.Collections
{
	// One stored row: its cells (keyed by one-based column), height and flags.
	public partial class RowStorage
	{
		internal readonly SortedDictionary<int, CellData> m_cells = new SortedDictionary<int, CellData>();
		public RowStorage(int row) { Row = row; }
		public int Row { get; }
		// Height in points; negative means the sheet default.
		public double Height { get; set; } = -1;
		public bool IsHidden { get; set; }
		public bool IsBadFontHeight { get; set; }
		public bool IsSpaceAboveRow { get; set; }
		public bool IsSpaceBelowRow { get; set; }
		// Zero-based first and last used columns, -1 when the row holds no cells.
		public int FirstColumn => m_cells.Count > 0 ? m_cells.Keys.First() - 1 : -1;
		public int LastColumn => m_cells.Count > 0 ? m_cells.Keys.Last() - 1 : -1;
	}

	public partial class CellRecordCollection
	{
		readonly WorksheetImpl m_sheet;
		public CellRecordCollection(WorksheetImpl sheet) { m_sheet = sheet; }
		public bool Contains(int row, int column) => m_sheet.GetCell(row, column) != null;
		public int GetExtendedFormatIndex(int row, int column) => m_sheet.GetCell(row, column)?.XF ?? 0;
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	// Spans of a merged area for each of its cells, keyed by RangeImpl.GetCellIndex.
	public partial class MergedCellInfo
	{
		public bool IsFirst { get; set; }
		public int RowSpan { get; set; }
		public int ColSpan { get; set; }
		public long FirstCellIndex { get; set; }
	}

	public partial class CellData
	{
		public WorksheetImpl.TRangeValueType Type;
		public double Number;
		public string Text;
		public bool Bool;
		public string Formula;
		public int XF;
		public RichTextString Rich;
		public string StyleName;
		public bool HasValue => Type != WorksheetImpl.TRangeValueType.Blank;
	}

	public partial class MergeCellsImpl : List<MergeCellsRecord.MergedRegion>
	{
		readonly WorksheetImpl m_sheet;
		public MergeCellsImpl(WorksheetImpl sheet) { m_sheet = sheet; }
		// Zero-based areas: X/Y are the first column/row, Width/Height the extra columns/rows.
		public HashSet<Rectangle> MergedRegions
		{
			get
			{
				HashSet<Rectangle> set = new HashSet<Rectangle>();
				foreach (MergeCellsRecord.MergedRegion m in this)
					set.Add(new Rectangle(m.ColumnFrom, m.RowFrom, m.ColumnTo - m.ColumnFrom, m.RowTo - m.RowFrom));
				return set;
			}
		}
		// The top-left cell's format, with the right edge of the region's right column and the bottom edge of its bottom row.
		// It is not one of the workbook's formats, so it has no index there.
		public ExtendedFormatImpl GetFormat(MergeCellsRecord.MergedRegion region)
		{
			ExtendedFormatImpl format = Format(region.RowFrom, region.ColumnFrom).CloneFormat();
			format.Index = -1;
			format.m_borders.m_borders[ExcelBordersIndex.EdgeRight] = Format(region.RowFrom, region.ColumnTo).m_borders.m_borders[ExcelBordersIndex.EdgeRight].CloneBorder(format.m_borders);
			format.m_borders.m_borders[ExcelBordersIndex.EdgeBottom] = Format(region.RowTo, region.ColumnFrom).m_borders.m_borders[ExcelBordersIndex.EdgeBottom].CloneBorder(format.m_borders);
			return format;
		}
		ExtendedFormatImpl Format(int row, int column) => m_sheet.ParentWorkbook.InnerExtFormats[m_sheet.GetXFIndex(row + 1, column + 1)];
		public MergeCellsRecord.MergedRegion Find(int row, int col) => Find(r => r.Contains(row - 1, col - 1));
	}

	public partial class ColumnInfo
	{
		public double Width = -1;
		public bool Hidden;
		public int XF;
	}

	public partial class WorksheetBaseImpl : CommonObject
	{
		public WorksheetBaseImpl(IApplication app, object parent) : base(app, parent) { }
		public WorkbookImpl Workbook => FindParent(typeof(WorkbookImpl)) as WorkbookImpl;
		public WorkbookImpl ParentWorkbook => Workbook;
		public string Name { get; set; }
		public int Index { get; set; }
		public int TabIndex { get; set; }
		public WorksheetVisibility Visibility { get; set; }
		public bool DefaultGridlineColor => GridLineColor == ExcelKnownColors.Black || GridLineColor == ExcelKnownColors.None;
		public ExcelKnownColors GridLineColor { get; set; } = ExcelKnownColors.None;
		// Pictures shown in header and footer sections, keyed "LH", "CH", "RH", "LF", "CF", "RF".
		public Dictionary<string, object> HeaderFooterShapes { get; } = new Dictionary<string, object>();
		public virtual double GetRowHeightInPixelsWithDoubleValue(int row) => 20;
		public virtual double GetColumnWidthInPixelsWithDoubleValue(int column) => 64;
	}

	public partial class WorksheetImpl : WorksheetBaseImpl, IWorksheet, IInternalWorksheet
	{
		[Flags]
		public enum TRangeValueType { Blank = 0, Error = 1, Boolean = 2, Number = 4, Formula = 8, String = 16, Time = 32 }

		internal readonly SortedDictionary<int, RowStorage> m_rows = new SortedDictionary<int, RowStorage>();
		internal readonly Dictionary<int, ColumnInfo> m_columns = new Dictionary<int, ColumnInfo>();
		double m_standardHeight = 15;
		double m_standardWidth = 8.43;

		public WorksheetImpl(IApplication app, WorkbookImpl book, string name) : base(app, book)
		{
			Name = name;
			CellRecords = new CellRecordCollection(this);
			MergeCells = new MergeCellsImpl(this);
			PageSetup = new PageSetupImpl(app, this);
			HyperLinks = new HyperLinksCollection(this);
			Comments = new CommentsCollection(this);
			ThreadedComments = new ThreadedCommentsCollection(this);
		}

		IWorkbook IWorksheet.Workbook => Workbook;
		public bool IsRightToLeft { get; set; }
		public bool IsGridLinesVisible { get; set; } = true;
		public CellRecordCollection CellRecords { get; }
		public MergeCellsImpl MergeCells { get; }
		public bool HasMergedCells => MergeCells.Count > 0;
		public PageSetupImpl PageSetup { get; }
		IPageSetup IWorksheet.PageSetup => PageSetup;
		public PageSetupBaseImpl PageSetupBase => PageSetup;
		public IHyperLinks HyperLinks { get; }
		public ICommentsCollection Comments { get; }
		public IThreadedComments ThreadedComments { get; }
		/// <summary>
		/// Nothing in this stub fills this collection, so Count stays 0 for every sheet. In XlsIO,
		/// a loaded workbook lists the sheet's sparkline groups here.
		/// </summary>
		public ISparklineGroups SparklineGroups { get; } = new SparklineGroupsCollection();
		public Syncfusion.XlsIO.Calculate.CalcEngine CalcEngine { get; private set; }
		public void EnableSheetCalculations() => CalcEngine = new Syncfusion.XlsIO.Calculate.CalcEngine();
		public void DisableSheetCalculations() => CalcEngine = null;

		public IRange Range => new RangeImpl(Application, this, 1, 1, Workbook.MaxRowCount, Workbook.MaxColumnCount);
		public IRange this[int row, int column] => new RangeImpl(Application, this, row, column, row, column);
		public IRange this[int row, int column, int lastRow, int lastColumn] => new RangeImpl(Application, this, row, column, lastRow, lastColumn);
		public IRange this[string name] => GetRangeByString(name, false);

		// "A1", "A1:C3", "Sheet1!B2", "$A$1" or a defined name.
		public IRange GetRangeByString(string name, bool hasFormula)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string address = name.TrimStart('=');
			string sheetName = RangeImpl.GetWorksheetName(ref address);
			WorksheetImpl sheet = this;
			if (sheetName != null)
				sheet = (WorksheetImpl)Workbook.Worksheets[sheetName] ?? this;
			string[] parts = address.Replace("$", "").Split(':');
			if (RangeImpl.TryParseCell(parts[0], out int r1, out int c1))
			{
				int r2 = r1, c2 = c1;
				if (parts.Length > 1 && !RangeImpl.TryParseCell(parts[1], out r2, out c2))
					return null;
				return new RangeImpl(Application, sheet, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
			}
			// Whole columns ("A:C") and whole rows ("1:3").
			if (parts.Length == 2)
			{
				if (int.TryParse(parts[0], out int rowFrom) && int.TryParse(parts[1], out int rowTo) && rowFrom > 0 && rowTo > 0)
					return new RangeImpl(Application, sheet, Math.Min(rowFrom, rowTo), 1, Math.Max(rowFrom, rowTo), Workbook.MaxColumnCount);
				if (RangeImpl.TryParseCell(parts[0] + "1", out _, out int colFrom) && RangeImpl.TryParseCell(parts[1] + "1", out _, out int colTo))
					return new RangeImpl(Application, sheet, 1, Math.Min(colFrom, colTo), Workbook.MaxRowCount, Math.Max(colFrom, colTo));
			}
			IName n = Workbook.Names[name];
			return n?.RefersToRange;
		}

		internal CellData GetCell(int row, int column) => m_rows.TryGetValue(row, out RowStorage r) && r.m_cells.TryGetValue(column, out CellData c) ? c : null;
		(int r1, int c1, int r2, int c2)? m_bounds;
		// Drops the cached used bounds; every cell write goes through GetOrCreateCell, which calls this.
		internal void Invalidate() => m_bounds = null;
		internal CellData GetOrCreateCell(int row, int column)
		{
			m_bounds = null;
			RowStorage r = GetOrCreateRow(row - 1, true);
			if (!r.m_cells.TryGetValue(column, out CellData c))
			{
				c = new CellData();
				c.XF = m_columns.TryGetValue(column, out ColumnInfo ci) ? ci.XF : 0;
				r.m_cells[column] = c;
			}
			return c;
		}
		public RowStorage GetOrCreateRow(int rowIndex, bool bCreate)
		{
			if (m_rows.TryGetValue(rowIndex + 1, out RowStorage r))
				return r;
			if (!bCreate)
				return null;
			return m_rows[rowIndex + 1] = new RowStorage(rowIndex + 1);
		}
		internal IEnumerable<(int row, int col, CellData cell)> AllCells()
		{
			foreach (KeyValuePair<int, RowStorage> r in m_rows)
				foreach (KeyValuePair<int, CellData> c in r.Value.m_cells)
					yield return (r.Key, c.Key, c.Value);
		}

		public void SetNumber(int row, int column, double value) => this[row, column].Number = value;

		public TRangeValueType GetCellType(int row, int column, bool bNeedFormulaSubType)
		{
			CellData c = GetCell(row, column);
			if (c == null)
				return TRangeValueType.Blank;
			if (!bNeedFormulaSubType && (c.Type & TRangeValueType.Formula) != 0)
				return TRangeValueType.Formula;
			return c.Type;
		}
		public int GetXFIndex(int row, int column)
		{
			CellData c = GetCell(row, column);
			if (c != null)
				return c.XF;
			return m_columns.TryGetValue(column, out ColumnInfo ci) ? ci.XF : 0;
		}

		public bool IsEmpty => !AllCells().Any();
		public int LastColumn => UsedBounds().c2;
		(int r1, int c1, int r2, int c2) UsedBounds() => m_bounds ??= ComputeBounds();
		(int r1, int c1, int r2, int c2) ComputeBounds()
		{
			int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
			foreach ((int row, int col, CellData cell) in AllCells())
			{
				if (!cell.HasValue && cell.XF == 0)
					continue;
				r1 = Math.Min(r1, row);
				r2 = Math.Max(r2, row);
				c1 = Math.Min(c1, col);
				c2 = Math.Max(c2, col);
			}
			foreach (MergeCellsRecord.MergedRegion m in MergeCells)
			{
				if (r2 == 0)
					break;
				if (m.RowFrom + 1 >= r1 && m.RowFrom + 1 <= r2 && m.ColumnFrom + 1 >= c1 && m.ColumnFrom + 1 <= c2)
				{
					r2 = Math.Max(r2, m.RowTo + 1);
					c2 = Math.Max(c2, m.ColumnTo + 1);
				}
			}
			return r2 == 0 ? (1, 1, 1, 1) : (r1, c1, r2, c2);
		}
		// The cells that hold values or styles; a single A1 cell for an empty sheet.
		public IRange UsedRange
		{
			get
			{
				(int r1, int c1, int r2, int c2) = UsedBounds();
				return new RangeImpl(Application, this, r1, c1, r2, c2);
			}
		}
		public IRange[] Rows => IsEmpty ? new IRange[0] : UsedRange.Rows;
		public IRange[] Columns => IsEmpty ? new IRange[0] : UsedRange.Columns;

		// Row heights are kept in points, column widths in characters of the standard font's digit width.
		public double StandardHeight { get => m_standardHeight; set => m_standardHeight = value; }
		public double StandardWidth { get => m_standardWidth; set => m_standardWidth = value; }
		/// <summary>
		/// The stub uses a fixed 7-pixel digit width and 5 pixels of padding, so 8.43 becomes
		/// trunc(8.43 * 7 + 5) = 64 pixels. Excel instead derives both numbers from the workbook's
		/// standard font, so a sheet with another default font measures differently here.
		/// </summary>
		public static int ColumnWidthToPixels(double width) => width <= 0 ? 0 : width < 1 ? (int)Math.Round(width * 12) : (int)Math.Truncate(width * 7 + 5);
		public static double PixelsToColumnWidth(double pixels) => pixels <= 0 ? 0 : pixels < 12 ? pixels / 12 : Math.Round((pixels - 5) / 7.0, 2);
		public void SetRowHeight(int row, double points) => GetOrCreateRow(row - 1, true).Height = points;
		public void SetColumnWidth(int column, double width) => Column(column).Width = width;
		public void SetColumnWidthInPixels(int column, int pixels) => SetColumnWidth(column, PixelsToColumnWidth(pixels));
		internal ColumnInfo Column(int column)
		{
			if (!m_columns.TryGetValue(column, out ColumnInfo ci))
				m_columns[column] = ci = new ColumnInfo();
			return ci;
		}
		public double GetRowHeight(int row) => m_rows.TryGetValue(row, out RowStorage r) && r.Height >= 0 ? r.Height : m_standardHeight;
		public double GetColumnWidth(int column) => m_columns.TryGetValue(column, out ColumnInfo ci) && ci.Width >= 0 ? ci.Width : m_standardWidth;
		public int GetColumnWidthInPixels(int column) => (int)GetColumnWidthInPixelsWithDoubleValue(column);
		// Hidden rows and columns measure zero.
		public override double GetRowHeightInPixelsWithDoubleValue(int row) => IsRowVisible(row) ? GetRowHeight(row) * 96.0 / 72.0 : 0;
		public override double GetColumnWidthInPixelsWithDoubleValue(int column) => IsColumnVisible(column) ? ColumnWidthToPixels(GetColumnWidth(column)) : 0;
		public bool IsRowVisible(int rowIndex) => !(m_rows.TryGetValue(rowIndex, out RowStorage r) && (r.IsHidden || r.Height == 0));
		public bool IsColumnVisible(int columnIndex) => !(m_columns.TryGetValue(columnIndex, out ColumnInfo ci) && (ci.Hidden || ci.Width == 0));

		// Every cell of every merged area, pointing at the area's first cell.
		public Dictionary<long, MergedCellInfo> BuildMergedRegions()
		{
			Dictionary<long, MergedCellInfo> result = new Dictionary<long, MergedCellInfo>();
			foreach (MergeCellsRecord.MergedRegion m in MergeCells)
			{
				long first = RangeImpl.GetCellIndex(m.ColumnFrom + 1, m.RowFrom + 1);
				for (int r = m.RowFrom + 1; r <= m.RowTo + 1; r++)
					for (int c = m.ColumnFrom + 1; c <= m.ColumnTo + 1; c++)
					{
						long key = RangeImpl.GetCellIndex(c, r);
						result[key] = new MergedCellInfo { IsFirst = key == first, RowSpan = m.RowTo - m.RowFrom + 1, ColSpan = m.ColumnTo - m.ColumnFrom + 1, FirstCellIndex = first };
					}
			}
			return result;
		}

		// Size in pixels of the cell's shown text in the cell's font (one line per text line).
		public SizeF MeasureCell(IRange cell, bool bAutoFitRows, bool ignoreRotation)
		{
			// The stub ignores bAutoFitRows and ignoreRotation and measures the text unwrapped and
			// unrotated. XlsIO's measurement takes the cell's rotation into account unless
			// ignoreRotation is set.
			string text = cell.DisplayText ?? string.Empty;
			IFont f = cell.CellStyle.Font;
			return MeasureString(text, f);
		}
		internal static SizeF MeasureString(string text, IFont f)
		{
			SKFontStyle st = new SKFontStyle(f.Bold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, f.Italic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
			using SKTypeface face = SKTypeface.FromFamilyName(f.FontName, st) ?? SKTypeface.Default;
			using SKFont font = new SKFont(face, (float)(f.Size * 96.0 / 72.0));
			float width = 0;
			string[] lines = text.Split('\n');
			foreach (string line in lines)
				width = Math.Max(width, font.MeasureText(line));
			float lineHeight = font.Spacing;
			return new SizeF(width, lineHeight * lines.Length);
		}
	}

	public partial class SparklineGroupsCollection : List<object>, ISparklineGroups
	{
	}
}
