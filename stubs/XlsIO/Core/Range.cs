// Stand-in for the spreadsheet model's ranges and cells (Syncfusion.XlsIO IRange, Syncfusion.XlsIO.Implementation RangeImpl, MigrantRangeImpl), hyperlinks and comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Color = Syncfusion.Drawing.Color;

namespace Syncfusion.XlsIO
{
	public partial interface IRange : IParentApplication, IEnumerable<IRange>
	{
		int Row { get; }
		int Column { get; }
		int LastRow { get; }
		int LastColumn { get; }
		IWorksheet Worksheet { get; }
		string Address { get; }
		string AddressLocal { get; }
		IRange this[int row, int column] { get; }
		IRange this[int row, int column, int lastRow, int lastColumn] { get; }
		IRange this[string name] { get; }
		IRange[] Cells { get; }
		int Count { get; }
		IRange[] Rows { get; }
		IRange[] Columns { get; }
		string Value { get; set; }
		string Text { get; set; }
		double Number { get; set; }
		string Formula { get; set; }
		double FormulaNumberValue { get; set; }
		string FormulaStringValue { get; set; }
		string CalculatedValue { get; }
		string DisplayText { get; }
		bool HasFormula { get; }
		bool HasNumber { get; }
		bool HasString { get; }
		bool HasFormulaNumberValue { get; }
		bool HasRichText { get; }
		bool HasStyle { get; }
		bool IsBlank { get; }
		IRichTextString RichText { get; }
		IStyle CellStyle { get; set; }
		string CellStyleName { get; set; }
		string NumberFormat { get; set; }
		ExcelHAlign HorizontalAlignment { get; set; }
		ExcelVAlign VerticalAlignment { get; set; }
		bool WrapText { get; set; }
		IBorders Borders { get; }
		IRange MergeArea { get; }
		void Merge();
		double RowHeight { get; set; }
		double ColumnWidth { get; set; }
		void AutofitColumns();
		void AutofitRows();
		IHyperLinks Hyperlinks { get; }
		ICommentShape Comment { get; }
		ICommentShape AddComment();
	}

	public partial interface IHyperLink : IParentApplication
	{
		ExcelHyperLinkType Type { get; set; }
		string Address { get; set; }
		string TextToDisplay { get; set; }
		string ScreenTip { get; set; }
		IRange Range { get; }
	}

	public partial interface IHyperLinks : IEnumerable<IHyperLink>
	{
		int Count { get; }
		IHyperLink this[int index] { get; }
		IHyperLink Add(IRange range);
		IHyperLink Add(IRange range, ExcelHyperLinkType type, string address, string screenTip);
		IHyperLink Add(IShape shape);
	}

	public partial interface ICommentsCollection : IEnumerable<IComment>
	{
		int Count { get; }
		IComment this[int index] { get; }
	}

	public partial interface IThreadedComments
	{
		IThreadedComment this[int row, int column] { get; }
		IThreadedComment Add(IRange cell, string author, string text);
	}

