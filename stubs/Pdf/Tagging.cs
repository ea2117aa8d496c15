// Stand-in for the PDF library's tagged-content types (Syncfusion.Pdf): structure elements, tag types and the role map.
using System;
using System.Collections.Generic;
using Syncfusion.Pdf.Graphics;
using P = PdfSharp.Pdf;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf
{
	public enum PdfTagType
	{
		Document, Part, Article, Section, Division, BlockQuotation, Caption, TableOfContent, TableOfContentItem, Index, NonStructural, Private,
		Paragraph, Heading, HeadingLevel1, HeadingLevel2, HeadingLevel3, HeadingLevel4, HeadingLevel5, HeadingLevel6,
		List, ListItem, Label, ListBody, Table, TableRow, TableHeader, TableDataCell, TableHead, TableBody, TableFooter,
		TR, TH, TD, THead, TBody, TFoot,
		Span, Quotation, Note, Reference, BibliographyEntry, Code, Link, Annotation, Figure, Formula, Form
	}

	public class PdfStructureElement
	{
		public PdfStructureElement(PdfTagType tag)
		{
			TagType = tag;
		}

		// A custom role name; the document's role map maps it to a standard type.
		public PdfStructureElement(string tag)
		{
			Role = tag;
			TagType = PdfTagType.Division;
		}

		public List<PdfStructureElement> m_child = new List<PdfStructureElement>();
		public PdfStructureElement[] ChildElements => m_child.ToArray();
		public PdfStructureElement Parent { get; set; }
		public PdfTagType TagType { get; set; }
		public string Role { get; }
		public string AlternateText { get; set; }
		public string ActualText { get; set; }
		public string Title { get; set; }
		public string Language { get; set; }
	}

	public class PdfRoleMap
	{
		internal readonly Dictionary<string, string> map = new Dictionary<string, string>();

		public void Add(string name, string standardType)
		{
			map[name] = standardType;
		}
	}
}

namespace Syncfusion.Pdf
{
	// Tagged content: one structure element in the saved tree per element the converter made; each drawing operation
	// is a marked-content sequence whose id (MCID) the element of its tag lists, untagged drawing becomes an artifact.
	// Custom roles keep their name and go to the role map.
	internal class StructureWriter
	{
		private static readonly string[] names = ("Document Part Art Sect Div BlockQuote Caption TOC TOCI Index NonStruct Private P H H1 H2 H3 H4 H5 H6 "
			+ "L LI Lbl LBody Table TR TH TD THead TBody TFoot TR TH TD THead TBody TFoot Span Quote Note Reference BibEntry Code Link Annot Figure Formula Form").Split(' ');
		private readonly PdfDocument owner;
		private readonly P.PdfDocument doc;
		private readonly Dictionary<PdfStructureElement, P.PdfDictionary> made = new Dictionary<PdfStructureElement, P.PdfDictionary>();
		private readonly P.PdfArray top;
		private readonly P.PdfArray nums;
		private XGraphics gfx;
		private P.PdfPage page;
		private P.PdfArray marks;
		private bool inSequence;
		private PdfStructureElement current;

		internal StructureWriter(PdfDocument owner, P.PdfDocument doc)
		{
			this.owner = owner;
			this.doc = doc;
			if (owner.tagged || owner.ConformanceLevel != PdfConformanceLevel.None)
			{
				top = new P.PdfArray(doc);
				nums = new P.PdfArray(doc);
			}
			// PDFsharp's PDF/A mode refuses drawing outside its own structure: an open grouping element of its own (which
			// marks no content) lets it through; the tree written here replaces its tree.
			if (doc.IsPdfA)
				PdfSharp.UniversalAccessibility.UAManager.ForDocument(doc).StructureBuilder.BeginElement(PdfSharp.UniversalAccessibility.PdfGroupingElementTag.Division);
		}

		internal bool On => top != null;

