using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotTables;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Color = Syncfusion.Drawing.Color;
using Font = Syncfusion.Drawing.Font;
using RectangleF = Syncfusion.Drawing.RectangleF;
using Rectangle = Syncfusion.Drawing.Rectangle;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// State, constants, construction and events of the converter.
	/// </summary>
	internal partial class ExcelToPdfConverter : IDisposable
	{
		#region Constants
		// Extra points added to fitted sheet sizes and small drawing offsets.
		internal const float ScriptFactor = 1.5f;
		// Cell keys are (row << ColumnBitsInCellIndex) + column, the same packing as RangeImpl.GetCellIndex.
		internal const int ColumnBitsInCellIndex = 32;
		// Header/footer formatting codes as they come out of GetSplitted (lower and upper case).
		internal const string SmallFontBoldTagName = "&b";
		internal const string BigFontBoldTagName = "&B";
		internal const string SmallFontItalicTagName = "&i";
		internal const string BigFontItalicTagName = "&I";
		internal const string SmallFontUnderlineTagName = "&u";
		internal const string BigFontUnderlineTagName = "&U";
		internal const string SmallFontStrikethroughTagName = "&s";
		internal const string BigFontStrikethroughTagName = "&S";
		// The number format that shows numbers as they are.
		internal const string NumberFormat = "General";
		// Stands for a literal '$' while header/footer text is split at '$' marks.
		internal const string Dollar = "\u0004";
		// Escaped tab in header/footer strings.
		internal const string TabKey = "_x0009_";
		// Font size used when a font is only probed for glyphs.
		internal const float GlyphProbeFontSize = 10f;
		// General-format text of a number too wide for its cell.
		internal const string ExponentialFormatString = "{0:0.#####E+00}";
		#endregion

		#region Fields
		private IWorkbook _workBook;
		private WorkbookImpl _workBookImpl;
		private IWorksheet _workSheet;
		private IChart _chartImpl;
		private object _excelEngine;
		private object _loadDoc;
		private object _conditionalFormatApplier;
		private XlsIORendererSettings _excelToPdfSettings;
		private PdfDocument _pdfDocument;
		private PdfSection _pdfSection;
		private PdfPage _currentPage;
		private PdfGraphics _pdfGraphics;
		private PdfTemplate _pdfPageTemplate;
		private PdfTemplate _printTitleTemplate;
		private PdfTemplate _footerTemplate;
		private RectangleF _footerBounds;
		internal RectangleF _hfImageBounds;
		private PdfStringFormat _pdfTextformat;
		private PdfStringFormat _maxRowPdfTextformat;
		private PdfFont _maxPdfFont;
		private double _maxRowFontSize;
		private PdfUnitConvertor _pdfUnitConverter = new PdfUnitConvertor();
		private PdfStructureElement _workBookStructureElement;
		private ExcelToPdfLayoutSetting _excelToPdfPageLayout;
		private PageSetupOption _pageSetupOption;
		private HelperMethods _helper;
		private ItemSizeHelper _rowHeightGetter;
		private ItemSizeHelper _columnWidthGetter;
		private IPageSetup _pageSetup;
		private TableStyleRenderer _tableStyle;
		private PivotTableImpl _pivotImpl;
		private IRange _pivotTableRange;
		private object _pivotTableList;
		private IRange _sheetUsedRange;
		private IRange _currentCell;
		private IRange _borderRange;
		private RectangleF _currentCellRect;
		private string _cellDisplayText;
		private IStyle style;

		private float _leftMargin;
		private float _rightMargin;
		private float _topMargin;
		private float _bottomMargin;
		private float _headerMargin;
		private float _footerMargin;
		private float _sheetWidth;
		private float _sheetHeight;
		private float _scaledPageWidth;
		private float _scaledPageHeight;
		private float _scaledCellWidth;
		private float _scaledCellHeight;
		private float _centerHorizontalValue;
		private float _centerVerticalValue;
		private float _startPageXPosition;
		private float _adjacentRectWidth;
		private float _leftWidth;
		private float _rightWidth;
		private float _borderWidth;
		private float _startX;
		private float _headerHeight;

		private int _pageCount = 1;
		private int _sheetIndex;
		private int _chartIndex;
		private int _sectionCount;

		private bool _allowHeader;
		private bool _allowFooter;
		private bool _allowHeaderFooterOnce;
		private bool _bookmark;
		private bool _drawprinttitle;
		private bool _isNothingDrawn = true;
		private bool _hasPrintTitleColumn;
		private bool _isConverted;
		private bool _isDataBar;
		private bool _isFirstRowOfPage;
		private bool _isHeaderPageCount;
		private bool _isFooterPageCount;
		private bool _isHfrtfProcess;
		private bool _isNewPage;
		private bool _isPrintTitleRowPage;
		private bool _isPrintTitleColumnPage;
		private bool _isfontColorModified;
		private bool hasImageThreshold;
		private bool isContainsChart;
		private bool isFirstColumnOfPage;
		private bool isCurrentCellMerged;

		private List<HeaderFooter> _headerFooter = new List<HeaderFooter>();
		private Dictionary<int, HeaderFooterImpl> _headerFooterImplCollection = new Dictionary<int, HeaderFooterImpl>();
		private Dictionary<string, string> _predefinedHeaderFooter = new Dictionary<string, string>();
		private List<PdfTemplate> _pdfTemplateCollection = new List<PdfTemplate>();
		private Dictionary<Rectangle, PdfTemplate> _printTitleTemplateCollection = new Dictionary<Rectangle, PdfTemplate>();
		private List<PdfTemplate> m_footerTemplateColletion = new List<PdfTemplate>();
		private List<RectangleF> m_footerBoundsColletion = new List<RectangleF>();
		private List<PdfGraphicsState> stateList = new List<PdfGraphicsState>();
		private Dictionary<string, PdfStructureElement> _parentElement = new Dictionary<string, PdfStructureElement>();
		private Dictionary<string, PdfStructureElement> _parentTableElement = new Dictionary<string, PdfStructureElement>();
		private Dictionary<long, RectangleF> _commentCellPosition = new Dictionary<long, RectangleF>();
		private Dictionary<int, IBorders> _extBorders = new Dictionary<int, IBorders>();
		private IDictionary<long, ExtendedFormatImpl> _sortedListCf = new Dictionary<long, ExtendedFormatImpl>();
		private IDictionary<long, MergedCellInfo> _mergedRegions = new Dictionary<long, MergedCellInfo>();
		private List<MergeCellsRecord.MergedRegion> _lstRegions;
		private Dictionary<IChart, MemoryStream> _chartImageCollection = new Dictionary<IChart, MemoryStream>();
		private Dictionary<string, MemoryStream> _streamDictionary = new Dictionary<string, MemoryStream>();
		private Dictionary<string, PdfImage> _imageCache = new Dictionary<string, PdfImage>();
		private List<SplitText> _splitTextCollection = new List<SplitText>();
		private Dictionary<long, Dictionary<ExcelBordersIndex, Color>> _tableBorderColorList;
		private Dictionary<long, Dictionary<ExcelBordersIndex, Color>> _tableBorderList = new Dictionary<long, Dictionary<ExcelBordersIndex, Color>>();
		private Dictionary<IRange, Color> _fontTableColors;
		private Dictionary<ExcelLineStyle, List<ExcelBordersIndex>> _dicBorderLineStyle = new Dictionary<ExcelLineStyle, List<ExcelBordersIndex>>();
		private Dictionary<ExcelBordersIndex, double> _sortedBorders = new Dictionary<ExcelBordersIndex, double>();
		private List<int> _stylewithoutBorderFill = new List<int>();
		private Dictionary<Font, PdfFont> _fontCollection = new Dictionary<Font, PdfFont>();
		private Dictionary<Font, PdfFont> _fontUnicodeCollection = new Dictionary<Font, PdfFont>();
		private Dictionary<string, PdfFont> _alternateFontCollection = new Dictionary<string, PdfFont>();
		private List<string> _unicodeFonts = new List<string>();
		private List<string> _fontList = new List<string>();
		private List<string> _excludefontList = new List<string>();
		// Fonts that carry the extended Latin letters themselves.
		private string[] _latinfontList = { "Arial", "Arial Unicode MS", "Calibri", "Cambria", "Candara", "Consolas", "Constantia", "Corbel", "Courier New", "Georgia", "Microsoft Sans Serif", "Segoe UI", "Tahoma", "Times New Roman", "Trebuchet MS", "Verdana" };
		private List<char> _removableCharaters = new List<char>();
		private char[] _unicodeChar;
		// Characters above 255 that Latin fonts draw themselves: currency signs of number formats
		// and the Windows-1252 punctuation.
		private char[] _numberFormatChar = { '\u20AC', '\u20A8', '\u20A9', '\u20AA', '\u20AB', '\u20AD', '\u20AE', '\u20B1', '\u20B2', '\u20B4', '\u20B8', '\u20B9', '\u20BA', '\u20BC', '\u20BD', '\u20BE', '\u0192', '\u02C6', '\u02DC', '\u0152', '\u0153', '\u0160', '\u0161', '\u0178', '\u017D', '\u017E', '\u2013', '\u2014', '\u2018', '\u2019', '\u201A', '\u201C', '\u201D', '\u201E', '\u2020', '\u2021', '\u2022', '\u2026', '\u2030', '\u2039', '\u203A', '\u2122' };
		#endregion

		#region Constructors
		private ExcelToPdfConverter()
		{
			IntializeFonts();
			IntializeRemovableCharacters();
		}

		/// <summary>
		/// Converter for every sheet of a workbook, in tab order.
		/// </summary>
		internal ExcelToPdfConverter(IWorkbook workbook) : this()
		{
			_workBook = workbook ?? throw new ArgumentNullException(nameof(workbook));
		}

		/// <summary>
		/// Converter for one worksheet.
		/// </summary>
		internal ExcelToPdfConverter(IWorksheet worksheet) : this()
		{
			_workSheet = worksheet ?? throw new ArgumentNullException(nameof(worksheet));
		}

		/// <summary>
		/// Converter for one chart (chart sheet or embedded chart). An embedded chart is converted through the chart
		/// inside its shape, whose parent is the shape (DrawChartSheet tells embedded charts apart by that parent).
		/// </summary>
		internal ExcelToPdfConverter(IChart chart) : this()
		{
			_chartImpl = (chart as Syncfusion.XlsIO.Implementation.Shapes.ChartShapeImpl)?.ChartObject ?? chart ?? throw new ArgumentNullException(nameof(chart));
		}
		#endregion

		#region Events
		internal event EventHandler<CurrentProgressChangedEventArgs> CurrentProgressChanged;
		internal event EventHandler<SheetBeforeDrawnEventArgs> SheetBeforeDrawn;
		internal event EventHandler<SheetAfterDrawnEventArgs> SheetAfterDrawn;
		internal event EventHandler<ConversionWarningEventArgs> Warning;
		#endregion

		#region Properties
		internal XlsIORendererSettings ExcelToPdfSettings
		{
			get { return _excelToPdfSettings; }
		}

		internal Dictionary<string, MemoryStream> StreamDictionary
		{
			get { return _streamDictionary; }
		}

		/// <summary>
		/// The font that replaced the cell's font when its text needed another font.
		/// </summary>
		internal PdfFont AlternativePdfFont { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Converts the workbook, worksheet or chart given to the constructor with the settings
		/// set by Convert(XlsIORendererSettings).
		/// </summary>
		internal PdfDocument Convert()
		{
			if (_excelToPdfSettings == null)
				_excelToPdfSettings = new XlsIORendererSettings();
			ConvertDocument();
			return _pdfDocument;
		}

		/// <summary>
		/// Hands a warning of the model or of the converter to the subscribers of Warning.
		/// </summary>
		internal void RaiseWarning(string description, WarningType type)
		{
			EventHandler<ConversionWarningEventArgs> handler = Warning;
			if (handler != null)
				handler(this, new ConversionWarningEventArgs(description, type));
		}

		/// <summary>
		/// Stops passing the workbook's warnings to this converter once its conversion is over.
		/// </summary>
		internal void DetachWarnings()
		{
			if (_workBookImpl != null)
				_workBookImpl.WarningCallBack -= RaiseWarning;
		}

		/// <summary>
		/// Chooses the layout of a sheet from its own page setup: fit-to-pages settings, then zoom.
		/// </summary>
		internal LayoutOptions GetLayoutOptions(PageSetupBaseImpl pageSetup)
		{
			if (pageSetup == null)
				return LayoutOptions.NoScaling;
			if (pageSetup.IsFitToPage)
			{
				int wide = pageSetup.FitToPagesWide;
				int tall = pageSetup.FitToPagesTall;
				if (wide == 1 && tall == 1)
					return LayoutOptions.FitSheetOnOnePage;
				if (wide == 1 && tall == 0)
					return LayoutOptions.FitAllColumnsOnOnePage;
				if (wide == 0 && tall == 1)
					return LayoutOptions.FitAllRowsOnOnePage;
				if (wide == 0 && tall == 0)
					return LayoutOptions.NoScaling;
				return LayoutOptions.CustomScaling;
			}
			if (pageSetup.Zoom != 100)
				return LayoutOptions.CustomScaling;
			return LayoutOptions.NoScaling;
		}

		internal PdfTrueTypeFont GetPdfTrueTypeFont(Font font, bool isEmbedFont)
		{
			return GetPdfTrueTypeFont(font, isEmbedFont, null);
		}
		#endregion
	}
}
