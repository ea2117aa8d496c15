// Stand-in for the PDF library's graphics (Syncfusion.Pdf.Graphics): drawing is recorded per page or template and replayed into PDFsharp at save.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using SkiaSharp;
using Syncfusion.Drawing;
using P = PdfSharp.Pdf;

namespace Syncfusion.Pdf.Graphics
{
	/// <summary>
	/// Each drawing call here only appends an action to ops, together with the structure element
	/// current at the call. Nothing reaches the PDF until save, when Replay runs the list against a
	/// PDFsharp XGraphics through a shared Ctx. Syncfusion's PdfGraphics instead writes content
	/// operators to the page as each call is made. Replay swaps in a fresh save stack and identity
	/// user matrix and puts the caller's stack, matrix and alpha back afterwards. A template or
	/// field replayed inside a page therefore cannot pop or reset the page's own state.
	/// </summary>
	public enum PdfGraphicsUnit
	{
		Centimeter,
		Pica,
		Pixel,
		Point,
		Inch,
		Document,
		Millimeter
	}

	// Replay state: the PDFsharp graphics plus what the library keeps beside the PDF graphics state.
	public class Ctx
	{
		internal XGraphics G;
		internal P.PdfDocument Doc;
		internal int PageIndex, PageCount;
		internal float Alpha = 1;
		internal XMatrix User = XMatrix.Identity;
		internal List<(XGraphicsState state, float alpha, XMatrix user)> Stack = new List<(XGraphicsState, float, XMatrix)>();
		internal Dictionary<PdfImage, XImage> Images = new Dictionary<PdfImage, XImage>();
		internal Dictionary<PdfTemplate, XForm> Forms = new Dictionary<PdfTemplate, XForm>();
		internal StructureWriter Tags;
		internal PdfDocument Owner;
		internal bool InTag;
	}

	public class PdfGraphicsState
	{
		internal int depth;
		public PdfGraphics Graphics { get; internal set; }
	}

	public class PdfStreamWriter
	{
		private readonly PdfGraphics g;

		internal PdfStreamWriter(PdfGraphics g)
		{
			this.g = g;
		}

		// The matrix is in PDF space (y up); the page draws y down, so it is conjugated by a y flip.
		public void ModifyCTM(PdfTransformationMatrix matrix)
		{
			var f = new XMatrix(1, 0, 0, -1, 0, 0);
			var m = f * matrix.M * f;
			g.Apply(m);
		}
	}

	public partial class PdfGraphics
	{
		internal readonly List<Action<Ctx>> ops = new List<Action<Ctx>>();
		private int depth;
		private readonly Func<SizeF> size;

		internal PdfGraphics(Func<SizeF> size, PdfPage page)
		{
			this.size = size;
			Page = page;
			StreamWriter = new PdfStreamWriter(this);
		}

		public PdfPage Page { get; }
		public SizeF ClientSize => size();
		public PdfStreamWriter StreamWriter { get; }
		public PdfStringLayoutResult LayoutResult { get; set; }
		public bool OptimizeIdenticalImages { get; set; }
		public bool IsDirectPDF { get; set; }
		public PdfStructureElement Tag { get; set; }

		internal void Rec(Action<Ctx> op)
		{
			var tag = Tag;
			ops.Add(c => Tagged(c, tag, op));
		}

		internal void Replay(Ctx c)
		{
			var outerStack = c.Stack;
			var outerUser = c.User;
			float outerAlpha = c.Alpha;
			c.Stack = new List<(XGraphicsState, float, XMatrix)>();
			c.User = XMatrix.Identity;
			var st = c.G.Save();
			foreach (var op in ops)
				op(c);
			c.G.Restore(st);
			c.Stack = outerStack;
			c.User = outerUser;
			c.Alpha = outerAlpha;
		}

		internal void Apply(XMatrix m)
		{
			Rec(c =>
			{
				c.G.MultiplyTransform(m, XMatrixOrder.Prepend);
				c.User.Prepend(m);
			});
		}

		public PdfGraphicsState Save()
		{
			depth++;
			ops.Add(c => c.Stack.Add((c.G.Save(), c.Alpha, c.User)));
			return new PdfGraphicsState { depth = depth, Graphics = this };
		}

