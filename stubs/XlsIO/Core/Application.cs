// Stand-in for the spreadsheet model's engine and application objects (Syncfusion.XlsIO, Syncfusion.XlsIO.Implementation, Syncfusion.Office).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SkiaSharp;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.Office
{
	public partial class FallbackFont
	{
		public int StartUnicodeRange { get; set; }
		public int EndUnicodeRange { get; set; }
		public string FontNames { get; set; }
		public FallbackFont(int start, int end, string fontNames)
		{
			StartUnicodeRange = start;
			EndUnicodeRange = end;
			FontNames = fontNames;
		}
		public bool IsWithInRange(string text)
		{
			foreach (char c in text)
				if (c >= StartUnicodeRange && c <= EndUnicodeRange)
					return true;
			return false;
		}
	}
}

namespace Syncfusion.XlsIO
{
	public partial class ExcelEngine : IDisposable
	{
		ApplicationImpl m_app;
		public ExcelEngine()
		{
			m_app = new ApplicationImpl(this);
		}
		public IApplication Excel => m_app;
		public void Dispose()
		{
			if (m_app != null)
				m_app.Workbooks.Close();
			m_app = null;
		}
	}

	public partial interface IParentApplication
	{
		IApplication Application { get; }
		object Parent { get; }
	}

	public partial interface IApplication : IParentApplication
	{
		IWorkbooks Workbooks { get; }
		char ArgumentsSeparator { get; set; }
		List<Syncfusion.Office.FallbackFont> FallbackFonts { get; }
		string StandardFont { get; set; }
		double StandardFontSize { get; set; }
	}

	public partial interface IWorkbooks : IEnumerable<IWorkbook>
	{
		IWorkbook Create(int sheetsCount);
		void Close();
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	public partial class CommonObject : IParentApplication
	{
		protected IApplication m_app;
		protected object m_parent;
		public CommonObject(IApplication application, object parent)
		{
			m_app = application;
			m_parent = parent;
		}
		public IApplication Application => m_app;
		public object Parent => m_parent;
		public object FindParent(Type type)
		{
			object p = m_parent;
			while (p != null && !type.IsInstanceOfType(p))
				p = (p as IParentApplication)?.Parent;
			return p;
		}
	}

	public partial class WorkbooksCollection : List<IWorkbook>, IWorkbooks
	{
		readonly ApplicationImpl m_app;
		public WorkbooksCollection(ApplicationImpl app)
		{
			m_app = app;
		}
		public IWorkbook Create(int sheetsCount)
		{
			string[] names = new string[sheetsCount];
			for (int i = 0; i < sheetsCount; i++)
				names[i] = "Sheet" + (i + 1);
			return Create(names);
		}
		public IWorkbook Create(string[] names)
		{
			WorkbookImpl book = new WorkbookImpl(m_app, this, names);
			Add(book);
			return book;
		}
		public void Close() => Clear();
	}

	public partial class ApplicationImpl : IApplication
	{
		readonly WorkbooksCollection m_books;
		public ApplicationImpl(object parent)
		{
			Parent = parent;
			m_books = new WorkbooksCollection(this);
		}
		public IApplication Application => this;
		public object Parent { get; }
		public IWorkbooks Workbooks => m_books;
		public char ArgumentsSeparator { get; set; } = ',';
		public List<Syncfusion.Office.FallbackFont> FallbackFonts { get; } = new List<Syncfusion.Office.FallbackFont>();
		public string StandardFont { get; set; } = "Calibri";
		public double StandardFontSize { get; set; } = 11;
		public IChartToImageConverter XlsIORenderer { get; set; }
		public object XlsIOHelper { get; set; }
		public static bool EnablePartialTrustCodeStatic { get; set; }
		// Expected line heights (pixels) for font name and size; measured text falls back to font metrics when absent.
		public static Dictionary<string, Dictionary<double, float>> FontsHeight { get; } = new Dictionary<string, Dictionary<double, float>>(StringComparer.OrdinalIgnoreCase);
		// Font files supplied by the user for font names that are not installed.
		public Dictionary<string, Stream> SubstituteFontStreams { get; } = new Dictionary<string, Stream>(StringComparer.OrdinalIgnoreCase);

