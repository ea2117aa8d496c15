/*
 * Paints cell backgrounds into the PDF: solid fills, hatch patterns, linear gradients and the bars
 * of conditional-format data bars. DrawBackground(IRange, ...) chooses the extended format for a
 * cell. It takes the cell style first, then a pivot table page-filter or layout format, or a
 * conditional format from _sortedListCf. It hands that format to the format-based DrawBackground
 * overload, which first trims the rectangle through DrawDataBar for merged data-bar cells and then
 * picks a brush. DrawMergedBackground turns a merged region's printed part into a rectangle using
 * the row and column size getters and GetMergedWidth, then calls that same overload. The fields
 * _pivotTableRange and _pivotImpl are set when a pivot table's top-left cell is met and stay set
 * for the cells drawn after it.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotTables;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.XlsIO.Parser;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Syncfusion.Drawing.SkiaSharpHelper;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Methods
        /// <summary>
        /// Returns new RectangleF(left, top, right, bottom), so right and bottom come back as the
        /// bar's width and height, not as edges. It also writes NegativeFillColor into
        /// xf.DataBarColor in some cases, which changes the format object for every later use.
        /// </summary>
        private RectangleF DrawDataBar(ExtendedFormatStandAlone xf, float dataBarPercent, float left,
            float right, float top, float bottom, float x, float y, float width, float height,
            WorksheetImpl sheet, PdfGraphics graphics, MigrantRangeImpl cell)
        {
            // When dataBarPercent equals int.MinValue nothing is computed or drawn, and the four
            // edge arguments come back unchanged in the same order.
            if (dataBarPercent != int.MinValue)
            {
                bool isNegativeBar = xf.IsNegativeBar;
                // This branch is entered whenever NegativeBarPoint is above zero; in that case a
                // dashed axis line is placed inside the cell and the bar grows from it.
                if (isNegativeBar && xf.NegativeBarPoint > 0 || xf.NegativeBarPoint > 0)
                {
                    // NegativeBarPoint is a fraction of the cell width; with width 100 and point
                    // 0.4 the axis sits 40 points right of left.
                    float valueAxis = (float)(width * xf.NegativeBarPoint);
                    PdfPen penLine = new PdfPen(xf.BarAxisColor, 1);
                    penLine.DashStyle = PdfDashStyle.Dash;
                    //* if the option blackAndWhite is true then don't draw a dashed line.
                    if (!sheet.PageSetup.BlackAndWhite)
                        graphics.DrawLine(penLine, new PointF(left + valueAxis, y), new PointF(left + valueAxis, y + height));
                    // The sign is read from xf.DataBarPercent, because the dataBarPercent argument
                    // arrives as an absolute value. A negative value grows the bar leftward from
                    // the axis.
                    if (xf.DataBarPercent < 0)
                    {
                        //* this 0.5 is the width of the line.So the update should be in relation to this width.
                        //* So the update of the x coord is performed.
                        if (xf.HasDataBarBorder)
                        {
                            // Worked case without a border: x = 0, valueAxis = 40 and percent 0.5
                            // give x = 0 + 40 - 20 + 0.5 = 20.5, then right = 0 + 40 - 20.5 - 0.5
                            // = 19. The bar ends half a point before the axis line.
                            if (dataBarPercent == 1)
                                x = x + valueAxis - valueAxis * dataBarPercent + 1 + ScriptFactor;
                            else
                                x = x + valueAxis - valueAxis * dataBarPercent + 1;
                            right = left + valueAxis - x - 1;
                        }
                        else
                        {
                            if (dataBarPercent == 1)
                                x = x + valueAxis - valueAxis * dataBarPercent + 0.5f + 1;
                            else
                                x = x + valueAxis - valueAxis * dataBarPercent + 0.5f;
                            right = left + valueAxis - x - 0.5f;
                        }

                        // A bar on the negative side takes NegativeFillColor, unless the direction
                        // is right-to-left, where the positive branch does this instead.
                        if (xf.DataBarDirection != DataBarDirection.rightToLeft)
                        {
                            xf.DataBarColor = xf.NegativeFillColor;
                        }
                    }
                    else
                    {
                        //* this 0.5 is the width of the line.So the update should be in relation to this width.
                        //* So the update of the width is performed.
                        if (xf.HasDataBarBorder)
                        {
                            // On the positive side the bar length is a share of the space right of
                            // the axis. Width 100, axis 40, percent 0.5 and no border give right =
                            // 60 * 0.5 - 0.5 = 29.5, starting at x = 40.5.
                            if (dataBarPercent == 1)
                                right = (width - valueAxis) * dataBarPercent - 1 - ScriptFactor;
                            else
                                right = (width - valueAxis) * dataBarPercent - 1;
                            x = x + valueAxis + 1;
                        }
                        else
                        {
                            if (dataBarPercent == 1)
                                right = (width - valueAxis) * dataBarPercent - 0.5f - ScriptFactor;
                            else
                                right = (width - valueAxis) * dataBarPercent - 0.5f;

                            x = x + valueAxis + 0.5f;
                        }

                        if (xf.DataBarDirection == DataBarDirection.rightToLeft)
                        {
                            xf.DataBarColor = xf.NegativeFillColor;
                        }
                    }

                    //* update the left to be x.
                    left = x;
                }
                else
                //* the width measures the amount to fill in the data bar.
                {

                    // With no axis the bar length is a plain share of the cell width; width 80 at
                    // 0.25 gives 20.
                    right = width * dataBarPercent;
                }
                bool hasBorder = xf.HasDataBarBorder;
                DataBarDirection dataBarDirection = xf.DataBarDirection;
                //* if value is negative then update the x to fill the cells from the right.
                if (dataBarDirection == DataBarDirection.rightToLeft && dataBarDirection != DataBarDirection.context
                    || (xf.MinValue < 0 && xf.MaxValue < 0))
                {
                    // Trace: x = 10, width 100 and percent 0.3 give x = 100 - 10 = 90, then 90 -
                    // 30 = 60, so the bar spans 60 to 90.
                    if (x > width)
                        x = x + width;
                    else
                        x = width - x;
                    x = x - width * dataBarPercent;
                }

                // The four padding cases below apply only when NegativeBarPoint is zero. An axis
                // bar keeps the left it got above. These cases shrink the length by 3.2, 2, 2.5 or
                // 1 and move left to x + 2, or to x for a partial right-to-left bar.
                if (dataBarPercent == 1 && dataBarDirection != DataBarDirection.rightToLeft && xf.NegativeBarPoint == 0)
                {
                    right = right - 3.2f;

                    left = x + 2;
                }
                if (dataBarPercent != 1 && dataBarDirection != DataBarDirection.rightToLeft && xf.NegativeBarPoint == 0)
                {
                    right = right - 2;

                    left = x + 2;
                }

                if (dataBarPercent == 1 && dataBarDirection == DataBarDirection.rightToLeft && xf.NegativeBarPoint == 0)
                {
                    right = right - 2.5f;

                    left = x + 2;
                }
                if (dataBarPercent != 1 && dataBarDirection == DataBarDirection.rightToLeft && xf.NegativeBarPoint == 0)
                {
                    right = right - 1;

                    left = x;
                }

                // The bar is inset 2.5 from the row top, and bottom becomes a height 5 less than
                // the row. A row 20 high gives a bar 15 high starting at y + 2.5.
                top = y + 2.5f;
                bottom = height - 5;

                double val;
                // The parse result is not checked. On failure val stays 0 and the colour is left
                // alone; only a value below zero forces NegativeFillColor.
                double.TryParse(cell.CalculatedValue, out val);
                if (val < 0)
                {
                    xf.DataBarColor = xf.NegativeFillColor;
                }

                // A border is drawn only for a bar with a nonzero length, an enabled border and
                // colour output. The pen follows the sign of DataBarPercent. A negative value uses
                // the negative border colour only when IsNegativeBar is set, and a zero value
                // leaves the pen null, so nothing is drawn.
                if (hasBorder && right != 0 && !(sheet.PageSetup.BlackAndWhite))
                {
                    RectangleF barBorder = new RectangleF(left, top, right, bottom);
                    PdfPen barPen = null;
                    if (isNegativeBar && xf.DataBarPercent < 0)
                    {
                        barPen = new PdfPen(xf.NegativeDataBarBorderColor);
                    }
                    else if (xf.DataBarPercent > 0)
                    {
                        barPen = new PdfPen(xf.DataBarBorderColor);
                    }

                    if (barPen != null)
                    {
                        graphics.DrawRectangle(barPen, barBorder);
                    }
                }
            }
            return new RectangleF(left, top, right, bottom);
        }

        /// <summary>
        /// Method to check whether cell is merged or not
        /// </summary>
        /// <param name="cell">IRange cell.</param>
        private bool IsMerged(IRange cell)
        {
            // The lookup key is RangeImpl.GetCellIndex(column, row). Only a cell whose index is a
            // key in _mergedRegions counts as merged.
            if (_mergedRegions.ContainsKey(RangeImpl.GetCellIndex(cell.Column, cell.Row)))
                return true;
            

            return false;
        }
        /// <summary>
        /// Later assignments win over earlier ones. The order is cell style first, then the
        /// page-filter label or value, then the pivot layout format for a cell inside the pivot
        /// range, or else the conditional format. The result may stay null when the cell style is
        /// not a CellStyle and no other source applies.
        /// </summary>
        private void DrawBackground(IRange cell, RectangleF rectangle, PdfGraphics graphics)
        {
            ExtendedFormatImpl extendedFormatImpl = null;
            // These stay 1 until a pivot table location has been found.
            int pivotTableRow = 1;
            int pivotTableColumn = 1;
            var cellStyle = cell.CellStyle as CellStyle;
            if (cellStyle is not null)
                extendedFormatImpl = cellStyle.Wrapped;
            // A pivot table is picked up only when this cell is its location's top-left cell. If
            // several match, the last one wins. The chosen table stays in the fields for later
            // calls.
            for (int i = 0; i < cell.Worksheet.PivotTables.Count; i++)
            {
                if (cell.Worksheet.PivotTables[i].Location is not null
                    && cell.Row == cell.Worksheet.PivotTables[i].Location.Row
                    && cell.Column == cell.Worksheet.PivotTables[i].Location.Column)
                {
                    this._pivotTableRange = cell.Worksheet.PivotTables[i].Location;
                    _pivotImpl = cell.Worksheet.PivotTables[i] as PivotTableImpl;
                }

            }
            if (this._pivotTableRange is not null)
            {
                pivotTableRow = this._pivotTableRange.Row;
                pivotTableColumn = this._pivotTableRange.Column;
            }
            PivotTableStyleRenderer renderer = new PivotTableStyleRenderer(cell.Worksheet);
            if (cell.Worksheet.PivotTables.Count != 0 && _pivotImpl is not null)
            {
                if (_pivotImpl.PageFields.Count != 0)
                {
                    // Page-filter cells sit two rows above the pivot's first row: the label in its
                    // first column, the value one column to the right. A pivot at row 5, column 2
                    // gives a label at row 3, column 2 and a value at row 3, column 3.
                    if (pivotTableRow - 2 == cell.Row && pivotTableColumn == cell.Column)
                    {
                        extendedFormatImpl = renderer.GetPageFilterLabel(_pivotImpl.BuiltInStyle);
                    }
                    if (pivotTableRow - 2 == cell.Row && pivotTableColumn + 1 == cell.Column)
                    {
                        extendedFormatImpl = renderer.GetPageFilterValue(_pivotImpl.BuiltInStyle);
                    }
                }
            }
            // The range test uses LastRow and LastColumn, so a multi-cell range must lie wholly
            // inside the pivot range to take the layout path.
            if (this._pivotTableRange is not null
                && this._pivotTableRange.Row <= cell.Row && this._pivotTableRange.LastRow >= cell.LastRow
                && this._pivotTableRange.Column <= cell.Column && this._pivotTableRange.LastColumn >= cell.LastColumn
                && _pivotImpl is not null && _pivotImpl.PivotLayout is not null)
            {
                int pivotRowOffset = cell.Row - pivotTableRow;
                PivotTableOptions pivotTableOptions = _pivotImpl.Options as PivotTableOptions;
                // Without a values row, the layout is indexed by the cell's offset from the
                // pivot's top-left. The column offset must be within that layout row's entries.
                if (!_pivotImpl.Options.ShowValuesRow && cell.Row - pivotTableRow <= _pivotImpl.PivotLayout.maxRowCount &&
                   _pivotImpl.PivotLayout[pivotRowOffset].Count > cell.Column - pivotTableColumn)
                {
                    // A layout format replaces the cell's own only when the cell colour's Name
                    // equals that of opaque or fully transparent white. A cell with any other
                    // colour keeps its style.
                    if (cell.CellStyle.Color.Name == Drawing.Color.FromArgb(255, 255, 255, 255).Name ||
                        cell.CellStyle.Color.Name == Drawing.Color.FromArgb(0, 255, 255, 255).Name)
                    {
                        extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pivotTableRow, cell.Column - pivotTableColumn].XF;
                    }
                }
                else if (_pivotImpl.Options.ShowValuesRow && pivotTableOptions is not null
                    && pivotTableOptions.IsValuesRowAdded && cell.Row - pivotTableRow <= _pivotImpl.PivotLayout.maxRowCount + 1
                    && (cell.Row - pivotTableRow == 0 ? _pivotImpl.PivotLayout[pivotRowOffset].Count > cell.Column - pivotTableColumn
                    : _pivotImpl.PivotLayout[pivotRowOffset - 1].Count > cell.Column - pivotTableColumn))
                {
                    if (cell.CellStyle.Color.Name == Drawing.Color.FromArgb(255, 255, 255, 255).Name ||
                        cell.CellStyle.Color.Name == Drawing.Color.FromArgb(0, 255, 255, 255).Name)
                    {
                        if (pivotRowOffset == 0)
                        {
                            extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pivotTableRow, cell.Column - pivotTableColumn].XF;
                        }
                        else if (pivotRowOffset > 0)
                        {
                            extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pivotTableRow - 1, cell.Column - pivotTableColumn].XF;
                        }
                    }
                }
                else if (cell.Row - pivotTableRow <= _pivotImpl.PivotLayout.maxRowCount &&
                   _pivotImpl.PivotLayout[pivotRowOffset].Count > cell.Column - pivotTableColumn)
                {
                    if (cell.CellStyle.Color.Name == Drawing.Color.FromArgb(255, 255, 255, 255).Name ||
                           cell.CellStyle.Color.Name == Drawing.Color.FromArgb(0, 255, 255, 255).Name)
                    {
                        extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pivotTableRow, cell.Column - pivotTableColumn].XF;
                    }
                }
            }
            else
            {
                // The key puts the row in the bits above ColumnBitsInCellIndex and the column in
                // the bits below, the same key the other overload uses. Cells inside a pivot range
                // never reach this conditional-format lookup.
                long? index = (((long)cell.Row << ColumnBitsInCellIndex) + cell.Column);
                if (_sortedListCf.ContainsKey((long)index))
                {
                    _sortedListCf.TryGetValue((long)index, out ExtendedFormatImpl? conditionalFormat);
                    extendedFormatImpl = conditionalFormat;
                }
            }
            DrawBackground(extendedFormatImpl, rectangle, graphics, cell);
        }

        private void DrawBackground(IInternalExtendedFormat internalExtendedFormat, RectangleF rect, PdfGraphics graphics, IRange cell)
        {
            ExtendedFormatStandAlone xf = internalExtendedFormat as ExtendedFormatStandAlone;
            // The data-bar trimming runs only when data bars are active, the format is a
            // stand-alone format with a data bar, and the cell is in _mergedRegions. The rectangle
            // is then replaced by what DrawDataBar returns.
            if (_isDataBar && xf is not null && xf.HasDataBar && IsMerged(cell))
            {

                WorksheetImpl sheet = cell.Parent as WorksheetImpl;
                MigrantRangeImpl migrantRange = new MigrantRangeImpl(sheet is not null ? sheet.Application : null, sheet);
                // The absolute value is passed in. DrawDataBar reads the sign again from
                // xf.DataBarPercent.
                float dataBarPercent = Math.Abs(xf.DataBarPercent);
                rect = this.DrawDataBar(xf, dataBarPercent, rect.Left, rect.Right, rect.Top, rect.Bottom,
                    rect.X, rect.Y, rect.Width, rect.Height, sheet, graphics, migrantRange);
                }
            // A rectangle with zero or negative width or height draws nothing.
            if (rect.Height > 0 && rect.Width > 0)
            {
                bool cfSet = false;

                PdfBrush brush = null;
                long? index = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column;

                // cfSet marks a cell with a conditional-format entry. Only the plain no-pattern
                // path reads it.
                if (_sortedListCf.ContainsKey((long)index))
                {
                    cfSet = true;
                }

                RectangleF updatedSize = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                // With AutoTag on and the scaled page smaller than the page template, the gradient
                // bounds are scaled while the drawn rectangle is not. A template 600 wide scaled
                // to 300 gives a factor of 0.5, so X 100 and width 40 become 50 and 20.
                if (ExcelToPdfSettings.AutoTag)
                {
                    if (_scaledPageWidth < _pdfPageTemplate.Width || (_scaledPageHeight < _pdfPageTemplate.Height))
                    {
                        float scaledAxisX = _scaledPageWidth / _pdfPageTemplate.Width;
                        float scaledAxisY = _scaledPageHeight / _pdfPageTemplate.Height;
                        updatedSize = new RectangleF(rect.X * scaledAxisX, rect.Y * scaledAxisY, rect.Width * scaledAxisX, rect.Height * scaledAxisY);
                    }
                }
                if (internalExtendedFormat.FillPattern == ExcelPattern.None)
                {
                    if (_isDataBar)
                    {
                        if (xf is not null && xf.HasDataBar && xf.HasGradientFill)
                        {
                            // The gradient runs white to bar colour from left to right for a
                            // positive left-to-right value or a negative right-to-left value.
                            // Every other case reverses it.
                            if ((xf.DataBarDirection == DataBarDirection.rightToLeft && xf.CellValue < 0) ||
                                    (xf.DataBarDirection != DataBarDirection.rightToLeft && xf.CellValue > 0))
                            {
                                brush = new PdfLinearGradientBrush(updatedSize, new PdfColor(Color.White), new PdfColor(NormalizeColor(xf.DataBarColor)), PdfLinearGradientMode.Horizontal);
                            }
                            else
                            {
                                brush = new PdfLinearGradientBrush(updatedSize, new PdfColor(NormalizeColor(xf.DataBarColor)), new PdfColor(Color.White), PdfLinearGradientMode.Horizontal);
                            }
                        }
                        else if (xf is not null)
                        {
                            brush = new PdfSolidBrush(NormalizeColor(xf.DataBarColor));
                        }
                    }
                    else
                    {
                        // A plain cell without a pattern is shrunk: (10, 10, 50, 20) becomes (11,
                        // 11, 47, 17) before the borders adjust it further. It is filled with the
                        // conditional-format colour when cfSet is true, otherwise with a
                        // transparent brush.
                        rect.Offset(1, 1);
                        rect.Width -= 3;
                        rect.Height -= 3;
                        var border = internalExtendedFormat.Borders;
                        rect = UpdateRectangleCoordinates(rect, border);
                        if (!(_isDataBar) && cfSet && xf is not null)
                        {
                            brush = new PdfSolidBrush(NormalizeColor(xf.Color));
                        }
                        else
                        {
                            brush = PdfBrushes.Transparent;
                        }
                    }
                    // Returning here keeps the no-pattern case away from the hatch and solid-fill
                    // code below.
                    graphics.DrawRectangle(brush, rect);
                    return;
                }
                
                // In black-and-white mode a hatch pattern is not rendered. The else branch paints
                // the cell white instead.
                if (RangeImpl.GetHatchStyle(internalExtendedFormat.FillPattern) != HatchStyle.None && !(_workSheet.PageSetup.BlackAndWhite))
                {
                    Syncfusion.Drawing.SkiaSharpHelper.HatchStyle hatchStyle = RangeImpl.GetHatchStyle(internalExtendedFormat.FillPattern);
                    // PatternColor goes in as the HatchBrush's second argument and Color as its
                    // third.
                    Color backgroundColor = NormalizeColor(internalExtendedFormat.PatternColor);
                    Color foreColor = NormalizeColor(internalExtendedFormat.Color);

                    Syncfusion.Drawing.SkiaSharpHelper.HatchBrush hatchBrush = new Syncfusion.Drawing.SkiaSharpHelper.HatchBrush(hatchStyle, backgroundColor, foreColor);
                    // The bitmap size is cast to int, so a side under 1 would give a zero-sized
                    // bitmap. A width of 0.4 is raised to 1.
                    if (rect.Width < 1)
                    {
                        rect.Width = 1;
                    }
                    if(rect.Height < 1)
                    {
                        rect.Height = 1;
                    }
                    // The hatch is rasterised into a bitmap of whole pixels, encoded as PNG at
                    // quality 100, and drawn stretched over rect. The stream, graphics, bitmap and
                    // brush are then disposed.
                    Syncfusion.Drawing.SkiaSharpHelper.Bitmap image = new Syncfusion.Drawing.SkiaSharpHelper.Bitmap((int)rect.Width, (int)rect.Height);
                    Syncfusion.Drawing.SkiaSharpHelper.Graphics hatchGraphics = Syncfusion.Drawing.SkiaSharpHelper.Graphics.FromImage(image);
                    hatchGraphics.FillRectangle(hatchBrush, 0, 0, rect.Width, rect.Height);
                    System.IO.Stream stream = new System.IO.MemoryStream();
                    hatchGraphics.SkSurface.Snapshot().Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).SaveTo(stream);
                    if(stream != null)
                    {
                        graphics.DrawImage(graphics.GetImage(stream, _pdfDocument), rect);
                    }
                    stream.Dispose();
                    hatchGraphics.Dispose();
                    image.Dispose();
                    hatchBrush.Dispose();
                }
                else
                {
                    // Data-bar brushes here follow the same rules as in the no-pattern path above.
                    if (_isDataBar)
                    {
                        if (xf is not null && xf.HasDataBar && xf.HasGradientFill)
                        {
                            if ((xf.DataBarDirection == DataBarDirection.rightToLeft && xf.CellValue < 0) ||
                                    (xf.DataBarDirection != DataBarDirection.rightToLeft && xf.CellValue > 0))
                            {
                                brush = new PdfLinearGradientBrush(updatedSize, new PdfColor(Color.White), new PdfColor(NormalizeColor(xf.DataBarColor)), PdfLinearGradientMode.Horizontal);
                            }
                            else
                            {
                                brush = new PdfLinearGradientBrush(updatedSize, new PdfColor(NormalizeColor(xf.DataBarColor)), new PdfColor(Color.White), PdfLinearGradientMode.Horizontal);
                            }
                        }
                        else if (xf is not null)
                        {
                            brush = new PdfSolidBrush(NormalizeColor(xf.DataBarColor));
                        }
                    }
                    else
                    {
                        brush = GetBrush(internalExtendedFormat, rect);
                    }
                    // Black-and-white mode overrides any brush chosen above with solid white.
                    if (_workSheet.PageSetup.BlackAndWhite)
                        brush = new PdfSolidBrush(Color.White);
                    graphics.DrawRectangle(brush, rect);
                }
            }
        }
        /// <summary>
        /// Builds a gradient brush whose angle depends on the style, the variant and the
        /// rectangle's proportions. It applies the same AutoTag scaling as the background code.
        /// </summary>
        private PdfBrush GetLinearGradientBrush(IGradient gradient, RectangleF rect)
        {
            if (ExcelToPdfSettings.AutoTag)
            {
                if (_scaledPageWidth < _pdfPageTemplate.Width || (_scaledPageHeight < _pdfPageTemplate.Height))
                {
                    float scaledAxisX = _scaledPageWidth / _pdfPageTemplate.Width;
                    float scaledAxisY = _scaledPageHeight / _pdfPageTemplate.Height;
                    rect = new RectangleF(rect.X * scaledAxisX, rect.Y * scaledAxisY, rect.Width * scaledAxisX, rect.Height * scaledAxisY);
                }
            }
            PdfLinearGradientBrush brush = null;
            // The diagonal angle is atan(width / height) in degrees: a square gives 45, and width
            // 100 with height 50 gives about 63.4. A zero height makes the ratio infinite, which
            // gives 90.
            float originalangle = (float)(Math.Atan((double)(rect.Width / rect.Height)) * 180 / Math.PI);
            float angle = 0F;
            // A style or variant not matched below leaves the angle at 0. Variant 2 turns each
            // base angle by 180 degrees.
            switch (gradient.GradientStyle)
            {
                case ExcelGradientStyle.Vertical:
                    switch (gradient.GradientVariant)
                    {
                        case ExcelGradientVariants.ShadingVariants_1:
                        case ExcelGradientVariants.ShadingVariants_3:
                            angle = 0f;
                            break;
                        case ExcelGradientVariants.ShadingVariants_2:
                            angle = 180f;
                            break;
                    }
                    break;
                case ExcelGradientStyle.Diagonl_Up:
                    switch (gradient.GradientVariant)
                    {
                        case ExcelGradientVariants.ShadingVariants_1:
                        case ExcelGradientVariants.ShadingVariants_3:
                            angle = originalangle;
                            break;
                        case ExcelGradientVariants.ShadingVariants_2:
                            angle = originalangle + 180;
                            break;
                    }
                    break;
                case ExcelGradientStyle.Horizontal:
                    switch (gradient.GradientVariant)
                    {
                        case ExcelGradientVariants.ShadingVariants_1:
                        case ExcelGradientVariants.ShadingVariants_3:
                            angle = 90f;
                            break;
                        case ExcelGradientVariants.ShadingVariants_2:
                            angle = 270f;
                            break;
                    }
                    break;
                case ExcelGradientStyle.Diagonl_Down:
                    switch (gradient.GradientVariant)
                    {
                        case ExcelGradientVariants.ShadingVariants_1:
                        case ExcelGradientVariants.ShadingVariants_3:
                            angle = 180 - originalangle;
                            break;
                        case ExcelGradientVariants.ShadingVariants_2:
                            angle = 360 - originalangle;
                            break;
                    }
                    break;
            }
            // Variant 3 blends back, fore and back colours at 0, 0.5 and 1, so the fore colour
            // peaks in the middle. The two colours given to the constructor are replaced by
            // InterpolationColors.
            if (gradient.GradientVariant == ExcelGradientVariants.ShadingVariants_3)
            {
                List<PdfColor> listColors = new List<PdfColor>();
                List<float> positions = new List<float>();
                listColors.Add((PdfColor)NormalizeColor(gradient.BackColor));
                listColors.Add((PdfColor)NormalizeColor(gradient.ForeColor));
                listColors.Add((PdfColor)NormalizeColor(gradient.BackColor));
                positions.Add(0f);
                positions.Add(0.5f);
                positions.Add(1f);
                PdfColorBlend blend = new PdfColorBlend();
                blend.Colors = listColors.ToArray();
                blend.Positions = positions.ToArray();
                brush = new PdfLinearGradientBrush(rect, new PdfColor(NormalizeColor(gradient.ForeColor)), new PdfColor(NormalizeColor(gradient.ForeColor)), angle);
                brush.InterpolationColors = blend;
            }
            else
            {
                brush = new PdfLinearGradientBrush(rect, new PdfColor(NormalizeColor(gradient.BackColor)), new PdfColor(NormalizeColor(gradient.ForeColor)), angle);
            }
            return brush;
        }

        private void DrawMergedBackground(WorksheetImpl sheet, MergeCellsRecord.MergedRegion mergedRegion, int firstRow, int firstColumn,
                                                                int lastRow, int lastColumn, PdfGraphics graphics, float originalWidth, float startX, float startY)
        {
            // The fill comes from the merged region's own format, not from a single cell's style.
            ExtendedFormatImpl styleObject = sheet.MergeCells.GetFormat(mergedRegion);

            // RowFrom and ColumnFrom are zero-based, so 1 is added before they are passed to the
            // size getters and compared with the printed rows and columns.
            float mergedY = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetSize(mergedRegion.RowFrom + 1), PdfGraphicsUnit.Point);
            float mergedX = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetSize(mergedRegion.ColumnFrom + 1), PdfGraphicsUnit.Point);

            // The start is clipped to the printed area: a region that begins above firstRow or
            // left of firstColumn starts at firstRow or firstColumn.
            int rowIndex = firstRow > mergedRegion.RowFrom + 1 ? firstRow : mergedRegion.RowFrom + 1;
            int columnIndex = firstColumn > mergedRegion.ColumnFrom + 1 ? firstColumn : mergedRegion.ColumnFrom + 1;

            // The offset is the total from the printed start to the clipped start, less the size
            // of the region's first row or column. Converted to points, it is then added to the
            // page origin below.
            mergedY = Pdf_UnitConverter.ConvertFromPixels(this.RowHeightGetter.GetTotal(firstRow, rowIndex), PdfGraphicsUnit.Point) - mergedY;
            mergedX = Pdf_UnitConverter.ConvertFromPixels(this.ColumnWidthGetter.GetTotal(firstColumn, columnIndex), PdfGraphicsUnit.Point) - mergedX;

            mergedY = mergedY + startY;
            mergedX = mergedX + startX;

            // In right-to-left layout the left edge is mirrored against originalWidth. The width
            // is subtracted later, so the rectangle extends leftward from the mirrored point.
            if (this._excelToPdfSettings.EnableRTL)
            {
                mergedX = originalWidth - mergedX;
            }

            // The height runs from the clipped first row to the region's last row, so rows above
            // the printed area are not counted.
            float merged_height = this.RowHeightGetter.GetTotal(rowIndex, mergedRegion.RowTo + 1);
            merged_height = Pdf_UnitConverter.ConvertFromPixels(merged_height, PdfGraphicsUnit.Point);

            float merged_width = GetMergedWidth(firstColumn, lastColumn, mergedRegion.ColumnFrom + 1, mergedRegion.ColumnTo + 1);
            float totalWidth = this.ColumnWidthGetter.GetTotal(firstColumn, lastColumn);
            totalWidth = Pdf_UnitConverter.ConvertFromPixels(totalWidth, PdfGraphicsUnit.Point);
            merged_width = Pdf_UnitConverter.ConvertFromPixels(merged_width, PdfGraphicsUnit.Point);
            // A width larger than the total printed width is cut back to that total less the
            // offset already used.
            if (merged_width > totalWidth)
            {
                merged_width = totalWidth - mergedX;
            }
            if (this._excelToPdfSettings.EnableRTL)
            {
                mergedX = mergedX - merged_width;
            }
            // The cell at the clipped first row and the region's first column stands for the whole
            // region. The background overload uses its position for the conditional-format and
            // merged-cell lookups.
            IRange rangeImpl = sheet[rowIndex, mergedRegion.ColumnFrom + 1];
            RectangleF rect = new RectangleF(mergedX, mergedY, merged_width, merged_height);
            // The rectangle is grown by one point in width and height, and only a region with a
            // positive size is drawn.
            if (merged_height > 0 && merged_width > 0)
            {
                rect.Width += 1;
                rect.Height += 1;
                this.DrawBackground(styleObject, rect, graphics, rangeImpl);
            }
            if (rangeImpl is not null)
                rangeImpl = null;

            if (styleObject is not null)
                styleObject = null;

            if (sheet is not null)
                sheet = null;

            if (mergedRegion is not null)
                mergedRegion = null;
            // The graphics are flushed only when AutoTag is off.
            if (!this.ExcelToPdfSettings.AutoTag && graphics is not null)
            {
                graphics.Flush();
                graphics = null;
            }
        }

        /// <summary>
        /// This totals the widths of the region's columns that fall within firstColumn..lastColumn.
        /// With printed columns 1..10 and region 8..12, it totals 8..10; with printed columns 4..10
        /// and region 2..6, it totals 4..6, the part printed from the page's first column on.
        /// </summary>
        private float GetMergedWidth(int firstColumn, int lastColumn, int mergedFirstColumn, int mergedLastColumn)
        {
            int startColumn = firstColumn;
            int endColumn = lastColumn;
            // A region starting at or before firstColumn keeps firstColumn as its start. A region
            // starting past lastColumn also keeps firstColumn as its start.
            if (mergedFirstColumn <= lastColumn && mergedFirstColumn > firstColumn)
            {
                startColumn = mergedFirstColumn;
            }

            if (mergedLastColumn <= lastColumn)
                endColumn = mergedLastColumn;
            else
                endColumn = lastColumn;
            return this.ColumnWidthGetter.GetTotal(startColumn, endColumn);
        }
        #endregion
    }
}
