// Stand-in for the spreadsheet model's drawing objects (Syncfusion.XlsIO shapes, Syncfusion.XlsIO.Implementation.Shapes): position, size, line, fill and text frame of a shape.
using System;
using System.Collections;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Shapes;

namespace Syncfusion.XlsIO
{
	public partial interface IShape : IParentApplication
	{
		string Name { get; set; }
		ExcelShapeType ShapeType { get; }
		int Width { get; set; }
		int Height { get; set; }
		double LeftDouble { get; set; }
		double TopDouble { get; set; }
		double WidthDouble { get; set; }
		double HeightDouble { get; set; }
		int TopRow { get; set; }
		int LeftColumn { get; set; }
		int BottomRow { get; set; }
		int RightColumn { get; set; }
		int ShapeRotation { get; set; }
		bool IsShapeVisible { get; set; }
		IShapeLineFormat Line { get; }
		IFill Fill { get; }
		ITextFrame TextFrame { get; }
	}

	public partial interface IShapeLineFormat
	{
		bool Visible { get; set; }
		double Weight { get; set; }
		Color ForeColor { get; set; }
		double Transparency { get; set; }
		ExcelShapeDashLineStyle DashStyle { get; set; }
		ExcelShapeLineStyle Style { get; set; }
	}

	public partial interface IFill
	{
		void TwoColorGradient(ExcelGradientStyle style, ExcelGradientVariants variant);
	}

	public partial interface ITextRange
	{
		string Text { get; set; }
		IRichTextString RichText { get; }
	}

	public partial interface ITextFrame
	{
		ExcelHorizontalAlignment HorizontalAlignment { get; set; }
		ExcelVerticalAlignment VerticalAlignment { get; set; }
		TextDirection TextDirection { get; set; }
		ITextRange TextRange { get; }
	}

	public partial interface IShapes : IEnumerable<IShape>
	{
		int Count { get; }
		IShape this[int index] { get; }
		IShape AddAutoShape(AutoShapeType type, int topRow, int leftColumn, int height, int width);
		IGroupShape Group(IShape[] shapes);
	}
}

namespace Syncfusion.XlsIO.Implementation.Shapes
{
	// The outline of a shape. Weight is in points.
	public partial class ShapeLineFormatImpl : IShapeLineFormat
	{
		public virtual bool Visible { get; set; } = true;
		public double Weight { get; set; } = 0.75;
		public Color ForeColor { get; set; } = Color.FromArgb(255, 47, 82, 143);
		public double Transparency { get; set; }
		public ExcelShapeDashLineStyle DashStyle { get; set; } = ExcelShapeDashLineStyle.Solid;
		public ExcelShapeLineStyle Style { get; set; } = ExcelShapeLineStyle.Line_Single;
	}

	public partial class GradientStopImpl
	{
		public GradientStopImpl(ColorObject color, int position, int transparency)
		{
			ColorObject = color;
			Position = position;
		}
		public ColorObject ColorObject { get; set; }
		// Position along the gradient in thousandths of a percent (0..100000).
		public int Position { get; set; }
	}

	// The stops of a gradient fill with its kind, its angle (60000ths of a degree) and the focus rectangle (thousandths of a percent).
	public partial class GradientStops : List<GradientStopImpl>
	{
		public GradientType GradientType { get; set; }
		public int Angle { get; set; }
		public Rectangle FillToRect { get; set; }
	}

	public partial class ShapeFillImpl : IFill
	{
		GradientStops m_stops;
		public ExcelFillType FillType { get; set; } = ExcelFillType.SolidColor;
		public bool Visible { get; set; } = true;
		public Color ForeColor { get; set; } = Color.FromArgb(255, 68, 114, 196);
		public Color BackColor { get; set; } = Color.FromArgb(255, 255, 255, 255);
		public double Transparency { get; set; }
		public ExcelGradientStyle GradientStyle { get; set; } = ExcelGradientStyle.Horizontal;
		public ExcelGradientVariants GradientVariant { get; set; } = ExcelGradientVariants.ShadingVariants_1;
		public ExcelGradientPattern Pattern { get; set; } = ExcelGradientPattern.Pat_50_Percent;
		public ExcelTexture Texture { get; set; } = ExcelTexture.User_Defined;
		public Image Picture { get; set; }

