/*
 * Draws worksheet content into a shared PDF document: page header and footer templates, row and
 * column ranges with optional print titles, and the sheet's shapes. DrawPdfPageHeaderFooter sizes
 * each header or footer template with GetHeadeFooterTemplate, fills its sections, scales it to the
 * page width and records the footer per page. The nine-argument DrawRow runs one pass, or two when
 * print titles apply: a title pass, then a body pass. Each pass goes to the twelve-argument
 * DrawRow, which paints gridlines, backgrounds, cells, merges and shapes. Both overloads draw
 * through the shared _pdfGraphics field, which is pointed at a title template and then back to the
 * page while titles are cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using SkiaSharp;
using System.Runtime.CompilerServices;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Methods

        /// <summary>
        /// Converts and Prints Header/Footer for every page in PDF
        /// </summary>
        private void DrawPdfPageHeaderFooter(Syncfusion.Pdf.PdfSection section, List<HeaderFooter> headerFooterCollection, Syncfusion.XlsIO.Interfaces.IPageSetupBase pageSetupBase, float topmargin, float bottomMargin, Syncfusion.Pdf.PdfPage page, out float headerHeight, out float footerHeight, LayoutOptions layoutOptions, bool isHeader, bool isFooter, Syncfusion.Pdf.Graphics.PdfTemplate pdfTemplate, bool isFooterRender, float footerMargin, float headerMargin)
        {
            // Both out values start at zero, so a collection with no matching "Header" or "Footer"
            // entry (or with drawing turned off) reports zero height to the caller.
            headerHeight = 0f;
            footerHeight = 0f;
            // Horizontal position where the templates are drawn; it stays 0 unless the
            // header/footer is not aligned with the page margins.
            float xLocation = 0f;
            // The original left and right margins are saved next so they can be put back at the
            // end of the method after the 54-point adjustments below.
            var pageMargins = page.Section.PageSettings.Margins;
            float pageLeftmargin = pageMargins.Left;
            float pageRightmargin = pageMargins.Right;
            // Starts as the page's client width and is recomputed after the margins are changed in
            // the non-aligned branches.
            float width = page.GetClientSize().Width;

            if (!pageSetupBase.AlignHFWithPageMargins)
            {
                xLocation = 54f;
            }

            Pdf_UnitConverter.ConvertUnits((float)pageSetupBase.TopMargin, Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Inch, Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
            Pdf_UnitConverter.ConvertUnits((float)pageSetupBase.BottomMargin, Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Inch, Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
            // The current _pageCount is formatted with the invariant culture and passed to every
            // section fill as the page number text.
            var currentPageCount = _pageCount;
            IFormatProvider iformatProvider = System.Globalization.CultureInfo.InvariantCulture;

            // Entries are matched only by the names "Header" and "Footer"; any other entry is
            // skipped.
            foreach (HeaderFooter headerFooter in headerFooterCollection)
            {
                // A header is drawn only when the caller asks for it and _allowHeader is false.
                if (headerFooter.HeaderFooterName == "Header" && isHeader && !_allowHeader)
                {
                    // One template serves all sections of the header, so its height is the tallest
                    // section's height.
                    float maximumHeight = GetMaxHeight(headerFooter.HeaderFooterSections);
                    Syncfusion.Pdf.Graphics.PdfTemplate headerTemplate;
                    // Both margins are set to 54 points before the template is built, so the
                    // client width read afterwards reflects those margins.
                    if (!pageSetupBase.AlignHFWithPageMargins)
                    {
                        pageMargins.Right = 54f;
                        pageMargins.Left = 54f;
                        headerTemplate = GetHeadeFooterTemplate(pageSetupBase as Syncfusion.XlsIO.Implementation.PageSetupBaseImpl, page, maximumHeight, layoutOptions, pdfTemplate);
                        // If the 54-point margins shrank the client area, width takes the smaller
                        // value and the right margin is put back; otherwise width still takes the
                        // new client width.
                        if (width > page.GetClientSize().Width)
                        {
                            width = page.GetClientSize().Width;
                            pageMargins.Right = pageRightmargin;
                        }
                        else
                        {
                            width = page.GetClientSize().Width;
                        }
                        // The left margin stays 0 until the restore at the end of the method.
                        pageMargins.Left = 0f;

                    }
                    else
                    {
                        headerTemplate = GetHeadeFooterTemplate(pageSetupBase as Syncfusion.XlsIO.Implementation.PageSetupBaseImpl, page, maximumHeight, layoutOptions, pdfTemplate);
                    }
                    // Every section (for example left, center and right) is written into the same
                    // template, each with its own width, height and name.
                    foreach (HeaderFooterSection headerFooterSection in headerFooter.HeaderFooterSections)
                    {
                        GetHeaderFooterInformation(headerFooterSection, headerFooterCollection, section, pageSetupBase, headerFooterSection.HeaderFooterCollections, headerTemplate, headerFooterSection.Width, headerFooterSection.Height, headerFooterSection.SectionName, headerFooter.HeaderFooterName, System.Convert.ToString(currentPageCount, iformatProvider));
                        
                    }
                          // The template is drawn scaled to width, so its height scales by the same
                          // ratio. For example, a template 800 wide and 40 tall drawn 600 points
                          // wide gives 40 / (800 / 600) = 30.
                          headerHeight = headerTemplate.Height / (headerTemplate.Width / width);
                    // The header is drawn headerMargin points below the top, stretched to width so
                    // the ratio computed above keeps its proportions.
                    page.Graphics.DrawPdfTemplate(headerTemplate, new Syncfusion.Drawing.PointF(xLocation, headerMargin), new Syncfusion.Drawing.SizeF(width, headerHeight));
                }
                else if (headerFooter.HeaderFooterName == "Footer" && isFooter && !_allowFooter)
                {
                    float maximumHeight = GetMaxHeight(headerFooter.HeaderFooterSections);
                    Syncfusion.Pdf.Graphics.PdfTemplate footerTemplate;
                    // Unlike the header, the 54-point margin adjustment is skipped when
                    // isFooterRender is set.
                    if (!pageSetupBase.AlignHFWithPageMargins && !isFooterRender)
                    {
                        pageMargins.Right = 54f;
                        pageMargins.Left = 54f;
                        footerTemplate = GetHeadeFooterTemplate(pageSetupBase as Syncfusion.XlsIO.Implementation.PageSetupBaseImpl, page, maximumHeight, layoutOptions, pdfTemplate);
                        if (width > page.GetClientSize().Width)
                        {
                            width = page.GetClientSize().Width;
                            pageMargins.Right = pageRightmargin;
                        }
                        else
                        {
                            width = page.GetClientSize().Width;
                        }
                        pageMargins.Left = 0f;

                    }
                    else
                    {
                       footerTemplate = GetHeadeFooterTemplate(pageSetupBase as Syncfusion.XlsIO.Implementation.PageSetupBaseImpl, page, maximumHeight, layoutOptions, pdfTemplate);
                    }
                    foreach (HeaderFooterSection headerFooterSection in headerFooter.HeaderFooterSections)
                    {
                        GetHeaderFooterInformation(headerFooterSection, headerFooterCollection, section, pageSetupBase, headerFooterSection.HeaderFooterCollections, footerTemplate, headerFooterSection.Width, headerFooterSection.Height, headerFooterSection.SectionName, headerFooter.HeaderFooterName, System.Convert.ToString(currentPageCount, iformatProvider));

                    }
                    // Same width-based scaling as the header: a template 800 wide and 40 tall
                    // drawn 600 points wide gives a height of 30.
                    footerHeight = footerTemplate.Height / (footerTemplate.Width / width);
                    // For worksheets the footer is kept in _footerTemplate and _footerBounds
                    // rather than drawn at once; any other parent gets the footer drawn directly.
                    if (pageSetupBase.Parent is Syncfusion.XlsIO.IWorksheet)
                    {
                        _footerTemplate = footerTemplate;
                        // When the footer is rendered now, it is placed at the left edge instead
                        // of at the 54-point offset.
                        if (isFooterRender && _footerTemplate != null)
                            xLocation = 0f;
                        // The top of the footer is the page height minus footer height, footer
                        // margin and top margin; for example 792 - (30 + 20 + 36) = 706.
                        _footerBounds = new Syncfusion.Drawing.RectangleF(new Syncfusion.Drawing.PointF(xLocation, page.Size.Height - (footerHeight + footerMargin + page.Section.PageSettings.Margins.Top)), new Syncfusion.Drawing.SizeF(width, footerHeight));

                        // After drawing, the stored template and bounds are cleared, so the
                        // per-page collections below receive null and an empty rectangle for this
                        // page.
                        if (isFooterRender && _footerTemplate != null)
                        {
                            page.Graphics.DrawPdfTemplate(_footerTemplate, _footerBounds.Location, _footerBounds.Size);
                            _footerTemplate = null;
                            _footerBounds = Syncfusion.Drawing.RectangleF.Empty;
                        }
                    }
                    else
                    page.Graphics.DrawPdfTemplate(footerTemplate, new Syncfusion.Drawing.PointF(xLocation, page.Size.Height - (footerHeight + footerMargin + page.Section.PageSettings.Margins.Top)), new Syncfusion.Drawing.SizeF(width, footerHeight));
                }
            }
            // These two additions run on every call, so both collections gain one entry per call
            // and stay aligned by index; when no footer was stored in this call, whatever
            // _footerTemplate and _footerBounds currently hold is added.
            m_footerTemplateColletion.Add(_footerTemplate);
            m_footerBoundsColletion.Add(_footerBounds);

            // Puts back the margins saved at the start, undoing the 54-point and zero-left changes
            // made in the non-aligned branches.
            if (!pageSetupBase.AlignHFWithPageMargins)
            {
                pageMargins.Left = pageLeftmargin;
                pageMargins.Right = pageRightmargin;

            }
        }


        /// <summary>
        /// Picks the header/footer template width so that, once drawn scaled to the client width,
        /// it shrinks by the same factor as the sheet content; the height is always the given
        /// height. Without HFScaleWithDoc the width is the client width, so no scaling happens.
        /// </summary>
        private Syncfusion.Pdf.Graphics.PdfTemplate GetHeadeFooterTemplate(Syncfusion.XlsIO.Implementation.PageSetupBaseImpl pageSetupBase, Syncfusion.Pdf.PdfPage page, float height, LayoutOptions layoutOptions, Syncfusion.Pdf.Graphics.PdfTemplate pdfTemplate)
        {
            Syncfusion.Pdf.Graphics.PdfTemplate pageHeaderFooter;
            if (pageSetupBase.HFScaleWithDoc)
            {
                // When columns are fit to one page, a content template wider than the client area
                // gives the header the content's width, so both shrink by the same ratio.
                if (layoutOptions == LayoutOptions.FitAllColumnsOnOnePage)
                {
                    if (pdfTemplate.Width > page.GetClientSize().Width)
                    {
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(pdfTemplate.Width, height);
                    }
                    else
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(page.GetClientSize().Width, height);
                }
                else if (layoutOptions == LayoutOptions.FitAllRowsOnOnePage)
                {
                    // Printable height is the section page height minus _topMargin and
                    // _bottomMargin; taller content gets a width from RequiredWidth using the
                    // client width, content height and that printable height.
                    if (pdfTemplate.Height > page.Section.PageSettings.Height - (_topMargin + _bottomMargin))
                    {
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(RequiredWidth(page.GetClientSize().Width, pdfTemplate.Height, page.Section.PageSettings.Height - (_topMargin + _bottomMargin)), height);
                    }
                    else
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(page.GetClientSize().Width, height);

                }
                else if (layoutOptions == LayoutOptions.FitSheetOnOnePage)
                {
                    // When content overflows both ways, the larger of the content's own width and
                    // height decides which of the two width rules is used.
                    if (pdfTemplate.Width > page.GetClientSize().Width && pdfTemplate.Height > page.Section.PageSettings.Height - (_topMargin + _bottomMargin))
                    {
                        if (pdfTemplate.Width > pdfTemplate.Height)
                            pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(pdfTemplate.Width, height);
                        else
                            pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(RequiredWidth(page.GetClientSize().Width, pdfTemplate.Height, page.Section.PageSettings.Height - (_topMargin + _bottomMargin)), height);
                    }
                    else if (pdfTemplate.Width > page.GetClientSize().Width)
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(pdfTemplate.Width, height);
                    else if (pdfTemplate.Height > page.Section.PageSettings.Height - (_topMargin + _bottomMargin))
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(RequiredWidth(page.GetClientSize().Width, pdfTemplate.Height, page.Section.PageSettings.Height - (_topMargin + _bottomMargin)), height);
                    else
                        pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(page.GetClientSize().Width, height);

                }
                else if (layoutOptions == LayoutOptions.CustomScaling && (!pageSetupBase.IsFitToPage || (pageSetupBase.IsFitToPage && ((pageSetupBase.FitToPagesTall > 1 || pageSetupBase.FitToPagesWide > 1) && (pageSetupBase.Zoom > 40)))))
                {
                    // Custom scaling divides the client width by the zoom ratio; for example a
                    // client width of 540 at zoom 75 gives 720, which scales back to 540 when
                    // drawn.
                    pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate((float)(page.GetClientSize().Width / (pageSetupBase.Zoom / 100d)), height);
                }
                else
                {
                    // All other layout options use the client width, so the header is drawn
                    // unscaled.
                    pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(page.GetClientSize().Width, height);
                }
            }
            else
            {
                pageHeaderFooter = new Syncfusion.Pdf.Graphics.PdfTemplate(page.GetClientSize().Width, height);
            }
            return pageHeaderFooter;
        }


        /// <summary>
        /// Converts row to PDF page.
        /// </summary>
        private Syncfusion.Pdf.PdfDocument DrawRow(Syncfusion.XlsIO.IWorksheet wkSheet, int startColumn, int endColumn,
            int startRow, int endRow, float xValue, float yValue, float originalWidth, bool isBlank)
        {
            Syncfusion.XlsIO.Implementation.WorksheetImpl sheet = wkSheet as Syncfusion.XlsIO.Implementation.WorksheetImpl;
            _pdfGraphics.OptimizeIdenticalImages = true;

            // With drawCount at 1 the loop below runs once; print-title pages start it at 0 so it
            // runs twice, a title pass with _drawprinttitle set and then a body pass.
            int drawCount = 1;
            if (IsPrintTitleRowPage || IsPrintTitleColumnPage)
            {
                drawCount = 0;
                _drawprinttitle = true;
            }


            int startColIndex = startColumn;
            int endColIndex = endColumn;

            int startRowIndex = startRow;
            int endRowIndex = endRow;


            // The offsets start at half the first cell's left border width (x) and top border
            // width (y), or 0 for an inverted range.
            float startX = (startRow <= endRow) ? GetBorderXandY(wkSheet[startRow, startColumn], true) / 2 : 0;
            float startY = (startColumn <= endColumn) ? GetBorderXandY(wkSheet[startRow, startColumn], false) / 2 : 0;


            //starting point of the origin 
            float x = xValue;
            float y = yValue;

            // With AutoTag the origin values are added into the offsets.
            if (ExcelToPdfSettings.AutoTag)
            {
                startX = startX + xValue;
                startY = startY + yValue;
            }
            do
            {
                // In the title pass, the height and width come from the stored title size;
                // otherwise the pixel totals of the range are converted to points.
                float designedRowHeight = (IsPrintTitleRowPage && _drawprinttitle) ? _pageSetupOption.TitleRowHeight : Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(startRow, endRow), Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
                float designedColumnWidth = (IsPrintTitleColumnPage && _drawprinttitle) ? _pageSetupOption.TitleColumnWidth : Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(startColumn, endColumn), Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);

                // The range width is capped at originalWidth.
                if (designedColumnWidth > originalWidth)
                    designedColumnWidth = originalWidth;

                if (IsPrintTitleRowPage && _drawprinttitle)
                {
                    startRowIndex = _pageSetupOption.PrintTitleFirstRow;
                    endRowIndex = _pageSetupOption.PrintTitleLastRow;
                }
                else
                {
                    // In the body pass, rows start below the title band; if the range begins at
                    // the first title row, it is moved past them, for example title rows 1 to 2
                    // with startRow 1 gives 3.
                    if (IsPrintTitleRowPage)
                    {
                        startY = _pageSetupOption.TitleRowHeight + startY;
                        if (_pageSetupOption.PrintTitleFirstRow == startRow)
                            startRow = startRow + _pageSetupOption.PrintTitleLastRow;
                    }
                    startRowIndex = startRow;
                    endRowIndex = endRow;

                }
                if (IsPrintTitleColumnPage && _drawprinttitle)
                {
                    startColIndex = _pageSetupOption.PrintTitleFirstColumn;
                    endColIndex = _pageSetupOption.PrintTitleLastColumn;
                }
                else
                {
                    // Same shift for columns: the body starts right of the title column width and
                    // skips the title columns when the range begins at the first one.
                    if (IsPrintTitleColumnPage)
                    {
                        startX = _pageSetupOption.TitleColumnWidth + startX;
                        if (_pageSetupOption.PrintTitleFirstColumn == startColumn)
                            startColumn = startColumn + _pageSetupOption.PrintTitleLastColumn;
                    }
                    startColIndex = startColumn;
                    endColIndex = endColumn;
                }

                // Title pass: a white rectangle covers the title area before the title content is
                // drawn over it.
                if (_drawprinttitle)
                {
                    float headerHeight = designedRowHeight;
                    float width = designedColumnWidth;
                    if (!IsPrintTitleColumnPage)
                        width = originalWidth;
                    Syncfusion.Drawing.RectangleF rectangle = new Syncfusion.Drawing.RectangleF(startX, startY, width, headerHeight);
                    Syncfusion.Pdf.Graphics.PdfBrush whiteBrush = new Syncfusion.Pdf.Graphics.PdfSolidBrush(new Syncfusion.Pdf.Graphics.PdfColor(Syncfusion.Drawing.Color.White));

                    _pdfGraphics.DrawRectangle(whiteBrush, rectangle);
                    whiteBrush = null;

                    bool useexistingtag = false;

                    // Title templates are cached by a rectangle whose four fields hold the start
                    // row, start column, end row and end column, so a repeated title range is
                    // drawn once and reused.
                    if (_printTitleTemplateCollection.ContainsKey(new Syncfusion.Drawing.Rectangle(startRowIndex, startColIndex, endRowIndex, endColIndex)))
                    {
                        _printTitleTemplate = _printTitleTemplateCollection[new Syncfusion.Drawing.Rectangle(startRowIndex, startColIndex, endRowIndex, endColIndex)];
                    }
                    else
                    {

                        // The template is sized to the rectangle's right and bottom edges so it
                        // includes the offsets. _pdfGraphics points at it only while the
                        // twelve-argument DrawRow fills it, then goes back to the saved graphics.
                        _printTitleTemplate = new Syncfusion.Pdf.Graphics.PdfTemplate(rectangle.Right, rectangle.Bottom);
                        Syncfusion.Pdf.Graphics.PdfGraphics savedGraphics = _pdfGraphics;
                        _pdfGraphics = _printTitleTemplate.Graphics;
                        DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                        _printTitleTemplateCollection.Add(new Syncfusion.Drawing.Rectangle(startRowIndex, startColIndex, endRowIndex, endColIndex), _printTitleTemplate);
                        _pdfGraphics = savedGraphics;
                        // With AutoTag the title range is also drawn straight onto the current
                        // graphics, and useexistingtag marks that the cached template need not be
                        // drawn again below.
                        if(ExcelToPdfSettings.AutoTag)
                        {
                            DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                            useexistingtag = true;
                        }
                    }
                    if (ExcelToPdfSettings.AutoTag)
                    {
                        // Under AutoTag the template is drawn at the origin when it is wider than
                        // the page template, or when the title was not already drawn directly.
                        if (_printTitleTemplate.Width > _pdfPageTemplate.Width)
                        {
                            _pdfGraphics.DrawPdfTemplate(_printTitleTemplate, new Syncfusion.Drawing.PointF(0, 0));
                        }
                        else
                        {
                            if (!useexistingtag)
                            {
                                _pdfGraphics.DrawPdfTemplate(_printTitleTemplate, new Syncfusion.Drawing.PointF(0, 0));
                            }
                        }
                    }
                    else
                    {
                        // A title wider than the page template gets a new, wider template with the
                        // page and then the title drawn into it. That template replaces the last
                        // entry of _pdfTemplateCollection and becomes the drawing target, which
                        // assumes the last entry is the current page.
                        if (_printTitleTemplate.Width > _pdfPageTemplate.Width)
                        {

                            Syncfusion.Pdf.Graphics.PdfTemplate template = new Syncfusion.Pdf.Graphics.PdfTemplate(_printTitleTemplate.Width, _pdfPageTemplate.Height);
                            template.Graphics.DrawPdfTemplate(_pdfPageTemplate, new Syncfusion.Drawing.PointF(0, 0));
                            template.Graphics.DrawPdfTemplate(_printTitleTemplate, new Syncfusion.Drawing.PointF(0, 0));

                            _pdfPageTemplate = template;
                            _pdfGraphics = template.Graphics;
                            _pdfTemplateCollection.RemoveAt(_pdfTemplateCollection.Count - 1);
                            _pdfTemplateCollection.Insert(_pdfTemplateCollection.Count, template);
                        }
                        else
                        {
                            _pdfGraphics.DrawPdfTemplate(_printTitleTemplate, new Syncfusion.Drawing.PointF(0, 0));
                        }
                    }
                }
                else
                {
                    // Body pass: nothing is drawn for a blank range.
                    if (!isBlank)
                    {
                        // Body content is clipped to start right of the title columns and below
                        // the title rows, so it cannot paint over the titles.
                        if (_printTitleTemplate != null)
                        {
                            if (ExcelToPdfSettings.AutoTag)
                            {
                                Syncfusion.Pdf.Graphics.PdfGraphicsState state = _pdfGraphics.Save();
                                _pdfGraphics.SetClip(new Syncfusion.Drawing.RectangleF(IsPrintTitleColumnPage ? _printTitleTemplate.Width : 0, IsPrintTitleRowPage ? _printTitleTemplate.Height : 0, _pdfPageTemplate.Width, _pdfPageTemplate.Height));
                                DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                                // The saved state is restored only if it still belongs to the
                                // graphics object now in use.
                                if (state.Graphics == _pdfGraphics)
                                {
                                    _pdfGraphics.Restore(state);
                                }
                            }
                            else
                            {
                                Syncfusion.Pdf.Graphics.PdfGraphicsState state = _pdfPageTemplate.Graphics.Save();
                                _pdfPageTemplate.Graphics.SetClip(new Syncfusion.Drawing.RectangleF(IsPrintTitleColumnPage ? _printTitleTemplate.Width : 0, IsPrintTitleRowPage ? _printTitleTemplate.Height : 0, _pdfPageTemplate.Width, _pdfPageTemplate.Height));
                                DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                                if (state.Graphics == _pdfPageTemplate.Graphics)
                                {
                                    _pdfPageTemplate.Graphics.Restore(state);
                                }
                            }
                        }
                        else
                        {
                            DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                        }
                    }
                }

                // With both title rows and title columns, the title pass also draws the title rows
                // across the body columns and the body rows within the title columns. It then
                // whitens the corner and redraws the title intersection over it.
                if (IsPrintTitleRowPage && IsPrintTitleColumnPage && _drawprinttitle)
                {
                    float firstTitleAreaFirstX = startX;
                    float firstTitleAreaFirstY = startY;

                    // Moves right past the title columns, adding half the left border, so the
                    // title rows are drawn next to them for the body columns.
                    startX = startX + Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(startColIndex, endColIndex), Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
                    startX = startX + GetBorderXandY(wkSheet[startRowIndex, startColIndex], true) / 2;
                    int currentStartCol = startColIndex;
                    int currentEndCol = endColIndex;
                    int currentStartRow = startRowIndex;
                    int currentEndRow = endRowIndex;

                    startColIndex = startColumn;
                    endColIndex = endColumn;

                    DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                    startX = firstTitleAreaFirstX;

                    // Moves down past the title rows, adding half the top border, so the body rows
                    // are drawn under them within the title columns.
                    startY = startY + Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(startRowIndex, endRowIndex), Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
                    startY = startY + GetBorderXandY(wkSheet[startRowIndex, startColIndex], false) / 2;
                    startRowIndex = startRow;
                    endRowIndex = endRow;

                    startColIndex = currentStartCol;
                    endColIndex = currentEndCol;

                    DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                    startRowIndex = currentStartRow;
                    endRowIndex = currentEndRow;
                    startY = firstTitleAreaFirstY;

                    // The white rectangle runs from the origin to the title size plus offsets,
                    // clearing the corner before the intersection is drawn last on top.
                    Syncfusion.Drawing.RectangleF secondTitleAreaRectangle = new Syncfusion.Drawing.RectangleF(0, 0, designedColumnWidth + startX, designedRowHeight + startY);
                    Syncfusion.Pdf.Graphics.PdfBrush whiteBrushSheet = new Syncfusion.Pdf.Graphics.PdfSolidBrush(new Syncfusion.Pdf.Graphics.PdfColor(Syncfusion.Drawing.Color.White));
                    _pdfGraphics.DrawRectangle(whiteBrushSheet, secondTitleAreaRectangle);

                    DrawRow(wkSheet, startColIndex, endColIndex, startRowIndex, endRowIndex, xValue, yValue, originalWidth, startX, startY, designedColumnWidth, designedRowHeight);
                }

                // After the title pass the flag is cleared so the next iteration draws the body;
                // after a body pass the page's print-title flags are reset.
                if (_drawprinttitle)
                    _drawprinttitle = false;
                else
                {
                    _isPrintTitleColumnPage = false;
                    _isPrintTitleRowPage = false;
                }
                // Offsets go back to the half-border values of the first cell for the next pass.
                startY = (startColumn <= endColumn) ? GetBorderXandY(wkSheet[startRow, startColumn], false) / 2 : 0;
                startX = (startRow <= endRow) ? GetBorderXandY(wkSheet[startRow, startColumn], true) / 2 : 0;

                //Updating Xvalues and Y values
                xValue = x;
                yValue = y;
                drawCount++;
            }
            while (drawCount <= 1);

            // The title state is cleared on exit, so the next call starts without titles; cached
            // title templates stay in _printTitleTemplateCollection.
            _drawprinttitle = false;

            _printTitleTemplate = null;

            return _pdfDocument;
        }

       
        /// <summary>
        /// Paints one range onto the current _pdfGraphics in a fixed order: gridlines, cell
        /// backgrounds, merged backgrounds, cells, merged cells, then shapes, so each later layer
        /// paints over the earlier ones.
        /// </summary>
        private Syncfusion.Pdf.PdfDocument DrawRow(Syncfusion.XlsIO.IWorksheet wkSheet, int startColIndex, int endColIndex,
            int startRowIndex, int endRowIndex, float xValue, float yValue, float originalWidth, float startX, float startY, float rangeWidth, float rangeHeight)
        {
            Syncfusion.XlsIO.Implementation.WorksheetImpl sheet = wkSheet as Syncfusion.XlsIO.Implementation.WorksheetImpl;

            // With AutoTag a new Table structure element is created under the "Sec" element and
            // replaces any earlier "Table" entry, so content of this range is tagged under the new
            // table.
            if (ExcelToPdfSettings.AutoTag)
            {
                 Syncfusion.Pdf.PdfStructureElement table = new Syncfusion.Pdf.PdfStructureElement(Syncfusion.Pdf.PdfTagType.Table);
                table.Parent = _parentElement["Sec"];
                    Syncfusion.Pdf.PdfStructureElement oldTable = null;
                    if(_parentElement.TryGetValue("Table", out oldTable))
                    {
                        _parentElement.Remove("Table");
                    }
                    _parentElement.Add("Table", table);
            }

            // A right-to-left sheet with no scaling and no title rows is clipped to a strip
            // rangeWidth wide at the right edge; for example, a page template 600 wide and a range
            // 400 wide clip from x = 200.
            if (sheet.IsRightToLeft && !IsPrintTitleRowPage && _excelToPdfSettings.LayoutOptions == LayoutOptions.NoScaling)
            {
                float xCoordinate = 0;

                if (sheet.IsRightToLeft)
                    xCoordinate = _pdfPageTemplate.Width - rangeWidth;
                if (ExcelToPdfSettings.AutoTag)
                {
                    _pdfGraphics.SetClip(new Syncfusion.Drawing.RectangleF(xCoordinate, 0, rangeWidth, rangeHeight));
                }
                else
                {
                    _pdfPageTemplate.Graphics.SetClip(new Syncfusion.Drawing.RectangleF(xCoordinate, 0, rangeWidth, rangeHeight));
                }
            }

            // Gridlines are drawn when settings follow page setup and it prints gridlines, or when
            // settings force them visible.
            if ((_excelToPdfSettings.DisplayGridLines == GridLinesDisplayStyle.PageSetupSettings && sheet.PageSetup.PrintGridlines) || _excelToPdfSettings.DisplayGridLines == GridLinesDisplayStyle.Visible)
            {
                DrawLines(sheet, startRowIndex, startColIndex, endRowIndex, endColIndex, _pdfGraphics, rangeWidth, rangeHeight, startX, startY);
            }
            DrawBackGround(sheet, startRowIndex, startColIndex, endRowIndex, endColIndex, _pdfGraphics, DrawBackground, originalWidth, startX, startY);
            if (sheet.HasMergedCells)
            {
                DrawMergeBackground(sheet, startRowIndex, startColIndex, endRowIndex, endColIndex, _pdfGraphics, originalWidth, startX, startY);
            }


            DrawCells(sheet, startRowIndex, startColIndex, endRowIndex, endColIndex, _pdfGraphics, originalWidth, startX, startY, rangeWidth);


            IterateMerges(sheet, startRowIndex, startColIndex, endRowIndex, endColIndex, _pdfGraphics, DrawMerge, originalWidth, startX, startY);

            //Draws the shapes in the worksheet
            DrawShapes(sheet, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY);


            return _pdfDocument;
        }

       
        /// <summary>
        /// Draw the shapes in the sheet region.
        /// </summary>
        /// <param name="sheet">Instance of worksheet Implementation</param>
        private void DrawShapes(Syncfusion.XlsIO.Implementation.WorksheetImpl sheet, int startRowIndex, int startColIndex, int endRowIndex, int endColIndex, float startX, float startY)
        {
            // The direct-PDF drawing is set up with the current graphics first. The sheet's shapes
            // are then copied to an array so they and group items can go through the same routine.
            InitializeDirectPDF(_pdfGraphics);
            Syncfusion.XlsIO.IShape[] shapes = new Syncfusion.XlsIO.IShape[sheet.Shapes.Count];
            for (int i = 0; i < sheet.Shapes.Count; i++)
            {
                shapes[i] = sheet.Shapes[i];
            }
            DrawShapesCollection(shapes, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY);
        }


        /// <summary>
        /// Draw the shapes in the group shape.
        /// </summary>
        /// <param name="groupShape">Group shape whose items are drawn.</param>
        private void DrawGroupShape(Syncfusion.XlsIO.IGroupShape groupShape, int startRowIndex, int startColIndex, int endRowIndex, int endColIndex, float startX, float startY)
        {
            // The items of a group are drawn with the same range and offsets as the top-level
            // shapes, so nested groups recurse.
            DrawShapesCollection(groupShape.Items, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY);
        }

        /// <summary>
        /// Draw the shapes in the sheet.
        /// </summary>
        /// <param name="shapes">Collection of the shapes in the sheet.</param>
        private void DrawShapesCollection(Syncfusion.XlsIO.IShape[] shapes, int startRowIndex, int startColIndex, int endRowIndex, int endColIndex, float startX, float startY)
        {
            for (int i = 0; i < shapes.Length; i++)
            {
                Syncfusion.XlsIO.IShape shape = shapes[i];
                // Hidden shapes are skipped.
                if (shape.IsShapeVisible)
                {
                    // A shape is skipped only when both sizes are zero or less; a shape with just
                    // one zero size is still processed.
                    if (shape.HeightDouble <= 0 && shape.WidthDouble <= 0)
                        continue;
                    switch (shape.ShapeType)
                    {
                        case Syncfusion.XlsIO.ExcelShapeType.Picture:
                            // A picture is drawn if it has a positive size or a visible outline.
                            if ((shape.HeightDouble > 0 && shape.WidthDouble > 0) || shape.Line.Visible)
                            {
                                DrawImage(shape, null, _pdfGraphics, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY, false, null, null);
                            }

                            break;

                        case Syncfusion.XlsIO.ExcelShapeType.Chart:
                            DrawChart(shape as Syncfusion.XlsIO.Implementation.Shapes.ChartShapeImpl, _pdfGraphics, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY);
                            break;

                        case Syncfusion.XlsIO.ExcelShapeType.Unknown:
                        case Syncfusion.XlsIO.ExcelShapeType.AutoShape:
                        case Syncfusion.XlsIO.ExcelShapeType.Comment:
                        case Syncfusion.XlsIO.ExcelShapeType.TextBox:
                        case Syncfusion.XlsIO.ExcelShapeType.FormControlComboBox:
                            // Comment shapes are drawn only when the page setup prints comments in place.
                            if (shape is Syncfusion.XlsIO.Implementation.Shapes.TextBoxShapeImpl ||
                                shape is Syncfusion.XlsIO.Implementation.Shapes.AutoShapeImpl ||
                                shape is Syncfusion.XlsIO.Implementation.Shapes.CheckBoxShapeImpl ||
                                shape is Syncfusion.XlsIO.Implementation.Shapes.OptionButtonShapeImpl ||
                                shape is Syncfusion.XlsIO.Implementation.Shapes.ComboBoxShapeImpl ||
                                (shape is Syncfusion.XlsIO.Implementation.Shapes.CommentShapeImpl && _pageSetup.PrintComments == Syncfusion.XlsIO.ExcelPrintLocation.PrintInPlace))
                            {
                                DrawShape(shape as Syncfusion.XlsIO.Implementation.Shapes.ShapeImpl, _pdfGraphics, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY);
                            }
                            break;
                        case Syncfusion.XlsIO.ExcelShapeType.Group:
                            Syncfusion.XlsIO.Implementation.Shapes.GroupShapeImpl grouShp = shape as Syncfusion.XlsIO.Implementation.Shapes.GroupShapeImpl;
                            // Only a top-level group (one with no parent group) is laid out before
                            // its items are drawn.
                            if (grouShp != null && grouShp.Group == null)
                                grouShp.LayoutGroupShape(true);
                            DrawGroupShape(shape as Syncfusion.XlsIO.IGroupShape, startRowIndex, startColIndex, endRowIndex, endColIndex, startX, startY);

                            break;
                        // Any other shape type raises a NotSupported warning naming the shape and
                        // the sheet, then drawing moves on to the next shape.
                        default:
                            //notify the user that the shape you are trying to render has not been implemented
                            string message = "Shape : \"" + shape.Name + "\" in the worksheet \"" + _workSheet.Name + "\" is not supported";
                            RaiseWarning(message, Syncfusion.XlsIO.WarningType.NotSupported);
                            continue;
                    }
                }
            }
        }
        
        #region Common

        /// <summary>
        /// Returns the width of the cell's left border for the x axis or its top border for the y
        /// axis, as measured by GetBorderWidth. Before the border is read, AskAdjacent is set to
        /// false on the cell style, which stays that way after the call.
        /// </summary>
        private float GetBorderXandY(Syncfusion.XlsIO.IRange Range, bool isXaxis)
        {
            Syncfusion.XlsIO.Implementation.CellStyle cellStyle = Range.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle;
            if (cellStyle != null)
            {
                cellStyle.AskAdjacent = false;
            }

            Syncfusion.XlsIO.IBorder currentBorder;
            if (isXaxis)
                currentBorder = Range.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft];
            else
                currentBorder = Range.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeTop];


            return GetBorderWidth(currentBorder);
        }

        #endregion

        #region Shapes

        #region Apply Transparency

        /// <summary>
        /// The library takes opacity, so the shape's line or fill transparency is inverted: a
        /// transparency of 0.25 gives 0.75. A transparency of 0 makes no call, leaving any earlier
        /// setting on the graphics in place.
        /// </summary>
        private void ApplyTransparency(Syncfusion.Pdf.Graphics.PdfGraphics graphics, Syncfusion.XlsIO.IShape shape, bool line)
        {
            if (line)
            {
                if (shape.Line.Transparency != 0)
                    graphics.SetTransparency((1f - (float)(shape.Line.Transparency)));
            }
            else
            {
                if ((shape.Fill.Transparency != 0))
                    graphics.SetTransparency((1f - (float)(shape.Fill.Transparency)));
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
