// Stand-in for the spreadsheet model's tables (list objects, Syncfusion.XlsIO): location, columns, built-in style and style options.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Tables;

namespace Syncfusion.XlsIO
{
	public enum TableBuiltInStyle
	{
		None,
		TableStyleLight1, TableStyleLight2, TableStyleLight3, TableStyleLight4, TableStyleLight5, TableStyleLight6, TableStyleLight7,
		TableStyleLight8, TableStyleLight9, TableStyleLight10, TableStyleLight11, TableStyleLight12, TableStyleLight13, TableStyleLight14,
		TableStyleLight15, TableStyleLight16, TableStyleLight17, TableStyleLight18, TableStyleLight19, TableStyleLight20, TableStyleLight21,
		TableStyleMedium1, TableStyleMedium2, TableStyleMedium3, TableStyleMedium4, TableStyleMedium5, TableStyleMedium6, TableStyleMedium7,
		TableStyleMedium8, TableStyleMedium9, TableStyleMedium10, TableStyleMedium11, TableStyleMedium12, TableStyleMedium13, TableStyleMedium14,
		TableStyleMedium15, TableStyleMedium16, TableStyleMedium17, TableStyleMedium18, TableStyleMedium19, TableStyleMedium20, TableStyleMedium21,
		TableStyleMedium22, TableStyleMedium23, TableStyleMedium24, TableStyleMedium25, TableStyleMedium26, TableStyleMedium27, TableStyleMedium28,
		TableStyleDark1, TableStyleDark2, TableStyleDark3, TableStyleDark4, TableStyleDark5, TableStyleDark6, TableStyleDark7,
		TableStyleDark8, TableStyleDark9, TableStyleDark10, TableStyleDark11
	}

	public partial interface IListObject
	{
		string Name { get; set; }
		IRange Location { get; set; }
		TableBuiltInStyle BuiltInTableStyle { get; set; }
		bool ShowHeaderRow { get; set; }
		bool ShowTotals { get; set; }
		bool ShowTableStyleRowStripes { get; set; }
		bool ShowTableStyleColumnStripes { get; set; }
		bool ShowFirstColumn { get; set; }
		bool ShowLastColumn { get; set; }
	}

	public partial interface IListObjects : IEnumerable<IListObject>
	{
		int Count { get; }
		IListObject Create(string name, IRange range);
	}
}

namespace Syncfusion.XlsIO.Implementation.Tables
{
	public partial class ListObject : IListObject
	{
		private bool _showHeaderRow = true, _showTotals;

		public ListObject(string name, IRange range)
		{
			Name = name;
			Location = range;
		}
		public string Name { get; set; }
		public IRange Location { get; set; }
		public IWorksheet Worksheet => Location.Worksheet;
		public TableBuiltInStyle BuiltInTableStyle { get; set; } = TableBuiltInStyle.TableStyleMedium2;
		public bool ShowTableStyleRowStripes { get; set; } = true;
		public bool ShowTableStyleColumnStripes { get; set; }
		public bool ShowFirstColumn { get; set; }
		public bool ShowLastColumn { get; set; }

		// Hiding the header row or showing the totals row moves the table's edge by one row, as in the spreadsheet application.
		public bool ShowHeaderRow
		{
			get => _showHeaderRow;
			set
			{
				if (value != _showHeaderRow)
					Location = Worksheet.Range[Location.Row + (value ? -1 : 1), Location.Column, Location.LastRow, Location.LastColumn];
				_showHeaderRow = value;
			}
		}
		public bool ShowTotals
		{
			get => _showTotals;
			set
			{
				if (value != _showTotals)
					Location = Worksheet.Range[Location.Row, Location.Column, Location.LastRow + (value ? 1 : -1), Location.LastColumn];
				_showTotals = value;
				IRange label = Worksheet.Range[Location.LastRow, Location.Column];
				if (value && label.IsBlank)
					label.Text = "Total";
			}
		}
	}

	public partial class ListObjectCollection : IListObjects
	{
		private readonly List<IListObject> _items = new List<IListObject>();
		public int Count => _items.Count;
		public IListObject Create(string name, IRange range)
		{
			var table = new ListObject(name, range);
			_items.Add(table);
			return table;
		}
		public IEnumerator<IListObject> GetEnumerator() => _items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