		public void Restore(PdfGraphicsState state)
		{
			if (state == null || state.depth > depth)
				return;
			int d = state.depth;
			depth = d - 1;
			ops.Add(c =>
			{
				while (c.Stack.Count >= d && c.Stack.Count > 0)
				{
					var s = c.Stack[c.Stack.Count - 1];
					c.Stack.RemoveAt(c.Stack.Count - 1);
					c.G.Restore(s.state);
					c.Alpha = s.alpha;
					c.User = s.user;
				}
			});
		}

		public void TranslateTransform(float offsetX, float offsetY)
		{
			var m = XMatrix.Identity;
			m.TranslatePrepend(offsetX, offsetY);
			Apply(m);
		}

		public void RotateTransform(float angle)
		{
			var m = XMatrix.Identity;
			m.RotatePrepend(angle);
			Apply(m);
		}

		public void ResetTransform()
		{
			transform = new Syncfusion.Drawing.SkiaSharpHelper.Matrix();
			SetTransform(XMatrix.Identity);
		}

		internal void SetTransform(XMatrix m)
		{
			Rec(c =>
			{
				var inv = c.User;
				if (inv.HasInverse)
				{
					inv.Invert();
					c.G.MultiplyTransform(inv, XMatrixOrder.Prepend);
				}
				c.G.MultiplyTransform(m, XMatrixOrder.Prepend);
				c.User = m;
			});
		}

		public void SetTransparency(float alpha)
		{
			Rec(c => c.Alpha = alpha);
		}

		public void SetClip(RectangleF rectangle)
		{
			Rec(c => c.G.IntersectClip(new XRect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height)));
		}

		public void SetClip(PdfPath path)
		{
			var x = path.ToX();
			Rec(c => c.G.IntersectClip(x));
		}

		public void Flush()
		{
		}

		public void SetTag(PdfStructureElement tag)
		{
			Tag = tag;
			if (Page != null && tag != null)
				Page.Section.Document.tagged = true;
		}

		public void ReSetTag()
		{
			Tag = null;
		}

		// Shapes: fill first, then stroke, like the PDF operators do.
		internal void Shape(PdfPen pen, PdfBrush brush, PdfPath path)
		{
			var x = path.ToX();
			var figures = path.ToXFigures();
			var b = path.GetBounds();
			var bounds = new XRect(b.X, b.Y, b.Width, b.Height);
			Rec(c =>
			{
				brush?.Fill(c, x, bounds);
				if (pen != null)
					foreach (var figure in figures)
						Stroke(c, pen, figure);
			});
		}

		private static void Stroke(Ctx c, PdfPen pen, XGraphicsPath x)
		{
			if (pen.Color.IsEmpty || pen.Color.A == 0)
				return;
			c.G.DrawPath(pen.ToX(c.Alpha, pen.Width), x);
		}

		public void DrawLine(PdfPen pen, PointF point1, PointF point2)
		{
			DrawLine(pen, point1.X, point1.Y, point2.X, point2.Y);
		}

		public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
		{
			if (pen == null)
				return;
			var bands = pen.Bands();
			double len = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
			double nx = len > 0 ? -(y2 - y1) / len : 0, ny = len > 0 ? (x2 - x1) / len : 0;
			Rec(c =>
			{
				if (pen.Color.IsEmpty || pen.Color.A == 0)
					return;
				foreach (var (off, w) in bands)
					c.G.DrawLine(pen.ToX(c.Alpha, w), x1 + nx * off, y1 + ny * off, x2 + nx * off, y2 + ny * off);
			});
		}

		public void DrawRectangle(PdfPen pen, RectangleF rectangle)
		{
			DrawRectangle(pen, null, rectangle);
		}

		public void DrawRectangle(PdfBrush brush, RectangleF rectangle)
		{
			DrawRectangle(null, brush, rectangle);
		}

		public void DrawRectangle(PdfPen pen, PdfBrush brush, RectangleF rectangle)
		{
			var p = new PdfPath();
			p.AddRectangle(rectangle);
			Shape(pen, brush, p);
		}

		public void DrawRectangle(PdfPen pen, float x, float y, float width, float height)
		{
			DrawRectangle(pen, null, new RectangleF(x, y, width, height));
		}

