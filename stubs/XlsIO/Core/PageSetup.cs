// Stand-in for the spreadsheet model's page setup (Syncfusion.XlsIO IPageSetup, Syncfusion.XlsIO.Interfaces IPageSetupBase, Syncfusion.XlsIO.Implementation PageSetupBaseImpl/PageSetupImpl) and page breaks.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Interfaces;

namespace Syncfusion.XlsIO.Interfaces
{
	public partial interface IPageSetupBase : IParentApplication
	{
		double TopMargin { get; set; }
		double BottomMargin { get; set; }
		double LeftMargin { get; set; }
		double RightMargin { get; set; }
		double HeaderMargin { get; set; }
		double FooterMargin { get; set; }
		ExcelPaperSize PaperSize { get; set; }
		ExcelPageOrientation Orientation { get; set; }
		ExcelOrder Order { get; set; }
		int Zoom { get; set; }
		int FitToPagesWide { get; set; }
		int FitToPagesTall { get; set; }
		bool CenterHorizontally { get; set; }
		bool CenterVertically { get; set; }
		bool BlackAndWhite { get; set; }
		short FirstPageNumber { get; set; }
		bool AutoFirstPageNumber { get; set; }
		bool AlignHFWithPageMargins { get; set; }
		bool DifferentOddAndEvenPagesHF { get; set; }
		string LeftHeader { get; set; }
		string CenterHeader { get; set; }
		string RightHeader { get; set; }
		string LeftFooter { get; set; }
		string CenterFooter { get; set; }
		string RightFooter { get; set; }
		Image LeftHeaderImage { get; set; }
		Image CenterHeaderImage { get; set; }
		Image RightHeaderImage { get; set; }
		Image LeftFooterImage { get; set; }
		Image CenterFooterImage { get; set; }
		Image RightFooterImage { get; set; }
	}

	// Header and footer of even or first pages.
	public partial interface IPageSetupHF
	{
	}
}

namespace Syncfusion.XlsIO
{
	public partial interface IPageSetup : IPageSetupBase
	{
		string PrintArea { get; set; }
		string PrintTitleRows { get; set; }
		string PrintTitleColumns { get; set; }
		bool PrintGridlines { get; set; }
		bool PrintHeadings { get; set; }
		bool IsFitToPage { get; set; }
		ExcelPrintLocation PrintComments { get; set; }
	}

	public partial interface IHPageBreak
	{
		IRange Location { get; }
	}

	public partial interface IVPageBreak
	{
		IRange Location { get; }
	}

	// A break sits above the row (or left of the column) of its location.
	public partial interface IHPageBreaks : IEnumerable<IHPageBreak>
	{
		int Count { get; }
		IHPageBreak this[int index] { get; }
		IHPageBreak Add(IRange location);
	}

	public partial interface IVPageBreaks : IEnumerable<IVPageBreak>
	{
		int Count { get; }
		IVPageBreak this[int index] { get; }
		IVPageBreak Add(IRange location);
	}

