// Stand-in for the PDF library's string drawing (Syncfusion.Pdf.Graphics): text laid out with the same line breaking as measuring, drawn through PDFsharp.
using System;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
	public partial class PdfGraphics
	{
		public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point)
		{
			DrawString(s, font, null, brush, new RectangleF(point, SizeF.Empty), null);
		}

		public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
		{
			DrawString(s, font, null, brush, layoutRectangle, format);
		}

		// Text in a row of cells: with bottom alignment the baseline sits where the row's largest font puts it.
		public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format, double maxRowFontSize, PdfFont maxPdfFont, PdfStringFormat maxRowFormat)
		{
			if (maxPdfFont != null && format != null && format.LineAlignment == PdfVerticalAlignment.Bottom && maxPdfFont.Size > font.Size)
			{
				float shift = (maxPdfFont.Height - maxPdfFont.Ascent(maxPdfFont.Size)) - (font.Height - font.Ascent(font.Size));
				if (shift > 0)
					layoutRectangle.Height -= shift;
			}
			DrawString(s, font, null, brush, layoutRectangle, format);
		}

		public void DrawString(string s, PdfFont font, PdfPen pen, PdfBrush brush, RectangleF layout, PdfStringFormat format)
		{
			if (string.IsNullOrEmpty(s) || font == null)
				return;
			var result = LayoutResult ?? TextLayout.Layout(s, font, format, layout.Size);
			float size = TextLayout.FontSize(font, format);
			float total = result.LineCount * result.LineHeight - (format?.LineSpacing ?? 0);
			float y = layout.Y;
			if (layout.Height > 0 && format != null)
			{
				if (format.LineAlignment == PdfVerticalAlignment.Middle)
					y += (layout.Height - total) / 2;
				else if (format.LineAlignment == PdfVerticalAlignment.Bottom)
					y += layout.Height - total;
			}
			// Right-to-left text keeps the alignment as given: the converter turns right into left and moves the box itself.
			var align = format?.Alignment ?? PdfTextAlignment.Left;
			float shiftY = 0;
			if (format != null && format.SubSuperScript == PdfSubSuperScript.SuperScript)
				shiftY = -font.Size * 0.33f;
			else if (format != null && format.SubSuperScript == PdfSubSuperScript.SubScript)
				shiftY = font.Size * 0.2f;
			float spacing = format?.CharacterSpacing ?? 0;
			float ascent = font.Ascent(font.Size);
			var lines = result.Lines;
			bool clip = format != null && format.ClipPath && layout.Width > 0 && layout.Height > 0;
			Rec(c =>
			{
				var xf = font.XFontOf(size);
				var color = brush != null ? brush.MainColor : pen != null ? pen.Color : new PdfColor(Syncfusion.Drawing.Color.Black);
				// A colour never set has no alpha of its own and draws black; a transparent one draws nothing.
				if (color.A == 0)
					return;
				var xb = new XSolidBrush(color.ToX(c.Alpha));
				XGraphicsState st = null;
				if (clip)
				{
					st = c.G.Save();
					c.G.IntersectClip(new XRect(layout.X, layout.Y, layout.Width, layout.Height));
				}
				for (int i = 0; i < lines.Length; i++)
				{
					string text = lines[i].Text;
					float w = lines[i].Width;
					float x = layout.X;
					if (layout.Width > 0 || align != PdfTextAlignment.Left)
					{
						if (align == PdfTextAlignment.Center)
							x += (layout.Width - w) / 2;
						else if (align == PdfTextAlignment.Right)
							x += layout.Width - w;
					}
					if (format != null)
						x += i == 0 ? format.FirstLineIndent : format.ParagraphIndent;
					float baseline = y + i * result.LineHeight + ascent + shiftY;
					bool justify = align == PdfTextAlignment.Justify && layout.Width > 0 && i + 1 < lines.Length && text.Contains(' ');
					if (justify)
					{
						string[] words = text.Trim().Split(' ');
						float wordsWidth = 0;
						foreach (var word in words)
							wordsWidth += TextLayout.Measure(word, font, size, spacing);
						float gap = words.Length > 1 ? (layout.Width - wordsWidth) / (words.Length - 1) : 0;
						foreach (var word in words)
						{
							Text(c, word, xf, xb, x, baseline, spacing, font, size);
							x += TextLayout.Measure(word, font, size, spacing) + gap;
						}
					}
					else
						Text(c, text, xf, xb, x, baseline, spacing, font, size);
				}
				if (st != null)
					c.G.Restore(st);
			});
		}

		// PDFsharp lays glyphs out left to right: Hebrew and Arabic lines are put in visual order by reversing them, keeping
		// runs of Latin letters and digits (with . , : between them) in reading order; Arabic letters take their joined forms first.
		internal static string Visual(string text)
		{
			static bool Rtl(char ch) => (ch >= '\u0590' && ch <= '\u08FF') || (ch >= '\uFB1D' && ch <= '\uFEFC');
			bool any = false;
			foreach (char ch in text)
				any |= Rtl(ch);
			if (!any)
				return text;
			var a = Shape(text).ToCharArray();
			Array.Reverse(a);
			bool Ltr(int i) => i >= 0 && i < a.Length && char.IsLetterOrDigit(a[i]) && !Rtl(a[i]);
			for (int i = 0; i < a.Length;)
			{
				int j = i;
				while (Ltr(j) || (j > i && ".,:".IndexOf(a[j]) >= 0 && Ltr(j + 1)))
					j++;
				Array.Reverse(a, i, j - i);
				i = Math.Max(j, i + 1);
			}
			return new string(a);
		}

		// Joining of U+0621..U+064A: U none, R joins the letter before only, D both sides, C tatweel, X no forms.
		private const string Joining = "URRRRDRDRDDDDDRRRRDDDDDDDDXXXXXCDDDDDDDRRD";

		private static char Type(string text, int i, int step)
		{
			for (i += step; i >= 0 && i < text.Length; i += step)
				if (text[i] < '\u064B' || text[i] > '\u0652')
					return text[i] >= '\u0621' && text[i] <= '\u064A' ? Joining[text[i] - 0x621] : 'N';
			return 'N';
		}

		// Arabic letters in their isolated, final, initial or medial form (Presentation Forms-B), with lam-alef ligatures.
		private static string Shape(string text)
		{
			var sb = new System.Text.StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				char t = ch >= '\u0621' && ch <= '\u064A' ? Joining[ch - 0x621] : 'N';
				if (t == 'N' || t == 'X' || t == 'C')
				{
					sb.Append(ch);
					continue;
				}
				bool before = "DC".IndexOf(Type(text, i, -1)) >= 0, after = "DRC".IndexOf(Type(text, i, 1)) >= 0;
				int alef = ch == '\u0644' && i + 1 < text.Length ? "\u0622\u0623\u0625\u0627".IndexOf(text[i + 1]) : -1;
				if (alef >= 0)
				{
					sb.Append((char)(0xFEF5 + 2 * alef + (before ? 1 : 0)));
					i++;
					continue;
				}
				int code = 0xFE80;
				for (int k = 0; k < ch - 0x621; k++)
					code += Joining[k] == 'U' ? 1 : Joining[k] == 'R' ? 2 : Joining[k] == 'D' ? 4 : 0;
				sb.Append((char)(code + (t == 'D' ? (before && after ? 3 : before ? 1 : after ? 2 : 0) : t == 'R' && before ? 1 : 0)));
			}
			return sb.ToString();
		}

		private static void Text(Ctx c, string text, XFont xf, XBrush xb, double x, double baseline, float spacing, PdfFont font, float size)
		{
			text = Visual(text);
			if (spacing == 0)
			{
				c.G.DrawString(text, xf, xb, x, baseline, XStringFormats.BaseLineLeft);
				return;
			}
			foreach (char ch in text)
			{
				string s = ch.ToString();
				c.G.DrawString(s, xf, xb, x, baseline, XStringFormats.BaseLineLeft);
				x += font.Width(s, size) + spacing;
			}
		}
	}
}