		public void DrawEllipse(PdfBrush brush, RectangleF rectangle)
		{
			DrawEllipse(null, brush, rectangle);
		}

		public void DrawEllipse(PdfPen pen, PdfBrush brush, RectangleF rectangle)
		{
			var p = new PdfPath();
			p.AddEllipse(rectangle);
			Shape(pen, brush, p);
		}

		public void DrawPath(PdfPen pen, PdfPath path)
		{
			Shape(pen, null, path);
		}

		public void DrawPath(PdfBrush brush, PdfPath path)
		{
			Shape(null, brush, path);
		}

		public void DrawPolygon(PdfBrush brush, PointF[] points)
		{
			DrawPolygon(null, brush, points);
		}

		public void DrawPolygon(PdfPen pen, PdfBrush brush, PointF[] points)
		{
			var p = new PdfPath();
			p.AddPolygon(points);
			Shape(pen, brush, p);
		}

		public PdfImage GetImage(Stream stream)
		{
			return new PdfBitmap(stream);
		}

		public PdfImage GetImage(Stream stream, PdfDocument document)
		{
			return new PdfBitmap(stream);
		}

		public void DrawImage(PdfImage image, RectangleF rectangle)
		{
			if (image == null)
				return;
			Rec(c =>
			{
				var x = image.ToX(c);
				if (x != null && rectangle.Width != 0 && rectangle.Height != 0)
					c.G.DrawImage(x, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
			});
		}

		public void DrawPdfTemplate(PdfTemplate template, PointF location)
		{
			DrawPdfTemplate(template, location, template.Size);
		}

		// A template drawn at a size: its recording, written once as a form XObject and placed under a scale. Templates
		// holding page fields, tagged documents and transparency replay the recording in place instead.
		public void DrawPdfTemplate(PdfTemplate template, PointF location, SizeF size)
		{
			if (template == null || template == owner)
				return;
			nested.Add(template);
			Rec(c =>
			{
				if (template.Width <= 0 || template.Height <= 0 || size.Width == 0 || size.Height == 0)
					return;
				if (c.Tags == null && c.Alpha >= 1 && !template.Graphics.IsDynamic(0))
				{
					if (!c.Forms.TryGetValue(template, out var form))
					{
						form = new XForm(c.Doc, new XSize(template.Width, template.Height));
						using (var fg = XGraphics.FromForm(form))
							template.Graphics.Replay(new Ctx { G = fg, Doc = c.Doc, PageIndex = c.PageIndex, PageCount = c.PageCount, Images = c.Images, Forms = c.Forms, Owner = c.Owner });
						c.Forms[template] = form;
					}
					c.G.DrawImage(form, location.X, location.Y, size.Width, size.Height);
					return;
				}
				var st = c.G.Save();
				c.G.TranslateTransform(location.X, location.Y);
				c.G.ScaleTransform(size.Width / template.Width, size.Height / template.Height);
				c.G.IntersectClip(new XRect(0, 0, template.Width, template.Height));
				template.Graphics.Replay(c);
				c.G.Restore(st);
			});
		}

		internal readonly List<PdfTemplate> nested = new List<PdfTemplate>();
		internal bool dynamic;

		// Whether the recording shows page numbers or counts (itself or in a template it draws).
		internal bool IsDynamic(int level)
		{
			if (dynamic)
				return true;
			if (level < 32)
				foreach (var t in nested)
					if (t.Graphics.IsDynamic(level + 1))
						return true;
			return false;
		}

		internal PdfTemplate owner;

		public static string NormalizeText(PdfFont font, string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			var sb = new System.Text.StringBuilder(text.Length);
			foreach (char ch in text)
				sb.Append(ch == '\t' ? ' ' : ch == '\u00A0' ? ' ' : ch);
			return sb.ToString();
		}
	}

	public class PdfTemplate
	{
		public PdfTemplate(float width, float height)
		{
			Width = width;
			Height = height;
			Graphics = new PdfGraphics(() => Size, null) { owner = this };
		}

		public PdfTemplate(SizeF size) : this(size.Width, size.Height)
		{
		}

		public float Width { get; private set; }
		public float Height { get; private set; }
		public SizeF Size => new SizeF(Width, Height);
		public PdfGraphics Graphics { get; }

