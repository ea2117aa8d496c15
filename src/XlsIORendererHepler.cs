using System;
using System.Collections.Generic;
using SkiaSharp;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// Set on the application while a conversion runs (with the converter when a whole workbook
	/// is converted). Typefaces looked up during the conversion are cached and released at its
	/// end.
	/// </summary>
	internal class XlsIORendererHepler
	{
		private static readonly Dictionary<string, SKTypeface> s_typefaces = new Dictionary<string, SKTypeface>(StringComparer.OrdinalIgnoreCase);
		private static readonly object s_lock = new object();

		internal XlsIORendererHepler()
		{
		}

		internal XlsIORendererHepler(ExcelToPdfConverter converter)
		{
		}

		/// <summary>
		/// Typeface of a font family and style, shared by all measuring and drawing of one
		/// conversion.
		/// </summary>
		internal static SKTypeface GetTypeface(string fontName, bool bold, bool italic)
		{
			string key = (fontName ?? string.Empty) + (bold ? "|b" : "|") + (italic ? "i" : string.Empty);
			lock (s_lock)
			{
				SKTypeface typeface;
				if (!s_typefaces.TryGetValue(key, out typeface))
				{
					SKFontStyle style = new SKFontStyle(bold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, italic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
					typeface = SKTypeface.FromFamilyName(fontName, style) ?? SKTypeface.Default;
					s_typefaces[key] = typeface;
				}
				return typeface;
			}
		}

		/// <summary>
		/// Releases the cached typefaces; called when a conversion ends.
		/// </summary>
		internal static void ClearTypeFaceCache()
		{
			lock (s_lock)
			{
				foreach (SKTypeface typeface in s_typefaces.Values)
				{
					if (typeface != SKTypeface.Default)
						typeface.Dispose();
				}
				s_typefaces.Clear();
			}
		}
	}
}
