using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Sizes of rows or columns in pixels with running totals, so the total of any run of rows or
	/// columns costs two array reads once the totals up to its end are known.
	/// </summary>
	internal class ItemSizeHelper
	{
		/// <summary>Size in pixels of the row or column with the given one-based index.</summary>
		internal delegate double SizeGetter(int index);

		private readonly SizeGetter _getter;
		// _totals[i] is the sum of the sizes of items 1..i; _totals[0] is 0.
		private readonly List<double> _totals = new List<double> { 0 };

		internal ItemSizeHelper(SizeGetter sizeGetter)
		{
			_getter = sizeGetter ?? throw new ArgumentNullException(nameof(sizeGetter));
		}

		internal float ScaledCellWidth { get; set; }
		internal float ScaledCellHeight { get; set; }

		/// <summary>Size in pixels of one item.</summary>
		internal float GetSize(int index)
		{
			if (index <= 0)
				return 0;
			return (float)_getter(index);
		}

		/// <summary>Total size in pixels of items 1..index.</summary>
		internal float GetTotal(int index)
		{
			return (float)Total(index);
		}

		/// <summary>Total size in pixels of items first..last, both included; 0 when last &lt; first.</summary>
		internal float GetTotal(int first, int last)
		{
			if (first < 1)
				first = 1;
			if (last < first)
				return 0;
			return (float)(Total(last) - Total(first - 1));
		}

		private double Total(int index)
		{
			if (index <= 0)
				return 0;
			for (int i = _totals.Count; i <= index; i++)
				_totals.Add(_totals[i - 1] + _getter(i));
			return _totals[index];
		}
	}

	/// <summary>
	/// Text that runs past the right edge of a page and continues on the next page.
	/// </summary>
	internal class SplitText
	{
		internal string Text { get; set; }
		internal PdfFont TextFont { get; set; }
		internal List<string> RichText { get; set; }
		internal List<IFont> RichTextFont { get; set; }
		internal IWorksheet Sheet { get; set; }
		internal PdfStringFormat Format { get; set; }
		internal PdfBrush Brush { get; set; }
		/// <summary>Where the text starts, relative to the left edge of the next page.</summary>
		internal RectangleF OriginRect { get; set; }
		internal int Row { get; set; }
		/// <summary>Column the text runs into; 0 once the text is placed.</summary>
		internal int AdjacentColumn { get; set; }
		/// <summary>Page template the text was cut on.</summary>
		internal PdfTemplate PageTemplate { get; set; }
	}
}
