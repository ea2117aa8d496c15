// Stand-in for the PDF library's document model (Syncfusion.Pdf): document, sections, pages and page settings, written with PDFsharp at save.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using P = PdfSharp.Pdf;

namespace Syncfusion.Pdf
{
	public enum PdfConformanceLevel
	{
		None,
		Pdf_A1B,
		Pdf_A1A,
		Pdf_A2B,
		Pdf_A2A,
		Pdf_A2U,
		Pdf_A3B,
		Pdf_A3A,
		Pdf_A3U,
		Pdf_A4,
		Pdf_A4E,
		Pdf_A4F
	}

	public enum PdfPageOrientation
	{
		Portrait,
		Landscape
	}

	public enum PdfSubSuperScript
	{
		None,
		SuperScript,
		SubScript
	}

	public class PdfDocumentInformation
	{
		public string Author { get; set; }
		public string Creator { get; set; }
		public string Producer { get; set; }
		public string Title { get; set; }
		public string Subject { get; set; }
		public string Keywords { get; set; }
		public DateTime CreationDate { get; set; } = DateTime.Now;
		public DateTime ModificationDate { get; set; } = DateTime.Now;
	}

	public class PdfPageSettings
	{
		private SizeF size = new SizeF(595, 842);

		public PdfMargins Margins { get; set; } = new PdfMargins();
		public PdfPageOrientation Orientation
		{
			get => size.Width > size.Height ? PdfPageOrientation.Landscape : PdfPageOrientation.Portrait;
			set
			{
				if (value != Orientation)
					size = new SizeF(size.Height, size.Width);
			}
		}
		public SizeF Size
		{
			get => size;
			set => size = value;
		}
		public float Width
		{
			get => size.Width;
			set => size = new SizeF(value, size.Height);
		}
		public float Height
		{
			get => size.Height;
			set => size = new SizeF(size.Width, value);
		}

		public SizeF GetActualSize()
		{
			return new SizeF(size.Width - Margins.Left - Margins.Right, size.Height - Margins.Top - Margins.Bottom);
		}

		internal PdfPageSettings Clone()
		{
			return new PdfPageSettings { size = size, Margins = Margins.Clone() };
		}
	}

	public class PdfSectionTemplate
	{
		public PdfPageTemplateElement Top { get; set; }
		public PdfPageTemplateElement Bottom { get; set; }
	}

	public class PdfDocument : IDisposable
	{
		public PdfDocument()
		{
			Sections = new PdfSectionCollection(this);
			Pages = new PdfDocumentPageCollection(this);
		}

		public PdfDocument(PdfConformanceLevel conformance) : this()
		{
			ConformanceLevel = conformance;
		}

		public static bool EnableCache { get; set; } = true;
		public bool EnableMemoryOptimization { get; set; }
		public PdfConformanceLevel ConformanceLevel { get; }
		public PdfSectionCollection Sections { get; }
		public PdfDocumentPageCollection Pages { get; }
		public PdfPageSettings PageSettings { get; set; } = new PdfPageSettings();
		public PdfDocumentInformation DocumentInformation { get; } = new PdfDocumentInformation();
		public PdfBookmarkCollection Bookmarks { get; } = new PdfBookmarkCollection();
		public PdfForm Form { get; } = new PdfForm();
		public PdfRoleMap StructureRoleMap { get; set; }
		internal bool tagged;

