// Stand-in for the PDF library's tagged-content types (Syncfusion.Pdf): structure elements, tag types and the role map.
using System;
using System.Collections.Generic;
using Syncfusion.Pdf.Graphics;
using P = PdfSharp.Pdf;
using UA = PdfSharp.UniversalAccessibility;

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
		public PdfStructureElement()
		{
		}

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
		public int Order { get; set; }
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
	// Tagged content: each drawing operation runs inside the structure elements of its tag (opened through PDFsharp's
	// structure builder); untagged drawing becomes an artifact. Custom roles keep their name and go to the role map.
	internal class StructureWriter
	{
		private readonly PdfDocument owner;
		private readonly P.PdfDocument doc;
		private readonly List<PdfStructureElement> open = new List<PdfStructureElement>();
		private bool artifact;

		internal StructureWriter(PdfDocument owner, P.PdfDocument doc)
		{
			this.owner = owner;
			this.doc = doc;
			owner.tagging = this;
			if (owner.tagged || owner.ConformanceLevel != PdfConformanceLevel.None)
				Builder = UA.UAManager.ForDocument(doc).StructureBuilder;
		}

		internal UA.StructureBuilder Builder { get; }

		internal void Run(Ctx c, PdfStructureElement tag, Action<Ctx> op)
		{
			if (c.InTag)
			{
				op(c);
				return;
			}
			var chain = new List<PdfStructureElement>();
			for (var e = tag; e != null && chain.Count < 64; e = e.Parent)
				chain.Insert(0, e);
			int common = 0;
			if (!artifact)
				while (common < open.Count && common < chain.Count && open[common] == chain[common])
					common++;
			if (artifact && chain.Count > 0)
			{
				Builder.End();
				artifact = false;
			}
			while (open.Count > common)
			{
				Builder.End();
				open.RemoveAt(open.Count - 1);
			}
			if (chain.Count == 0 && !artifact)
			{
				Builder.BeginArtifact();
				artifact = true;
			}
			for (int i = common; i < chain.Count; i++)
			{
				Begin(chain[i]);
				open.Add(chain[i]);
			}
			c.InTag = true;
			op(c);
			c.InTag = false;
		}

		// Closes everything still open at the end of a page.
		internal void EndPage()
		{
			if (Builder == null)
				return;
			if (artifact)
				Builder.End();
			artifact = false;
			for (int i = open.Count - 1; i >= 0; i--)
				Builder.End();
			open.Clear();
		}

		private void Begin(PdfStructureElement e)
		{
			string name = e.TagType.ToString();
			switch (e.TagType)
			{
				case PdfTagType.Figure:
				case PdfTagType.Formula:
				case PdfTagType.Form:
					Builder.BeginElement(Enum.Parse<UA.PdfIllustrationElementTag>(name), e.AlternateText ?? "", new PdfSharp.Drawing.XRect(0, 0, 1, 1));
					break;
				case PdfTagType.Span:
				case PdfTagType.Quotation:
				case PdfTagType.Note:
				case PdfTagType.Reference:
				case PdfTagType.BibliographyEntry:
				case PdfTagType.Code:
				case PdfTagType.Link:
				case PdfTagType.Annotation:
					Builder.BeginElement(Enum.Parse<UA.PdfInlineLevelElementTag>(name));
					break;
				case PdfTagType.Document:
				case PdfTagType.Part:
				case PdfTagType.Article:
				case PdfTagType.Section:
				case PdfTagType.Division:
				case PdfTagType.BlockQuotation:
				case PdfTagType.Caption:
				case PdfTagType.Index:
				case PdfTagType.Private:
					Builder.BeginElement(Enum.Parse<UA.PdfGroupingElementTag>(name == "Private" ? "PrivateElement" : name));
					break;
				default:
					Builder.BeginElement(Block(e.TagType));
					break;
			}
			var se = Builder.CurrentStructureElement;
			if (e.Role != null)
				se.Elements["/S"] = new P.PdfName("/" + e.Role);
			if (e.AlternateText != null)
				se.Elements["/Alt"] = new P.PdfString(e.AlternateText, P.PdfStringEncoding.Unicode);
			if (e.ActualText != null)
				se.Elements["/ActualText"] = new P.PdfString(e.ActualText, P.PdfStringEncoding.Unicode);
		}

		private static UA.PdfBlockLevelElementTag Block(PdfTagType t)
		{
			switch (t)
			{
				case PdfTagType.Table:
					return UA.PdfBlockLevelElementTag.Table;
				case PdfTagType.TR:
				case PdfTagType.TableRow:
					return UA.PdfBlockLevelElementTag.TableRow;
				case PdfTagType.TH:
				case PdfTagType.TableHeader:
					return UA.PdfBlockLevelElementTag.TableHeaderCell;
				case PdfTagType.TD:
				case PdfTagType.TableDataCell:
					return UA.PdfBlockLevelElementTag.TableDataCell;
				case PdfTagType.THead:
				case PdfTagType.TableHead:
					return UA.PdfBlockLevelElementTag.TableHeadRowGroup;
				case PdfTagType.TBody:
				case PdfTagType.TableBody:
					return UA.PdfBlockLevelElementTag.TableBodyRowGroup;
				case PdfTagType.TFoot:
				case PdfTagType.TableFooter:
					return UA.PdfBlockLevelElementTag.TableFooterRowGroup;
				case PdfTagType.List:
					return UA.PdfBlockLevelElementTag.List;
				case PdfTagType.ListItem:
					return UA.PdfBlockLevelElementTag.ListItem;
				case PdfTagType.Label:
					return UA.PdfBlockLevelElementTag.Label;
				case PdfTagType.ListBody:
					return UA.PdfBlockLevelElementTag.ListBody;
				case PdfTagType.Heading:
				case PdfTagType.HeadingLevel1:
				case PdfTagType.HeadingLevel2:
				case PdfTagType.HeadingLevel3:
				case PdfTagType.HeadingLevel4:
				case PdfTagType.HeadingLevel5:
				case PdfTagType.HeadingLevel6:
					return UA.PdfBlockLevelElementTag.Heading;
				default:
					return UA.PdfBlockLevelElementTag.Paragraph;
			}
		}

		// The role map goes into the structure tree root PDFsharp wrote.
		internal void Finish()
		{
			if (Builder == null || owner.StructureRoleMap == null)
				return;
			var root = doc.Internals.Catalog.Elements.GetDictionary("/StructTreeRoot");
			if (root == null)
				return;
			var map = new P.PdfDictionary(doc);
			foreach (var kv in owner.StructureRoleMap.map)
				map.Elements["/" + kv.Key] = new P.PdfName("/" + kv.Value);
			root.Elements["/RoleMap"] = map;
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
				c.Owner.tagging.Run(c, tag, op);
		}
	}
}
