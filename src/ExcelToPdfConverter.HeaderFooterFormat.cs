/*
 * Turns an Excel header or footer definition into drawable sections, and places rotated cell text
 * for the PDF renderer. GetHeaderFooterOptions walks the Left, Center and Right entries and splits
 * each one into tokens. It consumes the token list from the front while carrying a running
 * HeaderFooterFontColorSettings, which GetHeaderFooterValues and GetHeaderFooterColor derive fresh
 * copies of. Each piece of text is stored with the settings in force at that point, and
 * GetHeaderInformation then measures the collection. Along the way it writes fields shared with
 * the rest of the converter, such as _allowHeaderFooterOnce, _isHeaderPageCount,
 * _isFooterPageCount and _isfontColorModified. GetHorizontalAlignmentFromExtendedFormat maps a
 * cell's horizontal alignment, and GetHorizontalLeft computes the drawing origin for rotated text
 * while possibly rewriting the _cellDisplayText field.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.Pdf.Interactive;
using Syncfusion.XlsIO.Parser;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Excel to PDF converter.
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
		#region HeaderFooterMethods
		/// <summary>
		/// Get the HeaderFooter value.
		/// </summary>
		private List<HeaderFooterSection> GetHeaderFooterOptions(Dictionary<string, string> pageSetups, PdfSection pdfSection, IPageSetupBase pageSetupBase, float templateWidth, string name, string sheetOrchartname)
		{
			#region Check IsKeepReport option
			// When the PDF section's template already has a top element (for a header) or a bottom
			// element (for a footer), the method returns null rather than an empty list, so
			// callers must tell the two cases apart.
			if (pdfSection.Template.Top != null && name == "Header" || pdfSection.Template.Bottom != null && name == "Footer")
			{
				return null;
			}
			#endregion
			List<HeaderFooterSection> headerfooterOptions = new List<HeaderFooterSection>();

			//	Invariant culture for internal string operations.
			IFormatProvider invariantCulture = CultureInfo.InvariantCulture;
			HeaderFooterSection hfSection = null;
			string[] headerValues;
			string[] headerValue;
			float width = 0f;

			// These flags live across all sections of one call. Once any section holds &N,
			// _allowHeaderFooterOption stays true for the later ones, and a picture (&G) in an
			// earlier section stops &N in a later section from turning _allowHeaderFooterOnce on.
			bool isControlRemoved = false;
			bool _allowHeaderFooterOption = false;
			bool _hasPicture = false;
			foreach (KeyValuePair<string, string> keyValue in pageSetups)
			{
				#region Left,Centre and Right Alignment Condition
				// The key picks the section: L starts at x 0, C at half the template width and R
				// at the full width, each with matching alignment. For a 600-point template the
				// center section gets 300.
				if (keyValue.Key == "L")
				{
					hfSection = new HeaderFooterSection();
					width = 0;
					hfSection.Width = width;
					hfSection.SectionName = "Left";
					hfSection.TextAlignment = PdfTextAlignment.Left;
				}
				else if (keyValue.Key == "C")
				{
					hfSection = new HeaderFooterSection();
					width = templateWidth / 2;
					hfSection.Width = width;
					hfSection.SectionName = "Center";
					hfSection.TextAlignment = PdfTextAlignment.Center;
				}
				else if (keyValue.Key == "R")
				{
					hfSection = new HeaderFooterSection();
					width = templateWidth;
					hfSection.Width = width;
					hfSection.SectionName = "Right";
					hfSection.TextAlignment = PdfTextAlignment.Right;
				}
				#endregion

				#region Splilting Values Based on & Key
				// Settings start as null for each section, so text before any font, size or color
				// code is stored with null settings.
				HeaderFooterFontColorSettings hfFontColorSettings = null;

				string getKeyValue = keyValue.Value.Replace("\r", "\r");
				// TabKey sequences become real tab characters before GetSplitted cuts the value
				// into tokens.
				getKeyValue = getKeyValue.Replace(TabKey, "\t");
				getKeyValue = getKeyValue.Replace("\n", "\n");
				headerValues = this.GetSplitted(getKeyValue);
				#endregion

				#region List Of Splitted Strings Added

				// Tokens are consumed from the front of this list, while headerValues keeps the
				// full split for CheckIsRich afterwards.
				List<string> headerList = new List<string>();
				headerList.AddRange(headerValues);
				Dictionary<string, HeaderFooterFontColorSettings> headerCollections = new Dictionary<string, HeaderFooterFontColorSettings>();
				#endregion

				#region Header FooterValues
				float sectionHeight = 0f;

				// Exact &X and &Y tokens are counted first, because superscript and subscript are
				// switched on below only when the section holds exactly one of them.
				int count_X = 0, count_Y = 0;
				if (headerList.Count > 0)
				{
					foreach (string hdrValue in headerList)
					{
						if (hdrValue != null && hdrValue.Equals("&X"))
							count_X++;
						if (hdrValue != null && hdrValue.Equals("&Y"))
							count_Y++;
					}
				}
				// Each pass inspects the first token and dispatches on its code, and the handling
				// branch removes it; the &K branch may put the remaining text back. Branch order
				// matters, since the first matching prefix wins.
				while (headerList.Count != 0)
				{
					//&G Key is used to add Picture
					if (headerList[0].StartsWith("&G",StringComparison.Ordinal))
					{
						// Entries are keyed by the code or text followed by '|' and a new GUID, so
						// equal texts in one section still get distinct dictionary keys. The value
						// is the font and color settings in force at that point.
						headerCollections.Add(string.Format(invariantCulture, "&G|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[headerList.IndexOf("&G")]);
                        // _hasPicture then keeps &N, in this section or a later one, from setting
                        // _allowHeaderFooterOnce.
                        _hasPicture = true;
						_allowHeaderFooterOnce = false;
					}
					else if (headerList[0].StartsWith("&A",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						// The sheet or chart name goes through FormatHeaderFooterString because it
						// becomes part of a format pattern. A name such as Q{1} is doubled to
						// Q{{1}}, so string.Format yields Q{1}|GUID instead of failing on an
						// unknown placeholder.
						headerCollections.Add(string.Format(invariantCulture, FormatHeaderFooterString(sheetOrchartname) + "|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&P",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						// &P and &N are stored as the literal codes &P|GUID and &N|GUID, not as
						// numbers.
						headerCollections.Add(string.Format(invariantCulture, "&P|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&N",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						headerCollections.Add(string.Format(invariantCulture, "&N|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[0]);
						// _allowHeaderFooterOnce is set only when rendering by sheet and no
						// picture has been met yet in this call. The section is marked as needing
						// the page count, and the header or footer flag chosen by name records
						// which one uses it.
						if (_excelToPdfSettings.RenderBySheet && !_hasPicture)
							_allowHeaderFooterOnce = true;
						else
							_allowHeaderFooterOnce = false;
						hfSection.IsPageCount = true;
						if (name == "Header")
							_isHeaderPageCount = true;
						else if (name == "Footer")
							_isFooterPageCount = true;
						_allowHeaderFooterOption = true;
					}
					else if (headerList[0].StartsWith("&D",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						// Date and time come from DateTime.Now in the current culture's short
						// formats, and are escaped the same way as the sheet name.
						headerCollections.Add(string.Format(invariantCulture, FormatHeaderFooterString(DateTime.Now.ToShortDateString()) + "|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&T",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						headerCollections.Add(string.Format(invariantCulture, FormatHeaderFooterString(DateTime.Now.ToShortTimeString()) + "|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith(BigFontUnderlineTagName,StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]);
						// With no settings yet, a base is built from the workbook's standard font
						// by passing "+,Regular" as a font-name token.
						if (hfFontColorSettings == null)
						{
							headerValue = new string[1];
							headerValue[0] = "\"+,Regular\"";
							hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
						}
						// A copy, so the text before this code keeps its own settings. The font is
						// rebuilt with underline on, keeping the current strikethrough.
						// HasUnderline is stored too so later font codes keep it.
						hfFontColorSettings = (HeaderFooterFontColorSettings)hfFontColorSettings.Clone();
						hfFontColorSettings.Font = this.GetFont(hfFontColorSettings.Font.Name, (int)hfFontColorSettings.Font.Size, true, hfFontColorSettings.HasStrikeThrough, hfFontColorSettings.Font);
						hfFontColorSettings.HasUnderline = true;
					}
					else if (headerList[0].StartsWith(BigFontStrikethroughTagName,StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]);
						if (hfFontColorSettings == null)
						{
							headerValue = new string[1];
							headerValue[0] = "\"+,Regular\"";
							hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
						}
						// As with underline, a copy keeps earlier text unchanged, and the font is
						// rebuilt with strikethrough on while keeping the current underline.
						hfFontColorSettings = (HeaderFooterFontColorSettings)hfFontColorSettings.Clone();
						hfFontColorSettings.Font = this.GetFont(hfFontColorSettings.Font.Name, (int)hfFontColorSettings.Font.Size, hfFontColorSettings.HasUnderline, true, hfFontColorSettings.Font);
						hfFontColorSettings.HasStrikeThrough = true;
					}
					else if (headerList[0].StartsWith("&Z",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						// With no file name known, nothing is added for &Z or &F, and the token is
						// still removed.
						if (_workBookImpl.FullFileName != null)
							headerCollections.Add(string.Format(invariantCulture, FormatHeaderFooterString(Path.GetDirectoryName(_workBookImpl.FullFileName)) + "|{0}", Guid.NewGuid()), hfFontColorSettings);
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&F",StringComparison.Ordinal))
					{
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						if (_workBookImpl.FullFileName != null)
						{
							// For a path ending in Book1.xlsx, ShowFileNameWithExtension chooses
							// between Book1 and Book1.xlsx.
							if (!_excelToPdfSettings.ShowFileNameWithExtension)
								headerCollections.Add(string.Format(invariantCulture, FormatHeaderFooterString(Path.GetFileNameWithoutExtension(_workBookImpl.FullFileName)) + "|{0}", Guid.NewGuid()), hfFontColorSettings);
							else
								headerCollections.Add(string.Format(invariantCulture, FormatHeaderFooterString(Path.GetFileName(_workBookImpl.FullFileName)) + "|{0}", Guid.NewGuid()), hfFontColorSettings);

						}
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&K",StringComparison.Ordinal))
					{
						// For a color code like &KFF0000, the '&' is dropped and KFF0000 is parsed
						// with isControlRemoved true, so GetHeaderFooterValues routes it to
						// GetHeaderFooterColor.
						headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
						headerValue = new string[1];
						headerList.CopyTo(0, headerValue, 0, 1);
						hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, true);
						headerList.Remove(headerList[0]);
						// GetHeaderFooterColor sets _isfontColorModified when it recognises a
						// color. If the field is still false, the token minus its leading K is put
						// back at the front and handled as ordinary text on the next pass. This
						// method does not clear the field.
						if (!_isfontColorModified)
							headerList.Insert(0, headerValue[0].Substring(1, headerValue[0].Length - 1));
					}
					else if (CheckFontValues(headerList[0]))
					{
						headerValue = new string[1];
						headerList.CopyTo(0, headerValue, 0, 1);
						hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith(BigFontStrikethroughTagName,StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&X",StringComparison.Ordinal))
					{
						// &X and &Y always clone the settings, so later text gets its own copy.
						// Superscript or subscript is turned on only when the section has exactly
						// one such token; otherwise the copy keeps the flag it had.
						headerList.Remove(headerList[0]);
						if (hfFontColorSettings == null)
						{
							headerValue = new string[1];
							headerValue[0] = "\"+,Regular\"";
							hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
						}
						hfFontColorSettings = (HeaderFooterFontColorSettings)hfFontColorSettings.Clone();
						if(count_X == 1)
							hfFontColorSettings.HasSuperscript = true;
					}
					else if (headerList[0].StartsWith("&Y",StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]);
						if (hfFontColorSettings == null)
						{
							headerValue = new string[1];
							headerValue[0] = "\"+,Regular\"";
							hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
						}
						hfFontColorSettings = (HeaderFooterFontColorSettings)hfFontColorSettings.Clone();
						if (count_Y == 1)
							hfFontColorSettings.HasSubscript = true;
					}
					else if (headerList[0].StartsWith(BigFontUnderlineTagName,StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]); 
					}
					else if (headerList[0].StartsWith("&E",StringComparison.Ordinal))
					{
						// &E, &O and &H codes are dropped and leave no entry.
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&O",StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]);
					}
					else if (headerList[0].StartsWith("&H",StringComparison.Ordinal))
					{
						headerList.Remove(headerList[0]);
					}

					else if (headerList[0].Length != 0 && headerList[0] != string.Empty)
					{
						// A font token such as &"Arial,Bold" loses its '&', and the quoted rest
						// becomes the font name in GetHeaderFooterValues.
						if (headerList[0].StartsWith("&\"",StringComparison.Ordinal))
						{
							if (headerList[0].StartsWith("&",StringComparison.Ordinal))
								headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);

							headerValue = new string[1];
							headerList.CopyTo(0, headerValue, 0, 1);
							hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
							headerList.RemoveRange(0, 1);
						}
						else if (headerList[0].StartsWith("&",StringComparison.Ordinal) && headerList[0].Length >= 2 && char.IsDigit(headerList[0][1]))
						{
							if (!string.IsNullOrEmpty(headerList[0]))
							{
								headerValue = new string[1];

								if (headerList[0].StartsWith("&",StringComparison.Ordinal) && !this.CheckFontValues(headerList[0]))
									headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);

								headerList.CopyTo(0, headerValue, 0, 1);
								hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, false);
								headerList.RemoveRange(0, 1);
							}
						}
						else if (!string.IsNullOrEmpty(headerList[0]))
						{
							// isControlRemoved tells whether this token had a leading '&' removed.
							isControlRemoved = false;
							if (headerList[0].StartsWith("&",StringComparison.Ordinal))
							{
								headerList[0] = headerList[0].Remove(headerList[0].IndexOf('&'), 1);
								isControlRemoved = true;
							}
							// A token that was only '&' is empty now, and is removed without
							// adding an entry.
							if (headerList[0].Length > 0)
							{
								headerValue = new string[1];
								headerList.CopyTo(0, headerValue, 0, 1);
								// Text goes through GetHeaderFooterValues so that its entry holds
								// a fresh copy of the current settings, not the object shared with
								// earlier entries.
								hfFontColorSettings = GetHeaderFooterValues(headerValue, headerValue.Length, hfFontColorSettings, isControlRemoved);
								headerList[0] = FormatHeaderFooterString(headerList[0]);
								headerCollections.Add(string.Format(invariantCulture, headerList[0] + "|{0}", Guid.NewGuid()), hfFontColorSettings);
							}
							headerList.Remove(headerList[0]);
						}
					}
				}

				#endregion
				// CheckIsRich is true when no font or size token follows plain text in the
				// section. In that case the once-only flag is cleared, unless some section so far
				// had &N.
				if (CheckIsRich(headerValues) && !_allowHeaderFooterOption)
				{
					_allowHeaderFooterOnce = false;
				}
				// Sections with no entries are still added to the result, without measured text.
				if (headerCollections.Count != 0)
				{
					hfSection.HeaderFooterCollections = headerCollections;
                    // GetHeaderInformation builds the RTF list from the entries and reports the
                    // section's height and width through out parameters. That width replaces the
                    // position-based width set above.
                    hfSection.RTF = GetHeaderInformation(pageSetupBase, headerCollections, hfSection.SectionName, name, out sectionHeight, out width, width);
					hfSection.Height = sectionHeight;
					hfSection.Width = width;
					// More than one RTF item clears the once-only flag, unless a page count code
					// was found.
					if (hfSection.RTF != null && hfSection.RTF.Count > 1)
					{
						if (!_allowHeaderFooterOption)
						{
							_allowHeaderFooterOnce = false;
						}
					}
				}
				headerfooterOptions.Add(hfSection);
			}
			return headerfooterOptions;
		}
		
		/// <summary>
		/// Format the Header and Footer string
		/// </summary>
		/// <param name="headerFooterString"></param>
		/// <returns>string</returns>
		private string FormatHeaderFooterString(string headerFooterString)
		{
			// Doubling braces turns the text into a literal inside a string.Format pattern: a{b}
			// becomes a{{b}}, which formats back to a{b}.
			StringBuilder str = new StringBuilder(headerFooterString);
			str.Replace("{", "{{").Replace("}", "}}");
			return str.ToString();
		}
		
		/// <summary>
		/// To get the headerFooter values
		/// </summary>
		/// <param name="headerFooterValues">contains string words</param>
		/// <returns></returns>
		private HeaderFooterFontColorSettings GetHeaderFooterValues(string[] headerFooterValues, int count, HeaderFooterFontColorSettings hfFontColorSettings, bool isControlRemoved)
		{
			// The incoming settings are cloned, so the caller's object, which earlier text entries
			// still reference, is not changed here. With null input, a new object is filled from
			// the workbook's standard font and opaque black.
			HeaderFooterFontColorSettings _hfFontColorSettings = (hfFontColorSettings != null) ? hfFontColorSettings.Clone() as HeaderFooterFontColorSettings : null;
			bool _isNull = (_hfFontColorSettings == null);
			if(_isNull)
				_hfFontColorSettings = new HeaderFooterFontColorSettings();

			//	Invariant culture for internal string operations.
			IFormatProvider invariantCulture = CultureInfo.InvariantCulture;
			
			// The workbook comes from _workBook when it is set, otherwise from the worksheet's
			// workbook.
			double standardFontSize = _workBook != null ? this._workBook.StandardFontSize : this._workSheet.Workbook.StandardFontSize;
			string standardFontName = _workBook != null ? this._workBook.StandardFont : this._workSheet.Workbook.StandardFont;

            #region Regular and Bold and Other Headers
            // System.Convert.ToInt32 rounds half to even: a standard size of 10.5 gives 10, and 11.5
            // gives 12.
            int fontSize = _isNull ? System.Convert.ToInt32(standardFontSize) : System.Convert.ToInt32(_hfFontColorSettings.Font.Size);
			Syncfusion.Drawing.Font _font = _isNull ? new Syncfusion.Drawing.Font(standardFontName, fontSize) : new Syncfusion.Drawing.Font(_hfFontColorSettings.Font.Name, fontSize, _hfFontColorSettings.Font.Style);
			string _fontName = _isNull ? standardFontName : _hfFontColorSettings.Font.Name;
			Syncfusion.Drawing.Color _fontColor = _isNull ? Color.FromArgb(255, 0, 0, 0) : _hfFontColorSettings.FontColor;
			// Callers pass one token at a time, and count is the array length.
			for (int hfCount = 0; hfCount < count; hfCount++)
			{
				// Only tokens of one or two digits set the size: "8" gives 8 and "14" gives 14.
				if (headerFooterValues[hfCount].Length >= 1 && headerFooterValues[hfCount].Length <= 2 && this.CheckDigit(headerFooterValues[hfCount]))
				{
					for (int charIndex = 0; charIndex < headerFooterValues[hfCount].Length; charIndex++)
					{
						if (Char.IsDigit(headerFooterValues[hfCount][charIndex])) // '&'+", in case of normal
						{
							// For a two-digit token the first digit is paired with the next one; a
							// lone digit is parsed on its own.
							if (headerFooterValues[hfCount].Length != 1 && !headerFooterValues[hfCount].StartsWith("&",StringComparison.Ordinal))
							{
								if (!Char.IsDigit(headerFooterValues[hfCount][charIndex + 1])) // in case of size all in single word
								{
									continue;
								}
								
								fontSize = Int32.Parse(new string(new char[2] { headerFooterValues[hfCount][charIndex], headerFooterValues[hfCount][charIndex + 1] }),System.Globalization.NumberStyles.Any,invariantCulture);
								break;
							}
							fontSize = Int32.Parse(headerFooterValues[hfCount][charIndex].ToString(),System.Globalization.NumberStyles.Any,invariantCulture);
							break;
						}
					}
				}
				// Color is read only for tokens that start with K and whose '&' the caller
				// removed.
				if (isControlRemoved && headerFooterValues[hfCount].Substring(0, 1) == "K")
				{
					_fontColor = GetHeaderFooterColor(headerFooterValues[hfCount]);
				}
				else if (headerFooterValues[hfCount].IndexOf('"') == 0)
				{
					// A token opening with a quote replaces the font name as it is, quotes
					// included, and GetFont receives that string.
					_fontName = headerFooterValues[hfCount];
				}
				else if (headerFooterValues[hfCount].StartsWith("&", StringComparison.Ordinal))
				{
					// Underline and strikethrough tags set flags on the returned copy, and later
					// clones carry those flags forward.
					if (headerFooterValues[hfCount].Equals(SmallFontUnderlineTagName) || headerFooterValues[hfCount].Equals(BigFontUnderlineTagName))
					{
						_hfFontColorSettings.HasUnderline = true;
					}
					if (headerFooterValues[hfCount].Equals(SmallFontStrikethroughTagName) || headerFooterValues[hfCount].Equals(BigFontStrikethroughTagName))
					{
						_hfFontColorSettings.HasStrikeThrough = true;
					}
					if (headerFooterValues[hfCount].Equals(SmallFontBoldTagName) || headerFooterValues[hfCount].Equals(BigFontBoldTagName))
					{
						// Bold and italic replace the name with a quote followed by ",Bold" or
						// ",Italic", without a family name. GetFont also gets the previous font as
						// its last argument.
						StringBuilder build = new StringBuilder();
						build.Insert(0, '"');
						build.Append(",Bold");
						_fontName = build.ToString();
					}
					if (headerFooterValues[hfCount].Equals(SmallFontItalicTagName) || headerFooterValues[hfCount].Equals(BigFontItalicTagName))
					{
						StringBuilder build = new StringBuilder();
						build.Insert(0, '"');
						build.Append(",Italic");
						_fontName = build.ToString();
					}
				}
			}
			if (_fontName != null)
			{
				// The rebuilt font takes underline and strikethrough from the incoming settings,
				// not from flags set by tags in this call. With null input, both are off.
				var hasUnderline = hfFontColorSettings != null ? hfFontColorSettings.HasUnderline : false;
				var hasStrikeThrough = hfFontColorSettings != null ? hfFontColorSettings.HasStrikeThrough : false;
				_font = GetFont(_fontName, fontSize, hasUnderline, hasStrikeThrough, _font);
			}
			_hfFontColorSettings.Font = _font;
			_hfFontColorSettings.FontColor = _fontColor;
			#endregion
			return _hfFontColorSettings;
		}


		#region FontColor

		/// <summary>
		/// helper method for HeaderFooterColor
		/// </summary>
		/// <param name="colorValue">string format</param>
		/// <returns></returns>
		private Color GetHeaderFooterColor(string colorValue)
		{
			// The default Color is returned when the value is not recognised.
			Syncfusion.Drawing.Color fontColor = new Color();
			bool _themeColor = false;
			bool _specialChar = false;
			//	Invariant culture for internal string operations.
			IFormatProvider invariantCulture = CultureInfo.InvariantCulture;

			// The value needs at least seven characters, a letter followed by six, or Substring
			// throws. Only values of exactly seven characters are parsed, such as KFF8000.
			if (colorValue.Substring(1, 6).Length > 1 && colorValue.Length < 8)
			{
				if (colorValue.Contains("+") || colorValue.Contains("-"))
				{
					// A '+' or '-' marks a theme color. In K01+000 the sign is at index 3, so
					// characters 1 to 2 give theme index 1, and the result is made fully opaque.
					int sepValueIndex = colorValue.Contains("+") ? colorValue.IndexOf('+') : colorValue.IndexOf('-');
					if(sepValueIndex != 0)
					{
						this._isfontColorModified = true;
						_themeColor = true;
						fontColor = this._workBookImpl.GetThemeColor(System.Convert.ToInt32(colorValue.Substring(1, sepValueIndex - 1)));
						fontColor = Color.FromArgb(255, fontColor);//alpha value as 255 for theme colors
					}
				}
				else
				{
					// Without a sign, any non-letter, non-digit character among the six stops the
					// hex parse and leaves the default color.
					foreach (char dataValue in colorValue.Substring(1, 6).ToCharArray())
					{
						if (!char.IsLetterOrDigit(dataValue))
						{
							_specialChar = true;
							break;
						}
					}
				}
				if (!_themeColor && !_specialChar)
				{
					this._isfontColorModified = true;
					// The six characters are read as RRGGBB hex pairs: KFF8000 gives red 255,
					// green 128 and blue 0.
					int red = Int32.Parse(colorValue.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, invariantCulture);
					int green = Int32.Parse(colorValue.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, invariantCulture);
					int blue = Int32.Parse(colorValue.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, invariantCulture);
					fontColor = Syncfusion.Drawing.Color.FromArgb(red, green, blue);
				}
			}
			return fontColor;
		}
		#endregion
		
		/// <summary>
		/// Method to Check wheather the  string is digit. 
		/// </summary>
		/// <param name="values">headerFooterValues string</param>
		/// <returns>boolean value</returns>
		private bool CheckDigit(string values)
		{
			// An empty string returns true; callers check the length first.
			for (int charCount = 0; charCount < values.Length; charCount++)
			{
				if (!Char.IsDigit(values[charCount]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// To merge the rich text strings
		/// </summary>
		/// <param name="fontValue">contains string like bold ,underline,italic</param>
		/// <returns></returns>
		private bool CheckFontValues(string fontValue)
		{
			// Only exact matches count, so a tag followed by more text returns false.
			string[] headerTag = { SmallFontBoldTagName, BigFontBoldTagName, SmallFontItalicTagName, BigFontItalicTagName, SmallFontUnderlineTagName, BigFontUnderlineTagName, "&A", SmallFontStrikethroughTagName, BigFontStrikethroughTagName };
			foreach (string item in headerTag)
			{
				if (fontValue.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// called back from headerfooterOption method to check wheather is is Richtext or not
		/// </summary>
		/// <param name="headervalues">contains string word like size,font ,name,date time like that</param>
		/// <returns> Returns IsRichText or not</returns>
		private bool CheckIsRich(string[] headervalues)
		{

			bool isRich = true;
			bool hasPlainText = false;

			for (int _count = 0; _count < headervalues.Length; _count++)
			{
				// A token counts as a separated value when it starts with &" or, with no leading
				// '&', is longer than two characters and has a digit second. Once plain text has
				// appeared, any later separated value makes the result false: Hi followed by
				// &"Arial" gives false, while the reverse order gives true. An empty array gives
				// true.
				bool isSeparatedHFValue = headervalues[_count].StartsWith("&\"") || (headervalues[_count].Length > 2 && Char.IsDigit(headervalues[_count][1]) && !(headervalues[_count][0] == '&'));

				if (headervalues[_count] != string.Empty && !isSeparatedHFValue)
					hasPlainText = true;

				else if (hasPlainText & isSeparatedHFValue)
					isRich = false;
			}
			return isRich;
		}

		#endregion//HeaderFooterMethods

		#region TextDirectionWithRotationAngle
		/// <summary>
		/// Get the horizontal alignment from extended format style.
		/// </summary>
		/// <param name="extendedFormatStyle">Extended format.</param>
		/// <param name="cell">Range.</param>
		/// <returns></returns>
		private PdfTextAlignment GetHorizontalAlignmentFromExtendedFormat(IExtendedFormat extendedFormatStyle, IRange cell)
		{
			// Left is the result for any alignment not listed in the switch.
			PdfTextAlignment alignment = PdfTextAlignment.Left;
			switch (extendedFormatStyle.HorizontalAlignment)
			{
				case ExcelHAlign.HAlignRight:
					alignment = PdfTextAlignment.Right;
					break;
				case ExcelHAlign.HAlignCenter:
				case ExcelHAlign.HAlignCenterAcrossSelection:
					alignment = PdfTextAlignment.Center;
					break;
				case ExcelHAlign.HAlignGeneral:
					//	For a vertical text (i.e. rotation = 255), the horizontal alignment should be "center".
					if (extendedFormatStyle.Rotation == 255)
					{
						alignment = PdfTextAlignment.Center;
					}
					else
					{
						//	Calculate the horizontal alignment for the general cases.
						WorksheetImpl worksheetImpl = cell.Worksheet as WorksheetImpl;
						WorksheetImpl.TRangeValueType valueType = worksheetImpl.GetCellType(cell.Row, cell.Column, false);
						// Blank and text cells go left, numbers go right unless the number format
						// is "@", and errors and booleans are centered, as Excel does for General
						// alignment.
						switch (valueType)
						{
							case WorksheetImpl.TRangeValueType.Blank:
							case WorksheetImpl.TRangeValueType.String:
								alignment = PdfTextAlignment.Left;
								break;
							case WorksheetImpl.TRangeValueType.Number:
								alignment = extendedFormatStyle.NumberFormat == "@" ? PdfTextAlignment.Left : PdfTextAlignment.Right;
								break;
							case WorksheetImpl.TRangeValueType.Error:
							case WorksheetImpl.TRangeValueType.Boolean:
								alignment = PdfTextAlignment.Center;
								break;
							case WorksheetImpl.TRangeValueType.Formula:
								// For formulas the cell type is queried again with the flag set,
								// which the cases below match as Formula combined with the
								// result's type. Any other combination keeps Left.
								valueType = worksheetImpl.GetCellType(cell.Row, cell.Column, true);
								switch (valueType)
								{
									case WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Error:
									case WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Boolean:
										alignment = PdfTextAlignment.Center;
										break;
									case WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.Number:
										alignment = extendedFormatStyle.NumberFormat == "@" ? PdfTextAlignment.Left : PdfTextAlignment.Right;
										break;
									case WorksheetImpl.TRangeValueType.Formula | WorksheetImpl.TRangeValueType.String:
										alignment = PdfTextAlignment.Left;
										break;

								}
								break;
						}
					}
					break;
				case ExcelHAlign.HAlignJustify:
					alignment = PdfTextAlignment.Justify;
					break;
				default:
					alignment = PdfTextAlignment.Left;
					break;
			}

			return alignment;
		}

		
		/// <summary>
		/// Gets coordinates of left Y.
		/// </summary>
		/// <param name="rotationAngle"></param>
		/// <param name="stringLength"></param>
		/// <param name="rect"></param>
		/// <param name="verticalAlign"></param>
		/// <param name="firstCharSize"></param>
		/// <param name="nativeFont"></param>
		/// <returns></returns>
		private PointF GetHorizontalLeft(int rotationAngle, float stringLength, RectangleF rect, ExcelVAlign verticalAlign, SizeF firstCharSize, PdfFont nativeFont, PdfStringFormat format)
		{
			// Returns the start point for drawing rotated text. It may also rewrite the
			// _cellDisplayText field, wrapped for ±90° or re-fitted at other angles, so callers
			// read that field after this call. A vertical alignment other than top, center or
			// bottom returns PointF.Empty and leaves the text alone.
			int actualAngle = rotationAngle;
			float _stringLength = stringLength;
			PointF point = PointF.Empty;
			PointF displayPoint = PointF.Empty;

			// actualAngle is the absolute angle, used in the sine and offset math, while
			// rotationAngle keeps its sign to give the direction.
			if (actualAngle <= 0)
				actualAngle = -rotationAngle;

			if (verticalAlign == ExcelVAlign.VAlignTop)
			{
				// Negative angles start half a character width in from the top left. From 45 to 89
				// degrees the character size is divided by 90/angle in integer division, so 45°
				// moves half a height and half a width, while 60° (90/60 = 1) moves a full height
				// and width. Other angles move one width right.
				point = rotationAngle < 0 ? new PointF(rect.Left + firstCharSize.Width / 2, rect.Top + firstCharSize.Width / 2) : ((rotationAngle >= 45 && rotationAngle < 90) ? new PointF(rect.Left + firstCharSize.Height/(90/rotationAngle), rect.Top + firstCharSize.Width/(90/rotationAngle)) : new PointF(rect.Left + firstCharSize.Width, rect.Top));

				if (rotationAngle == 90)
					point = new PointF(rect.Left + firstCharSize.Height, rect.Top + firstCharSize.Width);

				var x = point.X;
				var y = point.Y;

				// verticalExtent is how far the rotated string spans vertically: 100 points at
				// -30° gives 50.
				double verticalExtent = _stringLength * Math.Sin(DegreeToRadian(actualAngle));
				if (rotationAngle < 0)
				{
					// For negative angles the drop is capped at the cell. With 50 points of extent
					// in a 40-point cell, y moves 40 minus one character height; otherwise it
					// moves by the full extent.
					if (verticalExtent > rect.Height)
					{
						y += rect.Height;
						y -= firstCharSize.Height;

					}
					else
						y += (float)verticalExtent;
				}
				else
				{
					y = point.Y;
				}

				// A start below rect.Bottom + rect.Top is pulled back to that value, then moved up
				// and left by one character width.
				if (y > rect.Bottom + rect.Top)
				{
					//changed. b'cos firstCharSize position may change.
					y = rect.Top + rect.Bottom;
					x -= firstCharSize.Width;
					y -= firstCharSize.Width;
				}

				// At ±90° the text is wrapped to the cell height less one character width. Each
				// wrapped line except the first and bare "\r\n" lines moves x right by the line
				// spacing plus the height of its first character. At -90° x does not move.
				if (rotationAngle == 90 || rotationAngle == -90)
				{
					rect.Width = rect.Height - firstCharSize.Width;

					List<string> displayTextList = this.GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
					float lineSpacing = 0.0f;

					StringBuilder strBuilder = new StringBuilder();
					if (displayTextList.Count != 0)
					{
						strBuilder.Append(displayTextList[0]);
						displayTextList.RemoveAt(0);
						foreach (string str in displayTextList)
						{
							if (str != "\r\n")
							{
								lineSpacing += format.LineSpacing;
								lineSpacing += nativeFont.MeasureString(str[0].ToString(), format).Height;
							}
							strBuilder.Append(str);
						}
						if (rotationAngle != -90)
						{
							x += lineSpacing;
						}

					}

					_cellDisplayText = strBuilder.ToString();
				}
				else
				{
					// At other angles, the distance from the start to the right edge at the
					// rotated height is the room the string gets. When that distance exceeds the
					// cell width, the width grows to it and GetDisplayText re-fits the text.
					PointF rectTopRight = PointF.Empty;
					rectTopRight.X = rect.Right;
					rectTopRight.Y = rect.Top + (float)(stringLength * Math.Sin(DegreeToRadian(actualAngle)));

					float deltaX = rectTopRight.X - x;
					float deltaY = rectTopRight.Y - y;
					float stringSpace = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

					if (stringSpace > rect.Width)
					{
						rect.Width = stringSpace;
						_cellDisplayText = this.GetDisplayText(nativeFont, format, _cellDisplayText, rect, false);
					}

				}


				displayPoint = new PointF(x, y);
			}
			else if (verticalAlign == ExcelVAlign.VAlignCenter)
			{
				PointF topLeft = new PointF(rect.Left, rect.Top);
				PointF bottomLeft = new PointF(rect.Left, rect.Bottom);
				// center is the midpoint of the cell's left edge.
				PointF center = new PointF((topLeft.X + bottomLeft.X) / 2, (topLeft.Y + bottomLeft.Y) / 2);
				// The vertical shift grows linearly with the angle: a 90-point string shifts by 30
				// at 60° and by 45 at 90°.
				float centerOffset = stringLength / 180 * actualAngle;
				//	Detect the where the rotation is applied.
				if (rotationAngle > 0)
				{
					//	Anti-clockwise rotation.
					displayPoint = new PointF(center.X, center.Y - centerOffset);
					// Positive angles shift up, then nudge right by one width below 45°, and by
					// one height from 45° upward. Negative angles shift down and nudge right by
					// half a width.
					if (rotationAngle < 45)
					{
						displayPoint.X = displayPoint.X + firstCharSize.Width;
						displayPoint.Y = displayPoint.Y - (firstCharSize.Width / 2.0f);
					}
					else if (rotationAngle >= 45 && rotationAngle < 90)
					{
						displayPoint.X = displayPoint.X + firstCharSize.Height;
						displayPoint.Y = displayPoint.Y - (firstCharSize.Width / 2.0f);
					}
					else
						displayPoint.X = displayPoint.X + firstCharSize.Height;
				}
				else
				{
					displayPoint = new PointF(center.X, center.Y + centerOffset);
					displayPoint.X = displayPoint.X + (firstCharSize.Width / 2.0f);
				}

				// The wrap matches the one for top alignment, but the accumulated line spacing
				// moves displayPoint instead.
				if (rotationAngle == 90 || rotationAngle == -90)
				{
					rect.Width = rect.Height - firstCharSize.Width;

					List<string> displayTextList = this.GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
					float lineSpacing = 0.0f;

					StringBuilder strBuilder = new StringBuilder();
					if (displayTextList.Count != 0)
					{
						strBuilder.Append(displayTextList[0]);
						displayTextList.RemoveAt(0);
						foreach (string str in displayTextList)
						{
							if (str != "\r\n")
							{
								lineSpacing += format.LineSpacing;
								lineSpacing += nativeFont.MeasureString(str[0].ToString(), format).Height;
							}
							strBuilder.Append(str);
						}
						if (rotationAngle != -90)
						{
							displayPoint.X = displayPoint.X + lineSpacing;
						}

					}

					_cellDisplayText = strBuilder.ToString();
				}
			}
			else if (verticalAlign == ExcelVAlign.VAlignBottom)
			{
				// Bottom start points sit above the bottom edge. Negative angles go one height up
				// and half a width in; angles over 45° go one width up and one height in; all
				// others go one height up and one width in. At -90° x moves in by only a quarter
				// of a height.
				point = rotationAngle < 0 ? new PointF(rect.Left + firstCharSize.Width / 2, rect.Bottom - firstCharSize.Height) : rotationAngle > 45 ? new PointF(rect.Left + firstCharSize.Height, rect.Bottom - firstCharSize.Width) : new PointF(rect.Left + firstCharSize.Width, rect.Bottom - firstCharSize.Height);


				if (rotationAngle == 90)
					point = new PointF(rect.Left + firstCharSize.Height, rect.Bottom - firstCharSize.Width);
				else if (rotationAngle == -90)
					point = new PointF(rect.Left + firstCharSize.Height / 4, rect.Bottom - firstCharSize.Width);

				var x = point.X;
				var y = point.Y;
				double verticalExtent = _stringLength * Math.Sin(DegreeToRadian(actualAngle));
				// Positive angles lift the start by the vertical extent. At exactly 90° the lift
				// is capped at the cell height less one character height, as top alignment does
				// for negative angles.
				if (rotationAngle > 0)
				{
					if (rotationAngle != 90)
					{
						y -= (float)verticalExtent;
					}

					else if (verticalExtent > rect.Height)
					{
						y -= rect.Height;
						y += firstCharSize.Height;
					}
					else
						y -= (float)verticalExtent;

				}
				// The same overflow clamp as for top alignment, but pulled back by half a
				// character width.
				if (y > rect.Bottom + rect.Top)
				{
					//changed. b'cos firstCharSize position may change.
					y = rect.Top + rect.Bottom;
					x -= firstCharSize.Width / 2;
					y -= firstCharSize.Width / 2;
				}

				if (rotationAngle == 90 || rotationAngle == -90)
				{
					// Bottom alignment wraps to the cell height less one character height, where
					// top and center subtract a width.
					rect.Width = rect.Height - firstCharSize.Height;

					List<string> displayTextList = this.GetDisplayWrapTextList(nativeFont, format, _cellDisplayText, rect);
					float lineSpacing = 0.0f;

					StringBuilder strBuilder = new StringBuilder();
					if (displayTextList.Count != 0)
					{
						strBuilder.Append(displayTextList[0]);
						displayTextList.RemoveAt(0);
						foreach (string str in displayTextList)
						{
							if (str != "\r\n")
							{
								lineSpacing += format.LineSpacing;
								lineSpacing += nativeFont.MeasureString(str[0].ToString(), format).Height;
							}
							strBuilder.Append(str);
						}
						if (rotationAngle != -90)
						{
							x = x + lineSpacing;
						}

					}

					_cellDisplayText = strBuilder.ToString();
				}
				else
				{
					// The same fit check as for top alignment, measured from the bottom-based
					// start.
					PointF rectTopRight = PointF.Empty;
					rectTopRight.X = rect.Right;
					rectTopRight.Y = rect.Top + (float)(stringLength * Math.Sin(DegreeToRadian(actualAngle)));

					float deltaX = rectTopRight.X - x;
					float deltaY = rectTopRight.Y - y;
					float stringSpace = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

					if (stringSpace > rect.Width)
					{
						rect.Width = stringSpace;
						_cellDisplayText = this.GetDisplayText(nativeFont, format, _cellDisplayText, rect, false);
					}

				}

				displayPoint = new PointF(x, y);
			}
			return displayPoint;
		}
		#endregion //TextDirectionWithRotationAngle
    }
}