		public void Save(Stream stream)
		{
			FontResolver.Ensure();
			var doc = new P.PdfDocument();
			var info = DocumentInformation;
			doc.Info.Author = info.Author ?? "";
			doc.Info.Creator = info.Creator ?? "";
			doc.Info.Title = info.Title ?? "";
			doc.Info.Subject = info.Subject ?? "";
			doc.Info.Keywords = info.Keywords ?? "";
			doc.Info.CreationDate = info.CreationDate;
			doc.Info.ModificationDate = info.ModificationDate;
			if (!string.IsNullOrEmpty(info.Producer))
				doc.Info.Elements.SetString("/Producer", info.Producer);
			if (ConformanceLevel != PdfConformanceLevel.None)
				doc.SetPdfA();
			var tagging = new StructureWriter(this, doc);
			var map = new Dictionary<PdfPage, P.PdfPage>();
			int count = Pages.Count, index = 0;
			foreach (PdfSection section in Sections)
			{
				foreach (PdfPage page in section.Pages)
				{
					var pp = doc.AddPage();
					var sz = page.Size;
					pp.Width = XUnit.FromPoint(sz.Width);
					pp.Height = XUnit.FromPoint(sz.Height);
					map[page] = pp;
					using (var g = XGraphics.FromPdfPage(pp))
					{
						var c = new Ctx { G = g, Doc = doc, PageIndex = index++, PageCount = count, Owner = this, Tags = tagging.On ? tagging : null };
						var m = section.PageSettings.Margins;
						var t = section.Template;
						void Element(PdfPageTemplateElement e, bool top)
						{
							if (e == null)
								return;
							var st = g.Save();
							g.TranslateTransform(m.Left + e.Bounds.X, top ? m.Top + e.Bounds.Y : sz.Height - m.Bottom - e.Height + e.Bounds.Y);
							g.IntersectClip(new XRect(0, 0, e.Width, e.Height));
							e.Graphics.Replay(c);
							g.Restore(st);
						}
						if (t.Top != null && !t.Top.Foreground)
							Element(t.Top, true);
						if (t.Bottom != null && !t.Bottom.Foreground)
							Element(t.Bottom, false);
						var s0 = g.Save();
						var content = page.Graphics;
						g.TranslateTransform(page.Origin.X, page.Origin.Y);
						content.Replay(c);
						g.Restore(s0);
						if (t.Top != null && t.Top.Foreground)
							Element(t.Top, true);
						if (t.Bottom != null && t.Bottom.Foreground)
							Element(t.Bottom, false);
						foreach (var field in Form.Fields)
							if (field.Page == page)
								field.DrawAppearance(c, m);
						tagging.EndPage();
					}
					foreach (var a in page.Annotations)
						a.Write(pp, page, map);
				}
			}
			// A document that drew no page is saved with one blank page of its page size.
			if (doc.PageCount == 0)
			{
				var blank = doc.AddPage();
				blank.Width = XUnit.FromPoint(PageSettings.Width);
				blank.Height = XUnit.FromPoint(PageSettings.Height);
			}
			Form.Write(doc, map);
			// PDFsharp refers to an outline root it does not write when the root has no entries.
			if (Bookmarks.Count > 0)
				Bookmarks.Write(doc.Outlines, map);
			tagging.Finish();
			if (ConformanceLevel == PdfConformanceLevel.None)
				doc.Save(stream, false);
			else
				SaveConformance(doc, stream);
		}