	public partial interface IThreadedComment
	{
		IThreadedComment AddReply(string text, string author);
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	public partial class RangeImpl : CommonObject, IRange
	{
		protected WorksheetImpl m_sheet;
		protected int m_row, m_col, m_lastRow, m_lastCol;
		public bool m_bAutofitText;
		public bool updateCellValue = true;

		public RangeImpl(IApplication app, WorksheetImpl sheet, int row, int column, int lastRow, int lastColumn) : base(app, sheet)
		{
			m_sheet = sheet;
			m_row = row;
			m_col = column;
			m_lastRow = lastRow;
			m_lastCol = lastColumn;
		}

		#region Addressing
		public int Row => m_row;
		public int Column => m_col;
		public int LastRow => m_lastRow;
		public int LastColumn => m_lastCol;
		public int FirstRow => m_row;
		public int FirstColumn => m_col;
		public bool IsSingleCell => m_row == m_lastRow && m_col == m_lastCol;
		public IWorksheet Worksheet => m_sheet;
		public WorkbookImpl Workbook => m_sheet.ParentWorkbook;
		public string AddressLocal => IsSingleCell ? GetCellName(m_col, m_row) : GetCellName(m_col, m_row) + ":" + GetCellName(m_lastCol, m_lastRow);
		public string Address => m_sheet.Name + "!" + AddressLocal;
		public IRange this[int row, int column] => new RangeImpl(Application, m_sheet, row, column, row, column);
		public IRange this[int row, int column, int lastRow, int lastColumn] => new RangeImpl(Application, m_sheet, row, column, lastRow, lastColumn);
		public IRange this[string name] => m_sheet.GetRangeByString(name, false);
		public RowStorage RowStorage => m_sheet.GetOrCreateRow(m_row - 1, false);
		public int Count => (int)Math.Min(int.MaxValue, Area);
		long Area => (long)(m_lastRow - m_row + 1) * (m_lastCol - m_col + 1);

		public IRange[] Cells
		{
			get
			{
				List<IRange> list = new List<IRange>();
				foreach ((int r, int c) in Coordinates())
					list.Add(this[r, c]);
				return list.ToArray();
			}
		}
		public IRange[] Rows
		{
			get
			{
				IRange[] rows = new IRange[m_lastRow - m_row + 1];
				for (int i = 0; i < rows.Length; i++)
					rows[i] = this[m_row + i, m_col, m_row + i, m_lastCol];
				return rows;
			}
		}
		public IRange[] Columns
		{
			get
			{
				IRange[] cols = new IRange[m_lastCol - m_col + 1];
				for (int i = 0; i < cols.Length; i++)
					cols[i] = this[m_row, m_col + i, m_lastRow, m_col + i];
				return cols;
			}
		}
		// All cells of small ranges; only the stored cells of very large ones (whole rows or columns).
		IEnumerable<(int r, int c)> Coordinates()
		{
			if (Area <= 100000)
			{
				for (int r = m_row; r <= m_lastRow; r++)
					for (int c = m_col; c <= m_lastCol; c++)
						yield return (r, c);
				yield break;
			}
			List<(int, int)> stored = new List<(int, int)>();
			foreach ((int r, int c, CellData cell) in StoredCells())
				stored.Add((r, c));
			foreach ((int, int) rc in stored)
				yield return rc;
		}
		// The stored cells inside the range, found through whichever of range or storage is smaller.
		internal IEnumerable<(int r, int c, CellData cell)> StoredCells()
		{
			SortedDictionary<int, RowStorage> rows = m_sheet.m_rows;
			IEnumerable<RowStorage> inRange = m_lastRow - m_row + 1 <= rows.Count
				? Enumerable.Range(m_row, m_lastRow - m_row + 1).Select(r => rows.TryGetValue(r, out RowStorage rs) ? rs : null).Where(rs => rs != null)
				: rows.Values.Where(rs => rs.Row >= m_row && rs.Row <= m_lastRow);
			foreach (RowStorage rs in inRange)
			{
				if (m_lastCol - m_col + 1 <= rs.m_cells.Count)
				{
					for (int c = m_col; c <= m_lastCol; c++)
						if (rs.m_cells.TryGetValue(c, out CellData d))
							yield return (rs.Row, c, d);
				}
				else
				{
					foreach (KeyValuePair<int, CellData> kv in rs.m_cells)
						if (kv.Key >= m_col && kv.Key <= m_lastCol)
							yield return (rs.Row, kv.Key, kv.Value);
				}
			}
		}
		public IEnumerator<IRange> GetEnumerator()
		{
			foreach ((int r, int c) in Coordinates())
				yield return this[r, c];
		}
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public static long GetCellIndex(int column, int row) => ((long)row << 32) + column;
		public static int GetRowFromCellIndex(long index) => (int)(index >> 32);
		public static int GetColumnFromCellIndex(long index) => (int)(index & 0xFFFFFFFF);
		public static string GetColumnName(int column)
		{
			StringBuilder sb = new StringBuilder();
			while (column > 0)
			{
				int m = (column - 1) % 26;
				sb.Insert(0, (char)('A' + m));
				column = (column - 1) / 26;
			}
			return sb.ToString();
		}
		public static string GetCellName(int column, int row) => GetColumnName(column) + row.ToString(CultureInfo.InvariantCulture);
		public static bool TryParseCell(string cell, out int row, out int column)
		{
			row = column = 0;
			int i = 0;
			cell = cell.Trim().ToUpperInvariant();
			while (i < cell.Length && cell[i] >= 'A' && cell[i] <= 'Z')
				column = column * 26 + (cell[i++] - 'A' + 1);
			if (i == 0 || i == cell.Length || !int.TryParse(cell.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row))
				return false;
			return row > 0 && column > 0 && column <= WorkbookImpl.DEF_MAX_COLUMNS;
		}
		// Splits "Sheet1!A1" (or "'My sheet'!A1") into the sheet name (returned) and the address (left in address).
		public static string GetWorksheetName(ref string address)
		{
			if (address == null)
				return null;
			int i = address.LastIndexOf('!');
			if (i < 0)
				return null;
			string name = address.Substring(0, i).Trim('\'', '=');
			address = address.Substring(i + 1);
			return name;
		}
		public static HatchStyle GetHatchStyle(ExcelPattern pattern)
		{
			switch (pattern)
			{
				case ExcelPattern.Percent50: return HatchStyle.Percent50;
				case ExcelPattern.Percent25: return HatchStyle.Percent25;
				case ExcelPattern.Percent12: return HatchStyle.Percent10;
				case ExcelPattern.Percent06: return HatchStyle.Percent05;
				case ExcelPattern.Percent70: return HatchStyle.Percent70;
				case ExcelPattern.Percent60: return HatchStyle.Percent60;
				case ExcelPattern.Percent10: return HatchStyle.Percent10;
				case ExcelPattern.Percent05: return HatchStyle.Percent05;
				case ExcelPattern.DarkHorizontal: return HatchStyle.DarkHorizontal;
				case ExcelPattern.DarkVertical: return HatchStyle.DarkVertical;
				case ExcelPattern.DarkDownwardDiagonal: return HatchStyle.DarkDownwardDiagonal;
				case ExcelPattern.DarkUpwardDiagonal: return HatchStyle.DarkUpwardDiagonal;
				case ExcelPattern.ForwardDiagonal: return HatchStyle.ForwardDiagonal;
				case ExcelPattern.Horizontal: return HatchStyle.Horizontal;
				case ExcelPattern.Vertical: return HatchStyle.Vertical;
				case ExcelPattern.LightDownwardDiagonal: return HatchStyle.LightDownwardDiagonal;
				case ExcelPattern.LightUpwardDiagonal: return HatchStyle.LightUpwardDiagonal;
				case ExcelPattern.Angle: return HatchStyle.DiagonalCross;
				default: return HatchStyle.None;
			}
		}
		#endregion

		#region Values
		CellData Cell => m_sheet.GetCell(m_row, m_col);
		CellData Ensure() => m_sheet.GetOrCreateCell(m_row, m_col);
		void ForEachCell(Action<CellData> act)
		{
			foreach ((int r, int c) in Coordinates())
				act(m_sheet.GetOrCreateCell(r, c));
			m_sheet.ParentWorkbook.IsCellModified = true;
		}
		void SetValue(WorksheetImpl.TRangeValueType type, double number, string text, bool b)
		{
			ForEachCell(c =>
			{
				c.Type = type;
				c.Number = number;
				c.Text = text;
				c.Bool = b;
				c.Formula = null;
				c.Rich = null;
			});
		}
		public string Text
		{
			get
			{
				CellData c = Cell;
				if (c == null || !c.HasValue)
					return null;
				return (c.Type & WorksheetImpl.TRangeValueType.String) != 0 ? c.Text : DisplayText;
			}
			set
			{
				SetValue(WorksheetImpl.TRangeValueType.String, 0, value, false);
				// Text with line breaks wraps, as when it is typed with line breaks.
				if (value != null && value.IndexOf('\n') >= 0 && !WrapText)
					WrapText = true;
			}
		}
		public double Number
		{
			get
			{
				CellData c = Cell;
				return c != null && (c.Type & WorksheetImpl.TRangeValueType.Number) != 0 ? c.Number : double.NaN;
			}
			set => SetValue(WorksheetImpl.TRangeValueType.Number, value, null, false);
		}
		public DateTime DateTime
		{
			get
			{
				CellData c = Cell;
				return c != null && (c.Type & WorksheetImpl.TRangeValueType.Number) != 0 ? DateTime.FromOADate(c.Number) : DateTime.MinValue;
			}
			set
			{
				SetValue(WorksheetImpl.TRangeValueType.Number, value.ToOADate(), null, false);
				if (NumberFormat == "General")
					NumberFormat = value.TimeOfDay == TimeSpan.Zero ? "m/d/yyyy" : "m/d/yyyy h:mm";
			}
		}
		public bool Boolean
		{
			get => Cell?.Bool ?? false;
			set => SetValue(WorksheetImpl.TRangeValueType.Boolean, 0, null, value);
		}
		public string Error
		{
			get => Cell != null && (Cell.Type & WorksheetImpl.TRangeValueType.Error) != 0 ? Cell.Text : null;
			set => SetValue(WorksheetImpl.TRangeValueType.Error, 0, value, false);
		}
		// Text typed into a cell: formulas, numbers, booleans, dates and errors are recognised as such.
		public string Value
		{
			get
			{
				CellData c = Cell;
				if (c == null)
					return string.Empty;
				if (c.Formula != null)
					return "=" + c.Formula;
				if ((c.Type & WorksheetImpl.TRangeValueType.Number) != 0)
					return c.Number.ToString("R", CultureInfo.InvariantCulture);
				if (c.Type == WorksheetImpl.TRangeValueType.Boolean)
					return c.Bool ? "TRUE" : "FALSE";
				return c.Text ?? string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					SetValue(WorksheetImpl.TRangeValueType.Blank, 0, null, false);
				else if (value.StartsWith("=") && value.Length > 1)
					Formula = value;
				else if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double d))
					Number = d;
				else if (value.EndsWith("%") && double.TryParse(value.TrimEnd('%'), NumberStyles.Float, CultureInfo.CurrentCulture, out d))
				{
					Number = d / 100;
					if (NumberFormat == "General")
						NumberFormat = "0%";
				}
				else if (string.Equals(value, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "FALSE", StringComparison.OrdinalIgnoreCase))
					Boolean = string.Equals(value, "TRUE", StringComparison.OrdinalIgnoreCase);
				else if (value.StartsWith("#") && FormulaEvaluator.IsError(value))
					Error = value;
				else if (value.IndexOfAny(new[] { '/', '-', ':' }) > 0 && DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dt))
					DateTime = dt;
				else
					Text = value;
			}
		}
		public object Value2
		{
			get
			{
				CellData c = Cell;
				if (c == null)
					return null;
				WorksheetImpl.TRangeValueType t = c.Type & ~WorksheetImpl.TRangeValueType.Formula;
				if (t == WorksheetImpl.TRangeValueType.Number) return c.Number;
				if (t == WorksheetImpl.TRangeValueType.Boolean) return c.Bool;
				return c.Text;
			}
			set
			{
				switch (value)
				{
					case null: SetValue(WorksheetImpl.TRangeValueType.Blank, 0, null, false); break;
					case double d: Number = d; break;
					case int i: Number = i; break;
					case float f: Number = f; break;
					case decimal m: Number = (double)m; break;
					case bool b: Boolean = b; break;
					case DateTime dt: DateTime = dt; break;
					default: Value = Convert.ToString(value, CultureInfo.CurrentCulture); break;
				}
			}
		}
		public string Formula
		{
			get => Cell?.Formula != null ? "=" + Cell.Formula : null;
			set
			{
				string f = value == null ? null : value.TrimStart('=');
				ForEachCell(c =>
				{
					if (f == null)
					{
						c.Formula = null;
						c.Type &= ~WorksheetImpl.TRangeValueType.Formula;
						return;
					}
					// A formula keeps the value stored with the cell until a new one is stored.
					bool had = (c.Type & WorksheetImpl.TRangeValueType.Formula) != 0;
					c.Formula = f;
					c.Rich = null;
					c.Type = had ? c.Type : WorksheetImpl.TRangeValueType.Formula;
				});
			}
		}
		void SetFormulaValue(WorksheetImpl.TRangeValueType type, double n, string s, bool b)
		{
			ForEachCell(c =>
			{
				c.Type = WorksheetImpl.TRangeValueType.Formula | type;
				c.Number = n;
				c.Text = s;
				c.Bool = b;
			});
		}
		public double FormulaNumberValue
		{
			get => Cell != null && Cell.Type == (WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Number) ? Cell.Number : double.NaN;
			set => SetFormulaValue(WorksheetImpl.TRangeValueType.Number, value, null, false);
		}
		public string FormulaStringValue
		{
			get => Cell != null && Cell.Type == (WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.String) ? Cell.Text : null;
			set => SetFormulaValue(WorksheetImpl.TRangeValueType.String, 0, value, false);
		}
		public bool HasFormula => Cell?.Formula != null;
		public bool HasNumber => Cell != null && Cell.Type == WorksheetImpl.TRangeValueType.Number;
		public bool HasString => Cell != null && Cell.Type == WorksheetImpl.TRangeValueType.String;
		public bool HasFormulaNumberValue => Cell != null && Cell.Type == (WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Number);
		public bool IsBlank
		{
			get
			{
				foreach ((int r, int c, CellData d) in StoredCells())
					if (d.HasValue && !(d.Type == WorksheetImpl.TRangeValueType.String && string.IsNullOrEmpty(d.Text)))
						return false;
				return true;
			}
		}
		public bool HasStyle => m_sheet.GetXFIndex(m_row, m_col) != 0;

		// Formula cells show the value stored with them; without one, simple formulas are worked out here.
		public string CalculatedValue
		{
			get
			{
				CellData c = Cell;
				if (c == null || !c.HasValue)
					return null;
				if (c.Formula == null)
					return StoredText(c);
				object v = FormulaEvaluator.Evaluate(m_sheet, c.Formula);
				if (v == null)
					return StoredText(c);
				return FormulaEvaluator.ToText(v);
			}
		}
		static string StoredText(CellData c)
		{
			WorksheetImpl.TRangeValueType t = c.Type & ~WorksheetImpl.TRangeValueType.Formula;
			if (t == WorksheetImpl.TRangeValueType.Number) return c.Number.ToString(CultureInfo.CurrentCulture);
			if (t == WorksheetImpl.TRangeValueType.Boolean) return c.Bool ? "TRUE" : "FALSE";
			return c.Text ?? string.Empty;
		}

		// The text a spreadsheet shows in the cell, formatted by its number format.
		public string DisplayText
		{
			get
			{
				CellData c = Cell;
				if (c == null)
					return string.Empty;
				WorksheetImpl.TRangeValueType t = c.Type & ~WorksheetImpl.TRangeValueType.Formula;
				double n = c.Number;
				string s = c.Text;
				bool b = c.Bool;
				if (c.Formula != null && t == WorksheetImpl.TRangeValueType.Blank)
				{
					(t, n, s, b) = Result(FormulaEvaluator.Evaluate(m_sheet, c.Formula));
				}
				string format = m_sheet.ParentWorkbook.InnerExtFormats[c.XF].NumberFormat;
				switch (t)
				{
					case WorksheetImpl.TRangeValueType.Number: return NumberFormatter.Format(n, format);
					case WorksheetImpl.TRangeValueType.Boolean: return b ? "TRUE" : "FALSE";
					case WorksheetImpl.TRangeValueType.String: return NumberFormatter.FormatText(s ?? string.Empty, format);
					case WorksheetImpl.TRangeValueType.Error: return s ?? string.Empty;
					default: return string.Empty;
				}
			}
		}
		// Colour named in the number format section that applies to the value ([Red], [Color10] ...), or empty.
		public Color GetNumberFormatColor(ExtendedFormatImpl format)
		{
			CellData c = Cell;
			if (c == null || (c.Type & WorksheetImpl.TRangeValueType.Number) == 0)
				return Color.Empty;
			return NumberFormatter.GetColor(c.Number, format.NumberFormat, Workbook);
		}
		public static void UpdateCellValue(IWorksheet sheet, int column, int row, bool updateCellValue)
		{
			WorksheetImpl ws = sheet as WorksheetImpl;
			CellData c = ws?.GetCell(row, column);
			if (c == null || c.Formula == null || ws.CalcEngine == null)
				return;
			// While calculation is on, a formula shows what it works out to now; one that cannot be worked
			// out keeps the value stored with it.
			object value = FormulaEvaluator.Evaluate(ws, c.Formula);
			if (value == null)
				return;
			(WorksheetImpl.TRangeValueType t, double n, string s, bool b) = Result(value);
			c.Type = WorksheetImpl.TRangeValueType.Formula | t;
			c.Number = n;
			c.Text = s;
			c.Bool = b;
		}
		// Type and value of a formula result (double, bool, text or error text; null gives blank).
		static (WorksheetImpl.TRangeValueType, double, string, bool) Result(object v)
		{
			switch (v)
			{
				case double d: return (WorksheetImpl.TRangeValueType.Number, d, null, false);
				case bool b: return (WorksheetImpl.TRangeValueType.Boolean, 0, null, b);
				case string s: return (FormulaEvaluator.IsError(s) ? WorksheetImpl.TRangeValueType.Error : WorksheetImpl.TRangeValueType.String, 0, s, false);
				default: return (WorksheetImpl.TRangeValueType.Blank, 0, null, false);
			}
		}

		public bool HasRichText => Cell?.Rich != null && Cell.Rich.TextObject.FormattingRunsCount > 0;
		public IRichTextString RichText
		{
			get
			{
				CellData c = Ensure();
				if (c.Rich == null)
				{
					if ((c.Type & WorksheetImpl.TRangeValueType.String) == 0 || c.Formula != null)
					{
						c.Type = WorksheetImpl.TRangeValueType.String;
						c.Text = c.Text ?? string.Empty;
						c.Formula = null;
					}
					c.Rich = new RangeRichTextString(Application, this);
				}
				return c.Rich;
			}
		}
		internal void SetRichTextValue(string text)
		{
			CellData c = Ensure();
			c.Type = WorksheetImpl.TRangeValueType.String;
			c.Text = text;
			c.Formula = null;
			m_sheet.ParentWorkbook.IsCellModified = true;
		}
		#endregion

		#region Format
		public int ExtendedFormatIndex => m_sheet.GetXFIndex(m_row, m_col);
		public ExtendedFormatImpl FirstFormat => Workbook.InnerExtFormats[ExtendedFormatIndex];
		// Applies an edit to a private copy of each distinct format used in the range (one copy per distinct format).
		public void EditFormats(Action<ExtendedFormatImpl> edit)
		{
			ExtendedFormatsCollection formats = Workbook.InnerExtFormats;
			Dictionary<int, int> map = new Dictionary<int, int>();
			Func<int, int> remap = old =>
			{
				if (!map.TryGetValue(old, out int nw))
				{
					ExtendedFormatImpl copy = formats[old].CloneFormat();
					edit(copy);
					map[old] = nw = formats.Add(copy);
				}
				return nw;
			};
			foreach ((int r, int c) in Coordinates())
			{
				CellData d = m_sheet.GetOrCreateCell(r, c);
				d.XF = remap(d.XF);
			}
			if (Area > 100000 && m_row == 1 && m_lastRow >= Workbook.MaxRowCount)
				for (int c = m_col; c <= m_lastCol && c <= m_col + 1000; c++)
				{
					ColumnInfo ci = m_sheet.Column(c);
					ci.XF = remap(ci.XF);
				}
		}
		public IStyle CellStyle
		{
			get => new CellStyle(this);
			set
			{
				CellStyle st = value as CellStyle;
				if (st == null)
					return;
				int xf = st.Wrapped.Index;
				ForEachCell(c =>
				{
					c.XF = xf;
					c.StyleName = st.Name;
				});
			}
		}
		// Naming a style of the workbook gives the cells its format.
		public string CellStyleName
		{
			get => Cell?.StyleName ?? "Normal";
			set
			{
				if (Workbook.Styles[value] is CellStyle named)
					CellStyle = named;
				else
					ForEachCell(c => c.StyleName = value);
			}
		}
		public string NumberFormat { get => FirstFormat.NumberFormat; set => CellStyle.NumberFormat = value; }
		public ExcelHAlign HorizontalAlignment { get => FirstFormat.HorizontalAlignment; set => CellStyle.HorizontalAlignment = value; }
		public ExcelVAlign VerticalAlignment { get => FirstFormat.VerticalAlignment; set => CellStyle.VerticalAlignment = value; }
		public bool WrapText { get => FirstFormat.WrapText; set => CellStyle.WrapText = value; }
		public IBorders Borders => IsSingleCell ? CellStyle.Borders : new RangeBorders(this);
		#endregion

		#region Merge, sizes
		public void Merge()
		{
			if (IsSingleCell)
				return;
			MergeCellsRecord.MergedRegion region = new MergeCellsRecord.MergedRegion(m_row - 1, m_lastRow - 1, m_col - 1, m_lastCol - 1);
			m_sheet.MergeCells.RemoveAll(m => m.RowFrom <= region.RowTo && m.RowTo >= region.RowFrom && m.ColumnFrom <= region.ColumnTo && m.ColumnTo >= region.ColumnFrom);
			m_sheet.MergeCells.Add(region);
			m_sheet.Invalidate();
		}
		public bool IsMerged => m_sheet.MergeCells.Find(m_row, m_col) != null;
		public IRange MergeArea
		{
			get
			{
				MergeCellsRecord.MergedRegion m = m_sheet.MergeCells.Find(m_row, m_col);
				return m == null ? null : new RangeImpl(Application, m_sheet, m.RowFrom + 1, m.ColumnFrom + 1, m.RowTo + 1, m.ColumnTo + 1);
			}
		}
		public double RowHeight
		{
			get => m_sheet.GetRowHeight(m_row);
			set
			{
				// A range of all rows sets the sheet's standard height.
				if (m_row == 1 && m_lastRow >= Workbook.MaxRowCount)
					m_sheet.StandardHeight = value;
				else
					for (int r = m_row; r <= m_lastRow; r++)
						m_sheet.SetRowHeight(r, value);
			}
		}
		public double ColumnWidth
		{
			get => m_sheet.GetColumnWidth(m_col);
			set
			{
				if (m_col == 1 && m_lastCol >= Workbook.MaxColumnCount)
					m_sheet.StandardWidth = value;
				else
					for (int c = m_col; c <= m_lastCol; c++)
						m_sheet.SetColumnWidth(c, value);
			}
		}
		// Widest shown text of each column (plus cell padding) becomes the column width.
		public void AutofitColumns()
		{
			Dictionary<int, double> widest = new Dictionary<int, double>();
			foreach ((int r, int c, CellData stored) in StoredCells())
			{
				RangeImpl cell = (RangeImpl)this[r, c];
				if (cell.Cell == null || !cell.Cell.HasValue || cell.IsMerged)
					continue;
				double w = 0;
				foreach (string line in cell.DisplayText.Split('\n'))
					w = Math.Max(w, WorksheetImpl.MeasureString(line, cell.CellStyle.Font).Width);
				widest[c] = Math.Max(widest.TryGetValue(c, out double o) ? o : 0, w + 7);
			}
			foreach (KeyValuePair<int, double> kv in widest)
				m_sheet.SetColumnWidthInPixels(kv.Key, (int)Math.Ceiling(kv.Value));
		}
		// Tallest text of each row (wrapped to the column width when the cell wraps) becomes the row height.
		public void AutofitRows()
		{
			Dictionary<int, double> tallest = new Dictionary<int, double>();
			foreach ((int r, int c, CellData stored) in StoredCells())
			{
				RangeImpl cell = (RangeImpl)this[r, c];
				if (cell.Cell == null || !cell.Cell.HasValue || cell.IsMerged)
					continue;
				IFont font = cell.CellStyle.Font;
				int lines = 0;
				double colWidth = m_sheet.GetColumnWidthInPixelsWithDoubleValue(c) - 5;
				foreach (string line in cell.DisplayText.Split('\n'))
				{
					double w = WorksheetImpl.MeasureString(line, font).Width;
					lines += cell.WrapText && colWidth > 0 ? Math.Max(1, (int)Math.Ceiling(w / colWidth)) : 1;
				}
				double h = WorksheetImpl.MeasureString("X", font).Height * lines * 72.0 / 96.0 + 3;
				tallest[r] = Math.Max(tallest.TryGetValue(r, out double o) ? o : 0, h);
			}
			foreach (KeyValuePair<int, double> kv in tallest)
				m_sheet.SetRowHeight(kv.Key, Math.Max(kv.Value, m_sheet.StandardHeight));
		}
		#endregion

		#region Links and comments
		public IHyperLinks Hyperlinks => ((HyperLinksCollection)m_sheet.HyperLinks).For(this);
		public ICommentShape Comment => ((CommentsCollection)m_sheet.Comments)[m_row, m_col] as ICommentShape;
		public ICommentShape AddComment() => ((CommentsCollection)m_sheet.Comments).Add(m_row, m_col);
		#endregion
	}

	// Borders of a multi-cell range: edges go to the outline, inside borders between the cells, LineStyle/colour to every cell edge.
	public partial class RangeBorders : IBorders
	{
		readonly RangeImpl m_range;
		public RangeBorders(RangeImpl range) { m_range = range; }
		public IApplication Application => m_range.Application;
		public object Parent => m_range;
		IRange Part(int r1, int c1, int r2, int c2) => m_range.Worksheet[r1, c1, r2, c2];
		public IBorder this[ExcelBordersIndex index]
		{
			get
			{
				IRange target;
				ExcelBordersIndex edge = index;
				switch (index)
				{
					case ExcelBordersIndex.EdgeTop: target = Part(m_range.Row, m_range.Column, m_range.Row, m_range.LastColumn); break;
					case ExcelBordersIndex.EdgeBottom: target = Part(m_range.LastRow, m_range.Column, m_range.LastRow, m_range.LastColumn); break;
					case ExcelBordersIndex.EdgeLeft: target = Part(m_range.Row, m_range.Column, m_range.LastRow, m_range.Column); break;
					case ExcelBordersIndex.EdgeRight: target = Part(m_range.Row, m_range.LastColumn, m_range.LastRow, m_range.LastColumn); break;
					case ExcelBordersIndex.InsideHorizontal:
						edge = ExcelBordersIndex.EdgeBottom;
						target = m_range.LastRow > m_range.Row ? Part(m_range.Row, m_range.Column, m_range.LastRow - 1, m_range.LastColumn) : null;
						break;
					case ExcelBordersIndex.InsideVertical:
						edge = ExcelBordersIndex.EdgeRight;
						target = m_range.LastColumn > m_range.Column ? Part(m_range.Row, m_range.Column, m_range.LastRow, m_range.LastColumn - 1) : null;
						break;
					default: target = m_range; break;
				}
				RangeImpl t = (RangeImpl)(target ?? m_range);
				BorderImpl b = new BorderImpl(Application, t.FirstFormat.Borders, edge);
				BorderImpl current = (BorderImpl)t.FirstFormat.Borders[edge];
				b.m_style = current.m_style;
				b.m_color = current.m_color.Clone();
				b.m_showDiagonal = current.m_showDiagonal;
				if (target != null)
					b.m_editor = t.EditFormats;
				return b;
			}
		}
		IEnumerable<IBorder> All()
		{
			foreach (ExcelBordersIndex i in new[] { ExcelBordersIndex.EdgeLeft, ExcelBordersIndex.EdgeTop, ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeRight, ExcelBordersIndex.DiagonalDown, ExcelBordersIndex.DiagonalUp })
				yield return this[i];
		}
		public ExcelLineStyle LineStyle { get => this[ExcelBordersIndex.EdgeLeft].LineStyle; set => m_range.CellStyle.Borders.LineStyle = value; }
		public ExcelKnownColors Color { get => this[ExcelBordersIndex.EdgeLeft].Color; set => m_range.CellStyle.Borders.Color = value; }
		public Color ColorRGB { get => this[ExcelBordersIndex.EdgeLeft].ColorRGB; set => m_range.CellStyle.Borders.ColorRGB = value; }
		public IEnumerator<IBorder> GetEnumerator() => All().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	// A reusable single-cell range that is moved over the sheet while walking cells.
	public partial class MigrantRangeImpl : RangeImpl
	{
		public MigrantRangeImpl(IApplication application, IWorksheet sheet) : base(application, (WorksheetImpl)sheet, 1, 1, 1, 1)
		{
		}
		public void ResetRowColumn(int row, int column)
		{
			m_row = m_lastRow = row;
			m_col = m_lastCol = column;
		}
	}

	public partial class HyperLinkImpl : CommonObject, IHyperLink
	{
		public HyperLinkImpl(IApplication app, object parent, IRange range) : base(app, parent)
		{
			Range = range;
		}
		public ExcelHyperLinkType Type { get; set; } = ExcelHyperLinkType.Url;
		public string Address { get; set; }
		string m_text;
		// The text shown for the link; on a cell it becomes the cell's text.
		public string TextToDisplay
		{
			get => m_text ?? Range?.Text;
			set
			{
				m_text = value;
				if (Range != null && value != null)
					Range.Text = value;
			}
		}
		public string ScreenTip { get; set; }
		public IRange Range { get; }
	}

	public partial class HyperLinksCollection : List<IHyperLink>, IHyperLinks
	{
		readonly WorksheetImpl m_sheet;
		public HyperLinksCollection(WorksheetImpl sheet) { m_sheet = sheet; }
		// Links attached to a cell take the "Hyperlink" cell style: underlined, in the theme's link colour.
		public IHyperLink Add(IRange range)
		{
			HyperLinkImpl link = new HyperLinkImpl(m_sheet.Application, m_sheet, range);
			Add(link);
			range.CellStyleName = "Hyperlink";
			IFont font = range.CellStyle.Font;
			font.Underline = ExcelUnderline.Single;
			font.RGBColor = m_sheet.ParentWorkbook.GetThemeColor(10);
			return link;
		}
		public IHyperLink Add(IRange range, ExcelHyperLinkType type, string address, string screenTip)
		{
			IHyperLink link = Add(range);
			link.Type = type;
			link.Address = address;
			link.ScreenTip = screenTip;
			return link;
		}
		public IHyperLink Add(IShape shape)
		{
			HyperLinkImpl link = new HyperLinkImpl(m_sheet.Application, shape, null);
			((ShapeImpl)shape).Hyperlink = link;
			return link;
		}
		internal IHyperLinks For(RangeImpl range)
		{
			HyperLinksCollection result = new HyperLinksCollection(m_sheet);
			foreach (IHyperLink l in this)
				if (l.Range != null && l.Range.Row <= range.Row && l.Range.LastRow >= range.Row && l.Range.Column <= range.Column && l.Range.LastColumn >= range.Column)
					result.Add(l);
			return result;
		}
	}

	public partial class CommentsCollection : List<IComment>, ICommentsCollection
	{
		readonly WorksheetImpl m_sheet;
		public CommentsCollection(WorksheetImpl sheet) { m_sheet = sheet; }
		public IComment this[int row, int column] => Find(c => c.Row == row && c.Column == column);
		public ICommentShape Add(int row, int column)
		{
			if (this[row, column] is ICommentShape existing)
				return existing;
			CommentShapeImpl shape = new CommentShapeImpl(m_sheet.Application, m_sheet, row, column);
			Add(shape);
			m_sheet.AddCommentShape(shape);
			return shape;
		}
	}

	public partial class WorksheetImpl
	{
		partial void OnCommentShapeAdded(CommentShapeImpl shape);
		internal void AddCommentShape(CommentShapeImpl shape) => OnCommentShapeAdded(shape);
	}

	public partial class ThreadedComment : IThreadedComment
	{
		public ThreadedComment(string author, string text, DateTime created, IRange cell)
		{
			Author = author;
			Text = text;
			CreatedTime = created;
			Cell = cell;
		}
		public string Author { get; }
		public string Text { get; set; }
		public DateTime CreatedTime { get; }
		public IRange Cell { get; }
		public IList<IThreadedComment> Replies { get; } = new List<IThreadedComment>();
		public IThreadedComment AddReply(string text, string author)
		{
			ThreadedComment reply = new ThreadedComment(author, text, DateTime.Now, Cell);
			Replies.Add(reply);
			return reply;
		}
	}

	// Threaded comments also appear as a note on their cell (flagged as threaded) so they print like notes.
	public partial class ThreadedCommentsCollection : List<IThreadedComment>, IThreadedComments
	{
		readonly WorksheetImpl m_sheet;
		public ThreadedCommentsCollection(WorksheetImpl sheet) { m_sheet = sheet; }
		public IThreadedComment this[int row, int column] => Find(c => ((ThreadedComment)c).Cell.Row == row && ((ThreadedComment)c).Cell.Column == column);
		public IThreadedComment Add(IRange cell, string author, string text)
		{
			ThreadedComment tc = new ThreadedComment(author, text, DateTime.Now, cell);
			Add(tc);
			CommentShapeImpl note = (CommentShapeImpl)((CommentsCollection)m_sheet.Comments).Add(cell.Row, cell.Column);
			note.IsThreadedComment = true;
			note.Text = text;
			return tc;
		}
	}
}
