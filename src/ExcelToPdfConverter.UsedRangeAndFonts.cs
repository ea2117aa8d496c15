/*
 * Works out how much of a worksheet actually needs printing and picks fonts that can render
 * header, footer and cell text in the PDF. GetActualUsedRange shrinks the sheet's used range to
 * its last rows and columns that hold content, merged areas or styled cells. UpdateUsedRange then
 * widens that result so tables, pictures, shapes and charts fall inside it. AddPDFHeaderFooter
 * builds a header or footer band and consumes the front entry of the shared _headerFooter list on
 * each call. AddHeaderFooterSection draws each section as a composite text field with page-number
 * and page-count fields. SwitchFonts, GetFallbackFont and CanDrawString choose a font whose glyphs
 * cover the text.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Implementation.PivotTables;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.XlsIO.Parser.Biff_Records;
using IOPath = System.IO.Path;
using PdfBookmark = Syncfusion.Pdf.Interactive.PdfBookmark;
using PdfBookmarkCollection = Syncfusion.Pdf.Interactive.PdfBookmarkCollection;
using PdfColor = Syncfusion.Pdf.Graphics.PdfColor;
using PdfImage = Syncfusion.Pdf.Graphics.PdfImage;
using PdfPage = Syncfusion.Pdf.PdfPage;
using PdfStringFormat = Syncfusion.Pdf.Graphics.PdfStringFormat;
using PdfUnitConvertor = Syncfusion.Pdf.Graphics.PdfUnitConvertor;
using PdfPen = Syncfusion.Pdf.Graphics.PdfPen;
using PdfBrush = Syncfusion.Pdf.Graphics.PdfBrush;
using PdfSolidBrush = Syncfusion.Pdf.Graphics.PdfSolidBrush;
using PdfLineCap = Syncfusion.Pdf.Graphics.PdfLineCap;
using PdfFont = Syncfusion.Pdf.Graphics.PdfFont;
using PdfGradientBrush = Syncfusion.Pdf.Graphics.PdfGradientBrush;
using PdfHorizontalAlignment = Syncfusion.Pdf.Graphics.PdfHorizontalAlignment;
using Color = Syncfusion.Drawing.Color;
using RectangleF = Syncfusion.Drawing.RectangleF;
using PointF = Syncfusion.Drawing.PointF;
using Point = Syncfusion.Drawing.Point;
using Rectangle = Syncfusion.Drawing.Rectangle;
using Font = Syncfusion.Drawing.Font;
using PdfFontStyle = Syncfusion.Pdf.Graphics.PdfFontStyle;
using PdfTextAlignment = Syncfusion.Pdf.Graphics.PdfTextAlignment;
using PdfVerticalAlignment = Syncfusion.Pdf.Graphics.PdfVerticalAlignment;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using SkiaSharp;

#endregion

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Internal Methods

        /// <summary>
        /// Gets the actual used range from the sheet.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="usedRange">The used range.</param>
        /// <param name="checkColumn">True to allow check column..</param>
        /// <param name="checkRow">True to allow check row.</param>
        /// <param name="isPrintArea">True if having print area..</param>
        /// <returns>
        /// The actual used range.
        /// </returns>
        internal IRange GetActualUsedRange(IWorksheet sheet, IRange usedRange, bool checkRow,
            bool checkColumn, bool isPrintArea)
        {
            // These 1-based bounds are the reference for all trimming. The result keeps the
            // original start row and column, and only the end row and column move. The later shape
            // pass is the one step that can shift the start.
            int oldStartRow = usedRange.Row;
            int oldStartColumn = usedRange.Column;
            int oldEndRow = usedRange.LastRow;
            int oldEndColumn = usedRange.LastColumn;

            // Handle single cell case
            if (oldStartRow == oldEndRow && oldStartColumn == oldEndColumn)
            {
                // A single-cell range has nothing to trim. Drawing objects or tables can still lie
                // beyond it, so the range is widened only when the sheet has any of them, and
                // otherwise it is returned unchanged.
                if (sheet.Shapes.Count != 0 || sheet.Pictures.Count != 0 || sheet.Charts.Count != 0 || sheet.ListObjects.Count != 0)
                    return UpdateUsedRange(sheet as WorksheetImpl, usedRange);
                return usedRange;
            }

            // indexes collects candidate end rows and columnIndexes candidate end columns; after
            // sorting, the largest of each becomes the new end. blankRows and blankColumns hold
            // the trailing rows and columns found empty, which are later searched for styled
            // cells.
            List<int> indexes = new List<int>();
            List<int> columnIndexes = new List<int>();
            List<int> blankRows = new List<int>();
            List<int> blankColumns = new List<int>();
            HashSet<Rectangle> mergedRegions;
            WorksheetImpl worksheet;
            bool isFormattedRowFound;

            if (checkRow)
            {
                // Scans from the bottom up and stops at the first row with a visible value, so
                // every row passed before it is recorded as blank. Example: for rows 1–20 with
                // content last in row 12, blankRows gets 20 down to 13 and indexes gets 12.
                for (int i = oldEndRow; i >= oldStartRow; i--)
                {
                    IRange compareRange;
                    if (!isPrintArea)
                    {
                        // GetOrCreateRow takes a zero-based index, hence i - 1, and passing false
                        // means a missing row is not created. The row's FirstColumn and LastColumn
                        // are zero-based too, so adding 1 limits the check to the cells the row
                        // actually stores.
                        RowStorage row = (sheet as IInternalWorksheet).GetOrCreateRow(i - 1, false);
                        if(row != null && row.FirstColumn >= 0)
                        {
                            compareRange = sheet.Range[i, row.FirstColumn + 1, i, row.LastColumn + 1];
                        }
                        else
                        {
                            compareRange = sheet.Range[i, oldStartColumn, i, oldEndColumn];
                        }
                    }
                    else
                        compareRange = sheet.Range[i, oldStartColumn, i, oldEndColumn];

                    // IsBlank skips hidden rows and columns, so a row whose only values sit in
                    // hidden cells counts as blank here.
                    if (!IsBlank(compareRange))
                    {
                        indexes.Add(i);
                        break;
                    }
                    else
                        blankRows.Add(i);
                }
            }

            if (checkColumn)
            {
                int columnIndex = int.MinValue;
                IRange compareRange;

                // Unlike the row scan, this loop visits every column without stopping, so
                // columnIndex ends as the right-most column with a visible value. When a content
                // row was found, only rows down to that row are checked.
                for (int i = usedRange.Column; i <= oldEndColumn; i++)
                {
                    if (indexes.Count > 0)
                        compareRange = sheet.Range[oldStartRow, i, indexes[0], i];
                    else
                        compareRange = sheet.Range[oldStartRow, i, oldEndRow, i];

                    if (!IsBlank(compareRange))
                        columnIndex = i;
                }

                if (columnIndex != int.MinValue)
                {
                    columnIndexes.Add(columnIndex);

                    // Every column to the right of the last content column is recorded as blank.
                    // Example: for columns 1–6 with content last in column 4, columnIndexes gets 4
                    // and blankColumns gets 5 and 6.
                    while (columnIndex + 1 <= oldEndColumn)
                    {
                        blankColumns.Add(columnIndex + 1);
                        columnIndex++;
                    }
                }
                else
                {
                    // With no content in any column, all columns are treated as blank, and
                    // columnIndexes stays empty unless merged regions or styled cells add an entry
                    // below.
                    for (int i = oldStartColumn; i <= oldEndColumn; i++)
                        blankColumns.Add(i);
                }
            }
            // Merged regions are held as zero-based rectangles, so X and Y are shifted by one to
            // get 1-based start cells before the region's range is built.
            mergedRegions = (sheet as WorksheetImpl).MergeCells.MergedRegions;
            if(mergedRegions != null)
            {
                foreach(Rectangle region in mergedRegions)
                {
                    int startRow = region.Y + 1;
                    int startColumn = region.X + 1;
                    int endRow = region.Height + startRow;
                    int endColumn = region.Width + startColumn;
                    IRange compareRange = sheet[startRow, startColumn, endRow, endColumn];
                    // A merged area is skipped only when it is blank and its cell color name is
                    // "ffffffff". Any other merged area counts as content, even when it is empty.
                    if (compareRange.IsBlank && compareRange.CellStyle.Color.Name == "ffffffff")
                       continue;
                    if (checkRow)
                    {
                        if (!indexes.Contains(startRow))
                            indexes.Add(startRow);
                        if (!indexes.Contains(endRow))
                            indexes.Add(endRow);
                    }
                    if (checkColumn)
                    {
                        // This applies to a merge that runs to the workbook's last column and
                        // starts in its left half. Instead of stretching the range across the
                        // sheet, its start and end column are both set to the right-most stored
                        // cell found in the merge's rows, when that column is smaller.
                        if(compareRange.LastColumn == sheet.Workbook.MaxColumnCount && compareRange.Column <= sheet.Workbook.MaxColumnCount / 2)
                        {
                            int mergeRangelastcolumn = 0;
                            for(int mergeRow = compareRange.Row; mergeRow <= compareRange.LastRow; mergeRow++)
                            {
                                RowStorage row = (sheet as IInternalWorksheet).GetOrCreateRow(mergeRow - 1, false);
                                if(row != null)
                                {
                                    // Keeps the maximum 1-based last stored column over the rows
                                    // of the merge. Rows that do not exist leave the running value
                                    // unchanged.
                                    mergeRangelastcolumn = mergeRangelastcolumn > row.LastColumn + 1 ? mergeRangelastcolumn : row.LastColumn + 1;
                                }                                   
                            }
                            if(mergeRangelastcolumn > 0 && mergeRangelastcolumn < endColumn)
                            {
                                startColumn = endColumn = mergeRangelastcolumn;
                            }
                        }
                        if (!columnIndexes.Contains(startColumn))
                            columnIndexes.Add(startColumn);
                        if (!columnIndexes.Contains(endColumn))
                            columnIndexes.Add(endColumn);
                    }
                }
            }
            // Sorting makes the last element of each list its maximum and the first its minimum,
            // and the steps below rely on both.
            blankRows.Sort();
            blankColumns.Sort();
            indexes.Sort();
            columnIndexes.Sort();
            worksheet = sheet as WorksheetImpl;
            isFormattedRowFound = false;
            if (checkRow)
            {
                // lastindex is the content end row, or the top-most trailing blank row when no
                // content row was found. A search for styled rows runs only when blank rows lie
                // below lastindex.
                int lastindex = indexes.Count > 0 ? indexes[indexes.Count - 1] : blankRows[0];
                if (blankRows.Count != 0 && blankRows[blankRows.Count - 1] > lastindex)
                {
                    // Walks upward from the bottom-most blank row. The first row that exists, is
                    // not hidden and has a cell whose format index is absent from
                    // _stylewithoutBorderFill becomes a candidate end row. The search stops there.
                    for (int rowIndex = blankRows[blankRows.Count - 1]; rowIndex >= lastindex && !isFormattedRowFound; rowIndex--)
                    {
                        for (int columnIndex = oldStartColumn; columnIndex <= oldEndColumn && !isFormattedRowFound; columnIndex++)
                        {
                            RowStorage row = (sheet as IInternalWorksheet).GetOrCreateRow(rowIndex - 1, false);
                            if (!_stylewithoutBorderFill.Contains(worksheet.GetXFIndex(rowIndex, columnIndex)) && row != null && !row.IsHidden)
                            {
                                indexes.Add(rowIndex);
                                isFormattedRowFound = true;
                                break;
                            }
                        }
                    }
                }
            }
            if (checkColumn)
            {
                int columnIndex = int.MinValue;
                // Works like the row pass, but scans every blank column left to right across all
                // original rows. It keeps the right-most column with a cell whose format is not in
                // _stylewithoutBorderFill and whose stored extended format index is positive.
                int lastindex = columnIndexes.Count > 0 ? columnIndexes[columnIndexes.Count - 1] : blankColumns[0];
                if (blankColumns.Count != 0 && blankColumns[blankColumns.Count - 1] > lastindex)
                {
                    for (int i = blankColumns[0]; i <= blankColumns[blankColumns.Count - 1]; i++)
                    {
                        for (int j = oldStartRow; j <= oldEndRow; j++)
                        {
                            if (!_stylewithoutBorderFill.Contains(worksheet.GetXFIndex(j, i)) && worksheet.CellRecords.GetExtendedFormatIndex(j, i) > 0)
                                columnIndex = i;
                        }
                    }
                }
                if (columnIndex != int.MinValue)
                    columnIndexes.Add(columnIndex);
            }
            // The lists are sorted again because the formatted-cell passes may have appended
            // values larger than the earlier maximum.
            columnIndexes.Sort();
            indexes.Sort();
            // With bool operands, & gives the same result as &&. The end row or column changes
            // only when the matching candidate list is non-empty; otherwise that dimension keeps
            // the incoming range.
            if (checkRow & checkColumn)
            {
                if (columnIndexes.Count != 0 && indexes.Count != 0)
                    usedRange = (sheet.Range[oldStartRow, oldStartColumn, indexes[indexes.Count - 1], columnIndexes[columnIndexes.Count - 1]]);
            }
            else if (checkRow)
            {
                if (indexes.Count != 0)
                    usedRange = (sheet.Range[oldStartRow, oldStartColumn, indexes[indexes.Count - 1], oldEndColumn]);
            }
            else if (checkColumn)
            {
                if (columnIndexes.Count != 0)
                    usedRange = (sheet.Range[oldStartRow, oldStartColumn, oldEndRow, columnIndexes[columnIndexes.Count - 1]]);
            }
            // Every trimmed result is widened for embedded objects, so the final range can grow
            // past the trimmed end again.
            return UpdateUsedRange(worksheet, usedRange);
        }
        private IRange UpdateUsedRange(WorksheetImpl sheetImpl, IRange actualUsedRange)
        {
            // Each step receives the previous step's range. The order is list objects, then
            // pictures, shapes and charts, so the final range covers the union of all of them.
            actualUsedRange = FindListObjectRange(sheetImpl, actualUsedRange);
            actualUsedRange = UpdatePictureRange(sheetImpl, actualUsedRange);
            actualUsedRange = UpdateShapeRange(sheetImpl, actualUsedRange);
            actualUsedRange = UpdateChartsRange(sheetImpl, actualUsedRange);
            return actualUsedRange;
        }
        /// <summary>
        /// Determines whether the specified range is blank.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns>
        /// 	<c>true</c> if the specified range is blank; otherwise, <c>false</c>.
        /// </returns>
        private bool IsBlank(IRange range)
        {
            // Hidden rows and columns are skipped entirely. The method returns false at the first
            // visible cell that is not blank, and true when none is found, including for a range
            // made only of hidden cells.
            WorksheetImpl sheetImpl = range.Worksheet as WorksheetImpl;
            for (int i = range.Row, row = range.LastRow; i <= row; i++)
            {
                if (sheetImpl.IsRowVisible(i))
                {
                    for (int j = range.Column, column = range.LastColumn; j <= column; j++)
                    {
                        if (sheetImpl.IsColumnVisible(j))
                        {
                            if (sheetImpl.GetCellType(i, j, false) != WorksheetImpl.TRangeValueType.Blank)
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the book mark.
        /// </summary>
        private void AddBookMark()
        {
            // The bookmark takes the worksheet's name and points to the top-left corner of
            // _currentPage, so it must be added after the sheet's first page has been created.
            _pdfDocument.Bookmarks.Add(_workSheet.Name).Destination = new PdfDestination(_currentPage, new PointF(0, 0));
        }

        /// <summary>
        /// Checks the range.
        /// </summary>
        /// <param name="tableRange">The table range.</param>
        /// <param name="sheetRange">The sheet range.</param>
        /// <returns></returns>
        private bool CheckRange(IRange tableRange, IRange sheetRange)
        {
            // The containment test is inclusive on all four edges, so two identical ranges return
            // true.
            return sheetRange.Row >= tableRange.Row && sheetRange.Column >= tableRange.Column &&
                sheetRange.LastRow <= tableRange.LastRow && sheetRange.LastColumn <= tableRange.LastColumn;
        }

        /// <summary>
        /// Checks text is whether Unicode Text or not.
        /// </summary>
        /// <param name="unicodeText">Checking string value.</param>
        /// <returns>Returns the Boolean value. True if value has unicode otherwise false.</returns>
        internal bool CheckUnicode(string unicodeText)
        {
            // Any character above 255, outside the Latin-1 range, counts as Unicode unless it
            // appears in _numberFormatChar. An empty string returns false.
            char[] text = unicodeText.ToCharArray();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 255 && Array.IndexOf(_numberFormatChar, text[i]) < 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks text is whether Unicode Text or not.
        /// </summary>
        /// <param name="unicodeText">Checking string value.</param>
        /// <returns>Returns the Boolean value. True if value has unicode otherwise false.</returns>
        internal bool CheckUnicodestring(string unicodeText, out int index)
        {
            // index stays 0 when nothing is found, which matches a hit at position 0, so callers
            // must check the return value before using index.
            index = 0;
            char[] text = unicodeText.ToCharArray();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 255 && Array.IndexOf(_numberFormatChar, text[i]) < 0)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        private bool CheckUnicodeWithoutPunctuation(string unicodeText)
        {
            // Only the text before the first line break is examined. Later lines cannot make the
            // result true.
            char[] text = null;
            if (unicodeText.Contains("\n"))
                text = unicodeText.Substring(0, unicodeText.IndexOf("\n")).ToCharArray();
            else
                text = unicodeText.ToCharArray();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 255 && Array.IndexOf(_numberFormatChar, text[i]) < 0)
                {
                    // Characters from 0x2010 to 0x205E, which fall inside the Unicode General
                    // Punctuation block, are ignored. Example: a string whose only non-Latin-1
                    // character is U+2013 (en dash) returns false.
                    if (text[i] < 0x2010 || text[i] > 0x205E)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks whether any cell of the range lies within a merged region
        /// </summary>
        /// <param name="iRange"></param>
        /// <returns></returns>
        private bool CheckMergedRegion(IRange iRange)
        {
            // Checks every cell row by row and returns at the first one that is a key in
            // _mergedRegions. The key is built with the column first, then the row.
            for (int i = iRange.Row; i <= iRange.LastRow; ++i)
            {
                for (int j = iRange.Column; j <= iRange.LastColumn; ++j)
                {
                    if (_mergedRegions.ContainsKey(RangeImpl.GetCellIndex(j, i)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if RTL.
        /// </summary>
        /// <param name="characterCodes">Character codes.</param>
        /// <returns>Returns if RTL.</returns>
        private bool CheckIfRTL(ushort[] characterCodes)
        {
            // A null array throws, and an empty array returns false. The scan returns true at the
            // first element equal to 2 or 6.
            if (characterCodes == null)
            {
                throw new ArgumentNullException("characterCodes");
            }
            bool isRTL = false;
            for (int i = 0, len = characterCodes.Length; i < len; i++)
            {
                if (characterCodes[i] == 2 || characterCodes[i] == 6)
                {
                    isRTL = true;
                    break;
                }
            }
            return isRTL;
        }
        private PdfPen CreatePen(IBorder border, Color borderColor)
        {
            // An empty color means the border's own color is used, made opaque by NormalizeColor.
            if (borderColor.IsEmpty)
                borderColor = NormalizeColor(border.ColorRGB);

            // The pen's width and dash pattern come from the border's settings through
            // GetBorderWidth and GetDashStyle.
            var pen = new PdfPen(new PdfColor(borderColor), GetBorderWidth(border));
            pen.DashStyle = GetDashStyle(border);

            return pen;
        }
        /// <summary>
        /// Converts the degree to radians.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <returns></returns>
        private double DegreeToRadian(double angle)
        {
            // Example: 180 degrees gives Math.PI, and 90 gives Math.PI / 2.
            return Math.PI / 180.0 * angle;
        }

        private Color NormalizeColor(Color color)
        {
            // A fully transparent color is treated as opaque with the same RGB. Example: ARGB (0,
            // 255, 0, 0) becomes (255, 255, 0, 0). Any other alpha is left as is.
            if (color.A == 0)
                return Color.FromArgb(255, color.R, color.G, color.B);
            return color;
        }

        /// <summary>
        /// Calculates the required width to fit the sheet within the PDF document page.
        /// </summary>
        /// <param name="excelSheetWidth">Excel Sheet width.</param>
        /// <param name="shHeight">The Sheet height.</param>
        /// <param name="excelSheetHeight">The Excel sheet height.</param>
        /// <returns>the required width to fit the sheet within the PDF document page.</returns>
        internal float RequiredWidth(float excelSheetWidth, float shHeight, float excelSheetHeight)
        {
            // Scales width by the same factor as height to keep the aspect ratio. Example: an 800
            // x 1000 sheet fitted to a height of 500 needs width 800 * 500 / 1000 = 400. Float
            // division means a zero height gives Infinity or NaN rather than an exception.
            return excelSheetWidth * shHeight / excelSheetHeight;
        }

        /// <summary>
        /// Calculates the required height to fit the sheet within the PDF document page.
        /// </summary>
        /// <param name="excelSheetWidth">Excel Sheet width.</param>
        /// <param name="shWidth">The current sheet width.</param>
        /// <param name="excelSheetHeight">The Excel sheet height.</param>
        /// <returns>the required height to fit the sheet within the PDF document page.</returns>
        internal float RequiredHeight(float excelSheetWidth, float shWidth, float excelSheetHeight)
        {

            // The counterpart of RequiredWidth. Example: an 800 x 1000 sheet fitted to a width of
            // 400 needs height 1000 * 400 / 800 = 500.
            return excelSheetHeight * shWidth / excelSheetWidth;
        }

        private void UpdateBorderDelta(IWorksheet sheet, int row, int column, int deltaX, int deltaY, ref int deltaX1, ref
            int deltaY1, bool isInvertCondition, IBorders borders, ExcelBordersIndex start,
            ExcelBordersIndex end, bool isLineStart)
        {            
            // deltaX offsets the row and deltaY offsets the column. When the neighbouring cell
            // lies outside the workbook's row or column limits, the method returns early and
            // leaves deltaX1 and deltaY1 unchanged.
            int rowValidate = row + deltaX;
            int columnValidate = column + deltaY;
            IWorkbook workBookValidate = sheet.Workbook;
            int maxRowCount = workBookValidate.MaxRowCount;
            int maxColumnCount = workBookValidate.MaxColumnCount;

            if (rowValidate <= 0 || rowValidate > maxRowCount || columnValidate <= 0 || columnValidate > maxColumnCount)
                return;     

            IBorders neighbourBorders = sheet[row + deltaX, column + deltaY].Borders;
            // A join counts as reversed when either this cell's end border or the neighbour's
            // start border is a double line. isInvertCondition flips that result.
            bool isReversed = borders[end].LineStyle == ExcelLineStyle.Double ||
                                neighbourBorders[start].LineStyle == ExcelLineStyle.Double;

            if ( isInvertCondition)
                isReversed = !isReversed;

            int delta;

            // An end of (ExcelBordersIndex)(-1) turns off the reversed case. Unreversed joins get
            // +1 at a line start and -1 at a line end, and reversed joins get the opposite sign.
            if ((end != (ExcelBordersIndex)(-1)) && isReversed)
                delta = isLineStart ? -1 : 1;
            else
                delta = isLineStart ? 1 : -1;

            // A neighbour in another column sets deltaX1, and one in another row sets deltaY1.
            // When both offsets are zero, neither ref changes.
            if (deltaY != 0)
                deltaX1 = delta;
            else if (deltaX != 0)
                deltaY1 = delta;
        }

        private RectangleF UpdateRectangleCoordinates(RectangleF cellRect, IBorders borders)
        {
            // Each bordered edge grows the rectangle by one unit outward. Example: (10, 10, 50,
            // 20) with all four borders becomes (9, 9, 52, 22), since the left and top edges also
            // shift the origin.
            if (borders[ExcelBordersIndex.EdgeLeft].LineStyle != ExcelLineStyle.None)
            {
               cellRect.Offset(-1, 0);
                cellRect.Width ++;
            }
            if (borders[ExcelBordersIndex.EdgeTop].LineStyle != ExcelLineStyle.None)
            {
                cellRect.Offset(0, -1);
                cellRect.Height ++;
            }
            if (borders[ExcelBordersIndex.EdgeBottom].LineStyle != ExcelLineStyle.None)
            {
                cellRect.Height ++;
            }
            if (borders[ExcelBordersIndex.EdgeRight].LineStyle != ExcelLineStyle.None)
            {
                cellRect.Width ++;
            }            

            return cellRect;
        }

        private IRange FindListObjectRange(IWorksheet sheetImpl, IRange originalRange)
        {
            // Only the end row and end column are pushed out to each table's last cell, and the
            // start never moves. Tables are handled in turn, so the result covers all of them.
            foreach (IListObject listObject in sheetImpl.ListObjects)
            {
                if (originalRange.LastRow < listObject.Location.LastRow)
                {
                    originalRange = sheetImpl.Range[originalRange.Row,
                    originalRange.Column, listObject.Location.LastRow,
                                            originalRange.LastColumn];
                }
                if (originalRange.LastColumn < listObject.Location.LastColumn)
                {
                    originalRange = sheetImpl.Range[originalRange.Row,
                    originalRange.Column, originalRange.LastRow,
                                            listObject.Location.LastColumn];
                }                
                if (originalRange.LastColumn < listObject.Location.LastColumn &&
                   originalRange.LastRow < listObject.Location.LastRow)
                {
                    originalRange = sheetImpl.Range[originalRange.Row,
                    originalRange.Column, listObject.Location.LastRow,
                                            listObject.Location.LastColumn];
                }

            }

            return originalRange;
        }

        private IRange UpdatePictureRange(IWorksheet sheetImpl, IRange originalRange)
        {
            // Zero values are clamped to 1. Widened ranges are rebuilt from these clamped values,
            // so a range with a zero start comes back starting at 1 once any picture widens it.
            int rangeStartRow = originalRange.Row > 0 ? originalRange.Row : 1;
            int rangeStartColumn = originalRange.Column > 0 ? originalRange.Column : 1;
            int rangeEndRow = originalRange.LastRow > 0 ? originalRange.LastRow : 1;
            int rangeEndColumn = originalRange.LastColumn > 0 ? originalRange.LastColumn : 1;

            foreach (IPictureShape picShape in sheetImpl.Pictures)
            {
                ShapeImpl rangeShape = picShape as ShapeImpl;
                // Pictures only push the bottom row and right column outward. A picture above or
                // left of the range does not move its start.
                if (originalRange.LastRow < rangeShape.BottomRow)
                {
                    originalRange = sheetImpl.Range[rangeStartRow, rangeStartColumn,
                    rangeShape.BottomRow, rangeEndColumn];
                    rangeEndRow = rangeShape.BottomRow;
                }
                if (originalRange.LastColumn < rangeShape.RightColumn)
                {
                    originalRange = sheetImpl.Range[rangeStartRow, rangeStartColumn,
                    rangeEndRow, rangeShape.RightColumn];
                    rangeEndColumn = rangeShape.RightColumn;
                }
            }
            return originalRange;
        }

        private IRange UpdateShapeRange(IWorksheet sheet, IRange originalRange)
        {
            int rangeStartRow = originalRange.Row > 0 ? originalRange.Row : 1;
            int rangeStartColumn = originalRange.Column > 0 ? originalRange.Column : 1;
            int rangeEndRow = originalRange.LastRow > 0 ? originalRange.LastRow : 1;
            int rangeEndColumn = originalRange.LastColumn > 0 ? originalRange.LastColumn : 1;

            foreach (IShape shape in sheet.Shapes)
            {
                // Comment shapes count only when visible and when _workSheet's page setup prints
                // comments in place. All other shapes always count.
                if (!(shape is ICommentShape) || ((shape as ICommentShape).IsVisible && _workSheet.PageSetup.PrintComments == ExcelPrintLocation.PrintInPlace))
                {
                    ShapeImpl rangeShape = shape as ShapeImpl;
                    if (originalRange.LastRow < rangeShape.BottomRow)
                    {
                        originalRange = sheet.Range[rangeStartRow, rangeStartColumn,
                        rangeShape.BottomRow, rangeEndColumn];
                        rangeEndRow = rangeShape.BottomRow;
                    }
                    // Unlike pictures and charts, shapes can also pull the start row and column up
                    // and to the left.
                    if (originalRange.Row > rangeShape.TopRow)
                    {
                        originalRange = sheet.Range[rangeShape.TopRow, rangeStartColumn,
                        rangeEndRow, rangeEndColumn];
                        rangeStartRow = rangeShape.TopRow;
                    }
                    if (originalRange.LastColumn < rangeShape.RightColumn)
                    {
                        originalRange = sheet.Range[rangeStartRow, rangeStartColumn,
                        rangeEndRow, rangeShape.RightColumn];
                        rangeEndColumn = rangeShape.RightColumn;
                    }
                    if (originalRange.Column > rangeShape.LeftColumn)
                    {
                        originalRange = sheet.Range[rangeStartRow, rangeShape.LeftColumn,
                        rangeEndRow, rangeEndColumn];
                        rangeStartColumn = rangeShape.LeftColumn;
                    }
                }
            }

            return originalRange;
        }

        private IRange UpdateChartsRange(IWorksheet sheetImpl, IRange originalRange)
        {
            int rangeStartRow = originalRange.Row > 0 ? originalRange.Row : 1;
            int rangeStartColumn = originalRange.Column > 0 ? originalRange.Column : 1;
            int rangeEndRow = originalRange.LastRow > 0 ? originalRange.LastRow : 1;
            int rangeEndColumn = originalRange.LastColumn > 0 ? originalRange.LastColumn : 1;

            foreach (IChart chart in sheetImpl.Charts)
            {
                // Each chart is read through ShapeImpl, and its BottomRow and RightColumn anchors
                // can only extend the range down and to the right.
                ShapeImpl rangeShape = chart as ShapeImpl;
                if (originalRange.LastRow < rangeShape.BottomRow)
                {
                    originalRange = sheetImpl.Range[rangeStartRow, rangeStartColumn,
                    rangeShape.BottomRow, rangeEndColumn];
                    rangeEndRow = rangeShape.BottomRow;
                }
                if (originalRange.LastColumn < rangeShape.RightColumn)
                {
                    originalRange = sheetImpl.Range[rangeStartRow, rangeStartColumn,
                    rangeEndRow, rangeShape.RightColumn];
                    rangeEndColumn = rangeShape.RightColumn;
                }   
            }

            return originalRange;
        }
        #endregion

        #region Methods
        internal PdfPageTemplateElement AddPDFHeaderFooter(IPageSetupBase PageSetup,PdfSection PdfSection, bool IsHeader,bool isChart)
        {
            HeaderFooter headerFooter;
            PdfPageTemplateElement templateElement;
            // The page setup's top margin is in inches and is converted to points. Example: 0.75
            // inch becomes 54 points.
            float bandHeight = Pdf_UnitConverter.ConvertUnits((float)PageSetup.TopMargin, PdfGraphicsUnit.Inch, PdfGraphicsUnit.Point);
            if (IsHeader)
            {
                // The header takes the front list entry. Its band is at least as tall as the
                // margin, its tallest section and TopMargin.
                headerFooter = _headerFooter[0];
                float maxHeight = GetMaxHeight(headerFooter.HeaderFooterSections);
                bandHeight = maxHeight > bandHeight ? maxHeight : bandHeight;
                if (bandHeight < TopMargin)
                {
                    bandHeight = TopMargin;
                }
                if (isChart)
                {
                    // Chart sheets take their width from the section's page size. Other sheets
                    // read the first PDF page's client width, so that page must already exist.
                    templateElement = new PdfPageTemplateElement(new RectangleF(0, 0, _pdfSection.PageSettings.GetActualSize().Width, bandHeight));
                }
                else
                {
                    templateElement = new PdfPageTemplateElement(new RectangleF(0, 0, _pdfDocument.Pages[0].GetClientSize().Width, bandHeight));
                }
            }
            else
            {
                // The footer uses the second entry when more than one remains, and otherwise the
                // front entry.
                if (_headerFooter.Count > 1)
                    headerFooter = _headerFooter[1];
                else
                    headerFooter = _headerFooter[0];
                float maxHeight = GetMaxHeight(headerFooter.HeaderFooterSections);
                // Footer height is the tallest section capped at 50 points, then raised to at
                // least _bottomMargin. Example: sections needing 70 give 50, which becomes 60 if
                // _bottomMargin is 60.
                bandHeight = maxHeight > 50 ? 50 : maxHeight;
                if (bandHeight < _bottomMargin)
                {
                    bandHeight = _bottomMargin;
                }
                if (isChart)
                {
                    templateElement = new PdfPageTemplateElement(new RectangleF(0, 0, _pdfSection.PageSettings.GetActualSize().Width, bandHeight));
                }
                else
                {
                    templateElement = new PdfPageTemplateElement(new RectangleF(0, 0, _pdfDocument.Pages[0].GetClientSize().Width, bandHeight));
                }
            }
            foreach (HeaderFooterSection section in headerFooter.HeaderFooterSections)
            {
                if (section.HeaderFooterCollections != null)
                {
                    AddHeaderFooterSection(templateElement, section);
                }
            }
            // Each call removes the front entry, so successive header and footer calls move
            // through _headerFooter in order.
            _headerFooter.RemoveAt(0);

            return templateElement;
        }

        internal void AddHeaderFooterSection(PdfPageTemplateElement pageTemplate, HeaderFooterSection Section)
        {
            string text = string.Empty;
            string formattedString = string.Empty;
            List<PdfAutomaticField> fields = new List<PdfAutomaticField>();
            // These are the defaults when no entry carries font or color settings.
            Font font = new Font("Times New Roman", 11);
            Color Clr = new Color();
            PdfStringFormat format = new PdfStringFormat();
            format.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;
            PdfPageCountField pageCount = new PdfPageCountField();
            PdfPageNumberField pageNumber = new PdfPageNumberField();
            format.Alignment = Section.TextAlignment;
            int count = 0;
            foreach (KeyValuePair<string, HeaderFooterFontColorSettings> Item in Section.HeaderFooterCollections)
            {
                // The text is the part of the key before the first '|'. A key without '|' makes
                // IndexOf return -1, and Remove then throws ArgumentOutOfRangeException.
                text = Item.Key.Remove(Item.Key.IndexOf('|'), Item.Key.Length - Item.Key.IndexOf('|'));
                // Font and color are taken only while no text has been gathered yet. The last
                // non-null setting seen up to and including the first item that adds text wins.
                if (Item.Value != null && string.IsNullOrEmpty(formattedString))
                {
                    Clr = Item.Value.FontColor;
                    font = Item.Value.Font;
                }
                // &P and &N become numbered placeholders matched by position in fields. Example:
                // keys "Page |a", "&P|b", " of |c", "&N|d" give "Page {0} of {1}" with the
                // page-number and page-count fields.
                if (text == "&P")
                {
                    fields.Add(pageNumber);
                    formattedString += "{" + count + "}";
                    count++;
                }
                else if (text == "&N")
                {
                    fields.Add(pageCount);
                    formattedString += "{" + count + "}";
                    count++;
                }
                else
                {
                    formattedString += text;
                }
            }

            // The UTF-8 byte count equals the string length only for pure ASCII, so any non-ASCII
            // character, or the EmbedFonts setting, triggers font substitution.
            bool fallbackFont = (_excelToPdfSettings.EmbedFonts || Encoding.UTF8.GetByteCount(formattedString) != formattedString.Length);
            if (fallbackFont)
            {
                IFont textFrameFont = new FontImpl(_workBook.Application, _workSheet, font);
                string fontName = textFrameFont.FontName;
                // SwitchFonts picks a font name whose glyphs cover the text, and GetSystemFont
                // resolves it to a usable font.
                fontName = SwitchFonts(formattedString, (textFrameFont as FontImpl).CharSet, fontName);

                font = _workBookImpl.GetSystemFont(textFrameFont, fontName);
            }

            PdfBrush brush = new PdfSolidBrush(Clr);
            PdfAutomaticField[] fieldList = new PdfAutomaticField[fields.Count];
            fields.CopyTo(fieldList);
            PdfTrueTypeFont pdfTrueTypeFont = GetPdfTrueTypeFont(font, fallbackFont, null);
            // Without a TrueType font, nothing is drawn for this section.
            if (pdfTrueTypeFont == null) return;
            PdfCompositeField compositeField;
            if (fields.Count > 0)
            {
                compositeField = new PdfCompositeField(pdfTrueTypeFont, brush, formattedString, fieldList);
            }
            else
            {
                compositeField = new PdfCompositeField(pdfTrueTypeFont, brush, formattedString);
            }
            // The field fills the whole band, is centered vertically, and is aligned horizontally
            // by the section's text alignment.
            compositeField.Bounds = pageTemplate.Bounds;
            compositeField.StringFormat = format;
            compositeField.StringFormat.LineAlignment = PdfVerticalAlignment.Middle;
            compositeField.Draw(pageTemplate.Graphics);
            brush = null;
            if (pdfTrueTypeFont != null)
            {
                pdfTrueTypeFont = null;
            }
        }
        internal string SwitchFonts(string testString, byte charSet, string fontName)
        {
            // The current font is kept whenever it can already draw the whole string.
            if (CanDrawString(fontName, testString))
            {
               return fontName;
            }
            // Check FallbackFonts.
            if (_workSheet != null && _workSheet.Application.FallbackFonts.Count > 0)
            {
                // When the application defines fallback fonts, their result is returned and the
                // built-in script table below is never consulted. GetFallbackFont returns the
                // original name if no fallback fits.
                return GetFallbackFont(fontName, testString, _workSheet.Application.FallbackFonts);
            }

            // The first matching script check decides the font, so the order of these branches
            // matters. Arabic or Hebrew text keeps its font only when that font is in
            // _excludefontList, and Latin text switches only when its font is absent from
            // _latinfontList.
            if (CheckForArabicOrHebrew(testString))
            {
                if (!_excludefontList.Contains(fontName))
                    fontName = "Arial";
            }
            else if (CheckForLatin(testString) && Array.IndexOf(_latinfontList, fontName) == -1)
            {
                fontName = "Arial Unicode MS";
            }
            else if (CheckForCJK(testString))
            {
                return "SimSun";
            }
            else if (CheckForAmharic(testString))
            {
                fontName = "Ebrima";
            }
            else if (CheckForKhmer(testString))
            {
                fontName = "Leelawadee UI"; 
            }
            else if (CheckForMyanmar(testString))
            {
                fontName = "Myanmar Text"; 
            }
            else if (CheckForThai(testString))
            {
                fontName = "Tahoma"; 
            }
            else if (CheckForTamil(testString) || CheckForMarathi(testString) || CheckForGujarati(testString) ||
                CheckForKanndada(testString) || CheckForMalayalam(testString) || CheckForPunjabi(testString) || CheckForSinhala(testString) || CheckForTelugu(testString) || CheckForBengali(testString) || CheckForOdia(testString))
            {
                fontName = "Nirmala UI";
            }
            else if(CheckforKorean(testString))
            {
                fontName = "Malgun Gothic"; 
            }
            else if (CheckForGeneralPunctuation(testString) || CheckForDingbats(testString) || CheckForExtendedPlan(testString))
            {
                return "Segoe UI Emoji";
            }
            else if (CheckForGeneralPunctuationSegeoUI(testString))
            {
                return "Segoe UI";
            }
            else if (CheckForUnicodeSymbols(testString))
            {
                // Symbols try Segoe UI Symbol, then Segoe UI Emoji. Cambria Math is the final
                // choice and is returned without a coverage check.
                if (!CanDrawString("Segoe UI Symbol", testString))
                {
                    if(!CanDrawString("Segoe UI Emoji", testString))
                    {
                        return "Cambria Math";
                    }
                    else
                    {
                        return "Segoe UI Emoji"; 
                    }
                }
                else
                {
                    return "Segoe UI Symbol"; 
                }
            }
            else
            {
                // Text matching no script keeps its font, except that Cochin is replaced by Segoe
                // UI.
                if (fontName == "Cochin")
                    return "Segoe UI"; 
            }
            return fontName;
        }

        private string GetFallbackFont(string fontName, string testString, List<Office.FallbackFont> FallbackFonts)
        {
            // Fallback entries are tried in list order. In each entry whose range covers the text,
            // the comma-separated names are trimmed and the first one that can draw the string is
            // returned. An empty fontName never matches, so it is returned as given.
            foreach (Office.FallbackFont fallback in FallbackFonts)
            {
                if (!string.IsNullOrEmpty(fontName))
                {
                    if (fallback.IsWithInRange(testString))
                    {
                        string[] fallbackFonts = fallback.FontNames.Trim().Split(',');
                        foreach (string fallbackFont in fallbackFonts)
                        {
                            string testFont = fallbackFont.TrimStart();
                            testFont = testFont.TrimEnd();
                            if (CanDrawString(testFont, testString))
                            {
                                return testFont;
                            }
                        }
                    }
                }
            }
            return fontName;
        }
        internal bool CheckForUnicodeSymbols(string unicodeText)
        {
            // Returns true for any character in the Geometric Shapes block (0x25A0–0x25FF) or the
            // Miscellaneous Symbols and Arrows block (0x2B00–0x2BFF).
            char[] characters = unicodeText.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
            {
                // Should read unicode symbols alone
                if ((characters[i] >= 0x25A0 && characters[i] <= 0x25FF) ||
                    (characters[i] >= 0x2B00 && characters[i] <= 0x2BFF))
                {
                    return true;
                }
            }
            return false;
        }

        private bool CanDrawString(string fontName, string testString)
        {
            bool checkForOtherCharacters = false;
            // These scripts need shaping. Their coverage is judged only by measuring with
            // complex-script layout and reading IsContainsFont, and the raw glyph-table check
            // below is skipped for them.
            if (CheckForMyanmar(testString) || CheckforKorean(testString) || CheckForMarathi(testString) ||
                CheckForGujarati(testString) || CheckForKanndada(testString) || CheckForBengali(testString) ||
                CheckForOdia(testString) || CheckForPunjabi(testString))
            {
                checkForOtherCharacters = true;
            }
            bool charactersAvailable = false;
            Font font = new Font(fontName, GlyphProbeFontSize);
            // When the created Font reports the name Microsoft Sans Serif, no probe is made and
            // false is returned.
            if (!font.Name.Equals("Microsoft Sans Serif", StringComparison.OrdinalIgnoreCase))
            {
                PdfTrueTypeFont pdfTrueTypeFont = GetPdfFont(font, true, null) as PdfTrueTypeFont;
                // If no TrueType font can be loaded, the method reports that the font cannot draw
                // the string, after disposing the Font.
                if (pdfTrueTypeFont == null)
                {
                    font.Dispose();
                    return charactersAvailable;
                }

                if (checkForOtherCharacters)
                {
                    PdfStringFormat format = new PdfStringFormat();
                    format.ComplexScript = true;
                    pdfTrueTypeFont.MeasureString(testString, format);
                    charactersAvailable = pdfTrueTypeFont.IsContainsFont;
                }
                else if (CheckForArabicOrHebrew(testString))
                {
                    // Arabic and Hebrew text is measured right to left with complex-script layout
                    // before IsContainsFont is read.
                    PdfStringFormat format = new PdfStringFormat();

                    format.TextDirection = Pdf.Graphics.PdfTextDirection.RightToLeft;
                    format.Alignment = Pdf.Graphics.PdfTextAlignment.Right;
                    format.ParagraphIndent = 35f;
                    format.ComplexScript = true;

                    pdfTrueTypeFont.MeasureString(testString, format);
                    charactersAvailable = pdfTrueTypeFont.IsContainsFont;
                }

                // For all other text, or when the RTL measure found nothing, coverage comes from a
                // direct lookup of the string's characters in the font's TrueType tables.
                if (!checkForOtherCharacters && !charactersAvailable)
                {
                    charactersAvailable = pdfTrueTypeFont.TtfReader.IsFontContainsString(testString);
                }
            }
            font.Dispose();
            return charactersAvailable;
        }

        private bool IsSymbol(string testString)
        {
            // True when any of the four punctuation, dingbat, extended-plane or Segoe UI
            // punctuation checks matches the string.
            return CheckForGeneralPunctuation(testString) || CheckForDingbats(testString) || CheckForExtendedPlan(testString) || CheckForGeneralPunctuationSegeoUI(testString);
        }
        #endregion
    }
}
