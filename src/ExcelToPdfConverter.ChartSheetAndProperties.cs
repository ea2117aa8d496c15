using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BordersCollection = Syncfusion.XlsIO.Implementation.BordersCollection;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.Pdf.Interactive;
using System.Security;
using System.Resources;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// The Excel To Pdf converter class
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
        /// <summary>
        /// Draws the chart sheet.
        /// </summary>
        /// <param name="chart">The chart.</param>
        /// <param name="sheetsCount">The sheets count.</param>
        /// <param name="layoutOptions">The layout options.</param>
        internal PdfDocument DrawChartSheet(IChart chart, int sheetsCount, LayoutOptions layoutOptions)
        {
            _pageSetupOption = new PageSetupOption();
            _helper = new HelperMethods(_pageSetupOption);
            InitializaSheetSettings();

            _isNothingDrawn = false;
            _pdfPageTemplate = null;
            _pdfTemplateCollection = new List<PdfTemplate>();
            if (_headerFooter == null)
                _headerFooter = new List<HeaderFooter>();
            ChartPageSetupImpl pageSetup = chart.PageSetup as ChartPageSetupImpl;

            if (pageSetup == null)
                return null;
            // Each chart sheet takes the page number that follows all sheets and charts counted so
            // far.
            _pageCount = _sheetIndex + _chartIndex + 1;
            _pdfTemplateCollection.Clear();
            //set the page setup properties
            _leftMargin = Pdf_UnitConverter.ConvertUnits((float)pageSetup.LeftMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _rightMargin = Pdf_UnitConverter.ConvertUnits((float)pageSetup.RightMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _headerMargin = Pdf_UnitConverter.ConvertUnits((float)pageSetup.HeaderMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _topMargin = Pdf_UnitConverter.ConvertUnits((float)pageSetup.TopMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _bottomMargin = Pdf_UnitConverter.ConvertUnits((float)pageSetup.BottomMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _footerMargin = Pdf_UnitConverter.ConvertUnits((float)pageSetup.FooterMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            //Set margin
            _pdfSection = _pdfDocument.Sections.Add();
            // Records the index of the section just added. The later check that Sections.Count is
            // greater than this index depends on it being set after Add.
            _sectionCount = _pdfDocument.Sections.Count - 1;
            _pdfSection.PageSettings.Margins.Left = _leftMargin;
            _pdfSection.PageSettings.Margins.Right = _rightMargin;
            _pdfSection.PageSettings.Margins.Top = _topMargin;
            _pdfSection.PageSettings.Margins.Bottom = _bottomMargin;
            // Values from the page setup are in inches and are converted to points because PDF
            // page settings are measured in points.
            _pdfSection.PageSettings.Size = XlsIORendererSettings.GetExcelSheetSize(pageSetup.PaperSize, ExcelToPdfSettings);
            //Set orientation
            _pdfSection.PageSettings.Orientation = (PdfPageOrientation)Enum.Parse(typeof(PdfPageOrientation), pageSetup.Orientation.ToString(), true);
            _pdfPageTemplate = new PdfTemplate(_pdfSection.PageSettings.Size);
            // A chart embedded as a shape takes its size from the shape. The template is then
            // sized to the chart itself rather than to the page, and a zero width or height
            // returns the document with nothing drawn.
            if (chart.Parent is ChartShapeImpl)
            {
                ChartShapeImpl templateChartShape = chart.Parent as ChartShapeImpl;
                if (templateChartShape == null)
                {
                    throw new NullReferenceException("chartShape");
                }
                chart.Width = templateChartShape.WidthDouble;
                chart.Height = templateChartShape.HeightDouble;
                if ((chart.Width == 0) || (chart.Height == 0))
                {
                    return _pdfDocument;
                }
                _pdfPageTemplate = new PdfTemplate(new SizeF((float)chart.Width, (float)chart.Height));
            }
            else if ((chart.Width == 0) && (chart.Height == 0))
            {
                chart.Width = _pdfPageTemplate.Width;
                chart.Height = _pdfPageTemplate.Height;
            }
            _pdfTemplateCollection.Add(_pdfPageTemplate);
            //Drawing header and footer
            if (!string.IsNullOrEmpty(pageSetup.FullHeaderString) || !string.IsNullOrEmpty(pageSetup.FullFooterString))
            {
                // Header and footer content is built only when the page setup defines at least one
                // of them.
                _headerFooter = DrawHeadersAndFooters(_pdfSection, null, chart as ChartImpl);
            }
            isContainsChart = true;
            // The page must exist before DrawChart runs, because the tagged path draws on
            // _currentPage and uses its size.
            InitializePdfPage();
            DrawChart(chart, _pdfPageTemplate);

            PageSetupBaseImpl chartPageSetup = chart.PageSetup as PageSetupBaseImpl;
            if (chartPageSetup == null)
                return null;
            // A header clears the top margin and a footer the bottom one.
            if (chartPageSetup.FullHeaderString != string.Empty)
                _pdfSection.PageSettings.Margins.Top = 0;
            if (chartPageSetup.FullFooterString != string.Empty)
                _pdfSection.PageSettings.Margins.Bottom = 0;

            float headerHeight = 0;
            float footerHeight = 0;
            if (_headerFooter.Count != 0)
            {
                if (!_excelToPdfSettings.RenderBySheet)
                {
                    // Page-count fields in a header or footer are resolved here only when
                    // conversion is not split by sheet.
                    if (_isHeaderPageCount || _isFooterPageCount)
                    {
                        if (_pdfDocument.Sections.Count > _sectionCount)
                        {
                            AddHeaderFooterImpl(_headerFooter, null, chart as ChartImpl, _pdfPageTemplate);
                        }
                    }
                }

                if ((chart as ChartImpl) != null && _headerFooter.Count != 0)
                    DrawPdfPageHeaderFooter(_pdfSection, _headerFooter, (chart as ChartImpl).PageSetupBase, _topMargin, _bottomMargin, _pdfSection.Pages[0], out headerHeight, out footerHeight, _excelToPdfSettings.LayoutOptions, _excelToPdfSettings.HeaderFooterOption.ShowHeader, _excelToPdfSettings.HeaderFooterOption.ShowFooter, _pdfPageTemplate, false, _footerMargin, _headerMargin);
            }
            // When the section's top margin has been set to zero, the chart is pushed down by the
            // sheet's top margin instead. This keeps the drawn position the same whether or not
            // the section margin was cleared.
            float chartTop = _pdfSection.PageSettings.Margins.Top == 0 ? _topMargin : 0;
            // With tagging on, DrawChart has already placed the image directly on the page, so the
            // template is not stamped again.
            if (!ExcelToPdfSettings.AutoTag)
            {
                if (chart.Parent is ChartShapeImpl)
                {
                    //draw the chart in the new pdfpage
                    SizeF pageSize = _pdfSection.Pages[0].Size;
                    pageSize.Width -= (_leftMargin + _rightMargin);
                    pageSize.Height -= (_topMargin + _bottomMargin);
                    float areaWidth = pageSize.Width;
                    float areaHeight = pageSize.Height;
                    // Fit the chart inside the printable area while keeping its aspect ratio. The
                    // axis with the larger template-to-area ratio is the limiting one, so it takes
                    // the full area length and the other axis is scaled to match. For example, a
                    // 600x300 template in a 500x700 area gives ratios 1.2 and about 0.43, so the
                    // width stays 500 and the height becomes 300 * (500 / 600) = 250.
                    if (_pdfPageTemplate.Width / pageSize.Width >= _pdfPageTemplate.Height / pageSize.Height)
                        pageSize.Height = _pdfPageTemplate.Height * (pageSize.Width / _pdfPageTemplate.Width);
                    else
                        pageSize.Width = _pdfPageTemplate.Width * (pageSize.Height / _pdfPageTemplate.Height);
                    // The fitted size is centred in the printable area, with the leftover space
                    // split evenly on both sides. The vertical offset also adds chartTop, which
                    // restores the top margin when the section margin was cleared for a header.
                    _pdfSection.Pages[0].Graphics.DrawPdfTemplate(_pdfPageTemplate, new PointF((areaWidth - pageSize.Width) / 2, chartTop + (areaHeight - pageSize.Height) / 2), pageSize);
                }
                else
                    _pdfSection.Pages[0].Graphics.DrawPdfTemplate(_pdfPageTemplate, new PointF(0, chartTop), new SizeF((_pdfPageTemplate.Width - (_leftMargin + _rightMargin)), (_pdfPageTemplate.Height - (_topMargin + _bottomMargin))));
            }
            ChartImpl chartImpl = chart as ChartImpl;
            if (chartImpl == null)
                return null;
            // Each entry consumed by a header or footer, or skipped because that option is off, is
            // removed from the front of the list. Whatever remains is cleared afterwards so the
            // next sheet starts with an empty list.
            if (_allowHeader && !string.IsNullOrEmpty(chartImpl.PageSetupBase.FullHeaderString) && _headerFooter.Count > 0)
            {
                if (_excelToPdfSettings.HeaderFooterOption.ShowHeader)
                    _pdfSection.Template.Top = AddPDFHeaderFooter(chartImpl.PageSetupBase, _pdfSection, true, true);
                else
                    _headerFooter.RemoveAt(0);
            }
            if (_allowFooter && !string.IsNullOrEmpty(chartImpl.PageSetupBase.FullFooterString) && _headerFooter.Count > 0)
            {
                if (_excelToPdfSettings.HeaderFooterOption.ShowFooter)
                    _pdfSection.Template.Bottom = AddPDFHeaderFooter(chartImpl.PageSetupBase, _pdfSection, false, true);
                else
                    _headerFooter.RemoveAt(0);
            }
            if (_headerFooter.Count > 0)
                _headerFooter.RemoveRange(0, _headerFooter.Count);
            if (ExcelToPdfSettings.AutoTag && _pdfGraphics.Page != null)
            {
                _pdfGraphics.ReSetTag();
            }
            // These per-sheet flags are reset so that the state of this chart sheet does not carry
            // over to the next sheet.
            _isHeaderPageCount = false;
            _isFooterPageCount = false;
            isContainsChart = false;
            return _pdfDocument;
        }

        /// <summary>
        /// Draws the chart.
        /// </summary>
        /// <param name="chart">The chart.</param>
        /// <param name="chartTemplate">The chart template.</param>
        internal void DrawChart(IChart chart, PdfTemplate chartTemplate)
        {
            RectangleF chartBounds = new RectangleF(0, 0, chartTemplate.Width, chartTemplate.Height);
            if (ExcelToPdfSettings.AutoTag)
            {
                chartBounds = new RectangleF(0, 0, _currentPage.Graphics.ClientSize.Width, _currentPage.Graphics.ClientSize.Height);
                if (chart.Parent is ChartShapeImpl)
                {
                    //draw the chart in the new pdfpage
                    SizeF pageSize = _currentPage.Size;
                    float chartTop = _pdfSection.PageSettings.Margins.Top == 0 ? _topMargin : 0;
                    pageSize.Width -= (_leftMargin + _rightMargin);
                    pageSize.Height -= (_topMargin + _bottomMargin);
                    float areaWidth = pageSize.Width;
                    float areaHeight = pageSize.Height;
                    // This is the same aspect-preserving fit as the untagged path in
                    // DrawChartSheet. The result becomes the image bounds, because tagged output
                    // draws straight onto the current page rather than onto the template.
                    if (_pdfPageTemplate.Width / pageSize.Width >= _pdfPageTemplate.Height / pageSize.Height)
                        pageSize.Height = _pdfPageTemplate.Height * (pageSize.Width / _pdfPageTemplate.Width);
                    else
                        pageSize.Width = _pdfPageTemplate.Width * (pageSize.Height / _pdfPageTemplate.Height);
                    chartBounds = new RectangleF((areaWidth - pageSize.Width) / 2, chartTop + (areaHeight - pageSize.Height) / 2, pageSize.Width, pageSize.Height);

                }
                PdfStructureElement pdfStructureElement = new PdfStructureElement(PdfTagType.Figure);
                // The tag tree expects a "Sec" element to be registered already; the indexer
                // throws if it is missing. Only one "Figure" entry is kept, so a new figure
                // replaces the previous one.
                pdfStructureElement.Parent = _parentElement["Sec"];
                PdfStructureElement oldElement = null;
                if (_parentElement.TryGetValue("Figure", out oldElement))
                    _parentElement.Remove("Figure");
                // The chart name serves as the alternate text for accessibility readers.
                pdfStructureElement.AlternateText = chart.Name;
                _parentElement.Add("Figure", pdfStructureElement);
                SetTag(pdfStructureElement, _pdfGraphics);
            }
            MemoryStream strm = new MemoryStream();
            chart.SaveAsImage(strm);
            // An empty stream means no image was produced, so nothing is drawn, but the tag is
            // still reset.
            if (strm.Length > 0)
            {

                PdfImage chartImage = _pdfGraphics.GetImage(strm, _pdfDocument);
                if (ExcelToPdfSettings.AutoTag)
                {
                    // Bounds are truncated to whole points before drawing.
                    _currentPage.Graphics.DrawImage(chartImage, new RectangleF((int)chartBounds.X, (int)chartBounds.Y, (int)chartBounds.Width, (int)chartBounds.Height));
                }
                else
                {
                    chartTemplate.Graphics.DrawImage(chartImage, new RectangleF((int)chartBounds.X, (int)chartBounds.Y, (int)chartBounds.Width, (int)chartBounds.Height));
                }
                // The bitmap is disposed right after drawing, so it must not be reused afterwards.
                if (chartImage is PdfBitmap)
                    (chartImage as PdfBitmap).Dispose();
            }
            strm.Flush();
            strm.Close();
            // Closes the figure tag opened above so later content is not placed under it.
            if (ExcelToPdfSettings.AutoTag && _pdfGraphics.Page != null)
            {
                _pdfGraphics.ReSetTag();
            }
        }
        #region Methods

        /// <summary>
        /// Converts the specified converter settings.
        /// </summary>
        /// <param name="converterSettings">The converter settings.</param>
        /// <returns></returns>
        public PdfDocument Convert(XlsIORendererSettings converterSettings)
        {
            // Any PDF conformance level forces fonts to be embedded, overriding the caller's
            // setting.
            if (converterSettings.PdfConformanceLevel != PdfConformanceLevel.None)
                converterSettings.EmbedFonts = true;
            // Output is written into the caller's template document, if one was supplied.
            _pdfDocument = converterSettings.TemplateDocument;
            _excelToPdfSettings = converterSettings;
            return this.Convert();
        }
        /// <summary>
        /// Releases all resources used by the <see cref="T:Syncfusion.XlsIORenderer.ExcelToPdfConverter"></see>.
        /// </summary>
        public  void Dispose()
        {
            if (_predefinedHeaderFooter != null)
                _predefinedHeaderFooter = null;
            if (_tableBorderColorList != null)
                _tableBorderColorList = null;
            if (_fontTableColors != null)
                _fontTableColors = null;
            if (_headerFooter != null)
                _headerFooter = null;
            if (_headerFooterImplCollection != null)
            {
                _headerFooterImplCollection.Clear();
                _headerFooterImplCollection = null;
            }
            if (_streamDictionary != null)
            {
                _streamDictionary.Clear();
                _streamDictionary = null;
            }
            if (_fontList != null)
                _fontList = null;
            if (_tableStyle != null)
                _tableStyle = null;
            if (_sortedListCf != null)
                _sortedListCf = null;
            if (_fontCollection != null)
                _fontCollection = null;
            if (_fontUnicodeCollection != null)
                _fontUnicodeCollection = null;
            if (_unicodeFonts != null)
                _unicodeFonts = null;
            if (_alternateFontCollection != null)
                _alternateFontCollection = null;
            if (_splitTextCollection != null)
                _splitTextCollection = null;
            if (_unicodeChar != null)
                _unicodeChar = null;
            if (_numberFormatChar != null)
                _numberFormatChar = null;
            if (_pageSetupOption != null)
                _pageSetupOption = null;
            if (_excelToPdfPageLayout != null)
                _excelToPdfPageLayout = null;
            if (_columnWidthGetter != null)
                _columnWidthGetter = null;
            if (_rowHeightGetter != null)
                _rowHeightGetter = null;
            if (_removableCharaters != null)
                _removableCharaters = null;
            if (_pivotTableList != null)
                _pivotTableList = null;
            if (_sortedBorders != null)
                _sortedBorders = null;
            if (_dicBorderLineStyle != null)
                _dicBorderLineStyle = null;
            if (_helper != null)
                _helper = null;
            if (_conditionalFormatApplier != null)
                _conditionalFormatApplier = null;
            if (_excelToPdfSettings != null)
                _excelToPdfSettings = null;
            if (_workBookImpl != null)
                _workBookImpl = null;
            if (_currentPage != null)
                _currentPage = null;
            if (_pdfUnitConverter != null)
                _pdfUnitConverter = null;
            if (_pdfPageTemplate != null)
                _pdfPageTemplate = null;
            if (_pdfGraphics != null)
                _pdfGraphics = null;
            if (_pdfSection != null)
                _pdfSection = null;
            if (_maxPdfFont != null)
                _maxPdfFont = null;
            if (_pdfTemplateCollection != null)
                _pdfTemplateCollection = null;
            if (_pdfDocument != null)
                _pdfDocument = null;
            if (_loadDoc != null)
                _loadDoc = null;
            if (_excelEngine != null)
                _excelEngine = null;
            // The image cache is released only when it holds entries; an empty cache stays
            // referenced.
            if (_imageCache != null && _imageCache.Count > 0)
            {
                _imageCache.Clear();
                _imageCache = null;
            }
            // Runs after most fields have been set to null, so by this point Dispose(bool) only
            // finds and clears references that are still set.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_excelEngine != null)
                {
                    _excelEngine = null;
                }
                if (_fontCollection != null)
                {
                    _fontCollection.Clear();
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The method occurs after worksheet gets converted into pdf document
        /// </summary>
        /// <param name="noOfSheets">The number of sheets</param>
        /// <param name="activeSheetIndex">The active sheet index</param>
        internal void OnProgressChanged(int noOfSheets, int activeSheetIndex)
        {
            //if there is no assigned event while converting then leaves from this method.
            if (CurrentProgressChanged != null)
            {
                //Initializing CurrentProgressChangedEventArgs Class to send the CurrentProgressChangedEventArgs.
                CurrentProgressChangedEventArgs currentProgressChangedEventArgs = new CurrentProgressChangedEventArgs(noOfSheets, activeSheetIndex, this);
                //Raising Event.
                CurrentProgressChanged(this, currentProgressChangedEventArgs);
            }
        }
        /// <summary>
        /// Called before a specified sheet is converted into pdf document
        /// </summary>
        /// <param name="args">SheetOptions event arguments</param>
        /// <remarks>This can be used to customize the conversion options for each individual sheet</remarks>
        internal void OnSheetBeforeDrawn(SheetBeforeDrawnEventArgs args)
        {
            if (SheetBeforeDrawn != null)
                SheetBeforeDrawn(this, args);
        }

        /// <summary>
        /// Called when a specified sheet is converted into pdf document
        /// </summary>
        /// <param name="activeSheetIndex">The index of the sheet converted into pdf document</param>
        internal void OnSheetAfterDrawn(int activeSheetIndex)
        {
            //if there is no assigned event while converting then leaves from this method.
            if (SheetAfterDrawn != null)
            {
                //Initializing SheetAfterDrawnEventArgs Class to send the SheetAfterDrawnEventArgs.
                SheetAfterDrawnEventArgs sheetAfterDrawnEventArgs = new SheetAfterDrawnEventArgs(activeSheetIndex, this);
                //Raising Event.
                SheetAfterDrawn(this, sheetAfterDrawnEventArgs);
            }
        }

        /// <summary>
        /// The method occurs before worksheet gets converted into pdf document.
        /// </summary>
        /// <param name="activeSheetIndex">The active sheet index.</param>
        /// <returns>Boolean value represents whether to skip this sheet for drawing</returns>
        private bool RaiseSheetBeforeDrawn(int activeSheetIndex)
        {
            // With no subscriber, no sheet is skipped.
            if (this.SheetBeforeDrawn != null)
            {
                //Initializing SheetBeforeDrawnEventArgs Class to send the SheetBeforeDrawnEventArgs.
                SheetBeforeDrawnEventArgs sheetBeforeDrawnArgs = new SheetBeforeDrawnEventArgs(activeSheetIndex, this);
                //Raising the SheetBeforeDrawn Event.
                OnSheetBeforeDrawn(sheetBeforeDrawnArgs);
                return sheetBeforeDrawnArgs.Skip;
            }
            return false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the sheet width
        /// </summary>
        internal float SheetWidth
        {
            get
            {
                return _sheetWidth;
            }
            set
            {
                _sheetWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the sheet Height
        /// </summary>
        internal float SheetHeight
        {
            get
            {
                return _sheetHeight;
            }
            set
            {
                _sheetHeight = value;
            }
        }
        /// <summary>
        /// Gets the SplitText list.
        /// </summary>
        internal List<SplitText> SplitTexts
        {
            get { return _splitTextCollection; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [new page required].
        /// </summary>
        /// <value>
        /// <c>true</c> if [new page required]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsNewPage
        {
            get
            {
                return _isNewPage;
            }
            set
            {
                _isNewPage = value;
            }
        }

        /// <summary>
        /// Gets the rectangle adjacent width.
        /// </summary>
        internal float AdjacentRectWidth
        {
            get
            {
                return _adjacentRectWidth;
            }
        }

        /// <summary>
        /// Gets the top margin.
        /// </summary>
        internal float TopMargin
        {
            get
            {
                return _topMargin;
            }
        }

        /// <summary>
        /// Gets the bottom margin.
        /// </summary>
        internal float BottomMargin
        {
            get
            {
                return _bottomMargin;
            }
        }

        /// <summary>
        /// Gets the header margin.
        /// </summary>
        internal float HeaderMargin
        {
            get
            {
                return _headerMargin;
            }
        }

        /// <summary>
        /// Gets the footer margin.
        /// </summary>
        internal float FooterMargin
        {
            get
            {
                return _footerMargin;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this sheet has header.
        /// </summary>
        internal bool HasHeader
        {
            get
            {
                // Throws if the current sheet is not a WorksheetImpl. An empty header string means
                // the sheet has no header.
                return ((WorksheetImpl)_workSheet).PageSetupBase.FullHeaderString != string.Empty;
            }
        }



        /// <summary>
        /// Gets a value indicating whether this sheet has footer.
        /// </summary>
        internal bool HasFooter
        {
            get
            {
                return ((WorksheetImpl)_workSheet).PageSetupBase.FullFooterString != string.Empty;
            }
        }

        /// <summary>
        /// Gets the left margin.
        /// </summary>
        internal float LeftMargin
        {
            get
            {
                return _leftMargin;
            }
        }

        /// <summary>
        /// Gets the right margin.
        /// </summary>
        internal float RightMargin
        {
            get
            {
                return _rightMargin;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [print title row page].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [print title row page]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsPrintTitleRowPage { get { return _isPrintTitleRowPage; } }

        /// <summary>
        /// Gets a value indicating whether [print title column page].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [print title column page]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsPrintTitleColumnPage { get { return _isPrintTitleColumnPage; } }


        /// <summary>
        /// Gets the row height getter.
        /// </summary>
        /// <value>
        /// The row height getter.
        /// </value>
        internal ItemSizeHelper RowHeightGetter
        {
            get
            {
                if (_rowHeightGetter == null)
                {
                    // The getter is created lazily, on first access, from the sheet's row heights,
                    // and then cached. The scaled cell size is refreshed from the workbook only
                    // when one is available; otherwise the existing scaled values are kept.
                    _rowHeightGetter = new ItemSizeHelper(
                   new ItemSizeHelper.SizeGetter((_workSheet as WorksheetImpl).GetRowHeightInPixelsWithDoubleValue));

                    WorkbookImpl workbookImpl = _workBook as WorkbookImpl;
                    double[] cellWidthHeight = null;
                    if (workbookImpl != null)
                        cellWidthHeight = workbookImpl.GetCellScaledWidthHeight(_workSheet);
                    if (cellWidthHeight != null)
                    {
                        _scaledCellWidth = (float)cellWidthHeight[0];
                        _scaledCellHeight = (float)cellWidthHeight[1];
                    }
                    _rowHeightGetter.ScaledCellHeight = _scaledCellHeight;
                    _rowHeightGetter.ScaledCellWidth = _scaledCellWidth;
                }

                return _rowHeightGetter;
            }
        }

        /// <summary>
        /// Gets the column width getter.
        /// </summary>
        /// <value>
        /// The column width getter.
        /// </value>
        internal ItemSizeHelper ColumnWidthGetter
        {
            get
            {
                if (_columnWidthGetter == null)
                {
                    // The getter is created lazily, on first access, from the sheet's column
                    // widths, and then cached, in the same way as RowHeightGetter.
                    _columnWidthGetter = new ItemSizeHelper(
                   new ItemSizeHelper.SizeGetter((_workSheet as WorksheetImpl).GetColumnWidthInPixelsWithDoubleValue));

                    WorkbookImpl workbookImpl = _workBook as WorkbookImpl;
                    double[] cellWidthHeight = null;
                    if (workbookImpl != null)
                        cellWidthHeight = workbookImpl.GetCellScaledWidthHeight(_workSheet);
                    if (cellWidthHeight != null)
                    {
                        _scaledCellWidth = (float)cellWidthHeight[0];
                        _scaledCellHeight = (float)cellWidthHeight[1];
                    }
                    _columnWidthGetter.ScaledCellHeight = _scaledCellHeight;
                    _columnWidthGetter.ScaledCellWidth = _scaledCellWidth;
                }
                return _columnWidthGetter;
            }
        }

        /// <summary>
        /// Gets the pdf unit convertor.
        /// </summary>
        internal PdfUnitConvertor Pdf_UnitConverter
        {
            get
            {
                return _pdfUnitConverter;
            }
        }

        /// <summary>
        /// Gets or sets the work sheet page setup.
        /// </summary>
        /// <value>
        /// The work sheet page setup.
        /// </value>
        internal IPageSetup SheetPageSetup
        {
            get
            {
                return _pageSetup;
            }
            set
            {
                _pageSetup = value;
            }
        }

        /// <summary>
        /// Gets the Excel to Pdf page setup.
        /// </summary>
        internal PageSetupOption ExcelToPdfPagesetup
        {
            get
            {
                return _pageSetupOption;
            }
        }

        /// <summary>
        /// Gets and sets the scaled cell width
        /// </summary>
        internal float ScaledCellWidth
        {
            get
            {
                return _scaledCellWidth;
            }
            set
            {
                _scaledCellWidth = value;
            }
        }

        /// <summary>
        /// Gets and sets the scaled cell height
        /// </summary>
        internal float ScaledCellHeight
        {
            get
            {
                return _scaledCellHeight;
            }
            set
            {
                _scaledCellHeight = value;
            }

        }

        /// <summary>
        /// Gets the pdf string format of max row font size
        /// </summary>
        internal PdfStringFormat MaxRowPdfTextformat
        {
            get
            {
                return _maxRowPdfTextformat;
            }
        }

        /// <summary>
        /// Gets the pdf font of max row font size
        /// </summary>
        internal PdfFont MaxPdfFont
        {
            get
            {
                return _maxPdfFont;
            }
         
        }

        /// <summary>
        /// Gets MaxRowFontSize.
        /// </summary>
        internal double MaxRowFontSize
        {
            get
            {
                return _maxRowFontSize;
            }
        }
        #endregion

        /// <summary>
        /// Determines whether the row and column contain visible style.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="range">The range.</param>
        /// <returns> 
        /// 	<c>true</c> if the specified sheet has visible style]; otherwise, <c>false</c>.
        /// </returns>
        private bool HasVisibleStyle(WorksheetImpl sheet, RangeImpl range)
        {
            for (int row = range.Row; row <= range.LastRow; row++)
            {
                // Row and column indexes of zero or below are skipped, and hidden rows and columns
                // never count.
                if (row > 0 && sheet.IsRowVisible(row))
                {
                    for (int column = range.Column; column <= range.LastColumn; column++)
                    {
                        if (column > 0 && sheet.IsColumnVisible(column))
                        {
                            // A cell counts as visible content if it holds a value, or if its
                            // format index is not one of the styles that have no border or fill.
                            if ((sheet.GetCellType(row, column, false) != WorksheetImpl.TRangeValueType.Blank) || !_stylewithoutBorderFill.Contains(sheet.GetXFIndex(row, column)))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
