/*
 * Decides whether each edge of a worksheet cell gets a border in the PDF output and draws it, and
 * separately rasterizes a sheet's pictures onto one PDF page. DrawBorder is the entry point for an
 * edge. Top and bottom edges are checked by CanDrawBorder against the neighbouring cell's facing
 * edge, while left, right and diagonal edges skip that check. Double lines go through
 * DrawDoubleBorder, which strokes an inner and an outer line one point either side of the edge;
 * other styles go through DrawOrdinaryBorder. CheckCFBorder compares conditional-format borders
 * held in _sortedListCf so that, of two touching vertical edges, the style ranked earlier wins.
 * The methods share the _extBorders cache and switch AskAdjacent off on cell styles while reading
 * borders.
 */
using System;
using System.Collections.Generic;


using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing.SkiaSharpHelper;
using Rectangle = Syncfusion.Drawing.Rectangle;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter: IDisposable
    {
        //Checks CF border
        private bool CheckCFBorder(Syncfusion.XlsIO.ExcelBordersIndex index, Syncfusion.XlsIO.IRange cell, bool canDrawBorder)
        {
            // Ranking used to settle which of two touching edges is kept: a lower index wins, so
            // Thick beats Thin. A style name missing from this array gets -1 from Array.IndexOf,
            // which ranks it ahead of every listed style.
            string[] lineStyles = { "Thick", "Double", "Medium", "Thin", "Medium_dashed", "Medium_dot", "Medium_dash_dot", "Medium_dash_dot_dot", "Dashed", "Dotted", "Dash_dot", "Dash_dot_dot", "Slanted_dash_dot", "Hair", "None" };
            // Packs row and column into one key: the row is shifted left by ColumnBitsInCellIndex
            // and the column added, so row 3, column 5 gives (3 << ColumnBitsInCellIndex) + 5.
            long key = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column;
            Syncfusion.XlsIO.Implementation.ExtendedFormatImpl currentExt = null;
            if (_sortedListCf.ContainsKey(key))
            {
                _sortedListCf.TryGetValue(key, out currentExt);
            }
            // With no conditional format stored for this cell, the incoming canDrawBorder is
            // returned unchanged. This method can only clear the flag, never set it.
            if (currentExt != null)
            {
                if (index == Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft)
                {
                    // Same row, one column to the left, so this key addresses the cell whose right
                    // edge touches this cell's left edge.
                    long leftKey = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column - 1;
                    Syncfusion.XlsIO.Implementation.ExtendedFormatImpl leftSideExt = null;
                    if (_sortedListCf.ContainsKey(leftKey))
                    {
                        _sortedListCf.TryGetValue(leftKey, out leftSideExt);
                    }
                    if (leftSideExt != null && leftSideExt.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight].LineStyle != Syncfusion.XlsIO.ExcelLineStyle.None)
                    {
                        // The current edge yields when its style ranks later than the neighbour's.
                        // For example, current Thin (index 3) against neighbour Medium (index 2)
                        // gives 3 > 2, so it is not drawn. Equal styles leave the flag as it was.
                        if (Array.IndexOf(lineStyles, currentExt.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft].LineStyle.ToString()) > Array.IndexOf(lineStyles, leftSideExt.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight].LineStyle.ToString()))
                        {
                            canDrawBorder = false;
                        }
                    }
                }
                else if (index == Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight)
                {
                    // Mirror of the left case: the key is one column to the right, and the
                    // neighbour's left edge is compared with this cell's right edge.
                    long rightKey = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column + 1;
                    Syncfusion.XlsIO.Implementation.ExtendedFormatImpl rightSideExt = null;
                    if (_sortedListCf.ContainsKey(rightKey))
                    {
                        _sortedListCf.TryGetValue(rightKey, out rightSideExt);
                    }
                    if (rightSideExt != null && rightSideExt.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft].LineStyle != Syncfusion.XlsIO.ExcelLineStyle.None)
                    {
                        if (Array.IndexOf(lineStyles, currentExt.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight].LineStyle.ToString()) > Array.IndexOf(lineStyles, rightSideExt.Borders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft].LineStyle.ToString()))
                        {
                            canDrawBorder = false;
                        }
                    }
                }
            }
            return canDrawBorder;
        }

        private void DrawBorder(Syncfusion.XlsIO.IBorders borders, Syncfusion.XlsIO.IBorder border, float x1, float y1, float x2, float y2, PdfGraphics graphics, Syncfusion.XlsIO.IRange cell, Syncfusion.Drawing.Color borderColor, Syncfusion.XlsIO.ExcelBordersIndex index)
        {
            // Stays false when the edge has no line style, so a top or bottom edge with style None
            // is never drawn.
            bool canDrawBorder = false;
            bool isTop = index == Syncfusion.XlsIO.ExcelBordersIndex.EdgeTop;

            if (border.LineStyle != Syncfusion.XlsIO.ExcelLineStyle.None)
                canDrawBorder = CanDrawBorder(borders, border, cell, index, isTop);

            // Vertical and diagonal edges are forced on whatever CanDrawBorder said. A forced edge
            // with style None still draws nothing, because DrawOrdinaryBorder checks the style
            // again.
            if (index == Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft || index == Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight || index == Syncfusion.XlsIO.ExcelBordersIndex.DiagonalUp || index == Syncfusion.XlsIO.ExcelBordersIndex.DiagonalDown)
            {
                canDrawBorder = true;
            }
            // Double lines need two offset strokes; every other drawable style is a single line.
            if (border.LineStyle == Syncfusion.XlsIO.ExcelLineStyle.Double && canDrawBorder)
            {
                DrawDoubleBorder(borders, border, x1, y1, x2, y2, graphics, cell, borderColor);
            }
            else if (canDrawBorder)
            {
                DrawOrdinaryBorder(border, x1, y1, x2, y2, graphics, borderColor, index);
            }
        }

        /// <summary>
        /// These four helpers return the cell one step away in each direction, or null when that
        /// step leaves the workbook's row or column limits.
        /// </summary>
        Syncfusion.XlsIO.IRange GetLeftCell(Syncfusion.XlsIO.Implementation.RangeImpl range)
        {
            return GetCell(0, -1, range);
        }

        Syncfusion.XlsIO.IRange GetRightCell(Syncfusion.XlsIO.Implementation.RangeImpl range)
        {
            return GetCell(0, 1, range);
        }

        Syncfusion.XlsIO.IRange GetTopCell(Syncfusion.XlsIO.Implementation.RangeImpl range)
        {
            return GetCell(-1, 0, range);
        }

        Syncfusion.XlsIO.IRange GetBottomCell(Syncfusion.XlsIO.Implementation.RangeImpl range)
        {
            return GetCell(1, 0, range);
        }

        Syncfusion.XlsIO.IRange GetCell(int rowDelta, int colDelta, Syncfusion.XlsIO.Implementation.RangeImpl range)
        {
            int row = range.Row + rowDelta;
            int column = range.Column + colDelta;
            Syncfusion.XlsIO.IRange cell = null;
            // Rows and columns are 1-based, so GetTopCell on row 1 computes row 0 and returns
            // null, as does any step beyond MaxRowCount or MaxColumnCount.
            if (row > 0 && row <= range.Workbook.MaxRowCount &&
                column > 0 && column <= range.Workbook.MaxColumnCount)
            {
                cell = range[row, column];
            }
            return cell;
        }

        private bool CanDrawBorder(Syncfusion.XlsIO.IBorders borders, Syncfusion.XlsIO.IBorder border, Syncfusion.XlsIO.IRange cell, Syncfusion.XlsIO.ExcelBordersIndex index, bool isTop)
        {
            Syncfusion.XlsIO.IWorksheet sheet = cell.Worksheet;
            int row = cell.Row;
            int column = cell.Column;
            int rowCount = sheet.Workbook.MaxRowCount;
            int lastCol = sheet.Workbook.MaxColumnCount;

            Syncfusion.XlsIO.IBorder contrBorder = borders[index];

            Syncfusion.XlsIO.IRange cellRange = null;
            // Assumes the cell is a RangeImpl. The border set is read through its extended format
            // index, using the _extBorders cache first and the workbook's InnerExtFormats list
            // otherwise.
            int extendedFormatIndex = (cell as Syncfusion.XlsIO.Implementation.RangeImpl).ExtendedFormatIndex;
            Syncfusion.XlsIO.IBorders cellBorders = null;
            if (!_extBorders.TryGetValue(extendedFormatIndex, out cellBorders))
            {
                cellBorders = (cell as Syncfusion.XlsIO.Implementation.RangeImpl).Workbook.InnerExtFormats[extendedFormatIndex].Borders;
            }
            (cell.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = false;
            // The above-cell branch is taken only for a top edge that has a row above it. Any
            // other edge, including a top edge on row 1, goes to the below-cell branch when a row
            // below exists.
            if (isTop && row - 1 > 0)
            {
                cellRange = sheet[row - 1, column];
                (cellRange.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = false;
                int aboveFormatIndex = (cellRange as Syncfusion.XlsIO.Implementation.RangeImpl).ExtendedFormatIndex;
                Syncfusion.XlsIO.IBorders aboveBorders = null;
                if (!_extBorders.TryGetValue(aboveFormatIndex, out aboveBorders))
                {
                    aboveBorders = (cellRange as Syncfusion.XlsIO.Implementation.RangeImpl).Workbook.InnerExtFormats[aboveFormatIndex].Borders;
                }
                // The cell's own double top edge is drawn at once, without looking at the cell
                // above.
                if (cellBorders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeTop].LineStyle == Syncfusion.XlsIO.ExcelLineStyle.Double)
                {
                    (cell.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;
                    (cellRange.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;
                    return true;
                }
                // The facing edge for a top border is the bottom edge of the cell above.
                contrBorder = aboveBorders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeBottom];
            }
            else if (row + 1 < rowCount)
            {
                cellRange = sheet[row + 1, column];
                int belowFormatIndex = (cellRange as Syncfusion.XlsIO.Implementation.RangeImpl).ExtendedFormatIndex;
                Syncfusion.XlsIO.IBorders belowBorders = null;
                if (!_extBorders.TryGetValue(belowFormatIndex, out belowBorders))
                {
                    Syncfusion.XlsIO.Implementation.ExtendedFormatImpl format = (cellRange as Syncfusion.XlsIO.Implementation.RangeImpl).Workbook.InnerExtFormats[belowFormatIndex];
                    belowBorders = format.Borders;
                    // Borders of the cell below are cached by format index, except for pivot
                    // formats, which are read fresh each time.
                    if(!format.IsPivotFormat)
                        _extBorders.Add(belowFormatIndex, belowBorders);
                }
                (cellRange.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = false;
                if (cellBorders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeBottom].LineStyle == Syncfusion.XlsIO.ExcelLineStyle.Double)
                {
                    (cell.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;
                    (cellRange.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;
                    return true;
                }
                // The facing edge here is the top edge of the cell below.
                contrBorder = belowBorders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeTop];
            }
            else
            {
                (cell.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;
                return false;
            }
            
            // Drawn when the facing edge is empty or this cell's bottom edge is not double. In the
            // below-cell branch the bottom edge is already known not to be double, since a double
            // one returned earlier, so the result there is always true.
            bool result = contrBorder.LineStyle == Syncfusion.XlsIO.ExcelLineStyle.None ||
                (cellBorders[Syncfusion.XlsIO.ExcelBordersIndex.EdgeBottom].LineStyle != Syncfusion.XlsIO.ExcelLineStyle.Double);
            
            (cell.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;
            if (cellRange != null)
                (cellRange.CellStyle as Syncfusion.XlsIO.Implementation.CellStyle).AskAdjacent = true;

            return result;
        }

        private void DrawDoubleBorder(Syncfusion.XlsIO.IBorders borders, Syncfusion.XlsIO.IBorder border,
            float x1, float y1, float x2, float y2, Syncfusion.Pdf.Graphics.PdfGraphics graphics, Syncfusion.XlsIO.IRange cell, Syncfusion.Drawing.Color borderColor)
        {

            // One pen serves both strokes, so the inner and outer lines share width and color.
            PdfPen pen = CreatePen(border, borderColor);

            int deltaX = 0;
            int deltaY = 0;
            // The offset direction comes from the border object's own BorderIndex, not from the
            // edge index DrawBorder received.
            Syncfusion.XlsIO.ExcelBordersIndex borderIndex = (border as Syncfusion.XlsIO.Implementation.BorderImpl).BorderIndex;
            // Chooses the outward unit direction for the edge: bottom moves down (+1 y), top up,
            // left and right sideways, and any other index, such as a diagonal, moves by one on
            // both axes.
            switch (borderIndex)
            {
                case Syncfusion.XlsIO.ExcelBordersIndex.EdgeBottom:
                    deltaX = 0;
                    deltaY = 1;
                    break;
                case Syncfusion.XlsIO.ExcelBordersIndex.EdgeLeft:
                    deltaX = -1;
                    deltaY = 0;
                    break;
                case Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight:
                    deltaX = 1;
                    deltaY = 0;
                    break;
                case Syncfusion.XlsIO.ExcelBordersIndex.EdgeTop:
                    deltaX = 0;
                    deltaY = -1;
                    break;
                default:
                    deltaX = 1;
                    deltaY = 1;
                    break;
            }

            // The inner line is offset against the delta and the outer line along it. For a bottom
            // edge at y = 100, the inner line starts at y 99 and the outer at y 101, before
            // UpdateBorderDelta adjusts the ends.
            DrawInnerBorderLine(graphics, pen, borders, borderIndex, x1, y1, x2, y2, deltaX, deltaY, cell);
            DrawOuterBorderLine(graphics, pen, borderIndex, x1, y1, x2, y2, deltaX, deltaY, cell);
        }
        private void DrawOuterBorderLine(PdfGraphics graphics, PdfPen pen,
            Syncfusion.XlsIO.ExcelBordersIndex borderIndex, float x1, float y1, float x2, float y2, int deltaX, int deltaY, Syncfusion.XlsIO.IRange cell)
        {
            Syncfusion.XlsIO.ExcelBordersIndex startIndex, endIndex;
            GetStartEndBorderIndex(borderIndex, out startIndex, out endIndex);

            int startX = deltaX;
            int endX = deltaX;
            int startY = deltaY;
            int endY = deltaY;

            // The neighbouring cell across the edge; a zero row or column is clamped to 1, so on
            // the first row or column the cell itself is read.
            int row = cell.Row + deltaY;
            int column = cell.Column + deltaX;
            if (column == 0) column = 1;
            if (row == 0) row = 1;

            Syncfusion.XlsIO.IBorders contrBorders = cell.Worksheet[row, column].Borders;

            // Two calls with the start and end indexes swapped compute the offsets of the line's
            // two ends separately, each passed by ref from the same initial delta.
            UpdateBorderDelta(cell.Worksheet, row, column,
                deltaX, deltaY,
                ref startX, ref startY, true, contrBorders, endIndex, startIndex, true);
            UpdateBorderDelta(cell.Worksheet, row, column,
                deltaX, deltaY,
                ref endX, ref endY, true, contrBorders, startIndex, endIndex, false);

            // Offsets are added, so the outer stroke lies on the outward side of the edge.
            graphics.DrawLine(pen, x1 + startX, y1 + startY, x2 + endX, y2 + endY);
        }

        private void DrawInnerBorderLine(PdfGraphics graphics, PdfPen pen, Syncfusion.XlsIO.IBorders borders,
            Syncfusion.XlsIO.ExcelBordersIndex borderIndex, float x1, float y1, float x2, float y2, int deltaX, int deltaY, Syncfusion.XlsIO.IRange cell)
        {

            Syncfusion.XlsIO.ExcelBordersIndex endIndex, startIndex;
            GetStartEndBorderIndex(borderIndex, out startIndex, out endIndex);

            int startX = deltaX;
            int endX = deltaX;
            int startY = deltaY;
            int endY = deltaY;


            int row = cell.Row;
            int column = cell.Column;
            Syncfusion.XlsIO.IWorksheet sheet = cell.Worksheet;

            // Uses the cell's own borders and the negated delta, so the ends are fitted against
            // edges inside this cell rather than the neighbour.
            UpdateBorderDelta(sheet, row, column,
                -deltaX, -deltaY,
                ref startX, ref startY, false, borders, endIndex, startIndex, true);
            UpdateBorderDelta(sheet, row, column,
                -deltaX, -deltaY, 
                ref endX, ref endY, false, borders, startIndex, endIndex, false);

            // Offsets are subtracted here, placing this stroke on the inner side of the edge.
            graphics.DrawLine(pen, x1 - startX, y1 - startY, x2 - endX, y2 - endY);
        }
        private void DrawOrdinaryBorder(Syncfusion.XlsIO.IBorder border, float x1, float y1, float x2, float y2, PdfGraphics graphics, Syncfusion.Drawing.Color borderColor, Syncfusion.XlsIO.ExcelBordersIndex index)
        {
            if (border.LineStyle != Syncfusion.XlsIO.ExcelLineStyle.None)
            {
                PdfPen pen = CreatePen(border, borderColor);
                // For pens other than 0.5 wide, top and bottom lines are lengthened by half the
                // pen width at both ends, and a right edge only at its start. With width 2,
                // halfWidth is 1 and a top line runs from x1 - 1 to x2 + 1. Left and diagonal
                // edges are not adjusted.
                if (pen.Width != 0.5)
                {
                    float halfWidth = pen.Width / 2;
                    switch (index)
                    {
                        case Syncfusion.XlsIO.ExcelBordersIndex.EdgeTop:
                            x1 -= halfWidth;
                            x2 += halfWidth;
                            break;
                        case Syncfusion.XlsIO.ExcelBordersIndex.EdgeRight:
                            y1 -= halfWidth;
                            break;
                        case Syncfusion.XlsIO.ExcelBordersIndex.EdgeBottom:
                            x1 -= halfWidth;
                            x2 += halfWidth;
                            break;
                    }
                }
                graphics.DrawLine(pen, x1, y1, x2, y2);
            }
        }
        /// <summary>
        /// Draws the images.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        private PdfDocument DrawImages(Syncfusion.XlsIO.Implementation.WorksheetImpl sheet)
        {
            // The pictures are merged into one bitmap sized to reach the furthest right and bottom
            // picture edges, then scaled onto a single new page.
            Syncfusion.XlsIO.IPictures imageCollection = sheet.Pictures;
            List<int> height = new List<int>();
            List<int> width = new List<int>();
            // The printable area is the page size minus the margins; it bounds the scaled picture.
            float pageBreakHeight = _pdfDocument.PageSettings.Height - (_pdfDocument.PageSettings.Margins.Top + _pdfDocument.PageSettings.Margins.Bottom);
            float pageBreakWidth = _pdfDocument.PageSettings.Width - (_pdfDocument.PageSettings.Margins.Left + _pdfDocument.PageSettings.Margins.Right);
            int count = imageCollection.Count;
            for (int i = 0; i < count; i++)
            {
                Syncfusion.XlsIO.IPictureShape pictureShape = imageCollection[i];
                // Each bottom extent is truncated to int: top 10.7 plus height 20.5 gives 31.
                height.Add((int)(pictureShape.TopDouble + pictureShape.HeightDouble));
                width.Add((int)(pictureShape.LeftDouble + pictureShape.WidthDouble));
            }
            int maxValueHeight = GetMaxValue(height);
            int maxValueWidth = GetMaxValue(width);
            // Canvas origin matches the sheet's picture coordinates, so each picture can be drawn
            // at its own left and top.
            Syncfusion.Drawing.SkiaSharpHelper.Image image = new Syncfusion.Drawing.SkiaSharpHelper.Bitmap(maxValueWidth, maxValueHeight);
            using (Syncfusion.Drawing.SkiaSharpHelper.Graphics canvasGraphics = Syncfusion.Drawing.SkiaSharpHelper.Graphics.FromImage(image))
            {
                // White fill first, so areas no picture covers are not left transparent.
                canvasGraphics.FillRectangle(Syncfusion.Drawing.SkiaSharpHelper.Brushes.White, new Syncfusion.Drawing.Rectangle(0, 0, maxValueWidth, maxValueHeight));
                foreach (Syncfusion.XlsIO.IPictureShape pictureShape in imageCollection)
                {
                    canvasGraphics.DrawImage(pictureShape.Picture, new Syncfusion.Drawing.Rectangle((int)pictureShape.LeftDouble, (int)pictureShape.TopDouble, (int)pictureShape.WidthDouble, (int)pictureShape.HeightDouble));
                }
            }
            // A page is added to the shared _pdfDocument even when the image conversion below
            // returns null, leaving that page blank.
            PdfGraphics pageGraphics = _pdfDocument.Pages.Add().Graphics;
            // Both page limits are truncated to int before scaling.
            Syncfusion.Drawing.SkiaSharpHelper.Image scaledPicture = GetScaledPicture(image, (int)pageBreakWidth, (int)pageBreakHeight);
            PdfImage pdfImage = GetPdfImage(scaledPicture, null);
            if (pdfImage != null)
            {
                // Drawn at the page graphics' origin, using the scaled size.
                pageGraphics.DrawImage(pdfImage, new Syncfusion.Drawing.RectangleF(0, 0, scaledPicture.Width, scaledPicture.Height));
            }
            // The PDF image holds its own copy, so the canvas and its scaled copy are released.
            scaledPicture.Dispose();
            image.Dispose();
            // Emptied lists are released only when they held entries.
            if (height.Count != 0)
            {
                height.Clear();
                height = null;
            }
            if (width.Count != 0)
            {
                width.Clear();
                width = null;
            }
            // Returns the same shared document the new page was added to.
            return _pdfDocument;
        }
    }
}
