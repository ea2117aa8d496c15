/*
 * Draws the grid layers of one page block of a worksheet onto PDF graphics: gridlines, merged
 * cells, and cell background fills including data bars. Every position comes from
 * ColumnWidthGetter and RowHeightGetter pixel totals, converted to points and offset by
 * startX/startY, so all methods place each cell at the same spot. DrawLines can widen the block to
 * the right when text in the sheet's last column spills past it, and under the fit-to-one-page
 * layouts it swaps the current page template for a wider one. IterateMerges passes each pending
 * merged region in _lstRegions to a delegate such as DrawMerge and then discards the list.
 * DrawBackGround walks the unmerged cells and passes each fill rectangle to a delegate such as
 * ApplyMergeCellCondiFormat. With AutoTag on, the methods keep the current TR, TD and Span
 * structure elements in _parentElement so that later tagged content attaches to them.
 */
using SkiaSharp;
using System;
using System.IO;
using System.Collections.Generic;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Rectangle = Syncfusion.Drawing.Rectangle;
using Image = Syncfusion.Pdf.Graphics.PdfImage;
using PdfImage = Syncfusion.Pdf.Graphics.PdfBitmap;
using Syncfusion.Pdf.Interactive;
namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter
    {
        #region Private Methods
        /// <summary>
        /// Draws gridlines for rows firstRow..lastRow and columns firstColumn..lastColumn, with the
        /// block's top-left corner at startX/startY. It draws the outer top, bottom, left and right
        /// lines, then one horizontal line under each row and one vertical line after each column.
        /// Those inner lines are broken into runs wherever a merged region covers the boundary.
        /// width may first grow, and lastColumn with it, so the lines cover text that overflows the
        /// sheet's last column.
        /// </summary>
        private void DrawLines(WorksheetImpl sheet, int firstRow, int firstColumn, int lastRow,
                               int lastColumn, PdfGraphics graphics, float width, float height, float startX, float startY)
        {
            // x and y are running pen positions; each loop resets them to startX or startY before
            // it walks its rows or columns.
            float x = startX;
            float y = startY;
            bool repeatFixed = false;
            // Keeps the caller's last column so the template swap below can tell whether the
            // overflow pass widened the block.
            int lastColumnPosition = lastColumn;
            //When the PrintRepeatColumns are specified, checks with the RepeatColumns range to avoid wrapping the column for checking the trailing borders, in the present page.
            if (_pageSetupOption.PrintAreas != null)
            {
                // When a print area ends exactly at this block's last column, the block is treated
                // as fixed and never widened for overflowing text.
                for (int i = 0; i < _pageSetupOption.PrintAreas.Length; i++)
                {
                    if (_pageSetupOption.PrintAreas[i].LastColumn == lastColumn)
                        repeatFixed = true;
                }
            }

            // The overflow pass runs only for the sheet's final column, with no print areas ending
            // there, no print title rows or columns, and a layout other than CustomScaling.
            if (lastColumn == sheet.LastColumn && !repeatFixed && sheet.PageSetup.PrintTitleColumns == null && sheet.PageSetup.PrintTitleRows == null && _excelToPdfSettings.LayoutOptions != LayoutOptions.CustomScaling)
            {
                float resultsWidth = 0;
                // The array is indexed by r - 1, so slots for rows before firstRow stay 0; only
                // the largest value is used later, so those zeros have no effect.
                float[] rowWidths = new float[lastRow];
                float maxResultWidth = 0;
                bool iterateColumn = false;

                // For each row, builds the width needed to show that row's content up to and past
                // the last column: the columns before the last, plus whatever the last column's
                // text needs.
                for (int r = firstRow; r <= lastRow; r++)
                {
                    // when the page contain only rows
                    resultsWidth = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(firstColumn, lastColumn - 1), PdfGraphicsUnit.Point);
                    // Width of the last column alone, in points, taken as the difference of two
                    // running totals.
                    float lastColumnWidth = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(lastColumn), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(lastColumn - 1), PdfGraphicsUnit.Point);
                    // MeasureCell returns pixels here; the value is converted to points further
                    // down unless the text comes from a cell to the left.
                    SizeF NeedWidth = sheet.MeasureCell(sheet.Range[r, lastColumn], false, false);

                    // Text in a hidden column, or text that wraps inside its cell, cannot spill
                    // past the cell, so it needs no extra width.
                    if (!sheet.IsColumnVisible(lastColumn) || sheet[r, lastColumn].WrapText)
                    {
                        NeedWidth = new SizeF(0, 0);
                    }

                    bool isTextFromLeft = false;
                    // When the last cell is blank or hidden, a non-blank cell further left may
                    // still spill its text into and beyond the last column.
                    if ((lastColumn - 1) > 0)
                    {
                        if (sheet.Range[r, lastColumn].IsBlank || !sheet.IsColumnVisible(lastColumn))
                        {
                            // to get exact size while using merge cell with same value in next column or hidden column
                            for (int c = lastColumn - 1; c >= firstColumn; c--)
                            {
                                // The first non-blank cell found while scanning leftward decides
                                // the row; scanning stops there whether or not that cell wraps.
                                if (!sheet.Range[r, c].IsBlank)
                                {
                                    // A wrapping cell keeps its text inside itself, so nothing
                                    // spills and NeedWidth keeps its earlier value.
                                    if (c < firstColumn || sheet.Range[r, c].WrapText)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        isTextFromLeft = true;
                                        // The spill past the last column equals the text width
                                        // minus the columns between that cell and the last one.
                                        // Example: text 120pt wide starting in a cell with 70pt of
                                        // columns before the last column leaves 50pt of
                                        // workingwidth.
                                        NeedWidth = sheet.MeasureCell(sheet.Range[r, c], false, false);
                                        NeedWidth.Width = Pdf_UnitConverter.ConvertFromPixels(NeedWidth.Width, PdfGraphicsUnit.Point);
                                        NeedWidth.Width = NeedWidth.Width - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(c, lastColumn - 1), PdfGraphicsUnit.Point);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Right-aligned text in the last cell grows leftward, so it adds no width past
                    // the column; this also clears any width found by the leftward scan.
                    if (sheet.Range[r, lastColumn].HorizontalAlignment == ExcelHAlign.HAlignRight)
                        NeedWidth = new SizeF(0, 0);
                    float workingwidth = 0;
                    // A width from the leftward scan is already in points and already has the
                    // preceding columns removed; a width measured directly on the last cell is
                    // still in pixels.
                    if (isTextFromLeft)
                    {
                        workingwidth = NeedWidth.Width;
                    }
                    else
                    {
                        workingwidth = Pdf_UnitConverter.ConvertFromPixels(NeedWidth.Width, PdfGraphicsUnit.Point);
                    }

                    // Example: columns before the last total 100pt, the last column is 50pt and
                    // the text needs 80pt, so the row needs 180pt and widening is flagged. If the
                    // text fits, the row needs 150pt. Left-spilled text that fits adds nothing.
                    if (lastColumnWidth < workingwidth)
                    {
                        resultsWidth += workingwidth;
                        iterateColumn = true;
                    }
                    else if (!isTextFromLeft)
                    {
                        resultsWidth += lastColumnWidth;

                    }
                    // The row's result is stored and resultsWidth is cleared so the next row
                    // starts again from the column total.
                    rowWidths[r - 1] = resultsWidth;
                    //assign width
                    resultsWidth = 0;
                }
                /// Checks than maximum size is greater than the given width, 
                /// additional column is added and draws the cell Borders with a extended width. 
                if (iterateColumn)
                {
                    // Only the widest row matters, because the block is widened once to cover it.
                    foreach (float item in rowWidths)
                    {
                        if (maxResultWidth < item)
                            maxResultWidth = item;
                    }
                    // Whole columns are added after the last one until the block is at least as
                    // wide as the widest row. Example: width 150pt, widest row 180pt, next column
                    // 40pt, so the block becomes one column wider at 190pt.
                    while (width < maxResultWidth)
                    {
                        lastColumn++;
                        width += Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetSize(lastColumn), PdfGraphicsUnit.Point);
                    }
                }
            }
            PdfPen pen;

            // Gridlines use black unless the sheet has its own gridline color, which is looked up
            // in the workbook palette.
            if (sheet.DefaultGridlineColor)
                pen = new PdfPen(PdfBrushes.Black);
            else
                pen = new PdfPen(sheet.Workbook.GetPaletteColor(sheet.GridLineColor));

            // The page template is replaced only when widening happened, no print area pinned the
            // column, and the widened block is wider than _sheetWidth.
            if (!repeatFixed && lastColumnPosition != lastColumn && width > _sheetWidth)
            {
                if (_excelToPdfSettings.LayoutOptions == LayoutOptions.FitSheetOnOnePage || _excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage)
                {
                    // The new template has the widened width and the old height; the old template
                    // is drawn into its top-left corner so content already drawn is kept.
                    PdfTemplate pdfTemplate = new PdfTemplate(width, _pdfPageTemplate.Height);
                    pdfTemplate.Graphics.DrawPdfTemplate(_pdfPageTemplate, new PointF(0, 0));
                    _pdfPageTemplate = pdfTemplate;
                    if (!this.ExcelToPdfSettings.AutoTag)
                    {
                        _pdfGraphics = graphics = _pdfPageTemplate.Graphics;
                    }
                    // The widened template replaces the last entry of _pdfTemplateCollection,
                    // which is the one for the current page.
                    _pdfTemplateCollection.RemoveAt(_pdfTemplateCollection.Count - 1);
                    _pdfTemplateCollection.Insert(_pdfTemplateCollection.Count, _pdfPageTemplate);
                    pdfTemplate = null;
                    if (this.ExcelToPdfSettings.AutoTag)
                    {

                        // Tagged output draws straight onto the page, so instead of redirecting
                        // graphics the code rescales the page. Example: _scaledPageWidth 500 and
                        // width 600 give ScaleX of about 0.833, so the wider content still fits
                        // the page width.
                        PdfTransformationMatrix matrix = new PdfTransformationMatrix();
                        float ScaleX = _scaledPageWidth / width;
                        float ScaleY = _scaledPageHeight / (_pdfPageTemplate.Height);
                        // Restores the last saved state so any earlier transform is undone, then
                        // saves a fresh state onto stateList before applying the new matrix.
                        _currentPage.Graphics.Restore(this.stateList[this.stateList.Count - 1]);
                        PdfGraphicsState initalstate = _currentPage.Graphics.Save();
                        this.stateList.Add(initalstate);
                        this.GetScaleTransform(ScaleX, ScaleY, matrix);
                        _pdfGraphics = _currentPage.Graphics;
                        _currentPage.Graphics.StreamWriter.ModifyCTM(matrix);
                    }
                }
            }

            // On pages that repeat title rows, the top edge is thin unless the block starts at the
            // first title row; otherwise it uses the pen's width as constructed.
            if (IsPrintTitleRowPage && firstRow != _pageSetupOption.PrintTitleFirstRow)
            {
                pen.Width = 0.1f;
            }
            //Top Line
            graphics.DrawLine(pen, 0 + x, 0 + y, width + x, 0 + y);

            // Every inner horizontal line is drawn at 0.1.
            pen.Width = 0.1f;
            //Left and Right lines
            Dictionary<int, List<int>> mergedColumnsByRow = new Dictionary<int, List<int>>();
            Dictionary<int, List<int>> mergedRowsByColumn = new Dictionary<int, List<int>>();
            if (sheet.HasMergedCells)
            {
                foreach (KeyValuePair<long, MergedCellInfo> entry in this._mergedRegions)
                {
                    // The dictionary key packs the region's top-left row and column; RowSpan and
                    // ColSpan give its inclusive last row and column.
                    int row = RangeImpl.GetRowFromCellIndex(entry.Key);
                    int col = RangeImpl.GetColumnFromCellIndex(entry.Key);
                    int mergeLastRow = row + (entry.Value.RowSpan - 1);
                    int mergeLastColumn = col + (entry.Value.ColSpan - 1);

                    // Only the entry for a region's first cell is used, and regions starting below
                    // the block are ignored.
                    if (entry.Value.IsFirst && row <= lastRow)
                    {
                        List<int> mergedColumns;
                        // The region's last row is excluded because its bottom edge is the
                        // region's outer border and must still be drawn. Only columns inside the
                        // block are recorded.
                        for (int i = row; i < mergeLastRow; i++)
                        {
                            mergedColumns = new List<int>();
                            for (int t = col; t <= mergeLastColumn; t++)
                            {
                                if (firstColumn <= t && t <= lastColumn)
                                    mergedColumns.Add(t);
                            }
                            // Two merges can touch the same row; their column lists are combined
                            // without duplicates.
                            if (mergedColumnsByRow != null && mergedColumnsByRow.ContainsKey(i))
                            {
                                for (int j = 0; j < mergedColumns.Count; j++)
                                {
                                    if (!mergedColumnsByRow[i].Contains(mergedColumns[j]) && firstColumn <= mergedColumns[j] && mergedColumns[j] <= lastColumn)
                                        mergedColumnsByRow[i].Add(mergedColumns[j]);
                                }
                            }
                            else
                                mergedColumnsByRow.Add(i, mergedColumns);
                        }

                        List<int> mergedRows;
                        // Likewise the region's last column is excluded, because its right edge is
                        // the outer border. Only rows inside the block are recorded.
                        for (int k = col; k < mergeLastColumn; k++)
                        {
                            mergedRows = new List<int>();
                            for (int t = row; t <= mergeLastRow; t++)
                            {
                                if (firstRow <= t && t <= lastRow)
                                    mergedRows.Add(t);
                            }
                            if (mergedRowsByColumn != null && mergedRowsByColumn.ContainsKey(k))
                            {
                                for (int j = 0; j < mergedRows.Count; j++)
                                {
                                    if (!mergedRowsByColumn[k].Contains(mergedRows[j]) && firstRow <= mergedRows[j] && mergedRows[j] <= lastRow)
                                        mergedRowsByColumn[k].Add(mergedRows[j]);
                                }
                            }
                            else
                                mergedRowsByColumn.Add(k, mergedRows);
                        }
                    }
                }
            }
            // Draws the line under each row; y is advanced first, so each line sits on that row's
            // bottom edge.
            for (int r = firstRow; r <= lastRow; r++)
            {
                y += Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetSize(r), PdfGraphicsUnit.Point);
                x = startX;
                // A row with merged columns gets its line in runs that skip those columns; other
                // rows get one full-width line.
                if (sheet.HasMergedCells && mergedColumnsByRow != null && mergedColumnsByRow.ContainsKey(r) && mergedColumnsByRow[r].Count != 0)
                {
                    mergedColumnsByRow[r].Sort();
                    int start = firstColumn;
                    int end = 0;
                    int previousEnd = firstColumn - 1;

                    // Walks the sorted merged columns with start as the first unmerged column of
                    // the current run. Example: columns 1..5 with 2 and 3 merged draw a run over
                    // column 1, skip 2 and 3, and draw 4..5 after the loop.
                    foreach (int value in mergedColumnsByRow[r])
                    {
                        if (start == value)
                            start = value + 1;
                        else
                        {
                            end = (value - 1);
                            float runWidth;
                            if (start == end)
                            {
                                // x moves from the left edge of the previous run to the left edge
                                // of column start, since previousEnd holds the column before the
                                // previous run.
                                x += Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal((start - 1)),
                                    PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                                runWidth = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetSize(start), PdfGraphicsUnit.Point);
                            }
                            else
                            {
                                x += Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(start - 1), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                                runWidth = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(end), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal((start - 1)), PdfGraphicsUnit.Point);
                            }

                            // previousEnd is set to the column before this run's start, not its
                            // end, because x still sits at this run's left edge.
                            previousEnd = start - 1;
                            graphics.DrawLine(pen, 0 + x, 0 + y, 0 + x + runWidth, 0 + y);
                            start = (value + 1);
                        }
                    }
                    // If the merged columns do not reach the last column, a final run from start
                    // to lastColumn is drawn.
                    if (start - 1 != lastColumn)
                    {
                        end = lastColumn;
                        float drawwidth;
                        if (start == end)
                        {
                            x += Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal((start - 1)), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                            drawwidth = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetSize(start), PdfGraphicsUnit.Point);
                        }
                        else
                        {
                            x += Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(start - 1), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                            drawwidth = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(end), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal((start - 1)), PdfGraphicsUnit.Point);
                        }
                        graphics.DrawLine(pen, 0 + x, 0 + y, 0 + x + drawwidth, 0 + y);
                    }
                }
                else
                {
                    // This line starts at startX and ends at width + startX, because x was reset
                    // at the top of the loop.
                    graphics.DrawLine(pen, 0 + startX, 0 + y, width + x, 0 + y);
                }
            }
            //Adding Bottom and Vertical Lines of last row
            x = startX;
            // The outer bottom line is drawn at width 1, except when the block ends on the last
            // print title row.
            pen.Width = 1f;
            if (lastRow != _pageSetupOption.PrintTitleLastRow)
            {
                graphics.DrawLine(pen, 0 + startX, 0 + y, width + x, 0 + y);
            }
            // Vertical lines are stretched half a point beyond the top and bottom lines: startY
            // moves up and y moves down.
            startY = startY - .5f;
            y = y + .5f;
            // On pages that repeat title columns, the left edge is thin unless the block starts at
            // the first title column.
            if (IsPrintTitleColumnPage && firstColumn != _pageSetupOption.PrintTitleFirstColumn)
            {
                pen.Width = 0.1f;
            }

            graphics.DrawLine(pen, x + 0, startY + 0, x + 0, y + 0);

            pen.Width = 0.1f;
            // storeY keeps the stretched bottom, because y is reused as a running position while
            // runs are drawn in merged columns.
            float storeY = y; // to preserve original height
            // Draws the line after each column; x is advanced first, so each line sits on that
            // column's right edge.
            for (int c = firstColumn; c <= lastColumn; c++)
            {
                x += Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetSize(c), PdfGraphicsUnit.Point);
                // startY was moved half a point up above; the run starts a quarter point below
                // the block's top.
                y = startY + .5f + .25f;
                // Columns with merged rows get their vertical line in runs that skip those rows,
                // using the same walk as the horizontal case but with row heights.
                if (sheet.HasMergedCells && mergedRowsByColumn != null && mergedRowsByColumn.ContainsKey(c) && mergedRowsByColumn[c].Count != 0)
                {
                    mergedRowsByColumn[c].Sort();
                    int start = firstRow;
                    int end = 0;
                    int previousEnd = firstRow - 1;

                    // start is the first unmerged row of the current run, and previousEnd is the
                    // row before the previous run, so y steps from run to run.
                    foreach (int value in mergedRowsByColumn[c])
                    {
                        if (start == value)
                            start = value + 1;
                        else
                        {
                            end = (value - 1);
                            float runHeight;
                            if (start == end)
                            {
                                y += Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(start - 1), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                                runHeight = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetSize(start), PdfGraphicsUnit.Point);
                            }
                            else
                            {
                                y += Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(start - 1), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                                runHeight = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(end), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal((start - 1)), PdfGraphicsUnit.Point);
                            }
                            previousEnd = start - 1;
                            graphics.DrawLine(pen, 0 + x, 0 + y, 0 + x, 0 + y + runHeight);
                            start = (value + 1);
                        }
                    }
                    // If the merged rows do not reach the last row, a final run from start to
                    // lastRow is drawn.
                    if (start - 1 != lastRow)
                    {
                        end = lastRow;
                        float drawheight;
                        if (start == end)
                        {
                            y += Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(start - 1), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                            drawheight = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetSize(start), PdfGraphicsUnit.Point);
                        }
                        else
                        {
                            y += Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(start - 1), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(previousEnd), PdfGraphicsUnit.Point);
                            drawheight = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(end), PdfGraphicsUnit.Point) - Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal((start - 1)), PdfGraphicsUnit.Point);
                        }
                        graphics.DrawLine(pen, 0 + x, 0 + y, 0 + x, 0 + y + drawheight);
                    }
                }
                else
                {
                    // An unmerged column gets one line over the full stretched height.
                    graphics.DrawLine(pen, 0 + x, 0 + startY, 0 + x, 0 + storeY);
                }
            }
            // The outer right line is drawn again at width 1 over the thin line just drawn there,
            // except when the block ends on the last print title column.
            pen.Width = 1f;
            if (lastColumn != _pageSetupOption.PrintTitleLastColumn)
            {
                graphics.DrawLine(pen, 0 + x, 0 + startY, 0 + x, 0 + storeY);
            }
        }

        /// <summary>
        /// Runs method once for each merged region collected in _lstRegions, with the block bounds
        /// and offsets, then releases the list. A later call does nothing until _lstRegions is
        /// filled again.
        /// </summary>
        private void IterateMerges(WorksheetImpl sheet, int firstRow, int firstColumn, int lastRow, int lastColumn, PdfGraphics graphics, MergeMethod method, float originalWidth, float startX, float startY)
        {
            if (this.ExcelToPdfSettings.AutoTag)
            {
                // Each call starts a new table row element under the "Table" element and makes it
                // the current "TR". DrawMerge attaches its cells to this row.
                PdfStructureElement tr = new PdfStructureElement(PdfTagType.TableRow);
                tr.Parent = _parentElement["Table"];
                PdfStructureElement existing = null;
                if (_parentElement.TryGetValue("TR", out existing))
                {
                    _parentElement.Remove("TR");
                }
                _parentElement.Add("TR", tr);
            }
            if (_lstRegions != null && _lstRegions.Count > 0)
            {
                // The count is read once, before the loop starts.
                for (int m = 0, count = _lstRegions.Count; m < count; m++)
                {
                    method(sheet, _lstRegions[m], firstRow,
                        firstColumn, lastRow, lastColumn, graphics,
                        originalWidth, startX, startY);
                }
                // The regions are consumed here, so the same merges are not drawn twice.
                _lstRegions.Clear();
                _lstRegions = null;
            }
        }
        
        /// <summary>
        /// Draws the merge.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="mergedRegion">The merged region.</param>
        /// <param name="firstRow">The first row.</param>
        /// <param name="firstColumn">The first column.</param>
        /// <param name="lastRow">The last row.</param>
        /// <param name="lastColumn">The last column.</param>
        /// <param name="graphics">The graphics.</param>
        private void DrawMerge(WorksheetImpl sheet, MergeCellsRecord.MergedRegion mergedRegion, int firstRow,
                               int firstColumn, int lastRow, int lastColumn,
                               PdfGraphics graphics, float originalWidth, float startX, float startY)
        {
            // Gets the merged region's format and its rectangle on this page, then draws the first
            // cell's content across the whole region.
            ExtendedFormatImpl format = sheet.MergeCells.GetFormat(mergedRegion);

            RectangleF firstCellRectangle = GetMergedRectangle(sheet, mergedRegion, firstRow, firstColumn, lastRow, lastColumn, startX,
                            startY);

            // In right-to-left output the rectangle is mirrored about originalWidth. Example:
            // originalWidth 500, X 100 and Width 50 give X 350.
            if (ExcelToPdfSettings.EnableRTL)
            {
                firstCellRectangle.X = originalWidth - firstCellRectangle.X;
                firstCellRectangle.X = firstCellRectangle.X - firstCellRectangle.Width;
            }
            // Region coordinates are zero-based and the sheet indexer is one-based, hence the +1
            // on both.
            IRange firstCell = sheet[mergedRegion.RowFrom + 1, mergedRegion.ColumnFrom + 1];
            // Width in points from the region's first column to the block's last column; this is
            // the room the region has on this page.
            float widthToLastColumn = ColumnWidthGetter.GetTotal(mergedRegion.ColumnFrom + 1, lastColumn);
            widthToLastColumn = Pdf_UnitConverter.ConvertFromPixels(widthToLastColumn, PdfGraphicsUnit.Point);
            float actualWidth = 0;
            // For auto fit page 1,the width is incremented when it is greater than the sheet width
            if (lastColumn == sheet.LastColumn)
            {
                if (firstCellRectangle.Right > _sheetWidth)
                {
                    actualWidth = firstCellRectangle.Width;
                    firstCellRectangle.Width = widthToLastColumn;
                }
            }
            else if (firstCellRectangle.Width > widthToLastColumn) // when the combined width is greater than overall column width,the width is incremented.
            {
                // In other blocks the rectangle keeps its full width, and actualWidth records that
                // the region is wider than the room to the block's end.
                actualWidth = firstCellRectangle.Width;
            }
            // isPreviousPage tells DrawCell where the region ends: 0 above the block's last row, 1
            // on it, 2 below it.
            int isPreviousPage = 0;
            if (this.ExcelToPdfSettings.AutoTag)
            {
                PdfStructureElement td = new PdfStructureElement(PdfTagType.TableDataCell);
                td.Parent = _parentElement["TR"];
                PdfStructureElement existing = null;
                if (_parentElement.TryGetValue("TD", out existing))
                {
                    _parentElement.Remove("TD");
                }
                _parentElement.Add("TD", td);
            }
            // Regions with no visible height or width on this page are skipped. The TD element
            // above is still created for them.
            if (firstCellRectangle.Height > 0 && firstCellRectangle.Width > 0)
            {
                if (firstCell.MergeArea.LastRow == lastRow)
                {
                    isPreviousPage = 1;
                }
                //The combined row extent reaches upto outside the printarea, so extent of the merge cell characters to be printed.
                else if (firstCell.MergeArea.LastRow > lastRow)
                {
                    isPreviousPage = 2;
                }
                // The same rectangle serves as both the cell and the clip rectangle; the text goes
                // through the print-errors setting first.
                DrawCell(format, firstCell, firstCellRectangle, firstCellRectangle, graphics,
                         actualWidth, GetPrintText(firstCell), firstCell.HasStyle, isPreviousPage);
            }

        }
        /// <summary>
        /// Returns the cell's display text. When the page setup asks for errors to be printed as
        /// blank, "--" or "#N/A", an error cell, or a formula whose result is an error, gets that
        /// text instead.
        /// </summary>
        private string GetPrintText(IRange cell)
        {
            string cellValue = cell.DisplayText;
            WorksheetImpl sheet = cell.Worksheet as WorksheetImpl;
            if (sheet != null && sheet.PageSetup.PrintErrors != ExcelPrintErrors.PrintErrorsDisplayed)
            {
                WorksheetImpl.TRangeValueType cellType = sheet.GetCellType(cell.Row, cell.Column, true);
                // Only these two exact cell types count as errors; any other type keeps its
                // display text.
                if (cellType == (WorksheetImpl.TRangeValueType.Error | WorksheetImpl.TRangeValueType.Formula) || cellType == WorksheetImpl.TRangeValueType.Error)
                {
                    // A PrintErrors value not listed here leaves the display text unchanged.
                    switch (sheet.PageSetup.PrintErrors)
                    {
                        case ExcelPrintErrors.PrintErrorsBlank:
                            cellValue = "";
                            break;

                        case ExcelPrintErrors.PrintErrorsDash:
                            cellValue = "--";
                            break;

                        case ExcelPrintErrors.PrintErrorsNA:
                            cellValue = "#N/A";
                            break;
                    }
                }
            }
            return cellValue;
        }

        /// <summary>
        /// Fills the background of a merged cell. The cell style's format is used unless the cell
        /// has an entry in _sortedListCf, in which case that conditional format replaces it.
        /// </summary>
        private void ApplyMergeCellCondiFormat(IRange cell, RectangleF rectangle, PdfGraphics graphics)
        {
            CellStyle cellStyle = cell.CellStyle as CellStyle;
            ExtendedFormatImpl format = null;
            if (cellStyle != null)
            {
                format = cellStyle.Wrapped;
            }
            // Builds the cell key by shifting the row left by ColumnBitsInCellIndex bits and
            // adding the column.
            long cellIndex = ((long)cell.Row << ExcelToPdfConverter.ColumnBitsInCellIndex) + cell.Column;
            if (_sortedListCf.ContainsKey(cellIndex))
            {
                _sortedListCf.TryGetValue(cellIndex, out format);
            }
            // format can still be null here if the cell style is not a CellStyle and no
            // conditional format exists.
            DrawBackground(format, rectangle, graphics, cell);

        }

        /// <summary>
        /// Walks every cell in the block and passes each unmerged cell with a fill, a conditional
        /// format, or any pivot table on the sheet to method with its fill rectangle. A data bar
        /// cell gets a second call with the bar's rectangle.
        /// </summary>
        private void DrawBackGround(WorksheetImpl sheet, int firstRow, int firstColumn,
                                    int lastRow, int lastColumn, PdfGraphics graphics, CellMethod method, float originalWidth, float startX, float startY)
        {
            bool hasConditionalFormat = false;
            if (sheet.ConditionalFormats.Count > 0)
            {
                hasConditionalFormat = true;
            }
            // One range object is moved from cell to cell with ResetRowColumn instead of creating
            // one per cell.
            MigrantRangeImpl cell = new MigrantRangeImpl(sheet.Application, sheet);
            float x = 0;
            float y = 0;
            x += startX;
            y += startY;
            bool spanOpened = false;
            for (int r = firstRow; r <= lastRow; r++)
            {
                // y is recomputed from firstRow on every row instead of being accumulated.
                y = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(firstRow, r - 1), PdfGraphicsUnit.Point) + startY;
                float rowHeight = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetSize(r), PdfGraphicsUnit.Point);
                // Rows with zero height are hidden, so their columns are skipped completely.
                for (int c = firstColumn; (rowHeight > 0) && (c <= lastColumn); c++)
                {
                    cell.ResetRowColumn(r, c);
                    CellStyle cellstyle = cell.CellStyle as CellStyle;

                    // Any pivot table on the sheet sends every cell through method, even cells
                    // with no fill or conditional format.
                    if (((cellstyle != null && cellstyle.Wrapped.FillPattern != ExcelPattern.None) || (hasConditionalFormat && _sortedListCf.ContainsKey(RangeImpl.GetCellIndex(c, r))) || sheet.PivotTables.Count > 0))
                    {
                        // Merged cells are skipped here; their backgrounds are drawn through the
                        // merge path.
                        if (!IsMerged(cell))
                        {
                            // Only one Span is opened per call, under the "Sec" element, when the
                            // first cell qualifies; ReSetTag at the end closes it.
                            if (ExcelToPdfSettings.AutoTag && !spanOpened)
                            {
                                PdfStructureElement span = new PdfStructureElement(PdfTagType.Span);
                                span.Parent = _parentElement["Sec"];
                                PdfStructureElement existing = null;
                                if (_parentElement.TryGetValue("Span", out existing))
                                {
                                    _parentElement.Remove("Span");
                                }
                                _parentElement.Add("Span", span);
                                this.SetTag(span, graphics);
                            }
                            // x is measured from firstColumn, so the block starts at startX.
                            x = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(firstColumn, c - 1), PdfGraphicsUnit.Point) + startX;
                            float width = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetSize(c), PdfGraphicsUnit.Point);

                            // Mirrors the cell about originalWidth for right-to-left output, in
                            // the same way as DrawMerge.
                            if (ExcelToPdfSettings.EnableRTL)
                            {
                                x = originalWidth - x;
                                x = x - width;

                            }

                            spanOpened = true;
                            float left = x;
                            float fillWidth = width;
                            float top = y;
                            float height = rowHeight;
                            long cellIndex = RangeImpl.GetCellIndex(c, r);
                            // When gridlines are printed, the fill is inset half a point at the
                            // block's outer edges so it does not cover the outer lines. Example: a
                            // 50pt cell in the first column becomes 49.5pt wide and moves right by
                            // 0.5.
                            if ((this._excelToPdfSettings.DisplayGridLines == GridLinesDisplayStyle.PageSetupSettings && sheet.PageSetup.PrintGridlines) || this._excelToPdfSettings.DisplayGridLines == GridLinesDisplayStyle.Visible)
                            {
                                float addiwidth = 0.5f;
                                // Because of the else-if, a block one column wide is inset only on
                                // its left side; a block one row high is inset only at the top.
                                if (c == firstColumn)
                                {
                                    left += addiwidth;
                                    fillWidth -= addiwidth;
                                }
                                else if (c == lastColumn)
                                {
                                    fillWidth -= addiwidth;
                                }
                                if (r == firstRow)
                                {
                                    top += addiwidth;
                                    height -= addiwidth;
                                }
                                else if (r == lastRow)
                                {
                                    height -= addiwidth;
                                }
                            }
                            RectangleF rectFillCell = new RectangleF(left, top, fillWidth, height);
                            method(cell, rectFillCell, graphics);
                            // Cells with a data bar conditional format get a second pass that
                            // draws the bar over the background.
                            if (_sortedListCf.ContainsKey(cellIndex))
                            {
                                ExtendedFormatStandAlone format = _sortedListCf[cellIndex] as ExtendedFormatStandAlone;
                                if (format != null)
                                {
                                    if (format.HasDataBar)
                                    {

                                        // The bar length uses the absolute percent, so negative
                                        // values produce a bar of the same size.
                                        float datapercent = Math.Abs(format.DataBarPercent);
                                        RectangleF dataBarRect = new RectangleF(x, y, width, rowHeight);
                                        // DrawDataBar returns the bar's own rectangle, built from
                                        // the unmirrored cell bounds, and that replaces the
                                        // rectangle set just above.
                                        dataBarRect = DrawDataBar(format, datapercent, x, width, y, rowHeight, x, y, width, rowHeight, sheet, graphics, cell);
                                        left = dataBarRect.Left;
                                        fillWidth = dataBarRect.Width;
                                        top = dataBarRect.Top;
                                        height = dataBarRect.Height;
                                        // The bar gets the same half-point insets at the block
                                        // edges as the background fill.
                                        if ((this._excelToPdfSettings.DisplayGridLines == GridLinesDisplayStyle.PageSetupSettings && sheet.PageSetup.PrintGridlines) || this._excelToPdfSettings.DisplayGridLines == GridLinesDisplayStyle.Visible)
                                        {
                                            float addiwidth = 0.5f;
                                            if (c == firstColumn)
                                            {
                                                left += addiwidth;
                                                fillWidth -= addiwidth;
                                            }
                                            else if (c == lastColumn)
                                            {
                                                fillWidth -= addiwidth;
                                            }
                                            if (r == firstRow)
                                            {
                                                top += addiwidth;
                                                height -= addiwidth;
                                            }
                                            else if (r == lastRow)
                                            {
                                                height -= addiwidth;
                                            }
                                        }
                                        // _isDataBar is set only for this call, so method can tell
                                        // that it is drawing a bar and not a normal fill.
                                        _isDataBar = true;
                                        rectFillCell = new RectangleF(left, top, fillWidth, height);
                                        method(cell, rectFillCell, graphics);
                                        _isDataBar = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The Span tag is closed only when tagging is on and the graphics belong to a page.
            if (ExcelToPdfSettings.AutoTag&&graphics.Page!=null)
            {
                graphics.ReSetTag();
            }
            if (cell != null)
                cell = null;


        }
        #endregion
    }
}
