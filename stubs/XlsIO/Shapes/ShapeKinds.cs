// Stand-in for the spreadsheet model's kinds of drawing objects (Syncfusion.XlsIO.Implementation.Shapes): preset shapes with their geometry, text boxes, comments, groups, pictures and form controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Shapes;

namespace Syncfusion.XlsIO
{
	public partial interface IAutoShape : IShape
	{
	}

	public partial interface ITextBox
	{
		string Text { get; set; }
		IRichTextString RichText { get; }
		ExcelCommentHAlign HAlignment { get; set; }
	}

	public partial interface ITextBoxShape : ITextBox, IShape
	{
		string TextLink { get; set; }
	}

	public partial interface IComment : ITextBox, IShape
	{
		int Row { get; }
		int Column { get; }
		bool IsVisible { get; set; }
	}

	public partial interface ICommentShape : IComment
	{
	}

	public partial interface IGroupShape : IShape
	{
		IShape[] Items { get; }
	}

	public partial interface IPictureShape : IShape
	{
		Image Picture { get; set; }
	}

	public partial interface ICheckBoxShape : IShape
	{
		ExcelCheckState CheckState { get; set; }
		string Text { get; set; }
	}

	public partial interface IOptionButtonShape : IShape
	{
		string Text { get; set; }
	}

	public partial interface IComboBoxShape : IShape
	{
		IRange ListFillRange { get; set; }
		int SelectedIndex { get; set; }
	}
}

namespace Syncfusion.XlsIO.Implementation.Shapes
{
	// Records which formatting a created shape was given explicitly.
	public partial class PreservationLogger
	{
		readonly HashSet<PreservedFlag> m_set = new HashSet<PreservedFlag>();
		public void SetPreservedItem(PreservedFlag flag) => m_set.Add(flag);
		public bool GetPreservedItem(PreservedFlag flag) => m_set.Contains(flag);
	}

	// One sub-path of a custom geometry. PathElements holds, per segment, the Path2DElements code, the point count and two values per point
	// (ArcTo: width radius, height radius, start angle, sweep angle).
	public partial class Path2D
	{
		public enum Path2DElements : ushort { Close = 1, MoveTo, LineTo, ArcTo, QuadBezTo, CubicBezTo }
		public Path2D(double width, double height)
		{
			Width = width;
			Height = height;
		}
		public double Width { get; set; }
		public double Height { get; set; }
		public List<double> PathElements { get; } = new List<double>();
	}

	// Geometry and drawing properties of a preset shape: kind, adjust values (avLst name -> formula such as "val 50000"), flips,
	// custom paths and preserved XML fragments (e.g. "Scene3d").
	public partial class AutoShapeExt
	{
		readonly AutoShapeImpl m_shape;
		public AutoShapeExt(AutoShapeImpl shape, AutoShapeType type)
		{
			m_shape = shape;
			AutoShapeType = type;
		}
		public AutoShapeType AutoShapeType { get; set; }
		public Dictionary<string, string> ShapeGuide { get; } = new Dictionary<string, string>();
		public bool FlipHorizontal { get; set; }
		public bool FlipVertical { get; set; }
		public bool IsCreated { get; set; } = true;
		public PreservationLogger Logger { get; } = new PreservationLogger();
		public Dictionary<string, Stream> PreservedElements { get; } = new Dictionary<string, Stream>();
		public List<Path2D> Path2DList { get; set; } = new List<Path2D>();
		public bool IsCustomGeometry { get; set; }
		public IShapeLineFormat Line => m_shape.Line;
	}

	// The line format of a preset shape notes when its visibility is set, so a created shape draws the outline as the user set it.
	public partial class AutoShapeLineFormat : ShapeLineFormatImpl
	{
		readonly AutoShapeImpl m_shape;
		public AutoShapeLineFormat(AutoShapeImpl shape)
		{
			m_shape = shape;
		}
		public override bool Visible
		{
			get => base.Visible;
			set
			{
				base.Visible = value;
				m_shape.ShapeExt.Logger.SetPreservedItem(PreservedFlag.Line);
			}
		}
	}

	public partial class AutoShapeImpl : ShapeImpl, IAutoShape
	{
		public AutoShapeImpl(IApplication application, object parent, AutoShapeType type) : base(application, parent)
		{
			ShapeExt = new AutoShapeExt(this, type);
			TextFrameInternal.HorizontalAlignment = ExcelHorizontalAlignment.Center;
			TextFrameInternal.VerticalAlignment = ExcelVerticalAlignment.Middle;
		}
		public AutoShapeExt ShapeExt { get; }
		public override ExcelShapeType ShapeType => ExcelShapeType.AutoShape;
		protected override ShapeLineFormatImpl CreateLine() => new AutoShapeLineFormat(this);
	}

