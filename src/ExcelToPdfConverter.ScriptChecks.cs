/*
 * Classifies text by the Unicode ranges its characters fall in, and holds a few drawing helpers.
 * Each script check walks the string as UTF-16 chars and skips chars at or below 0xFF as well as
 * chars listed in _numberFormatChar. Depending on the check, it then either returns true on the
 * first remaining char inside its ranges, or returns false on the first remaining char outside
 * them. The shape checks test whether a shape's anchor rows and columns touch a cell range.
 * UpdateRTFValues re-splits rich-text runs to match a PDF layout's lines and mutates the lists it
 * is given.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Syncfusion.Pdf.Security;
using Syncfusion.XlsIO.Implementation.Charts;

namespace Syncfusion.XlsIORenderer
{
	internal partial class ExcelToPdfConverter : IDisposable
	{
		#region Methods
			private bool CheckForGeneralPunctuationSegeoUI(string unicodeText)
			{
				var charSeeker = unicodeText.ToCharArray();
				// Single values matched in addition to the ranges below; the list is rebuilt on
				// every call and searched with Contains.
				List<int> listsymbol = new List<int>();
				listsymbol.Add(0x25A0);
				listsymbol.Add(0x25AC);
				listsymbol.Add(0x25B2);
				listsymbol.Add(0x25BA);
				listsymbol.Add(0x25BC);
				listsymbol.Add(0x25C4);
				listsymbol.Add(0x25D8);
				listsymbol.Add(0x25D9);
				listsymbol.Add(0xFFFD);

				for (int i = 0; i < charSeeker.Length; i++)
				{
					if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
					{
						if ((charSeeker[i] >= 0x2010 && charSeeker[i] <= 0x2011) || charSeeker[i] == 0x2029 || (charSeeker[i] >= 0x2660 && charSeeker[i] <= 0x2661)
							|| charSeeker[i] == 0x2663 || (charSeeker[i] >= 0x2665 && charSeeker[i] <= 0x2666) || charSeeker[i] == 0x266F
							|| (charSeeker[i] >= 0x2776 && charSeeker[i] <= 0x277F) || (charSeeker[i] >= 0x0531 && charSeeker[i] <= 0x0556)
							|| (charSeeker[i] >= 0x0559 && charSeeker[i] <= 0x055F) || (charSeeker[i] >= 0x0561 && charSeeker[i] <= 0x058A)
							|| (charSeeker[i] >= 0x058D && charSeeker[i] <= 0x058F) || charSeeker[i] == 0x24FF || listsymbol.Contains(charSeeker[i]))
						{
							return true;
						}
					}

				}
				return false;
			}


            /// <summary>
            /// Any-match check over the ranges and unicodevalue. A C# char is one UTF-16 code unit,
            /// so a character outside the Basic Multilingual Plane arrives here as two chars and is
            /// matched by its individual halves, not as one code point.
            /// </summary>
            private bool CheckForExtendedPlan(string unicodeText)
            {
                var charSeeker = unicodeText.ToCharArray();
                // Single values checked in addition to the ranges, so a string holding any one of
                // them returns true.
                List<int> unicodevalue = new List<int>();
                unicodevalue.Add(0xDCCF);
                unicodevalue.Add(0xDD87);
                unicodevalue.Add(0xDD90);
                unicodevalue.Add(0xDD96);
                unicodevalue.Add(0xDDA8);
                unicodevalue.Add(0xDDBC);
                unicodevalue.Add(0xDDE3);
                unicodevalue.Add(0xDDE8);
                unicodevalue.Add(0xDDEF);
                unicodevalue.Add(0xDDF3);
                unicodevalue.Add(0xDEF0);
                unicodevalue.Add(0xDDD3);
                unicodevalue.Add(0xD83D);
                unicodevalue.Add(0xD83C);
                unicodevalue.Add(0xD83E);
                for (int i = 0; i < charSeeker.Length; i++)
                {
                    if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
                    {
                        // Several ranges overlap (0xDC00–0xDD3D contains 0xDC00–0xDC2B, for
                        // instance), so their order has no effect; the first matching char ends
                        // the scan with true.
                        if ((charSeeker[i] >= 0xDC00 && charSeeker[i] <= 0xDC2B) || (charSeeker[i] >= 0xDD70 && charSeeker[i] <= 0xDD9A)
                            || (charSeeker[i] >= 0xDDE6 && charSeeker[i] <= 0xDDFF) || (charSeeker[i] >= 0xDE01 && charSeeker[i] <= 0xDE02)
                            || (charSeeker[i] >= 0xDE10 && charSeeker[i] <= 0xDE3A) || (charSeeker[i] >= 0xDE50 && charSeeker[i] <= 0xDE51)
                            || (charSeeker[i] >= 0xDF00 && charSeeker[i] <= 0xDF21) || (charSeeker[i] >= 0xDF24 && charSeeker[i] <= 0xDFF0)
                            || (charSeeker[i] >= 0xDFF3 && charSeeker[i] <= 0xDFF5) || (charSeeker[i] >= 0xDD49 && charSeeker[i] <= 0xDD67)
                            || (charSeeker[i] >= 0xDD6F && charSeeker[i] <= 0xDD70) || (charSeeker[i] >= 0xDD73 && charSeeker[i] <= 0xDD7A)
                            || (charSeeker[i] >= 0xDD8A && charSeeker[i] <= 0xDD8D) || (charSeeker[i] >= 0xDDA4 && charSeeker[i] <= 0xDDA5)
                            || (charSeeker[i] >= 0xDDB1 && charSeeker[i] <= 0xDDB2) || (charSeeker[i] >= 0xDDC2 && charSeeker[i] <= 0xDDC4)
                            || (charSeeker[i] >= 0xDDD1 && charSeeker[i] <= 0xDDD3) || (charSeeker[i] >= 0xDDDC && charSeeker[i] <= 0xDDDE)
                            || (charSeeker[i] >= 0xDE80 && charSeeker[i] <= 0xDEEC) || (charSeeker[i] >= 0xDD10 && charSeeker[i] <= 0xDD6B)
                            || (charSeeker[i] >= 0xDDFA && charSeeker[i] <= 0xDE4F) || (charSeeker[i] >= 0xDD80 && charSeeker[i] <= 0xDD97)
                            || (charSeeker[i] >= 0xDDD0 && charSeeker[i] <= 0xDDE6) || (charSeeker[i] >= 0xDFF7 && charSeeker[i] <= 0xDFFF)
                            || (charSeeker[i] >= 0xDC00 && charSeeker[i] <= 0xDD3D)
                            || unicodevalue.Contains(charSeeker[i]))
                        {
                            return true;
                        }
                    }

                }
                return false;
            }

            private bool CheckForDingbats(string unicodeText)
            {
                var charSeeker = unicodeText.ToCharArray();
                List<int> unicodevalue = new List<int>();
                unicodevalue.Add(0x271D);
                unicodevalue.Add(0x2721);
                unicodevalue.Add(0x2728);
                unicodevalue.Add(0x2757);
                unicodevalue.Add(0x27A1);
                unicodevalue.Add(0x27B0);
                unicodevalue.Add(0x27BF);
                unicodevalue.Add(0x2328);
                unicodevalue.Add(0x23CF);
                unicodevalue.Add(0x2139);
                unicodevalue.Add(0x20E3);
                for (int i = 0; i < charSeeker.Length; i++)
                {
                    if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
                    {
                        if ((charSeeker[i] >= 0x2701 && charSeeker[i] <= 0x2705) || (charSeeker[i] >= 0x2708 && charSeeker[i] <= 0x2710)
                            || (charSeeker[i] >= 0x2712 && charSeeker[i] <= 0x2718) || (charSeeker[i] >= 0x2731 && charSeeker[i] <= 0x274C)
                            || (charSeeker[i] >= 0x2753 && charSeeker[i] <= 0x2755) || (charSeeker[i] >= 0x2795 && charSeeker[i] <= 0x2797)
                            || (charSeeker[i] >= 0x231A && charSeeker[i] <= 0x231B) || (charSeeker[i] >= 0x23E9 && charSeeker[i] <= 0x23F3)
                            || (charSeeker[i] >= 0x23F8 && charSeeker[i] <= 0x23FA) || (charSeeker[i] >= 0x219A && charSeeker[i] <= 0x21FF)
                            || unicodevalue.Contains(charSeeker[i]))
                        {
                            return true;
                        }
                    }

                }
                return false;
            }
        private bool CheckForGeneralPunctuation(string unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			List<int> listsymbol = new List<int>();
			listsymbol.Add(0x3244);
			listsymbol.Add(0x3245);
			listsymbol.Add(0x3246);
			listsymbol.Add(0x3247);
			listsymbol.Add(0x3297);
			listsymbol.Add(0x3299);
			listsymbol.Add(0xE008);
			listsymbol.Add(0xE009);
			listsymbol.Add(0x3030);
			listsymbol.Add(0x303D);
			listsymbol.Add(0x274E);
			listsymbol.Add(0x2618);
			listsymbol.Add(0x2626);
			listsymbol.Add(0x262A);
			listsymbol.Add(0x267F);
			listsymbol.Add(0x2699);
			listsymbol.Add(0x26D1);
			listsymbol.Add(0x26DD);
			listsymbol.Add(0x26E3);
			listsymbol.Add(0x26FD);

			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] == 0x2049 || charSeeker[i] == 0x2B55 || (charSeeker[i] >= 0x2B05 && charSeeker[i] <= 0x2B07)
						|| (charSeeker[i] >= 0x2B12 && charSeeker[i] <= 0x2B1C)|| (charSeeker[i] >= 0x2B50 && charSeeker[i] <= 0x2B52)
						|| (charSeeker[i] >= 0x2934 && charSeeker[i] <= 0x2937) || (charSeeker[i] >= 0x2600 && charSeeker[i] <= 0x2604)
						|| (charSeeker[i] >= 0x260E && charSeeker[i] <= 0x2612) || (charSeeker[i] >= 0x2614 && charSeeker[i] <= 0x2615)
						|| (charSeeker[i] >= 0x261A && charSeeker[i] <= 0x2620) || (charSeeker[i] >= 0x2622 && charSeeker[i] <= 0x2623)
						|| (charSeeker[i] >= 0x262E && charSeeker[i] <= 0x262F) || (charSeeker[i] >= 0x2638 && charSeeker[i] <= 0x263B)
						|| (charSeeker[i] >= 0x263F && charSeeker[i] <= 0x2653) || (charSeeker[i] >= 0x2660 && charSeeker[i] <= 0x2668)
						|| (charSeeker[i] >= 0x2672 && charSeeker[i] <= 0x267D) || (charSeeker[i] >= 0x2692 && charSeeker[i] <= 0x2697)
						|| (charSeeker[i] >= 0x269B && charSeeker[i] <= 0x269C) || (charSeeker[i] >= 0x26A0 && charSeeker[i] <= 0x26AB)
						|| (charSeeker[i] >= 0x26B0 && charSeeker[i] <= 0x26B1) || (charSeeker[i] >= 0x26BD && charSeeker[i] <= 0x26BE)
						|| (charSeeker[i] >= 0x26C4 && charSeeker[i] <= 0x26C5) || (charSeeker[i] >= 0x26C7 && charSeeker[i] <= 0x26C8)
						|| (charSeeker[i] >= 0x26CE && charSeeker[i] <= 0x26CF) || (charSeeker[i] >= 0x26D3 && charSeeker[i] <= 0x26D4)
						|| (charSeeker[i] >= 0x26E9 && charSeeker[i] <= 0x26EA) || (charSeeker[i] >= 0x26F0 && charSeeker[i] <= 0x26F5)
						|| (charSeeker[i] >= 0x26F7 && charSeeker[i] <= 0x26FA) || listsymbol.Contains(charSeeker[i]))
					{
						return true;
					}
				}

			}
			return false;
		}
		private bool CheckForAmharic(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					// A char is rejected only when it lies outside every one of the three ranges,
					// hence the && between the negated range tests.
					if ((charSeeker[i] < 0x1200 || charSeeker[i] > 0x139F) && (charSeeker[i] < 0x2D80 || charSeeker[i] > 0x2DDF)
						&& (charSeeker[i] < 0xAB00 || charSeeker[i] > 0xAB2F))
					{
						return false;
					}
				}

			}
			return true;
		}
		
		/// <summary>
		/// Two passes: the first clears the flag on any remaining char outside 0x1780–0x17FF, and
		/// the second can set it back.
		/// </summary>
		private bool CheckForKhmer(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			bool isKhmer = true;
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x1780 || charSeeker[i] > 0x17FF)
					{
						isKhmer = false;
						break;
					}
				}
			}
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if ((charSeeker[i] == '\u2000' || (charSeeker[i] >= '0' && charSeeker[i] <= '9') || charSeeker[i] == ',' || charSeeker[i] == '.' || charSeeker[i] == '\u17DB') == false)
				{
					break;
				}
				if (charSeeker[i] == '\u17DB')
					isKhmer = true;
			}
			return isKhmer;
		}
		
		private bool CheckForThai(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0E00 || charSeeker[i] > 0x0E7F)
					{
						return false;
					}
				}

			}
			return true;
		}
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForSinhala(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0D80 || charSeeker[i] > 0x0DFF)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForMyanmar(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x1000 || charSeeker[i] > 0x109F)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForTamil(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0B80 || charSeeker[i] > 0x0BFF)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForTelugu(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0C00 || charSeeker[i] > 0x0C7F)
					{
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForPunjabi(string unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0A00 || charSeeker[i] > 0x0A7F)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForMalayalam(string unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0D00 || charSeeker[i] > 0x0D7F)
					{
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForKanndada(string unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0C80 || charSeeker[i] > 0x0CFF)
					{
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForGujarati(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0A80 || charSeeker[i] > 0x0AFF)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForMarathi(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0900 || charSeeker[i] > 0x097F)
					{
						return false;
					}
				}
			}
			return true;
		}
		
		private bool CheckForBengali(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			bool isBengali = true;
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0980 || charSeeker[i] > 0x09FF)
					{
						isBengali = false;
						break;
					}
				}
			}
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if ((charSeeker[i] == '\u2000' || (charSeeker[i] >= '0' && charSeeker[i] <= '9') || charSeeker[i] == ',' || charSeeker[i] == '.' || charSeeker[i] == '\u09F3') == false)
				{
					break;
				}
				if (charSeeker[i] == '\u09F3')
					isBengali = true;
			}
			return isBengali;
		}
		
		/// <summary>
		/// All-match check like CheckForThai; only the bounds differ.
		/// </summary>
		private bool CheckForOdia(String unicodeText)
		{
			var charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] < 0x0B00 || charSeeker[i] > 0x0B7F)
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns false at the first remaining char above 0x36F. Such chars already exceed 126, so
		/// the first inner test reduces to the 0x100–0x36F window. Empty or Latin-1-only text
		/// returns true.
		/// </summary>
		private bool CheckForLatin(String unicodeText)
		{
			char[] charSeeker = null;
			charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if ((charSeeker[i] < 32 || charSeeker[i] > 126) && (charSeeker[i] < 256 || charSeeker[i] > 0x36F))
					{
						return false;
					}
					if (charSeeker[i] >= 0x0590 && charSeeker[i] <= 0x5FF)
					{
						return false;
					}
				}
			}
			return true;
		}
		private bool CheckForCJK(String unicodeText)
		{
			char[] charSeeker = null;
			charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if ((charSeeker[i] >= 0x4E00 && charSeeker[i] <= 0x9FFF) || (charSeeker[i] >= 0x3040 && charSeeker[i] <= 0x30FF)
						|| (charSeeker[i] >= 0xFF76 && charSeeker[i] <= 0xFF9D) || (charSeeker[i] >= 0xFF00 && charSeeker[i] <= 0xFF5E))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Any-match check: a single remaining char in 0x0590–0x06FF is enough to return true, even
		/// in otherwise Latin text.
		/// </summary>
		internal bool CheckForArabicOrHebrew(string unicodeText)
		{
			char[] charSeeker = null;
			charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if (charSeeker[i] >= 0x0590 && charSeeker[i] <= 0x06FF)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		private bool CheckforKorean(String unicodeText)
		{
			char[] charSeeker = null;
			charSeeker = unicodeText.ToCharArray();
			for (int i = 0; i < charSeeker.Length; i++)
			{
				if (charSeeker[i] > 0xFF && Array.IndexOf(_numberFormatChar, charSeeker[i]) < 0)
				{
					if ((charSeeker[i] >= 0xAC00 && charSeeker[i] <= 0xD7A3) || (charSeeker[i] >= 0x1100 && charSeeker[i] <= 0x11FF)
						|| (charSeeker[i] >= 0x3130 && charSeeker[i] <= 0x318F) || (charSeeker[i] >= 0xA960 && charSeeker[i] <= 0xA97F)
						|| (charSeeker[i] >= 0xD7B0 && charSeeker[i] <= 0xD7FF))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Decides whether a shape's anchor rectangle, measured in rows and columns, touches the
		/// given range. It also reports through inBetween whether the shape crosses the range in at
		/// least one direction while overlapping it in the other.
		/// </summary>
		private bool CanDrawShape(int firstrow, int lastRow, int firstColumn, int lastColumn, ShapeImpl shape, out bool inBetween)
		{
			// True when the shape's top or bottom row lies within firstrow..lastRow, inclusive.
			bool rowEdgeInside = ((firstrow <= shape.TopRow) && (lastRow >= shape.TopRow)) || ((firstrow <= shape.BottomRow) && (lastRow >= shape.BottomRow));
			// True when the shape starts above and ends below the range, crossing it with no row
			// edge inside.
			bool spansRows = ((firstrow > shape.TopRow) && (shape.BottomRow > lastRow));
			bool columnEdgeInside = ((firstColumn <= shape.LeftColumn) && (lastColumn >= shape.LeftColumn)) || ((firstColumn <= shape.RightColumn) && (lastColumn >= shape.RightColumn));
			bool spansColumns = ((firstColumn > shape.LeftColumn) && (shape.RightColumn > lastColumn));
			// A shape whose edges all lie inside the range does not set inBetween; only crossing
			// shapes do.
			inBetween = (spansColumns && rowEdgeInside) || (spansRows && columnEdgeInside) || (spansColumns && spansRows);
			// A shape anchored at row 0 or column 0 is treated as drawable before any overlap
			// test.
			if (shape.TopRow == 0 || shape.LeftColumn == 0)
			{
				return true;
			}

			if ((spansRows && columnEdgeInside) || (spansColumns && rowEdgeInside) || (spansColumns && spansRows))
			{
				return true;
			}

			// An edge row and an edge column both inside the range means the anchors overlap. With
			// range rows 5–10 and columns 2–4, a shape at rows 6–7, column 3 returns true. A shape
			// at rows 7–8, columns 6–7 has no column inside and returns false.
			if ((shape.TopRow != 0 && shape.LeftColumn != 0) && (columnEdgeInside && rowEdgeInside))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns true when any shape on the sheet with a non-zero height or width touches the
		/// range under the private overload's rules. The loop stops at the first such shape, a
		/// sheet with no shapes returns false, and the inBetween value is discarded.
		/// </summary>
		internal bool CanDrawShape(RangeImpl range, IWorksheet sheetImpl)
		{
			int firstrow = range.Row;
			int lastRow = range.LastRow;
			int firstColumn = range.Column;
			int lastColumn = range.LastColumn;
			bool inBetween = false;

			bool canDraw = false;
			for (int i = 0; i < sheetImpl.Shapes.Count && canDraw == false; i++)
			{
				var shape = sheetImpl.Shapes[i] as ShapeImpl;
				// Shapes whose height and width are both zero are skipped.
				if (shape.HeightDouble > 0 || shape.WidthDouble > 0)
				{
					canDraw = CanDrawShape(firstrow, lastRow, firstColumn, lastColumn, shape, out inBetween);
				}
			}
			return canDraw;
		}
		
		/// <summary>
		/// Splits rich-text runs so that no run crosses a line of result. It keeps a running length
		/// of the current line; when that length reaches the line's length, it cuts the run,
		/// inserts the left-trimmed rest as a new run with the same font, and moves on. Drawstring
		/// and RTFFont are changed in place, and the returned list and updatedRTFFont are those
		/// same instances.
		/// </summary>
		internal List<String> UpdateRTFValues(List<string> Drawstring, List<IFont> RTFFont, out List<IFont> updatedRTFFont, PdfStringLayoutResult result)
		{

			List<string> drawStrings = Drawstring;
			updatedRTFFont = RTFFont;

			int drawStringLength = 0;
			int line = 0;
			// result.Lines[0] is read before the loop, so the layout must hold at least one line.
			// The +1 allows for one char consumed at each line break; only the last line is
			// measured without it.
			int lineLength = result.Lines[line].Text.Length + 1;

			// Drawstring is the same list as drawStrings, so Count grows with each insert and the
			// inserted remainder is visited on the next iteration.
			for (int i = 0; i < Drawstring.Count; i++)
			{
				drawStrings[i] = drawStrings[i].Replace("\n", " ");
				drawStringLength += drawStrings[i].Length;

				if (drawStringLength >= lineLength)
				{
					int startIndex = 0;
					// length counts the chars earlier runs put on this line, so lineLength -
					// length is how many chars of this run still fit.
					int length = drawStringLength - drawStrings[i].Length;
					string oldValue = drawStrings[i];
					// Example: runs "Hello " and "world foo", lines "Hello world" and "foo".
					// lineLength is 12 and the total reaches 15 at the second run, so length is 6,
					// newValue is "world ", and "foo" is inserted as a third run.
					string newValue = oldValue.Substring(startIndex, lineLength - length);
					// An empty newValue means earlier runs filled the line exactly, so nothing is
					// split and only the line advances.
					if (newValue != string.Empty)
					{


						string modified = oldValue.Substring((startIndex + lineLength) - length, oldValue.Length - (startIndex + lineLength - length));
						// Leading whitespace is dropped so it is not counted toward the next
						// line's length.
						modified = modified.TrimStart();

						drawStrings.Insert(i + 1, modified);
						// The split run's font is duplicated so RTFFont stays index-aligned with
						// drawStrings.
						RTFFont.Insert(i + 1, RTFFont[i]);
						drawStrings[i] = newValue;

					}

					// line stops advancing at the last laid-out line, so any further text is
					// measured against that line.
					if (result.LineCount > line + 1)
						line += 1;
					if (line == result.Lines.Length - 1)
						lineLength = result.Lines[line].Text.Length;
					else
						lineLength = result.Lines[line].Text.Length + 1;
					// The count restarts for the new line; the inserted remainder is counted when
					// the loop reaches it.
					drawStringLength = 0;
				}
			}
			updatedRTFFont = RTFFont;
			return drawStrings;

		}
		/// <summary>
		/// Scans pixels row by row and returns true at the first pixel whose alpha is below 255; an
		/// image with no pixels returns false. GetPixel is called per pixel until a hit, so cost
		/// grows with width times height.
		/// </summary>
		internal bool ContainsTransparent(Syncfusion.Drawing.SkiaSharpHelper.Bitmap image)
		{
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					var color = image.GetPixel(x, y);
					if (color.A != 255)
					{
						return true;
					}
				}
			}
			return false;
		}


        /// <summary>
        /// Scales the given matrix in place and returns that same instance. A null input is
        /// replaced by a new matrix, so the result is never null.
        /// </summary>
        private PdfTransformationMatrix GetScaleTransform(float x, float y, PdfTransformationMatrix input)
        {
            if (input == null)
            {
                input = new PdfTransformationMatrix();
            }
            input.Scale(x, y);
            return input;
        }

        /// <summary>
        /// Sets the tag.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="graphics">The graphics.</param>
        private void SetTag(PdfStructureElement element, PdfGraphics graphics)
        {
            // Tagging happens only when the graphics belongs to a page; otherwise the call does
            // nothing.
            if (graphics.Page != null)
            {
                graphics.SetTag(element);
            }
        }
		#endregion
		#region Helper class
			private enum Alignment
			{
				Left = 1,
				Center = 2,
				Right = 4,
				None = 5
			}
			/// <summary>
			/// Signature for drawing one cell: the cell, its target rectangle and the graphics to
			/// draw on.
			/// </summary>
			private delegate void CellMethod(IRange cell, RectangleF rect, PdfGraphics graphics);
			/// <summary>
			/// Signature for drawing a merged region, given its bounding rows and columns, the
			/// original width and the start position on the graphics.
			/// </summary>
			private delegate void MergeMethod(WorksheetImpl sheet, MergeCellsRecord.MergedRegion mergedRegion, int firstRow, int firstColumn, int lastRow, int lastColumn, PdfGraphics graphics, float originalWidth, float startX, float startY);
		#endregion
	}
}
