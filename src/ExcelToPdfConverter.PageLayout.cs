/*
 * Lays out each PDF page of a worksheet conversion. It measures how many whole columns and rows
 * fit the sheet area, sizes the page template against the PDF page and its margins, and works out
 * offsets that center the content when the page setup asks for it. FindPageSettings ties these
 * steps together. It registers or draws headers and footers, then calls UpdateScaledPage, which
 * sets _scaledPageWidth and _scaledPageHeight, and only then runs the two centering methods that
 * read those fields. Text that overflows its cell waits in SplitTexts and is drawn onto extra
 * templates by DrawSplitText, which resolves rich-text fonts through GetPdfTrueTypeFont.
 */
namespace Syncfusion.XlsIORenderer;

using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using PdfTextAlignment = Syncfusion.Pdf.Graphics.PdfTextAlignment;
using PdfTextDirection = Syncfusion.Pdf.Graphics.PdfTextDirection;

internal partial class ExcelToPdfConverter : IDisposable
{
    /// <summary>
    /// Returns true when any queued split text lies in the inclusive row band firstRow..lastRow and
    /// has a nonzero AdjacentColumn. An empty queue returns false at once. For example, a split
    /// text at row 5 with AdjacentColumn 3, checked against the band 1..10, gives true.
    /// </summary>
    private bool CheckSplitText(int firstRow, int lastRow)
    {
        if (SplitTexts!.Count != 0)
        {
            for (int i = 0; i < SplitTexts.Count; i++)
            {
                SplitText splitText = SplitTexts[i];
                if (splitText.Row >= firstRow && splitText.Row <= lastRow && splitText.AdjacentColumn != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Shrinks SheetWidth and SheetHeight to the extent of the whole columns and rows that fit,
    /// starting at firstColumn and firstRow. This happens only for the four listed layout options;
    /// any other option leaves both values as they were.
    /// </summary>
    private void UpdateSheetWidthHeight(int firstColumn, int firstRow)
    {
        LayoutOptions layoutOption = _excelToPdfSettings.LayoutOptions;
        if (layoutOption == LayoutOptions.NoScaling || layoutOption == LayoutOptions.Automatic
            || layoutOption == LayoutOptions.FitAllColumnsOnOnePage || layoutOption == LayoutOptions.FitAllRowsOnOnePage)
        {
            // Print-title sizes are counted in front of the content, so the fit test leaves room
            // for the repeated title columns and rows.
            float titleColumnWidth = 0, titleRowHeight = 0;
            // The starting sizes are copied because SheetWidth and SheetHeight are overwritten
            // inside the loops, while the limit each loop tests against must stay the original
            // value.
            float tempSheetWidth = SheetWidth;
            float tempSheetHeight = SheetHeight;

            int lastColumn = firstColumn;
            int lastRow = firstRow;

            if (IsPrintTitleColumnPage)
            {
                titleColumnWidth = _pageSetupOption!.TitleColumnWidth;
            }
            
            if (IsPrintTitleRowPage)
            {
                titleRowHeight = _pageSetupOption!.TitleRowHeight;
            }

            // Widens the range one column at a time while the title width plus the point total of
            // columns firstColumn..lastColumn still fits the original width, and stores each
            // fitting total. For example, with an original width of 500 pt, no titles, and running
            // totals of 200, 380 and 540 pt, SheetWidth ends at 380 and the loop stops at the
            // third column. If not even the first column fits, SheetWidth keeps its previous
            // value.
            while (lastColumn <= _workBook!.MaxColumnCount
                && tempSheetWidth >= titleColumnWidth + Pdf_UnitConverter!.ConvertFromPixels(ColumnWidthGetter!.GetTotal(firstColumn, lastColumn), PdfGraphicsUnit.Point))
            {
                SheetWidth = titleColumnWidth + Pdf_UnitConverter!.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn, lastColumn), PdfGraphicsUnit.Point);
                lastColumn++;
            }

            // Does the same for rows against the original height, so SheetHeight ends at the
            // tallest run of whole rows that still fits.
            while (lastRow <= _workBook!.MaxRowCount
                && tempSheetHeight >= titleRowHeight + Pdf_UnitConverter!.ConvertFromPixels(RowHeightGetter!.GetTotal(firstRow, lastRow), PdfGraphicsUnit.Point))
            {
                SheetHeight = titleRowHeight + Pdf_UnitConverter!.ConvertFromPixels(RowHeightGetter.GetTotal(firstRow, lastRow), PdfGraphicsUnit.Point);
                lastRow++;
            }

            // ScriptFactor is added to both dimensions after the fit, whether or not any column or
            // row fitted.
            SheetWidth += ScriptFactor;
            SheetHeight += ScriptFactor;
        }
    }

    /// <summary>
    /// Appends the point size of the cell range to widthVal and heightVal, adding the title column
    /// width and title row height when those titles print on this page. Each call adds exactly one
    /// entry to each list, so entries at the same position describe the same page.
    /// </summary>
    private void GetCenterValues(int firstRow, int firstColumn, int lastRow, int lastColumn, List<float> widthVal, List<float> heightVal)
    {
        float contentWidth = Pdf_UnitConverter!.ConvertFromPixels(ColumnWidthGetter!.GetTotal(firstColumn, lastColumn), PdfGraphicsUnit.Point), contentHeight = Pdf_UnitConverter!.ConvertFromPixels(RowHeightGetter!.GetTotal(firstRow, lastRow), PdfGraphicsUnit.Point);
        if (IsPrintTitleColumnPage)
        {
            contentWidth += _pageSetupOption!.TitleColumnWidth;
        }

        if (IsPrintTitleRowPage)
        {
            contentHeight += _pageSetupOption!.TitleRowHeight;
        }

        widthVal.Add(contentWidth);
        heightVal.Add(contentHeight);
    }

    /// <summary>
    /// Registers or draws the headers and footers for this page, then computes the scaled page size
    /// and the centering offsets. startY first receives the header height, and is then
    /// overwritten by the vertical start offset from CalculateCenterVertically at the end.
    /// </summary>
    private void FindPageSettings(PdfTemplate pdfTemplate, PdfPage page, IWorksheet wkSheet, ref float startX, ref float startY, float widthValue, float heightValue)
    {
        float footerHeight = 0;
        // The header height written by DrawPdfPageHeaderFooter below does not survive, because the
        // final vertical centering call replaces startY.
        startY = 0;
        PageSetupBaseImpl? pageSetup = _workSheet!.PageSetup as PageSetupBaseImpl;

        // Applies when not rendering by sheet and a header or footer holds a page-count field. A
        // PDF section newer than _sectionCount gets a new header/footer entry through
        // AddHeaderFooterImpl. Otherwise the template joins the entry looked up with _sectionCount
        // - 1.
        if (!_excelToPdfSettings.RenderBySheet)
        {
            if (_isHeaderPageCount || _isFooterPageCount)
            {
                if (_pdfDocument!.Sections.Count > _sectionCount)
                {
                    if (_headerFooter!.Count != 0)
                    {
                        AddHeaderFooterImpl(_headerFooter, wkSheet as WorksheetImpl, null, pdfTemplate);
                    }
                }
                else if (_headerFooterImplCollection!.Count > 0)
                {
                    _headerFooterImplCollection[_sectionCount - 1].PdfPageTemplateCollection!.Add(pdfTemplate);
                }
            }
        }

        // Headers and footers are drawn only when the sheet is a WorksheetImpl. Other sheets skip
        // the drawing but still get scaling and centering below.
        if (_headerFooter!.Count != 0)
        {
            if (wkSheet is WorksheetImpl worksheetImpl)
            {
                DrawPdfPageHeaderFooter(
                    _pdfSection!,
                    _headerFooter,
                    worksheetImpl.PageSetupBase,
                    _topMargin,
                    _bottomMargin,
                    page,
                    out startY,
                    out footerHeight,
                    _excelToPdfSettings.LayoutOptions,
                    _excelToPdfSettings.HeaderFooterOption.ShowHeader,
                    _excelToPdfSettings.HeaderFooterOption.ShowFooter,
                    pdfTemplate,
                    false,
                    _footerMargin,
                    _headerMargin);
            }
        }

        // UpdateScaledPage must run first, because both centering calculations read the scaled
        // page size it sets.
        UpdateScaledPage(pdfTemplate, page, pageSetup!, widthValue, heightValue);
        startX = CalculateCenterHorizontally(widthValue, pageSetup!);
        startY = CalculateCenterVertically(heightValue, pageSetup!);
    }

    /// <summary>
    /// Builds a HeaderFooterImpl that holds the current margins, the worksheet or chart page setup,
    /// the section and the template. It then moves the sections flagged IsPageCount out of the
    /// shared _headerFooter list into clones kept by that object. A header or footer left with no
    /// sections is dropped from _headerFooter. The finished object is stored under the key
    /// _sectionCount.
    /// </summary>
    internal void AddHeaderFooterImpl(List<HeaderFooter>? headerFooterCollection, WorksheetImpl? worksheet, ChartImpl? chart, PdfTemplate pdfTemplate)
    {
        HeaderFooterImpl hfImpl = new HeaderFooterImpl();
        hfImpl.BottomMargin = _bottomMargin;
        hfImpl.TopMargin = _topMargin;
        hfImpl.FooterMargin = _footerMargin;
        hfImpl.HeaderMargin = _headerMargin;

        // A worksheet takes precedence over a chart. When both are null, PageSetup is not assigned
        // here.
        if (worksheet is not null)
        {
            hfImpl.PageSetup = worksheet.PageSetupBase;
        }
        else if (chart is not null)
        {
            hfImpl.PageSetup = chart.PageSetupBase;
        }

        hfImpl.PdfSection = _pdfSection;
        hfImpl.PdfPageTemplateCollection!.Add(pdfTemplate);

        for (int i = 0; i < _headerFooter!.Count; i++)
        {
            if (_isHeaderPageCount && _headerFooter[i].HeaderFooterName == "Header")
            {
                // The clone gets a fresh, empty section list, so it holds only the page-count
                // sections moved across in the loop below.
                HeaderFooter cloneHeader = _headerFooter[0].Clone();
                hfImpl.HeaderFooterCollection.Add(cloneHeader);
                hfImpl.HeaderFooterCollection[hfImpl.HeaderFooterCollection.Count - 1].HeaderFooterSections = new List<HeaderFooterSection>();
                for (int j = 0; j < _headerFooter[0].HeaderFooterSections.Count; j++)
                {
                    if (_headerFooter[0].HeaderFooterSections[j].IsPageCount)
                    {
                        hfImpl.HeaderFooterCollection[hfImpl.HeaderFooterCollection.Count - 1].HeaderFooterSections.Add(_headerFooter[0].HeaderFooterSections[j]);
                        _headerFooter[0].HeaderFooterSections.RemoveAt(j);
                        // j steps back after RemoveAt so the section that slides into position j
                        // is still checked. For example, with sections [A(page count), B(page
                        // count), C], both A and B move to the clone and C stays.
                        j--;
                    }
                }

                if (_headerFooter[0].HeaderFooterSections.Count == 0)
                {
                    _headerFooter.RemoveAt(0);
                    // i steps back after the removal so the entry that shifts into the removed
                    // position is not skipped.
                    i--;
                }
            }
            else if (_isFooterPageCount && _headerFooter[i].HeaderFooterName == "Footer")
            {
                HeaderFooter cloneFooter = _headerFooter[i].Clone();
                hfImpl.HeaderFooterCollection.Add(cloneFooter);
                hfImpl.HeaderFooterCollection[hfImpl.HeaderFooterCollection.Count - 1].HeaderFooterSections = new List<HeaderFooterSection>();
                for (int j = 0; j < _headerFooter[i].HeaderFooterSections.Count; j++)
                {
                    if (_headerFooter[i].HeaderFooterSections[j].IsPageCount)
                    {
                        hfImpl.HeaderFooterCollection[hfImpl.HeaderFooterCollection.Count - 1].HeaderFooterSections.Add(_headerFooter[i].HeaderFooterSections[j]);
                        _headerFooter[i].HeaderFooterSections.RemoveAt(j);
                        j--;
                    }
                }

                if (_headerFooter[i].HeaderFooterSections.Count == 0)
                {
                    _headerFooter.RemoveAt(i);
                }
            }
        }

        // The show-header, show-footer and layout values are captured from the settings as they
        // stand at the time of this call.
        hfImpl.IsHeader = _excelToPdfSettings.HeaderFooterOption.ShowHeader;
        hfImpl.IsFooter = _excelToPdfSettings.HeaderFooterOption.ShowFooter;
        hfImpl.LayoutOptions = _excelToPdfSettings.LayoutOptions;
        _headerFooterImplCollection!.Add(_sectionCount, hfImpl);
    }

    /// <summary>
    /// Returns the vertical start offset in points. If the scaled page is shorter than the
    /// printable height, the offset is half the gap. When the template is also taller than the
    /// content, half the unused part of the scaled page is added. Otherwise, content shorter than
    /// the scaled page is centered inside it. Example: printable height 700, scaled height 600,
    /// template 800, content 400 gives 50 + (600 - 600*400/800)/2 = 200.
    /// </summary>
    private float CalculateCenterVertically(float heightValue, PageSetupBaseImpl pageSetup)
    {
        float centerValue = 0f;
        if (SheetPageSetup!.CenterVertically)
        {
            if (_excelToPdfSettings.LayoutOptions == LayoutOptions.CustomScaling)
            {
                if (!pageSetup.IsFitToPage)
                {
                    // Zoom is a percentage, so 1000 pt of content at zoom 50 counts as 500 pt.
                    heightValue = heightValue * pageSetup.Zoom / 100;
                }
            }

            // The printable height is the section page height minus the top and bottom margins.
            float height = _pdfSection!.PageSettings.Height - (_topMargin + _bottomMargin);
            if (_scaledPageHeight < height)
            {
                centerValue += (height - _scaledPageHeight) / 2f;
                if (_pdfPageTemplate!.Height > heightValue)
                {
                    centerValue += (_scaledPageHeight - (_scaledPageHeight * heightValue / _pdfPageTemplate.Height)) / 2f;
                }
            }
            else if (heightValue < _scaledPageHeight)
            {
                float pageHeight = _scaledPageHeight;
                // When the scaled height equals the full section height, the printable height is
                // used instead, so the centering stays inside the margins.
                if (pageHeight == _pdfSection!.PageSettings.Height)
                {
                    pageHeight = height;
                }

                centerValue += (pageHeight - heightValue) / 2f;
            }
        }

        // This applies whether or not centering is on. With a header present and a section top
        // margin of zero, the top margin is added so content starts below the header area.
        if (HasHeader && _pdfSection!.PageSettings.Margins.Top == 0)
        {
            centerValue += _topMargin;
        }

        return centerValue;
    }

    /// <summary>
    /// Returns the horizontal start offset in points, mirroring the vertical calculation. The
    /// differences are that the fitting test uses &lt;= and the zoom adjustment happens only when
    /// the scaled width exceeds the printable width. Example: printable width 500, scaled width
    /// 400, template 600, content 300 gives 50 + (400 - 400*300/600)/2 = 150.
    /// </summary>
    private float CalculateCenterHorizontally(float widthValue, PageSetupBaseImpl pageSetup)
    {
        float centerValue = 0f;
        if (SheetPageSetup!.CenterHorizontally)
        {
            float width = _pdfSection!.PageSettings.Width - (_leftMargin + _rightMargin);
            if (_scaledPageWidth <= width)
            {
                centerValue += (width - _scaledPageWidth) / 2f;

                if (_pdfPageTemplate!.Width > widthValue)
                {
                    centerValue += (_scaledPageWidth - (_scaledPageWidth * widthValue / _pdfPageTemplate.Width)) / 2f;
                }
            }
            else
            {
                if (_excelToPdfSettings.LayoutOptions == LayoutOptions.CustomScaling)
                {
                    if (!pageSetup.IsFitToPage)
                    {
                        widthValue = widthValue * pageSetup.Zoom / 100;
                    }
                }

                if (widthValue < _scaledPageWidth)
                {
                    float pageWidth = _scaledPageWidth;
                    // When the scaled width equals the full section width, the printable width is
                    // used instead, so the margins are respected.
                    if (pageWidth == _pdfSection!.PageSettings.Width)
                    {
                        pageWidth = width;
                    }

                    centerValue += (pageWidth - widthValue) / 2f;
                }
            }
        }

        return centerValue;
    }

    /// <summary>
    /// Sets _scaledPageWidth and _scaledPageHeight, the size the template will occupy on the page.
    /// Fit layouts let GetScaledPage fit the template into the printable area. CustomScaling
    /// without fit-to-page uses the printable area itself. NoScaling clamps each template dimension
    /// to the printable area. For example, a 900x400 template on a 612x792 page with 36 pt margins
    /// on every side becomes 540x400.
    /// </summary>
    private void UpdateScaledPage(PdfTemplate pdfTemplate, PdfPage page, PageSetupBaseImpl pageSetup, float usedRangeWidth, float usedRangeHeight)
    {
        if (_excelToPdfSettings.LayoutOptions != LayoutOptions.NoScaling && _excelToPdfSettings.LayoutOptions != LayoutOptions.CustomScaling)
        {
            double pageWidth = page.Size.Width - (_leftMargin + _rightMargin);
            double pageHeight = page.Size.Height - (_topMargin + _bottomMargin);
            GetScaledPage(pdfTemplate.Width, pdfTemplate.Height, (float)pageWidth, (float)pageHeight, true);
        }
        else
        {
            if (_excelToPdfSettings.LayoutOptions == LayoutOptions.CustomScaling)
            {
                if (!pageSetup.IsFitToPage)
                {
                    _scaledPageWidth = page.Size.Width - (_leftMargin + _rightMargin);
                    _scaledPageHeight = page.Size.Height - (_topMargin + _bottomMargin);
                }
                else
                {
                    // Fits into the printable area when fitting one page wide by zero tall, or
                    // zero wide by one tall. It also does so when one page wide and the used range
                    // plus margins fits the page height or width. Otherwise the template width
                    // less the side margins is fitted against the full page width.
                    if ((pageSetup.FitToPagesWide == 1 && pageSetup.FitToPagesTall == 0) || (pageSetup.FitToPagesWide == 0 && pageSetup.FitToPagesTall == 1) || (pageSetup.FitToPagesWide == 1 && (usedRangeHeight + (_topMargin + _bottomMargin) < page.Size.Height || usedRangeWidth + (_leftMargin + _rightMargin) <= page.Size.Width)))
                    {
                        GetScaledPage(pdfTemplate.Width, pdfTemplate.Height, page.Size.Width - (_leftMargin + _rightMargin), page.Size.Height - (_topMargin + _bottomMargin), true);
                    }
                    else
                    {
                        GetScaledPage(pdfTemplate.Width - (_leftMargin + _rightMargin), pdfTemplate.Height, page.Size.Width, page.Size.Height - (_topMargin + _bottomMargin), true);
                    }
                }
            }
            else
            {
                if (pdfTemplate.Width > page.Section!.PageSettings.Width - (_leftMargin + _rightMargin))
                {
                    _scaledPageWidth = page.Section.PageSettings.Width - (_leftMargin + _rightMargin);
                }
                else
                {
                    _scaledPageWidth = pdfTemplate.Width;
                }

                if (pdfTemplate.Height > page.Section.PageSettings.Height - (_topMargin + _bottomMargin))
                {
                    _scaledPageHeight = page.Section.PageSettings.Height - (_topMargin + _bottomMargin);
                }
                else
                {
                    _scaledPageHeight = pdfTemplate.Height;
                }
            }
        }
    }

    /// <summary>
    /// Returns four values in the order left, right, top, bottom. All four stay zero unless the
    /// layout is CustomScaling without fit-to-page.
    /// </summary>
    private float[] GetMarginForCenterAlignment(bool isFitToPage)
    {
        float[] Margins = new float[4];
        float left = 0;
        float right = 0;
        float top = 0;
        float bottom = 0;
        // Index 0 of the returned scale is applied to widths and index 1 to heights.
        double[] deafaultScale = _helper!.GetSheetScale(_excelToPdfSettings);
        if (_excelToPdfSettings.LayoutOptions == LayoutOptions.CustomScaling)
        {
            if (!isFitToPage)
            {
                // Converts points to centimetres by dividing by 72 points per inch and multiplying
                // by 2.54 cm per inch. A 720 pt page becomes 25.4 cm.
                float width = (_pdfSection!.PageSettings.Width / 72f);
                width *= 2.54f;
                float actualWidth = _pageSetupOption!.TitleColumnWidth;
                // The title column width is scaled and converted the same way. With a scale of 1,
                // 72 pt becomes 2.54 cm.
                actualWidth = (actualWidth * (float)(deafaultScale[0]) / 72f) * 2.54f;
                if (_workSheet!.PageSetup.CenterHorizontally)
                {
                    // Each side gets half the leftover width, rounded to two decimals. A 25.4 cm
                    // page with a 2.54 cm title gives left and right margins of 11.43.
                    left = (width - actualWidth) / 2;
                    left = (float)System.Math.Round(left, 2);
                    right = (width - actualWidth) / 2;
                    right = (float)System.Math.Round(right, 2);
                }
                else
                {
                    left = _leftMargin;
                    right = _rightMargin;
                }

                // Negative results, from content wider than the page, are clamped to zero.
                if (left < 0)
                {
                    left = 0;
                }

                if (right < 0)
                {
                    right = 0;
                }

                float height = (_pdfSection!.PageSettings.Height / 72);
                height *= 2.54f;
                float actualHeight = _pageSetupOption!.TitleRowHeight;
                actualHeight = (actualHeight * (float)(deafaultScale[1]) / 72f) * 2.54f;
                if (_workSheet!.PageSetup.CenterVertically)
                {
                    // Top and bottom are rounded only when positive. Negative values are then
                    // clamped to zero below.
                    top = (height - actualHeight) / 2;
                    if (top > 0)
                    {
                        top = (float)System.Math.Round(top, 2);
                    }

                    bottom = (height - actualHeight) / 2;
                    if (bottom > 0)
                    {
                        bottom = (float)System.Math.Round(bottom, 2);
                    }
                }
                else
                {
                    top = _topMargin;
                    bottom = _bottomMargin;
                }

                if (top < 0)
                {
                    top = 0;
                }

                if (bottom < 0)
                {
                    bottom = 0;
                }

                Margins[0] = left;
                Margins[1] = right;
                Margins[2] = top;
                Margins[3] = bottom;
            }
        }

        return Margins;
    }

    /// <summary>
    /// Each pass of the outer loop starts a new template at the current sheet size, adds it to the
    /// collection and initialises a page. It then draws the queued split texts that fall in the
    /// current row band. Texts that fit within the template leave the queue. Texts that overflow
    /// stay queued, shifted left by one template width, so their remainder lands on the next
    /// template. The widest and tallest drawn edges of each completed pass are appended to the
    /// center lists.
    /// </summary>
    private void DrawSplitText(List<float> centerwidthValues, List<float> centerHeightValues, int[] rows, IWorksheet wkSheet)
    {
        while (SplitTexts!.Count > 0)
        {
            _pdfPageTemplate = new PdfTemplate(_sheetWidth, _sheetHeight);
            _pdfTemplateCollection!.Add(_pdfPageTemplate);
            InitializePdfPage();
            float width = 0;
            float height = 0;
            float startX = 0;
            float startY = 0;
            PageSetupBaseImpl? pageSetup = _workSheet!.PageSetup as PageSetupBaseImpl;
            // With AutoTag, drawing goes straight to the page graphics through a scale transform
            // of scaled page size over template size, instead of into the template. Width and
            // height are still 0 here, so scaling and centering use zero content size.
            if (ExcelToPdfSettings.AutoTag)
            {
                UpdateScaledPage(_pdfPageTemplate, _currentPage!, _workSheet!.PageSetup as PageSetupBaseImpl, width, height);
                FindPageSettings(_pdfPageTemplate, _currentPage!, wkSheet, ref startX, ref startY, width, height);
                startX = CalculateCenterHorizontally(width, pageSetup!);
                startY = CalculateCenterVertically(height, pageSetup!);
                PdfTransformationMatrix transformMatrix = new PdfTransformationMatrix();
                float scaleX = this._scaledPageWidth / _pdfPageTemplate.Width;
                float scaleY = this._scaledPageHeight / _pdfPageTemplate.Height;
                GetScaleTransform(scaleX, scaleY, transformMatrix);
                _currentPage!.Graphics.StreamWriter.ModifyCTM(transformMatrix);
                _pdfGraphics = _currentPage.Graphics;
            }

            // The bands come from rows read in sequence, starting with rows[0]..rows[1]. A 0 read
            // from rows ends both loops, and reading past the array's end throws.
            int index = 0;
            int firstRow = rows[index];
            index++;
            int lastRow = rows[index];
            for (int j = 0; j < SplitTexts.Count; j++)
            {
                bool isInRowBand = false;
                SplitText splitText = SplitTexts[j];
                // Text longer than 1024 characters is cut to its first 1024, and its origin width
                // is re-measured with the text font.
                if (splitText.Text.Length > 1024)
                {
                    splitText.Text = splitText.Text.Substring(0, 1024);
                    RectangleF rect = splitText.OriginRect;
                    splitText.OriginRect = new RectangleF(rect.X, rect.Y, splitText.TextFont.MeasureString(splitText.Text).Width, rect.Height);
                }

                if (firstRow <= splitText.Row && lastRow >= splitText.Row)
                {
                    isInRowBand = true;
                    RectangleF textBounds = splitText.OriginRect;
                    if (splitText.RichText is not null)
                    {
                        // The rich-text width is the sum of each run measured in its resolved PDF
                        // font. The bounds are widened to that sum so runs are not clipped.
                        float richTextWidth = 0;
                        for (int i = 0; i < splitText.RichText.Count; i++)
                        {
                            string str = splitText.RichText[i];
                            IFont font = splitText.RichTextFont[i];
                            bool isUnicode = CheckUnicode(str);
                            string fontName = font.FontName;
                            if (isUnicode)
                            {
                                fontName = SwitchFonts(str, ((FontImpl)font).CharSet, fontName);
                            }

                            Drawing.Font sysFont = _workBookImpl!.GetSystemFont(font, fontName);
                            // A run's font is embedded when the settings require it or the run has
                            // any character that needs more than one UTF-8 byte. For example,
                            // "abc" is 3 bytes for 3 chars and is not embedded, while "é" is 2
                            // bytes for 1 char and is embedded.
                            bool isEmbedFont = _excelToPdfSettings.EmbedFonts || System.Text.Encoding.UTF8.GetByteCount(str) != str.Length;
                            PdfTrueTypeFont? pdfFont = GetPdfTrueTypeFont(sysFont, isEmbedFont, null);
                            // If no PDF font can be built for a run, the method returns at once.
                            // This text and all later ones stay in SplitTexts, and no center
                            // values are added for the pass.
                            if (pdfFont == null)
                            {
                                sysFont.Dispose();
                                return;
                            }
                            richTextWidth += pdfFont.MeasureString(splitText.RichText[i]).Width;
                            sysFont.Dispose();
                            pdfFont.Dispose();
                        }

                        if (textBounds.Width < richTextWidth)
                        {
                            textBounds.Width = richTextWidth;
                        }
                        if (ExcelToPdfSettings.AutoTag)
                        {
                            DrawRTFText(textBounds, textBounds, _pdfGraphics!, new List<IFont>(splitText.RichTextFont), new List<string>(splitText.RichText), false, true, false, false, false);
                        }
                        else
                        {
                            DrawRTFText(textBounds, textBounds, _pdfPageTemplate.Graphics, new List<IFont>(splitText.RichTextFont), new List<string>(splitText.RichText), false, true, false, false, false);
                        }
                    }
                    else if (!_workBookImpl!.IsNullOrWhiteSpace(splitText.Text))
                    {
                        float textWidth = splitText.TextFont.MeasureString(splitText.Text).Width;
                        if (textBounds.Width < textWidth)
                        {
                            textBounds.Width = textWidth;
                        }

                        if (ExcelToPdfSettings.AutoTag)
                        {
                            _pdfGraphics!.DrawString(splitText.Text, splitText.TextFont, splitText.Brush, textBounds,
                                                     splitText.Format);
                        }
                        else
                        {
                            _pdfPageTemplate.Graphics.DrawString(splitText.Text, splitText.TextFont, splitText.Brush, textBounds, splitText.Format);
                        }
                    }

                    // Text ending within the template is finished. It is removed, j steps back so
                    // the next text is not skipped, and width tracks the rightmost edge drawn.
                    // Otherwise X drops by the template width. For example, text at X 900 with its
                    // right edge at 1300 on a 1000-wide template moves to X -100, and width
                    // becomes the full template width.
                    if (textBounds.Right <= _pdfPageTemplate.Width)
                    {
                        SplitTexts.Remove(splitText);
                        j--;
                        if (textBounds.Right > width)
                        {
                            width = textBounds.Right;
                        }
                    }
                    else
                    {
                        splitText.OriginRect = new RectangleF(textBounds.X - _pdfPageTemplate.Width, textBounds.Y, textBounds.Width, textBounds.Height);
                        width = _pdfPageTemplate.Width;
                    }

                    if (textBounds.Bottom > height)
                    {
                        height = textBounds.Bottom;
                    }
                }

                // A text outside the band starts another template and moves the band to firstRow =
                // lastRow + 1 and the next rows entry. j steps back so the same text is tested
                // again against the new band.
                if (!isInRowBand)
                {
                    _pdfPageTemplate = new PdfTemplate(_sheetWidth, _sheetHeight);
                    _pdfTemplateCollection!.Add(_pdfPageTemplate);
                    InitializePdfPage();
                    if (ExcelToPdfSettings.AutoTag)
                    {
                        UpdateScaledPage(_pdfPageTemplate, _currentPage!, _workSheet!.PageSetup as PageSetupBaseImpl, width, height);
                        FindPageSettings(_pdfPageTemplate, _currentPage!, wkSheet, ref startX, ref startY, width, height);
                        startX = CalculateCenterHorizontally(width, pageSetup!);
                        startY = CalculateCenterVertically(height, pageSetup!);
                        PdfTransformationMatrix transformMatrix = new PdfTransformationMatrix();
                        float scaleX = this._scaledPageWidth / _pdfPageTemplate.Width;
                        float scaleY = this._scaledPageHeight / _pdfPageTemplate.Height;
                        GetScaleTransform(scaleX, scaleY, transformMatrix);
                        _currentPage!.Graphics.StreamWriter.ModifyCTM(transformMatrix);
                        _pdfGraphics = _currentPage.Graphics;
                    }

                    index++;
                    firstRow = lastRow + 1;
                    lastRow = rows[index];
                    j--;
                    if (firstRow == 0 || lastRow == 0)
                    {
                        break;
                    }
                }
            }

            // When the rows sequence ends with a 0, the outer loop exits without recording sizes
            // for this pass.
            if (firstRow == 0 || lastRow == 0)
            {
                break;
            }

            centerwidthValues.Add(width);
            centerHeightValues.Add(height);
        }

        if (_pdfTextformat is not null)
        {
            _pdfTextformat = null;
        }
    }

    /// <summary>
    /// Builds a PDF font from the first source that yields a stream. The order is: a non-empty
    /// alternateFontStream; then the stream FontExtension finds for the family, size and style;
    /// then the stream the application's TryGetFontStream finds by font name, size and workbook
    /// style. It returns null when none of these gives a usable stream.
    /// </summary>
    internal PdfTrueTypeFont? GetPdfTrueTypeFont(Drawing.Font? font, bool isEmbedFont, Stream? alternateFontStream)
    {
        PdfTrueTypeFont? pdfFont = null;
        if (alternateFontStream != null && alternateFontStream.Length > 0 && font != null)
        {
            // Convert the .NET font style to the PdfFontStyle enumeration.
            PdfFontStyle fontStyle = GetFontStyle(font.Style);
            pdfFont = new PdfTrueTypeFont(alternateFontStream, font.Size, isEmbedFont, null, fontStyle);
        }
        else
        {
            // Creates the font extension and retrieves the font stream.
            FontExtension fontExtension = new FontExtension(font!.FontFamilyName, font.Size, font.Style, GraphicsUnit.Pixel);
            Stream? fontStream = fontExtension.FontStream;
            if (fontStream != null)
            {
                // The stream is rewound so the PDF font reads it from the start.
                fontStream.Position = 0;
            }

            // If the font stream is not available, tries to retrieve it from the app instance.
            if (fontStream == null)
            {
                FontStyle style = (_workBook as WorkbookImpl)!.GetFontStyle(font!);

                // Attempts to retrieve the font stream from the application instance for font substitution.
                (_workSheet!.Application as ApplicationImpl)!.TryGetFontStream(font.Name, font.Size, style, out alternateFontStream);
                if (alternateFontStream != null && alternateFontStream.Length > 0 && font != null)
                {
                    // Convert the .NET font style to the PdfFontStyle enumeration.
                    PdfFontStyle fontStyle = GetFontStyle(font.Style);
                    pdfFont = new PdfTrueTypeFont(alternateFontStream, font.Size, isEmbedFont, null, fontStyle);
                }
            }
            else if (fontExtension != null && fontStream != null && font != null)
            {
                // Found the font.
                pdfFont = new PdfTrueTypeFont(fontStream, font.Size, isEmbedFont, null, GetFontStyle(font.Style));
            }
        }

        return pdfFont;
    }

    /// <summary>
    /// Converts the specified FontStyle to the way it is represented in a
    /// PdfFontStyle enumeration.
    /// </summary>
    /// <param name="style">The style to convert.</param>
    /// <returns>The converted style.</returns>
    private PdfFontStyle GetFontStyle(FontStyle style)
    {
        // Starts from Regular and ORs in each flag that is present. Bold|Italic maps to
        // PdfFontStyle.Bold|Italic, and plain Regular stays Regular.
        PdfFontStyle ret = PdfFontStyle.Regular;
        if (((style) & (FontStyle.Bold)) == (FontStyle.Bold))
        {
            ret = (ret) | (PdfFontStyle.Bold);
        }

        if (((style) & (FontStyle.Italic)) == (FontStyle.Italic))
        {
            ret = (ret) | (PdfFontStyle.Italic);
        }

        if (((style) & (FontStyle.Strikeout)) == (FontStyle.Strikeout))
        {
            ret = (ret) | (PdfFontStyle.Strikeout);
        }

        if (((style) & (FontStyle.Underline)) == (FontStyle.Underline))
        {
            ret = (ret) | (PdfFontStyle.Underline);
        }

        return ret;
    }

    private void DrawSplitText(SplitText splitText)
    {
        // Draw a single split text
        RectangleF textbound = splitText.OriginRect;
        // ComplexScript is set on the text's own Format instance, so the setting stays on that
        // format after drawing.
        PdfStringFormat format = splitText.Format;
        format.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;
        PdfFont font = splitText.TextFont;
        PdfBrush brush = splitText.Brush;
        float textWidth = font.MeasureString(splitText.Text, format).Width;
        string text = splitText.Text;
        // For right-to-left text, right alignment becomes left, and X moves so that the measured
        // end of the text lines up with the right edge of the bounds. For example, bounds at X 100
        // with width 80 move to X 130 for 50-wide text, and to X 60 for 120-wide text.
        if (format.TextDirection == PdfTextDirection.RightToLeft)
        {
            bool isStart = true;
            if (format.Alignment == PdfTextAlignment.Right)
            {
                format.Alignment = PdfTextAlignment.Left;
                isStart = true;
            }

            if (isStart)
            {
                if (textWidth < textbound.Width)
                {
                    textbound.X += textbound.Width - textWidth;
                }
                else if (textbound.X > 0)
                {
                    // Bounds already at X 0 or less are not moved, so wide text there keeps its
                    // left edge.
                    textbound.X -= textWidth - textbound.Width;
                }

                _pdfPageTemplate!.Graphics.DrawString(text!, font, brush, textbound, format);
            }
            else
            {
                _pdfPageTemplate!.Graphics.DrawString(text!, font, brush, textbound, format);
            }
        }
        else
        {
            // Left-to-right text is drawn into the current template with its bounds unchanged.
            _pdfPageTemplate!.Graphics.DrawString(text!, font, brush, textbound, format);
        }
    }
}
