using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Lays out rich text (runs of text, each with its own font) into PDF graphics: line breaks and
	/// word wrapping, horizontal and vertical alignment, one baseline per line, sub- and
	/// superscript, underline and strike-through, font colours, the header/footer image
	/// placeholder and the paragraph tag of shape text.
	/// </summary>
	internal class PDFRenderer
	{
		// The header/footer code &G arrives as "HeaderFooterImage:height:width".
		private static readonly Regex s_imageCode = new Regex(@"HeaderFooterImage:(-?\d+):(-?\d+)", RegexOptions.CultureInvariant);

		private readonly PdfGraphics _graphics;
		private readonly ExcelToPdfConverter _converter;
		private readonly PdfStringFormat _format;
		private readonly List<IFont> _fonts;
		private readonly List<string> _texts;
		private readonly WorkbookImpl _workbook;
		private readonly Dictionary<string, PdfStructureElement> _parentElement;
		internal bool _isAutoTagEnabled;
		private bool _isHfRtfProcess;
		// Unwrapped cell text stays on one line, as the converter does for plain cell text.
		private bool _ignoreBreaks;

		internal PDFRenderer(IRange cell, PdfGraphics graphics, ExcelToPdfConverter converter, PdfStringFormat format, List<IFont> fonts, List<string> texts, WorkbookImpl workbook, Dictionary<string, PdfStructureElement> parentElement, PdfPage page)
		{
			_graphics = graphics;
			_converter = converter;
			_format = format ?? new PdfStringFormat();
			_fonts = fonts ?? new List<IFont>();
			_texts = texts ?? new List<string>();
			_workbook = workbook;
			_parentElement = parentElement;
		}

		/// <summary>
		/// True while header/footer text was drawn by the last DrawRTFText call.
		/// </summary>
		internal bool IsHfRtfProcess
		{
			get { return _isHfRtfProcess; }
		}

		#region Layout types
		private class RunStyle
		{
			internal PdfFont Font;
			internal PdfBrush Brush;
			internal PdfStringFormat Format;
		}

		private class Piece
		{
			internal string Text;
			internal RunStyle Style;
			internal float Width;
			internal bool IsSpace;
			internal bool IsImage;
			internal float ImageHeight;
		}

		private class Line
		{
			internal List<Piece> Pieces = new List<Piece>();
			internal bool Wrapped;
			internal float Width;
			internal float Height;
			// The largest font of the line; every run is drawn on its baseline.
			internal PdfFont MaxFont;
		}
		#endregion

		/// <summary>
		/// Draws the runs in cellRect. adjacentRect is the area cell text may spill into (equal to
		/// cellRect for shapes and headers/footers). Cells wrap by the string format's WordWrap,
		/// shapes and headers/footers by isWrapText; overflow flags let shape text leave its box.
		/// </summary>
		internal void DrawRTFText(RectangleF cellRect, RectangleF adjacentRect, bool isShape, bool isWrapText, bool isHorizontalTextOverflow, bool isVerticalTextOverflow, bool isChartShape, bool isHeaderFooter)
		{
			_isHfRtfProcess = isHeaderFooter;
			isShape |= isChartShape;
			bool wrap = (isShape || isHeaderFooter) ? isWrapText : _format.WordWrap == PdfWordWrapType.Word || _format.Alignment == PdfTextAlignment.Justify;
			RectangleF layoutRect = (isShape || isHeaderFooter) ? cellRect : adjacentRect;
			if (wrap && !isShape && !isHeaderFooter)
				layoutRect = new RectangleF(cellRect.X, adjacentRect.Y, cellRect.Width, adjacentRect.Height);
			_ignoreBreaks = !wrap && !isShape && !isHeaderFooter;
			List<Line> lines = LayoutLines(wrap ? Math.Max(layoutRect.Width, 1f) : float.MaxValue);
			if (lines.Count == 0)
				return;
			float total = 0;
			foreach (Line line in lines)
				total += line.Height;
			float y = layoutRect.Y;
			if (_format.LineAlignment == PdfVerticalAlignment.Middle)
				y += (layoutRect.Height - total) / 2f;
			else if (_format.LineAlignment == PdfVerticalAlignment.Bottom)
				y += layoutRect.Height - total;

			bool tagged = false;
			if (_isAutoTagEnabled && isShape && _graphics.Page != null && _parentElement != null)
			{
				PdfStructureElement paragraph = new PdfStructureElement(PdfTagType.Paragraph);
				PdfStructureElement parent;
				if (_parentElement.TryGetValue("Figure", out parent) || _parentElement.TryGetValue("Sec", out parent))
					paragraph.Parent = parent;
				paragraph.ActualText = string.Concat(_texts).Replace("\r", string.Empty);
				_graphics.SetTag(paragraph);
				tagged = true;
			}

			PdfGraphicsState state = null;
			if (!isHeaderFooter)
			{
				RectangleF clip = isShape ? cellRect : adjacentRect;
				if (isShape && isHorizontalTextOverflow)
					clip = new RectangleF(clip.X - 10000, clip.Y, clip.Width + 20000, clip.Height);
				if (isShape && isVerticalTextOverflow)
					clip = new RectangleF(clip.X, clip.Y - 10000, clip.Width, clip.Height + 20000);
				state = _graphics.Save();
				_graphics.SetClip(clip);
			}
			bool rightToLeft = _format.RightToLeft && !isHeaderFooter;
			for (int i = 0; i < lines.Count; i++)
			{
				Line line = lines[i];
				float x = layoutRect.X;
				float extraPerSpace = 0;
				PdfTextAlignment alignment = _format.Alignment;
				if (alignment == PdfTextAlignment.Justify && wrap && i < lines.Count - 1 && !EndsParagraph(lines, i))
				{
					int spaces = 0;
					foreach (Piece piece in line.Pieces)
						if (piece.IsSpace)
							spaces++;
					if (spaces > 0)
						extraPerSpace = (layoutRect.Width - line.Width) / spaces;
				}
				else if (alignment == PdfTextAlignment.Center)
					x += (layoutRect.Width - line.Width) / 2f;
				else if (alignment == PdfTextAlignment.Right)
					x += layoutRect.Width - line.Width;
				DrawLine(line, x, y, extraPerSpace, rightToLeft);
				y += line.Height;
			}
			if (state != null)
				_graphics.Restore(state);
			if (tagged)
				_graphics.ReSetTag();
		}

		private static bool EndsParagraph(List<Line> lines, int index)
		{
			// A line closed by an explicit line break is not stretched.
			return !lines[index + 1].Wrapped;
		}

		/// <summary>
		/// Draws one line from x with its top at y. Each run is bottom-aligned in the line box with
		/// the line's largest font given, which puts all runs on that font's baseline; underline
		/// and strike-through come with the run's font.
		/// </summary>
		private void DrawLine(Line line, float x, float top, float extraPerSpace, bool rightToLeft)
		{
			// A right-to-left line runs from its last piece to its first, each piece on its own.
			List<Piece> pieces = line.Pieces;
			if (rightToLeft)
			{
				pieces = new List<Piece>(pieces);
				pieces.Reverse();
			}
			int start = 0;
			while (start < pieces.Count)
			{
				Piece piece = pieces[start];
				if (piece.IsImage)
				{
					// The space is kept free here; the converter draws the picture at these bounds.
					_converter._hfImageBounds = new RectangleF(x, top + line.Height - piece.ImageHeight, piece.Width, piece.ImageHeight);
					x += piece.Width;
					start++;
					continue;
				}
				// Neighbouring pieces of one style go out as one string.
				int end = start;
				float width = 0;
				System.Text.StringBuilder text = new System.Text.StringBuilder();
				while (end < pieces.Count && !pieces[end].IsImage && pieces[end].Style == piece.Style && ((extraPerSpace == 0 && !rightToLeft) || end == start))
				{
					text.Append(pieces[end].Text);
					width += pieces[end].Width + (pieces[end].IsSpace ? extraPerSpace : 0);
					end++;
				}
				RunStyle style = piece.Style;
				string value = text.ToString();
				if (value.Trim().Length > 0 || style.Font.Underline || style.Font.Strikeout)
					_graphics.DrawString(value, style.Font, style.Brush, new RectangleF(x, top, width + 1, line.Height), style.Format, line.MaxFont.Size, line.MaxFont, style.Format);
				x += width;
				start = end;
			}
		}

		#region Layout
		/// <summary>
		/// Cuts the runs into words, spaces, breaks and images and fills lines no wider than
		/// maxWidth (unbounded when not wrapping).
		/// </summary>
		private List<Line> LayoutLines(float maxWidth)
		{
			List<Line> lines = new List<Line>();
			Line line = new Line();
			RunStyle lastStyle = null;
			for (int i = 0; i < _texts.Count; i++)
			{
				string run = _texts[i];
				if (string.IsNullOrEmpty(run) || _fonts.Count == 0)
					continue;
				IFont font = _fonts[Math.Min(i, _fonts.Count - 1)];
				int position = 0;
				foreach (Match match in s_imageCode.Matches(run))
				{
					if (match.Index > position)
						AddText(run.Substring(position, match.Index - position), font, maxWidth, lines, ref line, ref lastStyle);
					float height = Math.Abs(float.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture));
					float width = Math.Abs(float.Parse(match.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
					Piece image = new Piece { Text = string.Empty, IsImage = true, Width = width, ImageHeight = height };
					if (maxWidth != float.MaxValue && line.Pieces.Count > 0 && line.Width + width > maxWidth)
						line = NewLine(lines, line, lastStyle, true);
					line.Pieces.Add(image);
					line.Width += width;
					line.Height = Math.Max(line.Height, height);
					position = match.Index + match.Length;
				}
				if (position < run.Length)
					AddText(run.Substring(position), font, maxWidth, lines, ref line, ref lastStyle);
			}
			if (line.Pieces.Count > 0 || lines.Count > 0)
				CloseLine(lines, line, lastStyle);
			return lines;
		}

		private void AddText(string text, IFont font, float maxWidth, List<Line> lines, ref Line line, ref RunStyle lastStyle)
		{
			RunStyle style = GetStyle(font, text);
			if (style == null)
				return;
			lastStyle = style;
			int index = 0;
			while (index < text.Length)
			{
				char c = text[index];
				if (c == '\r' || (c == '\n' && _ignoreBreaks))
				{
					index++;
					continue;
				}
				if (c == '\n')
				{
					Grow(line, style);
					line = NewLine(lines, line, style, false);
					index++;
					continue;
				}
				int end = index;
				bool isSpace = c == ' ' || c == '\t';
				while (end < text.Length && text[end] != '\r' && text[end] != '\n' && (text[end] == ' ' || text[end] == '\t') == isSpace)
					end++;
				string token = text.Substring(index, end - index).Replace('\t', ' ');
				index = end;
				if (isSpace)
				{
					// Spaces at the start of a wrapped line are dropped.
					if (line.Wrapped && line.Pieces.Count == 0)
						continue;
					Add(line, token, style, true);
					continue;
				}
				float width = Measure(token, style);
				if (maxWidth != float.MaxValue && line.Width + width > maxWidth && HasText(line))
					line = WrapLine(lines, line, style);
				if (maxWidth != float.MaxValue && width > maxWidth)
				{
					// A word wider than the line is cut between characters.
					int from = 0;
					for (int k = 1; k <= token.Length; k++)
					{
						if (k - from > 1 && Measure(token.Substring(from, k - from), style) + line.Width > maxWidth)
						{
							Add(line, token.Substring(from, k - 1 - from), style, false);
							line = NewLine(lines, line, style, true);
							from = k - 1;
						}
					}
					Add(line, token.Substring(from), style, false);
				}
				else
					Add(line, token, style, false);
			}
		}

		/// <summary>
		/// Starts a new line for a word that does not fit. When the word continues a word of an
		/// earlier run (no space between), that word's pieces move down with it.
		/// </summary>
		private Line WrapLine(List<Line> lines, Line line, RunStyle style)
		{
			int wordStart = line.Pieces.Count;
			while (wordStart > 0 && !line.Pieces[wordStart - 1].IsSpace && !line.Pieces[wordStart - 1].IsImage)
				wordStart--;
			List<Piece> carry = new List<Piece>();
			bool textBefore = false;
			for (int i = 0; i < wordStart; i++)
				textBefore |= !line.Pieces[i].IsSpace;
			if (textBefore && wordStart < line.Pieces.Count)
			{
				carry = line.Pieces.GetRange(wordStart, line.Pieces.Count - wordStart);
				line.Pieces.RemoveRange(wordStart, line.Pieces.Count - wordStart);
				line.Width = 0;
				line.Height = 0;
				line.MaxFont = null;
				foreach (Piece piece in line.Pieces)
				{
					line.Width += piece.Width;
					if (piece.IsImage)
						line.Height = Math.Max(line.Height, piece.ImageHeight);
					else
						Grow(line, piece.Style);
				}
			}
			Line next = NewLine(lines, line, style, true);
			foreach (Piece piece in carry)
			{
				next.Pieces.Add(piece);
				next.Width += piece.Width;
				Grow(next, piece.Style);
			}
			return next;
		}

		private static bool HasText(Line line)
		{
			foreach (Piece piece in line.Pieces)
				if (!piece.IsSpace)
					return true;
			return false;
		}

		private void Add(Line line, string text, RunStyle style, bool isSpace)
		{
			if (text.Length == 0)
				return;
			Piece piece = new Piece { Text = text, Style = style, IsSpace = isSpace, Width = Measure(text, style) };
			line.Pieces.Add(piece);
			line.Width += piece.Width;
			Grow(line, style);
		}

		private static void Grow(Line line, RunStyle style)
		{
			line.Height = Math.Max(line.Height, style.Font.Height);
			if (line.MaxFont == null || style.Font.Size > line.MaxFont.Size)
				line.MaxFont = style.Font;
		}

		private Line NewLine(List<Line> lines, Line line, RunStyle style, bool wrapped)
		{
			CloseLine(lines, line, style);
			return new Line { Wrapped = wrapped };
		}

		private static void CloseLine(List<Line> lines, Line line, RunStyle style)
		{
			// Trailing spaces take no room when the line is aligned.
			while (line.Pieces.Count > 0 && line.Pieces[line.Pieces.Count - 1].IsSpace && line.Pieces.Count > 1)
			{
				line.Width -= line.Pieces[line.Pieces.Count - 1].Width;
				line.Pieces.RemoveAt(line.Pieces.Count - 1);
			}
			// An empty line (two breaks in a row) is as tall as its font.
			if (line.Height <= 0 && style != null)
				Grow(line, style);
			lines.Add(line);
		}

		private float Measure(string text, RunStyle style)
		{
			return style.Font.MeasureString(text, style.Format).Width;
		}
		#endregion

		#region Fonts
		/// <summary>
		/// Resolves a run's PDF font (with its bold, italic, underline and strike-through), colour
		/// and sub/superscript format. Text the font cannot show switches to a font that can;
		/// non-ASCII text and EmbedFonts embed the font.
		/// </summary>
		private RunStyle GetStyle(IFont font, string text)
		{
			string fontName = font.FontName;
			if (_converter.CheckUnicode(text))
			{
				FontImpl fontImpl = font as FontImpl;
				if (fontImpl == null && font is FontWrapper wrapper)
					fontImpl = wrapper.Font;
				fontName = _converter.SwitchFonts(text, fontImpl != null ? fontImpl.CharSet : (byte)1, fontName);
			}
			Font systemFont = _workbook.GetSystemFont(font, fontName);
			FontStyle fontStyle = systemFont.Style;
			if (font.Underline.ToString() != "None")
				fontStyle |= FontStyle.Underline;
			if (font.Strikethrough)
				fontStyle |= FontStyle.Strikeout;
			if (fontStyle != systemFont.Style)
				systemFont = new Font(systemFont.Name, systemFont.Size, fontStyle);
			bool embed = _converter.ExcelToPdfSettings.EmbedFonts || System.Text.Encoding.UTF8.GetByteCount(text) != text.Length;
			PdfFont pdfFont = _converter.GetPdfFont(systemFont, embed, null);
			if (pdfFont == null)
				return null;
			// Text the font still lacks (Hebrew in Arial's stand-in, say) takes a system font that has it, as plain cells do.
			if (pdfFont is PdfTrueTypeFont trueType && !trueType.TtfReader.IsFontContainsString(text))
			{
				System.IO.Stream stream = Syncfusion.Drawing.SkiaSharpHelper.Extension.GetUnicodeFontStream(text, pdfFont.Name);
				if (stream != null)
					pdfFont = new PdfTrueTypeFont(stream, pdfFont.Size, true, string.Empty, pdfFont.Style);
			}
			RunStyle style = new RunStyle();
			style.Font = pdfFont;
			style.Format = new PdfStringFormat();
			style.Format.MeasureTrailingSpaces = true;
			style.Format.WordWrap = PdfWordWrapType.None;
			style.Format.LineAlignment = PdfVerticalAlignment.Bottom;
			style.Format.ComplexScript = _format.ComplexScript;
			style.Format.SubSuperScript = font.Superscript ? PdfSubSuperScript.SuperScript : font.Subscript ? PdfSubSuperScript.SubScript : PdfSubSuperScript.None;
			Color color = font.RGBColor;
			if (color.A == 0)
				color = Color.FromArgb(255, color.R, color.G, color.B);
			style.Brush = new PdfSolidBrush(color);
			return style;
		}
		#endregion
	}
}
