using System;
using System.Collections.Generic;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Automatic page breaks: which rows and columns of a range go on each page.
	/// </summary>
	internal class HelperMethods
	{
		private readonly PageSetupOption _pageSetupOption;

		internal HelperMethods(PageSetupOption pageSetupOption)
		{
			_pageSetupOption = pageSetupOption ?? new PageSetupOption();
		}

		/// <summary>
		/// Cuts rows firstRow..lastRow into page strips no taller than sheetHeight points (less the
		/// repeated title rows on strips below them). Returns {firstRow, end of strip 1, end of strip 2, ...} with room
		/// for one more entry; count is the number of strips. The strips that repeat the title rows
		/// are listed in the page setup option's RowIndexes.
		/// </summary>
		internal int[] RowBreaker(int firstRow, int lastRow, float sheetHeight, ItemSizeHelper rowHeightGetter, out int count, XlsIORendererSettings settings)
		{
			PageSetupOption option = _pageSetupOption;
			int titleLast = option.HasPrintTitleRows ? option.PrintTitleLastRow : int.MaxValue;
			return Break(firstRow, lastRow, sheetHeight / (float)GetSheetScale(settings)[1], option.TitleRowHeight, titleLast, rowHeightGetter, option.RowIndexes, out count);
		}

		/// <summary>
		/// Column counterpart of RowBreaker, against sheetWidth and the repeated title columns.
		/// </summary>
		internal int[] ColumnBreaker(int firstColumn, int lastColumn, float sheetWidth, ItemSizeHelper columnWidthGetter, out int count, XlsIORendererSettings settings)
		{
			PageSetupOption option = _pageSetupOption;
			int titleLast = option.HasPrintTitleColumns ? option.PrintTitleLastColumn : int.MaxValue;
			return Break(firstColumn, lastColumn, sheetWidth / (float)GetSheetScale(settings)[0], option.TitleColumnWidth, titleLast, columnWidthGetter, option.ColumnIndexes, out count);
		}

		// A strip repeats the titles when it starts after them (a strip that holds the titles shows
		// them in place); titles that leave no room for the body are not repeated.
		private int[] Break(int first, int last, float pageSize, float titleSize, int titleLast, ItemSizeHelper getter, List<int> titledStrips, out int count)
		{
			List<int> breaks = new List<int> { first };
			titledStrips.Clear();
			int start = first;
			while (start <= last)
			{
				bool titled = start > titleLast && titleSize < pageSize;
				float title = titled ? titleSize : 0;
				int end = start;
				// Same comparison as the converter's page sizing, so both agree on the last row
				// or column that fits.
				while (end < last && pageSize >= title + _pageSetupOption.ToPoints(getter.GetTotal(start, end + 1)))
					end++;
				breaks.Add(end);
				if (titled)
					titledStrips.Add(breaks.Count - 1);
				start = end + 1;
			}
			if (last < first)
				breaks.Add(last);
			count = breaks.Count - 1;
			breaks.Add(last);
			return breaks.ToArray();
		}

		/// <summary>
		/// Scale of the sheet on the page as {x, y}: the page setup's zoom under custom scaling
		/// without fit-to-pages, otherwise 1.
		/// </summary>
		internal double[] GetSheetScale(XlsIORendererSettings settings)
		{
			double factor = 1;
			PageSetupBaseImpl pageSetup = _pageSetupOption.Sheet != null ? _pageSetupOption.Sheet.PageSetup as PageSetupBaseImpl : null;
			if (pageSetup != null && settings != null && settings.LayoutOptions == LayoutOptions.CustomScaling && !pageSetup.IsFitToPage && pageSetup.Zoom > 0)
				factor = pageSetup.Zoom / 100.0;
			return new[] { factor, factor };
		}
	}
}