		// Explicit stops win; a gradient without them runs from ForeColor to BackColor along GradientStyle.
		public GradientStops GradientStops
		{
			get
			{
				if (m_stops == null && FillType == ExcelFillType.Gradient)
				{
					GradientStops stops = new GradientStops();
					bool reverse = GradientVariant == ExcelGradientVariants.ShadingVariants_2 || GradientVariant == ExcelGradientVariants.ShadingVariants_4;
					stops.Add(new GradientStopImpl(new ColorObject(reverse ? BackColor : ForeColor), 0, 0));
					stops.Add(new GradientStopImpl(new ColorObject(reverse ? ForeColor : BackColor), 100000, 0));
					switch (GradientStyle)
					{
						case ExcelGradientStyle.Horizontal: stops.Angle = 90 * 60000; break;
						case ExcelGradientStyle.Vertical: stops.Angle = 0; break;
						case ExcelGradientStyle.Diagonl_Up: stops.Angle = 315 * 60000; break;
						case ExcelGradientStyle.Diagonl_Down: stops.Angle = 45 * 60000; break;
						case ExcelGradientStyle.From_Center:
							stops.GradientType = GradientType.Circle;
							stops.FillToRect = Rectangle.FromLTRB(50000, 50000, 50000, 50000);
							break;
						case ExcelGradientStyle.From_Corner:
							stops.GradientType = GradientType.Circle;
							stops.FillToRect = reverse ? Rectangle.FromLTRB(100000, 100000, 0, 0) : Rectangle.FromLTRB(0, 0, 100000, 100000);
							break;
					}
					return stops;
				}
				return m_stops;
			}
			set => m_stops = value;
		}

		public void TwoColorGradient(ExcelGradientStyle style, ExcelGradientVariants variant)
		{
			FillType = ExcelFillType.Gradient;
			GradientStyle = style;
			GradientVariant = variant;
		}
	}

	// Insets (points), wrapping and overflow of the text inside a shape.
	public partial class TextBodyPropertiesHolder
	{
		public double LeftMarginPt { get; set; } = 7.2;
		public double RightMarginPt { get; set; } = 7.2;
		public double TopMarginPt { get; set; } = 3.6;
		public double BottomMarginPt { get; set; } = 3.6;
		public TextDirection TextDirection { get; set; }
		public bool WrapTextInShape { get; set; } = true;
		public TextVertOverflowType TextVertOverflowType { get; set; } = TextVertOverflowType.Clip;
		public TextHorzOverflowType TextHorzOverflowType { get; set; } = TextHorzOverflowType.Clip;
		public ExcelVerticalAlignment VerticalAlignment { get; set; } = ExcelVerticalAlignment.Top;
		public ExcelHorizontalAlignment HorizontalAlignment { get; set; } = ExcelHorizontalAlignment.Left;
	}

	public partial class TextRange : ITextRange
	{
		readonly ShapeImpl m_shape;
		IRichTextString m_rich;
		public TextRange(ShapeImpl shape)
		{
			m_shape = shape;
		}
		public IRichTextString RichText => m_rich ??= m_shape.CreateRichText();
		public string Text
		{
			get => RichText.Text;
			set => RichText.Text = value;
		}
	}

	public partial class TextFrame : ITextFrame
	{
		readonly ShapeImpl m_shape;
		TextRange m_range;
		public TextFrame(ShapeImpl shape)
		{
			m_shape = shape;
		}
		public TextBodyPropertiesHolder TextBodyProperties { get; } = new TextBodyPropertiesHolder();
		public ExcelHorizontalAlignment HorizontalAlignment
		{
			get => TextBodyProperties.HorizontalAlignment;
			set => TextBodyProperties.HorizontalAlignment = value;
		}
		public ExcelVerticalAlignment VerticalAlignment
		{
			get => TextBodyProperties.VerticalAlignment;
			set => TextBodyProperties.VerticalAlignment = value;
		}
		public TextDirection TextDirection
		{
			get => TextBodyProperties.TextDirection;
			set => TextBodyProperties.TextDirection = value;
		}
		public ITextRange TextRange => m_range ??= new TextRange(m_shape);
	}

	// Position and size (EMU) of a shape inside its group.
	public partial class GroupFrame
	{
		public long OffsetX { get; set; }
		public long OffsetY { get; set; }
		public long OffsetCX { get; set; }
		public long OffsetCY { get; set; }
	}

	// Base of every drawing object. The shape is anchored at a cell (TopRow, LeftColumn, one-based) plus an offset in pixels;
	// its size is kept in pixels, so LeftDouble/TopDouble follow the sheet's row heights and column widths.
	public partial class ShapeImpl : CommonObject, IShape
	{
		protected readonly WorksheetBaseImpl m_sheet;
		int m_topRow = 1, m_leftColumn = 1;
		double m_topOffset, m_leftOffset, m_width, m_height;
		ShapeFillImpl m_fill;
		ShapeLineFormatImpl m_line;
		TextFrame m_textFrame;
		IHyperLink m_link;

		public ShapeImpl(IApplication application, object parent) : base(application, parent)
		{
			m_sheet = FindParent(typeof(WorksheetBaseImpl)) as WorksheetBaseImpl;
		}

