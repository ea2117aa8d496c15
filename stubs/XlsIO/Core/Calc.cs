// Stand-in for the spreadsheet model's calculation engine (Syncfusion.XlsIO.Calculate) and number-format display (through ExcelNumberFormat).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIO.Calculate
{
	// Settings holder of a sheet's calculation; formula cells show their stored values or what FormulaEvaluator works out.
	public partial class CalcEngine
	{
		public static int MaxStackDepth { get; set; } = 50;
		public int MaximumRecursiveCalls { get; set; } = 100;
		public int IterationMaxCount { get; set; } = 100;
		public bool ThrowCircularException { get; set; }
		public bool UseDatesInCalculations { get; set; }
		public bool UseNoAmpersandQuotes { get; set; }
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	public static partial class NumberFormatter
	{
		static CultureInfo Culture => CultureInfo.CurrentCulture;
		public static string General(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return "#NUM!";
			return value.ToString("G15", Culture);
		}
		public static string Format(double value, string format)
		{
			if (string.IsNullOrEmpty(format) || format.Equals("General", StringComparison.OrdinalIgnoreCase))
				return General(value);
			try
			{
				ExcelNumberFormat.NumberFormat nf = new ExcelNumberFormat.NumberFormat(format);
				if (!nf.IsValid)
					return General(value);
				return nf.Format(value, Culture);
			}
			catch (Exception)
			{
				return General(value);
			}
		}
		// Text is shown through the format's text section ("@" or the fourth section) when there is one.
		public static string FormatText(string text, string format)
		{
			if (string.IsNullOrEmpty(format) || format.IndexOf('@') < 0)
				return text;
			try
			{
				ExcelNumberFormat.NumberFormat nf = new ExcelNumberFormat.NumberFormat(format);
				return nf.IsValid ? nf.Format(text, Culture) : text;
			}
			catch (Exception)
			{
				return text;
			}
		}
		static List<string> Sections(string format)
		{
			List<string> list = new List<string>();
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < format.Length; i++)
			{
				char c = format[i];
				if (c == '"') quoted = !quoted;
				if (c == '\\' && i + 1 < format.Length) { sb.Append(c).Append(format[++i]); continue; }
				if (c == ';' && !quoted) { list.Add(sb.ToString()); sb.Clear(); continue; }
				sb.Append(c);
			}
			list.Add(sb.ToString());
			return list;
		}
		static readonly Dictionary<string, Color> s_named = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Black", Color.FromArgb(255, 0, 0, 0) }, { "Blue", Color.FromArgb(255, 0, 0, 255) }, { "Cyan", Color.FromArgb(255, 0, 255, 255) }, { "Green", Color.FromArgb(255, 0, 255, 0) },
			{ "Magenta", Color.FromArgb(255, 255, 0, 255) }, { "Red", Color.FromArgb(255, 255, 0, 0) }, { "White", Color.FromArgb(255, 255, 255, 255) }, { "Yellow", Color.FromArgb(255, 255, 255, 0) }
		};
		// Colour of the section that applies to the value, e.g. "[Red]" in "0.00;[Red]-0.00" for negatives.
		public static Color GetColor(double value, string format, WorkbookImpl book)
		{
			if (string.IsNullOrEmpty(format) || format.IndexOf('[') < 0)
				return Color.Empty;
			List<string> s = Sections(format);
			string section = s.Count == 1 ? s[0] : value < 0 ? s[1] : value == 0 && s.Count > 2 ? s[2] : s[0];
			int i = 0;
			while ((i = section.IndexOf('[', i)) >= 0)
			{
				int j = section.IndexOf(']', i);
				if (j < 0)
					break;
				string token = section.Substring(i + 1, j - i - 1);
				if (s_named.TryGetValue(token, out Color named))
					return named;
				if (token.StartsWith("Color", StringComparison.OrdinalIgnoreCase) && int.TryParse(token.Substring(5), out int n) && n >= 1 && n <= 56)
					return book != null ? book.GetPaletteColor((ExcelKnownColors)(n + 7)) : WorkbookImpl.DefaultPalette((ExcelKnownColors)(n + 7));
				i = j + 1;
			}
			return Color.Empty;
		}
	}

	// Works out simple formulas (literals, references, arithmetic, comparisons and a few common functions).
	// Returns null for anything it does not know, so callers fall back to the value stored with the cell.
	public partial class FormulaEvaluator
	{
		readonly WorksheetImpl m_sheet;
		readonly string m_f;
		int m_pos;
		[ThreadStatic] static int s_nesting;
		sealed class RangeRef { public WorksheetImpl Sheet; public int R1, C1, R2, C2; }
		sealed class Unsupported : Exception { }

		FormulaEvaluator(WorksheetImpl sheet, string formula)
		{
			m_sheet = sheet;
			m_f = formula;
		}
		static readonly string[] s_errors = { "#NULL!", "#DIV/0!", "#VALUE!", "#REF!", "#NAME?", "#NUM!", "#N/A" };
		public static bool IsError(string s) => s != null && s_errors.Contains(s.ToUpperInvariant());
		public static string ToText(object v)
		{
			switch (v)
			{
				case double d: return d.ToString(CultureInfo.CurrentCulture);
				case bool b: return b ? "TRUE" : "FALSE";
				default: return v as string ?? string.Empty;
			}
		}
		public static object Evaluate(WorksheetImpl sheet, string formula)
		{
			if (s_nesting > 64 || string.IsNullOrEmpty(formula))
				return null;
			s_nesting++;
			try
			{
				FormulaEvaluator e = new FormulaEvaluator(sheet, formula.TrimStart('='));
				object v = Value(e.Compare());
				e.Skip();
				return e.m_pos == e.m_f.Length ? v : null;
			}
			catch (Unsupported)
			{
				return null;
			}
			catch (Exception)
			{
				return null;
			}
			finally
			{
				s_nesting--;
			}
		}
		void Skip() { while (m_pos < m_f.Length && m_f[m_pos] == ' ') m_pos++; }
		bool Eat(string s)
		{
			Skip();
			if (string.Compare(m_f, m_pos, s, 0, s.Length, StringComparison.Ordinal) == 0)
			{
				m_pos += s.Length;
				return true;
			}
			return false;
		}
		object Compare()
		{
			object a = Concat();
			foreach (string op in new[] { "<>", "<=", ">=", "=", "<", ">" })
				if (Eat(op))
				{
					object b = Concat();
					int c = CompareValues(Value(a), Value(b));
					switch (op)
					{
						case "=": return c == 0;
						case "<>": return c != 0;
						case "<": return c < 0;
						case ">": return c > 0;
						case "<=": return c <= 0;
						default: return c >= 0;
					}
				}
			return a;
		}
		/// <summary>
		/// A number and a text are compared here by their text forms, so 5&gt;"10" compares "5"
		/// with "10" and is true. Excel instead ranks any text above any number and gives FALSE.
		/// </summary>
		static int CompareValues(object a, object b)
		{
			if (a is double x && b is double y) return x.CompareTo(y);
			if (a is bool p && b is bool q) return p.CompareTo(q);
			return string.Compare(ToText(a), ToText(b), StringComparison.OrdinalIgnoreCase);
		}
		object Concat()
		{
			object a = Add();
			while (Eat("&"))
				a = ToText(Value(a)) + ToText(Value(Add()));
			return a;
		}
		object Add()
		{
			object a = Mul();
			while (true)
			{
				if (Eat("+")) a = Num(a) + Num(Mul());
				else if (Eat("-")) a = Num(a) - Num(Mul());
				else return a;
			}
		}
		object Mul()
		{
			object a = Pow();
			while (true)
			{
				if (Eat("*")) a = Num(a) * Num(Pow());
				else if (Eat("/"))
				{
					double d = Num(Pow());
					if (d == 0) return "#DIV/0!";
					a = Num(a) / d;
				}
				else return a;
			}
		}
		object Pow()
		{
			object a = Unary();
			while (Eat("^"))
				a = Math.Pow(Num(a), Num(Unary()));
			return a;
		}
		object Unary()
		{
			if (Eat("-")) return -Num(Unary());
			if (Eat("+")) return Unary();
			object v = Primary();
			if (Eat("%")) return Num(v) / 100;
			return v;
		}
		object Primary()
		{
			Skip();
			if (m_pos >= m_f.Length) throw new Unsupported();
			char ch = m_f[m_pos];
			if (Eat("("))
			{
				object v = Compare();
				if (!Eat(")")) throw new Unsupported();
				return v;
			}
			if (ch == '"')
			{
				StringBuilder sb = new StringBuilder();
				m_pos++;
				while (m_pos < m_f.Length)
				{
					if (m_f[m_pos] == '"')
					{
						if (m_pos + 1 < m_f.Length && m_f[m_pos + 1] == '"') { sb.Append('"'); m_pos += 2; continue; }
						m_pos++;
						return sb.ToString();
					}
					sb.Append(m_f[m_pos++]);
				}
				throw new Unsupported();
			}
			if (char.IsDigit(ch) || ch == '.')
			{
				int start = m_pos;
				while (m_pos < m_f.Length && (char.IsDigit(m_f[m_pos]) || m_f[m_pos] == '.' || ((m_f[m_pos] == 'E' || m_f[m_pos] == 'e') && m_pos + 1 < m_f.Length)))
				{
					if (m_f[m_pos] == 'E' || m_f[m_pos] == 'e')
					{
						m_pos++;
						if (m_f[m_pos] == '+' || m_f[m_pos] == '-') m_pos++;
						continue;
					}
					m_pos++;
				}
				return double.Parse(m_f.Substring(start, m_pos - start), CultureInfo.InvariantCulture);
			}
			if (ch == '#')
			{
				foreach (string e in s_errors)
					if (Eat(e)) return e;
				throw new Unsupported();
			}
			// Name: function, boolean, sheet-qualified or plain reference, or defined name.
			int s0 = m_pos;
			string sheetName = null;
			if (ch == '\'')
			{
				int end = m_f.IndexOf('\'', m_pos + 1);
				if (end < 0 || end + 1 >= m_f.Length || m_f[end + 1] != '!') throw new Unsupported();
				sheetName = m_f.Substring(m_pos + 1, end - m_pos - 1);
				m_pos = end + 2;
			}
			string word = Word();
			if (sheetName == null && m_pos < m_f.Length && m_f[m_pos] == '!')
			{
				sheetName = word;
				m_pos++;
				word = Word();
			}
			if (sheetName == null && Eat("("))
				return Function(word.ToUpperInvariant());
			if (sheetName == null && (word.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || word.Equals("FALSE", StringComparison.OrdinalIgnoreCase)))
				return word.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
			WorksheetImpl sheet = m_sheet;
			if (sheetName != null)
				sheet = m_sheet.ParentWorkbook.Worksheets[sheetName] as WorksheetImpl ?? throw new Unsupported();
			string clean = word.Replace("$", "");
			if (RangeImpl.TryParseCell(clean, out int r1, out int c1))
			{
				int r2 = r1, c2 = c1;
				if (Eat(":"))
				{
					if (!RangeImpl.TryParseCell(Word().Replace("$", ""), out r2, out c2)) throw new Unsupported();
				}
				return new RangeRef { Sheet = sheet, R1 = Math.Min(r1, r2), C1 = Math.Min(c1, c2), R2 = Math.Max(r1, r2), C2 = Math.Max(c1, c2) };
			}
			IName n = m_sheet.ParentWorkbook.Names[word];
			if (n?.RefersToRange != null)
			{
				IRange r = n.RefersToRange;
				return new RangeRef { Sheet = (WorksheetImpl)r.Worksheet, R1 = r.Row, C1 = r.Column, R2 = r.LastRow, C2 = r.LastColumn };
			}
			throw new Unsupported();
		}
		string Word()
		{
			Skip();
			int s = m_pos;
			while (m_pos < m_f.Length && (char.IsLetterOrDigit(m_f[m_pos]) || m_f[m_pos] == '$' || m_f[m_pos] == '_' || m_f[m_pos] == '.'))
				m_pos++;
			if (s == m_pos) throw new Unsupported();
			return m_f.Substring(s, m_pos - s);
		}
		List<object> Args()
		{
			List<object> args = new List<object>();
			if (Eat(")"))
				return args;
			do
				args.Add(Compare());
			while (Eat(","));
			if (!Eat(")")) throw new Unsupported();
			return args;
		}
		static object CellValue(WorksheetImpl sheet, int row, int col)
		{
			CellData c = sheet.GetCell(row, col);
			if (c == null) return null;
			WorksheetImpl.TRangeValueType t = c.Type & ~WorksheetImpl.TRangeValueType.Formula;
			// A referenced formula is worked out when it has no stored value or its sheet's calculation is on.
			if (c.Formula != null && (t == WorksheetImpl.TRangeValueType.Blank || sheet.CalcEngine != null))
			{
				object v = Evaluate(sheet, c.Formula);
				if (v != null || t == WorksheetImpl.TRangeValueType.Blank)
					return v ?? throw new Unsupported();
			}
			if (t == WorksheetImpl.TRangeValueType.Number) return c.Number;
			if (t == WorksheetImpl.TRangeValueType.Boolean) return c.Bool;
			return c.Text;
		}
		/// <summary>
		/// When GetCell gives null, the reference reads as 0.0 here. So =A1="" on such a cell
		/// compares "0" with "" and is false, whereas Excel gives TRUE for a blank cell.
		/// </summary>
		static object Value(object v) => v is RangeRef r ? CellValue(r.Sheet, r.R1, r.C1) ?? 0.0 : v;
		static double Num(object v)
		{
			v = Value(v);
			switch (v)
			{
				case double d: return d;
				case bool b: return b ? 1 : 0;
				case null: return 0;
				// An error value in arithmetic throws here, so the whole formula gives null. Excel
				// passes the error on instead: =A1+1 with #N/A in A1 shows #N/A.
				case string s when IsError(s): throw new Unsupported();
				case string s when s.Length == 0: return 0;
				case string s: return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed) ? parsed : throw new Unsupported();
			}
			return 0;
		}
		static IEnumerable<double> Numbers(List<object> args)
		{
			foreach (object a in args)
			{
				if (a is RangeRef r)
				{
					for (int row = r.R1; row <= r.R2; row++)
						for (int col = r.C1; col <= r.C2; col++)
							if (CellValue(r.Sheet, row, col) is double d)
								yield return d;
				}
				else
					yield return Num(a);
			}
		}
		object Function(string name)
		{
			List<object> a = Args();
			switch (name)
			{
				case "SUM": return Numbers(a).Sum();
				case "AVERAGE": { List<double> n = Numbers(a).ToList(); return n.Count == 0 ? (object)"#DIV/0!" : n.Average(); }
				case "MIN": { List<double> n = Numbers(a).ToList(); return n.Count == 0 ? 0.0 : n.Min(); }
				case "MAX": { List<double> n = Numbers(a).ToList(); return n.Count == 0 ? 0.0 : n.Max(); }
				case "COUNT": return (double)Numbers(a).Count();
				case "PRODUCT": return Numbers(a).Aggregate(1.0, (x, y) => x * y);
				case "ABS": return Math.Abs(Num(a[0]));
				// Math.Round throws for digit counts outside 0 to 15, so ROUND(1234,-2) gives null
				// here. Excel's ROUND takes negative digits and gives 1200.
				case "ROUND": return Math.Round(Num(a[0]), (int)Num(a[1]), MidpointRounding.AwayFromZero);
				case "INT": return Math.Floor(Num(a[0]));
				case "IF": return a.Count < 2 ? throw new Unsupported() : Num(a[0]) != 0 ? Value(a[1]) : a.Count > 2 ? Value(a[2]) : false;
				case "AND": return a.All(x => Num(x) != 0);
				case "OR": return a.Any(x => Num(x) != 0);
				case "NOT": return Num(a[0]) == 0;
				case "CONCATENATE": return string.Concat(a.Select(x => ToText(Value(x))));
				case "LEN": return (double)ToText(Value(a[0])).Length;
				case "UPPER": return ToText(Value(a[0])).ToUpper(CultureInfo.CurrentCulture);
				case "LOWER": return ToText(Value(a[0])).ToLower(CultureInfo.CurrentCulture);
				case "TRIM": return ToText(Value(a[0])).Trim();
				case "TODAY": return DateTime.Today.ToOADate();
				case "NOW": return DateTime.Now.ToOADate();
				// The year is used as given, so DATE(108,1,1) is the year 108 here, and year 0
				// throws, giving null. Excel adds 1900 to years 0 to 1899, making DATE(108,1,1)
				// the first of January 2008.
				case "DATE": return new DateTime((int)Num(a[0]), 1, 1).AddMonths((int)Num(a[1]) - 1).AddDays(Num(a[2]) - 1).ToOADate();
				case "PI": return Math.PI;
				case "SQRT": return Math.Sqrt(Num(a[0]));
				// The cell shows the friendly name when given, otherwise the link location.
				case "HYPERLINK": return ToText(Value(a.Count > 1 ? a[1] : a[0]));
				default: throw new Unsupported();
			}
		}
	}
}