	// Common part of shapes that hold text directly: text boxes and comments.
	public partial class TextBoxShapeBase : ShapeImpl, ITextBox
	{
		IRichTextString m_rich;
		public TextBoxShapeBase(IApplication application, object parent) : base(application, parent)
		{
		}
		public IRichTextString RichText => m_rich ??= CreateRichText();
		public string Text
		{
			get => RichText.Text;
			set => RichText.Text = value;
		}
		public ExcelCommentHAlign HAlignment { get; set; } = ExcelCommentHAlign.Left;
		public ExcelCommentVAlign VAlignment { get; set; } = ExcelCommentVAlign.Top;
		public TextBodyPropertiesHolder TextBodyPropertiesHolder { get; } = new TextBodyPropertiesHolder();
		// Body properties read from the file that have no own member, e.g. "wrap" = "none", "vertOverflow" = "overflow".
		public Dictionary<string, string> UnknownBodyProperties { get; set; } = new Dictionary<string, string>();
		public bool FlipHorizontal { get; set; }
		public bool FlipVertical { get; set; }
	}

	public partial class TextBoxShapeImpl : TextBoxShapeBase, ITextBoxShape
	{
		public TextBoxShapeImpl(IApplication application, object parent) : base(application, parent)
		{
			Fill.ForeColor = Color.FromArgb(255, 255, 255, 255);
			Line.ForeColor = Color.FromArgb(255, 0, 0, 0);
		}
		public override ExcelShapeType ShapeType => ExcelShapeType.TextBox;
		// A cell or name the text shows, as a formula such as "=Sheet1!A1" or "=Total".
		public string TextLink { get; set; }
		public bool IsCreated { get; set; } = true;
		// Text rotation in degrees: 0, 90 or 270 (also -90), or 255 for stacked text.
		public int TextRotation { get; set; }
	}

	public partial class CommentShapeImpl : TextBoxShapeBase, ICommentShape
	{
		public CommentShapeImpl(IApplication application, object parent, int row, int column) : base(application, parent)
		{
			Row = row;
			Column = column;
			Fill.ForeColor = Color.FromArgb(255, 255, 255, 225);
			Line.ForeColor = Color.FromArgb(255, 0, 0, 0);
			Line.Weight = 0.75;
			IsShapeVisible = false;
			// A note box sits one column to the right of its cell, slightly higher.
			TopRow = Math.Max(1, row - 1);
			LeftColumn = column + 1;
			LeftColumnOffset = 15;
			TopRowOffset = 10;
			WidthDouble = 144;
			HeightDouble = 79;
		}
		public override ExcelShapeType ShapeType => ExcelShapeType.Comment;
		public int Row { get; }
		public int Column { get; }
		public bool IsThreadedComment { get; set; }
		public bool IsVisible
		{
			get => IsShapeVisible;
			set => IsShapeVisible = value;
		}
		internal override IRichTextString CreateRichText() => new CommentRichTextString(Application, this);
	}

	// Note text is set in 9 pt Tahoma unless a run says otherwise.
	public partial class CommentRichTextString : RichTextString
	{
		public CommentRichTextString(IApplication application, object parent) : base(application, parent, false, true)
		{
		}
		protected override IFont DefaultFont => new FontImpl(Application, Parent) { FontName = "Tahoma", Size = 9 };
	}

	public partial class GroupShapeImpl : ShapeImpl, IGroupShape
	{
		readonly List<IShape> m_items = new List<IShape>();
		public GroupShapeImpl(IApplication application, object parent) : base(application, parent)
		{
		}
		public override ExcelShapeType ShapeType => ExcelShapeType.Group;
		public IShape[] Items => m_items.ToArray();
		public bool FlipHorizontal { get; set; }
		public bool FlipVertical { get; set; }
		// Bounds (pixels) the items were placed in when grouped; moving or resizing the group maps this box onto the group.
		public double ChildLeft { get; set; }
		public double ChildTop { get; set; }
		public double ChildWidth { get; set; }
		public double ChildHeight { get; set; }
		public void AddItem(ShapeImpl shape)
		{
			shape.Group = this;
			m_items.Add(shape);
		}