		public string Name { get; set; }
		public virtual ExcelShapeType ShapeType => ExcelShapeType.Unknown;
		public int ShapeRotation { get; set; }
		public bool IsShapeVisible { get; set; } = true;
		public bool PrintWithSheet { get; set; } = true;
		public string PreserveStyleString { get; set; }
		public GroupFrame GroupFrame { get; set; }
		public GroupShapeImpl Group { get; set; }
		public virtual IShapeLineFormat Line => m_line ??= CreateLine();
		public virtual IFill Fill => m_fill ??= new ShapeFillImpl();
		public virtual ITextFrame TextFrame => TextFrameInternal;
		public TextFrame TextFrameInternal => m_textFrame ??= new TextFrame(this);
		protected virtual ShapeLineFormatImpl CreateLine() => new ShapeLineFormatImpl();

		public IHyperLink Hyperlink
		{
			get => m_link;
			set => m_link = value;
		}
		public bool IsHyperlink => m_link != null && !string.IsNullOrEmpty(m_link.Address);

		internal virtual IRichTextString CreateRichText()
		{
			return new RichTextString(Application, this, false, true);
		}

		#region Position
		double ColumnWidth(int column) => m_sheet != null ? m_sheet.GetColumnWidthInPixelsWithDoubleValue(column) : 64;
		double RowHeight(int row) => m_sheet != null ? m_sheet.GetRowHeightInPixelsWithDoubleValue(row) : 20;

		double ColumnStart(int column)
		{
			double x = 0;
			for (int i = 1; i < column; i++)
				x += ColumnWidth(i);
			return x;
		}
		double RowStart(int row)
		{
			double y = 0;
			for (int i = 1; i < row; i++)
				y += RowHeight(i);
			return y;
		}
		// The one-based index whose span holds the pixel position, and the offset inside it.
		int Locate(double pos, bool rows, out double offset)
		{
			int index = 1;
			double start = 0;
			int max = rows ? 1048576 : 16384;
			while (index < max)
			{
				double size = rows ? RowHeight(index) : ColumnWidth(index);
				if (pos < start + size)
					break;
				start += size;
				index++;
			}
			offset = pos - start;
			return index;
		}

		public double LeftDouble
		{
			get => ColumnStart(m_leftColumn) + m_leftOffset;
			set => m_leftColumn = Locate(Math.Max(0, value), false, out m_leftOffset);
		}
		public double TopDouble
		{
			get => RowStart(m_topRow) + m_topOffset;
			set => m_topRow = Locate(Math.Max(0, value), true, out m_topOffset);
		}
		public double WidthDouble
		{
			get => m_width;
			set => m_width = Math.Max(0, value);
		}
		public double HeightDouble
		{
			get => m_height;
			set => m_height = Math.Max(0, value);
		}
		public int Width
		{
			get => (int)Math.Round(m_width);
			set => WidthDouble = value;
		}
		public int Height
		{
			get => (int)Math.Round(m_height);
			set => HeightDouble = value;
		}
		public int TopRow
		{
			get => m_topRow;
			set
			{
				m_topRow = Math.Max(1, value);
				m_topOffset = 0;
			}
		}
		public int LeftColumn
		{
			get => m_leftColumn;
			set
			{
				m_leftColumn = Math.Max(1, value);
				m_leftOffset = 0;
			}
		}
		// Offsets from the anchor cells, in pixels.
		public double TopRowOffset
		{
			get => m_topOffset;
			set => m_topOffset = value;
		}
		public double LeftColumnOffset
		{
			get => m_leftOffset;
			set => m_leftOffset = value;
		}
		// The cell row at the bottom edge; setting it stretches the shape to the top of that row.
		public int BottomRow
		{
			get
			{
				double offset;
				return Locate(TopDouble + m_height, true, out offset);
			}
			set => HeightDouble = RowStart(Math.Max(value, 1)) - TopDouble;
		}
		// The cell column at the right edge; setting it stretches the shape to the left of that column.
		public int RightColumn
		{
			get
			{
				double offset;
				return Locate(LeftDouble + m_width, false, out offset);
			}
			set => WidthDouble = ColumnStart(Math.Max(value, 1)) - LeftDouble;
		}
		// Places the shape at the top-left corner of a cell with a size in pixels.
		public void PlaceAt(int topRow, int leftColumn, double height, double width)
		{
			TopRow = topRow;
			LeftColumn = leftColumn;
			HeightDouble = height;
			WidthDouble = width;
		}
		// Stretches the shape over whole cells: from the top-left of (topRow, leftColumn) to the top-left of (bottomRow, rightColumn).
		public void SpanCells(int topRow, int leftColumn, int bottomRow, int rightColumn)
		{
			TopRow = topRow;
			LeftColumn = leftColumn;
			HeightDouble = RowStart(Math.Max(bottomRow, topRow)) - RowStart(topRow);
			WidthDouble = ColumnStart(Math.Max(rightColumn, leftColumn)) - ColumnStart(leftColumn);
		}
		#endregion

