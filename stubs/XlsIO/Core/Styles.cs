// Stand-in for the spreadsheet model's cell formats (Syncfusion.XlsIO IStyle/IFont/IBorders, Syncfusion.XlsIO.Implementation ExtendedFormatImpl, CellStyle, FontImpl).
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIO
{
	public partial interface IFont : IParentApplication
	{
		string FontName { get; set; }
		double Size { get; set; }
		bool Bold { get; set; }
		bool Italic { get; set; }
		ExcelUnderline Underline { get; set; }
		bool Strikethrough { get; set; }
		bool Superscript { get; set; }
		bool Subscript { get; set; }
		ExcelKnownColors Color { get; set; }
		Color RGBColor { get; set; }
	}

	public partial interface IBorder : IParentApplication
	{
		ExcelLineStyle LineStyle { get; set; }
		ExcelKnownColors Color { get; set; }
		Color ColorRGB { get; set; }
		bool ShowDiagonalLine { get; set; }
	}

	public partial interface IBorders : IEnumerable<IBorder>, IParentApplication
	{
		IBorder this[ExcelBordersIndex index] { get; }
		ExcelLineStyle LineStyle { get; set; }
		ExcelKnownColors Color { get; set; }
		Color ColorRGB { get; set; }
	}

	public partial interface IGradient
	{
		ExcelGradientStyle GradientStyle { get; set; }
		ExcelGradientVariants GradientVariant { get; set; }
		Color ForeColor { get; set; }
		Color BackColor { get; set; }
	}

	// Fill of a drawing object (the shape part of the model implements it and adds the fill-kind methods).
	public partial interface IFill
	{
		ExcelFillType FillType { get; set; }
		bool Visible { get; set; }
		Color ForeColor { get; set; }
		Color BackColor { get; set; }
		double Transparency { get; set; }
		ExcelGradientStyle GradientStyle { get; set; }
		ExcelGradientPattern Pattern { get; set; }
		ExcelTexture Texture { get; set; }
		Image Picture { get; }
	}

	public partial interface IExtendedFormat : IParentApplication
	{
		IBorders Borders { get; }
		IFont Font { get; }
		string NumberFormat { get; set; }
		ExcelHAlign HorizontalAlignment { get; set; }
		ExcelVAlign VerticalAlignment { get; set; }
		bool WrapText { get; set; }
		bool ShrinkToFit { get; set; }
		int Rotation { get; set; }
		int IndentLevel { get; set; }
		ExcelPattern FillPattern { get; set; }
		Color Color { get; set; }
		Color PatternColor { get; set; }
		IGradient Gradient { get; }
	}

	public partial interface IStyle : IExtendedFormat
	{
	}

	// Cell shading in the usual object-model shape: background colour, pattern and pattern colour.
	public partial interface IInterior
	{
	}

	public partial interface IInternalExtendedFormat : IExtendedFormat
	{
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	// Every format part forwards edits through Edit: directly to its own format, or (when handed out by a
	// range's CellStyle) to a copy of the format of every cell of the range.
	public abstract partial class FormatPart : CommonObject
	{
		internal Action<Action<ExtendedFormatImpl>> m_editor;
		protected FormatPart(IApplication app, object parent) : base(app, parent) { }
		protected WorkbookImpl Book => FindParent(typeof(WorkbookImpl)) as WorkbookImpl;
		protected void Edit(Action<ExtendedFormatImpl> act)
		{
			m_editor?.Invoke(act);
		}
	}

	public partial class FontImpl : FormatPart, IFont
	{
		internal string m_name;
		internal double m_size;
		internal bool m_bold, m_italic, m_strike, m_super, m_sub;
		internal ExcelUnderline m_underline;
		internal ColorObject m_color = new ColorObject(ExcelKnownColors.Black);
		public byte CharSet { get; set; } = 1;

		public FontImpl(IApplication app, object parent) : base(app, parent)
		{
			WorkbookImpl book = Book;
			m_name = book != null ? book.StandardFont : app.StandardFont;
			m_size = book != null ? book.StandardFontSize : app.StandardFontSize;
			IsAutoColor = true;
		}
		public FontImpl(IApplication app, object parent, Font font) : this(app, parent)
		{
			m_name = font.Name;
			m_size = font.Unit == GraphicsUnit.Pixel ? font.Size * 72.0 / 96.0 : font.Size;
			m_bold = font.Bold;
			m_italic = font.Italic;
			m_underline = font.Underline ? ExcelUnderline.Single : ExcelUnderline.None;
			m_strike = font.Strikeout;
		}

		public bool IsAutoColor { get; set; }
		public ColorObject ColorObject => m_color;
		public string FontName { get => m_name; set { m_name = value; Edit(x => x.Font.m_name = value); } }
		public double Size { get => m_size; set { m_size = value; Edit(x => x.Font.m_size = value); } }
		public bool Bold { get => m_bold; set { m_bold = value; Edit(x => x.Font.m_bold = value); } }
		public bool Italic { get => m_italic; set { m_italic = value; Edit(x => x.Font.m_italic = value); } }
		public ExcelUnderline Underline { get => m_underline; set { m_underline = value; Edit(x => x.Font.m_underline = value); } }
		public bool Strikethrough { get => m_strike; set { m_strike = value; Edit(x => x.Font.m_strike = value); } }
		public bool Superscript
		{
			get => m_super;
			set
			{
				m_super = value;
				if (value) m_sub = false;
				Edit(x => { x.Font.m_super = value; if (value) x.Font.m_sub = false; });
			}
		}
		public bool Subscript
		{
			get => m_sub;
			set
			{
				m_sub = value;
				if (value) m_super = false;
				Edit(x => { x.Font.m_sub = value; if (value) x.Font.m_super = false; });
			}
		}
		public ExcelKnownColors Color
		{
			get => m_color.GetIndexed(Book);
			set
			{
				m_color.SetIndexed(value);
				IsAutoColor = false;
				Edit(x => { x.Font.m_color.SetIndexed(value); x.Font.IsAutoColor = false; });
			}
		}
		public Color RGBColor
		{
			get => m_color.GetRGB(Book);
			set
			{
				m_color.SetRGB(value);
				IsAutoColor = false;
				Edit(x => { x.Font.m_color.SetRGB(value); x.Font.IsAutoColor = false; });
			}
		}
		static readonly Dictionary<(string, float, FontStyle), Font> s_native = new Dictionary<(string, float, FontStyle), Font>();
		// Equal fonts give the same (immutable) native font object, so caches keyed by it hit.
		public Font GenerateNativeFont()
		{
			FontStyle style = FontStyle.Regular;
			if (m_bold) style |= FontStyle.Bold;
			if (m_italic) style |= FontStyle.Italic;
			if (m_underline != ExcelUnderline.None) style |= FontStyle.Underline;
			if (m_strike) style |= FontStyle.Strikeout;
			(string, float, FontStyle) key = (m_name, (float)m_size, style);
			lock (s_native)
			{
				if (!s_native.TryGetValue(key, out Font font))
					s_native[key] = font = new Font(m_name, (float)m_size, style);
				return font;
			}
		}
		public object Clone() => Clone(Parent);
		public FontImpl Clone(object parent)
		{
			FontImpl f = (FontImpl)MemberwiseClone();
			f.m_parent = parent;
			f.m_color = m_color.Clone();
			f.m_editor = null;
			return f;
		}
	}

	// A font seen through a text run of a drawing object.
	public partial class FontWrapper : IFont
	{
		public FontWrapper(FontImpl font, bool isReadOnly, bool raiseEvents)
		{
			Font = font;
		}
		public FontImpl Font { get; }
		public IApplication Application => Font.Application;
		public object Parent => Font.Parent;
		public string FontName { get => Font.FontName; set => Font.FontName = value; }
		public double Size { get => Font.Size; set => Font.Size = value; }
		public bool Bold { get => Font.Bold; set => Font.Bold = value; }
		public bool Italic { get => Font.Italic; set => Font.Italic = value; }
		public ExcelUnderline Underline { get => Font.Underline; set => Font.Underline = value; }
		public bool Strikethrough { get => Font.Strikethrough; set => Font.Strikethrough = value; }
		public bool Superscript { get => Font.Superscript; set => Font.Superscript = value; }
		public bool Subscript { get => Font.Subscript; set => Font.Subscript = value; }
		public ExcelKnownColors Color { get => Font.Color; set => Font.Color = value; }
		public Color RGBColor { get => Font.RGBColor; set => Font.RGBColor = value; }
	}

	public partial class BorderImpl : FormatPart, IBorder
	{
		internal ExcelLineStyle m_style;
		internal ColorObject m_color = new ColorObject(ExcelKnownColors.Black);
		internal bool m_showDiagonal;
		public BorderImpl(IApplication app, object parent, ExcelBordersIndex index) : base(app, parent)
		{
			BorderIndex = index;
		}
		public ExcelBordersIndex BorderIndex { get; }
		BorderImpl Mine(ExtendedFormatImpl x) => (BorderImpl)x.Borders[BorderIndex];
		public ExcelLineStyle LineStyle
		{
			get => m_style;
			set
			{
				m_style = value;
				bool diag = BorderIndex == ExcelBordersIndex.DiagonalDown || BorderIndex == ExcelBordersIndex.DiagonalUp;
				if (diag) m_showDiagonal = value != ExcelLineStyle.None;
				Edit(x => { Mine(x).m_style = value; if (diag) Mine(x).m_showDiagonal = value != ExcelLineStyle.None; });
			}
		}
		public ExcelKnownColors Color { get => m_color.GetIndexed(Book); set { m_color.SetIndexed(value); Edit(x => Mine(x).m_color.SetIndexed(value)); } }
		public Color ColorRGB { get => m_color.GetRGB(Book); set { m_color.SetRGB(value); Edit(x => Mine(x).m_color.SetRGB(value)); } }
		public bool ShowDiagonalLine { get => m_showDiagonal; set { m_showDiagonal = value; Edit(x => Mine(x).m_showDiagonal = value); } }
		internal BorderImpl CloneBorder(object parent)
		{
			BorderImpl b = (BorderImpl)MemberwiseClone();
			b.m_parent = parent;
			b.m_color = m_color.Clone();
			b.m_editor = null;
			return b;
		}
	}

	public partial class BordersCollection : FormatPart, IBorders
	{
		internal Dictionary<ExcelBordersIndex, BorderImpl> m_borders = new Dictionary<ExcelBordersIndex, BorderImpl>();
		static readonly ExcelBordersIndex[] s_all = { ExcelBordersIndex.EdgeLeft, ExcelBordersIndex.EdgeTop, ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeRight, ExcelBordersIndex.DiagonalDown, ExcelBordersIndex.DiagonalUp };
		static readonly ExcelBordersIndex[] s_edges = { ExcelBordersIndex.EdgeLeft, ExcelBordersIndex.EdgeTop, ExcelBordersIndex.EdgeBottom, ExcelBordersIndex.EdgeRight };
		public BordersCollection(IApplication app, object parent) : base(app, parent)
		{
			foreach (ExcelBordersIndex i in s_all)
				m_borders[i] = new BorderImpl(app, this, i);
		}
		internal void SetEditor(Action<Action<ExtendedFormatImpl>> editor)
		{
			m_editor = editor;
			foreach (BorderImpl b in m_borders.Values)
				b.m_editor = editor;
		}
		// Inside borders of a multi-cell range are applied to the cell edges they touch.
		public IBorder this[ExcelBordersIndex index]
		{
			get
			{
				// Because the index is mapped before the edit runs, every cell of the range gets
				// the line on its bottom or right edge, including the cells in the range's last
				// row and last column. In the library, a range's inside borders draw only the
				// lines between cells and leave the range's outer edges alone.
				if (index == ExcelBordersIndex.InsideHorizontal) index = ExcelBordersIndex.EdgeBottom;
				else if (index == ExcelBordersIndex.InsideVertical) index = ExcelBordersIndex.EdgeRight;
				return m_borders[index];
			}
		}
		public ExcelLineStyle LineStyle
		{
			get => m_borders[ExcelBordersIndex.EdgeLeft].LineStyle;
			set { foreach (ExcelBordersIndex i in s_edges) m_borders[i].LineStyle = value; }
		}
		public ExcelKnownColors Color
		{
			get => m_borders[ExcelBordersIndex.EdgeLeft].Color;
			set { foreach (BorderImpl b in m_borders.Values) b.Color = value; }
		}
		public Color ColorRGB
		{
			get => m_borders[ExcelBordersIndex.EdgeLeft].ColorRGB;
			set { foreach (BorderImpl b in m_borders.Values) b.ColorRGB = value; }
		}
		internal bool HasAny()
		{
			foreach (BorderImpl b in m_borders.Values)
				if (b.m_style != ExcelLineStyle.None)
					return true;
			return false;
		}
		internal BordersCollection CloneBorders(object parent)
		{
			BordersCollection c = (BordersCollection)MemberwiseClone();
			c.m_borders = new Dictionary<ExcelBordersIndex, BorderImpl>();
			c.m_parent = parent;
			c.m_editor = null;
			foreach (KeyValuePair<ExcelBordersIndex, BorderImpl> kv in m_borders)
				c.m_borders[kv.Key] = kv.Value.CloneBorder(c);
			return c;
		}
		public IEnumerator<IBorder> GetEnumerator()
		{
			foreach (BorderImpl b in m_borders.Values)
				yield return b;
		}
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class ShadeImpl : FormatPart, IGradient
	{
		internal ExcelGradientStyle m_style;
		internal ExcelGradientVariants m_variant = ExcelGradientVariants.ShadingVariants_1;
		internal ColorObject m_fore = new ColorObject(ExcelKnownColors.White);
		internal ColorObject m_back = new ColorObject(ExcelKnownColors.Blue);
		public ShadeImpl(IApplication app, object parent) : base(app, parent) { }
		public ExcelGradientStyle GradientStyle { get => m_style; set { m_style = value; Edit(x => x.m_gradient.m_style = value); } }
		public ExcelGradientVariants GradientVariant { get => m_variant; set { m_variant = value; Edit(x => x.m_gradient.m_variant = value); } }
		public Color ForeColor { get => m_fore.GetRGB(Book); set { m_fore.SetRGB(value); Edit(x => x.m_gradient.m_fore.SetRGB(value)); } }
		public Color BackColor { get => m_back.GetRGB(Book); set { m_back.SetRGB(value); Edit(x => x.m_gradient.m_back.SetRGB(value)); } }
		public ExcelKnownColors ForeColorIndex { get => m_fore.GetIndexed(Book); set { m_fore.SetIndexed(value); Edit(x => x.m_gradient.m_fore.SetIndexed(value)); } }
		internal ShadeImpl CloneShade(object parent)
		{
			ShadeImpl s = (ShadeImpl)MemberwiseClone();
			s.m_parent = parent;
			s.m_fore = m_fore.Clone();
			s.m_back = m_back.Clone();
			s.m_editor = null;
			return s;
		}
	}

	public partial class ExtendedFormatImpl : FormatPart, IInternalExtendedFormat, IInterior
	{
		internal FontImpl m_font;
		internal BordersCollection m_borders;
		internal ShadeImpl m_gradient;
		internal string m_numberFormat = "General";
		internal ExcelHAlign m_hAlign;
		internal ExcelVAlign m_vAlign = ExcelVAlign.VAlignBottom;
		internal bool m_wrap, m_shrink, m_locked = true, m_hidden, m_includeBorder = true;
		internal int m_rotation, m_indent;
		internal ExcelReadingOrderType m_readingOrder;
		internal ExcelPattern m_pattern;
		internal ColorObject m_color = new ColorObject(ExcelKnownColors.None);
		internal ColorObject m_patternColor = new ColorObject(ExcelKnownColors.Black);

		public ExtendedFormatImpl(WorkbookImpl book) : base(book.Application, book)
		{
			m_font = new FontImpl(book.Application, this);
			m_borders = new BordersCollection(book.Application, this);
			m_gradient = new ShadeImpl(book.Application, this);
		}
		public WorkbookImpl Workbook => (WorkbookImpl)m_parent;
		public int Index { get; internal set; }
		public bool IsPivotFormat { get; set; }

		public FontImpl Font => m_font;
		IFont IExtendedFormat.Font => m_font;
		public IBorders Borders => m_borders;
		public IGradient Gradient => m_gradient;
		public bool HasBorder => m_borders.HasAny();
		public string NumberFormat { get => m_numberFormat; set { string v = string.IsNullOrEmpty(value) ? "General" : value; m_numberFormat = v; Edit(x => x.m_numberFormat = v); } }
		public ExcelHAlign HorizontalAlignment { get => m_hAlign; set { m_hAlign = value; Edit(x => x.m_hAlign = value); } }
		public ExcelVAlign VerticalAlignment { get => m_vAlign; set { m_vAlign = value; Edit(x => x.m_vAlign = value); } }
		public bool WrapText { get => m_wrap; set { m_wrap = value; Edit(x => x.m_wrap = value); } }
		public bool ShrinkToFit { get => m_shrink; set { m_shrink = value; Edit(x => x.m_shrink = value); } }
		public int Rotation { get => m_rotation; set { m_rotation = value; Edit(x => x.m_rotation = value); } }
		public int IndentLevel { get => m_indent; set { m_indent = value; Edit(x => x.m_indent = value); } }
		public ExcelPattern FillPattern { get => m_pattern; set { m_pattern = value; Edit(x => x.m_pattern = value); } }
		// Setting a colour on an unfilled format makes it a solid fill, as spreadsheet programs do.
		public Color Color
		{
			get => m_pattern == ExcelPattern.Gradient ? m_gradient.ForeColor
				: m_color.ColorType == ColorType.Indexed && m_color.Value == (int)ExcelKnownColors.None ? Syncfusion.Drawing.Color.FromArgb(255, 255, 255, 255) : m_color.GetRGB(Workbook);
			set { SetFill(this, c => c.SetRGB(value)); Edit(x => SetFill(x, c => c.SetRGB(value))); }
		}
		public ExcelKnownColors ColorIndex
		{
			get => m_pattern == ExcelPattern.Gradient ? m_gradient.ForeColorIndex : m_color.GetIndexed(Workbook);
			set { SetFill(this, c => c.SetIndexed(value)); Edit(x => SetFill(x, c => c.SetIndexed(value))); }
		}
		static void SetFill(ExtendedFormatImpl x, Action<ColorObject> set)
		{
			set(x.m_color);
			if (x.m_pattern == ExcelPattern.None)
				x.m_pattern = ExcelPattern.Solid;
		}
		public Color PatternColor { get => m_patternColor.GetRGB(Workbook); set { m_patternColor.SetRGB(value); Edit(x => x.m_patternColor.SetRGB(value)); } }

		public ExtendedFormatImpl CloneFormat()
		{
			ExtendedFormatImpl x = (ExtendedFormatImpl)MemberwiseClone();
			x.m_editor = null;
			x.m_font = m_font.Clone(x);
			x.m_borders = m_borders.CloneBorders(x);
			x.m_gradient = m_gradient.CloneShade(x);
			x.m_color = m_color.Clone();
			x.m_patternColor = m_patternColor.Clone();
			x.IsPivotFormat = false;
			return x;
		}
	}

	// A range's view of its cells' formats: reads come from the first cell, writes go to every cell.
	public partial class CellStyle : IStyle
	{
		readonly RangeImpl m_range;
		readonly ExtendedFormatImpl m_named;
		public CellStyle(RangeImpl range)
		{
			m_range = range;
		}
		public CellStyle(ExtendedFormatImpl format, string name)
		{
			m_named = format;
			m_name = name;
		}
		readonly string m_name;
		public string Name => m_name ?? m_range.CellStyleName;
		public bool AskAdjacent { get; set; } = true;
		public ExtendedFormatImpl Wrapped => m_named ?? m_range.FirstFormat;
		public IApplication Application => Wrapped.Application;
		public object Parent => (object)m_range ?? Wrapped.Workbook;

		void Edit(Action<ExtendedFormatImpl> act)
		{
			if (m_named != null)
				act(m_named);
			else
				m_range.EditFormats(act);
		}
		T Bind<T>(T part, Action<T, Action<Action<ExtendedFormatImpl>>> bind) where T : FormatPart
		{
			if (m_named == null)
				bind(part, Edit);
			return part;
		}
		// Parts handed out for a range are copies of the first cell's parts whose edits reach every cell.
		public IFont Font => m_named != null ? m_named.Font : Bind(Wrapped.Font.Clone(Wrapped), (p, e) => p.m_editor = e);
		public IBorders Borders
		{
			get
			{
				if (m_named != null)
					return m_named.Borders;
				BordersCollection b = ((BordersCollection)Wrapped.Borders).CloneBorders(Wrapped);
				b.SetEditor(Edit);
				return b;
			}
		}
		public IGradient Gradient => m_named != null ? m_named.Gradient : Bind(((ShadeImpl)Wrapped.Gradient).CloneShade(Wrapped), (p, e) => p.m_editor = e);
		public string NumberFormat { get => Wrapped.NumberFormat; set => Edit(x => x.NumberFormat = value); }
		public ExcelHAlign HorizontalAlignment { get => Wrapped.HorizontalAlignment; set => Edit(x => x.HorizontalAlignment = value); }
		public ExcelVAlign VerticalAlignment { get => Wrapped.VerticalAlignment; set => Edit(x => x.VerticalAlignment = value); }
		public bool WrapText { get => Wrapped.WrapText; set => Edit(x => x.WrapText = value); }
		public bool ShrinkToFit { get => Wrapped.ShrinkToFit; set => Edit(x => x.ShrinkToFit = value); }
		public int Rotation { get => Wrapped.Rotation; set => Edit(x => x.Rotation = value); }
		public int IndentLevel { get => Wrapped.IndentLevel; set => Edit(x => x.IndentLevel = value); }
		public ExcelPattern FillPattern { get => Wrapped.FillPattern; set => Edit(x => x.FillPattern = value); }
		public Color Color { get => Wrapped.Color; set => Edit(x => x.Color = value); }
		public Color PatternColor { get => Wrapped.PatternColor; set => Edit(x => x.PatternColor = value); }
	}

	public partial class CellStyle : IInterior
	{
	}
}

namespace Syncfusion.XlsIO.Implementation.Collections
{
	public partial class ExtendedFormatsCollection : IEnumerable<ExtendedFormatImpl>
	{
		readonly List<ExtendedFormatImpl> m_list = new List<ExtendedFormatImpl>();
		public int Count => m_list.Count;
		public ExtendedFormatImpl this[int index] => m_list[index];
		public int Add(ExtendedFormatImpl format)
		{
			format.Index = m_list.Count;
			m_list.Add(format);
			return format.Index;
		}
		public IEnumerator<ExtendedFormatImpl> GetEnumerator() => m_list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => m_list.GetEnumerator();
	}
}
