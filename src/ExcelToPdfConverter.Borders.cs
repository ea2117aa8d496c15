/*
 * Draws the border of one worksheet cell onto a PDF page, resolving edges shared with neighbouring
 * cells, table colours and conditional formats. DrawBordersAsMSExcel is the entry point. It
 * gathers colour overrides, then takes one of two routes. When all four edges match, it draws a
 * single rectangle. Otherwise it groups the edges by line style through SortBorderLineStyle,
 * FillBorderLineStyle and RemoveUnwantedBorderStyle, orders same-style edges by darkness with
 * BorderColorContrast and SortDictionaryByValue, and passes each grouped edge to DrawAllBorders.
 * DrawAllBorders decides whether a left or top edge gives way to the neighbour's shared edge.
 * DrawSingleBorder applies the remaining rules and draws the line, lengthening later edges over
 * corners already drawn. The methods share _dicBorderLineStyle and _sortedBorders, which are
 * rebuilt on every call, and _tableBorderList, which grows as cells are drawn and is read when
 * their neighbours are drawn.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer;

internal partial class ExcelToPdfConverter : IDisposable
{
    #region Private Methods

    /// <summary>
    /// Draws every edge of one cell's border inside rect. lastCell selects special handling of the
    /// bottom edge. With 1, a cell with no bottom edge borrows the top edge of the row below. With
    /// 2, the bottom edge is suppressed for this draw. isConditonalFormat is forwarded to
    /// DrawAllBorders, where it switches off the neighbour priority rule.
    /// </summary>
    private void DrawBordersAsMSExcel(IBorders borders, RectangleF rect, PdfGraphics graphics, IRange cell, bool isConditonalFormat, int lastCell)
    {
        // Saved before lastCell 2 sets the bottom edge's style to None on the shared border
        // object, so the last step of this method can put it back.
        ExcelLineStyle bottomLineStyle = borders[ExcelBordersIndex.EdgeBottom].LineStyle;
        IBorder currentBorder;
        Color leftColor = Color.Empty;
        Color rightColor = Color.Empty;
        Color topColor = Color.Empty;
        Color bottomColor = Color.Empty;
        // Combined column and row key used for the table colour maps and the conditional-format
        // lookup.
        long cellIndex = RangeImpl.GetCellIndex(cell.Column, cell.Row);
        // Table colours apply only on sheets with list objects and a non-empty precomputed colour
        // map; otherwise all four colours stay Empty.
        if (_workSheet.ListObjects.Count != 0 && _tableBorderColorList is not null && _tableBorderColorList.Count != 0)
        {
            Dictionary<ExcelBordersIndex, Color>? borderColorList = null;
            if (_tableBorderColorList.TryGetValue(cellIndex, out borderColorList))
            {
                // Recording the cell in _tableBorderList lets DrawAllBorders, when it handles the
                // cell to the right or the cell below, find this cell's table edge colours.
                _tableBorderList.Add(cellIndex, borderColorList);
                // The colours are still Empty at this point, so each edge present in the map takes
                // its table colour.
                if (leftColor.IsEmpty)
                    borderColorList.TryGetValue(ExcelBordersIndex.EdgeLeft, out leftColor);
                if (rightColor.IsEmpty)
                    borderColorList.TryGetValue(ExcelBordersIndex.EdgeRight, out rightColor);
                if (topColor.IsEmpty)
                    borderColorList.TryGetValue(ExcelBordersIndex.EdgeTop, out topColor);
                if (bottomColor.IsEmpty)
                    borderColorList.TryGetValue(ExcelBordersIndex.EdgeBottom, out bottomColor);

                // The entry is kept when print title rows or columns are set, so a later call for
                // the same cell still finds it; otherwise it is dropped once used.
                if (_workSheet.PageSetup.PrintTitleRows == null && _workSheet.PageSetup.PrintTitleColumns == null)
                    _tableBorderColorList.Remove(cellIndex);
            }
        }
        // Black-and-white printing overrides every edge colour, including any table colours found
        // above.
        if (_workSheet.PageSetup.BlackAndWhite)
        {
            leftColor = Color.Black;
            rightColor = Color.Black;
            topColor = Color.Black;
            bottomColor = Color.Black;
        }
        IBorder leftBorder = borders[ExcelBordersIndex.EdgeLeft];
        IBorder rightBorder = borders[ExcelBordersIndex.EdgeRight];
        IBorder topBorder = borders[ExcelBordersIndex.EdgeTop];
        IBorder bottomBorder = borders[ExcelBordersIndex.EdgeBottom];
        IBorder diagonalUpBorder = borders[ExcelBordersIndex.DiagonalUp];
        IBorder diagonalDownBorder = borders[ExcelBordersIndex.DiagonalDown];

        // For lastCell 1, the top edge of the next row stands in for a missing bottom edge. For a
        // merged cell, the row below the merge area is used. Example: a row 5 cell with no bottom
        // edge and a Thin top edge on row 6 gets a Thin bottom line.
        if (lastCell == 1 && bottomBorder.LineStyle == ExcelLineStyle.None)
        {
            var range = cell.MergeArea is not null ? _workSheet.Range[cell.MergeArea.LastRow + 1, cell.Column] : _workSheet.Range[cell.Row + 1, cell.Column];
            bottomBorder = range.Borders[ExcelBordersIndex.EdgeTop];
        }
        else if (lastCell == 2)
        {
            // This changes the shared border object; the last step of the method restores it when
            // the original style was not None.
            bottomBorder.LineStyle = ExcelLineStyle.None;
        }
        ExtendedFormatImpl? extFormat = null;
        // Used only as a null check: a conditional-format entry for this cell rules out the
        // single-rectangle path below.
        if (_sortedListCf.ContainsKey(cellIndex))
        {
            _sortedListCf.TryGetValue(cellIndex, out extFormat);
        }

        // True when the cell lies inside _borderRange on its row but is not its first column; the
        // left edge is then interior and is skipped.
        bool isLeftBorder = _borderRange != null && _borderRange.Row == cell.Row && cell.Column > _borderRange.Column && !(cell.LastColumn > _borderRange.LastColumn);
        // True when _borderRange on the same row continues to the right of this cell, so the right
        // edge is interior.
        bool isRightBorder = _borderRange != null && _borderRange.Row == cell.Row && _borderRange.Column <= cell.Column && _borderRange.LastColumn > cell.LastColumn;
        // Only a top edge outside the dashed and dash-dot styles allows tagging and the
        // single-rectangle path.
        bool isTaggedBorder = topBorder.LineStyle != ExcelLineStyle.Dashed
                              && topBorder.LineStyle != ExcelLineStyle.Dash_dot
                              && topBorder.LineStyle != ExcelLineStyle.Dash_dot_dot
                              && topBorder.LineStyle != ExcelLineStyle.Medium_dash_dot
                              && topBorder.LineStyle != ExcelLineStyle.Medium_dash_dot_dot
                              && topBorder.LineStyle != ExcelLineStyle.Slanted_dash_dot;
        // With tagging on, the drawing is tagged as a Span under the "Sec" element, reusing an
        // existing "Span" element when the parent map holds one; ReSetTag near the end is its
        // counterpart.
        if (ExcelToPdfSettings.AutoTag && isTaggedBorder)
        {
            var spanElement = new PdfStructureElement(PdfTagType.Span)
            {
                Parent = _parentElement!["Sec"]
            };
            PdfStructureElement? element;
            if (_parentElement.TryGetValue("Span", out element))
            {
                spanElement = element;
            }
            SetTag(spanElement, graphics);
        }
        // One rectangle replaces four lines when all of these hold: the four edges share style,
        // Color and ColorRGB; no diagonal is shown; no conditional format applies; no edge is
        // interior to _borderRange; and the style is not Double. The bottom compared here may be
        // the borrowed top edge of the next row.
        if (!isLeftBorder
            && !isRightBorder
            && isTaggedBorder
            && extFormat is null
            && !diagonalUpBorder.ShowDiagonalLine
            && !diagonalDownBorder.ShowDiagonalLine
            && leftBorder.LineStyle == rightBorder.LineStyle
            && leftBorder.Color == rightBorder.Color
            && leftBorder.ColorRGB == rightBorder.ColorRGB
            && rightBorder.LineStyle == topBorder.LineStyle
            && rightBorder.Color == topBorder.Color
            && rightBorder.ColorRGB == topBorder.ColorRGB
            && topBorder.LineStyle == bottomBorder.LineStyle
            && topBorder.Color == bottomBorder.Color
            && topBorder.ColorRGB == bottomBorder.ColorRGB
            && leftBorder.LineStyle != ExcelLineStyle.Double)
        {
            // Any edge could supply the pen since all four match; leftColor carries the table or
            // black-and-white override, if there is one.
            var mainBorder = borders[ExcelBordersIndex.EdgeRight];
            var borderPen = CreatePen(mainBorder, leftColor);
            graphics.DrawRectangle(borderPen, rect.X,rect.Y, rect.Width, rect.Height);
        }
        else
        {
            // Rebuilds the style buckets in their fixed order; FillBorderLineStyle then places
            // this cell's edges and drops the buckets not needed.
            SortBorderLineStyle();
            FillBorderLineStyle(borders);
            var primaryBorders = new List<ExcelBordersIndex>();
            var sortedBorders = new List<ExcelBordersIndex>();
            // Keys are copied to an array so the loop does not enumerate the dictionary whose
            // values it replaces.
            ExcelLineStyle[] styles = new ExcelLineStyle[_dicBorderLineStyle.Count];
            _dicBorderLineStyle.Keys.CopyTo(styles, 0);
            foreach (ExcelLineStyle excelLineStyle in styles)
            {
                // When a style holds several edges, they are reordered by darkness, lightest
                // first, so the darkest is drawn last and lies on top at shared corners. Example:
                // a white and a black Thin edge score 0 and 1, so the black edge is drawn second.
                if (_dicBorderLineStyle[excelLineStyle].Count > 1)
                {
                    _sortedBorders!.Clear();
                    sortedBorders = new List<ExcelBordersIndex>();
                    primaryBorders = _dicBorderLineStyle[excelLineStyle];
                    foreach (var excelBordersIndex in primaryBorders!)
                    {
                        BorderColorContrast(borders, excelBordersIndex);
                    }
                    if (_sortedBorders != null && _sortedBorders.Count > 0)
                    {
                        SortDictionaryByValue();
                        foreach (var item in _sortedBorders.Keys)
                        {
                            sortedBorders.Add(item);
                        }
                    }
                    // Swaps the bucket for the sorted list; primaryBorders refers to the same list
                    // object, so it is left empty too.
                    _dicBorderLineStyle[excelLineStyle].Clear();
                    _dicBorderLineStyle[excelLineStyle] = sortedBorders;
                }
            }
            // initIndex counts the edges handed to DrawAllBorders, so only the first one gets
            // isFirstBorder.
            var initIndex = 1;
            var isFirstBorder = false;
            // fillEdge accumulates, as combined ExcelBordersIndex flags, the edges handed over so
            // far; each edge sees only those before it, which lets DrawSingleBorder lengthen it
            // over earlier corners.
            ExcelBordersIndex fillEdge = default;
            // Buckets are visited in the order SortBorderLineStyle created them, so Medium and
            // Thick edges are drawn after, and over, Hair, Dotted and Thin edges.
            foreach (ExcelLineStyle key in _dicBorderLineStyle.Keys)
            {
                if (_dicBorderLineStyle[key].Count > 0)
                {
                    if (_dicBorderLineStyle[key].Count == 1)
                    {
                        if (initIndex == 1)
                        {
                            isFirstBorder = true;
                        }
                        else
                        {
                            isFirstBorder = false;
                        }
                        ExcelBordersIndex borderIndex = _dicBorderLineStyle[key][0];
                        currentBorder = borders[borderIndex];
                        DrawAllBorders(borders, currentBorder, rect, graphics, cell, Color.Empty, borderIndex, leftColor, rightColor, topColor, bottomColor, isFirstBorder, fillEdge, isConditonalFormat);
                        fillEdge |= borderIndex;
                        initIndex++;
                    }
                    else
                    {
                        foreach (ExcelBordersIndex borderIndex in _dicBorderLineStyle[key])
                        {
                            if (initIndex == 1)
                            {
                                isFirstBorder = true;
                            }
                            else
                            {
                                isFirstBorder = false;
                            }
                            currentBorder = borders[borderIndex];
                            DrawAllBorders(borders, currentBorder, rect, graphics, cell, Color.Empty, borderIndex, leftColor, rightColor, topColor, bottomColor, isFirstBorder, fillEdge, isConditonalFormat);
                            fillEdge |= borderIndex;
                            initIndex++;
                        }
                    }
                }
            }
            // Releases the local lists once drawing is done. The last sorted list is also the
            // bucket held in _dicBorderLineStyle, and it is emptied here. SortBorderLineStyle
            // rebuilds the buckets on the next call.
            if (styles != null)
            {
                styles = null;
            }
            if (primaryBorders.Count != 0)
            {
                primaryBorders.Clear();
                primaryBorders = null;
            }
            if (sortedBorders.Count != 0)
            {
                sortedBorders.Clear();
                sortedBorders = null;
            }
        }
        // Skipped when the graphics object has no page.
        if (ExcelToPdfSettings.AutoTag && graphics.Page != null)
        {
            graphics.ReSetTag();
        }

        // Nothing is restored when the original style was None; this also covers lastCell 1, where
        // bottomBorder may point at the next row's top edge.
        if (bottomLineStyle != ExcelLineStyle.None)
        {
            bottomBorder.LineStyle = bottomLineStyle;
        }
    }

    /// <summary>
    /// Resets _dicBorderLineStyle to one empty bucket per listed style, from Double, Hair and
    /// Dotted through the dash styles and Thin to Medium and Thick, with None last.
    /// DrawBordersAsMSExcel uses this order as its drawing order.
    /// </summary>
    private void SortBorderLineStyle()
    {
        _dicBorderLineStyle.Clear();
        _dicBorderLineStyle.Add(ExcelLineStyle.Double, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Hair, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Dotted, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Dash_dot_dot, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Dash_dot, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Dashed, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Thin, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Medium_dash_dot_dot, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Slanted_dash_dot, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Medium_dash_dot, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Medium_dashed, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Medium, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.Thick, []);
        _dicBorderLineStyle.Add(ExcelLineStyle.None, []);
    }

    /// <summary>
    /// Puts each edge whose style is not None into its style's bucket, with diagonals included
    /// whatever ShowDiagonalLine says. count is the number of edges placed and distinctStyles
    /// holds the distinct styles. Because the field is replaced afterwards, SortBorderLineStyle
    /// must run before every call.
    /// </summary>
    private void FillBorderLineStyle(IBorders borders)
    {
        List<ExcelBordersIndex>? borderIndexList = null;
        ExcelLineStyle lineStyle = ExcelLineStyle.None;
        List<ExcelLineStyle> distinctStyles = [];
        int count = 0;

        lineStyle = borders[ExcelBordersIndex.EdgeLeft].LineStyle;
        if (lineStyle != ExcelLineStyle.None && _dicBorderLineStyle.ContainsKey(lineStyle))
        {
            _dicBorderLineStyle.TryGetValue(lineStyle, out borderIndexList);
            borderIndexList!.Add(ExcelBordersIndex.EdgeLeft);
            _dicBorderLineStyle[lineStyle] = borderIndexList;
            count++;
            distinctStyles.Add(lineStyle);
        }

        lineStyle = borders[ExcelBordersIndex.EdgeTop].LineStyle;
        if (lineStyle != ExcelLineStyle.None && _dicBorderLineStyle.ContainsKey(lineStyle))
        {
            _dicBorderLineStyle.TryGetValue(lineStyle, out borderIndexList);
            borderIndexList!.Add(ExcelBordersIndex.EdgeTop);
            _dicBorderLineStyle[lineStyle] = borderIndexList;
            count++;
            if (!distinctStyles.Contains(lineStyle))
            {
                distinctStyles.Add(lineStyle);
            }
        }

        lineStyle = borders[ExcelBordersIndex.EdgeRight].LineStyle;
        if (borders[ExcelBordersIndex.EdgeRight].LineStyle != ExcelLineStyle.None && _dicBorderLineStyle.ContainsKey(borders[ExcelBordersIndex.EdgeRight].LineStyle))
        {
            _dicBorderLineStyle.TryGetValue(lineStyle, out borderIndexList);
            borderIndexList!.Add(ExcelBordersIndex.EdgeRight);
            _dicBorderLineStyle[lineStyle] = borderIndexList;
            count++;
            if (!distinctStyles.Contains(lineStyle))
            {
                distinctStyles.Add(lineStyle);
            }
        }
        lineStyle = borders[ExcelBordersIndex.EdgeBottom].LineStyle;
        if (lineStyle != ExcelLineStyle.None && _dicBorderLineStyle.ContainsKey(lineStyle))
        {
            _dicBorderLineStyle.TryGetValue(lineStyle, out borderIndexList);
            borderIndexList!.Add(ExcelBordersIndex.EdgeBottom);
            _dicBorderLineStyle[lineStyle] = borderIndexList;
            count++;
            if (!distinctStyles.Contains(lineStyle))
            {
                distinctStyles.Add(lineStyle);
            }
        }
        lineStyle = borders[ExcelBordersIndex.DiagonalDown].LineStyle;
        if (lineStyle != ExcelLineStyle.None && _dicBorderLineStyle.ContainsKey(lineStyle))
        {
            borderIndexList = [];
            _dicBorderLineStyle.TryGetValue(lineStyle, out borderIndexList);
            borderIndexList!.Add(ExcelBordersIndex.DiagonalDown);
            _dicBorderLineStyle[lineStyle] = borderIndexList;
            count++;
            if (!distinctStyles.Contains(lineStyle))
            {
                distinctStyles.Add(lineStyle);
            }
        }
        lineStyle = borders[ExcelBordersIndex.DiagonalUp].LineStyle;
        if (lineStyle != ExcelLineStyle.None && _dicBorderLineStyle.ContainsKey(lineStyle))
        {
            borderIndexList = [];
            _dicBorderLineStyle.TryGetValue(lineStyle, out borderIndexList);
            borderIndexList!.Add(ExcelBordersIndex.DiagonalUp);
            _dicBorderLineStyle[lineStyle] = borderIndexList;
            count++;
            if (!distinctStyles.Contains(lineStyle))
            {
                distinctStyles.Add(lineStyle);
            }
        }
        // With a single style, only that bucket is kept, so the loops in DrawBordersAsMSExcel see
        // exactly one key.
        if (distinctStyles.Count == 1)
        {
            Dictionary<ExcelLineStyle, List<ExcelBordersIndex>> singleStyleBuckets = [];
            singleStyleBuckets.Add(distinctStyles[0], _dicBorderLineStyle[distinctStyles[0]]);
            _dicBorderLineStyle.Clear();
            _dicBorderLineStyle = singleStyleBuckets;
        }
        else
        {
            // With two or more styles, the non-empty buckets are kept in template order. With no
            // edges at all, count is 0 and the result is empty.
            _dicBorderLineStyle = RemoveUnwantedBorderStyle(_dicBorderLineStyle, count);
        }
    }

    /// <summary>
    /// Returns a new dictionary of the non-empty buckets, in enumeration order, stopping once the
    /// buckets taken cover count edges. Example: Thin left and top plus a Medium bottom give count
    /// 3. Thin takes 2, leaving 1; Medium takes 1, leaving 0; the next key returns the result.
    /// </summary>
    private Dictionary<ExcelLineStyle, List<ExcelBordersIndex>> RemoveUnwantedBorderStyle(Dictionary<ExcelLineStyle, List<ExcelBordersIndex>> borderLineStyles, int count)
    {
        ExcelLineStyle[] keyArray = new ExcelLineStyle[borderLineStyles.Count];
        Dictionary<ExcelLineStyle, List<ExcelBordersIndex>> result = [];
        borderLineStyles.Keys.CopyTo(keyArray, 0);
        foreach (ExcelLineStyle excelLineStyle in keyArray)
        {
            if (count > 0)
            {
                if (borderLineStyles[excelLineStyle].Count > 0)
                {
                    result.Add(excelLineStyle, borderLineStyles[excelLineStyle]);
                    // Relies on count equalling the total size of the buckets; the loop ends early
                    // at zero and otherwise runs to the last key.
                    count -= borderLineStyles[excelLineStyle].Count;
                }
            }
            else
            {
                return result;
            }
        }

        return result;
    }

    /// <summary>
    /// Stores the darkness of one edge's colour in _sortedBorders, ignoring an index already
    /// present, so each edge is scored once per sort.
    /// </summary>
    private void BorderColorContrast(IBorders borders, ExcelBordersIndex index)
    {
        double darkness = 0;
        // Darkness is one minus the weighted luminance of ColorRGB scaled to 0..1. White gives 0,
        // black gives 1, and pure red (255, 0, 0) gives 1 - 0.3 = 0.7.
        darkness = 1 - (((0.3 * borders[index].ColorRGB.R) + (0.59 * borders[index].ColorRGB.G) + (0.11 * borders[index].ColorRGB.B)) / 255);
        if (!_sortedBorders!.ContainsKey(index))
            _sortedBorders.Add(index, darkness);
    }

    /// <summary>
    /// Sorts a copy of the pairs by ascending darkness and re-adds them to the cleared
    /// _sortedBorders; the caller takes its key order as the drawing order.
    /// </summary>
    private void SortDictionaryByValue()
    {
        var sortedListByValue = new List<KeyValuePair<ExcelBordersIndex, double>>(_sortedBorders!);
        sortedListByValue.Sort(delegate (KeyValuePair<ExcelBordersIndex, double> firstPair, KeyValuePair<ExcelBordersIndex, double> secondPair)
        {
            return firstPair.Value.CompareTo(secondPair.Value);
        });
        _sortedBorders.Clear();
        foreach (var item in sortedListByValue)
        {
            _sortedBorders.Add(item.Key, item.Value);
        }
        if (sortedListByValue.Count != 0)
        {
            sortedListByValue.Clear();
            sortedListByValue = null;
        }
    }

    /// <summary>
    /// Draws one edge at its side of rect. For left and top edges it first decides whether the
    /// neighbouring cell's shared edge should win instead. isFirstBorder and fillEdge are passed on
    /// to DrawSingleBorder.
    /// </summary>
    private void DrawAllBorders(IBorders borders, IBorder border, RectangleF rect, PdfGraphics graphics, IRange cell, Color borderColor, ExcelBordersIndex borderIndex, Color leftColor, Color rightColor, Color topColor, Color bottomColor, bool isFirstBorder, ExcelBordersIndex fillEdge, bool isConditionalFormat)
    {
        // On right-to-left sheets the left and right indexes are swapped, so each edge lands on
        // the mirrored side of rect and takes that side's colour.
        if (_workSheet.IsRightToLeft)
        {
            if (borderIndex == ExcelBordersIndex.EdgeLeft)
            {
                borderIndex = ExcelBordersIndex.EdgeRight;
            }
            else if (borderIndex == ExcelBordersIndex.EdgeRight)
            {
                borderIndex = ExcelBordersIndex.EdgeLeft;
            }
        }

        switch (borderIndex)
        {
            case ExcelBordersIndex.EdgeLeft:
                // Same test as isLeftBorder in DrawBordersAsMSExcel: the edge is interior to
                // _borderRange and is not drawn.
                if (_borderRange != null && _borderRange.Row == cell.Row && cell.Column > _borderRange.Column && cell.LastColumn <= _borderRange.LastColumn)
                {
                    return;
                }
                // The neighbour comparison runs only when four things hold: RTL is off in the
                // settings, this is not the page's first column, the cell is not merged, and the
                // previous column is visible.
                if (!_excelToPdfSettings.EnableRTL && !isFirstColumnOfPage && !isCurrentCellMerged && _workSheet.IsColumnVisible(cell.Column - 1))
                {
                    IBorders? extBorders = null;
                    Color tableBorder = Color.Empty;
                    // The left neighbour's right edge is the line shared with this cell. It is
                    // read through the neighbour's XF index, from the _extBorders cache when
                    // present and otherwise from the workbook's extended formats.
                    int xfIndex = (_workSheet as WorksheetImpl)!.GetXFIndex(cell.Row, cell.Column - 1);
                    long cellIndex = RangeImpl.GetCellIndex(cell.Column - 1, cell.Row);
                    Dictionary<ExcelBordersIndex, Color>? borderColors;
                    // An EdgeRight table colour for the neighbour, which DrawBordersAsMSExcel
                    // records when it draws that cell, turns off the comparison below, so this
                    // edge is drawn.
                    if (_tableBorderList!.TryGetValue(cellIndex, out borderColors) && tableBorder.IsEmpty)
                    {
                        borderColors.TryGetValue(ExcelBordersIndex.EdgeRight, out tableBorder);
                    }
                    if (!_extBorders!.TryGetValue(xfIndex, out extBorders))
                    {
                        var workBook = _workSheet.Workbook as WorkbookImpl;
                        extBorders = workBook!.InnerExtFormats[xfIndex].Borders;
                    }
                    var previousBorder = extBorders[ExcelBordersIndex.EdgeRight];
                    // Check whether the border is defined by user or applied through style.
                    if (tableBorder.IsEmpty)
                    {
                        // An identical shared edge is left to the neighbour.
                        if (previousBorder != null && previousBorder.LineStyle == border.LineStyle
                            && previousBorder.Color == border.Color && previousBorder.ColorRGB == border.ColorRGB)
                        {
                            return;
                        }
                        else if (!isConditionalFormat && previousBorder is not null)
                        {
                            // Without conditional formatting, the neighbour wins in three cases.
                            // Its style may rank higher by GetBorderPriority. With the same style,
                            // it may have a lower GetBrightness. Or brightness and Color may both
                            // be equal. Otherwise this cell's edge is drawn.
                            if (GetBorderPriority(previousBorder.LineStyle) > GetBorderPriority(border.LineStyle) ||
                                (previousBorder.LineStyle == border.LineStyle &&
                                (GetBrightness(previousBorder.ColorRGB) < GetBrightness(border.ColorRGB)
                                || (GetBrightness(previousBorder.ColorRGB) == GetBrightness(border.ColorRGB)
                                && previousBorder.Color == border.Color))))
                            {
                                return;
                            }
                        }
                    }
                }
                // Under right-to-left, this case was reached from EdgeRight, so the sheet's right
                // edge is drawn on the left side of rect.
                if (_workSheet.IsRightToLeft)
                {
                    border = borders[ExcelBordersIndex.EdgeRight];
                }
                DrawSingleBorder(borders, border, rect.Left, rect.Top, rect.Left, rect.Bottom, graphics, cell, leftColor, borderIndex, isFirstBorder, fillEdge);
                break;
            case ExcelBordersIndex.EdgeTop:
                // Same comparison against the bottom edge of the cell above. It runs only when
                // this is not the page's first row, the cell is not merged and the row above is
                // visible; the table check reads the EdgeBottom colour.
                if(!_isFirstRowOfPage && !isCurrentCellMerged && _workSheet.IsRowVisible(cell.Row - 1))
                {
                    IBorders? extBorders = null;
                    Color tableBorder = Color.Empty;
                    int xfIndex = (_workSheet as WorksheetImpl)!.GetXFIndex(cell.Row - 1, cell.Column);
                    long cellIndex = RangeImpl.GetCellIndex(cell.Column, cell.Row - 1);
                    Dictionary<ExcelBordersIndex, Color>? borderColors;
                    if (_tableBorderList!.TryGetValue(cellIndex, out borderColors) && tableBorder.IsEmpty)
                    {
                        borderColors.TryGetValue(ExcelBordersIndex.EdgeBottom, out tableBorder);
                    }

                    if (!_extBorders!.TryGetValue(xfIndex, out extBorders))
                    {
                        var workBook = _workSheet.Workbook as WorkbookImpl;
                        extBorders = workBook!.InnerExtFormats[xfIndex].Borders;
                    }
                    var previousBorder = extBorders[ExcelBordersIndex.EdgeBottom];

                    if (tableBorder.IsEmpty)
                    {
                        if (previousBorder is not null && previousBorder.LineStyle == border.LineStyle
                            && previousBorder.Color == border.Color && previousBorder.ColorRGB == border.ColorRGB)
                        {
                            return;
                        }
                        else if (!isConditionalFormat && previousBorder is not null)
                        {
                            // Unlike the left edge, equal brightness with the same style already
                            // lets the row above win, whatever the Color.
                            if (GetBorderPriority(previousBorder.LineStyle) > GetBorderPriority(border.LineStyle)
                             || (previousBorder.LineStyle == border.LineStyle
                             && (GetBrightness(previousBorder.ColorRGB) <= GetBrightness(border.ColorRGB)
                             || (GetBrightness(previousBorder.ColorRGB) == GetBrightness(border.ColorRGB) && previousBorder.Color == border.Color))))
                            {
                                return;
                            }
                        }
                    }
                }
                DrawSingleBorder(borders, border, rect.Left, rect.Top, rect.Right, rect.Top, graphics, cell, topColor, borderIndex, isFirstBorder, fillEdge);
                break;
            case ExcelBordersIndex.EdgeRight:
                // Same test as isRightBorder, so an interior edge is skipped. Right and bottom
                // edges get no neighbour comparison; the next cell's left edge and the next row's
                // top edge compare against them instead.
                if (_borderRange != null && _borderRange.Row == cell.Row && _borderRange.Column <= cell.Column && _borderRange.LastColumn > cell.LastColumn)
                {
                    return;
                }
                if (_workSheet.IsRightToLeft)
                {
                    border = borders[ExcelBordersIndex.EdgeLeft];
                }
                DrawSingleBorder(borders, border, rect.Right, rect.Top, rect.Right, rect.Bottom, graphics, cell, rightColor, borderIndex, isFirstBorder, fillEdge);
                break;
            case ExcelBordersIndex.EdgeBottom:
                DrawSingleBorder(borders, border, rect.Left, rect.Bottom, rect.Right, rect.Bottom, graphics, cell, bottomColor, borderIndex, isFirstBorder, fillEdge);
                break;
            case ExcelBordersIndex.DiagonalDown:
                // Diagonals are bucketed whatever ShowDiagonalLine says, so the flag is checked
                // here. DiagonalDown runs from top-left to bottom-right and DiagonalUp from
                // bottom-left to top-right, both with an Empty colour.
                if (border.ShowDiagonalLine)
                {
                    DrawSingleBorder(borders, border, rect.Left, rect.Top, rect.Right, rect.Bottom, graphics, cell, Color.Empty, borderIndex, isFirstBorder, fillEdge);
                }
                break;
            case ExcelBordersIndex.DiagonalUp:
                if (border.ShowDiagonalLine)
                {
                    DrawSingleBorder(borders, border, rect.Left, rect.Bottom, rect.Right, rect.Top, graphics, cell, Color.Empty, borderIndex, isFirstBorder, fillEdge);
                }
                break;
        }
    }

    /// <summary>
    /// Applies the last visibility rules to one edge and draws it from (x1, y1) to (x2, y2). Double
    /// style goes through DrawDoubleBorder; other styles are drawn as a line with a pen from
    /// CreatePen.
    /// </summary>
    private void DrawSingleBorder(IBorders borders, IBorder border, float x1, float y1, float x2, float y2, PdfGraphics graphics, IRange cell, Color borderColor, ExcelBordersIndex index, bool isFirstBorder, ExcelBordersIndex fillEdge)
    {
        bool canDrawBorder = false;
        var isTopBorder = index == ExcelBordersIndex.EdgeTop;
        // Left, right and diagonal edges start as drawable; a top or bottom edge is drawable only
        // when its style is not None and CanDrawBorder agrees.
        switch (index)
        {
            case ExcelBordersIndex.EdgeLeft:
            case ExcelBordersIndex.EdgeRight:
            case ExcelBordersIndex.DiagonalDown:
            case ExcelBordersIndex.DiagonalUp:
                canDrawBorder = true;
                break;
            default:
                // Draws border only if border line style is not None.
                if (border.LineStyle is not ExcelLineStyle.None)
                    canDrawBorder = CanDrawBorder(borders, border, cell, index, isTopBorder);
                break;
        }

        //If the cell's horizontal alignment is set to center across selection,
        //then don't draw the left and right borders between the blank cells of that selection
        if (cell.HorizontalAlignment == ExcelHAlign.HAlignCenterAcrossSelection)
        {
            switch (index)
            {
                case ExcelBordersIndex.EdgeLeft:
                    // The column > 1 guard avoids reading column 0. A blank cell whose left
                    // neighbour is also centred across selection loses its left edge, so the
                    // selection shows no inner line.
                    if (cell.Column > 1)
                    {
                        var prevCell = _workSheet[cell.Row, cell.Column - 1];
                        if (prevCell.HorizontalAlignment == ExcelHAlign.HAlignCenterAcrossSelection && cell.IsBlank)
                            canDrawBorder = false;
                    }
                    break;
                case ExcelBordersIndex.EdgeRight:
                    // The right edge is likewise dropped when the next cell is blank and centred
                    // across selection, guarded by the workbook's last column.
                    if (cell.Column < _workBook.MaxColumnCount)
                    {
                        var nextCell = _workSheet[cell.Row, (cell.Column) + 1];
                        if (nextCell.HorizontalAlignment == ExcelHAlign.HAlignCenterAcrossSelection && nextCell.IsBlank)
                            canDrawBorder = false;
                    }
                    break;
            }
        }

        // CheckCFBorder may change the decision reached by all the rules above.
        canDrawBorder = CheckCFBorder(index, cell, canDrawBorder);
        if (border.LineStyle == ExcelLineStyle.Double & canDrawBorder)
        {
            DrawDoubleBorder(borders, border, x1, y1, x2, y2, graphics, cell, borderColor);
        }
        else if (canDrawBorder)
        {
            PdfPen pen = CreatePen(border, borderColor);

            // The first edge drawn for the cell keeps its plain length; later edges are lengthened
            // over corners already drawn.
            if (isFirstBorder)
            {
                graphics.DrawLine(pen, x1, y1, x2, y2);
            }
            else
            {
                switch (index)
                {
                    case ExcelBordersIndex.EdgeLeft:
                    case ExcelBordersIndex.EdgeRight:
                        // A vertical edge is extended by half the width of each horizontal edge
                        // drawn before it, filling the corner. Example: if the top edge came
                        // earlier and GetBorderWidth gives 2 for it, y1 moves up by 1.
                        bool fillTop = (fillEdge & ExcelBordersIndex.EdgeTop) == ExcelBordersIndex.EdgeTop;
                        bool fillBottom = (fillEdge & ExcelBordersIndex.EdgeBottom) == ExcelBordersIndex.EdgeBottom;
                        if (fillTop)
                            y1 -= GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]) / 2;
                        if (fillBottom)
                            y2 += GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]) / 2;
                        graphics.DrawLine(pen, x1, y1, x2, y2);
                        break;
                    case ExcelBordersIndex.EdgeTop:
                    case ExcelBordersIndex.EdgeBottom:
                        // Horizontal edges are extended left and right by half the widths of
                        // vertical edges drawn before them; diagonals are never extended.
                        bool fillLeft = (fillEdge & ExcelBordersIndex.EdgeLeft) == ExcelBordersIndex.EdgeLeft;
                        bool fillRight = (fillEdge & ExcelBordersIndex.EdgeRight) == ExcelBordersIndex.EdgeRight;
                        if (fillLeft)
                            x1 -= GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) / 2;
                        if (fillRight)
                            x2 += GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]) / 2;
                        graphics.DrawLine(pen, x1, y1, x2, y2);
                        break;
                    case ExcelBordersIndex.DiagonalDown:
                    case ExcelBordersIndex.DiagonalUp:
                        graphics.DrawLine(pen, x1, y1, x2, y2);
                        break;
                }
            }
        }
    }

    #endregion
}
