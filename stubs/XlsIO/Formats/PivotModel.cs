// Stand-in for the spreadsheet model's pivot tables (Syncfusion.XlsIO, Syncfusion.XlsIO.Implementation.PivotTables): caches over a source range, fields, data fields, options and collections.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotTables;

namespace Syncfusion.XlsIO
{
	public enum PivotAxisTypes { None, Row, Column, Page, Data }
	/// <summary>
	/// Only six subtotal kinds are named in this stub, while the library's own enumeration also
	/// names others, such as product, standard deviation and variance.
	/// </summary>
	public enum PivotSubtotalTypes { None, Sum, Count, Average, Max, Min }
	public enum PivotBuiltInStyles
	{
		None,
		PivotStyleLight1, PivotStyleLight2, PivotStyleLight3, PivotStyleLight4, PivotStyleLight5, PivotStyleLight6, PivotStyleLight7,
		PivotStyleLight8, PivotStyleLight9, PivotStyleLight10, PivotStyleLight11, PivotStyleLight12, PivotStyleLight13, PivotStyleLight14,
		PivotStyleLight15, PivotStyleLight16, PivotStyleLight17, PivotStyleLight18, PivotStyleLight19, PivotStyleLight20, PivotStyleLight21,
		PivotStyleLight22, PivotStyleLight23, PivotStyleLight24, PivotStyleLight25, PivotStyleLight26, PivotStyleLight27, PivotStyleLight28,
		PivotStyleMedium1, PivotStyleMedium2, PivotStyleMedium3, PivotStyleMedium4, PivotStyleMedium5, PivotStyleMedium6, PivotStyleMedium7,
		PivotStyleMedium8, PivotStyleMedium9, PivotStyleMedium10, PivotStyleMedium11, PivotStyleMedium12, PivotStyleMedium13, PivotStyleMedium14,
		PivotStyleMedium15, PivotStyleMedium16, PivotStyleMedium17, PivotStyleMedium18, PivotStyleMedium19, PivotStyleMedium20, PivotStyleMedium21,
		PivotStyleMedium22, PivotStyleMedium23, PivotStyleMedium24, PivotStyleMedium25, PivotStyleMedium26, PivotStyleMedium27, PivotStyleMedium28,
		PivotStyleDark1, PivotStyleDark2, PivotStyleDark3, PivotStyleDark4, PivotStyleDark5, PivotStyleDark6, PivotStyleDark7,
		PivotStyleDark8, PivotStyleDark9, PivotStyleDark10, PivotStyleDark11, PivotStyleDark12, PivotStyleDark13, PivotStyleDark14,
		PivotStyleDark15, PivotStyleDark16, PivotStyleDark17, PivotStyleDark18, PivotStyleDark19, PivotStyleDark20, PivotStyleDark21,
		PivotStyleDark22, PivotStyleDark23, PivotStyleDark24, PivotStyleDark25, PivotStyleDark26, PivotStyleDark27, PivotStyleDark28
	}

	public partial interface IPivotCache
	{
	}

	public partial interface IPivotCaches
	{
		IPivotCache Add(IRange sourceRange);
	}

	public partial interface IPivotField
	{
		string Name { get; set; }
		PivotAxisTypes Axis { get; set; }
		string NumberFormat { get; set; }
	}

	public partial interface IPivotFields : IEnumerable<IPivotField>
	{
		IPivotField this[string name] { get; }
	}

	public partial interface IPivotDataField
	{
		string Name { get; set; }
		IPivotField Field { get; }
		PivotSubtotalTypes Subtotal { get; set; }
		string NumberFormat { get; set; }
	}

	public partial interface IPivotDataFields : IEnumerable<IPivotDataField>
	{
		int Count { get; }
		IPivotDataField this[int index] { get; }
		IPivotDataField Add(IPivotField field, string name, PivotSubtotalTypes subtotal);
	}

	public partial interface IPivotTableOptions
	{
		PivotTableRowLayout RowLayout { get; set; }
		bool ShowValuesRow { get; }
		string RowHeaderCaption { get; set; }
		string GrandTotalCaption { get; set; }
	}

	public partial interface IPivotTable
	{
		string Name { get; set; }
		IRange Location { get; set; }
		IPivotTableOptions Options { get; }
		IPivotFields Fields { get; }
		IPivotDataFields DataFields { get; }
		PivotBuiltInStyles BuiltInStyle { get; set; }
		void Layout();
	}