		internal void Run(Ctx c, PdfStructureElement tag, Action<Ctx> op)
		{
			if (c.InTag)
			{
				op(c);
				return;
			}
			if (gfx != c.G)
			{
				EndPage();
				gfx = c.G;
				page = c.G.PdfPage;
			}
			if (!inSequence || tag != current)
			{
				var content = c.G.Internals.ContentStringBuilder;
				// Marked content must not cut into a text object: a save/restore pair ends it first.
				c.G.Restore(c.G.Save());
				if (inSequence)
					content.Append("EMC\n");
				if (tag == null)
					content.Append("/Artifact BMC\n");
				else
				{
					if (marks == null)
					{
						marks = new P.PdfArray(doc);
						page.Elements.SetInteger("/StructParents", nums.Elements.Count / 2);
						nums.Elements.Add(new P.PdfInteger(nums.Elements.Count / 2));
						nums.Elements.Add(marks);
					}
					int mcid = marks.Elements.Count;
					var e = Element(tag);
					marks.Elements.Add(e.Reference);
					var k = e.Elements.GetArray("/K");
					if (e.Elements["/Pg"] == null)
						e.Elements["/Pg"] = page.Reference;
					if (e.Elements.GetReference("/Pg").Value == page)
						k.Elements.Add(new P.PdfInteger(mcid));
					else
					{
						var mcr = new P.PdfDictionary(doc);
						mcr.Elements["/Type"] = new P.PdfName("/MCR");
						mcr.Elements["/Pg"] = page.Reference;
						mcr.Elements.SetInteger("/MCID", mcid);
						k.Elements.Add(mcr);
					}
					content.Append("/" + (tag.Role ?? names[(int)tag.TagType]) + " <</MCID " + mcid + ">> BDC\n");
				}
				inSequence = true;
				current = tag;
			}
			c.InTag = true;
			op(c);
			c.InTag = false;
		}

		// The saved element of an element, made with its ancestors the first time content of it is drawn.
		private P.PdfDictionary Element(PdfStructureElement e)
		{
			if (made.TryGetValue(e, out var d))
				return d;
			d = new P.PdfDictionary(doc);
			doc.Internals.AddObject(d);
			made[e] = d;
			d.Elements["/Type"] = new P.PdfName("/StructElem");
			d.Elements["/S"] = new P.PdfName("/" + (e.Role ?? names[(int)e.TagType]));
			d.Elements["/K"] = new P.PdfArray(doc);
			if (e.AlternateText != null)
				d.Elements["/Alt"] = new P.PdfString(e.AlternateText);
			if (e.ActualText != null)
				d.Elements["/ActualText"] = new P.PdfString(e.ActualText);
			if (e.Title != null)
				d.Elements["/T"] = new P.PdfString(e.Title);
			if (e.Language != null)
				d.Elements["/Lang"] = new P.PdfString(e.Language);
			if (e.Parent == null)
				top.Elements.Add(d.Reference);
			else
			{
				var parent = Element(e.Parent);
				d.Elements["/P"] = parent.Reference;
				parent.Elements.GetArray("/K").Elements.Add(d.Reference);
			}
			return d;
		}

		// Closes the sequence still open at the end of a page.
		internal void EndPage()
		{
			if (inSequence)
			{
				gfx.Restore(gfx.Save());
				gfx.Internals.ContentStringBuilder.Append("EMC\n");
			}
			gfx = null;
			inSequence = false;
			current = null;
			marks = null;
		}

		// The tree root, the parent tree and the role map go into the catalog.
		internal void Finish()
		{
			if (!On)
				return;
			var root = new P.PdfDictionary(doc);
			doc.Internals.AddObject(root);
			root.Elements["/Type"] = new P.PdfName("/StructTreeRoot");
			root.Elements["/K"] = top;
			foreach (var e in top.Elements)
				((P.PdfDictionary)((P.Advanced.PdfReference)e).Value).Elements["/P"] = root.Reference;
			var tree = new P.PdfDictionary(doc);
			tree.Elements["/Nums"] = nums;
			root.Elements["/ParentTree"] = tree;
			root.Elements.SetInteger("/ParentTreeNextKey", nums.Elements.Count / 2);
			if (owner.StructureRoleMap != null)
			{
				var map = new P.PdfDictionary(doc);
				foreach (var kv in owner.StructureRoleMap.map)
					map.Elements["/" + kv.Key] = new P.PdfName("/" + kv.Value);
				root.Elements["/RoleMap"] = map;
			}
			var mark = new P.PdfDictionary(doc);
			mark.Elements.SetBoolean("/Marked", true);
			doc.Internals.Catalog.Elements["/MarkInfo"] = mark;
			doc.Internals.Catalog.Elements["/StructTreeRoot"] = root.Reference;
		}
	}
}

namespace Syncfusion.Pdf.Graphics
{
	public partial class PdfGraphics
	{
		private static void Tagged(Ctx c, PdfStructureElement tag, Action<Ctx> op)
		{
			if (c.Tags == null)
				op(c);
			else
				c.Tags.Run(c, tag, op);
		}
	}
}
