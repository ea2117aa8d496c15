/*
 * Renders one worksheet cell onto PDF graphics as text, icons and borders. It first settles the
 * cell's effective format: a pivot-table layout format, a page-filter style or a conditional
 * format can replace the passed format. Next it takes up any overflow text queued for this row
 * from an earlier page, picks and possibly switches the font, and measures the text. It then
 * insets the drawing rectangle for indent, borders and alignment, and draws rotated, plain or rich
 * text. Text running past the page edge either widens the page or print-title template, or is
 * queued as a SplitText for the next page; borders are drawn last. The method reads and writes
 * many converter fields (_currentCell, _pdfTextformat, _pdfGraphics, _pdfPageTemplate, _pivotImpl,
 * _leftWidth), so it expects one call per cell in drawing order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;

using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;

using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.PivotTables;
namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
    /// <summary>
    /// Draws one cell. cellRect is the cell's own box, used for borders, comment positions and
    /// number-colour text. adjacentRect is the area the text may use, which can reach into
    /// neighbouring cells, and it is shrunk or moved step by step below. extendedFormatImpl is the
    /// starting format, which the pivot and conditional-format steps may replace. isHasStyle and
    /// lastCell matter only for the border pass at the end. The method returns early, before
    /// borders are drawn, only when no PDF font can be made.
    /// </summary>
    private void DrawCell(Syncfusion.XlsIO.Implementation.ExtendedFormatImpl extendedFormatImpl, Syncfusion.XlsIO.IRange cell, Syncfusion.Drawing.RectangleF cellRect, Syncfusion.Drawing.RectangleF adjacentRect, Syncfusion.Pdf.Graphics.PdfGraphics graphics, float mergedWidth, string cellText, bool isHasStyle, int lastCell)
		{
			// Kept unchanged so that indent can later be worked out as the total X shift from all
			// insets and icon drawing, e.g. an original X of 100 moved to 114.4 gives an indent of
			// 14.4.
			RectangleF originalAdjacentRect = adjacentRect;
			float indent = 0;
			bool nameIsChanged = false;
			_currentCell = cell;
			_currentCellRect = cellRect;
			// Adds up across calls; this method never resets it.
			_adjacentRectWidth += adjacentRect.Width;
            // Read before the format may be swapped for a pivot format, so the cell's own indent
            // can be put back when the cell has an explicit horizontal alignment.
            int cellIndentLevel = extendedFormatImpl.IndentLevel;
            bool iconOnly = false;
            // The cell format's font name and size are saved so that swapped-in pivot formats draw
            // in the cell's font rather than their own.
            string fontName = extendedFormatImpl.Font.FontName;
            double size = extendedFormatImpl.Font.Size;
            SplitText richText = null;
            bool isOverflowRichText = false;
            bool drawCell = true;
            // Defaults used when no pivot anchor has been seen; they are overwritten from
            // _pivotTableRange once one exists.
            int pvtRow = 1;
            int pvtCol = 1;
			// A pivot table counts only when its Location starts exactly at this cell.
			// _pivotTableRange and _pivotImpl are fields and are not cleared, so cells drawn after
			// the anchor keep using the last matched pivot. If two tables shared an anchor, the
			// later one in the collection would win.
			for (int pivotIndex = 0; pivotIndex < cell.Worksheet.PivotTables.Count; pivotIndex++)
            {
                IPivotTable pivot = cell.Worksheet.PivotTables[pivotIndex];
                if (pivot.Location != null && cell.Row == pivot.Location.Row && cell.Column == pivot.Location.Column)
                {
                    _pivotTableRange = pivot.Location;
                    _pivotImpl = pivot as PivotTableImpl;
                }
            }
            if (_pivotTableRange != null)
            {
				pvtRow = _pivotTableRange.Row;
                pvtCol = _pivotTableRange.Column;
            }
            // Page filter cells sit two rows above the pivot's top-left cell. For a pivot at row
            // 5, column 2, the label is at row 3, column 2 and the value at row 3, column 3; both
            // get top vertical alignment and the cell's own font name and size.
            if (cell.Worksheet.PivotTables.Count != 0 && _pivotImpl != null && _pivotImpl.PageFields.Count != 0)
            {
                PivotTableStyleRenderer pivotStyle = new PivotTableStyleRenderer(cell.Worksheet);
                if (pvtRow - 2 == cell.Row && pvtCol == cell.Column)
                {
                    extendedFormatImpl = pivotStyle.GetPageFilterLabel(_pivotImpl.BuiltInStyle);
                    extendedFormatImpl.VerticalAlignment = ExcelVAlign.VAlignTop;
                }
                if (pvtRow - 2 == cell.Row && pvtCol + 1 == cell.Column)
                {
                    extendedFormatImpl = pivotStyle.GetPageFilterValue(_pivotImpl.BuiltInStyle);
                    extendedFormatImpl.VerticalAlignment = ExcelVAlign.VAlignTop;
                }
                pivotStyle = null;
                extendedFormatImpl.Font.FontName = fontName;
                extendedFormatImpl.Font.Size = size;
            }
			// Cells at or below the pivot's first row and inside its EndLocation take the format
			// stored in PivotLayout at the cell's row and column offset from the anchor. Cells
			// outside that box, or sheets with no pivot, go to the conditional-format lookup
			// instead.
			if(cell.Worksheet.PivotTables.Count !=0 && _pivotTableRange != null && _pivotTableRange.Row <= cell.Row)
            {
                if(_pivotImpl != null && _pivotImpl.EndLocation != null && _pivotImpl.EndLocation.LastRow >= cell.LastRow && _pivotTableRange.Column <=cell.Column && _pivotImpl.EndLocation.LastColumn >= cell.LastColumn && _pivotImpl.PivotLayout != null)
                    {
                        int pvtRowIndex = cell.Row - pvtRow;
					// Without a values row, the offset row must exist in the layout and hold
					// enough columns. With a values row, one extra row past maxRowCount is
					// allowed, because the layout does not contain the added row.
					if((_pivotImpl.PivotLayout.maxRowCount >= pvtRowIndex && _pivotImpl.PivotLayout[pvtRowIndex].Count > cell.Column-pvtCol && !_pivotImpl.Options.ShowValuesRow) ||(_pivotImpl.Options.ShowValuesRow && (_pivotImpl.PivotLayout.maxRowCount+1 >= pvtRowIndex)))
                        {
                            if (!_pivotImpl.Options.ShowValuesRow)
                            {
                                extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pvtRow, cell.Column - pvtCol].XF;
                            }
                            else if(_pivotImpl.Options.ShowValuesRow && _pivotImpl.Options is PivotTableOptions && (_pivotImpl.Options as PivotTableOptions).IsValuesRowAdded)
                            {
                                // With an added values row, layout rows shift by one: offset 0
                                // reads layout row 0 with its bottom border removed, and offset 1
                                // or more reads the row above. For an anchor at row 5, cell row 7
                                // gives offset 2 and reads layout row 1. Offset 1 also drops its
                                // top border, so the two rows join without a rule.
                                if(pvtRowIndex == 0)
                                {
                                    extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pvtRow, cell.Column - pvtCol].XF;
                                    extendedFormatImpl.Borders[ExcelBordersIndex.EdgeBottom].LineStyle =ExcelLineStyle.None;
                                }
                                else if(pvtRowIndex >0)
                                {
                                    extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pvtRow -1, cell.Column - pvtCol].XF;
                                    if(pvtRowIndex == 1)
                                    {
                                        extendedFormatImpl.Borders[ExcelBordersIndex.EdgeTop].LineStyle =ExcelLineStyle.None;
                                    }
                                }
                            }
                            else
                            {
                                extendedFormatImpl = _pivotImpl.PivotLayout[cell.Row - pvtRow, cell.Column - pvtCol].XF;
                            }
                            // The cell's own vertical alignment always replaces the layout's.
                            // Horizontal alignment and indent are replaced only when the cell sets
                            // something other than General.
                            extendedFormatImpl.VerticalAlignment = cell.CellStyle.VerticalAlignment;
                            if(cell.CellStyle.HorizontalAlignment != ExcelHAlign.HAlignGeneral)
                            {
                                extendedFormatImpl.HorizontalAlignment = cell.CellStyle.HorizontalAlignment;
                                extendedFormatImpl.IndentLevel = cellIndentLevel;
                            }
                            if(!extendedFormatImpl.IsPivotFormat)
                            {
                        extendedFormatImpl.Font.FontName = fontName;
                        extendedFormatImpl.Font.Size = size;
                            }
                            // When a pivot format's number format differs from the NumberFormat
                            // default, the cell itself is given that number format and its display
                            // text is read again, so the drawn text matches the pivot formatting.
                            if (extendedFormatImpl.IsPivotFormat)
                            {
                                if (extendedFormatImpl.NumberFormat != NumberFormat)
                                {
                                    cell.NumberFormat = extendedFormatImpl.NumberFormat;
                                    cellText = cell.DisplayText;
                                }
                            }
                        }
                    }
            }
            else
			{
                // Packs row and column into one key: the row is shifted left by
                // ColumnBitsInCellIndex and the column is added. Row 3, column 4 gives (3 <<
                // ColumnBitsInCellIndex) + 4, so keys for different cells do not collide while the
                // column fits in those bits.
                long combKey = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column;
                if(_sortedListCf.ContainsKey(combKey))
                {
                    _sortedListCf.TryGetValue(combKey, out extendedFormatImpl);
                    if (extendedFormatImpl != null && extendedFormatImpl is ExtendedFormatStandAlone)
                    {
                        iconOnly = (extendedFormatImpl as ExtendedFormatStandAlone).ShowIconOnly;
                    }
				}
            }
			// This lookup runs for pivot cells too, so a conditional format always overrides a
			// pivot format. When ShowValue is false, no text is drawn, but the borders are still
			// drawn at the end.
			long cellKey = ((long)cell.Row << ColumnBitsInCellIndex) + cell.Column;
			if (_sortedListCf.ContainsKey(cellKey))
			{
				_sortedListCf.TryGetValue(cellKey, out extendedFormatImpl);
				if (extendedFormatImpl != null && extendedFormatImpl is ExtendedFormatStandAlone)
				{
					drawCell = (extendedFormatImpl as ExtendedFormatStandAlone).ShowValue;
					iconOnly = (extendedFormatImpl as ExtendedFormatStandAlone).ShowIconOnly;
				}
			}
			// Comment anchors are recorded only for visible comments and only when comments are
			// not printed at the sheet end. The first rectangle stored for a cell index is kept,
			// and nothing is recorded while _commentCellPosition is null.
			if (cell.Comment != null && cell.Comment.IsVisible && cell.Worksheet.PageSetup.PrintComments != ExcelPrintLocation.PrintSheetEnd)
            {
                long index = Syncfusion.XlsIO.Implementation.RangeImpl.GetCellIndex(cell.Column, cell.Row);
                if (_commentCellPosition != null && !_commentCellPosition.ContainsKey(index))
                {
                    _commentCellPosition.Add(index, cellRect);
                }
            }
			// A new string format is built for each cell from the effective format. It is replaced
			// entirely if overflow text from an earlier page is taken up below.
			_pdfTextformat = new PdfStringFormat();
			_pdfTextformat.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;
            _pdfTextformat.WordWrap = extendedFormatImpl.WrapText ? PdfWordWrapType.Word : PdfWordWrapType.None;
            _pdfTextformat.Alignment = GetHorizontalAlignmentFromExtendedFormat(extendedFormatImpl, cell);
            _pdfTextformat.LineAlignment = GetVerticalAlignmentFromExtendedFormat(extendedFormatImpl);
			PdfBrush pdfBrush = null;
			 bool isRightToLeftAligned = false;
			PdfFont pdfFont = null;
			bool textAdded = false;
			// Takes up text that overflowed from the same row on an earlier page. It must be a new
			// page with a different template than the one the text was queued on, the same row, a
			// nonzero AdjacentColumn and an empty display text in this cell. Only the first
			// matching entry is used and then removed, so each queued piece is drawn at most once.
			if(SplitTexts.Count!= 0)
			{
				for (int i = 0; i <= SplitTexts.Count - 1; i++)
				{
					SplitText splitText = SplitTexts[i];
					if(_isNewPage && !splitText.PageTemplate.Equals(_pdfPageTemplate)  && cell.Row == splitText.Row && splitText.AdjacentColumn !=0 && _workSheet[cell.Row , cell.Column].DisplayText == string.Empty )
					{
						pdfFont = splitText.TextFont;
						pdfBrush = splitText.Brush;
						if (_workSheet.PageSetup.BlackAndWhite)
							pdfBrush = new PdfSolidBrush(Color.Black);
						_pdfTextformat = splitText.Format;
						// Overflow text with more than one rich-text run is drawn later through
						// the rich-text path with the runs and fonts saved in the queued entry.
						if(splitText.RichText != null && splitText.RichText.Count > 1)
						{
							isOverflowRichText = true;
							richText = splitText;
						}
						cellText = splitText.Text;
						adjacentRect = splitText.OriginRect;
						// OriginRect was stored with the old page width and start offset already
						// subtracted when queued, so adding the current start offset places it on this
						// page.
						adjacentRect.X += _startPageXPosition;
						SplitTexts.RemoveAt(i);
						textAdded = true;
						break;
					}
				}
			}
			// font is the format's shared font object, so renaming it here changes the format
			// itself. defFontName keeps the original name, and the end of the method puts it back.
			IFont font = extendedFormatImpl.Font;
            string defFontName = font.FontName;

            // That font name is swapped for another before measuring and drawing. The original
            // name is put back at the end.
            if (font.FontName == "Helvetica Neue")
            {
                font.FontName = "Segoe UI";
            }
            bool isConditionalFormat = false;
			IBorders borders = null;
			// Cells of the cell loop may take borders from _extBorders by format index; merged cells
			// read the format's own. Only that path applies black-and-white colours to the format
			// and checks conditional formats.
			if (isCurrentCellMerged || !_extBorders.TryGetValue(extendedFormatImpl.Index, out borders))
            {
                // In black-and-white mode the format's own border and font colours are set to
                // black, which changes the format object rather than a copy.
                borders = extendedFormatImpl.Borders;
                if (_workSheet.PageSetup.BlackAndWhite)
                {
                    borders.Color = ExcelKnownColors.Black;
                    font.Color = ExcelKnownColors.Black;
                }
				// Passed to the border pass so it can treat cells with conditional formats
				// differently.
				isConditionalFormat = cell.ConditionalFormats.Count > 0 ? true : false;
			}

			// For icon-only cells the rectangle is moved right by twice the left border and
			// narrowed by that plus the right border. With left 1 and right 1, X grows by 2 and
			// width shrinks by 3. Y then drops by the bottom border and rises by the neighbour's
			// bottom border or this cell's top border, whichever the comparison picks. Only the
			// icon is drawn, because the text block below is skipped.
			if (iconOnly)
            {
				float totalBorderWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) * 2;
				float rightBordor = GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]);
				float bottomBorder = GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]);
				adjacentRect.X += (totalBorderWidth);
				adjacentRect.Width -= (totalBorderWidth + rightBordor);
				adjacentRect.Y -= bottomBorder;
				var adjacentRange = GetAdjacentRange(cell);
				adjacentRect.Y += (GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]) > GetBorderWidth(borders[ExcelBordersIndex.EdgeTop])) ? GetBorderWidth(adjacentRange.Borders[ExcelBordersIndex.EdgeBottom]) : GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]);
				DrawIconSet(graphics, extendedFormatImpl, ref adjacentRect, null, cellText);
            }

			// Hidden-value cells get the same inset, but nothing is drawn into it; only the
			// borders are drawn, at the end.
			if (!drawCell)
			{
				float totalBorderWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) * 2;
				float rightBordor = GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]);
				float bottomBorder = GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]);
				adjacentRect.X += (totalBorderWidth);
				adjacentRect.Width -= (totalBorderWidth + rightBordor);
				adjacentRect.Y -= bottomBorder;
				var adjacentRange = GetAdjacentRange(cell);
				adjacentRect.Y += (GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]) > GetBorderWidth(borders[ExcelBordersIndex.EdgeTop])) ? GetBorderWidth(adjacentRange.Borders[ExcelBordersIndex.EdgeBottom]) : GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]);

			}
            bool isFontSwitched = false;
            Syncfusion.Drawing.FontStyle fontStyle;
            // Text is processed only when it is non-empty, the cell is not icon-only and its
            // conditional format does not hide the value.
            if ((cellText != "" && !(iconOnly)) && drawCell)
            {
                // A non-empty colour from the number format wins over the font colour, and it also
                // resets the text area to cellRect so such text never spills into neighbouring
                // cells.
                Syncfusion.Drawing.Color cellColor = (cell as Syncfusion.XlsIO.Implementation.RangeImpl).GetNumberFormatColor(extendedFormatImpl);

                // Gradient fills only raise a warning here; text drawing continues.
                if (extendedFormatImpl.FillPattern == ExcelPattern.Gradient)
                {
                    string message = "Gradient fill in the cell : \"" + cell.Address + "\" is not supported";
                    RaiseWarning(message, WarningType.Rendering);
                }
                byte fontCharSet = (font as FontImpl).CharSet;
                bool unicodeString = false;
                bool isSymbol = false;
                fontStyle = (_workBook as WorkbookImpl).GetFontStyle(font);
                Stream customstream = null;
                // The font lookup may give back a different font name and a custom font stream. A
                // stream of nonzero length later forces embedding.
                font.FontName = (_workBook.Application as ApplicationImpl).TryGetFontStream(font.FontName, (float)font.Size, fontStyle, out customstream);
                string unicodeValue = cellText;
                int firstUnicodeIndex = 0;
                // firstUnicodeIndex marks the first character that needs a Unicode font. It is
                // used below to look up a fallback font stream.
                if (unicodeValue != null)
                    unicodeString = CheckUnicodestring(unicodeValue, out firstUnicodeIndex);
                if (unicodeString)
                {

                    // If the text measured in Yu Gothic at the rectangle's width is taller than
                    // the rectangle, the fallback name becomes MS Gothic before font switching.
                    if (defFontName == "Yu Gothic")
                    {
                        Syncfusion.Drawing.Font yuGothisFont = new Syncfusion.Drawing.Font("Yu Gothic", (float)extendedFormatImpl.Font.Size);
                        SizeF yuGothicSize = (GetPdfTrueTypeFont(yuGothisFont, _excelToPdfSettings.EmbedFonts, null)).MeasureString(unicodeValue, adjacentRect.Width);
                        if (adjacentRect.Height < yuGothicSize.Height)
                        {
                            defFontName = "MS Gothic";
                        }
                    }
                    // With a custom stream, the resolved name becomes the base, so switching is
                    // judged against the font that will actually be used.
                    if (customstream != null)
                        defFontName = font.FontName;
                    isSymbol = IsSymbol(unicodeValue);
                    // Symbol text keeps its font. Other Unicode text may get a font picked for its
                    // characters and charset, and a name change sets isFontSwitched.
                    if (!isSymbol)
                    {
                        font.FontName = SwitchFonts(unicodeValue, fontCharSet, defFontName);
                    }
                    if (defFontName != font.FontName)
                        isFontSwitched = true;
                }
                // Colour precedence: font colour, then the number-format colour, then every
                // _fontTableColors range that contains the cell. The loop does not stop at the
                // first match, so the last matching range wins, and black-and-white mode turns it
                // black.
                Syncfusion.Drawing.Color color = NormalizeColor(font.RGBColor);
                if (cellColor != Syncfusion.Drawing.Color.Empty)
                {
                    color = cellColor;
                    adjacentRect = cellRect;
                }
                if (_fontTableColors != null && _fontTableColors.Count != 0)
                {
                    foreach (KeyValuePair<IRange, Syncfusion.Drawing.Color> range in _fontTableColors)
                    {
                        if (CheckRange(range.Key, cell))
                        {
                            color = range.Value;
                            if (_workSheet.PageSetup.BlackAndWhite)
                                color = Color.Black;
                        }
                    }
                }
                // Overflow text keeps the brush saved when it was queued.
                if(!textAdded)
				    pdfBrush = new PdfSolidBrush(color);
				if (_pdfTextformat.Alignment == PdfTextAlignment.Justify)
                    _pdfTextformat.WordWrap = PdfWordWrapType.Word;
                // Cells that do not wrap lose their line breaks, so the text is drawn and measured
                // as a single line.
                if (cellText != "" && !cell.WrapText)
                {
                    if (cellText.Contains("\n"))
                        cellText = cellText.Replace("\n", string.Empty);
                    if (cellText.Contains("\r"))
                        cellText = cellText.Replace("\r", string.Empty);
                }
                cellText = GetBottomText(cellText, extendedFormatImpl.Rotation);
                string defaultfontName = font.FontName;
				// The native font is the font that will really be used. A different name means the
				// requested font is missing, and a substitution warning is raised.
				Syncfusion.Drawing.Font nativeFont = (font as FontImpl).GenerateNativeFont();
				if (defaultfontName != nativeFont.Name)
                {
                    string message = "\"" + defaultfontName + "\" font in the cell : \"" + cell.Address + "\" is not installed in the system. It is substitued with the font : \"" + nativeFont.Name + "\"";
                    RaiseWarning(message, WarningType.FontSubstitute);
                }
				// Arabic or Hebrew text switches to right-to-left. With General alignment it is
				// also right-aligned, because the repeated check returns the same true result.
				_pdfTextformat.RightToLeft = isRightToLeftAligned = CheckForArabicOrHebrew(cellText);
                if (isRightToLeftAligned)
                    _pdfTextformat.TextDirection = PdfTextDirection.RightToLeft;
                if (isRightToLeftAligned && cell.HorizontalAlignment == ExcelHAlign.HAlignGeneral)
                    _pdfTextformat.Alignment = CheckForArabicOrHebrew(cellText) ? PdfTextAlignment.Right : PdfTextAlignment.Left;
                if (cellText.StartsWith(" "))
                    _pdfTextformat.MeasureTrailingSpaces = true;
                // A custom stream sets the shared EmbedFonts setting, so every cell drawn
                // afterwards embeds its font as well.
                if (customstream != null && customstream.Length >0)
                {
                    _excelToPdfSettings.EmbedFonts = true;
                }
                    // Fonts are embedded when the setting is on, or when the text has any
                    // character outside ASCII. "abc" is 3 UTF-8 bytes for 3 chars, so no
                    // embedding; "é" is 2 bytes for 1 char, so it is embedded.
                    bool isEmbedFont = _excelToPdfSettings.EmbedFonts ? true : System.Text.Encoding.UTF8.GetByteCount(cellText) == cellText.Length ? false : true;
				if (customstream != null && customstream.Length > 0)
					isEmbedFont = true;
				if (unicodeString && !_fontList.Contains(nativeFont.Name))
				{
					// When the switched font is not in _fontList, the native font is regenerated
					// from the renamed format font. nameIsChanged then changes right alignment
					// further down.
					nativeFont = extendedFormatImpl.Font.GenerateNativeFont();
					nameIsChanged = true;
				}

				// Overflow text reuses its queued font. If no font can be made, the method returns
				// here, skipping the border pass and the font name restore.
				if (!textAdded)
					pdfFont = GetPdfFont(nativeFont, isEmbedFont, customstream);

				if (pdfFont == null)
					return;
                // When the switched font did not resolve to the requested name, a font stream that
                // covers the first Unicode character is looked for. If one is found, it replaces
                // the PDF font at the same size and style.
                if (isFontSwitched && nativeFont.Name != pdfFont.Name)
                {
                    if (unicodeString)
                    {
                        Stream fallBackfontStream = Syncfusion.Drawing.SkiaSharpHelper.Extension.GetUnicodeFontStream(cellText[firstUnicodeIndex].ToString(), pdfFont.Name);
                        if (fallBackfontStream != null)
                            pdfFont = new PdfTrueTypeFont(fallBackfontStream, pdfFont.Size, true, string.Empty, pdfFont.Style);
                    }
                }
				// With a custom stream and a currency symbol in the text, the resolved font
				// becomes AlternativePdfFont and the workbook's substitute name, and the print
				// text is built again using them.
				if (customstream != null && cellText.Contains(NumberFormatInfo.CurrentInfo.CurrencySymbol))
				{
					AlternativePdfFont = pdfFont;
					_workBookImpl.SubstituteFontName = pdfFont.Name;
					cellText = GetPrintText(cell);
				}
				Syncfusion.Drawing.SizeF textSize;
				float width = 0;
                float height = 0;
                textSize =SizeF.Empty;
                PdfStringLayoutResult result = null;
                bool hasRichText = cell.HasRichText;
                // Plain text is measured unbounded with the current format, and the layout result
                // is kept for its line height. Rich text is measured by the worksheet in pixels
                // and converted to points.
                if (!hasRichText && !isOverflowRichText)
				{
					textSize = pdfFont.MeasureString(cellText, new SizeF(0, 0), _pdfTextformat, out result);
					width = textSize.Width;
                    height = textSize.Height;
                }
                else
                {
                    Syncfusion.Drawing.SizeF cellSize = (cell.Worksheet as WorksheetImpl).MeasureCell(cell, false,false);
                    width = _pdfUnitConverter.ConvertFromPixels(cellSize.Width,Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
                    height = _pdfUnitConverter.ConvertFromPixels(cellSize.Height, Syncfusion.Pdf.Graphics.PdfGraphicsUnit.Point);
                }
				// Each indent level is 7.2 units. For level 2 (14.4), left-aligned text moves X by
				// 14.4 and right-aligned text loses 14.4 of width. Right-aligned numbers or
				// formulas whose text starts with "$" skip this first shift. Wrapped text is also
				// narrowed on the opposite side, so a wrapped left-aligned cell moves by 14.4 and
				// narrows by 14.4.
				if (extendedFormatImpl.IndentLevel > 0)
                {
					float indentVal = extendedFormatImpl.IndentLevel * 7.2f;
					if (!(((cell as Syncfusion.XlsIO.Implementation.RangeImpl).HasNumber || (cell as Syncfusion.XlsIO.Implementation.RangeImpl).HasFormula) && cellText.Trim().StartsWith("$") && _pdfTextformat.Alignment == PdfTextAlignment.Right))
                    {
                        switch (_pdfTextformat.Alignment)
                        {
                            case PdfTextAlignment.Left:
                                    adjacentRect.X += indentVal;
                                break;
                            case PdfTextAlignment.Right:
                                    adjacentRect.Width -= indentVal;
                                break;
                        }
                    }
                    if (_pdfTextformat.WordWrap == PdfWordWrapType.Word)
                    {
                        switch (_pdfTextformat.Alignment)
                        {
                            case PdfTextAlignment.Left:
                                adjacentRect.Width -= indentVal;
                                break;
                            case PdfTextAlignment.Right:
                                adjacentRect.X += indentVal;
                                adjacentRect.Width -= indentVal;
                                break;
                        }
                    }
                    // If the rectangle now passes the page's right edge but the text would still
                    // end inside the page, it is narrowed by one more indent step.
                    if (Math.Ceiling(adjacentRect.Right) > Math.Ceiling(_pdfPageTemplate.Width))
                    {
                        if (Math.Ceiling(width + adjacentRect.X) < Math.Ceiling(_pdfPageTemplate.Width))
                        {
                                adjacentRect.Width -= indentVal;
                        }
                    }
                }
                // Fill alignment cancels rotation and repeats the text to fill the rectangle, so
                // width is measured again.
                if (cell.HorizontalAlignment == ExcelHAlign.HAlignFill)
                {
					extendedFormatImpl.Rotation = 0;
                    cellText = FillText(adjacentRect, cellText, pdfFont);
                    textSize = pdfFont.MeasureString(cellText, new SizeF(0, 0), _pdfTextformat, out result);
					width = textSize.Width;
				}
				if (cell.CellStyleName == "Hyperlink" && cell.Hyperlinks.Count > 0)
					SetHyperLink(adjacentRect, cell);
				string cellFormula = cell.Formula;
				if (cellFormula != null && cellFormula.Contains("HYPERLINK") == true)
				{
					SetHyperLink(adjacentRect, cell, cellFormula);
				}
                
                    // Rotation values 0 and 255 take the horizontal path; every other value is
                    // drawn rotated. The sizes of the first and last characters and the full text
                    // width are passed on for placement.
                    if (extendedFormatImpl.Rotation != 255 && extendedFormatImpl.Rotation != 0 && !String.IsNullOrEmpty(cellText))
                    {
                        char[] chars = cellText.ToCharArray();
                        Syncfusion.Drawing.SizeF firstCharsize = pdfFont.MeasureString(chars[0].ToString(), _pdfTextformat);
                        Syncfusion.Drawing.SizeF firstRotatedTextSize = new SizeF(firstCharsize.Width, firstCharsize.Height);
                        float textWidth = pdfFont.MeasureString(cellText, _pdfTextformat).Width;
                        Syncfusion.Drawing.SizeF lastCharSize = pdfFont.MeasureString(chars[chars.Length - 1].ToString(), _pdfTextformat);
                        Syncfusion.Drawing.SizeF lastRotatedTextSize = new SizeF(lastCharSize.Width, lastCharSize.Height);
                        // Rotated text is inset by _borderWidth: right-aligned text, and General
                        // text whose counter-clockwise rotation is zero or less, lose width. Other
                        // text moves right instead; both lose height.
                        if (_pdfTextformat.Alignment == PdfTextAlignment.Right || (cell.HorizontalAlignment == ExcelHAlign.HAlignGeneral && GetCounterClockwiseRotation(extendedFormatImpl.Rotation) <= 0))
                        {
                            adjacentRect.Width -= _borderWidth;
                            adjacentRect.Height -= _borderWidth;

                        }
                        else
                        {
                            adjacentRect.X += _borderWidth;
                            adjacentRect.Height -= _borderWidth;
                        }

                        MergedCellInfo mergeInfo;
                        // For text rotated by 90 in a merged cell whose lines are taller in total
                        // than the rectangle is wide, only lines whose height plus the lines
                        // already kept fit within the width are kept.
                        if (extendedFormatImpl.Rotation == 90 && _mergedRegions.TryGetValue(Syncfusion.XlsIO.Implementation.RangeImpl.GetCellIndex(cell.Column, cell.Row), out mergeInfo))
                        {
                            if (cellText.Contains("\n") && height > adjacentRect.Width)
                            {
                                StringBuilder  builder = new StringBuilder();
                                string[] textSplitter = cellText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int lineIndex = 0; lineIndex < textSplitter.Length; lineIndex++)
                                {
                                    if (adjacentRect.Width > pdfFont.MeasureString(textSplitter[lineIndex], _pdfTextformat).Height + pdfFont.MeasureString(builder.ToString(), _pdfTextformat).Height)
                                        builder.Append(textSplitter[lineIndex] + "\n");
                                }
                                cellText = builder.ToString();
                            }
                        }
                        DrawRotatedText(adjacentRect, extendedFormatImpl, cell, cellText, graphics, pdfFont, pdfBrush, _pdfTextformat, firstRotatedTextSize, textWidth, lastRotatedTextSize);
                    }
                    else
                    {
                        // Numbers and times wider than the rectangle are rewritten: the default
                        // number format switches to exponential notation, and any other format
                        // fills the space with "#". The result is then measured again.
                        WorksheetImpl.TRangeValueType type = (cell.Worksheet as WorksheetImpl).GetCellType(cell.Row, cell.Column, true);
                        if (width > adjacentRect.Width)
                        {
                            if (type == WorksheetImpl.TRangeValueType.Number || type == WorksheetImpl.TRangeValueType.Time)
                            {
                              if (cell.NumberFormat == NumberFormat)
                                    cellText = string.Format(CultureInfo.InvariantCulture, ExponentialFormatString, System.Convert.ToDouble(cellText));
                                else
                                    cellText = FillText(adjacentRect, "#", pdfFont);
                                textSize = pdfFont.MeasureString(cellText, new SizeF(0, 0), _pdfTextformat, out result);
                                width = textSize.Width;
                                height = textSize.Height;
                            }
                        }
                        // Text running past the page's right edge is handled only for single,
                        // unmerged, unwrapped, non-right-aligned, left-to-right cells. Fit layouts
                        // without a print area widen the current template to the text's right end.
                        // Other layouts queue the text for the next page.
                        if (Math.Ceiling(adjacentRect.Right) > Math.Ceiling(_pdfPageTemplate.Width) && !(IsMerged(cell)) && _pdfTextformat.WordWrap != PdfWordWrapType.Word && _pdfTextformat.Alignment != PdfTextAlignment.Right && !_pdfTextformat.RightToLeft)
						{
							if (_excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage
								|| _excelToPdfSettings.LayoutOptions == LayoutOptions.FitSheetOnOnePage)
							{
								if (_workSheet.PageSetup.PrintArea == null)
								{
									if (_drawprinttitle)
									{
										// Templates cannot grow in place, so a wider one is made,
										// the old content is drawn into it, and the graphics
										// fields are bound to the new one.
										PdfTemplate t = new PdfTemplate(adjacentRect.Right, _printTitleTemplate.Height);
										t.Graphics.DrawPdfTemplate(_printTitleTemplate, new Syncfusion.Drawing.PointF(0, 0));
										_printTitleTemplate = t;
                                        _pdfGraphics = graphics = _printTitleTemplate.Graphics;
										t = null;
									}
									else
									{
										PdfTemplate t = new PdfTemplate(adjacentRect.Right, _pdfPageTemplate.Height);
										t.Graphics.DrawPdfTemplate(_pdfPageTemplate, new Syncfusion.Drawing.PointF(0, 0));
										_pdfPageTemplate = t;
										if (!ExcelToPdfSettings.AutoTag)
											_pdfGraphics = graphics = _pdfPageTemplate.Graphics;
										// Removing the last entry and inserting at the new count
										// replaces the last template in the collection with the
										// widened one.
										_pdfTemplateCollection.RemoveAt(_pdfTemplateCollection.Count - 1);
										_pdfTemplateCollection.Insert(_pdfTemplateCollection.Count, _pdfPageTemplate);
										t = null;
									}
								}
							}
							else if (_pageSetupOption.TitleColumnWidth < _pdfPageTemplate.Width
								&& (width > _pdfPageTemplate.Width - adjacentRect.X || textAdded))
							{
								SplitText text = new SplitText();
								text.Text = cellText;
								text.TextFont = pdfFont;
								if (hasRichText)
								{
									RangeRichTextString rangeRichText = cell.RichText as RangeRichTextString;
									List<IFont> runFonts = new List<IFont>();
									text.RichText = _workBookImpl.GetDrawString(cell.Text, rangeRichText, out runFonts, font);
									text.RichTextFont = runFonts;
								}
								if(isOverflowRichText)
								{
									text.RichText = new List<string>(richText.RichText);
									text.RichTextFont =	new List<IFont>(richText.RichTextFont);
								}
								text.Sheet = cell.Worksheet;
								text.Format = _pdfTextformat;
								text.Brush = pdfBrush;
								// The stored X has the page width and start offset already taken
								// off, and the next page adds its own offset back. For X 500, page
								// width 450 and offset 20, 30 is stored. Centered text also adds
								// _leftWidth and half of cellRect's width minus the text width, so
								// a 60-wide cell with 100-wide text adds -20.
								if (_pdfTextformat.Alignment == PdfTextAlignment.Center)
									text.OriginRect = new Syncfusion.Drawing.RectangleF(adjacentRect.X - _pdfPageTemplate.Width - _startPageXPosition + _leftWidth + (cellRect.Width - width) / 2,
										adjacentRect.Y, width, adjacentRect.Height);
								else
									text.OriginRect = new Syncfusion.Drawing.RectangleF(adjacentRect.X - _pdfPageTemplate.Width - _startPageXPosition, adjacentRect.Y, adjacentRect.Width, adjacentRect.Height);
								text.Row = cell.Row;
								text.AdjacentColumn = cell.Column + 1;
								text.PageTemplate = _pdfPageTemplate;
								// Empty text is never queued.
								if (cellText != string.Empty)
									_splitTextCollection.Add(text);
							}
						}
						else if (Math.Ceiling(width) > Math.Ceiling(cellRect.Width) && Math.Ceiling(adjacentRect.Right) <= Math.Ceiling(_pdfPageTemplate.Width))
						{
							if (!(IsMerged(cell)) && _pdfTextformat.WordWrap != PdfWordWrapType.Word && _pdfTextformat.Alignment != PdfTextAlignment.Right && !_pdfTextformat.RightToLeft)
							{
								if (_excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage
									|| _excelToPdfSettings.LayoutOptions == LayoutOptions.FitSheetOnOnePage)
								{
									if (_workSheet.PageSetup.PrintArea == null)
									{
										if (_drawprinttitle && _printTitleTemplate != null)
										{
											if (Math.Ceiling(adjacentRect.Right) <= Math.Ceiling(_printTitleTemplate.Width))
											{
												_pdfGraphics = graphics = _printTitleTemplate.Graphics;
											}
											else
											{
												PdfTemplate t = new PdfTemplate(adjacentRect.Right, _printTitleTemplate.Height);
												// On a print-title column page with
												// FitAllColumnsOnOnePage the copy keeps the old
												// width rather than growing to the text's end.
												if (_excelToPdfSettings.LayoutOptions == LayoutOptions.FitAllColumnsOnOnePage && _isPrintTitleColumnPage)
													t = new PdfTemplate(_printTitleTemplate.Width, _printTitleTemplate.Height);
												t.Graphics.DrawPdfTemplate(_printTitleTemplate, new Syncfusion.Drawing.PointF(0, 0));
												_printTitleTemplate = t;
                                                _pdfGraphics = graphics = _printTitleTemplate.Graphics;
												t = null;
											}
										}
										else
										{
											if (ExcelToPdfSettings.AutoTag)
												_pdfGraphics = graphics;
											else
												_pdfGraphics = graphics = _pdfPageTemplate.Graphics;
										}
									}
								}
							}
						}
                        // If even the last character alone is wider than the rectangle, no text is
                        // drawn.
                        if (cellText != string.Empty)
                        {
                            if (pdfFont.MeasureString(cellText[cellText.Length - 1].ToString(), _pdfTextformat).Width > adjacentRect.Width)
                            {
                                cellText = string.Empty;
                            }
                        }
                        // When a single line of unwrapped text is taller than the rectangle, the
                        // height is set to that of the first character.
                        if (cellText != string.Empty && (!cell.WrapText) && result != null && result.LineHeight > adjacentRect.Height)
                            adjacentRect.Height = pdfFont.MeasureString(cellText[0].ToString(), _pdfTextformat).Height;
                        // Left-aligned text moves right by half the left border. When either side
                        // has a border style, it also moves by 1 (2 for a double left border) and
                        // narrows by both half borders plus that amount. A single left border 1
                        // wide moves X by 0.5 + 1 = 1.5.
                        if (_pdfTextformat.Alignment == PdfTextAlignment.Left)
                        {
                            float borderWidth = borders[ExcelBordersIndex.EdgeLeft].LineStyle == ExcelLineStyle.Double ? 2 : 1;
                            float leftBorderWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) * 0.5f;
                            float rightBorderWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]) * 0.5f;
                            bool add = borders[ExcelBordersIndex.EdgeLeft].LineStyle != 0 || (uint)(int)borders[ExcelBordersIndex.EdgeRight].LineStyle != 0;
                            float margin = 0;
                            float zoomVal = cell.Worksheet.PageSetup.Zoom;
                            // An extra text margin applies only for loaded workbooks with thin
                            // left borders, single style, FitSheetOnOnePage and zoom under 100. It
                            // is divided by zoom/100, so zoom 50 doubles it.
                            if (_workBookImpl.IsLoaded == true)
                            {
								if (leftBorderWidth == 0.25f || leftBorderWidth == 0.5f)
                                {
									if (borders[ExcelBordersIndex.EdgeLeft].LineStyle != ExcelLineStyle.Double && ExcelToPdfSettings.LayoutOptions == LayoutOptions.FitSheetOnOnePage && zoomVal < 100)
                                    {
                                        margin = ((leftBorderWidth == 0.25f || leftBorderWidth == 0.5f) && borders[ExcelBordersIndex.EdgeLeft].LineStyle != ExcelLineStyle.Double) ? GetTextMargin(font.Size) : 0;
                                        margin /= zoomVal/100;
                                    }
                                }
                            }
                            adjacentRect.X += add ? leftBorderWidth + margin + borderWidth : leftBorderWidth + margin;
							adjacentRect.Width -= add ? leftBorderWidth + rightBorderWidth + borderWidth : leftBorderWidth + rightBorderWidth;
						}
						else if (_pdfTextformat.Alignment == PdfTextAlignment.Right)
                        {
                            float rightBorder = GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]);
                            float margin = 0;
                            float zoomVal = cell.Worksheet.PageSetup.Zoom;
                            float borderWidth = borders[ExcelBordersIndex.EdgeRight].LineStyle == ExcelLineStyle.Double ? 2 : 1;
                            float leftBorderWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]) * 0.5f;
                            float rightBorderWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]) * 0.5f;
                            bool add = borders[ExcelBordersIndex.EdgeLeft].LineStyle != 0 || (uint)(int)borders[ExcelBordersIndex.EdgeRight].LineStyle != 0;
                            if (_workBookImpl.IsLoaded == true)
                            {
                                if (rightBorder == 0.5f || rightBorder == 1)
                                {
                                    if (borders[ExcelBordersIndex.EdgeRight].LineStyle != ExcelLineStyle.Double && ExcelToPdfSettings.LayoutOptions == LayoutOptions.FitSheetOnOnePage && zoomVal < 100)
                                    {
                                        margin = ((rightBorder == 0.5f || rightBorder == 1) && borders[ExcelBordersIndex.EdgeRight].LineStyle != ExcelLineStyle.Double) ? GetTextMargin(font.Size) : 0;
                                        margin /= zoomVal / 100;
                                    }
                                }
                            }
                            if (!hasRichText || !nameIsChanged)
                            {
                                // Unwrapped numbers whose format contains "*" and whose text
                                // starts and ends with a space are inset like left-aligned text,
                                // unless the cell has a LowestHighestValue conditional format;
                                // then they move left like other right-aligned text.
                                if (!cell.WrapText && (cell.HasNumber || cell.HasFormulaNumberValue) && cell.NumberFormat.Contains("*") && cellText.StartsWith(" ") && cellText.EndsWith(" "))
                                {
									bool isRepeat = false;
									for (int cfIndex = 0; cfIndex <= cell.ConditionalFormats.Count - 1; cfIndex++)
									{
										if (cell.ConditionalFormats[cfIndex].FormatType == ExcelCFType.LowestHighestValue)
                                        {
											isRepeat = true;
											break;
                                        }
                                    }
									if (!isRepeat)
									{
										adjacentRect.X += add ? rightBorderWidth + margin + borderWidth : rightBorderWidth + margin;
										adjacentRect.Width -= add ? leftBorderWidth + rightBorderWidth + borderWidth : leftBorderWidth + rightBorderWidth;
									}
									else
										adjacentRect.X -= rightBorder + margin;
                                }
                                else if (cell.NumberFormat.Contains("*") && cellText.StartsWith(" ") && cellText.EndsWith(" ") && cellText.Contains(" - "))
                                {
									adjacentRect.X += rightBorderWidth + margin;
                                    adjacentRect.Width -= leftBorderWidth + rightBorderWidth;
                                }
                                else
                                    adjacentRect.X -= rightBorder + margin;
                            }
                            else
                                adjacentRect.X += (adjacentRect.Width - width) - rightBorder - margin;
                        }
                        else if (_pdfTextformat.Alignment == PdfTextAlignment.Center && cell.HorizontalAlignment == ExcelHAlign.HAlignCenterAcrossSelection && !cell.IsBlank)
                        {
                            double totalWidth = (double)Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetSize(cell.Column), PdfGraphicsUnit.Point);
                            int lastc = _workSheet.UsedRange.LastColumn;
                            for (int i = cell.Column + 1; i <= lastc; i++)
                            {
                                IRange nextCell = _workSheet[cell.Row, i];
                                if (nextCell.HorizontalAlignment != ExcelHAlign.HAlignCenterAcrossSelection || !nextCell.IsBlank)
                                    break;
                                totalWidth = totalWidth + Pdf_UnitConverter.ConvertFromPixels(ColumnWidthGetter.GetSize(i), PdfGraphicsUnit.Point);
                            }
                            if (totalWidth >= width || _pdfTextformat.WordWrap == PdfWordWrapType.Word)
                                adjacentRect.Width = (float)totalWidth;
                        }
                        else if (_pdfTextformat.Alignment == PdfTextAlignment.Justify)
                        {
                            float leftWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeLeft]);
                            float rightWidth = GetBorderWidth(borders[ExcelBordersIndex.EdgeRight]);
                            adjacentRect.X += leftWidth;
                            adjacentRect.Width -= (leftWidth + rightWidth);
                        }

                        // Top-aligned text moves below the top border, and the height shrinks by
                        // it only when the text is taller than the rectangle.
                        if (_pdfTextformat.LineAlignment == PdfVerticalAlignment.Top)
                        {
                            float topBorder = GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]);
                            adjacentRect.Y += topBorder;
                            if (height > adjacentRect.Height)
                                adjacentRect.Height -= topBorder;
                        }
                        else if (_pdfTextformat.LineAlignment == PdfVerticalAlignment.Bottom)
                        {
                            if (GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]) > GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]))
                            {
                                adjacentRect.Y -= GetBorderWidth(borders[ExcelBordersIndex.EdgeBottom]);

                                var adjacentRange = GetAdjacentRange(cell);

                                adjacentRect.Y += (GetBorderWidth(adjacentRange.Borders[ExcelBordersIndex.EdgeBottom]) > GetBorderWidth(borders[ExcelBordersIndex.EdgeTop])) ? GetBorderWidth(adjacentRange.Borders[ExcelBordersIndex.EdgeBottom]) : GetBorderWidth(borders[ExcelBordersIndex.EdgeTop]);
                            }
                        }
                        bool isTextDrawn = false;
                        // Plain text is drawn here unless it is a symbol. Symbol text is drawn
                        // here only when the cell holds a number; otherwise it goes to the
                        // rich-text path below.
                        if (!hasRichText && !isOverflowRichText)
                        {
                            if (!isSymbol || (isSymbol && cell.HasNumber))
                            {
                                // Right-to-left text that is right-aligned is drawn as
                                // left-aligned with X moved so that it ends at the right edge:
                                // width 80 with text 50 moves X by 30. Wider unwrapped text at X >
                                // 0 moves right by the overflow.
                                if (_pdfTextformat.RightToLeft)
                                {
                                    bool isChanged = false;
                                    if (_pdfTextformat.Alignment == PdfTextAlignment.Right)
                                    {
                                        _pdfTextformat.Alignment = PdfTextAlignment.Left;
                                        isChanged = true;
                                    }
                                    if (isChanged)
                                    {
                                        if (width < adjacentRect.Width)
                                            adjacentRect.X += adjacentRect.Width - width;
                                        else if (adjacentRect.X > 0 && _pdfTextformat.WordWrap == PdfWordWrapType.None)
                                            adjacentRect.X += width - adjacentRect.Width;
                                        // DrawIconSet may move the rectangle through ref. The
                                        // indent passed to DrawString is the total shift from the
                                        // original rectangle.
                                        DrawIconSet(graphics, extendedFormatImpl, ref adjacentRect, pdfFont, cellText);
                                        indent = (adjacentRect.X - originalAdjacentRect.X);
                                        DrawString(cellText, pdfFont, pdfBrush, adjacentRect, indent, _pdfTextformat, graphics, textSize, result);
                                    }
                                    else
                                    {
                                        DrawIconSet(graphics, extendedFormatImpl, ref adjacentRect, pdfFont, cellText);
                                        indent = (adjacentRect.X - originalAdjacentRect.X);
                                        DrawString(cellText, pdfFont, pdfBrush, adjacentRect, indent, _pdfTextformat, graphics, textSize, result);
                                    }
                                }
                                else
                                    if (cellText.Length > 0 && cell.WrapText == true && cellText[cellText.Length - 1] == '\n')
                                {
                                    cellText = cellText + " ";
                                }
                                // If setting the script or drawing throws, the icon and string are
                                // drawn once more with the same arguments. An exception from that
                                // second attempt is not caught here.
                                try
                                {
                                    if (cell.CellStyle.Font.Superscript)
                                    {
                                        _pdfTextformat.SubSuperScript = PdfSubSuperScript.SuperScript;
                                    }
                                    else if (cell.CellStyle.Font.Subscript)
                                    {
                                        _pdfTextformat.SubSuperScript = PdfSubSuperScript.SubScript;
                                    }
                                    if (!_pdfTextformat.RightToLeft)
                                    {
                                        DrawIconSet(graphics, extendedFormatImpl, ref adjacentRect, pdfFont, cellText);
                                        indent = (adjacentRect.X - originalAdjacentRect.X);
                                        DrawString(cellText, pdfFont, pdfBrush, adjacentRect, indent, _pdfTextformat, graphics, textSize, result);
                                    }
                                }
                                catch (Exception)
                                {
                                    DrawIconSet(graphics, extendedFormatImpl, ref adjacentRect, pdfFont, cellText);
                                    indent = (adjacentRect.X - originalAdjacentRect.X);
                                    DrawString(cellText, pdfFont, pdfBrush, adjacentRect, indent, _pdfTextformat, graphics, textSize, result);
                                }
                                if (nativeFont != null)
                                    nativeFont = null;
                                if (pdfFont != null)
                                    pdfFont = null;

                                isTextDrawn = true;
                            }
                        }
                        if (!isTextDrawn && (hasRichText || isSymbol))
                        {
                            List<string> strRich;
                            List<IFont> fonts = new List<IFont>();
                            // An empty rich-text string falls back to the cell value drawn in the
                            // cell style font. Otherwise the text is split into runs with a font
                            // for each run.
                            if (cell.RichText.Text == string.Empty)
                            {
                                strRich = new List<string>() { cell.Value };
                                fonts.Add(cell.CellStyle.Font);
                            }
                            else
                            {
                                cellText = PdfGraphics.NormalizeText(pdfFont, cell.Text);
                                RangeRichTextString rangeRichText = cell.RichText as Syncfusion.XlsIO.Implementation.RangeRichTextString;
                                strRich = _workBookImpl.GetDrawString(cell.Text, rangeRichText, out fonts, font);
                                // For symbol text each run is replaced in place by one entry per
                                // character, each with the run's font. Only the one surrogate pair
                                // matched here stays whole. Other high surrogates go in alone, and
                                // their low surrogate becomes the next entry. Setting index to at
                                // - 1 makes the loop continue after the new entries: run "ab" at 0
                                // becomes "a", "b" at 0 and 1, and the next run starts at 2.
                                if (isSymbol)
                                {
                                    for (int index = 0; index < strRich.Count; index++)
                                    {
                                        string part = strRich[index];
                                        IFont currentFont = fonts[index];
                                        strRich.RemoveAt(index);
                                        fonts.RemoveAt(index);
                                        // The next free place for this run's entries.
                                        int at = index;
                                        for (int charIndex = 0; charIndex < part.Length; charIndex++)
                                        {
                                            if (Char.IsHighSurrogate(part[charIndex]) && charIndex + 1 < part.Length && Char.IsLowSurrogate(part[charIndex + 1]))
                                            {
                                                string surrogatePair = new string(new char[] { part[charIndex], part[charIndex + 1] });
                                                if (surrogatePair == "\U000f0147")
                                                {
                                                    strRich.Insert(at, surrogatePair);
                                                    fonts.Insert(at++, currentFont);
                                                    charIndex++;
                                                }
                                                else

                                                {
                                                    strRich.Insert(at, part[charIndex].ToString());
                                                    fonts.Insert(at++, currentFont);
                                                }
                                            }
                                            else
                                            {
                                                strRich.Insert(at, part[charIndex].ToString());
                                                fonts.Insert(at++, currentFont);
                                            }
                                        }
                                        index = at - 1;
                                    }
                                }
                            }
                            DrawRTFText(cellRect, adjacentRect, graphics, fonts, strRich, false, true, false, false, false);
                        }
                        else if (isOverflowRichText)
                        {
                            // Overflowed rich text is drawn with the runs and fonts saved when it
                            // was queued, not with this cell's rich text.
                            DrawRTFText(cellRect, adjacentRect, graphics, richText.RichTextFont, richText.RichText, false, true, false, false, false);
                        }
                    }
				if (pdfFont != null)
					pdfFont = null;
			}
			// These widths are per cell and reset so the next cell starts from zero.
			_leftWidth = 0;
            _rightWidth = 0;
            pdfBrush = null;
            // Borders are drawn when the cell has a style with border lines or other styles to
            // show. Black-and-white mode blackens them here too, which also covers borders taken
            // from _extBorders that were not blackened earlier.
            if ((isHasStyle && CheckCellBorderStyle(borders)) || CheckCellStyles(cell))
            {
                if (_workSheet.PageSetup.BlackAndWhite)
                    borders.Color = ExcelKnownColors.Black;
				DrawBordersAsMSExcel(borders, cellRect, graphics, cell, isConditionalFormat, lastCell);
			}
 
			// Restores the original name on the shared font object renamed during font switching.
			font.FontName = defFontName;
			if (cell != null)
                cell = null;
            if (_currentCell != null)
                _currentCell = null;
            if (extendedFormatImpl != null)
                extendedFormatImpl = null;
			// Without AutoTag the graphics are flushed after every cell, so the cell's drawing is
			// committed before the next cell.
			if (!ExcelToPdfSettings.AutoTag && graphics != null)
			{
				graphics.Flush();
				graphics = null;
			}
		}
    
    }
    }
