/*
 * Renders the text and borders of one worksheet cell onto PDF graphics. DrawString places cell
 * text in a target rectangle in one of several ways: by shrinking it through a template, by
 * centring it between stored side widths, by clipping text that overflows, or by trimming the
 * lines when the row is shorter than the text. It reads shared fields such as _currentCell,
 * _currentCellRect, _leftWidth and _rightWidth, and it resets the two side widths once a draw
 * finishes. When auto tagging is on, it uses up a pending "TH" or "TD" parent element.
 * DrawRotatedText turns the graphics about a computed point and, for vertical or wrapped text,
 * calls UpdatePdfAlignment to swap the horizontal and vertical alignment. DrawBorders resolves
 * table border colours, swaps the left and right edges on right-to-left sheets, and sends each
 * edge and diagonal to DrawBorder.
 */
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Implementation.Shapes;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Represents an XLSIO ExcelToPdfConverter.
    /// </summary>    
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Method

        /// <summary>
        /// Callers may pass a measured size and layout result that they already have; if either is
        /// missing, the text is measured again below. The layout result supplies LineHeight for the
        /// height checks later on.
        /// </summary>
        private void DrawString(string text, PdfFont pdfFont, PdfBrush pdfBrush, RectangleF rect,
           float space, PdfStringFormat format, PdfGraphics graphics, SizeF pdfMeasureSize, PdfStringLayoutResult result)
        {
            // Left-aligned text with less than 2 points of leading space is pushed right so the
            // gap becomes 2. For example, a space of 0.5 moves rect.X right by 1.5.
            if (format.Alignment == PdfTextAlignment.Left && space >= 0 && space < 2)
            {
                rect.X += (2 - space);
            }
            // This mirrors the left case for right alignment: a space between -2 and 0 moves X
            // left by 2 + space, so a space of -0.5 moves it left by 1.5.
            if (format.Alignment == PdfTextAlignment.Right && space <= 0 && space > -2)
            {
                rect.X -= (2 + space);
            }
            // Empty text returns after the nudges and draws nothing. The reset of _leftWidth and
            // _rightWidth at the end of the method is skipped in this case.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Under auto tagging, each drawn string becomes a paragraph element. Its parent is the
            // pending header-cell element if one is stored, otherwise the data-cell element. The
            // key is removed, so each stored parent is used for only one string.
            if (ExcelToPdfSettings.AutoTag)
            {
                PdfStructureElement pdfStructureElement = new PdfStructureElement(PdfTagType.Paragraph);
                if (_parentElement.Keys.Contains("TH"))
                {
                    pdfStructureElement.Parent = _parentElement["TH"];
                    _parentElement.Remove("TH");
                }
                else
                {
                    pdfStructureElement.Parent = _parentElement["TD"];
                    _parentElement.Remove("TD");
                }
                pdfStructureElement.ActualText = text;
                SetTag(pdfStructureElement, graphics);
            }
            // The text is measured only when no size or layout result was passed in. The out
            // parameter refills result, which is read later for LineHeight and for the graphics
            // layout.
            if (pdfMeasureSize == SizeF.Empty || result == null)
                pdfMeasureSize = pdfFont.MeasureString(text, new SizeF(0, 0), format, out result);
            float measurement = pdfMeasureSize.Width;
            float width = rect.Width;
            // Shrink-to-fit with no word wrap only changes anything when the natural width exceeds
            // the cell width. The height is scaled by the same ratio as the width. For example, a
            // measurement of 200, a width of 100 and a template height of 20 give a height of 10.
            if (_currentCell.CellStyle.ShrinkToFit && _pdfTextformat.WordWrap == PdfWordWrapType.None)
            {
                if (measurement > width)
                {
                    PdfTemplate template = new PdfTemplate(measurement, pdfMeasureSize.Height);
                    float height = template.Height / (measurement / width);
                    // With auto tagging, the text is drawn straight onto the page graphics into a
                    // band of the computed height, rather than being stamped from a template.
                    if (_excelToPdfSettings.AutoTag)
                    {
                        // Top uses the top of rect; Middle shifts down by half the spare height;
                        // Bottom shifts down by all of it. For example, with rect.Height 30 and
                        // height 10, Middle starts at Y+10 and Bottom at Y+20.
                        switch (_pdfTextformat.LineAlignment)
                        {
                            case PdfVerticalAlignment.Top:
                                graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(new PointF(rect.Location.X, rect.Location.Y), new SizeF(rect.Size.Width, height)), _pdfTextformat);
                                break;
                            case PdfVerticalAlignment.Middle:
                                graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(new PointF(rect.X, rect.Y + ((rect.Height - height) / 2)), new SizeF(rect.Size.Width, height)), _pdfTextformat);
                                break;
                            case PdfVerticalAlignment.Bottom:
                                graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(new PointF(rect.X, rect.Y + (rect.Height - height)), new SizeF(rect.Size.Width, height)), _pdfTextformat);
                                break;
                        }
                    }
                    else
                    {
                        // The template holds the text at full size. DrawPdfTemplate then stamps it
                        // at cell width × scaled height, which shrinks the text in both
                        // directions.
                        template.Graphics.DrawString(text, pdfFont, pdfBrush, template.GetBounds(), _pdfTextformat);
                        switch (_pdfTextformat.LineAlignment)
                        {
                            case PdfVerticalAlignment.Top:
                                graphics.DrawPdfTemplate(template, rect.Location, new SizeF(rect.Size.Width, height));
                                break;
                            case PdfVerticalAlignment.Middle:
                                graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y + ((rect.Height - height) / 2)), new SizeF(rect.Size.Width, height));
                                break;
                            case PdfVerticalAlignment.Bottom:
                                graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y + (rect.Height - height)), new SizeF(rect.Size.Width, height));
                                break;
                        }
                    }
                    template = null;
                    // Returning here skips the shared-width reset and the tag reset at the end of
                    // the method.
                    return;
                }
            }
            // Centred text without word wrap is centred in the space left after removing
            // _leftWidth and _rightWidth. For example, with rect.Width 100, a left width of 10, a
            // right width of 30 and a measurement of 40, the inner width is 60 and newrect.X = 10
            // + (60 - 40) / 2 = 20. This X is relative to the template.
            if (format.Alignment == PdfTextAlignment.Center && format.WordWrap != PdfWordWrapType.Word && (_leftWidth != 0 || _rightWidth != 0))
            {
                RectangleF drawRectangle = new RectangleF(rect.X + _leftWidth, rect.Y, rect.Width - (_leftWidth + _rightWidth), rect.Height);
                PdfTemplate template = new PdfTemplate(rect.Width, rect.Height);
                RectangleF newrect = new RectangleF(_leftWidth + ((drawRectangle.Width - measurement) / 2), 0, measurement, rect.Height);
                // With auto tagging, the text is drawn directly at the rect's location across the
                // full template width, instead of at newrect. The overload also receives the row's
                // maximum font size, font and format fields.
                if (_excelToPdfSettings.AutoTag)
                {
                    if (newrect.Height > template.Size.Height)
                    {
                        graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(new PointF(rect.Location.X, rect.Location.Y), new SizeF(template.Size.Width, newrect.Height)), format, _maxRowFontSize, _maxPdfFont, _maxRowPdfTextformat);
                    }
                    else
                    {
                        graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(new PointF(rect.Location.X, rect.Location.Y), new SizeF(template.Size.Width, template.Size.Height)), format, _maxRowFontSize, _maxPdfFont, _maxRowPdfTextformat);

                    }
                }
                else
                {
                    // Without tagging, the text is drawn into the template at the centred newrect,
                    // and the template is then stamped at the cell's position at its own size.
                    template.Graphics.DrawString(text, pdfFont, pdfBrush, newrect, format, _maxRowFontSize, _maxPdfFont, _maxRowPdfTextformat);
                    graphics.DrawPdfTemplate(template, rect.Location, template.Size);
                }
                template = null;
            }
            else if (format.WordWrap == PdfWordWrapType.Word || rect.Width >= measurement)
            {
                float pdfFontHeight = 0;
                float lineHeight = result.LineHeight;

                // For word wrap, the height needed is the wrapped text measured within rect.Width
                // using _pdfTextformat. Otherwise it is one line height taken from the layout
                // result.
                if (format.WordWrap == PdfWordWrapType.Word)
                {
                    pdfFontHeight = pdfFont.MeasureString(text, rect.Width, _pdfTextformat).Height;
                }
                else
                {
                    pdfFontHeight = lineHeight;
                }

                // When the text is taller than the rectangle, the code works out how many lines
                // the row holds so that a partial last line is placed by vertical alignment. The
                // rectangle height is divided by _scaledCellHeight, and then the scale factor for
                // the cell's font is applied.
                if (rect.Height < pdfFontHeight)
                {
                    float scaleFactor = (float)_workBookImpl.GetScaledHeight(_currentCell.CellStyle.Font.FontName, _currentCell.CellStyle.Font.Size, _currentCell.Worksheet);
                    float rowHeight = rect.Height / _scaledCellHeight;

                    Syncfusion.XlsIO.Implementation.Collections.RowStorage row = (_currentCell as RangeImpl).RowStorage;
                    // Rows flagged with space above or below lose 0.5 from the row height for each
                    // flag, unless the row is marked with a bad font height.
                    if (row != null && !row.IsBadFontHeight)
                    {
                        if (row.IsSpaceAboveRow)
                        {
                            rowHeight = rowHeight - 0.5f;
                        }
                        if (row.IsSpaceBelowRow)
                        {
                            rowHeight = rowHeight - 0.5f;
                        }
                    }
                    bool isExistInDictionary = false;
                    float fontExpectedHeight = 0;
                    Dictionary<double, float> dictionary = null;
                    float calcHeight = lineHeight;
                    // expectedCellHeight keeps the row height before scaling; the dictionary
                    // branch compares this value with the stored font height.
                    float expectedCellHeight = rowHeight;
                    // If ApplicationImpl.FontsHeight has an entry for this font name and size,
                    // that stored height replaces the measured line height in the dictionary
                    // branch.
                    if (ApplicationImpl.FontsHeight.TryGetValue(_currentCell.CellStyle.Font.FontName, out dictionary) && dictionary.TryGetValue(_currentCell.CellStyle.Font.Size, out fontExpectedHeight))
                    {
                        calcHeight = fontExpectedHeight;
                        isExistInDictionary = true;
                    }

                    rowHeight *= scaleFactor;
                    float templateHeight = 0;
                    float nDiff = 0;
                    // When the row is shorter than one line, nDiff moves the single line so that
                    // the chosen edge lines up. For example, with a row height of 10 and a line
                    // height of 14, Bottom gives -4 and Middle gives -2. For Top, templateHeight
                    // is still 0 here, so nDiff stays 0.
                    if (rowHeight < lineHeight)
                    {
                        switch (_pdfTextformat.LineAlignment)
                        {
                            case PdfVerticalAlignment.Top:
                                if (templateHeight > rect.Height)
                                    nDiff = templateHeight - rect.Height;
                                break;
                            case PdfVerticalAlignment.Bottom:
                                nDiff = rowHeight - lineHeight;
                                break;
                            case PdfVerticalAlignment.Middle:
                                nDiff = (rowHeight - lineHeight) / 2;
                                break;
                        }
                        PdfTemplate template = new PdfTemplate(rect.Width, rect.Height);
                        if (_excelToPdfSettings.AutoTag)
                        {
                            // With tagging, the string is drawn directly, offset by nDiff, and is
                            // always given at least one line height of space.
                            if (lineHeight > template.Height)
                            {
                                graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(rect.X, rect.Y + nDiff, template.Width, lineHeight), _pdfTextformat);
                            }
                            else
                            {
                                graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(rect.X, rect.Y + nDiff, template.Width, template.Height), _pdfTextformat);

                            }
                        }
                        else
                        {
                            // Without tagging, the text is drawn into a template the size of the
                            // cell, offset by nDiff, and the template is stamped at the cell
                            // origin.
                            if (nDiff != 0 && _pdfTextformat.LineAlignment == PdfVerticalAlignment.Top)
                            {
                                template.Graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(0, 0, rect.Width, pdfFontHeight), _pdfTextformat);
                                graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y), new SizeF(template.Width, template.Height - 0.5f));
                            }
                            else
                            {
                                template.Graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(0, nDiff, rect.Width, lineHeight), _pdfTextformat);
                                graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y), new SizeF(template.Width, template.Height));
                            }
                        }
                    }
                    else if (isExistInDictionary)
                    {
                        // The dictionary heights are cut to hundredths. If the expected cell
                        // height is not a whole multiple of the line height (remainder at least
                        // 0.01), the last visible line is partial. templateHeight then spans one
                        // line more than fits. For example, an expected height of 40 and a calc
                        // height of 15 leave a remainder of 10, so templateHeight = 3 ×
                        // lineHeight.
                        if (((Math.Floor(expectedCellHeight * 100) / 100) % (Math.Floor(calcHeight * 100) / 100)) >= .01)
                        {
                            templateHeight = lineHeight * ((int)(expectedCellHeight / calcHeight) + 1);
                            // Top shifts by the excess only when the lines overrun the cell.
                            // Bottom gets a negative offset equal to the overrun, so the last line
                            // ends at the cell bottom. Middle splits the overrun in half.
                            switch (_pdfTextformat.LineAlignment)
                            {
                                case PdfVerticalAlignment.Top:
                                    if (templateHeight > rect.Height)
                                        nDiff = templateHeight - rect.Height;
                                    break;
                                case PdfVerticalAlignment.Bottom:
                                    nDiff = rect.Height - templateHeight;
                                    break;
                                case PdfVerticalAlignment.Middle:
                                    nDiff = (rect.Height - templateHeight) / 2;
                                    break;
                            }
                            PdfTemplate template = new PdfTemplate(rect.Width, rect.Height);
                            if (_excelToPdfSettings.AutoTag)
                            {
                                // With tagging, the text is drawn directly at the offset. The band
                                // is pdfFontHeight tall when there is an offset, otherwise the
                                // cell height, and never shorter than the template.
                                if ((nDiff != 0 ? pdfFontHeight : rect.Height) > template.Height)
                                {
                                    graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(rect.X, rect.Y + nDiff, template.Width, nDiff != 0 ? pdfFontHeight : rect.Height), _pdfTextformat);
                                }
                                else
                                {
                                    graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(rect.X, rect.Y + nDiff, template.Width, template.Height), _pdfTextformat);
                                }
                            }
                            else
                            {
                                // For Top with an offset, the full text height is drawn from the
                                // template top, and the template is stamped 0.5 points shorter
                                // than the cell. Otherwise the text is drawn at the offset inside
                                // the template.
                                if (nDiff != 0 && _pdfTextformat.LineAlignment == PdfVerticalAlignment.Top)
                                {
                                    template.Graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(0, 0, rect.Width, pdfFontHeight), _pdfTextformat);
                                    graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y), new SizeF(template.Width, template.Height - 0.5f));
                                }
                                else
                                {
                                    template.Graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(0, nDiff, rect.Width, nDiff != 0 ? pdfFontHeight : rect.Height), _pdfTextformat);
                                    graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y), new SizeF(template.Width, template.Height));
                                }
                            }
                        }
                        else
                        {
                            // When the row holds a whole number of lines, no trimming is needed.
                            // The text is drawn directly, and the cell's own font and format are
                            // used when no row maximum is set.
                            graphics.DrawString(text, pdfFont, pdfBrush, rect, format, _maxRowFontSize, _maxPdfFont ?? pdfFont, _maxRowPdfTextformat ?? format);
                        }

                    }
                    else
                    {
                        // This path uses the same partial-line rule with the scaled row height and
                        // the measured line height. For example, a row height of 30 and a line
                        // height of 14 leave a remainder of 2, so templateHeight = 3 × 14 = 42 and
                        // Middle gives nDiff = (rect.Height - 42) / 2.
                        if (((Math.Floor(rowHeight * 100) / 100) % (Math.Floor(lineHeight * 100) / 100)) >= .01)
                        {
                            templateHeight = lineHeight * ((int)(rowHeight / lineHeight) + 1);
                            switch (_pdfTextformat.LineAlignment)
                            {
                                case PdfVerticalAlignment.Top:
                                    if (templateHeight > rect.Height)
                                        nDiff = templateHeight - rect.Height;
                                    break;
                                case PdfVerticalAlignment.Bottom:
                                    nDiff = rect.Height - templateHeight;
                                    break;
                                case PdfVerticalAlignment.Middle:
                                    nDiff = (rect.Height - templateHeight) / 2;
                                    break;
                            }
                            PdfTemplate template = null;

                            template = new PdfTemplate(rect.Width, rect.Height);
                            if (_excelToPdfSettings.AutoTag)
                            {
                                if ((nDiff != 0 ? pdfFontHeight : rect.Height) > template.Height)
                                {
                                    graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(rect.X, rect.Y + nDiff, template.Width, nDiff != 0 ? pdfFontHeight : rect.Height), _pdfTextformat);
                                }
                                else
                                {
                                    graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(rect.X, rect.Y + nDiff, template.Width, template.Height), _pdfTextformat);
                                }
                            }
                            else
                            {
                                if (nDiff != 0 && _pdfTextformat.LineAlignment == PdfVerticalAlignment.Top)
                                {
                                    template.Graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(0, 0, rect.Width, pdfFontHeight), _pdfTextformat);
                                    graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y), new SizeF(template.Width, template.Height - 0.5f));
                                }
                                else
                                {
                                    template.Graphics.DrawString(text, pdfFont, pdfBrush, new RectangleF(0, nDiff, rect.Width, nDiff != 0 ? pdfFontHeight : rect.Height), _pdfTextformat);
                                    graphics.DrawPdfTemplate(template, new PointF(rect.X, rect.Y), new SizeF(template.Width, template.Height));
                                }
                            }
                            template = null;
                        }
                        else
                        {
                            graphics.DrawString(text, pdfFont, pdfBrush, rect, format, _maxRowFontSize, _maxPdfFont ?? pdfFont, _maxRowPdfTextformat ?? format);
                        }
                    }
                }
                else
                {
                    // When the text fits, non-wrapped text hands the precomputed layout result to
                    // the graphics. The result is cleared straight afterwards so it does not carry
                    // over to later draws on the same graphics.
                    if (format.WordWrap != PdfWordWrapType.Word)
                        graphics.LayoutResult = result;
                    graphics.DrawString(text, pdfFont, pdfBrush, rect, format, _maxRowFontSize, _maxPdfFont ?? pdfFont, _maxRowPdfTextformat ?? format);
                    graphics.LayoutResult = null;
                }


            }
            else
            {

                // This branch handles non-wrapped text wider than the rectangle. The text is laid
                // out in a rectangle exactly as wide as its measurement and is clipped to rect, so
                // it is cut at the cell edges rather than wrapped.
                RectangleF drawRectangle = RectangleF.Empty;
                switch (format.Alignment)
                {
                    case PdfTextAlignment.Left:
                        // If rect.X lies to the right of the cell's own left edge, the width
                        // shrinks by that gap so the right edge stays put. For example, after the
                        // nudge above moves X from 48 to 50, the width drops by 2.
                        if (_currentCellRect.X < rect.X)
                        {
                            rect.Width = rect.Width + (_currentCellRect.X - rect.X);
                        }
                        drawRectangle = new RectangleF(rect.X, rect.Y, measurement, rect.Height);
                        break;
                    case PdfTextAlignment.Center:
                        // Centred overflow starts left of rect by half the excess. For example,
                        // with a width of 100 and a measurement of 140, the text starts at X - 20.
                        drawRectangle = new RectangleF(rect.X + ((rect.Width - measurement) / 2), rect.Y, measurement, rect.Height);
                        break;
                    case PdfTextAlignment.Right:
                        // For right alignment, X is moved back to the cell's left edge and the
                        // width grows by the same amount. The text is then placed so that it ends
                        // at the right edge and overflows to the left.
                        rect.Width = rect.Width + (rect.X - _currentCellRect.X);
                        rect.X = _currentCellRect.X;
                        drawRectangle = new RectangleF(rect.X + (rect.Width - measurement), rect.Y, measurement, rect.Height);
                        break;
                }
                // The saved state is restored after drawing, which also removes the clip region
                // set for this string.
                PdfGraphicsState state = graphics.Save();
                graphics.SetClip(rect);
                graphics.LayoutResult = result;
                graphics.DrawString(text, pdfFont, pdfBrush, drawRectangle, format, _maxRowFontSize, _maxPdfFont ?? pdfFont, _maxRowPdfTextformat ?? format);
                graphics.LayoutResult = null;
                graphics.Restore(state);
            }
            // The side widths are cleared after each draw that reaches this point, so they apply
            // to only one string.
            _leftWidth = 0;
            _rightWidth = 0;
            // This ends the tag scope opened by SetTag, but only when the graphics belongs to a
            // page.
            if (_excelToPdfSettings.AutoTag)
            {
                if (graphics.Page != null)
                    graphics.ReSetTag();
            }
            if (pdfBrush != null)
            {
                pdfBrush = null;
            }
            // The graphics is flushed only when auto tagging is off. The null assignments that
            // follow clear only this method's own parameter references and do not affect the
            // caller's objects.
            if (!ExcelToPdfSettings.AutoTag)
            {
                if (graphics != null)
                {
                    graphics.Flush();
                    graphics = null;
                }
            }
            if (pdfFont != null)
            {
                pdfFont = null;
            }
            if (format != null)
            {
                format = null;
            }
        }

        /// <summary>
        /// The display text is stored in _cellDisplayText before GetVector computes the anchor
        /// point. The branch below is chosen either when that field no longer equals value for a
        /// wrapped cell, or when the angle is exactly 90 or -90.
        /// </summary>
        private void DrawRotatedText(RectangleF adjacentRect, ExtendedFormatImpl extendedFormatImpl, IRange cell, string value, PdfGraphics graphics, PdfFont nativeFont, PdfBrush brush, PdfStringFormat format, SizeF firstCharSize, float totalWidth, SizeF lastCharSize)
        {
            _cellDisplayText = value;
            IWorksheet sheet = cell.Worksheet;
            //set rotation
            int rotationAngle = GetCounterClockwiseRotation(extendedFormatImpl.Rotation);
            //save graphics.
            PdfGraphicsState state = graphics.Save();
            PointF point = GetVector(rotationAngle, totalWidth, adjacentRect, extendedFormatImpl, lastCharSize, firstCharSize, nativeFont, format);
            if ((!value.Equals(_cellDisplayText) && cell.WrapText) || (rotationAngle == 90 || rotationAngle == -90))
            {
                // For angles of 0 or below, the origin moves to the rectangle's bottom-left
                // corner. For positive angles it moves to the top-right corner. General horizontal
                // alignment becomes Right or Left respectively, before the axes are swapped.
                if (rotationAngle <= 0)
                {
                    graphics.TranslateTransform(adjacentRect.X, adjacentRect.Bottom);
                    if (cell.HorizontalAlignment == ExcelHAlign.HAlignGeneral)
                    {
                        format.Alignment = PdfTextAlignment.Right;
                    }
                }
                else
                {
                    graphics.TranslateTransform(adjacentRect.Right, adjacentRect.Top);
                    if (cell.HorizontalAlignment == ExcelHAlign.HAlignGeneral)
                    {
                        format.Alignment = PdfTextAlignment.Left;
                    }
                }
                // The alignments are swapped to fit the rotated axes and word wrap is switched on.
                // The layout rectangle is Height × Width because, after a quarter turn, the cell's
                // height becomes the line length.
                format = UpdatePdfAlignment(format, rotationAngle, null);
                format.WordWrap = PdfWordWrapType.Word;
                graphics.RotateTransform(rotationAngle);
                graphics.DrawString(value, nativeFont, brush, new RectangleF(0, 0, adjacentRect.Height, adjacentRect.Width), format);
            }
            else
            {
                // Other angles draw a single unbounded string at the origin, after translating to
                // the GetVector point and rotating. The restore below undoes both transforms.
                graphics.TranslateTransform(point.X, point.Y);
                graphics.RotateTransform(rotationAngle);
                graphics.DrawString(_cellDisplayText, nativeFont, brush, PointF.Empty);
            }
            //restore saved graphics
            graphics.Restore(state);
        }
        /// <summary>
        /// This maps the alignments between the axes for rotated text and writes the result back
        /// into the same format object, which is also returned. If no case matches, for example a
        /// Justify input, the values default to Justify and Bottom.
        /// </summary>
        private PdfStringFormat UpdatePdfAlignment(PdfStringFormat format, int rotationAngle, ShapeImpl shape)
        {
            PdfTextAlignment alignment = PdfTextAlignment.Justify;
            PdfVerticalAlignment lineAlignment = PdfVerticalAlignment.Bottom;
            TextBoxShapeImpl tShape = shape as TextBoxShapeImpl;
            if (shape == null)
            {
                // For cell text rotated by 0 or less, Left/Center/Right become Top/Middle/Bottom,
                // and Top/Middle/Bottom become Right/Center/Left. For example, a Left, Bottom
                // format becomes Top, Left.
                if (rotationAngle <= 0)
                {
                    switch (format.Alignment)
                    {
                        case PdfTextAlignment.Left:
                            lineAlignment = PdfVerticalAlignment.Top;
                            break;
                        case PdfTextAlignment.Center:
                            lineAlignment = PdfVerticalAlignment.Middle;
                            break;
                        case PdfTextAlignment.Right:
                            lineAlignment = PdfVerticalAlignment.Bottom;
                            break;
                    }
                    switch (format.LineAlignment)
                    {
                        case PdfVerticalAlignment.Top:
                            alignment = PdfTextAlignment.Right;
                            break;
                        case PdfVerticalAlignment.Middle:
                            alignment = PdfTextAlignment.Center;
                            break;
                        case PdfVerticalAlignment.Bottom:
                            alignment = PdfTextAlignment.Left;
                            break;
                    }

                }
                else
                {
                    // Positive angles use the opposite mapping: Left becomes Bottom and Top
                    // becomes Left.
                    switch (format.Alignment)
                    {
                        case PdfTextAlignment.Left:
                            lineAlignment = PdfVerticalAlignment.Bottom;
                            break;
                        case PdfTextAlignment.Center:
                            lineAlignment = PdfVerticalAlignment.Middle;
                            break;
                        case PdfTextAlignment.Right:
                            lineAlignment = PdfVerticalAlignment.Top;
                            break;
                    }
                    switch (format.LineAlignment)
                    {
                        case PdfVerticalAlignment.Top:
                            alignment = PdfTextAlignment.Left;
                            break;
                        case PdfVerticalAlignment.Middle:
                            alignment = PdfTextAlignment.Center;
                            break;
                        case PdfVerticalAlignment.Bottom:
                            alignment = PdfTextAlignment.Right;
                            break;
                    }
                }
            }
            else if (shape is AutoShapeImpl || (tShape != null && tShape.IsCreated))
            {
                // Auto shapes and created text boxes at 270 degrees map Left to Top and Top to
                // Left. At any other angle they map Left to Bottom and Top to Right.
                if (rotationAngle == 270)
                {
                    switch (format.Alignment)
                    {
                        case PdfTextAlignment.Left:
                            lineAlignment = PdfVerticalAlignment.Top;
                            break;
                        case PdfTextAlignment.Center:
                            lineAlignment = PdfVerticalAlignment.Middle;
                            break;
                        case PdfTextAlignment.Right:
                            lineAlignment = PdfVerticalAlignment.Bottom;
                            break;
                    }
                    switch (format.LineAlignment)
                    {
                        case PdfVerticalAlignment.Top:
                            alignment = PdfTextAlignment.Left;
                            break;
                        case PdfVerticalAlignment.Middle:
                            alignment = PdfTextAlignment.Center;
                            break;
                        case PdfVerticalAlignment.Bottom:
                            alignment = PdfTextAlignment.Right;
                            break;
                    }
                }
                else
                {
                    switch (format.Alignment)
                    {
                        case PdfTextAlignment.Left:
                            lineAlignment = PdfVerticalAlignment.Bottom;
                            break;
                        case PdfTextAlignment.Center:
                            lineAlignment = PdfVerticalAlignment.Middle;
                            break;
                        case PdfTextAlignment.Right:
                            lineAlignment = PdfVerticalAlignment.Top;
                            break;
                    }
                    switch (format.LineAlignment)
                    {
                        case PdfVerticalAlignment.Top:
                            alignment = PdfTextAlignment.Right;
                            break;
                        case PdfVerticalAlignment.Middle:
                            alignment = PdfTextAlignment.Center;
                            break;
                        case PdfVerticalAlignment.Bottom:
                            alignment = PdfTextAlignment.Left;
                            break;
                    }
                }
            }
            else if (tShape != null)
            {
                // A text box that is not yet created keeps its alignments unchanged. Any other
                // shape gets the Justify and Bottom defaults.
                alignment = format.Alignment;
                lineAlignment = format.LineAlignment;
            }
            format.Alignment = alignment;
            format.LineAlignment = lineAlignment;
            return format;
        }
        private void DrawBorders(IBorders borders, RectangleF rect, PdfGraphics graphics,
            IRange cell)
        {
            IBorder border;

            Color leftBorderColor = Color.Empty;
            Color rightBorderColor = Color.Empty;
            Color topBorderColor = Color.Empty;
            Color bottomBorderColor = Color.Empty;
            // Table border colours are looked up by cell index only when the sheet has list
            // objects and the colour map is filled. The entry is removed after it is read, so each
            // cell's colours are used once. Edges with no entry stay empty.
            if (_workSheet.ListObjects.Count != 0 && _tableBorderColorList != null && _tableBorderColorList.Count != 0)
            {
                long index = RangeImpl.GetCellIndex(cell.Column, cell.Row);
                Dictionary<ExcelBordersIndex, Color> tableBorderColors = null;
                if (_tableBorderColorList.TryGetValue(index, out tableBorderColors))
                {
                    if (leftBorderColor.IsEmpty)
                        tableBorderColors.TryGetValue(ExcelBordersIndex.EdgeLeft, out leftBorderColor);
                    if (rightBorderColor.IsEmpty)
                        tableBorderColors.TryGetValue(ExcelBordersIndex.EdgeRight, out rightBorderColor);
                    if (topBorderColor.IsEmpty)
                        tableBorderColors.TryGetValue(ExcelBordersIndex.EdgeTop, out topBorderColor);
                    if (bottomBorderColor.IsEmpty)
                        tableBorderColors.TryGetValue(ExcelBordersIndex.EdgeBottom, out bottomBorderColor);
                    _tableBorderColorList.Remove(index);
                }
            }

            border = borders[ExcelBordersIndex.EdgeLeft];
            ExcelBordersIndex excelBordersleft = ExcelBordersIndex.EdgeLeft;
            // On right-to-left sheets, the left screen edge draws the sheet's right border and its
            // index, and the right edge draws the left border. The top and bottom edges are the
            // same either way.
            if (_workSheet.IsRightToLeft)
            {
                border = borders[ExcelBordersIndex.EdgeRight];
                excelBordersleft = ExcelBordersIndex.EdgeRight;
            }
            DrawBorder(borders, border, rect.Left, rect.Top, rect.Left, rect.Bottom, graphics, cell, leftBorderColor, excelBordersleft);

            border = borders[ExcelBordersIndex.EdgeTop];
            DrawBorder(borders, border, rect.Left, rect.Top, rect.Right, rect.Top, graphics, cell, topBorderColor, ExcelBordersIndex.EdgeTop);

            border = borders[ExcelBordersIndex.EdgeRight];
            ExcelBordersIndex excelBordersRight = ExcelBordersIndex.EdgeRight;
            if (_workSheet.IsRightToLeft)
            {
                border = borders[ExcelBordersIndex.EdgeLeft];
                excelBordersRight = ExcelBordersIndex.EdgeLeft;
            }
            DrawBorder(borders, border, rect.Right, rect.Top, rect.Right, rect.Bottom, graphics, cell, rightBorderColor, excelBordersRight);

            border = borders[ExcelBordersIndex.EdgeBottom];
            DrawBorder(borders, border, rect.Left, rect.Bottom, rect.Right, rect.Bottom, graphics, cell, bottomBorderColor, ExcelBordersIndex.EdgeBottom);

            // Diagonals are drawn only when ShowDiagonalLine is set, and they never take a table
            // colour. Diagonal down runs from top-left to bottom-right, and diagonal up runs from
            // bottom-left to top-right.
            border = borders[ExcelBordersIndex.DiagonalDown];
            if (border.ShowDiagonalLine)
                DrawBorder(borders, border, rect.Left, rect.Top, rect.Right, rect.Bottom, graphics, cell, Color.Empty, ExcelBordersIndex.DiagonalDown);

            border = borders[ExcelBordersIndex.DiagonalUp];
            if (border.ShowDiagonalLine)
                DrawBorder(borders, border, rect.Left, rect.Bottom, rect.Right, rect.Top, graphics, cell, Color.Empty, ExcelBordersIndex.DiagonalUp);
        }
        #endregion
    }
}