	public partial interface IWorksheet
	{
		IHPageBreaks HPageBreaks { get; }
		IVPageBreaks VPageBreaks { get; }
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	// The six header/footer sections kept as one "&L..&C..&R.." string each.
	public partial class HeaderFooterStrings : IPageSetupHF
	{
		string m_header = string.Empty, m_footer = string.Empty;
		public string FullHeaderString { get => m_header; set => m_header = value ?? string.Empty; }
		public string FullFooterString { get => m_footer; set => m_footer = value ?? string.Empty; }
		internal static string Section(string full, char code)
		{
			string[] parts = Split(full);
			return parts[code == 'L' ? 0 : code == 'C' ? 1 : 2];
		}
		// Splits at the &L, &C and &R section codes ("&&" is a literal ampersand).
		internal static string[] Split(string full)
		{
			string[] parts = { string.Empty, string.Empty, string.Empty };
			int current = 1;
			int start = 0;
			bool explicitSection = false;
			for (int i = 0; i < full.Length; i++)
			{
				if (full[i] != '&' || i + 1 >= full.Length)
					continue;
				char n = char.ToUpperInvariant(full[i + 1]);
				if (n == '&')
				{
					i++;
					continue;
				}
				if (n == 'L' || n == 'C' || n == 'R')
				{
					if (explicitSection || i > start)
						parts[current] += full.Substring(start, i - start);
					current = n == 'L' ? 0 : n == 'C' ? 1 : 2;
					start = i + 2;
					explicitSection = true;
					i++;
				}
			}
			parts[current] += full.Substring(start);
			return parts;
		}
		internal static string Join(string l, string c, string r)
		{
			string s = string.Empty;
			if (!string.IsNullOrEmpty(l)) s += "&L" + l;
			if (!string.IsNullOrEmpty(c)) s += "&C" + c;
			if (!string.IsNullOrEmpty(r)) s += "&R" + r;
			return s;
		}
		string Get(bool header, char code) => Section(header ? m_header : m_footer, code);
		void Set(bool header, char code, string value)
		{
			string[] p = Split(header ? m_header : m_footer);
			p[code == 'L' ? 0 : code == 'C' ? 1 : 2] = value ?? string.Empty;
			string full = Join(p[0], p[1], p[2]);
			if (header) m_header = full; else m_footer = full;
		}
		public string LeftHeader { get => Get(true, 'L'); set => Set(true, 'L', value); }
		public string CenterHeader { get => Get(true, 'C'); set => Set(true, 'C', value); }
		public string RightHeader { get => Get(true, 'R'); set => Set(true, 'R', value); }
		public string LeftFooter { get => Get(false, 'L'); set => Set(false, 'L', value); }
		public string CenterFooter { get => Get(false, 'C'); set => Set(false, 'C', value); }
		public string RightFooter { get => Get(false, 'R'); set => Set(false, 'R', value); }
	}

	public partial class PageSetupBaseImpl : CommonObject, IPageSetupBase
	{
		readonly HeaderFooterStrings m_odd = new HeaderFooterStrings();
		readonly Dictionary<string, Image> m_images = new Dictionary<string, Image>();
		int m_zoom = 100;

		public PageSetupBaseImpl(IApplication application, object parent) : base(application, parent) { }

		// Margins are in inches.
		public double TopMargin { get; set; } = 0.75;
		public double BottomMargin { get; set; } = 0.75;
		public double LeftMargin { get; set; } = 0.7;
		public double RightMargin { get; set; } = 0.7;
		public double HeaderMargin { get; set; } = 0.3;
		public double FooterMargin { get; set; } = 0.3;
		public ExcelPaperSize PaperSize { get; set; } = ExcelPaperSize.PaperLetter;
		public ExcelPageOrientation Orientation { get; set; } = ExcelPageOrientation.Portrait;
		public ExcelOrder Order { get; set; } = ExcelOrder.DownThenOver;
		public int Zoom
		{
			get => m_zoom;
			set
			{
				if (value < 10 || value > 400)
					throw new ArgumentOutOfRangeException(nameof(value), "Zoom must be between 10 and 400.");
				m_zoom = value;
			}
		}
		public int FitToPagesWide { get; set; } = 1;
		public int FitToPagesTall { get; set; } = 1;
		// Scaling to a number of pages instead of a zoom percentage.
		public bool IsFitToPage { get; set; }
		public bool CenterHorizontally { get; set; }
		public bool CenterVertically { get; set; }
		public bool BlackAndWhite { get; set; }
		public short FirstPageNumber { get; set; } = 1;
		public bool AutoFirstPageNumber { get; set; } = true;
		public bool AlignHFWithPageMargins { get; set; } = true;
		public bool HFScaleWithDoc { get; set; } = true;
		public bool DifferentFirstPageHF { get; set; }
		public bool DifferentOddAndEvenPagesHF { get; set; }
		public string FullHeaderString { get => m_odd.FullHeaderString; set => m_odd.FullHeaderString = value; }
		public string FullFooterString { get => m_odd.FullFooterString; set => m_odd.FullFooterString = value; }
		public string LeftHeader { get => m_odd.LeftHeader; set => m_odd.LeftHeader = value; }
		public string CenterHeader { get => m_odd.CenterHeader; set => m_odd.CenterHeader = value; }
		public string RightHeader { get => m_odd.RightHeader; set => m_odd.RightHeader = value; }
		public string LeftFooter { get => m_odd.LeftFooter; set => m_odd.LeftFooter = value; }
		public string CenterFooter { get => m_odd.CenterFooter; set => m_odd.CenterFooter = value; }
		public string RightFooter { get => m_odd.RightFooter; set => m_odd.RightFooter = value; }

