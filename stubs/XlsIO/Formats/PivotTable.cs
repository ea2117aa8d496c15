// Stand-in for the spreadsheet model's pivot table (Syncfusion.XlsIO.Implementation.PivotTables PivotTableImpl): groups the cache's records by the row fields, writes labels, sums and totals into the sheet and keeps a per-cell format of the built-in style.
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotAnalysis;
using Syncfusion.XlsIO.Implementation.PivotAnalysis.Cache;

namespace Syncfusion.XlsIO.Implementation.PivotTables
{
	public enum PivotCellKind { Header, Item, Subtotal, Value, GrandTotal, PageLabel, PageValue }

	public partial class PivotLayoutCell
	{
		public PivotLayoutCell(ExtendedFormatImpl xf, PivotCellKind kind)
		{
			XF = xf;
		}
		public ExtendedFormatImpl XF { get; set; }
	}

	// Row r and column c are offsets from the table's top-left cell; maxRowCount is the last row offset.
	public partial class PivotTableLayout
	{
		public List<List<PivotLayoutCell>> Rows { get; } = new List<List<PivotLayoutCell>>();
		public int maxRowCount => Rows.Count - 1;
		public List<PivotLayoutCell> this[int row] => Rows[row];
		public PivotLayoutCell this[int row, int col] => Rows[row][col];
	}

	public partial class PivotTableImpl : IPivotTable
	{
		private readonly PivotFieldCollection _fields = new PivotFieldCollection();
		private int _pageRows;
		private readonly Dictionary<string, ExtendedFormatImpl> _formats = new Dictionary<string, ExtendedFormatImpl>();

		public PivotTableImpl(string name, IRange destination, PivotCacheImpl cache)
		{
			Name = name;
			Location = destination;
			Worksheet = destination.Worksheet;
			Cache = cache;
			IRange src = cache.SourceRange;
			for (int c = src.Column; c <= src.LastColumn; c++)
				_fields.Items.Add(new PivotFieldImpl(this, src.Worksheet.Range[src.Row, c].DisplayText, c - src.Column));
		}
		public IWorksheet Worksheet { get; }
		public string Name { get; set; }
		public IRange Location { get; set; }
		public IRange EndLocation { get; private set; }
		public PivotCacheImpl Cache { get; }
		public IPivotTableOptions Options { get; } = new PivotTableOptions();
		public IPivotFields Fields => _fields;
		public IPivotDataFields DataFields { get; } = new PivotDataFieldCollection();
		public List<IPivotField> RowFields { get; } = new List<IPivotField>();
		public List<IPivotField> PageFields { get; } = new List<IPivotField>();
		public PivotBuiltInStyles BuiltInStyle { get; set; } = PivotBuiltInStyles.PivotStyleLight16;
		public string CustomStyleName { get; set; }
		public bool ShowRowGrand { get; set; } = true;
		public bool ShowRowHeaderStyle { get; set; } = true;
		public bool ShowColHeaderStyle { get; set; } = true;
		public bool ShowRowStripes { get; set; }
		public bool ShowColStripes { get; set; }
		public PivotTableLayout PivotLayout { get; private set; }