		// Rotation including the rotations of the groups that hold the shape, 0..359.
		public int GetShapeRotation()
		{
			int angle = ShapeRotation;
			for (GroupShapeImpl g = Group; g != null; g = g.Group)
				angle += g.ShapeRotation;
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}

		// The anchor of a shape turned by 45..135 or 225..315 degrees holds its turned box: swap width and height about the centre.
		public RectangleF UpdateShapeBounds(RectangleF rect, int rotation)
		{
			rotation %= 360;
			if (rotation < 0)
				rotation += 360;
			if ((rotation >= 45 && rotation < 135) || (rotation >= 225 && rotation < 315))
			{
				float cx = rect.X + rect.Width / 2, cy = rect.Y + rect.Height / 2;
				return new RectangleF(cx - rect.Height / 2, cy - rect.Width / 2, rect.Height, rect.Width);
			}
			return rect;
		}

		public Color GetBorderColor()
		{
			IShapeLineFormat line = Line;
			Color c = line.ForeColor;
			return line.Visible ? c : Color.FromArgb(0, c.R, c.G, c.B);
		}
		public double GetBorderThickness() => Line.Visible ? Line.Weight : 0;
		public Color GetFillColor()
		{
			IFill fill = Fill;
			return fill.FillType == ExcelFillType.Gradient && fill is ShapeFillImpl f && f.GradientStops != null && f.GradientStops.Count > 0
				? f.GradientStops[0].ColorObject.GetRGB(m_sheet?.Workbook) : fill.ForeColor;
		}
		// Colour a shape takes from its style when nothing is set: text on a filled preset shape is light, elsewhere dark.
		public virtual Color GetDefaultColor(PreservedFlag flag, string element)
		{
			switch (flag)
			{
				case PreservedFlag.Fill: return Color.FromArgb(255, 68, 114, 196);
				case PreservedFlag.Line: return Color.FromArgb(255, 47, 82, 143);
				default: return this is AutoShapeImpl ? Color.FromArgb(255, 255, 255, 255) : Color.FromArgb(255, 0, 0, 0);
			}
		}
	}

	// Every drawing object of one worksheet in drawing order. Pictures, charts, text boxes, comments and form controls are views over it.
	public partial class ShapesCollection : IShapes, IParentApplication
	{
		protected readonly List<IShape> m_list = new List<IShape>();
		public ShapesCollection(IApplication application, WorksheetBaseImpl sheet)
		{
			Application = application;
			Worksheet = sheet;
		}
		public IApplication Application { get; }
		public WorksheetBaseImpl Worksheet { get; }
		public object Parent => Worksheet;
		public int Count => m_list.Count;
		public IShape this[int index] => m_list[index];
		public IEnumerator<IShape> GetEnumerator() => m_list.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => m_list.GetEnumerator();

		public T Add<T>(T shape, string prefix) where T : ShapeImpl
		{
			m_list.Add(shape);
			if (string.IsNullOrEmpty(shape.Name))
				shape.Name = prefix + " " + m_list.Count;
			return shape;
		}
		public IEnumerable<T> OfType<T>()
		{
			foreach (IShape s in m_list)
				if (s is T t)
					yield return t;
		}

		public IShape AddAutoShape(AutoShapeType type, int topRow, int leftColumn, int height, int width)
		{
			AutoShapeImpl shape = new AutoShapeImpl(Application, this, type);
			shape.PlaceAt(topRow, leftColumn, height, width);
			return Add(shape, "AutoShape");
		}
		// Moves the shapes into a new group that spans them; each keeps its place through its group frame.
		public IGroupShape Group(IShape[] shapes)
		{
			GroupShapeImpl group = new GroupShapeImpl(Application, this);
			double left = double.MaxValue, top = double.MaxValue, right = 0, bottom = 0;
			foreach (ShapeImpl s in shapes)
			{
				left = Math.Min(left, s.LeftDouble);
				top = Math.Min(top, s.TopDouble);
				right = Math.Max(right, s.LeftDouble + s.WidthDouble);
				bottom = Math.Max(bottom, s.TopDouble + s.HeightDouble);
			}
			int index = m_list.IndexOf(shapes[0]);
			group.LeftDouble = left;
			group.TopDouble = top;
			group.WidthDouble = right - left;
			group.HeightDouble = bottom - top;
			group.ChildLeft = left;
			group.ChildTop = top;
			group.ChildWidth = right - left;
			group.ChildHeight = bottom - top;
			foreach (ShapeImpl s in shapes)
			{
				m_list.Remove(s);
				group.AddItem(s);
			}
			m_list.Insert(Math.Max(0, Math.Min(index, m_list.Count)), group);
			group.Name = "Group " + m_list.Count;
			return group;
		}
	}
}
