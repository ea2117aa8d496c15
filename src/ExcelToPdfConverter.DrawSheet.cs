/*
 * Renders one worksheet into a new section of the shared PDF document and returns that document.
 * It converts the sheet's margins to points, raises warnings for page-setup features it does not
 * reproduce, and drops trailing print ranges that have nothing to draw. For each remaining range
 * it picks row and column break arrays according to the layout option, then walks the resulting
 * page grid in the sheet's print order, giving every page with content (or every page when blank
 * pages are requested) its own PdfTemplate and handing it to DrawRow. A second pass over the
 * section's pages either stamps each template at its centered, scaled position or, for tagged
 * output, restores saved graphics state and draws per-page footers. Headers and footers are
 * attached last, and the per-sheet collections and flags shared with the rest of the class are
 * cleared before returning.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotAnalysis;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.Pdf.Interactive;
#endregion

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Methods

        /// <summary>
        /// Adds exactly one section for wkSheet and returns _pdfDocument; printAreas lists the
        /// ranges to render and may be shortened locally before drawing, which only affects this
        /// call's copy of the reference.
        /// </summary>
        private PdfDocument DrawSheet(IWorksheet wkSheet, IRange[] printAreas)
        {
            // The explicit cast needs the implementation type for ConditionalFormats, ApplyCF and
            // PageSetupBase; passing any other IWorksheet implementation makes this line throw
            // InvalidCastException.
            WorksheetImpl workSheet = (WorksheetImpl)wkSheet;
            if (workSheet.ConditionalFormats.Count > 0)
            {
                // Conditional formatting is evaluated once up front and stored in _sortedListCf,
                // so only sheets that have at least one conditional format pay for that
                // evaluation.
                _sortedListCf = workSheet.ApplyCF();
            }
            // Stored in a member so the layout calls, the placement pass and the rest of this
            // method all read the same page setup.
            SheetPageSetup = wkSheet.PageSetup;
            // When automatic first page numbering is off, the running page counter jumps to the
            // sheet's FirstPageNumber; otherwise _pageCount keeps its current value and numbering
            // continues from it.
            if(!SheetPageSetup.AutoFirstPageNumber)
            {
                _pageCount = SheetPageSetup.FirstPageNumber;
            }
            // contentWidth and contentHeight start as the current range's extent in points, but
            // the tagged branch and the placement pass may replace them with per-page centering
            // values.
            float contentWidth = 0, contentHeight = 0;
            int pagesWide = 0, pagesTall = 0;
            int[] colBreaks = null;
            // GetCenterValues appends one entry per drawn page; while drawing, only the newest
            // entry is read, and the placement pass indexes both lists by page number, skipping
            // centering when a page has no entry.
            List<float> centerHorizontalList = new List<float>();
            List<float> centerVerticalList = new List<float>();
            // Templates are paired with section pages by index in the placement pass, so the
            // collection must start empty for each sheet.
            this._pdfTemplateCollection.Clear();
            // The concrete setup type exposes the odd/even and first-page header flags,
            // IsFitToPage and AlignHFWithPageMargins, all used further down.
            PageSetupBaseImpl setup = this._workSheet.PageSetup as PageSetupBaseImpl;
            string message = null;
            // Each unsupported option only raises a warning through RaiseWarning; conversion
            // carries on and the option is simply not reproduced in the PDF.
            if (setup != null && setup.DifferentOddAndEvenPagesHF)
            {
                message = "Different odd and even pages option applied in the worksheet : \"" + wkSheet.Name + "\" is not supported";
                this.RaiseWarning(message, WarningType.Mismatch);
            }
            if (setup != null && setup.DifferentFirstPageHF)
            {
                message = "Different first page option applied in the worksheet : \"" + wkSheet.Name + "\" is not supported";
                this.RaiseWarning(message, WarningType.Mismatch);
            }
            if (this._workSheet.PageSetup.PrintHeadings)
            {
                message = "Row and column headings print option applied in the worksheet : \"" + wkSheet.Name + "\" is not supported";
                this.RaiseWarning(message, WarningType.Mismatch);
            }
            // Sparklines are reported with WarningType.Unsupported, whereas the three page-setup
            // options above are reported as Mismatch.
            if(this._workSheet.SparklineGroups.Count > 0)
            {
                message = "Sparklines in the worksheet : \"" + wkSheet.Name + "\" is not supported.";
                this.RaiseWarning(message, WarningType.Unsupported);
            }
            // Excel stores margins in inches while the PDF section works in points, so each value
            // is converted; for example a 0.5 inch margin becomes 36 points.
            _leftMargin =  Pdf_UnitConverter.ConvertUnits((float)SheetPageSetup.LeftMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _rightMargin = Pdf_UnitConverter.ConvertUnits((float)SheetPageSetup.RightMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _headerMargin = Pdf_UnitConverter.ConvertUnits((float)SheetPageSetup.HeaderMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _topMargin = Pdf_UnitConverter.ConvertUnits((float)SheetPageSetup.TopMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _bottomMargin = Pdf_UnitConverter.ConvertUnits((float)SheetPageSetup.BottomMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            _footerMargin = Pdf_UnitConverter.ConvertUnits((float)SheetPageSetup.FooterMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            //Fix for invalid calculation of Section index when the current worksheet uses the next section.           
            _pdfSection = _pdfDocument.Sections.Add();
            // _sectionCount becomes the zero-based index of the section just added; it is
            // increased once more when this section's first page is produced.
            _sectionCount = _pdfDocument.Sections.Count - 1; 
            // Trimming only happens when there is no explicit print area and SplitTexts is empty:
            // ranges are checked from the last one backwards and each empty one is counted,
            // stopping at the first range holding a shape, merged region or visible style.
            if (workSheet.PageSetup.PrintArea == null && SplitTexts.Count == 0)
            {
                int removalCount = 0;
                // Example: with four ranges where only the first two have content, indexes 3 and 2
                // are counted, index 1 stops the loop and removalCount is 2.
                for (int i = printAreas.Length - 1; i >= 0; i--)
                {
                    RangeImpl range = printAreas[i] as RangeImpl;
                    if (CanDrawShape(range, this._workSheet) || CheckMergedRegion(range) || HasVisibleStyle(workSheet, range))
                        break;

                    removalCount++;
                }
                if (removalCount != 0)
                {
                    // The array is rebuilt with only the leading Length minus removalCount ranges;
                    // if every range is empty the result is an empty array and the drawing loop
                    // below does nothing.
                    List<IRange> printAreaList = new List<IRange>(printAreas);
                    printAreas = new IRange[printAreaList.Count - removalCount];
                    printAreaList.CopyTo(0, printAreas, 0, printAreaList.Count - removalCount);
                }
            }
            // Every print range is laid out and drawn independently into the same section, with
            // its own break arrays, sheet sizes and origins.
            foreach (IRange printRange in printAreas)
            {
                int firstRow = 1;
                int firstColumn = 1;
                // The initial values of 1 are overwritten at once by the range's own first row and
                // column.
                firstRow = printRange.Row ;
                firstColumn = printRange.Column;
                int lastRow,
                    lastCol;
                lastRow = printRange.LastRow;
                lastCol = printRange.LastColumn;
                // When no vertical break, horizontal break or print area is set, the sheet is drawn from its first row and column.
                if (!this._pageSetupOption.HasVerticalBreak && !this._pageSetupOption.HasHorizontalBreak && !this._pageSetupOption.HasPrintArea)
                {
                    firstColumn = 1;
                    firstRow = 1;
                }
                //convert worksheet page setup to PDF Page
                contentWidth = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn,lastCol), PdfGraphicsUnit.Point);
                contentHeight = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(firstRow,lastRow), PdfGraphicsUnit.Point);
                int startCol = 0;
                pagesWide = 0;
                pagesTall = 0;
                // The arrays are sized to the workbook's maximum column and row counts so any
                // break index fits. The drawing loops read entry 0 as the first row or column and
                // entry k (k at least 1) as the last row or column of strip k, the next strip
                // starting one after it.
                colBreaks = new int[WorkbookImpl.DEF_MAX_COLUMNS];
                int[] rowBreaks = new int[WorkbookImpl.DEF_MAX_ROWS];
                // Both counts default to a single strip; the scaling cases overwrite them through
                // the breakers' out parameters.
                int numbColumnBreaks = 1;
                int numbRowBreaks = 1;
                // The breakers are called after the layout method in each case and receive
                // whatever _sheetHeight or _sheetWidth holds at that moment as the extent to split
                // by.
                _sheetHeight = 0;
                _sheetWidth = 0;
                // rangeHeight and rangeWidth keep the original extents for the layout and scaling
                // calls, since contentWidth and contentHeight may be overwritten by centering
                // values later.
                float rangeHeight = contentHeight;
                float rangeWidth = contentWidth;
                _pdfSection.PageSettings.Margins.Left = _leftMargin;
                _pdfSection.PageSettings.Margins.Right = _rightMargin;
                _pdfSection.PageSettings.Margins.Top = _topMargin;
                _pdfSection.PageSettings.Margins.Bottom = _bottomMargin;
                // When the sheet has a footer or header, the matching PDF margin is set to zero so
                // the section's page area reaches that page edge.
                if (HasFooter)
                {
                    _pdfSection.PageSettings.Margins.Bottom = 0;
                }
                if (HasHeader)
                    _pdfSection.PageSettings.Margins.Top = 0;

                // Header and footer content is built into _headerFooter only when either string is
                // non-empty; its count later decides the margin handling and whether
                // AddPDFHeaderFooter runs.
                if ((!string.IsNullOrEmpty(workSheet.PageSetupBase.FullHeaderString) || !string.IsNullOrEmpty(workSheet.PageSetupBase.FullFooterString)))
                {
                    _headerFooter = DrawHeadersAndFooters(_pdfSection, workSheet, null);
                }
                // A fresh layout helper is created per range. Any LayoutOptions value not listed
                // below leaves pagesWide and pagesTall at zero, so no pages are drawn for the
                // range.
                _excelToPdfPageLayout = new ExcelToPdfLayoutSetting(this);
                switch (_excelToPdfSettings.LayoutOptions)
                {
                    // The whole range goes on one page: one strip in each direction, running from
                    // the first to the last row and column.
                    case LayoutOptions.FitSheetOnOnePage:
                        _excelToPdfPageLayout.FitSheetOnPage(_pdfSection, _pageSetup, rangeWidth, rangeHeight);
                        rowBreaks[0] = firstRow;
                        rowBreaks[1] = lastRow;
                        colBreaks[0] = firstColumn;
                        colBreaks[1] = lastCol;
                        pagesTall = 1;
                        pagesWide = 1;
                        break;
                    case LayoutOptions.FitAllColumnsOnOnePage:
                        _excelToPdfPageLayout.FitAllColumnOnOnePage(_pdfSection, SheetPageSetup, rangeWidth, rangeHeight);
                        colBreaks[0] = firstColumn;
                        colBreaks[1] = lastCol;
                        pagesWide = 1;
                        // Columns stay in one strip while rows are split; the breaker's count
                        // becomes pagesTall and the terminal entry is pinned to lastRow so the
                        // final strip ends exactly at the range end.
                        rowBreaks = _helper.RowBreaker(firstRow, lastRow, _sheetHeight, RowHeightGetter, out numbRowBreaks, _excelToPdfSettings);
                        rowBreaks[numbRowBreaks] = lastRow;
                        pagesTall = numbRowBreaks;
                        break;
                    case LayoutOptions.FitAllRowsOnOnePage:
                        _excelToPdfPageLayout.FitAllRowsOnOnePage(_pdfSection, SheetPageSetup, rangeWidth, rangeHeight);
                        // This template, three units larger than SheetWidth and SheetHeight, is
                        // replaced for each page inside the drawing loops.
                        _pdfPageTemplate = new PdfTemplate(SheetWidth + 3, SheetHeight + 3);
                        rowBreaks[0] = firstRow;
                        rowBreaks[1] = lastRow;
                        pagesTall = 1;
                        // Mirror of the column case: rows stay in one strip and columns are split,
                        // the last column entry pinned to lastCol.
                        colBreaks = _helper.ColumnBreaker(firstColumn, lastCol, _sheetWidth, ColumnWidthGetter, out numbColumnBreaks,_excelToPdfSettings);
                        colBreaks[numbColumnBreaks] = lastCol;
                        pagesWide = numbColumnBreaks;
                        break;
                    // Both directions are split; for example a row break count of 2 and a column
                    // break count of 3 give pages 2 tall and 3 wide.
                    case LayoutOptions.NoScaling:
                        _excelToPdfPageLayout.NoScaling(_pdfSection, SheetPageSetup, rangeWidth, rangeHeight);
                        rowBreaks = _helper.RowBreaker(firstRow, lastRow, _sheetHeight, RowHeightGetter, out numbRowBreaks, _excelToPdfSettings);
                        rowBreaks[numbRowBreaks] = lastRow;
                        pagesTall = numbRowBreaks;
                        colBreaks = _helper.ColumnBreaker(firstColumn, lastCol, _sheetWidth, ColumnWidthGetter, out numbColumnBreaks,_excelToPdfSettings);
                        colBreaks[numbColumnBreaks] = lastCol;
                        pagesWide = numbColumnBreaks;
                        break;
                    case LayoutOptions.CustomScaling:
                        // Custom scaling is the only layout call that also receives the full
                        // printAreas array.
                        _excelToPdfPageLayout.CustomScaling(_pdfSection, SheetPageSetup, rangeWidth, rangeHeight, printAreas);
                        rowBreaks = _helper.RowBreaker(firstRow, lastRow, _sheetHeight, RowHeightGetter, out numbRowBreaks, _excelToPdfSettings);
                        rowBreaks[numbRowBreaks] = lastRow;
                        pagesTall = numbRowBreaks;
                        colBreaks = _helper.ColumnBreaker(firstColumn, lastCol, _sheetWidth, ColumnWidthGetter, out numbColumnBreaks,_excelToPdfSettings);
                        colBreaks[numbColumnBreaks] = lastCol;
                        pagesWide = numbColumnBreaks;
                        break;
                }

                //drawing worksheet to the PDF page
                int left = colBreaks[startCol] == 0 ? 1 : colBreaks[startCol];
                startCol++;
                int right = colBreaks[startCol];
                float originX = 0;
                int colcount = 1;
                // The layout sizes are saved because custom scaling and other per-page steps
                // overwrite _sheetWidth and _sheetHeight, and they are restored after every page
                // and every strip.
                float initialSheetWidth = _sheetWidth;
                float initialSheetHeight = _sheetHeight;
                // DownThenOver: the outer loop walks column strips and the inner loop walks row
                // strips, so pages run top to bottom within one column strip before moving right.
                if (SheetPageSetup.Order == ExcelOrder.DownThenOver)
                {
                    int addedPages = 0;
                    for (int ic = 0; ic < pagesWide; ic++)
                    {
                        int j = 0;
                        // The row cursor restarts at the first row for each column strip; j
                        // indexes rowBreaks and also identifies the row strip for the print-title
                        // lookup.
                        int rStart = rowBreaks[j];
                        j++;
                        int rEnd = rowBreaks[j];
                        float originY = 0;
                        for (int ir = 0; ir < pagesTall; ir++)
                        {
                            bool fitAllcolumn = _excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage;
                            // The row flag is set when the row-break index j is listed in
                            // RowIndexes; the column flag uses the column-break index startCol, or
                            // is on for every page when all columns fit on one page and print
                            // title columns exist.
                            _isPrintTitleRowPage = Array.IndexOf(_pageSetupOption.RowIndexes.ToArray(), j) >= 0;
                            _isPrintTitleColumnPage = Array.IndexOf(_pageSetupOption.ColumnIndexes.ToArray(), startCol) >= 0 || fitAllcolumn && _pageSetupOption.HasPrintTitleColumns;
                            _hasPrintTitleColumn = _isPrintTitleColumnPage;
                            // On a title-column page wider than the title columns, a strip that
                            // starts inside the title columns is moved to start after them; with
                            // titles in columns 1 to 2 and a strip starting at 1, left becomes 3.
                            if (_isPrintTitleColumnPage && _sheetWidth > _pageSetupOption.TitleColumnWidth
                                && left >= _pageSetupOption.PrintTitleFirstColumn && left <= (_pageSetupOption.PrintTitleLastColumn))
                            {
                                left = _pageSetupOption.PrintTitleLastColumn + 1;
                            }
                            UpdateSheetWidthHeight(left, rStart);
                            // The title adjustment can push left past right; such a strip draws
                            // nothing, but the cursors below still advance.
                            if (left <= right)
                            {
                                bool isAllowtoAdd = false;
                                RangeImpl rangeImpl = workSheet.Range[rStart, left, rEnd, right] as RangeImpl;
                                // A page counts as having content when overflowing text falls in
                                // its rows or its range holds a shape, merged region or visible
                                // style. With IsConvertBlankPage on, empty pages are drawn too and
                                // DrawRow learns through its last argument that the page is blank.
                                if (CheckSplitText(rStart, rEnd) || CanDrawShape(rangeImpl, workSheet) || CheckMergedRegion(rangeImpl) || HasVisibleStyle(workSheet, rangeImpl))
                                    isAllowtoAdd = true;
                                if (isAllowtoAdd || _excelToPdfSettings.IsConvertBlankPage)
                                {
                                    if (_excelToPdfSettings.LayoutOptions == LayoutOptions.CustomScaling)
                                    {
                                        //Fits the template to the Sheet coordinate width
                                        if (!(setup.IsFitToPage))
                                        {
                                            // Without fit-to-page, the template is the page extent
                                            // divided by the scale factors, e.g. 600 by 800 with
                                            // factors 0.5 and 0.5 gives a 1200 by 1600 template,
                                            // and the sheet size fields take that size so DrawRow
                                            // spans it.
                                            double[] factor = _helper.GetSheetScale(_excelToPdfSettings);
                                            this._pdfPageTemplate = new PdfTemplate(_sheetWidth / (float)factor[0], _sheetHeight / (float)factor[1]);
                                            this._sheetWidth = this._pdfPageTemplate.Width;
                                            this._sheetHeight = this._pdfPageTemplate.Height;
                                        }
                                        else
                                            _pdfPageTemplate = new PdfTemplate(_sheetWidth, _sheetHeight);
                                    }
                                    else if (_excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage || _excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllRowsOnOnePage)
                                        _pdfPageTemplate = new PdfTemplate(_sheetWidth + 3, _sheetHeight + 3);
                                    else
                                        _pdfPageTemplate = new PdfTemplate(_sheetWidth, _sheetHeight);
                                    // The template is appended in drawing order, and the placement
                                    // pass pairs entry i with page i of the section.
                                    _pdfTemplateCollection.Add(_pdfPageTemplate);
                                    InitializePdfPage();
                                    UpdateScaledPage(_pdfPageTemplate, _currentPage, this._workSheet.PageSetup as PageSetupBaseImpl, rangeWidth, rangeHeight);
                                    GetCenterValues(rStart, left, rEnd, right, centerHorizontalList, centerVerticalList);
                                    // Only the newest centering entry, the one appended for this
                                    // page, is turned into the stored horizontal and vertical
                                    // centering values.
                                    _centerHorizontalValue = CalculateCenterHorizontally(centerHorizontalList[centerHorizontalList.Count - 1], this._workSheet.PageSetup as PageSetupBaseImpl);
                                    _centerVerticalValue = CalculateCenterVertically(centerVerticalList[centerVerticalList.Count - 1], this._workSheet.PageSetup as PageSetupBaseImpl);
                                    // With AutoTag the page's own graphics become _pdfGraphics and
                                    // the scale, offsets and clip are set now, before DrawRow; for
                                    // these pages the placement pass only restores graphics state
                                    // and draws footers instead of stamping the template.
                                    if(ExcelToPdfSettings.AutoTag)
                                    {
                                        // Zero-based index of the page just added to this section,
                                        // used to pick the matching centering entries.
                                        int pageNo = _pdfSection.Pages.Count - 1;
                                        // contentWidth and contentHeight are replaced by the page's centering
                                        // values. These carry over to later pages when the lists
                                        // are shorter.
                                        if (SheetPageSetup.CenterHorizontally && pageNo < (centerHorizontalList.Count))
                                            contentWidth = centerHorizontalList[pageNo];
                                        if (SheetPageSetup.CenterVertically && pageNo< (centerVerticalList.Count))
                                            contentHeight = centerVerticalList[pageNo];
                                        float  pageLeft = 0f, top = 0f;
                                        // FindPageSettings fills pageLeft and top by reference
                                        // from the template, the page and the chosen content size.
                                        FindPageSettings(_pdfPageTemplate, _currentPage, wkSheet, ref pageLeft, ref top, contentWidth, contentHeight);
                                        // The first page of the section raises _sectionCount here;
                                        // the placement pass skips its own increment for tagged
                                        // output, so the count rises once per section either way.
                                        if (pageNo == 0)
                                        {
                                            _sectionCount += 1;
                                        }
                                        // For right-to-left sheets with no computed offset, the
                                        // scaled page is pushed against the right edge. Example:
                                        // client width 540 and scaled width 400 give pageLeft = 140.
                                        if (pageLeft == 0 && _excelToPdfSettings.EnableRTL)
                                            pageLeft = _currentPage.GetClientSize().Width - _scaledPageWidth;
                                        PdfTransformationMatrix matrix = new PdfTransformationMatrix();
                                        if (!setup.AlignHFWithPageMargins && !(_headerFooter.Count == 0))
                                        {
                                            PdfMargins margin = this._currentPage.Section.PageSettings.Margins;
                                            float left2 = margin.Left;
                                            float right1 = margin.Right;
                                        }
                                        // xScale and yScale map template units to the scaled page,
                                        // and newXScale and newYScale are their inverses, used to
                                        // express page offsets in template units under the scaled
                                        // CTM. Example: template width 800 and scaled width 400
                                        // give xScale 0.5, so a pageLeft of 100 becomes originX
                                        // 200.
                                        float xScale = _scaledPageWidth / _pdfPageTemplate.Width;
                                        float yScale = _scaledPageHeight / _pdfPageTemplate.Height;
                                        float newXScale = _pdfPageTemplate.Width / _scaledPageWidth;
                                        float newYScale = _pdfPageTemplate.Height / _scaledPageHeight;
                                        GetScaleTransform(xScale, yScale, matrix);
                                        _pdfGraphics = this._currentPage.Graphics;
                                        // ModifyCTM scales everything drawn afterwards on this
                                        // page, which is why it has to come before DrawRow.
                                        this._currentPage.Graphics.StreamWriter.ModifyCTM(matrix);
                                        originY = top * newYScale;
                                        originX = pageLeft * newXScale;
                                        _startPageXPosition = originX;
                                        // A clip is set only in these two situations; in every
                                        // other case DrawRow's output on this page gets no clip
                                        // from this step.
                                        if (((xScale == 1) || (yScale == 1))
                                            && (_scaledPageWidth < _currentPage.GetClientSize().Width || _scaledPageHeight < _currentPage.GetClientSize().Height))
                                        {
                                            _pdfGraphics.SetClip(new RectangleF(originX, originY, _scaledPageWidth, _scaledPageHeight));
                                        }
                                        else
                                        {
                                            if (originX > contentWidth)
                                            {
                                                if (_scaledPageWidth <= _currentPage.GetClientSize().Width)
                                                {
                                                    _pdfGraphics.SetClip(new RectangleF(originX, originY, _scaledPageWidth, _scaledPageHeight)); 
                                                }
                                            }
                                        }
                                        // Tagged pages are counted here as they are drawn;
                                        // untagged pages are counted in the placement pass.
                                        _pageCount++;
                                    }
                                    // DrawRow paints rows rStart to rEnd and columns left to right
                                    // at the given origin and returns the document, which replaces
                                    // _pdfDocument.
                                    _pdfDocument = DrawRow(wkSheet, left, right, rStart, rEnd, originX, originY, _sheetWidth, !isAllowtoAdd);
                                    // Only the first drawn page gets a bookmark: the setting is
                                    // switched off afterwards and _bookmark records that one was
                                    // added.
                                    if (_excelToPdfSettings.ExportBookmarks)
                                    {
                                        this.AddBookMark();
                                        this._excelToPdfSettings.ExportBookmarks = false;
                                        this._bookmark = true;
                                    }
                                    addedPages++;
                                }
                            }
                            // Next row strip: it starts one row after the previous end, so
                            // rowBreaks of 1, 40 and 80 give rows 1 to 40 and then 41 to 80. The
                            // title offsets and sheet sizes are reset for the next page.
                            j++;
                            rStart = rEnd + 1;
                            rEnd = rowBreaks[j];
                            // originY accumulates page heights within a column strip; for tagged
                            // pages it is recomputed from the page offsets before drawing.
                            originY += _sheetHeight;
                            colcount++;
                            _startX = 0;
                            _headerHeight = 0;
                            _sheetHeight = initialSheetHeight;
                            _sheetWidth = initialSheetWidth;
                        }
                        // Next column strip: originX grows by the strip width, and the new strip
                        // starts one column after the previous right edge.
                        originX += _sheetWidth;
                        startCol++;
                        left = right + 1;
                        right = colBreaks[startCol];
                        _sheetHeight = initialSheetHeight;
                        _sheetWidth = initialSheetWidth;
                    }
                }
                else if (SheetPageSetup.Order == ExcelOrder.OverThenDown)
                {
                    // OverThenDown: row strips form the outer loop and column strips the inner
                    // one, so pages run left to right across each row strip, with the column
                    // cursor restarting from colBreaks[0] every time.
                    int j = 0;
                    int rStart = rowBreaks[j];
                    j++;
                    int rEnd = rowBreaks[j];
                    int ic = 0;
                    for (int ir = 0; ir < pagesTall; ir++)
                    {
                        startCol = 0;
                        left = colBreaks[startCol];
                        startCol++;
                        right = colBreaks[startCol];
                        float originY = 0;
                        for (int columnStrip = 0; columnStrip < pagesWide; columnStrip++)
                        {
                            bool fitAllcolumn = _excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage;
                            // Same print-title, content and template logic as the DownThenOver
                            // branch, except that j stays fixed for the whole inner loop.
                            _isPrintTitleRowPage = Array.IndexOf(_pageSetupOption.RowIndexes.ToArray(), j) >= 0;
                            _isPrintTitleColumnPage = Array.IndexOf(_pageSetupOption.ColumnIndexes.ToArray(), startCol) >= 0 || fitAllcolumn && _pageSetupOption.HasPrintTitleColumns;
                            _hasPrintTitleColumn = _isPrintTitleColumnPage;
                            if (_isPrintTitleColumnPage && _sheetWidth > _pageSetupOption.TitleColumnWidth
                                && left >= _pageSetupOption.PrintTitleFirstColumn && left <= (_pageSetupOption.PrintTitleLastColumn))
                            {
                                left = _pageSetupOption.PrintTitleLastColumn + 1;
                            }
                            UpdateSheetWidthHeight(left, rStart);
                            if (left <= right)
                            {
                                bool isAllowtoAdd = false;
                                RangeImpl rangeImpl = workSheet.Range[rStart, left, rEnd, right] as RangeImpl;
                                if (CheckSplitText(rStart, rEnd) || CanDrawShape(rangeImpl, workSheet) || CheckMergedRegion(rangeImpl) || HasVisibleStyle(workSheet, rangeImpl))
                                    isAllowtoAdd = true;
                                if (isAllowtoAdd || this._excelToPdfSettings.IsConvertBlankPage)
                                {
                                    if (this._excelToPdfSettings.LayoutOptions == LayoutOptions.CustomScaling)
                                    {
                                        //Fits the template to the Sheet coordinate width
                                        if (!(setup.IsFitToPage))
                                        {
                                            double[] factor = this._helper.GetSheetScale(this._excelToPdfSettings);
                                            this._pdfPageTemplate = new PdfTemplate(this._sheetWidth / (float)factor[0], this._sheetHeight / (float)factor[1]);
                                            this._sheetWidth = this._pdfPageTemplate.Width;
                                            this._sheetHeight = this._pdfPageTemplate.Height;
                                        }
                                        else
                                            this._pdfPageTemplate = new PdfTemplate(this._sheetWidth, this._sheetHeight);
                                    }
                                    else if (this._excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage || this._excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllRowsOnOnePage)
                                        this._pdfPageTemplate = new PdfTemplate(this._sheetWidth + 3, this._sheetHeight + 3);
                                    else
                                        this._pdfPageTemplate = new PdfTemplate(this._sheetWidth, this._sheetHeight);
                                    this._pdfTemplateCollection.Add(_pdfPageTemplate);
                                    this.InitializePdfPage();
                                    // The setup variable passed here is the same PageSetupBaseImpl
                                    // cast of this._workSheet.PageSetup that the other branch
                                    // passes inline.
                                    UpdateScaledPage(this._pdfPageTemplate, this._currentPage, setup, rangeWidth, rangeHeight);
                                    this.GetCenterValues(rStart, left, rEnd, right, centerHorizontalList, centerVerticalList);
                                    _centerHorizontalValue = CalculateCenterHorizontally(centerHorizontalList[centerHorizontalList.Count - 1], this._workSheet.PageSetup as PageSetupBaseImpl);
                                    _centerVerticalValue = CalculateCenterVertically(centerVerticalList[centerVerticalList.Count - 1], this._workSheet.PageSetup as PageSetupBaseImpl);
                                    if (ExcelToPdfSettings.AutoTag)
                                    {
                                        int pageNo = _pdfSection.Pages.Count - 1;
                                        if (SheetPageSetup.CenterHorizontally && pageNo < (centerHorizontalList.Count))
                                            contentWidth = centerHorizontalList[pageNo];
                                        if (SheetPageSetup.CenterVertically && pageNo < (centerVerticalList.Count))
                                            contentHeight = centerVerticalList[pageNo];
                                        float pageLeft = 0f, top = 0f;
                                        FindPageSettings(_pdfPageTemplate, _currentPage, wkSheet, ref pageLeft, ref top, contentWidth, contentHeight);
                                        if (pageNo == 0)
                                        {
                                            _sectionCount += 1;
                                        }
                                        if (pageLeft == 0 && _excelToPdfSettings.EnableRTL)
                                            pageLeft = _currentPage.GetClientSize().Width - _scaledPageWidth;
                                        PdfTransformationMatrix matrix = new PdfTransformationMatrix();
                                        if (!setup.AlignHFWithPageMargins && !(_headerFooter.Count == 0))
                                        {
                                            PdfMargins margin = this._currentPage.Section.PageSettings.Margins;
                                            float left2 = margin.Left;
                                            float right1 = margin.Right;
                                        }
                                        float xScale = _scaledPageWidth / _pdfPageTemplate.Width;
                                        float yScale = _scaledPageHeight / _pdfPageTemplate.Height;
                                        float newXScale = _pdfPageTemplate.Width / _scaledPageWidth;
                                        float newYScale = _pdfPageTemplate.Height / _scaledPageHeight;
                                        GetScaleTransform(xScale, yScale, matrix);
                                        _pdfGraphics = this._currentPage.Graphics;
                                        this._currentPage.Graphics.StreamWriter.ModifyCTM(matrix);

                                        originY = top * newYScale;
                                        originX = pageLeft * newXScale;
                                        _startPageXPosition = originX;
                                        if (((xScale == 1) || (yScale == 1))
                                            && (_scaledPageWidth < _currentPage.GetClientSize().Width || _scaledPageHeight < _currentPage.GetClientSize().Height))
                                        {
                                            _pdfGraphics.SetClip(new RectangleF(_startPageXPosition, originY, _scaledPageWidth, _scaledPageHeight));
                                        }
                                        else
                                        {
                                            if (originX > contentWidth)
                                            {
                                                if (_scaledPageWidth <= _currentPage.GetClientSize().Width)
                                                {
                                                    _pdfGraphics.SetClip(new RectangleF(originX, originY, _scaledPageWidth, _scaledPageHeight));
                                                }
                                            }
                                        }                                        
                                        _pageCount++;
                                    }
                                    _pdfDocument = this.DrawRow(wkSheet, left, right, rStart, rEnd, originX, originY, _sheetWidth, !isAllowtoAdd);
                                    if (this._excelToPdfSettings.ExportBookmarks)
                                    {
                                        this.AddBookMark();
                                        this._excelToPdfSettings.ExportBookmarks = false;
                                        this._bookmark = true;
                                    }
                                    ic++;
                                }
                            }
                            // Next column strip within the row strip, e.g. colBreaks of 1, 10 and
                            // 20 give columns 1 to 10 and then 11 to 20.
                            originX += _sheetWidth;
                            startCol++;
                            left = right + 1;
                            right = colBreaks[startCol];
                            this._sheetHeight = initialSheetHeight;
                            this._sheetWidth = initialSheetWidth;
                        }
                        // After all column strips of a row strip, the row cursor moves on and the
                        // sheet sizes are restored.
                        j++;
                        rStart = rEnd + 1;
                        rEnd = rowBreaks[j];
                        originY += _sheetHeight;
                        colcount++;
                        this._sheetHeight = initialSheetHeight;
                        this._sheetWidth = initialSheetWidth;

                    }
                }
                 
                // Overflowing text is drawn in a separate pass over this range's row breaks, and
                // only for left-to-right sheets without an explicit print area.
                if (SplitTexts.Count != 0 && !_workSheet.IsRightToLeft && _workSheet.PageSetup.PrintArea == null)
                {
                    DrawSplitText(centerHorizontalList, centerVerticalList, rowBreaks, wkSheet);
                }
            }
            // Placement pass: it runs when the section has pages and templates, walking pages by
            // index and pairing page i with template i and centering entry i.
            if (_pdfSection.Pages.Count != 0 && _pdfTemplateCollection.Count != 0)
            {

                // top is filled by reference through FindPageSettings and reset to 0 after each
                // page.
                float top = 0;
                for (int i = 0; i < _pdfSection.Pages.Count; i++)
                {
                    // contentWidth is saved and restored after each page, so one page's centering value
                    // does not become the offset of the next.
                    float savedContentWidth = contentWidth;
                    if (SheetPageSetup.CenterHorizontally && i < (centerHorizontalList.Count))
                        contentWidth = centerHorizontalList[i];
                    if (SheetPageSetup.CenterVertically && i < (centerVerticalList.Count))
                        contentHeight = centerVerticalList[i];
                    float left = 0;
                    // _pdfPageTemplate is also pointed at the current template, so members reading
                    // that field see the page being placed.
                    PdfTemplate pdfTemplate = this._pdfPageTemplate = _pdfTemplateCollection[i];
                    PdfPage page = _pdfSection.Pages[i];
                    if (ExcelToPdfSettings.AutoTag)
                    {
                        // Tagged pages were drawn directly, so here page i's graphics are returned
                        // to the state saved in stateList[i] before its footer is drawn.
                        page.Graphics.Restore(stateList[i]);
                        float pageLeftMargin = page.Section.PageSettings.Margins.Left;
                        // A per-page footer template and bounds are used when both collections
                        // have entry i; a drawn footer clears both fields so it does not repeat on
                        // the next page.
                        if (i < m_footerTemplateColletion.Count && i < m_footerBoundsColletion.Count)
                        {
                            _footerTemplate = m_footerTemplateColletion[i];
                            _footerBounds = m_footerBoundsColletion[i];
                        }
                        RectangleF footerBounds = new RectangleF(this._footerBounds.X,
                                        _footerBounds.Y, _footerBounds.Width, _footerBounds.Height);
                        if (!setup.AlignHFWithPageMargins && _headerFooter.Count!= 0 && footerBounds.X == 54)
                            footerBounds.X = 54 - pageLeftMargin;

                        if(_footerTemplate != null)
                        {
                            page.Graphics.DrawPdfTemplate(_footerTemplate, footerBounds.Location, footerBounds.Size);
                            _footerTemplate = null;
                            _footerBounds = RectangleF.Empty;
                        }

                    }
                    else
                    {
                        // Untagged pages: FindPageSettings computes the offset from the centering
                        // values, and the template is stamped at the scaled page size.
                        FindPageSettings(pdfTemplate, page, wkSheet, ref left, ref top, contentWidth, contentHeight);
                        if (left == 0 && _excelToPdfSettings.EnableRTL)
                            left= page.GetClientSize().Width - _scaledPageWidth;
                        // When headers and footers are not aligned with the page margins, the left
                        // margin is zeroed while stamping and the template goes at left plus the
                        // saved margin; both margins are restored afterwards so later pages see
                        // the original values.
                        if (!setup.AlignHFWithPageMargins && !(_headerFooter.Count == 0))
                        {
                            PdfMargins margin = page.Section.PageSettings.Margins;
                            float savedLeftMargin = margin.Left;
                            float savedRightMargin = margin.Right;
                            margin.Left = 0;
                            page.Graphics.DrawPdfTemplate(pdfTemplate, new PointF(left + savedLeftMargin, top),
                                new SizeF(_scaledPageWidth, _scaledPageHeight));
                            if (_footerTemplate != null)
                            {
                                margin.Left = 54;
                                margin.Right = 54;
                                page.Graphics.DrawPdfTemplate(_footerTemplate, _footerBounds.Location, _footerBounds.Size);
                                _footerTemplate = null;
                                _footerBounds = RectangleF.Empty;
                            }
                            margin.Right = savedRightMargin;
                            margin.Left = savedLeftMargin;
                        }
                        else
                        {
                            page.Graphics.DrawPdfTemplate(pdfTemplate, new PointF(left, top),
                                new SizeF(_scaledPageWidth, _scaledPageHeight));
                            if (_footerTemplate != null)
                            {
                                page.Graphics.DrawPdfTemplate(_footerTemplate, _footerBounds.Location, _footerBounds.Size);
                                _footerTemplate = null;
                                _footerBounds = RectangleF.Empty;
                            }
                        }
                        // Untagged pages are counted here as they are placed.
                        _pageCount++;
                    }
                    top = 0;
                    contentWidth = savedContentWidth;
                    // Tagged pages counted their section while they were drawn.
                    if (i == 0 && !ExcelToPdfSettings.AutoTag)
                    {
                        _sectionCount += 1;
                    }                    
                }
            }

            // Headers and footers go on the section template after all pages exist. When
            // ShowHeader or ShowFooter is off, the front entry of _headerFooter is removed instead
            // of drawn.
            if (_allowHeader && !string.IsNullOrEmpty(workSheet.PageSetupBase.FullHeaderString) && _headerFooter.Count > 0)
            {
              if (_excelToPdfSettings.HeaderFooterOption.ShowHeader) 
                    _pdfSection.Template.Top = AddPDFHeaderFooter(workSheet.PageSetupBase, _pdfSection, true, false);
                else
                    _headerFooter.RemoveAt(0);
            }
            if (_allowFooter && !string.IsNullOrEmpty(workSheet.PageSetupBase.FullFooterString) && _headerFooter.Count > 0)
            {
                if (_excelToPdfSettings.HeaderFooterOption.ShowFooter)
                    _pdfSection.Template.Bottom = AddPDFHeaderFooter(workSheet.PageSetupBase, _pdfSection, false, false);
                else
                    _headerFooter.RemoveAt(0);
            }


            // Per-sheet state is reset so the next sheet starts empty: title flags, centering
            // lists, print-title templates, header and footer entries, saved graphics states and
            // footer collections.
            _isPrintTitleRowPage = false;
            _isPrintTitleColumnPage = false;
            centerHorizontalList.Clear();
            centerHorizontalList = null;
            centerVerticalList.Clear();
            centerVerticalList = null;
            this._printTitleTemplateCollection.Clear();
            // Cached chart image streams are disposed before the dictionary is cleared, releasing
            // their buffers.
            foreach (KeyValuePair<IChart, System.IO.MemoryStream> keypair in this._chartImageCollection)
            {
                keypair.Value.Dispose();
            }
            this._chartImageCollection.Clear();

            if(_headerFooter.Count > 0)
            {
                _headerFooter.RemoveRange(0, _headerFooter.Count);
            }
            _isHeaderPageCount = false;
            _isFooterPageCount = false;
            stateList.Clear();
            m_footerTemplateColletion.Clear();
            m_footerBoundsColletion.Clear();
            // The page start offset returns to 0 so the next sheet's first page does not inherit
            // it.
            _startPageXPosition = 0;
            return _pdfDocument;
        }
        #endregion //Methods
    }
}