		// Lays the table out at Location's top-left cell: a header row, one row per group (compact: one label
		// column indented by level; outline/tabular: one column per row field) and a grand total row.
		public void Layout()
		{
			var records = new PivotCacheRecords(Cache.SourceRange);
			PivotGroup root = PivotGroup.Build(records, RowFields.ConvertAll(f => ((PivotFieldImpl)f).SourceIndex));

			PivotTableRowLayout form = Options.RowLayout;
			int k = RowFields.Count, m = DataFields.Count;
			int labelCols = form == PivotTableRowLayout.Compact ? 1 : Math.Max(1, k);
			int width = labelCols + m;
			int top = Location.Row, left = Location.Column;
			var layout = new PivotTableLayout();
			var rowTexts = new List<object[]>();

			void AddRow(object[] cells, PivotCellKind[] kinds, int indent)
			{
				var row = new List<PivotLayoutCell>();
				for (int c = 0; c < width; c++)
				{
					int cellIndent = c < labelCols && kinds[c] == PivotCellKind.Item && form == PivotTableRowLayout.Compact ? indent : 0;
					string format = c >= labelCols ? DataFields[c - labelCols].NumberFormat ?? DataFields[c - labelCols].Field.NumberFormat : "General";
					row.Add(new PivotLayoutCell(GetFormat(kinds[c], c, layout.Rows.Count, c < labelCols, cellIndent, format), kinds[c]));
				}
				layout.Rows.Add(row);
				rowTexts.Add(cells);
			}
			object[] Values(PivotGroup n, object[] cells)
			{
				for (int j = 0; j < m; j++)
					cells[labelCols + j] = n.Aggregate(records, ((PivotFieldImpl)DataFields[j].Field).SourceIndex, DataFields[j].Subtotal);
				return cells;
			}
			PivotCellKind[] Kinds(PivotCellKind label, PivotCellKind values)
			{
				var kinds = new PivotCellKind[width];
				for (int c = 0; c < width; c++)
					kinds[c] = c < labelCols ? label : values;
				return kinds;
			}

			var header = new object[width];
			if (form == PivotTableRowLayout.Compact)
				header[0] = k > 0 ? Options.RowHeaderCaption : null;
			else
				for (int i = 0; i < k; i++)
					header[i] = RowFields[i].Name;
			for (int j = 0; j < m; j++)
				header[labelCols + j] = DataFields[j].Name;
			AddRow(header, Kinds(PivotCellKind.Header, PivotCellKind.Header), 0);

			void Walk(PivotGroup node, int level, object[] pending)
			{
				foreach (PivotGroup child in node.Children)
				{
					bool leaf = child.Children.Count == 0;
					int col = form == PivotTableRowLayout.Compact ? 0 : level;
					if (form == PivotTableRowLayout.Tabular && !leaf)
					{
						var carry = pending ?? new object[width];
						carry[col] = child.Label;
						Walk(child, level + 1, carry);
						var total = new object[width];
						total[col] = child.Label + " Total";
						AddRow(Values(child, total), Kinds(PivotCellKind.Subtotal, PivotCellKind.Subtotal), 0);
						pending = null;
						continue;
					}
					var cells = pending ?? new object[width];
					pending = null;
					cells[col] = child.Label;
					AddRow(Values(child, cells), Kinds(leaf ? PivotCellKind.Item : PivotCellKind.Subtotal, leaf ? PivotCellKind.Value : PivotCellKind.Subtotal), level);
					if (!leaf)
						Walk(child, level + 1, null);
				}
			}
			Walk(root, 0, null);
			if (ShowRowGrand || k == 0)
			{
				var grand = new object[width];
				grand[0] = Options.GrandTotalCaption;
				AddRow(Values(root, grand), Kinds(PivotCellKind.GrandTotal, PivotCellKind.GrandTotal), 0);
			}

			// A repeated layout first empties the cells of the previous one.
			var sheet = (WorksheetImpl)Worksheet;
			if (PivotLayout != null)
				for (int r = Location.Row; r <= Location.LastRow; r++)
					for (int c = Location.Column; c <= Location.LastColumn; c++)
					{
						Worksheet.Range[r, c].Value = null;
						sheet.GetOrCreateCell(r, c).XF = 0;
					}
			// Each cell takes its laid-out format, so its number format and borders belong to the cell.
			for (int r = 0; r < rowTexts.Count; r++)
				for (int c = 0; c < width; c++)
				{
					IRange cell = Worksheet.Range[top + r, left + c];
					sheet.GetOrCreateCell(top + r, left + c).XF = layout[r, c].XF.Index;
					object v = rowTexts[r][c];
					if (v is double d)
						cell.Number = d;
					else if (v != null)
						cell.Text = (string)v;
					else
						cell.Value = null;
				}
			for (int i = 0; i < _pageRows; i++)
				for (int c = 0; c < 2; c++)
				{
					Worksheet.Range[top - 2 - i, left + c].Value = null;
					sheet.GetOrCreateCell(top - 2 - i, left + c).XF = 0;
				}
			_pageRows = 0;
			// Page-filter cells: the field's name and its selection, each in the style's page-field format.
			for (int i = 0; i < PageFields.Count && top - 2 - i >= 1; i++, _pageRows++)
			{
				Worksheet.Range[top - 2 - i, left].Text = PageFields[i].Name;
				Worksheet.Range[top - 2 - i, left + 1].Text = "(All)";
				sheet.GetOrCreateCell(top - 2 - i, left).XF = GetFormat(PivotCellKind.PageLabel, 0, 0, true, 0, "General").Index;
				sheet.GetOrCreateCell(top - 2 - i, left + 1).XF = GetFormat(PivotCellKind.PageValue, 1, 0, false, 0, "General").Index;
			}
			// Columns widen to fit the laid-out text in its own format, as a refresh does in the spreadsheet application.
			for (int c = 0; c < width; c++)
			{
				double needed = 0;
				for (int r = 0; r < rowTexts.Count; r++)
				{
					ExtendedFormatImpl xf = layout[r, c].XF;
					string text = Worksheet.Range[top + r, left + c].DisplayText;
					if (!string.IsNullOrEmpty(text))
						needed = Math.Max(needed, WorksheetImpl.MeasureString(text, xf.Font).Width + 9 * xf.IndentLevel + 8);
				}
				if (needed > sheet.GetColumnWidthInPixels(left + c))
					sheet.SetColumnWidthInPixels(left + c, (int)Math.Ceiling(needed));
			}
			PivotLayout = layout;
			Location = Worksheet.Range[top, left, top + layout.Rows.Count - 1, left + width - 1];
			EndLocation = Location;
		}

