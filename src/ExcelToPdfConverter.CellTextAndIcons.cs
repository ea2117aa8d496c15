/*
 * Draws cell text, rich text and conditional-format icon sets for the Excel-to-PDF converter,
 * resolves PDF fonts, and builds accessibility structure tags. The table helpers create Table and
 * TableRow tags and store them in the shared _parentElement dictionary under string keys such as
 * "Sec", "Table", "TR", "Span", "TH" and "TD", so later drawing code can find the parent for its
 * own tags. GetPdfFont picks one of three font caches depending on embedding and the alternate
 * font stream. DrawIconSet draws the icon and then shifts the caller's adjacentRect so the cell
 * text that follows lands beside the icon. DrawRTFText opens a paragraph tag and hands the actual
 * drawing to PDFRenderer. The border checks look up a cell's conditional format by a packed
 * row/column index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Syncfusion.Drawing;
using System.Diagnostics;
using Syncfusion.XlsIO.Parser;
using Syncfusion.XlsIO.Interfaces;
using SkiaSharp; // Native Libraries(libSkiaSharp) are referenced in Syncfusion.SkiaSharpHelper.NET 

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Inner converter class that performs a real work of excel to pdf conversion
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region PrivateMethods
        /// <summary>
        /// Builds a Table tag under the existing "Sec" entry and a TableRow tag under that table,
        /// and returns the row tag; both replace any earlier "Table" and "TR" entries, so "Sec"
        /// must already be registered before this is called.
        /// </summary>
        private PdfStructureElement CreateNewTableTag()
        {
            PdfStructureElement TableTag = new PdfStructureElement(PdfTagType.Table);
            TableTag.Parent = _parentElement["Sec"];
            // remove table tag when tag is exist
            if (_parentElement.ContainsKey("Table"))
            {
                // An existing entry is removed before Add instead of being overwritten, so the
                // dictionary only ever holds the newest table.
                _parentElement.Remove("Table");
            }
            _parentElement.Add("Table", TableTag);
            // Create a new tag (TR) for table row.
            PdfStructureElement TrTag = new PdfStructureElement(PdfTagType.TableRow);
            TrTag.Parent = TableTag;
            // remove TR tag when tag is exist
            if (_parentElement.ContainsKey("TR"))
            {
                _parentElement.Remove("TR");
            }
            _parentElement.Add("TR", TrTag);
            return TrTag;
        }

        /// <summary>
        /// Same Table/TR setup as CreateNewTableTag, but it also registers the single new table tag
        /// under keys taken from every conditional-format range. Example: range C2:E10 has
        /// LastColumn 5 == Column 3 + 2, so it adds "Table,3,2,10" and "Table,5,2,10". Range A1:B4
        /// adds "Table,1,1,2,4".
        /// </summary>
        private PdfStructureElement TableWithConditionalFormat(WorksheetImpl sheet)
        {
            PdfStructureElement TableTag = new PdfStructureElement(PdfTagType.Table);
            TableTag.Parent = _parentElement["Sec"];
            for (int j = 0; j < sheet.ConditionalFormats.InnerList.Count; j++)
            {
                foreach (string cellrange in sheet.ConditionalFormats.InnerList[j].CellsList)
                {
                    IRange range = sheet.Range[cellrange];
                    // A range exactly three columns wide is keyed by its first and last columns
                    // separately rather than by its full rectangle.
                    if ((range.LastColumn == range.Column + 2)) //Case: When range contains only begin value and end value in third column           
                    {
                        //Case: Checks the range contains Min value only 
                        string columnKey = "Table," + range.Column + "," + range.Row + "," + range.LastRow;
                        // For these column keys the first table registered is kept and later ones
                        // are ignored, while the full-rectangle key below is replaced by the
                        // newest table.
                        if (!_parentElement.Keys.Contains(columnKey))
                        {
                            _parentElement.Add(columnKey, TableTag);
                        }

                        //Case: Checks the range contains Max value only 
                        columnKey = "Table," + range.LastColumn + "," + range.Row + "," + range.LastRow;
                        if (!_parentElement.ContainsKey(columnKey))
                        {
                            _parentElement.Add(columnKey, TableTag);
                        }
                        continue;
                    }
                    // Four-part key in the order column, row, last column, last row.
                    string rangeKey = "Table," + range.Column + "," + range.Row + "," + range.LastColumn + "," + range.LastRow;
                    if (_parentElement.ContainsKey(rangeKey))
                    {
                        _parentElement.Remove(rangeKey);
                    }
                    _parentElement.Add(rangeKey, TableTag);
                }
            }
            // remove table tag when tag is exist
            if (_parentElement.ContainsKey("Table"))
            {
                _parentElement.Remove("Table");
            }
            _parentElement.Add("Table", TableTag);
            // Create a new tag (TR) for table row.
            PdfStructureElement TrTag = new PdfStructureElement(PdfTagType.TableRow);
            TrTag.Parent = TableTag;
            // remove TR tag when tag is exist
            if (_parentElement.ContainsKey("TR"))
            {
                _parentElement.Remove("TR");
            }
            _parentElement.Add("TR", TrTag);
            return TrTag;
        }

        /// <summary>
        /// Maps a font size to a text margin by fixed steps: 10 gives 0.5, 12 gives 0.75, 16 gives
        /// 1 and 20 gives 1.25. Only a NaN size fails every comparison and falls through to 0.
        /// </summary>
        internal float GetTextMargin(double fontSize)
        {
            if (fontSize <= 11)
                return 0.5f;
            else if (fontSize <= 14)
                return 0.75f;
            else if (fontSize <= 16)
                return 1f;
            else if (fontSize > 16)
                return 1.25f;
            else
                return 0f;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Resolves the PDF font in four ways, checked in order. With the PDF cache enabled it
        /// delegates directly and ignores the alternate stream. An embedded font with a non-empty
        /// alternate stream is cached by a string key. Other embedded fonts, or families already
        /// marked as unicode, are cached by Font in _fontUnicodeCollection. Anything else goes to
        /// _fontCollection.
        /// </summary>
        internal PdfFont GetPdfFont(Font nativeFont, bool isEmbedFont, Stream alternateFontStream)
        {
            PdfFont font = null;
            if (PdfDocument.EnableCache)
            {
                font = GetPdfTrueTypeFont(nativeFont, isEmbedFont, null);
            }
            else if (isEmbedFont && alternateFontStream != null && alternateFontStream.Length > 0)
            {
                // Key is the family name, then the size, then the style letters in the order b, s,
                // i, u; for example, a bold italic Arial at size 11 gives "Arial11bi".
                string key = nativeFont.FontFamilyName;
                key += nativeFont.Size.ToString();
                if (nativeFont.Bold)
                    key += "b";
                if (nativeFont.Strikeout)
                    key += "s";
                if (nativeFont.Italic)
                    key += "i";
                if (nativeFont.Underline)
                    key += "u";
                if (!_alternateFontCollection.ContainsKey(key))
                {
                    font = GetPdfTrueTypeFont(nativeFont, isEmbedFont, alternateFontStream);
                    _alternateFontCollection.Add(key, font);
                }
                else
                    font = _alternateFontCollection[key];
            }
            else if (isEmbedFont || _unicodeFonts.Contains(nativeFont.FontFamilyName))
            {
                if (!_fontUnicodeCollection.ContainsKey(nativeFont))
                {
                    font = GetPdfTrueTypeFont(nativeFont, true, null);
                    _fontUnicodeCollection.Add(nativeFont, font);
                    // Marks the family so that later non-embedded requests for any font of this
                    // family also take the embedded unicode path.
                    _unicodeFonts.Add(nativeFont.FontFamilyName);
                }
                else
                    font = _fontUnicodeCollection[nativeFont];

            }
            else
            {
                if (!_fontCollection.ContainsKey(nativeFont))
                {
                    font = GetPdfTrueTypeFont(nativeFont, false, null);
                    // When AlternativePdfFont is set, the cache stores it, but this first call
                    // still returns the freshly created font; later calls for the same Font return
                    // AlternativePdfFont.
                    if (AlternativePdfFont != null)
                        _fontCollection.Add(nativeFont, AlternativePdfFont);
                    else
                        _fontCollection.Add(nativeFont, font);
                }
                else
                    font = _fontCollection[nativeFont];
            }
            return font;
        }
        #endregion

        #region Drawmethods
        /// <summary>
        /// Draws a conditional-format icon only for stand-alone formats that carry AdvancedCFIcon.
        /// The icon is scaled to the font height and nudged by the border widths according to the
        /// text alignment. Afterwards adjacentRect is updated so the text is drawn to the right of
        /// the icon.
        /// </summary>
        private void DrawIconSet(PdfGraphics graphics, ExtendedFormatImpl extendedFormatImpl, ref RectangleF adjacentRect, PdfFont font, string cellText)
        {
            ExtendedFormatStandAlone extendedFormat = extendedFormatImpl as ExtendedFormatStandAlone;
            if (extendedFormat == null || extendedFormat.AdvancedCFIcon == null)
                return;
            PdfImage image = GetPdfImage(GetDrawingImage(extendedFormat.AdvancedCFIcon), null);
            if (image == null) return;

            int iconWidth = image.Width, iconHeight = image.Height;
            if (font != null)
            {
                // Scales the icon proportionally to the font height; for example, a 16x16 image
                // with font height 12 gives ratio 0.75 and a 12x12 icon. The int casts truncate
                // any fraction.
                double ratio = (double)font.Height / image.Height;
                iconWidth = (int)(image.Width * ratio);
                iconHeight = (int)(image.Height * ratio);
            }

            //When we read the column width and row height from the excel (XlsIO), its return 0.5 more than data reading from excel application. So we have reduced 0.5 from x, y, width, and height.
            float MarginForAdvancedCondition = (float)0.5;
            IBorders borders = extendedFormatImpl.Borders;
            float x = adjacentRect.X, y = adjacentRect.Y, iWidth = iconWidth, iHeight = iconHeight;
            if (_pdfTextformat.Alignment == PdfTextAlignment.Left) //Sets icon left alignment
            {
                // With left alignment the icon moves left by half the left border width; for
                // example, a 1pt border gives 0.5.
                float padding = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) * MarginForAdvancedCondition;
                x -= padding;
            }
            else if (_pdfTextformat.Alignment == PdfTextAlignment.Center)
            {
                // The icon moves right by 0.5, and the text rectangle moves by the full left
                // border minus 0.5; with a 1pt border the text shifts 0.5 to the right.
                x += MarginForAdvancedCondition;
                float padding = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]);
                adjacentRect.X += (padding) - MarginForAdvancedCondition;
            }
            else if (_pdfTextformat.Alignment == PdfTextAlignment.Right) //Sets icon right alignment
            {
                // With right alignment x grows by the right border width plus half the left border
                // width, minus 0.5.
                x += GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]);
                float padding = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) * MarginForAdvancedCondition;
                x += padding - MarginForAdvancedCondition;
            }

            if (_pdfTextformat.LineAlignment == PdfVerticalAlignment.Top) //Sets icon top alignment
            {
                // Subtracting the whole top border and then adding half of it moves the icon up by
                // half the top border width; middle and bottom alignment instead move it down by
                // that half.
                y -= GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]);
                float padding = GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]) * MarginForAdvancedCondition;
                y += padding;
                iHeight -= MarginForAdvancedCondition;
            }
            else if (_pdfTextformat.LineAlignment == PdfVerticalAlignment.Middle)
            {
                float padding = GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]) * MarginForAdvancedCondition;
                y += padding;
                iHeight -= MarginForAdvancedCondition;
            }
            else if (_pdfTextformat.LineAlignment == PdfVerticalAlignment.Bottom) //Sets icon bottom alignment
            {
                float padding = GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]) * MarginForAdvancedCondition;
                y += padding;
                iHeight -= MarginForAdvancedCondition;
            }

            // In black-and-white page setup the icon is not drawn, but the text rectangle
            // adjustment at the end still applies.
            if (_workSheet != null && _workSheet.PageSetup.BlackAndWhite == false)
            {
                PdfStructureElement oldTag = null;
                if (this.ExcelToPdfSettings.AutoTag)
                {
                    PdfStructureElement spanTag = new PdfStructureElement(PdfTagType.Span);
                    spanTag.Parent = _parentElement["Sec"];
                    // remove span tag when tag is exist
                    if (_parentElement.TryGetValue("Span", out oldTag))
                    {
                        _parentElement.Remove("Span");
                    }
                    spanTag.AlternateText = "IconSet";
                    _parentElement.Add("Span", spanTag);
                    SetTag(spanTag, graphics);
                }
                if (image != null)
                    graphics.DrawImage(image, new RectangleF(x, y, iWidth, iHeight));

                if (this.ExcelToPdfSettings.AutoTag)
                {
                    if (graphics.Page != null)
                    {
                        graphics.ReSetTag();
                    }
                    if (oldTag != null)
                    {
                        _parentElement.Remove("Span");
                        _parentElement.Add("Span", oldTag);
                    }
                }
            }
            // Only left, justified or shrink-to-fit cells reserve room for the icon. The rectangle
            // moves by the scaled icon width, and its width shrinks too unless the text contains
            // "$".
            if (_pdfTextformat.Alignment == PdfTextAlignment.Left || _pdfTextformat.Alignment == PdfTextAlignment.Justify ||
                (_currentCell != null && _currentCell.CellStyle.ShrinkToFit))
            {
                adjacentRect.X += iconWidth;
                if (!cellText.Contains("$"))
                    adjacentRect.Width -= iconWidth;
            }
        }

        #endregion

        #region Textmethods
        /// <summary>
        /// Decides alignment from the first character code only: 2 or 6 gives Right, and any other
        /// value gives Left. An empty array makes the index access throw.
        /// </summary>
        private PdfTextAlignment GetRTLAlignment(ushort[] characterCodes)
        {
            if (characterCodes == null)
                throw new ArgumentNullException("characterCodes");
            else
            {
                if (characterCodes[0] == 2 || characterCodes[0] == 6)
                    return PdfTextAlignment.Right;
                return PdfTextAlignment.Left;
            }
        }

        /// <summary>
        /// Repeats the text while one more copy would still fit inside bounds, so the result never
        /// grows past the width unless a single copy already does. Example: text width 10 and
        /// bounds 35 give 35 &gt; 20, then 35 &gt; 30, then 35 &gt; 40 fails, so three copies are
        /// returned.
        /// </summary>
        private string FillText(RectangleF bounds, string text, PdfFont pdfFont)
        {
            var builder = new System.Text.StringBuilder(text);
            float textWidth = pdfFont.MeasureString(text, _pdfTextformat).Width;
            float copyWidth = textWidth;
            while (bounds.Width > textWidth + copyWidth)
            {
                builder.Append(text);
                textWidth += copyWidth;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Draws rich text by delegating to PDFRenderer, which receives the converter's current
        /// cell, text format, workbook, tag dictionary and page.
        /// </summary>
        private void DrawRTFText(RectangleF cellRect, RectangleF adjacentRect, PdfGraphics graphics, List<IFont> richTextFont, List<string> drawString, bool isShape, bool isWrapText, bool isHorizontalTextOverflow, bool isVerticalTextOverflow, bool isHeaderFooter)
        {
            if (_workSheet != null && _workSheet.PageSetup.BlackAndWhite == true)
            {
                // Black-and-white output recolours the passed IFont objects themselves, so the
                // change stays on them after this call returns.
                foreach (IFont font in richTextFont)
                {
                    font.Color = ExcelKnownColors.Black;
                }
            }

            if (this.ExcelToPdfSettings.AutoTag && !isShape && !isHeaderFooter)
            {
                PdfStructureElement paragraphTag = new PdfStructureElement(PdfTagType.Paragraph);
                // The paragraph is parented to a pending header cell ("TH") if there is one,
                // otherwise to "TD". The used key is then removed, so each cell tag parents only
                // one paragraph.
                if (_parentElement.Keys.Contains("TH"))
                {
                    paragraphTag.Parent = _parentElement["TH"];
                    _parentElement.Remove("TH");
                }
                else
                {
                    paragraphTag.Parent = _parentElement["TD"];
                    _parentElement.Remove("TD");
                }
                SetTag(paragraphTag, graphics);
            }

            PDFRenderer pdfRenderer = new PDFRenderer(_currentCell, graphics, this, _pdfTextformat, richTextFont, drawString, _workBookImpl, _parentElement, _currentPage);
            pdfRenderer._isAutoTagEnabled = this.ExcelToPdfSettings.AutoTag;
            pdfRenderer.DrawRTFText(cellRect, adjacentRect, isShape, isWrapText, isHorizontalTextOverflow, isVerticalTextOverflow, false, isHeaderFooter);
            // Copies the renderer's header/footer rich-text state back onto the converter after
            // drawing.
            _isHfrtfProcess = pdfRenderer.IsHfRtfProcess;
            if (this.ExcelToPdfSettings.AutoTag && !isShape && graphics.Page != null)
            {
                graphics.ReSetTag();
            }
        }
        #endregion

        #region Conditional formatting
        /// <summary>
        /// Packs the row into the high bits and the column into the low bits to match the keys of
        /// _sortedListCf. Returns true only when this cell has a conditional format that sets at
        /// least one border line.
        /// </summary>
        private bool CheckCellStyles(IRange cell)
        {
            long cellIndex = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column;
            ExtendedFormatImpl extendedFormatImpl;
            if (_sortedListCf.TryGetValue(cellIndex, out extendedFormatImpl))
            {
                if (CheckCellBorderStyle(extendedFormatImpl.Borders))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the diagonal-down, diagonal-up, bottom, left, right and top borders in that order
        /// and returns true at the first one whose line style is not None. Assigning null to
        /// borders only clears the local parameter, not the caller's object.
        /// </summary>
        private bool CheckCellBorderStyle(IBorders borders)
        {
            if (borders[ExcelBordersIndex.DiagonalDown].LineStyle != ExcelLineStyle.None)
            {
                borders = null;
                return true;
            }

            if (borders[ExcelBordersIndex.DiagonalUp].LineStyle != ExcelLineStyle.None)
            {
                borders = null;
                return true;
            }

            if (borders[ExcelBordersIndex.EdgeBottom].LineStyle != ExcelLineStyle.None)
            {
                borders = null;
                return true;
            }

            if (borders[ExcelBordersIndex.EdgeLeft].LineStyle != ExcelLineStyle.None)
            {
                borders = null;
                return true;
            }

            if (borders[ExcelBordersIndex.EdgeRight].LineStyle != ExcelLineStyle.None)
            {
                borders = null;
                return true;
            }

            if (borders[ExcelBordersIndex.EdgeTop].LineStyle != ExcelLineStyle.None)
            {
                borders = null;
                return true;
            }
            borders = null;
            return false;
        }
        #endregion
    }
}
