// Stand-in for the spreadsheet model's pivot engine (Syncfusion.XlsIO.Implementation.PivotAnalysis): the records of a cache and their grouping and aggregation.
using System;
using System.Collections.Generic;
using System.Globalization;
using Syncfusion.XlsIO.Implementation.PivotAnalysis.Cache;

namespace Syncfusion.XlsIO.Implementation.PivotAnalysis.Cache
{
	// The data rows below the header row of a cache's source range; fields are column offsets.
	public partial class PivotCacheRecords
	{
		public PivotCacheRecords(IRange source)
		{
			Source = source;
			for (int r = source.Row + 1; r <= source.LastRow; r++)
				Rows.Add(r);
		}
		public IRange Source { get; }
		public List<int> Rows { get; } = new List<int>();
		public IRange Cell(int row, int field) => Source.Worksheet.Range[row, Source.Column + field];
		public string Label(int row, int field)
		{
			string text = Cell(row, field).DisplayText;
			return string.IsNullOrEmpty(text) ? "(blank)" : text;
		}
		public double? Number(int row, int field)
		{
			IRange cell = Cell(row, field);
			return cell.HasNumber ? cell.Number : cell.HasFormulaNumberValue ? cell.FormulaNumberValue : null;
		}
	}
}

namespace Syncfusion.XlsIO.Implementation.PivotAnalysis
{
	// One item of a row field with the records it covers and its items of the next row field.
	public partial class PivotGroup
	{
		public string Label { get; set; }
		public List<int> Records { get; } = new List<int>();
		public List<PivotGroup> Children { get; } = new List<PivotGroup>();

		// Groups the records by each field in turn; items sort as numbers (first) or as text.
		public static PivotGroup Build(PivotCacheRecords cache, IList<int> fields)
		{
			var root = new PivotGroup();
			root.Records.AddRange(cache.Rows);
			root.Split(cache, fields, 0);
			return root;
		}

		private void Split(PivotCacheRecords cache, IList<int> fields, int level)
		{
			if (level >= fields.Count)
				return;
			var byLabel = new Dictionary<string, PivotGroup>();
			foreach (int r in Records)
			{
				string label = cache.Label(r, fields[level]);
				if (!byLabel.TryGetValue(label, out PivotGroup child))
				{
					byLabel[label] = child = new PivotGroup { Label = label };
					Children.Add(child);
				}
				child.Records.Add(r);
			}
			Children.Sort((a, b) =>
			{
				bool na = double.TryParse(a.Label, NumberStyles.Any, CultureInfo.CurrentCulture, out double x), nb = double.TryParse(b.Label, NumberStyles.Any, CultureInfo.CurrentCulture, out double y);
				if (na && nb)
					return x.CompareTo(y);
				if (na != nb)
					return na ? -1 : 1;
				return string.Compare(a.Label, b.Label, StringComparison.CurrentCultureIgnoreCase);
			});
			foreach (PivotGroup child in Children)
				child.Split(cache, fields, level + 1);
		}

		// The subtotal of one field over this group's records (null for an average of no numbers).
		public double? Aggregate(PivotCacheRecords cache, int field, PivotSubtotalTypes type)
		{
			double sum = 0, min = double.MaxValue, max = double.MinValue;
			int numbers = 0, count = 0;
			foreach (int r in Records)
			{
				if (!string.IsNullOrEmpty(cache.Cell(r, field).DisplayText))
					count++;
				double? v = cache.Number(r, field);
				if (v.HasValue)
				{
					sum += v.Value;
					min = Math.Min(min, v.Value);
					max = Math.Max(max, v.Value);
					numbers++;
				}
			}
			switch (type)
			{
				case PivotSubtotalTypes.Count: return count;
				case PivotSubtotalTypes.Average: return numbers == 0 ? null : sum / numbers;
				case PivotSubtotalTypes.Max: return numbers == 0 ? 0 : max;
				case PivotSubtotalTypes.Min: return numbers == 0 ? 0 : min;
				default: return sum;
			}
		}
	}
}
