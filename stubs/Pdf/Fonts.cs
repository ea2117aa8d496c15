// Stand-in for the PDF library's fonts, string formats and text layout (Syncfusion.Pdf.Graphics), measured and drawn through PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using SkiaSharp;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
	[Flags]
	public enum PdfFontStyle
	{
		Regular = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Strikeout = 8
	}

	public enum PdfTextAlignment
	{
		Left,
		Center,
		Right,
		Justify
	}

	public enum PdfVerticalAlignment
	{
		Top,
		Middle,
		Bottom
	}

	public enum PdfHorizontalAlignment
	{
		Left,
		Center,
		Right
	}

	public enum PdfWordWrapType
	{
		None,
		Word,
		WordOnly,
		Character
	}

	public enum PdfTextDirection
	{
		None,
		LeftToRight,
		RightToLeft
	}

	public class PdfStringFormat
	{
		public PdfStringFormat()
		{
		}

		public PdfTextAlignment Alignment { get; set; }
		public PdfVerticalAlignment LineAlignment { get; set; }
		public PdfWordWrapType WordWrap { get; set; } = PdfWordWrapType.Word;
		public bool ComplexScript { get; set; }
		public float LineSpacing { get; set; }
		public float CharacterSpacing { get; set; }
		public bool RightToLeft { get; set; }
		public PdfTextDirection TextDirection { get; set; }
		public bool MeasureTrailingSpaces { get; set; }
		public PdfSubSuperScript SubSuperScript { get; set; }
		public float FirstLineIndent { get; set; }
		public float ParagraphIndent { get; set; }
		public bool LineLimit { get; set; } = true;
		public bool ClipPath { get; set; }
	}

	public class LineInfo
	{
		public string Text { get; internal set; }
		public float Width { get; internal set; }
	}

	public class PdfStringLayoutResult
	{
		public LineInfo[] Lines { get; internal set; }
		public SizeF ActualSize { get; internal set; }
		public float LineHeight { get; internal set; }
		public int LineCount => Lines == null ? 0 : Lines.Length;
	}

	public abstract class PdfFont
	{
		internal XFont xFont;
		internal string family;

		public float Size { get; protected set; }
		public PdfFontStyle Style { get; protected set; }
		internal string displayName;
		public string Name => displayName ?? family;
		public bool Bold => (Style & PdfFontStyle.Bold) != 0;
		public bool Italic => (Style & PdfFontStyle.Italic) != 0;
		public bool Underline => (Style & PdfFontStyle.Underline) != 0;
		public bool Strikeout => (Style & PdfFontStyle.Strikeout) != 0;
		// Line height: ascent + descent + line gap, in points.
		public float Height => (float)XFontOf(Size).GetHeight();

		internal XFont XFontOf(float size)
		{
			if (size == Size && xFont != null)
				return xFont;
			var s = XFontStyleEx.Regular;
			if (Bold)
				s |= XFontStyleEx.Bold;
			if (Italic)
				s |= XFontStyleEx.Italic;
			if (Underline)
				s |= XFontStyleEx.Underline;
			if (Strikeout)
				s |= XFontStyleEx.Strikeout;
			var f = new XFont(family, Math.Max(size, 0.5f), s, new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode));
			if (size == Size)
				xFont = f;
			return f;
		}

		internal float Ascent(float size)
		{
			var f = XFontOf(size);
			return (float)(f.Size * f.Metrics.Ascent / f.Metrics.UnitsPerEm);
		}

		// Measured as it is drawn: right-to-left lines in visual order, Arabic letters joined.
		internal float Width(string text, float size)
		{
			return string.IsNullOrEmpty(text) ? 0 : (float)FontResolver.Measure(PdfGraphics.Visual(text), XFontOf(size));
		}

		public SizeF MeasureString(string text)
		{
			return MeasureString(text, (PdfStringFormat)null);
		}

		public SizeF MeasureString(string text, PdfStringFormat format)
		{
			return MeasureString(text, SizeF.Empty, format, out _);
		}

		public SizeF MeasureString(string text, float width)
		{
			return MeasureString(text, new SizeF(width, 0), null, out _);
		}

		public SizeF MeasureString(string text, float width, PdfStringFormat format)
		{
			return MeasureString(text, new SizeF(width, 0), format, out _);
		}

		public SizeF MeasureString(string text, SizeF layoutArea, PdfStringFormat format, out PdfStringLayoutResult result)
		{
			result = TextLayout.Layout(text ?? string.Empty, this, format, layoutArea);
			OnMeasured(text);
			return result.ActualSize;
		}

		internal virtual void OnMeasured(string text)
		{
		}
	}

	public class PdfTrueTypeFont : PdfFont, IDisposable
	{
		private readonly SKTypeface typeface;

		public PdfTrueTypeFont(Stream fontStream, float size, bool isEmbed, string metricsName, PdfFontStyle style)
		{
			byte[] data = ReadAll(fontStream);
			typeface = SKTypeface.FromData(SKData.CreateCopy(data));
			string key = FontResolver.Register(data, typeface);
			Init(key, typeface?.FamilyName, size, style, typeface);
		}

		public PdfTrueTypeFont(Font font, bool isEmbed) : this(font, font.SizeInPoints, isEmbed)
		{
		}

		public PdfTrueTypeFont(Font font, float size, bool isEmbed = true)
		{
			var style = (PdfFontStyle)(int)font.Style;
			typeface = FontResolver.Match(font.Name, (style & PdfFontStyle.Bold) != 0, (style & PdfFontStyle.Italic) != 0);
			Init(font.Name, font.Name, size, style, typeface);
		}

		private void Init(string key, string name, float size, PdfFontStyle style, SKTypeface face)
		{
			family = key;
			displayName = string.IsNullOrEmpty(name) ? key : name;
			Size = size;
			Style = style;
			TtfReader = new TtfReader(face);
		}

		public TtfReader TtfReader { get; private set; }
		// Whether the text last measured has a glyph for every character.
		public bool IsContainsFont { get; private set; } = true;

		internal override void OnMeasured(string text)
		{
			IsContainsFont = TtfReader.IsFontContainsString(text);
		}

		/// <summary>
		/// The body is empty in this stub, so the typeface and the font data registered with the
		/// resolver stay alive, unlike Syncfusion, whose Dispose releases the font's resources.
		/// </summary>
		public void Dispose()
		{
		}

		internal static byte[] ReadAll(Stream s)
		{
			if (s.CanSeek)
				s.Position = 0;
			var ms = new MemoryStream();
			s.CopyTo(ms);
			return ms.ToArray();
		}
	}

	public class TtfReader
	{
		private readonly SKTypeface face;

		internal TtfReader(SKTypeface face)
		{
			this.face = face;
		}

		public bool IsFontContainsString(string text)
		{
			if (string.IsNullOrEmpty(text) || face == null)
				return face != null;
			foreach (char c in text)
				if (!char.IsWhiteSpace(c) && !char.IsControl(c) && !char.IsSurrogate(c) && !face.ContainsGlyphs(c.ToString()))
					return false;
			return true;
		}
	}

	// PDFsharp font resolver: families found through SkiaSharp's font manager (fontconfig picks metric twins), plus fonts handed in as streams.
	internal class FontResolver : IFontResolver
	{
		private static readonly Dictionary<string, byte[]> faces = new Dictionary<string, byte[]>();
		private static readonly object gate = new object();
		private static XGraphics measure;

		internal static void Ensure()
		{
			lock (gate)
			{
				if (GlobalFontSettings.FontResolver is not FontResolver)
					GlobalFontSettings.FontResolver = new FontResolver();
			}
		}

		internal static double Measure(string text, XFont font)
		{
			lock (gate)
			{
				measure ??= XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
				return measure.MeasureString(text, font).Width;
			}
		}

		// A font file handed in as a stream; its own weight and slant decide whether bold or italic must be simulated.
		internal static string Register(byte[] data, SKTypeface face)
		{
			Ensure();
			string key = "stream-" + Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(data)).Substring(0, 16);
			lock (gate)
			{
				faces[key] = Single(data, 0);
				faces[key + "#face"] = new[] { (byte)(face != null && face.IsBold ? 1 : 0), (byte)(face != null && face.IsItalic ? 1 : 0) };
			}
			return key;
		}

		internal static SKTypeface Match(string name, bool bold, bool italic)
		{
			Ensure();
			var style = new SKFontStyle(bold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, italic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
			return SKFontManager.Default.MatchFamily(name, style) ?? SKFontManager.Default.MatchFamily(null, style) ?? SKTypeface.Default;
		}

		// PDFsharp reads single font files only: a face of a collection (.ttc) is copied out into a file of its own.
		internal static byte[] Single(byte[] d, int index)
		{
			if (d.Length < 16 || Encoding.ASCII.GetString(d, 0, 4) != "ttcf")
				return d;
			int U32(byte[] b, int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
			int start = U32(d, 12 + 4 * index), n = d[start + 4] << 8 | d[start + 5], head = 12 + 16 * n;
			var ms = new MemoryStream();
			ms.Write(d, start, head);
			for (int i = 0; i < n; i++)
			{
				int rec = start + 12 + 16 * i, off = U32(d, rec + 8), len = U32(d, rec + 12);
				long at = ms.Position;
				ms.Write(d, off, len);
				ms.Write(new byte[(4 - len % 4) % 4]);
				var pos = ms.Position;
				ms.Position = 12 + 16 * i + 8;
				ms.Write(new[] { (byte)(at >> 24), (byte)(at >> 16), (byte)(at >> 8), (byte)at });
				ms.Position = pos;
			}
			return ms.ToArray();
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
		{
			lock (gate)
			{
				if (faces.TryGetValue(familyName + "#face", out var own))
					return new FontResolverInfo(familyName, bold && own[0] == 0, italic && own[1] == 0);
				string key = familyName + (bold ? "|b" : "|") + (italic ? "i" : "");
				if (!faces.ContainsKey(key))
				{
					var tf = Match(familyName, bold, italic);
					using var stream = tf.OpenStream(out int index);
					byte[] data = new byte[stream.Length];
					stream.Read(data, data.Length);
					faces[key] = Single(data, index);
					faces[key + "#sim"] = new[] { (byte)(bold && !tf.IsBold ? 1 : 0), (byte)(italic && !tf.IsItalic ? 1 : 0) };
				}
				byte[] sim = faces[key + "#sim"];
				return new FontResolverInfo(key, sim[0] == 1, sim[1] == 1);
			}
		}

		public byte[] GetFont(string faceName)
		{
			lock (gate)
				return faces.TryGetValue(faceName, out var d) ? d : null;
		}
	}

	// Line breaking shared by measuring and drawing, so both agree.
	internal static class TextLayout
	{
		internal static float FontSize(PdfFont font, PdfStringFormat format)
		{
			return format != null && format.SubSuperScript != PdfSubSuperScript.None ? font.Size / 1.5f : font.Size;
		}

		internal static PdfStringLayoutResult Layout(string text, PdfFont font, PdfStringFormat format, SizeF area)
		{
			float size = FontSize(font, format);
			float lineHeight = font.Height + (format?.LineSpacing ?? 0);
			var wrap = format?.WordWrap ?? PdfWordWrapType.Word;
			float maxWidth = area.Width > 0 && wrap != PdfWordWrapType.None ? area.Width : float.MaxValue;
			float spacing = format?.CharacterSpacing ?? 0;
			var lines = new List<LineInfo>();
			string[] paragraphs = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			// A line break at the very end opens no line of its own.
			if (paragraphs.Length > 1 && paragraphs[^1].Length == 0)
				Array.Resize(ref paragraphs, paragraphs.Length - 1);
			foreach (string para in paragraphs)
			{
				string rest = para;
				bool first = true;
				do
				{
					float indent = format == null ? 0 : first ? format.FirstLineIndent : format.ParagraphIndent;
					int fit = Fit(rest, font, size, spacing, maxWidth - indent, wrap);
					string line = rest.Substring(0, fit);
					rest = rest.Substring(fit);
					if (wrap != PdfWordWrapType.None && rest.Length > 0)
					{
						line = line.TrimEnd(' ');
						rest = rest.TrimStart(' ');
					}
					string shown = format != null && format.MeasureTrailingSpaces ? line : line.TrimEnd(' ');
					lines.Add(new LineInfo { Text = line, Width = Measure(shown, font, size, spacing) + indent });
					first = false;
				}
				while (rest.Length > 0);
			}
			int count = lines.Count;
			if (area.Height > 0 && (format == null || format.LineLimit))
			{
				int allowed = Math.Max(1, (int)Math.Floor((area.Height + 0.01f) / lineHeight));
				count = Math.Min(count, allowed);
			}
			var kept = lines.GetRange(0, count).ToArray();
			float w = 0;
			foreach (var l in kept)
				w = Math.Max(w, l.Width);
			return new PdfStringLayoutResult { Lines = kept, LineHeight = lineHeight, ActualSize = new SizeF(w, kept.Length * lineHeight - (format?.LineSpacing ?? 0) * (kept.Length > 0 ? 1 : 0)) };
		}

		internal static float Measure(string s, PdfFont font, float size, float spacing)
		{
			return font.Width(s, size) + spacing * s.Length;
		}

		// Number of characters of s that fit in width: whole words when possible, else characters.
		private static int Fit(string s, PdfFont font, float size, float spacing, float width, PdfWordWrapType wrap)
		{
			if (width == float.MaxValue || Measure(s.TrimEnd(' '), font, size, spacing) <= width)
				return s.Length;
			int lo = 1, hi = s.Length;
			while (lo < hi)
			{
				int mid = (lo + hi + 1) / 2;
				if (Measure(s.Substring(0, mid).TrimEnd(' '), font, size, spacing) <= width)
					lo = mid;
				else
					hi = mid - 1;
			}
			if (wrap == PdfWordWrapType.Character)
				return lo;
			if (lo < s.Length && s[lo] == ' ')
				return lo;
			int space = s.LastIndexOf(' ', lo - 1);
			if (space > 0)
				return space + 1;
			return lo;
		}
	}
}