		// Works out the frame (EMU, sheet coordinates) of every item from its place in the child box, the group's own place and its flips.
		public void LayoutGroupShape(bool isAll)
		{
			const double emu = 9525;
			double gx = LeftDouble, gy = TopDouble, gw = WidthDouble, gh = HeightDouble;
			if (GroupFrame != null)
			{
				gx = GroupFrame.OffsetX / emu;
				gy = GroupFrame.OffsetY / emu;
				gw = GroupFrame.OffsetCX / emu;
				gh = GroupFrame.OffsetCY / emu;
			}
			double sx = ChildWidth > 0 ? gw / ChildWidth : 1, sy = ChildHeight > 0 ? gh / ChildHeight : 1;
			foreach (ShapeImpl item in m_items)
			{
				double x = (item.LeftDouble - ChildLeft) * sx, y = (item.TopDouble - ChildTop) * sy;
				double w = item.WidthDouble * sx, h = item.HeightDouble * sy;
				if (FlipHorizontal)
					x = gw - x - w;
				if (FlipVertical)
					y = gh - y - h;
				item.GroupFrame = new GroupFrame { OffsetX = (long)Math.Round((gx + x) * emu), OffsetY = (long)Math.Round((gy + y) * emu), OffsetCX = (long)Math.Round(w * emu), OffsetCY = (long)Math.Round(h * emu) };
				if (isAll && item is GroupShapeImpl inner)
					inner.LayoutGroupShape(true);
			}
		}
	}

	// A picture: the encoded image plus crop, recolouring (grey scale, black-and-white threshold, colour change, duotone) and transparency.
	public partial class BitmapShapeImpl : ShapeImpl, IPictureShape
	{
		public BitmapShapeImpl(IApplication application, object parent) : base(application, parent)
		{
			Line.Visible = false;
		}
		public override ExcelShapeType ShapeType => ExcelShapeType.Picture;
		public Image Picture { get; set; }
		public bool FlipHorizontal { get; set; }
		public bool FlipVertical { get; set; }
		// Crop per edge: on a sheet picture in thousandths of a percent of the picture side (25000 = 25%),
		// on a header/footer picture in 1/65536 of the side (32768 = half).
		public int CropLeftOffset { get; set; }
		public int CropTopOffset { get; set; }
		public int CropRightOffset { get; set; }
		public int CropBottomOffset { get; set; }
		public bool GrayScale { get; set; }
		// Black-and-white threshold in thousandths of a percent (50000 = 50%); 0 is off.
		public int Threshold { get; set; }
		// Two colours: the picture colour [0] shown as [1].
		public List<ColorObject> ColorChange { get; set; } = new List<ColorObject>();
		public bool IsUseAlpha { get; set; }
		// Two colours for a duotone effect: dark [0] and light [1].
		public List<ColorObject> DuoTone { get; set; } = new List<ColorObject>();
		// Opacity of the picture in thousandths of a percent (100000 = opaque).
		public int Amount { get; set; } = 100000;
		public bool HasTransparency { get; set; }
		// Position and size of the picture on the sheet in EMU when it carries its own transform; 0 when placed by its anchor.
		public long OffsetX { get; set; }
		public long OffsetY { get; set; }
		public long ExtentsX { get; set; }
		public long ExtentsY { get; set; }

		// Changes pixels of colour 'from' into 'to' (use a colour with alpha 0 to make a background transparent).
		public void SetColorChange(Color from, Color to)
		{
			ColorChange = new List<ColorObject> { new ColorObject(from), new ColorObject(to) };
			IsUseAlpha = to.A != 255;
			HasTransparency |= to.A == 0;
		}
	}

	// Form controls. They draw like a rectangle with a glyph; their text is plain.
	public partial class FormControlShapeImpl : ShapeImpl
	{
		public FormControlShapeImpl(IApplication application, object parent) : base(application, parent)
		{
			Line.Visible = false;
			Fill.Visible = false;
			Line.ForeColor = Color.FromArgb(255, 0, 0, 0);
			Fill.ForeColor = Color.FromArgb(255, 255, 255, 255);
		}
		public string Text { get; set; } = string.Empty;
	}

	public partial class CheckBoxShapeImpl : FormControlShapeImpl, ICheckBoxShape
	{
		public CheckBoxShapeImpl(IApplication application, object parent) : base(application, parent)
		{
		}
		public ExcelCheckState CheckState { get; set; }
	}

	public partial class OptionButtonShapeImpl : FormControlShapeImpl, IOptionButtonShape
	{
		public OptionButtonShapeImpl(IApplication application, object parent) : base(application, parent)
		{
		}
		public ExcelCheckState CheckState { get; set; }
	}

	public partial class ComboBoxShapeImpl : FormControlShapeImpl, IComboBoxShape
	{
		public ComboBoxShapeImpl(IApplication application, object parent) : base(application, parent)
		{
		}
		public override ExcelShapeType ShapeType => ExcelShapeType.FormControlComboBox;
		public IRange ListFillRange { get; set; }
		// One-based index of the chosen item of ListFillRange; 0 when nothing is chosen.
		public int SelectedIndex { get; set; }
		public string SelectedValue => ListFillRange != null && SelectedIndex > 0 && SelectedIndex <= ListFillRange.Count ? ListFillRange.Cells[SelectedIndex - 1].Text : string.Empty;
	}
}

