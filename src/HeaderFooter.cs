using System;
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIORenderer
{
	/// <summary>
	/// One header or one footer of a sheet: its name ("Header" or "Footer"), the template bounds
	/// and its left, centre and right sections.
	/// </summary>
	internal class HeaderFooter
	{
		internal string HeaderFooterName;
		internal RectangleF TemplateSize;
		internal List<HeaderFooterSection> HeaderFooterSections = new List<HeaderFooterSection>();

		/// <summary>
		/// Copies the name and bounds with a new list holding the same sections.
		/// </summary>
		internal HeaderFooter Clone()
		{
			HeaderFooter clone = (HeaderFooter)MemberwiseClone();
			if (HeaderFooterSections != null)
				clone.HeaderFooterSections = new List<HeaderFooterSection>(HeaderFooterSections);
			return clone;
		}
	}

	/// <summary>
	/// A left, centre or right part of a header or footer. RTF holds one rich text run list per
	/// part (key of HeaderFooterCollections), Width and Height its laid-out size.
	/// </summary>
	internal class HeaderFooterSection
	{
		internal string SectionName;
		internal float Width;
		internal float Height;
		internal PdfTextAlignment TextAlignment;
		internal bool IsPageCount;
		internal List<RichTextString> RTF;
		internal Dictionary<string, HeaderFooterFontColorSettings> HeaderFooterCollections;
	}

	/// <summary>
	/// Font and colour state of a header/footer part while its codes are read.
	/// </summary>
	internal class HeaderFooterFontColorSettings : ICloneable
	{
		internal Font Font;
		internal Color FontColor = Color.Black;
		internal bool HasUnderline;
		internal bool HasStrikeThrough;
		internal bool HasSuperscript;
		internal bool HasSubscript;

		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// Header/footer sections holding a page count (&amp;N) of one PDF section, kept back until every
	/// sheet is laid out. One page template is collected per page of the section, so the final
	/// pass can stamp each page with the total page count.
	/// </summary>
	internal class HeaderFooterImpl
	{
		internal List<HeaderFooter> HeaderFooterCollection = new List<HeaderFooter>();
		internal List<PdfTemplate> PdfPageTemplateCollection = new List<PdfTemplate>();
		internal PageSetupBaseImpl PageSetup;
		internal PdfSection PdfSection;
		internal LayoutOptions LayoutOptions;
		internal float TopMargin;
		internal float BottomMargin;
		internal float HeaderMargin;
		internal float FooterMargin;
		internal bool IsHeader;
		internal bool IsFooter;
	}
}