		public RectangleF GetBounds()
		{
			return new RectangleF(0, 0, Width, Height);
		}
	}

	public class PdfPageTemplateElement
	{
		public PdfPageTemplateElement(RectangleF bounds)
		{
			Bounds = bounds;
			Template = new PdfTemplate(bounds.Width, bounds.Height);
		}

		public RectangleF Bounds { get; set; }
		public float Width => Bounds.Width;
		public float Height => Bounds.Height;
		public PdfTemplate Template { get; }
		public PdfGraphics Graphics => Template.Graphics;
		public bool Foreground { get; set; }
	}

	public abstract class PdfImage
	{
		public abstract int Width { get; }
		public abstract int Height { get; }

		internal abstract XImage ToX(Ctx c);
	}

	public class PdfBitmap : PdfImage, IDisposable
	{
		private byte[] data;
		private readonly int width, height;

		// JPEG goes in as it is; everything else SkiaSharp decodes is re-encoded as PNG for PDFsharp.
		public PdfBitmap(Stream stream)
		{
			byte[] raw = PdfTrueTypeFont.ReadAll(stream);
			try
			{
				using var bmp = SKBitmap.Decode(raw);
				if (bmp != null)
				{
					width = bmp.Width;
					height = bmp.Height;
					if (raw.Length > 2 && raw[0] == 0xFF && raw[1] == 0xD8)
						data = raw;
					else
					{
						using var img = SKImage.FromBitmap(bmp);
						using var png = img.Encode(SKEncodedImageFormat.Png, 100);
						data = png.ToArray();
					}
				}
			}
			catch (Exception)
			{
				data = null;
			}
		}

		public override int Width => width;
		public override int Height => height;

		internal override XImage ToX(Ctx c)
		{
			if (data == null)
				return null;
			if (!c.Images.TryGetValue(this, out var x))
			{
				byte[] bytes = data;
				// PDFsharp drops the alpha mask under PDF/A, so there a PNG is laid onto white first (a JPEG has no alpha).
				if (c.Owner.ConformanceLevel != PdfConformanceLevel.None && Syncfusion.Drawing.Image.DetectFormat(data) == ImageFormat.Png)
				{
					using var bmp = SKBitmap.Decode(data);
					using var white = new SKBitmap(width, height, true);
					using var canvas = new SKCanvas(white);
					canvas.Clear(SKColors.White);
					canvas.DrawBitmap(bmp, 0, 0);
					bytes = white.Encode(SKEncodedImageFormat.Png, 100).ToArray();
				}
				c.Images[this] = x = XImage.FromStream(new MemoryStream(bytes));
			}
			return x;
		}

		public void Dispose()
		{
		}
	}

	public class PdfUnitConvertor
	{
		private readonly float dpi;

		public PdfUnitConvertor() : this(96)
		{
		}

		public PdfUnitConvertor(float dpi)
		{
			this.dpi = dpi;
		}

		// Points per unit.
		private float Factor(PdfGraphicsUnit unit)
		{
			switch (unit)
			{
				case PdfGraphicsUnit.Pixel:
					return 72f / dpi;
				case PdfGraphicsUnit.Inch:
					return 72f;
				case PdfGraphicsUnit.Millimeter:
					return 72f / 25.4f;
				case PdfGraphicsUnit.Centimeter:
					return 72f / 2.54f;
				case PdfGraphicsUnit.Pica:
					return 12f;
				case PdfGraphicsUnit.Document:
					return 72f / 300f;
				default:
					return 1f;
			}
		}

		public float ConvertUnits(float value, PdfGraphicsUnit from, PdfGraphicsUnit to)
		{
			return value * Factor(from) / Factor(to);
		}

		public float ConvertToPixels(float value, PdfGraphicsUnit from)
		{
			return ConvertUnits(value, from, PdfGraphicsUnit.Pixel);
		}

		public float ConvertFromPixels(float value, PdfGraphicsUnit to)
		{
			return ConvertUnits(value, PdfGraphicsUnit.Pixel, to);
		}
	}

	public class PdfMargins
	{
		public PdfMargins()
		{
			All = 40;
		}

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float All
		{
			set => Left = Top = Right = Bottom = value;
		}

		internal PdfMargins Clone()
		{
			return (PdfMargins)MemberwiseClone();
		}
	}
}
