/*
 * Renders a worksheet cell range onto PDF graphics row by row and, when auto-tagging is on, builds
 * the PDF structure tree for each drawn cell. DrawCells works out each cell's rectangle from the
 * summed row heights and column widths, skips empty unstyled cells and passes the rest to
 * DrawCell. DrawCell tags the cell according to whether it lies in a list object, a pivot table or
 * neither, then hands the drawing to a DrawCell overload. The shared _parentElement dictionary
 * holds the current structure element for each tag name ("Sec", "Table", "TR", "TD", ...), and
 * every method replaces its entries so later elements attach to the right parent.
 * _parentTableElement keeps one Table element per list or pivot table name, so cells of the same
 * table found in separate calls share that element.
 */
using System;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Syncfusion.XlsIO.Implementation.PivotTables;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        /// <summary>
        /// Draws the cells.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="firstRow">The first row.</param>
        /// <param name="firstColumn">The first column.</param>
        /// <param name="lastRow">The last row.</param>
        /// <param name="lastColumn">The last column.</param>
        /// <param name="graphics">The graphics.</param>
        /// <param name="startX">The start x.</param>
        /// <param name="startY">The start y.</param>
        /// <param name="rangeWidth"></param>
        private void DrawCells (WorksheetImpl sheet, int firstRow, int firstColumn, int lastRow, int lastColumn, PdfGraphics graphics, float originalWidth, float startX, float startY, float rangeWidth)
        {
            // When tagging, TableWithConditionalFormat runs once per call, before any row is
            // processed.
            if (ExcelToPdfSettings.AutoTag)
                TableWithConditionalFormat(sheet);

            // Three reusable range objects are moved with ResetRowColumn instead of being created
            // per cell: migrantRange scans fonts, cell is drawn, and mergedMigrantRange is handed
            // to GetAdjacentCells.
            MigrantRangeImpl migrantRange = new MigrantRangeImpl(sheet.Application, sheet);
            MigrantRangeImpl mergedMigrantRange = new MigrantRangeImpl(sheet.Application, sheet);
            MigrantRangeImpl cell = new MigrantRangeImpl(sheet.Application, sheet);

            float currX = 0;
            float currY = 0;
            currX += startX;
            currY += startY;
            // Stays true until the first row with a positive height has been drawn.
            _isFirstRowOfPage = true;
            bool currentRowBlank = false;
            bool nextRowBlank = false;

            // Both bounds are inclusive.
            for (int row = firstRow; row <= lastRow; row++)
            {
                // Each row gets a new TR under the current "Table" entry, and it replaces the
                // previous "TR" entry so that this row's TD elements attach to it.
                if (ExcelToPdfSettings.AutoTag)
                {
                    PdfStructureElement TR = new PdfStructureElement(PdfTagType.TR);
                    TR.Parent = _parentElement["Table"];
                    PdfStructureElement RemoveElementTR = null;
                    if (_parentElement.TryGetValue("TR", out RemoveElementTR))
                        _parentElement.Remove("TR");
                    _parentElement.Add("TR", TR);
                }
                // The two flags still hold the previous row's values here: currentRowBlank says
                // whether the row above was blank and nextRowBlank whether this row is blank. A
                // blank row followed by a non-blank row therefore starts a new table tag.
                if(ExcelToPdfSettings.AutoTag && currentRowBlank && !nextRowBlank)
                    CreateNewTableTag();

                // Per-row state is reset so that values from the previous row are not carried
                // over.
                _adjacentRectWidth = 0;
                _borderRange = null;
                // The Y position is recomputed from the total pixel height of the rows from
                // firstRow up to the row above, converted to points and offset by startY, so
                // hidden or zero-height rows add no space.
                currY = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetTotal(firstRow, row - 1), PdfGraphicsUnit.Point) + startY; //Calculation of the heights of all rows till previous row to decide the margin.
                float currRowHeight = Pdf_UnitConverter.ConvertFromPixels(RowHeightGetter.GetSize(row), PdfGraphicsUnit.Point);
                // Starting at 1 means only a non-blank, unmerged cell whose font is larger than 1
                // point becomes the row's maximum-font cell.
                _maxRowFontSize = 1;

                // Calculate the maxFont size for row and updated to draw the column border size.
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    migrantRange.ResetRowColumn(row, column);
                    if(ExcelToPdfSettings.AutoTag)
                    {
                        // Both values depend only on the row but are recomputed on every column
                        // pass. The check also reads row + 1 when the current row is lastRow.
                        currentRowBlank = sheet.Range[row, firstColumn, row, lastColumn].IsBlank;
                        nextRowBlank = sheet.Range[row + 1, firstColumn, row + 1, lastColumn].IsBlank;
                    }
                    // Because the comparison is strict, the leftmost cell wins a tie. The winning
                    // cell's string format and PDF font are kept in _maxRowPdfTextformat and
                    // _maxPdfFont for use when drawing the row.
                    if (!migrantRange.IsBlank && migrantRange.CellStyle.Font.Size > _maxRowFontSize && !IsMerged(migrantRange))
                    {
                        _maxRowFontSize = migrantRange.CellStyle.Font.Size;
                        int index = migrantRange.ExtendedFormatIndex;
                        ExtendedFormatImpl extFormat = migrantRange.Workbook.InnerExtFormats[index];
                        _maxRowPdfTextformat = new PdfStringFormat();
                        _maxRowPdfTextformat.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;
                        _maxRowPdfTextformat.WordWrap = extFormat.WrapText ? PdfWordWrapType.Word : PdfWordWrapType.None;
                        _maxRowPdfTextformat.Alignment = GetHorizontalAlignmentFromExtendedFormat(extFormat, migrantRange);
                        _maxRowPdfTextformat.LineAlignment = GetVerticalAlignmentFromExtendedFormat(extFormat);
                        // Each indent level adds 5 to the first-line indent; for example, level 2
                        // gives 10.
                        _maxRowPdfTextformat.FirstLineIndent = extFormat.IndentLevel * 5;
                        IFont xlfont = extFormat.Font;
                        // In black-and-white printing the format's font is forced to black before
                        // the PDF font is generated.
                        if (this._workSheet.PageSetup.BlackAndWhite)
                            xlfont.Color = ExcelKnownColors.Black;
                        Syncfusion.Drawing.Font nativeFont = ((FontImpl)xlfont).GenerateNativeFont();
                        // When no native font can be generated, a font stream is looked up by
                        // name, size and style. If none is found, _maxPdfFont keeps the value from
                        // the earlier cell.
                        if (nativeFont == null)
                        {
                            Stream fontStream = null;
                            WorkbookImpl workBookImpl = this._workBook as WorkbookImpl;
                            Syncfusion.Drawing.FontStyle fontStyle = Syncfusion.Drawing.FontStyle.Regular;
                            if (workBookImpl != null)
                                fontStyle = workBookImpl.GetFontStyle(xlfont);
                            ApplicationImpl appImpl = this._workSheet.Application as ApplicationImpl;
                            if (appImpl != null)
                                appImpl.TryGetFontStream(xlfont.FontName, (float)xlfont.Size, fontStyle, out fontStream);
                            if (fontStream != null)
                                _maxPdfFont = this.GetPdfFont(nativeFont, _excelToPdfSettings.EmbedFonts, fontStream);
                        }
                        else
                            _maxPdfFont = this.GetPdfFont(nativeFont, _excelToPdfSettings.EmbedFonts, null);

                        if (extFormat != null)
                        {
                            extFormat = null;
                        }
                        if (nativeFont != null)
                        {
                            nativeFont = null;
                        }
                        if (xlfont != null)
                            xlfont = null;
                    }
                }

                // Stays true until the first cell of this row is drawn, then becomes false.
                isFirstColumnOfPage = true;
                // Rows with zero height are skipped entirely, and _isFirstRowOfPage keeps its
                // value for them.
                if (currRowHeight > 0)
                {
                    for (int column = firstColumn; column <= lastColumn; column++)
                    {
                        cell.ResetRowColumn(row, column);
                        // This filters two kinds of cell: a cell with no record, when there are no
                        // split texts and no pivot tables, and any cell with a visible comment.
                        // Such a cell is still drawn if it has a style with borders, passes
                        // CheckCellStyles, or has a visible comment, so a visible comment always
                        // keeps the cell.
                        if ((!sheet.CellRecords.Contains(row, column) && _splitTextCollection.Count == 0 && sheet.PivotTables.Count == 0) || (cell.Comment != null && cell.Comment.IsVisible))
                        {
                            IBorders border = null;
                            // Borders come from the _extBorders cache when it holds this format
                            // index, and from the workbook's extended format otherwise.
                            if (!_extBorders.TryGetValue(cell.ExtendedFormatIndex, out border))
                                border = cell.Workbook.InnerExtFormats[cell.ExtendedFormatIndex].Borders;
                            if (!((cell.HasStyle && CheckCellBorderStyle(border)) || CheckCellStyles(cell) || (cell.Comment != null && cell.Comment.IsVisible)))
                                continue;
                        }

                        // X is the summed width of the columns before this one, converted to
                        // points and offset by startX.
                        currX = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetTotal(firstColumn, column - 1), PdfGraphicsUnit.Point) + startX;
                        // In right-to-left mode X is mirrored to the cell's right edge, and the
                        // width is subtracted later to reach the left edge. For example, with
                        // originalWidth 500, offset 100 and width 50, the right edge is 400 and
                        // the left edge is 350.
                        if (_excelToPdfSettings.EnableRTL)
                            currX = originalWidth - currX;
                        // In black-and-white printing the cell's own font colour is also set to
                        // black.
                        if (this._workSheet.PageSetup.BlackAndWhite)
                            cell.CellStyle.Font.Color = ExcelKnownColors.Black;
                        // Merged cells are not drawn in this loop.
                        if (!IsMerged(cell))
                        {
                            isCurrentCellMerged = false;
                            float currWidth = Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetSize(column), PdfGraphicsUnit.Point);
                            // For a single-column range on A4 portrait paper without scaling, the
                            // cell is clamped to _sheetWidth so it cannot exceed the sheet width.
                            if (firstColumn == lastColumn && SheetPageSetup.PaperSize == ExcelPaperSize.PaperA4 && _excelToPdfSettings.LayoutOptions == LayoutOptions.NoScaling
                                && SheetPageSetup.Orientation == ExcelPageOrientation.Portrait)
                            {
                                if (currWidth > _sheetWidth)
                                    currWidth = _sheetWidth;
                            }

                            if (_excelToPdfSettings.EnableRTL)
                                currX = currX - currWidth;
                            // Columns with zero width, such as hidden ones, are skipped.
                            if (currWidth > 0)
                            {
                                RectangleF currRect = new RectangleF(currX, currY, currWidth, currRowHeight);
                                bool removeFill = false;
                                // GetAdjacentCells returns the rectangle that the cell's drawing
                                // may span next to its neighbours. With print title columns, its X
                                // is pinned to the cell's own X.
                                RectangleF adjacentRect = GetAdjacentCells(cell, currRect, firstColumn, mergedMigrantRange, originalWidth, ref removeFill);
                                if (_hasPrintTitleColumn)
                                    adjacentRect.X = currX;
                                // mergedWidth is always 0 on this path. lastCell is 1 only for
                                // cells in the last row of the range, and the value is passed on
                                // to DrawCell.
                                float mergedWidth = 0;
                                int lastCell = 0;
                                if (cell.Row == lastRow)
                                    lastCell = 1;
                                DrawCell(cell, currRect, adjacentRect, graphics, mergedWidth, lastCell);
                                isFirstColumnOfPage = false;
                            }
                            isCurrentCellMerged = true;
                        }
                    }

                    // Cleared only after a row with positive height has been processed.
                    _isFirstRowOfPage = false;
                }
            }
            if (migrantRange != null)
            {
                migrantRange = null;
            }
            if (mergedMigrantRange != null)
            {
                mergedMigrantRange = null;
            }
            if (cell != null)
            {
                cell = null;
            }
            if (sheet != null)
            {
                sheet = null;
            }
            // _tableBorderList is emptied at the end of each range.
            if (_tableBorderList.Count > 0)
                _tableBorderList.Clear();

            // Graphics are flushed here only when tagging is off; in tagged mode they are left
            // unflushed.
            if (!ExcelToPdfSettings.AutoTag)
            {
                if (graphics != null)
                {
                    graphics.Flush();
                    graphics = null;
                }
            }
        }

        /// <summary>
        /// Draws the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="cellRect">The cell rect.</param>
        /// <param name="adjacentRect">The adjacent rect.</param>
        /// <param name="graphics">The graphics.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        private void DrawCell (MigrantRangeImpl cell, RectangleF cellRect, RectangleF adjacentRect, PdfGraphics graphics, float mergedWidth, int lastCell)
        {
            // Both cell and graphics are required, and a null for either throws
            // ArgumentNullException.
            if (cell == null)
            {
                throw new ArgumentNullException("cell");
            }

            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // The current Table and TR entries are saved because TableTag and PivotTableTag
            // overwrite them; they are put back at the end of this method.
            PdfStructureElement Table = null, TR = null;
            bool isListTable = false;
            bool isPivotTable = false;
            // to tag only table range in table area 
            if (ExcelToPdfSettings.AutoTag)
            {
                Table = _parentElement["Table"];
                TR = _parentElement["TR"];
                IListObject listObject = null;
                IPivotTable pivotTable = null;
                // List objects are checked before pivot tables, and the first table whose location
                // contains the cell is used.
                foreach (IListObject list in _workSheet.ListObjects)
                {
                    if (CheckRange(list.Location, cell))
                    {
                        listObject = list;
                        isListTable = true;
                        break;
                    }
                }
                if (!isListTable)
                {
                    foreach (IPivotTable pTable in _workSheet.PivotTables as PivotTableCollection)
                    {
                        if (CheckRange(pTable.Location, cell))
                        {
                            pivotTable = pTable;
                            isPivotTable = true;
                            break;
                        }
                    }
                }

                if (isListTable)
                    TableTag(listObject, cell, graphics);
                else if (isPivotTable)
                    PivotTableTag(pivotTable, cell, graphics);
                else
                {
                    // A cell outside any list or pivot table gets a TD under the sheet-level TR
                    // for the current row.
                    PdfStructureElement TD = new PdfStructureElement(PdfTagType.TD);
                    TD.Parent = _parentElement["TR"];
                    if (_parentElement.ContainsKey("TD"))
                        _parentElement.Remove("TD");
                    _parentElement.Add("TD", TD);
                }
            }
            
            string printText = GetPrintText(cell);
            int index = cell.ExtendedFormatIndex;
            ExtendedFormatImpl extFormat = cell.Workbook.InnerExtFormats[index];
            bool isStyleApplied = cell.HasStyle;
            // The overload is called when split texts exist, the sheet has pivot tables, the cell
            // has a style, the print text is non-empty or CheckCellStyles passes. Otherwise the
            // only action is to record the rectangle of a visible comment, keyed by cell index.
            if ((SplitTexts.Count > 0 || cell.Worksheet.PivotTables.Count > 0) || isStyleApplied || (!string.IsNullOrEmpty(printText)) || CheckCellStyles(cell))
                DrawCell(extFormat, cell, cellRect, adjacentRect, graphics, mergedWidth, printText, isStyleApplied, lastCell);
            else
            {
                if (cell.Comment != null && cell.Comment.IsVisible)
                {
                    _commentCellPosition.Add(RangeImpl.GetCellIndex(cell.Column, cell.Row), cellRect);
                }
            }
            if (extFormat != null)
            {
                extFormat = null;
            }
            if (cell != null)
            {
                cell = null;
            }
            if (!ExcelToPdfSettings.AutoTag)
            {
                if (graphics != null)
                {
                    graphics.Flush();
                    graphics = null;
                }
            }
            // Restoring the saved Table and TR lets the next cell outside a table attach to the
            // sheet-level row instead of the list or pivot table's row.
            if (ExcelToPdfSettings.AutoTag && (isListTable | isPivotTable))
            {
                if (_parentElement.ContainsKey("Table"))
                    _parentElement.Remove("Table");
                _parentElement.Add("Table", Table);
                if (_parentElement.ContainsKey("TR"))
                    _parentElement.Remove("TR");
                _parentElement.Add("TR", TR);
            }
        }

        /// <summary>
        /// Tags a list-object cell as TH in the header row or TD in the body, creating THead, TBody
        /// and TR elements as needed. It clears the current Table and TR entries first and then
        /// reuses the Table element stored under the list's name, or creates one under "Sec" the
        /// first time that name is seen.
        /// </summary>
        private void TableTag(IListObject table, MigrantRangeImpl cell, PdfGraphics graphics)
        {
            if (_parentElement.ContainsKey("Table"))
                _parentElement.Remove("Table");

            if (_parentElement.ContainsKey("TR"))
                _parentElement.Remove("TR");

            PdfStructureElement Table = new PdfStructureElement(PdfTagType.Table);
            PdfStructureElement existingTable = null;
            if (!_parentTableElement.TryGetValue(table.Name, out existingTable))
            {
                _parentTableElement.Add(table.Name, Table);
                Table.Parent = _parentElement["Sec"];
                _parentElement.Add("Table", Table);
            }
            else
            {
                Table = existingTable;
                _parentElement.Add("Table", Table);
            }

            // This snapshot of the table's children is taken before any new children are added,
            // and it is later used to find the old TR to remove.
            PdfStructureElement[] table_child = Table.ChildElements;

            // Header cells are those in the table's first row, and only when the list shows a
            // header row.
            if (table.ShowHeaderRow && cell.Row == table.Location.Row)
            {//if header row
                // A new THead is created when none exists yet or when the current one belongs to a
                // different table.
                if (!_parentElement.Keys.Contains("THead") || _parentElement["THead"].Parent != _parentTableElement[table.Name])
                {
                    PdfStructureElement THead = new PdfStructureElement(PdfTagType.THead);
                    THead.Parent = Table;
                    if (_parentElement.Keys.Contains("THead"))
                        _parentElement.Remove("THead");
                    _parentElement.Add("THead", THead);
                    Table.m_child.Add(THead);
                }
                // A header TR is created only when the table has no TR child and the cell is in
                // the table's first column. Its parent is the table's first child element.
                if (Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList().Count == 0 && cell.FirstColumn == table.Location.Column)
                {
                    PdfStructureElement TR = new PdfStructureElement(PdfTagType.TR);
                    TR.Parent = Table.ChildElements[0];
                    if (_parentElement.Keys.Contains("TR"))
                        _parentElement.Remove("TR");
                    _parentElement.Add("TR", TR);
                    Table.m_child.Add(TR);
                }
                PdfStructureElement TH = new PdfStructureElement(PdfTagType.TH);
                // The TH attaches to the table's first TR child.
                TH.Parent = Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList()[0];
                if (_parentElement.Keys.Contains("TH"))
                    _parentElement.Remove("TH");
                _parentElement.Add("TH", TH);
            }
            else
            {//if row isn't header
                // A new TBody is created when none exists yet or when the current one belongs to a
                // different table.
                if (!_parentElement.Keys.Contains("TBody") || _parentElement["TBody"].Parent != _parentTableElement[table.Name])
                {
                    PdfStructureElement TBody = new PdfStructureElement(PdfTagType.TBody);
                    TBody.Parent = Table;
                    if (_parentElement.Keys.Contains("TBody"))
                        _parentElement.Remove("TBody");
                    _parentElement.Add("TBody", TBody);
                    Table.m_child.Add(TBody);
                }
                // A new TR starts when the table has no TR child or the cell is in the table's
                // first column. The previous TR is removed from the table's child list, so at most
                // one TR, the current row, stays there.
                if (Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList().Count == 0 || cell.FirstColumn == table.Location.Column)
                {
                    PdfStructureElement TR = new PdfStructureElement(PdfTagType.TR);
                    if (Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList().Count != 0)
                        Table.m_child.Remove(table_child.Where(x => (x.TagType == PdfTagType.TR)).ToList()[0]);
                    // The new row's parent is the table's first TBody child.
                    TR.Parent = Table.ChildElements.Where(x => (x.TagType == PdfTagType.TBody)).ToList()[0];
                    if (_parentElement.Keys.Contains("TR"))
                        _parentElement.Remove("TR");
                    _parentElement.Add("TR", TR);
                    Table.m_child.Add(TR);
                }
                // The TD attaches to the TR currently in the table's child list.
                PdfStructureElement TD = new PdfStructureElement(PdfTagType.TD);
                TD.Parent = Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList()[0];
                if (_parentElement.Keys.Contains("TD"))
                    _parentElement.Remove("TD");
                _parentElement.Add("TD", TD);
            }
        }

        /// <summary>
        /// Tags a pivot-table cell in the same way as TableTag, but without a header or body split:
        /// each row's TR is parented directly to the pivot's Table element, and every cell becomes
        /// a TD.
        /// </summary>
        private void PivotTableTag(IPivotTable table, MigrantRangeImpl cell, PdfGraphics graphics)
        {
            if (_parentElement.ContainsKey("Table"))
                _parentElement.Remove("Table");

            if (_parentElement.ContainsKey("TR"))
                _parentElement.Remove("TR");

            PdfStructureElement Table = new PdfStructureElement(PdfTagType.Table);
            PdfStructureElement existingTable = null;
            if (!_parentTableElement.TryGetValue(table.Name, out existingTable))
            {
                _parentTableElement.Add(table.Name, Table);
                Table.Parent = _parentElement["Sec"];
                _parentElement.Add("Table", Table);
            }
            else
            {
                Table = existingTable;
                _parentElement.Add("Table", Table);
            }

            PdfStructureElement[] table_child = Table.ChildElements;

            // A new TR starts when the table has no TR child or the cell is in the pivot's first
            // column, and the previous TR is dropped from the child list.
            if (Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList().Count == 0 || cell.FirstColumn == table.Location.Column)
            {
                PdfStructureElement TR = new PdfStructureElement(PdfTagType.TR);
                if (Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList().Count != 0)
                    Table.m_child.Remove(table_child.Where(x => (x.TagType == PdfTagType.TR)).ToList()[0]);
                TR.Parent = _parentTableElement[table.Name];
                if (_parentElement.Keys.Contains("TR"))
                    _parentElement.Remove("TR");
                _parentElement.Add("TR", TR);
                Table.m_child.Add(TR);
            }
            PdfStructureElement TD = new PdfStructureElement(PdfTagType.TD);
            TD.Parent = Table.ChildElements.Where(x => (x.TagType == PdfTagType.TR)).ToList()[0];
            if (_parentElement.Keys.Contains("TD"))
                _parentElement.Remove("TD");
            _parentElement.Add("TD", TD);
        }
    }
}
