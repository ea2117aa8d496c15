// Stand-in for the spreadsheet model's entry points to conditional formats, tables and pivot tables on worksheets, ranges and workbooks (Syncfusion.XlsIO).
using System;
using System.Collections.Generic;
using Syncfusion.XlsIO.Implementation.PivotTables;
using Syncfusion.XlsIO.Implementation.Tables;

namespace Syncfusion.XlsIO
{
	public partial interface IWorksheet
	{
		IListObjects ListObjects { get; }
		IPivotTables PivotTables { get; }
	}

	public partial interface IRange
	{
		IConditionalFormats ConditionalFormats { get; }
	}

	public partial interface IWorkbook
	{
		IPivotCaches PivotCaches { get; }
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	public partial class WorksheetImpl
	{
		private ListObjectCollection _listObjects;
		private PivotTableCollection _pivotTables;
		private WorksheetConditionalFormats _conditionalFormats;
		public IListObjects ListObjects => _listObjects ??= new ListObjectCollection();
		public IPivotTables PivotTables => _pivotTables ??= new PivotTableCollection();
		public WorksheetConditionalFormats ConditionalFormats => _conditionalFormats ??= new WorksheetConditionalFormats();

		// The evaluated format of every cell that at least one conditional format changes, keyed by RangeImpl.GetCellIndex.
		public SortedList<long, ExtendedFormatImpl> ApplyCF() => ConditionalFormatEvaluator.Apply(this);
	}

	public partial class WorkbookImpl
	{
		private PivotCacheCollection _pivotCaches;
		public IPivotCaches PivotCaches => _pivotCaches ??= new PivotCacheCollection();
	}

	public partial class RangeImpl
	{
		// The rules whose cells are exactly this range; for any other range, a read view of the rules that touch it,
		// to which AddCondition adds a new rule set for this range.
		public IConditionalFormats ConditionalFormats
		{
			get
			{
				var sheet = (WorksheetImpl)Worksheet;
				string address = AddressLocal;
				foreach (ConditionalFormats set in sheet.ConditionalFormats.InnerList)
					if (set.CellsList.Count == 1 && string.Equals(set.CellsList[0], address, StringComparison.OrdinalIgnoreCase))
						return set;
				return new ConditionalFormats(sheet, address);
			}
		}
	}
}