	public partial interface IPivotTables : IEnumerable<IPivotTable>
	{
		int Count { get; }
		IPivotTable this[int index] { get; }
		IPivotTable Add(string name, IRange destination, IPivotCache cache);
	}
}

namespace Syncfusion.XlsIO.Implementation.PivotTables
{
	public enum PivotTableRowLayout { Compact, Outline, Tabular }

	// A cache reads its fields from the header row of the source range; the rows below are the records.
	public partial class PivotCacheImpl : IPivotCache
	{
		public PivotCacheImpl(IRange sourceRange)
		{
			SourceRange = sourceRange;
		}
		public IRange SourceRange { get; }
		public bool IsRefreshOnLoad { get; set; } = true;
	}

	public partial class PivotCacheCollection : IPivotCaches
	{
		private readonly List<IPivotCache> _items = new List<IPivotCache>();
		public IPivotCache Add(IRange sourceRange)
		{
			var cache = new PivotCacheImpl(sourceRange);
			_items.Add(cache);
			return cache;
		}
	}

	public partial class PivotFieldImpl : IPivotField
	{
		private PivotAxisTypes _axis;
		public PivotFieldImpl(PivotTableImpl table, string name, int sourceIndex)
		{
			Table = table;
			Name = name;
			SourceIndex = sourceIndex;
		}
		public PivotTableImpl Table { get; }
		public int SourceIndex { get; }
		public string Name { get; set; }
		public string NumberFormat { get; set; } = "General";
		// Fields keep the order in which they were put on an axis.
		public PivotAxisTypes Axis
		{
			get => _axis;
			set
			{
				// Only the row and page axes keep a field list on the table in this stub, so a
				// field put on the column axis just records its axis here, while the library also
				// places column fields in the pivot table.
				Table.RowFields.Remove(this);
				Table.PageFields.Remove(this);
				_axis = value;
				if (value == PivotAxisTypes.Row)
					Table.RowFields.Add(this);
				else if (value == PivotAxisTypes.Page)
					Table.PageFields.Add(this);
			}
		}
	}

	public partial class PivotFieldCollection : IPivotFields
	{
		internal readonly List<IPivotField> Items = new List<IPivotField>();
		public IPivotField this[string name] => Items.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
		public IEnumerator<IPivotField> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class PivotDataFieldImpl : IPivotDataField
	{
		public PivotDataFieldImpl(IPivotField field, string name, PivotSubtotalTypes subtotal)
		{
			Field = field;
			Name = name;
			Subtotal = subtotal;
		}
		public string Name { get; set; }
		public IPivotField Field { get; }
		public PivotSubtotalTypes Subtotal { get; set; }
		public string NumberFormat { get; set; }
	}

	public partial class PivotDataFieldCollection : IPivotDataFields
	{
		private readonly List<IPivotDataField> _items = new List<IPivotDataField>();
		public int Count => _items.Count;
		public IPivotDataField this[int index] => _items[index];
		public IPivotDataField Add(IPivotField field, string name, PivotSubtotalTypes subtotal)
		{
			var data = new PivotDataFieldImpl(field, name ?? subtotal + " of " + field.Name, subtotal);
			_items.Add(data);
			return data;
		}
		public IEnumerator<IPivotDataField> GetEnumerator() => _items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class PivotTableOptions : IPivotTableOptions
	{
		public PivotTableRowLayout RowLayout { get; set; } = PivotTableRowLayout.Compact;
		// This model never writes the separate "Values" caption row, so neither flag is ever set.
		public bool ShowValuesRow { get; }
		public string RowHeaderCaption { get; set; } = "Row Labels";
		public string GrandTotalCaption { get; set; } = "Grand Total";
		public bool IsValuesRowAdded { get; }
	}

	public partial class PivotTableCollection : IPivotTables
	{
		private readonly List<IPivotTable> _items = new List<IPivotTable>();
		public int Count => _items.Count;
		public IPivotTable this[int index] => _items[index];
		public IPivotTable Add(string name, IRange destination, IPivotCache cache)
		{
			var table = new PivotTableImpl(name, destination, (PivotCacheImpl)cache);
			_items.Add(table);
			return table;
		}
		public IEnumerator<IPivotTable> GetEnumerator() => _items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