namespace Syncfusion.XlsIO.Implementation.XmlReaders.Shapes
{
	public static partial class ShapeParser
	{
		// Reads DrawingML <a:path> elements (w, h; moveTo, lnTo, arcTo, quadBezTo, cubicBezTo, close) into Path2D objects.
		// Coordinates stay in the path's own units; paths without w/h give 0 and so are read as EMU by the converter.
		public static void ParsePath2D(XmlReader reader, List<Path2D> paths)
		{
			Path2D path = null;
			List<double> points = null;
			Path2D.Path2DElements code = 0;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.LocalName)
					{
						case "path":
							path = new Path2D(Number(reader.GetAttribute("w")), Number(reader.GetAttribute("h")));
							paths.Add(path);
							break;
						case "moveTo":
						case "lnTo":
						case "quadBezTo":
						case "cubicBezTo":
							code = reader.LocalName == "moveTo" ? Path2D.Path2DElements.MoveTo : reader.LocalName == "lnTo" ? Path2D.Path2DElements.LineTo : reader.LocalName == "quadBezTo" ? Path2D.Path2DElements.QuadBezTo : Path2D.Path2DElements.CubicBezTo;
							points = new List<double>();
							if (reader.IsEmptyElement)
								Flush(path, code, ref points);
							break;
						case "pt":
							points?.Add(Number(reader.GetAttribute("x")));
							points?.Add(Number(reader.GetAttribute("y")));
							break;
						case "arcTo":
							path?.PathElements.AddRange(new double[] { (double)Path2D.Path2DElements.ArcTo, 2, Number(reader.GetAttribute("wR")), Number(reader.GetAttribute("hR")), Number(reader.GetAttribute("stAng")), Number(reader.GetAttribute("swAng")) });
							break;
						case "close":
							path?.PathElements.AddRange(new double[] { (double)Path2D.Path2DElements.Close, 0 });
							break;
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					if (points != null && (reader.LocalName == "moveTo" || reader.LocalName == "lnTo" || reader.LocalName == "quadBezTo" || reader.LocalName == "cubicBezTo"))
						Flush(path, code, ref points);
					else if (reader.LocalName == "pathLst")
						break;
				}
			}
		}

		static void Flush(Path2D path, Path2D.Path2DElements code, ref List<double> points)
		{
			if (path != null)
			{
				path.PathElements.Add((double)code);
				path.PathElements.Add(points.Count / 2);
				path.PathElements.AddRange(points);
			}
			points = null;
		}

		static double Number(string value)
		{
			double d;
			return value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		}
	}
}

namespace Syncfusion.XlsIO.Implementation.XmlSerialization.Charts
{
	public static partial class ChartSerializatorCommon
	{
		// Base colours of the built-in textures, in ExcelTexture order.
		static readonly int[] s_textureColors =
		{
			0xD9D9D9, 0xC8BFA6, 0xF2E5C0, 0xF7F2D8, 0xB4CFEA, 0xF2C6D6, 0x8064A2, 0xE4D7E8, 0xC49A6C, 0x6E4B2E, 0xA0764A, 0x8C5A33,
			0x3F5F8F, 0xC8B48C, 0xD8C89C, 0xD6CCB0, 0xB8AE98, 0xD9C7A0, 0x4E7F5E, 0xEDEDED, 0x8C6A4F, 0x8E8E8E, 0xB8976A, 0x7FA7C9
		};

		// A 64 x 64 PNG tile for a built-in texture: its base colour with a fixed grain.
		public static Image GetTexturePicture(ExcelTexture texture)
		{
			int index = Math.Max(0, Math.Min(s_textureColors.Length - 1, (int)texture - 1));
			int rgb = s_textureColors[index];
			using SkiaSharp.SKBitmap bitmap = new SkiaSharp.SKBitmap(64, 64);
			Random random = new Random(index * 7919 + 17);
			for (int y = 0; y < 64; y++)
				for (int x = 0; x < 64; x++)
				{
					int d = random.Next(-18, 19);
					byte r = (byte)Math.Max(0, Math.Min(255, ((rgb >> 16) & 0xFF) + d)), g = (byte)Math.Max(0, Math.Min(255, ((rgb >> 8) & 0xFF) + d)), b = (byte)Math.Max(0, Math.Min(255, (rgb & 0xFF) + d));
					bitmap.SetPixel(x, y, new SkiaSharp.SKColor(r, g, b));
				}
			using SkiaSharp.SKData data = bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
			return new Image(data.ToArray());
		}
	}
}