		// A header/footer picture is kept as a picture shape of the sheet under its section key ("LH" ... "RF").
		Image GetImage(string key) => m_images.TryGetValue(key, out Image i) ? i : null;
		void SetImage(string key, Image image)
		{
			WorksheetBaseImpl sheet = FindParent(typeof(WorksheetBaseImpl)) as WorksheetBaseImpl;
			if (image == null)
			{
				m_images.Remove(key);
				sheet?.HeaderFooterShapes.Remove(key);
				return;
			}
			m_images[key] = image;
			if (sheet != null)
				sheet.HeaderFooterShapes[key] = new BitmapShapeImpl(Application, sheet) { Picture = image, Name = key };
		}
		public Image LeftHeaderImage { get => GetImage("LH"); set => SetImage("LH", value); }
		public Image CenterHeaderImage { get => GetImage("CH"); set => SetImage("CH", value); }
		public Image RightHeaderImage { get => GetImage("RH"); set => SetImage("RH", value); }
		public Image LeftFooterImage { get => GetImage("LF"); set => SetImage("LF", value); }
		public Image CenterFooterImage { get => GetImage("CF"); set => SetImage("CF", value); }
		public Image RightFooterImage { get => GetImage("RF"); set => SetImage("RF", value); }
	}

	public partial class PageSetupImpl : PageSetupBaseImpl, IPageSetup
	{
		public PageSetupImpl(IApplication application, WorksheetImpl sheet) : base(application, sheet)
		{
			Worksheet = sheet;
		}
		public WorksheetImpl Worksheet { get; }
		/// <summary>
		/// Kept here as a plain string, with the address neither parsed nor checked, unlike XlsIO,
		/// where setting the print area also defines the sheet's Print_Area name.
		/// </summary>
		public string PrintArea { get; set; }
		/// <summary>
		/// Also a plain string in this stub, unlike XlsIO, where print titles are also kept as the
		/// sheet's Print_Titles name.
		/// </summary>
		public string PrintTitleRows { get; set; }
		public string PrintTitleColumns { get; set; }
		public bool PrintGridlines { get; set; }
		public bool PrintHeadings { get; set; }
		public ExcelPrintLocation PrintComments { get; set; } = ExcelPrintLocation.PrintNoComments;
		public ExcelPrintErrors PrintErrors { get; set; } = ExcelPrintErrors.PrintErrorsDisplayed;
	}

	public partial class PageBreakImpl : IHPageBreak, IVPageBreak
	{
		public PageBreakImpl(IRange location) { Location = location; }
		public IRange Location { get; }
	}

	public partial class PageBreaksCollection : IHPageBreaks, IVPageBreaks
	{
		readonly List<PageBreakImpl> m_list = new List<PageBreakImpl>();
		readonly bool m_horizontal;
		public PageBreaksCollection(bool horizontal) { m_horizontal = horizontal; }
		public int Count => m_list.Count;
		IHPageBreak IHPageBreaks.this[int index] => m_list[index];
		IVPageBreak IVPageBreaks.this[int index] => m_list[index];
		IHPageBreak IHPageBreaks.Add(IRange location) => Add(location);
		IVPageBreak IVPageBreaks.Add(IRange location) => Add(location);
		// Kept sorted by row (horizontal) or column (vertical).
		PageBreakImpl Add(IRange location)
		{
			PageBreakImpl b = new PageBreakImpl(location);
			m_list.Add(b);
			m_list.Sort((x, y) => m_horizontal ? x.Location.Row.CompareTo(y.Location.Row) : x.Location.Column.CompareTo(y.Location.Column));
			return b;
		}
		IEnumerator<IHPageBreak> IEnumerable<IHPageBreak>.GetEnumerator() => m_list.GetEnumerator();
		IEnumerator<IVPageBreak> IEnumerable<IVPageBreak>.GetEnumerator() => m_list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => m_list.GetEnumerator();
	}

	public partial class WorksheetImpl
	{
		PageBreaksCollection m_hBreaks, m_vBreaks;
		public IHPageBreaks HPageBreaks => m_hBreaks ??= new PageBreaksCollection(true);
		public IVPageBreaks VPageBreaks => m_vBreaks ??= new PageBreaksCollection(false);
	}
}