		public static double ConvertToPixels(double value, MeasureUnits from)
		{
			switch (from)
			{
				case MeasureUnits.Point: return value * 96.0 / 72.0;
				case MeasureUnits.Inch: return value * 96.0;
				case MeasureUnits.MM: return value * 96.0 / 25.4;
				case MeasureUnits.Centimeter: return value * 96.0 / 2.54;
				case MeasureUnits.EMU: return value / 9525.0;
				default: return value;
			}
		}

		public string TryGetFontStream(string fontName, float size, FontStyle style, out Stream stream)
		{
			stream = null;
			if (fontName != null && SubstituteFontStreams.TryGetValue(fontName, out Stream s) && s != null)
			{
				s.Position = 0;
				stream = s;
			}
			return fontName;
		}
	}

	// A font that can hand out the bytes of the font file the system resolves for it.
	public partial class FontExtension : Font
	{
		public FontExtension(string familyName, float size, FontStyle style, GraphicsUnit unit) : base(familyName, size, style, unit)
		{
		}
		static readonly Dictionary<string, byte[]> s_files = new Dictionary<string, byte[]>();
		// A read-only stream over the font file; files are read once per family and style.
		public Stream FontStream
		{
			get
			{
				string key = FontFamilyName + "|" + (int)(Style & (FontStyle.Bold | FontStyle.Italic));
				byte[] data;
				lock (s_files)
				{
					if (!s_files.TryGetValue(key, out data))
						s_files[key] = data = ReadFontFile();
				}
				return data == null ? null : new MemoryStream(data, false);
			}
		}
		byte[] ReadFontFile()
		{
			{
				SKFontStyle st = new SKFontStyle((Style & FontStyle.Bold) != 0 ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, (Style & FontStyle.Italic) != 0 ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
				using SKTypeface face = SKTypeface.FromFamilyName(FontFamilyName, st);
				if (face == null)
					return null;
				using SKStreamAsset asset = face.OpenStream(out int index);
				if (asset == null)
					return null;
				byte[] data = new byte[asset.Length];
				asset.Read(data, data.Length);
				return Syncfusion.Pdf.Graphics.FontResolver.Single(data, index);
			}
		}
	}

	public static partial class UtilityMethods
	{
		// Opens an XML reader over the stream positioned on the first element with the given local name.
		public static XmlReader CreateReader(Stream data, string tagName)
		{
			data.Position = 0;
			XmlReader reader = XmlReader.Create(data, new XmlReaderSettings { IgnoreWhitespace = true });
			while (reader.Read())
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == tagName)
					break;
			return reader;
		}
	}

	public static partial class ColorExtension
	{
		public static readonly Color Empty = Color.Empty;
		public static Color Black => Color.FromArgb(255, 0, 0, 0);
		public static Color White => Color.FromArgb(255, 255, 255, 255);
		public static Color DarkGray => Color.FromArgb(255, 169, 169, 169);
	}

	public enum ColorType { None, Indexed, RGB, Theme }

	// A colour as the model stores it: a palette index, a theme index with tint, or plain RGB.
	public partial class ColorObject
	{
		public ColorType ColorType { get; set; }
		public int Value { get; set; }
		public double Tint { get; set; }
		public ColorObject(Color color)
		{
			SetRGB(color);
		}
		public ColorObject(ExcelKnownColors index)
		{
			SetIndexed(index);
		}
		public void SetRGB(Color color)
		{
			ColorType = color.IsEmpty ? ColorType.None : ColorType.RGB;
			Value = color.ToArgb();
			Tint = 0;
		}
		public void SetIndexed(ExcelKnownColors index)
		{
			ColorType = ColorType.Indexed;
			Value = (int)index;
			Tint = 0;
		}
		public ColorObject Clone() => (ColorObject)MemberwiseClone();
		public Color GetRGB(IWorkbook book)
		{
			WorkbookImpl wb = book as WorkbookImpl;
			switch (ColorType)
			{
				case ColorType.RGB: return Color.FromArgb(Value);
				case ColorType.Indexed: return wb != null ? wb.GetPaletteColor((ExcelKnownColors)Value) : WorkbookImpl.DefaultPalette((ExcelKnownColors)Value);
				case ColorType.Theme:
					Color c = wb != null ? wb.GetThemeColor(Value) : Color.Black;
					return WorkbookImpl.ApplyTint(c, Tint);
				default: return Color.Empty;
			}
		}
		public ExcelKnownColors GetIndexed(IWorkbook book)
		{
			if (ColorType == ColorType.Indexed)
				return (ExcelKnownColors)Value;
			return WorkbookImpl.NearestIndex(GetRGB(book));
		}
	}
}