		// Accent colour and family (0 light, 1 medium, 2 dark) of a built-in style; block = which group of seven
		// styles within the family (0..3), accent 0 means the dark text colour.
		public static void DescribeStyle(PivotBuiltInStyles style, WorkbookImpl book, out Color accent, out int family, out int block)
		{
			int n = (int)style - 1;
			family = n < 0 ? -1 : n / 28;
			int i = n < 0 ? 0 : n % 28;
			block = i / 7;
			int a = i % 7;
			accent = a == 0 ? Color.FromArgb(255, 0, 0, 0) : book.GetThemeColor(3 + a);
		}

		// The format of one laid-out cell in the table's built-in style: header and total rows bold, the header
		// filled (light styles: tinted, medium: accent with white text, dark: darkened accent), group rows bold.
		// Formats are added to the workbook once per distinct look and shared by the cells that have it.
		private ExtendedFormatImpl GetFormat(PivotCellKind kind, int column, int row, bool isLabel, int indent, string numberFormat)
		{
			string key = string.Join("|", BuiltInStyle, kind, column % 2, row % 2, isLabel, indent, numberFormat, ShowRowHeaderStyle, ShowColHeaderStyle, ShowRowStripes, ShowColStripes);
			if (!_formats.TryGetValue(key, out ExtendedFormatImpl xf))
			{
				xf = CreateFormat(kind, column, row, isLabel);
				xf.IndentLevel = indent;
				xf.NumberFormat = numberFormat;
				((WorkbookImpl)Worksheet.Workbook).InnerExtFormats.Add(xf);
				_formats[key] = xf;
			}
			return xf;
		}

		public ExtendedFormatImpl CreateFormat(PivotCellKind kind, int column, int row, bool isLabel)
		{
			WorkbookImpl book = (WorkbookImpl)Worksheet.Workbook;
			var xf = book.InnerExtFormats[0].CloneFormat();
			xf.IsPivotFormat = true;
			xf.Font.FontName = book.StandardFont;
			xf.Font.Size = book.StandardFontSize;
			DescribeStyle(BuiltInStyle, book, out Color accent, out int family, out int block);
			if (family < 0)
				return xf;
			bool dark = family == 2;
			Color light = WorkbookImpl.ApplyTint(accent, accent.R + accent.G + accent.B == 0 ? 0.85 : 0.8);
			switch (kind)
			{
				case PivotCellKind.Header:
				case PivotCellKind.PageLabel:
					xf.Font.Bold = true;
					if (!ShowColHeaderStyle && kind == PivotCellKind.Header)
						break;
					if (family == 0)
					{
						if (block >= 2)
							xf.Color = light;
						xf.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;
						xf.Borders[ExcelBordersIndex.EdgeBottom].ColorRGB = accent;
					}
					else
					{
						xf.Color = dark ? WorkbookImpl.ApplyTint(accent, -0.5) : accent;
						xf.Font.RGBColor = Color.FromArgb(255, 255, 255, 255);
					}
					break;
				case PivotCellKind.Subtotal:
					if (ShowRowHeaderStyle || !isLabel)
						xf.Font.Bold = true;
					if (family > 0 || block >= 1)
						xf.Color = WorkbookImpl.ApplyTint(accent, 0.6);
					break;
				case PivotCellKind.GrandTotal:
					xf.Font.Bold = true;
					xf.Borders[ExcelBordersIndex.EdgeTop].LineStyle = family == 0 && block < 2 ? ExcelLineStyle.Thin : ExcelLineStyle.Double;
					xf.Borders[ExcelBordersIndex.EdgeTop].ColorRGB = accent;
					if (family == 1)
						xf.Color = light;
					else if (dark)
					{
						xf.Color = WorkbookImpl.ApplyTint(accent, -0.5);
						xf.Font.RGBColor = Color.FromArgb(255, 255, 255, 255);
					}
					break;
				case PivotCellKind.PageValue:
					if (family > 0)
						xf.Color = light;
					break;
				default:
					if (dark)
						xf.Color = WorkbookImpl.ApplyTint(accent, 0.4);
					else if (ShowRowStripes && row % 2 == 0)
						xf.Color = light;
					else if (ShowColStripes && column % 2 == 1)
						xf.Color = light;
					break;
			}
			return xf;
		}
	}
}
