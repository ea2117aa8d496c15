// Stand-in for the PDF library's interactive parts (Syncfusion.Pdf.Interactive): links, bookmarks, automatic page fields and form fields, written with PDFsharp.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using P = PdfSharp.Pdf;

namespace Syncfusion.Pdf.Interactive
{
	/// <summary>
	/// Annotations and bookmarks are kept as plain objects and become PDFsharp objects only at
	/// save. This happens through Write calls that take a map from these pages to the written
	/// PDFsharp pages. A bookmark whose destination page is missing from that map is left out
	/// together with all its children. Automatic fields record an action that works out the page
	/// number or page count from the replay Ctx as each page is written.
	/// </summary>
	public enum PdfBorderStyle
	{
		Solid,
		Dashed,
		Beveled,
		Inset,
		Underline,
		Dot
	}

	public class PdfAnnotationBorder
	{
		public float Width { get; set; } = 1;
		public float HorizontalRadius { get; set; }
		public float VerticalRadius { get; set; }
	}

	public abstract class PdfAnnotation
	{
		protected PdfAnnotation(RectangleF bounds)
		{
			Bounds = bounds;
		}

		public RectangleF Bounds { get; set; }
		public PdfAnnotationBorder Border { get; set; } = new PdfAnnotationBorder();

		// Bounds are relative to the page's margin box; PDF rectangles are y-up from the page's lower left.
		internal P.PdfRectangle Rect(PdfPage page)
		{
			var m = page.Section.PageSettings.Margins;
			float h = page.Size.Height;
			return new P.PdfRectangle(new XPoint(m.Left + Bounds.X, h - (m.Top + Bounds.Bottom)), new XPoint(m.Left + Bounds.Right, h - (m.Top + Bounds.Y)));
		}

		internal abstract void Write(P.PdfPage target, PdfPage page, Dictionary<PdfPage, P.PdfPage> map);

		protected static void SetBorder(P.Annotations.PdfAnnotation a, PdfAnnotationBorder border)
		{
			var arr = new P.PdfArray(a.Owner);
			arr.Elements.Add(new P.PdfReal(border.HorizontalRadius));
			arr.Elements.Add(new P.PdfReal(border.VerticalRadius));
			arr.Elements.Add(new P.PdfReal(border.Width));
			a.Elements["/Border"] = arr;
		}
	}

	public class PdfAnnotationCollection : List<PdfAnnotation>
	{
	}

	public abstract class PdfLinkAnnotation : PdfAnnotation
	{
		protected PdfLinkAnnotation(RectangleF bounds) : base(bounds)
		{
		}
	}

	public class PdfUriAnnotation : PdfLinkAnnotation
	{
		public PdfUriAnnotation(RectangleF rectangle, string uri) : base(rectangle)
		{
			Uri = uri;
		}

		public string Uri { get; set; }

		internal override void Write(P.PdfPage target, PdfPage page, Dictionary<PdfPage, P.PdfPage> map)
		{
			if (!string.IsNullOrEmpty(Uri))
				SetBorder(target.AddWebLink(Rect(page), Uri), Border);
		}
	}

	public class PdfFileLinkAnnotation : PdfLinkAnnotation
	{
		public PdfFileLinkAnnotation(RectangleF rectangle, string fileName) : base(rectangle)
		{
			FileName = fileName;
		}

		public string FileName { get; set; }

		internal override void Write(P.PdfPage target, PdfPage page, Dictionary<PdfPage, P.PdfPage> map)
		{
			if (!string.IsNullOrEmpty(FileName))
				SetBorder(target.AddFileLink(Rect(page), FileName), Border);
		}
	}

	public class PdfDestination
	{
		public PdfDestination(PdfPage page, PointF location)
		{
			Page = page;
			Location = location;
		}

		public PdfPage Page { get; set; }
		public PointF Location { get; set; }
	}

	public class PdfBookmarkCollection : IEnumerable<PdfBookmark>
	{
		private readonly List<PdfBookmark> list = new List<PdfBookmark>();

		public int Count => list.Count;

		public PdfBookmark Add(string title)
		{
			var b = new PdfBookmark(title);
			list.Add(b);
			return b;
		}

		internal void Write(P.PdfOutlineCollection outlines, Dictionary<PdfPage, P.PdfPage> map)
		{
			foreach (var b in list)
			{
				var page = b.Destination?.Page;
				if (page == null || !map.TryGetValue(page, out var pp))
					continue;
				var o = outlines.Add(b.Title ?? "", pp, b.IsExpanded);
				var m = page.Section.PageSettings.Margins;
				o.PageDestinationType = P.PdfPageDestinationType.Xyz;
				o.Left = m.Left + b.Destination.Location.X;
				o.Top = page.Size.Height - (m.Top + b.Destination.Location.Y);
				b.Write(o.Outlines, map);
			}
		}

		public IEnumerator<PdfBookmark> GetEnumerator() => list.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => list.GetEnumerator();
	}

	public class PdfBookmark : PdfBookmarkCollection
	{
		internal PdfBookmark(string title)
		{
			Title = title;
		}

		public string Title { get; set; }
		public PdfDestination Destination { get; set; }
		public bool IsExpanded { get; set; } = true;
	}

	// Automatic fields show values known only when the document is written: the page number and the page count.
	public abstract class PdfAutomaticField
	{
		public PdfFont Font { get; set; }
		public PdfBrush Brush { get; set; }
		public PdfPen Pen { get; set; }
		public RectangleF Bounds { get; set; }
		public PdfStringFormat StringFormat { get; set; }

		internal abstract string Value(Ctx c);

		public void Draw(PdfGraphics graphics)
		{
			Draw(graphics, Bounds.Location);
		}

		public void Draw(PdfGraphics graphics, PointF location)
		{
			var bounds = new RectangleF(location, Bounds.Size);
			var font = Font;
			var brush = Brush ?? new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
			var format = StringFormat;
			var pen = Pen;
			graphics.dynamic = true;
			graphics.Rec(c =>
			{
				var g = new PdfGraphics(() => bounds.Size, null);
				g.DrawString(Value(c), font, pen, brush, bounds, format);
				foreach (var op in g.ops)
					op(c);
			});
		}
	}

	public class PdfPageNumberField : PdfAutomaticField
	{
		public PdfPageNumberField()
		{
		}

		internal override string Value(Ctx c) => (c.PageIndex + 1).ToString();
	}

	public class PdfPageCountField : PdfAutomaticField
	{
		public PdfPageCountField()
		{
		}

		internal override string Value(Ctx c) => c.PageCount.ToString();
	}

	public class PdfCompositeField : PdfAutomaticField
	{
		public PdfCompositeField(PdfFont font, PdfBrush brush, string text, params PdfAutomaticField[] list)
		{
			Font = font;
			Brush = brush;
			Text = text;
			AutomaticFields = list;
		}

		public PdfCompositeField(PdfFont font, PdfBrush brush, string text) : this(font, brush, text, new PdfAutomaticField[0])
		{
		}

		public string Text { get; set; }
		public PdfAutomaticField[] AutomaticFields { get; set; }

		internal override string Value(Ctx c)
		{
			var values = new object[AutomaticFields?.Length ?? 0];
			for (int i = 0; i < values.Length; i++)
				values[i] = AutomaticFields[i].Value(c);
			return values.Length == 0 ? Text : string.Format(Text, values);
		}
	}
}
