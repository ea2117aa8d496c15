/*
 * Provides the Excel-to-PDF converter's helpers for styling and fitting cell content and for
 * composing page headers and footers. Border line styles become comparable weights and PDF dash
 * patterns, fills become brushes, and workbook font specs become Font objects with bold, italic,
 * underline and strikeout flags. Cell text too wide or too tall for its rectangle is trimmed
 * character by character against PdfFont measurements, or cut into pieces separated by "\r\n"
 * entries for wrapping. GetHeaderFooterInformation rebuilds header and footer rich text runs,
 * replacing &G, &P and &N codes with an image marker, the page number or the total page count,
 * then draws them into a PdfTemplate while _isHfrtfProcess is true and afterwards consumes
 * _hfImageBounds. GetHeaderInformation sizes each header section through GetSizePart and
 * MeasureString, which resolve a PdfFont for every run.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

using Syncfusion.Pdf.Security;

using Syncfusion.Drawing;

using BordersCollection = System.Collections.Generic.Dictionary<Syncfusion.XlsIO.ExcelBordersIndex, Syncfusion.XlsIO.IBorder>;
using Syncfusion.XlsIO;
using Syncfusion.Pdf.Interactive;

#endregion

namespace Syncfusion.XlsIORenderer
{
    #region Excel To PDF Converter
    /// <summary>
    /// A converter that converts excel workbook to PDF.
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
        /// <summary>
        /// Maps a line style to a weight that grows with visual heaviness, so two borders can be
        /// compared by number. For example Thin gives 1.4 and Dashed gives 1.3, so Thin ranks
        /// higher; Double is the top value at 3.5.
        /// </summary>
        internal float GetBorderPriority(ExcelLineStyle lineStyle)
        {
            switch (lineStyle)
            {
                // None still gets 0.5, which keeps an explicit "no line" above any style the
                // switch does not list.
                case ExcelLineStyle.None:
                    return 0.5f;
                case ExcelLineStyle.Hair:
                    return 0.6f;
                case ExcelLineStyle.Dotted:
                    return 1;
                case ExcelLineStyle.Dash_dot_dot:
                    return 1.1f;
                case ExcelLineStyle.Dash_dot:
                    return 1.2f;
                case ExcelLineStyle.Dashed:
                    return 1.3f;
                case ExcelLineStyle.Thin:
                    return 1.4f;
                case ExcelLineStyle.Medium_dash_dot_dot:
                    return 2;
                case ExcelLineStyle.Slanted_dash_dot:
                    return 2.1f;
                case ExcelLineStyle.Medium_dash_dot:
                    return 2.2f;
                case ExcelLineStyle.Medium_dashed:
                    return 2.3f;
                case ExcelLineStyle.Medium:
                    return 2.4f;
                case ExcelLineStyle.Thick:
                    return 3;
                case ExcelLineStyle.Double:
                    return 3.5f;
            }

            // Styles not named in the switch fall through to 0, the lowest weight.
            return 0;
        }

        /// <summary>
        /// Weighted sum of the red, green and blue channels, with green weighted most and blue
        /// least; the weights add up to 1, so byte channels give a result from 0 to 255. White
        /// gives 255 and pure green gives 149.685.
        /// </summary>
        internal double GetBrightness(Color color)
        {
            return (0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B);
        }

        /// <summary>
        /// Only an angle of exactly 255 changes the text; it puts a newline after every character
        /// so the characters stack one per line, and any other angle returns the value as given.
        /// </summary>
        private string GetBottomText(string value, int rotationAngle)
        {
            if (rotationAngle == 255)
            {
                StringBuilder valueBuilder = new StringBuilder(value);
                // The length is read once before inserting, and the insert position moves by 2
                // because each earlier insert shifts the rest of the text right by one. For "abc"
                // the builder goes "a\nbc", "a\nb\nc", then "a\nb\nc\n", ending with a trailing
                // newline.
                for (int i = 0, index = 1, length = value.Length; i < length; i++, index += 2)
                    valueBuilder.Insert(index, '\n');
                value = valueBuilder.ToString();
                valueBuilder = null;
            }
            return value;
        }

        /// <summary>
        /// Solid fills and every pattern other than Gradient get a solid brush in the normalized
        /// cell color. Gradient fills get a linear gradient brush over rect, but From_Corner and
        /// From_Center gradient styles leave the brush null, so callers must expect null.
        /// </summary>
        private PdfBrush GetBrush(IInternalExtendedFormat internalExtendedFormat, RectangleF rect)
        {
            PdfBrush brush = null;
            if (internalExtendedFormat.FillPattern == ExcelPattern.Solid)
                brush = new PdfSolidBrush(new PdfColor(NormalizeColor(internalExtendedFormat.Color)));
            else if (internalExtendedFormat.FillPattern == ExcelPattern.Gradient)
            {
                ExtendedFormatImpl extFormat = internalExtendedFormat as ExtendedFormatImpl;
                // The gradient branch reads the format as ExtendedFormatImpl to reach its Gradient
                // settings, which the interface type does not expose.
                if (extFormat.Gradient.GradientStyle != ExcelGradientStyle.From_Corner && extFormat.Gradient.GradientStyle != ExcelGradientStyle.From_Center)
                    brush = GetLinearGradientBrush(extFormat.Gradient, rect);
            }
            else
                brush = new PdfSolidBrush(new PdfColor(NormalizeColor(internalExtendedFormat.Color)));
            return brush;
        }

        /// <summary>
        /// Angles above 90 are reduced by 90 and all others are negated, so 135 becomes 45, 30
        /// becomes -30 and 90 becomes -90.
        /// </summary>
        private int GetCounterClockwiseRotation(int rotationAngle)
        {
            if (rotationAngle > 90)
                rotationAngle -= 90;
            else
                rotationAngle = -rotationAngle;
            return rotationAngle;
        }

        private PdfDashStyle GetDashStyle(IBorder border)
        {
            // Solid is the default, so None and any unlisted style also come back as Solid.
            PdfDashStyle dashStyle = PdfDashStyle.Solid;
            switch (border.LineStyle)
            {
                // Medium and thin variants share one dash pattern here; only the pattern is
                // chosen, not the line width.
                case ExcelLineStyle.Thin:
                case ExcelLineStyle.Medium:
                case ExcelLineStyle.Thick:
                case ExcelLineStyle.Double:
                case ExcelLineStyle.Hair:
                    dashStyle = PdfDashStyle.Solid;
                    break;
                case ExcelLineStyle.Dashed:
                case ExcelLineStyle.Medium_dashed:
                    dashStyle = PdfDashStyle.Dash;
                    break;
                case ExcelLineStyle.Dotted:
                    dashStyle = PdfDashStyle.Dot;
                    break;
                case ExcelLineStyle.Dash_dot:
                case ExcelLineStyle.Medium_dash_dot:
                case ExcelLineStyle.Slanted_dash_dot:
                    dashStyle = PdfDashStyle.DashDot;
                    break;
                case ExcelLineStyle.Dash_dot_dot:
                case ExcelLineStyle.Medium_dash_dot_dot:
                    dashStyle = PdfDashStyle.DashDotDot;
                    break;
            }
            return dashStyle;
        }

        /// <summary>
        /// Treats text and splitValue as two consecutive pieces and reports whether value starts
        /// exactly at index in the combined string. With text "ab", splitValue "cd", value "d" and
        /// index 3, index is past text, and splitValue.IndexOf("d") 1 plus text length 2 equals 3,
        /// so the result is true.
        /// </summary>
        private bool CheckIndex(int index, string text, string splitValue, string value)
        {
            bool isAtIndex = false;
            if (index >= text.Length)
            {
                if ((splitValue.IndexOf(value) + text.Length) == index)
                {
                    isAtIndex = true;
                }
            }
            else if (index <= splitValue.Length)
            {
                if (text.IndexOf(value) == index)
                {
                    isAtIndex = true;
                }
            }
            return isAtIndex;
        }

        /// <summary>
        /// For each keyword, keyed by its position, cuts the piece the position falls in at the
        /// keyword's first occurrence, dropping everything from there to the end. A position at or
        /// past text's length truncates splitValue; otherwise a position within splitValue's length
        /// truncates text. For splitValue "x&amp;Py" with a matching keyword "&amp;P" at such a
        /// position, splitValue becomes "x".
        /// </summary>
        private void ClearKeywords(ref string splitValue, ref string text, Dictionary<int, string> keywords, string sourceString)
        {
            foreach (var keyHolder in keywords)
            {
                if (splitValue.Contains(keyHolder.Value) && keyHolder.Key >= text.Length)
                {
                    splitValue = splitValue.Remove(splitValue.IndexOf(keyHolder.Value));
                }
                else if (text.Contains(keyHolder.Value) && keyHolder.Key <= splitValue.Length)
                {
                    text = text.Remove(text.IndexOf(keyHolder.Value));
                }
            }
        }

        /// <summary>
        /// Width fitting for a single line: text that already fits is returned unchanged, otherwise
        /// characters are dropped one at a time and the remainder is re-measured after each drop.
        /// Left-to-right text loses characters from the end, right-to-left text loses them from the
        /// start.
        /// </summary>
        private string GetDisplayText(PdfFont font, PdfStringFormat format, string value, RectangleF cellRect, bool isRTL)
        {
            if (font.MeasureString(value, format).Width <= cellRect.Width)
            {
                return value;
            }
            // "#" is returned only when the loop below never runs, which happens for a
            // one-character value that does not fit.
            string displayText = "#";
            float availableWidth = cellRect.Width;
            List<char> characters = new List<char>();
            characters.AddRange(value.ToCharArray());

            if (!isRTL)
            {
                // The loop stops at j > 0, so at least one character always remains even if it
                // still does not fit. For "12345" with room for three characters, "1234" is too
                // wide and "123" fits, so "123" is returned.
                for (int j = characters.Count - 1; j > 0; j--)
                {
                    characters.RemoveAt(j);
                    displayText = new string(characters.ToArray());
                    if (font.MeasureString(displayText, format).Width <= availableWidth)
                        break;
                }
            }
            else
            {
                // Here j is only a counter; removing index 0 drops the leading character, so
                // "12345" shortens to "2345", then "345".
                for (int j = characters.Count - 1; j > 0; j--)
                {
                    characters.RemoveAt(0);
                    displayText = new string(characters.ToArray());
                    if (font.MeasureString(displayText, format).Width <= availableWidth)
                        break;
                }
            }
            characters.Clear();
            characters = null;

            return displayText;
        }

        /// <summary>
        /// Height fitting for multi-line text: text that fits vertically is returned unchanged;
        /// otherwise the text is walked line by line, each piece up to a newline is measured on its
        /// own and appended to displayText.
        /// </summary>
        private string GetDisplayText(PdfFont font, PdfStringFormat format, string value, RectangleF cellRect)
        {
            if (font.MeasureString(value, format).Height <= cellRect.Height)
            {
                return value;
            }
            string displayText = string.Empty;
            string str = value;
            for (int i = 0, length = str.Length; i < length; i++)
            {
                // Before each character, a displayText that has grown taller than the cell is cut
                // back from its end one character at a time, and the first prefix that fits is
                // returned at once.
                if (font.MeasureString(displayText, format).Height > cellRect.Height)
                {
                    for (int j = displayText.Length - 1; j > 0; j--)
                    {
                        displayText = displayText.Substring(0, j);
                        if (font.MeasureString(displayText, format).Height <= cellRect.Height)
                        {
                            return displayText;
                        }
                    }
                }
                // At a newline the text before it is the next piece. When it fits, the consumed
                // part is dropped from str, which keeps the newline at index 0, and i restarts so
                // the loop's increment resumes just after that newline; the newline therefore
                // stays at the start of the next piece.
                if (str[i].Equals('\n'))
                {
                    string tempString = str.Substring(0, i);
                    if (font.MeasureString(tempString, format).Height <= cellRect.Height)
                    {
                        displayText += tempString;
                        str = str.Substring(i);
                        length = str.Length;
                        i = 0;
                        continue;
                    }
                    else
                    {
                        // A piece that is already too tall is still appended, and the walk stops
                        // there.
                        displayText += tempString;
                        break;
                    }
                }
                else if (i == length - 1)
                {
                    // On the last character the remaining piece is measured once more: if it fits
                    // it is appended, otherwise it replaces displayText entirely.
                    if (font.MeasureString(str, format).Height <= cellRect.Height)
                        displayText += str;
                    else
                        displayText = str;
                }
            }
            return displayText;
        }

        /// <summary>
        /// Returns the cell text as a list of pieces that each fit the cell's width, or a
        /// single-element list when the whole text already fits.
        /// </summary>
        private List<string> GetDisplayWrapTextList(PdfFont pdfFont, PdfStringFormat pdfFormat, string cellTextValue, RectangleF cellRect)
        {
            List<string> wrapedTextList = new List<string>();
            if (pdfFont.MeasureString(cellTextValue, pdfFormat).Width <= cellRect.Width)
            {
                wrapedTextList.Add(cellTextValue);
                return wrapedTextList;
            }
            // Unless word wrapping is switched off, the format is set to character wrapping before
            // the split; this changes the PdfStringFormat object the caller passed in.
            if (pdfFormat.WordWrap != PdfWordWrapType.None)
                pdfFormat.WordWrap = PdfWordWrapType.Character;
            wrapedTextList = this.GetDisplayWrapTextList(pdfFont, pdfFormat, cellTextValue, cellRect, wrapedTextList);
            return wrapedTextList;
        }

        /// <summary>
        /// Recursively splits cellTextValue: the longest prefix that fits is appended to
        /// splitTextList, preceded by a "\r\n" entry when the list already holds a piece, and the
        /// characters cut off are wrapped again by the next call. For "abcdef" with room for three
        /// characters the list becomes "abc", "\r\n", "def".
        /// </summary>
        private List<string> GetDisplayWrapTextList(PdfFont pdfFont, PdfStringFormat pdfFormat, string cellTextValue, RectangleF cellRect, List<string> splitTextList)
        {
            string displayText = "#";

            List<string> characterList = new List<string>();
            List<char> characters = new List<char>();
            characters.AddRange(cellTextValue.ToCharArray());
            if (pdfFont.MeasureString(cellTextValue, pdfFormat).Width <= cellRect.Width)
            {
                if (splitTextList.Count != 0)
                {
                    splitTextList.Add("\r\n");
                }
                splitTextList.Add(cellTextValue);
            }
            else
            {
                // Characters are taken off the end into characterList until the prefix fits; once
                // only one character is left nothing more is removed, so each call keeps at least
                // one character and the remainder passed on is always shorter, which ends the
                // recursion.
                for (int j = characters.Count - 1; j >= 0; j--)
                {
                    if (characters.Count > 1)
                    {
                        characterList.Add(characters[j].ToString());
                        characters.RemoveAt(j);
                    }
                    displayText = new string(characters.ToArray());
                    if (pdfFont.MeasureString(displayText, pdfFormat).Width <= cellRect.Height)
                    {
                        if (splitTextList.Count != 0)
                        {
                            splitTextList.Add("\r\n");
                        }
                        splitTextList.Add(displayText);
                        break;
                    }
                }
            }
            if (characterList.Count != 0)
            {
                // characterList holds the removed characters last-first, so reversing it restores
                // their original order before they are joined.
                characterList.Reverse();
                StringBuilder sb = new StringBuilder();
                foreach (var itm in characterList)
                    sb.Append(itm);
                // The removed characters are wrapped in turn into the following pieces.
                splitTextList = GetDisplayWrapTextList(pdfFont, pdfFormat, sb.ToString(), cellRect, splitTextList);
            }
            characters.Clear();
            characterList.Clear();
            displayText = null;
            characterList = null;
            characters = null;
            return splitTextList;
        }

        /// <summary>
        /// Builds a Font from the cell font's bold and italic flags; underline is set only when the
        /// Underline value's name is "Single", so other underline kinds and strikethrough are not
        /// carried over.
        /// </summary>
        private Font GetFont(Syncfusion.XlsIO.IFont font, string fontName, int size)
        {


            Font cellFont = new Font(fontName, size);
            FontStyle bold = new FontStyle();
            if (font.Bold)
                bold = FontStyle.Bold;
            else
                bold = FontStyle.Regular;

            FontStyle italic = new FontStyle();
            if (font.Italic)
                italic = FontStyle.Italic;

            FontStyle underline = new FontStyle();

            if (font.Underline.ToString() == "Single")
                underline = FontStyle.Underline;

            return new Font(fontName, size, bold | italic | underline);

        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="size">The size.</param>
        /// <param name="hasUnderline">if set to <c>true</c> [has underline].</param>
        /// <param name="hasStrikeThrough">if set to <c>true</c> [has strike through].</param>
        /// <param name="fontSettings">The font settings.</param>
        /// <returns></returns>
        internal Font GetFont(string name, int size, bool hasUnderline, bool hasStrikeThrough, Font fontSettings)
        {
            // Bold and italic start from fontSettings' style, while underline and strikeout come
            // from the two flags.
            FontStyle bold = ((fontSettings.Style & FontStyle.Bold) != 0) ? FontStyle.Bold : FontStyle.Regular;
            FontStyle italic = ((fontSettings.Style & FontStyle.Italic) != 0) ? FontStyle.Italic : FontStyle.Regular;
            FontStyle underline = hasUnderline ? FontStyle.Underline : FontStyle.Regular;
            FontStyle strikeThrough = hasStrikeThrough ? FontStyle.Strikeout : FontStyle.Regular;
            Font font = new Font("Calibri", 12);
            // Calibri is the family kept when a quoted spec gives no usable name.
            string strFontName = "Calibri";
            // name must be non-empty, since its first character is read. A spec starting with a
            // quote is parsed as "family,style words"; for "\"Arial,Bold Italic\"" the family is
            // Arial and both bold and italic are set.
            if (name[0] == '"')
            {
                string[] quotedParts = name.Split('"');
                string[] fontNames = quotedParts[1].Split(',');
                // A quoted spec without a comma leaves the family as Calibri and keeps the styles
                // taken from fontSettings.
                if (fontNames.Length > 1)
                {
                    if (fontNames[0] != "-" && !string.IsNullOrEmpty(fontNames[0]))
                        strFontName = fontNames[0];
                    else if (fontNames[0] == "-")
                    {
                        // Base font name and style as Regular
                        bold = FontStyle.Regular;
                        italic = FontStyle.Regular;
                        underline = FontStyle.Regular;
                    }
                    // Style words are separated by spaces; "Regular" clears only bold, and it wins
                    // over "Bold" only when it comes later in the list.
                    string[] styleWords = fontNames[1].Split(' ');
                    for (int i = 0; i < styleWords.Length; i++)
                    {
                        if (styleWords[i] == "Bold")
                            bold = FontStyle.Bold;
                        if (styleWords[i] == "Italic")
                            italic = FontStyle.Italic;
                        if (styleWords[i] == "Regular")
                            bold = FontStyle.Regular;
                    }
                }
            }
            else
            {
                // An unquoted name is used as the family as it stands.
                strFontName = name;
            }
            return new Font(strFontName, size, bold | italic | underline | strikeThrough);
        }



        /// <summary>
        /// Same quoted "family,style words" parsing as the overload above, but with bold and italic
        /// starting as regular and no underline or strikeout. A name that does not begin with a
        /// quote is not used at all, so the result is regular Calibri; name must be non-empty
        /// because its first character is read.
        /// </summary>
        private Font GetFont(string name, int size)
        {
            FontStyle bold = FontStyle.Regular;
            FontStyle italic = FontStyle.Regular;
            Font font = new Font("Calibri", 12);
            string strFontName = "Calibri";
            if (name[0] == '"')
            {
                string[] quotedParts = name.Split('"');
                string[] fontNames = quotedParts[1].Split(',');
                if (fontNames.Length > 1)
                {
                    // A family of "-" keeps Calibri; unlike the overload above, it does not reset
                    // any styles.
                    if (fontNames[0] != "-")
                        strFontName = fontNames[0];
                    string[] styleWords = fontNames[1].Split(' ');
                    for (int i = 0; i < styleWords.Length; i++)
                    {
                        if (styleWords[i] == "Bold")
                            bold = FontStyle.Bold;
                        if (styleWords[i] == "Italic")
                            italic = FontStyle.Italic;
                    }
                }
            }
            return new Font(strFontName, size, bold | italic);
        }
        #region Header Footer
        /// <summary>
        /// Gets the header footer information.
        /// </summary>
        /// <param name="hfsection">The HFSection.</param>
        /// <param name="headerFooterCollection">The header footer collection.</param>
        /// <param name="pdfSection">The PDF section.</param>
        /// <param name="pageSetupBase">The page setup base.</param>
        /// <param name="fontColorSettings">The font color settings.</param>
        /// <param name="pdfTemplate">The PDF template.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="align">The align.</param>
        /// <param name="name">The name.</param>
        private void GetHeaderFooterInformation(HeaderFooterSection hfsection,
            List<HeaderFooter> headerFooterCollection, PdfSection pdfSection,
            IPageSetupBase pageSetupBase, Dictionary<string, HeaderFooterFontColorSettings> fontColorSettings,
            PdfTemplate pdfTemplate, float width, float height, string align, string name, string pageNumber)
        {
            // _pdfTextformat is replaced on every call, so alignment chosen here does not carry
            // over from a previous header or footer section.
            _pdfTextformat = new PdfStringFormat();
            _pdfTextformat.ComplexScript = _excelToPdfSettings.AutoDetectComplexScript;

            Syncfusion.Drawing.SkiaSharpHelper.Image img = null;
            int newHeight = 0;
            int newWidth = 0;



            // Only "Left", "Center" and "Right" are matched; any other align value, including
            // null, gives Justify.
            if (align == "Left")
                _pdfTextformat.Alignment = PdfTextAlignment.Left;
            else if (align == "Center")
                _pdfTextformat.Alignment = PdfTextAlignment.Center;
            else if (align == "Right")
                _pdfTextformat.Alignment = PdfTextAlignment.Right;
            else
                _pdfTextformat.Alignment = PdfTextAlignment.Justify;
            // Footers sit on the bottom edge of the template; headers keep the format's default
            // vertical alignment.
            if (name == "Footer")
            {
                _pdfTextformat.LineAlignment = PdfVerticalAlignment.Bottom;
            }

            // The rich text is parented to the worksheet found above the page setup, or to the
            // page setup's own parent when no worksheet is found.
            RichTextString richTextHFString = new RichTextString(_workBook.Application, (pageSetupBase as PageSetupBaseImpl).FindParent(typeof(WorksheetImpl)) ?? pageSetupBase.Parent, false, true);

            if (hfsection.RTF != null)
            {
                // Runs are scanned in order, and UpdateHeaderFooterText may advance j to consume
                // the run after a page code. A run containing "&G" is checked first, then "&P",
                // then "&N", so a run holding two codes is handled as the first that matches, and
                // the whole run text is replaced by the result.
                for (int j = 0; j < hfsection.RTF.Count; j++)
                {
                    RichTextString rtfString = hfsection.RTF[j];
                    string value = rtfString.Text;

                    if (value.Contains("&G"))
                    {
                        // width and height are passed by reference, so fetching the image can
                        // change them for the caller.
                        img = this.GetHeaderFooterImages(pageSetupBase, ref width, ref height, pdfTemplate, align, name, pdfSection);
                        GetTemplateHeight(pageSetupBase, name, align, out newHeight, out newWidth);
                        if (img != null)
                        {

                            // When an image exists, a text marker carrying the template height and
                            // width takes the run's place.
                            value = "HeaderFooterImage" + ":" + newHeight.ToString() + ":" + newWidth.ToString();
                            richTextHFString.AddText(value, rtfString.GetFont(0));
                        }
                    }
                    else if (value.Contains("&P"))
                    {
                        value = pageNumber;
                        UpdateHeaderFooterText(hfsection, value, rtfString, richTextHFString, ref j);
                    }

                    else if (value.Contains("&N"))
                    {
                        // The total counts pages in all sections of _pdfDocument at the time of
                        // this call; sections with 2 and 3 pages give "5".
                        int pageCount = 0;
                        for (int documentindex = 0; documentindex < _pdfDocument.Sections.Count; documentindex++)
                        {
                            pageCount = pageCount + _pdfDocument.Sections[documentindex].Pages.Count;
                        }
                        value = pageCount.ToString();
                        UpdateHeaderFooterText(hfsection, value, rtfString, richTextHFString, ref j);
                    }
                    else
                    {
                        richTextHFString.AddText(value, rtfString.GetFont(0));
                    }
                }
            }
            // Nothing is drawn when no run produced text.
            string headerFooterText = richTextHFString.Text;
            if (headerFooterText != null && headerFooterText != string.Empty)
            {
                // _isHfrtfProcess is true only for the duration of this draw and is reset
                // afterwards.
                _isHfrtfProcess = true;
                List<Syncfusion.XlsIO.IFont> fonts;
                // The combined text is split into draw strings with a matching font list, and both
                // are drawn over the whole template area.
                List<string> headerFooterdrawStrings = _workBookImpl.GetDrawString(richTextHFString.Text, richTextHFString, out fonts, richTextHFString.GetFont(0));
                DrawRTFText(new RectangleF(0, 0, pdfTemplate.Width, pdfTemplate.Height), new RectangleF(0, 0, pdfTemplate.Width, pdfTemplate.Height), pdfTemplate.Graphics, fonts, headerFooterdrawStrings, false, true, false, false, true);
                // The image is drawn at the bounds held in _hfImageBounds, which are reset to
                // Empty afterwards so the next section starts without stale bounds.
                if (img != null && _hfImageBounds != RectangleF.Empty)
                {
                    PdfImage pdfImage = GetPdfImage(img, null);
                    if (pdfImage != null)
                    {
                        pdfTemplate.Graphics.DrawImage(pdfImage, _hfImageBounds);
                    }
                    img = null;
                    pdfImage = null;
                    _hfImageBounds = RectangleF.Empty;
                }
                _isHfrtfProcess = false;

            }
        }

        /// <summary>
        /// Adds a page number or count to the rich text, applying an offset written in the next run
        /// such as "+2" or "-1". When that run starts with '+' or '-', it is consumed here and
        /// index is advanced so the caller's loop skips it. The next run must have at least two
        /// characters in that case, because its second character is read.
        /// </summary>
        private void UpdateHeaderFooterText(HeaderFooterSection hfsection, string stringContent, RichTextString rtfString, RichTextString richTextHFString, ref int index)
        {
            //Handling increment and decrement text with page and sheet count
            if (index + 1 < hfsection.RTF.Count)
            {
                char nextRunFirstChar = hfsection.RTF[index + 1].Text[0];
                if (nextRunFirstChar.Equals('+'))
                {
                    string incString = hfsection.RTF[index + 1].Text;
                    // A digit after the sign starts an offset; consecutive digits are collected
                    // into offsetDigits until the first non-digit.
                    if (char.IsDigit(hfsection.RTF[index + 1].Text[1]))
                    {
                        string offsetDigits = null;
                        for (int digitIndex = 1; digitIndex < incString.Length; digitIndex++)
                        {
                            if (!char.IsDigit(incString[digitIndex]))
                                break;
                            offsetDigits += incString[digitIndex];
                        }
                        if (offsetDigits.Length + 1 <= incString.Length)
                        {
                            // Adds the offset to the number and keeps the rest of the run as text.
                            // For a page number "3" followed by the run "+2 of", offsetDigits is "2" and
                            // the result is "5" followed by " of". XmlConvert.ToInt32 throws if
                            // either part is not an integer.
                            stringContent = (XmlConvert.ToInt32(stringContent) + XmlConvert.ToInt32(offsetDigits)).ToString();
                            richTextHFString.AddText(stringContent, rtfString.GetFont(0));
                            incString = incString.Replace("+" + offsetDigits, "");
                            // Text left after the sign and digits are removed keeps the next run's
                            // own font.
                            if (!string.IsNullOrEmpty(incString))
                            {
                                richTextHFString.AddText(incString, hfsection.RTF[index + 1].GetFont(0));
                            }
                            // Advancing index makes the caller's loop skip the run consumed here.
                            index = index + 1;
                            return;
                        }
                        else
                        {
                            richTextHFString.AddText(stringContent, rtfString.GetFont(0));
                            incString = incString.Replace("+", "");
                            if (!string.IsNullOrEmpty(incString))
                            {
                                richTextHFString.AddText(incString, hfsection.RTF[index + 1].GetFont(0));
                            }
                            index = index + 1;
                            return;
                        }
                    }
                    else if (char.IsLetter(hfsection.RTF[index + 1].Text[1]))
                    {
                        richTextHFString.AddText(stringContent, rtfString.GetFont(0));
                        incString = incString.Replace("+", "");
                        if (!string.IsNullOrEmpty(incString))
                        {
                            richTextHFString.AddText(incString, hfsection.RTF[index + 1].GetFont(0));
                        }
                        index = index + 1;
                        return;
                    }
                    return;
                }
            }
            if (index + 1 < hfsection.RTF.Count)
            {
                char nextRunFirstChar = hfsection.RTF[index + 1].Text[0];
                if (nextRunFirstChar.Equals('-'))
                {
                    string decString = hfsection.RTF[index + 1].Text;
                    if (char.IsDigit(hfsection.RTF[index + 1].Text[1]))
                    {
                        string offsetDigits = null;
                        for (int digitIndex = 1; digitIndex < decString.Length; digitIndex++)
                        {
                            if (!char.IsDigit(decString[digitIndex]))
                                break;
                            offsetDigits += decString[digitIndex];
                        }
                        if (offsetDigits.Length + 1 <= decString.Length)
                        {
                            // Subtracts the offset: a count "5" followed by the run "-2 pages"
                            // becomes "3" then " pages". XmlConvert.ToInt32 throws if either part
                            // is not an integer.
                            stringContent = (XmlConvert.ToInt32(stringContent) - XmlConvert.ToInt32(offsetDigits)).ToString();
                            richTextHFString.AddText(stringContent, rtfString.GetFont(0));
                            decString = decString.Replace("-" + offsetDigits, "");
                            if (!string.IsNullOrEmpty(decString))
                            {
                                richTextHFString.AddText(decString, hfsection.RTF[index + 1].GetFont(0));
                            }
                            index = index + 1;
                            return;
                        }
                        else
                        {
                            richTextHFString.AddText(stringContent, rtfString.GetFont(0));
                            decString = decString.Replace("-", "");
                            if (!string.IsNullOrEmpty(decString))
                            {
                                richTextHFString.AddText(decString, hfsection.RTF[index + 1].GetFont(0));
                            }
                            index = index + 1;
                            return;
                        }
                    }
                    else if (char.IsLetter(hfsection.RTF[index + 1].Text[1]))
                    {
                        richTextHFString.AddText(stringContent, rtfString.GetFont(0));
                        decString = decString.Replace("-", "");
                        if (!string.IsNullOrEmpty(decString))
                        {
                            richTextHFString.AddText(decString, hfsection.RTF[index + 1].GetFont(0));
                        }
                        index = index + 1;
                        return;
                    }
                    return;
                }
            }
            // With no sign-led run after it, the number is added as is in the current run's font.
            richTextHFString.AddText(stringContent, rtfString.GetFont(0));
        }
        /// <summary>
        /// Gets the header information.
        /// </summary>
        /// <param name="pageSetupBase">The page setup base.</param>
        /// <param name="fontColorSettings">The font color settings.</param>
        /// <param name="align">The align.</param>
        /// <param name="height">The height.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        private List<RichTextString> GetHeaderInformation(IPageSetupBase pageSetupBase, Dictionary<string, HeaderFooterFontColorSettings> fontColorSettings,
            string align, string name, out float height, out float width, float pageWidth)
        {
            // Each header or footer section in fontColorSettings becomes its own rich text string,
            // and the sizes of all sections are reduced by GetMaxWidth into the width and height
            // outputs.
            Font newFont = new Font("Times New Roman", 12);

            RichTextString richTextHFString = new RichTextString(_workBook.Application, _workSheet ?? pageSetupBase.Parent, false, true);
            List<SizeF> sizelist = new List<SizeF>();
            List<RichTextString> rtfSectionList = new List<RichTextString>();
            foreach (KeyValuePair<string, HeaderFooterFontColorSettings> keyValue in fontColorSettings)
            {
                int newHeight = 0;
                int newWidth = 0;
                RichTextString richTextSection = new RichTextString(_workBook.Application, _workSheet ?? pageSetupBase.Parent, false, true);
                // Keys carry a suffix after their last '|' that is cut off here, so "&P|2" becomes
                // "&P"; every key must contain '|', since a key without one makes Remove throw.
                string key = keyValue.Key.Remove(keyValue.Key.LastIndexOf('|'), (keyValue.Key.Length - keyValue.Key.LastIndexOf('|')));
                // Keys that are empty after the suffix is removed are skipped and add no size.
                if (!key.Equals(string.Empty))
                {
                    // An image section takes its size from the template, and that size overrides
                    // the measured text size below.
                    if (key == "&G")
                    {
                        GetTemplateHeight(pageSetupBase, name, align, out newHeight, out newWidth);
                    }

                    // Sections without settings fall back to the workbook's standard font and
                    // size; color, superscript and subscript are applied only when settings exist.
                    if (keyValue.Value != null)
                        newFont = keyValue.Value.Font;
                    else
                        newFont = new Font(_workBook.StandardFont, (float)_workBook.StandardFontSize);

                    Syncfusion.XlsIO.IFont fontPartKey = new FontImpl(_workBook.Application, _workSheet ?? pageSetupBase.Parent, newFont);
                    if (keyValue.Value != null)
                        fontPartKey.RGBColor = keyValue.Value.FontColor;
                    if (keyValue.Value != null && keyValue.Value.HasSuperscript)
                        fontPartKey.Superscript = true;
                    if (keyValue.Value != null && keyValue.Value.HasSubscript)
                        fontPartKey.Subscript = true;
                    richTextHFString.AddText(key, fontPartKey);
                    richTextSection.AddText(key, fontPartKey);

                    //To counter rich text area adjusting area
                    SizeF wholeSize = new SizeF(0, 0);
                    int startPos = 0;
                    // Formatting run boundaries split the text into parts, each measured in its
                    // own font; widths add up and the tallest part sets the height.
                    for (int i = 0, count = richTextSection.TextObject.FormattingRunsCount; i < count; i++)
                    {
                        int currentEnd = richTextSection.TextObject.GetPositionByIndex(i);
                        SizeF currentSize = GetSizePart(richTextSection, startPos, currentEnd);
                        wholeSize.Width += currentSize.Width;
                        wholeSize.Height = Math.Max(currentSize.Height, wholeSize.Height);
                        startPos = currentEnd;
                    }

                    // The tail after the last run boundary is measured separately, and covers the
                    // whole text when there are no runs.
                    SizeF txtSize = GetSizePart(richTextSection, startPos, richTextSection.Text.Length);
                    wholeSize.Width += txtSize.Width;
                    wholeSize.Height = Math.Max(txtSize.Height, wholeSize.Height);
                    // Added the templatewidth in header
                    if (newWidth != 0)
                    {
                        // A non-zero template width or height replaces the measured value.
                        wholeSize.Width = newWidth;
                    }
                    if (newHeight != 0)
                    {
                        wholeSize.Height = newHeight;
                    }
                    sizelist.Add(wholeSize);
                    rtfSectionList.Add(richTextSection);
                }
            }
            SizeF size = GetMaxWidth(sizelist);
            width = size.Width;
            height = size.Height;
            return rtfSectionList;
        }

        /// <summary>
        /// Return size for string part
        /// </summary>
        /// <param name="iStartPos">StartPosition of string part</param>
        /// <param name="iEndPos">EndPosition of string part</param>
        private SizeF GetSizePart(RichTextString richTextSection, int iStartPos, int iEndPos)
        {
            // Measures the characters from iStartPos up to but not including iEndPos in the font
            // at iStartPos; an empty or reversed range gives a zero size.
            if (iStartPos < iEndPos)
            {
                IFont font = richTextSection.GetFont(iStartPos);

                int length = iEndPos - iStartPos;
                string strPart = richTextSection.Text.Substring(iStartPos, length);
                // For a section tied to a worksheet cell that does not wrap text, line breaks are
                // removed before the width is measured.
                if (richTextSection.CellIndex != 0x0 && richTextSection.Parent is WorksheetImpl)
                {

                    int row = RangeImpl.GetRowFromCellIndex(richTextSection.CellIndex);
                    int column = RangeImpl.GetColumnFromCellIndex(richTextSection.CellIndex);
                    if (!(richTextSection.Parent as WorksheetImpl)[row, column].WrapText)
                        strPart = strPart.Replace("\r\n", string.Empty);
                }
                SizeF size = MeasureString(strPart, font);
                // Height is one line's height times the line count, which is the number of '\n'
                // characters plus one; "ab\ncd" gives two lines.
                float lineHeight = MeasureString("a", font).Height;
                lineHeight *= (strPart.Length - strPart.Replace("\n", "").Length + 1);
                return new SizeF(size.Width, lineHeight);
            }
            return new SizeF(0, 0);
        }

        /// <summary>
        /// Measure the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">IFont.</param>
        /// <returns>The measured size.</returns>
        private SizeF MeasureString(string text, IFont font)
        {
            bool isEmbedFont;
            // Fonts are embedded when the settings ask for it or when the text has a non-ASCII
            // character, because only then does its UTF-8 byte count exceed its character count;
            // "abc" gives 3 and 3, while "é" gives 2 bytes for 1 character.
            isEmbedFont = _excelToPdfSettings.EmbedFonts ? true : (System.Text.Encoding.UTF8.GetByteCount(text) != text.Length);
            // Size is truncated to an integer, so 10.5 is measured as 10; when no PDF font can be
            // resolved, Empty is returned.
            PdfFont newFont = GetPdfFont(GetFont(font, font.FontName, (int)font.Size), isEmbedFont, null);
            if (newFont == null)
            {
                return SizeF.Empty;
            }
            PdfStringFormat FontFormat = new PdfStringFormat();
            // Trailing spaces are counted, so text ending in spaces measures wider than the same
            // text without them.
            FontFormat.MeasureTrailingSpaces = true;
            return newFont.MeasureString(text, FontFormat);
        }
        #endregion
    }
    #endregion
}