		// PDFsharp declares every PDF/A file as part 1, level A. The declaration in its uncompressed XMP
		// packet is rewritten in place (same length, so the offsets stay right) to the level asked for.
		private void SaveConformance(P.PdfDocument doc, Stream stream)
		{
			var ms = new MemoryStream();
			doc.Save(ms, false);
			string name = ConformanceLevel.ToString(), level = "<pdfaid:conformance>A</pdfaid:conformance>";
			string file = System.Text.Encoding.Latin1.GetString(ms.ToArray()).Replace("<pdfaid:part>1</pdfaid:part>", "<pdfaid:part>" + name[5] + "</pdfaid:part>");
			file = file.Replace(level, name.Length > 6 ? level.Replace(">A<", ">" + name[6] + "<") : new string(' ', level.Length));
			byte[] bytes = System.Text.Encoding.Latin1.GetBytes(file);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// The body is empty, so closing does nothing in this stub and the document can still be
		/// saved afterwards, unlike Syncfusion, where Close(true) closes the document completely
		/// and releases its resources.
		/// </summary>
		public void Close(bool completely = false)
		{
		}

		/// <summary>
		/// The body is empty in this stub, so nothing is released, unlike Syncfusion's PdfDocument,
		/// whose Dispose releases the document's resources.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class PdfSectionCollection : IEnumerable<PdfSection>
	{
		private readonly List<PdfSection> list = new List<PdfSection>();
		private readonly PdfDocument doc;

		internal PdfSectionCollection(PdfDocument doc)
		{
			this.doc = doc;
		}

		public int Count => list.Count;
		public PdfSection this[int index] => list[index];

		public PdfSection Add()
		{
			var s = new PdfSection(doc, doc.PageSettings.Clone());
			list.Add(s);
			return s;
		}

		public IEnumerator<PdfSection> GetEnumerator() => list.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => list.GetEnumerator();
	}

	public class PdfSection
	{
		internal PdfSection(PdfDocument doc, PdfPageSettings settings)
		{
			Document = doc;
			PageSettings = settings;
			Pages = new PdfSectionPageCollection(this);
		}

		public PdfDocument Document { get; }
		public PdfPageSettings PageSettings { get; set; }
		public PdfSectionTemplate Template { get; set; } = new PdfSectionTemplate();
		public PdfSectionPageCollection Pages { get; }
	}

	public class PdfSectionPageCollection : IEnumerable<PdfPage>
	{
		internal readonly List<PdfPage> list = new List<PdfPage>();
		private readonly PdfSection section;

		internal PdfSectionPageCollection(PdfSection section)
		{
			this.section = section;
		}

		public int Count => list.Count;
		public PdfPage this[int index] => list[index];

		public PdfPage Add()
		{
			var p = new PdfPage(section);
			list.Add(p);
			return p;
		}

		public IEnumerator<PdfPage> GetEnumerator() => list.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => list.GetEnumerator();
	}

	// All pages of the document, section after section.
	public class PdfDocumentPageCollection : IEnumerable<PdfPage>
	{
		private readonly PdfDocument doc;

		internal PdfDocumentPageCollection(PdfDocument doc)
		{
			this.doc = doc;
		}

		private IEnumerable<PdfPage> All()
		{
			foreach (var s in doc.Sections)
				foreach (var p in s.Pages)
					yield return p;
		}

		public int Count
		{
			get
			{
				int n = 0;
				foreach (var s in doc.Sections)
					n += s.Pages.Count;
				return n;
			}
		}

		public PdfPage this[int index]
		{
			get
			{
				foreach (var p in All())
					if (index-- == 0)
						return p;
				throw new ArgumentOutOfRangeException(nameof(index));
			}
		}

		public PdfPage Add()
		{
			var s = doc.Sections.Count == 0 ? doc.Sections.Add() : doc.Sections[doc.Sections.Count - 1];
			return s.Pages.Add();
		}

		public IEnumerator<PdfPage> GetEnumerator() => All().GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class PdfPage
	{
		private PdfGraphics graphics;

		internal PdfPage(PdfSection section)
		{
			Section = section;
		}

		public PdfSection Section { get; }
		public SizeF Size => Section.PageSettings.Size;
		// The content's origin is the section's top-left margin when the graphics is first used;
		// margins changed later do not move what is drawn on the page.
		internal PointF Origin;
		public PdfGraphics Graphics
		{
			get
			{
				if (graphics == null)
				{
					Origin = new PointF(Section.PageSettings.Margins.Left, Section.PageSettings.Margins.Top);
					graphics = new PdfGraphics(GetClientSize, this);
				}
				return graphics;
			}
		}
		public PdfAnnotationCollection Annotations { get; } = new PdfAnnotationCollection();

		public SizeF GetClientSize()
		{
			return Section.PageSettings.GetActualSize();
		}
	}

	public partial class PdfTransformationMatrix
	{
		internal XMatrix M = XMatrix.Identity;

		public PdfTransformationMatrix()
		{
		}

		public void Scale(float scaleX, float scaleY)
		{
			M.ScalePrepend(scaleX, scaleY);
		}

		public void Multiply(PdfTransformationMatrix matrix)
		{
			M.Prepend(matrix.M);
		}
	}
}
